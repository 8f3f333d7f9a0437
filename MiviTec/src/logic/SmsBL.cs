using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;

namespace MiviTec
{
	/// <summary>
	/// Sending and registration through the gateway's web service, and the messages of the
	/// command line.
	/// </summary>
	public class SmsBL
	{
		private static SmsBL _current = new SmsBL();

		public static SmsBL Current
		{
			get{ return _current; }
		}

		#region service

		/// <summary>
		/// The web service client, after the proxy check for its URL: a proxy that asks for a login
		/// gets one, and its Cancel stops the call.
		/// </summary>
		internal ZalladexLiveServiceWrapper GetService()
		{
			Dalmemex.Tools.CheckProxyAut cpa = new Dalmemex.Tools.CheckProxyAut(AppConfig.Current.ServiceUrl, false);
			if(cpa.Cancel)
				throw new OperationCanceledException("Proxy login cancelled");
			return new ZalladexLiveServiceWrapper();
		}

		/// <summary>
		/// Sends a message to the receivers of its list. Returns "" on success, else the error text.
		/// </summary>
		public string SendSMS(SmsMessage message)
		{
			try
			{
				// A receiver without a number (an unresolved name) goes as "", which the gateway refuses.
				string[] recipients = message.ReceiverList.Receivers.Select(r => r.MobileNr).ToArray();
				// A data SMS carries the bytes of the file named by Msg, as Base64.
				string sText = message.DataSms ? Convert.ToBase64String(File.ReadAllBytes(message.Msg)) : message.Msg;
				string sResult = GetService().SendSms(UserRegOptions.Current.Guid, recipients, sText,
					message.DataSms, message.Senddate, message.OwnNumber, message.Guid);
				return sResult ?? "";
			}
			catch(Exception ex)
			{
				LogBL.Current.Log("SendSMS: " + ex.Message);
				return ex.Message;
			}
		}

		/// <summary>
		/// Registers the stored GUID with the account: pro the account ID and name, lite the own
		/// mobile number. Returns "" on success, else the error text.
		/// </summary>
		public string SendSMSRegistration(string sSender, string sPassword)
		{
			UserRegOptions uro = UserRegOptions.Current;
			bool bPro = AppRegOptions.Current.IsPro;
			try
			{
				return GetService().Register(uro.Guid, bPro ? uro.Serial : uro.GetMobileNrWith00(), bPro ? uro.Name : "", sSender, sPassword) ?? "";
			}
			catch(Exception ex)
			{
				LogBL.Current.Log("SendSMSRegistration: " + ex.Message);
				return ex.Message;
			}
		}

		#endregion

		#region command line

		/// <summary>
		/// The messages the arguments give: textpath one, multitext one a line, vcard / vcal the
		/// file; each to the receivers of recip, with the send date and GUID of the arguments.
		/// </summary>
		public SmsMessage[] GetSMSMessagesFromArguments()
		{
			CmdLineArgs args = Program.Arguments;
			ArrayList messages = new ArrayList();

			if(args.SmsType == CmdLineSmsType.multitext)
			{
				foreach(string sLine in File.ReadAllLines(args.Multitext))
				{
					if(sLine.Trim().Length > 0)
						messages.Add(new SmsMessage(null, sLine));
				}
			}
			else if(args.SmsType == CmdLineSmsType.vCard)
				messages.Add(ReadMsgFromFile(args.VCard));
			else if(args.SmsType == CmdLineSmsType.vCal)
				messages.Add(ReadMsgFromFile(args.VCal));
			else if(args.Textpath.Length > 0)
				messages.Add(ReadMsgFromFile(args.Textpath));

			ReceiverList rl = new ReceiverList();
			rl.UpdateReceivers(args.Recip);
			foreach(SmsMessage message in messages)
			{
				message.ReceiverList = rl;
				message.Senddate = args.SendDate;
				message.Guid = args.Guid;
			}
			return (SmsMessage[])messages.ToArray(typeof(SmsMessage));
		}

		/// <summary>
		/// Sends the messages of the arguments (tchuck=false), then deletes the argument files. A
		/// failure is thrown.
		/// </summary>
		public void SendSMSFromArguments()
		{
			foreach(SmsMessage message in GetSMSMessagesFromArguments())
			{
				string sResult = SendSMS(message);
				if(sResult.Length > 0)
					throw new Exception(sResult);
			}
			Program.Arguments.Dispose();
		}

		/// <summary>
		/// A message whose text is the file's content.
		/// </summary>
		public SmsMessage ReadMsgFromFile(string sPath)
		{
			SmsMessage message = new SmsMessage();
			message.Msg = File.ReadAllText(sPath);
			return message;
		}

		#endregion

		#region display

		/// <summary>
		/// The card as "property: value" lines, e.g. "FN: Anna Berg".
		/// </summary>
		public string GetVCardDisplay(string sVCard)
		{
			return GetDisplay(sVCard);
		}

		/// <summary>
		/// The appointment as "property: value" lines, dates in local time, e.g. "DTSTART: 01.03.2024 10:00".
		/// </summary>
		public string GetVCalDisplay(string sVCal)
		{
			return GetDisplay(sVCal);
		}

		private string GetDisplay(string sText)
		{
			StringBuilder sb = new StringBuilder();
			foreach(string sLine in sText.Replace("\r", "").Split('\n'))
			{
				int iColon = sLine.IndexOf(':');
				// A line starting with a tab or space continues the value before.
				if(sLine.StartsWith("\t") || sLine.StartsWith(" "))
					sb.Append(" " + sLine.Trim());
				else if(iColon > 0 && !sLine.StartsWith("BEGIN:") && !sLine.StartsWith("END:") && !sLine.StartsWith("VERSION:"))
				{
					string sName = sLine.Substring(0, iColon).Split(';')[0];
					string sValue = sLine.Substring(iColon + 1).Replace(";", " ").Trim();
					DateTime dt;
					if(DateTime.TryParseExact(sValue.TrimEnd('Z'), "yyyyMMdd'T'HHmmss", null, System.Globalization.DateTimeStyles.None, out dt))
						sValue = (sValue.EndsWith("Z") ? dt.ToLocalTime() : dt).ToString("g");
					if(sb.Length > 0)
						sb.Append("\r\n");
					sb.Append(sName + ": " + sValue);
				}
			}
			return sb.ToString();
		}

		#endregion
	}
}
