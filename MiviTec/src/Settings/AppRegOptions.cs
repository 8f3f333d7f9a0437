using Microsoft.Win32;

namespace MiviTec
{
	/// <summary>
	/// Machine-wide options from the registry.
	/// </summary>
	public class AppRegOptions
	{
		private static AppRegOptions _current = new AppRegOptions();

		public static AppRegOptions Current
		{
			get{ return _current; }
		}

		/// <summary>
		/// True only when HKLM\SOFTWARE\Dalmemex\ value SMS4OLPRO is "1", the same rule as the
		/// add-in's. Read on every call, so an installation change is seen at once.
		/// </summary>
		public bool IsPro
		{
			get
			{
				object o = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Dalmemex\\", "SMS4OLPRO", null);
				return o != null && o.ToString() == "1";
			}
		}
	}
}
