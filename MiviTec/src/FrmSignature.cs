/*
 * Builds a small signature editor entirely in code, with texts from the language file and German
 * defaults. It opens with the signature stored in the user's registry key. OK writes the box text
 * back to the registry and closes. Cancel closes without saving.
 */
using System;
using System.Windows.Forms;

namespace MiviTec
{
    /// <summary>
    /// Edits the signature that FrmMain appends to a text SMS.
    /// </summary>
    public class FrmSignature : Form
    {
        private TextBox tbSignature = new TextBox();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        public FrmSignature()
        {
            tbSignature.Multiline = true;
            tbSignature.Location = new System.Drawing.Point(12, 12);
            tbSignature.Size = new System.Drawing.Size(300, 60);
            tbSignature.Text = UserRegOptions.Current.Signature;
            btnOk.Location = new System.Drawing.Point(126, 82);
            btnOk.Size = new System.Drawing.Size(90, 26);
            btnOk.Text = AppData.Current.GetLanguageValue("FrmSignature", "btnok", "OK");
            btnOk.Click += new EventHandler(btnOk_Click);
            btnCancel.Location = new System.Drawing.Point(222, 82);
            btnCancel.Size = new System.Drawing.Size(90, 26);
            btnCancel.Text = AppData.Current.GetLanguageValue("FrmSignature", "btncancel", "Abbrechen");
            // Cancel needs no click handler, because its DialogResult closes the dialog when it is
            // shown modally. Esc triggers the same through CancelButton.
            btnCancel.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { tbSignature, btnOk, btnCancel });
            // Enter in the box runs btnOk_Click, because btnOk is the AcceptButton.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(324, 120);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = AppData.Current.GetLanguageValue("FrmSignature", "frmname", "Signatur");
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The text is stored as typed, untrimmed and possibly with line breaks, because the
            // box is multiline.
            UserRegOptions.Current.Signature = tbSignature.Text;
            Close();
        }
    }
}
