// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): the application with its one
// explorer, the inspectors, folders and selection, and their events. Only what the add-in and the
// stand-in host (OutlookStandIn.Host) use.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
	public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3, olJournalItem = 4, olNoteItem = 5 }

	public enum OlDefaultFolders
	{
		olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6, olFolderCalendar = 9, olFolderContacts = 10,
		olFolderJournal = 11, olFolderNotes = 12, olFolderTasks = 13, olFolderDrafts = 16, olFolderJunk = 23
	}

	public delegate void ExplorerEvents_SelectionChangeEventHandler();
	public delegate void ExplorerEvents_FolderSwitchEventHandler();
	public delegate void ExplorerEvents_CloseEventHandler();
	public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);
	public delegate void InspectorEvents_CloseEventHandler();
	public delegate void ItemEvents_ReplyEventHandler(object Response, ref bool Cancel);

	public interface ExplorerEvents_Event
	{
		event ExplorerEvents_SelectionChangeEventHandler SelectionChange;
		event ExplorerEvents_FolderSwitchEventHandler FolderSwitch;
		event ExplorerEvents_CloseEventHandler Close;
	}

	public interface InspectorsEvents_Event
	{
		event InspectorsEvents_NewInspectorEventHandler NewInspector;
	}

	public interface InspectorEvents_Event
	{
		event InspectorEvents_CloseEventHandler Close;
	}

	public interface ItemEvents_Event
	{
		event ItemEvents_ReplyEventHandler Reply;
	}

	public class Application
	{
		public Application()
		{
			Session = new NameSpace();
			Inspectors = new Inspectors(this);
			explorer = new Explorer(this, Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox));
		}
		internal Explorer explorer;
		internal Inspector inspector;
		public NameSpace Session { get; private set; }
		public Inspectors Inspectors { get; private set; }
		/// <summary>The one explorer; null once it is closed.</summary>
		public Explorer ActiveExplorer() { return explorer; }
		/// <summary>The inspector opened last; null when none is open.</summary>
		public Inspector ActiveInspector() { return inspector; }
	}

	/// <summary>The one message store: its folders, the default ones with Outlook's German names.</summary>
	public class NameSpace
	{
		public List<MAPIFolder> Folders = new List<MAPIFolder>();
		Dictionary<OlDefaultFolders, MAPIFolder> defaults = new Dictionary<OlDefaultFolders, MAPIFolder>();

		public NameSpace()
		{
			Default(OlDefaultFolders.olFolderInbox, "Posteingang", OlItemType.olMailItem);
			Default(OlDefaultFolders.olFolderCalendar, "Kalender", OlItemType.olAppointmentItem);
			Default(OlDefaultFolders.olFolderContacts, "Kontakte", OlItemType.olContactItem);
			Default(OlDefaultFolders.olFolderTasks, "Aufgaben", OlItemType.olTaskItem);
			Default(OlDefaultFolders.olFolderNotes, "Notizen", OlItemType.olNoteItem);
			Default(OlDefaultFolders.olFolderJournal, "Journal", OlItemType.olJournalItem);
			Default(OlDefaultFolders.olFolderDeletedItems, "Gelöschte Objekte", OlItemType.olMailItem);
			Default(OlDefaultFolders.olFolderDrafts, "Entwürfe", OlItemType.olMailItem);
			Default(OlDefaultFolders.olFolderOutbox, "Postausgang", OlItemType.olMailItem);
			Default(OlDefaultFolders.olFolderSentMail, "Gesendete Objekte", OlItemType.olMailItem);
			Default(OlDefaultFolders.olFolderJunk, "Junk-E-Mail", OlItemType.olMailItem);
		}

		void Default(OlDefaultFolders f, string name, OlItemType type) { defaults[f] = AddFolder(name, type); }

		public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) { return defaults[FolderType]; }

		/// <summary>The folder of that name, or null.</summary>
		public MAPIFolder GetFolder(string name) { return Folders.Find(f => f.Name == name); }

		public MAPIFolder AddFolder(string name, OlItemType type)
		{
			MAPIFolder f = new MAPIFolder { Name = name, DefaultItemType = type };
			Folders.Add(f);
			return f;
		}
	}

	public class MAPIFolder
	{
		public MAPIFolder() { Items = new Items(this); }
		public string Name { get; set; }
		public OlItemType DefaultItemType { get; set; }
		public Items Items { get; private set; }
	}

	public class Items : IEnumerable
	{
		internal List<OutlookItem> list = new List<OutlookItem>();
		MAPIFolder folder;
		internal Items(MAPIFolder Folder) { folder = Folder; }
		public int Count { get { return list.Count; } }
		/// <summary>1-based, as in Outlook.</summary>
		public object Item(object Index) { return list[Convert.ToInt32(Index) - 1]; }
		/// <summary>Puts an item into the folder (the stand-in's way to fill a store).</summary>
		public void Add(OutlookItem item) { item.Parent = folder; list.Add(item); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class Selection
	{
		internal List<object> list = new List<object>();
		public int Count { get { return list.Count; } }
		/// <summary>1-based, as in Outlook.</summary>
		public object Item(object Index) { return list[Convert.ToInt32(Index) - 1]; }
	}

	public class Explorer : ExplorerEvents_Event
	{
		MAPIFolder folder;
		ExplorerEvents_SelectionChangeEventHandler selectionChange;
		ExplorerEvents_FolderSwitchEventHandler folderSwitch;
		ExplorerEvents_CloseEventHandler close;

		internal Explorer(Application app, MAPIFolder f) { Application = app; folder = f; CommandBars = new CommandBars(); Selection = new Selection(); }
		public Application Application { get; private set; }
		public CommandBars CommandBars { get; private set; }
		public Selection Selection { get; private set; }

		/// <summary>Setting it is the user switching folders: the selection empties, FolderSwitch then SelectionChange are raised.</summary>
		public MAPIFolder CurrentFolder
		{
			get { return folder; }
			set
			{
				folder = value;
				Selection.list.Clear();
				folderSwitch?.Invoke();
				selectionChange?.Invoke();
			}
		}

		/// <summary>The user selecting these items of the current folder: raises SelectionChange.</summary>
		public void Select(params object[] items)
		{
			Selection.list.Clear();
			Selection.list.AddRange(items);
			selectionChange?.Invoke();
		}

		/// <summary>The user closing the window: raises Close; the application has no explorer afterwards.</summary>
		public void Close()
		{
			close?.Invoke();
			Application.explorer = null;
		}

		event ExplorerEvents_SelectionChangeEventHandler ExplorerEvents_Event.SelectionChange { add { selectionChange += value; } remove { selectionChange -= value; } }
		event ExplorerEvents_FolderSwitchEventHandler ExplorerEvents_Event.FolderSwitch { add { folderSwitch += value; } remove { folderSwitch -= value; } }
		event ExplorerEvents_CloseEventHandler ExplorerEvents_Event.Close { add { close += value; } remove { close -= value; } }
	}

	public class Inspectors : InspectorsEvents_Event
	{
		Application app;
		internal Inspectors(Application App) { app = App; }
		public event InspectorsEvents_NewInspectorEventHandler NewInspector;

		/// <summary>The user opening an item: a new inspector becomes the active one, then NewInspector is raised.</summary>
		public Inspector Add(object Item)
		{
			Inspector i = new Inspector(app, Item);
			app.inspector = i;
			NewInspector?.Invoke(i);
			return i;
		}
	}

	public class Inspector : InspectorEvents_Event
	{
		InspectorEvents_CloseEventHandler close;
		internal Inspector(Application app, object item) { Application = app; CurrentItem = item; CommandBars = new CommandBars(); }
		public Application Application { get; private set; }
		public CommandBars CommandBars { get; private set; }
		public object CurrentItem { get; private set; }

		/// <summary>The user closing the window: raises Close; no inspector is active afterwards.</summary>
		public void Close()
		{
			close?.Invoke();
			if (Application.inspector == this) Application.inspector = null;
		}

		event InspectorEvents_CloseEventHandler InspectorEvents_Event.Close { add { close += value; } remove { close -= value; } }
	}
}
