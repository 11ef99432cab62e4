namespace JALBETIA.PresentationLayer.CustomUiElements
{
	partial class AuWindDirectionSelector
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.mSouthEast = new System.Windows.Forms.CheckBox();
			this.mSouthWest = new System.Windows.Forms.CheckBox();
			this.mNorthWest = new System.Windows.Forms.CheckBox();
			this.mNorthEast = new System.Windows.Forms.CheckBox();
			this.mSouth = new System.Windows.Forms.CheckBox();
			this.mWest = new System.Windows.Forms.CheckBox();
			this.mNorth = new System.Windows.Forms.CheckBox();
			this.mEast = new System.Windows.Forms.CheckBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// mSouthEast
			// 
			this.mSouthEast.AutoSize = true;
			this.mSouthEast.Location = new System.Drawing.Point(203, 192);
			this.mSouthEast.Margin = new System.Windows.Forms.Padding(2);
			this.mSouthEast.Name = "cB_SO";
			this.mSouthEast.Size = new System.Drawing.Size(15, 14);
			this.mSouthEast.TabIndex = 20;
			this.mSouthEast.UseVisualStyleBackColor = true;
			// 
			// mSouthWest
			// 
			this.mSouthWest.AutoSize = true;
			this.mSouthWest.Location = new System.Drawing.Point(28, 192);
			this.mSouthWest.Margin = new System.Windows.Forms.Padding(2);
			this.mSouthWest.Name = "cB_SW";
			this.mSouthWest.Size = new System.Drawing.Size(15, 14);
			this.mSouthWest.TabIndex = 19;
			this.mSouthWest.UseVisualStyleBackColor = true;
			// 
			// mNorthWest
			// 
			this.mNorthWest.AutoSize = true;
			this.mNorthWest.Location = new System.Drawing.Point(28, 30);
			this.mNorthWest.Margin = new System.Windows.Forms.Padding(2);
			this.mNorthWest.Name = "cB_NW";
			this.mNorthWest.Size = new System.Drawing.Size(15, 14);
			this.mNorthWest.TabIndex = 18;
			this.mNorthWest.UseVisualStyleBackColor = true;
			// 
			// mNorthEast
			// 
			this.mNorthEast.AutoSize = true;
			this.mNorthEast.Location = new System.Drawing.Point(203, 30);
			this.mNorthEast.Margin = new System.Windows.Forms.Padding(2);
			this.mNorthEast.Name = "cB_NO";
			this.mNorthEast.Size = new System.Drawing.Size(15, 14);
			this.mNorthEast.TabIndex = 17;
			this.mNorthEast.UseVisualStyleBackColor = true;
			// 
			// mSouth
			// 
			this.mSouth.AutoSize = true;
			this.mSouth.Location = new System.Drawing.Point(119, 228);
			this.mSouth.Margin = new System.Windows.Forms.Padding(2);
			this.mSouth.Name = "cB_S";
			this.mSouth.Size = new System.Drawing.Size(15, 14);
			this.mSouth.TabIndex = 16;
			this.mSouth.UseVisualStyleBackColor = true;
			// 
			// mWest
			// 
			this.mWest.AutoSize = true;
			this.mWest.Location = new System.Drawing.Point(0, 113);
			this.mWest.Margin = new System.Windows.Forms.Padding(2);
			this.mWest.Name = "cB_W";
			this.mWest.Size = new System.Drawing.Size(15, 14);
			this.mWest.TabIndex = 15;
			this.mWest.UseVisualStyleBackColor = true;
			// 
			// mNorth
			// 
			this.mNorth.AutoSize = true;
			this.mNorth.Location = new System.Drawing.Point(119, 0);
			this.mNorth.Margin = new System.Windows.Forms.Padding(2);
			this.mNorth.Name = "cB_N";
			this.mNorth.Size = new System.Drawing.Size(15, 14);
			this.mNorth.TabIndex = 14;
			this.mNorth.UseVisualStyleBackColor = true;
			// 
			// mEast
			// 
			this.mEast.AutoSize = true;
			this.mEast.Location = new System.Drawing.Point(231, 113);
			this.mEast.Margin = new System.Windows.Forms.Padding(2);
			this.mEast.Name = "cB_O";
			this.mEast.Size = new System.Drawing.Size(15, 14);
			this.mEast.TabIndex = 13;
			this.mEast.UseVisualStyleBackColor = true;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::JALBETIA.Properties.Resources.WindRose;
			this.pictureBox1.Location = new System.Drawing.Point(17, 13);
			this.pictureBox1.Margin = new System.Windows.Forms.Padding(2);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(216, 216);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 12;
			this.pictureBox1.TabStop = false;
			// 
			// AuWindDirectionSelector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mSouthEast);
			this.Controls.Add(this.mSouthWest);
			this.Controls.Add(this.mNorthWest);
			this.Controls.Add(this.mNorthEast);
			this.Controls.Add(this.mSouth);
			this.Controls.Add(this.mWest);
			this.Controls.Add(this.mNorth);
			this.Controls.Add(this.mEast);
			this.Controls.Add(this.pictureBox1);
			this.Name = "AuWindDirectionSelector";
			this.Size = new System.Drawing.Size(245, 243);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.CheckBox mSouthEast;
		private System.Windows.Forms.CheckBox mSouthWest;
		private System.Windows.Forms.CheckBox mNorthWest;
		private System.Windows.Forms.CheckBox mNorthEast;
		private System.Windows.Forms.CheckBox mSouth;
		private System.Windows.Forms.CheckBox mWest;
		private System.Windows.Forms.CheckBox mNorth;
		private System.Windows.Forms.CheckBox mEast;
		private System.Windows.Forms.PictureBox pictureBox1;
	}
}
