/*
 * Runs the main SMS-sending window: it fills the recipient and text boxes from the program
 * arguments, lets the user switch between a text message and a file-based data message, and sends
 * the result through SmsBL. Recipients are kept in one shared ReceiverList (_rl) that every
 * recipient handler keeps in step with the tbTo box by calling UpdateReceivers, optionally
 * ExecuteCheckNames, and then FillTextBox. The language strings and count units are loaded in the
 * constructor before Load runs, because DisplayCharSmsCount needs them. Load then fills the UI,
 * and it adapts the layout for Pro installations or when data SMS is disabled. Login state is
 * re-checked after the preferences dialog closes, to decide whether sending is allowed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using mapi_samples;

namespace MiviTec
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// True while the data-SMS panel is active. It makes DisplayCharSmsCount report a fixed
        /// count and makes SendSms send the chosen file instead of the text.
        /// </summary>
        bool _bIsDataSms;
        /// <summary>
        /// Created only when FillUIData finds no login data. It opens the registration dialog once,
        /// after the form is shown.
        /// </summary>
        System.Windows.Forms.Timer _tmrRegData;
        /// <summary>
        /// Recipients parsed from tbTo. StartPos and EndPos locate each recipient in the box's
        /// text, so the box must be re-parsed and rewritten before those positions are used.
        /// </summary>
        ReceiverList _rl;
        /// <summary>
        /// Localized unit words appended to the counts in lblCharCount and lblCountSms. They are
        /// reloaded whenever SetLanguageTexts runs.
        /// </summary>
        string _sCharCountString;
        string _sSmsCountString;
        string _sSigCharCountString;
        public FrmMain()
        {
            // The text panel is visible and data mode is off by default. The form is placed at the
            // position last stored by FrmMain_LocationChanged. Setting Location here raises
            // LocationChanged, which writes the same values back.
            InitializeComponent();

            // Default-Auswahl
            pText.Visible = true;
            _bIsDataSms = false;
            _rl = new ReceiverList();
            Location = new Point(UserRegOptions.Current.FrmPositionX, UserRegOptions.Current.FrmPositionY);
            SetLanguageTexts();
        }

        /// <summary>
        /// The order matters: FillUIData may enable the send button and start the registration
        /// timer, and only after that are the Pro layout and the data-SMS removal applied.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            FillUIData();
            // Focus moves to the message text only when a recipient was already filled in from the
            // arguments.
            if (tbTo.Text.Length > 0)
            {
                // This is a one-shot timer (AutoReset is false) that moves focus to the text 100
                // ms after Load. It runs on a thread-pool thread, not the UI thread.
                System.Timers.Timer tmrFocus = new System.Timers.Timer();
                tmrFocus.AutoReset = false;
                tmrFocus.Interval = 100;
                tmrFocus.Elapsed += new System.Timers.ElapsedEventHandler(tmrFocus_Elapsed);
                tmrFocus.Start();
            }

            if (AppRegOptions.Current.IsPro)
                MakePro();

            if (!AppConfig.Current.IsDataSmsEnabled)
                RemoveDataSmsOption();
        }

        // Ermöglicht den Fokus
        private void tmrFocus_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The call goes through the helper, not directly to tbSmsText.Focus, because this
            // handler runs on the timer's thread-pool thread.
            Dalmemex.Tools.CollStuff.UseControlFunction(this.tbSmsText, "Focus", null, false);
        }

        /// <summary>
        /// The recipient from the arguments is resolved right away by calling tbTo_Leave directly,
        /// so names are checked before the user touches the box.
        /// </summary>
        private void FillUIData()
        {
            tbTo.Text = Program.Arguments.Recip;
            tbTo_Leave(null, null);  // Empfängernamen nachschlagen
            // Only the first message from the arguments is shown.
            SmsMessage[] messages = SmsBL.Current.GetSMSMessagesFromArguments();
            if (messages.Length > 0)
            {
                string sMsg = messages[0].Msg;
                // For a vCard or vCal argument, the box shows a converted display form and is
                // disabled. SendSms reads the real message again from the file, so edits here
                // would have no effect anyway.
                if (Program.Arguments.VCard.Length > 0)
                {
                    // Transform vcf-Datei
                    sMsg = SmsBL.Current.GetVCardDisplay(sMsg);
                    tbSmsText.Enabled = false;
                }
                else if (Program.Arguments.VCal.Length > 0)
                {
                    // Transform ics-Datei
                    sMsg = SmsBL.Current.GetVCalDisplay(sMsg);
                    tbSmsText.Enabled = false;
                }

                tbSmsText.Text = sMsg;
            }

            // Defaults the send time to now. It only matters if the user ticks cbSendtime.
            tbSendTime.Text = DateTime.Now.ToShortTimeString();

            miAddressBookOutlook.Checked = UserRegOptions.Current.IsOutlook;
            miAddressBookOutlookExpress.Checked = !UserRegOptions.Current.IsOutlook;

            // A send date from the arguments pre-ticks the scheduling option and fills both the
            // date picker and the hour:minute text that SendSms parses later.
            if (Program.Arguments.SendDateSet)
            {
                cbSendtime.Checked = true;
                dtpSendTime.Value = Program.Arguments.SendDate;
                tbSendTime.Text = Program.Arguments.SendDate.Hour + ":" + Program.Arguments.SendDate.Minute;
            }


            // When login data is missing, the send button is not enabled here. It stays in
            // whatever state the designer resources gave it until miPreferencesRegData_Click
            // checks the login again.
            if (!UserLoggedIn())
            {
                // tmrRegData_Tick -> Einstellungen öffnen
                _tmrRegData = new System.Windows.Forms.Timer();
                // A UI-thread WinForms timer with a 500 ms delay opens the registration dialog
                // after the form has appeared, not during Load.
                _tmrRegData.Interval = 500;
                _tmrRegData.Tick += new EventHandler(tmrRegData_Tick);
                _tmrRegData.Start();
            }
            else
                tsbSendSms.Enabled = true;
        }

        private void tmrRegData_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before the modal dialog opens, because the dialog's message
            // loop would otherwise keep delivering ticks and open further dialogs.
            _tmrRegData.Stop();
            miPreferencesRegData_Click(sender, e);
        }

        /// <summary>
        /// Each GetLanguageValue call passes a section, a key, and a third argument. Here that
        /// argument is the control's current text, while other calls fill the same slot with a
        /// literal default. The window title is the localized name, ten spaces, and the version.
        /// </summary>
        private void SetLanguageTexts()
        {
            this.Text = AppData.Current.GetLanguageValue("FrmMain", "frmname", this.Text) + "          " + AppConfig.Current.Version;
            miClose.Text = AppData.Current.GetLanguageValue("MenuBar", "miclose", this.miClose.Text);
            miAddressBook.Text = AppData.Current.GetLanguageValue("MenuBar", "miaddressbook", this.miAddressBook.Text);
            miAddressBookOutlook.Text = AppData.Current.GetLanguageValue("MenuBar", "miaddressbookoutlook", this.miAddressBookOutlook.Text);
            miAddressBookOutlookExpress.Text = AppData.Current.GetLanguageValue("MenuBar", "miaddressbookoutlookexpress", this.miAddressBookOutlookExpress.Text);
            miPreferences.Text = AppData.Current.GetLanguageValue("MenuBar", "mipreferences", this.miPreferences.Text);
            miPreferencesRegData.Text = AppData.Current.GetLanguageValue("MenuBar", "mipreferencesregdata", this.miPreferencesRegData.Text);
            miPreferencesSignature.Text = AppData.Current.GetLanguageValue("MenuBar", "mipreferencessignature", this.miPreferencesSignature.Text);
            miHelp.Text = AppData.Current.GetLanguageValue("MenuBar", "mihelp", this.miHelp.Text);
            miHelpNr1.Text = AppData.Current.GetLanguageValue("MenuBar", "mihelpsub1", this.miHelpNr1.Text);
            miHelpNr3.Text = AppData.Current.GetLanguageValue("MenuBar", "mihelpsub3", this.miHelpNr3.Text);

            tsbSendSms.Text = AppData.Current.GetLanguageValue("FrmMain", "tsbsendsms", this.tsbSendSms.Text);
            tsbAddressBook.Text = AppData.Current.GetLanguageValue("FrmMain", "tsbaddressbook", this.tsbAddressBook.Text);
            tsbResolveNames.Text = AppData.Current.GetLanguageValue("FrmMain", "tsbresolvenames", this.tsbResolveNames.Text);
            btnTo.Text = AppData.Current.GetLanguageValue("FrmMain", "btnto", this.btnTo.Text);
            btnSmsText.Text = AppData.Current.GetLanguageValue("FrmMain", "btnsmstext", this.btnSmsText.Text);
            btnDataSms.Text = AppData.Current.GetLanguageValue("FrmMain", "btndatasms", this.btnDataSms.Text);
            cbMySender.Text = AppData.Current.GetLanguageValue("FrmMain", "cbmysender", this.cbMySender.Text);
            cbSendtime.Text = AppData.Current.GetLanguageValue("FrmMain", "cbsendtime", this.cbSendtime.Text);
            cbSignature.Text = AppData.Current.GetLanguageValue("FrmMain", "cbaddsignature", this.cbSignature.Text);
            lblDataDescr.Text = AppData.Current.GetLanguageValue("FrmMain", "lbldatadescription", this.lblDataDescr.Text);
            lblSmsText.Text = AppData.Current.GetLanguageValue("FrmMain", "lblsmstext", this.lblSmsText.Text);

            // This method also runs after a language change, so the balance label is rebuilt with
            // its localized prefix.
            DisplayBalance();

            _sCharCountString = AppData.Current.GetLanguageValue("FrmMain", "lblcharcount", "Zeichen");
            _sSmsCountString = AppData.Current.GetLanguageValue("FrmMain", "lblsmscount", "SMS");
            _sSigCharCountString = AppData.Current.GetLanguageValue("FrmMain", "lblsigcharcount", "Signaturzeichen");

            // Only Pro gets a localized label for the second help item. For other users it shows
            // the version, and miHelpNr2_Click does nothing for them.
            if (AppRegOptions.Current.IsPro)
                miHelpNr2.Text = AppData.Current.GetLanguageValue("MenuBar", "mihelpsub2", this.miHelpNr2.Text);
            else
                miHelpNr2.Text = "Version: " + AppConfig.Current.Version;

            // The counts are redrawn last because the unit strings were just reloaded.
            DisplayCharSmsCount();
        }

        /// <summary>
        /// Pro installations leave the balance label untouched.
        /// </summary>
        private void DisplayBalance()
        {
            if (AppRegOptions.Current.IsPro == true)
            {
            }
            else
            {
                try
                {
                    if (UserRegOptions.Current.UserLoggedIn())
                    {
                        // Guthaben anzeigen
                        string sBalance = AppData.Current.GetLanguageValue("FrmMain", "lblbalance", this.lblBalance.Text);
                        double dBalance = UserRegOptions.Current.Balance;
                        // The balance is always formatted as German currency, whatever the UI
                        // language. For example, 12.5 becomes "12,50 €" after the localized
                        // prefix.
                        lblBalance.Text = sBalance + " " + dBalance.ToString("C", new System.Globalization.CultureInfo("de-DE"));
                        lblBalance.Visible = true;
                    }
                    else
                    {
                        lblBalance.Visible = false;
                    }
                }
                catch (Exception)
                {
                    // Any failure while reading the login state or the balance simply hides the
                    // label.
                    lblBalance.Visible = false;
                }
            }
        }

        /// <summary>
        /// Recomputes the character and SMS counts shown under the text. It runs after every text
        /// edit, signature toggle, mode switch, or signature change.
        /// </summary>
        private void DisplayCharSmsCount()
        {
            if (_bIsDataSms == true)
            {
                // A data SMS is always shown as 1 SMS with 0 characters, and the signature cannot
                // be added to it.
                cbSignature.Enabled = false;
                lblCountSms.Text = "1 " + _sSmsCountString;
                lblCharCount.Text = "0 " + _sCharCountString;
                lblCharCount.Enabled = false;
            }
            else
            {

                cbSignature.Enabled = true;
                lblCharCount.Enabled = true;

                // For vCard or vCal arguments, the SMS count comes from the converter built from
                // the first argument message, not from the character count. No signature can be
                // added.
                if (Program.Arguments.VCal.Length > 0 || Program.Arguments.VCard.Length > 0)
                {
                    // Setting Checked raises cbSignature_CheckedChanged, which re-enters this
                    // method once. The second pass finds the box already unchecked, so no further
                    // event follows.
                    cbSignature.Checked = false;
                    cbSignature.Enabled = false;
                    Dalmemex.SMS.ZALLADEX.vCalToPDU.vCalConvert vConv = new Dalmemex.SMS.ZALLADEX.vCalToPDU.vCalConvert();
                    SmsMessage[] messages = SmsBL.Current.GetSMSMessagesFromArguments();
                    if (messages.Length > 0)
                        vConv.CreateCalendar(messages[0].Msg);
                    lblCharCount.Text = "0 " + _sCharCountString;
                    lblCharCount.Enabled = false;
                    lblCountSms.Text = vConv.GetCount() + " " + _sSmsCountString;
                }
                else
                {

                    // Signatur holen
                    int iSignature = UserRegOptions.Current.Signature.Trim().Length + 1;

                    //textbox.text count
                    int iTmpCount = this.tbSmsText.Text.Length;

                    // A value of 1 means the trimmed signature is empty, so there is nothing to
                    // append and the option is disabled.
                    if (iSignature == 1)
                    {
                        cbSignature.Checked = false;
                        cbSignature.Enabled = false;
                    }
                    else
                    {
                        cbSignature.Enabled = true;

                    }



                    int iCount;
                    if (cbSignature.Checked)
                    {
                        // For example, 157 text characters plus a 4-character signature give 161.
                        iCount = iTmpCount + iSignature;
                        lblCharCount.Text = iCount + " " + _sCharCountString + " (" + iSignature + " " + _sSigCharCountString + ")";
                    }
                    else
                    {

                        iCount = iTmpCount;
                        lblCharCount.Text = iCount + " " + _sCharCountString;
                    }

                    // This is integer division into 160-character parts. 0 characters give
                    // (-1/160)+1 = 1, 160 give 1, 161 give 2, and 320 give 2.
                    int iCountSms = ((iCount - 1) / 160) + 1;
                    lblCountSms.Text = iCountSms + " " + _sSmsCountString;
                }
            }
        }

        /// <summary>
        /// Switches to text mode. The file path in the hidden data panel is kept.
        /// </summary>
        private void btnSmsText_Click(object sender, EventArgs e)
        {
            pDatenSms.Visible = false;
            pText.Visible = true;

            // DataSms
            _bIsDataSms = false;

            DisplayCharSmsCount();
        }

        /// <summary>
        /// Switches to data mode. The typed text is kept but not sent while this mode is active.
        /// </summary>
        private void btnDataSms_Click(object sender, EventArgs e)
        {
            pText.Visible = false;
            pDatenSms.Visible = true;

            // DataSms
            _bIsDataSms = true;

            DisplayCharSmsCount();
        }

        private void pbCommercial_Click(object sender, EventArgs e)
        {
            // Webseite öffnen
            try
            {
                // Failures to start the browser are ignored.
                System.Diagnostics.Process.Start(CommercialHelper.Current.GetCommercialURL());
            }
            catch { }
        }


        // Menu Close //
        //-----------//
        private void miClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnTo_Click(object sender, EventArgs e)
        {
            ExecuteAddressBook();
        }

        /// <summary>
        /// The two address-book items behave like radio buttons: clicking the checked one does
        /// nothing, and clicking the other one moves the check and stores the choice in
        /// UserRegOptions.IsOutlook.
        /// </summary>
        private void miAddressBookOutlook_Click(object sender, EventArgs e)
        {
            if (miAddressBookOutlook.Checked == false)
            {
                miAddressBookOutlook.Checked = true;
                miAddressBookOutlookExpress.Checked = false;
                UserRegOptions.Current.IsOutlook = true;
            }
        }
        private void miAddressBookOutlookExpress_Click(object sender, EventArgs e)
        {
            if (miAddressBookOutlookExpress.Checked == false)
            {
                miAddressBookOutlookExpress.Checked = true;
                miAddressBookOutlook.Checked = false;
                UserRegOptions.Current.IsOutlook = false;
            }
        }

        /// <summary>
        /// Pro users get a plain link. Other users get the link with "?CODE=" followed by the
        /// Tools.Encrypt result of a query that holds the mobile number and the password. Any error
        /// is ignored.
        /// </summary>
        private void miHelpNr1_Click(object sender, EventArgs e)
        {
            if (AppRegOptions.Current.IsPro == true)
            {
                try
                {
                    string sUrl = AppData.Current.GetLanguageValue("MenuBar", "mihelpsub1link", "http://www.smspro.example/downloads.htm");
                    System.Diagnostics.Process.Start(sUrl);
                }
                catch { }
            }
            else
            {

                try
                {
                    string sUrl = AppData.Current.GetLanguageValue("MenuBar", "mihelpsub1link", "http://www.smslite.example/liteclientbuy.aspx");
                    sUrl = sUrl + "?CODE=";
                    string encUrl = "HandyNr=" + UserRegOptions.Current.GetMobileNrWith00() + "&PW=" + UserRegOptions.Current.Password;
                    encUrl = Tools.Encrypt(encUrl);
                    System.Diagnostics.Process.Start(sUrl + encUrl);
                }
                catch { }
            }
        }
        private void miHelpNr2_Click(object sender, EventArgs e)
        {
            if (AppRegOptions.Current.IsPro == true)
                InstallDll();
        }
        private void miHelpNr3_Click(object sender, EventArgs e)
        {
            if (AppRegOptions.Current.IsPro == true)
            {
                try
                {
                    // The URL comes from the language file, with the given default.
                    string sUrl = AppData.Current.GetLanguageValue("MenuBar", "mihelpsub3link", "http://admin.smspro.example/Weblogin.aspx");
                    string sPlaceHolder = "username=";
                    // The serial is inserted right after the first "username=" found, ignoring
                    // case. For example, "a?username=&lang=de" with serial X1 becomes
                    // "a?username=X1&lang=de". The position is searched in a lower-cased copy but
                    // applied to the original string.
                    if (sUrl.ToLower().Contains(sPlaceHolder)) //Username automatisch einfügen
                    {
                        int index = sUrl.ToLower().IndexOf(sPlaceHolder);
                        int cnt = sPlaceHolder.Length;
                        sUrl = sUrl.Substring(0, index + cnt) + UserRegOptions.Current.Serial + sUrl.Substring(index + cnt);
                    }

                    System.Diagnostics.Process.Start(sUrl);
                }
                catch { }
            }
            else
                InstallDll();
        }

        /// <summary>
        /// An exception from Tools.InstallDll counts as failure, so the user always sees exactly
        /// one of the two messages.
        /// </summary>
        private void InstallDll()
        {
            bool bSuccess = false;
            try
            {
                bSuccess = Tools.InstallDll();
            }
            catch (Exception)
            {
                bSuccess = false;
            }

            if (bSuccess)
            {
                MessageBox.Show(AppData.Current.GetLanguageValue("MenuBar", "installsuccess", "Die Installation war erfolgreich."), "Info");
            }
            else
            {
                MessageBox.Show(AppData.Current.GetLanguageValue("MenuBar", "installerror", "Bei der Installation ist ein Fehler aufgetreten."), "Info");
            }
        }

        /// <summary>
        /// The date picker and the time text box are shown only while scheduling is ticked. SendSms
        /// reads them only in that case.
        /// </summary>
        private void cbSendtime_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSendtime.Checked)
            {
                dtpSendTime.Visible = true;
                tbSendTime.Visible = true;
            }
            else
            {
                dtpSendTime.Visible = false;
                tbSendTime.Visible = false;
            }
        }

        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false;
            // The dialog result is not checked. Cancelling a fresh dialog leaves FileName empty,
            // which clears the path box.
            openFileDialog.ShowDialog();

            tbFilePath.Text = openFileDialog.FileName;
        }

        private void tsbSendSms_Click(object sender, EventArgs e)
        {
            SendSms();
        }

        /// <summary>
        /// Validates the input, builds one SmsMessage, and sends it. On success it clears the form
        /// and closes it. Every validation failure shows a localized message and returns without
        /// sending.
        /// </summary>
        private void SendSms()
        {
            // The recipient box is normalized first, so the checks below see the parsed receivers.
            _rl.UpdateReceivers(tbTo.Text);
            _rl.FillTextBox(tbTo);

            string sMsg;
            // The inner if, which has no braces, belongs to this one, so vCard and vCal sends skip
            // the recipient and text check. A data SMS with recipients also skips it, because the
            // file is checked below. A data SMS with an empty box still runs it and fails on the
            // empty recipients.
            if (Program.Arguments.VCal.Length <= 0 && Program.Arguments.VCard.Length <= 0) // Keine vCard oder vCal
                if (!_bIsDataSms || tbTo.Text.Length == 0) // Normale SMS oder LeereDatenSms
                {
                    if (tbTo.Text.Trim().Length == 0 || _rl.Receivers.Length == 0 || tbSmsText.Text.Trim().Length == 0)
                    {
                        sMsg = AppData.Current.GetLanguageValue("FrmMain", "msgnoreceiverortext", "Bitte tragen Sie Empfänger und Text ein.");
                        MessageBox.Show(sMsg, AppData.Current.GetInfoCaption());
                        return;
                    }
                }

            SmsMessage message = new SmsMessage();

            // A data SMS carries the file path in Msg with DataSms set. It skips the send time and
            // the own-number option, which are only handled in the else branch.
            if (_bIsDataSms)
            {
                if (File.Exists(tbFilePath.Text))
                {
                    message.DataSms = true;
                    message.Msg = tbFilePath.Text;
                }
                else
                {
                    sMsg = AppData.Current.GetLanguageValue("FrmMain", "nofile", "Die Datei konnte nicht gefunden werden.");
                    MessageBox.Show(sMsg, AppData.Current.GetInfoCaption());
                    return;
                }
            }
            else
            {
                if (Program.Arguments.VCal.Length > 0)
                {
                    // The message read from the file replaces the one created above.
                    message = SmsBL.Current.ReadMsgFromFile(Program.Arguments.VCal);
                }
                else if (Program.Arguments.VCard.Length > 0)
                {
                    message = SmsBL.Current.ReadMsgFromFile(Program.Arguments.VCard);
                }
                else
                {
                    message.Msg = tbSmsText.Text;
                    if (cbSignature.Enabled && cbSignature.Checked)
                        message.Msg = message.Msg + " " + UserRegOptions.Current.Signature.Trim();
                }

                if (cbSendtime.Checked)
                {
                    // The date comes from the picker, and the hour and minute from the text box,
                    // applied as differences. For example, a picker time of 08:15 and the text
                    // "14:30" give AddHours(6), which makes 14:15, then AddMinutes(15), which
                    // makes 14:30. The picker's seconds are kept.
                    DateTime dt = dtpSendTime.Value;
                    try
                    {
                        DateTime dtInputTime = DateTime.Parse(tbSendTime.Text);
                        dt = dt.AddHours(dtInputTime.Hour - dt.Hour);
                        dt = dt.AddMinutes(dtInputTime.Minute - dt.Minute);
                    }
                    catch (Exception)
                    {
                        sMsg = AppData.Current.GetLanguageValue("FrmMain", "wrongdate", "Die angegebene Uhrzeit konnte nicht gelesen werden. Bitte verwenden Sie das Format hh:mm.");
                        MessageBox.Show(sMsg, AppData.Current.GetInfoCaption());
                        return;
                    }
                    // A scheduled time that is not later than now is rejected rather than being
                    // sent immediately.
                    if (dt > DateTime.Now)
                    {
                        message.Senddate = dt;
                    }
                    else
                    {
                        sMsg = AppData.Current.GetLanguageValue("FrmMain", "dateinpast", "Das angegebene Datum liegt in der Vergangenheit.");
                        MessageBox.Show(sMsg, AppData.Current.GetInfoCaption());
                        return;
                    }
                }

                if (cbMySender.Checked && !_bIsDataSms)
                {
                    message.OwnNumber = true;
                }
            }

            // The receivers are parsed again from the box right before sending, so the list
            // attached to the message matches the box's current text.
            _rl.UpdateReceivers(tbTo.Text);
            message.ReceiverList = _rl;
            // A reminder started from Outlook carries the appointment's GUID, so the gateway
            // replaces the reminder sent for it before.
            message.Guid = Program.Arguments.Guid;

            // SendSMS returns null or an empty string on success. Any other return value is
            // treated as failure, and a fixed localized error is shown instead of the returned
            // text.
            string sSuccess = SmsBL.Current.SendSMS(message);
            if (sSuccess == null || sSuccess.Length == 0)
            {
                // The balance is refreshed before the form closes.
                DisplayBalance();

                tbTo.Text = "";
                tbSmsText.Text = "";
                tbFilePath.Text = "";

                Close();
            }
            else
            {
                sSuccess = AppData.Current.GetLanguageValue("FrmMain", "smserror", "Es ist ein Fehler aufgetreten. Die SMS konnten nicht erfolgreich versendet werden.");
                MessageBox.Show(sSuccess);
            }
        }

        /// <summary>
        /// Opens the chosen address book and adds the picked recipients to _rl and to tbTo. The
        /// working directory is saved first and restored in finally, so it is restored even on the
        /// early return or on an exception.
        /// </summary>
        private void ExecuteAddressBook()
        {
            // DLL lädt das aktuelle Verzeichnis,wir haben aber oft momentan noch im Outlookverzeichnis bzw. Windows Verzeichnis
            // MapiEx springt deswegen wieder da hin
            string curDir = Directory.GetCurrentDirectory();
            try
            {
                // The box may hold text typed since it was last read (a toolbar click does not
                // leave it), so the receivers are read from it before the chosen ones are added.
                _rl.UpdateReceivers(tbTo.Text);
                if (UserRegOptions.Current.IsOutlook == true)
                {
                    // MapiEx-Interface
                    MapiWrapper mw = new MapiWrapper(this);
                    // The MAPI connection is opened for the picker dialog and closed again right
                    // after it.
                    if (!mw.MapiConnected)
                    {
                        mw.MapiConnected = true;
                    }

                    string sDialogCaption = AppData.Current.GetLanguageValue("FrmMain", "diareceiptcaption", "Bitte wählen Sie die Empfänger aus.");
                    string sDialogButtonCaption = AppData.Current.GetLanguageValue("FrmMain", "diareceiptadded", "Ausgewählte Empfänger:");
                    string[][] sAryAddrs;
                    sAryAddrs = mw.GetMapiRecipients(this.Handle, sDialogCaption, sDialogButtonCaption);

                    mw.MapiConnected = false;
                    // An empty selection returns without rewriting tbTo.
                    if (sAryAddrs == null || sAryAddrs.Length == 0)
                        return;
                    // Entries with a null first field are skipped.
                    foreach (string[] sItem in sAryAddrs)
                    {
                        if (sItem[0] != null)
                        {
                            Receiver newReceiver = new Receiver(sItem[0], sItem[2]);
                            _rl.Add(newReceiver);
                        }
                    }
                }
                else
                {
                    if (miAddressBookOutlookExpress.Checked)
                    {
                        // OE open Addressbook
                        OExpressWrapper oe = new OExpressWrapper();

                        // Empty name and 2 are passed as arguments to ResolveWABName.
                        OERecipient oeRecipients = oe.ResolveWABName("", 2);
                        if (oeRecipients != null && oeRecipients.count > 0)
                        {
                            for (int i = 0; i < oeRecipients.count; i++)
                            {
                                if (oeRecipients.recipient[i] != null)
                                {
                                    Receiver newReceiver = new Receiver();
                                    newReceiver.Name = oeRecipients.recipient[i].szName;
                                    // A mobile number of "LEER" is stored as an empty number.
                                    if (oeRecipients.recipient[i].szMobileTel == "LEER")
                                        newReceiver.MobileNr = "";
                                    else
                                        newReceiver.MobileNr = oeRecipients.recipient[i].szMobileTel;
                                    _rl.Add(newReceiver);
                                }
                            }
                        }
                    }
                    else
                    {
                        // This branch runs when neither address-book item is checked.
                        string sMsgNoAbbook = AppData.Current.GetLanguageValue("Global", "msgnoaddressbook", "Bitte wählen Sie ein Adressbuch aus.");
                        MessageBox.Show(sMsgNoAbbook, "Info");
                    }
                }

                // The box is rewritten from _rl, which now holds the previously typed receivers
                // plus the newly added ones.
                _rl.FillTextBox(tbTo);

            }
            finally
            {
                //zurückspringen ins vorherige Verzeichnis
                Directory.SetCurrentDirectory(curDir);
            }
        }

        private void tsbAddressBook_Click(object sender, EventArgs e)
        {
            ExecuteAddressBook();
        }

        /// <summary>
        /// Parses the box, checks the names against whichever address book IsOutlook selects, then
        /// writes the resolved list back. tbTo_Leave and a Tab key in tbTo run the same three
        /// steps.
        /// </summary>
        private void tsbResolveNames_Click(object sender, EventArgs e)
        {
            _rl.UpdateReceivers(tbTo.Text);
            _rl.ExecuteCheckNames(this, UserRegOptions.Current.IsOutlook);
            _rl.FillTextBox(tbTo);
        }

        private void tbTo_Leave(object sender, EventArgs e)
        {
            _rl.UpdateReceivers(tbTo.Text);
            _rl.ExecuteCheckNames(this, UserRegOptions.Current.IsOutlook);
            _rl.FillTextBox(tbTo);
        }

        /// <summary>
        /// On Tab, the names are resolved and focus is put back into the recipient box.
        /// </summary>
        private void tbTo_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\t')
            {
                _rl.UpdateReceivers(tbTo.Text);
                _rl.ExecuteCheckNames(this, UserRegOptions.Current.IsOutlook);
                _rl.FillTextBox(tbTo);
                tbTo.Focus();
            }
        }

        /// <summary>
        /// Opens the address-book entry of the receiver under the caret. A receiver matches when
        /// the caret lies within StartPos to EndPos, both ends included. The working directory is
        /// restored afterwards, as in ExecuteAddressBook.
        /// </summary>
        private void tbTo_DoubleClick(object sender, EventArgs e)
        {
            // DLL lädt das aktuelle Verzeichnis,wir haben aber oft momentan noch im Outlookverzeichnis bzw. Windows Verzeichnis
            // MapiEx springt deswegen wieder da hin
            string curDir = Directory.GetCurrentDirectory();
            try
            {
                int position = tbTo.SelectionStart;
                for (int i = 0; i < _rl.Receivers.Length; i++)
                {
                    if (_rl.Receivers[i].StartPos <= position && _rl.Receivers[i].EndPos >= position)
                    {
                        {
                            if (UserRegOptions.Current.IsOutlook)
                            {
                                // Mapiex-Interface
                                MapiWrapper mw = new MapiWrapper(this);
                                if (!mw.MapiConnected)
                                {
                                    mw.MapiConnected = true;
                                }

                                // The MAPI dialog is modal, so the selection is restored only
                                // after it returns, to re-mark the receiver that was opened.
                                mw.OpenAddressBook(this.Handle, _rl.Receivers[i].Name);
                                mw.MapiConnected = false;

                                // Neupositionieren, nachdem das Formular zurückkommt
                                tbTo.SelectionStart = _rl.Receivers[i].StartPos;
                                tbTo.SelectionLength = _rl.Receivers[i].EndPos - _rl.Receivers[i].StartPos;
                            }
                            else
                            {
                                // OE wabethe check name
                                OExpressWrapper.GetWABDetails(this.Handle, _rl.Receivers[i].Name);
                            }
                        }
                    }
                }
            }
            finally
            {
                //zurückspringen ins vorherige Verzeichnis
                Directory.SetCurrentDirectory(curDir);
            }
        }

        /// <summary>
        /// Re-parses and rewrites the box before selecting, so the receiver positions match the
        /// text the click landed on.
        /// </summary>
        private void tbTo_MouseDown(object sender, MouseEventArgs e)
        {
            _rl.UpdateReceivers(tbTo.Text);
            _rl.FillTextBox(tbTo);
            _rl.SelectReceiverAtPos(tbTo);
        }

        /// <summary>
        /// Hides both mode buttons, shows the plain text label instead, and forces text mode. The
        /// text panel is already visible from the constructor.
        /// </summary>
        private void RemoveDataSmsOption()
        {
            btnDataSms.Visible = false;
            btnSmsText.Visible = false;
            lblSmsText.Visible = true;
            _bIsDataSms = false;
        }


        /// <summary>
        /// Hides the advertising picture and the own-sender option. The form is shortened by the
        /// picture's height plus 20 pixels, and the six controls below the text are moved up by 20.
        /// For example, a 60-pixel picture makes the form 80 pixels shorter.
        /// </summary>
        private void MakePro()
        {
            int sumDelta = 20;

            pbCommercial.Visible = false;
            pbCommercial.Enabled = false;

            Size formSize = this.Size;
            this.Size = new Size(formSize.Width, this.Size.Height - pbCommercial.Size.Height - sumDelta);

            cbMySender.Visible = false;

            Point myPoint = cbSendtime.Location;
            myPoint.Y = myPoint.Y - sumDelta;
            cbSendtime.Location = myPoint;

            myPoint = this.dtpSendTime.Location;
            myPoint.Y = myPoint.Y - sumDelta;
            this.dtpSendTime.Location = myPoint;

            myPoint = this.tbSendTime.Location;
            myPoint.Y = myPoint.Y - sumDelta;
            this.tbSendTime.Location = myPoint;

            myPoint = this.cbSignature.Location;
            myPoint.Y = myPoint.Y - sumDelta;
            this.cbSignature.Location = myPoint;

            myPoint = this.lblCountSms.Location;
            myPoint.Y = myPoint.Y - sumDelta;
            this.lblCountSms.Location = myPoint;

            myPoint = this.lblCharCount.Location;
            myPoint.Y = myPoint.Y - sumDelta;
            this.lblCharCount.Location = myPoint;
        }

        /// <summary>
        /// Non-Pro users need both a Guid and a mobile number. Pro users need both a serial and a
        /// Guid. A null or empty value in either case means not logged in.
        /// </summary>
        private bool UserLoggedIn()
        {
            if ((!AppRegOptions.Current.IsPro && (UserRegOptions.Current.Guid == null || UserRegOptions.Current.Guid.Length == 0 || UserRegOptions.Current.MobileNr == null || UserRegOptions.Current.MobileNr.Length == 0)) ||
                 (AppRegOptions.Current.IsPro && (UserRegOptions.Current.Serial == null || UserRegOptions.Current.Serial.Length == 0 || UserRegOptions.Current.Guid == null || UserRegOptions.Current.Guid.Length == 0)))
            {
                return false;
            }
            return true;
        }

        private void FrmMain_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so Alt+Enter sends from any control.
            if (e.Alt && e.KeyValue == (int)Keys.Enter)
            {
                SendSms();
                e.Handled = true;
            }
        }

        private void FrmMain_LocationChanged(object sender, EventArgs e)
        {
            UserRegOptions.Current.FrmPositionX = Location.X;
            UserRegOptions.Current.FrmPositionY = Location.Y;
        }

        /// <summary>
        /// The culture name is compared before and after the modal dialog, and the texts are
        /// reloaded only if the language changed. The send button is then enabled or disabled to
        /// match the login state the dialog left behind.
        /// </summary>
        private void miPreferencesRegData_Click(object sender, EventArgs e)
        {
            string sOldCultureInfoName = AppData.Current.CultureInfoName;

            if (AppRegOptions.Current.IsPro)
            {
                new FrmPreferencesPro().ShowDialog();
            }
            else
            {
                new FrmPreferences().ShowDialog();
            }

            if (sOldCultureInfoName != AppData.Current.CultureInfoName)
            {
                // Language has changed
                SetLanguageTexts();
            }

            if (UserLoggedIn())
                tsbSendSms.Enabled = true;
            else
                tsbSendSms.Enabled = false;
        }

        private void miPreferencesSignature_Click(object sender, EventArgs e)
        {
            FrmSignature frm = new FrmSignature();
            frm.ShowDialog();
            // The signature may have changed length or become empty, so the counts and the
            // signature checkbox are recomputed.
            DisplayCharSmsCount();
        }

        private void tbSmsText_TextChanged(object sender, EventArgs e)
        {
            DisplayCharSmsCount();
        }

        private void cbSignature_CheckedChanged(object sender, EventArgs e)
        {
            DisplayCharSmsCount();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Program.Arguments is disposed whenever the form is disposed, whatever the flag, so
            // it must not be used after the main form is gone.
            Program.Arguments.Dispose();

            base.Dispose(disposing);
        }
    }
}
