/*
 * A dialog form that asks for a new password twice and reports the result through DialogResult. OK
 * closes it with DialogResult.OK only when both entries match and fit MaxPasswordLength; otherwise
 * it shows a message and stays open. Cancel closes it with DialogResult.Cancel. The caller reads
 * the accepted text through getPw after the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.Security.Cryptography;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Gui;
using JALBETIA.PresentationLayer.Gui.CustomUIElements;
using JALBETIA.Resources.Languages;

namespace ProductRegistration
{
	public class SetPw : System.Windows.Forms.Form
	{
		/// <summary>
		/// This limit is used by both boxes' MaxLength, by getPw's truncation and by the OK check,
		/// so changing it moves all three.
		/// </summary>
		public const int MaxPasswordLength = 9;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox passwordTextBox;
        private JALBETIA.PresentationLayer.CustomUiElements.AuButton b_can;
        private JALBETIA.PresentationLayer.CustomUiElements.AuButton b_OK;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label l_enterPW;
        private System.Windows.Forms.Label l_RetypePass;

        private JALBETIA.PresentationLayer.Gui.CustomUIElements.AuGroupBox auGroupBox1;
        private JALBETIA.PresentationLayer.Gui.NewLabel _PW_LENGTH_INFO;

        private string pwmiss = JALBETIA.Resources.Languages.strings._PASSWORD_MISSING;
        private string pwmisscap = JALBETIA.Resources.Languages.strings._PASSWORD_MISS_CAPTION;
        
        public SetPw()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the lower, retype box and cuts its text to MaxPasswordLength. For example, a
        /// 12-character text yields its first 9 characters.
        /// </summary>
        public string getPw()
        {
            var password = this.passwordTextBox.Text;
            if (password.Length > MaxPasswordLength)
            {
                password = password.Substring(0, MaxPasswordLength);
            }
            return password;
        }

        void cancelButtonClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        void okButtonClick(object sender, EventArgs e)
        {
            // The match check runs before the length check, so mismatched entries are reported as
            // a mismatch even when too long.
            if (this.passwordTextBox.Text != this.textBox2.Text)
            {
                MessageBox.Show(pwmiss, pwmisscap , MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // MaxLength only limits typing, so this check still rejects text that reached the box
            // some other way.
            if (this.passwordTextBox.Text.Length > MaxPasswordLength)
            {
                MessageBox.Show(strings._PASSWORD_LENGTH_INFO, strings._LOG_INFO , MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// By label and position, textBox2 is the upper entry box (TabIndex 0) and passwordTextBox
        /// is the retype box below it.
        /// </summary>
        private void InitializeComponent()
        {
            this._PW_LENGTH_INFO = new JALBETIA.PresentationLayer.Gui.NewLabel();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.b_can = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            this.b_OK = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.l_enterPW = new System.Windows.Forms.Label();
            this.l_RetypePass = new System.Windows.Forms.Label();
            this.auGroupBox1 = new JALBETIA.PresentationLayer.Gui.CustomUIElements.AuGroupBox();
            this.auGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _PW_LENGTH_INFO
            // 
            this._PW_LENGTH_INFO.AutoSize = true;
            this._PW_LENGTH_INFO.ForeColor = System.Drawing.Color.Red;
            this._PW_LENGTH_INFO.Location = new System.Drawing.Point(37, 235);
            this._PW_LENGTH_INFO.Name = "_PW_LENGTH_INFO";
            this._PW_LENGTH_INFO.Size = new System.Drawing.Size(89, 13);
            this._PW_LENGTH_INFO.TabIndex = 5;
            this._PW_LENGTH_INFO.Text = JALBETIA.Resources.Languages.strings._PASSWORD_LENGTH_INFO;
            this._PW_LENGTH_INFO.Visible = true;
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(20, 123);
            this.passwordTextBox.Margin = new System.Windows.Forms.Padding(2);
            this.passwordTextBox.Name = "textBox1";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new System.Drawing.Size(220, 20);
            this.passwordTextBox.TabIndex = 1;
            this.passwordTextBox.MaxLength = SetPw.MaxPasswordLength;
            // 
            // b_can
            // 
            this.b_can.BackColor = System.Drawing.Color.FromArgb(7, 105, 179);
            this.b_can.ForeColor = System.Drawing.Color.White;
            this.b_can.Location = new System.Drawing.Point(140, 161);
            this.b_can.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.b_can.Name = "b_can";
            this.b_can.Size = new System.Drawing.Size(100, 48);
            this.b_can.TabIndex = 3;
            this.b_can.Text = JALBETIA.Resources.Languages.strings._CANCEL;
            this.b_can.Click += new System.EventHandler(this.cancelButtonClick);
            // 
            // b_OK
            // 
            this.b_OK.BackColor = System.Drawing.Color.FromArgb(7, 105, 179);
            this.b_OK.ForeColor = System.Drawing.Color.White;
            this.b_OK.Location = new System.Drawing.Point(20, 161);
            this.b_OK.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.b_OK.Name = "b_OK";
            this.b_OK.Size = new System.Drawing.Size(100, 48);
            this.b_OK.TabIndex = 2;
            this.b_OK.Text = JALBETIA.Resources.Languages.strings._OK;
            this.b_OK.Click += new System.EventHandler(this.okButtonClick);
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(20, 72);
            this.textBox2.Margin = new System.Windows.Forms.Padding(2);
            this.textBox2.Name = "textBox2";
            this.textBox2.PasswordChar = '*';
            this.textBox2.Size = new System.Drawing.Size(220, 20);
            this.textBox2.TabIndex = 0;
            this.textBox2.MaxLength = SetPw.MaxPasswordLength;
            // 
            // l_enterPW
            // 
            this.l_enterPW.AutoSize = true;
            this.l_enterPW.Location = new System.Drawing.Point(19, 53);
            this.l_enterPW.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.l_enterPW.Name = "_ENTER_NEW_PASSWORD";
            this.l_enterPW.Size = new System.Drawing.Size(107, 13);
            this.l_enterPW.TabIndex = 7;
            this.l_enterPW.Text = JALBETIA.Resources.Languages.strings._ENTER_NEW_PASSWORD;
            // 
            // l_RetypePass
            // 
            this.l_RetypePass.AutoSize = true;
            this.l_RetypePass.Location = new System.Drawing.Point(19, 104);
            this.l_RetypePass.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.l_RetypePass.Name = "_RETYPE_NEW_PASSWORD";
            this.l_RetypePass.Size = new System.Drawing.Size(116, 13);
            this.l_RetypePass.TabIndex = 8;
            this.l_RetypePass.Text = JALBETIA.Resources.Languages.strings._RETYPE_NEW_PASSWORD;
            // 
            // auGroupBox1
            // 
            this.auGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.auGroupBox1.Controls.Add(this.l_RetypePass);
            this.auGroupBox1.Controls.Add(this.l_enterPW);
            this.auGroupBox1.Controls.Add(this.textBox2);
            this.auGroupBox1.Controls.Add(this.passwordTextBox);
            this.auGroupBox1.Controls.Add(this.b_can);
            this.auGroupBox1.Controls.Add(this.b_OK);
            this.auGroupBox1.Location = new System.Drawing.Point(20, 20);
            this.auGroupBox1.Name = "_PASSWORD";
            this.auGroupBox1.Size = new System.Drawing.Size(260, 235);
            this.auGroupBox1.TabIndex = 10;
            this.auGroupBox1.TabStop = false;
            this.auGroupBox1.Text = JALBETIA.Resources.Languages.strings._PASSWORD;
            // 
            // SetPw
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(157, 196, 225);
            this.ClientSize = new System.Drawing.Size(303, 283);
            this.Controls.Add(this._PW_LENGTH_INFO);
            this.Controls.Add(this.auGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "_SET_PW";
            this.Text = JALBETIA.Resources.Languages.strings._SET_PW;
            this.auGroupBox1.ResumeLayout(false);
            this.auGroupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
	}
}
