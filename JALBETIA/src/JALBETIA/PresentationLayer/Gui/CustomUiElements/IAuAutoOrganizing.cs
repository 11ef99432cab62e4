using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Gui.CustomUiElements
{
    /// <summary>
    /// Container that places the controls added to it by itself.
    /// </summary>
    public interface IAuAutoOrganizing
    {
        void addControl(Control control, bool isResizeHeight = true, bool isResizeWidth = true);
    }
}
