/*
 * Lets the user choose the interface language and country prefix, enter account data and register
 * or log out. Every value is read from and written straight to the shared AppData, AppConfig and
 * UserRegOptions singletons, with no local copy. The constructor translates the labels and fills
 * both lists, and selecting a language re-runs that translation. Saving first checks the sender,
 * then stores the name and serial and asks SmsBL to register. If registration returns an error,
 * the stored registration data is cleared.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiviTec
{
    public partial class FrmPreferencesPro : Form
    {
        /// <summary>
        /// Each control is created and positioned by InitializeComponent and wired to the handlers
        /// below.
        /// </summary>
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.ComboBox cbCountryCode;
        private System.Windows.Forms.Label lblCountryCode;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox tbUserName;
        private System.Windows.Forms.Label lblSerialNr;
        private System.Windows.Forms.TextBox tbSerialNumber;
        private System.Windows.Forms.GroupBox gb1;
        private System.Windows.Forms.GroupBox gb2;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblSender;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.TextBox tbSender;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLogout;
        private System.Windows.Forms.Label lblGroupDesc;
        private System.Windows.Forms.Label lblUserDesc;
        private System.Windows.Forms.Label lblSendernumberDesc;
        private System.Windows.Forms.Label lblGroupPwDesc;

        public FrmPreferencesPro()
        {
            // Must run first, because every later step reads or writes these controls.
            InitializeComponent();
            SetLanguageTexts();

            // SupportedLanguages and SupportedLanguagesDisplayNames are treated as parallel
            // arrays: item i of the list shows display name i and stands for culture i.
            for (int i = 0; i < AppConfig.Current.SupportedLanguages.Length; i++)
            {
                cbLanguage.Items.Add(AppConfig.Current.SupportedLanguagesDisplayNames[i]);
                if (AppData.Current.CultureInfoName == AppConfig.Current.SupportedLanguages[i])
                {
                    // Setting SelectedIndex raises cbLanguage_SelectedIndexChanged, which writes
                    // the same culture back and translates the texts again.
                    cbLanguage.SelectedIndex = i;
                }
            }

           
            FillUIData();
        }


        /// <summary>
        /// Each lookup passes the control's current text as the fallback, so a key with no
        /// translation keeps whatever text the control already shows. Runs once at start and again
        /// on each language change.
        /// </summary>
        private void SetLanguageTexts()
        {
            this.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "frmname", this.Text);
            this.lblLanguage.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "lbllanguage", this.lblLanguage.Text);
            this.lblCountryCode.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "lblcountrycode", this.lblCountryCode.Text);
            this.lblUserName.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "lblusername", this.lblUserName.Text);
            this.lblSerialNr.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "lblserialnr", this.lblSerialNr.Text);
            this.lblPassword.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "lblpassword", this.lblPassword.Text);
            this.lblSender.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "lblsender", this.lblSender.Text);
            this.btnCancel.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "btncancel", this.btnCancel.Text);
            this.btnSave.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "btnsave", this.btnSave.Text);
            this.btnLogout.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "btnlogout", this.btnLogout.Text);
            this.lblGroupDesc.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "lblgroupdesc", this.lblGroupDesc.Text);
            this.lblGroupPwDesc.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "lblgrouppwdesc", this.lblGroupPwDesc.Text);
            this.lblUserDesc.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "lbluserdesc", this.lblUserDesc.Text);
            this.lblSendernumberDesc.Text = AppData.Current.GetLanguageValue("FrmPreferencesPro", "lblsendernumberdesc", this.lblSendernumberDesc.Text);

            // The country list is a single semicolon-separated resource string. Without a
            // translation it falls back to one entry.
            string countries = AppData.Current.GetLanguageValue("Preferences", "cbcountry", "Deutschland (+49)");
            string[] country = countries.Split(new char[] { ';' });

            // Clearing first stops a language switch from appending a second copy of the
            // countries.
            this.cbCountryCode.Items.Clear();

            for (int i = 0; i < country.Length; i++)
            {
                cbCountryCode.Items.Add(country[i]);
                
                // This is a substring match against the stored prefix, and when several entries
                // match, the last one stays selected. Each selection raises
                // cbCountryCode_SelectedIndexChanged, which writes LandPrefix again.
                if (country[i].Contains(UserRegOptions.Current.LandPrefix))
                {
                    cbCountryCode.SelectedIndex = i;
                }
            }
        }

        /// <summary>
        /// Only the serial and the user name are pre-filled. The password and sender boxes always
        /// start empty.
        /// </summary>
        private void FillUIData()
        {
            tbSerialNumber.Text = UserRegOptions.Current.Serial;
            tbUserName.Text = UserRegOptions.Current.Name;
        }

        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo's position indexes SupportedLanguages, matching the order used when the
            // list was filled in the constructor.
            AppData.Current.CultureInfoName = AppConfig.Current.SupportedLanguages[cbLanguage.SelectedIndex];
            SetLanguageTexts();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // A Guid is created before the sender is checked, so it is kept even when the save is
            // rejected below.
            if (UserRegOptions.Current.Guid == null || UserRegOptions.Current.Guid.Length == 0)
            {
                UserRegOptions.Current.Guid = Guid.NewGuid().ToString();
            }
           
            if (!CheckSender(tbSender.Text))
            {
                // An invalid sender leaves the form open so it can be corrected, and no
                // registration data is changed.
                return; //not saved
            }

            // Name and serial are stored before registering, because the registration call sends
            // from the current UserRegOptions values.
            UserRegOptions.Current.Serial = tbSerialNumber.Text.Trim();
            UserRegOptions.Current.Name = tbUserName.Text.Trim();

            string strResult = "";

            // Registration is attempted only when a serial was entered. With an empty serial,
            // strResult stays "" and the form just closes.
            if (tbSerialNumber.Text != null && tbSerialNumber.Text.Trim().Length > 0)
            {
                strResult = SmsBL.Current.SendSMSRegistration(tbSender.Text.Trim(), tbPassword.Text.Trim());
            }
            
            // Any non-empty result is treated as an error text. An empty string means the
            // registration succeeded.
            if (strResult != null && strResult.Length > 0)
            {
                // reset the register data
                UserRegOptions.Current.Serial = "";
                UserRegOptions.Current.Name = "";
                UserRegOptions.Current.Guid = "";

                System.Diagnostics.Debug.WriteLine("Unable to register: " + strResult);
                MessageBox.Show(AppData.Current.GetLanguageValue(this.GetType().Name, "msgregistererror", "Sie konnten leider nicht registriert werden. Bitte wenden Sie sich an den Administrator."));
            }

            // The form closes after both success and failure. Only an invalid sender keeps it
            // open.
            this.Close();
        }

        private void cbCountryCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected position indexes SupportedLanguageCodes, so entry i of the country list
            // has to correspond to code i there.
            UserRegOptions.Current.LandPrefix = AppConfig.Current.SupportedLanguageCodes[cbCountryCode.SelectedIndex];
        }

        private void btnPwInfo_Click(object sender, EventArgs e)
        {
            string info = AppData.Current.GetLanguageValue(this.GetType().Name, "msgpwinfo", "Falls Ihnen kein Kennwort mitgeteilt wurde,\nkönnen Sie ZALLADEX erst nach Freigabe Ihres EDV_Administraors\n(unter http://admin.smsportal.example) nutzen.\nIhr EDV-Administrator wird automaisch per E-Mail benachrichtigt um Ihren Account zu aktivieren.");
            MessageBox.Show(info, AppData.Current.GetInfoCaption());
        }

        private void btnSenderInfo_Click(object sender, EventArgs e)
        {
            string info = AppData.Current.GetLanguageValue(this.GetType().Name, "msgsenderinfo", "Falls Ihnen kein Kennwort mitgeteilt wurde,\nkönnen Sie ZALLADEX erst nach Freigabe Ihres EDV_Administraors\n(unter http://admin.smsportal.example) nutzen.\nIhr EDV-Administrator wird automaisch per E-Mail benachrichtigt um Ihren Account zu aktivieren.");
            MessageBox.Show(info, AppData.Current.GetInfoCaption());
        }

        private void btnUsernameInfo_Click(object sender, EventArgs e)
        {
            string info = AppData.Current.GetLanguageValue(this.GetType().Name, "msgpwinfo", "Falls Ihnen kein Kennwort mitgeteilt wurde,\nkönnen Sie ZALLADEX erst nach Freigabe Ihres EDV_Administraors\n(unter http://admin.smsportal.example) nutzen.\nIhr EDV-Administrator wird automaisch per E-Mail benachrichtigt um Ihren Account zu aktivieren.");
            MessageBox.Show(info, AppData.Current.GetInfoCaption());
        }

        private void btnSerialInfo_Click(object sender, EventArgs e)
        {
            string info = AppData.Current.GetLanguageValue(this.GetType().Name, "msgsenderinfo", "Falls Ihnen kein Kennwort mitgeteilt wurde,\nkönnen Sie ZALLADEX erst nach Freigabe Ihres EDV_Administraors\n(unter http://admin.smsportal.example) nutzen.\nIhr EDV-Administrator wird automaisch per E-Mail benachrichtigt um Ihren Account zu aktivieren.");
            MessageBox.Show(info, AppData.Current.GetInfoCaption());
        }

        /// <summary>
        /// Clears the stored credentials and the two visible boxes but leaves the form open.
        /// Nothing is sent.
        /// </summary>
        private void btnLogout_Click(object sender, EventArgs e)
        {
            UserRegOptions.Current.Serial = "";
            UserRegOptions.Current.Name = "";
            UserRegOptions.Current.Guid = "";
            tbSerialNumber.Text = "";
            tbUserName.Text = "";
        }


        /// <summary>
        /// An empty sender is valid. A sender made only of digits, spaces and hyphens may have at
        /// most 16 digits once those separators are removed. Any other sender may have at most 11
        /// characters, counted as typed. Example: "0171 123-45678" becomes "017112345678", 12
        /// digits, so it is valid. "ABCDEFGHIJKL" has 12 characters, so it is rejected.
        /// </summary>
        private bool CheckSender(string sSender)
        {
			if(sSender == null || sSender.Length == 0)
			{
				return true;
			}
			else
			{
				bool bValid = true;
				if(this.IsNumeric(sSender))
				{
					sSender = sSender.Replace(" ", "");
					sSender = sSender.Replace("-", "");
					if(sSender.Length > 16)
					{
						bValid = false;
					}
				}
				else
				{
					if(sSender.Length > 11)
					{
						bValid = false;
					}
				}

				if(!bValid)
				{
					// The pink background marks the box for the user. This method never sets the
					// colour back.
					this.tbSender.BackColor = Color.LightPink;
					MessageBox.Show(AppData.Current.GetLanguageValue(this.GetType().Name, "msginvalidsender", "Ungültiger Absenderkennung. Bitte geben Sie eine gültige ein."));
				}
				return bValid;
			}	
        }


        /// <summary>
        /// Uses Char.IsNumber, which also accepts non-ASCII numeric characters. A string made only
        /// of spaces and hyphens strips to empty and counts as numeric.
        /// </summary>
        private bool IsNumeric(string s)
        {
            s = s.Replace(" ", "");
            s = s.Replace("-", "");

            for (int i = 0; i < s.Length; i++)
            {
                if (!Char.IsNumber(s[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
