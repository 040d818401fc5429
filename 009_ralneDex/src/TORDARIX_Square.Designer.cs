namespace ralneDex
{
    partial class TORDARIX_Square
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtDepth = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.txtHeight = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.txtWidth = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.SuspendLayout();
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Location = new System.Drawing.Point(130, 0);
            this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(141, 13);
            this.lblDimensions.TabIndex = 21;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // txtDepth
            // 
            this.txtDepth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtDepth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDepth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDepth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.txtDepth.IsInteger = false;
            this.txtDepth.Location = new System.Drawing.Point(10, 27);
            this.txtDepth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDepth.MaxValue = 0D;
            this.txtDepth.MinValue = 0D;
            this.txtDepth.Name = "txtDepth";
            this.txtDepth.Precision = 12;
            this.txtDepth.Size = new System.Drawing.Size(40, 21);
            this.txtDepth.StaticColor = false;
            this.txtDepth.TabIndex = 1;
            this.txtDepth.Text = "100.00";
            this.txtDepth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDepth.UseMinMaxValue = false;
            this.txtDepth.Value = 10000D;
            this.txtDepth.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDepth.TextChanged += new System.EventHandler(this.txtDepth_TextChanged);
            // 
            // txtWidth
            // 
            this.txtWidth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWidth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.txtWidth.IsInteger = false;
            this.txtWidth.Location = new System.Drawing.Point(237, 27);
            this.txtWidth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtWidth.MaxValue = 0D;
            this.txtWidth.MinValue = 0D;
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Precision = 12;
            this.txtWidth.Size = new System.Drawing.Size(40, 21);
            this.txtWidth.StaticColor = false;
            this.txtWidth.TabIndex = 2;
            this.txtWidth.Text = "100.00";
            this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtWidth.UseMinMaxValue = false;
            this.txtWidth.Value = 10000D;
            this.txtWidth.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
            // 
            // txtHeight
            // 
            this.txtHeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHeight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHeight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.txtHeight.IsInteger = false;
            this.txtHeight.Location = new System.Drawing.Point(343, 114);
            this.txtHeight.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtHeight.MaxValue = 0D;
            this.txtHeight.MinValue = 0D;
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Precision = 12;
            this.txtHeight.Size = new System.Drawing.Size(40, 21);
            this.txtHeight.StaticColor = false;
            this.txtHeight.TabIndex = 3;
            this.txtHeight.Text = "100.00";
            this.txtHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHeight.UseMinMaxValue = false;
            this.txtHeight.Value = 10000D;
            this.txtHeight.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
            // 
            // TORDARIX_Square
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.GlasPlate;
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.txtHeight);
            this.Controls.Add(this.txtDepth);
            this.Controls.Add(this.lblDimensions);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximumSize = new System.Drawing.Size(396, 220);
            this.Name = "TORDARIX_Square";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtDepth;
        public System.Windows.Forms.Label lblDimensions;
        public ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtWidth;
        public ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtHeight;
    }
}
