using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Gui;
using JALBETIA.PresentationLayer.Gui.CustomUiElements;
using AUO = JALBETIA.ManagerLayer.Controllers.EventGroups;

namespace JALBETIA.PresentationLayer
{
    public abstract class EventGroupContainerBase : AuTabPage
    {
        protected AUO.EventGroupController mEventGroupController;

        private Button mAddButton;
        private Button mDelButton;
        protected AuListView mListView;
        private EventGroupPanel mHeaderPanel;
        private Label mEventName;
        private FlowLayoutPanel mWrapper;

        public abstract List<string> checkModelsWithoutSensorActors();


        protected EventGroupContainerBase(string name, AUO.EventGroupController.Type type) : base(name, type) { }

        internal List<string> getAllGroupsName()
        {
            var list = new List<string>();
            foreach (ListViewItem item in mListView.Items)
            {
                list.Add(item.Text);
            }
            return list;
        }

        /// <summary>
        /// Creates a new Item in the ListView, which then can be used to display a new event group
        /// </summary>
        /// <param name="name">The name of the new item</param>
        protected void createNewListItem(string name)
        {
            var model = EventGroupModel.getNewModel(mType, name);
            EventGroupManager.getInstance().addEventGroupModel(model);
            mListView.Items.Add(new AuListViewItem(mEventGroupController, model));
        }

        protected void initializeUI()
        {
            InitializeComponent();
            // This name is used for lang files
            mEventName.Name = "_" + mType.ToString();
            mEventName.Text = Languages.getString(mEventName.Name);
            // Lookup the color of the current Type, so that the DEL/ADD button match
            Color normalColor;
            Color alternativeColor;
            switch (mType)
            {
                case EventGroupController.Type.SHEV:
                    normalColor = AuColors.rwaColor;
                    alternativeColor = AuColors.rwaColorLight;
                    break;
                case EventGroupController.Type.VENT:
                    normalColor = AuColors.ventColor;
                    alternativeColor = AuColors.ventColorLight;
                    break;
                case EventGroupController.Type.WEATHER:
                    normalColor = AuColors.weatherColor;
                    alternativeColor = AuColors.weatherColorLight;
                    break;
                case EventGroupController.Type.TIME:
                    normalColor = AuColors.timeColor;
                    alternativeColor = AuColors.timeColorLight;
                    break;
                default:
                    normalColor = AuColors.primaryColor;
                    alternativeColor = AuColors.secondaryColor;
                    break;
            }
            mAddButton.BackColor = normalColor;
            mDelButton.BackColor = normalColor;
            this.BackColor = alternativeColor;
        }

        /// <summary>
        /// if the mouseEventArgs are null, it means someone outsiede the AuListViewItem called
        /// this function to change the name of a AuListViewItem. In this case the function should not search
        /// for the newly entered string, because the string is given as a message.
        /// If they are not null, the EventGroup name changed because someone entered a new name in the
        /// AuListViewItem name Input mask. So the function has to look up the GUI element to get the new String.
        /// </summary>
        protected void onEventGroupNameEditButtonClick(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (mListView.SelectedItems.Count > 0 && e != null)
            {
                var result = new AuDialogResult(mListView.SelectedItems[0].Text).show();
                if (result != null)
                {
                    mListView.SelectedItems[0].Text = result;
                    ((AuListViewItem)mListView.SelectedItems[0]).setEventGroupNames(result);
                }
            }
            else if (e == null)
            {
                mListView.SelectedItems[0].Text = sender.ToString();
            }
        }

        private void onAddButtonClick(object sender, EventArgs e)
        {
            if (mType != EventGroupController.Type.TIME)
            {
                string result = new AuDialogResult().show();
                if (result != null)
                {
                    createNewListItem(result);
                }
            }
            else
            {
                createNewListItem("");
            }
        }

        private void onDelButtonClick(object sender, EventArgs e)
        {
            if (mListView.SelectedIndices.Count != 1)
            {
                return;
            }
            mWrapper.AutoScrollPosition = new Point(0, 0);
            mWrapper.Controls.Clear();
            if (mListView.Items.Count >= mListView.SelectedIndices[0])
            {
                var item = mListView.Items[mListView.SelectedIndices[0]] as AuListViewItem;
                EventGroupManager.getInstance().removeModel(item.eventGroupModel);
            }
            mListView.Items[mListView.SelectedIndices[0]].Remove();
        }

        private void onSelectedListViewItemIndexChanged(object sender, EventArgs e)
        {
            if (mListView.SelectedIndices.Count != 1)
            {
                mWrapper.Controls.Clear();
                return;
            }
            mWrapper.AutoScrollPosition = new Point(0, 0);
            mWrapper.Controls.Clear();
            mWrapper.Controls.Add(((AuListViewItem)mListView.Items[mListView.SelectedIndices[0]]).getView());
        }


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mAddButton = new System.Windows.Forms.Button();
            this.mDelButton = new System.Windows.Forms.Button();
            this.mListView = new JALBETIA.PresentationLayer.Gui.CustomUiElements.AuListView(mSecondaryColor);
            this.mHeaderPanel = new JALBETIA.PresentationLayer.CustomUiElements.EventGroupPanel(mType);
            this.mEventName = new System.Windows.Forms.Label();
            this.mWrapper = new System.Windows.Forms.FlowLayoutPanel();
            this.mHeaderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mAddButton
            // 
            this.mAddButton.ForeColor = System.Drawing.Color.White;
            this.mAddButton.Location = new System.Drawing.Point(28, 53);
            this.mAddButton.Margin = new System.Windows.Forms.Padding(2);
            this.mAddButton.Name = "_ADD";
            this.mAddButton.Size = new System.Drawing.Size(100, 48);
            this.mAddButton.TabIndex = 2;
            this.mAddButton.Text = JALBETIA.Resources.Languages.strings._ADD;
            this.mAddButton.UseVisualStyleBackColor = true;
            this.mAddButton.Click += new System.EventHandler(this.onAddButtonClick);
            // 
            // mDelButton
            // 
            this.mDelButton.ForeColor = System.Drawing.Color.White;
            this.mDelButton.Location = new System.Drawing.Point(144, 53);
            this.mDelButton.Margin = new System.Windows.Forms.Padding(2);
            this.mDelButton.Name = "_DELETE";
            this.mDelButton.Size = new System.Drawing.Size(100, 48);
            this.mDelButton.TabIndex = 3;
            this.mDelButton.Text = JALBETIA.Resources.Languages.strings._DELETE;
            this.mDelButton.UseVisualStyleBackColor = true;
            this.mDelButton.Click += new System.EventHandler(this.onDelButtonClick);
            // 
            // mListView
            // 
            this.mListView.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.mListView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.mListView.Location = new System.Drawing.Point(5, 107);
            this.mListView.Margin = new System.Windows.Forms.Padding(2);
            this.mListView.MultiSelect = false;
            this.mListView.Name = "mListView";
            this.mListView.FullRowSelect = true;
            this.mListView.AllowDrop = true;
            this.mListView.Size = new System.Drawing.Size(260, 919);
            this.mListView.TabIndex = 0;
            this.mListView.View = System.Windows.Forms.View.Details;
            this.mListView.GridLines = true;
            this.mListView.Columns.Add("Name");
            this.mListView.Columns[0].Width = mListView.Width - 4;
            this.mListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mListView.SelectedIndexChanged += new System.EventHandler(this.onSelectedListViewItemIndexChanged);
            // 
            // mHeaderPanel
            // 
            this.mHeaderPanel.Controls.Add(this.mEventName);
            this.mHeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mHeaderPanel.Location = new System.Drawing.Point(0, 0);
            this.mHeaderPanel.Name = "mHeaderPanel";
            this.mHeaderPanel.Size = new System.Drawing.Size(858, 48);
            this.mHeaderPanel.TabIndex = 7;
            // 
            // mEventName
            // 
            this.mEventName.AutoSize = true;
            this.mEventName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mEventName.ForeColor = System.Drawing.Color.White;
            this.mEventName.Location = new System.Drawing.Point(12, 12);
            this.mEventName.Name = "mEventName";
            this.mEventName.Size = new System.Drawing.Size(111, 24);
            this.mEventName.TabIndex = 0;
            this.mEventName.Text = "EventGroup";
            // 
            // mWrapper
            // 
            this.mWrapper.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mWrapper.AutoScroll = true;
            this.mWrapper.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mWrapper.BackColor = System.Drawing.Color.Transparent;
            this.mWrapper.Location = new System.Drawing.Point(272, 48);
            this.mWrapper.Margin = new System.Windows.Forms.Padding(0);
            this.mWrapper.Name = "mWrapper";
            this.mWrapper.Size = new System.Drawing.Size(586, 996);
            this.mWrapper.TabIndex = 8;
            // 
            // EventGroupContainer
            // 
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(mWrapper);
            this.Controls.Add(this.mHeaderPanel);
            this.Controls.Add(this.mListView);
            this.Controls.Add(this.mDelButton);
            this.Controls.Add(this.mAddButton);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "EventGroupContainer";
            this.Size = new System.Drawing.Size(858, 1046);
            this.mHeaderPanel.ResumeLayout(false);
            this.mHeaderPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
