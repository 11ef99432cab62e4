using System.Drawing;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    /// <summary>
    /// Tab control that paints each tab in the colours of its AuTabPage: the selected tab in the
    /// secondary colour, the others in the primary colour. Other pages keep the system colours.
    /// </summary>
    public class ocTabControl : TabControl
    {
        /// <summary>
        /// The main window adds its tab controls to the content area without sizing them, so
        /// they fill it.
        /// </summary>
        public ocTabControl()
        {
            Dock = DockStyle.Fill;
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (e.Index < 0 || e.Index >= TabPages.Count)
            {
                return;
            }

            TabPage page = TabPages[e.Index];
            AuTabPage auPage = page as AuTabPage;
            bool isSelected = e.Index == SelectedIndex;
            Color backColor = SystemColors.Control;
            Color textColor = SystemColors.ControlText;

            if (auPage != null)
            {
                backColor = isSelected ? auPage.secondaryColor : auPage.primaryColor;
                textColor = isSelected ? auPage.selectedTextColor : auPage.deSelectedTextColor;
            }

            using (SolidBrush brush = new SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
            TextRenderer.DrawText(e.Graphics, page.Text, Font, e.Bounds, textColor,
                                  TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
