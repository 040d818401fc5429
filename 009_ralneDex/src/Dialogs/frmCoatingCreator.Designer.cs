namespace ralneDex.Dialogs
{
    partial class frmCoatingCreator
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCoatingCreator));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cmdDown = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonSmall();
            this.cmdUp = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonSmall();
            this.lblOverrideColor = new ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel();
            this.chkOverrideColor = new ralneDex.TORDARIX_Controls.TORDARIX_CheckBox();
            this.grpPropertySelection = new ralneDex.TORDARIX_Controls.TORDARIX_GroupBox();
            this.cmdSwitch = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonSmall();
            this.cmbColumn1 = new ralneDex.TORDARIX_Controls.TORDARIX_ComboBox(this.components);
            this.cmbColumn2 = new ralneDex.TORDARIX_Controls.TORDARIX_ComboBox(this.components);
            this.grpImport = new ralneDex.TORDARIX_Controls.TORDARIX_GroupBox();
            this.cmdImportFile = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.cmdImportClipboard = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.grpExport = new ralneDex.TORDARIX_Controls.TORDARIX_GroupBox();
            this.cmdExportFile = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.cmdExportClipboard = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.cmdCreateEmpty = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.lblStep = new System.Windows.Forms.Label();
            this.txtIncrement = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.txtMaxWave = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.txtName = new ralneDex.TORDARIX_Controls.TORDARIX_TextBox();
            this.lblMax = new System.Windows.Forms.Label();
            this.txtMinWave = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.lblMinWave = new System.Windows.Forms.Label();
            this.tordaRix_Graph1 = new ralneDex.TORDARIX_Controls.TORDARIX_Graph();
            this.frmExport = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.cmdImport = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.lblReadOnly = new System.Windows.Forms.Label();
            this.cmdNew = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.cmdCopy = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.cmdDelete = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.radTransmission = new ralneDex.TORDARIX_Controls.TORDARIX_RadioButton();
            this.labGridAbsorption = new System.Windows.Forms.Label();
            this.labGridTransmission = new System.Windows.Forms.Label();
            this.radAbsorption = new ralneDex.TORDARIX_Controls.TORDARIX_RadioButton();
            this.radReflection = new ralneDex.TORDARIX_Controls.TORDARIX_RadioButton();
            this.cmbSelectedCoating = new ralneDex.TORDARIX_Controls.TORDARIX_ComboBox(this.components);
            this.cmdCancel = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.labGridReflection = new System.Windows.Forms.Label();
            this.labGridWaveLength = new System.Windows.Forms.Label();
            this.dgvCoatingData = new System.Windows.Forms.DataGridView();
            this.Wavelength = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Reflection = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Absorption = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Transmission = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fX64CoatingItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cmdSave = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.grpPropertySelection.SuspendLayout();
            this.grpImport.SuspendLayout();
            this.grpExport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCoatingData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fX64CoatingItemBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdDown
            // 
            this.cmdDown.AutoSize = true;
            this.cmdDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDown.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdDown.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdDown.HoverImage_Dark = ralneDex.Properties.Resources.DarkOverDown;
            this.cmdDown.HoverImage_Light = ralneDex.Properties.Resources.LightOverDown;
            this.cmdDown.Image = ((System.Drawing.Image)(resources.GetObject("cmdDown.Image")));
            this.cmdDown.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdDown.Location = new System.Drawing.Point(7, 291);
            this.cmdDown.MaximumSize = new System.Drawing.Size(24, 24);
            this.cmdDown.MinimumSize = new System.Drawing.Size(24, 24);
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.Selected = false;
            this.cmdDown.Size = new System.Drawing.Size(24, 24);
            this.cmdDown.StandardImage_Dark = ralneDex.Properties.Resources.DarkNormalDown;
            this.cmdDown.StandardImage_Light = ralneDex.Properties.Resources.LightNormalDown;
            this.cmdDown.SuppressInventorSelectSetChanges = true;
            this.cmdDown.TabIndex = 215;
            this.cmdDown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
            // 
            // cmdUp
            // 
            this.cmdUp.AutoSize = true;
            this.cmdUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdUp.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdUp.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdUp.HoverImage_Dark = ralneDex.Properties.Resources.DarkOverUp;
            this.cmdUp.HoverImage_Light = ralneDex.Properties.Resources.LightOverUp;
            this.cmdUp.Image = ((System.Drawing.Image)(resources.GetObject("cmdUp.Image")));
            this.cmdUp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdUp.Location = new System.Drawing.Point(7, 291);
            this.cmdUp.MaximumSize = new System.Drawing.Size(24, 24);
            this.cmdUp.MinimumSize = new System.Drawing.Size(24, 24);
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.Selected = false;
            this.cmdUp.Size = new System.Drawing.Size(24, 24);
            this.cmdUp.StandardImage_Dark = ralneDex.Properties.Resources.DarkNormalUp;
            this.cmdUp.StandardImage_Light = ralneDex.Properties.Resources.LightNormalUp;
            this.cmdUp.SuppressInventorSelectSetChanges = true;
            this.cmdUp.TabIndex = 214;
            this.cmdUp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
            // 
            // lblOverrideColor
            // 
            this.lblOverrideColor.BackColor = System.Drawing.Color.White;
            this.lblOverrideColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOverrideColor.Location = new System.Drawing.Point(169, 291);
            this.lblOverrideColor.Name = "lblOverrideColor";
            this.lblOverrideColor.Size = new System.Drawing.Size(24, 24);
            this.lblOverrideColor.StaticColor = true;
            this.lblOverrideColor.TabIndex = 206;
            this.lblOverrideColor.Click += new System.EventHandler(this.lblOverrideColor_Click);
            // 
            // chkOverrideColor
            // 
            this.chkOverrideColor.AutoSize = true;
            this.chkOverrideColor.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkOverrideColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkOverrideColor.Location = new System.Drawing.Point(67, 291);
            this.chkOverrideColor.Name = "chkOverrideColor";
            this.chkOverrideColor.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkOverrideColor.Size = new System.Drawing.Size(67, 17);
            this.chkOverrideColor.TabIndex = 205;
            this.chkOverrideColor.Text = "Override";
            this.chkOverrideColor.UseVisualStyleBackColor = false;
            this.chkOverrideColor.CheckedChanged += new System.EventHandler(this.chkCoating_CheckedChanged);
            // 
            // grpPropertySelection
            // 
            this.grpPropertySelection.BackColor = System.Drawing.Color.Transparent;
            this.grpPropertySelection.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            this.grpPropertySelection.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpPropertySelection.CaptionText = "Correction: Switch ColumnValues";
            this.grpPropertySelection.Controls.Add(this.cmdSwitch);
            this.grpPropertySelection.Controls.Add(this.cmbColumn1);
            this.grpPropertySelection.Controls.Add(this.cmbColumn2);
            this.grpPropertySelection.ForeColor = System.Drawing.SystemColors.Control;
            this.grpPropertySelection.GroupBorderColor = ralneDex.TORDARIX_Controls.TORDARIX_GroupBox.GroupBorderColorEnum.Gray;
            this.grpPropertySelection.Location = new System.Drawing.Point(2, 642);
            this.grpPropertySelection.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpPropertySelection.Name = "grpPropertySelection";
            this.grpPropertySelection.Size = new System.Drawing.Size(449, 62);
            this.grpPropertySelection.TabIndex = 204;
            // 
            // cmdSwitch
            // 
            this.cmdSwitch.AutoSize = true;
            this.cmdSwitch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSwitch.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdSwitch.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdSwitch.HoverImage_Dark = ralneDex.Properties.Resources.DarkOver;
            this.cmdSwitch.HoverImage_Light = ralneDex.Properties.Resources.LightOver;
            this.cmdSwitch.Image = ((System.Drawing.Image)(resources.GetObject("cmdSwitch.Image")));
            this.cmdSwitch.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdSwitch.Location = new System.Drawing.Point(201, 25);
            this.cmdSwitch.MaximumSize = new System.Drawing.Size(24, 24);
            this.cmdSwitch.MinimumSize = new System.Drawing.Size(24, 24);
            this.cmdSwitch.Name = "cmdSwitch";
            this.cmdSwitch.Selected = false;
            this.cmdSwitch.Size = new System.Drawing.Size(24, 24);
            this.cmdSwitch.StandardImage_Dark = ralneDex.Properties.Resources.DarkNormal;
            this.cmdSwitch.StandardImage_Light = ralneDex.Properties.Resources.LightNormal;
            this.cmdSwitch.SuppressInventorSelectSetChanges = true;
            this.cmdSwitch.TabIndex = 218;
            this.cmdSwitch.Text = "< >";
            this.cmdSwitch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdSwitch.Click += new System.EventHandler(this.cmdSwitch_Click);
            // 
            // cmbColumn1
            // 
            this.cmbColumn1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbColumn1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbColumn1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbColumn1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbColumn1.FormattingEnabled = true;
            this.cmbColumn1.Location = new System.Drawing.Point(16, 22);
            this.cmbColumn1.Name = "cmbColumn1";
            this.cmbColumn1.Size = new System.Drawing.Size(158, 21);
            this.cmbColumn1.TabIndex = 155;
            // 
            // cmbColumn2
            // 
            this.cmbColumn2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbColumn2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbColumn2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbColumn2.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbColumn2.FormattingEnabled = true;
            this.cmbColumn2.Location = new System.Drawing.Point(253, 22);
            this.cmbColumn2.Name = "cmbColumn2";
            this.cmbColumn2.Size = new System.Drawing.Size(158, 21);
            this.cmbColumn2.TabIndex = 156;
            // 
            // grpImport
            // 
            this.grpImport.BackColor = System.Drawing.Color.Transparent;
            this.grpImport.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            this.grpImport.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpImport.CaptionText = "Import";
            this.grpImport.Controls.Add(this.cmdImportFile);
            this.grpImport.Controls.Add(this.cmdImportClipboard);
            this.grpImport.ForeColor = System.Drawing.SystemColors.Control;
            this.grpImport.GroupBorderColor = ralneDex.TORDARIX_Controls.TORDARIX_GroupBox.GroupBorderColorEnum.Gray;
            this.grpImport.Location = new System.Drawing.Point(2, 573);
            this.grpImport.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpImport.Name = "grpImport";
            this.grpImport.Size = new System.Drawing.Size(223, 66);
            this.grpImport.TabIndex = 192;
            // 
            // cmdImportFile
            // 
            this.cmdImportFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdImportFile.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdImportFile.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdImportFile.Image = ((System.Drawing.Image)(resources.GetObject("cmdImportFile.Image")));
            this.cmdImportFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdImportFile.Location = new System.Drawing.Point(111, 25);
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
            this.cmdImportClipboard.Location = new System.Drawing.Point(22, 25);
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
            this.grpExport.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            this.grpExport.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpExport.CaptionText = "Export";
            this.grpExport.Controls.Add(this.cmdExportFile);
            this.grpExport.Controls.Add(this.cmdExportClipboard);
            this.grpExport.ForeColor = System.Drawing.SystemColors.Control;
            this.grpExport.GroupBorderColor = ralneDex.TORDARIX_Controls.TORDARIX_GroupBox.GroupBorderColorEnum.Gray;
            this.grpExport.Location = new System.Drawing.Point(232, 573);
            this.grpExport.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpExport.Name = "grpExport";
            this.grpExport.Size = new System.Drawing.Size(220, 66);
            this.grpExport.TabIndex = 190;
            // 
            // cmdExportFile
            // 
            this.cmdExportFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdExportFile.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdExportFile.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdExportFile.Image = ((System.Drawing.Image)(resources.GetObject("cmdExportFile.Image")));
            this.cmdExportFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdExportFile.Location = new System.Drawing.Point(109, 24);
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
            this.cmdExportClipboard.Location = new System.Drawing.Point(21, 24);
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
            this.cmdCreateEmpty.Location = new System.Drawing.Point(202, 291);
            this.cmdCreateEmpty.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCreateEmpty.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCreateEmpty.Name = "cmdCreateEmpty";
            this.cmdCreateEmpty.Selected = false;
            this.cmdCreateEmpty.Size = new System.Drawing.Size(80, 24);
            this.cmdCreateEmpty.SuppressInventorSelectSetChanges = true;
            this.cmdCreateEmpty.TabIndex = 191;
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
            this.lblStep.Location = new System.Drawing.Point(352, 253);
            this.lblStep.Name = "lblStep";
            this.lblStep.Size = new System.Drawing.Size(28, 13);
            this.lblStep.TabIndex = 199;
            this.lblStep.Text = "Step";
            // 
            // txtIncrement
            // 
            this.txtIncrement.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtIncrement.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtIncrement.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtIncrement.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtIncrement.IsInteger = false;
            this.txtIncrement.Location = new System.Drawing.Point(411, 251);
            this.txtIncrement.MaxValue = 0D;
            this.txtIncrement.MinValue = 0D;
            this.txtIncrement.Name = "txtIncrement";
            this.txtIncrement.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Other;
            this.txtIncrement.Precision = 12;
            this.txtIncrement.Size = new System.Drawing.Size(40, 21);
            this.txtIncrement.StaticColor = false;
            this.txtIncrement.TabIndex = 195;
            this.txtIncrement.Text = "5";
            this.txtIncrement.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtIncrement.UseMinMaxValue = false;
            this.txtIncrement.Value = 5D;
            this.txtIncrement.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // txtMaxWave
            // 
            this.txtMaxWave.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtMaxWave.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMaxWave.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaxWave.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtMaxWave.IsInteger = false;
            this.txtMaxWave.Location = new System.Drawing.Point(290, 251);
            this.txtMaxWave.MaxValue = 0D;
            this.txtMaxWave.MinValue = 0D;
            this.txtMaxWave.Name = "txtMaxWave";
            this.txtMaxWave.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Other;
            this.txtMaxWave.Precision = 12;
            this.txtMaxWave.Size = new System.Drawing.Size(40, 21);
            this.txtMaxWave.StaticColor = false;
            this.txtMaxWave.TabIndex = 194;
            this.txtMaxWave.Text = "780";
            this.txtMaxWave.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMaxWave.UseMinMaxValue = false;
            this.txtMaxWave.Value = 780D;
            this.txtMaxWave.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // txtName
            // 
            this.txtName.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtName.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtName.ForeColor = System.Drawing.SystemColors.Control;
            this.txtName.Location = new System.Drawing.Point(4, 251);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(132, 21);
            this.txtName.TabIndex = 193;
            this.txtName.Text = "Component name";
            this.txtName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = true;
            this.lblMax.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMax.ForeColor = System.Drawing.SystemColors.Control;
            this.lblMax.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMax.Location = new System.Drawing.Point(253, 253);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(17, 13);
            this.lblMax.TabIndex = 198;
            this.lblMax.Text = "To";
            // 
            // txtMinWave
            // 
            this.txtMinWave.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtMinWave.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMinWave.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMinWave.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtMinWave.IsInteger = false;
            this.txtMinWave.Location = new System.Drawing.Point(203, 251);
            this.txtMinWave.MaxValue = 0D;
            this.txtMinWave.MinValue = 0D;
            this.txtMinWave.Name = "txtMinWave";
            this.txtMinWave.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Other;
            this.txtMinWave.Precision = 12;
            this.txtMinWave.Size = new System.Drawing.Size(40, 21);
            this.txtMinWave.StaticColor = false;
            this.txtMinWave.TabIndex = 196;
            this.txtMinWave.Text = "380";
            this.txtMinWave.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMinWave.UseMinMaxValue = false;
            this.txtMinWave.Value = 380D;
            this.txtMinWave.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // lblMinWave
            // 
            this.lblMinWave.AutoSize = true;
            this.lblMinWave.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinWave.ForeColor = System.Drawing.SystemColors.Control;
            this.lblMinWave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMinWave.Location = new System.Drawing.Point(156, 253);
            this.lblMinWave.Name = "lblMinWave";
            this.lblMinWave.Size = new System.Drawing.Size(31, 13);
            this.lblMinWave.TabIndex = 197;
            this.lblMinWave.Text = "From";
            // 
            // tordaRix_Graph1
            // 
            this.tordaRix_Graph1.Location = new System.Drawing.Point(2, 3);
            this.tordaRix_Graph1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tordaRix_Graph1.Name = "tordaRix_Graph1";
            this.tordaRix_Graph1.Size = new System.Drawing.Size(449, 204);
            this.tordaRix_Graph1.TabIndex = 189;
            // 
            // frmExport
            // 
            this.frmExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.frmExport.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.frmExport.ForeColor = System.Drawing.SystemColors.Control;
            this.frmExport.Image = ((System.Drawing.Image)(resources.GetObject("frmExport.Image")));
            this.frmExport.Location = new System.Drawing.Point(827, 753);
            this.frmExport.MaximumSize = new System.Drawing.Size(80, 24);
            this.frmExport.MinimumSize = new System.Drawing.Size(80, 24);
            this.frmExport.Name = "frmExport";
            this.frmExport.Selected = false;
            this.frmExport.Size = new System.Drawing.Size(80, 24);
            this.frmExport.SuppressInventorSelectSetChanges = true;
            this.frmExport.TabIndex = 188;
            this.frmExport.Text = "Export";
            this.frmExport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdImport
            // 
            this.cmdImport.AutoSize = true;
            this.cmdImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdImport.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdImport.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdImport.Image = ((System.Drawing.Image)(resources.GetObject("cmdImport.Image")));
            this.cmdImport.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdImport.Location = new System.Drawing.Point(741, 753);
            this.cmdImport.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdImport.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdImport.Name = "cmdImport";
            this.cmdImport.Selected = false;
            this.cmdImport.Size = new System.Drawing.Size(80, 24);
            this.cmdImport.SuppressInventorSelectSetChanges = true;
            this.cmdImport.TabIndex = 187;
            this.cmdImport.Text = "Import";
            this.cmdImport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblReadOnly
            // 
            this.lblReadOnly.AutoSize = true;
            this.lblReadOnly.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReadOnly.Location = new System.Drawing.Point(588, 639);
            this.lblReadOnly.MaximumSize = new System.Drawing.Size(250, 0);
            this.lblReadOnly.Name = "lblReadOnly";
            this.lblReadOnly.Size = new System.Drawing.Size(237, 39);
            this.lblReadOnly.TabIndex = 185;
            this.lblReadOnly.Text = "This Item is READ-ONLY, you can't change its properties. Use the copy function and change the copy's values instead!";
            this.lblReadOnly.Visible = false;
            // 
            // cmdNew
            // 
            this.cmdNew.AutoSize = true;
            this.cmdNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdNew.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdNew.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdNew.Image = ((System.Drawing.Image)(resources.GetObject("cmdNew.Image")));
            this.cmdNew.Location = new System.Drawing.Point(608, 801);
            this.cmdNew.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdNew.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdNew.Name = "cmdNew";
            this.cmdNew.Selected = false;
            this.cmdNew.Size = new System.Drawing.Size(80, 24);
            this.cmdNew.SuppressInventorSelectSetChanges = true;
            this.cmdNew.TabIndex = 184;
            this.cmdNew.Text = "Add New";
            this.cmdNew.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdCopy
            // 
            this.cmdCopy.AutoSize = true;
            this.cmdCopy.Enabled = false;
            this.cmdCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCopy.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCopy.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCopy.Image = ((System.Drawing.Image)(resources.GetObject("cmdCopy.Image")));
            this.cmdCopy.Location = new System.Drawing.Point(608, 846);
            this.cmdCopy.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCopy.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.Selected = false;
            this.cmdCopy.Size = new System.Drawing.Size(80, 24);
            this.cmdCopy.SuppressInventorSelectSetChanges = true;
            this.cmdCopy.TabIndex = 183;
            this.cmdCopy.Text = "Copy";
            this.cmdCopy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdDelete
            // 
            this.cmdDelete.AutoSize = true;
            this.cmdDelete.Enabled = false;
            this.cmdDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDelete.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdDelete.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmdDelete.Image")));
            this.cmdDelete.Location = new System.Drawing.Point(608, 880);
            this.cmdDelete.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdDelete.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Selected = false;
            this.cmdDelete.Size = new System.Drawing.Size(80, 24);
            this.cmdDelete.SuppressInventorSelectSetChanges = true;
            this.cmdDelete.TabIndex = 182;
            this.cmdDelete.Text = "Delete";
            this.cmdDelete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // radTransmission
            // 
            this.radTransmission.AutoSize = true;
            this.radTransmission.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radTransmission.Location = new System.Drawing.Point(266, 215);
            this.radTransmission.Name = "radTransmission";
            this.radTransmission.Size = new System.Drawing.Size(87, 17);
            this.radTransmission.TabIndex = 178;
            this.radTransmission.Text = "Transmission";
            this.radTransmission.UseVisualStyleBackColor = true;
            this.radTransmission.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // labGridAbsorption
            // 
            this.labGridAbsorption.AutoSize = true;
            this.labGridAbsorption.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labGridAbsorption.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labGridAbsorption.Location = new System.Drawing.Point(195, 326);
            this.labGridAbsorption.Name = "labGridAbsorption";
            this.labGridAbsorption.Size = new System.Drawing.Size(58, 13);
            this.labGridAbsorption.TabIndex = 177;
            this.labGridAbsorption.Text = "Absorption";
            // 
            // labGridTransmission
            // 
            this.labGridTransmission.AutoSize = true;
            this.labGridTransmission.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labGridTransmission.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labGridTransmission.Location = new System.Drawing.Point(290, 325);
            this.labGridTransmission.Name = "labGridTransmission";
            this.labGridTransmission.Size = new System.Drawing.Size(69, 13);
            this.labGridTransmission.TabIndex = 176;
            this.labGridTransmission.Text = "Transmission";
            // 
            // radAbsorption
            // 
            this.radAbsorption.AutoSize = true;
            this.radAbsorption.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radAbsorption.Location = new System.Drawing.Point(131, 215);
            this.radAbsorption.Name = "radAbsorption";
            this.radAbsorption.Size = new System.Drawing.Size(76, 17);
            this.radAbsorption.TabIndex = 158;
            this.radAbsorption.Text = "Absorbtion";
            this.radAbsorption.UseVisualStyleBackColor = true;
            this.radAbsorption.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // radReflection
            // 
            this.radReflection.AutoSize = true;
            this.radReflection.Checked = true;
            this.radReflection.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radReflection.Location = new System.Drawing.Point(10, 215);
            this.radReflection.Name = "radReflection";
            this.radReflection.Size = new System.Drawing.Size(72, 17);
            this.radReflection.TabIndex = 157;
            this.radReflection.TabStop = true;
            this.radReflection.Text = "Reflection";
            this.radReflection.UseVisualStyleBackColor = true;
            this.radReflection.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // cmbSelectedCoating
            // 
            this.cmbSelectedCoating.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.cmbSelectedCoating.DropDownHeight = 200;
            this.cmbSelectedCoating.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSelectedCoating.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbSelectedCoating.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbSelectedCoating.ForeColor = System.Drawing.SystemColors.Control;
            this.cmbSelectedCoating.FormattingEnabled = true;
            this.cmbSelectedCoating.IntegralHeight = false;
            this.cmbSelectedCoating.Location = new System.Drawing.Point(591, 604);
            this.cmbSelectedCoating.MaxDropDownItems = 30;
            this.cmbSelectedCoating.Name = "cmbSelectedCoating";
            this.cmbSelectedCoating.Size = new System.Drawing.Size(158, 21);
            this.cmbSelectedCoating.TabIndex = 156;
            this.cmbSelectedCoating.Visible = false;
            // 
            // cmdCancel
            // 
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.Location = new System.Drawing.Point(372, 291);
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
            // labGridReflection
            // 
            this.labGridReflection.AutoSize = true;
            this.labGridReflection.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labGridReflection.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labGridReflection.Location = new System.Drawing.Point(100, 326);
            this.labGridReflection.Name = "labGridReflection";
            this.labGridReflection.Size = new System.Drawing.Size(54, 13);
            this.labGridReflection.TabIndex = 153;
            this.labGridReflection.Text = "Reflection";
            // 
            // labGridWaveLength
            // 
            this.labGridWaveLength.AutoSize = true;
            this.labGridWaveLength.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labGridWaveLength.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labGridWaveLength.Location = new System.Drawing.Point(5, 326);
            this.labGridWaveLength.Name = "labGridWaveLength";
            this.labGridWaveLength.Size = new System.Drawing.Size(64, 13);
            this.labGridWaveLength.TabIndex = 152;
            this.labGridWaveLength.Text = "Wavelength";
            // 
            // dgvCoatingData
            // 
            this.dgvCoatingData.AutoGenerateColumns = false;
            this.dgvCoatingData.BackgroundColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.dgvCoatingData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvCoatingData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCoatingData.ColumnHeadersVisible = false;
            this.dgvCoatingData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Wavelength,
            this.Reflection,
            this.Absorption,
            this.Transmission});
            this.dgvCoatingData.DataSource = this.fX64CoatingItemBindingSource;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvCoatingData.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvCoatingData.Location = new System.Drawing.Point(2, 350);
            this.dgvCoatingData.Name = "dgvCoatingData";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvCoatingData.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvCoatingData.RowHeadersVisible = false;
            this.dgvCoatingData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvCoatingData.Size = new System.Drawing.Size(450, 217);
            this.dgvCoatingData.TabIndex = 151;
            this.dgvCoatingData.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCoatingData_CellEndEdit);
            // 
            // Wavelength
            // 
            this.Wavelength.DataPropertyName = "Wavelength";
            this.Wavelength.HeaderText = "Wavelength";
            this.Wavelength.Name = "Wavelength";
            this.Wavelength.Width = 95;
            // 
            // Reflection
            // 
            this.Reflection.DataPropertyName = "Reflection";
            this.Reflection.HeaderText = "Reflection";
            this.Reflection.Name = "Reflection";
            this.Reflection.Width = 95;
            // 
            // Absorption
            // 
            this.Absorption.DataPropertyName = "Absorption";
            this.Absorption.HeaderText = "Absorption";
            this.Absorption.Name = "Absorption";
            this.Absorption.Width = 95;
            // 
            // Transmission
            // 
            this.Transmission.DataPropertyName = "Transmission";
            this.Transmission.HeaderText = "Transmission";
            this.Transmission.Name = "Transmission";
            this.Transmission.ReadOnly = true;
            this.Transmission.Width = 95;
            // 
            // fX64CoatingItemBindingSource
            // 
            this.fX64CoatingItemBindingSource.DataSource = typeof(OpticData.TORDARIX_CoatingItem);
            // 
            // cmdSave
            // 
            this.cmdSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSave.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdSave.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdSave.Image = ((System.Drawing.Image)(resources.GetObject("cmdSave.Image")));
            this.cmdSave.Location = new System.Drawing.Point(287, 291);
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
            // frmCoatingCreator
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.ClientSize = new System.Drawing.Size(464, 711);
            this.Controls.Add(this.cmdDown);
            this.Controls.Add(this.cmdUp);
            this.Controls.Add(this.lblOverrideColor);
            this.Controls.Add(this.chkOverrideColor);
            this.Controls.Add(this.grpPropertySelection);
            this.Controls.Add(this.grpImport);
            this.Controls.Add(this.grpExport);
            this.Controls.Add(this.cmdCreateEmpty);
            this.Controls.Add(this.lblStep);
            this.Controls.Add(this.txtIncrement);
            this.Controls.Add(this.txtMaxWave);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblMax);
            this.Controls.Add(this.txtMinWave);
            this.Controls.Add(this.lblMinWave);
            this.Controls.Add(this.tordaRix_Graph1);
            this.Controls.Add(this.frmExport);
            this.Controls.Add(this.cmdImport);
            this.Controls.Add(this.lblReadOnly);
            this.Controls.Add(this.cmdNew);
            this.Controls.Add(this.cmdCopy);
            this.Controls.Add(this.cmdDelete);
            this.Controls.Add(this.radTransmission);
            this.Controls.Add(this.labGridAbsorption);
            this.Controls.Add(this.labGridTransmission);
            this.Controls.Add(this.radAbsorption);
            this.Controls.Add(this.radReflection);
            this.Controls.Add(this.cmbSelectedCoating);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.labGridReflection);
            this.Controls.Add(this.labGridWaveLength);
            this.Controls.Add(this.dgvCoatingData);
            this.Controls.Add(this.cmdSave);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Name = "frmCoatingCreator";
            this.Opacity = 0.9999999999999999D;
            this.Text = "TORDARIX Coating Creator";
            this.grpPropertySelection.ResumeLayout(false);
            this.grpPropertySelection.PerformLayout();
            this.grpImport.ResumeLayout(false);
            this.grpExport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCoatingData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fX64CoatingItemBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdCancel;
        private System.Windows.Forms.Label labGridReflection;
        private System.Windows.Forms.Label labGridWaveLength;
        private System.Windows.Forms.DataGridView dgvCoatingData;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdSave;
        private ralneDex.TORDARIX_Controls.TORDARIX_RadioButton radAbsorption;
        private ralneDex.TORDARIX_Controls.TORDARIX_RadioButton radReflection;
        private ralneDex.TORDARIX_Controls.TORDARIX_ComboBox cmbSelectedCoating;
        private System.Windows.Forms.DataGridViewTextBoxColumn wavelengthDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn reflectionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn absorptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn transmissionDataGridViewTextBoxColumn;
        private System.Windows.Forms.Label labGridTransmission;
        private System.Windows.Forms.Label labGridAbsorption;
        private ralneDex.TORDARIX_Controls.TORDARIX_RadioButton radTransmission;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdDelete;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdCopy;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdNew;
        private System.Windows.Forms.Label lblReadOnly;
        internal System.Windows.Forms.BindingSource fX64CoatingItemBindingSource;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdImport;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle frmExport;
        private ralneDex.TORDARIX_Controls.TORDARIX_Graph tordaRix_Graph1;
        private ralneDex.TORDARIX_Controls.TORDARIX_GroupBox grpPropertySelection;
        private ralneDex.TORDARIX_Controls.TORDARIX_ComboBox cmbColumn1;
        private ralneDex.TORDARIX_Controls.TORDARIX_ComboBox cmbColumn2;
        private ralneDex.TORDARIX_Controls.TORDARIX_GroupBox grpImport;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdImportFile;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdImportClipboard;
        private ralneDex.TORDARIX_Controls.TORDARIX_GroupBox grpExport;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdExportFile;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdExportClipboard;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdCreateEmpty;
        private System.Windows.Forms.Label lblStep;
        private ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtIncrement;
        private ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtMaxWave;
        private ralneDex.TORDARIX_Controls.TORDARIX_TextBox txtName;
        private System.Windows.Forms.Label lblMax;
        private ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtMinWave;
        private System.Windows.Forms.Label lblMinWave;
        internal ralneDex.TORDARIX_Controls.TORDARIX_CheckBox chkOverrideColor;
        private ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel lblOverrideColor;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonSmall cmdSwitch;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonSmall cmdDown;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonSmall cmdUp;
        private System.Windows.Forms.DataGridViewTextBoxColumn Wavelength;
        private System.Windows.Forms.DataGridViewTextBoxColumn Reflection;
        private System.Windows.Forms.DataGridViewTextBoxColumn Absorption;
        private System.Windows.Forms.DataGridViewTextBoxColumn Transmission;
    }
}
