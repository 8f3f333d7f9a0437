// Stand-in for the MAPI33 library (Extended MAPI for .NET) that MiviTec's MapiWrapper uses: the
// session, the message store with its outbox, messages, tables and property objects. Its data
// lives in the program folder (see AddrBook.cs); a submitted message is written to outbox\.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MAPI33.MapiTypes;

namespace MAPI33
{
	/// <summary>
	/// MAPI result codes (HRESULTs).
	/// </summary>
	public enum Error : int
	{
		SUCCESS = 0,
		ErrorsReturned = 0x00040380,
		NotFound = unchecked( (int)0x8004010F ),
		UserCancel = unchecked( (int)0x80040113 ),
		AmbiguousRecip = unchecked( (int)0x80040700 ),
	}

	public static class MAPI
	{
		[Flags]
		public enum FLAGS { NONE = 0 }

		/// <summary>MAPI object types.</summary>
		public enum TYPE { STORE = 1, ADDRBOOK = 2, FOLDER = 3, MESSAGE = 5, MAILUSER = 6, DISTLIST = 8 }

		/// <summary>The program folder, which holds the address book file and the outbox.</summary>
		internal static string Folder { get { return AppDomain.CurrentDomain.BaseDirectory; } }

		public static Error Initialize( object init ) { return Error.SUCCESS; }

		public static void Uninitialize() {}

		public static Error LogonEx( IntPtr uiParam, string profile, string password, FLAGS flags, out IMAPISession session )
		{
			session = new MAPISession();
			return Error.SUCCESS;
		}
	}

	public interface IUnknown : IDisposable {}

	public interface IMAPIProp : IUnknown
	{
		Error GetProps( Tags[] tags, int flags, out Value[] values );
		Error SetProps( Value[] values, out SPropProblem[] problems );
		Error SaveChanges( MAPIProp.FLAGS flags );
	}

	public interface IMAPISession : IUnknown
	{
		Error Logoff( IntPtr uiParam, int flags );
		Error OpenAddressBook( IntPtr uiParam, Guid iface, int flags, out IAddrBook ab );
		Error GetMsgStoresTable( int flags, out IMAPITable table );
		Error OpenEntry( ENTRYID eid, Guid iface, MAPISession.FLAGS flags, out MAPI.TYPE type, out IUnknown entry );
	}

	public interface IMAPITable : IUnknown
	{
		Error SetColumns( Tags[] tags, int flags );
		Error QueryRows( int count, int flags, out Value[,] rows );
		Error GetRowCount( out int count );
	}

	public interface IMAPIContainer : IMAPIProp
	{
		[Flags]
		public enum FLAGS { NONE = 0 }
		Error GetContentsTable( FLAGS flags, out IMAPITable table );
	}

	public interface IMailUser : IMAPIProp {}

	public interface IDistList : IMAPIContainer {}

	public interface IMsgStore : IMAPIProp
	{
		Error OpenEntry( ENTRYID eid, Guid iface, MsgStore.FLAGS flags, out MAPI.TYPE type, out IUnknown entry );
	}

	public interface IMAPIFolder : IMAPIProp
	{
		Error CreateMessage( Guid iface, int flags, out IMessage message );
	}

	public interface IMessage : IMAPIProp
	{
		Error ModifyRecipients( Message.FLAGS flags, ADRENTRY[] recipients );
		Error SubmitMessage( Message.FLAGS flags );
	}

	public class SPropProblem {}

	/// <summary>
	/// An entry identifier. Here its bytes are the UTF-8 text of a kind letter and a name.
	/// </summary>
	public class ENTRYID
	{
		public byte[] ab;

		public static ENTRYID Create( byte[] ab ) { return new ENTRYID { ab = ab }; }

		internal static ENTRYID Of( string id ) { return Create( Encoding.UTF8.GetBytes( id ) ); }

		public override string ToString() { return ab == null ? "" : Encoding.UTF8.GetString( ab ); }
	}

	/// <summary>
	/// One recipient or address book entry: its properties.
	/// </summary>
	public class ADRENTRY
	{
		public Value[] PropVals;

		public ADRENTRY( int count ) { PropVals = new Value[ count ]; }

		internal string Get( Tags tag )
		{
			MapiString s = PropVals.OfType<MapiString>().FirstOrDefault( v => v.PropTag == tag );
			return s == null ? null : s.Value;
		}
	}

	/// <summary>
	/// An object with properties. Properties that it lacks come back as MapiError values. Once
	/// released (Dispose) it can't be used any more, as a released MAPI object.
	/// </summary>
	public class MAPIProp : IMAPIProp
	{
		[Flags]
		public enum FLAGS { KEEP_OPEN_READONLY = 1, KEEP_OPEN_READWRITE = 2, FORCE_SAVE = 4 }

		internal Dictionary<Tags, Value> Props = new Dictionary<Tags, Value>();
		bool released;

		internal void Check()
		{
			if ( released )
				throw new ObjectDisposedException( GetType().Name );
		}

		internal void Set( Tags tag, string value )
		{
			if ( !string.IsNullOrEmpty( value ) )
				Props[ tag ] = new MapiString( tag, value );
		}

		internal Value Get( Tags tag )
		{
			Value v;
			return Props.TryGetValue( tag, out v ) ? v : new MapiError( tag, Error.NotFound );
		}

		public Error GetProps( Tags[] tags, int flags, out Value[] values )
		{
			Check();
			values = tags.Select( Get ).ToArray();
			return values.Any( v => v is MapiError ) ? Error.ErrorsReturned : Error.SUCCESS;
		}

		public Error SetProps( Value[] values, out SPropProblem[] problems )
		{
			foreach ( Value v in values )
				Props[ v.PropTag ] = v;
			problems = new SPropProblem[ 0 ];
			return Error.SUCCESS;
		}

		public Error SaveChanges( FLAGS flags ) { return Error.SUCCESS; }

		public void Dispose() { released = true; }
	}

	/// <summary>
	/// A table of rows of property values, read from a cursor.
	/// </summary>
	internal class MAPITable : IMAPITable
	{
		List<Value[]> rows;
		Tags[] columns;
		int pos;

		public MAPITable( IEnumerable<Value[]> rows ) { this.rows = rows.ToList(); }

		public Error SetColumns( Tags[] tags, int flags ) { columns = tags; return Error.SUCCESS; }

		public Error QueryRows( int count, int flags, out Value[,] result )
		{
			List<Value[]> got = rows.Skip( pos ).Take( count ).ToList();
			pos += got.Count;
			int width = columns != null ? columns.Length : got.Select( r => r.Length ).DefaultIfEmpty( 0 ).Max();
			result = new Value[ got.Count, width ];
			for ( int i = 0; i < got.Count; i++ )
				for ( int j = 0; j < width; j++ )
					result[ i, j ] = columns == null ? got[ i ][ j ]
						: got[ i ].FirstOrDefault( v => v.PropTag == columns[ j ] ) ?? new MapiError( columns[ j ], Error.NotFound );
			return Error.SUCCESS;
		}

		public Error GetRowCount( out int count ) { count = rows.Count; return Error.SUCCESS; }

		public void Dispose() {}
	}

	public class MAPISession : IMAPISession
	{
		[Flags]
		public enum FLAGS { MODIFY = 1, BEST_ACCESS = 0x10 }

		public Error Logoff( IntPtr uiParam, int flags ) { return Error.SUCCESS; }

		public Error OpenAddressBook( IntPtr uiParam, Guid iface, int flags, out IAddrBook ab )
		{
			ab = new AddrBook();
			return Error.SUCCESS;
		}

		/// <summary>One store, the default one.</summary>
		public Error GetMsgStoresTable( int flags, out IMAPITable table )
		{
			table = new MAPITable( new[] { new Value[] {
				new MapiBinary( Tags.PR_ENTRYID, ENTRYID.Of( "S:" ) ),
				new MapiBoolean( Tags.PR_DEFAULT_STORE, true ) } } );
			return Error.SUCCESS;
		}

		public Error OpenEntry( ENTRYID eid, Guid iface, FLAGS flags, out MAPI.TYPE type, out IUnknown entry )
		{
			type = MAPI.TYPE.STORE;
			entry = eid != null && eid.ToString() == "S:" ? new MsgStore() : null;
			return entry != null ? Error.SUCCESS : Error.NotFound;
		}

		public void Dispose() {}
	}

	/// <summary>
	/// The default store: its folders are subfolders of the program folder.
	/// </summary>
	public class MsgStore : MAPIProp, IMsgStore
	{
		[Flags]
		public new enum FLAGS { MODIFY = 1, BEST_ACCESS = 0x10 }

		public MsgStore()
		{
			Props[ Tags.PR_IPM_OUTBOX_ENTRYID ] = new MapiBinary( Tags.PR_IPM_OUTBOX_ENTRYID, ENTRYID.Of( "F:outbox" ) );
			Props[ Tags.PR_IPM_SENTMAIL_ENTRYID ] = new MapiBinary( Tags.PR_IPM_SENTMAIL_ENTRYID, ENTRYID.Of( "F:sent" ) );
		}

		public Error OpenEntry( ENTRYID eid, Guid iface, FLAGS flags, out MAPI.TYPE type, out IUnknown entry )
		{
			Check();
			string id = eid == null ? "" : eid.ToString();
			type = MAPI.TYPE.FOLDER;
			entry = id.StartsWith( "F:" ) ? new MAPIFolder( Path.Combine( MAPI.Folder, id.Substring( 2 ) ) ) : null;
			return entry != null ? Error.SUCCESS : Error.NotFound;
		}
	}

	internal class MAPIFolder : MAPIProp, IMAPIFolder
	{
		internal string Dir;

		public MAPIFolder( string dir ) { Dir = dir; }

		public Error CreateMessage( Guid iface, int flags, out IMessage message )
		{
			Check();
			message = new Message { Folder = this };
			return Error.SUCCESS;
		}
	}

	/// <summary>
	/// A mail. One created in the outbox is written to a file there when it is submitted:
	/// a "To: name &lt;address&gt;" line per recipient, a "Subject: ..." line, an empty line and the body.
	/// </summary>
	public class Message : MAPIProp, IMessage
	{
		[Flags]
		public new enum FLAGS { FORCE_SUBMIT = 1, MODRECIP_ADD = 2 }

		internal MAPIFolder Folder;
		List<ADRENTRY> recipients = new List<ADRENTRY>();

		internal Message() {}

		/// <summary>
		/// A received mail with the given sender name and subject (as an Outlook item's MAPIOBJECT).
		/// </summary>
		public Message( string senderName, string subject )
		{
			Set( Tags.PR_SENDER_NAME_A, senderName );
			Set( Tags.PR_SUBJECT_A, subject );
		}

		public Error ModifyRecipients( FLAGS flags, ADRENTRY[] recipients )
		{
			if ( ( flags & FLAGS.MODRECIP_ADD ) == 0 )
				this.recipients.Clear();
			this.recipients.AddRange( recipients );
			return Error.SUCCESS;
		}

		public Error SubmitMessage( FLAGS flags )
		{
			if ( Folder == null )
				return Error.NotFound;
			StringBuilder sb = new StringBuilder();
			foreach ( ADRENTRY r in recipients )
				sb.Append( "To: " + r.Get( Tags.PR_DISPLAY_NAME_A ) + " <" + r.Get( Tags.PR_EMAIL_ADDRESS_A ) + ">\n" );
			sb.Append( "Subject: " + Text( Tags.PR_SUBJECT_A ) + "\n\n" + Text( Tags.PR_BODY_A ) );
			Directory.CreateDirectory( Folder.Dir );
			File.WriteAllText( Path.Combine( Folder.Dir, DateTime.Now.ToString( "yyyyMMdd-HHmmss-fffffff" ) + ".eml" ), sb.ToString() );
			return Error.SUCCESS;
		}

		string Text( Tags tag )
		{
			MapiString s = Get( tag ) as MapiString;
			return s == null ? "" : s.Value;
		}
	}
}
