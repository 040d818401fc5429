namespace ralneDex
{
    partial class FX64_ImageLightSource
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtWidth = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtHeight = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.pnlImage = new System.Windows.Forms.Panel();
            this.cmdImage = new System.Windows.Forms.Button();
            this.txtImgPath = new System.Windows.Forms.TextBox();
            this.numPixelSize = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblHeight = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtWidth
            // 
            this.txtWidth.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWidth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtWidth.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtWidth.IsInteger = false;
            this.txtWidth.Location = new System.Drawing.Point(88, 62);
            this.txtWidth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtWidth.MaxValue = 0D;
            this.txtWidth.MinValue = 0D;
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtWidth.Precision = 4;
            this.txtWidth.Size = new System.Drawing.Size(40, 21);
            this.txtWidth.StaticColor = false;
            this.txtWidth.TabIndex = 2;
            this.txtWidth.Text = "10000";
            this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtWidth.UseMinMaxValue = false;
            this.txtWidth.Value = 10000D;
            this.txtWidth.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
            // 
            // txtHeight
            // 
            this.txtHeight.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHeight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHeight.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtHeight.IsInteger = false;
            this.txtHeight.Location = new System.Drawing.Point(88, 89);
            this.txtHeight.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtHeight.MaxValue = 0D;
            this.txtHeight.MinValue = 0D;
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtHeight.Precision = 4;
            this.txtHeight.Size = new System.Drawing.Size(40, 21);
            this.txtHeight.StaticColor = false;
            this.txtHeight.TabIndex = 22;
            this.txtHeight.Text = "10000";
            this.txtHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHeight.UseMinMaxValue = false;
            this.txtHeight.Value = 10000D;
            this.txtHeight.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
            // 
            // pnlImage
            // 
            this.pnlImage.BackColor = System.Drawing.Color.Transparent;
            this.pnlImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pnlImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlImage.Location = new System.Drawing.Point(184, 33);
            this.pnlImage.Name = "pnlImage";
            this.pnlImage.Size = new System.Drawing.Size(180, 180);
            this.pnlImage.TabIndex = 24;
            this.pnlImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdImage_MouseDown);
            // 
            // cmdImage
            // 
            this.cmdImage.Location = new System.Drawing.Point(367, 4);
            this.cmdImage.Name = "cmdImage";
            this.cmdImage.Size = new System.Drawing.Size(24, 24);
            this.cmdImage.TabIndex = 25;
            this.cmdImage.Text = "...";
            this.cmdImage.UseVisualStyleBackColor = true;
            this.cmdImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdImage_MouseDown);
            // 
            // txtImgPath
            // 
            this.txtImgPath.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtImgPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtImgPath.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtImgPath.ForeColor = System.Drawing.SystemColors.Control;
            this.txtImgPath.Location = new System.Drawing.Point(14, 6);
            this.txtImgPath.Name = "txtImgPath";
            this.txtImgPath.ReadOnly = true;
            this.txtImgPath.Size = new System.Drawing.Size(350, 21);
            this.txtImgPath.TabIndex = 211;
            this.txtImgPath.Text = "no file selected";
            // 
            // numPixelSize
            // 
            this.numPixelSize.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.numPixelSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numPixelSize.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numPixelSize.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.numPixelSize.IsInteger = false;
            this.numPixelSize.Location = new System.Drawing.Point(88, 35);
            this.numPixelSize.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.numPixelSize.MaxValue = 0D;
            this.numPixelSize.MinValue = 0D;
            this.numPixelSize.Name = "numPixelSize";
            this.numPixelSize.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.numPixelSize.Precision = 4;
            this.numPixelSize.Size = new System.Drawing.Size(40, 21);
            this.numPixelSize.StaticColor = false;
            this.numPixelSize.TabIndex = 212;
            this.numPixelSize.Text = "1";
            this.numPixelSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numPixelSize.UseMinMaxValue = false;
            this.numPixelSize.Value = 1D;
            this.numPixelSize.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.numPixelSize.TextChanged += new System.EventHandler(this.numPixelSize_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.label1.Location = new System.Drawing.Point(14, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 213;
            this.label1.Text = "Pixel Size";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.label2.Location = new System.Drawing.Point(130, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(25, 13);
            this.label2.TabIndex = 214;
            this.label2.Text = "mm";
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.BackColor = System.Drawing.Color.Transparent;
            this.lblWidth.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.lblWidth.Location = new System.Drawing.Point(14, 63);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(36, 13);
            this.lblWidth.TabIndex = 215;
            this.lblWidth.Text = "Width";
            // 
            // lblHeight
            // 
            this.lblHeight.AutoSize = true;
            this.lblHeight.BackColor = System.Drawing.Color.Transparent;
            this.lblHeight.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.lblHeight.Location = new System.Drawing.Point(14, 90);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new System.Drawing.Size(38, 13);
            this.lblHeight.TabIndex = 216;
            this.lblHeight.Text = "Height";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.label5.Location = new System.Drawing.Point(130, 65);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(21, 13);
            this.label5.TabIndex = 217;
            this.label5.Text = "cm";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.label6.Location = new System.Drawing.Point(130, 93);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(21, 13);
            this.label6.TabIndex = 218;
            this.label6.Text = "cm";
            // 
            // FX64_ImageLightSource
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.blank;
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lblHeight);
            this.Controls.Add(this.lblWidth);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numPixelSize);
            this.Controls.Add(this.txtImgPath);
            this.Controls.Add(this.cmdImage);
            this.Controls.Add(this.pnlImage);
            this.Controls.Add(this.txtHeight);
            this.Controls.Add(this.txtWidth);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximumSize = new System.Drawing.Size(396, 220);
            this.Name = "FX64_ImageLightSource";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public ralneDex.FX64_Controls.FX64_NumericBox txtWidth;
        public ralneDex.FX64_Controls.FX64_NumericBox txtHeight;
        private System.Windows.Forms.Panel pnlImage;
        private System.Windows.Forms.Button cmdImage;
        public System.Windows.Forms.TextBox txtImgPath;
        public ralneDex.FX64_Controls.FX64_NumericBox numPixelSize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
    }
}
