/*
 * Shows a module's name centered over a background picture and switches that picture when the
 * module is selected, passing selection on to the paired end unit when one is set. Clicks and
 * double-clicks on the name go to the wrapper, which decides what follows; activateTextBox opens a
 * hidden textbox for inline renaming. The name lives in moduleController.model.name: Enter writes
 * the textbox text there, the context menu item clears it, and upDateName copies it back into the
 * label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JALBETIA.ManagerLayer.Controllers.Modules;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.Resources.Languages;

namespace JALBETIA.PresentationLayer.Gui
{
    internal class AuJalbeTiaStartRepresentation : AuModuleRepresentationBase
    {
        /// <summary>
        /// When set, selection and deselection are forwarded here so both parts highlight together;
        /// null leaves only this control affected.
        /// </summary>
        public AuJalbeTiaEndRepresentation mEndUnit;
        
        private readonly AuModuleWrapper mWrapper;
        /// <summary>
        /// Fields are assigned first, but mName exists only after InitializeComponent, so setting
        /// its text and reparenting it must come after that call.
        /// </summary>
        public AuJalbeTiaStartRepresentation(ModuleController moduleController, string name,
                                                byte canId, byte moduleId, AuModuleWrapper wrapper)
        {
            mCanId = canId;
            mModuleId = moduleId;
            mWrapper = wrapper;
            mModuleController = moduleController;
            
            InitializeComponent();
            mName.Text = name;
            // Reparents the label onto mBG so its transparent background shows the picture rather
            // than this control's white back color.
            addTransparency(mName);
        }

        public override void deselect()
        {
            mIsSelected = false;
            mBG.Image = JALBETIA.Properties.Resources.img_zentrale_bg;
            mName.ForeColor = Color.Black;
            if (mEndUnit != null)
            {
                mEndUnit.deselect();
            }
        }

        /// <summary>
        /// Sets the model name to an empty string and returns it, so the caller's label ends up
        /// showing empty text.
        /// </summary>
        public string RestoreName()
        {
            moduleController.model.name = "";
            return moduleController.model.name;
        }

        /// <summary>
        /// Writes the given text into the model and returns the stored value, which the Enter
        /// handler puts into the label.
        /// </summary>
        public string SetNewName(string name)
        {
            if (this != null)
            {
                moduleController.model.name = name;
            }
            return moduleController.model.name;
        }

        public override void setSelected()
        {
            mBG.Image = JALBETIA.Properties.Resources.img_zentrale_bg_selected;
            mName.ForeColor = Color.Black;
            mIsSelected = true;
            if (mEndUnit != null)
            {
                mEndUnit.setSelected();
            }
        }
        public override void upDateName()
        {
            mName.Text = moduleController.model.name;
        }
        internal void activateTextBox()
        {
            // Seeds the box with the current label text and selects all of it, so typing replaces
            // the whole name.
            mNameTextBox.Text = mName.Text;
            mNameTextBox.SelectAll();
            mNameTextBox.Visible = true;
            mNameTextBox.Focus();
        }
        private void addTransparency(Control control)
        {
            control.Parent = mBG;
            // Converts the position into mBG's coordinates; mBG is docked at (0, 0), so the label
            // at (0, 7) stays at (0, 7).
            control.Location = new Point(control.Location.X - mBG.Location.X, control.Location.Y - mBG.Location.Y);
        }

        private void contextmenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == mContextMenuItem)
            {
                mName.Text = RestoreName();
            }
        }

        private void mName_DoubleMouseClick(object sender, MouseEventArgs e)
        {
            mWrapper.mName_MouseDoubleClick(this, true);
        }

        private void mName_MouseClick(object sender, MouseEventArgs e)
        {
            mWrapper.mName_MouseClick(this, e, true);
        }

        private void mNameTextBox_keypressed(object o, KeyPressEventArgs e)
        {
            // Escape (27) hides the box without saving; Enter (13) saves first, then hides it.
            if (e.KeyChar == (char)27)
            {
                mNameTextBox.Visible = false;
            }
            if (e.KeyChar == (char)13)
            {
                mName.Text = SetNewName(mNameTextBox.Text);
                mNameTextBox.Visible = false;
            }
        }

        private void mNameTextBox_LostFocus(object sender, EventArgs e)
        {
            // Losing focus is handled as Escape, so the edit is discarded unless Enter was pressed
            // before.
            mNameTextBox_keypressed(sender, new KeyPressEventArgs((char)27));
        }

        private void mouseHover(object sender, EventArgs args)
        {
            // Moving focus to the parent takes it from an open textbox, which fires its LostFocus
            // handler and drops the edit.
            Parent.Focus();
        }


        public ContextMenuStrip mModulContextMenu;
        private ToolStripMenuItem mContextMenuItem;

        private PictureBox mBG;
        public Label mName;
        public TextBox mNameTextBox;
        #region Vom Designer generierter Code

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components = null;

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
        /// mNameTextBox is added before mName and mBG, so it sits in front of them; it starts
        /// hidden until activateTextBox shows it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mBG = new System.Windows.Forms.PictureBox();
            this.mName = new System.Windows.Forms.Label();
            this.mNameTextBox = new System.Windows.Forms.TextBox();
            this.mModulContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.mBG)).BeginInit();
            this.SuspendLayout();
            // 
            // mBG
            // 
            this.mBG.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mBG.Image = global::JALBETIA.Properties.Resources.img_zentrale_bg;
            this.mBG.Location = new System.Drawing.Point(0, 0);
            this.mBG.Name = "mBG";
            this.mBG.Size = new System.Drawing.Size(188, 30);
            this.mBG.TabIndex = 0;
            this.mBG.MouseHover += new System.EventHandler(this.mouseHover);
            this.mBG.TabStop = false;
            // 
            // mName
            // 
            this.mName.BackColor = System.Drawing.Color.Transparent;
            this.mName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mName.Location = new System.Drawing.Point(0, 7);
            this.mName.Name = "mName";
            this.mName.Size = new System.Drawing.Size(188, 22);
            this.mName.TabIndex = 1;
            this.mName.Text = "label1";
            this.mName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mName.MouseClick += new System.Windows.Forms.MouseEventHandler(this.mName_MouseClick);
            this.mName.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.mName_DoubleMouseClick);
            this.mName.MouseHover += new System.EventHandler(this.mouseHover);
            // 
            // mNameTextBox
            // 
            this.mNameTextBox.Location = new System.Drawing.Point(22, 7);
            this.mNameTextBox.Name = "mNameTextBox";
            this.mNameTextBox.Size = new System.Drawing.Size(140, 20);
            this.mNameTextBox.TabIndex = 2;
            this.mNameTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.mNameTextBox.Visible = false;
            this.mNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mNameTextBox_keypressed);
            this.mNameTextBox.LostFocus += new System.EventHandler(this.mNameTextBox_LostFocus);
            // 
            // mModulContextMenu
            // 
            this.mModulContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mContextMenuItem});
            this.mModulContextMenu.Name = "mModulContextMenu";
            this.mModulContextMenu.Size = new System.Drawing.Size(287, 48);
            this.mModulContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextmenu_ItemClicked);
            // 
            // mContextMenuItem
            // 
            this.mContextMenuItem.Name = "_RESTORE_ORIGINAL_NAME";
            this.mContextMenuItem.Size = new System.Drawing.Size(286, 22);
            this.mContextMenuItem.Text = global::JALBETIA.Resources.Languages.strings._RESTORE_ORIGINAL_NAME;
            // 
            // JalbeTiaGUI
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(188, 30);
            this.Controls.Add(this.mNameTextBox);
            this.Controls.Add(this.mName);
            this.Controls.Add(this.mBG);
            this.Name = "JalbeTiaGUI";
            ((System.ComponentModel.ISupportInitialize)(this.mBG)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


    }
}
