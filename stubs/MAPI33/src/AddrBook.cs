// Stand-in for the MAPI33 library's address book: resolving names, the address picker dialog,
// the details dialog and the mail users and distribution lists that MapiWrapper opens.
//
// The address book file is addressbook.txt in the program folder (UTF-8), shared with the
// Outlook Express stand-in (libOExpressWab.so). One entry a line; empty lines and lines starting
// with '#' are skipped. A contact is "given name;surname;e-mail;mobile" (fields may be empty,
// missing trailing fields count as empty); its display name is given name and surname joined by
// a space. A distribution list is "*list name;member;member;..." naming its members by display
// name (contacts or other lists). Names are matched ignoring case: a name resolves to the
// entries whose display name equals it, or, when none does, to those that contain it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MAPI33.MapiTypes;

namespace MAPI33
{
	public interface IAddrBook : IUnknown
	{
		Error ResolveName( IntPtr uiParam, AddrBook.FLAGS flags, string newEntryTitle, ref ADRENTRY[] entries );
		Error Address( IntPtr uiParam, ref ADRPARM parm, ref ADRENTRY[] entries );
		Error Details( IntPtr uiParam, ENTRYID eid );
		Error OpenEntry( ENTRYID eid, Guid iface, AddrBook.FLAGS flags, out MAPI.TYPE type, out IUnknown entry );
		Error CreateOneOff( string name, string addrType, string address, int flags, out ENTRYID eid );
	}

	/// <summary>
	/// The parameters of the address dialog.
	/// </summary>
	public class ADRPARM
	{
		[Flags]
		public enum FLAGSS { DIALOG_MODAL = 1, DIALOG_SDI = 2, RESOLVE = 0x200 }
		public enum DESTCOMPS { ORIG = 0, TO = 1, CC = 2, BCC = 3 }

		public FLAGSS Flags;
		public string Caption;
		public int DestFields;
		public DESTCOMPS[] DestComp;
		public string DestWellsTitle;
		public string[] DestTitles;
	}

	public class AddrBook : MAPIProp, IAddrBook
	{
		[Flags]
		public new enum FLAGS { DIALOG = 0x8, BEST_ACCESS = 0x10 }

		/// <summary>A contact (Members null) or a distribution list.</summary>
		internal class Entry
		{
			public string Name, Given, Surname, Email, Mobile;
			public string[] Members;
			public string Id { get { return ( Members == null ? "U:" : "L:" ) + Name; } }
		}

		List<Entry> entries = new List<Entry>();

		public AddrBook()
		{
			string file = Path.Combine( MAPI.Folder, "addressbook.txt" );
			if ( !File.Exists( file ) )
				return;
			foreach ( string line in File.ReadAllLines( file, Encoding.UTF8 ) )
			{
				if ( line.Trim().Length == 0 || line.StartsWith( "#" ) )
					continue;
				string[] f = line.Split( ';' ).Select( s => s.Trim() ).Concat( new string[ 4 ] ).ToArray();
				if ( f[ 0 ].StartsWith( "*" ) )
					entries.Add( new Entry { Name = f[ 0 ].Substring( 1 ).Trim(), Members = f.Skip( 1 ).Where( s => !string.IsNullOrEmpty( s ) ).ToArray() } );
				else
					entries.Add( new Entry { Given = f[ 0 ], Surname = f[ 1 ], Email = f[ 2 ], Mobile = f[ 3 ], Name = ( f[ 0 ] + " " + f[ 1 ] ).Trim() } );
			}
		}

		List<Entry> Find( string name )
		{
			if ( string.IsNullOrEmpty( name ) )
				return new List<Entry>();
			List<Entry> exact = entries.Where( e => string.Equals( e.Name, name, StringComparison.OrdinalIgnoreCase ) ).ToList();
			return exact.Count > 0 ? exact : entries.Where( e => e.Name.IndexOf( name, StringComparison.OrdinalIgnoreCase ) >= 0 ).ToList();
		}

		Entry Lookup( ENTRYID eid )
		{
			string id = eid == null ? "" : eid.ToString();
			return entries.FirstOrDefault( e => e.Id == id );
		}

		static ADRENTRY ToAdrEntry( Entry e )
		{
			ADRENTRY a = new ADRENTRY( 3 );
			a.PropVals[ 0 ] = new MapiString( Tags.PR_DISPLAY_NAME_A, e.Name );
			a.PropVals[ 1 ] = new MapiBinary( Tags.PR_ENTRYID, ENTRYID.Of( e.Id ) );
			a.PropVals[ 2 ] = new MapiString( Tags.PR_EMAIL_ADDRESS_A, e.Email ?? "" );
			return a;
		}

		/// <summary>
		/// Resolves each entry's display name. No match: NotFound; several: AmbiguousRecip, unless
		/// DIALOG lets the user pick one.
		/// </summary>
		public Error ResolveName( IntPtr uiParam, FLAGS flags, string newEntryTitle, ref ADRENTRY[] adrEntries )
		{
			for ( int i = 0; i < adrEntries.Length; i++ )
			{
				List<Entry> found = Find( adrEntries[ i ].Get( Tags.PR_DISPLAY_NAME_A ) );
				if ( found.Count == 0 )
					return Error.NotFound;
				if ( found.Count > 1 )
				{
					if ( ( flags & FLAGS.DIALOG ) == 0 )
						return Error.AmbiguousRecip;
					int[] pick = Picker.Pick( uiParam, "Namen überprüfen", adrEntries[ i ].Get( Tags.PR_DISPLAY_NAME_A ), found.Select( e => e.Name ), false );
					if ( pick == null || pick.Length == 0 )
						return Error.UserCancel;
					found = new List<Entry> { found[ pick[ 0 ] ] };
				}
				adrEntries[ i ] = ToAdrEntry( found[ 0 ] );
			}
			return Error.SUCCESS;
		}

		/// <summary>
		/// Shows all entries in a modal picker; the picked ones are returned.
		/// </summary>
		public Error Address( IntPtr uiParam, ref ADRPARM parm, ref ADRENTRY[] adrEntries )
		{
			int[] pick = Picker.Pick( uiParam, parm.Caption, parm.DestWellsTitle, entries.Select( e => e.Name ), true );
			if ( pick == null )
				return Error.UserCancel;
			adrEntries = pick.Select( i => ToAdrEntry( entries[ i ] ) ).ToArray();
			return Error.SUCCESS;
		}

		/// <summary>
		/// Shows one entry's fields.
		/// </summary>
		public Error Details( IntPtr uiParam, ENTRYID eid )
		{
			Entry e = Lookup( eid );
			if ( e == null )
				return Error.NotFound;
			string[] lines = e.Members != null ? e.Members
				: new[] { "Vorname: " + e.Given, "Nachname: " + e.Surname, "E-Mail: " + e.Email, "Mobiltelefon: " + e.Mobile };
			Picker.Pick( uiParam, e.Name, e.Members != null ? "Mitglieder:" : "Details:", lines, false );
			return Error.SUCCESS;
		}

		public Error OpenEntry( ENTRYID eid, Guid iface, FLAGS flags, out MAPI.TYPE type, out IUnknown entry )
		{
			string id = eid == null ? "" : eid.ToString();
			Entry e = Lookup( eid );
			type = e != null && e.Members != null ? MAPI.TYPE.DISTLIST : MAPI.TYPE.MAILUSER;
			entry = null;
			if ( id.StartsWith( "O:" ) )
			{
				string[] f = id.Substring( 2 ).Split( '\n' );
				e = new Entry { Name = f[ 0 ], Email = f[ 2 ] };
			}
			if ( e == null )
				return Error.NotFound;
			if ( e.Members != null )
			{
				entry = new DistList( e.Name, e.Members.Select( m => Find( m ).FirstOrDefault( x => string.Equals( x.Name, m, StringComparison.OrdinalIgnoreCase ) ) ).Where( x => x != null ) );
				return Error.SUCCESS;
			}
			MailUser mu = new MailUser();
			mu.Set( Tags.PR_DISPLAY_NAME_A, e.Name );
			mu.Set( Tags.PR_GIVEN_NAME_A, e.Given );
			mu.Set( Tags.PR_SURNAME_A, e.Surname );
			mu.Set( Tags.PR_SMTP_ADDRESS_A, e.Email );
			mu.Set( Tags.PR_EMAIL_ADDRESS_A, e.Email );
			mu.Set( Tags.PR_MOBILE_TELEPHONE_NUMBER_A, e.Mobile );
			entry = mu;
			return Error.SUCCESS;
		}

		public Error CreateOneOff( string name, string addrType, string address, int flags, out ENTRYID eid )
		{
			eid = ENTRYID.Of( "O:" + name + "\n" + addrType + "\n" + address );
			return Error.SUCCESS;
		}

		internal class MailUser : MAPIProp, IMailUser {}

		/// <summary>
		/// A distribution list: its contents table has one row (entry id, display name) per member.
		/// </summary>
		internal class DistList : MAPIProp, IDistList
		{
			List<Entry> members;

			public DistList( string name, IEnumerable<Entry> members )
			{
				Set( Tags.PR_DISPLAY_NAME_A, name );
				this.members = members.ToList();
			}

			public Error GetContentsTable( IMAPIContainer.FLAGS flags, out IMAPITable table )
			{
				table = new MAPITable( members.Select( m => new Value[] {
					new MapiBinary( Tags.PR_ENTRYID, ENTRYID.Of( m.Id ) ),
					new MapiString( Tags.PR_DISPLAY_NAME_A, m.Name ) } ) );
				return Error.SUCCESS;
			}
		}

		/// <summary>
		/// A plain modal list dialog: caption, a title above the list, OK and Abbrechen. Returns
		/// the indexes of the selected items, or null when cancelled.
		/// </summary>
		internal class Picker : Form
		{
			ListBox list = new ListBox { Dock = DockStyle.Fill };

			Picker( string caption, string title, IEnumerable<string> items, bool multi )
			{
				Text = caption;
				list.SelectionMode = multi ? SelectionMode.MultiExtended : SelectionMode.One;
				list.Items.AddRange( items.ToArray<object>() );
				if ( !multi && list.Items.Count > 0 )
					list.SelectedIndex = 0;
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				Button cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
				Controls.Add( list );
				Controls.Add( new Label { Text = title, Dock = DockStyle.Top } );
				Controls.Add( ok );
				Controls.Add( cancel );
				AcceptButton = ok;
				CancelButton = cancel;
			}

			internal static int[] Pick( IntPtr owner, string caption, string title, IEnumerable<string> items, bool multi )
			{
				using ( Picker p = new Picker( caption, title, items, multi ) )
				{
					if ( p.ShowDialog( Control.FromHandle( owner ) ) != DialogResult.OK )
						return null;
					return p.list.SelectedIndices.Cast<int>().ToArray();
				}
			}
		}
	}
}
