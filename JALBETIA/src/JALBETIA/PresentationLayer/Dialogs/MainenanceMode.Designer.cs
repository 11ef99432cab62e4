using JALBETIA.PresentationLayer.Gui;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Dialogs
{
    partial class MainenanceMode
    {
        private System.ComponentModel.IContainer components = null;
        private PictureBox mCompanyLogo;
        private DateTimePicker dateTimePicker1;
        private NewLabel _L_SYSTEMTIME;
        private NewLabel _DATETIME_DATE;
        private NewLabel _DATETIME_TIME;
        private NewLabel _L_MAIN_DATETIME;
        private Button button1;
        private Button button2;
        private NewLabel _INFORMATION;
        private PictureBox mCheckButton;
        private NewLabel newLabel1;
        private NewLabel mCanId;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mCompanyLogo = new System.Windows.Forms.PictureBox();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this._INFORMATION = new JALBETIA.PresentationLayer.Gui.NewLabel();
            this._L_MAIN_DATETIME = new JALBETIA.PresentationLayer.Gui.NewLabel();
            this._DATETIME_TIME = new JALBETIA.PresentationLayer.Gui.NewLabel();
            this._DATETIME_DATE = new JALBETIA.PresentationLayer.Gui.NewLabel();
            this._L_SYSTEMTIME = new JALBETIA.PresentationLayer.Gui.NewLabel();
            this.mCheckButton = new System.Windows.Forms.PictureBox();
            this.newLabel1 = new JALBETIA.PresentationLayer.Gui.NewLabel();
            this.mCanId = new JALBETIA.PresentationLayer.Gui.NewLabel();
            ((System.ComponentModel.ISupportInitialize)(this.mCompanyLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mCheckButton)).BeginInit();
            this.SuspendLayout();
            // 
            // mCompanyLogo
            // 
            this.mCompanyLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mCompanyLogo.BackColor = System.Drawing.Color.Transparent;
            this.mCompanyLogo.Image = global::JALBETIA.Properties.Resources.ico_company_logo;
            this.mCompanyLogo.Location = new System.Drawing.Point(368, 9);
            this.mCompanyLogo.Margin = new System.Windows.Forms.Padding(0);
            this.mCompanyLogo.Name = "mCompanyLogo";
            this.mCompanyLogo.Size = new System.Drawing.Size(114, 40);
            this.mCompanyLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.mCompanyLogo.TabIndex = 16;
            this.mCompanyLogo.TabStop = false;
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateTimePicker1.Location = new System.Drawing.Point(225, 245);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(246, 23);
            this.dateTimePicker1.TabIndex = 17;
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = System.Drawing.Color.White;
            this.button1.Location = new System.Drawing.Point(225, 166);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(246, 39);
            this.button1.TabIndex = 22;
            this.button1.Text = "#synchronize";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.onSynchronizedClick);
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.button2.FlatAppearance.BorderSize = 0;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button2.ForeColor = System.Drawing.Color.White;
            this.button2.Location = new System.Drawing.Point(225, 274);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(246, 39);
            this.button2.TabIndex = 23;
            this.button2.Text = "#save";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.onSaveClicked);
            // 
            // _INFORMATION
            // 
            this._INFORMATION.AutoSize = true;
            this._INFORMATION.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._INFORMATION.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._INFORMATION.Location = new System.Drawing.Point(51, 344);
            this._INFORMATION.Name = "_INFORMATION";
            this._INFORMATION.Size = new System.Drawing.Size(86, 20);
            this._INFORMATION.TabIndex = 24;
            this._INFORMATION.Text = "#MainTime";
            this._INFORMATION.Visible = false;
            // 
            // _L_MAIN_DATETIME
            // 
            this._L_MAIN_DATETIME.AutoSize = true;
            this._L_MAIN_DATETIME.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._L_MAIN_DATETIME.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._L_MAIN_DATETIME.Location = new System.Drawing.Point(32, 247);
            this._L_MAIN_DATETIME.Name = "_L_MAIN_DATETIME";
            this._L_MAIN_DATETIME.Size = new System.Drawing.Size(86, 20);
            this._L_MAIN_DATETIME.TabIndex = 21;
            this._L_MAIN_DATETIME.Text = "#MainTime";
            // 
            // _DATETIME_TIME
            // 
            this._DATETIME_TIME.AutoSize = true;
            this._DATETIME_TIME.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._DATETIME_TIME.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._DATETIME_TIME.Location = new System.Drawing.Point(221, 143);
            this._DATETIME_TIME.Name = "_DATETIME_TIME";
            this._DATETIME_TIME.Size = new System.Drawing.Size(105, 20);
            this._DATETIME_TIME.TabIndex = 20;
            this._DATETIME_TIME.Text = "#SystemTime";
            // 
            // _DATETIME_DATE
            // 
            this._DATETIME_DATE.AutoSize = true;
            this._DATETIME_DATE.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._DATETIME_DATE.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._DATETIME_DATE.Location = new System.Drawing.Point(221, 123);
            this._DATETIME_DATE.Name = "_DATETIME_DATE";
            this._DATETIME_DATE.Size = new System.Drawing.Size(105, 20);
            this._DATETIME_DATE.TabIndex = 19;
            this._DATETIME_DATE.Text = "#SystemTime";
            // 
            // _L_SYSTEMTIME
            // 
            this._L_SYSTEMTIME.AutoSize = true;
            this._L_SYSTEMTIME.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._L_SYSTEMTIME.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._L_SYSTEMTIME.Location = new System.Drawing.Point(32, 123);
            this._L_SYSTEMTIME.Name = "_L_SYSTEMTIME";
            this._L_SYSTEMTIME.Size = new System.Drawing.Size(105, 20);
            this._L_SYSTEMTIME.TabIndex = 18;
            this._L_SYSTEMTIME.Text = "#SystemTime";
            // 
            // mCheckButton
            // 
            this.mCheckButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mCheckButton.BackColor = System.Drawing.Color.Transparent;
            this.mCheckButton.Image = global::JALBETIA.Properties.Resources.ico_ok;
            this.mCheckButton.Location = new System.Drawing.Point(17, 339);
            this.mCheckButton.Margin = new System.Windows.Forms.Padding(0);
            this.mCheckButton.Name = "mCheckButton";
            this.mCheckButton.Size = new System.Drawing.Size(27, 29);
            this.mCheckButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.mCheckButton.TabIndex = 25;
            this.mCheckButton.TabStop = false;
            this.mCheckButton.Visible = false;
            this.mCheckButton.Click += new System.EventHandler(this.onCheckButtonClicked);
            // 
            // newLabel1
            // 
            this.newLabel1.AutoSize = true;
            this.newLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.newLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.newLabel1.Location = new System.Drawing.Point(32, 66);
            this.newLabel1.Name = "newLabel1";
            this.newLabel1.Size = new System.Drawing.Size(58, 20);
            this.newLabel1.TabIndex = 26;
            this.newLabel1.Text = "#canId";
            // 
            // mCanId
            // 
            this.mCanId.AutoSize = true;
            this.mCanId.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mCanId.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mCanId.Location = new System.Drawing.Point(221, 66);
            this.mCanId.Name = "mCanId";
            this.mCanId.Size = new System.Drawing.Size(58, 20);
            this.mCanId.TabIndex = 27;
            this.mCanId.Text = "#canId";
            // 
            // MainenanceMode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(225)))));
            this.ClientSize = new System.Drawing.Size(491, 405);
            this.Controls.Add(this.mCanId);
            this.Controls.Add(this.newLabel1);
            this.Controls.Add(this.mCheckButton);
            this.Controls.Add(this._INFORMATION);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this._L_MAIN_DATETIME);
            this.Controls.Add(this._DATETIME_TIME);
            this.Controls.Add(this._DATETIME_DATE);
            this.Controls.Add(this._L_SYSTEMTIME);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.mCompanyLogo);
            this.Name = "MaintenanceMode";
            this.Text = "MaintenanceMode";
            ((System.ComponentModel.ISupportInitialize)(this.mCompanyLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mCheckButton)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
