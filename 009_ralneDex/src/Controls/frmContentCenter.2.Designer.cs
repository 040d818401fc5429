namespace ralneDex.Controls
{
    partial class frmContentCenter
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmContentCenter));
            this.chkCoating = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.cmdDefaultParams = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.pnlMaterialSelection = new System.Windows.Forms.Panel();
            this.cmbSelectedGlass = new ralneDex.FX64_Controls.FX64_ComboBox(this.components);
            this.cmdGlasSelector = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.labTranslationX = new ralneDex.FX64_Controls.FX64_StaticColorLabel();
            this.lblInvalid = new System.Windows.Forms.Label();
            this.txtName = new ralneDex.FX64_Controls.FX64_TextBox();
            this.cmdInsertNew = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdResetMatrix = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.txtTransformationZ = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtTransformationY = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtTransformationX = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.labTransformationZ = new ralneDex.FX64_Controls.FX64_StaticColorLabel();
            this.labTransformationY = new ralneDex.FX64_Controls.FX64_StaticColorLabel();
            this.labTransformationX = new ralneDex.FX64_Controls.FX64_StaticColorLabel();
            this.txtTranslationZ = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtTranslationY = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtTranslationX = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.labTranslationZ = new ralneDex.FX64_Controls.FX64_StaticColorLabel();
            this.labTranslationY = new ralneDex.FX64_Controls.FX64_StaticColorLabel();
            this.pnlCoating = new System.Windows.Forms.Panel();
            this.pnlAdvancedCoatingOptions = new System.Windows.Forms.Panel();
            this.cmdDelete = new ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.cmdEdit = new ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.cmdNew = new ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.cmbSelectedCoating = new ralneDex.FX64_Controls.FX64_ComboBox(this.components);
            this.radAdvancedCoating = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.pnlSimpleCoatingOptions = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.txtTransmission = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtReflection = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtAbsorption = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.label16 = new System.Windows.Forms.Label();
            this.radSimpleCoating = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.cmdPosition = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdMaterial = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.pnlPosition = new System.Windows.Forms.Panel();
            this.pnlMaterialAndCoating = new System.Windows.Forms.Panel();
            this.cmdStart = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdDown = new ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.cmdUp = new ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.pnlMaterialSelection.SuspendLayout();
            this.pnlCoating.SuspendLayout();
            this.pnlAdvancedCoatingOptions.SuspendLayout();
            this.pnlSimpleCoatingOptions.SuspendLayout();
            this.pnlPosition.SuspendLayout();
            this.pnlMaterialAndCoating.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkCoating
            // 
            this.chkCoating.AutoSize = true;
            this.chkCoating.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkCoating.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkCoating.Location = new System.Drawing.Point(10, 11);
            this.chkCoating.Name = "chkCoating";
            this.chkCoating.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkCoating.Size = new System.Drawing.Size(61, 17);
            this.chkCoating.TabIndex = 204;
            this.chkCoating.Text = "Coating";
            this.chkCoating.UseVisualStyleBackColor = false;
            this.chkCoating.CheckedChanged += new System.EventHandler(this.chkCoating_CheckedChanged);
            // 
            // cmdDefaultParams
            // 
            this.cmdDefaultParams.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.cmdDefaultParams.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDefaultParams.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdDefaultParams.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdDefaultParams.Image = ((System.Drawing.Image)(resources.GetObject("cmdDefaultParams.Image")));
            this.cmdDefaultParams.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdDefaultParams.Location = new System.Drawing.Point(237, 260);
            this.cmdDefaultParams.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdDefaultParams.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdDefaultParams.Name = "cmdDefaultParams";
            this.cmdDefaultParams.Selected = false;
            this.cmdDefaultParams.Size = new System.Drawing.Size(80, 24);
            this.cmdDefaultParams.SuppressInventorSelectSetChanges = false;
            this.cmdDefaultParams.TabIndex = 202;
            this.cmdDefaultParams.Text = "Default";
            this.cmdDefaultParams.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdDefaultParams.Click += new System.EventHandler(this.cmdDefaultParams_Click);
            // 
            // pnlMaterialSelection
            // 
            this.pnlMaterialSelection.Controls.Add(this.cmbSelectedGlass);
            this.pnlMaterialSelection.Controls.Add(this.cmdGlasSelector);
            this.pnlMaterialSelection.Location = new System.Drawing.Point(133, 3);
            this.pnlMaterialSelection.Name = "pnlMaterialSelection";
            this.pnlMaterialSelection.Size = new System.Drawing.Size(275, 34);
            this.pnlMaterialSelection.TabIndex = 199;
            // 
            // cmbSelectedGlass
            // 
            this.cmbSelectedGlass.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.cmbSelectedGlass.DropDownHeight = 200;
            this.cmbSelectedGlass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSelectedGlass.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbSelectedGlass.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbSelectedGlass.ForeColor = System.Drawing.SystemColors.Control;
            this.cmbSelectedGlass.FormattingEnabled = true;
            this.cmbSelectedGlass.IntegralHeight = false;
            this.cmbSelectedGlass.Location = new System.Drawing.Point(17, 6);
            this.cmbSelectedGlass.MaxDropDownItems = 30;
            this.cmbSelectedGlass.Name = "cmbSelectedGlass";
            this.cmbSelectedGlass.Size = new System.Drawing.Size(157, 21);
            this.cmbSelectedGlass.TabIndex = 173;
            this.cmbSelectedGlass.SelectedIndexChanged += new System.EventHandler(this.cmbSelectedGlass_SelectedIndexChanged);
            // 
            // cmdGlasSelector
            // 
            this.cmdGlasSelector.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdGlasSelector.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdGlasSelector.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdGlasSelector.Image = ((System.Drawing.Image)(resources.GetObject("cmdGlasSelector.Image")));
            this.cmdGlasSelector.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdGlasSelector.Location = new System.Drawing.Point(184, 5);
            this.cmdGlasSelector.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdGlasSelector.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdGlasSelector.Name = "cmdGlasSelector";
            this.cmdGlasSelector.Selected = false;
            this.cmdGlasSelector.Size = new System.Drawing.Size(80, 24);
            this.cmdGlasSelector.SuppressInventorSelectSetChanges = true;
            this.cmdGlasSelector.TabIndex = 172;
            this.cmdGlasSelector.Text = "Glass";
            this.cmdGlasSelector.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdGlasSelector.Click += new System.EventHandler(this.cmdGlasSelector_Click);
            // 
            // labTranslationX
            // 
            this.labTranslationX.AutoSize = true;
            this.labTranslationX.BackColor = System.Drawing.Color.Transparent;
            this.labTranslationX.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTranslationX.ForeColor = System.Drawing.Color.Red;
            this.labTranslationX.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labTranslationX.Location = new System.Drawing.Point(21, 3);
            this.labTranslationX.Name = "labTranslationX";
            this.labTranslationX.Size = new System.Drawing.Size(13, 13);
            this.labTranslationX.StaticColor = false;
            this.labTranslationX.TabIndex = 198;
            this.labTranslationX.Text = "X";
            // 
            // lblInvalid
            // 
            this.lblInvalid.AutoSize = true;
            this.lblInvalid.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInvalid.ForeColor = System.Drawing.Color.Red;
            this.lblInvalid.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblInvalid.Location = new System.Drawing.Point(150, 15);
            this.lblInvalid.Name = "lblInvalid";
            this.lblInvalid.Size = new System.Drawing.Size(44, 13);
            this.lblInvalid.TabIndex = 194;
            this.lblInvalid.Text = "*Invalid";
            this.lblInvalid.Visible = false;
            // 
            // txtName
            // 
            this.txtName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtName.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtName.ForeColor = System.Drawing.SystemColors.Control;
            this.txtName.Location = new System.Drawing.Point(12, 12);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(132, 21);
            this.txtName.TabIndex = 155;
            this.txtName.Text = "New Component Name";
            this.txtName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // cmdInsertNew
            // 
            this.cmdInsertNew.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.cmdInsertNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdInsertNew.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdInsertNew.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdInsertNew.Image = ((System.Drawing.Image)(resources.GetObject("cmdInsertNew.Image")));
            this.cmdInsertNew.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdInsertNew.Location = new System.Drawing.Point(324, 260);
            this.cmdInsertNew.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdInsertNew.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdInsertNew.Name = "cmdInsertNew";
            this.cmdInsertNew.Selected = false;
            this.cmdInsertNew.Size = new System.Drawing.Size(80, 24);
            this.cmdInsertNew.SuppressInventorSelectSetChanges = false;
            this.cmdInsertNew.TabIndex = 175;
            this.cmdInsertNew.Text = "New";
            this.cmdInsertNew.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdInsertNew.Click += new System.EventHandler(this.cmdInsertNew_Click);
            // 
            // cmdResetMatrix
            // 
            this.cmdResetMatrix.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdResetMatrix.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdResetMatrix.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdResetMatrix.Image = ((System.Drawing.Image)(resources.GetObject("cmdResetMatrix.Image")));
            this.cmdResetMatrix.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdResetMatrix.Location = new System.Drawing.Point(317, 26);
            this.cmdResetMatrix.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdResetMatrix.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdResetMatrix.Name = "cmdResetMatrix";
            this.cmdResetMatrix.Selected = false;
            this.cmdResetMatrix.Size = new System.Drawing.Size(80, 24);
            this.cmdResetMatrix.SuppressInventorSelectSetChanges = true;
            this.cmdResetMatrix.TabIndex = 170;
            this.cmdResetMatrix.Text = "Reset";
            this.cmdResetMatrix.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdResetMatrix.Click += new System.EventHandler(this.cmdResetMatrix_Click);
            // 
            // txtTransformationZ
            // 
            this.txtTransformationZ.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtTransformationZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTransformationZ.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTransformationZ.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtTransformationZ.IsInteger = false;
            this.txtTransformationZ.Location = new System.Drawing.Point(246, 26);
            this.txtTransformationZ.MaxValue = 180D;
            this.txtTransformationZ.MinValue = -180D;
            this.txtTransformationZ.Name = "txtTransformationZ";
            this.txtTransformationZ.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtTransformationZ.Precision = 8;
            this.txtTransformationZ.Size = new System.Drawing.Size(40, 21);
            this.txtTransformationZ.StaticColor = false;
            this.txtTransformationZ.TabIndex = 161;
            this.txtTransformationZ.Text = "0";
            this.txtTransformationZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTransformationZ.UseMinMaxValue = true;
            this.txtTransformationZ.Value = 0D;
            this.txtTransformationZ.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtTransformationZ.TextChanged += new System.EventHandler(this._TextChanged);
            // 
            // txtTransformationY
            // 
            this.txtTransformationY.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtTransformationY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTransformationY.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTransformationY.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtTransformationY.IsInteger = false;
            this.txtTransformationY.Location = new System.Drawing.Point(200, 26);
            this.txtTransformationY.MaxValue = 180D;
            this.txtTransformationY.MinValue = -180D;
            this.txtTransformationY.Name = "txtTransformationY";
            this.txtTransformationY.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtTransformationY.Precision = 8;
            this.txtTransformationY.Size = new System.Drawing.Size(40, 21);
            this.txtTransformationY.StaticColor = false;
            this.txtTransformationY.TabIndex = 160;
            this.txtTransformationY.Text = "0";
            this.txtTransformationY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTransformationY.UseMinMaxValue = true;
            this.txtTransformationY.Value = 0D;
            this.txtTransformationY.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtTransformationY.TextChanged += new System.EventHandler(this._TextChanged);
            // 
            // txtTransformationX
            // 
            this.txtTransformationX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtTransformationX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTransformationX.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTransformationX.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtTransformationX.IsInteger = false;
            this.txtTransformationX.Location = new System.Drawing.Point(154, 26);
            this.txtTransformationX.MaxValue = 180D;
            this.txtTransformationX.MinValue = -180D;
            this.txtTransformationX.Name = "txtTransformationX";
            this.txtTransformationX.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtTransformationX.Precision = 8;
            this.txtTransformationX.Size = new System.Drawing.Size(40, 21);
            this.txtTransformationX.StaticColor = false;
            this.txtTransformationX.TabIndex = 159;
            this.txtTransformationX.Text = "0";
            this.txtTransformationX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTransformationX.UseMinMaxValue = true;
            this.txtTransformationX.Value = 0D;
            this.txtTransformationX.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtTransformationX.TextChanged += new System.EventHandler(this._TextChanged);
            // 
            // labTransformationZ
            // 
            this.labTransformationZ.AutoSize = true;
            this.labTransformationZ.BackColor = System.Drawing.Color.Transparent;
            this.labTransformationZ.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTransformationZ.ForeColor = System.Drawing.Color.Aqua;
            this.labTransformationZ.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labTransformationZ.Location = new System.Drawing.Point(259, 3);
            this.labTransformationZ.Name = "labTransformationZ";
            this.labTransformationZ.Size = new System.Drawing.Size(12, 13);
            this.labTransformationZ.StaticColor = false;
            this.labTransformationZ.TabIndex = 169;
            this.labTransformationZ.Text = "Z";
            // 
            // labTransformationY
            // 
            this.labTransformationY.AutoSize = true;
            this.labTransformationY.BackColor = System.Drawing.Color.Transparent;
            this.labTransformationY.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTransformationY.ForeColor = System.Drawing.Color.GreenYellow;
            this.labTransformationY.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labTransformationY.Location = new System.Drawing.Point(213, 3);
            this.labTransformationY.Name = "labTransformationY";
            this.labTransformationY.Size = new System.Drawing.Size(12, 13);
            this.labTransformationY.StaticColor = false;
            this.labTransformationY.TabIndex = 168;
            this.labTransformationY.Text = "Y";
            // 
            // labTransformationX
            // 
            this.labTransformationX.AutoSize = true;
            this.labTransformationX.BackColor = System.Drawing.Color.Transparent;
            this.labTransformationX.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTransformationX.ForeColor = System.Drawing.Color.Red;
            this.labTransformationX.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labTransformationX.Location = new System.Drawing.Point(166, 3);
            this.labTransformationX.Name = "labTransformationX";
            this.labTransformationX.Size = new System.Drawing.Size(13, 13);
            this.labTransformationX.StaticColor = false;
            this.labTransformationX.TabIndex = 167;
            this.labTransformationX.Text = "X";
            // 
            // txtTranslationZ
            // 
            this.txtTranslationZ.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtTranslationZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTranslationZ.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTranslationZ.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtTranslationZ.IsInteger = false;
            this.txtTranslationZ.Location = new System.Drawing.Point(102, 26);
            this.txtTranslationZ.MaxValue = 1000D;
            this.txtTranslationZ.MinValue = -1000D;
            this.txtTranslationZ.Name = "txtTranslationZ";
            this.txtTranslationZ.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtTranslationZ.Precision = 8;
            this.txtTranslationZ.Size = new System.Drawing.Size(40, 21);
            this.txtTranslationZ.StaticColor = false;
            this.txtTranslationZ.TabIndex = 158;
            this.txtTranslationZ.Text = "0";
            this.txtTranslationZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTranslationZ.UseMinMaxValue = false;
            this.txtTranslationZ.Value = 0D;
            this.txtTranslationZ.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtTranslationZ.TextChanged += new System.EventHandler(this._TextChanged);
            // 
            // txtTranslationY
            // 
            this.txtTranslationY.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtTranslationY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTranslationY.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTranslationY.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtTranslationY.IsInteger = false;
            this.txtTranslationY.Location = new System.Drawing.Point(56, 26);
            this.txtTranslationY.MaxValue = 1000D;
            this.txtTranslationY.MinValue = -1000D;
            this.txtTranslationY.Name = "txtTranslationY";
            this.txtTranslationY.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtTranslationY.Precision = 8;
            this.txtTranslationY.Size = new System.Drawing.Size(40, 21);
            this.txtTranslationY.StaticColor = false;
            this.txtTranslationY.TabIndex = 157;
            this.txtTranslationY.Text = "0";
            this.txtTranslationY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTranslationY.UseMinMaxValue = false;
            this.txtTranslationY.Value = 0D;
            this.txtTranslationY.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtTranslationY.TextChanged += new System.EventHandler(this._TextChanged);
            // 
            // txtTranslationX
            // 
            this.txtTranslationX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtTranslationX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTranslationX.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTranslationX.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtTranslationX.IsInteger = false;
            this.txtTranslationX.Location = new System.Drawing.Point(10, 26);
            this.txtTranslationX.MaxValue = 1000D;
            this.txtTranslationX.MinValue = -1000D;
            this.txtTranslationX.Name = "txtTranslationX";
            this.txtTranslationX.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtTranslationX.Precision = 8;
            this.txtTranslationX.Size = new System.Drawing.Size(40, 21);
            this.txtTranslationX.StaticColor = false;
            this.txtTranslationX.TabIndex = 156;
            this.txtTranslationX.Text = "0";
            this.txtTranslationX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTranslationX.UseMinMaxValue = false;
            this.txtTranslationX.Value = 0D;
            this.txtTranslationX.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtTranslationX.TextChanged += new System.EventHandler(this._TextChanged);
            // 
            // labTranslationZ
            // 
            this.labTranslationZ.AutoSize = true;
            this.labTranslationZ.BackColor = System.Drawing.Color.Transparent;
            this.labTranslationZ.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTranslationZ.ForeColor = System.Drawing.Color.Aqua;
            this.labTranslationZ.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labTranslationZ.Location = new System.Drawing.Point(113, 3);
            this.labTranslationZ.Name = "labTranslationZ";
            this.labTranslationZ.Size = new System.Drawing.Size(12, 13);
            this.labTranslationZ.StaticColor = false;
            this.labTranslationZ.TabIndex = 166;
            this.labTranslationZ.Text = "Z";
            // 
            // labTranslationY
            // 
            this.labTranslationY.AutoSize = true;
            this.labTranslationY.BackColor = System.Drawing.Color.Transparent;
            this.labTranslationY.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTranslationY.ForeColor = System.Drawing.Color.GreenYellow;
            this.labTranslationY.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labTranslationY.Location = new System.Drawing.Point(66, 3);
            this.labTranslationY.Name = "labTranslationY";
            this.labTranslationY.Size = new System.Drawing.Size(12, 13);
            this.labTranslationY.StaticColor = false;
            this.labTranslationY.TabIndex = 165;
            this.labTranslationY.Text = "Y";
            // 
            // pnlCoating
            // 
            this.pnlCoating.Controls.Add(this.pnlAdvancedCoatingOptions);
            this.pnlCoating.Controls.Add(this.radAdvancedCoating);
            this.pnlCoating.Controls.Add(this.pnlSimpleCoatingOptions);
            this.pnlCoating.Controls.Add(this.radSimpleCoating);
            this.pnlCoating.Location = new System.Drawing.Point(3, 47);
            this.pnlCoating.Name = "pnlCoating";
            this.pnlCoating.Size = new System.Drawing.Size(405, 69);
            this.pnlCoating.TabIndex = 205;
            // 
            // pnlAdvancedCoatingOptions
            // 
            this.pnlAdvancedCoatingOptions.Controls.Add(this.cmdDelete);
            this.pnlAdvancedCoatingOptions.Controls.Add(this.cmdEdit);
            this.pnlAdvancedCoatingOptions.Controls.Add(this.cmdNew);
            this.pnlAdvancedCoatingOptions.Controls.Add(this.cmbSelectedCoating);
            this.pnlAdvancedCoatingOptions.Enabled = false;
            this.pnlAdvancedCoatingOptions.Location = new System.Drawing.Point(144, 30);
            this.pnlAdvancedCoatingOptions.Name = "pnlAdvancedCoatingOptions";
            this.pnlAdvancedCoatingOptions.Size = new System.Drawing.Size(252, 36);
            this.pnlAdvancedCoatingOptions.TabIndex = 207;
            // 
            // cmdDelete
            // 
            this.cmdDelete.AutoSize = true;
            this.cmdDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDelete.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdDelete.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.cmdDelete.HoverImage_Dark = ((System.Drawing.Image)(resources.GetObject("cmdDelete.HoverImage_Dark")));
            this.cmdDelete.HoverImage_Light = ((System.Drawing.Image)(resources.GetObject("cmdDelete.HoverImage_Light")));
            this.cmdDelete.Image = ((System.Drawing.Image)(resources.GetObject("cmdDelete.Image")));
            this.cmdDelete.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdDelete.Location = new System.Drawing.Point(222, 7);
            this.cmdDelete.MaximumSize = new System.Drawing.Size(24, 24);
            this.cmdDelete.MinimumSize = new System.Drawing.Size(24, 24);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Selected = false;
            this.cmdDelete.Size = new System.Drawing.Size(24, 24);
            this.cmdDelete.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalDelete24x24;
            this.cmdDelete.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalDelete24x24;
            this.cmdDelete.SuppressInventorSelectSetChanges = true;
            this.cmdDelete.TabIndex = 201;
            this.cmdDelete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // cmdEdit
            // 
            this.cmdEdit.AutoSize = true;
            this.cmdEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdEdit.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdEdit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.cmdEdit.HoverImage_Dark = ((System.Drawing.Image)(resources.GetObject("cmdEdit.HoverImage_Dark")));
            this.cmdEdit.HoverImage_Light = ((System.Drawing.Image)(resources.GetObject("cmdEdit.HoverImage_Light")));
            this.cmdEdit.Image = ((System.Drawing.Image)(resources.GetObject("cmdEdit.Image")));
            this.cmdEdit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdEdit.Location = new System.Drawing.Point(193, 7);
            this.cmdEdit.MaximumSize = new System.Drawing.Size(24, 24);
            this.cmdEdit.MinimumSize = new System.Drawing.Size(24, 24);
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.Selected = false;
            this.cmdEdit.Size = new System.Drawing.Size(24, 24);
            this.cmdEdit.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalEdit24x24;
            this.cmdEdit.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalEdit24x24;
            this.cmdEdit.SuppressInventorSelectSetChanges = false;
            this.cmdEdit.TabIndex = 200;
            this.cmdEdit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdEdit.Click += new System.EventHandler(this.cmdEditCoating_Click);
            // 
            // cmdNew
            // 
            this.cmdNew.AutoSize = true;
            this.cmdNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdNew.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdNew.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.cmdNew.HoverImage_Dark = ((System.Drawing.Image)(resources.GetObject("cmdNew.HoverImage_Dark")));
            this.cmdNew.HoverImage_Light = ((System.Drawing.Image)(resources.GetObject("cmdNew.HoverImage_Light")));
            this.cmdNew.Image = ((System.Drawing.Image)(resources.GetObject("cmdNew.Image")));
            this.cmdNew.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdNew.Location = new System.Drawing.Point(164, 7);
            this.cmdNew.MaximumSize = new System.Drawing.Size(24, 24);
            this.cmdNew.MinimumSize = new System.Drawing.Size(24, 24);
            this.cmdNew.Name = "cmdNew";
            this.cmdNew.Selected = false;
            this.cmdNew.Size = new System.Drawing.Size(24, 24);
            this.cmdNew.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalNew24x24;
            this.cmdNew.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalNew24x24;
            this.cmdNew.SuppressInventorSelectSetChanges = true;
            this.cmdNew.TabIndex = 199;
            this.cmdNew.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdNew.Click += new System.EventHandler(this.cmdNew_Click);
            // 
            // cmbSelectedCoating
            // 
            this.cmbSelectedCoating.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.cmbSelectedCoating.DropDownHeight = 200;
            this.cmbSelectedCoating.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSelectedCoating.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbSelectedCoating.ForeColor = System.Drawing.SystemColors.Control;
            this.cmbSelectedCoating.FormattingEnabled = true;
            this.cmbSelectedCoating.IntegralHeight = false;
            this.cmbSelectedCoating.Location = new System.Drawing.Point(4, 6);
            this.cmbSelectedCoating.MaxDropDownItems = 30;
            this.cmbSelectedCoating.Name = "cmbSelectedCoating";
            this.cmbSelectedCoating.Size = new System.Drawing.Size(157, 21);
            this.cmbSelectedCoating.TabIndex = 167;
            this.cmbSelectedCoating.SelectedIndexChanged += new System.EventHandler(this.cmbSelectedCoating_SelectedIndexChanged);
            // 
            // radAdvancedCoating
            // 
            this.radAdvancedCoating.AutoSize = true;
            this.radAdvancedCoating.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radAdvancedCoating.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radAdvancedCoating.Location = new System.Drawing.Point(7, 38);
            this.radAdvancedCoating.Name = "radAdvancedCoating";
            this.radAdvancedCoating.Size = new System.Drawing.Size(71, 17);
            this.radAdvancedCoating.TabIndex = 208;
            this.radAdvancedCoating.Text = "Advanced";
            this.radAdvancedCoating.UseVisualStyleBackColor = true;
            this.radAdvancedCoating.CheckedChanged += new System.EventHandler(this.Coating_CheckedChanged);
            // 
            // pnlSimpleCoatingOptions
            // 
            this.pnlSimpleCoatingOptions.Controls.Add(this.label17);
            this.pnlSimpleCoatingOptions.Controls.Add(this.txtTransmission);
            this.pnlSimpleCoatingOptions.Controls.Add(this.txtReflection);
            this.pnlSimpleCoatingOptions.Controls.Add(this.label15);
            this.pnlSimpleCoatingOptions.Controls.Add(this.txtAbsorption);
            this.pnlSimpleCoatingOptions.Controls.Add(this.label16);
            this.pnlSimpleCoatingOptions.Location = new System.Drawing.Point(147, 3);
            this.pnlSimpleCoatingOptions.Name = "pnlSimpleCoatingOptions";
            this.pnlSimpleCoatingOptions.Size = new System.Drawing.Size(252, 26);
            this.pnlSimpleCoatingOptions.TabIndex = 206;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label17.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label17.Location = new System.Drawing.Point(1, 5);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(13, 13);
            this.label17.TabIndex = 161;
            this.label17.Text = "R";
            // 
            // txtTransmission
            // 
            this.txtTransmission.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtTransmission.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTransmission.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTransmission.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtTransmission.IsInteger = false;
            this.txtTransmission.Location = new System.Drawing.Point(83, 2);
            this.txtTransmission.MaxValue = 0D;
            this.txtTransmission.MinValue = 0D;
            this.txtTransmission.Name = "txtTransmission";
            this.txtTransmission.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtTransmission.Precision = 12;
            this.txtTransmission.Size = new System.Drawing.Size(40, 21);
            this.txtTransmission.StaticColor = false;
            this.txtTransmission.TabIndex = 159;
            this.txtTransmission.Text = "98,5";
            this.txtTransmission.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTransmission.UseMinMaxValue = false;
            this.txtTransmission.Value = 98.5D;
            this.txtTransmission.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PercentValue;
            this.txtTransmission.TextChanged += new System.EventHandler(this.txtReflection_TextChanged);
            // 
            // txtReflection
            // 
            this.txtReflection.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtReflection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtReflection.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtReflection.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtReflection.IsInteger = false;
            this.txtReflection.Location = new System.Drawing.Point(21, 2);
            this.txtReflection.MaxValue = 0D;
            this.txtReflection.MinValue = 0D;
            this.txtReflection.Name = "txtReflection";
            this.txtReflection.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtReflection.Precision = 12;
            this.txtReflection.Size = new System.Drawing.Size(40, 21);
            this.txtReflection.StaticColor = false;
            this.txtReflection.TabIndex = 157;
            this.txtReflection.Text = "1,5";
            this.txtReflection.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtReflection.UseMinMaxValue = false;
            this.txtReflection.Value = 1.5D;
            this.txtReflection.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PercentValue;
            this.txtReflection.TextChanged += new System.EventHandler(this.txtReflection_TextChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label15.Location = new System.Drawing.Point(129, 5);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(13, 13);
            this.label15.TabIndex = 163;
            this.label15.Text = "A";
            // 
            // txtAbsorption
            // 
            this.txtAbsorption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtAbsorption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAbsorption.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAbsorption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtAbsorption.IsInteger = false;
            this.txtAbsorption.Location = new System.Drawing.Point(151, 2);
            this.txtAbsorption.MaxValue = 0D;
            this.txtAbsorption.MinValue = 0D;
            this.txtAbsorption.Name = "txtAbsorption";
            this.txtAbsorption.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtAbsorption.Precision = 12;
            this.txtAbsorption.ReadOnly = true;
            this.txtAbsorption.Size = new System.Drawing.Size(40, 21);
            this.txtAbsorption.StaticColor = false;
            this.txtAbsorption.TabIndex = 160;
            this.txtAbsorption.Text = "0";
            this.txtAbsorption.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtAbsorption.UseMinMaxValue = false;
            this.txtAbsorption.Value = 0D;
            this.txtAbsorption.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PercentValue;
            this.txtAbsorption.TextChanged += new System.EventHandler(this.txtReflection_TextChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label16.Location = new System.Drawing.Point(65, 5);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(12, 13);
            this.label16.TabIndex = 162;
            this.label16.Text = "T";
            // 
            // radSimpleCoating
            // 
            this.radSimpleCoating.AutoSize = true;
            this.radSimpleCoating.Checked = true;
            this.radSimpleCoating.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radSimpleCoating.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radSimpleCoating.Location = new System.Drawing.Point(7, 6);
            this.radSimpleCoating.Name = "radSimpleCoating";
            this.radSimpleCoating.Size = new System.Drawing.Size(94, 17);
            this.radSimpleCoating.TabIndex = 205;
            this.radSimpleCoating.TabStop = true;
            this.radSimpleCoating.Text = "Simple Coating";
            this.radSimpleCoating.UseVisualStyleBackColor = true;
            this.radSimpleCoating.CheckedChanged += new System.EventHandler(this.Coating_CheckedChanged);
            // 
            // cmdPosition
            // 
            this.cmdPosition.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdPosition.Font = new System.Drawing.Font("Calibri", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            this.cmdPosition.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdPosition.Image = ((System.Drawing.Image)(resources.GetObject("cmdPosition.Image")));
            this.cmdPosition.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdPosition.Location = new System.Drawing.Point(235, 10);
            this.cmdPosition.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdPosition.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdPosition.Name = "cmdPosition";
            this.cmdPosition.Selected = true;
            this.cmdPosition.Size = new System.Drawing.Size(80, 24);
            this.cmdPosition.SuppressInventorSelectSetChanges = true;
            this.cmdPosition.TabIndex = 207;
            this.cmdPosition.Text = "Position";
            this.cmdPosition.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdPosition.Visible = false;
            // 
            // cmdMaterial
            // 
            this.cmdMaterial.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdMaterial.Font = new System.Drawing.Font("Calibri", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            this.cmdMaterial.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdMaterial.Image = ((System.Drawing.Image)(resources.GetObject("cmdMaterial.Image")));
            this.cmdMaterial.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdMaterial.Location = new System.Drawing.Point(324, 10);
            this.cmdMaterial.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdMaterial.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdMaterial.Name = "cmdMaterial";
            this.cmdMaterial.Selected = true;
            this.cmdMaterial.Size = new System.Drawing.Size(80, 24);
            this.cmdMaterial.SuppressInventorSelectSetChanges = true;
            this.cmdMaterial.TabIndex = 206;
            this.cmdMaterial.Text = "Material";
            this.cmdMaterial.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdMaterial.Visible = false;
            // 
            // pnlPosition
            // 
            this.pnlPosition.Controls.Add(this.labTranslationX);
            this.pnlPosition.Controls.Add(this.cmdResetMatrix);
            this.pnlPosition.Controls.Add(this.txtTransformationZ);
            this.pnlPosition.Controls.Add(this.txtTransformationY);
            this.pnlPosition.Controls.Add(this.txtTransformationX);
            this.pnlPosition.Controls.Add(this.labTransformationZ);
            this.pnlPosition.Controls.Add(this.labTransformationY);
            this.pnlPosition.Controls.Add(this.labTransformationX);
            this.pnlPosition.Controls.Add(this.txtTranslationZ);
            this.pnlPosition.Controls.Add(this.txtTranslationY);
            this.pnlPosition.Controls.Add(this.txtTranslationX);
            this.pnlPosition.Controls.Add(this.labTranslationZ);
            this.pnlPosition.Controls.Add(this.labTranslationY);
            this.pnlPosition.Location = new System.Drawing.Point(7, 288);
            this.pnlPosition.Name = "pnlPosition";
            this.pnlPosition.Size = new System.Drawing.Size(413, 60);
            this.pnlPosition.TabIndex = 208;
            // 
            // pnlMaterialAndCoating
            // 
            this.pnlMaterialAndCoating.Controls.Add(this.chkCoating);
            this.pnlMaterialAndCoating.Controls.Add(this.pnlCoating);
            this.pnlMaterialAndCoating.Controls.Add(this.pnlMaterialSelection);
            this.pnlMaterialAndCoating.Location = new System.Drawing.Point(7, 354);
            this.pnlMaterialAndCoating.Name = "pnlMaterialAndCoating";
            this.pnlMaterialAndCoating.Size = new System.Drawing.Size(413, 122);
            this.pnlMaterialAndCoating.TabIndex = 210;
            // 
            // cmdStart
            // 
            this.cmdStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdStart.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdStart.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdStart.Image = ((System.Drawing.Image)(resources.GetObject("cmdStart.Image")));
            this.cmdStart.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdStart.Location = new System.Drawing.Point(150, 260);
            this.cmdStart.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdStart.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdStart.Name = "cmdStart";
            this.cmdStart.Selected = false;
            this.cmdStart.Size = new System.Drawing.Size(80, 24);
            this.cmdStart.SuppressInventorSelectSetChanges = true;
            this.cmdStart.TabIndex = 211;
            this.cmdStart.Text = "Start";
            this.cmdStart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdStart.Click += new System.EventHandler(this.cmdStart_Click);
            // 
            // cmdDown
            // 
            this.cmdDown.AutoSize = true;
            this.cmdDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDown.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.cmdDown.HoverImage_Dark = global::ralneDex.Properties.Resources.DarkOverDown;
            this.cmdDown.HoverImage_Light = global::ralneDex.Properties.Resources.LightOverDown;
            this.cmdDown.Image = ((System.Drawing.Image)(resources.GetObject("cmdDown.Image")));
            this.cmdDown.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdDown.Location = new System.Drawing.Point(14, 260);
            this.cmdDown.MaximumSize = new System.Drawing.Size(24, 24);
            this.cmdDown.MinimumSize = new System.Drawing.Size(24, 24);
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.Selected = false;
            this.cmdDown.Size = new System.Drawing.Size(24, 24);
            this.cmdDown.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalDown;
            this.cmdDown.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalDown;
            this.cmdDown.SuppressInventorSelectSetChanges = true;
            this.cmdDown.TabIndex = 217;
            this.cmdDown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
            // 
            // cmdUp
            // 
            this.cmdUp.AutoSize = true;
            this.cmdUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdUp.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdUp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.cmdUp.HoverImage_Dark = global::ralneDex.Properties.Resources.DarkOverUp;
            this.cmdUp.HoverImage_Light = global::ralneDex.Properties.Resources.LightOverUp;
            this.cmdUp.Image = ((System.Drawing.Image)(resources.GetObject("cmdUp.Image")));
            this.cmdUp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdUp.Location = new System.Drawing.Point(14, 260);
            this.cmdUp.MaximumSize = new System.Drawing.Size(24, 24);
            this.cmdUp.MinimumSize = new System.Drawing.Size(24, 24);
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.Selected = false;
            this.cmdUp.Size = new System.Drawing.Size(24, 24);
            this.cmdUp.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalUp;
            this.cmdUp.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalUp;
            this.cmdUp.SuppressInventorSelectSetChanges = true;
            this.cmdUp.TabIndex = 216;
            this.cmdUp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
            // 
            // frmContentCenter
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.ClientSize = new System.Drawing.Size(430, 480);
            this.Controls.Add(this.cmdDown);
            this.Controls.Add(this.cmdUp);
            this.Controls.Add(this.cmdStart);
            this.Controls.Add(this.pnlMaterialAndCoating);
            this.Controls.Add(this.pnlPosition);
            this.Controls.Add(this.cmdPosition);
            this.Controls.Add(this.cmdMaterial);
            this.Controls.Add(this.cmdDefaultParams);
            this.Controls.Add(this.lblInvalid);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.cmdInsertNew);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Name = "frmContentCenter";
            this.Opacity = 0.9999999999999999;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmContentCenter_FormClosing);
            this.pnlMaterialSelection.ResumeLayout(false);
            this.pnlCoating.ResumeLayout(false);
            this.pnlCoating.PerformLayout();
            this.pnlAdvancedCoatingOptions.ResumeLayout(false);
            this.pnlAdvancedCoatingOptions.PerformLayout();
            this.pnlSimpleCoatingOptions.ResumeLayout(false);
            this.pnlSimpleCoatingOptions.PerformLayout();
            this.pnlPosition.ResumeLayout(false);
            this.pnlPosition.PerformLayout();
            this.pnlMaterialAndCoating.ResumeLayout(false);
            this.pnlMaterialAndCoating.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public ralneDex.FX64_Controls.FX64_TextBox txtName;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdInsertNew;
        private System.Windows.Forms.Label lblInvalid;
        private ralneDex.FX64_Controls.FX64_NumericBox txtTranslationX;
        public ralneDex.FX64_Controls.FX64_ComboBox cmbSelectedGlass;
        public ralneDex.FX64_Controls.FX64_ButtonMiddle cmdGlasSelector;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdResetMatrix;
        private ralneDex.FX64_Controls.FX64_NumericBox txtTransformationZ;
        private ralneDex.FX64_Controls.FX64_NumericBox txtTransformationY;
        private ralneDex.FX64_Controls.FX64_NumericBox txtTransformationX;
        private ralneDex.FX64_Controls.FX64_StaticColorLabel labTransformationZ;
        private ralneDex.FX64_Controls.FX64_StaticColorLabel labTransformationY;
        private ralneDex.FX64_Controls.FX64_StaticColorLabel labTransformationX;
        private ralneDex.FX64_Controls.FX64_NumericBox txtTranslationZ;
        private ralneDex.FX64_Controls.FX64_NumericBox txtTranslationY;
        private ralneDex.FX64_Controls.FX64_StaticColorLabel labTranslationZ;
        private ralneDex.FX64_Controls.FX64_StaticColorLabel labTranslationY;
        private ralneDex.FX64_Controls.FX64_StaticColorLabel labTranslationX;
        private System.Windows.Forms.Panel pnlMaterialSelection;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdDefaultParams;
        internal ralneDex.FX64_Controls.FX64_CheckBox chkCoating;
        private System.Windows.Forms.Panel pnlCoating;
        private System.Windows.Forms.Panel pnlAdvancedCoatingOptions;
        private ralneDex.FX64_Controls.FX64_ComboBox cmbSelectedCoating;
        private ralneDex.FX64_Controls.FX64_RadioButton radAdvancedCoating;
        private System.Windows.Forms.Panel pnlSimpleCoatingOptions;
        private System.Windows.Forms.Label label17;
        private ralneDex.FX64_Controls.FX64_NumericBox txtTransmission;
        private ralneDex.FX64_Controls.FX64_NumericBox txtReflection;
        private System.Windows.Forms.Label label15;
        private ralneDex.FX64_Controls.FX64_NumericBox txtAbsorption;
        private System.Windows.Forms.Label label16;
        private ralneDex.FX64_Controls.FX64_RadioButton radSimpleCoating;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdPosition;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdMaterial;
        private System.Windows.Forms.Panel pnlPosition;
        private System.Windows.Forms.Panel pnlMaterialAndCoating;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdStart;
        private ralneDex.FX64_Controls.FX64_ButtonSmall cmdDelete;
        private ralneDex.FX64_Controls.FX64_ButtonSmall cmdEdit;
        private ralneDex.FX64_Controls.FX64_ButtonSmall cmdNew;
        private FX64_Controls.FX64_ButtonSmall cmdDown;
        private FX64_Controls.FX64_ButtonSmall cmdUp;
    }
}
