/*
 * Sends a reply to a gateway mail to an external program instead of Outlook. BindEvents hooks
 * Reply on one item together with the recipient parsed from its subject. The reply handler then
 * discards Outlook's reply and starts the program with that recipient. FreeEvents must be called
 * before binding another item, since only the last bound item is remembered and unhooked.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Text;
namespace MiviTecAddin
{
    public class MailItemHandler
    {
        public Outlook.ItemEvents_Event mailEvents;
        public string RunPath;
        public string ExecFileName;
        public string _recip;
        public MailItemHandler()
        {
            mailEvents = null;
            RunPath = string.Empty;
            ExecFileName = string.Empty;
        }
        /// <summary>
        /// Hooks Reply of the selected gateway mail; a reply to it goes to that recipient.
        /// </summary>
        public void BindEvents(Outlook.ItemEvents_Event mailItem, string recip)
        {
            mailEvents = mailItem;
            _recip = recip;
            mailEvents.Reply += mailEvents_Reply;
        }
        /// <summary>
        /// Unhooks the bound mail, if any.
        /// </summary>
        public void FreeEvents()
        {
            if (mailEvents != null)
            {
                mailEvents.Reply -= mailEvents_Reply;
                mailEvents = null;
            }
        }
        void mailEvents_Reply(object Response, ref bool Cancel)
        {
            string arguments;
            System.Diagnostics.ProcessStartInfo ZALLADEX;
            try
            {
                // The install path and program name are read from the registry on the first reply
                // and cached; an empty value is read again on the next reply.
                if (RunPath.Length == 0)
                    RunPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Dalmemex\ZALLADEX\", "INSTALLPATH", "");
                if (ExecFileName.Length == 0)
                    ExecFileName = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Dalmemex\ZALLADEX\", "EXECFILE", "");
                // The recipient goes out as one quoted argument: Recip=12345 stays unchanged, and
                // "Recip=a b" is wrapped in quotes.
                arguments = QuoteArgument(@"Recip=" + _recip);
                ZALLADEX = new System.Diagnostics.ProcessStartInfo(RunPath + ExecFileName, arguments);
                ZALLADEX.WorkingDirectory = RunPath;
                (Response as Outlook.MailItem).Delete();
                // The reply item Outlook created is deleted before the program starts, and Cancel
                // stops Outlook from opening it. On failure Cancel is left unchanged and the error
                // is shown.
                System.Diagnostics.Process.Start(ZALLADEX);
                Cancel = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                if (ex.InnerException != null)
                    MessageBox.Show(ex.InnerException.ToString());
            }

        }
        /// <summary>
        /// Quotes by the usual Windows command-line parsing rules. The argument is returned as is
        /// when it is non-empty and has no whitespace or quotes. Otherwise it is wrapped in quotes,
        /// with backslashes doubled only before a quote or the closing quote, and an empty argument
        /// becomes "". For example, a\"b becomes "a\\\"b".
        /// </summary>
        private static string QuoteArgument(string arg)
        {
            if (arg.Length > 0 && arg.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0)
                return arg;
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in arg)
            {
                if (c == '\\') { backslashes++; continue; }
                if (c == '"') sb.Append('\\', backslashes * 2 + 1);
                else sb.Append('\\', backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }
    }
}
