using System;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    /// <summary>
    /// Number field in one row: name label on the left, the field and its unit on the right.
    /// </summary>
    public class AuNumericInput : UserControl
    {
        private readonly decimal mMaximum;
        private readonly decimal mMinimum;
        private Label mNameLabel;
        private NumericUpDown mNumericUpDown;
        private Label mUnitLabel;
        private EventHandler mValueChangedHandler;

        /// <summary>
        /// The step is one unit of the last decimal place, e.g. 0.01 for two decimals.
        /// </summary>
        public AuNumericInput(string labelName, string labelText, decimal maxValue, decimal minValue,
                              int decimalPlaces, string unit)
        {
            mMaximum = maxValue;
            mMinimum = minValue;
            Height = 25;

            mNameLabel = new Label()
            {
                Name = labelName,
                Text = labelText,
                AutoSize = false,
                Dock = DockStyle.Fill,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft
            };
            mNumericUpDown = new NumericUpDown()
            {
                Name = labelName + "Numeric",
                Maximum = maxValue,
                Minimum = minValue,
                DecimalPlaces = decimalPlaces,
                Increment = 1m / (decimal)Math.Pow(10, decimalPlaces),
                Width = 80,
                Dock = DockStyle.Right,
                TextAlign = HorizontalAlignment.Right
            };
            mUnitLabel = new Label()
            {
                Text = unit,
                AutoSize = false,
                Width = 40,
                Dock = DockStyle.Right,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft
            };
            mNumericUpDown.ValueChanged += new EventHandler(eventHandler);

            // Docking runs from the last added control, so the unit sits at the right edge.
            Controls.Add(mNameLabel);
            Controls.Add(mNumericUpDown);
            Controls.Add(mUnitLabel);
        }

        /// <summary>
        /// A value outside the range, such as 0 for "not used" below a minimum of 1, is kept as
        /// it is: the range is widened to hold it until a value inside the range is set.
        /// </summary>
        public decimal value
        {
            get { return mNumericUpDown.Value; }
            set
            {
                if (value < mNumericUpDown.Minimum)
                {
                    mNumericUpDown.Minimum = value;
                }
                if (value > mNumericUpDown.Maximum)
                {
                    mNumericUpDown.Maximum = value;
                }
                mNumericUpDown.Value = value;
                mNumericUpDown.Minimum = Math.Min(mMinimum, value);
                mNumericUpDown.Maximum = Math.Max(mMaximum, value);
            }
        }

        /// <summary>
        /// The handler gets this input as sender.
        /// </summary>
        public void addEventHandler(EventHandler handler)
        {
            mValueChangedHandler += handler;
        }

        private void eventHandler(object sender, EventArgs e)
        {
            mValueChangedHandler?.Invoke(this, e);
        }
    }
}
