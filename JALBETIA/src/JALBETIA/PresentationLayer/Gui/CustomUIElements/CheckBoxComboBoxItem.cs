using System;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Gui.CustomUIElements
{
    /// <summary>
    /// Entry of a CheckBoxComboBox; it tells its box when it is checked or cleared.
    /// </summary>
    public class CheckBoxComboBoxItem : CheckBox
    {
        private CheckBoxComboBox mCheckBoxComboBox;

        public CheckBoxComboBoxItem(CheckBoxComboBox owner, string text)
        {
            mCheckBoxComboBox = owner;
            Text = text;
        }

        /// <summary>
        /// The list of the box shows this text.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            mCheckBoxComboBox.itemCheckedChanged(e);
        }
    }
}
