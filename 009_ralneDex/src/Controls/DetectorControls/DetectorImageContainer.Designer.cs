namespace ralneDex.Controls.DetectorControls
{
    public partial class DetectorImageContainer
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.picHorizontal = new System.Windows.Forms.PictureBox();
            this.picVertical = new System.Windows.Forms.PictureBox();
            this.picDisplay = new System.Windows.Forms.PictureBox();
            this.lblCoords = new System.Windows.Forms.Label();
            this.chkShowInventor = new System.Windows.Forms.CheckBox();
            this.lblMinFluxValueVertical = new RotatedLabel();
            this.lblMinFluxVertical = new RotatedLabel();
            this.lblMaxFluxValueVertical = new RotatedLabel();
            this.lblMaxFluxVertical = new RotatedLabel();
            this.lblMinFluxValue = new RotatedLabel();
            this.lblMinFlux = new RotatedLabel();
            this.lblMaxFluxValue = new RotatedLabel();
            this.lblMaxFlux = new RotatedLabel();
            this.lblTotalFluxValue = new RotatedLabel();
            this.lblFlux = new RotatedLabel();
            ((System.ComponentModel.ISupportInitialize)(this.picHorizontal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVertical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDisplay)).BeginInit();
            this.SuspendLayout();
            // 
            // picHorizontal
            // 
            this.picHorizontal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picHorizontal.BackColor = System.Drawing.Color.Black;
            this.picHorizontal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picHorizontal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picHorizontal.Location = new System.Drawing.Point(16, 385);
            this.picHorizontal.Name = "picHorizontal";
            this.picHorizontal.Size = new System.Drawing.Size(339, 100);
            this.picHorizontal.TabIndex = 224;
            this.picHorizontal.TabStop = false;
            // 
            // picVertical
            // 
            this.picVertical.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picVertical.BackColor = System.Drawing.Color.Black;
            this.picVertical.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picVertical.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picVertical.Location = new System.Drawing.Point(380, 27);
            this.picVertical.Name = "picVertical";
            this.picVertical.Size = new System.Drawing.Size(100, 335);
            this.picVertical.TabIndex = 223;
            this.picVertical.TabStop = false;
            // 
            // picDisplay
            // 
            this.picDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picDisplay.BackColor = System.Drawing.Color.Black;
            this.picDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picDisplay.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picDisplay.Location = new System.Drawing.Point(16, 27);
            this.picDisplay.Name = "picDisplay";
            this.picDisplay.Size = new System.Drawing.Size(340, 335);
            this.picDisplay.TabIndex = 222;
            this.picDisplay.TabStop = false;
            this.picDisplay.MouseEnter += new System.EventHandler(this.picDisplay_MouseEnter);
            this.picDisplay.MouseLeave += new System.EventHandler(this.picDisplay_MouseLeave);
            this.picDisplay.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picDisplay_MouseMove);
            // 
            // lblCoords
            // 
            this.lblCoords.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblCoords.Location = new System.Drawing.Point(13, 507);
            this.lblCoords.Name = "lblCoords";
            this.lblCoords.Size = new System.Drawing.Size(320, 33);
            this.lblCoords.TabIndex = 225;
            // 
            // chkShowInventor
            // 
            this.chkShowInventor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowInventor.AutoSize = true;
            this.chkShowInventor.Location = new System.Drawing.Point(380, 385);
            this.chkShowInventor.Name = "chkShowInventor";
            this.chkShowInventor.Size = new System.Drawing.Size(106, 17);
            this.chkShowInventor.TabIndex = 226;
            this.chkShowInventor.Text = "Show in Inventor";
            this.chkShowInventor.UseVisualStyleBackColor = true;
            this.chkShowInventor.CheckedChanged += new System.EventHandler(this.chkShowInventor_CheckedChanged);
            // 
            // lblMinFluxValueVertical
            // 
            this.lblMinFluxValueVertical.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMinFluxValueVertical.Location = new System.Drawing.Point(487, 288);
            this.lblMinFluxValueVertical.Name = "lblMinFluxValueVertical";
            this.lblMinFluxValueVertical.RotateAngle = -90;
            this.lblMinFluxValueVertical.RotatedText = "0";
            this.lblMinFluxValueVertical.Size = new System.Drawing.Size(13, 9);
            this.lblMinFluxValueVertical.TabIndex = 236;
            // 
            // lblMinFluxVertical
            // 
            this.lblMinFluxVertical.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMinFluxVertical.Location = new System.Drawing.Point(486, 310);
            this.lblMinFluxVertical.Name = "lblMinFluxVertical";
            this.lblMinFluxVertical.RotateAngle = -90;
            this.lblMinFluxVertical.RotatedText = "Min Flux:";
            this.lblMinFluxVertical.Size = new System.Drawing.Size(13, 49);
            this.lblMinFluxVertical.TabIndex = 235;
            // 
            // lblMaxFluxValueVertical
            // 
            this.lblMaxFluxValueVertical.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMaxFluxValueVertical.Location = new System.Drawing.Point(362, 288);
            this.lblMaxFluxValueVertical.Name = "lblMaxFluxValueVertical";
            this.lblMaxFluxValueVertical.RotateAngle = -90;
            this.lblMaxFluxValueVertical.RotatedText = "0";
            this.lblMaxFluxValueVertical.Size = new System.Drawing.Size(13, 9);
            this.lblMaxFluxValueVertical.TabIndex = 234;
            // 
            // lblMaxFluxVertical
            // 
            this.lblMaxFluxVertical.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMaxFluxVertical.Location = new System.Drawing.Point(362, 310);
            this.lblMaxFluxVertical.Name = "lblMaxFluxVertical";
            this.lblMaxFluxVertical.RotateAngle = -90;
            this.lblMaxFluxVertical.RotatedText = "Max Flux:";
            this.lblMaxFluxVertical.Size = new System.Drawing.Size(13, 52);
            this.lblMaxFluxVertical.TabIndex = 233;
            // 
            // lblMinFluxValue
            // 
            this.lblMinFluxValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblMinFluxValue.AutoSize = true;
            this.lblMinFluxValue.Location = new System.Drawing.Point(75, 488);
            this.lblMinFluxValue.Name = "lblMinFluxValue";
            this.lblMinFluxValue.RotateAngle = 0;
            this.lblMinFluxValue.RotatedText = "";
            this.lblMinFluxValue.Size = new System.Drawing.Size(13, 13);
            this.lblMinFluxValue.TabIndex = 232;
            this.lblMinFluxValue.Text = "0";
            // 
            // lblMinFlux
            // 
            this.lblMinFlux.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblMinFlux.AutoSize = true;
            this.lblMinFlux.Location = new System.Drawing.Point(13, 488);
            this.lblMinFlux.Name = "lblMinFlux";
            this.lblMinFlux.RotateAngle = 0;
            this.lblMinFlux.RotatedText = "";
            this.lblMinFlux.Size = new System.Drawing.Size(49, 13);
            this.lblMinFlux.TabIndex = 231;
            this.lblMinFlux.Text = "Min Flux:";
            // 
            // lblMaxFluxValue
            // 
            this.lblMaxFluxValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblMaxFluxValue.AutoSize = true;
            this.lblMaxFluxValue.Location = new System.Drawing.Point(75, 369);
            this.lblMaxFluxValue.Name = "lblMaxFluxValue";
            this.lblMaxFluxValue.RotateAngle = 0;
            this.lblMaxFluxValue.RotatedText = "";
            this.lblMaxFluxValue.Size = new System.Drawing.Size(13, 13);
            this.lblMaxFluxValue.TabIndex = 230;
            this.lblMaxFluxValue.Text = "0";
            // 
            // lblMaxFlux
            // 
            this.lblMaxFlux.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblMaxFlux.AutoSize = true;
            this.lblMaxFlux.Location = new System.Drawing.Point(13, 369);
            this.lblMaxFlux.Name = "lblMaxFlux";
            this.lblMaxFlux.RotateAngle = 0;
            this.lblMaxFlux.RotatedText = "";
            this.lblMaxFlux.Size = new System.Drawing.Size(52, 13);
            this.lblMaxFlux.TabIndex = 229;
            this.lblMaxFlux.Text = "Max Flux:";
            // 
            // lblTotalFluxValue
            // 
            this.lblTotalFluxValue.AutoSize = true;
            this.lblTotalFluxValue.Location = new System.Drawing.Point(75, 11);
            this.lblTotalFluxValue.Name = "lblTotalFluxValue";
            this.lblTotalFluxValue.RotateAngle = 0;
            this.lblTotalFluxValue.RotatedText = "";
            this.lblTotalFluxValue.Size = new System.Drawing.Size(13, 13);
            this.lblTotalFluxValue.TabIndex = 228;
            this.lblTotalFluxValue.Text = "0";
            // 
            // lblFlux
            // 
            this.lblFlux.AutoSize = true;
            this.lblFlux.Location = new System.Drawing.Point(13, 11);
            this.lblFlux.Name = "lblFlux";
            this.lblFlux.RotateAngle = 0;
            this.lblFlux.RotatedText = "";
            this.lblFlux.Size = new System.Drawing.Size(56, 13);
            this.lblFlux.TabIndex = 227;
            this.lblFlux.Text = "Total Flux:";
            // 
            // DetectorImageContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.lblMinFluxValueVertical);
            this.Controls.Add(this.lblMinFluxVertical);
            this.Controls.Add(this.lblMaxFluxValueVertical);
            this.Controls.Add(this.lblMaxFluxVertical);
            this.Controls.Add(this.lblMinFluxValue);
            this.Controls.Add(this.lblMinFlux);
            this.Controls.Add(this.lblMaxFluxValue);
            this.Controls.Add(this.lblMaxFlux);
            this.Controls.Add(this.lblTotalFluxValue);
            this.Controls.Add(this.lblFlux);
            this.Controls.Add(this.chkShowInventor);
            this.Controls.Add(this.lblCoords);
            this.Controls.Add(this.picHorizontal);
            this.Controls.Add(this.picVertical);
            this.Controls.Add(this.picDisplay);
            this.Name = "DetectorImageContainer";
            this.Size = new System.Drawing.Size(526, 551);
            ((System.ComponentModel.ISupportInitialize)(this.picHorizontal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVertical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDisplay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.PictureBox picHorizontal;
        internal System.Windows.Forms.PictureBox picVertical;
        internal System.Windows.Forms.PictureBox picDisplay;
        private System.Windows.Forms.Label lblCoords;
        internal System.Windows.Forms.CheckBox chkShowInventor;
        private RotatedLabel lblFlux;
        private RotatedLabel lblTotalFluxValue;
        private RotatedLabel lblMaxFluxValue;
        private RotatedLabel lblMaxFlux;
        private RotatedLabel lblMinFluxValue;
        private RotatedLabel lblMinFlux;
        private RotatedLabel lblMaxFluxValueVertical;
        private RotatedLabel lblMaxFluxVertical;
        private RotatedLabel lblMinFluxValueVertical;
        private RotatedLabel lblMinFluxVertical;
    }
}
