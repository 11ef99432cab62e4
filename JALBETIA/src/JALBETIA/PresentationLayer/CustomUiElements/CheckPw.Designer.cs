namespace JALBETIA.PresentationLayer.CustomUiElements
{
    public partial class CheckPw
    {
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._PWDINFO = new JALBETIA.PresentationLayer.Gui.NewLabel();
            this.checkPasswordGroupBox = new JALBETIA.PresentationLayer.Gui.CustomUIElements.AuGroupBox();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.b_can = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            this.b_ok = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            this.checkPasswordGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _PWDINFO
            // 
            this._PWDINFO.AutoSize = true;
            this._PWDINFO.ForeColor = System.Drawing.Color.Red;
            this._PWDINFO.Location = new System.Drawing.Point(37, 186);
            this._PWDINFO.Name = "_PWDINFO";
            this._PWDINFO.Size = new System.Drawing.Size(89, 13);
            this._PWDINFO.TabIndex = 5;
            this._PWDINFO.Text = global::JALBETIA.Resources.Languages.strings._WRONG_PASSWORD;
            this._PWDINFO.Visible = false;
            // 
            // checkPasswordGroupBox
            // 
            this.checkPasswordGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.checkPasswordGroupBox.Controls.Add(this.passwordTextBox);
            this.checkPasswordGroupBox.Controls.Add(this.b_can);
            this.checkPasswordGroupBox.Controls.Add(this.b_ok);
            this.checkPasswordGroupBox.Location = new System.Drawing.Point(20, 20);
            this.checkPasswordGroupBox.Name = "auGroupBox1";
            this.checkPasswordGroupBox.Size = new System.Drawing.Size(260, 163);
            this.checkPasswordGroupBox.TabIndex = 4;
            this.checkPasswordGroupBox.TabStop = false;
            this.checkPasswordGroupBox.Text = global::JALBETIA.Resources.Languages.strings._CHECK_PASSWORD;
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(20, 51);
            this.passwordTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.passwordTextBox.Name = "textBox1";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new System.Drawing.Size(220, 20);
            this.passwordTextBox.TabIndex = 0;
            this.passwordTextBox.MaxLength = 9;
            // 
            // b_can
            // 
            this.b_can.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.b_can.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b_can.ForeColor = System.Drawing.Color.White;
            this.b_can.Location = new System.Drawing.Point(140, 93);
            this.b_can.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.b_can.Name = "b_can";
            this.b_can.Size = new System.Drawing.Size(100, 48);
            this.b_can.TabIndex = 2;
            this.b_can.Text = global::JALBETIA.Resources.Languages.strings._CANCEL;
            this.b_can.UseVisualStyleBackColor = false;
            this.b_can.Click += new System.EventHandler(this.cancelButtonClick);
            // 
            // b_ok
            // 
            this.b_ok.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.b_ok.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b_ok.ForeColor = System.Drawing.Color.White;
            this.b_ok.Location = new System.Drawing.Point(20, 93);
            this.b_ok.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.b_ok.Name = "b_ok";
            this.b_ok.Size = new System.Drawing.Size(100, 48);
            this.b_ok.TabIndex = 1;
            this.b_ok.Text = global::JALBETIA.Resources.Languages.strings._OK;
            this.b_ok.UseVisualStyleBackColor = false;
            this.b_ok.Click += new System.EventHandler(this.okButtonClick);
            // 
            // CheckPw
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(225)))));
            this.ClientSize = new System.Drawing.Size(303, 218);
            this.Controls.Add(this._PWDINFO);
            this.Controls.Add(this.checkPasswordGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckPw";
            this.Text = global::JALBETIA.Resources.Languages.strings._CHECK_PASSWORD;
            this.checkPasswordGroupBox.ResumeLayout(false);
            this.checkPasswordGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private AuButton b_ok;
        private AuButton b_can;
        private System.Windows.Forms.TextBox passwordTextBox;
        private JALBETIA.PresentationLayer.Gui.CustomUIElements.AuGroupBox checkPasswordGroupBox;
        private JALBETIA.PresentationLayer.Gui.NewLabel _PWDINFO;
    }
}
