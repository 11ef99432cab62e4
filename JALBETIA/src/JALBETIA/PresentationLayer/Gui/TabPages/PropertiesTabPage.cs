using System.Windows.Forms;
using JALBETIA.PresentationLayer.CustomUiElements;

namespace JALBETIA.PresentationLayer.Gui.TabPages
{
    /// <summary>
    /// Tab of a module view with the settings written to the module.
    /// </summary>
    public class PropertiesTabPage : AuTabPage
    {
        private FlowLayoutPanel mFlowLayoutWrapper;

        public PropertiesTabPage() : this("_PROPERTIES")
        {
        }

        /// <summary>
        /// A tab of the same layout under another name key.
        /// </summary>
        protected PropertiesTabPage(string name) : base()
        {
            Text = ManagerLayer.Languages.getString(name);
            Name = name;

            AutoScroll = true;
            BackColor = secondaryColor;

            mFlowLayoutWrapper = new FlowLayoutPanel();
            mFlowLayoutWrapper.AutoSize = true;
            mFlowLayoutWrapper.FlowDirection = FlowDirection.TopDown;
            Controls.Add(mFlowLayoutWrapper);
        }

        /// <summary>
        /// Each group box is named by its key, shown with the translated text and stacked
        /// top-down in creation order.
        /// </summary>
        internal AuFlowLayoutGroupBox getNewFlowLayoutGroupBox(string name, int layoutColumns = 2, int width = 900)
        {
            AuFlowLayoutGroupBox groupBox = new AuFlowLayoutGroupBox(ManagerLayer.Languages.getString(name), layoutColumns, width);
            groupBox.Name = name;
            mFlowLayoutWrapper.Controls.Add(groupBox);
            return groupBox;
        }
    }
}
