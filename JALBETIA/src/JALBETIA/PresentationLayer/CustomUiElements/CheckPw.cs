/*
 * Prompts for a password and sets DialogResult to OK only when Password.isPasswordValid accepts
 * the entered text for the configuration passed to the constructor. A rejected entry shows the red
 * warning label and leaves the dialog open for another try. Pressing Enter in the text box runs
 * the same check as the OK button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JALBETIA.HardwareLayer;
using JALBETIA.ManagerLayer;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    public partial class CheckPw : Form
    {
        private Configuration mConfiguraion;

        public CheckPw(Configuration config)
        {
            mConfiguraion = config;
            InitializeComponent();
            passwordTextBox.KeyPress += new KeyPressEventHandler(CheckKeys);
            StartPosition = FormStartPosition.Manual;
            // Centres horizontally on the primary screen at the top edge, e.g. screen width 1920
            // and form width 320 give x = 800.
            DesktopLocation = new Point((Screen.PrimaryScreen.Bounds.Width - this.Width) / 2, 0);
        }

        public string getPassword()
        {
            string password = passwordTextBox.Text;
            // Caps the result at nine characters, the same limit as the text box MaxLength.
            if (password.Length > 9)
            {
                password = password.Substring(0, 9);
            }
            return password;
        }

        private void cancelButtonClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void CheckKeys(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // Null sender and args are fine because okButtonClick reads neither.
                okButtonClick(null, null);
            }
        }

        private void okButtonClick(object sender, EventArgs e)
        {
            if (Password.isPasswordValid(mConfiguraion, getPassword()))
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            _PWDINFO.Visible = true;
        }
    }
}
