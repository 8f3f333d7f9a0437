using System;
using System.Drawing;
using Microsoft.Office.Core;

namespace MiviTecAddin
{
    //Adds the CommandBarButton and hooks its click
    public partial class ButtonHandler
    {
        /// <summary>
        /// Adds the button to the bar, or reuses the one that already carries this tag, and hooks
        /// its click to the given handler.
        /// </summary>
        public void AddButton(string Caption, string Tag, string ToolTip, string ImageTag, bool Visible, CBBE_Click Click)
        {
            Btn = (CommandBarButton)_CB.FindControl(Type.Missing, Type.Missing, Tag, Type.Missing);
            if (Btn == null)
                Btn = (CommandBarButton)_CB.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            Btn.Caption = Caption;
            Btn.Tag = Tag;
            Btn.TooltipText = ToolTip;
            Btn.Visible = Visible;
            // Only an existing image file gives the button a picture; the picture holds its own
            // copy, so the image is released.
            using (Image img = GetImage(ImageTag))
                if (img != null)
                    Btn.Picture = ImageConverter.Convert(img);
            // The handler is kept so the same delegate can be unhooked in FreeEvent.
            ClickHandler = Click;
            CBBE = (_CommandBarButtonEvents_Event)Btn;
            CBBE.Click += ClickHandler.Invoke;
        }

        /// <summary>
        /// Unhooks the click handler.
        /// </summary>
        public void FreeEvent()
        {
            if (CBBE != null && ClickHandler != null)
                CBBE.Click -= ClickHandler.Invoke;
        }
    }
}
