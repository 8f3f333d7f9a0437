using System;
using System.Collections.Generic;

using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;


namespace MiviTecAddin
{
    /// <summary>
    /// Base class for CommandBars
    /// </summary>
    public class csCommandBar
    {
        //Describes the Barowner
        public enum BarOwner
        {
            Inspector ,
            Explorer 
        }

        #region Members
        // bOwner is Inspector or Explorer
        public BarOwner bOwner;
        public object oOwner;

        //ZALLADEX Properties from registry
        public string RunPath;
        public string ExecFileName;

        //current AddinOptions
        public AddinOptions _AddinOptions;

        // The commandbar
        public CommandBar _CB;

        //List of all buttons on current Commandbar
        public List<ButtonHandler> CBBList;
      
        //Use if CommandBar Buttons should be create on runtime
        public _CommandBarButtonEvents_Event CBBE;

        //Must be set to true initialy
        public bool Enabled = true;
        #endregion

        #region csCommandBar
        /// <summary>
        /// Standard constructor for Inspector CommandBar
        /// </summary>
        /// <param name="Inspe"></param>
        /// <param name="rPath"></param>
        /// <param name="efName"></param>
        /// <param name="aO"></param>
        public csCommandBar(Inspector Inspe, string rPath, string efName,AddinOptions aO)
        {
            oOwner = Inspe;
            bOwner = BarOwner.Inspector;
            RunPath = rPath;
            ExecFileName = efName;
            _AddinOptions = aO;
            CBBList = new List<ButtonHandler>();
        }
        /// <summary>
        /// Standard constructor for the desktop item
        /// </summary>
        /// <param name="Explo"></param>
        public csCommandBar(Explorer Explo)
        {
            CBBList = new List<ButtonHandler>();
            oOwner = Explo;
            bOwner = BarOwner.Explorer;
            #region Read ZALLADEX Paths
            try
            {
                // Path to SMS4OLGW.exe from registry
                RunPath = (string) Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Dalmemex\\ZALLADEX\\", "INSTALLPATH", "");
                // Execfilename
                ExecFileName = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Dalmemex\\ZALLADEX\\", "EXECFILE", "");

                // if one or both empty, close plugin
                if (String.IsNullOrEmpty(RunPath) || String.IsNullOrEmpty(ExecFileName))
                {
                    MessageBox.Show("ZALLADEX Disabled");
                    // Enabled stays false when either registry value is empty; ExplorerBar then
                    // never builds its command bar, so no buttons exist for this explorer.
                    Enabled = false;
                }
                else
                {
                    object o;
                    try
                    {
                        // read SMS4OLPRO value from registry (1 ZALLADEX) or (0 or not existing SMS4OLlite)
                        o = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Dalmemex\\", "SMS4OLPRO", null);
                        // Any value other than the string "1", including a missing value, is
                        // treated as "0", so the options object always receives either "0" or "1".
                        if (o == null || o.ToString() != "1")
                        {
                            o = "0";
                        }
                        // Options are only created on this path; if this line is skipped or
                        // throws, _AddinOptions stays null and any later use of it fails.
                        _AddinOptions = new AddinOptions(RunPath, ExecFileName, (string)o);
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show("ZALLADEX Disabled" + ex.ToString());
                        Enabled = false;
                    }
                    
                }
            }
            catch (System.Exception ex)
            {
                // Covers failures reading either registry value, for example missing access
                // rights; the add-in is switched off the same way as for empty values.
                MessageBox.Show("ZALLADEX Disabled" + ex.ToString());
                Enabled = false;
            }
            #endregion
        }


        #endregion


        #region CommandBars
        /// <summary>
        /// Structure for generic Button Handling
        /// </summary>
        /// <param name="Tag"></param>
        /// <param name="NameExtension"></param>
        /// <param name="Visible"></param>
        public void CheckButton(string Tag, string NameExtension, bool Visible)
        {
            ButtonHandler BH = new ButtonHandler(_CB,RunPath);
            // The caption comes from the language file's "Buttons" section keyed by the tag, with
            // the tag as fallback; SetVisibility finds buttons by this same caption, so both must
            // use the same lookup.
            BH.AddButton(_AddinOptions.LF.GetValue("Buttons", Tag, Tag),
                            Tag + NameExtension,
                            _AddinOptions.LF.GetValue("Buttons", Tag + "Dis",""),
                            Tag,
                            Visible,new ButtonHandler.CBBE_Click(CBBE_Click));
            // Every button is kept here so RemoveControls and FreeEvent can reach it later; a
            // button left out of this list is never deleted or unhooked.
            CBBList.Add(BH);
        }
        /// <summary>
        /// Remove all buttons and delete CB
        /// </summary>
        public virtual void RemoveControls()
        {
            foreach (ButtonHandler BH in CBBList)
            {
                // Each delete is guarded on its own, so one button that is already gone does not
                // stop the others or the bar from being removed.
                try { ((CommandBarButton)BH.Btn).Delete(); }
                catch {;}
            }
            try { _CB.Delete(); }
            catch { ;}
            
        }
        /// <summary>
        /// free events
        /// </summary>
        public void FreeEvent()
        {
            foreach (ButtonHandler BH in CBBList)
            {
                // Releases each button's click handler; call this before dropping the bar so no
                // event keeps calling into a discarded object.
                BH.FreeEvent();
            }            
        }
        #endregion

        #region Buttons
        /// <summary>
        /// Allback on Buttonclick
        /// </summary>
        /// <param name="Ctrl"></param>
        /// <param name="CancelDefault"></param>
        public void CBBE_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // Options Button
            if (Ctrl.Tag.Contains("Options"))
            {
                // Test if ZALLADEX - User is registered
                bool isLoggedIn = CheckZALLADEXUser();

                // If the user declines to register, the options dialog still opens, with
                // isLoggedIn false.
                if (!isLoggedIn)
                {
                    // Not registered - ask user to register
                    if (System.Windows.Forms.MessageBox.Show(_AddinOptions.LF.GetValue("Register", "Default", "Not registered with ZALLADEX. Register now?"),
                        "ZALLADEX", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
                    {
                        //User hit yes
                        RunSMS4OLEXE(String.Empty);
                    }
                    else
                    {
                        // User hit NO, Show Options
                        DoActionOptions(isLoggedIn);
                    }
                }
                else
                {
                    // User logged in
                    DoActionOptions(isLoggedIn);
                }
            }
            else
            {
                // No options button
                try
                {
                    object currentItem = null;
                    // Frage Item vom Inspector oder Explorer, je nach BarTypr
                    if (bOwner == BarOwner.Inspector)
                    {
                        // An inspector whose CurrentItem is null is replaced with the
                        // application's active inspector, and oOwner keeps that replacement for
                        // later clicks.
                        if (((Microsoft.Office.Interop.Outlook.Inspector)oOwner).CurrentItem == null)
                            oOwner = ((Microsoft.Office.Interop.Outlook.Inspector)oOwner).Application.ActiveInspector();
                        if (((Outlook.Inspector)oOwner).CurrentItem != null)
                            currentItem = ((Microsoft.Office.Interop.Outlook.Inspector)oOwner).CurrentItem;
                    }
                    else
                    {
                        try
                        {
                            // Only a single selected item is sent; with none or several selected,
                            // currentItem stays null and the handlers below get null.
                            if (((Explorer)oOwner).Selection.Count == 1)
                            {
                                // Selection is 1-based in the Outlook object model, so index 1 is
                                // the first selected item.
                                currentItem = ((Explorer)oOwner).Selection.Item(1);
                            }
                        }
                        catch { ;}
                    }

                    // Which Button was hitted ?
                    if (Ctrl.Tag.Contains("SendSMS"))
                    {
                        SendSMSClick(currentItem);
                    }
                    else if (Ctrl.Tag.Contains("SendVCard"))
                    {
                        SendVCardClick(currentItem);
                    }
                    else if (Ctrl.Tag.Contains("SendReminderAsVCal"))
                    {
                        SendReminderAsVcalClick(currentItem);
                    }
                    else if (Ctrl.Tag.Contains("SendReminderAsText"))
                    {
                        SendReminderAsTextClick(currentItem);
                    }
                }
                catch
                {
                    // run Exe without Params
                    RunSMS4OLEXE("");
                }
            }
        }


        #region Visible
        /// <summary>
        /// Visibility distribution for some CommandbarButtons
        /// </summary>
        /// <param name="Item"></param>
        /// <param name="checkItem"></param>
        public void SetVisibility(object Item, bool checkItem)
        {

            bool visVCard = false;
            bool visReminderText = false;
            bool visReminderCal = false;

            if (checkItem)
            {
                // The vCard button is shown only for contacts and only when binary messages are
                // allowed; other item types and checkItem false hide all three item buttons.
                if (_AddinOptions.CanSendBinaryMessages && Item is Outlook.ContactItem)
                {
                    visVCard = true;
                }
                else if (Item is Outlook.AppointmentItem)
                {
                    visReminderText = true;
                    if (_AddinOptions.CanSendBinaryMessages)
                        visReminderCal = true;
                }
            }

            try
            {
                // The button is looked up by its language-file caption, and Visible is written
                // only when it changes; a missing button throws and is skipped.
                if (((CommandBarButton)_CB.Controls[_AddinOptions.LF.GetValue("Buttons", "SendReminderAsText", "SendReminderAsText")]).Visible != visReminderText)
                    ((CommandBarButton)_CB.Controls[_AddinOptions.LF.GetValue("Buttons", "SendReminderAsText", "SendReminderAsText")]).Visible = visReminderText;
            }
            catch { ;}
            // The vCard and vCal buttons are created only when binary messages are allowed, so
            // they are only looked up in that case.
            if (_AddinOptions.CanSendBinaryMessages)
            {
                try
                {
                    if (((CommandBarButton)_CB.Controls[_AddinOptions.LF.GetValue("Buttons", "SendVCard", "SendVCard")]).Visible != visVCard)
                        ((CommandBarButton)_CB.Controls[_AddinOptions.LF.GetValue("Buttons", "SendVCard", "SendVCard")]).Visible = visVCard;
                }
                catch { ;}
                try
                {

                    if (((CommandBarButton)_CB.Controls[_AddinOptions.LF.GetValue("Buttons", "SendReminderAsVCal", "SendReminderAsVCal")]).Visible != visReminderCal)
                        ((CommandBarButton)_CB.Controls[_AddinOptions.LF.GetValue("Buttons", "SendReminderAsVCal", "SendReminderAsVCal")]).Visible = visReminderCal;
                }
                catch { ;}
            }    

        }
        #endregion

        #region Options

        /// <summary>
        /// Virtual method to call Outlook Options form
        /// </summary>
        /// <param name="isLoggedIn"></param>
        public virtual void DoActionOptions(bool isLoggedIn)
        {
            // Dummy for Standard command bar
        }

        #endregion

        #region SendSMS

        /// <summary>
        /// Processes outlook item to ZALLADEX - Gateway
        /// </summary>
        /// <param name="Item"></param>
        public void SendSMSClick(object Item)
        {
            string CaseText = string.Empty;
            if (Item is Outlook.ContactItem)
            {
                try
                {
                    ContactItem contact = Item as ContactItem;
                    // A contact without a mobile number leaves CaseText empty, so the program
                    // starts with no arguments.
                    if (contact.MobileTelephoneNumber != null)
                        if (contact.MobileTelephoneNumber.Length > 0)
                        {
                            // Send sms to contacts mobile number
                            CaseText = "Recip=\"" + contact.MobileTelephoneNumber.Replace("\"", "") + "\"";
                        }
                    contact = null;
                }
                catch { ;}
            }
            else if (Item is Outlook.NoteItem)
            {
                NoteItem note = Item as NoteItem;
                // Write note to textfile
                CaseText = "Textpath=" + WriteToTextfile(note.Subject + "\r\n" + note.Body);
                note = null;
                
            }
            else if (Item is Outlook.TaskItem)
            {
                TaskItem task = Item as TaskItem;
                // Änderung 24.07.2007 vorher subject + body - nur body senden
                // old version sent subject + body - now sends only body
                // Write task to textfile
                CaseText = "Textpath=" + WriteToTextfile(task.Body);
                task = null;
            }
            else if (Item is Outlook.JournalItem)
            {
                JournalItem journal = Item as JournalItem;
                // Write Journal to textfile
                CaseText = "Textpath=" + WriteToTextfile(journal.Subject + "\r\n" + journal.Body);
                journal = null;
            }

            //Run ZALLADEX.exe with processed parameter
            RunSMS4OLEXE(CaseText);
        }
        #endregion

        #region SendVCard

        /// <summary>
        /// Processes Outlook item to vCard Textfile afterwards
        /// run ZALLADEX.exe with Recip="vcardmobileno"
        /// </summary>
        /// <param name="Item"></param>
        public void SendVCardClick(object Item)
        {
            try
            {
                // create tempfile
                string vCardpath = System.IO.Path.GetTempPath() + "vC" + DateTime.Now.Ticks + ".txt";
                _AddinOptions.SaveNewVCard(Item as ContactItem, vCardpath);
                string CaseText = "vCard=\"" + vCardpath + "\"";
                // A recipient is added only when a preferred mobile number is set; double quotes
                // are removed so the quoted argument stays intact.
                if (_AddinOptions.PreferedMobileNo.Length > 0)
                    CaseText = CaseText + " Recip=\"" + _AddinOptions.PreferedMobileNo.Replace("\"", "") + "\"";
                // Run exe with params
                RunSMS4OLEXE(CaseText);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        #endregion

        #region SendReminderAsVCal

        /// <summary>
        /// Processes Outlook appointmentitem to vCal Textfile afterwards
        /// run ZALLADEX.exe with vCal="vcaltextfile"
        /// </summary>
        /// <param name="Item"></param>
        public void SendReminderAsVcalClick(object Item)
        {
            // An appointment that has never been saved has no EntryID; sending is refused until
            // the user saves it.
            if ((Item as Outlook.AppointmentItem).EntryID == null)
            {
                // item had no GUID, so it wasn't saved - ask user to save
                MessageBox.Show(_AddinOptions.LF.GetValue("ErrorMessages","NoAppointmentEntryID","Please save this Appointment befor sending."));
            }
            else
            {
                // TempFile name
                string vCalpath = System.IO.Path.GetTempPath() + "vC" + DateTime.Now.Ticks + ".txt";
                _AddinOptions.SaveNewVcal(Item as Outlook.AppointmentItem, vCalpath);
                string CaseText = "vCal=\"" + vCalpath + "\"";
                if (_AddinOptions.PreferedMobileNo.Length > 0)
                    CaseText = CaseText + " Recip=\"" + _AddinOptions.PreferedMobileNo.Replace("\"", "") + "\"";
                RunSMS4OLEXE(CaseText);
            }
        }

        #endregion

        #region SendReminderAsText


        /// <summary>
        /// Processes appointmentitem to textfile afterwards 
        /// run ZALLADEX.exe with Textpath="SendReminderTextfilePath" SendDate="SendDateFromAppointmentItem" Guid="AppointmentGUID"
        /// </summary>
        /// <param name="Item"></param>
        public void SendReminderAsTextClick(object Item)
        {
            Outlook.AppointmentItem appointment = Item as Outlook.AppointmentItem;
            if (appointment.EntryID == null)
            {
                MessageBox.Show(_AddinOptions.LF.GetValue("ErrorMessages", "NoAppointmentEntryID", "Please save this Appointment befor sending."));
            }
            else
            {
                // check if not already passed
                if (appointment.Start > DateTime.Now)
                {
                    // Process Options-reminder-message
                    string tmpRem = _AddinOptions.ReminderText.Replace("#SUBJECT#", appointment.Subject).Replace("#START#",appointment.Start.ToString()).Replace("#BODY#",appointment.Body);
                    // cut to 160 len
                    if (_AddinOptions.Max160Letters && tmpRem.Length > 160) tmpRem = tmpRem.Substring(0, 160);
                    // Create Textfile
                    string CaseText = "Textpath=" + WriteToTextfile(tmpRem) + " SendDate=\"" + (appointment.Start.AddMinutes(-1 * Convert.ToDouble(appointment.ReminderMinutesBeforeStart))).ToString() + "\"" + " GUID=" + appointment.EntryID;
                    if (_AddinOptions.PreferedMobileNo.Length > 0)
                        CaseText = CaseText + " Recip=\"" + _AddinOptions.PreferedMobileNo.Replace("\"", "") + "\"";
                    // run ZALLADEX.exe
                    RunSMS4OLEXE(CaseText);
                }
                else
                {
                    MessageBox.Show(_AddinOptions.LF.GetValue("ErrorMessages","CantSendReminder", "Start Date < Current Date"));
                }
            }
            appointment = null;
        }
        #endregion

        #region helper
        /// <summary>
        /// Returns the path already wrapped in double quotes so it can be put straight into the
        /// argument string. The file stays in the temp folder for the program to read.
        /// </summary>
        private string WriteToTextfile(string Text)
        {
            // create temp file
            string path = System.IO.Path.GetTempPath() + "sms" + DateTime.Now.Ticks + ".txt";
            // create temp file
            StreamWriter sW = new StreamWriter(path, false);
            //write text to file
            sW.Write(Text);
            // close file
            sW.Close();
            // path for exe 
            return "\"" + path + "\"";
        }

        /// <summary>
        /// runs ZALLADEX.exe
        /// </summary>
        /// <param name="Param"></param>
        public void RunSMS4OLEXE(string Param)
        {
            try
            {
                //new exe start
                ProcessStartInfo SI;
                // With null or empty Param the program starts without arguments, which is also how
                // registration and error fallbacks launch it.
                if (Param == null || Param.Length == 0)
                {
                    // RunPath is joined to ExecFileName directly, so RunPath must end with a path
                    // separator.
                    SI = new ProcessStartInfo(RunPath + ExecFileName);
                }
                else
                {
                    SI = new ProcessStartInfo(RunPath + ExecFileName,Param);
                }
                // set path, so ZALLADEX can write to ZALLADEX.cfg
                SI.WorkingDirectory = RunPath;
                Process.Start(SI);
            }
            catch (System.Exception e)
            {
                MessageBox.Show("Error while starting ZALLADEX\r\n" + e.ToString());
            }
        }
        /// <summary>
        /// Tests the GUID in HKEY_CURRENTUSER\software\DALMEMEX\ZALLADEXLite or HKEY_CURRENT_USER\Software\Dalmemex\ZALLADEX
        /// for Free or PRO
        /// </summary>
        /// <returns></returns>
        public bool CheckZALLADEXUser()
        {
            bool tmpRes = false;
            try
            {
                object userguid = null;
                // read SMS4OLPRO value from registry (1 ZALLADEX) or (0 or not existing SMS4OLlite)
                object isPRO = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Dalmemex\\", "SMS4OLPRO", null);
                // Checks the same PRO flag as the constructor: only "1" selects the ZALLADEX key;
                // anything else selects the ZALLADEXLite key.
                if (isPRO != null && isPRO.ToString() == "1")
                {
                    // PRO Version
                    userguid = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Dalmemex\\ZALLADEX\\", "GUID", null);
                }
                else
                {
                    // Free Version
                    userguid = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Dalmemex\\ZALLADEXLite\\", "GUID", null);
                }
                // Any non-empty GUID value counts as registered; registry errors count as not
                // registered.
                if (userguid != null && userguid.ToString().Length > 0)
                {
                    // User is registered
                    tmpRes = true;
                }
            }
            catch { ;}

            return tmpRes;
        }

        #endregion

        #endregion
    }
}
