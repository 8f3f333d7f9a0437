using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace MiviTec
{
	/// <summary>
	/// Helpers of the Help menu.
	/// </summary>
	public class Tools
	{
		/// <summary>
		/// The key the shop decrypts the CODE value of the buy page with.
		/// </summary>
		private const string ShopKey = "ZALLADEX";

		/// <summary>
		/// Encrypts a query value for the shop: TripleDES with the MD5 of ShopKey as key and a zero
		/// IV over the UTF-8 bytes, as Base64, escaped for the URL.
		/// </summary>
		public static string Encrypt(string sText)
		{
			using(TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider())
			{
				des.Key = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(ShopKey));
				des.IV = new byte[8];
				byte[] data = Encoding.UTF8.GetBytes(sText);
				return Uri.EscapeDataString(Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length)));
			}
		}

		/// <summary>
		/// Installs the Outlook add-in: the program folder (ending in a separator) and the exe's name
		/// where the add-in looks for them, and the add-in's entry that Outlook loads at start.
		/// </summary>
		public static bool InstallDll()
		{
			Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Dalmemex\\ZALLADEX\\", "INSTALLPATH", AppConfig.ProgramFolder + Path.DirectorySeparatorChar);
			Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Dalmemex\\ZALLADEX\\", "EXECFILE", Path.GetFileName(typeof(Tools).Assembly.Location));
			Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Office\\Outlook\\Addins\\MiviTecAddin.Connect", "LoadBehavior", 3);
			return true;
		}
	}
}
