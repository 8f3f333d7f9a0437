/*
 * Holds one message recipient as a display name plus a mobile number. The values come either from
 * typed text such as "Office (0171 5)" through Parse, or from an address book through
 * MapiWrapper.ResolveName or an OExpressWrapper lookup. Every method here that stores a non-empty
 * number passes it through NormalizeMobileNumber, which strips separators and may add
 * UserRegOptions.Current.LandPrefix. FillTextBox then appends the recipient to a RichTextBox and
 * records the character range it occupies.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace MiviTec
{
    public class Receiver
    {
        public string   Name;
        public string   MobileNr;
        /// <summary>
        /// Set only by FillTextBox: the text length before and after this receiver was appended, so
        /// EndPos minus StartPos is the length of its text.
        /// </summary>
        public int      StartPos;
        public int      EndPos;
        /// <summary>
        /// True after the parameterless constructor and false (the field default) after the
        /// two-argument one; the resolve methods overwrite it.
        /// </summary>
        public bool     Resolved;

        public Receiver()
        {
            Name = "";
            MobileNr = "";
            Resolved = true;
        }

        public Receiver( string sName, string sMobileNr )
        {
            Name = sName;
            MobileNr = sMobileNr;
            NormalizeMobileNumber();
        }

        public void Parse( string sInput )
        {
            if ( sInput == null || sInput.Trim().Length == 0 )
                return;

            sInput = sInput.Trim();

            int startIdx = sInput.IndexOf("(");
            int endIdx = sInput.LastIndexOf(")");

            // Handles a leading name followed by "(". For "Office (0049 171 5)", startIdx is 7 and
            // Name becomes "Office". The number part "0049 171 5" starts with "00" and becomes
            // "+49 171 5", and normalisation then yields "+491715".
            if ( startIdx > 0 && !sInput.StartsWith( "+" ) && ! Char.IsDigit( sInput[ 0 ] ) )
            {
                Name = sInput.Substring(0, startIdx).Trim();
                string number = "";

                if ( endIdx > 0 && endIdx > startIdx )
                {
                    number = sInput.Substring(startIdx + 1, endIdx - startIdx - 1).Trim();
                }
                else
                {
                    // Without a closing parenthesis, everything after "(" is taken as the number.
                    number = sInput.Substring(startIdx + 1);
                }

                if ( number.StartsWith( "+" ) )
                {
                    MobileNr = number;
                }
                else if ( number.StartsWith( "00" ) )
                {
                    MobileNr = "+" + number.Substring(2);
                }
                else
                {
                    MobileNr = number;
                }
            }
            else if ( sInput.StartsWith( "+" ) || Char.IsDigit( sInput[ 0 ] ) )
            {
                Name = "";
                MobileNr = sInput;
            }
            else if ( sInput.StartsWith( "(" ) )
            {
                Name = "";
                if ( endIdx > 0 )
                {
                    // Here startIdx is 0, so a length of endIdx reaches through the closing
                    // parenthesis; NormalizeMobileNumber strips it afterwards.
                    MobileNr = sInput.Substring(startIdx + 1, endIdx);
                }
                else
                {
                    MobileNr = sInput.Substring(startIdx + 1);
                }
            }
            else 
            {
                // Plain text without a number becomes the name; MobileNr keeps whatever value it
                // already had.
                Name = sInput;
            }

            NormalizeMobileNumber();
        }

        /// <summary>
        /// Null or empty numbers are left as they are. Spaces, hyphens and parentheses are removed
        /// first, so separators do not disturb the prefix checks below.
        /// </summary>
        private void NormalizeMobileNumber()
        {
            if ( MobileNr == null || MobileNr.Length == 0 )
                return;

            MobileNr = MobileNr.Replace( " ", "" );
            MobileNr = MobileNr.Replace( "-", "" );
            MobileNr = MobileNr.Replace( "(", "" );
            MobileNr = MobileNr.Replace( ")", "" );

            // When AppRegOptions.Current.IsPro is set, a number not starting with "00", "+" or "4"
            // gets LandPrefix in front, which replaces a single leading "0". For example, "0171"
            // becomes LandPrefix + "171".
            if ( AppRegOptions.Current.IsPro )
            {
                if ( MobileNr.StartsWith( "00" ) || MobileNr.StartsWith( "+" ) || MobileNr.StartsWith( "4" ) )
                {
                    /// leave it
                }
                else
                {
                    if ( MobileNr.StartsWith( "0" ) )
                    {
                        MobileNr = UserRegOptions.Current.LandPrefix + MobileNr.Substring( 1 );
                    }
                    else
                    {
                        MobileNr = UserRegOptions.Current.LandPrefix + MobileNr;
                    }
                }
            }

            // A zero right after "+" and two digits is dropped, so "+490171" becomes "+49171". The
            // next check does the same after "00" and two digits, turning "00490171" into
            // "0049171".
            if ( MobileNr.StartsWith( "+" ) && MobileNr.Length > 3 && MobileNr[ 3 ] == '0' )
            {
                MobileNr = MobileNr.Remove( 3, 1 );
            }
            if ( MobileNr.StartsWith( "00" ) && MobileNr.Length > 4 && MobileNr[ 4 ] == '0' )
            {
                MobileNr = MobileNr.Remove( 4, 1 );
            }
        }

        /// <summary>
        /// Returns an empty array and sets Resolved false when the lookup returns nothing.
        /// Otherwise it returns extra Receivers for every match after the first, or null when there
        /// are none.
        /// </summary>
        public Receiver[] ResolveNamesFromOutlook( mapi_samples.MapiWrapper mw, Form parent )
        {
            string[][] aResult = mw.ResolveName( Name.Trim(), parent.Handle );

            if ( aResult == null || aResult.Length == 0 )
            {
                Resolved = false;
                return new Receiver[ 0 ];
            }

            ArrayList m_NewReceiverList = new ArrayList();
            for ( int i = 0; i < aResult.Length; i++ )
            {
                string[] aEntry = aResult[ i ];

                // ResolveName returns one empty entry when resolution fails without an exception.
                // That entry is skipped here, Resolved keeps its value, and the method returns
                // null.
                if ( aEntry == null || aEntry.Length == 0 )
                    continue;

                // Entries come from NormalizeAddressEntries as name, mail, mobile, so index 2 is
                // the mobile number; empty fields keep the current values.
                if ( i == 0 ) // The first Name Resolution in the list is the one!
                {
                    if( aEntry[0] != null && aEntry[0].Length > 0 )
                    {
                        Name = aEntry[ 0 ];
                    }
                    if ( aEntry[2] != null && aEntry[2].Length > 0 )
                    {
                        MobileNr = aEntry[ 2 ];
                        NormalizeMobileNumber();
                    }

                    Resolved = true;
                }
                else
                {
                    Receiver tempRec = new Receiver( aEntry[ 0 ], aEntry[ 2 ] );
                    tempRec.NormalizeMobileNumber();
                    m_NewReceiverList.Add( tempRec );
                }
            }

            if ( m_NewReceiverList.Count > 0 )
                return (Receiver[])m_NewReceiverList.ToArray( typeof( Receiver ) );
            else
                return null;
        }

        public bool ResolveNamesFromOutlookExpress( OExpressWrapper ow )
        {
            OERecipient oe = ow.ResolveWABName( Name, 0 );

            if ( oe != null && oe.count > 0 && oe.recipient[ 0 ] != null )
            {
                Name = oe.recipient[ 0 ].szName;
                // The string "LEER" from the lookup is treated as no number.
                if ( oe.recipient[ 0 ].szMobileTel == "LEER" )
                    MobileNr = "";
                else
                {
                    MobileNr = oe.recipient[ 0 ].szMobileTel;
                    NormalizeMobileNumber();
                }
                Resolved = true;
                return true;
            }
            Resolved = false;
            return false;
        }

        /// <summary>
        /// Appends "Name (number)", or just whichever of the two is set, and records where the
        /// appended text starts and ends.
        /// </summary>
        public void FillTextBox( RichTextBox rtb )
        {
            StartPos = rtb.Text.Length;

            if ( MobileNr != null && MobileNr.Length > 0 && Name != null && Name.Length > 0 )
            {
                rtb.Text = rtb.Text + Name + " (" + MobileNr + ")";
            }
            else if ( Name != null && Name.Length > 0 )
            {
                rtb.Text += Name;
            }
            else
            {
                rtb.Text += MobileNr;
            }

            EndPos = rtb.Text.Length;
        }

        /// <summary>
        /// Checks only that a number is present, not its format.
        /// </summary>
        public bool HasValidMobileNr()
        {
            if ( MobileNr != null && MobileNr.Length > 0 )
            {
                return true;
            }
            return false;
        }
    }
}
