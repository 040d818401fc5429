namespace ralneDex
{
    partial class FX64_XCube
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
            this.txtHeight = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtEdgeLength = new ralneDex.FX64_Controls.FX64_NumericBox();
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
            this.lblDimensions.Size = new System.Drawing.Size(130, 12);
            this.lblDimensions.TabIndex = 21;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // txtHeight
            // 
            this.txtHeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHeight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHeight.ForeColor = System.Drawing.SystemColors.Control;
            this.txtHeight.IsInteger = false;
            this.txtHeight.Location = new System.Drawing.Point(82, 23);
            this.txtHeight.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtHeight.MaxValue = 0D;
            this.txtHeight.MinValue = 0D;
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(40, 19);
            this.txtHeight.StaticColor = false;
            this.txtHeight.TabIndex = 22;
            this.txtHeight.Text = "100.00";
            this.txtHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHeight.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
            // 
            // txtEdgeLength
            // 
            this.txtEdgeLength.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtEdgeLength.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtEdgeLength.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEdgeLength.ForeColor = System.Drawing.SystemColors.Control;
            this.txtEdgeLength.IsInteger = false;
            this.txtEdgeLength.Location = new System.Drawing.Point(289, 23);
            this.txtEdgeLength.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtEdgeLength.MaxValue = 0D;
            this.txtEdgeLength.MinValue = 0D;
            this.txtEdgeLength.Name = "txtEdgeLength";
            this.txtEdgeLength.Size = new System.Drawing.Size(40, 19);
            this.txtEdgeLength.StaticColor = false;
            this.txtEdgeLength.TabIndex = 28;
            this.txtEdgeLength.Text = "100.00";
            this.txtEdgeLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtEdgeLength.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtEdgeLength.TextChanged += new System.EventHandler(this.txtEdgeLength_TextChanged);
            // 
            // FX64_XCube
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.XCube;
            this.Controls.Add(this.txtEdgeLength);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtHeight);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximumSize = new System.Drawing.Size(396, 220);
            this.Name = "FX64_XCube";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public ralneDex.FX64_Controls.FX64_NumericBox txtHeight;
        public System.Windows.Forms.Label lblDimensions;
        public ralneDex.FX64_Controls.FX64_NumericBox txtEdgeLength;
    }
}
