using System.Drawing;
using System.Windows.Forms;
using JALBETIA.PresentationLayer.Gui;
using JALBETIA.Resources.Languages;

namespace JALBETIA.PresentationLayer.Dialogs
{
    /// <summary>
    /// Borderless window with logo, name and version of the program assembly, shown while the
    /// main window loads.
    /// </summary>
    public class SplashScr : Form
    {
        public SplashScr()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            BackColor = AuColors.white;
            Size = new Size(400, 200);

            addProgramInfo(this, AuColors.primaryColor);
        }

        /// <summary>
        /// Adds the logo, the program name in the given colour and the version, as the splash
        /// screen and the about box show them.
        /// </summary>
        internal static void addProgramInfo(Form form, Color nameColor)
        {
            form.Controls.Add(new PictureBox()
            {
                Image = Properties.Resources.ico_company_logo,
                SizeMode = PictureBoxSizeMode.Zoom,
                Location = new Point(20, 20),
                Size = new Size(360, 80)
            });
            form.Controls.Add(new Label()
            {
                Text = typeof(Program).Assembly.GetName().Name,
                Font = new Font("Microsoft Sans Serif", 14F),
                ForeColor = nameColor,
                TextAlign = ContentAlignment.MiddleCenter,
                Location = new Point(20, 110),
                Size = new Size(360, 30)
            });
            form.Controls.Add(new Label()
            {
                Text = strings._SOFTWARE_VERSION + " " + typeof(Program).Assembly.GetName().Version,
                TextAlign = ContentAlignment.MiddleCenter,
                Location = new Point(20, 145),
                Size = new Size(360, 20)
            });
        }
    }
}
