using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QLTK_Gốc
{
	public partial class Form1
	{
		private IContainer components = null;

		private DataGridView dgvAcc;

		private DataGridView dgvAccNap;

		private DataGridView dgvAccRut;

		private TextBox tbAcc = new TextBox();

		private TextBox tbPass = new TextBox { PasswordChar = '*' };

		private TextBox tbProxy = new TextBox { Enabled = false };

		private TextBox tbTKLoMin = new TextBox { Enabled = false };

		private TextBox tbTKLoMax = new TextBox { Enabled = false };

		private TextBox tbLuongNap = new TextBox();

		private TextBox tbLuongRut = new TextBox();

		private CheckBox cbHidePass = new CheckBox { Checked = true };

		private CheckBox cbTKLo = new CheckBox();

		private ComboBox cbVuTru = new ComboBox();

		private ComboBox cbVuTruNap = new ComboBox();

		private ComboBox cbVuTruRut = new ComboBox();

		private RadioButton rbNoProxy = new RadioButton { Checked = true };

		private RadioButton rbHttp = new RadioButton();

		private RadioButton rbSocks5 = new RadioButton();

		private Button btnAddAccount = new Button();

		private Button btnEditAccount = new Button();

		private Button btnDeleteAccount = new Button();

		private Button btnRun = new Button { Dock = DockStyle.Bottom };

		private RichTextBox rtbLog1 = new RichTextBox();

		private RichTextBox rtbLog2 = new RichTextBox();

		private RichTextBox rtbLog3 = new RichTextBox();

		private RichTextBox rtbLog4 = new RichTextBox();

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			TabControl tabs = new TabControl { Dock = DockStyle.Fill };
			TabPage tabAcc = new TabPage("Tài khoản");
			TabPage tabNap = new TabPage("Nạp");
			TabPage tabRut = new TabPage("Rút");
			TabPage tabLog = new TabPage("Log");
			tabs.TabPages.AddRange(new TabPage[] { tabAcc, tabNap, tabRut, tabLog });
			Controls.Add(tabs);
			Put(this, btnRun, "Run", 0, 0, 0);
			dgvAcc = Grid(tabAcc, 0, 300, "STT", "Tài khoản", "Mật khẩu", "Vũ trụ", "Proxy", "Tên", "PID");
			Put(tabAcc, new Label(), "Tài khoản", 5, 313, 65);
			Put(tabAcc, tbAcc, null, 70, 310, 120);
			Put(tabAcc, new Label(), "Mật khẩu", 200, 313, 65);
			Put(tabAcc, tbPass, null, 265, 310, 120);
			Put(tabAcc, cbHidePass, "Ẩn", 390, 310, 50);
			Put(tabAcc, new Label(), "Vũ trụ", 450, 313, 50);
			Put(tabAcc, cbVuTru, null, 500, 310, 120);
			Put(tabAcc, rbNoProxy, "Không proxy", 5, 340, 100);
			Put(tabAcc, rbHttp, "HTTP", 110, 340, 60);
			Put(tabAcc, rbSocks5, "SOCKS5", 175, 340, 75);
			Put(tabAcc, tbProxy, null, 255, 340, 250);
			Put(tabAcc, cbTKLo, "TK lô", 5, 370, 60);
			Put(tabAcc, tbTKLoMin, null, 70, 370, 60);
			Put(tabAcc, tbTKLoMax, null, 135, 370, 60);
			Put(tabAcc, btnAddAccount, "Thêm", 5, 400, 80);
			Put(tabAcc, btnEditAccount, "Sửa", 90, 400, 80);
			Put(tabAcc, btnDeleteAccount, "Xóa", 175, 400, 80);
			dgvAccNap = BotTab(tabNap, cbVuTruNap, tbLuongNap, "max");
			dgvAccRut = BotTab(tabRut, cbVuTruRut, tbLuongRut, "min");
			RichTextBox[] logs = new RichTextBox[] { rtbLog1, rtbLog2, rtbLog3, rtbLog4 };
			string[] names = new string[] { "Đăng nhập", "Nạp", "Rút", "Kết quả" };
			for (int i = 0; i < 4; i++)
			{
				Put(tabLog, new Label(), names[i], i % 2 * 395, i / 2 * 215, 390);
				Put(tabLog, logs[i], null, i % 2 * 395, i / 2 * 215 + 23, 390, 187);
			}
			Text = "QLTK";
			ClientSize = new Size(800, 500);
			Load += Form1_Load;
			dgvAcc.Click += dgvAcc_Click;
			cbHidePass.CheckedChanged += cbHidePass_CheckedChanged;
			cbTKLo.CheckedChanged += cbTKLo_CheckedChanged;
			rbNoProxy.CheckedChanged += rbNoProxy_CheckedChanged;
			rbHttp.CheckedChanged += rbHttp_CheckedChanged;
			rbSocks5.CheckedChanged += rbSocks5_CheckedChanged;
			btnAddAccount.Click += btnAddAccount_Click;
			btnEditAccount.Click += btnEditAccount_Click;
			btnDeleteAccount.Click += btnDeleteAccount_Click;
			btnRun.Click += btnRun_Click;
		}

		private T Put<T>(Control parent, T control, string text, int x, int y, int width, int height = 23) where T : Control
		{
			control.Text = text;
			control.SetBounds(x, y, width, height);
			parent.Controls.Add(control);
			return control;
		}

		private DataGridView Grid(Control parent, int y, int height, params string[] columns)
		{
			DataGridView grid = Put(parent, new DataGridView { AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill }, null, 0, y, 790, height);
			grid.Columns.Add(new DataGridViewCheckBoxColumn { Width = 30 });
			foreach (string column in columns)
			{
				grid.Columns[grid.Columns.Add(column, column)].Visible = column != "";
			}
			return grid;
		}

		private DataGridView BotTab(TabPage page, ComboBox vuTru, TextBox luong, string gioiHan)
		{
			Put(page, new Label(), "Vũ trụ", 5, 8, 50);
			Put(page, vuTru, null, 60, 5, 120);
			Put(page, new Label(), "Số TK mỗi vũ trụ", 200, 8, 110);
			Put(page, luong, null, 315, 5, 50);
			return Grid(page, 35, 400, "STT", "Tài khoản", "Mật khẩu", "Vũ trụ", "Proxy", "", "", "", "", "Vàng " + gioiHan, "Thỏi " + gioiHan, "Thỏi/Vàng", "PID", "Tên", "Map");
		}
	}
}
