using System;
using System.Text;
using System.Runtime.InteropServices;

namespace MiviTec
{
	#region public class AdrBookTable 

	public class AdrBookTable
	{
		public string szName;
		public string szMobileTel;
		public int count;
	}

	#endregion

	#region public class OERecipient

	public class OERecipient
	{
		public int count;
		public AdrBookTable[] recipient;
	}

	#endregion


	/// <summary>
	/// A wrapper class for the native methods of the Outlook C++ dll used for reading the adressbook.
	/// </summary>
	public class OExpressWrapper
	{
		/// <summary>
		/// The native code writes its results into a caller-allocated StringBuilder. Its capacity
		/// must cover the longest answer.
		/// </summary>
		[DllImport("OExpressWab.dll")]
		public static extern int ResolveWABName1(int hwnd, StringBuilder sb, string szNames, int ShowDialog);

		
		[DllImport("OExpressWab.dll")]
		public static extern int GetWABDetails(IntPtr hwnd, string szNames);

		[DllImport("OExpressWabSend.dll")]
		public static extern bool _SendMail(StringBuilder To, StringBuilder From, StringBuilder Subject, 
			StringBuilder Body, StringBuilder FileName) ;
		
		
		public OExpressWrapper()
		{

		}


		/// <summary>
		/// This method searches the adressbook for a specified name and returns the correspondent adressbook table.
		/// </summary>
		/// <param name="name">string Search parameter for the outlook adressbook.</param>
		/// <param name="showdialog">int 0: don't show dialog, 1: show the Outlook adrxbook dialog</param>
		/// <returns></returns>
		public OERecipient ResolveWABName(string name, int showdialog)
		{
			OERecipient oer = new OERecipient();
			oer.recipient = new AdrBookTable[0];

			// The capacity is the buffer size offered to the native code. A larger answer does not
			// fit.
			StringBuilder str = new StringBuilder(100000);
			ResolveWABName1(0, str, name, showdialog);

			string searchResult = str.ToString();

			// Each line is expected as three '|'-separated fields: name, an unused middle field,
			// and mobile number.
			string[] results = searchResult.Split(new char[]{'\n'});

			// There is one slot per line, including lines that do not parse. Those slots stay null
			// and still count, so callers must skip nulls. An empty result still gives one null
			// slot.
			oer.recipient = new AdrBookTable[results.Length];
			oer.count = results.Length;

			for(int i=0; i<results.Length; i++)
			{
				string res = results[i];
				string[] part = res.Split(new char[]{'|'});
				if(part.Length == 3)
				{
					oer.recipient[i] = new AdrBookTable();
					oer.recipient[i].szName = part[0];
					oer.recipient[i].szMobileTel = part[2];
				}

			}

			return oer;
		}

		
		public void GetWABDetails(string name)
		{
			GetWABDetails(IntPtr.Zero, name);
		}
	}
}
