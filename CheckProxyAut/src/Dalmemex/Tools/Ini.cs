using System;
using System.IO;
using System.Collections.Generic;

namespace Dalmemex.Tools
{
	#region Ini

	/// <summary>
	/// Reads an ini file: "[section]" lines and "key=value" lines. Keys before the first
	/// section belong to the file itself (files without sections). Lines starting with ';' or '#' are comments.
	/// </summary>
	public class Ini
	{
		public Ini(TextReader tr)
		{
			string sSection = "";
			string sLine;
			while ((sLine = tr.ReadLine()) != null)
			{
				sLine = sLine.Trim();
				if (sLine.Length == 0 || sLine.StartsWith(";") || sLine.StartsWith("#"))
					continue;

				if (sLine.StartsWith("[") && sLine.EndsWith("]"))
				{
					sSection = sLine.Substring(1, sLine.Length - 2).Trim();
					continue;
				}

				int iPos = sLine.IndexOf('=');
				if (iPos > 0)
					_values[sSection + "\n" + sLine.Substring(0, iPos).Trim()] = sLine.Substring(iPos + 1).Trim();
			}
		}

		/// <summary>
		/// Returns the value of a key outside any section, or null when it is missing.
		/// </summary>
		public string GetValue(string Key)
		{
			return GetValue("", Key, null);
		}

		/// <summary>
		/// Returns the value of a key in a section, or the default when it is missing.
		/// </summary>
		public string GetValue(string Section, string Key, string Default)
		{
			string sValue;
			if (_values.TryGetValue(Section + "\n" + Key, out sValue))
				return sValue;
			return Default;
		}

		private Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	}

	#endregion
}
