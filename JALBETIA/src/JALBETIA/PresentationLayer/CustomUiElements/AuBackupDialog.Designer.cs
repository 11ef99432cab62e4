namespace JALBETIA.PresentationLayer.CustomUiElements
{
    partial class AuBackupDialog
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.mDescription = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.mButtonConfigure = new System.Windows.Forms.Button();
            this.mButtonRestore = new System.Windows.Forms.Button();
            this.mButtonCreate = new System.Windows.Forms.Button();
            this.mButtonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mDescription
            // 
            this.mDescription.BackColor = System.Drawing.Color.Transparent;
            this.mDescription.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mDescription.Location = new System.Drawing.Point(12, 9);
            this.mDescription.Name = "mDescription";
            this.mDescription.Size = new System.Drawing.Size(276, 23);
            this.mDescription.TabIndex = 0;
            this.mDescription.Text = "label1";
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // mButtonConfigure
            // 
            this.mButtonConfigure.AutoEllipsis = true;
            this.mButtonConfigure.BackColor = System.Drawing.SystemColors.Control;
            this.mButtonConfigure.FlatAppearance.BorderSize = 0;
            this.mButtonConfigure.ForeColor = System.Drawing.Color.Black;
            this.mButtonConfigure.Location = new System.Drawing.Point(16, 41);
            this.mButtonConfigure.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.mButtonConfigure.Name = "mButtonConfigure";
            this.mButtonConfigure.Size = new System.Drawing.Size(272, 27);
            this.mButtonConfigure.TabIndex = 1;
            this.mButtonConfigure.Text = "configure";
            this.mButtonConfigure.UseVisualStyleBackColor = false;
            this.mButtonConfigure.Click += new System.EventHandler(this.onConfigureUnitClicked);
            // 
            // mButtonRestore
            // 
            this.mButtonRestore.BackColor = System.Drawing.SystemColors.Control;
            this.mButtonRestore.FlatAppearance.BorderSize = 0;
            this.mButtonRestore.ForeColor = System.Drawing.Color.Black;
            this.mButtonRestore.Location = new System.Drawing.Point(16, 103);
            this.mButtonRestore.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.mButtonRestore.Name = "mButtonRestore";
            this.mButtonRestore.Size = new System.Drawing.Size(272, 27);
            this.mButtonRestore.TabIndex = 3;
            this.mButtonRestore.Text = "restore";
            this.mButtonRestore.UseVisualStyleBackColor = false;
            this.mButtonRestore.Click += new System.EventHandler(this.onRestoreBackupClicked);
            // 
            // mButtonCreate
            // 
            this.mButtonCreate.BackColor = System.Drawing.SystemColors.Control;
            this.mButtonCreate.FlatAppearance.BorderSize = 0;
            this.mButtonCreate.ForeColor = System.Drawing.Color.Black;
            this.mButtonCreate.Location = new System.Drawing.Point(16, 72);
            this.mButtonCreate.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.mButtonCreate.Name = "mButtonCreate";
            this.mButtonCreate.Size = new System.Drawing.Size(272, 27);
            this.mButtonCreate.TabIndex = 2;
            this.mButtonCreate.Text = "create";
            this.mButtonCreate.UseVisualStyleBackColor = false;
            this.mButtonCreate.Click += new System.EventHandler(this.onCreateBackUpClicked);
            // 
            // mButtonCancel
            // 
            this.mButtonCancel.AutoEllipsis = true;
            this.mButtonCancel.BackColor = System.Drawing.SystemColors.Control;
            this.mButtonCancel.FlatAppearance.BorderSize = 0;
            this.mButtonCancel.ForeColor = System.Drawing.Color.Black;
            this.mButtonCancel.Location = new System.Drawing.Point(149, 134);
            this.mButtonCancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.mButtonCancel.Name = "mButtonCancel";
            this.mButtonCancel.Size = new System.Drawing.Size(139, 27);
            this.mButtonCancel.TabIndex = 4;
            this.mButtonCancel.Text = "cancel";
            this.mButtonCancel.UseVisualStyleBackColor = false;
            this.mButtonCancel.Click += new System.EventHandler(this.onCancelClicked);
            // 
            // AuBackupDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(300, 181);
            this.Controls.Add(this.mButtonCancel);
            this.Controls.Add(this.mButtonCreate);
            this.Controls.Add(this.mButtonConfigure);
            this.Controls.Add(this.mButtonRestore);
            this.Controls.Add(this.mDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AuBackupDialog";
            this.Opacity = 0.98D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label mDescription;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button mButtonConfigure;
        private System.Windows.Forms.Button mButtonCreate;
        private System.Windows.Forms.Button mButtonRestore;
        private System.Windows.Forms.Button mButtonCancel;
    }
}
