// Stand-in for the MAPI33 library's property types: property tags (MAPI's published values)
// and the typed property values that MapiWrapper and the add-in's PropertyFinder read and write.
using System;

namespace MAPI33.MapiTypes
{
	/// <summary>
	/// MAPI property tags: property id in the high word, property type in the low word
	/// (0x001E string, 0x001F unicode, 0x0102 binary, 0x0003 int, 0x000B boolean, 0x000A error).
	/// </summary>
	public enum Tags : int
	{
		PR_READ_RECEIPT_REQUESTED = 0x0029000B,
		PR_SUBJECT_A = 0x0037001E,
		PR_RECIPIENT_TYPE = 0x0C150003,
		PR_SENDER_NAME_A = 0x0C1A001E,
		PR_SENTMAIL_ENTRYID = 0x0E0A0102,
		PR_ENTRYID = 0x0FFF0102,
		PR_BODY_A = 0x1000001E,
		PR_DISPLAY_NAME_A = 0x3001001E,
		PR_ADDRTYPE_A = 0x3002001E,
		PR_EMAIL_ADDRESS_A = 0x3003001E,
		PR_EMAIL_ADDRESS_W = 0x3003001F,
		PR_DEFAULT_STORE = 0x3400000B,
		PR_IPM_OUTBOX_ENTRYID = 0x35E20102,
		PR_IPM_SENTMAIL_ENTRYID = 0x35E40102,
		PR_SMTP_ADDRESS_A = 0x39FE001E,
		PR_SMTP_ADDRESS_W = 0x39FE001F,
		PR_GIVEN_NAME_A = 0x3A06001E,
		PR_GIVEN_NAME_W = 0x3A06001F,
		PR_SURNAME_A = 0x3A11001E,
		PR_SURNAME_W = 0x3A11001F,
		PR_MOBILE_TELEPHONE_NUMBER_A = 0x3A1C001E,
	}

	/// <summary>
	/// A property value with its tag.
	/// </summary>
	public abstract class Value
	{
		public Tags PropTag;
		protected Value( Tags tag ) { PropTag = tag; }
	}

	public class MapiString : Value
	{
		public string Value;
		public MapiString( Tags tag, string value ) : base( tag ) { Value = value; }
	}

	public class MapiUnicode : Value
	{
		public string Value;
		public MapiUnicode( Tags tag, string value ) : base( tag ) { Value = value; }
	}

	public class MapiBinary : Value
	{
		public byte[] Value;
		public MapiBinary( Tags tag, byte[] value ) : base( tag ) { Value = value; }
		public MapiBinary( Tags tag, ENTRYID value ) : base( tag ) { Value = value == null ? new byte[0] : value.ab; }
	}

	public class MapiBoolean : Value
	{
		public bool Value;
		public MapiBoolean( Tags tag, bool value ) : base( tag ) { Value = value; }
	}

	public class MapiInt32 : Value
	{
		public int Value;
		public MapiInt32( Tags tag, int value ) : base( tag ) { Value = value; }
	}

	/// <summary>
	/// Stands for a property that could not be read (its tag carries the error type 0x000A).
	/// </summary>
	public class MapiError : Value
	{
		public Error Value;
		public MapiError( Tags tag, Error value ) : base( (Tags)( ( (int)tag & ~0xFFFF ) | 0x000A ) ) { Value = value; }
	}
}
