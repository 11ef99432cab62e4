using JALBETIA.PresentationLayer.Gui.CustomUIElements;

namespace JALBETIA.PresentationLayer.Dialogs
{
    partial class PRZModule
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.mFlowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mJobData = new JALBETIA.PresentationLayer.Gui.CustomUIElements.AuGroupBox();
            this.mProductionNumberValue = new System.Windows.Forms.TextBox();
            this.mProductionNumber = new System.Windows.Forms.Label();
            this.mCustomerOderNumberValue = new System.Windows.Forms.TextBox();
            this.mCustomerOrderNumber = new System.Windows.Forms.Label();
            this.mLoadJalbeTia = new JALBETIA.PresentationLayer.Gui.CustomUIElements.AuGroupBox();
            this.mLoadFromDbButton = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            this.mProgressBar = new System.Windows.Forms.ProgressBar();
            this.mLoadEmbFileButton = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            this.mDefaultSettingsButton = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            this.mLoadJalbeTiaButton = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            this.mJalbeTia = new JALBETIA.PresentationLayer.Gui.CustomUIElements.AuGroupBox();
            this.mStartFirmwareUpdateButton = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            this.mSelectAllCheckBox = new System.Windows.Forms.CheckBox();
            this.mModule = new System.Windows.Forms.Label();
            this.mModulesListView = new System.Windows.Forms.ListView();
            this.mModuleName = new System.Windows.Forms.ColumnHeader();
            this.mCurrenFirmware = new System.Windows.Forms.ColumnHeader();
            this.mAvailableFirmwareVersion = new System.Windows.Forms.ColumnHeader();
            this.mGeneralSettings = new JALBETIA.PresentationLayer.Gui.CustomUIElements.AuGroupBox();
            this.mCreateEmbFileButton = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            this.mSaveToDatabaseButton = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            this.mBatteryCapacityValue = new System.Windows.Forms.ComboBox();
            this.mBatteryCapacity = new System.Windows.Forms.Label();
            this.mPmeCount = new System.Windows.Forms.NumericUpDown();
            this.mCanAdressFrom = new System.Windows.Forms.Label();
            this.mTotalCanId = new System.Windows.Forms.NumericUpDown();
            this.mCanId = new System.Windows.Forms.NumericUpDown();
            this.mPmeCountLabel = new System.Windows.Forms.Label();
            this.mCanAddress = new System.Windows.Forms.Label();
            this.mSaveAndTest = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            this.mFlowLayout.SuspendLayout();
            this.panel1.SuspendLayout();
            this.mJobData.SuspendLayout();
            this.mLoadJalbeTia.SuspendLayout();
            this.mJalbeTia.SuspendLayout();
            this.mGeneralSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPmeCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTotalCanId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mCanId)).BeginInit();
            this.SuspendLayout();
            // 
            // mFlowLayout
            // 
            this.mFlowLayout.AutoScroll = true;
            this.mFlowLayout.AutoSize = true;
            this.mFlowLayout.Controls.Add(this.mJobData);
            this.mFlowLayout.Controls.Add(this.mLoadJalbeTia);
            this.mFlowLayout.Controls.Add(this.mJalbeTia);
            this.mFlowLayout.Controls.Add(this.mGeneralSettings);
            this.mFlowLayout.Controls.Add(this.panel1);
            this.mFlowLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mFlowLayout.Location = new System.Drawing.Point(0, 0);
            this.mFlowLayout.Name = "mFlowLayout";
            this.mFlowLayout.Size = new System.Drawing.Size(794, 870);
            this.mFlowLayout.TabIndex = 26;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.mSaveAndTest);
            this.panel1.Location = new System.Drawing.Point(3, 826);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(788, 38);
            this.panel1.TabIndex = 27;
            // 
            // mJobData
            // 
            this.mJobData.BackColor = System.Drawing.Color.Transparent;
            this.mJobData.Controls.Add(this.mProductionNumberValue);
            this.mJobData.Controls.Add(this.mProductionNumber);
            this.mJobData.Controls.Add(this.mCustomerOderNumberValue);
            this.mJobData.Controls.Add(this.mCustomerOrderNumber);
            this.mJobData.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25F);
            this.mJobData.Location = new System.Drawing.Point(3, 3);
            this.mJobData.Name = "mJobData";
            this.mJobData.Size = new System.Drawing.Size(788, 96);
            this.mJobData.TabIndex = 0;
            this.mJobData.TabStop = false;
            this.mJobData.Text = "Auftragsdaten";
            this.mJobData.Visible = false;
            // 
            // mProductionNumberValue
            // 
            this.mProductionNumberValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25F);
            this.mProductionNumberValue.Location = new System.Drawing.Point(590, 57);
            this.mProductionNumberValue.Name = "mProductionNumberValue";
            this.mProductionNumberValue.Size = new System.Drawing.Size(189, 31);
            this.mProductionNumberValue.TabIndex = 4;
            // 
            // mProductionNumber
            // 
            this.mProductionNumber.AutoSize = true;
            this.mProductionNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25F);
            this.mProductionNumber.Location = new System.Drawing.Point(387, 60);
            this.mProductionNumber.Name = "mProductionNumber";
            this.mProductionNumber.Size = new System.Drawing.Size(197, 25);
            this.mProductionNumber.TabIndex = 3;
            this.mProductionNumber.Text = "Fertigungsnummer:";
            // 
            // mCustomerOderNumberValue
            // 
            this.mCustomerOderNumberValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25F);
            this.mCustomerOderNumberValue.Location = new System.Drawing.Point(146, 57);
            this.mCustomerOderNumberValue.Name = "mCustomerOderNumberValue";
            this.mCustomerOderNumberValue.Size = new System.Drawing.Size(189, 31);
            this.mCustomerOderNumberValue.TabIndex = 2;
            // 
            // mCustomerOrderNumber
            // 
            this.mCustomerOrderNumber.AutoSize = true;
            this.mCustomerOrderNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25F);
            this.mCustomerOrderNumber.Location = new System.Drawing.Point(18, 58);
            this.mCustomerOrderNumber.Name = "mCustomerOrderNumber";
            this.mCustomerOrderNumber.Size = new System.Drawing.Size(133, 25);
            this.mCustomerOrderNumber.TabIndex = 1;
            this.mCustomerOrderNumber.Text = "KA-Nummer:";
            // 
            // mLoadJalbeTia
            // 
            this.mLoadJalbeTia.BackColor = System.Drawing.Color.Transparent;
            this.mLoadJalbeTia.Controls.Add(this.mLoadFromDbButton);
            this.mLoadJalbeTia.Controls.Add(this.mProgressBar);
            this.mLoadJalbeTia.Controls.Add(this.mLoadEmbFileButton);
            this.mLoadJalbeTia.Controls.Add(this.mDefaultSettingsButton);
            this.mLoadJalbeTia.Controls.Add(this.mLoadJalbeTiaButton);
            this.mLoadJalbeTia.Location = new System.Drawing.Point(3, 105);
            this.mLoadJalbeTia.Name = "mLoadJalbeTia";
            this.mLoadJalbeTia.Size = new System.Drawing.Size(788, 152);
            this.mLoadJalbeTia.TabIndex = 10;
            this.mLoadJalbeTia.TabStop = false;
            this.mLoadJalbeTia.Text = "Zentrale ";
            // 
            // mLoadFromDbButton
            // 
            this.mLoadFromDbButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.mLoadFromDbButton.FlatAppearance.BorderSize = 0;
            this.mLoadFromDbButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mLoadFromDbButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mLoadFromDbButton.ForeColor = System.Drawing.Color.White;
            this.mLoadFromDbButton.Location = new System.Drawing.Point(598, 45);
            this.mLoadFromDbButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.mLoadFromDbButton.Name = "mLoadFromDbButton";
            this.mLoadFromDbButton.Size = new System.Drawing.Size(180, 65);
            this.mLoadFromDbButton.TabIndex = 8;
            this.mLoadFromDbButton.Text = "EM6-Datei aus Datenbank laden";
            this.mLoadFromDbButton.UseVisualStyleBackColor = false;
            this.mLoadFromDbButton.Visible = false;
            this.mLoadFromDbButton.Click += new System.EventHandler(this.onLoadFromDbButtonClicked);
            // 
            // mProgressBar
            // 
            this.mProgressBar.Location = new System.Drawing.Point(21, 115);
            this.mProgressBar.Name = "mProgressBar";
            this.mProgressBar.Size = new System.Drawing.Size(758, 23);
            this.mProgressBar.TabIndex = 6;
            // 
            // mLoadEmbFileButton
            // 
            this.mLoadEmbFileButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.mLoadEmbFileButton.FlatAppearance.BorderSize = 0;
            this.mLoadEmbFileButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mLoadEmbFileButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mLoadEmbFileButton.ForeColor = System.Drawing.Color.White;
            this.mLoadEmbFileButton.Location = new System.Drawing.Point(406, 45);
            this.mLoadEmbFileButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.mLoadEmbFileButton.Name = "mLoadEmbFileButton";
            this.mLoadEmbFileButton.Size = new System.Drawing.Size(180, 65);
            this.mLoadEmbFileButton.TabIndex = 2;
            this.mLoadEmbFileButton.Text = "EM6-Datei laden";
            this.mLoadEmbFileButton.UseVisualStyleBackColor = false;
            this.mLoadEmbFileButton.Visible = false;
            this.mLoadEmbFileButton.Click += new System.EventHandler(this.onLoadEm6FileButtonClicked);
            // 
            // mDefaultSettingsButton
            // 
            this.mDefaultSettingsButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.mDefaultSettingsButton.FlatAppearance.BorderSize = 0;
            this.mDefaultSettingsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mDefaultSettingsButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mDefaultSettingsButton.ForeColor = System.Drawing.Color.White;
            this.mDefaultSettingsButton.Location = new System.Drawing.Point(214, 45);
            this.mDefaultSettingsButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.mDefaultSettingsButton.Name = "mDefaultSettingsButton";
            this.mDefaultSettingsButton.Size = new System.Drawing.Size(180, 65);
            this.mDefaultSettingsButton.TabIndex = 1;
            this.mDefaultSettingsButton.Text = "Werkseinstellungen wiederherstellen";
            this.mDefaultSettingsButton.UseVisualStyleBackColor = false;
            this.mDefaultSettingsButton.Click += new System.EventHandler(this.onRestoreDefaultSettingsButtonClicked);
            // 
            // mLoadJalbeTiaButton
            // 
            this.mLoadJalbeTiaButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.mLoadJalbeTiaButton.FlatAppearance.BorderSize = 0;
            this.mLoadJalbeTiaButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mLoadJalbeTiaButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mLoadJalbeTiaButton.ForeColor = System.Drawing.Color.White;
            this.mLoadJalbeTiaButton.Location = new System.Drawing.Point(21, 45);
            this.mLoadJalbeTiaButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.mLoadJalbeTiaButton.Name = "mLoadJalbeTiaButton";
            this.mLoadJalbeTiaButton.Size = new System.Drawing.Size(180, 65);
            this.mLoadJalbeTiaButton.TabIndex = 5;
            this.mLoadJalbeTiaButton.Text = "Zentrale einlesen";
            this.mLoadJalbeTiaButton.UseVisualStyleBackColor = false;
            this.mLoadJalbeTiaButton.Click += new System.EventHandler(this.onLoadJalbeTiaButtonClicked);
            // 
            // mJalbeTia
            // 
            this.mJalbeTia.BackColor = System.Drawing.Color.Transparent;
            this.mJalbeTia.Controls.Add(this.mStartFirmwareUpdateButton);
            this.mJalbeTia.Controls.Add(this.mSelectAllCheckBox);
            this.mJalbeTia.Controls.Add(this.mModule);
            this.mJalbeTia.Controls.Add(this.mModulesListView);
            this.mJalbeTia.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F);
            this.mJalbeTia.Location = new System.Drawing.Point(3, 263);
            this.mJalbeTia.Name = "mJalbeTia";
            this.mJalbeTia.Size = new System.Drawing.Size(788, 377);
            this.mJalbeTia.TabIndex = 6;
            this.mJalbeTia.TabStop = false;
            this.mJalbeTia.Text = "Module - Firmware Einstellungen";
            // 
            // mStartFirmwareUpdateButton
            // 
            this.mStartFirmwareUpdateButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.mStartFirmwareUpdateButton.FlatAppearance.BorderSize = 0;
            this.mStartFirmwareUpdateButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mStartFirmwareUpdateButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mStartFirmwareUpdateButton.ForeColor = System.Drawing.Color.White;
            this.mStartFirmwareUpdateButton.Location = new System.Drawing.Point(375, 334);
            this.mStartFirmwareUpdateButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.mStartFirmwareUpdateButton.Name = "mStartFirmwareUpdateButton";
            this.mStartFirmwareUpdateButton.Size = new System.Drawing.Size(404, 33);
            this.mStartFirmwareUpdateButton.TabIndex = 6;
            this.mStartFirmwareUpdateButton.Text = "Ausgewählte Module updaten";
            this.mStartFirmwareUpdateButton.UseVisualStyleBackColor = false;
            this.mStartFirmwareUpdateButton.Click += new System.EventHandler(this.onStartFirmwareButtonClick);
            // 
            // mSelectAllCheckBox
            // 
            this.mSelectAllCheckBox.AutoSize = true;
            this.mSelectAllCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F);
            this.mSelectAllCheckBox.Location = new System.Drawing.Point(32, 339);
            this.mSelectAllCheckBox.Name = "mSelectAllCheckBox";
            this.mSelectAllCheckBox.Size = new System.Drawing.Size(236, 29);
            this.mSelectAllCheckBox.TabIndex = 11;
            this.mSelectAllCheckBox.Text = "Alle Module Auswählen";
            this.mSelectAllCheckBox.UseVisualStyleBackColor = true;
            this.mSelectAllCheckBox.CheckedChanged += new System.EventHandler(this.onSelectAllCheckBoxChanged);
            // 
            // mModule
            // 
            this.mModule.AutoSize = true;
            this.mModule.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F);
            this.mModule.Location = new System.Drawing.Point(18, 50);
            this.mModule.Name = "mModule";
            this.mModule.Size = new System.Drawing.Size(68, 20);
            this.mModule.TabIndex = 9;
            this.mModule.Text = "Module:";
            // 
            // mModulesListView
            // 
            this.mModulesListView.CheckBoxes = true;
            this.mModulesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.mModuleName,
            this.mCurrenFirmware,
            this.mAvailableFirmwareVersion});
            this.mModulesListView.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25F);
            this.mModulesListView.Location = new System.Drawing.Point(21, 73);
            this.mModulesListView.MultiSelect = false;
            this.mModulesListView.Name = "mModulesListView";
            this.mModulesListView.Size = new System.Drawing.Size(758, 256);
            this.mModulesListView.TabIndex = 1;
            this.mModulesListView.UseCompatibleStateImageBehavior = false;
            this.mModulesListView.View = System.Windows.Forms.View.Details;
            // 
            // mModuleName
            // 
            this.mModuleName.Text = "Modulname - Update";
            this.mModuleName.Width = 225;
            // 
            // mCurrenFirmware
            // 
            this.mCurrenFirmware.Text = "Installierte Firmware";
            this.mCurrenFirmware.Width = 243;
            // 
            // mAvailableFirmwareVersion
            // 
            this.mAvailableFirmwareVersion.Text = "Verfügbare Firmwareversion";
            this.mAvailableFirmwareVersion.Width = 264;
            // 
            // mGeneralSettings
            // 
            this.mGeneralSettings.BackColor = System.Drawing.Color.Transparent;
            this.mGeneralSettings.Controls.Add(this.mCreateEmbFileButton);
            this.mGeneralSettings.Controls.Add(this.mSaveToDatabaseButton);
            this.mGeneralSettings.Controls.Add(this.mBatteryCapacityValue);
            this.mGeneralSettings.Controls.Add(this.mBatteryCapacity);
            this.mGeneralSettings.Controls.Add(this.mPmeCount);
            this.mGeneralSettings.Controls.Add(this.mCanAdressFrom);
            this.mGeneralSettings.Controls.Add(this.mTotalCanId);
            this.mGeneralSettings.Controls.Add(this.mCanId);
            this.mGeneralSettings.Controls.Add(this.mPmeCountLabel);
            this.mGeneralSettings.Controls.Add(this.mCanAddress);
            this.mGeneralSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F);
            this.mGeneralSettings.Location = new System.Drawing.Point(3, 646);
            this.mGeneralSettings.Name = "mGeneralSettings";
            this.mGeneralSettings.Size = new System.Drawing.Size(788, 174);
            this.mGeneralSettings.TabIndex = 1;
            this.mGeneralSettings.TabStop = false;
            this.mGeneralSettings.Text = "Allgemeine Einstellungen";
            // 
            // mCreateEmbFileButton
            // 
            this.mCreateEmbFileButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.mCreateEmbFileButton.FlatAppearance.BorderSize = 0;
            this.mCreateEmbFileButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mCreateEmbFileButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mCreateEmbFileButton.ForeColor = System.Drawing.Color.White;
            this.mCreateEmbFileButton.Location = new System.Drawing.Point(514, 81);
            this.mCreateEmbFileButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.mCreateEmbFileButton.Name = "mCreateEmbFileButton";
            this.mCreateEmbFileButton.Size = new System.Drawing.Size(243, 33);
            this.mCreateEmbFileButton.TabIndex = 4;
            this.mCreateEmbFileButton.Text = "EM6-Datei speichern";
            this.mCreateEmbFileButton.UseVisualStyleBackColor = false;
            this.mCreateEmbFileButton.Visible = false;
            this.mCreateEmbFileButton.Click += new System.EventHandler(this.mSaveConfigToEmbFileButtonClick);
            // 
            // mSaveToDatabaseButton
            // 
            this.mSaveToDatabaseButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.mSaveToDatabaseButton.FlatAppearance.BorderSize = 0;
            this.mSaveToDatabaseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mSaveToDatabaseButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mSaveToDatabaseButton.ForeColor = System.Drawing.Color.White;
            this.mSaveToDatabaseButton.Location = new System.Drawing.Point(378, 44);
            this.mSaveToDatabaseButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.mSaveToDatabaseButton.Name = "mSaveToDatabaseButton";
            this.mSaveToDatabaseButton.Size = new System.Drawing.Size(404, 33);
            this.mSaveToDatabaseButton.TabIndex = 5;
            this.mSaveToDatabaseButton.Text = "Auftrag in Datenbank speichern";
            this.mSaveToDatabaseButton.UseVisualStyleBackColor = false;
            this.mSaveToDatabaseButton.Visible = false;
            this.mSaveToDatabaseButton.Click += new System.EventHandler(this.onSaveToDatabaseButtonClick);
            // 
            // mBatteryCapacityValue
            // 
            this.mBatteryCapacityValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mBatteryCapacityValue.FormattingEnabled = true;
            this.mBatteryCapacityValue.Location = new System.Drawing.Point(176, 89);
            this.mBatteryCapacityValue.Name = "mBatteryCapacityValue";
            this.mBatteryCapacityValue.Size = new System.Drawing.Size(121, 30);
            this.mBatteryCapacityValue.TabIndex = 24;
            // 
            // mBatteryCapacity
            // 
            this.mBatteryCapacity.AutoSize = true;
            this.mBatteryCapacity.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mBatteryCapacity.Location = new System.Drawing.Point(17, 88);
            this.mBatteryCapacity.Name = "mBatteryCapacity";
            this.mBatteryCapacity.Size = new System.Drawing.Size(126, 22);
            this.mBatteryCapacity.TabIndex = 21;
            this.mBatteryCapacity.Text = "Akkukapazität:";
            // 
            // mPmeCount
            // 
            this.mPmeCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mPmeCount.Location = new System.Drawing.Point(177, 53);
            this.mPmeCount.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.mPmeCount.Name = "mPmeCount";
            this.mPmeCount.Size = new System.Drawing.Size(121, 27);
            this.mPmeCount.TabIndex = 19;
            // 
            // mCanAdressFrom
            // 
            this.mCanAdressFrom.AutoSize = true;
            this.mCanAdressFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mCanAdressFrom.Location = new System.Drawing.Point(231, 132);
            this.mCanAdressFrom.Name = "mCanAdressFrom";
            this.mCanAdressFrom.Size = new System.Drawing.Size(39, 22);
            this.mCanAdressFrom.TabIndex = 17;
            this.mCanAdressFrom.Text = "von";
            // 
            // mTotalCanId
            // 
            this.mTotalCanId.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mTotalCanId.Location = new System.Drawing.Point(284, 130);
            this.mTotalCanId.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.mTotalCanId.Name = "mTotalCanId";
            this.mTotalCanId.Size = new System.Drawing.Size(61, 27);
            this.mTotalCanId.TabIndex = 16;
            this.mTotalCanId.ValueChanged += new System.EventHandler(this.totalCanIdNumerInputValueChanged);
            // 
            // mCanId
            // 
            this.mCanId.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mCanId.Location = new System.Drawing.Point(171, 129);
            this.mCanId.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.mCanId.Name = "mCanId";
            this.mCanId.Size = new System.Drawing.Size(61, 27);
            this.mCanId.TabIndex = 15;
            this.mCanId.ValueChanged += new System.EventHandler(this.canIdNumerInputValueChanged);
            // 
            // mPmeCountLabel
            // 
            this.mPmeCountLabel.AutoSize = true;
            this.mPmeCountLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mPmeCountLabel.Location = new System.Drawing.Point(19, 55);
            this.mPmeCountLabel.Name = "mPmeCountLabel";
            this.mPmeCountLabel.Size = new System.Drawing.Size(112, 22);
            this.mPmeCountLabel.TabIndex = 5;
            this.mPmeCountLabel.Text = "Anzahl PME:";
            // 
            // mCanAddress
            // 
            this.mCanAddress.AutoSize = true;
            this.mCanAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mCanAddress.Location = new System.Drawing.Point(17, 131);
            this.mCanAddress.Name = "mCanAddress";
            this.mCanAddress.Size = new System.Drawing.Size(125, 22);
            this.mCanAddress.TabIndex = 7;
            this.mCanAddress.Text = "CAN-Adresse:";
            // 
            // mSaveAndTest
            // 
            this.mSaveAndTest.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.mSaveAndTest.FlatAppearance.BorderSize = 0;
            this.mSaveAndTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mSaveAndTest.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            this.mSaveAndTest.ForeColor = System.Drawing.Color.White;
            this.mSaveAndTest.Location = new System.Drawing.Point(3, 3);
            this.mSaveAndTest.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.mSaveAndTest.Name = "mSaveAndTest";
            this.mSaveAndTest.Size = new System.Drawing.Size(782, 33);
            this.mSaveAndTest.TabIndex = 13;
            this.mSaveAndTest.Text = "Einstellungen speichern";
            this.mSaveAndTest.UseVisualStyleBackColor = false;
            this.mSaveAndTest.Click += new System.EventHandler(this.onSaveAndCheckClicked);
            // 
            // PRZModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(225)))));
            this.ClientSize = new System.Drawing.Size(794, 870);
            this.Controls.Add(this.mFlowLayout);
            this.Name = "PRZModule";
            this.Text = "PrzView";
            this.mFlowLayout.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.mJobData.ResumeLayout(false);
            this.mJobData.PerformLayout();
            this.mLoadJalbeTia.ResumeLayout(false);
            this.mLoadJalbeTia.PerformLayout();
            this.mJalbeTia.ResumeLayout(false);
            this.mJalbeTia.PerformLayout();
            this.mGeneralSettings.ResumeLayout(false);
            this.mGeneralSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPmeCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTotalCanId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mCanId)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AuGroupBox mJobData;
        private System.Windows.Forms.Label mCanAddress;
        private System.Windows.Forms.Label mPmeCountLabel;
        private System.Windows.Forms.TextBox mProductionNumberValue;
        private System.Windows.Forms.Label mProductionNumber;
        private System.Windows.Forms.TextBox mCustomerOderNumberValue;
        private System.Windows.Forms.Label mCustomerOrderNumber;
        private AuGroupBox mGeneralSettings;
        private CustomUiElements.AuButton mDefaultSettingsButton;
        private CustomUiElements.AuButton mSaveToDatabaseButton;
        private AuGroupBox mJalbeTia;
        private System.Windows.Forms.ListView mModulesListView;
        private System.Windows.Forms.Label mModule;
        private AuGroupBox mLoadJalbeTia;
        private System.Windows.Forms.ProgressBar mProgressBar;
        private CustomUiElements.AuButton mLoadJalbeTiaButton;
        private System.Windows.Forms.ColumnHeader mModuleName;
        private System.Windows.Forms.ColumnHeader mCurrenFirmware;
        private System.Windows.Forms.ColumnHeader mAvailableFirmwareVersion;
        private CustomUiElements.AuButton mStartFirmwareUpdateButton;
        private System.Windows.Forms.CheckBox mSelectAllCheckBox;
        private CustomUiElements.AuButton mSaveAndTest;
        private System.Windows.Forms.Label mCanAdressFrom;
        private System.Windows.Forms.NumericUpDown mTotalCanId;
        private System.Windows.Forms.NumericUpDown mCanId;
        private System.Windows.Forms.NumericUpDown mPmeCount;
        private System.Windows.Forms.Label mBatteryCapacity;
        private System.Windows.Forms.ComboBox mBatteryCapacityValue;
        private System.Windows.Forms.FlowLayoutPanel mFlowLayout;
        private System.Windows.Forms.Panel panel1;
        private CustomUiElements.AuButton mLoadFromDbButton;
        private CustomUiElements.AuButton mLoadEmbFileButton;
        private CustomUiElements.AuButton mCreateEmbFileButton;
    }
}
