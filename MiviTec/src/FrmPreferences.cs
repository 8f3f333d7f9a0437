/*
 * Lets the lite user pick the language and home country and enter the mobile number and password,
 * then registers with the gateway on save. The constructor translates the controls and fills the
 * country list through SetLanguageTexts, then fills the language list and loads the stored number
 * and password. A language change writes the culture to the registry at once and reloads every
 * text. A country change writes the prefix at once. Cancel only closes, so those two changes stay
 * stored.
 */
using System;
using System.Windows.Forms;

namespace MiviTec
{
    /// <summary>
    /// Preferences of the lite edition: language, country code, mobile number and password.
    /// </summary>
    public partial class FrmPreferences : Form
    {
        public FrmPreferences()
        {
            InitializeComponent();
            SetLanguageTexts();

            for (int i = 0; i < AppConfig.Current.SupportedLanguages.Length; i++)
            {
                cbLanguage.Items.Add(AppConfig.Current.SupportedLanguagesDisplayNames[i]);
                if (AppData.Current.CultureInfoName == AppConfig.Current.SupportedLanguages[i])
                {
                    // Setting the index fires cbLanguage_SelectedIndexChanged, which writes the
                    // same culture back and runs SetLanguageTexts a second time.
                    cbLanguage.SelectedIndex = i;
                }
            }

            tbMobileNr.Text = UserRegOptions.Current.MobileNr;
            tbPassword.Text = UserRegOptions.Current.Password;
        }

        private void SetLanguageTexts()
        {
            this.Text = AppData.Current.GetLanguageValue("FrmPreferences", "frmname", this.Text);
            this.lblLanguage.Text = AppData.Current.GetLanguageValue("FrmPreferences", "lbllanguage", this.lblLanguage.Text);
            this.lblCountryCode.Text = AppData.Current.GetLanguageValue("FrmPreferences", "lblcountrycode", this.lblCountryCode.Text);
            this.lblMobileNr.Text = AppData.Current.GetLanguageValue("FrmPreferences", "lblmobilenr", this.lblMobileNr.Text);
            this.lblPassword.Text = AppData.Current.GetLanguageValue("FrmPreferences", "lblpassword", this.lblPassword.Text);
            this.btnCancel.Text = AppData.Current.GetLanguageValue("FrmPreferences", "btncancel", this.btnCancel.Text);
            this.btnSave.Text = AppData.Current.GetLanguageValue("FrmPreferences", "btnsave", this.btnSave.Text);

            // Same country list as the pro form, in the order of AppConfig.SupportedLanguageCodes.
            string[] country = AppData.Current.GetLanguageValue("Preferences", "cbcountry", "Deutschland (+49)").Split(new char[] { ';' });
            this.cbCountryCode.Items.Clear();
            for (int i = 0; i < country.Length; i++)
            {
                cbCountryCode.Items.Add(country[i]);
                // The prefix is matched inside the entry text, so "+49" matches "Deutschland
                // (+49)". When several entries contain it, the last one is selected.
                if (country[i].Contains(UserRegOptions.Current.LandPrefix))
                {
                    // This fires cbCountryCode_SelectedIndexChanged, which stores
                    // SupportedLanguageCodes[i]. List position i must therefore match that array's
                    // order.
                    cbCountryCode.SelectedIndex = i;
                }
            }
        }

        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The items were added in SupportedLanguages order, so the list index is also the
            // array index.
            AppData.Current.CultureInfoName = AppConfig.Current.SupportedLanguages[cbLanguage.SelectedIndex];
            SetLanguageTexts();
        }

        private void cbCountryCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            UserRegOptions.Current.LandPrefix = AppConfig.Current.SupportedLanguageCodes[cbCountryCode.SelectedIndex];
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // A GUID is only created when none is stored. An existing one is reused for a new
            // registration.
            if (UserRegOptions.Current.Guid == null || UserRegOptions.Current.Guid.Length == 0)
            {
                UserRegOptions.Current.Guid = Guid.NewGuid().ToString();
            }

            UserRegOptions.Current.MobileNr = tbMobileNr.Text.Trim();
            UserRegOptions.Current.Password = tbPassword.Text.Trim();

            // SendSMSRegistration reads the GUID and the mobile number from the registry, so both
            // must be written before this call.
            string strResult = SmsBL.Current.SendSMSRegistration(tbMobileNr.Text.Trim(), tbPassword.Text.Trim());

            // An empty or null result means success. On any error text, number, password and GUID
            // are blanked, so the user counts as not registered.
            if (strResult != null && strResult.Length > 0)
            {
                // reset the register data
                UserRegOptions.Current.MobileNr = "";
                UserRegOptions.Current.Password = "";
                UserRegOptions.Current.Guid = "";

                System.Diagnostics.Debug.WriteLine("Unable to register: " + strResult);
                MessageBox.Show(AppData.Current.GetLanguageValue(this.GetType().Name, "msgregistererror", "Sie konnten leider nicht registriert werden. Bitte prüfen Sie Handynummer und Passwort."));
            }

            // The form closes in both cases. A failure is only reported by the message box.
            this.Close();
        }
    }
}
