using System;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    /// <summary>
    /// Button that carries the interface event it stands for, so a click handler can tell which
    /// action was asked for.
    /// </summary>
    public class AuButton : Button
    {
        private AuEvents.UiEvents mEvent;

        /// <summary>
        /// The parameterless form carries no event.
        /// </summary>
        public AuButton()
        {
            mEvent = AuEvents.UiEvents.NONE;
        }

        public AuButton(string text, AuEvents.UiEvents uiEvent)
        {
            Text = text;
            mEvent = uiEvent;
        }

        public AuEvents.UiEvents Event
        {
            get { return mEvent; }
        }

        public void addEventHandler(EventHandler handler)
        {
            Click += handler;
        }
    }
}
