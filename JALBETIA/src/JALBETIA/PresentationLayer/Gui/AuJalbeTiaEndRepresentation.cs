/*
 * A fixed-size WinForms tile filled by one docked picture, whose image switches between an
 * unselected and a selected background when deselect or setSelected is called. Click subscriptions
 * are copied onto child controls so clicks on the picture reach subscribers, and clicking or
 * hovering moves focus to the parent.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using JALBETIA.PresentationLayer.Gui;

namespace JALBETIA.PresentationLayer.Gui
{
    internal class AuJalbeTiaEndRepresentation : AuModuleRepresentationBase
    {
        #region fields */

        public AuJalbeTiaStartRepresentation mStartUnit;
        private System.ComponentModel.IContainer components;
        private PictureBox mBG;

        #endregion

        public AuJalbeTiaEndRepresentation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides the inherited Click so each handler is also attached to every child present at
        /// subscription time; mBG fills the whole tile, so otherwise it would take the clicks.
        /// Children added later get no handlers.
        /// </summary>
        public new event System.EventHandler Click
        {
            add
            {
                base.Click += value;
                foreach (Control c in Controls)
                {
                    c.Click += value;
                }
            }
            remove
            {
                base.Click -= value;
                foreach (Control c in Controls)
                {
                    c.Click -= value;
                }
            }
        }

        /**
        * <summary>shows the unselected background</summary>
        */
        public override void deselect()
        {
            mBG.Image = Properties.Resources.img_zentrale_bg_rotated;
        }

        /**
        * <summary>shows the selected background</summary>
        */
        public override void setSelected()
        {
            mBG.Image = Properties.Resources.img_zentrale_bg_rotated_selected;
        }

        public override void upDateName()
        {
            // nothing to do
        }

        private void clickOnMe(object sender, EventArgs args)
        {
            this.Parent.Focus();
        }

        private void mouseHover(object sender, EventArgs args)
        {
            this.Parent.Focus();
        }

        /**
		 * <summary>
		 * Clean up any resources being used.
		 * </summary>
		 */
        protected override void Dispose(bool disposing)
        {
            if ((disposing == true) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form Designer generierter Code

        /// <summary>
        /// Click is subscribed after mBG is added, so the accessor above also hooks clickOnMe onto
        /// the picture.
        /// </summary>
        private void InitializeComponent()
        {
            this.mBG = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.mBG)).BeginInit();
            this.SuspendLayout();
            // 
            // mBG
            // 
            this.mBG.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mBG.Image = global::JALBETIA.Properties.Resources.img_zentrale_bg_rotated;
            this.mBG.Location = new System.Drawing.Point(0, 0);
            this.mBG.Name = "mBG";
            this.mBG.Size = new System.Drawing.Size(188, 30);
            this.mBG.TabIndex = 0;
            this.mBG.TabStop = false;
            // 
            // JalbeTiaGUI
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(188, 30);
            this.Controls.Add(this.mBG);
            this.Name = "JalbeTiaGUI";
            ((System.ComponentModel.ISupportInitialize)(this.mBG)).EndInit();
            this.Click += new System.EventHandler(this.clickOnMe);
            this.ResumeLayout(false);
            this.MouseHover += new System.EventHandler(mouseHover);
        }




        #endregion

    }
}
