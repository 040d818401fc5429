namespace SysaTra
{
    partial class frmPickCoordinates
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
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPickCoordinates));
            this.radWatt = new System.Windows.Forms.RadioButton();
            this.radLumen = new System.Windows.Forms.RadioButton();
            this.radColor = new System.Windows.Forms.RadioButton();
            this.lblPoint2 = new System.Windows.Forms.Label();
            this.lblPoint1 = new System.Windows.Forms.Label();
            this.cmdCancel = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdOK = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.pnlImageContainer = new System.Windows.Forms.PictureBox();
            this.lblCurrent = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pnlImageContainer)).BeginInit();
            this.SuspendLayout();
            // 
            // radWatt
            // 
            this.radWatt.AutoSize = true;
            this.radWatt.Location = new System.Drawing.Point(244, 12);
            this.radWatt.Name = "radWatt";
            this.radWatt.Size = new System.Drawing.Size(129, 17);
            this.radWatt.TabIndex = 49;
            this.radWatt.Text = "Irradiance (Greyscale)";
            this.radWatt.UseVisualStyleBackColor = true;
            this.radWatt.CheckedChanged += new System.EventHandler(this.imagetype_CheckedChanged);
            // 
            // radLumen
            // 
            this.radLumen.AutoSize = true;
            this.radLumen.Location = new System.Drawing.Point(102, 12);
            this.radLumen.Name = "radLumen";
            this.radLumen.Size = new System.Drawing.Size(136, 17);
            this.radLumen.TabIndex = 48;
            this.radLumen.Text = "Illuminance (Greyscale)";
            this.radLumen.UseVisualStyleBackColor = true;
            this.radLumen.CheckedChanged += new System.EventHandler(this.imagetype_CheckedChanged);
            // 
            // radColor
            // 
            this.radColor.AutoSize = true;
            this.radColor.Checked = true;
            this.radColor.Location = new System.Drawing.Point(15, 12);
            this.radColor.Name = "radColor";
            this.radColor.Size = new System.Drawing.Size(81, 17);
            this.radColor.TabIndex = 47;
            this.radColor.TabStop = true;
            this.radColor.Text = "Color Image";
            this.radColor.UseVisualStyleBackColor = true;
            this.radColor.CheckedChanged += new System.EventHandler(this.imagetype_CheckedChanged);
            // 
            // lblPoint2
            // 
            this.lblPoint2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPoint2.AutoSize = true;
            this.lblPoint2.Location = new System.Drawing.Point(190, 570);
            this.lblPoint2.Name = "lblPoint2";
            this.lblPoint2.Size = new System.Drawing.Size(103, 13);
            this.lblPoint2.TabIndex = 46;
            this.lblPoint2.Text = "Point2: Not Selected";
            // 
            // lblPoint1
            // 
            this.lblPoint1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPoint1.AutoSize = true;
            this.lblPoint1.Location = new System.Drawing.Point(12, 570);
            this.lblPoint1.Name = "lblPoint1";
            this.lblPoint1.Size = new System.Drawing.Size(103, 13);
            this.lblPoint1.TabIndex = 45;
            this.lblPoint1.Text = "Point1: Not Selected";
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.AutoSize = true;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = System.Drawing.Color.DarkGray;
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.Location = new System.Drawing.Point(444, 559);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new System.Drawing.Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 44;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.AutoSize = true;
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdOK.ForeColor = System.Drawing.Color.DarkGray;
            this.cmdOK.Image = ((System.Drawing.Image)(resources.GetObject("cmdOK.Image")));
            this.cmdOK.Location = new System.Drawing.Point(358, 559);
            this.cmdOK.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Selected = false;
            this.cmdOK.Size = new System.Drawing.Size(80, 24);
            this.cmdOK.SuppressInventorSelectSetChanges = true;
            this.cmdOK.TabIndex = 43;
            this.cmdOK.Text = "OK";
            this.cmdOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // pnlImageContainer
            // 
            this.pnlImageContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlImageContainer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pnlImageContainer.Location = new System.Drawing.Point(15, 35);
            this.pnlImageContainer.Name = "pnlImageContainer";
            this.pnlImageContainer.Size = new System.Drawing.Size(512, 512);
            this.pnlImageContainer.TabIndex = 50;
            this.pnlImageContainer.TabStop = false;
            this.pnlImageContainer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlImageContainer_MouseDown);
            this.pnlImageContainer.MouseLeave += new System.EventHandler(this.pnlImageContainer_MouseLeave);
            this.pnlImageContainer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlImageContainer_MouseMove);
            // 
            // lblCurrent
            // 
            this.lblCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblCurrent.AutoSize = true;
            this.lblCurrent.Location = new System.Drawing.Point(12, 550);
            this.lblCurrent.Name = "lblCurrent";
            this.lblCurrent.Size = new System.Drawing.Size(0, 13);
            this.lblCurrent.TabIndex = 51;
            // 
            // frmPickCoordinates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(536, 592);
            this.Controls.Add(this.lblCurrent);
            this.Controls.Add(this.pnlImageContainer);
            this.Controls.Add(this.radWatt);
            this.Controls.Add(this.radLumen);
            this.Controls.Add(this.radColor);
            this.Controls.Add(this.lblPoint2);
            this.Controls.Add(this.lblPoint1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(552, 626);
            this.Name = "frmPickCoordinates";
            this.ShowInTaskbar = false;
            this.Text = "SysaTra - Pick Coordinates";
            ((System.ComponentModel.ISupportInitialize)(this.pnlImageContainer)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdOK;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdCancel;
        private System.Windows.Forms.Label lblPoint1;
        private System.Windows.Forms.Label lblPoint2;
        private System.Windows.Forms.RadioButton radColor;
        private System.Windows.Forms.RadioButton radLumen;
        private System.Windows.Forms.RadioButton radWatt;
        private System.Windows.Forms.PictureBox pnlImageContainer;
        private System.Windows.Forms.Label lblCurrent;
    }
}
