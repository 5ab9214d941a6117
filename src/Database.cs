/*
 * Runs parameterised MySQL statements through Query, which opens a new connection per call and
 * returns every result row as an object array. nap gets inserts, pending rut rows (trang_thai 0)
 * are read in id order and marked 1 by id, and ketQua buffers phien-to-so pairs from AddKetQua
 * until AddKetQuaCSMM writes them out and removes them.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using MySqlConnector;

namespace QLTK_Gốc
{
	public class Database
	{
		private readonly string connectionString;

		private readonly ConcurrentDictionary<string, int> ketQua = new ConcurrentDictionary<string, int>();

		public Database(string connectionString)
		{
			this.connectionString = connectionString;
		}

		private async Task<List<object[]>> Query(string sql, params object[] values)
		{
			List<object[]> rows = new List<object[]>();
			using (MySqlConnection connection = new MySqlConnection(connectionString))
			{
				await connection.OpenAsync();
				MySqlCommand command = new MySqlCommand(sql, connection);
				for (int i = 0; i < values.Length; i++)
				{
					// Values bind by position, so values[0] fills @p0 and values[1] fills @p1 in
					// the SQL text.
					command.Parameters.AddWithValue("@p" + i, values[i]);
				}
				using (MySqlDataReader reader = await command.ExecuteReaderAsync())
				{
					while (await reader.ReadAsync())
					{
						object[] row = new object[reader.FieldCount];
						reader.GetValues(row);
						rows.Add(row);
					}
				}
			}
			return rows;
		}

		public Task AddNap(string vuTru, string nhanVat, long thoi, long vang)
		{
			return Query("INSERT INTO nap (vu_tru, nhan_vat, thoi, vang) VALUES (@p0, @p1, @p2, @p3)", vuTru, nhanVat, thoi, vang);
		}

		public Task<List<object[]>> GetRut()
		{
			return Query("SELECT id, vu_tru, nhan_vat, thoi, vang FROM rut WHERE trang_thai = 0 ORDER BY id");
		}

		public Task SetRut(int id)
		{
			return Query("UPDATE rut SET trang_thai = 1 WHERE id = @p0", id);
		}

		public void AddKetQua(string phien, int so)
		{
			ketQua[phien] = so;
		}

		public async Task AddKetQuaCSMM()
		{
			foreach (KeyValuePair<string, int> item in ketQua)
			{
				await Query("INSERT IGNORE INTO ketqua_csmm (phien, so) VALUES (@p0, @p1)", item.Key, item.Value);
				// A pair is removed only after its insert succeeds, so when an insert throws, that
				// pair and any not yet reached stay buffered for the next call.
				ketQua.TryRemove(item.Key, out _);
			}
		}
	}
}
