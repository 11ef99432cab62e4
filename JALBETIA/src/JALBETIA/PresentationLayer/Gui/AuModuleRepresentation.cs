/*
 * Shows one module as a fixed 188 by 30 pixel Windows Forms tile with a marker label for the
 * connected dmID, the module number, and a name label that a hidden text box covers while the name
 * is edited. An edited name goes through SetNewName into the controller's model. upDateName,
 * RestoreName and the context menu read the name back from that model. Clicks on the name are
 * handed to the wrapper. Selection only recolors child controls through setSelected and deselect,
 * which both keep mIsSelected up to date, and every change of the name label recomputes its
 * tooltip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JALBETIA.ManagerLayer.Controllers.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.Resources.Languages;

namespace JALBETIA.PresentationLayer.Gui
{
    /// <summary>
    /// Tile for one attached module, showing its number, an editable name and a marker for the
    /// linked dmID. Selection is shown only by recoloring the child controls.
    /// </summary>
    internal class AuModuleRepresentation : AuModuleRepresentationBase
    {
        public List<AuModuleRepresentation> mModuleList = new List<AuModuleRepresentation>();

        /// <summary>
        /// Receives the single and double clicks on the name label, each passed on with this tile.
        /// </summary>
        private readonly AuModuleWrapper mWrapper;

        public AuModuleRepresentation(ModuleController moduleController, byte canId, byte moduleId,
            ModuleType type, string name, AuModuleWrapper wrapper)
        {
            // The ids and wrapper are stored before InitializeComponent; the controller is
            // assigned after it.
            mCanId = canId;
            mModuleId = moduleId;
            mWrapper = wrapper;
            InitializeComponent();
            mModuleController = moduleController;
            // The id is shown in decimal, so module 5 reads "5".
            mModuleNumber.Text = moduleId + "";
            // This is set after InitializeComponent so that TextChanged is already wired and the
            // tooltip is worked out for the initial name.
            mModuleName.Text = name;
            // SM and CM tiles get a red marker instead of the designer's white.
            if (type == ModuleType.SM || type == ModuleType.CM)
            {
                mModuleColor.BackColor = Color.Red;
            }
            Enabled = true;
            mModuleName.Enabled = true;
        }

        /// <summary>
        /// Restores the designer colors: black behind the number and name, and white for panel2 and
        /// panel12.
        /// </summary>
        public override void deselect()
        {
            mModuleNumber.BackColor = Color.Black;
            panel1.BackColor = Color.Black;
            panel2.BackColor = Color.White;
            panel3.BackColor = Color.Black;
            mModuleName.BackColor = Color.Black;
            panel12.BackColor = Color.White;
            mIsSelected = false;
        }

        /// <summary>
        /// Clears the stored name and returns what the model holds afterwards, not the literal
        /// empty string.
        /// </summary>
        public string RestoreName()
        {
            moduleController.model.name = "";
            return moduleController.model.name;
        }

        /// <summary>
        /// A negative dmID clears the marker. Any other value is shown on the selection blue, so 4
        /// shows "4".
        /// </summary>
        public void setConnectedDM(int dmID)
        {
            if (dmID < 0)
            {
                mModuleColor.BackColor = Color.White;
                mModuleColor.Text = "";
                return;
            }
            mModuleColor.BackColor = AuColors.easyrendererColor;
            mModuleColor.Text = dmID + "";
        }

        /// <summary>
        /// Writes the name into the model and returns what the model then holds, which the Enter
        /// handler puts on the label.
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
            // Only the six background pieces are recolored; mModuleColor is left alone, so a dmID
            // marker keeps its own look while selected.
            Color selcol = AuColors.easyrendererColor;
            mModuleNumber.BackColor = selcol;
            panel1.BackColor = selcol;
            panel2.BackColor = selcol;
            panel3.BackColor = selcol;
            mModuleName.BackColor = selcol;
            panel12.BackColor = selcol;

            mIsSelected = true;
        }

        public override void upDateName()
        {
            // Setting the label text fires TextChanged, so the tooltip follows the model's name.
            mModuleName.Text = moduleController.model.name;
        }
        /// <summary>
        /// Selecting all lets typing replace the whole name. Focus is needed so Enter and Escape
        /// reach the key handler.
        /// </summary>
        internal void activateTextBox()
        {
            mModuleTextbox.Text = mModuleName.Text;
            mModuleTextbox.SelectAll();
            mModuleTextbox.Visible = true;
            mModuleTextbox.Focus();
        }

        private void contextmenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == mContextMenuItem)
            {
                // The label shows the value read back from the model, and its TextChanged
                // refreshes the tooltip.
                mModuleName.Text = RestoreName();
            }
        }

        /// <summary>
        /// The tooltip is cleared first so a shortened name drops an old one. A throwaway AutoSize
        /// label in panel1 measures the text, and only names wider than 70 pixels get the full text
        /// as a tooltip.
        /// </summary>
        private void mModuleName_TextChanged(object sender, EventArgs e)
        {
            mNameToolTip.SetToolTip(mModuleName, "");

            Label testlabel = new Label();
            panel1.Controls.Add(testlabel);
            testlabel.AutoSize = true;
            testlabel.Text = mModuleName.Text;
            if (testlabel.Size.Width > 70)
            {
                mNameToolTip.SetToolTip(mModuleName, mModuleName.Text);
            }
            // Disposing the label also removes it from panel1, so repeated text changes leave no
            // extra children.
            testlabel.Dispose();
        }

        /// <summary>
        /// 27 is Escape and discards the edit; 13 is Enter. The name is written before the box is
        /// hidden, because hiding can move focus and fire LostFocus.
        /// </summary>
        private void mModulTextbox_keypressed(Object o, KeyPressEventArgs e)
        {
            // Escape only hides the box; the label keeps its old text and the model is not
            // written.
            if (e.KeyChar == (char)27)
            {
                mModuleTextbox.Visible = false;
            }
            if (e.KeyChar == (char)13)
            {
                // If hiding the box fires LostFocus, that runs the Escape branch, which only hides
                // the already hidden box again.
                mModuleName.Text = SetNewName(mModuleTextbox.Text);
                mModuleTextbox.Visible = false;
            }
        }
        /// <summary>
        /// Leaving the box counts as Escape, so clicking away never saves.
        /// </summary>
        private void mModulTextbox_LostFocus(object sender, EventArgs e)
        {
            mModulTextbox_keypressed(sender, new KeyPressEventArgs((char)27));
        }

        private void mName_DoubleMouseClick(object sender, MouseEventArgs e)
        {
            // Both handlers pass this tile and false; the wrapper decides what a click means.
            mWrapper.mName_MouseDoubleClick(this, false);
        }

        private void mName_MouseClick(object sender, MouseEventArgs e)
        {
            mWrapper.mName_MouseClick(this, e, false);
        }

        /// <summary>
        /// Moving focus to the parent while the name box is open ends the edit without saving.
        /// </summary>
        private void mouseHover(object sender, EventArgs args)
        {
            // Wired to hover on the marker, the number and panel12, so resting the mouse there
            // takes focus from the open text box.
            Parent.Focus();
        }

        /// <summary>
        /// Its single item, mContextMenuItem, clears the name through contextmenu_ItemClicked.
        /// </summary>
        public ContextMenuStrip mModulContextMenu;
        private ToolStripMenuItem mContextMenuItem;
        /// <summary>
        /// Holds the full name as a tooltip only for names wider than 70 pixels, with zero initial
        /// and auto-pop delays.
        /// </summary>
        private ToolTip mNameToolTip;
        #region Vom Designer generierter Code

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label mModuleColor;
        private Panel panel12;
        private Panel panel2;
        private Panel panel1;
        private Panel panel3;
        /// <summary>
        /// The name label and the edit box both sit near (2,3) inside panel1. The box was added to
        /// panel1 first, so it is drawn on top when visible.
        /// </summary>
        private NewLabel mModuleName;
        private NewLabel mModuleNumber;
        private TextBox mModuleTextbox;
        /// <summary>
        /// Die erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components is the container the context menu is created with, so disposing it
                // also disposes the menu.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// From left to right the tile holds mModuleColor at x 3, panel3 and mModuleNumber at x 30,
        /// panel2 at x 60, panel1 at x 67 and panel12 at x 170, each about 28 pixels tall.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mModulContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mModuleColor = new System.Windows.Forms.Label();
            this.panel12 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.mModuleNumber = new JALBETIA.PresentationLayer.Gui.NewLabel();
            this.mModuleName = new JALBETIA.PresentationLayer.Gui.NewLabel();
            this.mNameToolTip = new System.Windows.Forms.ToolTip();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mModuleTextbox = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.mModulContextMenu.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mModulContextMenu
            // 
            this.mModulContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mContextMenuItem});
            this.mModulContextMenu.Name = "mModulContextMenu";
            this.mModulContextMenu.Size = new System.Drawing.Size(187, 26);
            this.mModulContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextmenu_ItemClicked);
            // 
            // mContextMenuItem
            // 
            this.mContextMenuItem.Name = "_RESTORE_ORIGINAL_NAME";
            this.mContextMenuItem.Size = new System.Drawing.Size(186, 22);
            this.mContextMenuItem.Text = global::JALBETIA.Resources.Languages.strings._RESTORE_ORIGINAL_NAME;
            // 
            // mModuleColor
            // 
            this.mModuleColor.BackColor = System.Drawing.Color.White;
            this.mModuleColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mModuleColor.ForeColor = System.Drawing.Color.Black;
            this.mModuleColor.Location = new System.Drawing.Point(3, 1);
            this.mModuleColor.Name = "mModuleColor";
            this.mModuleColor.Size = new System.Drawing.Size(27, 28);
            this.mModuleColor.TabIndex = 0;
            this.mModuleColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mModuleColor.MouseHover += new System.EventHandler(this.mouseHover);
            // 
            // panel12
            // 
            this.panel12.BackColor = System.Drawing.Color.White;
            this.panel12.Location = new System.Drawing.Point(170, 1);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(15, 28);
            this.panel12.TabIndex = 1;
            this.panel12.MouseHover += new System.EventHandler(this.mouseHover);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Location = new System.Drawing.Point(60, 1);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(14, 28);
            this.panel2.TabIndex = 1;
            // 
            // mModuleNumber
            // 
            this.mModuleNumber.BackColor = System.Drawing.Color.Black;
            this.mModuleNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mModuleNumber.ForeColor = System.Drawing.Color.White;
            this.mModuleNumber.Location = new System.Drawing.Point(30, 4);
            this.mModuleNumber.Name = "mModuleNumber";
            this.mModuleNumber.Size = new System.Drawing.Size(30, 23);
            this.mModuleNumber.TabIndex = 2;
            this.mModuleNumber.Text = "0";
            this.mModuleNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mModuleNumber.MouseHover += new System.EventHandler(this.mouseHover);
            // 
            // mNameToolTip
            // 
            this.mNameToolTip.AutoPopDelay = 0;
            this.mNameToolTip.InitialDelay = 0;
            this.mNameToolTip.ReshowDelay = 500;
            this.mNameToolTip.ShowAlways = false;
            this.mNameToolTip.SetToolTip(this.mModuleName, "");
            // 
            // mModuleName
            // 
            this.mModuleName.BackColor = System.Drawing.Color.Black;
            this.mModuleName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mModuleName.ForeColor = System.Drawing.Color.White;
            this.mModuleName.Location = new System.Drawing.Point(2, 3);
            this.mModuleName.Name = "mModuleName";
            this.mModuleName.Size = new System.Drawing.Size(100, 23);
            this.mModuleName.TabIndex = 3;
            this.mModuleName.AutoEllipsis = true;
            this.mModuleName.Text = "---";
            this.mModuleName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mModuleName.MouseClick += new System.Windows.Forms.MouseEventHandler(this.mName_MouseClick);
            this.mModuleName.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.mName_DoubleMouseClick);
            this.mModuleName.TextChanged += new System.EventHandler(this.mModuleName_TextChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Controls.Add(this.mModuleTextbox);
            this.panel1.Controls.Add(this.mModuleName);
            this.panel1.Location = new System.Drawing.Point(67, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(105, 28);
            this.panel1.TabIndex = 4;
            // 
            // mModuleTextbox
            // 
            this.mModuleTextbox.Location = new System.Drawing.Point(3, 3);
            this.mModuleTextbox.Name = "mModulTextbox";
            this.mModuleTextbox.Size = new System.Drawing.Size(100, 20);
            this.mModuleTextbox.TabIndex = 4;
            this.mModuleTextbox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.mModuleTextbox.Visible = false;
            this.mModuleTextbox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mModulTextbox_keypressed);
            this.mModuleTextbox.LostFocus += new System.EventHandler(this.mModulTextbox_LostFocus);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Black;
            this.panel3.Location = new System.Drawing.Point(30, 1);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(30, 28);
            this.panel3.TabIndex = 5;
            // 
            // ControlModuleGUI
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(152)))));
            this.ClientSize = new System.Drawing.Size(188, 30);
            this.Controls.Add(this.mModuleNumber);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.mModuleColor);
            this.Controls.Add(this.panel12);
            this.Name = "ControlModuleGUI";
            this.mModulContextMenu.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
