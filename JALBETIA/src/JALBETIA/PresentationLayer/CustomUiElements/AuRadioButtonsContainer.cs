/*
 * Groups radio buttons inside an AuCheckBoxGroupBox and exposes the checked one as a single
 * decimal, raising SelectedChanged when the choice changes. addControl places RadioButtons into
 * the group box and hooks their CheckedChanged to eventHandler. The selected property reads or
 * sets the choice by button id or by position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JALBETIA.PresentationLayer.Gui.CustomUiElements;
using JALBETIA.PresentationLayer.Gui.CustomUIElements;
using JALBETIA.PresentationLayer.Views;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    public class AuRadioButtonsContainer : UserControl, IAuAutoOrganizing
    {
        private AuCheckBoxGroupBox mCheckBoxGroupBox;

        public AuRadioButtonsContainer(string name, int columnCount = 2, Color? borderColor = null, int width = 0)
        {
            AutoSize = true;
            mCheckBoxGroupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(columnCount,
                name, borderColor);

            if (width != 0)
            {
                mCheckBoxGroupBox.Width = width;
            }

            Controls.Add(mCheckBoxGroupBox);
        }

        public event EventHandler SelectedChanged;

        public decimal selected
        {
            get
            {
                // A checked AuIdRadioButton reports its id, and any other checked RadioButton
                // reports its position among the children. When nothing is checked the result is
                // 0, which is the same as position or id 0.
                for (var i = 0; i < mCheckBoxGroupBox.Controls.Count; i++)
                {
                    var buttonId = mCheckBoxGroupBox.Controls[i] as AuIdRadioButton;
                    if (buttonId != null && buttonId.Checked)
                    {
                        return buttonId.id;
                    }

                    var button = mCheckBoxGroupBox.Controls[i] as RadioButton;
                    if (button != null && button.Checked)
                    {
                        return i;
                    }
                }

                return 0;
            }

            set
            {
                // Ids are tried first, and a match returns early without invoking SelectedChanged
                // directly. Otherwise the value is truncated to an int position, so 2 checks the
                // third child if it exists and is a RadioButton. In that path SelectedChanged is
                // raised even when nothing matched.
                foreach (var control in mCheckBoxGroupBox.Controls)
                {
                    var buttonId = control as AuIdRadioButton;
                    if (buttonId != null && buttonId.id == (int) value)
                    {
                        buttonId.Checked = true;
                        return;
                    }
                }
                if (mCheckBoxGroupBox.Controls.Count > value && mCheckBoxGroupBox.Controls[(int) value] is RadioButton)
                {
                    ((RadioButton) mCheckBoxGroupBox.Controls[(int) value]).Checked = true;
                }
                SelectedChanged?.Invoke(this, new EventArgs());
            }
        }

        public void addControl(Control control, bool isResizeHeight = true, bool isResizeWidth = true)
        {
            // Controls that are not RadioButtons are silently ignored.
            if (control is RadioButton)
            {
                mCheckBoxGroupBox.addControl(control, isResizeHeight, isResizeWidth);
                ((RadioButton)control).CheckedChanged += eventHandler;
            }
        }

        public void addMonitoringHandler(EventHandler handler)
        {
            SelectedChanged += handler;
        }

        /// <summary>
        /// One change of selection can fire CheckedChanged on both the button being unchecked and
        /// the one being checked, so subscribers may see SelectedChanged twice.
        /// </summary>
        public void eventHandler(object sender, EventArgs e)
        {
            SelectedChanged?.Invoke(this, new EventArgs());
        }
    }
}
