using System.Drawing;
using System.Windows.Forms;
using ralneDex.FX64_Controls;

namespace ralneDex
{
    partial class FX64_Grating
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FX64_Grating));
            this.txtHeight = new FX64_NumericBox();
            this.txtWidth = new FX64_NumericBox();
            this.lblDimensions = new Label();
            this.SuspendLayout();
            // 
            // txtHeight
            // 
            resources.ApplyResources(this.txtHeight, "txtHeight");
            this.txtHeight.BackColor = Color.FromArgb(68, 68, 68);
            this.txtHeight.BorderStyle = BorderStyle.FixedSingle;
            this.txtHeight.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtHeight.IsInteger = false;
            this.txtHeight.MaxValue = 0D;
            this.txtHeight.MinValue = 0D;
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtHeight.Precision = 12;
            this.txtHeight.StaticColor = false;
            this.txtHeight.UseMinMaxValue = false;
            this.txtHeight.Value = 100D;
            this.txtHeight.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
            // 
            // txtWidth
            // 
            resources.ApplyResources(this.txtWidth, "txtWidth");
            this.txtWidth.BackColor = Color.FromArgb(68, 68, 68);
            this.txtWidth.BorderStyle = BorderStyle.FixedSingle;
            this.txtWidth.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtWidth.IsInteger = false;
            this.txtWidth.MaxValue = 0D;
            this.txtWidth.MinValue = 0D;
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtWidth.Precision = 12;
            this.txtWidth.StaticColor = false;
            this.txtWidth.UseMinMaxValue = false;
            this.txtWidth.Value = 100D;
            this.txtWidth.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
            // 
            // lblDimensions
            // 
            resources.ApplyResources(this.lblDimensions, "lblDimensions");
            this.lblDimensions.BackColor = Color.Transparent;
            this.lblDimensions.ForeColor = SystemColors.Control;
            this.lblDimensions.Name = "lblDimensions";
            // 
            // FX64_Grating
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.Grating_Dark;
            this.Controls.Add(this.txtHeight);
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.lblDimensions);
            this.ForeColor = SystemColors.Control;
            this.MaximumSize = new Size(396, 220);
            this.Name = "FX64_Grating";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public FX64_NumericBox txtHeight;
        public FX64_NumericBox txtWidth;
        public Label lblDimensions;
    }
}
