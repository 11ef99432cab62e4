using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JALBETIA.PresentationLayer.Gui.CustomUiElements;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    /// <summary>
    /// Group box with a coloured border that lays the controls given to addControl out in a fixed
    /// number of columns, row by row, and grows to fit them.
    /// </summary>
    public class AuCheckBoxGroupBox : GroupBox, IAuAutoOrganizing
    {
        private const int ROW_HEIGHT = 25;
        private const int SPACE = 5;
        private const int TOP = 20;

        private readonly List<Control> mArrangedControls = new List<Control>();
        private int mArrangedWidth;
        private readonly Color mBorderColor;
        private readonly int mColumnsCount;
        private readonly List<Control> mWidthResizedControls = new List<Control>();

        /// <summary>
        /// Boxes start 430 px wide, the width of an event group column; containers that take them
        /// may resize them, and the columns follow.
        /// </summary>
        public AuCheckBoxGroupBox(int columnsCount, Color borderColor)
        {
            mColumnsCount = columnsCount;
            mBorderColor = borderColor;
            Size = new Size(430, TOP + SPACE);
        }

        /// <summary>
        /// The control takes the next cell. With isResizeHeight it gets the row height, with
        /// isResizeWidth the column width; otherwise it keeps its size and its row grows.
        /// </summary>
        public void addControl(Control control, bool isResizeHeight = true, bool isResizeWidth = true)
        {
            if (isResizeHeight)
            {
                control.Height = ROW_HEIGHT;
            }
            if (isResizeWidth)
            {
                mWidthResizedControls.Add(control);
            }
            mArrangedControls.Add(control);
            Controls.Add(control);
            arrangeControls();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Size textSize = TextRenderer.MeasureText(Text, Font);
            int top = textSize.Height / 2;
            using (Pen pen = new Pen(mBorderColor))
            {
                e.Graphics.DrawRectangle(pen, 0, top, Width - 1, Height - top - 1);
            }
            if (Text != "")
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    e.Graphics.FillRectangle(brush, 6, 0, textSize.Width, textSize.Height);
                }
                TextRenderer.DrawText(e.Graphics, Text, Font, new Point(6, 0), ForeColor);
            }
        }

        /// <summary>
        /// A new width lays the columns out again. This also runs from the base constructor,
        /// before any control is arranged.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (Width != mArrangedWidth && mArrangedControls.Count > 0)
            {
                arrangeControls();
            }
            Invalidate();
        }

        /// <summary>
        /// Controls added straight to Controls, or moved to another parent, are left where they
        /// are. The height is only set once the box holds arranged controls.
        /// </summary>
        private void arrangeControls()
        {
            mArrangedWidth = Width;
            int columnWidth = (Width - SPACE) / mColumnsCount;
            int y = TOP;
            int rowHeight = 0;
            int column = 0;
            bool isArranged = false;

            foreach (Control control in mArrangedControls)
            {
                if (control.Parent != this)
                {
                    continue;
                }
                if (column == mColumnsCount)
                {
                    y += rowHeight + SPACE;
                    rowHeight = 0;
                    column = 0;
                }
                if (mWidthResizedControls.Contains(control))
                {
                    control.Width = columnWidth - SPACE;
                }
                control.Location = new Point(SPACE + column * columnWidth, y);
                rowHeight = Math.Max(rowHeight, control.Height);
                column++;
                isArranged = true;
            }

            if (isArranged)
            {
                Height = y + rowHeight + SPACE;
            }
        }
    }
}
