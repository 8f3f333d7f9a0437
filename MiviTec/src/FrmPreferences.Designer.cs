namespace MiviTec
{
    partial class FrmPreferences
    {
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.Label lblCountryCode;
        private System.Windows.Forms.ComboBox cbCountryCode;
        private System.Windows.Forms.Label lblMobileNr;
        private System.Windows.Forms.TextBox tbMobileNr;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.lblCountryCode = new System.Windows.Forms.Label();
            this.cbCountryCode = new System.Windows.Forms.ComboBox();
            this.lblMobileNr = new System.Windows.Forms.Label();
            this.tbMobileNr = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labels on the left, fields on the right
            // 
            System.Windows.Forms.Control[] left = { this.lblLanguage, this.lblCountryCode, this.lblMobileNr, this.lblPassword };
            System.Windows.Forms.Control[] right = { this.cbLanguage, this.cbCountryCode, this.tbMobileNr, this.tbPassword };
            for (int i = 0; i < left.Length; i++)
            {
                left[i].Location = new System.Drawing.Point(12, 18 + i * 32);
                left[i].Size = new System.Drawing.Size(120, 20);
                right[i].Location = new System.Drawing.Point(140, 15 + i * 32);
                right[i].Size = new System.Drawing.Size(190, 24);
                right[i].TabIndex = i;
                this.Controls.Add(left[i]);
                this.Controls.Add(right[i]);
            }
            this.lblLanguage.Text = "Sprache";
            this.lblCountryCode.Text = "Landesvorwahl";
            this.lblMobileNr.Text = "Handynummer";
            this.lblPassword.Text = "Passwort";
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
            this.cbCountryCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCountryCode.SelectedIndexChanged += new System.EventHandler(this.cbCountryCode_SelectedIndexChanged);
            this.tbPassword.PasswordChar = '*';
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(144, 150);
            this.btnSave.Size = new System.Drawing.Size(90, 26);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Speichern";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(240, 150);
            this.btnCancel.Size = new System.Drawing.Size(90, 26);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmPreferences
            // 
            this.ClientSize = new System.Drawing.Size(342, 188);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPreferences";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Einstellungen";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
