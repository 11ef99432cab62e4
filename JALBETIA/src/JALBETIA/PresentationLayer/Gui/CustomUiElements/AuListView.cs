using System.Drawing;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Gui.CustomUiElements
{
    /// <summary>
    /// List of the event groups of one page, on the page's light colour.
    /// </summary>
    public class AuListView : ListView
    {
        public AuListView(Color backColor)
        {
            BackColor = backColor;
        }
    }
}
