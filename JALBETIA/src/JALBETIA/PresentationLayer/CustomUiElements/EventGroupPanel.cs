using System.Drawing;
using System.Windows.Forms;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.PresentationLayer.Gui;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    /// <summary>
    /// Header panel of an event group page, filled with the strong colour of the group type.
    /// </summary>
    public class EventGroupPanel : Panel
    {
        /// <summary>
        /// Any group type without a case here falls back to the primary colour.
        /// </summary>
        public EventGroupPanel(EventGroupController.Type type)
        {
            switch (type)
            {
                case EventGroupController.Type.SHEV:
                    BackColor = AuColors.rwaColor;
                    break;
                case EventGroupController.Type.VENT:
                    BackColor = AuColors.ventColor;
                    break;
                case EventGroupController.Type.WEATHER:
                    BackColor = AuColors.weatherColor;
                    break;
                case EventGroupController.Type.TIME:
                    BackColor = AuColors.timeColor;
                    break;
                default:
                    BackColor = AuColors.primaryColor;
                    break;
            }
        }
    }
}
