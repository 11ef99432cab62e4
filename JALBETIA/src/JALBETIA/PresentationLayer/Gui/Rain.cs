using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace JALBETIA.PresentationLayer.Gui
{
    /// <summary>
    /// Shows a rain or sun image. Once started, the timer keeps flipping the image, overriding
    /// SetRainState.
    /// </summary>
    class Rain : PictureBox
    {
        private Timer progressTimer = new Timer();
        bool rain;
        Bitmap bitmap1, bitmap2;

        public Rain()
        {
            ComponentResourceManager res =
                new ComponentResourceManager(typeof(Rain));

            bitmap1 = (Bitmap)res.GetObject("rain");
            bitmap2 = (Bitmap)res.GetObject("sun");
            SizeMode = PictureBoxSizeMode.StretchImage;
            // Each image stays for 1500 ms, so a full rain-sun cycle takes 3 s.
            progressTimer.Interval = 1500;
            progressTimer.Tick += new EventHandler(progressTimer_Tick);
        }

        public void SetRainState(bool rain)
        {
            this.rain = rain;
            this.Invalidate();
        }

        public void Start()
        {
            progressTimer.Start();
        }

        /// <summary>
        /// Draws the bitmap itself, stretched to the client area.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (rain)
                e.Graphics.DrawImage(bitmap1, this.ClientRectangle);
            else
                e.Graphics.DrawImage(bitmap2, this.ClientRectangle);

        }

        private void progressTimer_Tick(object myObject, EventArgs e)
        {
            rain = !rain;
            this.Invalidate();
        }
    }
}
