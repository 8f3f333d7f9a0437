using System.IO;
using System.Windows.Forms;
using Dalmemex.Tools;

namespace MiviTec
{
	/// <summary>
	/// The settings of the installed edition: sms4outlook.ini (lite) or sms4outlookpro.ini (pro)
	/// in the program folder, plain key=value lines. The add-in reads the same file.
	/// </summary>
	public class AppConfig
	{
		private static AppConfig _current = new AppConfig();
		private string _sPath = null;
		private Ini _ini = null;

		public static AppConfig Current
		{
			get{ return _current; }
		}

		/// <summary>
		/// The folder of the running program, where its settings and language files are.
		/// </summary>
		public static string ProgramFolder
		{
			get{ return Path.GetDirectoryName(Application.ExecutablePath); }
		}

		#region properties

		/// <summary>
		/// Culture names of the languages; a language file language_[name].ini belongs to each but
		/// the first, whose texts are the defaults in the code.
		/// </summary>
		public readonly string[] SupportedLanguages = { "de-DE", "en-US" };
		public readonly string[] SupportedLanguagesDisplayNames = { "Deutsch", "English" };
		/// <summary>
		/// Country prefixes in the order of the list [Preferences] cbcountry of the language files:
		/// Germany (+49), Austria (+43), Switzerland (+41).
		/// </summary>
		public readonly string[] SupportedLanguageCodes = { "+49", "+43", "+41" };

		public string Version
		{
			get{ return GetValue("Version", ""); }
		}

		/// <summary>
		/// Key IsDataSmsEnabled: 1 shows the data SMS mode, 0 hides it.
		/// </summary>
		public bool IsDataSmsEnabled
		{
			get{ return GetValue("IsDataSmsEnabled", "0") != "0"; }
		}

		/// <summary>
		/// The URL of the gateway's web service.
		/// </summary>
		public string ServiceUrl
		{
			get{ return GetValue("ServiceUrl", ""); }
		}

		#endregion

		/// <summary>
		/// A key of the settings file, or the default when the file or the key is missing.
		/// </summary>
		internal string GetValue(string sKey, string sDefault)
		{
			string sPath = Path.Combine(ProgramFolder, AppRegOptions.Current.IsPro ? "sms4outlookpro.ini" : "sms4outlook.ini");
			if(sPath != _sPath)
			{
				_ini = File.Exists(sPath) ? new Ini(new StringReader(File.ReadAllText(sPath))) : null;
				_sPath = sPath;
			}
			string sValue = _ini == null ? null : _ini.GetValue(sKey);
			return sValue ?? sDefault;
		}
	}
}
