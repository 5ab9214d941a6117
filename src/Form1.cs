/*
 * Runs a multi-account launcher: three grids (main accounts, "nap" bots and "rut" bots) are loaded
 * from files whose user and password fields are TripleDES-encrypted, and each checked row can be
 * started as a game client whose PID is kept in the row (cell 7 for main, cell 13 for nap/rut).
 * Clients report back over a loopback TCP listener with lines of the form pid|kind|fields;
 * ReadClient stores "info" lines in isInfo, keeps a writer per PID in isClient and queues "nap"
 * and "kq" lines. Three loops started by Form1_Load share this state: update retitles windows,
 * copies info into the grids and launches the next account in Run mode; update2 drains the queues,
 * serves pending withdrawals from the database and stops bots outside their limits; update3 tiles
 * game windows and kills hung ones. LoadSetting must run before the loops and StartServer, because
 * they read isFileGame, isPort and _database.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace QLTK_Gốc
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Hashes the key string with MD5 to get 16 bytes, which serve as a two-part TripleDES key,
		/// then encrypts the UTF-8 text in ECB mode with PKCS7 padding and returns Base64; Decrypt
		/// undoes this only when given the same key string.
		/// </summary>
		public static string Encrypt(string text, string key)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			byte[] keys;
			using (MD5 md = MD5.Create())
			{
				keys = md.ComputeHash(Encoding.UTF8.GetBytes(key));
			}
			using (TripleDESCryptoServiceProvider tripleDESCryptoServiceProvider = new TripleDESCryptoServiceProvider())
			{
				tripleDESCryptoServiceProvider.Key = keys;
				tripleDESCryptoServiceProvider.Mode = CipherMode.ECB;
				tripleDESCryptoServiceProvider.Padding = PaddingMode.PKCS7;
				ICryptoTransform cryptoTransform = tripleDESCryptoServiceProvider.CreateEncryptor();
				// PKCS7 pads to a multiple of 8 bytes, always adding at least one byte: a 5-byte
				// name becomes 8 cipher bytes (12 Base64 characters), and an 8-byte name becomes
				// 16 (24 characters).
				byte[] array = cryptoTransform.TransformFinalBlock(bytes, 0, bytes.Length);
				return Convert.ToBase64String(array);
			}
		}

		public static string Decrypt(string text, string key)
		{
			// Input that is not valid Base64 throws here; the loaders catch it and show their load
			// error.
			byte[] array = Convert.FromBase64String(text);
			byte[] keys;
			using (MD5 md = MD5.Create())
			{
				keys = md.ComputeHash(Encoding.UTF8.GetBytes(key));
			}
			string @string;
			using (TripleDESCryptoServiceProvider tripleDESCryptoServiceProvider = new TripleDESCryptoServiceProvider())
			{
				tripleDESCryptoServiceProvider.Key = keys;
				tripleDESCryptoServiceProvider.Mode = CipherMode.ECB;
				tripleDESCryptoServiceProvider.Padding = PaddingMode.PKCS7;
				ICryptoTransform cryptoTransform = tripleDESCryptoServiceProvider.CreateDecryptor();
				byte[] bytes = cryptoTransform.TransformFinalBlock(array, 0, array.Length);
				@string = Encoding.UTF8.GetString(bytes);
			}
			return @string;
		}

		/// <summary>
		/// Rebuilds the main grid from the account file, one line per row in the form
		/// id|enc(user)|enc(pass)|server|proxy, mapped to cells 1–5, with the cell 0 checkbox
		/// unchecked. A line with fewer than five fields or bad cipher text stops loading at that
		/// line, keeps the rows added so far and shows the error box.
		/// </summary>
		private void LoadAccount()
		{
			// The same lock is taken by WriteAccount, so a reload and a save of this grid cannot
			// interleave.
			lock (dgvAcc)
			{
				dgvAcc.Rows.Clear();
				try
				{
					if (File.Exists(isFileAccount))
					{
						string[] lines = File.ReadAllLines(isFileAccount);
						for (int i = 0; i < lines.Length; i++)
						{
							if (!string.IsNullOrEmpty(lines[i]))
							{
								string[] array = lines[i].Split(new char[]
								{
									'|'
								});
								dgvAcc.Rows.Add(false, array[0], Decrypt(array[1], "ACCOUNT_FILE_KEY_PLACEHOLDER"), Decrypt(array[2], "ACCOUNT_FILE_KEY_PLACEHOLDER"), array[3], array[4]);
							}
						}
					}
				}
				catch (Exception)
				{
					MessageBox.Show("Lỗi tải tài khoản.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
		}

		private void cbHidePass_CheckedChanged(object sender, EventArgs e)
		{
			// '\0' removes the mask so the password is shown in plain text.
			tbPass.PasswordChar = ((!cbHidePass.Checked) ? '\0' : '*');
		}

		/// <summary>
		/// Writes the editor values back into the selected row, then rewrites the whole account
		/// file; cell 1 (the id) is left unchanged.
		/// </summary>
		private void btnEditAccount_Click(object sender, EventArgs e)
		{
			try
			{
				// Unchecking the range box and running its handler turns off the min/max check in
				// CheckAdd, since an edit changes only one row.
				cbTKLo.Checked = false;
				cbTKLo_CheckedChanged(sender, e);
				if (CheckAdd())
				{
					MessageBox.Show("Vui lòng kiểm tra lại.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}
				// With no current row, CurrentRow is null; the exception is caught and the failure
				// box is shown.
				dgvAcc.Rows[dgvAcc.CurrentRow.Index].Cells[2].Value = tbAcc.Text;
				dgvAcc.Rows[dgvAcc.CurrentRow.Index].Cells[3].Value = tbPass.Text;
				dgvAcc.Rows[dgvAcc.CurrentRow.Index].Cells[4].Value = cbVuTru.Text;
				// The proxy cell is stored as "HTTP:" or "SOCKS5:" followed by the four
				// colon-separated parts that CheckAdd requires, or as an empty string when no
				// proxy is chosen.
				dgvAcc.Rows[dgvAcc.CurrentRow.Index].Cells[5].Value = ((!rbNoProxy.Checked) ? (rbHttp.Checked ? "HTTP:" : "SOCKS5:") + tbProxy.Text : "");
				WriteAccount();
				MessageBox.Show("Sửa tài khoản thành công.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (Exception)
			{
				MessageBox.Show("Sửa tài khoản thất bại.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// The order matters: the Data folder must exist before the account files are read, and
		/// settings must be loaded before the loops run and the listener binds isPort.
		/// </summary>
		private void Form1_Load(object sender, EventArgs e)
		{
			CreatePath();
			LoadAccount();
			LoadAccountNap();
			LoadAccountRut();
			LoadServer();
			LoadSetting();
			Thread thread = new Thread(delegate()
			{
				update();
			});
			thread.Start();
			// Each loop is an async void method, so its thread only runs until the first await;
			// after that, the continuations run on pool threads because these threads have no
			// synchronization context, and UI work has to go through Invoke.
			thread.IsBackground = true;
			Thread thread2 = new Thread(delegate()
			{
				update2();
			});
			thread2.Start();
			thread2.IsBackground = true;
			Thread thread3 = new Thread(delegate()
			{
				update3();
			});
			thread3.Start();
			thread3.IsBackground = true;
			StartServer();
		}

		/// <summary>
		/// Copies the clicked row into the editor and picks the proxy radio from the cell prefix.
		/// For example, "HTTP:a:b:c:d" splits into ["HTTP","a","b","c","d"] and is rebuilt as
		/// "a:b:c:d"; any other prefix selects SOCKS5.
		/// </summary>
		private void dgvAcc_Click(object sender, EventArgs e)
		{
			try
			{
				tbAcc.Text = dgvAcc.Rows[dgvAcc.CurrentRow.Index].Cells[2].Value.ToString();
				tbPass.Text = dgvAcc.Rows[dgvAcc.CurrentRow.Index].Cells[3].Value.ToString();
				cbVuTru.Text = dgvAcc.Rows[dgvAcc.CurrentRow.Index].Cells[4].Value.ToString();
				object value = dgvAcc.Rows[dgvAcc.CurrentRow.Index].Cells[5].Value;
				if (string.IsNullOrEmpty(Convert.ToString(value)))
				{
					tbProxy.Text = null;
					tbProxy.Enabled = false;
					rbNoProxy.Checked = true;
					return;
				}
				string[] array = value.ToString().Split(new char[]
				{
					':'
				});
				if (array[0] == "HTTP")
				{
					rbNoProxy.Checked = false;
					rbHttp.Checked = true;
					rbSocks5.Checked = false;
					tbProxy.Text = array[1] + ":" + array[2] + ":" + array[3] + ":" + array[4];
				}
				else
				{
					rbNoProxy.Checked = false;
					rbHttp.Checked = false;
					rbSocks5.Checked = true;
					tbProxy.Text = array[1] + ":" + array[2] + ":" + array[3] + ":" + array[4];
				}
			}
			catch (Exception)
			{
				// A null cell or a proxy value with fewer than five colon parts ends up here and
				// clears the editor.
				tbAcc.Text = null;
				tbPass.Text = null;
				cbVuTru.Text = null;
				tbProxy.Text = null;
				tbProxy.Enabled = false;
				rbNoProxy.Checked = true;
			}
		}

		private void cbTKLo_CheckedChanged(object sender, EventArgs e)
		{
			tbTKLoMin.Enabled = cbTKLo.Checked;
			tbTKLoMax.Enabled = cbTKLo.Checked;
		}

		private void btnDeleteAccount_Click(object sender, EventArgs e)
		{
			try
			{
				dgvAcc.Rows.RemoveAt(dgvAcc.CurrentRow.Index);
				WriteAccount();
				MessageBox.Show("Xóa tài khoản thành công.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (Exception)
			{
				MessageBox.Show("Xóa tài khoản thất bại.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		private void rbNoProxy_CheckedChanged(object sender, EventArgs e)
		{
			// Clears the proxy text so that CheckAdd's four-part rule does not apply; the HTTP and
			// SOCKS5 handlers enable the box again.
			tbProxy.Text = null;
			tbProxy.Enabled = false;
		}

		private void rbHttp_CheckedChanged(object sender, EventArgs e)
		{
			tbProxy.Enabled = true;
		}

		private void rbSocks5_CheckedChanged(object sender, EventArgs e)
		{
			tbProxy.Enabled = true;
		}

		/// <summary>
		/// Reads comma-separated server entries and adds the text before each entry's first ':' to
		/// all three server combo boxes. On failure only cbVuTru is cleared, so the other two can
		/// keep the entries added before the error.
		/// </summary>
		private void LoadServer()
		{
			try
			{
				string[] array = File.ReadAllText("Info\\server.txt").Split(new char[]
				{
					','
				});
				for (int i = 0; i < array.Length; i++)
				{
					if (!string.IsNullOrEmpty(array[i]))
					{
						cbVuTru.Items.Add(array[i].Split(new char[]
						{
							':'
						})[0]);
						cbVuTruNap.Items.Add(array[i].Split(new char[]
						{
							':'
						})[0]);
						cbVuTruRut.Items.Add(array[i].Split(new char[]
						{
							':'
						})[0]);
					}
				}
			}
			catch (Exception)
			{
				cbVuTru.Items.Clear();
				MessageBox.Show("Thêm server thất bại.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Appends a line to the first log box on the UI thread, using a blocking Invoke when the
		/// caller is on another thread. Once the box has more than 1000 lines it is cleared in full
		/// before appending, so it never holds much more than 1000 lines; any exception, such as
		/// one from a disposed form, is ignored.
		/// </summary>
		public void Log1(string text)
		{
			try
			{
				if (rtbLog1.InvokeRequired)
				{
					rtbLog1.Invoke(new Action(delegate
					{
						if (rtbLog1.Lines.Length > 1000)
						{
							rtbLog1.Clear();
						}
						rtbLog1.AppendText(text + "\n");
						rtbLog1.ScrollToCaret();
					}));
					return;
				}
				if (rtbLog1.Lines.Length > 1000)
				{
					rtbLog1.Clear();
				}
				rtbLog1.AppendText(text + "\n");
				rtbLog1.ScrollToCaret();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Same behaviour as Log1 for the second box, which XuLyNap uses for deposits.
		/// </summary>
		public void Log2(string text)
		{
			try
			{
				if (rtbLog2.InvokeRequired)
				{
					rtbLog2.Invoke(new Action(delegate
					{
						if (rtbLog2.Lines.Length > 1000)
						{
							rtbLog2.Clear();
						}
						rtbLog2.AppendText(text + "\n");
						rtbLog2.ScrollToCaret();
					}));
					return;
				}
				if (rtbLog2.Lines.Length > 1000)
				{
					rtbLog2.Clear();
				}
				rtbLog2.AppendText(text + "\n");
				rtbLog2.ScrollToCaret();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Same behaviour as Log1 for the third box, which XuLyRut uses for withdrawals.
		/// </summary>
		public void Log3(string text)
		{
			try
			{
				if (rtbLog3.InvokeRequired)
				{
					rtbLog3.Invoke(new Action(delegate
					{
						if (rtbLog3.Lines.Length > 1000)
						{
							rtbLog3.Clear();
						}
						rtbLog3.AppendText(text + "\n");
						rtbLog3.ScrollToCaret();
					}));
					return;
				}
				if (rtbLog3.Lines.Length > 1000)
				{
					rtbLog3.Clear();
				}
				rtbLog3.AppendText(text + "\n");
				rtbLog3.ScrollToCaret();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Same behaviour as Log1 for the fourth box, which XuLyKetQua uses for results.
		/// </summary>
		public void Log4(string text)
		{
			try
			{
				if (rtbLog4.InvokeRequired)
				{
					rtbLog4.Invoke(new Action(delegate
					{
						if (rtbLog4.Lines.Length > 1000)
						{
							rtbLog4.Clear();
						}
						rtbLog4.AppendText(text + "\n");
						rtbLog4.ScrollToCaret();
					}));
					return;
				}
				if (rtbLog4.Lines.Length > 1000)
				{
					rtbLog4.Clear();
				}
				rtbLog4.AppendText(text + "\n");
				rtbLog4.ScrollToCaret();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Every 100 ms it retitles new game windows, refreshes the grid info columns and, while
		/// the button reads "Stop", launches at most one account. Any exception shows its text and
		/// starts a new thread that runs this loop again from the beginning.
		/// </summary>
		private async void update()
		{
			try
			{
				while (true)
				{
					await ChangeNameProcess();
					UpdateInfoMe();
					if (btnRun.Text == "Stop")
					{
						// AutoLogin reads and writes the grids, so it runs on the UI thread
						// through Invoke; the Task it returns is cast from the object result and
						// awaited here.
						await (Task)Invoke(new Func<Task>(AutoLogin));
					}
					await Task.Delay(100);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString(), "Notification", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				Thread thread = new Thread(delegate()
				{
					update();
				});
				thread.Start();
				thread.IsBackground = true;
			}
		}

		private async void update3()
		{
			try
			{
				while (true)
				{
					await Sort();
					await Task.Delay(1000);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString(), "Notification", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				Thread thread = new Thread(delegate()
				{
					update3();
				});
				thread.Start();
				thread.IsBackground = true;
			}
		}

		/// <summary>
		/// A pass runs about once a second. isIndex counts passes whether or not Run is active:
		/// pass 0 runs both periodic tasks, pass 5 only EditPinGroup, and pass 20 both again.
		/// AddKetQuaCSMM runs on every pass, even when stopped.
		/// </summary>
		private async void update2()
		{
			try
			{
				while (true)
				{
					if (isStart)
					{
						if (isIndex % 20 == 0)
						{
							CheckBotStatus();
						}
						if (isIndex % 5 == 0)
						{
							await EditPinGroup();
						}
						await XuLyNap();
						await XuLyRut();
						await XuLyKetQua();
					}
					await _database.AddKetQuaCSMM();
					isIndex++;
					await Task.Delay(1000);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString(), "Notification", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				Thread thread = new Thread(delegate()
				{
					update2();
				});
				thread.Start();
				thread.IsBackground = true;
			}
		}

		/// <summary>
		/// Tiles the titled game windows from the top-left corner, with KQ windows first, then NAP,
		/// then RUT, then by the number after ']'. A window that does not fit in the rest of the
		/// row starts a new row, which sits below the previous one by the window's height plus 2
		/// pixels. The method has no await, so it runs to completion on the calling thread.
		/// </summary>
		private async Task Sort()
		{
			int startX = 0;
			int startY = 0;
			int offsetY = 2;
			int screenWidth = Screen.PrimaryScreen.Bounds.Width;
			Process[] allProcesses = Process.GetProcessesByName(isFileGame.Split(new char[]
			{
				'.'
			})[0]);
			var processes = (from p in allProcesses
				where p.ProcessName == isFileGame.Split(new char[]
				{
					'.'
				})[0]
				select p).Where((Process p) => p.MainWindowHandle != IntPtr.Zero && IsWindowVisible(p.MainWindowHandle)).Where(delegate(Process p)
			{
				int result;
				// Only windows already retitled by ChangeNameProcess pass this filter:
				// "[KQ]1003".Split(']')[1] is "1003", which parses, while a title without ']' or
				// without a number after it is skipped.
				return p.MainWindowTitle.Contains("]") && int.TryParse(p.MainWindowTitle.Split(new char[]
				{
					']'
				})[1], out result);
			}).Select((Process p) =>
			{
				RECT windowRect;
				if (!GetWindowRect(p.MainWindowHandle, out windowRect))
				{
					windowRect = default(RECT);
				}
				return new
				{
					Process = p,
					TitleAsInt = int.Parse(p.MainWindowTitle.Split(new char[]
					{
						']'
					})[1]),
					IsKQ = p.MainWindowTitle.Contains("[KQ]"),
					IsNAP = p.MainWindowTitle.Contains("[NAP]"),
					IsRUT = p.MainWindowTitle.Contains("[RUT]"),
					Rect = windowRect
				};
			}).OrderByDescending(p => p.IsKQ).ThenByDescending(p => p.IsNAP).ThenByDescending(p => p.IsRUT).ThenBy(p => p.TitleAsInt).ToList();
			int currentX = startX;
			int currentY = startY;
			foreach (var item in processes)
			{
				Process process = item.Process;
				RECT rect;
				if (!GetWindowRect(process.MainWindowHandle, out rect))
				{
					continue;
				}
				int windowWidth = rect.Right - rect.Left;
				int windowHeight = rect.Bottom - rect.Top;
				if (rect.Left != currentX || rect.Top != currentY)
				{
					// Flag 1 is SWP_NOSIZE, so the window keeps its size and the zero width and
					// height are ignored.
					SetWindowPos(process.MainWindowHandle, HWND_TOP, currentX, currentY, 0, 0, 1u);
					currentX += windowWidth;
					// Example on a 1920-pixel screen with 400-pixel windows: they go to x = 0,
					// 400, 800 and 1200, then the cursor reaches 1600 and 1600 + 400 > 1920, so
					// the next window starts a new row.
					if (currentX + windowWidth > screenWidth)
					{
						currentX = startX;
						currentY += windowHeight + offsetY;
					}
				}
				else
				{
					// A window already at its slot is not moved, but it still advances the cursor
					// so that later windows keep their places.
					currentX += windowWidth;
					if (currentX + windowWidth <= screenWidth)
					{
						continue;
					}
					currentX = startX;
					currentY += windowHeight + offsetY;
				}
			}
			// Runs over every game process, including those that are untitled or hidden, and kills
			// any that has a main window and is either not responding or has "Oops" in its title;
			// kill errors are ignored.
			Parallel.ForEach(allProcesses, delegate(Process process)
			{
				if (process != null && process.ProcessName == isFileGame.Split(new char[]
				{
					'.'
				})[0] && process.MainWindowHandle != IntPtr.Zero && (!process.Responding || process.MainWindowTitle.Contains("Oops")))
				{
					try
					{
						process.Kill();
					}
					catch (Exception)
					{
					}
				}
			});
		}

		/// <summary>
		/// Launches at most one client per call, in priority order: the first checked main account
		/// with no live PID, otherwise a qualifying nap row, otherwise a qualifying rut row. For
		/// nap and rut, cell 10 holds the gold limit and cell 11 the bar limit, and servers 8, 9
		/// and 10 share one bucket that is capped by tbLuongNap or tbLuongRut.
		/// </summary>
		private async Task AutoLogin()
		{
			int idLogin = -1;
			for (int i = 0; i < dgvAcc.Rows.Count; i++)
			{
				if ((bool)dgvAcc.Rows[i].Cells[0].Value && !CheckOnline(i))
				{
					idLogin = i;
					break;
				}
			}
			if (idLogin != -1)
			{
				await Login(idLogin, 0);
				return;
			}
			// A non-numeric limit throws here; update catches it and restarts its loop.
			int luongNap = int.Parse(tbLuongNap.Text);
			Dictionary<string, int> dataServerNap = new Dictionary<string, int>();
			for (int i = 0; i < dgvAccNap.Rows.Count; i++)
			{
				if (!(bool)dgvAccNap.Rows[i].Cells[0].Value)
				{
					continue;
				}
				object vMaxVang = dgvAccNap.Rows[i].Cells[10].Value;
				object vMaxThoi = dgvAccNap.Rows[i].Cells[11].Value;
				object vInfo = dgvAccNap.Rows[i].Cells[12].Value;
				object vServer = dgvAccNap.Rows[i].Cells[4].Value;
				if (string.IsNullOrEmpty(Convert.ToString(vMaxVang)) || string.IsNullOrEmpty(Convert.ToString(vMaxThoi)) || string.IsNullOrEmpty(Convert.ToString(vServer)))
				{
					continue;
				}
				string server = Convert.ToString(vServer);
				if (server == "Vũ trụ 8" || server == "Vũ trụ 9" || server == "Vũ trụ 10")
				{
					server = "Vũ trụ 8 9 10";
				}
				// Only rows that are online and qualify are counted. With a cap of 2 and two such
				// rows on "Vũ trụ 8" and "Vũ trụ 9", a row on "Vũ trụ 10" is skipped because all
				// three map to the same key.
				if (dataServerNap.ContainsKey(server) && dataServerNap[server] >= luongNap)
				{
					continue;
				}
				string info = Convert.ToString(vInfo);
				// No info yet means the bot has not reported, so the row counts as eligible
				// whatever its limits are.
				if (string.IsNullOrEmpty(info))
				{
					if (!CheckOnlineNap(i))
					{
						idLogin = i;
						break;
					}
					if (dataServerNap.ContainsKey(server))
					{
						dataServerNap[server] += 1;
					}
					else
					{
						dataServerNap.Add(server, 1);
					}
					continue;
				}
				long vang;
				long thoi;
				try
				{
					string[] array = info.Split(new char[]
					{
						'/'
					});
					// The info text is "bars/gold" with '.' between digit groups, as written by
					// UpdateInfoMe: "1.234/5.000.000" gives thoi 1234 and vang 5000000. If parsing
					// fails, both become 0.
					thoi = long.Parse(array[0].Replace(".", ""));
					vang = long.Parse(array[1].Replace(".", ""));
				}
				catch (Exception)
				{
					vang = (thoi = 0L);
				}
				// A nap bot is kept only while it is at or below both maximums; with the
				// parse-failure zeros it always passes.
				if (vang > long.Parse(Convert.ToString(vMaxVang)) || thoi > long.Parse(Convert.ToString(vMaxThoi)))
				{
					continue;
				}
				if (!CheckOnlineNap(i))
				{
					idLogin = i;
					break;
				}
				if (dataServerNap.ContainsKey(server))
				{
					dataServerNap[server] += 1;
				}
				else
				{
					dataServerNap.Add(server, 1);
				}
			}
			if (idLogin != -1)
			{
				await Login(idLogin, 1);
				return;
			}
			int luongRut = int.Parse(tbLuongRut.Text);
			Dictionary<string, int> dataServerRut = new Dictionary<string, int>();
			for (int i = 0; i < dgvAccRut.Rows.Count; i++)
			{
				if (!(bool)dgvAccRut.Rows[i].Cells[0].Value)
				{
					continue;
				}
				object vMinVang = dgvAccRut.Rows[i].Cells[10].Value;
				object vMinThoi = dgvAccRut.Rows[i].Cells[11].Value;
				object vInfo = dgvAccRut.Rows[i].Cells[12].Value;
				object vServer = dgvAccRut.Rows[i].Cells[4].Value;
				if (string.IsNullOrEmpty(Convert.ToString(vMinVang)) || string.IsNullOrEmpty(Convert.ToString(vMinThoi)) || string.IsNullOrEmpty(Convert.ToString(vServer)))
				{
					continue;
				}
				string server = Convert.ToString(vServer);
				if (server == "Vũ trụ 8" || server == "Vũ trụ 9" || server == "Vũ trụ 10")
				{
					server = "Vũ trụ 8 9 10";
				}
				if (dataServerRut.ContainsKey(server) && dataServerRut[server] >= luongRut)
				{
					continue;
				}
				string info = Convert.ToString(vInfo);
				if (string.IsNullOrEmpty(info))
				{
					if (!CheckOnlineRut(i))
					{
						idLogin = i;
						break;
					}
					if (dataServerRut.ContainsKey(server))
					{
						dataServerRut[server] += 1;
					}
					else
					{
						dataServerRut.Add(server, 1);
					}
					continue;
				}
				long vang;
				long thoi;
				try
				{
					string[] array = info.Split(new char[]
					{
						'/'
					});
					thoi = long.Parse(array[0].Replace(".", ""));
					vang = long.Parse(array[1].Replace(".", ""));
				}
				catch (Exception)
				{
					vang = (thoi = 0L);
				}
				// A rut bot is kept only while it is at or above both minimums; with zeros it
				// passes only if both minimums are 0 or less.
				if (vang < long.Parse(Convert.ToString(vMinVang)) || thoi < long.Parse(Convert.ToString(vMinThoi)))
				{
					continue;
				}
				if (!CheckOnlineRut(i))
				{
					idLogin = i;
					break;
				}
				if (dataServerRut.ContainsKey(server))
				{
					dataServerRut[server] += 1;
				}
				else
				{
					dataServerRut.Add(server, 1);
				}
			}
			if (idLogin != -1)
			{
				await Login(idLogin, 2);
			}
		}

		/// <summary>
		/// Retitles visible game windows whose title still starts with "Dragon" to a tag plus 1000
		/// plus the row index, so row 3 of the nap grid becomes "[NAP]1003". Once renamed, a window
		/// no longer matches the filter and is not renamed again; all errors are ignored.
		/// </summary>
		private async Task ChangeNameProcess()
		{
			try
			{
				List<Process> list = (from p in (from p in Process.GetProcessesByName(isFileGame.Split(new char[]
				{
					'.'
				})[0])
					where p.MainWindowHandle != IntPtr.Zero && IsWindowVisible(p.MainWindowHandle)
					select p).Where((Process p) => p.MainWindowTitle.StartsWith("Dragon"))
					select p).ToList();
				if (!list.Any())
				{
					return;
				}
				for (int i = 0; i < dgvAcc.Rows.Count; i++)
				{
					if (dgvAcc.Rows[i].Cells[7].Value == null)
					{
						continue;
					}
					Process process = list.FirstOrDefault((Process p) => p.Id == int.Parse(dgvAcc.Rows[i].Cells[7].Value.ToString()));
					if (process != null && process.MainWindowHandle != IntPtr.Zero)
					{
						SetWindowText(process.MainWindowHandle, "[KQ]" + (1000 + i));
					}
				}
				for (int i = 0; i < dgvAccNap.Rows.Count; i++)
				{
					if (dgvAccNap.Rows[i].Cells[13].Value == null)
					{
						continue;
					}
					Process process = list.FirstOrDefault((Process p) => p.Id == int.Parse(dgvAccNap.Rows[i].Cells[13].Value.ToString()));
					if (process != null && process.MainWindowHandle != IntPtr.Zero)
					{
						SetWindowText(process.MainWindowHandle, "[NAP]" + (1000 + i));
					}
				}
				for (int i = 0; i < dgvAccRut.Rows.Count; i++)
				{
					if (dgvAccRut.Rows[i].Cells[13].Value == null)
					{
						continue;
					}
					Process process = list.FirstOrDefault((Process p) => p.Id == int.Parse(dgvAccRut.Rows[i].Cells[13].Value.ToString()));
					if (process != null && process.MainWindowHandle != IntPtr.Zero)
					{
						SetWindowText(process.MainWindowHandle, "[RUT]" + (1000 + i));
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Returns true only when the PID in cell 7 belongs to a running process with the game's
		/// name; an empty cell, a parse error or any exception gives false, which makes the row
		/// eligible for launch again.
		/// </summary>
		private bool CheckOnline(int index)
		{
			try
			{
				if (dgvAcc.Rows[index].Cells[7].Value != null)
				{
					List<Process> list = Process.GetProcessesByName(isFileGame.Split(new char[]
					{
						'.'
					})[0]).ToList();
					return list.Any((Process p) => p.Id == int.Parse(dgvAcc.Rows[index].Cells[7].Value.ToString()));
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private bool CheckOnlineNap(int index)
		{
			try
			{
				if (dgvAccNap.Rows[index].Cells[13].Value != null)
				{
					List<Process> list = Process.GetProcessesByName(isFileGame.Split(new char[]
					{
						'.'
					})[0]).ToList();
					return list.Any((Process p) => p.Id == int.Parse(dgvAccNap.Rows[index].Cells[13].Value.ToString()));
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private bool CheckOnlineRut(int index)
		{
			try
			{
				if (dgvAccRut.Rows[index].Cells[13].Value != null)
				{
					List<Process> list = Process.GetProcessesByName(isFileGame.Split(new char[]
					{
						'.'
					})[0]).ToList();
					return list.Any((Process p) => p.Id == int.Parse(dgvAccRut.Rows[index].Cells[13].Value.ToString()));
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Path of the game executable from the first settings line; the text before its first '.'
		/// is used as the process name, so "game.exe" matches processes named "game".
		/// </summary>
		private string isFileGame;

		private string isFileAccount = "Data/account.txt";

		/// <summary>
		/// Loopback port used by the listener and passed as the first argument to every launched
		/// client.
		/// </summary>
		private int isPort;

		private string isBotApi;

		private string isChatId;

		private string isMessageId;

		/// <summary>
		/// Mirrors the Run/Stop button; update2 only processes deposits, withdrawals and results
		/// while it is true.
		/// </summary>
		private bool isStart;

		private int isIndex;

		private Database _database;

		private static readonly HttpClient isHttp = new HttpClient();

		/// <summary>
		/// Latest info array per client PID. ReadClient writes it, the loops read it, XuLyRut
		/// changes balances inside it, and it is removed when the connection closes.
		/// </summary>
		private ConcurrentDictionary<int, string[]> isInfo = new ConcurrentDictionary<int, string[]>();

		/// <summary>
		/// Writer for each connected PID, used by XuLyRut to send withdrawal commands back to that
		/// client.
		/// </summary>
		private ConcurrentDictionary<int, StreamWriter> isClient = new ConcurrentDictionary<int, StreamWriter>();

		private ConcurrentQueue<string[]> isNap = new ConcurrentQueue<string[]>();

		private ConcurrentQueue<string[]> isKetQua = new ConcurrentQueue<string[]>();

		/// <summary>
		/// Zero is the top-of-Z-order value for SetWindowPos.
		/// </summary>
		private static readonly IntPtr HWND_TOP = IntPtr.Zero;

		/// <summary>
		/// GetWindowRect fills these four ints by position in the Win32 order left, top, right,
		/// bottom, so the field order must stay as it is.
		/// </summary>
		public struct RECT
		{
			public int Left;

			public int Top;

			public int Right;

			public int Bottom;
		}

		[DllImport("user32.dll")]
		private static extern bool IsWindowVisible(IntPtr hWnd);

		[DllImport("user32.dll")]
		private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

		[DllImport("user32.dll")]
		private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern bool SetWindowText(IntPtr hWnd, string lpString);

		public Form1()
		{
			InitializeComponent();
		}

		private void CreatePath()
		{
			Directory.CreateDirectory("Data");
		}

		/// <summary>
		/// Expects eight lines: executable, nap cap, rut cap, port, database argument, bot API
		/// base, chat id and message id. A short file throws at the first missing line, and the
		/// values assigned before it are kept.
		/// </summary>
		private void LoadSetting()
		{
			try
			{
				string[] array = File.ReadAllLines("Info/setting.txt");
				isFileGame = array[0];
				tbLuongNap.Text = array[1];
				tbLuongRut.Text = array[2];
				isPort = int.Parse(array[3]);
				_database = new Database(array[4]);
				isBotApi = array[5];
				isChatId = array[6];
				isMessageId = array[7];
			}
			catch (Exception)
			{
				MessageBox.Show("Lỗi tải cài đặt.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Serializes every main row back into the format LoadAccount reads. The file is written
		/// only after all rows are built, so a null user or password cell throws before the write
		/// and leaves the old file in place.
		/// </summary>
		private void WriteAccount()
		{
			lock (dgvAcc)
			{
				List<string> list = new List<string>();
				foreach (DataGridViewRow row in dgvAcc.Rows)
				{
					list.Add(row.Cells[1].Value + "|" + Encrypt(row.Cells[2].Value.ToString(), "ACCOUNT_FILE_KEY_PLACEHOLDER") + "|" + Encrypt(row.Cells[3].Value.ToString(), "ACCOUNT_FILE_KEY_PLACEHOLDER") + "|" + row.Cells[4].Value + "|" + row.Cells[5].Value);
				}
				File.WriteAllLines(isFileAccount, list);
			}
		}

		/// <summary>
		/// Returns true when the input is invalid: a required field is empty, a chosen proxy does
		/// not have exactly four ':' parts, or the range is non-numeric or has min greater than max
		/// (for example "5" and "2").
		/// </summary>
		private bool CheckAdd()
		{
			int min;
			int max;
			return string.IsNullOrEmpty(tbAcc.Text) || string.IsNullOrEmpty(tbPass.Text) || string.IsNullOrEmpty(cbVuTru.Text) || (!rbNoProxy.Checked && tbProxy.Text.Split(new char[]
			{
				':'
			}).Length != 4) || (cbTKLo.Checked && (!int.TryParse(tbTKLoMin.Text, out min) || !int.TryParse(tbTKLoMax.Text, out max) || min > max));
		}

		private void btnAddAccount_Click(object sender, EventArgs e)
		{
			try
			{
				if (CheckAdd())
				{
					MessageBox.Show("Vui lòng kiểm tra lại.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}
				// Without a range, min and max are both 0, so the loop adds exactly one row with
				// no suffix; with name "acc" and range 1 to 3 it adds acc1, acc2 and acc3.
				int min = cbTKLo.Checked ? int.Parse(tbTKLoMin.Text) : 0;
				int max = cbTKLo.Checked ? int.Parse(tbTKLoMax.Text) : 0;
				for (int i = min; i <= max; i++)
				{
					// The id is the row count plus one at the moment the row is added.
					dgvAcc.Rows.Add(false, (dgvAcc.Rows.Count + 1).ToString(), tbAcc.Text + (cbTKLo.Checked ? i.ToString() : ""), tbPass.Text, cbVuTru.Text, (!rbNoProxy.Checked) ? (rbHttp.Checked ? "HTTP:" : "SOCKS5:") + tbProxy.Text : "");
				}
				WriteAccount();
				MessageBox.Show("Thêm tài khoản thành công.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (Exception)
			{
				MessageBox.Show("Thêm tài khoản thất bại.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		private void LoadAccountNap()
		{
			LoadAccountBot(dgvAccNap, "Data/accountnap.txt");
		}

		private void LoadAccountRut()
		{
			LoadAccountBot(dgvAccRut, "Data/accountrut.txt");
		}

		/// <summary>
		/// Loads a bot grid from lines of seven fields, id|enc(user)|enc(pass)|server|proxy|gold
		/// limit|bar limit; the two limits go to cells 10 and 11, and cells 6–9 start empty.
		/// </summary>
		private void LoadAccountBot(DataGridView dgv, string file)
		{
			lock (dgv)
			{
				dgv.Rows.Clear();
				try
				{
					if (File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file))
						{
							if (!string.IsNullOrEmpty(line))
							{
								string[] array = line.Split(new char[]
								{
									'|'
								});
								dgv.Rows.Add(false, array[0], Decrypt(array[1], "ACCOUNT_FILE_KEY_PLACEHOLDER"), Decrypt(array[2], "ACCOUNT_FILE_KEY_PLACEHOLDER"), array[3], array[4], null, null, null, null, array[5], array[6]);
							}
						}
					}
				}
				catch (Exception)
				{
					MessageBox.Show("Lỗi tải tài khoản.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
		}

		private void btnRun_Click(object sender, EventArgs e)
		{
			// Toggles the caption, which update reads, and isStart, which update2 reads, together.
			btnRun.Text = ((btnRun.Text == "Run") ? "Stop" : "Run");
			isStart = btnRun.Text == "Stop";
		}

		/// <summary>
		/// Runs the action on the UI thread and blocks until it finishes; from the UI thread it
		/// runs directly.
		/// </summary>
		private void Ui(Action action)
		{
			if (InvokeRequired)
			{
				Invoke(action);
				return;
			}
			action();
		}

		/// <summary>
		/// Cell holds a PID; returns null when the cell is empty or not a number, or when that PID
		/// has not sent an info line.
		/// </summary>
		private string[] GetInfo(DataGridViewRow row, int cell)
		{
			string[] info = null;
			int pid;
			if (int.TryParse(Convert.ToString(row.Cells[cell].Value), out pid))
			{
				isInfo.TryGetValue(pid, out info);
			}
			return info;
		}

		private string VuTru(string text)
		{
			return (text == "Vũ trụ 8" || text == "Vũ trụ 9" || text == "Vũ trụ 10") ? "Vũ trụ 8 9 10" : text;
		}

		/// <summary>
		/// Type 0, 1 and 2 select the main, nap and rut grids. The client gets the port followed by
		/// one quoted argument, user|pass|server|proxy, for example 5000 "u|p|Vũ trụ 1|". The PID
		/// is stored right away, so the next CheckOnline sees the row as online without waiting for
		/// the client to connect.
		/// </summary>
		private Task Login(int index, int type)
		{
			DataGridViewRow row = ((type == 0) ? dgvAcc : ((type == 1) ? dgvAccNap : dgvAccRut)).Rows[index];
			Process process = Process.Start(new ProcessStartInfo(Path.GetFullPath(isFileGame), isPort + " \"" + row.Cells[2].Value + "|" + row.Cells[3].Value + "|" + row.Cells[4].Value + "|" + row.Cells[5].Value + "\"")
			{
				UseShellExecute = false
			});
			Ui(delegate
			{
				row.Cells[(type == 0) ? 7 : 13].Value = process.Id;
			});
			Log1("Đăng nhập " + row.Cells[2].Value + " (" + row.Cells[4].Value + "), PID " + process.Id + ".");
			return Task.CompletedTask;
		}

		private void StartServer()
		{
			// Binds only to loopback, and Start throws if the port is already taken. Each accepted
			// client is handled by ReadClient without being awaited, so many connections can be
			// read at once.
			TcpListener listener = new TcpListener(IPAddress.Loopback, isPort);
			listener.Start();
			Task.Run(async delegate
			{
				while (true)
				{
					TcpClient client = await listener.AcceptTcpClientAsync();
					_ = ReadClient(client);
				}
			});
		}

		/// <summary>
		/// Reads lines such as "1234|info|a|b|10|20", where 10 is the bar count at index 4 and 20
		/// the gold count at index 5. A non-numeric PID or a line without '|' ends the connection
		/// through the catch; on exit, only the last PID seen on this connection is removed from
		/// both maps.
		/// </summary>
		private async Task ReadClient(TcpClient client)
		{
			int pid = 0;
			try
			{
				StreamReader reader = new StreamReader(client.GetStream());
				StreamWriter writer = new StreamWriter(client.GetStream())
				{
					AutoFlush = true
				};
				string line;
				while ((line = await reader.ReadLineAsync()) != null)
				{
					string[] array = line.Split(new char[]
					{
						'|'
					});
					pid = int.Parse(array[0]);
					// The writer is registered on every line, not only on info lines, so any
					// client that has spoken can receive withdrawal commands.
					isClient[pid] = writer;
					if (array[1] == "info")
					{
						isInfo[pid] = array;
					}
					else if (array[1] == "nap")
					{
						isNap.Enqueue(array);
					}
					else if (array[1] == "kq")
					{
						isKetQua.Enqueue(array);
					}
				}
			}
			catch (Exception)
			{
			}
			isInfo.TryRemove(pid, out _);
			isClient.TryRemove(pid, out _);
			client.Close();
		}

		/// <summary>
		/// Copies field 2 into main cell 6. For bots it shows bars and gold in cell 12 with '.'
		/// between digit groups: 1234567 and 89 give "1,234,567/89", which becomes "1.234.567/89",
		/// the form AutoLogin parses back. Fields 2 and 3 go to cells 14 and 15.
		/// </summary>
		private void UpdateInfoMe()
		{
			Ui(delegate
			{
				foreach (DataGridViewRow row in dgvAcc.Rows)
				{
					string[] info = GetInfo(row, 7);
					if (info != null)
					{
						row.Cells[6].Value = info[2];
					}
				}
				foreach (DataGridView dgv in new DataGridView[] { dgvAccNap, dgvAccRut })
				{
					foreach (DataGridViewRow row in dgv.Rows)
					{
						string[] info = GetInfo(row, 13);
						if (info != null)
						{
							row.Cells[12].Value = string.Format(CultureInfo.InvariantCulture, "{0:N0}/{1:N0}", long.Parse(info[4]), long.Parse(info[5])).Replace(",", ".");
							row.Cells[14].Value = info[2];
							row.Cells[15].Value = info[3];
						}
					}
				}
			});
		}

		/// <summary>
		/// Kills a nap bot whose gold (info[5]) is above cell 10 or whose bars (info[4]) are above
		/// cell 11, and a rut bot below either limit. For example, a nap bot with limits of 500000
		/// gold and 100 bars that reports 600000 gold is killed. The log line is written even if
		/// the kill fails.
		/// </summary>
		private void CheckBotStatus()
		{
			foreach (DataGridView dgv in new DataGridView[] { dgvAccNap, dgvAccRut })
			{
				foreach (DataGridViewRow row in dgv.Rows)
				{
					string[] info = GetInfo(row, 13);
					long vang;
					long thoi;
					if (info == null || !long.TryParse(Convert.ToString(row.Cells[10].Value), out vang) || !long.TryParse(Convert.ToString(row.Cells[11].Value), out thoi))
					{
						continue;
					}
					if ((dgv == dgvAccNap) ? (long.Parse(info[5]) > vang || long.Parse(info[4]) > thoi) : (long.Parse(info[5]) < vang || long.Parse(info[4]) < thoi))
					{
						try
						{
							Process.GetProcessById(int.Parse(info[0])).Kill();
						}
						catch (Exception)
						{
						}
						Log1("Kết thúc " + row.Cells[2].Value + " (" + info[4] + " thỏi, " + info[5] + " vàng).");
					}
				}
			}
		}

		/// <summary>
		/// Builds one line "server: field2 - field3" for each reporting nap bot and posts it as
		/// form fields to the bot API's editMessageText. Only thrown exceptions are logged; the
		/// response is not read.
		/// </summary>
		private async Task EditPinGroup()
		{
			string text = "";
			foreach (DataGridViewRow row in dgvAccNap.Rows)
			{
				string[] info = GetInfo(row, 13);
				if (info != null)
				{
					text = text + row.Cells[4].Value + ": " + info[2] + " - " + info[3] + "\n";
				}
			}
			try
			{
				await isHttp.PostAsync(isBotApi + "/editMessageText", new FormUrlEncodedContent(new Dictionary<string, string>
				{
					{ "chat_id", isChatId },
					{ "message_id", isMessageId },
					{ "text", text }
				}));
			}
			catch (Exception)
			{
				Log1("Sửa tin ghim thất bại.");
			}
		}

		/// <summary>
		/// Drains every queued deposit, passing fields 2 and 3 with the bar and gold counts to the
		/// database. An entry that cannot be parsed throws out to update2 after it has already been
		/// taken off the queue.
		/// </summary>
		private async Task XuLyNap()
		{
			string[] array;
			while (isNap.TryDequeue(out array))
			{
				await _database.AddNap(array[2], array[3], long.Parse(array[4]), long.Parse(array[5]));
				Log2(array[2] + ": " + array[3] + " nạp " + array[4] + " thỏi, " + array[5] + " vàng.");
			}
		}

		/// <summary>
		/// For each pending withdrawal (id, server, recipient, bars, gold, which must be int and
		/// long for the casts to work), sends "rut|recipient|bars|gold" to the first rut bot on the
		/// same merged server with enough of both, then marks the request done. A request that no
		/// bot can cover stays pending for a later pass.
		/// </summary>
		private async Task XuLyRut()
		{
			foreach (object[] rut in await _database.GetRut())
			{
				foreach (DataGridViewRow row in dgvAccRut.Rows)
				{
					string[] info = GetInfo(row, 13);
					if (info == null || VuTru(Convert.ToString(row.Cells[4].Value)) != VuTru(rut[1].ToString()) || long.Parse(info[4]) < (long)rut[3] || long.Parse(info[5]) < (long)rut[4])
					{
						continue;
					}
					isClient[int.Parse(info[0])].WriteLine("rut|" + rut[2] + "|" + rut[3] + "|" + rut[4]);
					// Lowers the cached balance at once, so a later request in the same pass sees
					// it: a bot with 50 bars and 1000000 gold that serves 20 and 300000 is then
					// treated as having 30 and 700000.
					info[4] = (long.Parse(info[4]) - (long)rut[3]).ToString();
					info[5] = (long.Parse(info[5]) - (long)rut[4]).ToString();
					await _database.SetRut((int)rut[0]);
					Log3(rut[1] + ": " + info[2] + " rút " + rut[3] + " thỏi, " + rut[4] + " vàng cho " + rut[2] + ".");
					break;
				}
			}
		}

		/// <summary>
		/// Drains result lines, logs them and records field 2 with field 3 parsed as an integer; a
		/// non-numeric field 3 throws after the line has been logged.
		/// </summary>
		private Task XuLyKetQua()
		{
			string[] array;
			while (isKetQua.TryDequeue(out array))
			{
				Log4("Phiên " + array[2] + ": " + array[3] + ".");
				_database.AddKetQua(array[2], int.Parse(array[3]));
			}
			return Task.CompletedTask;
		}
	}
}
