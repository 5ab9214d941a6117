using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel;
using global::System.Data;
using global::System.Diagnostics;
using global::System.Drawing;
using global::System.IO;
using global::System.Linq;
using global::System.Security.Cryptography;
using global::System.Text;
using global::System.Threading;
using global::System.Threading.Tasks;
using global::System.Windows.Forms;

namespace QLTK_Gốc
{
	public partial class Form1 : Form
	{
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
				byte[] array = cryptoTransform.TransformFinalBlock(bytes, 0, bytes.Length);
				return Convert.ToBase64String(array);
			}
		}

		public static string Decrypt(string text, string key)
		{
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

		private void LoadAccount()
		{
			lock (dgvAcc)
			{
				dgvAcc.Rows.Clear();
				try
				{
					if (File.Exists(isFileAccount))
					{
						string[] array = File.ReadAllLines(isFileAccount);
						for (int i = 0; i < array.Length; i++)
						{
							if (!string.IsNullOrEmpty(array[i]))
							{
								string[] array2 = array[i].Split(new char[]
								{
									'|'
								});
								dgvAcc.Rows.Add(false, array2[0], Decrypt(array2[1], "ACCOUNT_FILE_KEY_PLACEHOLDER"), Decrypt(array2[2], "ACCOUNT_FILE_KEY_PLACEHOLDER"), array2[3], array2[4]);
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
			tbPass.PasswordChar = ((!cbHidePass.Checked) ? '\0' : '*');
		}

		private void btbEditAccount_Click(object sender, EventArgs e)
		{
			try
			{
				cbTKLo.Checked = false;
				cbTKLo_CheckedChanged(sender, e);
				if (CheckAdd())
				{
					MessageBox.Show("Vui lòng kiểm tra lại.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}
				dgvAcc.Rows[dgvAcc.CurrentRow.Index].Cells[2].Value = tbAcc.Text;
				dgvAcc.Rows[dgvAcc.CurrentRow.Index].Cells[3].Value = tbPass.Text;
				dgvAcc.Rows[dgvAcc.CurrentRow.Index].Cells[4].Value = cbVuTru.Text;
				dgvAcc.Rows[dgvAcc.CurrentRow.Index].Cells[5].Value = ((!rbNoProxy.Checked) ? (rbHttp.Checked ? "HTTP:" : "SOCKS5:") + tbProxy.Text : "");
				WriteAccount();
				MessageBox.Show("Sửa tài khoản thành công.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (Exception)
			{
				MessageBox.Show("Sửa tài khoản thất bại.", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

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
						await AutoLogin();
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

		private async Task Sort()
		{
			int startX = 0;
			int startY = 0;
			int offsetY = 2;
			int screenWidth = Screen.PrimaryScreen.Bounds.Width;
			Process[] allProcesses = Process.GetProcesses();
			var processes = (from p in allProcesses
				where p.ProcessName == isFileGame.Split(new char[]
				{
					'.'
				})[0]
				select p).Where((Process p) => p.MainWindowHandle != IntPtr.Zero && IsWindowVisible(p.MainWindowHandle)).Where(delegate(Process p)
			{
				int result;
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
					SetWindowPos(process.MainWindowHandle, HWND_TOP, currentX, currentY, 0, 0, 1u);
					currentX += windowWidth;
					if (currentX + windowWidth > screenWidth)
					{
						currentX = startX;
						currentY += windowHeight + offsetY;
					}
				}
				else
				{
					currentX += windowWidth;
					if (currentX + windowWidth <= screenWidth)
					{
						continue;
					}
					currentX = startX;
					currentY += windowHeight + offsetY;
				}
			}
			Parallel.ForEach(allProcesses, delegate(Process process2)
			{
				if (process2 != null && process2.ProcessName == isFileGame.Split(new char[]
				{
					'.'
				})[0] && (!process2.Responding || process2.MainWindowTitle.ToString().Contains("Oops")))
				{
					try
					{
						process2.Kill();
					}
					catch (Exception)
					{
					}
				}
			});
		}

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
				object vName = dgvAccNap.Rows[i].Cells[14].Value;
				object vMap = dgvAccNap.Rows[i].Cells[15].Value;
				if (string.IsNullOrEmpty(Convert.ToString(vMaxVang)) || string.IsNullOrEmpty(Convert.ToString(vMaxThoi)) || string.IsNullOrEmpty(Convert.ToString(vServer)))
				{
					continue;
				}
				string text = Convert.ToString(vServer);
				if (text == "Vũ trụ 8" || text == "Vũ trụ 9" || text == "Vũ trụ 10")
				{
					text = "Vũ trụ 8 9 10";
				}
				if (dataServerNap.ContainsKey(text) && dataServerNap[text] >= luongNap)
				{
					continue;
				}
				string text2 = Convert.ToString(vInfo);
				if (string.IsNullOrEmpty(text2))
				{
					if (!CheckOnlineNap(i))
					{
						idLogin = i;
						break;
					}
					if (dataServerNap.ContainsKey(text))
					{
						dataServerNap[text] += 1;
					}
					else
					{
						dataServerNap.Add(text, 1);
					}
					continue;
				}
				long vang;
				long thoi;
				try
				{
					string[] array = text2.Split(new char[]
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
				if (vang > long.Parse(Convert.ToString(vMaxVang)) || thoi > long.Parse(Convert.ToString(vMaxThoi)))
				{
					continue;
				}
				if (!CheckOnlineNap(i))
				{
					idLogin = i;
					break;
				}
				if (dataServerNap.ContainsKey(text))
				{
					dataServerNap[text] += 1;
				}
				else
				{
					dataServerNap.Add(text, 1);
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
				object vName = dgvAccRut.Rows[i].Cells[14].Value;
				object vMap = dgvAccRut.Rows[i].Cells[15].Value;
				if (string.IsNullOrEmpty(Convert.ToString(vMinVang)) || string.IsNullOrEmpty(Convert.ToString(vMinThoi)) || string.IsNullOrEmpty(Convert.ToString(vServer)))
				{
					continue;
				}
				string text3 = Convert.ToString(vServer);
				if (text3 == "Vũ trụ 8" || text3 == "Vũ trụ 9" || text3 == "Vũ trụ 10")
				{
					text3 = "Vũ trụ 8 9 10";
				}
				if (dataServerRut.ContainsKey(text3) && dataServerRut[text3] >= luongRut)
				{
					continue;
				}
				string text4 = Convert.ToString(vInfo);
				if (string.IsNullOrEmpty(text4))
				{
					if (!CheckOnlineRut(i))
					{
						idLogin = i;
						break;
					}
					if (dataServerRut.ContainsKey(text3))
					{
						dataServerRut[text3] += 1;
					}
					else
					{
						dataServerRut.Add(text3, 1);
					}
					continue;
				}
				long vang;
				long thoi;
				try
				{
					string[] array2 = text4.Split(new char[]
					{
						'/'
					});
					thoi = long.Parse(array2[0].Replace(".", ""));
					vang = long.Parse(array2[1].Replace(".", ""));
				}
				catch (Exception)
				{
					vang = (thoi = 0L);
				}
				if (vang < long.Parse(Convert.ToString(vMinVang)) || thoi < long.Parse(Convert.ToString(vMinThoi)))
				{
					continue;
				}
				if (!CheckOnlineRut(i))
				{
					idLogin = i;
					break;
				}
				if (dataServerRut.ContainsKey(text3))
				{
					dataServerRut[text3] += 1;
				}
				else
				{
					dataServerRut.Add(text3, 1);
				}
			}
			if (idLogin != -1)
			{
				await Login(idLogin, 2);
			}
		}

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
					Process process2 = list.FirstOrDefault((Process p) => p.Id == int.Parse(dgvAccNap.Rows[i].Cells[13].Value.ToString()));
					if (process2 != null && process2.MainWindowHandle != IntPtr.Zero)
					{
						SetWindowText(process2.MainWindowHandle, "[NAP]" + (1000 + i));
					}
				}
				for (int i = 0; i < dgvAccRut.Rows.Count; i++)
				{
					if (dgvAccRut.Rows[i].Cells[13].Value == null)
					{
						continue;
					}
					Process process3 = list.FirstOrDefault((Process p) => p.Id == int.Parse(dgvAccRut.Rows[i].Cells[13].Value.ToString()));
					if (process3 != null && process3.MainWindowHandle != IntPtr.Zero)
					{
						SetWindowText(process3.MainWindowHandle, "[RUT]" + (1000 + i));
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private bool CheckOnline(int index)
		{
			bool flag = false;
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
				flag = false;
				return flag;
			}
		}

		private bool CheckOnlineNap(int index)
		{
			bool flag = false;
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
				flag = false;
				return flag;
			}
		}
	}
}
