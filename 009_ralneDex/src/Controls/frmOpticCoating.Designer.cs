namespace ralneDex.Controls
{
    partial class frmOpticCoating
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOpticCoating));
            this.panel1 = new System.Windows.Forms.Panel();
            this.radTransmission = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.radAbsorption = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.radReflection = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.pnlAdvancedCoatingOptions = new System.Windows.Forms.Panel();
            this.cmdDelete = new ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.cmbSelectedCoating = new ralneDex.FX64_Controls.FX64_ComboBox(this.components);
            this.cmdEdit = new ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.cmdNew = new ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.label17 = new System.Windows.Forms.Label();
            this.pnlSimpleCoatingOptions = new System.Windows.Forms.Panel();
            this.txtTransmission = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtReflection = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtAbsorption = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.label16 = new System.Windows.Forms.Label();
            this.coating = new ralneDex.FX64_Controls.FX64_Graph();
            this.radAdvancedCoating = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.radSimpleCoating = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.panel1.SuspendLayout();
            this.pnlAdvancedCoatingOptions.SuspendLayout();
            this.pnlSimpleCoatingOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radTransmission);
            this.panel1.Controls.Add(this.radAbsorption);
            this.panel1.Controls.Add(this.radReflection);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // radTransmission
            // 
            resources.ApplyResources(this.radTransmission, "radTransmission");
            this.radTransmission.Name = "radTransmission";
            this.radTransmission.UseVisualStyleBackColor = true;
            this.radTransmission.CheckedChanged += new System.EventHandler(this.radReflection_CheckedChanged);
            // 
            // radAbsorption
            // 
            resources.ApplyResources(this.radAbsorption, "radAbsorption");
            this.radAbsorption.Name = "radAbsorption";
            this.radAbsorption.UseVisualStyleBackColor = true;
            this.radAbsorption.CheckedChanged += new System.EventHandler(this.radReflection_CheckedChanged);
            // 
            // radReflection
            // 
            resources.ApplyResources(this.radReflection, "radReflection");
            this.radReflection.Checked = true;
            this.radReflection.Name = "radReflection";
            this.radReflection.TabStop = true;
            this.radReflection.UseVisualStyleBackColor = true;
            this.radReflection.CheckedChanged += new System.EventHandler(this.radReflection_CheckedChanged);
            // 
            // pnlAdvancedCoatingOptions
            // 
            this.pnlAdvancedCoatingOptions.Controls.Add(this.cmdDelete);
            this.pnlAdvancedCoatingOptions.Controls.Add(this.cmbSelectedCoating);
            this.pnlAdvancedCoatingOptions.Controls.Add(this.cmdEdit);
            this.pnlAdvancedCoatingOptions.Controls.Add(this.cmdNew);
            resources.ApplyResources(this.pnlAdvancedCoatingOptions, "pnlAdvancedCoatingOptions");
            this.pnlAdvancedCoatingOptions.Name = "pnlAdvancedCoatingOptions";
            // 
            // cmdDelete
            // 
            resources.ApplyResources(this.cmdDelete, "cmdDelete");
            this.cmdDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDelete.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdDelete.HoverImage_Dark = ralneDex.Properties.Resources.DarkOverDelete24x24;
            this.cmdDelete.HoverImage_Light = ralneDex.Properties.Resources.LightOverDelete24x24;
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Selected = false;
            this.cmdDelete.StandardImage_Dark = ralneDex.Properties.Resources.DarkNormalDelete24x24;
            this.cmdDelete.StandardImage_Light = ralneDex.Properties.Resources.LightNormalDelete24x24;
            this.cmdDelete.SuppressInventorSelectSetChanges = true;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // cmbSelectedCoating
            // 
            this.cmbSelectedCoating.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.cmbSelectedCoating.DropDownHeight = 200;
            this.cmbSelectedCoating.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbSelectedCoating, "cmbSelectedCoating");
            this.cmbSelectedCoating.ForeColor = System.Drawing.SystemColors.Control;
            this.cmbSelectedCoating.FormattingEnabled = true;
            this.cmbSelectedCoating.Name = "cmbSelectedCoating";
            this.cmbSelectedCoating.SelectedIndexChanged += new System.EventHandler(this.cmbSelectedCoating_SelectedIndexChanged);
            // 
            // cmdEdit
            // 
            resources.ApplyResources(this.cmdEdit, "cmdEdit");
            this.cmdEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdEdit.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdEdit.HoverImage_Dark = ralneDex.Properties.Resources.DarkOverEdit24x24;
            this.cmdEdit.HoverImage_Light = ralneDex.Properties.Resources.LightOverEdit24x24;
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.Selected = false;
            this.cmdEdit.StandardImage_Dark = ralneDex.Properties.Resources.DarkNormalEdit24x24;
            this.cmdEdit.StandardImage_Light = ralneDex.Properties.Resources.LightNormalEdit24x24;
            this.cmdEdit.SuppressInventorSelectSetChanges = false;
            this.cmdEdit.Click += new System.EventHandler(this.cmdEdit_Click);
            // 
            // cmdNew
            // 
            resources.ApplyResources(this.cmdNew, "cmdNew");
            this.cmdNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdNew.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdNew.HoverImage_Dark = ralneDex.Properties.Resources.DarkOverNew24x24;
            this.cmdNew.HoverImage_Light = ralneDex.Properties.Resources.LightOverNew24x24;
            this.cmdNew.Name = "cmdNew";
            this.cmdNew.Selected = false;
            this.cmdNew.StandardImage_Dark = ralneDex.Properties.Resources.DarkNormalNew24x24;
            this.cmdNew.StandardImage_Light = ralneDex.Properties.Resources.LightNormalNew24x24;
            this.cmdNew.SuppressInventorSelectSetChanges = true;
            this.cmdNew.Click += new System.EventHandler(this.cmdNew_Click);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // pnlSimpleCoatingOptions
            // 
            this.pnlSimpleCoatingOptions.Controls.Add(this.label17);
            this.pnlSimpleCoatingOptions.Controls.Add(this.txtTransmission);
            this.pnlSimpleCoatingOptions.Controls.Add(this.txtReflection);
            this.pnlSimpleCoatingOptions.Controls.Add(this.label15);
            this.pnlSimpleCoatingOptions.Controls.Add(this.txtAbsorption);
            this.pnlSimpleCoatingOptions.Controls.Add(this.label16);
            resources.ApplyResources(this.pnlSimpleCoatingOptions, "pnlSimpleCoatingOptions");
            this.pnlSimpleCoatingOptions.Name = "pnlSimpleCoatingOptions";
            // 
            // txtTransmission
            // 
            this.txtTransmission.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtTransmission.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtTransmission, "txtTransmission");
            this.txtTransmission.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtTransmission.IsInteger = false;
            this.txtTransmission.MaxValue = 0D;
            this.txtTransmission.MinValue = 0D;
            this.txtTransmission.Name = "txtTransmission";
            this.txtTransmission.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtTransmission.Precision = 12;
            this.txtTransmission.StaticColor = false;
            this.txtTransmission.UseMinMaxValue = false;
            this.txtTransmission.Value = 98.5D;
            this.txtTransmission.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PercentValue;
            this.txtTransmission.TextChanged += new System.EventHandler(this._TextChanged);
            // 
            // txtReflection
            // 
            this.txtReflection.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtReflection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtReflection, "txtReflection");
            this.txtReflection.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtReflection.IsInteger = false;
            this.txtReflection.MaxValue = 0D;
            this.txtReflection.MinValue = 0D;
            this.txtReflection.Name = "txtReflection";
            this.txtReflection.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtReflection.Precision = 12;
            this.txtReflection.StaticColor = false;
            this.txtReflection.UseMinMaxValue = false;
            this.txtReflection.Value = 1.5D;
            this.txtReflection.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PercentValue;
            this.txtReflection.TextChanged += new System.EventHandler(this._TextChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // txtAbsorption
            // 
            this.txtAbsorption.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtAbsorption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtAbsorption, "txtAbsorption");
            this.txtAbsorption.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtAbsorption.IsInteger = false;
            this.txtAbsorption.MaxValue = 0D;
            this.txtAbsorption.MinValue = 0D;
            this.txtAbsorption.Name = "txtAbsorption";
            this.txtAbsorption.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtAbsorption.Precision = 12;
            this.txtAbsorption.ReadOnly = true;
            this.txtAbsorption.StaticColor = false;
            this.txtAbsorption.UseMinMaxValue = false;
            this.txtAbsorption.Value = 0D;
            this.txtAbsorption.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PercentValue;
            this.txtAbsorption.TextChanged += new System.EventHandler(this._TextChanged);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // coating
            // 
            resources.ApplyResources(this.coating, "coating");
            this.coating.Name = "coating";
            // 
            // radAdvancedCoating
            // 
            resources.ApplyResources(this.radAdvancedCoating, "radAdvancedCoating");
            this.radAdvancedCoating.Name = "radAdvancedCoating";
            this.radAdvancedCoating.UseVisualStyleBackColor = true;
            this.radAdvancedCoating.CheckedChanged += new System.EventHandler(this.radCoating_CheckedChanged);
            // 
            // radSimpleCoating
            // 
            resources.ApplyResources(this.radSimpleCoating, "radSimpleCoating");
            this.radSimpleCoating.Name = "radSimpleCoating";
            this.radSimpleCoating.UseVisualStyleBackColor = true;
            this.radSimpleCoating.CheckedChanged += new System.EventHandler(this.radCoating_CheckedChanged);
            // 
            // frmOpticCoating
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.coating);
            this.Controls.Add(this.pnlAdvancedCoatingOptions);
            this.Controls.Add(this.radAdvancedCoating);
            this.Controls.Add(this.pnlSimpleCoatingOptions);
            this.Controls.Add(this.radSimpleCoating);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Name = "frmOpticCoating";
            this.Opacity = 0.9999999999999999D;
            this.Load += new System.EventHandler(this.FX64_OpticCoatingControl_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlAdvancedCoatingOptions.ResumeLayout(false);
            this.pnlAdvancedCoatingOptions.PerformLayout();
            this.pnlSimpleCoatingOptions.ResumeLayout(false);
            this.pnlSimpleCoatingOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Panel pnlAdvancedCoatingOptions;
        private ralneDex.FX64_Controls.FX64_ComboBox cmbSelectedCoating;
        private ralneDex.FX64_Controls.FX64_RadioButton radAdvancedCoating;
        private System.Windows.Forms.Panel pnlSimpleCoatingOptions;
        private ralneDex.FX64_Controls.FX64_NumericBox txtTransmission;
        private ralneDex.FX64_Controls.FX64_NumericBox txtReflection;
        private System.Windows.Forms.Label label15;
        private ralneDex.FX64_Controls.FX64_NumericBox txtAbsorption;
        private System.Windows.Forms.Label label16;
        private ralneDex.FX64_Controls.FX64_RadioButton radSimpleCoating;
        private ralneDex.FX64_Controls.FX64_Graph coating;
        private ralneDex.FX64_Controls.FX64_RadioButton radTransmission;
        private ralneDex.FX64_Controls.FX64_RadioButton radAbsorption;
        private ralneDex.FX64_Controls.FX64_RadioButton radReflection;
        private System.Windows.Forms.Panel panel1;
        private ralneDex.FX64_Controls.FX64_ButtonSmall cmdDelete;
        private ralneDex.FX64_Controls.FX64_ButtonSmall cmdEdit;
        private ralneDex.FX64_Controls.FX64_ButtonSmall cmdNew;
    }
}
