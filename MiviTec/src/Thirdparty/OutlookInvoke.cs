/*
 * Sends a System.Net.Mail.MailMessage through a locally installed Outlook over late-bound COM
 * calls instead of SMTP. SendMail resolves the Outlook class by ProgID and creates a mail item. It
 * copies the recipients, subject, body and attachments onto it by reflection, then calls Send.
 * Attachments go through temporary files on disk, which are deleted after sending.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Net.Mail;

namespace MiviTec.Thirdparty
{
    public class OutlookInvoke
    {
        /// <summary>
        /// OutlookInvoke
        /// </summary>
        public OutlookInvoke()
        {
        }

        /// <summary>
        /// Email mit MS-Outlook absenden
        /// </summary>
        /// <param name="mm"></param>
        /// <returns></returns>
        public bool SendMail(MailMessage mm)
        {
            // The version-independent ProgID is tried first; Type.GetTypeFromProgID returns null
            // rather than throwing when it is not registered.
            string progId = "Outlook.Application";
            Type objClassType = null;
            try
            {
                objClassType = Type.GetTypeFromProgID(progId);
            }
            catch
            {
            }
            int iVersion = 12;
            // Falls back to versioned ProgIDs "Outlook.Application.12" up to ".20"; iVersion is
            // incremented after each use, so the break after the ".20" attempt ends the loop.
            while (objClassType == null)
            {
                try
                {
                    objClassType = Type.GetTypeFromProgID(progId + "." + iVersion++);
                }
                catch
                {
                }
                if (iVersion > 20)
                    break;
            }
            if ((objClassType == null))
            {
                try
                {
                    objClassType = Type.GetTypeFromProgID(progId + ".14");
                }
                catch
                {
                }
            }
            if (objClassType != null)
            {
                // Every later call is late-bound through InvokeMember, so no Outlook interop
                // assembly is referenced.
                object objInstance = Activator.CreateInstance(objClassType);
                Type mailType;
                object objMail;

                // CreateItem = 0 = olMailItem
                objMail = objClassType.InvokeMember("CreateItem", BindingFlags.InvokeMethod, null, objInstance, new object[] { 0 });
                mailType = objMail.GetType();
                var recipients = new StringBuilder();

                foreach (var re in mm.To)
                {
                    recipients.Append(re.Address + ";");
                }

                if (recipients.Length > 0)
                    mailType.InvokeMember("To", BindingFlags.SetProperty, null, objMail, new object[] { recipients.ToString() });

                mailType.InvokeMember("Subject", BindingFlags.SetProperty, null, objMail, new object[] { mm.Subject });
                // IsBodyHtml decides whether the text goes into HTMLBody or into the plain Body
                // property.
                if (mm.IsBodyHtml)
                    mailType.InvokeMember("HTMLBody", BindingFlags.SetProperty, null, objMail, new object[] { mm.Body });
                else
                    mailType.InvokeMember("Body", BindingFlags.SetProperty, null, objMail, new object[] { mm.Body });
                
                string filename;
                // Shared 1024-byte copy buffer, reused for every attachment.
                byte[] FileData = new Byte[1024];
                var filenames = new List<string>();
                object attaches = mailType.InvokeMember("Attachments", BindingFlags.GetProperty, null /* no special binding rqmts */, objMail, null);
                var attType = attaches.GetType();

                foreach (Attachment att in mm.Attachments)
                {
                    BinaryWriter bwrite;
                    int bytes;
                    // The temp file is named after att.Name, so an older file with that name is
                    // removed first. Two attachments with the same name map to the same path.
                    filename = Path.Combine(Path.GetTempPath(), att.Name);
                    if (File.Exists(filename))
                        File.Delete(filename);
                    filenames.Add(filename);

                    // Read the attachment and write it to the temp directory.
                    bwrite = new BinaryWriter(File.Create(filename));
                    // Copies the attachment stream from its current position until Read returns 0.
                    do
                    {
                        bytes = att.ContentStream.Read(FileData, 0, FileData.Length);
                        if (bytes > 0)
                            bwrite.Write(FileData, 0, bytes);
                    } while (bytes > 0);
                    bwrite.Close();

                    // Outlook is given the path of the temp file as the source and att.Name as the
                    // display name.
                    attType.InvokeMember("Add", BindingFlags.InvokeMethod, null, attaches, new object[] { filename, 1, 1, att.Name });

                }
                mailType.InvokeMember("Send", BindingFlags.InvokeMethod, null /* no special binding rqmts */, objMail, new object[] { });

                // The temp files are deleted only after Send has returned.
                foreach(var fn in filenames)
                {
                    File.Delete(fn);
                }

                mailType = null;
                objInstance = null;
                return true;
            }
            else
            {
                // Shown when no ProgID could be resolved; the caller then gets false.
                MessageBox.Show("Es wurden kein Microsoft Outlook gefunden.", "Outlook", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }
    }
}
