using System;
using System.Drawing;
using System.Windows.Forms;
using JALBETIA.Resources.Languages;

namespace JALBETIA.PresentationLayer.Dialogs
{
    /// <summary>
    /// Info window with logo, program name and version; OK closes it.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Text = typeof(Program).Assembly.GetName().Name;
            // The OK button is 80 wide at x = 160, so it is centred in the 400-wide client area
            // (160 + 40 = 200).
            ClientSize = new Size(400, 220);

            SplashScr.addProgramInfo(this, SystemColors.ControlText);
            Button okButton = new Button()
            {
                Text = strings._OK,
                Location = new Point(160, 180),
                Size = new Size(80, 27)
            };
            okButton.Click += new EventHandler(onOkButtonClick);
            Controls.Add(okButton);
            // Lets Enter close the dialog through the OK button.
            AcceptButton = okButton;
        }

        private void onOkButtonClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}
