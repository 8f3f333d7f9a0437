// Stand-in for Outlook's item types (Microsoft.Office.Interop.Outlook): contacts, appointments, notes,
// tasks, journal entries and mails, with the vCard 2.1 / vCalendar 1.0 export Outlook does on forwarding.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Outlook
{
	/// <summary>What all stand-in items share; EntryID null means never saved.</summary>
	public class OutlookItem
	{
		public string EntryID { get; set; }
		public string Subject { get; set; }
		public string Body { get; set; }
		public MAPIFolder Parent { get; internal set; }
		public void Delete() { if (Parent != null) Parent.Items.list.Remove(this); Parent = null; }

		/// <summary>The text of the property line, folded after 75 characters with CRLF and a tab.</summary>
		internal static void Line(StringBuilder sb, string name, string value, bool language = false)
		{
			if (string.IsNullOrEmpty(value)) return;
			string l = name + (language ? ";LANGUAGE=de" : "") + ":" + value.Replace("\r\n", "\\n").Replace("\n", "\\n");
			for (; l.Length > 75; l = "\t" + l.Substring(75)) sb.Append(l.Substring(0, 75)).Append("\r\n");
			sb.Append(l).Append("\r\n");
		}

		internal static string Date(DateTime d) { return d.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'"); }

		/// <summary>The unsaved mail Outlook makes to forward an item, the export as its one attachment.</summary>
		internal static MailItem Forward(string subject, string fileName, StringBuilder text)
		{
			MailItem m = new MailItem { Subject = subject };
			m.Attachments.list.Add(new Attachment { FileName = fileName, Text = text.ToString() });
			return m;
		}
	}

	public class ContactItem : OutlookItem
	{
		public string FullName { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string CompanyName { get; set; }
		public string JobTitle { get; set; }
		public string WebPage { get; set; }
		public string Email1Address { get; set; }
		public string MobileTelephoneNumber { get; set; }
		public string HomeTelephoneNumber { get; set; }
		public string BusinessTelephoneNumber { get; set; }
		public string BusinessFaxNumber { get; set; }
		public string HomeFaxNumber { get; set; }
		public string CarTelephoneNumber { get; set; }
		public string PagerNumber { get; set; }
		/// <summary>Addresses as "street;city;postal code;country".</summary>
		public string HomeAddress { get; set; }
		public string BusinessAddress { get; set; }
		public string OtherAddress { get; set; }

		/// <summary>A mail with this contact as a vCard 2.1 attachment.</summary>
		public MailItem ForwardAsVcard()
		{
			StringBuilder sb = new StringBuilder("BEGIN:VCARD\r\nVERSION:2.1\r\n");
			if (LastName != null || FirstName != null) Line(sb, "N", LastName + ";" + FirstName, true);
			Line(sb, "FN", FullName);
			Line(sb, "ORG", CompanyName, true);
			Line(sb, "TITLE", JobTitle, true);
			Line(sb, "NOTE", Body, true);
			Line(sb, "TEL;WORK;VOICE", BusinessTelephoneNumber);
			Line(sb, "TEL;HOME;VOICE", HomeTelephoneNumber);
			Line(sb, "TEL;CELL;VOICE", MobileTelephoneNumber);
			Line(sb, "TEL;CAR;VOICE", CarTelephoneNumber);
			Line(sb, "TEL;PAGER;VOICE", PagerNumber);
			Line(sb, "TEL;WORK;FAX", BusinessFaxNumber);
			Line(sb, "TEL;HOME;FAX", HomeFaxNumber);
			Line(sb, "ADR;WORK;PREF", Adr(BusinessAddress), true);
			Line(sb, "ADR;HOME", Adr(HomeAddress), true);
			Line(sb, "ADR;POSTAL", Adr(OtherAddress), true);
			Line(sb, "URL;WORK", WebPage);
			Line(sb, "EMAIL;PREF;INTERNET", Email1Address);
			sb.Append("REV:").Append(Date(DateTime.Now)).Append("\r\nEND:VCARD\r\n");
			return Forward(FullName, FullName + ".vcf", sb);
		}

		static string Adr(string a)
		{
			if (a == null) return null;
			string[] p = (a + ";;;").Split(';');
			return ";;" + p[0] + ";" + p[1] + ";;" + p[2] + ";" + p[3];
		}
	}

	public class AppointmentItem : OutlookItem
	{
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public string Location { get; set; }
		public int ReminderMinutesBeforeStart { get; set; }

		/// <summary>A mail with this appointment as a vCalendar 1.0 attachment.</summary>
		public MailItem ForwardAsVcal()
		{
			StringBuilder sb = new StringBuilder("BEGIN:VCALENDAR\r\nPRODID:-//Outlook stand-in//EN\r\nVERSION:1.0\r\nBEGIN:VEVENT\r\n");
			Line(sb, "DTSTART", Date(Start));
			Line(sb, "DTEND", Date(End < Start ? Start : End));
			Line(sb, "UID", EntryID);
			Line(sb, "SUMMARY", Subject, true);
			Line(sb, "DESCRIPTION", Body, true);
			Line(sb, "LOCATION", Location, true);
			Line(sb, "AALARM", Date(Start.AddMinutes(-ReminderMinutesBeforeStart)));
			sb.Append("PRIORITY:3\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
			return Forward(Subject, Subject + ".vcs", sb);
		}
	}

	public class NoteItem : OutlookItem { }
	public class TaskItem : OutlookItem { }
	public class JournalItem : OutlookItem { }

	public class MailItem : OutlookItem, ItemEvents_Event
	{
		ItemEvents_ReplyEventHandler reply;
		public MailItem() { Attachments = new Attachments(); }
		public string SenderName { get; set; }
		public string To { get; set; }
		public Attachments Attachments { get; private set; }

		/// <summary>The mail's MAPI message (MAPI33 stand-in), carrying sender name and subject.</summary>
		public object MAPIOBJECT { get { return new MAPI33.Message(SenderName, Subject); } }

		/// <summary>The user replying: makes the response mail and raises Reply; null when a handler cancelled it.</summary>
		public MailItem Reply()
		{
			MailItem r = new MailItem { Subject = "AW: " + Subject, To = SenderName };
			bool cancel = false;
			reply?.Invoke(r, ref cancel);
			return cancel ? null : r;
		}

		event ItemEvents_ReplyEventHandler ItemEvents_Event.Reply { add { reply += value; } remove { reply -= value; } }
	}

	public class Attachments
	{
		internal List<Attachment> list = new List<Attachment>();
		public int Count { get { return list.Count; } }
		/// <summary>1-based, as in Outlook.</summary>
		public Attachment Item(object Index) { return list[Convert.ToInt32(Index) - 1]; }
	}

	public class Attachment
	{
		internal string Text;
		public string FileName { get; internal set; }
		public void SaveAsFile(string Path) { File.WriteAllText(Path, Text); }
	}
}
