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
            ClientSize = new Size(400, 220);

            Controls.Add(new PictureBox()
            {
                Image = Properties.Resources.ico_company_logo,
                SizeMode = PictureBoxSizeMode.Zoom,
                Location = new Point(20, 20),
                Size = new Size(360, 80)
            });
            Controls.Add(new Label()
            {
                Text = typeof(Program).Assembly.GetName().Name,
                Font = new Font("Microsoft Sans Serif", 14F),
                TextAlign = ContentAlignment.MiddleCenter,
                Location = new Point(20, 110),
                Size = new Size(360, 30)
            });
            Controls.Add(new Label()
            {
                Text = strings._SOFTWARE_VERSION + " " + typeof(Program).Assembly.GetName().Version,
                TextAlign = ContentAlignment.MiddleCenter,
                Location = new Point(20, 145),
                Size = new Size(360, 20)
            });
            Button okButton = new Button()
            {
                Text = strings._OK,
                Location = new Point(160, 180),
                Size = new Size(80, 27)
            };
            okButton.Click += new EventHandler(onOkButtonClick);
            Controls.Add(okButton);
            AcceptButton = okButton;
        }

        private void onOkButtonClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}
