/*
 * xUnit tests drive Form1 through reflection, calling its non-public methods and reading or
 * replacing its non-public fields by name. Each test gets a new form on which CreatePath and
 * LoadSetting have run, and Sql reads its connection string from the fifth line of
 * Info/setting.txt. The tests cover saved accounts, CheckAdd, AutoLogin with Game processes, and
 * bot lines sent over TCP reaching MySQL and an HTTP editMessageText request.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using MySqlConnector;
using QLTK_Gốc;
using Xunit;

public class Form1Tests
{
	private readonly Form1 form;

	public Form1Tests()
	{
		// A form would install its own synchronisation context, with no message loop here to run awaits.
		WindowsFormsSynchronizationContext.AutoInstall = false;
		form = new Form1();
		Call("CreatePath");
		Call("LoadSetting");
	}

	private object Call(string name, params object[] args)
	{
		// Only non-public instance methods are found; a misspelt name yields null, and an
		// exception inside the method arrives wrapped in TargetInvocationException.
		return typeof(Form1).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
	}

	private T Get<T>(string name)
	{
		return (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
	}

	private void Set(string name, object value)
	{
		typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, value);
	}

	// Clicks a button whose handler ends in a message box, and closes the box.
	private void Click(string handler)
	{
		// This Windows Forms timer ticks inside the message loop the modal box runs, closing every
		// other open form so the handler can return; ToList copies the list before closing changes
		// it.
		Timer timer = new Timer { Interval = 300, Enabled = true };
		timer.Tick += delegate
		{
			foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
			{
				box.Close();
			}
		};
		Call(handler, form, EventArgs.Empty);
		timer.Dispose();
	}

	private static string Sql(string sql)
	{
		// Index 4 is the fifth line; Convert.ToString turns a null or DBNull scalar into an empty
		// string.
		using (MySqlConnection connection = new MySqlConnection(File.ReadAllLines("Info/setting.txt")[4]))
		{
			connection.Open();
			return Convert.ToString(new MySqlCommand(sql, connection).ExecuteScalar());
		}
	}

	[Fact]
	public void AccountsAreAddedEditedAndKept()
	{
		File.Delete("Data/account.txt");
		DataGridView dgvAcc = Get<DataGridView>("dgvAcc");
		Get<ComboBox>("cbVuTru").Text = "Vũ trụ 1";
		Get<TextBox>("tbAcc").Text = "an";
		Get<TextBox>("tbPass").Text = "mk";
		Click("btnAddAccount_Click");
		Get<TextBox>("tbAcc").Text = "lo";
		// With cbTKLo checked and the range 1 to 2, one add is expected to create lo1 and lo2.
		Get<CheckBox>("cbTKLo").Checked = true;
		Get<TextBox>("tbTKLoMin").Text = "1";
		Get<TextBox>("tbTKLoMax").Text = "2";
		Click("btnAddAccount_Click");
		dgvAcc.CurrentCell = dgvAcc.Rows[0].Cells[1];
		Get<TextBox>("tbAcc").Text = "binh";
		Get<RadioButton>("rbHttp").Checked = true;
		Get<TextBox>("tbProxy").Text = "1.2.3.4:80:u:p";
		Click("btnEditAccount_Click");
		// binh is absent from the file as plain text, yet a second form loading it gets binh back,
		// so LoadAccount must undo the saved form.
		Assert.DoesNotContain("binh", File.ReadAllText("Data/account.txt"));
		Form1Tests other = new Form1Tests();
		other.Call("LoadAccount");
		DataGridViewRowCollection rows = other.Get<DataGridView>("dgvAcc").Rows;
		// Index 0 is the checkbox column and 1 is STT, so 2 is the account and 3 to 5 are
		// password, Vũ trụ and proxy, the proxy stored as its type, a colon, then the text.
		Assert.Equal(new[] { "binh", "lo1", "lo2" }, rows.Cast<DataGridViewRow>().Select(r => r.Cells[2].Value));
		Assert.Equal(new object[] { "mk", "Vũ trụ 1", "HTTP:1.2.3.4:80:u:p" }, new[] { 3, 4, 5 }.Select(i => rows[0].Cells[i].Value));
	}

	[Fact]
	public void CheckAddRefusesEmptyPasswordAndBadProxy()
	{
		Get<ComboBox>("cbVuTru").Text = "Vũ trụ 1";
		Get<TextBox>("tbAcc").Text = "an";
		// CheckAdd returns true when input is refused: no password, then a SOCKS5 proxy with only
		// host and port.
		Assert.True((bool)Call("CheckAdd"));
		Get<TextBox>("tbPass").Text = "mk";
		Assert.False((bool)Call("CheckAdd"));
		Get<RadioButton>("rbSocks5").Checked = true;
		Get<TextBox>("tbProxy").Text = "1.2.3.4:80";
		Assert.True((bool)Call("CheckAdd"));
	}

	[Fact]
	public async Task AutoLoginStartsClientsReportsThemAndEndsSpentBots()
	{
		Set("isPort", 36101);
		Call("StartServer");
		DataGridView dgvAcc = Get<DataGridView>("dgvAcc");
		DataGridView dgvAccNap = Get<DataGridView>("dgvAccNap");
		DataGridView dgvAccRut = Get<DataGridView>("dgvAccRut");
		dgvAcc.Rows.Add(true, "1", "kq1", "mk", "Vũ trụ 1", "");
		// Per BotTab, nap and rut rows have hidden blanks at 6 to 9, limits at 10 and 11,
		// Thỏi/Vàng at 12, PID 13, Tên 14, Map 15; dgvAcc keeps Tên and PID at 6 and 7.
		dgvAccNap.Rows.Add(true, "1", "nap1", "mk", "Vũ trụ 1", "", null, null, null, null, "100", "100", "5.000/0");
		dgvAccNap.Rows.Add(true, "2", "nap2", "mk", "Vũ trụ 1", "", null, null, null, null, "9999", "9999");
		dgvAccRut.Rows.Add(true, "1", "rut1", "mk", "Vũ trụ 2", "", null, null, null, null, "1", "0");
		for (int i = 0; i < 4; i++)
		{
			await (Task)Call("AutoLogin");
		}
		// After four calls nap1, whose Thỏi/Vàng cell is already filled, is expected to have no
		// PID, while the other bots each got one.
		Assert.Null(dgvAccNap.Rows[0].Cells[13].Value);
		Process rut = Process.GetProcessById((int)dgvAccRut.Rows[0].Cells[13].Value);
		Assert.Equal(2, Process.GetProcessesByName("Game").Count(p => p.Id == (int)dgvAcc.Rows[0].Cells[7].Value || p.Id == (int)dgvAccNap.Rows[1].Cells[13].Value));
		// The line nap|khách|1234|5 is expected to show as 1.234/5 in Thỏi/Vàng, with Tên and Map
		// filled beside it.
		File.WriteAllText("nap2.txt", "map|Đảo\nnap|khách|1234|5\n");
		await Task.Delay(2500);
		Call("UpdateInfoMe");
		Assert.Equal("kq1", dgvAcc.Rows[0].Cells[6].Value);
		Assert.Equal(new object[] { "1.234/5", "nap2", "Đảo" }, new[] { 12, 14, 15 }.Select(i => dgvAccNap.Rows[1].Cells[i].Value));
		Call("CheckBotStatus");
		Assert.True(rut.WaitForExit(3000));
		Assert.False(Process.GetProcessById((int)dgvAccNap.Rows[1].Cells[13].Value).HasExited);
		// Accounts deleted while the login loop runs: no error box from update.
		Assert.NotEqual(IntPtr.Zero, form.Handle);
		Get<Button>("btnRun").Text = "Stop";
		new System.Threading.Thread(delegate() { Call("update"); }) { IsBackground = true }.Start();
		for (int round = 0; round < 5; round++)
		{
			for (int i = 0; i < 50; i++)
			{
				// Each round adds 50 rows reusing kq1's PID and removes them one at a time,
				// pumping messages, so deletions overlap update's passes over the grid.
				dgvAcc.Rows.Add(true, "", "kq", "mk", "Vũ trụ 1", "", null, dgvAcc.Rows[0].Cells[7].Value);
			}
			while (dgvAcc.Rows.Count > 1)
			{
				dgvAcc.Rows.RemoveAt(dgvAcc.Rows.Count - 1);
				Application.DoEvents();
				System.Threading.Thread.Sleep(3);
			}
		}
		Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Text == "Notification");
	}

	[Fact]
	public async Task NapRutKetQuaReachTheDatabaseAndThePinnedMessage()
	{
		// Three pending rut rows are seeded; afterwards only the first, p1, is expected to be
		// marked 1.
		Sql("DELETE FROM nap; DELETE FROM rut; DELETE FROM ketqua_csmm; INSERT INTO rut (vu_tru, nhan_vat, thoi, vang) VALUES ('Vũ trụ 8', 'p1', 1, 100), ('Vũ trụ 8', 'p2', 50, 0), ('Vũ trụ 1', 'p3', 0, 1)");
		Set("isPort", 36102);
		Call("StartServer");
		// PIDs 42 and 43 in column 13 match the prefixes of the lines each fake bot sends, in the
		// form pid|kind|fields.
		Get<DataGridView>("dgvAccRut").Rows.Add(true, "1", "rutbot", "mk", "Vũ trụ 9", "", null, null, null, null, "0", "0", null, 42);
		Get<DataGridView>("dgvAccNap").Rows.Add(true, "1", "napbot", "mk", "Vũ trụ 2", "", null, null, null, null, "9", "9", null, 43);
		TcpClient rutBot = new TcpClient("127.0.0.1", 36102);
		StreamWriter rutWriter = new StreamWriter(rutBot.GetStream()) { AutoFlush = true };
		rutWriter.Write("42|info|rutbot|Làng|10|1000\n42|nap|Vũ trụ 9|khách|2|300\n42|kq|P1|7\n");
		TcpClient napBot = new TcpClient("127.0.0.1", 36102);
		new StreamWriter(napBot.GetStream()) { AutoFlush = true }.Write("43|info|napbot|Đảo|0|0\n");
		await Task.Delay(500);
		Database database = Get<Database>("_database");
		for (int i = 0; i < 2; i++)
		{
			await (Task)Call("XuLyNap");
			await (Task)Call("XuLyRut");
			await (Task)Call("XuLyKetQua");
			await database.AddKetQuaCSMM();
			rutWriter.Write("42|kq|P1|7\n");
			await Task.Delay(300);
		}
		Assert.Equal("rut|p1|1|100", new StreamReader(rutBot.GetStream()).ReadLine());
		Assert.Equal("1,0,0", Sql("SELECT GROUP_CONCAT(trang_thai ORDER BY id) FROM rut"));
		Assert.Equal("Vũ trụ 9 khách 2 300", Sql("SELECT GROUP_CONCAT(CONCAT_WS(' ', vu_tru, nhan_vat, thoi, vang)) FROM nap"));
		Assert.Equal("P1 7", Sql("SELECT GROUP_CONCAT(CONCAT_WS(' ', phien, so)) FROM ketqua_csmm"));
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:36103/");
		listener.Start();
		Set("isBotApi", "http://127.0.0.1:36103/bot1");
		Task pin = (Task)Call("EditPinGroup");
		HttpListenerContext context = await listener.GetContextAsync();
		string body = WebUtility.UrlDecode(new StreamReader(context.Request.InputStream).ReadToEnd());
		context.Response.Close();
		await pin;
		Assert.Equal("/bot1/editMessageText", context.Request.Url.AbsolutePath);
		Assert.Equal("chat_id=-100&message_id=1&text=Vũ trụ 2: napbot - Đảo\n", body);
	}
}
