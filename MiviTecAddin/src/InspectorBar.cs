using System;
using System.Collections.Generic;

//Outlook Alias
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using System.Windows.Forms;
using stdole;


namespace MiviTecAddin
{
    /// <summary>
    /// Commandbar for Inspectorview
    /// </summary>
    public class InspectorBar : csCommandBar
    {
        #region Define
        /// <summary>
        /// Current Inspector
        /// </summary>
        public Outlook.Inspector _Inspe;
        public Outlook.InspectorEvents_Event _IEvent;
        #endregion

        /// <summary>
        /// Comandbar for inspectorview constructor
        /// </summary>
        /// <param name="Inspector"></param>
        /// <param name="AO"></param>
        /// <param name="runPath"></param>
        /// <param name="execName"></param>
        public InspectorBar(Outlook.Inspector Inspector,AddinOptions AO,string runPath,string execName) :
            base(Inspector,runPath,execName,AO)
        {
            // The base constructor has already created this list; creating it again here discards
            // that empty one.
            CBBList = new List<ButtonHandler>();
            _Inspe = Inspector;
            CheckCommandBar();
        }


        #region CommandBars
        /// <summary>
        /// Create CommandBar and Buttons
        /// </summary>
        public void CheckCommandBar()
        {
            try
            {
                // First looks for an existing SendSMSInspector button and reuses the bar it sits
                // on, then falls back to the bar named "SMS4OLi".
                CommandBarControl sendSmsControl = _Inspe.CommandBars.FindControl(Type.Missing, Type.Missing, "SendSMSInspector", Type.Missing);
                if (sendSmsControl != null)
                    _CB = sendSmsControl.Parent;
                else
                    // Test if ZALLADEX CommandBar exists else create CommandBar
                    _CB = _Inspe.CommandBars["SMS4OLi"];
            }
            catch 
            {
                // A missing bar makes the indexer throw, so a new temporary bar is created in the
                // catch.
                _CB = _Inspe.CommandBars.Add("SMS4OLi", MsoBarPosition.msoBarTop, Type.Missing, true);
            
            }
            _CB.Visible = true;
            // Add Buttons in default visibility
            // Always add SendSMSButton and Options - Button
            CheckButton("SendSMS", "Inspector", true);
            //add Contact VCard if inspector item is ContactItem
            if (_Inspe.CurrentItem is Outlook.ContactItem && _AddinOptions.CanSendBinaryMessages)
                CheckButton("SendVCard", "Inspector", true);
            // if inspector item is appointmentitem add vCal and textReminder Buttons
            if (_Inspe.CurrentItem is Outlook.AppointmentItem)
            {
                if (_AddinOptions.CanSendBinaryMessages)
                    CheckButton("SendReminderAsVCal", "Inspector", true);
                CheckButton("SendReminderAsText", "Inspector", true);
            }
            CheckButton("Options", "Inspector", true);

        }
        #endregion

        #region Options
        /// <summary>
        /// Open OptionsForm
        /// </summary>
        /// <param name="isLoggedIn"></param>
        public override void DoActionOptions(bool isLoggedIn)
        {
            Form Op = new frmOptions();
            // The form gets the active explorer rather than this inspector, so it receives the
            // same Tag layout as the explorer bar.
            Op.Tag = new object[] { _Inspe.Application.ActiveExplorer(), _AddinOptions, isLoggedIn };

            Op.ShowDialog(Form.ActiveForm);
            _AddinOptions.LoadOptions();
        }
        #endregion


    }
}
