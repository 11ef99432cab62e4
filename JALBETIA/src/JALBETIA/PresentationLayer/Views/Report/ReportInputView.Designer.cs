using System.Collections.Generic;

namespace JALBETIA.PresentationLayer.Views.Report
{
    partial class ReportInputView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label mCustomerOrderNumberLabel;
        private System.Windows.Forms.Label mCustomerPhoneNumberLabel;
        private System.Windows.Forms.Label mCustomerLocationLabel;
        private System.Windows.Forms.Label mCustomerAddressLabel;
        private System.Windows.Forms.Label mCustomerNameLabel;
        private Gui.CustomUIElements.AuGroupBox mCustomerGroupBox;
        private System.Windows.Forms.Button mReadyButton;
        private Gui.CustomUIElements.AuGroupBox mCreaterGroupBox;
        private System.Windows.Forms.Label mCreatorOrderNumber;
        private System.Windows.Forms.Label mCreatorPhoneNumber;
        private System.Windows.Forms.Label mCreatorName;
        private System.Windows.Forms.Label mCreatorLocation;
        private System.Windows.Forms.Label mCreatorAddress;
        private Gui.CustomUIElements.AuGroupBox mObjectGroupBox;
        private System.Windows.Forms.Label mObjectPhoneNumberLabel;
        private System.Windows.Forms.Label mObjectContactLabel;
        private System.Windows.Forms.Label mObjectLocationLabel;
        private System.Windows.Forms.Label mObjectAddressLabel;
        private Gui.CustomUIElements.AuGroupBox mLastServiceGroupBox;
        private System.Windows.Forms.Label mLastServiceCreatorLabel;
        private System.Windows.Forms.Label mLastServiceDateLabel;
        private CustomUiElements.AuReportInputTextBox mLastServiceCreatorValue;
        private CustomUiElements.AuReportInputTextBox mLastServiceDateValue;
        private CustomUiElements.AuReportInputTextBox mObjectPhoneNumberValue;
        private CustomUiElements.AuReportInputTextBox mObjectContactValue;
        private CustomUiElements.AuReportInputTextBox mObjectLocationValue;
        private CustomUiElements.AuReportInputTextBox mObjectAddressValue;
        private CustomUiElements.AuReportInputTextBox mCreatorOrderNumberValue;
        private CustomUiElements.AuReportInputTextBox mCreatorPhoneNumberValue;
        private CustomUiElements.AuReportInputTextBox mCreatorLocationValue;
        private CustomUiElements.AuReportInputTextBox mCreatorAddressValue;
        private CustomUiElements.AuReportInputTextBox mCreatorNameValue;
        private CustomUiElements.AuReportInputTextBox mCustomerOrderNumberValue;
        private CustomUiElements.AuReportInputTextBox mCustomerPhoneNumberValue;
        private CustomUiElements.AuReportInputTextBox mCustomerAddressValue;
        private CustomUiElements.AuReportInputTextBox mCustomerLocationValue;
        private CustomUiElements.AuReportInputTextBox mCustomerNameValue;
        private Dictionary<CustomUiElements.AuReportInputTextBox.Type, CustomUiElements.AuReportInputTextBox> mReportInputTextBoxs = new Dictionary<CustomUiElements.AuReportInputTextBox.Type, CustomUiElements.AuReportInputTextBox>();
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox1;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox5;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox2;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox6;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox7;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox4;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox3;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox9;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox10;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox11;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox8;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox12;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox13;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox14;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox15;
        private CustomUiElements.AuReportInputTextBox auReportInputTextBox16;



        public Dictionary<CustomUiElements.AuReportInputTextBox.Type, CustomUiElements.AuReportInputTextBox> reportInputTextBoxs
        {
            get {return mReportInputTextBoxs;}
        }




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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mReadyButton = new System.Windows.Forms.Button();
            this.mLastServiceGroupBox = new JALBETIA.PresentationLayer.Gui.CustomUIElements.AuGroupBox();
            this.mLastServiceCreatorValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mLastServiceDateValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mLastServiceCreatorLabel = new System.Windows.Forms.Label();
            this.mLastServiceDateLabel = new System.Windows.Forms.Label();
            this.mObjectGroupBox = new JALBETIA.PresentationLayer.Gui.CustomUIElements.AuGroupBox();
            this.mObjectPhoneNumberValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mObjectContactValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mObjectLocationValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mObjectPhoneNumberLabel = new System.Windows.Forms.Label();
            this.mObjectContactLabel = new System.Windows.Forms.Label();
            this.mObjectAddressValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mObjectLocationLabel = new System.Windows.Forms.Label();
            this.mObjectAddressLabel = new System.Windows.Forms.Label();
            this.mCreaterGroupBox = new JALBETIA.PresentationLayer.Gui.CustomUIElements.AuGroupBox();
            this.mCreatorOrderNumberValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mCreatorPhoneNumberValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mCreatorLocationValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mCreatorOrderNumber = new System.Windows.Forms.Label();
            this.mCreatorPhoneNumber = new System.Windows.Forms.Label();
            this.mCreatorAddressValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mCreatorNameValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mCreatorName = new System.Windows.Forms.Label();
            this.mCreatorLocation = new System.Windows.Forms.Label();
            this.mCreatorAddress = new System.Windows.Forms.Label();
            this.mCustomerGroupBox = new JALBETIA.PresentationLayer.Gui.CustomUIElements.AuGroupBox();
            this.mCustomerOrderNumberValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mCustomerPhoneNumberValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mCustomerAddressValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mCustomerLocationValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mCustomerNameValue = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mCustomerOrderNumberLabel = new System.Windows.Forms.Label();
            this.mCustomerPhoneNumberLabel = new System.Windows.Forms.Label();
            this.mCustomerNameLabel = new System.Windows.Forms.Label();
            this.mCustomerLocationLabel = new System.Windows.Forms.Label();
            this.mCustomerAddressLabel = new System.Windows.Forms.Label();
            this.auReportInputTextBox1 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox5 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox2 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox6 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox7 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox4 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox3 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox9 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox10 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox11 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox8 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox12 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox13 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox14 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox15 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.auReportInputTextBox16 = new JALBETIA.PresentationLayer.CustomUiElements.AuReportInputTextBox();
            this.mLastServiceGroupBox.SuspendLayout();
            this.mObjectGroupBox.SuspendLayout();
            this.mCreaterGroupBox.SuspendLayout();
            this.mCustomerGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mReadyButton
            // 
            this.mReadyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mReadyButton.BackColor = System.Drawing.Color.Black;
            this.mReadyButton.FlatAppearance.BorderSize = 0;
            this.mReadyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mReadyButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mReadyButton.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.mReadyButton.Location = new System.Drawing.Point(666, 485);
            this.mReadyButton.Name = "_OK";
            this.mReadyButton.Size = new System.Drawing.Size(178, 30);
            this.mReadyButton.TabIndex = 4;
            this.mReadyButton.Text = global::JALBETIA.Resources.Languages.strings._OK;
            this.mReadyButton.UseVisualStyleBackColor = false;
            this.mReadyButton.Click += new System.EventHandler(this.mReadyButton_Click);
            // 
            // mLastServiceGroupBox
            // 
            this.mLastServiceGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.mLastServiceGroupBox.Controls.Add(this.mLastServiceCreatorValue);
            this.mLastServiceGroupBox.Controls.Add(this.mLastServiceDateValue);
            this.mLastServiceGroupBox.Controls.Add(this.mLastServiceCreatorLabel);
            this.mLastServiceGroupBox.Controls.Add(this.mLastServiceDateLabel);
            this.mLastServiceGroupBox.Location = new System.Drawing.Point(460, 318);
            this.mLastServiceGroupBox.Name = "_LAST_SERVICE";
            this.mLastServiceGroupBox.Size = new System.Drawing.Size(384, 136);
            this.mLastServiceGroupBox.TabIndex = 3;
            this.mLastServiceGroupBox.TabStop = false;
            this.mLastServiceGroupBox.Text = global::JALBETIA.Resources.Languages.strings._LAST_SERVICE;
            // 
            // mLastServiceCreatorValue
            // 
            this.mLastServiceCreatorValue.Location = new System.Drawing.Point(111, 97);
            this.mLastServiceCreatorValue.Name = "mLastServiceCreatorValue";
            this.mLastServiceCreatorValue.Size = new System.Drawing.Size(265, 20);
            this.mLastServiceCreatorValue.TabIndex = 1;
            this.mLastServiceCreatorValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.LAST_SERVICE_CREATOR;
            // 
            // mLastServiceDateValue
            // 
            this.mLastServiceDateValue.Location = new System.Drawing.Point(111, 57);
            this.mLastServiceDateValue.Name = "mLastServiceDateValue";
            this.mLastServiceDateValue.Size = new System.Drawing.Size(265, 20);
            this.mLastServiceDateValue.TabIndex = 0;
            this.mLastServiceDateValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.LAST_SERVICE_DATE;
            // 
            // mLastServiceCreatorLabel
            // 
            this.mLastServiceCreatorLabel.AutoSize = true;
            this.mLastServiceCreatorLabel.Location = new System.Drawing.Point(19, 100);
            this.mLastServiceCreatorLabel.Name = "mLastServiceCreatorLabel";
            this.mLastServiceCreatorLabel.Size = new System.Drawing.Size(49, 13);
            this.mLastServiceCreatorLabel.TabIndex = 14;
            this.mLastServiceCreatorLabel.Text = "Errichter:";
            // 
            // mLastServiceDateLabel
            // 
            this.mLastServiceDateLabel.AutoSize = true;
            this.mLastServiceDateLabel.Location = new System.Drawing.Point(19, 60);
            this.mLastServiceDateLabel.Name = "_DATE";
            this.mLastServiceDateLabel.Size = new System.Drawing.Size(41, 13);
            this.mLastServiceDateLabel.TabIndex = 13;
            this.mLastServiceDateLabel.Text = global::JALBETIA.Resources.Languages.strings._DATE;
            // 
            // mObjectGroupBox
            // 
            this.mObjectGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.mObjectGroupBox.Controls.Add(this.mObjectPhoneNumberValue);
            this.mObjectGroupBox.Controls.Add(this.mObjectContactValue);
            this.mObjectGroupBox.Controls.Add(this.mObjectLocationValue);
            this.mObjectGroupBox.Controls.Add(this.mObjectPhoneNumberLabel);
            this.mObjectGroupBox.Controls.Add(this.mObjectContactLabel);
            this.mObjectGroupBox.Controls.Add(this.mObjectAddressValue);
            this.mObjectGroupBox.Controls.Add(this.mObjectLocationLabel);
            this.mObjectGroupBox.Controls.Add(this.mObjectAddressLabel);
            this.mObjectGroupBox.Location = new System.Drawing.Point(33, 318);
            this.mObjectGroupBox.Name = "_OBJECT";
            this.mObjectGroupBox.Size = new System.Drawing.Size(384, 221);
            this.mObjectGroupBox.TabIndex = 2;
            this.mObjectGroupBox.TabStop = false;
            this.mObjectGroupBox.Text = global::JALBETIA.Resources.Languages.strings._OBJECT;
            // 
            // mObjectPhoneNumberValue
            // 
            this.mObjectPhoneNumberValue.Location = new System.Drawing.Point(110, 177);
            this.mObjectPhoneNumberValue.Name = "mObjectPhoneNumberValue";
            this.mObjectPhoneNumberValue.Size = new System.Drawing.Size(265, 20);
            this.mObjectPhoneNumberValue.TabIndex = 3;
            this.mObjectPhoneNumberValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.OBJECT_PHONE_NUMBER;
            // 
            // mObjectContactValue
            // 
            this.mObjectContactValue.Location = new System.Drawing.Point(110, 137);
            this.mObjectContactValue.Name = "mObjectContactValue";
            this.mObjectContactValue.Size = new System.Drawing.Size(265, 20);
            this.mObjectContactValue.TabIndex = 2;
            this.mObjectContactValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.OBJECT_CONTACT;
            // 
            // mObjectLocationValue
            // 
            this.mObjectLocationValue.Location = new System.Drawing.Point(110, 97);
            this.mObjectLocationValue.Name = "mObjectLocationValue";
            this.mObjectLocationValue.Size = new System.Drawing.Size(265, 20);
            this.mObjectLocationValue.TabIndex = 1;
            this.mObjectLocationValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.OBJECT_LOCATION;
            // 
            // mObjectPhoneNumberLabel
            // 
            this.mObjectPhoneNumberLabel.AutoSize = true;
            this.mObjectPhoneNumberLabel.Location = new System.Drawing.Point(19, 180);
            this.mObjectPhoneNumberLabel.Name = "_PHONE";
            this.mObjectPhoneNumberLabel.Size = new System.Drawing.Size(46, 13);
            this.mObjectPhoneNumberLabel.TabIndex = 16;
            this.mObjectPhoneNumberLabel.Text = global::JALBETIA.Resources.Languages.strings._PHONE;
            // 
            // mObjectContactLabel
            // 
            this.mObjectContactLabel.AutoSize = true;
            this.mObjectContactLabel.Location = new System.Drawing.Point(19, 140);
            this.mObjectContactLabel.Name = "_CONTACT";
            this.mObjectContactLabel.Size = new System.Drawing.Size(47, 13);
            this.mObjectContactLabel.TabIndex = 15;
            this.mObjectContactLabel.Text = global::JALBETIA.Resources.Languages.strings._CONTACT;
            // 
            // mObjectAddressValue
            // 
            this.mObjectAddressValue.Location = new System.Drawing.Point(110, 57);
            this.mObjectAddressValue.Name = "mObjectAddressValue";
            this.mObjectAddressValue.Size = new System.Drawing.Size(265, 20);
            this.mObjectAddressValue.TabIndex = 0;
            this.mObjectAddressValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.OBJECT_ADDRESS;
            // 
            // mObjectLocationLabel
            // 
            this.mObjectLocationLabel.AutoSize = true;
            this.mObjectLocationLabel.Location = new System.Drawing.Point(19, 100);
            this.mObjectLocationLabel.Name = "_PLACE";
            this.mObjectLocationLabel.Size = new System.Drawing.Size(24, 13);
            this.mObjectLocationLabel.TabIndex = 14;
            this.mObjectLocationLabel.Text = global::JALBETIA.Resources.Languages.strings._PLACE;
            // 
            // mObjectAddressLabel
            // 
            this.mObjectAddressLabel.AutoSize = true;
            this.mObjectAddressLabel.Location = new System.Drawing.Point(19, 60);
            this.mObjectAddressLabel.Name = "_ADDRESS";
            this.mObjectAddressLabel.Size = new System.Drawing.Size(48, 13);
            this.mObjectAddressLabel.TabIndex = 13;
            this.mObjectAddressLabel.Text = global::JALBETIA.Resources.Languages.strings._ADDRESS;
            // 
            // mCreaterGroupBox
            // 
            this.mCreaterGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.mCreaterGroupBox.Controls.Add(this.mCreatorOrderNumberValue);
            this.mCreaterGroupBox.Controls.Add(this.mCreatorPhoneNumberValue);
            this.mCreaterGroupBox.Controls.Add(this.mCreatorLocationValue);
            this.mCreaterGroupBox.Controls.Add(this.mCreatorOrderNumber);
            this.mCreaterGroupBox.Controls.Add(this.mCreatorPhoneNumber);
            this.mCreaterGroupBox.Controls.Add(this.mCreatorAddressValue);
            this.mCreaterGroupBox.Controls.Add(this.mCreatorNameValue);
            this.mCreaterGroupBox.Controls.Add(this.mCreatorName);
            this.mCreaterGroupBox.Controls.Add(this.mCreatorLocation);
            this.mCreaterGroupBox.Controls.Add(this.mCreatorAddress);
            this.mCreaterGroupBox.Location = new System.Drawing.Point(460, 30);
            this.mCreaterGroupBox.Name = "_CREATOR";
            this.mCreaterGroupBox.Size = new System.Drawing.Size(384, 253);
            this.mCreaterGroupBox.TabIndex = 1;
            this.mCreaterGroupBox.TabStop = false;
            this.mCreaterGroupBox.Text = global::JALBETIA.Resources.Languages.strings._CREATOR;
            // 
            // mCreatorOrderNumberValue
            // 
            this.mCreatorOrderNumberValue.Location = new System.Drawing.Point(111, 213);
            this.mCreatorOrderNumberValue.Name = "mCreatorOrderNumberValue";
            this.mCreatorOrderNumberValue.Size = new System.Drawing.Size(265, 20);
            this.mCreatorOrderNumberValue.TabIndex = 4;
            this.mCreatorOrderNumberValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CREATOR_ORDER_NUMBER;
            // 
            // mCreatorPhoneNumberValue
            // 
            this.mCreatorPhoneNumberValue.Location = new System.Drawing.Point(111, 173);
            this.mCreatorPhoneNumberValue.Name = "mCreatorPhoneNumberValue";
            this.mCreatorPhoneNumberValue.Size = new System.Drawing.Size(265, 20);
            this.mCreatorPhoneNumberValue.TabIndex = 3;
            this.mCreatorPhoneNumberValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CREATOR_PHONE_NUMBER;
            // 
            // mCreatorLocationValue
            // 
            this.mCreatorLocationValue.Location = new System.Drawing.Point(111, 133);
            this.mCreatorLocationValue.Name = "mCreatorLocationValue";
            this.mCreatorLocationValue.Size = new System.Drawing.Size(265, 20);
            this.mCreatorLocationValue.TabIndex = 2;
            this.mCreatorLocationValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CREATOR_LOCATION;
            // 
            // mCreatorOrderNumber
            // 
            this.mCreatorOrderNumber.AutoSize = true;
            this.mCreatorOrderNumber.Location = new System.Drawing.Point(19, 216);
            this.mCreatorOrderNumber.Name = "_ORDER_NUMBER";
            this.mCreatorOrderNumber.Size = new System.Drawing.Size(60, 13);
            this.mCreatorOrderNumber.TabIndex = 16;
            this.mCreatorOrderNumber.Text = global::JALBETIA.Resources.Languages.strings._ORDER_NUMBER;
            // 
            // mCreatorPhoneNumber
            // 
            this.mCreatorPhoneNumber.AutoSize = true;
            this.mCreatorPhoneNumber.Location = new System.Drawing.Point(19, 176);
            this.mCreatorPhoneNumber.Name = "_PHONE";
            this.mCreatorPhoneNumber.Size = new System.Drawing.Size(46, 13);
            this.mCreatorPhoneNumber.TabIndex = 15;
            this.mCreatorPhoneNumber.Text = global::JALBETIA.Resources.Languages.strings._PHONE;
            // 
            // mCreatorAddressValue
            // 
            this.mCreatorAddressValue.Location = new System.Drawing.Point(111, 93);
            this.mCreatorAddressValue.Name = "mCreatorAddressValue";
            this.mCreatorAddressValue.Size = new System.Drawing.Size(265, 20);
            this.mCreatorAddressValue.TabIndex = 1;
            this.mCreatorAddressValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CREATOR_ADDRESS;
            // 
            // mCreatorNameValue
            // 
            this.mCreatorNameValue.Location = new System.Drawing.Point(111, 53);
            this.mCreatorNameValue.Name = "mCreatorNameValue";
            this.mCreatorNameValue.Size = new System.Drawing.Size(265, 20);
            this.mCreatorNameValue.TabIndex = 0;
            this.mCreatorNameValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CREATOR_NAME;
            // 
            // mCreatorName
            // 
            this.mCreatorName.AutoSize = true;
            this.mCreatorName.Location = new System.Drawing.Point(19, 56);
            this.mCreatorName.Name = "_NAME";
            this.mCreatorName.Size = new System.Drawing.Size(38, 13);
            this.mCreatorName.TabIndex = 12;
            this.mCreatorName.Text = global::JALBETIA.Resources.Languages.strings._NAME;
            // 
            // mCreatorLocation
            // 
            this.mCreatorLocation.AutoSize = true;
            this.mCreatorLocation.Location = new System.Drawing.Point(19, 136);
            this.mCreatorLocation.Name = "_PLACE";
            this.mCreatorLocation.Size = new System.Drawing.Size(24, 13);
            this.mCreatorLocation.TabIndex = 14;
            this.mCreatorLocation.Text = global::JALBETIA.Resources.Languages.strings._PLACE;
            // 
            // mCreatorAddress
            // 
            this.mCreatorAddress.AutoSize = true;
            this.mCreatorAddress.Location = new System.Drawing.Point(19, 96);
            this.mCreatorAddress.Name = "_ADDRESS";
            this.mCreatorAddress.Size = new System.Drawing.Size(48, 13);
            this.mCreatorAddress.TabIndex = 13;
            this.mCreatorAddress.Text = global::JALBETIA.Resources.Languages.strings._ADDRESS;
            // 
            // mCustomerGroupBox
            // 
            this.mCustomerGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.mCustomerGroupBox.Controls.Add(this.mCustomerOrderNumberValue);
            this.mCustomerGroupBox.Controls.Add(this.mCustomerPhoneNumberValue);
            this.mCustomerGroupBox.Controls.Add(this.mCustomerAddressValue);
            this.mCustomerGroupBox.Controls.Add(this.mCustomerLocationValue);
            this.mCustomerGroupBox.Controls.Add(this.mCustomerNameValue);
            this.mCustomerGroupBox.Controls.Add(this.mCustomerOrderNumberLabel);
            this.mCustomerGroupBox.Controls.Add(this.mCustomerPhoneNumberLabel);
            this.mCustomerGroupBox.Controls.Add(this.mCustomerNameLabel);
            this.mCustomerGroupBox.Controls.Add(this.mCustomerLocationLabel);
            this.mCustomerGroupBox.Controls.Add(this.mCustomerAddressLabel);
            this.mCustomerGroupBox.Location = new System.Drawing.Point(33, 30);
            this.mCustomerGroupBox.Name = "mCustomerGroupBox";
            this.mCustomerGroupBox.Size = new System.Drawing.Size(384, 253);
            this.mCustomerGroupBox.TabIndex = 0;
            this.mCustomerGroupBox.TabStop = false;
            this.mCustomerGroupBox.Text = "Kunde";
            // 
            // mCustomerOrderNumberValue
            // 
            this.mCustomerOrderNumberValue.Location = new System.Drawing.Point(110, 213);
            this.mCustomerOrderNumberValue.Name = "mCustomerOrderNumberValue";
            this.mCustomerOrderNumberValue.Size = new System.Drawing.Size(265, 20);
            this.mCustomerOrderNumberValue.TabIndex = 4;
            this.mCustomerOrderNumberValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_ORDER_NUMBER;
            // 
            // mCustomerPhoneNumberValue
            // 
            this.mCustomerPhoneNumberValue.Location = new System.Drawing.Point(110, 173);
            this.mCustomerPhoneNumberValue.Name = "mCustomerPhoneNumberValue";
            this.mCustomerPhoneNumberValue.Size = new System.Drawing.Size(265, 20);
            this.mCustomerPhoneNumberValue.TabIndex = 3;
            this.mCustomerPhoneNumberValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_PHONE_NUMBER;
            // 
            // mCustomerAddressValue
            // 
            this.mCustomerAddressValue.Location = new System.Drawing.Point(110, 93);
            this.mCustomerAddressValue.Name = "mCustomerAddressValue";
            this.mCustomerAddressValue.Size = new System.Drawing.Size(265, 20);
            this.mCustomerAddressValue.TabIndex = 1;
            this.mCustomerAddressValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_ADDRESS;
            // 
            // mCustomerLocationValue
            // 
            this.mCustomerLocationValue.Location = new System.Drawing.Point(110, 133);
            this.mCustomerLocationValue.Name = "mCustomerLocationValue";
            this.mCustomerLocationValue.Size = new System.Drawing.Size(265, 20);
            this.mCustomerLocationValue.TabIndex = 2;
            this.mCustomerLocationValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_LOCATION;
            // 
            // mCustomerNameValue
            // 
            this.mCustomerNameValue.Location = new System.Drawing.Point(110, 56);
            this.mCustomerNameValue.Name = "mCustomerNameValue";
            this.mCustomerNameValue.Size = new System.Drawing.Size(265, 20);
            this.mCustomerNameValue.TabIndex = 0;
            this.mCustomerNameValue.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // mCustomerOrderNumberLabel
            // 
            this.mCustomerOrderNumberLabel.AutoSize = true;
            this.mCustomerOrderNumberLabel.Location = new System.Drawing.Point(19, 216);
            this.mCustomerOrderNumberLabel.Name = "mCustomerOrderNumberLabel";
            this.mCustomerOrderNumberLabel.Size = new System.Drawing.Size(60, 13);
            this.mCustomerOrderNumberLabel.TabIndex = 16;
            this.mCustomerOrderNumberLabel.Text = "AuftragsNr:";
            // 
            // mCustomerPhoneNumberLabel
            // 
            this.mCustomerPhoneNumberLabel.AutoSize = true;
            this.mCustomerPhoneNumberLabel.Location = new System.Drawing.Point(19, 176);
            this.mCustomerPhoneNumberLabel.Name = "mCustomerPhoneNumberLabel";
            this.mCustomerPhoneNumberLabel.Size = new System.Drawing.Size(46, 13);
            this.mCustomerPhoneNumberLabel.TabIndex = 15;
            this.mCustomerPhoneNumberLabel.Text = "Telefon:";
            // 
            // mCustomerNameLabel
            // 
            this.mCustomerNameLabel.AutoSize = true;
            this.mCustomerNameLabel.Location = new System.Drawing.Point(19, 56);
            this.mCustomerNameLabel.Name = "mCustomerNameLabel";
            this.mCustomerNameLabel.Size = new System.Drawing.Size(38, 13);
            this.mCustomerNameLabel.TabIndex = 12;
            this.mCustomerNameLabel.Text = "Name:";
            // 
            // mCustomerLocationLabel
            // 
            this.mCustomerLocationLabel.AutoSize = true;
            this.mCustomerLocationLabel.Location = new System.Drawing.Point(19, 136);
            this.mCustomerLocationLabel.Name = "mCustomerLocationLabel";
            this.mCustomerLocationLabel.Size = new System.Drawing.Size(24, 13);
            this.mCustomerLocationLabel.TabIndex = 14;
            this.mCustomerLocationLabel.Text = "Ort:";
            // 
            // mCustomerAddressLabel
            // 
            this.mCustomerAddressLabel.AutoSize = true;
            this.mCustomerAddressLabel.Location = new System.Drawing.Point(19, 96);
            this.mCustomerAddressLabel.Name = "mCustomerAddressLabel";
            this.mCustomerAddressLabel.Size = new System.Drawing.Size(48, 13);
            this.mCustomerAddressLabel.TabIndex = 13;
            this.mCustomerAddressLabel.Text = "Adresse:";
            // 
            // auReportInputTextBox1
            // 
            this.auReportInputTextBox1.Location = new System.Drawing.Point(110, 56);
            this.auReportInputTextBox1.Name = "auReportInputTextBox1";
            this.auReportInputTextBox1.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox1.TabIndex = 15;
            this.auReportInputTextBox1.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox5
            // 
            this.auReportInputTextBox5.Location = new System.Drawing.Point(110, 93);
            this.auReportInputTextBox5.Name = "auReportInputTextBox5";
            this.auReportInputTextBox5.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox5.TabIndex = 20;
            this.auReportInputTextBox5.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox2
            // 
            this.auReportInputTextBox2.Location = new System.Drawing.Point(110, 133);
            this.auReportInputTextBox2.Name = "auReportInputTextBox2";
            this.auReportInputTextBox2.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox2.TabIndex = 17;
            this.auReportInputTextBox2.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox6
            // 
            this.auReportInputTextBox6.Location = new System.Drawing.Point(110, 173);
            this.auReportInputTextBox6.Name = "auReportInputTextBox6";
            this.auReportInputTextBox6.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox6.TabIndex = 21;
            this.auReportInputTextBox6.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox7
            // 
            this.auReportInputTextBox7.Location = new System.Drawing.Point(110, 213);
            this.auReportInputTextBox7.Name = "auReportInputTextBox7";
            this.auReportInputTextBox7.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox7.TabIndex = 22;
            this.auReportInputTextBox7.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox4
            // 
            this.auReportInputTextBox4.Location = new System.Drawing.Point(111, 53);
            this.auReportInputTextBox4.Name = "auReportInputTextBox4";
            this.auReportInputTextBox4.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox4.TabIndex = 19;
            this.auReportInputTextBox4.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox3
            // 
            this.auReportInputTextBox3.Location = new System.Drawing.Point(111, 93);
            this.auReportInputTextBox3.Name = "auReportInputTextBox3";
            this.auReportInputTextBox3.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox3.TabIndex = 18;
            this.auReportInputTextBox3.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox9
            // 
            this.auReportInputTextBox9.Location = new System.Drawing.Point(111, 133);
            this.auReportInputTextBox9.Name = "auReportInputTextBox9";
            this.auReportInputTextBox9.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox9.TabIndex = 21;
            this.auReportInputTextBox9.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox10
            // 
            this.auReportInputTextBox10.Location = new System.Drawing.Point(111, 173);
            this.auReportInputTextBox10.Name = "auReportInputTextBox10";
            this.auReportInputTextBox10.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox10.TabIndex = 22;
            this.auReportInputTextBox10.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox11
            // 
            this.auReportInputTextBox11.Location = new System.Drawing.Point(111, 213);
            this.auReportInputTextBox11.Name = "auReportInputTextBox11";
            this.auReportInputTextBox11.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox11.TabIndex = 23;
            this.auReportInputTextBox11.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox8
            // 
            this.auReportInputTextBox8.Location = new System.Drawing.Point(110, 57);
            this.auReportInputTextBox8.Name = "auReportInputTextBox8";
            this.auReportInputTextBox8.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox8.TabIndex = 20;
            this.auReportInputTextBox8.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox12
            // 
            this.auReportInputTextBox12.Location = new System.Drawing.Point(110, 97);
            this.auReportInputTextBox12.Name = "auReportInputTextBox12";
            this.auReportInputTextBox12.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox12.TabIndex = 21;
            this.auReportInputTextBox12.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox13
            // 
            this.auReportInputTextBox13.Location = new System.Drawing.Point(110, 137);
            this.auReportInputTextBox13.Name = "auReportInputTextBox13";
            this.auReportInputTextBox13.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox13.TabIndex = 22;
            this.auReportInputTextBox13.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox14
            // 
            this.auReportInputTextBox14.Location = new System.Drawing.Point(110, 177);
            this.auReportInputTextBox14.Name = "auReportInputTextBox14";
            this.auReportInputTextBox14.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox14.TabIndex = 23;
            this.auReportInputTextBox14.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox15
            // 
            this.auReportInputTextBox15.Location = new System.Drawing.Point(111, 57);
            this.auReportInputTextBox15.Name = "auReportInputTextBox15";
            this.auReportInputTextBox15.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox15.TabIndex = 24;
            this.auReportInputTextBox15.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // auReportInputTextBox16
            // 
            this.auReportInputTextBox16.Location = new System.Drawing.Point(111, 97);
            this.auReportInputTextBox16.Name = "auReportInputTextBox16";
            this.auReportInputTextBox16.Size = new System.Drawing.Size(265, 20);
            this.auReportInputTextBox16.TabIndex = 25;
            this.auReportInputTextBox16.type = PresentationLayer.CustomUiElements.AuReportInputTextBox.Type.CUSTOMER_NAME;
            // 
            // ReportInputView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(910, 525);
            this.Controls.Add(this.mLastServiceGroupBox);
            this.Controls.Add(this.mObjectGroupBox);
            this.Controls.Add(this.mCreaterGroupBox);
            this.Controls.Add(this.mReadyButton);
            this.Controls.Add(this.mCustomerGroupBox);
            this.Name = "ReportInputView";
            this.Text = "ReportInputView";
            this.mLastServiceGroupBox.ResumeLayout(false);
            this.mLastServiceGroupBox.PerformLayout();
            this.mObjectGroupBox.ResumeLayout(false);
            this.mObjectGroupBox.PerformLayout();
            this.mCreaterGroupBox.ResumeLayout(false);
            this.mCreaterGroupBox.PerformLayout();
            this.mCustomerGroupBox.ResumeLayout(false);
            this.mCustomerGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
