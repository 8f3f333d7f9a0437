using System.IO;
using Dalmemex.Tools;

namespace MiviTec
{
	/// <summary>
	/// The user's language and the texts of the language file language_[culture].ini in the program
	/// folder ([section] key=value). The German texts are the defaults in the code.
	/// </summary>
	public class AppData
	{
		private static AppData _current = new AppData();
		private string _sCulture = null;
		private Ini _ini = null;

		public static AppData Current
		{
			get{ return _current; }
		}

		/// <summary>
		/// One of AppConfig.SupportedLanguages, kept in the user's registry key.
		/// </summary>
		public string CultureInfoName
		{
			get{ return UserRegOptions.Current.GetValue("CultureInfoName", AppConfig.Current.SupportedLanguages[0]); }
			set{ UserRegOptions.Current.SetValue("CultureInfoName", value); }
		}

		/// <summary>
		/// The text of the current language, or the default where the file or key is missing. "\n"
		/// in the file stands for a line break.
		/// </summary>
		public string GetLanguageValue(string sSection, string sKey, string sDefault)
		{
			string sCulture = CultureInfoName;
			if(sCulture != _sCulture)
			{
				string sPath = Path.Combine(AppConfig.ProgramFolder, "language_" + sCulture + ".ini");
				_ini = File.Exists(sPath) ? new Ini(new StringReader(File.ReadAllText(sPath))) : null;
				_sCulture = sCulture;
			}
			if(_ini == null)
				return sDefault;
			return _ini.GetValue(sSection, sKey, sDefault).Replace("\\n", "\n");
		}

		/// <summary>
		/// The caption of the program's message boxes.
		/// </summary>
		public string GetInfoCaption()
		{
			return GetLanguageValue("Global", "infocaption", "Info");
		}
	}
}
