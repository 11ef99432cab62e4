/*
 * A titled group box holding a single flow-layout panel. Controls added through it are placed by
 * that panel in rows of the given count. AutoSize lets the box grow to fit the panel.
 */
using System.Windows.Forms;
using JALBETIA.PresentationLayer.Gui.CustomUIElements;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    public class AuFlowLayoutGroupBox : AuGroupBox
    {
        private readonly JALBETIA.PresentationLayer.Gui.CustomUiElements.AuFlowLayoutPanel mFlowLayout;

        public AuFlowLayoutGroupBox(string name, int controlsInRow, int width = 900)
        {
            this.Text = name;
            // The row count and width, 900 by default, go straight to the flow panel, which does
            // the arranging.
            mFlowLayout = new JALBETIA.PresentationLayer.Gui.CustomUiElements.AuFlowLayoutPanel(controlsInRow, width);

            this.Controls.Add(mFlowLayout);
            this.AutoSize = true;
        }

        public void addControlToFlowLayout(Control control)
        {
            mFlowLayout.addControl(control, true, true);
        }
    }
}
