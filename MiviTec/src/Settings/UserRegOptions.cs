using System;
using Microsoft.Win32;

namespace MiviTec
{
	/// <summary>
	/// The user's values in HKCU\Software\Dalmemex\ZALLADEX (pro) or ...\ZALLADEXLite (lite). The
	/// add-in reads the value GUID there to see whether the user is registered.
	/// </summary>
	public class UserRegOptions
	{
		private static UserRegOptions _current = new UserRegOptions();

		public static UserRegOptions Current
		{
			get{ return _current; }
		}

		#region properties

		public string Guid
		{
			get{ return GetValue("GUID", ""); }
			set{ SetValue("GUID", value); }
		}

		/// <summary>
		/// The pro account ID ("Konto Kennung").
		/// </summary>
		public string Serial
		{
			get{ return GetValue("Serial", ""); }
			set{ SetValue("Serial", value); }
		}

		public string Name
		{
			get{ return GetValue("Name", ""); }
			set{ SetValue("Name", value); }
		}

		/// <summary>
		/// The lite user's own mobile number, as entered.
		/// </summary>
		public string MobileNr
		{
			get{ return GetValue("MobileNr", ""); }
			set{ SetValue("MobileNr", value); }
		}

		public string Password
		{
			get{ return GetValue("Password", ""); }
			set{ SetValue("Password", value); }
		}

		/// <summary>
		/// The home country prefix, e.g. "+49" (one of AppConfig.SupportedLanguageCodes).
		/// </summary>
		public string LandPrefix
		{
			get{ return GetValue("LandPrefix", "+49"); }
			set{ SetValue("LandPrefix", value); }
		}

		public string Signature
		{
			get{ return GetValue("Signature", ""); }
			set{ SetValue("Signature", value); }
		}

		/// <summary>
		/// True: the MAPI (Outlook) address book, false: the Outlook Express one.
		/// </summary>
		public bool IsOutlook
		{
			get{ return GetValue("IsOutlook", "1") == "1"; }
			set{ SetValue("IsOutlook", value ? "1" : "0"); }
		}

		public int FrmPositionX
		{
			get{ return Convert.ToInt32(GetValue("FrmPositionX", "100")); }
			set{ SetValue("FrmPositionX", value.ToString()); }
		}

		public int FrmPositionY
		{
			get{ return Convert.ToInt32(GetValue("FrmPositionY", "100")); }
			set{ SetValue("FrmPositionY", value.ToString()); }
		}

		/// <summary>
		/// The account's credit, asked from the gateway. Throws when the gateway can't be asked.
		/// </summary>
		public double Balance
		{
			get{ return SmsBL.Current.GetService().GetBalance(Guid); }
		}

		#endregion

		#region public methods

		/// <summary>
		/// Registered: a GUID and the account (pro: Serial, lite: MobileNr).
		/// </summary>
		public bool UserLoggedIn()
		{
			return Guid.Length > 0 && (AppRegOptions.Current.IsPro ? Serial : MobileNr).Length > 0;
		}

		/// <summary>
		/// The own mobile number in the form 00[country][number]: "0171 123" with LandPrefix "+49"
		/// gives "0049171123".
		/// </summary>
		public string GetMobileNrWith00()
		{
			string sNr = MobileNr.Replace(" ", "").Replace("-", "").Replace("/", "");
			if (sNr.Length == 0 || sNr.StartsWith("00"))
				return sNr;
			if (sNr.StartsWith("+"))
				return "00" + sNr.Substring(1);
			return LandPrefix.Replace("+", "00") + (sNr.StartsWith("0") ? sNr.Substring(1) : sNr);
		}

		#endregion

		#region internal methods

		/// <summary>
		/// The user's registry key of the installed edition.
		/// </summary>
		private string KeyName
		{
			get{ return "HKEY_CURRENT_USER\\Software\\Dalmemex\\" + (AppRegOptions.Current.IsPro ? "ZALLADEX" : "ZALLADEXLite"); }
		}

		internal string GetValue(string sName, string sDefault)
		{
			object o = Registry.GetValue(KeyName, sName, null);
			return o == null ? sDefault : o.ToString();
		}

		internal void SetValue(string sName, string sValue)
		{
			Registry.SetValue(KeyName, sName, sValue);
		}

		#endregion
	}
}
