namespace IxmeTro
{
    partial class OCLDetectorImageContainer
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.labFluxValue = new System.Windows.Forms.Label();
            this.labHitsOnPixelValue = new System.Windows.Forms.Label();
            this.pnlvalues = new System.Windows.Forms.Panel();
            this.lblFluxPerPixel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labFluxOnPixelValue = new System.Windows.Forms.Label();
            this.labCurrentXValue = new System.Windows.Forms.Label();
            this.labCurrentYValue = new System.Windows.Forms.Label();
            this.picHorizontal = new System.Windows.Forms.PictureBox();
            this.picVertical = new System.Windows.Forms.PictureBox();
            this.picDisplay = new System.Windows.Forms.PictureBox();
            this.ctr3DControl = new CustomControls.DetectorOpenGL();
            this.rotatedLabel3 = new FX64_Detector.RotatedLabel();
            this.ctlScaleY = new FX64_Detector.FX64_YScale();
            this.ctlScaleX = new IxmeTro.TORDARIX_XScale();
            this.ctlScale = new FX64_Detector.FX64_HeatmapScale();
            this.pnlvalues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHorizontal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVertical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDisplay)).BeginInit();
            this.SuspendLayout();
            // 
            // labFluxValue
            // 
            this.labFluxValue.BackColor = System.Drawing.Color.Transparent;
            this.labFluxValue.Font = new System.Drawing.Font("Calibri", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labFluxValue.ForeColor = System.Drawing.Color.YellowGreen;
            this.labFluxValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labFluxValue.Location = new System.Drawing.Point(88, 39);
            this.labFluxValue.Name = "labFluxValue";
            this.labFluxValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labFluxValue.Size = new System.Drawing.Size(100, 18);
            this.labFluxValue.TabIndex = 274;
            this.labFluxValue.Text = "0.0 W/cm²";
            this.labFluxValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labFluxValue.UseCompatibleTextRendering = true;
            // 
            // labHitsOnPixelValue
            // 
            this.labHitsOnPixelValue.BackColor = System.Drawing.Color.Transparent;
            this.labHitsOnPixelValue.Font = new System.Drawing.Font("Calibri", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labHitsOnPixelValue.ForeColor = System.Drawing.Color.YellowGreen;
            this.labHitsOnPixelValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labHitsOnPixelValue.Location = new System.Drawing.Point(88, 57);
            this.labHitsOnPixelValue.Name = "labHitsOnPixelValue";
            this.labHitsOnPixelValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labHitsOnPixelValue.Size = new System.Drawing.Size(100, 18);
            this.labHitsOnPixelValue.TabIndex = 276;
            this.labHitsOnPixelValue.Text = "0";
            this.labHitsOnPixelValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labHitsOnPixelValue.UseCompatibleTextRendering = true;
            // 
            // pnlvalues
            // 
            this.pnlvalues.BackColor = System.Drawing.Color.Transparent;
            this.pnlvalues.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlvalues.Controls.Add(this.lblFluxPerPixel);
            this.pnlvalues.Controls.Add(this.label1);
            this.pnlvalues.Controls.Add(this.label4);
            this.pnlvalues.Controls.Add(this.label3);
            this.pnlvalues.Controls.Add(this.label2);
            this.pnlvalues.Controls.Add(this.labFluxOnPixelValue);
            this.pnlvalues.Controls.Add(this.labCurrentXValue);
            this.pnlvalues.Controls.Add(this.labCurrentYValue);
            this.pnlvalues.Controls.Add(this.labFluxValue);
            this.pnlvalues.Controls.Add(this.labHitsOnPixelValue);
            this.pnlvalues.ForeColor = System.Drawing.Color.YellowGreen;
            this.pnlvalues.Location = new System.Drawing.Point(543, 3);
            this.pnlvalues.Name = "pnlvalues";
            this.pnlvalues.Size = new System.Drawing.Size(196, 99);
            this.pnlvalues.TabIndex = 277;
            this.pnlvalues.Visible = false;
            // 
            // lblFluxPerPixel
            // 
            this.lblFluxPerPixel.BackColor = System.Drawing.Color.Transparent;
            this.lblFluxPerPixel.Font = new System.Drawing.Font("Calibri", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFluxPerPixel.ForeColor = System.Drawing.Color.YellowGreen;
            this.lblFluxPerPixel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblFluxPerPixel.Location = new System.Drawing.Point(3, 75);
            this.lblFluxPerPixel.Name = "lblFluxPerPixel";
            this.lblFluxPerPixel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblFluxPerPixel.Size = new System.Drawing.Size(85, 18);
            this.lblFluxPerPixel.TabIndex = 285;
            this.lblFluxPerPixel.Text = "Watt/Pixel:";
            this.lblFluxPerPixel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblFluxPerPixel.UseCompatibleTextRendering = true;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Calibri", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.YellowGreen;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(3, 57);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label1.Size = new System.Drawing.Size(85, 18);
            this.label1.TabIndex = 284;
            this.label1.Text = "Hits/Pixel:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label1.UseCompatibleTextRendering = true;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("Calibri", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.YellowGreen;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(3, 39);
            this.label4.Name = "label4";
            this.label4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label4.Size = new System.Drawing.Size(85, 18);
            this.label4.TabIndex = 283;
            this.label4.Text = "Flux:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label4.UseCompatibleTextRendering = true;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Calibri", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.YellowGreen;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(3, 21);
            this.label3.Name = "label3";
            this.label3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label3.Size = new System.Drawing.Size(85, 18);
            this.label3.TabIndex = 282;
            this.label3.Text = "Y:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label3.UseCompatibleTextRendering = true;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Calibri", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.YellowGreen;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(3, 3);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label2.Size = new System.Drawing.Size(85, 18);
            this.label2.TabIndex = 281;
            this.label2.Text = "X:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label2.UseCompatibleTextRendering = true;
            // 
            // labFluxOnPixelValue
            // 
            this.labFluxOnPixelValue.BackColor = System.Drawing.Color.Transparent;
            this.labFluxOnPixelValue.Font = new System.Drawing.Font("Calibri", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labFluxOnPixelValue.ForeColor = System.Drawing.Color.YellowGreen;
            this.labFluxOnPixelValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labFluxOnPixelValue.Location = new System.Drawing.Point(88, 75);
            this.labFluxOnPixelValue.Name = "labFluxOnPixelValue";
            this.labFluxOnPixelValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labFluxOnPixelValue.Size = new System.Drawing.Size(100, 18);
            this.labFluxOnPixelValue.TabIndex = 280;
            this.labFluxOnPixelValue.Text = "0";
            this.labFluxOnPixelValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labFluxOnPixelValue.UseCompatibleTextRendering = true;
            // 
            // labCurrentXValue
            // 
            this.labCurrentXValue.BackColor = System.Drawing.Color.Transparent;
            this.labCurrentXValue.Font = new System.Drawing.Font("Calibri", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labCurrentXValue.ForeColor = System.Drawing.Color.YellowGreen;
            this.labCurrentXValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labCurrentXValue.Location = new System.Drawing.Point(88, 3);
            this.labCurrentXValue.Name = "labCurrentXValue";
            this.labCurrentXValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labCurrentXValue.Size = new System.Drawing.Size(100, 18);
            this.labCurrentXValue.TabIndex = 277;
            this.labCurrentXValue.Text = "0 mm";
            this.labCurrentXValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labCurrentXValue.UseCompatibleTextRendering = true;
            // 
            // labCurrentYValue
            // 
            this.labCurrentYValue.BackColor = System.Drawing.Color.Transparent;
            this.labCurrentYValue.Font = new System.Drawing.Font("Calibri", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labCurrentYValue.ForeColor = System.Drawing.Color.YellowGreen;
            this.labCurrentYValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labCurrentYValue.Location = new System.Drawing.Point(88, 21);
            this.labCurrentYValue.Name = "labCurrentYValue";
            this.labCurrentYValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labCurrentYValue.Size = new System.Drawing.Size(100, 18);
            this.labCurrentYValue.TabIndex = 278;
            this.labCurrentYValue.Text = "0 mm";
            this.labCurrentYValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labCurrentYValue.UseCompatibleTextRendering = true;
            // 
            // picHorizontal
            // 
            this.picHorizontal.BackColor = System.Drawing.Color.Transparent;
            this.picHorizontal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picHorizontal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picHorizontal.Location = new System.Drawing.Point(81, 1);
            this.picHorizontal.Name = "picHorizontal";
            this.picHorizontal.Size = new System.Drawing.Size(512, 60);
            this.picHorizontal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picHorizontal.TabIndex = 224;
            this.picHorizontal.TabStop = false;
            // 
            // picVertical
            // 
            this.picVertical.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picVertical.BackColor = System.Drawing.Color.Transparent;
            this.picVertical.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picVertical.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picVertical.Location = new System.Drawing.Point(603, 71);
            this.picVertical.Name = "picVertical";
            this.picVertical.Size = new System.Drawing.Size(60, 512);
            this.picVertical.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picVertical.TabIndex = 223;
            this.picVertical.TabStop = false;
            // 
            // picDisplay
            // 
            this.picDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picDisplay.BackColor = System.Drawing.Color.Transparent;
            this.picDisplay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picDisplay.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picDisplay.Location = new System.Drawing.Point(81, 71);
            this.picDisplay.MinimumSize = new System.Drawing.Size(240, 240);
            this.picDisplay.Name = "picDisplay";
            this.picDisplay.Size = new System.Drawing.Size(512, 512);
            this.picDisplay.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picDisplay.TabIndex = 222;
            this.picDisplay.TabStop = false;
            this.picDisplay.MouseEnter += new System.EventHandler(this.picDisplay_MouseEnter);
            this.picDisplay.MouseLeave += new System.EventHandler(this.picDisplay_MouseLeave);
            this.picDisplay.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picDisplay_MouseMove);
            this.picDisplay.Resize += new System.EventHandler(this.picDisplay_Resize);
            // 
            // ctr3DControl
            // 
            this.ctr3DControl.AggregationFactor = 4;
            this.ctr3DControl.BackColor = System.Drawing.Color.Black;
            this.ctr3DControl.BAxisIndicator = true;
            this.ctr3DControl.BBoundingBox = true;
            this.ctr3DControl.BDetectorOutline = true;
            this.ctr3DControl.CameraRotX = 45F;
            this.ctr3DControl.CameraRotY = 45F;
            this.ctr3DControl.CameraZoom = 4F;
            this.ctr3DControl.DisplayMode = CustomControls.DetectorOpenGL.DataDisplay.Lines;
            this.ctr3DControl.Location = new System.Drawing.Point(261, 308);
            this.ctr3DControl.Margin = new System.Windows.Forms.Padding(4);
            this.ctr3DControl.Name = "ctr3DControl";
            this.ctr3DControl.Size = new System.Drawing.Size(131, 184);
            this.ctr3DControl.TabIndex = 278;
            this.ctr3DControl.Visible = false;
            this.ctr3DControl.VSync = false;
            // 
            // rotatedLabel3
            // 
            this.rotatedLabel3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rotatedLabel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.rotatedLabel3.ForeColor = System.Drawing.Color.DarkGray;
            this.rotatedLabel3.Location = new System.Drawing.Point(7, 304);
            this.rotatedLabel3.Name = "rotatedLabel3";
            this.rotatedLabel3.RotateAngle = -90;
            this.rotatedLabel3.RotatedText = "Y (mm)";
            this.rotatedLabel3.Size = new System.Drawing.Size(14, 36);
            this.rotatedLabel3.TabIndex = 263;
            // 
            // ctlScaleY
            // 
            this.ctlScaleY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ctlScaleY.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.ctlScaleY.ForeColor = System.Drawing.Color.DarkGray;
            this.ctlScaleY.Location = new System.Drawing.Point(4, 59);
            this.ctlScaleY.Margin = new System.Windows.Forms.Padding(4);
            this.ctlScaleY.Name = "ctlScaleY";
            this.ctlScaleY.Size = new System.Drawing.Size(60, 535);
            this.ctlScaleY.TabIndex = 261;
            this.ctlScaleY.Y_Height = 512;
            this.ctlScaleY.Y_Value = 100D;
            // 
            // ctlScaleX
            // 
            this.ctlScaleX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlScaleX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.ctlScaleX.ForeColor = System.Drawing.Color.DarkGray;
            this.ctlScaleX.Location = new System.Drawing.Point(69, 585);
            this.ctlScaleX.Margin = new System.Windows.Forms.Padding(4);
            this.ctlScaleX.Name = "ctlScaleX";
            this.ctlScaleX.Size = new System.Drawing.Size(534, 66);
            this.ctlScaleX.TabIndex = 260;
            this.ctlScaleX.X_Value = 100D;
            this.ctlScaleX.X_Width = 512;
            // 
            // ctlScale
            // 
            this.ctlScale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlScale.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.ctlScale.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.ctlScale.ForeColor = System.Drawing.Color.DarkGray;
            this.ctlScale.Location = new System.Drawing.Point(669, 71);
            this.ctlScale.Margin = new System.Windows.Forms.Padding(4);
            this.ctlScale.MinimumSize = new System.Drawing.Size(62, 300);
            this.ctlScale.Name = "ctlScale";
            this.ctlScale.OpaqueLabels = true;
            this.ctlScale.Size = new System.Drawing.Size(62, 512);
            this.ctlScale.TabIndex = 255;
            this.ctlScale.Visible = false;
            // 
            // OCLDetectorImageContainer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ctr3DControl);
            this.Controls.Add(this.pnlvalues);
            this.Controls.Add(this.rotatedLabel3);
            this.Controls.Add(this.ctlScaleY);
            this.Controls.Add(this.ctlScaleX);
            this.Controls.Add(this.picHorizontal);
            this.Controls.Add(this.picVertical);
            this.Controls.Add(this.picDisplay);
            this.Controls.Add(this.ctlScale);
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.ForeColor = System.Drawing.Color.DarkGray;
            this.MinimumSize = new System.Drawing.Size(746, 651);
            this.Name = "OCLDetectorImageContainer";
            this.Size = new System.Drawing.Size(746, 651);
            this.pnlvalues.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picHorizontal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVertical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDisplay)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        internal System.Windows.Forms.PictureBox picHorizontal;
        internal System.Windows.Forms.PictureBox picVertical;
        internal System.Windows.Forms.PictureBox picDisplay;
        public FX64_Detector.FX64_HeatmapScale ctlScale;
        private TORDARIX_XScale ctlScaleX;
        private FX64_Detector.FX64_YScale ctlScaleY;
        private FX64_Detector.RotatedLabel rotatedLabel3;
        private System.Windows.Forms.Label labFluxValue;
        private System.Windows.Forms.Label labHitsOnPixelValue;
        private System.Windows.Forms.Panel pnlvalues;
        private System.Windows.Forms.Label labCurrentXValue;
        private System.Windows.Forms.Label labCurrentYValue;
        private System.Windows.Forms.Label lblFluxPerPixel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labFluxOnPixelValue;
        internal CustomControls.DetectorOpenGL ctr3DControl;
    }
}
