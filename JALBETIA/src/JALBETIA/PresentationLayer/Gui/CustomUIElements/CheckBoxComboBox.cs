using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Gui.CustomUIElements
{
    /// <summary>
    /// Drop-down list whose entries are check boxes. Picking an entry toggles it, and the closed
    /// box shows the texts of the checked entries.
    /// </summary>
    public class CheckBoxComboBox : ComboBox
    {
        private EventHandler mMonitoringHandler;

        public CheckBoxComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public List<CheckBoxComboBoxItem> CheckBoxItems
        {
            get { return Items.OfType<CheckBoxComboBoxItem>().ToList(); }
        }

        /// <summary>
        /// The handler gets this box as sender whenever an entry is checked or cleared.
        /// </summary>
        public void addMonitoringHandler(EventHandler handler)
        {
            mMonitoringHandler += handler;
        }

        internal void itemCheckedChanged(EventArgs e)
        {
            Invalidate();
            mMonitoringHandler?.Invoke(this, e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit || e.Index < 0)
            {
                string text = string.Join(", ", CheckBoxItems.Where(item => item.Checked).Select(item => item.Text));
                TextRenderer.DrawText(e.Graphics, text, Font, e.Bounds, e.ForeColor,
                                      TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            else
            {
                CheckBoxComboBoxItem item = Items[e.Index] as CheckBoxComboBoxItem;
                int size = e.Bounds.Height - 2;
                ControlPaint.DrawCheckBox(e.Graphics, e.Bounds.X + 1, e.Bounds.Y + 1, size, size,
                                          item != null && item.Checked ? ButtonState.Checked : ButtonState.Normal);
                TextRenderer.DrawText(e.Graphics, Items[e.Index].ToString(), Font,
                                      new System.Drawing.Rectangle(e.Bounds.X + size + 4, e.Bounds.Y, e.Bounds.Width - size - 4, e.Bounds.Height),
                                      e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// A picked entry is toggled and the selection cleared again, so the same entry can be
        /// picked once more.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            CheckBoxComboBoxItem item = SelectedItem as CheckBoxComboBoxItem;
            if (item != null)
            {
                item.Checked = !item.Checked;
                SelectedIndex = -1;
            }
        }
    }
}
