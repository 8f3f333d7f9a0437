namespace MiviTec
{
    partial class FrmPreferencesPro
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPreferencesPro));
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.cbCountryCode = new System.Windows.Forms.ComboBox();
            this.lblCountryCode = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.lblSerialNr = new System.Windows.Forms.Label();
            this.tbSerialNumber = new System.Windows.Forms.TextBox();
            this.gb1 = new System.Windows.Forms.GroupBox();
            this.gb2 = new System.Windows.Forms.GroupBox();
            this.lblGroupDesc = new System.Windows.Forms.Label();
            this.lblUserDesc = new System.Windows.Forms.Label();
            this.lblSender = new System.Windows.Forms.Label();
            this.tbSender = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLogout = new System.Windows.Forms.Button();
            this.lblGroupPwDesc = new System.Windows.Forms.Label();
            this.lblSendernumberDesc = new System.Windows.Forms.Label();
            this.gb1.SuspendLayout();
            this.gb2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLanguage
            // 
            this.lblLanguage.AutoSize = true;
            this.lblLanguage.Location = new System.Drawing.Point(6, 18);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(59, 16);
            this.lblLanguage.TabIndex = 0;
            this.lblLanguage.Text = "Sprache";
            // 
            // cbLanguage
            // 
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Location = new System.Drawing.Point(130, 15);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(187, 24);
            this.cbLanguage.TabIndex = 1;
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
            // 
            // cbCountryCode
            // 
            this.cbCountryCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCountryCode.FormattingEnabled = true;
            this.cbCountryCode.Location = new System.Drawing.Point(130, 44);
            this.cbCountryCode.Name = "cbCountryCode";
            this.cbCountryCode.Size = new System.Drawing.Size(187, 24);
            this.cbCountryCode.TabIndex = 1;
            this.cbCountryCode.SelectedIndexChanged += new System.EventHandler(this.cbCountryCode_SelectedIndexChanged);
            // 
            // lblCountryCode
            // 
            this.lblCountryCode.AutoSize = true;
            this.lblCountryCode.Location = new System.Drawing.Point(6, 47);
            this.lblCountryCode.Name = "lblCountryCode";
            this.lblCountryCode.Size = new System.Drawing.Size(99, 16);
            this.lblCountryCode.TabIndex = 0;
            this.lblCountryCode.Text = "Landesvorwahl";
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(6, 18);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(60, 16);
            this.lblUserName.TabIndex = 2;
            this.lblUserName.Text = "Benutzer";
            // 
            // tbUserName
            // 
            this.tbUserName.Location = new System.Drawing.Point(130, 15);
            this.tbUserName.Name = "tbUserName";
            this.tbUserName.Size = new System.Drawing.Size(187, 22);
            this.tbUserName.TabIndex = 3;
            // 
            // lblSerialNr
            // 
            this.lblSerialNr.AutoSize = true;
            this.lblSerialNr.Location = new System.Drawing.Point(6, 64);
            this.lblSerialNr.Name = "lblSerialNr";
            this.lblSerialNr.Size = new System.Drawing.Size(97, 16);
            this.lblSerialNr.TabIndex = 2;
            this.lblSerialNr.Text = "Konto Kennung";
            // 
            // tbSerialNumber
            // 
            this.tbSerialNumber.Location = new System.Drawing.Point(130, 61);
            this.tbSerialNumber.Name = "tbSerialNumber";
            this.tbSerialNumber.Size = new System.Drawing.Size(187, 22);
            this.tbSerialNumber.TabIndex = 3;
            // 
            // gb1
            // 
            this.gb1.Controls.Add(this.cbLanguage);
            this.gb1.Controls.Add(this.lblLanguage);
            this.gb1.Controls.Add(this.lblCountryCode);
            this.gb1.Controls.Add(this.cbCountryCode);
            this.gb1.Location = new System.Drawing.Point(13, 13);
            this.gb1.Name = "gb1";
            this.gb1.Size = new System.Drawing.Size(323, 90);
            this.gb1.TabIndex = 4;
            this.gb1.TabStop = false;
            // 
            // gb2
            // 
            this.gb2.Controls.Add(this.lblSendernumberDesc);
            this.gb2.Controls.Add(this.lblGroupPwDesc);
            this.gb2.Controls.Add(this.lblGroupDesc);
            this.gb2.Controls.Add(this.lblUserDesc);
            this.gb2.Controls.Add(this.lblUserName);
            this.gb2.Controls.Add(this.tbUserName);
            this.gb2.Controls.Add(this.lblSender);
            this.gb2.Controls.Add(this.tbSerialNumber);
            this.gb2.Controls.Add(this.tbSender);
            this.gb2.Controls.Add(this.lblSerialNr);
            this.gb2.Controls.Add(this.lblPassword);
            this.gb2.Controls.Add(this.tbPassword);
            this.gb2.Location = new System.Drawing.Point(13, 109);
            this.gb2.Name = "gb2";
            this.gb2.Size = new System.Drawing.Size(323, 216);
            this.gb2.TabIndex = 5;
            this.gb2.TabStop = false;
            // 
            // lblGroupDesc
            // 
            this.lblGroupDesc.AutoSize = true;
            this.lblGroupDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGroupDesc.Location = new System.Drawing.Point(134, 84);
            this.lblGroupDesc.Name = "lblGroupDesc";
            this.lblGroupDesc.Size = new System.Drawing.Size(112, 13);
            this.lblGroupDesc.TabIndex = 4;
            this.lblGroupDesc.Text = "Kennung Ihrer Gruppe";
            // 
            // lblUserDesc
            // 
            this.lblUserDesc.AutoSize = true;
            this.lblUserDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUserDesc.Location = new System.Drawing.Point(134, 38);
            this.lblUserDesc.Name = "lblUserDesc";
            this.lblUserDesc.Size = new System.Drawing.Size(150, 13);
            this.lblUserDesc.TabIndex = 4;
            this.lblUserDesc.Text = "Ihr persönlicher Benutzername";
            // 
            // lblSender
            // 
            this.lblSender.AutoSize = true;
            this.lblSender.Location = new System.Drawing.Point(6, 155);
            this.lblSender.Name = "lblSender";
            this.lblSender.Size = new System.Drawing.Size(115, 16);
            this.lblSender.TabIndex = 0;
            this.lblSender.Text = "Absendernummer";
            // 
            // tbSender
            // 
            this.tbSender.Location = new System.Drawing.Point(130, 152);
            this.tbSender.Name = "tbSender";
            this.tbSender.Size = new System.Drawing.Size(187, 22);
            this.tbSender.TabIndex = 3;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(6, 109);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(100, 16);
            this.lblPassword.TabIndex = 0;
            this.lblPassword.Text = "Konto Passwort\r\n";
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(130, 106);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Size = new System.Drawing.Size(187, 22);
            this.tbPassword.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(246, 332);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 26);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(150, 332);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 26);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "Speichern";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLogout
            // 
            this.btnLogout.Location = new System.Drawing.Point(13, 331);
            this.btnLogout.Name = "btnLogout";
            this.btnLogout.Size = new System.Drawing.Size(90, 26);
            this.btnLogout.TabIndex = 7;
            this.btnLogout.Text = "Abmelden";
            this.btnLogout.UseVisualStyleBackColor = true;
            this.btnLogout.Click += new System.EventHandler(this.btnLogout_Click);
            // 
            // lblGroupPwDesc
            // 
            this.lblGroupPwDesc.AutoSize = true;
            this.lblGroupPwDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGroupPwDesc.Location = new System.Drawing.Point(134, 129);
            this.lblGroupPwDesc.Name = "lblGroupPwDesc";
            this.lblGroupPwDesc.Size = new System.Drawing.Size(158, 13);
            this.lblGroupPwDesc.TabIndex = 4;
            this.lblGroupPwDesc.Text = "Passwort Ihrer Gruppe (optional)";
            // 
            // lblSendernumberDesc
            // 
            this.lblSendernumberDesc.AutoSize = true;
            this.lblSendernumberDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSendernumberDesc.Location = new System.Drawing.Point(134, 175);
            this.lblSendernumberDesc.Name = "lblSendernumberDesc";
            this.lblSendernumberDesc.Size = new System.Drawing.Size(162, 26);
            this.lblSendernumberDesc.TabIndex = 4;
            this.lblSendernumberDesc.Text = "Diese Nummer wird als Absender\r\nverwendet. (optional)";
            // 
            // FrmPreferencesPro
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(348, 367);
            this.Controls.Add(this.btnLogout);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gb2);
            this.Controls.Add(this.gb1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPreferencesPro";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FrmPreferencesPro";
            this.gb1.ResumeLayout(false);
            this.gb1.PerformLayout();
            this.gb2.ResumeLayout(false);
            this.gb2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
