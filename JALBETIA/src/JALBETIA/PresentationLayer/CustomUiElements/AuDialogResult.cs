/*
 * A modal dialog that asks for a group name and returns the entered text. The parameterless
 * constructor pre-fills a default new-group name. The constructor that takes an old name pre-fills
 * that name and blocks typing '@'. show() returns the text only when the user confirms.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using JALBETIA.Resources.Languages;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    internal class AuDialogResult
    {
        private Form form;
        private string mPromptText;
        private TextBox mTextBox;

        private string mTitle;

        /// <summary>
        /// Title and prompt must be set before initialize, which copies them into the form.
        /// </summary>
        public AuDialogResult()
        {
            mTitle = strings._NEW_EVENTGROUP;
            mPromptText = strings._PLEASE_ENTER_NEW_NAME + ":";

            initialize(strings._NEW + strings._GROUP);
        }

        /// <summary>
        /// Used for renaming. Only this constructor attaches the '@' key filter.
        /// </summary>
        public AuDialogResult(string oldName)
        {
            mTitle = strings._NEW_EVENT_GROUP_NAME;
            mPromptText = strings._PLEASE_ENTER_NEW_NAME + ":";

            initialize(oldName);

            mTextBox.KeyPress += new KeyPressEventHandler(MTextBox_KeyPress);
        }

        /// <summary>
        /// Returns null when the dialog is cancelled or closed, so callers must treat null as no
        /// change.
        /// </summary>
        public string show()
        {
            if (form.ShowDialog() == DialogResult.OK)
            {
                return mTextBox.Text;
            }
            return null;
        }

        private void initialize(string defaultName)
        {
            form = new Form();
            Label textLabel = new Label();
            mTextBox = new TextBox();
            Button confirmation = new Button();
            Button cancel = new Button();

            form.Text = mTitle;
            textLabel.Text = mPromptText;
            mTextBox.Text = defaultName;

            confirmation.Text = strings._OK;
            cancel.Text = strings._CANCEL;

            confirmation.DialogResult = DialogResult.OK;
            cancel.DialogResult = DialogResult.Cancel;

            textLabel.SetBounds(9, 20, 372, 13);
            mTextBox.SetBounds(12, 36, 372, 20);
            confirmation.SetBounds(228, 72, 75, 23);
            cancel.SetBounds(309, 72, 75, 23);

            textLabel.AutoSize = true;
            mTextBox.Anchor |= AnchorStyles.Right;
            confirmation.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] { textLabel, mTextBox, confirmation, cancel });
            // Width is recalculated after the controls are added, because the auto-sized label's
            // Right edge is only known then. The form is never narrower than 300.
            form.ClientSize = new Size(Math.Max(300, textLabel.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            // Enter confirms and Escape cancels, through AcceptButton and CancelButton.
            form.AcceptButton = confirmation;
            form.CancelButton = cancel;
        }

        private void MTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The typed character must not be "@".
            Regex regex = new Regex(@"^[^@]");
            // KeyChar is a single character, so this pattern fails only for '@'. Backspace and
            // other control characters still get through.
            if (!regex.IsMatch(e.KeyChar.ToString()))
            {
                e.Handled = true; // Don't allow the key if the char is "@".
            }
        }
    }
}
