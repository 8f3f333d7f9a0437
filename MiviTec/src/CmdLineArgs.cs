using System;
using System.Text;
using System.IO;

namespace MiviTec
{
	/// <summary>
	/// Processes parameters.
	/// </summary>
	public class CmdLineArgs
	{
		/// <summary>
		/// Holds the raw arguments exactly as passed. Parsing does not change them.
		/// </summary>
		private string[] _args = new string[0];
		/// <summary>
		/// Only the exact value "false", in any case, switches this off. Any other value, or no
		/// tchuck argument at all, leaves it true; of several, the last decides.
		/// </summary>
		private bool _tchuck = true;	// default value is true
		private string _recip = "";
		private string _textpath = "";
		private string _multitext = "";
		private string _vcard = "";
		private string _vcal = "";
		/// <summary>
		/// Falls back to the moment of construction. Use SendDateSet to tell this default from a
		/// date given as an argument.
		/// </summary>
		private DateTime _senddate = DateTime.Now;
		private bool _senddateSet = false;
		private string _guid = "";
		/// <summary>
		/// The last multitext, vcard or vcal argument on the command line decides the type. Without
		/// any of them it stays Normal.
		/// </summary>
		private CmdLineSmsType _smstype = CmdLineSmsType.Normal;
		private bool _checkRegister = false;

		#region constructors

		/// <summary>
		/// Empty constructor
		/// </summary>
		public CmdLineArgs()
		{
			
		}

		/// <summary>
		/// Constructor fo initializing all properties.
		/// </summary>
		/// <param name="sArgs">string[] String array containing all the parameters from the command line.</param>
		public CmdLineArgs(string[] sArgs)
		{
			this._args = sArgs;
			// Runs before Parse, so the arguments are logged even when parsing throws.
			LogArgs(sArgs);
			// A senddate value that DateTime.Parse rejects throws out of this constructor.
			this.Parse(sArgs);
		}

		#endregion

		#region public methods

		/// <summary>
		/// Returns the allowed parameters.
		/// </summary>
		/// <returns></returns>
		public static string GetUsage()
		{
			return "Params:\r\n  tchuck=[true|false]   (default: true)\r\n  recip=<string>\r\n  textpath=<path>\r\n  multitext=<path>\r\n  vcard=<path>\r\n  vcal=<path>\r\n  pro\r\n  senddate=<date (dd.mm.yyyy hh:mm:ss)>   (default: now)\r\n  guid=<guid>\r\n  checkregister\r\n";
		}


		#endregion

		#region private methods

		/// <summary>
		/// Log all command line parameters.
		/// </summary>
		/// <param name="sArgs">string[] The command line parameters.</param>
		private void LogArgs(string[] sArgs)
		{
			// Logging must never stop startup, so every failure here is swallowed.
			try
			{
				StringBuilder sb = new StringBuilder();
				for(int i=0; i<sArgs.Length; i++)
				{
					if(i != 0)
					{
						// The arguments are joined with ';', e.g. {"recip=a", "tchuck=false"}
						// gives "recip=a;tchuck=false".
						sb.Append(";");
					}
					sb.Append(sArgs[i]);
				}
				LogBL.Current.Log(sb.ToString());
			}
			catch{}
		}


		/// <summary>
		/// Parses the parameter array and creates the properties of CmdLineArgs.
		/// </summary>
		/// <param name="args">the parameter array</param>
		private void Parse(string[] args)
		{
			// Every parser is tried on every argument, and each matches by prefix only. When a key
			// repeats, the later argument wins.
			for(int i=0; i<args.Length; i++)
			{
				ParseTchuck(args[i]);
				ParseRecip(args[i]);
				ParseTextpath(args[i]);
				ParseMultitext(args[i]);
				ParseVCard(args[i]);
				ParseVCal(args[i]);
				ParseSendDate(args[i]);
				ParseGuid(args[i]);
				ParseCheckRegister(args[i]);
			}
		}

		
		/// <summary>
		/// Parses a single parameter for Tchuck.
		/// </summary>
		/// <param name="str"></param>
		private void ParseTchuck(string str)
		{
			// only for tchucking!
			if(str.ToLower().StartsWith("tchuck") && str.IndexOf("=") > 0)
			{
				this._tchuck = str.Substring(str.IndexOf("=")+1).ToLower() != "false";
			}
		}


		/// <summary>
		/// Parses a single parameter for CheckRegister.
		/// </summary>
		/// <param name="str"></param>
		private void ParseCheckRegister(string str)
		{
			// The key needs no '=' value. Any argument that starts with "checkregister" turns it
			// on.
			if(str.ToLower().StartsWith("checkregister"))
			{
				this._checkRegister = true;
			}
		}


		/// <summary>
		/// Parses a single parameter for Recip.
		/// </summary>
		/// <param name="str"></param>
		private void ParseRecip(string str)
		{
			// The value is everything after the first '=', so a value may itself contain '='.
			// IndexOf > 0 requires at least one character before the '='.
			if(str.ToLower().StartsWith("recip") && str.IndexOf("=") > 0)
			{
				this._recip = str.Substring(str.IndexOf("=")+1);
			}
		}

		/// <summary>
		/// Parses a single parameter for Textpath.
		/// </summary>
		/// <param name="str"></param>
		private void ParseTextpath(string str)
		{
			if(str.ToLower().StartsWith("textpath") && str.IndexOf("=") > 0)
			{
				this._textpath = str.Substring(str.IndexOf("=")+1);
			}
		}

		
		/// <summary>
		/// Parses a single parameter for Multitext.
		/// </summary>
		/// <param name="str"></param>
		private void ParseMultitext(string str)
		{
			if(str.ToLower().StartsWith("multitext") && str.IndexOf("=") > 0)
			{
				this._multitext = str.Substring(str.IndexOf("=")+1);
				this._smstype = CmdLineSmsType.multitext;
			}
		}


		/// <summary>
		/// Parses a single parameter for VCard.
		/// </summary>
		/// <param name="str"></param>
		private void ParseVCard(string str)
		{
			if(str.ToLower().StartsWith("vcard") && str.IndexOf("=") > 0)
			{
				this._vcard = str.Substring(str.IndexOf("=")+1);
				this._smstype = CmdLineSmsType.vCard;
			}
		}


		/// <summary>
		/// Parses a single parameter for VCal.
		/// </summary>
		/// <param name="str"></param>
		private void ParseVCal(string str)
		{
			if(str.ToLower().StartsWith("vcal") && str.IndexOf("=") > 0)
			{
				this._vcal = str.Substring(str.IndexOf("=")+1);
				this._smstype = CmdLineSmsType.vCal;
			}
		}

		/// <summary>
		/// Parses a single parameter for SendDate.
		/// </summary>
		/// <param name="str"></param>
		private void ParseSendDate(string str)
		{
			if(str.ToLower().StartsWith("senddate") && str.IndexOf("=") > 0)
			{
				// DateTime.Parse uses the current culture, so the usage format dd.mm.yyyy parses
				// only where that culture accepts it.
				this._senddate = DateTime.Parse(str.Substring(str.IndexOf("=")+1));
				this._senddateSet = true;
			}
		}


		/// <summary>
		/// Parses a single parameter for Guid.
		/// </summary>
		/// <param name="str"></param>
		private void ParseGuid(string str)
		{
			if(str.ToLower().StartsWith("guid") && str.IndexOf("=") > 0)
			{
				this._guid = str.Substring(str.IndexOf("=")+1);
			}
		}


		#endregion
		
		
		/// <summary>
		/// Deletes all created files.
		/// </summary>
		public void Dispose()
		{
			// Deletes the files named by the arguments, so those paths must point to files this
			// program is allowed to remove. The first failure skips the remaining deletes.
			try
			{
				if(this.Textpath != null && this.Textpath.Length > 0 && File.Exists(this.Textpath))
					File.Delete(this.Textpath);
				if(this.Multitext != null && this.Multitext.Length > 0 && File.Exists(this.Multitext))
					File.Delete(this.Multitext);

				if(this.VCard != null && this.VCard.Length > 0 && File.Exists(this.VCard))
					File.Delete(this.VCard);
				if(this.VCal != null && this.VCal.Length > 0 && File.Exists(this.VCal))
					File.Delete(this.VCal);
			}
			catch(Exception ex)
			{
				LogBL.Current.Log("Error deleting file: " + ex.Message);
			}
		}



		#region properties

		/// <summary>
		/// Gets or sets checkRegister.
		/// </summary>
		public bool CheckRegister
		{
			get{ return _checkRegister; }
			set{ _checkRegister = value; }
		}

		/// <summary>
		/// Gets or sets args.
		/// </summary>
		public string[] Args
		{
			get{ return _args; }
			set{ _args = value; }
		}
		
		/// <summary>
		/// Gets or sets tchuck.
		/// </summary>
		public bool Tchuck
		{
			get{ return _tchuck; }
			set{ _tchuck = value; }
		}

	
		/// <summary>
		/// Gets or sets recip.
		/// </summary>
		public string Recip
		{
			get{ return _recip; }
			set{ _recip = value; }
		}

	
		/// <summary>
		/// Gets or sets textpath.
		/// </summary>
		public string Textpath
		{
			get{ return _textpath; }
			set{ _textpath = value; }
		}

		/// <summary>
		/// Gets or sets multitextpath.
		/// </summary>
		public string Multitext
		{
			get{ return _multitext; }
			set{ _multitext = value; }
		}

		/// <summary>
		/// Gets or sets VCard.
		/// </summary>
		public string VCard
		{
			get{ return _vcard; }
			set{ _vcard = value; }
		}

		/// <summary>
		/// Gets or sets VCal.
		/// </summary>
		public string VCal
		{
			get{ return _vcal; }
			set{ _vcal = value; }
		}
		
		/// <summary>
		/// Gets or sets senddate.
		/// </summary>
		public DateTime SendDate
		{
			get{ return _senddate; }
			set{ _senddate = value; }
		}


		/// <summary>
		/// Gets or sets SendateSet.
		/// </summary>
		public bool SendDateSet
		{
			get{ return _senddateSet; }
			set{ _senddateSet = value; }
		}

		/// <summary>
		/// Gets or sets Guid.
		/// </summary>
		public string Guid
		{
			get{ return this._guid; }
			set{ this._guid = value; }
		}


		/// <summary>
		/// Gets or sets the sms type given by the parameters. Normal SMS by default.
		/// </summary>
		public CmdLineSmsType SmsType
		{
			get{ return _smstype; }
			set{ _smstype = value; }
		}


		#endregion

	}
}
