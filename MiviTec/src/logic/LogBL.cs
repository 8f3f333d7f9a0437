using System;
using System.IO;

namespace MiviTec
{
	/// <summary>
	/// Writes the program's log file in the user's MiviTec folder.
	/// </summary>
	public class LogBL
	{
		private static LogBL _current = new LogBL();

		public static LogBL Current
		{
			get{ return _current; }
		}

		/// <summary>
		/// Appends one dated line to MiviTec.log.
		/// </summary>
		public void Log(string sText)
		{
			string sFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MiviTec");
			Directory.CreateDirectory(sFolder);
			File.AppendAllText(Path.Combine(sFolder, "MiviTec.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + sText + Environment.NewLine);
		}
	}
}
