using System;

using Microsoft.Office.Core;
using System.Windows.Forms;

//Outlook Alias
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook;

namespace MiviTecAddin
{
    /// <summary>
    /// Command Bar Implementation for Desktop view
    /// </summary>
    public class ExplorerBar : csCommandBar
    {
        /// <summary>
        /// Current Explorer Instance
        /// </summary>
        public Explorer _Explo;


        /// <summary>
        /// Command Bar Implementation for Desktop view constructor
        /// </summary>
        /// <param name="Explorer"></param>
        public ExplorerBar(Explorer Explorer):base(Explorer)
        {
            _Explo = Explorer;
            // Create commandbar if execfile exisits
           
           if (Enabled) CheckCommandBar();  
        }

        #region CommandBars

        /// <summary>
        /// Create CommandBars of control
        /// </summary>
        private void CheckCommandBar()
        {
            // Test if ZALLADEX CommandBar exists else create CommandBar
            try 
            { 
                // Reuses an existing "ZALLADEX" bar if there is one; the indexer throws when the bar
                // is missing, and that is what leads to creating it.
                _CB = _Explo.CommandBars["ZALLADEX"];
            }
            catch 
            {
                // The last argument makes the bar temporary, so Outlook drops it on exit and it is
                // rebuilt on each start.
                _CB = _Explo.CommandBars.Add("ZALLADEX", MsoBarPosition.msoBarTop, Type.Missing, true);
            
            }
            // SendSMS and Options are always visible,
            // item specific buttons start hidden
            CheckButton("SendSMS", "Explorer", true);

            // These two buttons exist only when binary messages are allowed, and SetVisibility
            // relies on the same condition before looking them up.
            if (_AddinOptions.CanSendBinaryMessages)
            {
                CheckButton("SendVCard", "Explorer", false);
                CheckButton("SendReminderAsVCal", "Explorer", false);
            }
            CheckButton("SendReminderAsText", "Explorer", false);
            CheckButton("Options", "Explorer", true);

            _CB.Visible = true;
        }

        #endregion

        #region Options
        /// <summary>
        /// OpenForm Function of Options - Button
        /// </summary>
        /// <param name="isLoggedIn"></param>
        public override void DoActionOptions(bool isLoggedIn)
        {
            
            Form Op = new frmOptions();
            // The dialog receives its inputs through Tag as an array of explorer, options and
            // registration flag, so the form has to read them in this order.
            Op.Tag = new object[] { _Explo, _AddinOptions, isLoggedIn };

            Op.ShowDialog(Form.ActiveForm);
            // Options are reloaded after the dialog closes so that changes take effect on the next
            // click.
            _AddinOptions.LoadOptions();
        }
        #endregion

    }
}
