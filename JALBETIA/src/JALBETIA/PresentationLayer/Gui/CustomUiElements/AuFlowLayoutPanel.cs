using System;
using System.Drawing;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Gui.CustomUiElements
{
    /// <summary>
    /// Flow layout of fixed width that holds a fixed number of controls per row.
    /// </summary>
    public class AuFlowLayoutPanel : FlowLayoutPanel, IAuAutoOrganizing
    {
        private readonly int mControlsInRow;
        private bool mIsResizeHeight;

        /// <summary>
        /// The panel starts below the caption of a group box; callers may move it.
        /// </summary>
        public AuFlowLayoutPanel(int controlsInRow, int width)
        {
            mControlsInRow = controlsInRow;
            Width = width;
            Location = new Point(6, 19);
        }

        /// <summary>
        /// With isResizeWidth the control gets the width of one cell, e.g. 900 px and 2 per row
        /// give 450 px less its margins. With isResizeHeight the panel grows with its rows.
        /// </summary>
        public void addControl(Control control, bool isResizeHeight = true, bool isResizeWidth = true)
        {
            if (isResizeWidth)
            {
                control.Width = Width / mControlsInRow - control.Margin.Horizontal;
            }
            mIsResizeHeight |= isResizeHeight;
            Controls.Add(control);
        }

        /// <summary>
        /// Runs again whenever a child changes size, so the height follows controls filled later.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (mIsResizeHeight && !AutoSize)
            {
                int height = 0;
                foreach (Control control in Controls)
                {
                    height = Math.Max(height, control.Bottom + control.Margin.Bottom);
                }
                Height = height + Padding.Bottom;
            }
        }
    }
}
