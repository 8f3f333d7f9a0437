/*
 * Asks for a proxy login in a small dialog whose controls are all built in code, with no designer
 * file. GetAut puts the URL in the top label and shows the dialog modally. OK copies user,
 * password and domain into a new Login, and any other result sets its Cancel. ShowDomain and
 * ShowSave only hide or show controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CheckProxyAut
{
	/// <summary>
	/// Asks for the proxy login when the proxy answers 407.
	/// </summary>
	public class frmProxy : Form
	{
		public frmProxy()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the domain field.
		/// </summary>
		public bool ShowDomain
		{
			get { return tbDomain.Visible; }
			// The caption and the box switch together, so hiding the domain leaves no stray label.
			set { tbDomain.Visible = value; lblDomain.Visible = value; }
		}

		/// <summary>
		/// Shows the checkbox to save the login.
		/// </summary>
		public bool ShowSave
		{
			get { return cbSave.Visible; }
			set { cbSave.Visible = value; }
		}

		public bool IsSaveChecked
		{
			get { return cbSave.Checked; }
		}

		/// <summary>
		/// Shows the dialog for the url and returns the login, or Cancel = true when cancelled.
		/// </summary>
		public Login GetAut(string url)
		{
			Login lo = new Login();
			lblUrl.Text = url;
			// Both buttons carry a DialogResult, so a click, Enter (AcceptButton) or Esc
			// (CancelButton) ends ShowDialog.
			if (ShowDialog() == DialogResult.OK)
			{
				lo.User = tbUser.Text;
				lo.Password = tbPassword.Text;
				lo.Domain = tbDomain.Text;
			}
			else
				lo.Cancel = true;
			return lo;
		}

		private void InitializeComponent()
		{
			Text = "Proxy-Anmeldung";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(320, 190);

			lblUrl.SetBounds(10, 10, 300, 20);
			AddRow(new Label(), "Benutzer:", tbUser, 40);
			AddRow(new Label(), "Kennwort:", tbPassword, 70);
			AddRow(lblDomain, "Domäne:", tbDomain, 100);
			tbPassword.PasswordChar = '*';
			cbSave.Text = "Anmeldung speichern";
			cbSave.SetBounds(100, 125, 210, 20);
			btnOk.Text = "OK";
			btnOk.DialogResult = DialogResult.OK;
			btnOk.SetBounds(150, 155, 75, 25);
			btnCancel.Text = "Abbrechen";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(235, 155, 75, 25);
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			Controls.AddRange(new Control[] { lblUrl, cbSave, btnOk, btnCancel });
		}

		private void AddRow(Label lbl, string text, TextBox tb, int y)
		{
			lbl.Text = text;
			// The label sits 3 pixels lower than its box so the texts line up, e.g. row y 40 puts
			// the label at 43.
			lbl.SetBounds(10, y + 3, 85, 20);
			tb.SetBounds(100, y, 210, 20);
			Controls.Add(lbl);
			Controls.Add(tb);
		}

		private Label lblUrl = new Label();
		private Label lblDomain = new Label();
		private TextBox tbUser = new TextBox();
		private TextBox tbPassword = new TextBox();
		private TextBox tbDomain = new TextBox();
		private CheckBox cbSave = new CheckBox();
		private Button btnOk = new Button();
		private Button btnCancel = new Button();
	}
}
