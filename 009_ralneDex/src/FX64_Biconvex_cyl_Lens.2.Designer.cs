using ralneDex.FX64_Controls;

namespace ralneDex
{
    partial class FX64_Biconvex_cyl_Lens : FX64_Controls.FX64_UserControlMouseEvents
    {
        /// <summary> Required designer variable. </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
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
            this.txtRadius1 = new FX64_Controls.FX64_NumericBox();
            this.txtRadius2 = new FX64_Controls.FX64_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtDiameter = new FX64_Controls.FX64_NumericBox();
            this.txtDistance = new FX64_Controls.FX64_NumericBox();
            this.lblErrors = new System.Windows.Forms.Label();
            this.txtWidth = new FX64_Controls.FX64_NumericBox();
            this.SuspendLayout();
            // 
            // txtRadius1
            // 
            this.txtRadius1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtRadius1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRadius1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtRadius1.IsInteger = false;
            this.txtRadius1.Location = new System.Drawing.Point(23, 106);
            this.txtRadius1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtRadius1.MaxValue = 0D;
            this.txtRadius1.MinValue = 0D;
            this.txtRadius1.Name = "txtRadius1";
            this.txtRadius1.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius1.Precision = ((uint)(12u));
            this.txtRadius1.Size = new System.Drawing.Size(40, 28);
            this.txtRadius1.StaticColor = false;
            this.txtRadius1.TabIndex = 26;
            this.txtRadius1.Text = "10000";
            this.txtRadius1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius1.UseMinMaxValue = false;
            this.txtRadius1.Value = 10000D;
            this.txtRadius1.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtRadius1.TextChanged += new System.EventHandler(this.txtRadius1_TextChanged);
            // 
            // txtRadius2
            // 
            this.txtRadius2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtRadius2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius2.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRadius2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtRadius2.IsInteger = false;
            this.txtRadius2.Location = new System.Drawing.Point(119, 106);
            this.txtRadius2.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtRadius2.MaxValue = 0D;
            this.txtRadius2.MinValue = 0D;
            this.txtRadius2.Name = "txtRadius2";
            this.txtRadius2.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius2.Precision = ((uint)(12u));
            this.txtRadius2.Size = new System.Drawing.Size(40, 28);
            this.txtRadius2.StaticColor = false;
            this.txtRadius2.TabIndex = 25;
            this.txtRadius2.Text = "10000";
            this.txtRadius2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius2.UseMinMaxValue = false;
            this.txtRadius2.Value = 10000D;
            this.txtRadius2.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtRadius2.TextChanged += new System.EventHandler(this.txtRadius2_TextChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Location = new System.Drawing.Point(184, 197);
            this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(210, 21);
            this.lblDimensions.TabIndex = 21;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // txtDiameter
            // 
            this.txtDiameter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtDiameter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDiameter.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiameter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtDiameter.IsInteger = false;
            this.txtDiameter.Location = new System.Drawing.Point(348, 106);
            this.txtDiameter.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDiameter.MaxValue = 0D;
            this.txtDiameter.MinValue = 0D;
            this.txtDiameter.Name = "txtDiameter";
            this.txtDiameter.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDiameter.Precision = ((uint)(12u));
            this.txtDiameter.Size = new System.Drawing.Size(40, 28);
            this.txtDiameter.StaticColor = false;
            this.txtDiameter.TabIndex = 23;
            this.txtDiameter.Text = "10000";
            this.txtDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDiameter.UseMinMaxValue = false;
            this.txtDiameter.Value = 10000D;
            this.txtDiameter.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDiameter.TextChanged += new System.EventHandler(this.txtDiameter_TextChanged);
            // 
            // txtDistance
            // 
            this.txtDistance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtDistance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDistance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDistance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtDistance.IsInteger = false;
            this.txtDistance.Location = new System.Drawing.Point(71, 3);
            this.txtDistance.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDistance.MaxValue = 0D;
            this.txtDistance.MinValue = 0D;
            this.txtDistance.Name = "txtDistance";
            this.txtDistance.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDistance.Precision = ((uint)(12u));
            this.txtDistance.Size = new System.Drawing.Size(40, 28);
            this.txtDistance.StaticColor = false;
            this.txtDistance.TabIndex = 22;
            this.txtDistance.Text = "10000";
            this.txtDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDistance.UseMinMaxValue = false;
            this.txtDistance.Value = 10000D;
            this.txtDistance.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDistance.TextChanged += new System.EventHandler(this.txtDistance_TextChanged);
            // 
            // lblErrors
            // 
            this.lblErrors.AutoSize = true;
            this.lblErrors.BackColor = System.Drawing.Color.Transparent;
            this.lblErrors.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrors.ForeColor = System.Drawing.Color.Red;
            this.lblErrors.Location = new System.Drawing.Point(11, 199);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(52, 21);
            this.lblErrors.TabIndex = 41;
            this.lblErrors.Text = "Errors";
            // 
            // txtWidth
            // 
            this.txtWidth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWidth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtWidth.IsInteger = false;
            this.txtWidth.Location = new System.Drawing.Point(244, 3);
            this.txtWidth.MaxValue = 0D;
            this.txtWidth.MinValue = 0D;
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtWidth.Precision = ((uint)(12u));
            this.txtWidth.Size = new System.Drawing.Size(40, 28);
            this.txtWidth.StaticColor = false;
            this.txtWidth.TabIndex = 42;
            this.txtWidth.Text = "10000";
            this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtWidth.UseMinMaxValue = false;
            this.txtWidth.Value = 10000D;
            this.txtWidth.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
            // 
            // FX64_Biconvex_cyl_Lens
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.ZylinderLensBiconconvex;
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.txtRadius1);
            this.Controls.Add(this.txtRadius2);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtDiameter);
            this.Controls.Add(this.txtDistance);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximumSize = new System.Drawing.Size(396, 220);
            this.Name = "FX64_Biconvex_cyl_Lens";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        public FX64_NumericBox txtRadius1;
        public FX64_NumericBox txtRadius2;
        public System.Windows.Forms.Label lblDimensions;
        public FX64_NumericBox txtDiameter;
        public FX64_NumericBox txtDistance;
        private System.Windows.Forms.Label lblErrors;
        public FX64_NumericBox txtWidth;
    }
}
