/*
 * Holds one outgoing SMS as its text, its receiver list, a send time and two flags, in public
 * fields and properties that store values without checks.
 */
using System;

namespace MiviTec
{
	public class SmsMessage
	{

		public System.DateTime Senddate;
		public string Guid;
		public bool OwnNumber;
		public bool DataSms;
		
		private ReceiverList _rl;
		private string _msg;

		public SmsMessage()
		{
			_rl = null;
			Msg = "";
			Senddate = System.DateTime.Now;
			Guid = "";
			OwnNumber = false;
			DataSms = false;
		}
		/// <summary>
		/// Calls the parameterless constructor first, so Senddate, Guid and the flags keep its
		/// defaults; only the receivers and text come from the arguments.
		/// </summary>
		public SmsMessage(ReceiverList rl, string sMsg):this()
		{
			this.ReceiverList = rl;
			this.Msg = sMsg;
		}

		public string Msg
		{
			get
			{
				return _msg;
			}
			set
			{
				_msg = value;
			}
		}

		public ReceiverList ReceiverList
		{
			get
			{
				return _rl;
			}
			set
			{
				_rl = value;
			}
		}
	}
}
