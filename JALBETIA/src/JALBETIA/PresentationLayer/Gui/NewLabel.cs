/*
 * Gives a label that paints its own text in white, centered both ways and cut off with an ellipsis
 * when it does not fit.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Gui
{
    public class NewLabel : Label
    {
        public NewLabel()
        { 
            InitializeComponent();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis;
            // The color is fixed to white, so ForeColor has no effect; base.OnPaint is not called,
            // which also leaves TextAlign unused.
            TextRenderer.DrawText(e.Graphics, Text.ToString(), Font, this.ClientRectangle, Color.White, flags);
        }
        #region Vom Designer generierter Code

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Die erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates only the empty components container, which Dispose releases when disposing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
