/*
 * Outlook add-in entry point that connects the host's lifetime calls and ribbon callbacks to the
 * explorer bar, inspector bar and mail handler objects. OnConnection stores the application, and
 * OnStartupComplete builds those objects and subscribes to inspector and explorer events; every
 * handler below assumes that setup has run. Selection and folder changes all pass into DoActions.
 * DoActions shows or hides the bar's buttons and, for a reply mail from the configured gateway
 * address, binds the mail handler to that item. Ribbon callbacks take the current item from the
 * active or last tracked inspector and dispatch on the control Id, with labels, tips and icons
 * read from the language file and image folder. Closing the explorer releases all of it in turn.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using System.Text;
using System.Drawing;

namespace MiviTecAddin
{
    /// <summary>The object for implementing an Add-in.</summary>
    /// <seealso class='IDTExtensibility2' />
    [GuidAttribute("8463C3FF-B16D-4A9A-88B0-C74AE4F4E878"), ProgId("MiviTecAddin.Connect")]
    public partial class Connect : Object, Extensibility.IDTExtensibility2, IRibbonExtensibility
    {
        #region IDTExtensibility2
         /// <summary>
         /// Held for the whole session and set to null only when the explorer closes.
         /// </summary>
         public Outlook.Application applicationObject;
        public MailItemHandler MIH;
        public ExplorerBar ExB;
        public List<string> RestrictedFoldersList;
        /// <summary>
        /// The inspector and explorer event sources are kept in fields so the objects whose events
        /// are hooked stay referenced while the handlers are attached.
        /// </summary>
        public Outlook.InspectorsEvents_Event ieEvent;
        public Outlook.ExplorerEvents_Event exEvent ;
        /// <summary>
        /// Only one inspector bar is tracked at a time; each new inspector replaces it.
        /// </summary>
        public InspectorBar InB;
         public Connect()
        {
            
        }
         public void OnConnection(object application, ext_ConnectMode connectMode,
   object addInInst, ref Array custom)
         {
             applicationObject = (Outlook.Application)application;
             // The host raises OnStartupComplete by itself only for add-ins loaded at startup, so
             // when the add-in is loaded later the setup is run here directly.
             if (connectMode != ext_ConnectMode.ext_cm_Startup)
             {
                 OnStartupComplete(ref custom);
             }
         }
         public void OnDisconnection(
 ext_DisconnectMode disconnectMode, ref Array custom)
         { }
         /// <summary>
         /// Builds the explorer bar, the mail handler and the list of folders where the buttons
         /// stay hidden, then hooks the inspectors' and the explorer's events.
         /// </summary>
         public void OnStartupComplete(ref Array custom)
         {
             try
             {
                 ExB = new ExplorerBar(applicationObject.ActiveExplorer());
                 MIH = new MailItemHandler();
                 // Holds folder display names only, so any folder whose name matches one of these
                 // default folders is treated as restricted, wherever it sits.
                 RestrictedFoldersList = new List<string>();
                 foreach (Outlook.OlDefaultFolders f in new[] { Outlook.OlDefaultFolders.olFolderDeletedItems, Outlook.OlDefaultFolders.olFolderDrafts,
                     Outlook.OlDefaultFolders.olFolderOutbox, Outlook.OlDefaultFolders.olFolderSentMail, Outlook.OlDefaultFolders.olFolderJunk })
                     RestrictedFoldersList.Add(applicationObject.Session.GetDefaultFolder(f).Name);
                 ieEvent = (Outlook.InspectorsEvents_Event)applicationObject.Inspectors;
                 ieEvent.NewInspector += Inspectors_NewInspector;
                 // Only the explorer active at startup is hooked, and its Close handler tears the
                 // whole add-in down.
                 exEvent = (Outlook.ExplorerEvents_Event)applicationObject.ActiveExplorer();
                 exEvent.SelectionChange += Connect_SelectionChange;
                 exEvent.FolderSwitch += Connect_FolderSwitch;
                 exEvent.Close += Connect_Close;
             }
             catch (Exception ex)
             {
                 // Logging needs the options held by the explorer bar, so a failure before or
                 // inside its construction is not logged.
                 if (ExB != null && ExB._AddinOptions != null)
                     Tools.Logger.Current.Log("OnStartupComplete: " + ex.ToString(), ExB._AddinOptions.UseDebug);
             }
         }
         public void OnAddInsUpdate(ref Array custom) { }
         public void OnBeginShutdown(ref Array custom) { }
         #endregion
        #region Events
         void Connect_Close()
         {
             // Each teardown block has its own empty catch, so a COM failure in one part still
             // lets the following parts be released.
             try
             {
                 if (InB != null)
                 {
                     // Events are unhooked before controls are removed and references dropped, so
                     // no handler runs against a half-released bar.
                     InB.FreeEvent();
                     InB.RemoveControls();
                     InB.CBBList = null;
                     InB.CBBE = null;
                     InB._IEvent = null;
                     InB._CB = null;
                     InB.oOwner = null;
                     InB._Inspe = null;
                     InB = null;
                 }
             }
             catch { }
             try
             {
                 if (ExB != null)
                 {
                     ExB.FreeEvent();
                     //removing controles
                     ExB.RemoveControls();
                     ExB.CBBList = null;
                     ExB.CBBE = null;
                     ExB._CB = null;
                     ExB.oOwner = null;
                     ExB._Explo = null;
                     ExB = null;
                 }
             }
             catch { }
             if (MIH != null)
             {
                 MIH.FreeEvents();
                 MIH = null;
             }
             if (ieEvent != null) ieEvent = null;
             if (exEvent != null) exEvent = null;
             applicationObject = null;
             // With every reference dropped, the forced collection lets the runtime release the
             // COM wrappers now instead of at a later collection.
             GC.Collect();
         }
         void Inspectors_NewInspector(Outlook.Inspector Inspector)
         {
             //uses constructor of inspectorbar class----
             if (ExB.Enabled)
             {
                 try
                 {
                     // Inspectors opened while a notes folder is current get no bar; the check
                     // uses the explorer's folder, not the inspector's item.
                     if (applicationObject.ActiveExplorer().CurrentFolder.DefaultItemType != Outlook.OlItemType.olNoteItem)
                     {
                         // The previous bar's events are released before it is replaced, since
                         // only the newest inspector is kept.
                         if (InB != null) InB.FreeEvent();
                        
                         InB = new InspectorBar(Inspector,ExB._AddinOptions,ExB.RunPath,ExB.ExecFileName);
                     }
                 }
                 catch { if (InB != null) InB.FreeEvent(); }
             }
         }
         /// <summary>
         /// Called with the single selected item or with null; null or a restricted folder hides
         /// the buttons, and anything else shows them for that item.
         /// </summary>
         private void DoActions(object selection)
         {
             try
             {
                 //entfernt item events für emailhandler am anfang---------
                 MIH.FreeEvents();
                 // The previous selection's mail binding was released just before this, so at most
                 // one mail is hooked at once.
                 string CurrFolder=applicationObject.ActiveExplorer().CurrentFolder.Name;
                 if (RestrictedFoldersList.Contains(CurrFolder) || selection == null)
                 {
                     ExB.SetVisibility(null,false);
                     return;
                 }
                 ExB.SetVisibility(selection, true);
                 if (selection is Outlook.MailItem)
                 {
                     string msgSender = PropertyFinder.GetMessageSenderName((selection as Outlook.MailItem).MAPIOBJECT);
                     string msgSubject = PropertyFinder.GetMessageSubject((selection as Outlook.MailItem).MAPIOBJECT);
                     // Matches subjects containing "aw: sms" in any letter case, from a sender
                     // whose name contains the configured reply address.
                     if (msgSubject.ToLower().Contains("aw: sms") && msgSender.ToLower().Contains(ExB._AddinOptions.eMailToCheck4Reply.ToLower()))
                     {
                         // Takes the text after the first '(' and removes every ')'. For example,
                         // "AW: SMS (12345)" gives "12345". With no '(' IndexOf returns -1, so the
                         // whole trimmed subject is used.
                         string recip=(msgSubject.Trim().Substring(msgSubject.Trim().IndexOf('(') + 1)).Replace(")",String.Empty);
                         //resitriert item events für emailhandler
                         MIH.BindEvents(selection as Outlook.ItemEvents_Event, recip);
                     }
                 }
             }
             catch
             {
                 // On any failure the mail binding is dropped, so no reply handler stays attached.
                 MIH.FreeEvents();
             }
         }
         void Connect_FolderSwitch()
         {
             try
             {
                 string CurrFolder = applicationObject.ActiveExplorer().CurrentFolder.Name;
                 // Only restricted or empty folders are handled here; in any other folder the
                 // buttons are left to the selection handler.
                 if (RestrictedFoldersList.Contains(CurrFolder))
                 {
                     DoActions(null);
                     return;
                 }
                 if (applicationObject.ActiveExplorer().CurrentFolder.Items.Count == 0)
                 {
                     DoActions(null);
                 }
             }
             catch { DoActions(null); }
         }

        void Connect_SelectionChange()
        {
            try
            {
                object selection=null;
                string CurrFolder = applicationObject.ActiveExplorer().CurrentFolder.Name;
                // Zero or several selected items leave selection null, which hides the buttons.
                if (!RestrictedFoldersList.Contains(CurrFolder) && applicationObject.ActiveExplorer().Selection!=null)
                {
                    // Selection indexes start at 1 in Outlook's object model.
                    if (applicationObject.ActiveExplorer().Selection.Count == 1)
                        selection = applicationObject.ActiveExplorer().Selection.Item(1);
                        
                }
                DoActions(selection);
            }
            catch { DoActions(null); }
        }


        #endregion
        #region Ribbon
        /// <summary>
        /// Contacts and appointments get the binary-capable layout only when the options allow
        /// binary messages. Every other ribbon Id gets the default layout.
        /// </summary>
        string IRibbonExtensibility.GetCustomUI(string RibbonID)
        {
            string txt = string.Empty;
            switch (RibbonID)
            {
                case "Microsoft.Outlook.Contact":
                    if (ExB._AddinOptions.CanSendBinaryMessages)
                    {
                        txt = Properties.Resources.RibbonContactUI;
                    }
                    else
                    {
                        txt = Properties.Resources.RibbonDefaultUI;
                    }
                    break;
                case "Microsoft.Outlook.Appointment":
                    if (ExB._AddinOptions.CanSendBinaryMessages)
                    {
                        txt = Properties.Resources.RibbonAppointmentUI;
                    }
                    else
                    {
                        txt = Properties.Resources.RibAppNoBinary;
                    }
                    break;
                default:
                    txt = Properties.Resources.RibbonDefaultUI;
                    break;
            }
            return txt;
        }

        public void OnActionCallback(IRibbonControl control)
        {
            OnActionCallback(control,true);
        }
        /// <summary>
        /// The two-argument form serves toggle callbacks; isPressed is ignored, so both forms
        /// dispatch the same way.
        /// </summary>
        public void OnActionCallback(IRibbonControl control, bool isPressed)
        {
            
            object Selection=null;
            
            if (control == null) MessageBox.Show("control == null");
            if (control.Id == null) MessageBox.Show("control.Id == null");
            if (this.applicationObject == null) MessageBox.Show("this.applicationObject == null");
            // With no active inspector, the item of the last inspector the bar was built for is
            // used; if there is none, Selection stays null and is passed on as is.
            if (this.applicationObject.ActiveInspector() == null)
            {
                if (InB != null && InB._Inspe != null)
                {
                    Selection = InB._Inspe.CurrentItem;
                }

            }
            else
            {
                Selection = this.applicationObject.ActiveInspector().CurrentItem;
                
            }

            // Each known Id goes to its explorer bar action and returns, while unknown Ids do
            // nothing.
            if (control.Id == "btnSendSMS")
            {
                ExB.SendSMSClick(Selection);

                return;
            }
            if (control.Id == "btnSendVCard")
            {
                ExB.SendVCardClick(Selection);
                return;
            }
            if (control.Id == "btnSendReminderAsText")
            {
                ExB.SendReminderAsTextClick(Selection);
                return;
            }
            if (control.Id == "btnSendReminderAsVCal")
            {
                ExB.SendReminderAsVcalClick(Selection);
                return;
            }
            if (control.Id == "btnOptions")
            {

                // If an unregistered user answers Yes, the external program starts with an empty
                // argument and the options are not shown. Answering No opens the options with
                // IsRegistered false.
                bool IsRegistered = ExB.CheckZALLADEXUser();
                if (!IsRegistered)
                {
                    System.Windows.Forms.DialogResult res = MessageBox.Show(ExB._AddinOptions.LF.GetValue("Register", "Default",
                        "Not registered with ZALLADEX. Register now?"), "ZALLADEX", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (res == System.Windows.Forms.DialogResult.Yes)
                    {
                        ExB.RunSMS4OLEXE(string.Empty);
                        return;
                    }
                }
                ExB.DoActionOptions(IsRegistered);

                return;
            }
        }

        /// <summary>
        /// Used to return Button Icons
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public stdole.IPictureDisp GetCustomImage(IRibbonControl control)
        {
            // Icon files are named "L" plus the Id without "btn", and an unknown Id returns null.
            stdole.IPictureDisp retVal = null;
            if (control.Id == "btnSendSMS")
            {
                using (Image img = GetImage("LSendSMS"))
                    retVal = ImageConverter.Convert(img);
            }
            else if (control.Id == "btnSendReminderAsText")
            {
                using (Image img = GetImage("LSendReminderAsText"))
                    retVal = ImageConverter.Convert(img);
            }
            else if (control.Id == "btnSendReminderAsVCal")
            {
                using (Image img = GetImage("LSendReminderAsVCal"))
                    retVal = ImageConverter.Convert(img);
            }
            else if (control.Id == "btnSendVCard")
            {
                using (Image img = GetImage("LSendVCard"))
                    retVal = ImageConverter.Convert(img);
            }
            else if (control.Id == "btnOptions")
            {
                using (Image img = GetImage("LOptions"))
                    retVal = ImageConverter.Convert(img);
            }
            return retVal;
        }
        /// <summary>
        /// Used to return Control Pane Tips
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public string GetCustomScreenTip(IRibbonControl control)
        {
            string retVal = string.Empty;

            // Remove(0, 3) strips the "btn" prefix, so "btnSendSMS" reads the key "SendSMSDis" in
            // the Buttons section, with an empty tip as the default. An Id shorter than three
            // characters throws.
            retVal = ExB._AddinOptions.LF.GetValue(@"Buttons",
                control.Id.Remove(0, 3) + "Dis", "");
            return retVal;
        }
        /// <summary>
        /// Used to return Butotn labels
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public string GetCustomLabel(IRibbonControl control)
        {
            string retVal = string.Empty;
            // Uses the same key as the tip without "Dis", so "btnOptions" reads "Options".
            retVal = ExB._AddinOptions.LF.GetValue(@"Buttons", control.Id.Remove(0, 3), "");
            return retVal;
        }
        public Image GetImage(string ImageTag)
        {
            Image retImage = null;
            try
            {
                // RunPath is concatenated directly, so it must end with a path separator; a
                // missing or unreadable file yields null.
                retImage = Image.FromFile(ExB.RunPath + @"Addin\images\" + ImageTag + ".bmp");
            }
            catch { /* ignore */ }
            return retImage;
        }
        /// <summary>
        /// Derives from AxHost only to reach its protected static GetIPictureDispFromPicture; the
        /// private constructor keeps it from being instantiated.
        /// </summary>
        private class ImageConverter : System.Windows.Forms.AxHost
        {
            private ImageConverter()
                : base(null) // Dummy constuctor
            {
                // Intentionally left blank
            }

            public static stdole.IPictureDisp Convert(Image image)
            {
                return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
            }
        }
        #endregion
    }
}
