/*
 * Draws a background image stretched to the control, then one of eight overlay images for the
 * secondary direction and one of eight for the main direction. Setters take a 1-based direction,
 * store it 0-based and repaint; a value of 0 or less hides that overlay. Once Start is called, a
 * half-second timer advances the main direction through the eight images.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Resources;

namespace JALBETIA.PresentationLayer.Gui
{
	class WindRose : PictureBox
	{
		private Bitmap bitmaps;

		private int directionMain = 0;
		private int directionSnd = 0;
		private bool directionvalid = true;
		/// <summary>
		/// Indexed by the 0-based secondary direction and drawn below overlay2.
		/// </summary>
		private Bitmap[] overlay = new Bitmap[8];
		private Bitmap[] overlay2 = new Bitmap[8];

		private System.Windows.Forms.Timer progressTimer = new System.Windows.Forms.Timer();



		public WindRose()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof (WindRose));

			this.bitmaps = (Bitmap)resources.GetObject("back");
			this.overlay[0] = (Bitmap)resources.GetObject("_01");
			this.overlay[1] = (Bitmap)resources.GetObject("_02");
			this.overlay[2] = (Bitmap)resources.GetObject("_03");
			this.overlay[3] = (Bitmap)resources.GetObject("_04");
			this.overlay[4] = (Bitmap)resources.GetObject("_05");
			this.overlay[5] = (Bitmap)resources.GetObject("_06");
			this.overlay[6] = (Bitmap)resources.GetObject("_07");
			this.overlay[7] = (Bitmap)resources.GetObject("_08");

			this.overlay2[0] = (Bitmap)resources.GetObject("_11");
			this.overlay2[1] = (Bitmap)resources.GetObject("_12");
			this.overlay2[2] = (Bitmap)resources.GetObject("_13");
			this.overlay2[3] = (Bitmap)resources.GetObject("_14");
			this.overlay2[4] = (Bitmap)resources.GetObject("_15");
			this.overlay2[5] = (Bitmap)resources.GetObject("_16");
			this.overlay2[6] = (Bitmap)resources.GetObject("_17");
			this.overlay2[7] = (Bitmap)resources.GetObject("_18");



			SizeMode = PictureBoxSizeMode.StretchImage;
			this.progressTimer.Interval = 500;
			this.progressTimer.Tick += new EventHandler(this.progressTimer_Tick);
		}

		public void SetMainDirection(int i) {
			// Converts 1-based input to the 0-based array index: 1 becomes 0, and 0 becomes -1,
			// which OnPaint skips.
			i--;
			directionMain = i;
			Invalidate();
		}
		public void SetSecondaryDirection(int i) {
			i--;
			directionSnd = i;
			Invalidate();
		}
		public void Start() {
			this.progressTimer.Start();
		}

		protected override void OnPaint(PaintEventArgs e) {
			e.Graphics.DrawImage(bitmaps, ClientRectangle);
			// The secondary overlay is drawn first so that the main overlay lands on top of it.
			if(directionSnd >=0) {
				e.Graphics.DrawImage(overlay[directionSnd],0,0,Size.Width, Size.Height);
			}
			if(directionvalid && directionMain >=0) {
				e.Graphics.DrawImage(overlay2[directionMain],0,0,Size.Width, Size.Height);
			}
		}

		private void progressTimer_Tick(object myObject, EventArgs e) {
			directionMain++;
			// Wraps after the last of the eight images, so index 7 steps back to 0.
			if(directionMain == 8)
      {
				directionMain = 0;
			}
			Invalidate();
		}
	}
}
