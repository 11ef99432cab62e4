/*
 * A panel that passes UI events from its child controls up to the nearest parent that handles
 * them.
 */
using JALBETIA.PresentationLayer.CustomUiElements;
using System.Windows.Forms;
using System;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    public class AuPanel : Panel, IAuControlEventHandler
    {
        /// <summary>
        /// If the parent does not handle events, the event stops here and is only logged to the
        /// console.
        /// </summary>
        public void eventHappend(AuEvents.UiEvents eventType, object sender)
        {
            if(Parent != null && Parent is IAuControlEventHandler)
            {
                ((IAuControlEventHandler)Parent).eventHappend(eventType, sender);
            }
            else
            {
                Console.WriteLine("UI-ControlEvent not passed!!!!");
            }
        }
    }
}
