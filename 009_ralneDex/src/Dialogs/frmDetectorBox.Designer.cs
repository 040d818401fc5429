namespace ralneDex.Dialogs {
    partial class frmDetectorBox
        : ralneDex.TORDARIX_Controls.TORDARIX_WindowsForm, TORDARIX_ILocalizable, TORDARIX_IFormWithSettings {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ralneDex.Dialogs.frmDetectorBox));
            this.picBackground = new System.Windows.Forms.PictureBox();
            this.txtWidth = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.txtHeight = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.txtDepth = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.pnlPosition = new System.Windows.Forms.Panel();
            this.cmdInsertNew = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.labTranslationX = new ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel();
            this.txtTransformationZ = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.txtTransformationY = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.txtTransformationX = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.labTransformationZ = new ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel();
            this.labTransformationY = new ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel();
            this.labTransformationX = new ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel();
            this.txtTranslationZ = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.txtTranslationY = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.txtTranslationX = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.labTranslationZ = new ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel();
            this.labTranslationY = new ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel();
            this.lblCoords = new System.Windows.Forms.Label();
            this.lblTransform = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picBackground)).BeginInit();
            this.pnlPosition.SuspendLayout();
            this.SuspendLayout();
            // 
            // picBackground
            // 
            this.picBackground.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picBackground.Image = global::ralneDex.Properties.Resources.box_light;
            this.picBackground.Location = new System.Drawing.Point(12, 12);
            this.picBackground.Name = "picBackground";
            this.picBackground.Size = new System.Drawing.Size(391, 252);
            this.picBackground.TabIndex = 0;
            this.picBackground.TabStop = false;
            // 
            // txtWidth
            // 
            this.txtWidth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWidth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtWidth.IsInteger = false;
            this.txtWidth.Location = new System.Drawing.Point(161, 228);
            this.txtWidth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtWidth.MaxValue = 0D;
            this.txtWidth.MinValue = 0D;
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Length;
            this.txtWidth.Precision = 12;
            this.txtWidth.Size = new System.Drawing.Size(40, 21);
            this.txtWidth.StaticColor = false;
            this.txtWidth.TabIndex = 3;
            this.txtWidth.Text = "2";
            this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtWidth.UseMinMaxValue = false;
            this.txtWidth.Value = 2D;
            this.txtWidth.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtWidth.TextChanged += new System.EventHandler(this.txtValues_TextChanged);
            // 
            // txtHeight
            // 
            this.txtHeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHeight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHeight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtHeight.IsInteger = false;
            this.txtHeight.Location = new System.Drawing.Point(74, 121);
            this.txtHeight.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtHeight.MaxValue = 0D;
            this.txtHeight.MinValue = 0D;
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Length;
            this.txtHeight.Precision = 12;
            this.txtHeight.Size = new System.Drawing.Size(40, 21);
            this.txtHeight.StaticColor = false;
            this.txtHeight.TabIndex = 4;
            this.txtHeight.Text = "2";
            this.txtHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHeight.UseMinMaxValue = false;
            this.txtHeight.Value = 2D;
            this.txtHeight.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtHeight.TextChanged += new System.EventHandler(this.txtValues_TextChanged);
            // 
            // txtDepth
            // 
            this.txtDepth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtDepth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDepth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDepth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtDepth.IsInteger = false;
            this.txtDepth.Location = new System.Drawing.Point(126, 30);
            this.txtDepth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDepth.MaxValue = 0D;
            this.txtDepth.MinValue = 0D;
            this.txtDepth.Name = "txtDepth";
            this.txtDepth.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Length;
            this.txtDepth.Precision = 12;
            this.txtDepth.Size = new System.Drawing.Size(40, 21);
            this.txtDepth.StaticColor = false;
            this.txtDepth.TabIndex = 5;
            this.txtDepth.Text = "2";
            this.txtDepth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDepth.UseMinMaxValue = false;
            this.txtDepth.Value = 2D;
            this.txtDepth.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDepth.TextChanged += new System.EventHandler(this.txtValues_TextChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblDimensions.Location = new System.Drawing.Point(249, 30);
            this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(90, 13);
            this.lblDimensions.TabIndex = 22;
            this.lblDimensions.Text = "Dimensions in cm";
            // 
            // pnlPosition
            // 
            this.pnlPosition.Controls.Add(this.cmdInsertNew);
            this.pnlPosition.Controls.Add(this.labTranslationX);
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
            this.pnlPosition.Location = new System.Drawing.Point(12, 298);
            this.pnlPosition.Name = "pnlPosition";
            this.pnlPosition.Size = new System.Drawing.Size(413, 60);
            this.pnlPosition.TabIndex = 209;
            // 
            // cmdInsertNew
            // 
            this.cmdInsertNew.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.cmdInsertNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdInsertNew.Font = new System.Drawing.Font("Calibri", 8.25f);
            this.cmdInsertNew.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdInsertNew.Image = ((System.Drawing.Image)(resources.GetObject("cmdInsertNew.Image")));
            this.cmdInsertNew.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdInsertNew.Location = new System.Drawing.Point(311, 26);
            this.cmdInsertNew.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdInsertNew.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdInsertNew.Name = "cmdInsertNew";
            this.cmdInsertNew.Selected = false;
            this.cmdInsertNew.Size = new System.Drawing.Size(80, 24);
            this.cmdInsertNew.SuppressInventorSelectSetChanges = false;
            this.cmdInsertNew.TabIndex = 210;
            this.cmdInsertNew.Text = "Insert";
            this.cmdInsertNew.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdInsertNew.Click += new System.EventHandler(this.cmdInsertNew_Click);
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
            this.txtTransformationZ.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Other;
            this.txtTransformationZ.Precision = 8;
            this.txtTransformationZ.Size = new System.Drawing.Size(40, 21);
            this.txtTransformationZ.StaticColor = false;
            this.txtTransformationZ.TabIndex = 161;
            this.txtTransformationZ.Text = "0";
            this.txtTransformationZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTransformationZ.UseMinMaxValue = true;
            this.txtTransformationZ.Value = 0D;
            this.txtTransformationZ.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtTransformationZ.TextChanged += new System.EventHandler(this.txtValues_TextChanged);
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
            this.txtTransformationY.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Other;
            this.txtTransformationY.Precision = 8;
            this.txtTransformationY.Size = new System.Drawing.Size(40, 21);
            this.txtTransformationY.StaticColor = false;
            this.txtTransformationY.TabIndex = 160;
            this.txtTransformationY.Text = "0";
            this.txtTransformationY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTransformationY.UseMinMaxValue = true;
            this.txtTransformationY.Value = 0D;
            this.txtTransformationY.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtTransformationY.TextChanged += new System.EventHandler(this.txtValues_TextChanged);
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
            this.txtTransformationX.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Other;
            this.txtTransformationX.Precision = 8;
            this.txtTransformationX.Size = new System.Drawing.Size(40, 21);
            this.txtTransformationX.StaticColor = false;
            this.txtTransformationX.TabIndex = 159;
            this.txtTransformationX.Text = "0";
            this.txtTransformationX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTransformationX.UseMinMaxValue = true;
            this.txtTransformationX.Value = 0D;
            this.txtTransformationX.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtTransformationX.TextChanged += new System.EventHandler(this.txtValues_TextChanged);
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
            this.txtTranslationZ.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Length;
            this.txtTranslationZ.Precision = 8;
            this.txtTranslationZ.Size = new System.Drawing.Size(40, 21);
            this.txtTranslationZ.StaticColor = false;
            this.txtTranslationZ.TabIndex = 158;
            this.txtTranslationZ.Text = "0";
            this.txtTranslationZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTranslationZ.UseMinMaxValue = false;
            this.txtTranslationZ.Value = 0D;
            this.txtTranslationZ.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtTranslationZ.TextChanged += new System.EventHandler(this.txtValues_TextChanged);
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
            this.txtTranslationY.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Length;
            this.txtTranslationY.Precision = 8;
            this.txtTranslationY.Size = new System.Drawing.Size(40, 21);
            this.txtTranslationY.StaticColor = false;
            this.txtTranslationY.TabIndex = 157;
            this.txtTranslationY.Text = "0";
            this.txtTranslationY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTranslationY.UseMinMaxValue = false;
            this.txtTranslationY.Value = 0D;
            this.txtTranslationY.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtTranslationY.TextChanged += new System.EventHandler(this.txtValues_TextChanged);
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
            this.txtTranslationX.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Length;
            this.txtTranslationX.Precision = 8;
            this.txtTranslationX.Size = new System.Drawing.Size(40, 21);
            this.txtTranslationX.StaticColor = false;
            this.txtTranslationX.TabIndex = 156;
            this.txtTranslationX.Text = "0";
            this.txtTranslationX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTranslationX.UseMinMaxValue = false;
            this.txtTranslationX.Value = 0D;
            this.txtTranslationX.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtTranslationX.TextChanged += new System.EventHandler(this.txtValues_TextChanged);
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
            // lblCoords
            // 
            this.lblCoords.AutoSize = true;
            this.lblCoords.ForeColor = System.Drawing.Color.Black;
            this.lblCoords.Location = new System.Drawing.Point(12, 282);
            this.lblCoords.Name = "lblCoords";
            this.lblCoords.Size = new System.Drawing.Size(129, 13);
            this.lblCoords.TabIndex = 210;
            this.lblCoords.Text = "Translation (Center of Box)";
            // 
            // lblTransform
            // 
            this.lblTransform.AutoSize = true;
            this.lblTransform.ForeColor = System.Drawing.Color.Black;
            this.lblTransform.Location = new System.Drawing.Point(163, 282);
            this.lblTransform.Name = "lblTransform";
            this.lblTransform.Size = new System.Drawing.Size(47, 13);
            this.lblTransform.TabIndex = 211;
            this.lblTransform.Text = "Rotation";
            // 
            // frmDetectorBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(436, 367);
            this.Controls.Add(this.lblTransform);
            this.Controls.Add(this.lblCoords);
            this.Controls.Add(this.pnlPosition);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtDepth);
            this.Controls.Add(this.txtHeight);
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.picBackground);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.Name = "frmDetectorBox";
            this.Opacity = 0.9999999999999999D;
            this.Text = "Detector Box";
            ((System.ComponentModel.ISupportInitialize)(this.picBackground)).EndInit();
            this.pnlPosition.ResumeLayout(false);
            this.pnlPosition.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox picBackground;
        public ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtWidth;
        public ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtHeight;
        public ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtDepth;
        public System.Windows.Forms.Label lblDimensions;
        private System.Windows.Forms.Panel pnlPosition;
        private ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel labTranslationX;
        private ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtTransformationZ;
        private ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtTransformationY;
        private ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtTransformationX;
        private ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel labTransformationZ;
        private ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel labTransformationY;
        private ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel labTransformationX;
        private ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtTranslationZ;
        private ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtTranslationY;
        private ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtTranslationX;
        private ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel labTranslationZ;
        private ralneDex.TORDARIX_Controls.TORDARIX_StaticColorLabel labTranslationY;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdInsertNew;
        private System.Windows.Forms.Label lblCoords;
        private System.Windows.Forms.Label lblTransform;
    }
}
