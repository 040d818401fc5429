namespace ralneDex
{
    partial class FX64_IESLightSource
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FX64_IESLightSource));
            this.picGraph = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbSelectedSpectrum = new System.Windows.Forms.ComboBox();
            this.cmdIESFolder = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbSelectedIESFiles = new System.Windows.Forms.ComboBox();
            this.lblLamp = new System.Windows.Forms.Label();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblLampValue = new System.Windows.Forms.Label();
            this.lblMaxValue = new System.Windows.Forms.Label();
            this.lblPower = new System.Windows.Forms.Label();
            this.lblPowerValue = new System.Windows.Forms.Label();
            this.lblMultiplierValue = new System.Windows.Forms.Label();
            this.lblMulitplier = new System.Windows.Forms.Label();
            this.lblTypeValue = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.ctxSelections = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmdCheckAll = new System.Windows.Forms.ToolStripMenuItem();
            this.cmdUncheckAll = new System.Windows.Forms.ToolStripMenuItem();
            this.cmdCheckComplementary = new System.Windows.Forms.ToolStripMenuItem();
            this.cmdNew = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTotalRays = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.cmdAlign = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.lvwHorAngles = new ralneDex.FX64_Controls.FX64_ListViewWithSelection();
            this.clm1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            ((System.ComponentModel.ISupportInitialize)(this.picGraph)).BeginInit();
            this.ctxSelections.SuspendLayout();
            this.SuspendLayout();
            // 
            // picGraph
            // 
            this.picGraph.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.picGraph.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picGraph.Location = new System.Drawing.Point(230, 112);
            this.picGraph.Margin = new System.Windows.Forms.Padding(4, 15, 4, 5);
            this.picGraph.Name = "picGraph";
            this.picGraph.Size = new System.Drawing.Size(150, 154);
            this.picGraph.TabIndex = 0;
            this.picGraph.TabStop = false;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.Control;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(3, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 26);
            this.label1.TabIndex = 210;
            this.label1.Text = "Spectrum";
            // 
            // cmbSelectedSpectrum
            // 
            this.cmbSelectedSpectrum.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.cmbSelectedSpectrum.DropDownHeight = 200;
            this.cmbSelectedSpectrum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSelectedSpectrum.Enabled = false;
            this.cmbSelectedSpectrum.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbSelectedSpectrum.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbSelectedSpectrum.ForeColor = System.Drawing.SystemColors.Control;
            this.cmbSelectedSpectrum.FormattingEnabled = true;
            this.cmbSelectedSpectrum.IntegralHeight = false;
            this.cmbSelectedSpectrum.Location = new System.Drawing.Point(96, 54);
            this.cmbSelectedSpectrum.Margin = new System.Windows.Forms.Padding(4, 18, 4, 5);
            this.cmbSelectedSpectrum.MaxDropDownItems = 30;
            this.cmbSelectedSpectrum.Name = "cmbSelectedSpectrum";
            this.cmbSelectedSpectrum.Size = new System.Drawing.Size(248, 29);
            this.cmbSelectedSpectrum.TabIndex = 209;
            this.cmbSelectedSpectrum.SelectedIndexChanged += new System.EventHandler(this.cmbSelectedSpectrum_SelectedIndexChanged);
            // 
            // cmdIESFolder
            // 
            this.cmdIESFolder.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.cmdIESFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdIESFolder.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdIESFolder.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdIESFolder.Location = new System.Drawing.Point(356, 8);
            this.cmdIESFolder.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmdIESFolder.Name = "cmdIESFolder";
            this.cmdIESFolder.Size = new System.Drawing.Size(36, 37);
            this.cmdIESFolder.TabIndex = 208;
            this.cmdIESFolder.Text = "...";
            this.cmdIESFolder.UseVisualStyleBackColor = true;
            this.cmdIESFolder.Click += new System.EventHandler(this.cmdIESFolder_Click);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.SystemColors.Control;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(3, 15);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(86, 26);
            this.label5.TabIndex = 207;
            this.label5.Text = "IES file";
            // 
            // cmbSelectedIESFiles
            // 
            this.cmbSelectedIESFiles.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.cmbSelectedIESFiles.DropDownHeight = 200;
            this.cmbSelectedIESFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSelectedIESFiles.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbSelectedIESFiles.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbSelectedIESFiles.ForeColor = System.Drawing.SystemColors.Control;
            this.cmbSelectedIESFiles.FormattingEnabled = true;
            this.cmbSelectedIESFiles.IntegralHeight = false;
            this.cmbSelectedIESFiles.Location = new System.Drawing.Point(96, 11);
            this.cmbSelectedIESFiles.Margin = new System.Windows.Forms.Padding(4, 18, 4, 5);
            this.cmbSelectedIESFiles.MaxDropDownItems = 30;
            this.cmbSelectedIESFiles.Name = "cmbSelectedIESFiles";
            this.cmbSelectedIESFiles.Size = new System.Drawing.Size(248, 29);
            this.cmbSelectedIESFiles.TabIndex = 206;
            this.cmbSelectedIESFiles.SelectedIndexChanged += new System.EventHandler(this.cmbSelectedIESFiles_SelectedIndexChanged);
            // 
            // lblLamp
            // 
            this.lblLamp.BackColor = System.Drawing.Color.Transparent;
            this.lblLamp.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLamp.ForeColor = System.Drawing.SystemColors.Control;
            this.lblLamp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLamp.Location = new System.Drawing.Point(3, 111);
            this.lblLamp.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
            this.lblLamp.Name = "lblLamp";
            this.lblLamp.Size = new System.Drawing.Size(70, 26);
            this.lblLamp.TabIndex = 212;
            this.lblLamp.Text = "Lamp";
            // 
            // lblMax
            // 
            this.lblMax.BackColor = System.Drawing.Color.Transparent;
            this.lblMax.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMax.ForeColor = System.Drawing.SystemColors.Control;
            this.lblMax.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMax.Location = new System.Drawing.Point(3, 138);
            this.lblMax.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(70, 26);
            this.lblMax.TabIndex = 213;
            this.lblMax.Text = "Max.";
            // 
            // lblLampValue
            // 
            this.lblLampValue.BackColor = System.Drawing.Color.Transparent;
            this.lblLampValue.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLampValue.ForeColor = System.Drawing.SystemColors.Control;
            this.lblLampValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLampValue.Location = new System.Drawing.Point(99, 111);
            this.lblLampValue.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
            this.lblLampValue.Name = "lblLampValue";
            this.lblLampValue.Size = new System.Drawing.Size(123, 26);
            this.lblLampValue.TabIndex = 214;
            this.lblLampValue.Text = "0 lm";
            // 
            // lblMaxValue
            // 
            this.lblMaxValue.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxValue.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxValue.ForeColor = System.Drawing.SystemColors.Control;
            this.lblMaxValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMaxValue.Location = new System.Drawing.Point(99, 138);
            this.lblMaxValue.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
            this.lblMaxValue.Name = "lblMaxValue";
            this.lblMaxValue.Size = new System.Drawing.Size(123, 26);
            this.lblMaxValue.TabIndex = 215;
            this.lblMaxValue.Text = "0 cd/klm";
            // 
            // lblPower
            // 
            this.lblPower.BackColor = System.Drawing.Color.Transparent;
            this.lblPower.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPower.ForeColor = System.Drawing.SystemColors.Control;
            this.lblPower.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPower.Location = new System.Drawing.Point(3, 168);
            this.lblPower.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
            this.lblPower.Name = "lblPower";
            this.lblPower.Size = new System.Drawing.Size(70, 26);
            this.lblPower.TabIndex = 216;
            this.lblPower.Text = "Power";
            // 
            // lblPowerValue
            // 
            this.lblPowerValue.BackColor = System.Drawing.Color.Transparent;
            this.lblPowerValue.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPowerValue.ForeColor = System.Drawing.SystemColors.Control;
            this.lblPowerValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPowerValue.Location = new System.Drawing.Point(99, 168);
            this.lblPowerValue.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
            this.lblPowerValue.Name = "lblPowerValue";
            this.lblPowerValue.Size = new System.Drawing.Size(123, 26);
            this.lblPowerValue.TabIndex = 217;
            this.lblPowerValue.Text = "0 W";
            // 
            // lblMultiplierValue
            // 
            this.lblMultiplierValue.BackColor = System.Drawing.Color.Transparent;
            this.lblMultiplierValue.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMultiplierValue.ForeColor = System.Drawing.SystemColors.Control;
            this.lblMultiplierValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMultiplierValue.Location = new System.Drawing.Point(99, 194);
            this.lblMultiplierValue.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
            this.lblMultiplierValue.Name = "lblMultiplierValue";
            this.lblMultiplierValue.Size = new System.Drawing.Size(123, 26);
            this.lblMultiplierValue.TabIndex = 220;
            this.lblMultiplierValue.Text = "1";
            // 
            // lblMulitplier
            // 
            this.lblMulitplier.BackColor = System.Drawing.Color.Transparent;
            this.lblMulitplier.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMulitplier.ForeColor = System.Drawing.SystemColors.Control;
            this.lblMulitplier.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMulitplier.Location = new System.Drawing.Point(4, 194);
            this.lblMulitplier.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
            this.lblMulitplier.Name = "lblMulitplier";
            this.lblMulitplier.Size = new System.Drawing.Size(89, 26);
            this.lblMulitplier.TabIndex = 218;
            this.lblMulitplier.Text = "Multiplier";
            // 
            // lblTypeValue
            // 
            this.lblTypeValue.BackColor = System.Drawing.Color.Transparent;
            this.lblTypeValue.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTypeValue.ForeColor = System.Drawing.SystemColors.Control;
            this.lblTypeValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTypeValue.Location = new System.Drawing.Point(99, 220);
            this.lblTypeValue.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
            this.lblTypeValue.Name = "lblTypeValue";
            this.lblTypeValue.Size = new System.Drawing.Size(123, 26);
            this.lblTypeValue.TabIndex = 223;
            this.lblTypeValue.Text = "C";
            // 
            // lblType
            // 
            this.lblType.BackColor = System.Drawing.Color.Transparent;
            this.lblType.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType.ForeColor = System.Drawing.SystemColors.Control;
            this.lblType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblType.Location = new System.Drawing.Point(3, 220);
            this.lblType.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(70, 26);
            this.lblType.TabIndex = 222;
            this.lblType.Text = "Type";
            // 
            // ctxSelections
            // 
            this.ctxSelections.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.ctxSelections.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmdCheckAll,
            this.cmdUncheckAll,
            this.cmdCheckComplementary});
            this.ctxSelections.Name = "ctxSelections";
            this.ctxSelections.Size = new System.Drawing.Size(288, 82);
            this.ctxSelections.Opening += new System.ComponentModel.CancelEventHandler(this.ctxSelections_Opening);
            // 
            // cmdCheckAll
            // 
            this.cmdCheckAll.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCheckAll.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCheckAll.Name = "cmdCheckAll";
            this.cmdCheckAll.Size = new System.Drawing.Size(287, 26);
            this.cmdCheckAll.Text = "Check All";
            this.cmdCheckAll.Click += new System.EventHandler(this.cmdCheckAll_Click);
            // 
            // cmdUncheckAll
            // 
            this.cmdUncheckAll.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdUncheckAll.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdUncheckAll.Name = "cmdUncheckAll";
            this.cmdUncheckAll.Size = new System.Drawing.Size(287, 26);
            this.cmdUncheckAll.Text = "Uncheck All";
            this.cmdUncheckAll.Click += new System.EventHandler(this.cmdUncheckAll_Click);
            // 
            // cmdCheckComplementary
            // 
            this.cmdCheckComplementary.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCheckComplementary.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCheckComplementary.Name = "cmdCheckComplementary";
            this.cmdCheckComplementary.Size = new System.Drawing.Size(287, 26);
            this.cmdCheckComplementary.Text = "Check Complementary angles";
            this.cmdCheckComplementary.Click += new System.EventHandler(this.cmdCheckComplementary_Click);
            // 
            // cmdNew
            // 
            this.cmdNew.Enabled = false;
            this.cmdNew.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.cmdNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdNew.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdNew.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdNew.Location = new System.Drawing.Point(356, 51);
            this.cmdNew.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmdNew.Name = "cmdNew";
            this.cmdNew.Size = new System.Drawing.Size(36, 37);
            this.cmdNew.TabIndex = 229;
            this.cmdNew.Text = "...";
            this.cmdNew.UseVisualStyleBackColor = true;
            this.cmdNew.Click += new System.EventHandler(this.cmdEdit_Click);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.SystemColors.Control;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(3, 248);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 26);
            this.label2.TabIndex = 232;
            this.label2.Text = "Rays";
            // 
            // txtTotalRays
            // 
            this.txtTotalRays.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtTotalRays.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTotalRays.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTotalRays.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtTotalRays.IsInteger = false;
            this.txtTotalRays.Location = new System.Drawing.Point(96, 243);
            this.txtTotalRays.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtTotalRays.MaxValue = 1000D;
            this.txtTotalRays.MinValue = 0D;
            this.txtTotalRays.Name = "txtTotalRays";
            this.txtTotalRays.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtTotalRays.Precision = 12;
            this.txtTotalRays.Size = new System.Drawing.Size(124, 28);
            this.txtTotalRays.StaticColor = false;
            this.txtTotalRays.TabIndex = 231;
            this.txtTotalRays.Text = "10000000";
            this.txtTotalRays.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTotalRays.UseMinMaxValue = false;
            this.txtTotalRays.Value = 10000000D;
            this.txtTotalRays.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtTotalRays.TextChanged += new System.EventHandler(this.txtTotalRays_TextChanged);
            // 
            // cmdAlign
            // 
            this.cmdAlign.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdAlign.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdAlign.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdAlign.Image = ((System.Drawing.Image)(resources.GetObject("cmdAlign.Image")));
            this.cmdAlign.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdAlign.Location = new System.Drawing.Point(4, 289);
            this.cmdAlign.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.cmdAlign.MaximumSize = new System.Drawing.Size(120, 37);
            this.cmdAlign.MinimumSize = new System.Drawing.Size(120, 37);
            this.cmdAlign.Name = "cmdAlign";
            this.cmdAlign.Selected = false;
            this.cmdAlign.Size = new System.Drawing.Size(120, 37);
            this.cmdAlign.SuppressInventorSelectSetChanges = true;
            this.cmdAlign.TabIndex = 230;
            this.cmdAlign.Text = "Face";
            this.cmdAlign.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdAlign.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdAlign_MouseDown);
            // 
            // lvwHorAngles
            // 
            this.lvwHorAngles.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.lvwHorAngles.CheckBoxes = true;
            this.lvwHorAngles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clm1});
            this.lvwHorAngles.ContextMenuStrip = this.ctxSelections;
            this.lvwHorAngles.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvwHorAngles.ForeColor = System.Drawing.SystemColors.Control;
            this.lvwHorAngles.FullRowSelect = true;
            this.lvwHorAngles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvwHorAngles.Location = new System.Drawing.Point(400, 8);
            this.lvwHorAngles.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lvwHorAngles.MultiSelect = false;
            this.lvwHorAngles.Name = "lvwHorAngles";
            this.lvwHorAngles.OwnerDraw = true;
            this.lvwHorAngles.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.lvwHorAngles.SelectionForeColor = System.Drawing.Color.White;
            this.lvwHorAngles.Size = new System.Drawing.Size(124, 290);
            this.lvwHorAngles.TabIndex = 227;
            this.lvwHorAngles.UseCompatibleStateImageBehavior = false;
            this.lvwHorAngles.View = System.Windows.Forms.View.Details;
            this.lvwHorAngles.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvwHorAngles_ItemChecked);
            this.lvwHorAngles.SelectedIndexChanged += new System.EventHandler(this.lvwHorAngles_SelectedIndexChanged);
            this.lvwHorAngles.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvwHorAngles_MouseDown);
            // 
            // clm1
            // 
            this.clm1.Width = 50;
            // 
            // FX64_IESLightSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtTotalRays);
            this.Controls.Add(this.cmdAlign);
            this.Controls.Add(this.cmdNew);
            this.Controls.Add(this.cmbSelectedIESFiles);
            this.Controls.Add(this.lvwHorAngles);
            this.Controls.Add(this.lblTypeValue);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.cmbSelectedSpectrum);
            this.Controls.Add(this.lblMultiplierValue);
            this.Controls.Add(this.lblMulitplier);
            this.Controls.Add(this.cmdIESFolder);
            this.Controls.Add(this.lblPowerValue);
            this.Controls.Add(this.lblPower);
            this.Controls.Add(this.lblMaxValue);
            this.Controls.Add(this.lblLampValue);
            this.Controls.Add(this.lblMax);
            this.Controls.Add(this.lblLamp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.picGraph);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MinimumSize = new System.Drawing.Size(594, 338);
            this.Name = "FX64_IESLightSource";
            this.Size = new System.Drawing.Size(594, 338);
            ((System.ComponentModel.ISupportInitialize)(this.picGraph)).EndInit();
            this.ctxSelections.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.PictureBox picGraph;
        public System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button cmdIESFolder;
        public System.Windows.Forms.Label label5;
        public System.Windows.Forms.Label lblLamp;
        public System.Windows.Forms.Label lblMax;
        public System.Windows.Forms.Label lblLampValue;
        public System.Windows.Forms.Label lblMaxValue;
        public System.Windows.Forms.Label lblPower;
        public System.Windows.Forms.Label lblPowerValue;
        public System.Windows.Forms.Label lblMultiplierValue;
        public System.Windows.Forms.Label lblMulitplier;
        public System.Windows.Forms.Label lblTypeValue;
        public System.Windows.Forms.Label lblType;
        public System.Windows.Forms.ComboBox cmbSelectedSpectrum;
        public System.Windows.Forms.ComboBox cmbSelectedIESFiles;
        private FX64_Controls.FX64_ListViewWithSelection lvwHorAngles;
        private System.Windows.Forms.ColumnHeader clm1;
        private System.Windows.Forms.ContextMenuStrip ctxSelections;
        private System.Windows.Forms.ToolStripMenuItem cmdCheckAll;
        private System.Windows.Forms.ToolStripMenuItem cmdUncheckAll;
        private System.Windows.Forms.ToolStripMenuItem cmdCheckComplementary;
        private System.Windows.Forms.Button cmdNew;
        private FX64_Controls.FX64_ButtonMiddle cmdAlign;
        public FX64_Controls.FX64_NumericBox txtTotalRays;
        public System.Windows.Forms.Label label2;



    }
}
