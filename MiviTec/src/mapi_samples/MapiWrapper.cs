/*
 * Wraps a MAPI33 session for address-book lookups and mail. The MapiConnected setter logs on and
 * off, and the lookup and mail methods check it first. ResolveName (a typed name, with a picker
 * dialog when ambiguous) and GetMapiRecipients (the modal address dialog) both turn address-book
 * entries into entry ids with GetEntryIdsFromABEntries. NormalizeAddressEntries then turns those
 * ids into three-string records of name, mail address and mobile number, keeping only records that
 * have a mobile number. CreateEMail builds a message in the default store's outbox and submits it.
 * The address-book methods each open their own address book and release it before returning.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using MAPI33;
using MAPI33.MapiTypes;
using Message = MAPI33.Message;

namespace mapi_samples
{
    public class MapiWrapper
    {
        private const MAPI.FLAGS MAPI_FLAGS_USEDEFAULT = (MAPI.FLAGS)0x00000040;
        /// <summary>
        /// MAPI Session
        /// </summary>
        private IMAPISession session = null;

        /// <summary>
        /// True only after LogonEx returned SUCCESS. MapiConnected also needs a non-null session.
        /// </summary>
        private bool CanQuery = false;

        /// <summary>
        /// Owner for the logon error message box; when it is null, the error is not shown at all.
        /// </summary>
        private Form Parent = null;

        public MapiWrapper( Form _Parent )
        {
            Parent = _Parent;
        }

        /// <summary>
        /// Reading reports whether a session is usable. Setting true logs on only when no session
        /// exists yet. Setting false logs off, releases the session and uninitialises MAPI. The
        /// lookup and mail operations return early until it has been set true.
        /// </summary>
        public bool MapiConnected
        {
            get
            {
                return ( CanQuery && session != null );
            }
            set
            {
                if ( value == true )
                {
                    if ( session == null )
                    {
                        try
                        {
                            Error hr = MAPI.Initialize(null);
                            // Enter a MAPI Session
                            hr = MAPI.LogonEx(IntPtr.Zero, null, null, (MAPI.FLAGS)0x00008061, out session);
                            // A logon that returns an error leaves CanQuery false, so
                            // MapiConnected stays false.
                            CanQuery = hr == Error.SUCCESS;
                        }
                        catch( Exception exc )
                        {
                            // Exceptions from initialising or logging on are caught here and
                            // reported only through the message box.
                            CanQuery = false;
                            if ( Parent != null )
                                MessageBox.Show( Parent, "Error opening the MAPI connection: " + exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                        }
                   }
                }
                else
                {
                    if ( session != null )
                    {
                        // logout
                        try
                        {
                            // If any of these calls throws, the exception is swallowed and session
                            // keeps its reference. CanQuery is cleared below either way, so
                            // MapiConnected still reports false.
                            session.Logoff( IntPtr.Zero, 0 );
                            session.Dispose();
                            MAPI.Uninitialize();
                            session = null;
                        }
                        catch
                        {}
                    }
                    CanQuery = false;
                }
            }
        }

        /// <summary>
        /// Resolves the name against the address book and opens its details dialog. Does nothing
        /// when not connected or when the name does not resolve.
        /// </summary>
        public void OpenAddressBook( IntPtr handle, string recipient )
        {
            if(!MapiConnected) return;

            Error hr;

            // Open MAPI message Address Book
            IAddrBook	ab = null;
            try
            {
                hr = session.OpenAddressBook(
                    handle,
                    Guid.Empty,		// no interface specified
                    0,
                    out	ab);

                // The request holds the name to resolve plus empty mail and mobile slots for the
                // address book to fill.
                ADRENTRY[] input = new ADRENTRY[1];
                input[0] = new ADRENTRY( 3 );
                input[0].PropVals[0] = new MapiString( Tags.PR_DISPLAY_NAME_A, recipient );
                input[0].PropVals[1] = new MapiString( Tags.PR_EMAIL_ADDRESS_A, "" );
                input[0].PropVals[2] = new MapiString( Tags.PR_MOBILE_TELEPHONE_NUMBER_A, "" );

                // On success, ResolveName replaces input with the resolved entries, which carry
                // PR_ENTRYID. Any other result returns without showing a dialog.
                hr = ab.ResolveName(handle, 0, null, ref input);	// no address list
                if ( hr != Error.SUCCESS )
                    return;

                ENTRYID[] eidArray = GetEntryIdsFromABEntries( input );

                // Shows the details dialog for the first resolved entry only.
                hr = ab.Details(handle, eidArray[0]);
            }
            finally
            {
                // Runs on every exit, including the early return after a failed resolve, so an
                // opened address book is released.
                if ( ab != null ) {
                    ab.Dispose();
                }
            }
        }




        public bool CreateEMail( string sToName, string sToEMail, string sSubject, string sBody )
        {
            // Returns false without any MAPI call when not connected. Other failures surface as
            // exceptions or as a false submit result.
            if(!MapiConnected)
                return false;
            MAPI.TYPE objType;
            IUnknown objEntry = null;
            IMsgStore msgStore = null;
            Tags[] PropTags;
            IMAPITable pTable = null;

            ENTRYID eIdStore = null;
            ENTRYID eIdOutBox = null;
            ENTRYID eIdSentFolder=null;

            IMAPIFolder oOutboxFolder = null;

            IMessage oMessage = null;

            IAddrBook ab = null;

            Error hr;

            try
            {
                // Gets store's entry identifiers from the message stores table (MAPI_DEFAULT_STORE)
                // Open message stores table
                hr = session.GetMsgStoresTable( 0, out pTable );

                // Column order matters: the loop below reads the entry id from column 0 and the
                // default-store flag from column 1.
                PropTags = new Tags[2];
                PropTags[0] = Tags.PR_ENTRYID;
                PropTags[1] = Tags.PR_DEFAULT_STORE;
                pTable.SetColumns( PropTags, 0 );

                Value[,] pRows;
                Value[] props;
                SPropProblem[] problems;

                // Reads at most 50 store rows. The table is released at once and set to null, so
                // the finally block does not release it a second time.
                hr = pTable.QueryRows( 50, 0, out pRows );
                ((IUnknown)pTable).Dispose(); pTable = null;

                // Takes the first row flagged as the default store. If no row is flagged, eIdStore
                // stays null and OpenEntry receives null.
                for( int i = 0; i <= pRows.GetUpperBound(0); i++ )
                {
                    if ( (bool)((MapiBoolean)pRows[i, 1]).Value == true )
                    {
                        eIdStore = ENTRYID.Create( (byte[])((MapiBinary)pRows[i,0]).Value );
                        break;
                    }
                }

                // ------------------------------------------------------------------------
                // Opens the store by calling MAPISession::OpenEntry and passing the store's entry identifier
                //

                hr = session.OpenEntry( eIdStore, Guid.Empty, MAPISession.FLAGS.MODIFY, out objType, out objEntry );

                msgStore = (IMsgStore)objEntry;

                // msgStore holds the store from here on; the finally block releases it.
                objEntry = null;

                // ------------------------------------------------------------------------
                // Gets PR_IPM_OUTBOX_ENTRYID property.
                //
                PropTags = new Tags[] {Tags.PR_IPM_OUTBOX_ENTRYID};
                props = new Value[0];

                hr = msgStore.GetProps( PropTags, 0, out props );

                // props holds one value per requested tag, so this loop runs once here; if several
                // values came back, the last would win.
                for ( int i = 0; i < props.Length; i++ )
                    eIdOutBox = ENTRYID.Create( ((MapiBinary)props[i]).Value );

                // ------------------------------------------------------------------------
                // Open OUTBOX FOLDER
                //

                hr = msgStore.OpenEntry( 
                    eIdOutBox, 
                    Guid.Empty, 
                    MsgStore.FLAGS.MODIFY, 
                    out objType, 
                    out objEntry );

                oOutboxFolder = (IMAPIFolder)objEntry;
                
                // oOutboxFolder holds the folder from here on; the finally block releases it.
                objEntry = null;

                // ------------------------------------------------------------------------
                // Gets PR_IPM_SENTMAIL_ENTRYID property.
                //
                PropTags = new Tags[] {Tags.PR_IPM_SENTMAIL_ENTRYID};
                props = new Value[0];

                // The sent-items folder id is later stored on the message as PR_SENTMAIL_ENTRYID.
                hr = msgStore.GetProps( PropTags, 0, out props );

                for ( int i = 0; i < props.Length; i++ )
                    eIdSentFolder = ENTRYID.Create( ((MapiBinary)props[i]).Value );

                // ------------------------------------------------------------------------
                // Creates message to send and set its properties.
                //

                hr = oOutboxFolder.CreateMessage( Guid.Empty, 0 , out oMessage);

                hr = session.OpenAddressBook( IntPtr.Zero, Guid.Empty, 0, out ab );

                ENTRYID entry = null;
                // CreateOneOff builds an entry id for the plain SMTP address, so the recipient
                // need not exist in the address book. Its result code is not read, and a null
                // entry falls back to an empty id below.
                ab.CreateOneOff( sToName, "SMTP", sToEMail, 0, out entry);

                // An empty display name is replaced by the mail address, so the recipient always
                // shows some text.
                string Name = sToName;
                if ( Name.Length == 0 )
                {
                    Name = sToEMail;
                }

                ADRENTRY[] pDataArray = new ADRENTRY[1];
                pDataArray[0] = new ADRENTRY( 5 );
                pDataArray[0].PropVals[0] = new MapiString( Tags.PR_DISPLAY_NAME_A, Name );
                // Recipient type 1 is MAPI_TO, a To recipient.
                pDataArray[0].PropVals[1] = new MapiInt32( Tags.PR_RECIPIENT_TYPE, 1 );
                pDataArray[0].PropVals[2] = new MapiString( Tags.PR_ADDRTYPE_A, "SMTP" );
                pDataArray[0].PropVals[3] = new MapiString( Tags.PR_EMAIL_ADDRESS_A, sToEMail );
                if ( entry != null )
                    pDataArray[0].PropVals[4] = new MapiBinary( Tags.PR_ENTRYID, entry.ab );
                else
                    pDataArray[0].PropVals[4] = new MapiBinary( Tags.PR_ENTRYID, new byte[0] );

                hr = oMessage.ModifyRecipients( Message.FLAGS.MODRECIP_ADD, pDataArray);

                // Properties are written one per SetProps call, reusing the one-element array; the
                // problems output is not inspected.
                Value[] pProp = new Value[1];
                pProp[0] = new MapiString( Tags.PR_SUBJECT_A, sSubject);
                hr = oMessage.SetProps( pProp, out problems );

                pProp[0] = new MapiString( Tags.PR_BODY_A, sBody );
                hr = oMessage.SetProps( pProp, out problems );

                // Tells the store which folder receives the message once it has been sent.
                pProp[0] = new MapiBinary( Tags.PR_SENTMAIL_ENTRYID, eIdSentFolder );
                hr = oMessage.SetProps( pProp, out problems );

                pProp[0] = new MapiBoolean( Tags.PR_READ_RECEIPT_REQUESTED, true );
                hr = oMessage.SetProps( pProp, out problems );

                // KEEP_OPEN_READWRITE keeps the message object usable after saving, which
                // SubmitMessage needs next.
                hr = oMessage.SaveChanges( MAPIProp.FLAGS.KEEP_OPEN_READWRITE );

                // Send Message
                hr = oMessage.SubmitMessage( Message.FLAGS.FORCE_SUBMIT );

                // The result depends on SubmitMessage alone. An exception in an earlier step
                // propagates to the caller after the finally block has released what was opened.
                if ( hr == Error.SUCCESS )
                    return true;
                else
                    return false;
            }
            finally
            {
                // Releases every object still held; pTable and objEntry are normally null already
                // because they were cleared right after use.
                if( pTable != null )
                {
                    ((IUnknown)pTable).Dispose();
                    pTable = null;
                }

                if( objEntry != null )
                {
                    ((IUnknown)objEntry).Dispose();
                    objEntry = null;
                }

                if ( oOutboxFolder != null )
                {
                    ((IUnknown)oOutboxFolder).Dispose();
                    oOutboxFolder = null;
                }

                if ( msgStore != null )
                {
                    ((IUnknown)msgStore).Dispose();
                    msgStore = null;
                }

                if ( oMessage != null )
                {
                    ((IUnknown)oMessage).Dispose();
                    oMessage = null;
                }

                if ( ab != null )
                {
                    ((IUnknown)ab).Dispose();
                    ab = null;
                }
            }
        }
        /// <summary>
        /// Resolves a typed name to records of name, mail and mobile number. Returns null when not
        /// connected, when the address book cannot be opened, or on any exception. A resolve that
        /// neither succeeds nor is ambiguous returns the single empty entry set up below.
        /// </summary>
        public string[][] ResolveName( string _Name, IntPtr _Handle )
        {
            Error hr;

            // Open MAPI message Address Book
            IAddrBook ab = null;
            string[][] RetVal = new string[1][];
            RetVal[0] = new string[ 0 ];

            if(!MapiConnected) return null;

            try
            {
                hr = session.OpenAddressBook(
                    IntPtr.Zero, // no UI
                    Guid.Empty,		// no interface specified
                    0,
                    out	ab);

                if(hr != Error.SUCCESS)
                {
                    ((IUnknown)ab).Dispose();
                    return null;
                }

                ADRENTRY[] input = new ADRENTRY[1];
                input[0] = new ADRENTRY( 3 );
                input[0].PropVals[0] = new MapiString( Tags.PR_DISPLAY_NAME_A, _Name );
                input[0].PropVals[1] = new MapiString( Tags.PR_EMAIL_ADDRESS_A, "" );
                input[0].PropVals[2] = new MapiString( Tags.PR_MOBILE_TELEPHONE_NUMBER_A, "" );
                // The first attempt passes no flags, so the user sees no dialog when the name is
                // unique.
                hr = ab.ResolveName(_Handle, 0, null, ref input);	// no address list

                // An ambiguous name is resolved again with the DIALOG flag so the user picks an
                // entry. This request drops the mail slot and asks only for the mobile number.
                if ( hr == Error.AmbiguousRecip )
                {
                    input = new ADRENTRY[1];
                    input[0] = new ADRENTRY( 2 );
                    input[0].PropVals[0] = new MapiString( Tags.PR_DISPLAY_NAME_A, _Name );
                    input[0].PropVals[1] = new MapiString( Tags.PR_MOBILE_TELEPHONE_NUMBER_A, "" );
                    hr = ab.ResolveName(_Handle, AddrBook.FLAGS.DIALOG, null, ref input);
                }

                // Only a successful resolve produces records. Because NormalizeAddressEntries
                // keeps only entries with a mobile number, a match without one yields an empty
                // array.
                if(hr == Error.SUCCESS)
                {
                    ENTRYID[] eidArray = GetEntryIdsFromABEntries( input );
                    RetVal = NormalizeAddressEntries(eidArray);
                }

                ((IUnknown)ab).Dispose();
                ab = null;

                return RetVal;
            }
            catch(Exception)
            {
                // The catch also releases the address book, since the try block releases it only
                // on its normal paths.
                if ( ab != null ) ((IUnknown)ab).Dispose();
                return null;
            }
        }

        /// <summary>
        /// Shows the modal address-book dialog with one To well and returns the chosen recipients
        /// as name, mail and mobile records; recipients without a mobile number are dropped.
        /// </summary>
        public string[][] GetMapiRecipients( IntPtr _Handle, string sCaption, string sDestWellsTitle )
        {
            Error hr;

            // Open MAPI message Address Book
            IAddrBook ab = null;
            string[][] RetVal = null;

            // Unlike ResolveName, this returns an empty array rather than null when not connected.
            if(!MapiConnected) return new string[0][];

            try
            {
                hr = session.OpenAddressBook(
                    System.IntPtr.Zero, // no UI
                    Guid.Empty,		// no interface specified
                    0,
                    out	ab);

                // An empty list goes in, so the dialog starts without preselected recipients;
                // Address fills it by reference with the chosen entries.
                ADRENTRY[] eidArray = new ADRENTRY[ 0 ];

                ADRPARM ap = new ADRPARM();

                ap.Caption = sCaption;
                ap.Flags = (ADRPARM.FLAGSS.DIALOG_MODAL | ADRPARM.FLAGSS.RESOLVE);
                // DestFields, DestComp and DestTitles all describe a single destination well
                // labelled "TO:".
                ap.DestFields = 0x01;
                ap.DestComp = new ADRPARM.DESTCOMPS[1];
                ap.DestWellsTitle = sDestWellsTitle;
                ap.DestTitles = new string[1]{"TO:"};

                hr = ab.Address( _Handle, ref ap, ref eidArray);

                RetVal = NormalizeAddressEntries(GetEntryIdsFromABEntries( eidArray ));

                return RetVal;
            }
            catch( Exception exc )
            {
                // Any failure, including one inside NormalizeAddressEntries, shows the exception
                // text in a message box and returns null.
                MessageBox.Show( "Es ist ein Fehler bei der Aufschlüsselung der Daten erfolgt.\r\n" + exc.ToString() );
                return null;
            }
            finally
            {
                if ( ab != null )
                {
                    ((IUnknown)ab).Dispose();
                }
            }
        }

        /// <summary>
        /// Gets the EntryIds from a ADRENTRY list
        /// </summary>
        /// <param name="abe"></param>
        /// <returns></returns>
        private ENTRYID[] GetEntryIdsFromABEntries( ADRENTRY[] abe )
        {
            ENTRYID[] RetVal = new ENTRYID[ abe.Length ];
            for( int i = 0; i < abe.Length; i++ )
            {
                ADRENTRY adre = abe[ i ];

                byte[] eid = null;
                for( int j = 0; j < adre.PropVals.Length; j++ )
                {
                    if ( adre.PropVals[j].PropTag == Tags.PR_ENTRYID )
                    {
                        eid = ((MapiBinary)adre.PropVals[j]).Value;
                        break;
                    }
                }

                if ( eid != null )
                {
                    RetVal[ i ] = ENTRYID.Create( eid );
                }
                else
                {
                    RetVal[ i ] = null;
                }
            }

            return RetVal;
        }

        /// <summary>
        /// Opens each address book entry, collects name, mail address and mobile number, and
        /// expands distribution lists. Returns null when not connected and an empty array when the
        /// address book cannot be opened. An error while reading the entries is thrown to the caller.
        /// </summary>
        private string[][] NormalizeAddressEntries( ENTRYID[] eids )
        {
            Error hr;
            // Open MAPI message Address Book
            IAddrBook ab = null;
            IUnknown entry = null;
            IMailUser mu = null;

            ArrayList RetVal = new ArrayList();

            if(!MapiConnected) return null;

            try
            {
                // The recursive call for a distribution list opens its own address book here as
                // well.
                hr = session.OpenAddressBook(
                    System.IntPtr.Zero, // no UI
                    Guid.Empty,		// no interface specified
                    0,
                    out	ab);

                if(hr != Error.SUCCESS)
                {
                    ((IUnknown)ab).Dispose();
                    return new string[0][];
                }

                // Each non-null id is opened and adds at most one record of its own.
                for (int i=0;i<eids.Length;i++)
                {
                    if (eids[i] != null)
                    {
                        ENTRYID eid = eids[ i ];
                        // Record layout: [0] name, [1] mail address, [2] mobile number.
                        // Receiver.ResolveNamesFromOutlook reads indexes 0 and 2.
                        string[] rec = new string[3];

                        MAPI.TYPE t;
                        hr = ab.OpenEntry(eid, Guid.Empty, AddrBook.FLAGS.BEST_ACCESS, out t, out entry);

                        if (hr == Error.SUCCESS)
                        {
                            if (entry != null)
                            {
                                if (t == MAPI.TYPE.MAILUSER)
                                {
                                    mu = (IMailUser)entry;

                                    Tags[] tags = new Tags[]
                                    {
                                        Tags.PR_GIVEN_NAME_A, // Vorname
                                        Tags.PR_SURNAME_A, // Nachname
                                        Tags.PR_SMTP_ADDRESS_A, // SMTP-Mail
                                        Tags.PR_EMAIL_ADDRESS_A, // EMail
                                        Tags.PR_MOBILE_TELEPHONE_NUMBER_A // Handy
                                    };
                                    Value[] val = new Value[0];
                                    hr = mu.GetProps( tags, 0, out val );

                                    if ( val.Length > 0 )
                                    {
                                        for( int j = 0; j < val.Length; j++ )
                                        {
                                            // 0x01040003 serves only as a marker meaning no string
                                            // was read for this value. Values that are neither
                                            // MapiString nor MapiUnicode keep it and, like empty
                                            // strings, are skipped below.
                                            Tags t1 = (Tags)0x01040003;
                                            string strVal = "";
                                            if ( val[j].GetType() == typeof( MapiString ) )
                                            {
                                                t1 = ((MapiString)val[j]).PropTag;
                                                strVal = ((MapiString)val[j]).Value;
                                            }
                                            if ( val[j].GetType() == typeof( MapiUnicode ) )
                                            {
                                                t1 = ((MapiUnicode)val[j]).PropTag;
                                                strVal = ((MapiUnicode)val[j]).Value;
                                            }

                                            if ( t1 != (Tags)0x01040003 && strVal.Length > 0 )
                                            {
                                                switch( t1 )
                                                {
                                                    case Tags.PR_EMAIL_ADDRESS_A:
                                                    case Tags.PR_EMAIL_ADDRESS_W:
                                                    case Tags.PR_SMTP_ADDRESS_A:
                                                    case Tags.PR_SMTP_ADDRESS_W:
                                                    {
                                                        // The first value containing "@" wins. An address
                                                        // without "@" never fills the slot, and a later
                                                        // address cannot replace an earlier one.
                                                        if ( strVal.IndexOf( "@" ) != -1 && rec[1] == null )
                                                            rec[ 1 ] = strVal;
                                                    }
                                                    break;
                                                    case Tags.PR_SURNAME_A:
                                                    case Tags.PR_SURNAME_W:
                                                    {
                                                        rec[0] = rec[0] + strVal;
                                                    }
                                                    break;
                                                    case Tags.PR_GIVEN_NAME_A:
                                                    case Tags.PR_GIVEN_NAME_W:
                                                    {
                                                        // The name is built correctly in either order. Given
                                                        // name "X" then surname "Y" gives "X " and then "X
                                                        // Y". A missing surname leaves the trailing space,
                                                        // as in "X ".
                                                        rec[0] = strVal + " " + rec[0];
                                                    }
                                                    break;
                                                    // Only the ANSI mobile tag is matched, which is the
                                                    // one requested above.
                                                    case Tags.PR_MOBILE_TELEPHONE_NUMBER_A:
                                                    {
                                                        rec[ 2 ] = strVal;
                                                    }
                                                    break;
                                                };
                                            }
                                        }
                                    }

                                    ((IUnknown)mu).Dispose(); mu = null; entry = null;
                                }
                                else if ( t == MAPI.TYPE.DISTLIST )
                                {
                                    // A distribution list contributes the records of its members
                                    // instead of its own; its rec gets no mobile number and so is
                                    // not added below.
                                    IDistList dl = (IDistList)entry;
                                    IMAPITable oTable = null;

                                    try
                                    {
                                        dl.GetContentsTable( IMAPIContainer.FLAGS.NONE, out oTable );
                                        int rows = 0;

                                        oTable.GetRowCount( out rows );

                                        ENTRYID[] entries = new ENTRYID[ rows ];
                                        // Rows are read one at a time, and entries[j - 1] holds
                                        // row j. A member row without PR_ENTRYID leaves a null
                                        // that the recursive call skips.
                                        for( int j = 1; j <= rows; j++ )
                                        {
                                            Value[,] val;
                                            oTable.QueryRows( 1, 0, out val );

                                            // val has one row, so val.Length is the column count.
                                            // For example, a 1 by 3 result gives k from 0 to 2.
                                            for( int k = 0; k < val.Length; k++ )
                                            {
                                                if ( val[0, k].PropTag == Tags.PR_ENTRYID )
                                                {
                                                    entries[ j - 1 ] = ENTRYID.Create( ((MapiBinary)val[0, k]).Value );
                                                }
                                            }
                                        }

                                        // The members of the distribution list are normalised
                                        // recursively, and their records join this call's records.
                                        RetVal.AddRange( NormalizeAddressEntries(entries) );
                                    }
                                    finally
                                    {
                                        if ( oTable != null )
                                        {
                                            ((IUnknown)oTable).Dispose();
                                        }
                                        if ( dl != null )
                                        {
                                            ((IUnknown)dl).Dispose();
                                            // Clearing entry keeps the dispose after this block
                                            // and the one in the outer finally from releasing the
                                            // list again.
                                            entry = null;
                                        }
                                    }
                                }
                            }
                        }

                        // A record is returned only when it has a mobile number, so mail-only
                        // contacts are dropped.
                        if ( rec[2] != null && rec[2].Length > 0 )
                            RetVal.Add( rec );

                        // Releases opened entries that were neither a mail user nor a distribution
                        // list, and entries returned by an open that did not succeed.
                        if ( entry != null )
                            ((IUnknown)entry).Dispose();
                        entry = null;
                    }
                }
            }
            finally
            {
                if ( ab != null )
                    ((IUnknown)ab).Dispose();

                if ( entry != null )
                    ((IUnknown)entry).Dispose();

                if ( mu != null )
                    ((IUnknown)mu).Dispose();
            }

            // Converts the collected records to string[][]; with no records, this is an empty
            // array.
            return (string[][])RetVal.ToArray( typeof( string[] ) );
        }

        /// <summary>
        /// Its body is empty, so calling it has no effect.
        /// </summary>
        public void ForceSendMails()
        {
        }
    }
}
