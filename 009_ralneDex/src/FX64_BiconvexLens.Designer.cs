namespace ralneDex
{
    partial class FX64_BiconvexLens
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
            this.txtRadius1 = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtRadius2 = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtDiameter = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtDistance = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblErrors = new System.Windows.Forms.Label();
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
            this.txtRadius1.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius1.Precision = 12;
            this.txtRadius1.Size = new System.Drawing.Size(40, 28);
            this.txtRadius1.StaticColor = false;
            this.txtRadius1.TabIndex = 26;
            this.txtRadius1.Text = "100.00";
            this.txtRadius1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius1.UseMinMaxValue = false;
            this.txtRadius1.Value = 100D;
            this.txtRadius1.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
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
            this.txtRadius2.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius2.Precision = 12;
            this.txtRadius2.Size = new System.Drawing.Size(40, 28);
            this.txtRadius2.StaticColor = false;
            this.txtRadius2.TabIndex = 25;
            this.txtRadius2.Text = "100.00";
            this.txtRadius2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius2.UseMinMaxValue = false;
            this.txtRadius2.Value = 100D;
            this.txtRadius2.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtRadius2.TextChanged += new System.EventHandler(this.txtRadius2_TextChanged);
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
            this.txtDiameter.Location = new System.Drawing.Point(260, 106);
            this.txtDiameter.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDiameter.MaxValue = 0D;
            this.txtDiameter.MinValue = 0D;
            this.txtDiameter.Name = "txtDiameter";
            this.txtDiameter.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDiameter.Precision = 12;
            this.txtDiameter.Size = new System.Drawing.Size(40, 28);
            this.txtDiameter.StaticColor = false;
            this.txtDiameter.TabIndex = 23;
            this.txtDiameter.Text = "100.00";
            this.txtDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDiameter.UseMinMaxValue = false;
            this.txtDiameter.Value = 100D;
            this.txtDiameter.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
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
            this.txtDistance.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDistance.Precision = 12;
            this.txtDistance.Size = new System.Drawing.Size(40, 28);
            this.txtDistance.StaticColor = false;
            this.txtDistance.TabIndex = 22;
            this.txtDistance.Text = "100.00";
            this.txtDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDistance.UseMinMaxValue = false;
            this.txtDistance.Value = 100D;
            this.txtDistance.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDistance.TextChanged += new System.EventHandler(this.txtDistance_TextChanged);
            //
            // lblErrors
            //
            this.lblErrors.AutoSize = true;
            this.lblErrors.BackColor = System.Drawing.Color.Transparent;
            this.lblErrors.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrors.ForeColor = System.Drawing.Color.Red;
            this.lblErrors.Location = new System.Drawing.Point(8, 197);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(52, 21);
            this.lblErrors.TabIndex = 41;
            this.lblErrors.Text = "Errors";
            //
            // FX64_BiconvexLens
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.Biconvex;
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
            this.Name = "FX64_BiconvexLens";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public FX64_Controls.FX64_NumericBox txtRadius1;
        public FX64_Controls.FX64_NumericBox txtRadius2;
        public System.Windows.Forms.Label lblDimensions;
        public FX64_Controls.FX64_NumericBox txtDiameter;
        public FX64_Controls.FX64_NumericBox txtDistance;
        private System.Windows.Forms.Label lblErrors;




    }
}
