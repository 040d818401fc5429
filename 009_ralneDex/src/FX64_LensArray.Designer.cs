namespace ralneDex
{
    partial class FX64_LensArray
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
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtHeight = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtWidth = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtDepth = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtRadius = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtCell = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblErrors = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Location = new System.Drawing.Point(244, 12);
            this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(141, 13);
            this.lblDimensions.TabIndex = 21;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // txtHeight
            // 
            this.txtHeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHeight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHeight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtHeight.IsInteger = false;
            this.txtHeight.Location = new System.Drawing.Point(295, 114);
            this.txtHeight.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtHeight.MaxValue = 0D;
            this.txtHeight.MinValue = 0D;
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtHeight.Precision = ((uint)(12u));
            this.txtHeight.Size = new System.Drawing.Size(40, 21);
            this.txtHeight.StaticColor = false;
            this.txtHeight.TabIndex = 3;
            this.txtHeight.Text = "10000";
            this.txtHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHeight.UseMinMaxValue = false;
            this.txtHeight.Value = 10000D;
            this.txtHeight.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
            // 
            // txtWidth
            // 
            this.txtWidth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWidth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtWidth.IsInteger = false;
            this.txtWidth.Location = new System.Drawing.Point(205, 32);
            this.txtWidth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtWidth.MaxValue = 0D;
            this.txtWidth.MinValue = 0D;
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtWidth.Precision = ((uint)(12u));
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
            // txtDepth
            // 
            this.txtDepth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtDepth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDepth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDepth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtDepth.IsInteger = false;
            this.txtDepth.Location = new System.Drawing.Point(99, 32);
            this.txtDepth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDepth.MaxValue = 0D;
            this.txtDepth.MinValue = 0D;
            this.txtDepth.Name = "txtDepth";
            this.txtDepth.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDepth.Precision = ((uint)(12u));
            this.txtDepth.Size = new System.Drawing.Size(40, 21);
            this.txtDepth.StaticColor = false;
            this.txtDepth.TabIndex = 1;
            this.txtDepth.Text = "10000";
            this.txtDepth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDepth.UseMinMaxValue = false;
            this.txtDepth.Value = 10000D;
            this.txtDepth.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDepth.TextChanged += new System.EventHandler(this.txtDepth_TextChanged);
            // 
            // txtRadius
            // 
            this.txtRadius.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRadius.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtRadius.IsInteger = false;
            this.txtRadius.Location = new System.Drawing.Point(43, 102);
            this.txtRadius.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtRadius.MaxValue = 0D;
            this.txtRadius.MinValue = 0D;
            this.txtRadius.Name = "txtRadius";
            this.txtRadius.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius.Precision = ((uint)(12u));
            this.txtRadius.Size = new System.Drawing.Size(40, 21);
            this.txtRadius.StaticColor = false;
            this.txtRadius.TabIndex = 22;
            this.txtRadius.Text = "10000";
            this.txtRadius.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius.UseMinMaxValue = false;
            this.txtRadius.Value = 10000D;
            this.txtRadius.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtRadius.TextChanged += new System.EventHandler(this.txtRadius_TextChanged);
            // 
            // txtCell
            // 
            this.txtCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtCell.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCell.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCell.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtCell.IsInteger = false;
            this.txtCell.Location = new System.Drawing.Point(165, 72);
            this.txtCell.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtCell.MaxValue = 0D;
            this.txtCell.MinValue = 0D;
            this.txtCell.Name = "txtCell";
            this.txtCell.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtCell.Precision = ((uint)(12u));
            this.txtCell.Size = new System.Drawing.Size(40, 21);
            this.txtCell.StaticColor = false;
            this.txtCell.TabIndex = 25;
            this.txtCell.Text = "10000";
            this.txtCell.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtCell.UseMinMaxValue = false;
            this.txtCell.Value = 10000D;
            this.txtCell.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtCell.TextChanged += new System.EventHandler(this.txtColumn_TextChanged);
            // 
            // lblErrors
            // 
            this.lblErrors.AutoSize = true;
            this.lblErrors.BackColor = System.Drawing.Color.Transparent;
            this.lblErrors.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.lblErrors.ForeColor = System.Drawing.Color.Red;
            this.lblErrors.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblErrors.Location = new System.Drawing.Point(12, 195);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(35, 13);
            this.lblErrors.TabIndex = 41;
            this.lblErrors.Text = "Errors";
            // 
            // FX64_LensArray
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.lensarray_light;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.txtCell);
            this.Controls.Add(this.txtRadius);
            this.Controls.Add(this.txtHeight);
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtDepth);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximumSize = new System.Drawing.Size(396, 220);
            this.Name = "FX64_LensArray";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public ralneDex.FX64_Controls.FX64_NumericBox txtDepth;
        public System.Windows.Forms.Label lblDimensions;
        public ralneDex.FX64_Controls.FX64_NumericBox txtWidth;
        public ralneDex.FX64_Controls.FX64_NumericBox txtHeight;
        public ralneDex.FX64_Controls.FX64_NumericBox txtRadius;
        public ralneDex.FX64_Controls.FX64_NumericBox txtCell;
        private System.Windows.Forms.Label lblErrors;
    }
}
