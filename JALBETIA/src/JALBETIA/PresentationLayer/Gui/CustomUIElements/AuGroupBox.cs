using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Gui.CustomUIElements
{
    /// <summary>
    /// Titled group box of the program's forms.
    /// </summary>
    public class AuGroupBox : GroupBox
    {
    }
}
