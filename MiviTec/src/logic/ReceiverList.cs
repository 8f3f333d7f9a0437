using System;
using System.Collections;
using System.Windows.Forms;
using mapi_samples;

namespace MiviTec
{
	/// <summary>
	/// The receivers of the recipient box, separated by ";".
	/// </summary>
	public class ReceiverList
	{
		private ArrayList _receivers = new ArrayList();

		public Receiver[] Receivers
		{
			get{ return (Receiver[])_receivers.ToArray(typeof(Receiver)); }
		}

		public void Add(Receiver receiver)
		{
			_receivers.Add(receiver);
		}

		/// <summary>
		/// Replaces the receivers by those of the text, e.g. "Anna Berg (+49171123); 0171456; Hans".
		/// </summary>
		public void UpdateReceivers(string sText)
		{
			_receivers.Clear();
			foreach(string sPart in sText.Split(';'))
			{
				if(sPart.Trim().Length == 0)
					continue;
				Receiver receiver = new Receiver();
				receiver.Parse(sPart);
				Add(receiver);
			}
		}

		/// <summary>
		/// Writes the receivers into the box, "; " between them, each recording its span. The caret
		/// stays where it was.
		/// </summary>
		public void FillTextBox(RichTextBox rtb)
		{
			int iCaret = rtb.SelectionStart;
			rtb.Text = "";
			for(int i = 0; i < _receivers.Count; i++)
			{
				if(i > 0)
					rtb.Text += "; ";
				((Receiver)_receivers[i]).FillTextBox(rtb);
			}
			rtb.SelectionStart = Math.Min(iCaret, rtb.Text.Length);
		}

		/// <summary>
		/// Selects the receiver under the caret.
		/// </summary>
		public void SelectReceiverAtPos(RichTextBox rtb)
		{
			int iPos = rtb.SelectionStart;
			foreach(Receiver receiver in _receivers)
			{
				if(receiver.StartPos <= iPos && receiver.EndPos >= iPos)
				{
					rtb.Select(receiver.StartPos, receiver.EndPos - receiver.StartPos);
					return;
				}
			}
		}

		/// <summary>
		/// Looks up the receivers that have a name and no number in the address book: MAPI
		/// (Outlook), where a distribution list adds its further members after the receiver, or
		/// Outlook Express.
		/// </summary>
		public void ExecuteCheckNames(Form parent, bool isOutlook)
		{
			MapiWrapper mw = null;
			OExpressWrapper ow = null;
			try
			{
				for(int i = 0; i < _receivers.Count; i++)
				{
					Receiver receiver = (Receiver)_receivers[i];
					if(receiver.Name == null || receiver.Name.Trim().Length == 0 || receiver.HasValidMobileNr())
						continue;

					if(isOutlook)
					{
						if(mw == null)
						{
							mw = new MapiWrapper(parent);
							mw.MapiConnected = true;
						}
						Receiver[] further = receiver.ResolveNamesFromOutlook(mw, parent);
						if(further != null)
						{
							_receivers.InsertRange(i + 1, further);
							i += further.Length;
						}
					}
					else
					{
						if(ow == null)
							ow = new OExpressWrapper();
						receiver.ResolveNamesFromOutlookExpress(ow);
					}
				}
			}
			finally
			{
				if(mw != null)
					mw.MapiConnected = false;
			}
		}
	}
}
