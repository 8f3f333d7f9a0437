/*
 * Loads button images and converts them for Office command bars. ButtonHandler keeps the command
 * bar it belongs to, its button, the button's event source and a click delegate. GetImage reads a
 * .dib file from an images folder under RunPath. The nested ImageConverter turns a
 * System.Drawing.Image into the IPictureDisp that Office expects. Win32ClipboardAPI declares the
 * user32 clipboard calls and the enhanced-metafile format id.
 */
using System;

using Microsoft.Office.Core;
using System.Windows.Forms;

using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using System.Drawing;
using stdole;

namespace MiviTecAddin
{
    //Handles CommandBarButton
    public partial class ButtonHandler
    {
        public CommandBar _CB;
        public CommandBarButton Btn;
        public _CommandBarButtonEvents_Event CBBE;

        /// <summary>
        /// Matches the Click signature of CommandBarButton; csCommandBar.CheckButton wraps its own
        /// CBBE_Click in this delegate.
        /// </summary>
        public delegate void CBBE_Click(CommandBarButton Ctrl, ref bool CancelDefault);
        public CBBE_Click ClickHandler;
        /// <summary>
        /// Joined to "Addin\\images\\" with no separator added, so it must end in a backslash:
        /// "C:\\App\\" plus tag "Options" gives "C:\\App\\Addin\\images\\Options.dib".
        /// </summary>
        public string RunPath;
        public ButtonHandler(CommandBar CB, string runPath)
        {
            _CB = CB;
            RunPath = runPath;
        }


        #region Custom Bitmap
        /// <summary>
        /// Create Bitmap
        /// </summary>
        /// <param name="ImageTag"></param>
        /// <returns></returns>
        public Image GetImage(string ImageTag)
        {
            Image EmbeddedPict = null;
            try
            {
                EmbeddedPict = Image.FromFile(RunPath + "Addin\\images\\" + ImageTag + ".dib", true);
            }
            catch { ;}
            // Null when the file is missing or unreadable, because the catch swallows every error;
            // callers must accept a null image.
            return EmbeddedPict;
        }
        /// <summary>
        /// Convert Bitmap to imagelist
        /// </summary>
        private class ImageConverter : System.Windows.Forms.AxHost
        {
            /// <summary>
            /// Hide constructor
            /// </summary>
            private ImageConverter()
              : base(null)
            {
                ;
            }
            /// <summary>
            /// Convert
            /// </summary>
            /// <param name="image"/>
            /// <returns></returns>
            public static stdole.IPictureDisp Convert(System.Drawing.Image image)
            {
                // Subclassing AxHost is only a way to reach its protected static
                // GetIPictureDispFromPicture; the private constructor keeps instances from being
                // created.
                return (IPictureDisp)
                GetIPictureDispFromPicture(image);
            }

        }
        #endregion
    }
    //Win32 clipboard functions
    public class Win32ClipboardAPI
    {
        public static uint CF_ENHMETAFILE = 14;

        /// <summary>
        /// Win32 requires OpenClipboard to succeed before EmptyClipboard or SetClipboardData, and
        /// CloseClipboard to release it afterwards.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool OpenClipboard(IntPtr hWndNewOwner);



        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool EmptyClipboard();

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool CloseClipboard();


    }
}
