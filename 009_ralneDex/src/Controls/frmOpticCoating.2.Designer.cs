using System;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.FX64_Controls;

namespace ralneDex.Controls
{
    partial class frmOpticCoating
    {
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Panel pnlAdvancedCoatingOptions;
        private FX64_ComboBox cmbSelectedCoating;
        private FX64_RadioButton radAdvancedCoating;
        private System.Windows.Forms.Panel pnlSimpleCoatingOptions;
        private FX64_NumericBox txtTransmission;
        private FX64_NumericBox txtReflection;
        private System.Windows.Forms.Label label15;
        private FX64_NumericBox txtAbsorption;
        private System.Windows.Forms.Label label16;
        private FX64_RadioButton radSimpleCoating;
        private FX64_Graph coating;
        private FX64_RadioButton radTransmission;
        private FX64_RadioButton radAbsorption;
        private FX64_RadioButton radReflection;
        private System.Windows.Forms.Panel panel1;
        private FX64_ButtonSmall cmdDelete;
        private FX64_ButtonSmall cmdEdit;
        private FX64_ButtonSmall cmdNew;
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
            this.cmdDelete.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.cmdDelete.HoverImage_Dark = global::ralneDex.Properties.Resources.DarkOverDelete24x24;
            this.cmdDelete.HoverImage_Light = global::ralneDex.Properties.Resources.LightOverDelete24x24;
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Selected = false;
            this.cmdDelete.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalDelete24x24;
            this.cmdDelete.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalDelete24x24;
            this.cmdDelete.SuppressInventorSelectSetChanges = true;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // cmbSelectedCoating
            // 
            this.cmbSelectedCoating.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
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
            this.cmdEdit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.cmdEdit.HoverImage_Dark = global::ralneDex.Properties.Resources.DarkOverEdit24x24;
            this.cmdEdit.HoverImage_Light = global::ralneDex.Properties.Resources.LightOverEdit24x24;
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.Selected = false;
            this.cmdEdit.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalEdit24x24;
            this.cmdEdit.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalEdit24x24;
            this.cmdEdit.SuppressInventorSelectSetChanges = false;
            this.cmdEdit.Click += new System.EventHandler(this.cmdEdit_Click);
            // 
            // cmdNew
            // 
            resources.ApplyResources(this.cmdNew, "cmdNew");
            this.cmdNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdNew.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.cmdNew.HoverImage_Dark = global::ralneDex.Properties.Resources.DarkOverNew24x24;
            this.cmdNew.HoverImage_Light = global::ralneDex.Properties.Resources.LightOverNew24x24;
            this.cmdNew.Name = "cmdNew";
            this.cmdNew.Selected = false;
            this.cmdNew.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalNew24x24;
            this.cmdNew.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalNew24x24;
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
            this.txtTransmission.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtTransmission.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtTransmission, "txtTransmission");
            this.txtTransmission.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtTransmission.IsInteger = false;
            this.txtTransmission.MaxValue = 0D;
            this.txtTransmission.MinValue = 0D;
            this.txtTransmission.Name = "txtTransmission";
            this.txtTransmission.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtTransmission.Precision = ((byte)(12));
            this.txtTransmission.StaticColor = false;
            this.txtTransmission.UseMinMaxValue = false;
            this.txtTransmission.Value = 98.5D;
            this.txtTransmission.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PercentValue;
            this.txtTransmission.TextChanged += new System.EventHandler(this._TextChanged);
            // 
            // txtReflection
            // 
            this.txtReflection.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtReflection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtReflection, "txtReflection");
            this.txtReflection.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtReflection.IsInteger = false;
            this.txtReflection.MaxValue = 0D;
            this.txtReflection.MinValue = 0D;
            this.txtReflection.Name = "txtReflection";
            this.txtReflection.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtReflection.Precision = ((byte)(12));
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
            this.txtAbsorption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtAbsorption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtAbsorption, "txtAbsorption");
            this.txtAbsorption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtAbsorption.IsInteger = false;
            this.txtAbsorption.MaxValue = 0D;
            this.txtAbsorption.MinValue = 0D;
            this.txtAbsorption.Name = "txtAbsorption";
            this.txtAbsorption.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtAbsorption.Precision = ((byte)(12));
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
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.coating);
            this.Controls.Add(this.pnlAdvancedCoatingOptions);
            this.Controls.Add(this.radAdvancedCoating);
            this.Controls.Add(this.pnlSimpleCoatingOptions);
            this.Controls.Add(this.radSimpleCoating);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Name = "frmOpticCoating";
            this.Opacity = 0.99999999999999989D;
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
    }
}
