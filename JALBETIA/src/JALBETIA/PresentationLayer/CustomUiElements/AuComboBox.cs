/*
 * A labelled drop-down list whose label and combo box sit side by side in one inner panel and are
 * resized on every paint. Callers pass a handler that is attached straight to the combo box, and
 * can also subscribe to ComboBoxChanged, which re-raises each selection change with this control
 * as the sender. Selection can be read and set either by index or by item value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.CustomUiElements
{

    public class AuComboBox : UserControl
    {

        /// <summary>
        /// Share of the client width given to the combo box; OnPaint adds 25 pixels on top of it.
        /// </summary>
        private static double INPUT_WEIGHT = 0.3;
        /// <summary>
        /// Share of the client width given to the name label.
        /// </summary>
        private static double NAME_LABEL_WEIGHT = 0.45;

        private ComboBox mComboBox;
        private Label mNameLabel;
        private Panel mPanel;

        public event EventHandler ComboBoxChanged;

        /// <summary>
        /// The handler passed in is attached inside initializeComponets, before the forwarding
        /// handler below, so it runs first on each selection change.
        /// </summary>
        public AuComboBox(string labelName, string labelText, object[] items, EventHandler newHandler)
        {
            initializeComponets(labelName, labelText, items, newHandler);
            mComboBox.SelectedIndexChanged += new EventHandler(eventHandler);
        }

        public ComboBox.ObjectCollection Items
        {
            get { return mComboBox.Items; }
        }

        /// <summary>
        /// Renames the inner combo box to the new name plus "Combo". Initialization uses the suffix
        /// "ComboBox" instead.
        /// </summary>
        public new String Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                mComboBox.Name = value + "Combo";
                base.Name = value;
            }
        }

        /// <summary>
        /// The setter casts to int, which drops the fraction: for example, 2.7 selects index 2.
        /// </summary>
        public decimal selectedIndex
        {
            get { return mComboBox.SelectedIndex; }
            set { mComboBox.SelectedIndex = (int)value; }
        }

        public object selectedItem
        {
            get { return mComboBox.SelectedItem; }
            set
            {
                // The first item is selected first, so at least one item must exist. It stays
                // selected when no entry equals the value. When several entries are equal, the
                // last one wins.
                mComboBox.SelectedItem = mComboBox.Items[0];
                foreach (var entry in mComboBox.Items)
                {
                    if (entry.Equals(value))
                    {
                        mComboBox.SelectedItem = entry;
                    }
                }
            }
        }

        public void addMonitoringHandler(EventHandler handler)
        {
            ComboBoxChanged += handler;
        }

        /// <summary>
        /// Re-raises the combo box's selection change with this control, not the inner combo box,
        /// as the sender.
        /// </summary>
        public void eventHandler(object sender, EventArgs e)
        {
            if (ComboBoxChanged != null)
            {
                ComboBoxChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Worked example with a label and a width of 400: the label gets 180, the combo box gets
        /// 145, and the combo box sits at x = 400 - 5 - 145 = 250, centred vertically in the
        /// 25-pixel panel.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            mComboBox.Invalidate();
            mComboBox.Refresh();

            mPanel.Width = ClientRectangle.Width;

            if (mNameLabel != null)
            {
                mNameLabel.Width = (int)(ClientRectangle.Width * NAME_LABEL_WEIGHT);
                mComboBox.Width = (int)(ClientRectangle.Width * INPUT_WEIGHT + 25);
                mComboBox.Location = new Point(mPanel.Width - 5 - mComboBox.Width, (int)(mPanel.Height * 0.5 - mComboBox.Height * 0.5));
            }
            else
            {
                mComboBox.Width = ClientRectangle.Width;
            }
        }

        /// <summary>
        /// Estimates eight pixels per character of the longest item text. For example, a
        /// nine-character item gives 72. With no items, the current combo width is used.
        /// </summary>
        private int getDropDownWidth()
        {
            if (mComboBox == null)
            {
                //Empty Comboboxen als 150 Pixel
                return 150;
            }

            int longestStringIndex = 0;

            for (int i = 0; i < mComboBox.Items.Count; i++)
            {
                if (mComboBox.Items[i] != null && mComboBox.Items[i].ToString().Length > mComboBox.Items[longestStringIndex].ToString().Length)
                {
                    longestStringIndex = i;
                }
            }
            if (mComboBox.Items.Count > 0 && mComboBox.Items[longestStringIndex] != null)
            {
                return mComboBox.Items[longestStringIndex].ToString().Length * 8;
            }
            else
            {
                return mComboBox.Width;
            }
        }

        private void initializeComponets(String labelName, String labelText, object[] items, EventHandler newHandler)
        {

            mPanel = new System.Windows.Forms.Panel()
            {
                Height = 25,
            };

            // A label is made only for a non-empty name. Without one, OnPaint stretches the combo
            // box across the whole width.
            if (labelName != "")
            {
                mNameLabel = new System.Windows.Forms.Label()
                {
                    Name = labelName,
                    AutoSize = true,
                    Location = new System.Drawing.Point(0, 5),
                    Text = labelText
                };
                mPanel.Controls.Add(mNameLabel);
            }
            else
            {
                mPanel.Width = 0;
            }

            this.mComboBox = new System.Windows.Forms.ComboBox();
            if(newHandler != null)
            {
                mComboBox.SelectedIndexChanged += newHandler;
            }
            this.mComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mComboBox.FormattingEnabled = true;
            this.mComboBox.Name = labelName + "ComboBox";
            this.mComboBox.Height = 25;
            this.mPanel.Controls.Add(this.mComboBox);

            mComboBox.Items.AddRange(items);

            // Runs after AddRange so that the width reflects the items just added.
            this.mComboBox.DropDownWidth = this.getDropDownWidth();

            this.Controls.Add(this.mPanel);
        }
    }
}
