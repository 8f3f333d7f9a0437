// Stand-in for Outlook as the add-ins' host: fills the store from a file, loads the add-ins registered for
// Outlook and plays what a user does in Outlook as typed commands. The console host (Host/OutlookHost.exe)
// is a loop over this class; tests can drive it the same way:
//   Host h = new Host("store.txt"); h.LoadAddIns("MiviTecAddin.dll"); h.Do("folder Kontakte"); h.Do("select 1");
//   h.Do("click SMS senden");  (or use h.App, h.AddIns and the Outlook objects directly)
//
// Store file: one entry a line; empty lines and lines starting with # are skipped.
//   [Folder name] type   goes to that folder; a folder not among the default ones is created, holding items of
//                        the type (mail, contact, appointment, task, journal, note; mail when left out).
//                        Default folders: Posteingang, Kalender, Kontakte, Aufgaben, Notizen, Journal,
//                        Gelöschte Objekte, Entwürfe, Postausgang, Gesendete Objekte, Junk-E-Mail.
//   type                 starts a new item of that type in the folder (before any [folder] line: in the default
//                        folder for the type); it gets a new EntryID.
//   Property=Value       sets a property of the item by its Outlook name (Subject, Body, FullName,
//                        MobileTelephoneNumber, Start, SenderName, ... see Items.cs). \n in a value is a line
//                        break; an empty value is null (EntryID= makes the item unsaved). A date is
//                        yyyy-MM-dd HH:mm, or +d.hh:mm / -d.hh:mm from now. Addresses: street;city;postal code;country.
//
// Commands (Do): folder <name> | select [n ...] (1-based in the current folder; none empties it)
//   | click <caption> (explorer button) | open [n] (the selected item, or item n, in a new active inspector)
//   | iclick <caption> (the active inspector's button) | ribbon <id> (the onAction of that ribbon control)
//   | iclose (closes the active inspector) | reply (to the selected mail) | show
//   | close (the explorer's Close, then OnBeginShutdown and OnDisconnection; the host is done).
// After each command the explorer's and the active inspector's bars with their visible buttons are printed,
// and the inspector's ribbon buttons with their labels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;

namespace OutlookStandIn
{
	/// <summary>A ribbon control as Office hands it to a callback.</summary>
	public class RibbonControl : IRibbonControl
	{
		public string Id { get; set; }
	}

	public class Host
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type> {
			{ "mail", typeof(MailItem) }, { "contact", typeof(ContactItem) }, { "appointment", typeof(AppointmentItem) },
			{ "task", typeof(TaskItem) }, { "journal", typeof(JournalItem) }, { "note", typeof(NoteItem) } };
		static readonly OlItemType[] itemTypes = { OlItemType.olMailItem, OlItemType.olContactItem, OlItemType.olAppointmentItem,
			OlItemType.olTaskItem, OlItemType.olJournalItem, OlItemType.olNoteItem };

		public Application App = new Application();
		public List<IDTExtensibility2> AddIns = new List<IDTExtensibility2>();
		/// <summary>True once "close" has run.</summary>
		public bool Closed;

		/// <summary>An application whose store holds the items of the store file (none when null).</summary>
		public Host(string storeFile)
		{
			if (storeFile != null) LoadStore(App.Session, File.ReadAllLines(storeFile));
		}

		public static void LoadStore(NameSpace store, IEnumerable<string> lines)
		{
			MAPIFolder folder = null;
			OutlookItem item = null;
			foreach (string raw in lines)
			{
				string l = raw.Trim();
				int eq = l.IndexOf('=');
				if (l.Length == 0 || l[0] == '#') continue;
				if (l[0] == '[')
				{
					string name = l.Substring(1, l.IndexOf(']') - 1), type = l.Substring(l.IndexOf(']') + 1).Trim();
					folder = store.GetFolder(name) ?? store.AddFolder(name, type.Length == 0 ? OlItemType.olMailItem : ItemType(type));
				}
				else if (eq < 0)
				{
					item = (OutlookItem)Activator.CreateInstance(types[l]);
					item.EntryID = Guid.NewGuid().ToString("N").ToUpper();
					(folder ?? store.Folders.Find(f => f.DefaultItemType == ItemType(l))).Items.Add(item);
				}
				else
				{
					PropertyInfo p = item.GetType().GetProperty(l.Substring(0, eq).Trim());
					string v = l.Substring(eq + 1).Trim().Replace("\\n", "\n");
					p.SetValue(item, v.Length == 0 ? null : p.PropertyType == typeof(DateTime) ? (object)Date(v) : Convert.ChangeType(v, p.PropertyType, CultureInfo.InvariantCulture));
				}
			}
		}

		static OlItemType ItemType(string word) { return itemTypes[types.Keys.ToList().IndexOf(word)]; }

		static DateTime Date(string v)
		{
			if (v[0] == '+' || v[0] == '-') return DateTime.Now.Add(TimeSpan.Parse(v.TrimStart('+'), CultureInfo.InvariantCulture));
			return DateTime.Parse(v, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Loads, as Outlook does, each add-in under HKCU\Software\Microsoft\Office\Outlook\Addins with LoadBehavior 3
		/// whose ProgId (or full class name) is a class of that assembly: OnConnection, then OnStartupComplete.
		/// </summary>
		public string LoadAddIns(string assemblyPath)
		{
			StringBuilder o = new StringBuilder();
			Assembly asm = Assembly.LoadFrom(Path.GetFullPath(assemblyPath));
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Outlook\Addins"))
				foreach (string progId in k == null ? new string[0] : k.GetSubKeyNames())
				{
					using (RegistryKey a = k.OpenSubKey(progId))
						if (Convert.ToString(a.GetValue("LoadBehavior")) != "3") continue;
					// Registry names ignore case (Mono's registry even keeps them in lower case).
					Type t = asm.GetTypes().FirstOrDefault(x => string.Equals(x.FullName, progId, StringComparison.OrdinalIgnoreCase)
						|| string.Equals(x.GetCustomAttribute<ProgIdAttribute>()?.Value, progId, StringComparison.OrdinalIgnoreCase));
					if (t == null) continue;
					IDTExtensibility2 addIn = (IDTExtensibility2)Activator.CreateInstance(t);
					Array custom = new object[0];
					addIn.OnConnection(App, ext_ConnectMode.ext_cm_Startup, addIn, ref custom);
					AddIns.Add(addIn);
					addIn.OnStartupComplete(ref custom);
					o.AppendLine("loaded " + t.FullName);
				}
			if (AddIns.Count == 0) o.AppendLine("no add-in loaded");
			return o.Append(Bars()).ToString();
		}

		/// <summary>Runs one command; returns what it printed, then the bars.</summary>
		public string Do(string command)
		{
			StringBuilder o = new StringBuilder("> " + command + "\n");
			string[] w = command.Trim().Split(new[] { ' ' }, 2);
			string arg = w.Length > 1 ? w[1].Trim() : "";
			Explorer ex = App.ActiveExplorer();
			try
			{
				switch (w[0])
				{
					case "": case "show": break;
					case "folder":
						ex.CurrentFolder = App.Session.GetFolder(arg) ?? throw new ArgumentException("no folder " + arg);
						break;
					case "select":
						ex.Select(arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(n => ex.CurrentFolder.Items.Item(n)).ToArray());
						break;
					case "click": Button(ex.CommandBars, arg).Execute(); break;
					case "iclick": Button(App.ActiveInspector().CommandBars, arg).Execute(); break;
					case "open": App.Inspectors.Add(arg.Length > 0 ? ex.CurrentFolder.Items.Item(arg) : ex.Selection.Item(1)); break;
					case "iclose": App.ActiveInspector().Close(); break;
					case "ribbon": Ribbon(arg, o); break;
					case "reply":
						MailItem r = ((MailItem)ex.Selection.Item(1)).Reply();
						if (r == null) o.AppendLine("reply cancelled"); else App.Inspectors.Add(r);
						break;
					case "close":
						ex.Close();
						Array custom = new object[0];
						foreach (IDTExtensibility2 a in AddIns) { a.OnBeginShutdown(ref custom); a.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom); }
						Closed = true;
						break;
					default: throw new ArgumentException("unknown command");
				}
			}
			catch (System.Exception e)
			{
				o.AppendLine("! " + (e is TargetInvocationException ? e.InnerException : e).Message);
			}
			return o.Append(Bars()).ToString();
		}

		static CommandBarButton Button(CommandBars bars, string caption)
		{
			foreach (CommandBar b in bars)
				foreach (CommandBarControl c in b.Controls)
					if (c.Visible && c.Caption == caption) return (CommandBarButton)c;
			throw new ArgumentException("no visible button " + caption);
		}

		/// <summary>The explorer's and the active inspector's bars, with their visible buttons and the inspector's ribbon.</summary>
		public string Bars()
		{
			StringBuilder o = new StringBuilder();
			Explorer ex = App.ActiveExplorer();
			Inspector i = App.ActiveInspector();
			if (ex != null) Bars(o, "Explorer " + ex.CurrentFolder.Name + ", " + ex.Selection.Count + " selected", ex.CommandBars);
			if (i == null) return o.ToString();
			OutlookItem item = i.CurrentItem as OutlookItem;
			Bars(o, "Inspector " + item?.GetType().Name + " " + ((item as ContactItem)?.FullName ?? item?.Subject), i.CommandBars);
			string id = RibbonId(i.CurrentItem);
			foreach (IRibbonExtensibility r in id == null ? new IRibbonExtensibility[0] : AddIns.OfType<IRibbonExtensibility>())
			{
				o.Append("  ribbon " + id + ":");
				try
				{
					foreach (XmlElement e in Controls(r, id))
						o.Append(" [" + e.GetAttribute("id") + "] " + (e.HasAttribute("getLabel") ? Call(r, e, "getLabel", false) : e.GetAttribute("label")) + " |");
				}
				catch (System.Exception e) { o.Append(" ! " + (e.InnerException ?? e).Message); }
				o.AppendLine();
			}
			return o.ToString();
		}

		static void Bars(StringBuilder o, string title, CommandBars bars)
		{
			o.AppendLine(title);
			foreach (CommandBar b in bars)
			{
				o.Append("  " + b.Name + (b.Visible ? ":" : " (hidden):"));
				foreach (CommandBarControl c in b.Controls)
					if (c.Visible) o.Append(" " + c.Caption + " |");
				o.AppendLine();
			}
		}

		/// <summary>The ribbon of the item's inspector; notes have none.</summary>
		static string RibbonId(object item)
		{
			return item is NoteItem ? null : "Microsoft.Outlook." + (item is ContactItem ? "Contact" : item is AppointmentItem ? "Appointment"
				: item is MailItem ? "Mail.Read" : item is TaskItem ? "Task" : "Journal");
		}

		/// <summary>The ribbon XML's controls with an onAction.</summary>
		static IEnumerable<XmlElement> Controls(IRibbonExtensibility r, string ribbonId)
		{
			XmlDocument d = new XmlDocument();
			string xml = r.GetCustomUI(ribbonId);
			if (!string.IsNullOrEmpty(xml)) d.LoadXml(xml);
			return d.SelectNodes("//*[@onAction]").Cast<XmlElement>();
		}

		/// <summary>Calls the add-in's callback named in the attribute with a control of that id, as Office does.</summary>
		static object Call(object addIn, XmlElement e, string attribute, bool pressed)
		{
			RibbonControl c = new RibbonControl { Id = e.GetAttribute("id") };
			bool toggle = e.LocalName == "toggleButton" && attribute == "onAction";
			MethodInfo m = addIn.GetType().GetMethod(e.GetAttribute(attribute), toggle ? new[] { typeof(IRibbonControl), typeof(bool) } : new[] { typeof(IRibbonControl) });
			return m.Invoke(addIn, toggle ? new object[] { c, pressed } : new object[] { c });
		}

		/// <summary>A user pressing that ribbon control of the active inspector.</summary>
		void Ribbon(string id, StringBuilder o)
		{
			foreach (IRibbonExtensibility r in AddIns.OfType<IRibbonExtensibility>())
				foreach (XmlElement e in Controls(r, RibbonId(App.ActiveInspector()?.CurrentItem)))
					if (e.GetAttribute("id") == id) { Call(r, e, "onAction", true); return; }
			throw new ArgumentException("no ribbon control " + id);
		}
	}
}
