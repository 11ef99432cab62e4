namespace JALBETIA.PresentationLayer.CustomUiElements
{
	partial class AuStatus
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

		private void InitializeComponent()
		{
			this.mProgressBar = new System.Windows.Forms.ProgressBar();
			this.mStatusLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mProgressBar
			// 
			this.mProgressBar.Location = new System.Drawing.Point(12, 68);
			this.mProgressBar.Name = "mProgressBar";
			this.mProgressBar.Size = new System.Drawing.Size(341, 23);
			this.mProgressBar.TabIndex = 0;
			// 
			// mStatusLabel
			// 
			this.mStatusLabel.AutoSize = true;
			this.mStatusLabel.Location = new System.Drawing.Point(12, 34);
			this.mStatusLabel.Name = "mStatusLabel";
			this.mStatusLabel.Size = new System.Drawing.Size(37, 13);
			this.mStatusLabel.TabIndex = 1;
			this.mStatusLabel.Text = "Status";
			// 
			// AuStatus
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(365, 131);
			this.Controls.Add(this.mStatusLabel);
			this.Controls.Add(this.mProgressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AuStatus";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "AuStatus";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.onCloseButtonClicked);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ProgressBar mProgressBar;
		private System.Windows.Forms.Label mStatusLabel;
	}
}
