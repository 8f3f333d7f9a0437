// Stand-in for the Office core interop (Microsoft.Office.Core): command bars with their buttons, and the
// ribbon interfaces. Only what the add-in and the stand-in host use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	/// <summary>
	/// Imitates the Office command bar and ribbon types: bars hold button controls, and a button's
	/// Execute raises its Click event.
	/// </summary>
	public enum MsoBarPosition { msoBarLeft = 0, msoBarTop = 1, msoBarRight = 2, msoBarBottom = 3, msoBarFloating = 4 }
	public enum MsoControlType { msoControlButton = 1 }
	public enum MsoButtonStyle { msoButtonAutomatic = 0, msoButtonIcon = 1, msoButtonCaption = 2, msoButtonIconAndCaption = 3 }

	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	public interface _CommandBarButtonEvents_Event
	{
		event _CommandBarButtonEvents_ClickEventHandler Click;
	}

	public interface IRibbonExtensibility
	{
		string GetCustomUI(string RibbonID);
	}

	public interface IRibbonControl
	{
		string Id { get; }
	}

	/// <summary>The command bars of an explorer or inspector window.</summary>
	public class CommandBars : IEnumerable
	{
		internal List<CommandBar> bars = new List<CommandBar>();

		/// <summary>By name or 1-based index; a missing bar throws, as in Office.</summary>
		public CommandBar this[object Index]
		{
			get
			{
				CommandBar b = Index is int i ? (i > 0 && i <= bars.Count ? bars[i - 1] : null) : bars.Find(x => x.Name == (string)Index);
				if (b == null) throw new ArgumentException("No command bar " + Index);
				return b;
			}
		}

		public int Count { get { return bars.Count; } }

		public CommandBar Add(object Name = null, object Position = null, object MenuBar = null, object Temporary = null)
		{
			CommandBar b = new CommandBar(this, Name as string ?? "Custom " + (bars.Count + 1));
			bars.Add(b);
			return b;
		}

		/// <summary>The first control on any bar with that tag, or null.</summary>
		public CommandBarControl FindControl(object Type = null, object Id = null, object Tag = null, object Visible = null)
		{
			foreach (CommandBar b in bars)
			{
				CommandBarControl c = b.FindControl(Type, Id, Tag, Visible);
				if (c != null) return c;
			}
			return null;
		}

		public IEnumerator GetEnumerator() { return bars.GetEnumerator(); }
	}

	public class CommandBar
	{
		internal CommandBars owner;
		public CommandBar(CommandBars Owner, string name) { owner = Owner; Name = name; Controls = new CommandBarControls(this); }
		public string Name { get; set; }
		public bool Visible { get; set; }
		public CommandBarControls Controls { get; private set; }
		public void Delete() { owner.bars.Remove(this); }

		public CommandBarControl FindControl(object Type = null, object Id = null, object Tag = null, object Visible = null, object Recursive = null)
		{
			// Only Tag and Visible are matched in this stub; Type, Id and Recursive are ignored,
			// unlike Office, which also filters on them.
			foreach (CommandBarControl c in Controls.list)
				if ((Tag as string == null || c.Tag == (string)Tag) && (!(Visible is bool) || !(bool)Visible || c.Visible)) return c;
			return null;
		}
	}

	public class CommandBarControls : IEnumerable
	{
		internal List<CommandBarControl> list = new List<CommandBarControl>();
		CommandBar parent;
		public CommandBarControls(CommandBar Parent) { parent = Parent; }

		/// <summary>By caption or 1-based index; a missing control throws, as in Office.</summary>
		public CommandBarControl this[object Index]
		{
			get
			{
				CommandBarControl c = Index is int i ? (i > 0 && i <= list.Count ? list[i - 1] : null) : list.Find(x => x.Caption == (string)Index);
				if (c == null) throw new ArgumentException("No control " + Index);
				return c;
			}
		}

		public int Count { get { return list.Count; } }

		/// <summary>Adds a button (the only control type the stand-in knows).</summary>
		public CommandBarControl Add(object Type = null, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
		{
			// Every control added is a visible button whatever Type is asked for; Id, Parameter
			// and Temporary are ignored, unlike Office.
			CommandBarButton b = new CommandBarButton { Parent = parent, Visible = true };
			if (Before is int i && i > 0 && i <= list.Count) list.Insert(i - 1, b); else list.Add(b);
			return b;
		}

		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public class CommandBarControl
	{
		public CommandBar Parent { get; internal set; }
		public string Caption { get; set; }
		public string Tag { get; set; }
		public string TooltipText { get; set; }
		public bool Visible { get; set; }
		public virtual void Execute() { }
		public void Delete() { if (Parent != null) Parent.Controls.list.Remove(this); }
	}

	public class CommandBarButton : CommandBarControl, _CommandBarButtonEvents_Event
	{
		public stdole.IPictureDisp Picture { get; set; }
		public MsoButtonStyle Style { get; set; }
		public event _CommandBarButtonEvents_ClickEventHandler Click;

		/// <summary>What a user's click does: raises Click.</summary>
		public override void Execute()
		{
			bool cancel = false;
			if (Click != null) Click(this, ref cancel);
		}
	}
}
