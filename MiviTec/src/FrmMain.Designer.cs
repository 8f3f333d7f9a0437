using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MiviTec
{
    partial class FrmMain
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Die Methode unterstützt die Funktion des Designers nicht. Der Inhalt der Methode muss nicht
        /// mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.miClose = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddressBook = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddressBookOutlook = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddressBookOutlookExpress = new System.Windows.Forms.ToolStripMenuItem();
            this.miPreferences = new System.Windows.Forms.ToolStripMenuItem();
            this.miPreferencesRegData = new System.Windows.Forms.ToolStripMenuItem();
            this.miPreferencesSignature = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelpNr1 = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelpNr2 = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelpNr3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbSendSms = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAddressBook = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbResolveNames = new System.Windows.Forms.ToolStripButton();
            this.btnTo = new System.Windows.Forms.Button();
            this.cbMySender = new System.Windows.Forms.CheckBox();
            this.btnSmsText = new System.Windows.Forms.Button();
            this.btnDataSms = new System.Windows.Forms.Button();
            this.cbSendtime = new System.Windows.Forms.CheckBox();
            this.pbCommercial = new System.Windows.Forms.PictureBox();
            this.pText = new System.Windows.Forms.Panel();
            this.tbSmsText = new System.Windows.Forms.RichTextBox();
            this.tbSendTime = new System.Windows.Forms.TextBox();
            this.dtpSendTime = new System.Windows.Forms.DateTimePicker();
            this.pDatenSms = new System.Windows.Forms.Panel();
            this.lblDataDescr = new System.Windows.Forms.Label();
            this.btnSelectFile = new System.Windows.Forms.Button();
            this.tbFilePath = new System.Windows.Forms.TextBox();
            this.lblBalance = new System.Windows.Forms.Label();
            this.tbTo = new System.Windows.Forms.RichTextBox();
            this.cbSignature = new System.Windows.Forms.CheckBox();
            this.lblCharCount = new System.Windows.Forms.Label();
            this.lblCountSms = new System.Windows.Forms.Label();
            this.lblSmsText = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbCommercial)).BeginInit();
            this.pText.SuspendLayout();
            this.pDatenSms.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miClose,
            this.miAddressBook,
            this.miPreferences,
            this.miHelp});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // miClose
            // 
            resources.ApplyResources(this.miClose, "miClose");
            this.miClose.Name = "miClose";
            this.miClose.Click += new System.EventHandler(this.miClose_Click);
            // 
            // miAddressBook
            // 
            resources.ApplyResources(this.miAddressBook, "miAddressBook");
            this.miAddressBook.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miAddressBookOutlook,
            this.miAddressBookOutlookExpress});
            this.miAddressBook.Name = "miAddressBook";
            // 
            // miAddressBookOutlook
            // 
            resources.ApplyResources(this.miAddressBookOutlook, "miAddressBookOutlook");
            this.miAddressBookOutlook.Checked = true;
            this.miAddressBookOutlook.CheckState = System.Windows.Forms.CheckState.Checked;
            this.miAddressBookOutlook.Name = "miAddressBookOutlook";
            this.miAddressBookOutlook.Click += new System.EventHandler(this.miAddressBookOutlook_Click);
            // 
            // miAddressBookOutlookExpress
            // 
            resources.ApplyResources(this.miAddressBookOutlookExpress, "miAddressBookOutlookExpress");
            this.miAddressBookOutlookExpress.Name = "miAddressBookOutlookExpress";
            this.miAddressBookOutlookExpress.Click += new System.EventHandler(this.miAddressBookOutlookExpress_Click);
            // 
            // miPreferences
            // 
            resources.ApplyResources(this.miPreferences, "miPreferences");
            this.miPreferences.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miPreferencesRegData,
            this.miPreferencesSignature});
            this.miPreferences.Name = "miPreferences";
            // 
            // miPreferencesRegData
            // 
            resources.ApplyResources(this.miPreferencesRegData, "miPreferencesRegData");
            this.miPreferencesRegData.Name = "miPreferencesRegData";
            this.miPreferencesRegData.Click += new System.EventHandler(this.miPreferencesRegData_Click);
            // 
            // miPreferencesSignature
            // 
            resources.ApplyResources(this.miPreferencesSignature, "miPreferencesSignature");
            this.miPreferencesSignature.Name = "miPreferencesSignature";
            this.miPreferencesSignature.Click += new System.EventHandler(this.miPreferencesSignature_Click);
            // 
            // miHelp
            // 
            resources.ApplyResources(this.miHelp, "miHelp");
            this.miHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miHelpNr1,
            this.miHelpNr2,
            this.miHelpNr3});
            this.miHelp.Name = "miHelp";
            // 
            // miHelpNr1
            // 
            resources.ApplyResources(this.miHelpNr1, "miHelpNr1");
            this.miHelpNr1.Name = "miHelpNr1";
            this.miHelpNr1.Click += new System.EventHandler(this.miHelpNr1_Click);
            // 
            // miHelpNr2
            // 
            resources.ApplyResources(this.miHelpNr2, "miHelpNr2");
            this.miHelpNr2.Name = "miHelpNr2";
            this.miHelpNr2.Click += new System.EventHandler(this.miHelpNr2_Click);
            // 
            // miHelpNr3
            // 
            resources.ApplyResources(this.miHelpNr3, "miHelpNr3");
            this.miHelpNr3.Name = "miHelpNr3";
            this.miHelpNr3.Click += new System.EventHandler(this.miHelpNr3_Click);
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSendSms,
            this.toolStripSeparator1,
            this.tsbAddressBook,
            this.toolStripSeparator2,
            this.tsbResolveNames});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tsbSendSms
            // 
            this.tsbSendSms.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbSendSms, "tsbSendSms");
            this.tsbSendSms.Name = "tsbSendSms";
            this.tsbSendSms.Click += new System.EventHandler(this.tsbSendSms_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsbAddressBook
            // 
            this.tsbAddressBook.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbAddressBook, "tsbAddressBook");
            this.tsbAddressBook.Name = "tsbAddressBook";
            this.tsbAddressBook.Click += new System.EventHandler(this.tsbAddressBook_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tsbResolveNames
            // 
            this.tsbResolveNames.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbResolveNames, "tsbResolveNames");
            this.tsbResolveNames.Name = "tsbResolveNames";
            this.tsbResolveNames.Click += new System.EventHandler(this.tsbResolveNames_Click);
            // 
            // btnTo
            // 
            resources.ApplyResources(this.btnTo, "btnTo");
            this.btnTo.Name = "btnTo";
            this.btnTo.TabStop = false;
            this.btnTo.UseVisualStyleBackColor = true;
            this.btnTo.Click += new System.EventHandler(this.btnTo_Click);
            // 
            // cbMySender
            // 
            resources.ApplyResources(this.cbMySender, "cbMySender");
            this.cbMySender.Name = "cbMySender";
            this.cbMySender.UseVisualStyleBackColor = true;
            // 
            // btnSmsText
            // 
            resources.ApplyResources(this.btnSmsText, "btnSmsText");
            this.btnSmsText.Name = "btnSmsText";
            this.btnSmsText.TabStop = false;
            this.btnSmsText.UseVisualStyleBackColor = true;
            this.btnSmsText.Click += new System.EventHandler(this.btnSmsText_Click);
            // 
            // btnDataSms
            // 
            resources.ApplyResources(this.btnDataSms, "btnDataSms");
            this.btnDataSms.Name = "btnDataSms";
            this.btnDataSms.TabStop = false;
            this.btnDataSms.UseVisualStyleBackColor = true;
            this.btnDataSms.Click += new System.EventHandler(this.btnDataSms_Click);
            // 
            // cbSendtime
            // 
            resources.ApplyResources(this.cbSendtime, "cbSendtime");
            this.cbSendtime.Name = "cbSendtime";
            this.cbSendtime.UseVisualStyleBackColor = true;
            this.cbSendtime.CheckedChanged += new System.EventHandler(this.cbSendtime_CheckedChanged);
            // 
            // pbCommercial
            // 
            this.pbCommercial.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pbCommercial, "pbCommercial");
            this.pbCommercial.Name = "pbCommercial";
            this.pbCommercial.TabStop = false;
            this.pbCommercial.Click += new System.EventHandler(this.pbCommercial_Click);
            // 
            // pText
            // 
            this.pText.Controls.Add(this.tbSmsText);
            this.pText.Controls.Add(this.cbMySender);
            resources.ApplyResources(this.pText, "pText");
            this.pText.Name = "pText";
            // 
            // tbSmsText
            // 
            resources.ApplyResources(this.tbSmsText, "tbSmsText");
            this.tbSmsText.Name = "tbSmsText";
            this.tbSmsText.TextChanged += new System.EventHandler(this.tbSmsText_TextChanged);
            // 
            // tbSendTime
            // 
            resources.ApplyResources(this.tbSendTime, "tbSendTime");
            this.tbSendTime.Name = "tbSendTime";
            // 
            // dtpSendTime
            // 
            this.dtpSendTime.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtpSendTime, "dtpSendTime");
            this.dtpSendTime.Name = "dtpSendTime";
            // 
            // pDatenSms
            // 
            this.pDatenSms.Controls.Add(this.lblDataDescr);
            this.pDatenSms.Controls.Add(this.btnSelectFile);
            this.pDatenSms.Controls.Add(this.tbFilePath);
            resources.ApplyResources(this.pDatenSms, "pDatenSms");
            this.pDatenSms.Name = "pDatenSms";
            // 
            // lblDataDescr
            // 
            resources.ApplyResources(this.lblDataDescr, "lblDataDescr");
            this.lblDataDescr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDataDescr.Name = "lblDataDescr";
            // 
            // btnSelectFile
            // 
            resources.ApplyResources(this.btnSelectFile, "btnSelectFile");
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.UseVisualStyleBackColor = true;
            this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // tbFilePath
            // 
            resources.ApplyResources(this.tbFilePath, "tbFilePath");
            this.tbFilePath.Name = "tbFilePath";
            // 
            // lblBalance
            // 
            resources.ApplyResources(this.lblBalance, "lblBalance");
            this.lblBalance.Name = "lblBalance";
            // 
            // tbTo
            // 
            resources.ApplyResources(this.tbTo, "tbTo");
            this.tbTo.Name = "tbTo";
            this.tbTo.Leave += new System.EventHandler(this.tbTo_Leave);
            this.tbTo.DoubleClick += new System.EventHandler(this.tbTo_DoubleClick);
            this.tbTo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbTo_KeyPress);
            this.tbTo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbTo_MouseDown);
            // 
            // cbSignature
            // 
            resources.ApplyResources(this.cbSignature, "cbSignature");
            this.cbSignature.Name = "cbSignature";
            this.cbSignature.UseVisualStyleBackColor = true;
            this.cbSignature.CheckedChanged += new System.EventHandler(this.cbSignature_CheckedChanged);
            // 
            // lblCharCount
            // 
            resources.ApplyResources(this.lblCharCount, "lblCharCount");
            this.lblCharCount.Name = "lblCharCount";
            // 
            // lblCountSms
            // 
            resources.ApplyResources(this.lblCountSms, "lblCountSms");
            this.lblCountSms.Name = "lblCountSms";
            // 
            // lblSmsText
            // 
            resources.ApplyResources(this.lblSmsText, "lblSmsText");
            this.lblSmsText.Name = "lblSmsText";
            // 
            // FrmMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblCountSms);
            this.Controls.Add(this.lblCharCount);
            this.Controls.Add(this.cbSignature);
            this.Controls.Add(this.tbTo);
            this.Controls.Add(this.tbSendTime);
            this.Controls.Add(this.lblBalance);
            this.Controls.Add(this.dtpSendTime);
            this.Controls.Add(this.pbCommercial);
            this.Controls.Add(this.cbSendtime);
            this.Controls.Add(this.btnDataSms);
            this.Controls.Add(this.btnSmsText);
            this.Controls.Add(this.btnTo);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.pText);
            this.Controls.Add(this.pDatenSms);
            this.Controls.Add(this.lblSmsText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMain";
            this.LocationChanged += new System.EventHandler(this.FrmMain_LocationChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmMain_KeyDown);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbCommercial)).EndInit();
            this.pText.ResumeLayout(false);
            this.pText.PerformLayout();
            this.pDatenSms.ResumeLayout(false);
            this.pDatenSms.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem miClose;
        private System.Windows.Forms.ToolStripMenuItem miPreferences;
        private System.Windows.Forms.ToolStripMenuItem miHelp;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbSendSms;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbAddressBook;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbResolveNames;
        private System.Windows.Forms.Button btnTo;
        private System.Windows.Forms.CheckBox cbMySender;
        private System.Windows.Forms.Button btnSmsText;
        private System.Windows.Forms.Button btnDataSms;
        private System.Windows.Forms.CheckBox cbSendtime;

        private PictureBox pbCommercial;
        private Panel pText;
        private Panel pDatenSms;
        private Button btnSelectFile;
        private TextBox tbFilePath;
        private Label lblDataDescr;
        private Label lblBalance;
        private ToolStripMenuItem miHelpNr1;
        private ToolStripMenuItem miHelpNr2;
        private ToolStripMenuItem miHelpNr3;
        private System.Windows.Forms.ToolStripMenuItem miAddressBook;
        private System.Windows.Forms.ToolStripMenuItem miAddressBookOutlook;
        private System.Windows.Forms.ToolStripMenuItem miAddressBookOutlookExpress;
        private System.Windows.Forms.DateTimePicker dtpSendTime;
        private System.Windows.Forms.TextBox tbSendTime;
        private System.Windows.Forms.RichTextBox tbTo;
        private System.Windows.Forms.RichTextBox tbSmsText;
        private System.Windows.Forms.ToolStripMenuItem miPreferencesRegData;
        private System.Windows.Forms.ToolStripMenuItem miPreferencesSignature;
        private System.Windows.Forms.CheckBox cbSignature;
        private System.Windows.Forms.Label lblCharCount;
        private System.Windows.Forms.Label lblCountSms;
        private System.Windows.Forms.Label lblSmsText;
    }
}
