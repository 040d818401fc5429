using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using OpticData;
using System.EnterpriseServices;
using ralneDex.FX64_Controls;
using iLLuminaCore;

namespace ralneDex
{
    public partial class frmSpectrumCreator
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSpectrumCreator));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cmdSwitch = new FX64_ButtonSmall();
            this.lblDisplayColor = new System.Windows.Forms.Label();
            this.lblOverrideColor = new FX64_StaticColorLabel();
            this.chkOverrideColor = new FX64_CheckBox();
            this.grpImport = new FX64_GroupBox();
            this.cmdImportFile = new FX64_ButtonMiddle();
            this.cmdImportClipboard = new FX64_ButtonMiddle();
            this.grpExport = new FX64_GroupBox();
            this.cmdExportFile = new FX64_ButtonMiddle();
            this.cmdExportClipboard = new FX64_ButtonMiddle();
            this.cmdCreateEmpty = new FX64_ButtonMiddle();
            this.lblStep = new System.Windows.Forms.Label();
            this.txtIncrement = new FX64_NumericBox();
            this.txtMaxWave = new FX64_NumericBox();
            this.txtName = new FX64_TextBox();
            this.fX64_Graph1 = new FX64_Graph();
            this.lblMaxWavelength = new System.Windows.Forms.Label();
            this.txtMinWave = new FX64_NumericBox();
            this.lblMinWave = new System.Windows.Forms.Label();
            this.cmdCancel = new FX64_ButtonMiddle();
            this.labGridIntensity = new System.Windows.Forms.Label();
            this.labGridWaveLength = new System.Windows.Forms.Label();
            this.dgvSpectrumWaves = new System.Windows.Forms.DataGridView();
            this.lengthDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.intensityDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fX64WaveBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cmdSave = new FX64_ButtonMiddle();
            this.grpImport.SuspendLayout();
            this.grpExport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSpectrumWaves)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fX64WaveBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdSwitch
            // 
            this.cmdSwitch.AutoSize = true;
            this.cmdSwitch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSwitch.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdSwitch.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.cmdSwitch.HoverImage_Dark = ralneDex.Properties.Resources.DarkOver;
            this.cmdSwitch.HoverImage_Light = ralneDex.Properties.Resources.LightOver;
            this.cmdSwitch.Image = ((System.Drawing.Image)(resources.GetObject("cmdSwitch.Image")));
            this.cmdSwitch.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdSwitch.Location = new System.Drawing.Point(536, 15);
            this.cmdSwitch.MaximumSize = new System.Drawing.Size(24, 24);
            this.cmdSwitch.MinimumSize = new System.Drawing.Size(24, 24);
            this.cmdSwitch.Name = "cmdSwitch";
            this.cmdSwitch.Selected = false;
            this.cmdSwitch.Size = new System.Drawing.Size(24, 24);
            this.cmdSwitch.StandardImage_Dark = ralneDex.Properties.Resources.DarkNormal;
            this.cmdSwitch.StandardImage_Light = ralneDex.Properties.Resources.LightNormal;
            this.cmdSwitch.SuppressInventorSelectSetChanges = true;
            this.cmdSwitch.TabIndex = 219;
            this.cmdSwitch.Text = "< >";
            this.cmdSwitch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdSwitch.Click += new System.EventHandler(this.cmdSwitch_Click);
            // 
            // lblDisplayColor
            // 
            this.lblDisplayColor.AutoSize = true;
            this.lblDisplayColor.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDisplayColor.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDisplayColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDisplayColor.Location = new System.Drawing.Point(36, 334);
            this.lblDisplayColor.Name = "lblDisplayColor";
            this.lblDisplayColor.Size = new System.Drawing.Size(69, 13);
            this.lblDisplayColor.TabIndex = 208;
            this.lblDisplayColor.Text = "Display Color";
            this.lblDisplayColor.Visible = false;
            // 
            // lblOverrideColor
            // 
            this.lblOverrideColor.BackColor = System.Drawing.Color.White;
            this.lblOverrideColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOverrideColor.Location = new System.Drawing.Point(155, 329);
            this.lblOverrideColor.Name = "lblOverrideColor";
            this.lblOverrideColor.Size = new System.Drawing.Size(24, 24);
            this.lblOverrideColor.StaticColor = true;
            this.lblOverrideColor.TabIndex = 207;
            this.lblOverrideColor.Click += new System.EventHandler(this.labOverrideColor_Click);
            // 
            // chkOverrideColor
            // 
            this.chkOverrideColor.AutoSize = true;
            this.chkOverrideColor.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkOverrideColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkOverrideColor.Location = new System.Drawing.Point(12, 330);
            this.chkOverrideColor.Name = "chkOverrideColor";
            this.chkOverrideColor.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkOverrideColor.Size = new System.Drawing.Size(94, 17);
            this.chkOverrideColor.TabIndex = 206;
            this.chkOverrideColor.Text = "Override Color";
            this.chkOverrideColor.UseVisualStyleBackColor = false;
            this.chkOverrideColor.CheckedChanged += new System.EventHandler(this.chkOverrideColor_CheckedChanged);
            // 
            // grpImport
            // 
            this.grpImport.BackColor = System.Drawing.Color.Transparent;
            this.grpImport.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpImport.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpImport.CaptionText = "Import";
            this.grpImport.Controls.Add(this.cmdImportFile);
            this.grpImport.Controls.Add(this.cmdImportClipboard);
            this.grpImport.ForeColor = System.Drawing.SystemColors.Control;
            this.grpImport.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpImport.Location = new System.Drawing.Point(8, 373);
            this.grpImport.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpImport.Name = "grpImport";
            this.grpImport.Size = new System.Drawing.Size(226, 64);
            this.grpImport.TabIndex = 139;
            // 
            // cmdImportFile
            // 
            this.cmdImportFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdImportFile.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdImportFile.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdImportFile.Image = ((System.Drawing.Image)(resources.GetObject("cmdImportFile.Image")));
            this.cmdImportFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdImportFile.Location = new System.Drawing.Point(120, 24);
            this.cmdImportFile.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdImportFile.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdImportFile.Name = "cmdImportFile";
            this.cmdImportFile.Selected = false;
            this.cmdImportFile.Size = new System.Drawing.Size(80, 24);
            this.cmdImportFile.SuppressInventorSelectSetChanges = true;
            this.cmdImportFile.TabIndex = 166;
            this.cmdImportFile.Text = "File";
            this.cmdImportFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdImportFile.Click += new System.EventHandler(this.cmdImportFile_Click);
            // 
            // cmdImportClipboard
            // 
            this.cmdImportClipboard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdImportClipboard.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdImportClipboard.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdImportClipboard.Image = ((System.Drawing.Image)(resources.GetObject("cmdImportClipboard.Image")));
            this.cmdImportClipboard.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdImportClipboard.Location = new System.Drawing.Point(19, 24);
            this.cmdImportClipboard.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdImportClipboard.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdImportClipboard.Name = "cmdImportClipboard";
            this.cmdImportClipboard.Selected = false;
            this.cmdImportClipboard.Size = new System.Drawing.Size(80, 24);
            this.cmdImportClipboard.SuppressInventorSelectSetChanges = true;
            this.cmdImportClipboard.TabIndex = 165;
            this.cmdImportClipboard.Text = "Clipboard";
            this.cmdImportClipboard.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdImportClipboard.Click += new System.EventHandler(this.cmdImportClipboard_Click);
            // 
            // grpExport
            // 
            this.grpExport.BackColor = System.Drawing.Color.Transparent;
            this.grpExport.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpExport.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpExport.CaptionText = "Export";
            this.grpExport.Controls.Add(this.cmdExportFile);
            this.grpExport.Controls.Add(this.cmdExportClipboard);
            this.grpExport.ForeColor = System.Drawing.SystemColors.Control;
            this.grpExport.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpExport.Location = new System.Drawing.Point(240, 373);
            this.grpExport.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpExport.Name = "grpExport";
            this.grpExport.Size = new System.Drawing.Size(226, 64);
            this.grpExport.TabIndex = 138;
            // 
            // cmdExportFile
            // 
            this.cmdExportFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdExportFile.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdExportFile.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdExportFile.Image = ((System.Drawing.Image)(resources.GetObject("cmdExportFile.Image")));
            this.cmdExportFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdExportFile.Location = new System.Drawing.Point(120, 24);
            this.cmdExportFile.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdExportFile.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdExportFile.Name = "cmdExportFile";
            this.cmdExportFile.Selected = false;
            this.cmdExportFile.Size = new System.Drawing.Size(80, 24);
            this.cmdExportFile.SuppressInventorSelectSetChanges = true;
            this.cmdExportFile.TabIndex = 168;
            this.cmdExportFile.Text = "File";
            this.cmdExportFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdExportFile.Click += new System.EventHandler(this.cmdExportFile_Click);
            // 
            // cmdExportClipboard
            // 
            this.cmdExportClipboard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdExportClipboard.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdExportClipboard.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdExportClipboard.Image = ((System.Drawing.Image)(resources.GetObject("cmdExportClipboard.Image")));
            this.cmdExportClipboard.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdExportClipboard.Location = new System.Drawing.Point(19, 24);
            this.cmdExportClipboard.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdExportClipboard.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdExportClipboard.Name = "cmdExportClipboard";
            this.cmdExportClipboard.Selected = false;
            this.cmdExportClipboard.Size = new System.Drawing.Size(80, 24);
            this.cmdExportClipboard.SuppressInventorSelectSetChanges = true;
            this.cmdExportClipboard.TabIndex = 167;
            this.cmdExportClipboard.Text = "Clipboard";
            this.cmdExportClipboard.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdExportClipboard.Click += new System.EventHandler(this.cmdExportClipboard_Click);
            // 
            // cmdCreateEmpty
            // 
            this.cmdCreateEmpty.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCreateEmpty.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCreateEmpty.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCreateEmpty.Image = ((System.Drawing.Image)(resources.GetObject("cmdCreateEmpty.Image")));
            this.cmdCreateEmpty.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdCreateEmpty.Location = new System.Drawing.Point(205, 329);
            this.cmdCreateEmpty.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCreateEmpty.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCreateEmpty.Name = "cmdCreateEmpty";
            this.cmdCreateEmpty.Selected = false;
            this.cmdCreateEmpty.Size = new System.Drawing.Size(80, 24);
            this.cmdCreateEmpty.SuppressInventorSelectSetChanges = true;
            this.cmdCreateEmpty.TabIndex = 138;
            this.cmdCreateEmpty.Text = "Initialize";
            this.cmdCreateEmpty.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCreateEmpty.Click += new System.EventHandler(this.cmdCreateEmpty_Click);
            // 
            // lblStep
            // 
            this.lblStep.AutoSize = true;
            this.lblStep.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStep.ForeColor = System.Drawing.SystemColors.Control;
            this.lblStep.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStep.Location = new System.Drawing.Point(370, 289);
            this.lblStep.Name = "lblStep";
            this.lblStep.Size = new System.Drawing.Size(28, 13);
            this.lblStep.TabIndex = 149;
            this.lblStep.Text = "Step";
            // 
            // txtIncrement
            // 
            this.txtIncrement.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtIncrement.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtIncrement.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtIncrement.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtIncrement.IsInteger = false;
            this.txtIncrement.Location = new System.Drawing.Point(417, 287);
            this.txtIncrement.MaxValue = 0D;
            this.txtIncrement.MinValue = 0D;
            this.txtIncrement.Name = "txtIncrement";
            this.txtIncrement.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtIncrement.Precision = 12;
            this.txtIncrement.Size = new System.Drawing.Size(40, 21);
            this.txtIncrement.StaticColor = false;
            this.txtIncrement.TabIndex = 143;
            this.txtIncrement.Text = "5";
            this.txtIncrement.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtIncrement.UseMinMaxValue = false;
            this.txtIncrement.Value = 5D;
            this.txtIncrement.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // txtMaxWave
            // 
            this.txtMaxWave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtMaxWave.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMaxWave.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaxWave.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtMaxWave.IsInteger = false;
            this.txtMaxWave.Location = new System.Drawing.Point(324, 287);
            this.txtMaxWave.MaxValue = 0D;
            this.txtMaxWave.MinValue = 0D;
            this.txtMaxWave.Name = "txtMaxWave";
            this.txtMaxWave.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtMaxWave.Precision = 12;
            this.txtMaxWave.Size = new System.Drawing.Size(40, 21);
            this.txtMaxWave.StaticColor = false;
            this.txtMaxWave.TabIndex = 141;
            this.txtMaxWave.Text = "780";
            this.txtMaxWave.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMaxWave.UseMinMaxValue = false;
            this.txtMaxWave.Value = 780D;
            this.txtMaxWave.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // txtName
            // 
            this.txtName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtName.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtName.ForeColor = System.Drawing.SystemColors.Control;
            this.txtName.Location = new System.Drawing.Point(8, 289);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(171, 21);
            this.txtName.TabIndex = 139;
            this.txtName.Text = "Component name";
            this.txtName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // fX64_Graph1
            // 
            this.fX64_Graph1.Location = new System.Drawing.Point(8, 11);
            this.fX64_Graph1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.fX64_Graph1.Name = "fX64_Graph1";
            this.fX64_Graph1.Size = new System.Drawing.Size(449, 259);
            this.fX64_Graph1.TabIndex = 163;
            // 
            // lblMaxWavelength
            // 
            this.lblMaxWavelength.AutoSize = true;
            this.lblMaxWavelength.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxWavelength.ForeColor = System.Drawing.SystemColors.Control;
            this.lblMaxWavelength.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMaxWavelength.Location = new System.Drawing.Point(291, 289);
            this.lblMaxWavelength.Name = "lblMaxWavelength";
            this.lblMaxWavelength.Size = new System.Drawing.Size(17, 13);
            this.lblMaxWavelength.TabIndex = 147;
            this.lblMaxWavelength.Text = "To";
            // 
            // txtMinWave
            // 
            this.txtMinWave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtMinWave.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMinWave.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMinWave.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtMinWave.IsInteger = false;
            this.txtMinWave.Location = new System.Drawing.Point(240, 287);
            this.txtMinWave.MaxValue = 0D;
            this.txtMinWave.MinValue = 0D;
            this.txtMinWave.Name = "txtMinWave";
            this.txtMinWave.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtMinWave.Precision = 12;
            this.txtMinWave.Size = new System.Drawing.Size(40, 21);
            this.txtMinWave.StaticColor = false;
            this.txtMinWave.TabIndex = 145;
            this.txtMinWave.Text = "380";
            this.txtMinWave.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMinWave.UseMinMaxValue = false;
            this.txtMinWave.Value = 380D;
            this.txtMinWave.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // lblMinWave
            // 
            this.lblMinWave.AutoSize = true;
            this.lblMinWave.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinWave.ForeColor = System.Drawing.SystemColors.Control;
            this.lblMinWave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMinWave.Location = new System.Drawing.Point(187, 289);
            this.lblMinWave.Name = "lblMinWave";
            this.lblMinWave.Size = new System.Drawing.Size(31, 13);
            this.lblMinWave.TabIndex = 146;
            this.lblMinWave.Text = "From";
            // 
            // cmdCancel
            // 
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdCancel.Location = new System.Drawing.Point(377, 329);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new System.Drawing.Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 155;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // labGridIntensity
            // 
            this.labGridIntensity.AutoSize = true;
            this.labGridIntensity.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labGridIntensity.ForeColor = System.Drawing.SystemColors.Control;
            this.labGridIntensity.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labGridIntensity.Location = new System.Drawing.Point(566, 17);
            this.labGridIntensity.Name = "labGridIntensity";
            this.labGridIntensity.Size = new System.Drawing.Size(49, 13);
            this.labGridIntensity.TabIndex = 153;
            this.labGridIntensity.Text = "Intensity";
            // 
            // labGridWaveLength
            // 
            this.labGridWaveLength.AutoSize = true;
            this.labGridWaveLength.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labGridWaveLength.ForeColor = System.Drawing.SystemColors.Control;
            this.labGridWaveLength.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labGridWaveLength.Location = new System.Drawing.Point(500, 17);
            this.labGridWaveLength.Name = "labGridWaveLength";
            this.labGridWaveLength.Size = new System.Drawing.Size(12, 13);
            this.labGridWaveLength.TabIndex = 152;
            this.labGridWaveLength.Text = "λ";
            // 
            // dgvSpectrumWaves
            // 
            this.dgvSpectrumWaves.AutoGenerateColumns = false;
            this.dgvSpectrumWaves.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.dgvSpectrumWaves.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvSpectrumWaves.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSpectrumWaves.ColumnHeadersVisible = false;
            this.dgvSpectrumWaves.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.lengthDataGridViewTextBoxColumn,
            this.intensityDataGridViewTextBoxColumn});
            this.dgvSpectrumWaves.DataSource = this.fX64WaveBindingSource;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSpectrumWaves.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSpectrumWaves.Location = new System.Drawing.Point(476, 42);
            this.dgvSpectrumWaves.Name = "dgvSpectrumWaves";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSpectrumWaves.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvSpectrumWaves.RowHeadersVisible = false;
            this.dgvSpectrumWaves.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgvSpectrumWaves.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvSpectrumWaves.Size = new System.Drawing.Size(182, 386);
            this.dgvSpectrumWaves.TabIndex = 151;
            this.dgvSpectrumWaves.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSpectrumWaves_CellEndEdit);
            // 
            // lengthDataGridViewTextBoxColumn
            // 
            this.lengthDataGridViewTextBoxColumn.DataPropertyName = "Length";
            this.lengthDataGridViewTextBoxColumn.HeaderText = "Wavelength";
            this.lengthDataGridViewTextBoxColumn.Name = "lengthDataGridViewTextBoxColumn";
            this.lengthDataGridViewTextBoxColumn.Width = 80;
            // 
            // intensityDataGridViewTextBoxColumn
            // 
            this.intensityDataGridViewTextBoxColumn.DataPropertyName = "Intensity";
            this.intensityDataGridViewTextBoxColumn.HeaderText = "Intensity";
            this.intensityDataGridViewTextBoxColumn.Name = "intensityDataGridViewTextBoxColumn";
            this.intensityDataGridViewTextBoxColumn.Width = 80;
            // 
            // fX64WaveBindingSource
            // 
            this.fX64WaveBindingSource.DataSource = typeof(OpticData.Wave);
            // 
            // cmdSave
            // 
            this.cmdSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSave.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdSave.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdSave.Image = ((System.Drawing.Image)(resources.GetObject("cmdSave.Image")));
            this.cmdSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdSave.Location = new System.Drawing.Point(291, 329);
            this.cmdSave.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdSave.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Selected = false;
            this.cmdSave.Size = new System.Drawing.Size(80, 24);
            this.cmdSave.SuppressInventorSelectSetChanges = true;
            this.cmdSave.TabIndex = 150;
            this.cmdSave.Text = "Save";
            this.cmdSave.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // frmSpectrumCreator
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.ClientSize = new System.Drawing.Size(657, 457);
            this.Controls.Add(this.cmdSwitch);
            this.Controls.Add(this.lblOverrideColor);
            this.Controls.Add(this.chkOverrideColor);
            this.Controls.Add(this.grpImport);
            this.Controls.Add(this.grpExport);
            this.Controls.Add(this.cmdCreateEmpty);
            this.Controls.Add(this.lblStep);
            this.Controls.Add(this.txtIncrement);
            this.Controls.Add(this.txtMaxWave);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.fX64_Graph1);
            this.Controls.Add(this.lblMaxWavelength);
            this.Controls.Add(this.txtMinWave);
            this.Controls.Add(this.lblMinWave);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.labGridIntensity);
            this.Controls.Add(this.labGridWaveLength);
            this.Controls.Add(this.dgvSpectrumWaves);
            this.Controls.Add(this.cmdSave);
            this.Controls.Add(this.lblDisplayColor);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Name = "frmSpectrumCreator";
            this.Opacity = 0.99999999999999989D;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Spectrum Creator";
            this.Load += new System.EventHandler(this.FX64_SpectrumCreator_Load);
            this.grpImport.ResumeLayout(false);
            this.grpExport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSpectrumWaves)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fX64WaveBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
