#region

using System.ComponentModel;
using System.Windows.Forms;
using ralneDex.Properties;
using ralneDex.FX64_Controls;

#endregion

namespace ralneDex
{
    public partial class FX64_BiconcaveLens
    {
        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        ///     true if managed resources should be disposed; otherwise, false.
        /// </param>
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
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtRadius1 = new FX64_NumericBox();
            this.txtRadius2 = new FX64_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtDiameter = new FX64_NumericBox();
            this.txtDistance = new FX64_NumericBox();
            this.lblErrors = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtRadius1
            // 
            this.txtRadius1.IsInteger = false;
            this.txtRadius1.Precision = 12;
            this.txtRadius1.MinValue = 0;
            this.txtRadius1.MaxValue = 0;
            this.txtRadius1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtRadius1.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius1.UseMinMaxValue = false;
            this.txtRadius1.StaticColor = false;
            this.txtRadius1.Value = 100;
            this.txtRadius1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtRadius1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRadius1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtRadius1.Location = new System.Drawing.Point(15, 106);
            this.txtRadius1.Name = "txtRadius1";
            this.txtRadius1.Size = new System.Drawing.Size(40, 28);
            this.txtRadius1.TabIndex = 36;
            this.txtRadius1.Text = "100.00";
            this.txtRadius1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius1.TextChanged += new System.EventHandler(this.txtRadius1_TextChanged);
            // 
            // txtRadius2
            // 
            this.txtRadius2.IsInteger = false;
            this.txtRadius2.Precision = 12;
            this.txtRadius2.MinValue = 0;
            this.txtRadius2.MaxValue = 0;
            this.txtRadius2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtRadius2.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius2.UseMinMaxValue = false;
            this.txtRadius2.StaticColor = false;
            this.txtRadius2.Value = 100;
            this.txtRadius2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtRadius2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius2.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRadius2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtRadius2.Location = new System.Drawing.Point(141, 106);
            this.txtRadius2.Name = "txtRadius2";
            this.txtRadius2.Size = new System.Drawing.Size(40, 28);
            this.txtRadius2.TabIndex = 35;
            this.txtRadius2.Text = "100.00";
            this.txtRadius2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius2.TextChanged += new System.EventHandler(this.txtRadius2_TextChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Location = new System.Drawing.Point(168, 9);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(210, 21);
            this.lblDimensions.TabIndex = 32;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // txtDiameter
            // 
            this.txtDiameter.IsInteger = false;
            this.txtDiameter.Precision = 12;
            this.txtDiameter.MinValue = 0;
            this.txtDiameter.MaxValue = 0;
            this.txtDiameter.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDiameter.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDiameter.UseMinMaxValue = false;
            this.txtDiameter.StaticColor = false;
            this.txtDiameter.Value = 100;
            this.txtDiameter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtDiameter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDiameter.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiameter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtDiameter.Location = new System.Drawing.Point(261, 106);
            this.txtDiameter.Name = "txtDiameter";
            this.txtDiameter.Size = new System.Drawing.Size(40, 28);
            this.txtDiameter.TabIndex = 34;
            this.txtDiameter.Text = "100.00";
            this.txtDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDiameter.TextChanged += new System.EventHandler(this.txtDiameter_TextChanged);
            // 
            // txtDistance
            // 
            this.txtDistance.IsInteger = false;
            this.txtDistance.Precision = 12;
            this.txtDistance.MinValue = 0;
            this.txtDistance.MaxValue = 0;
            this.txtDistance.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDistance.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDistance.UseMinMaxValue = false;
            this.txtDistance.StaticColor = false;
            this.txtDistance.Value = 100;
            this.txtDistance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtDistance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDistance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDistance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtDistance.Location = new System.Drawing.Point(78, 125);
            this.txtDistance.Name = "txtDistance";
            this.txtDistance.Size = new System.Drawing.Size(40, 28);
            this.txtDistance.TabIndex = 33;
            this.txtDistance.Text = "100.00";
            this.txtDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDistance.TextChanged += new System.EventHandler(this.txtDistance_TextChanged);
            // 
            // lblErrors
            // 
            this.lblErrors.AutoSize = true;
            this.lblErrors.BackColor = System.Drawing.Color.Transparent;
            this.lblErrors.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.lblErrors.ForeColor = System.Drawing.Color.Red;
            this.lblErrors.Location = new System.Drawing.Point(3, 188);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(52, 21);
            this.lblErrors.TabIndex = 40;
            this.lblErrors.Text = "Errors";
            // 
            // FX64_BiconcaveLens
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.Biconcave;
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.txtRadius1);
            this.Controls.Add(this.txtRadius2);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtDiameter);
            this.Controls.Add(this.txtDistance);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Name = "FX64_BiconcaveLens";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public FX64_NumericBox txtRadius1;
        public FX64_NumericBox txtRadius2;
        public FX64_NumericBox txtDiameter;
        public FX64_NumericBox txtDistance;
        private Label lblErrors;
        public Label lblDimensions;
    }
}
