namespace SysaTra
{
    partial class frmRayData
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRayData));
            this.tabQuery = new System.Windows.Forms.TabControl();
            this.tabNumbers = new System.Windows.Forms.TabPage();
            this.txtLimit = new System.Windows.Forms.TextBox();
            this.tordaRix_GroupBox4 = new SysaTra.FX64_GroupBox();
            this.numPercent = new SysaTra.FX64_NumericBox();
            this.radFixed = new System.Windows.Forms.RadioButton();
            this.radPercentage = new System.Windows.Forms.RadioButton();
            this.numFixed = new SysaTra.FX64_NumericBox();
            this.tordaRix_GroupBox3 = new SysaTra.FX64_GroupBox();
            this.radSequence = new System.Windows.Forms.RadioButton();
            this.radRandom = new System.Windows.Forms.RadioButton();
            this.tordaRix_GroupBox2 = new SysaTra.FX64_GroupBox();
            this.radRays = new System.Windows.Forms.RadioButton();
            this.radSegments = new System.Windows.Forms.RadioButton();
            this.tabDetectorPixel = new System.Windows.Forms.TabPage();
            this.radArea = new System.Windows.Forms.RadioButton();
            this.radPixel = new System.Windows.Forms.RadioButton();
            this.tordaRix_GroupBox1 = new SysaTra.FX64_GroupBox();
            this.cmdPick = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.pnlX2Y2 = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.numY2 = new SysaTra.FX64_NumericBox();
            this.numX2 = new SysaTra.FX64_NumericBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.numY1 = new SysaTra.FX64_NumericBox();
            this.numX1 = new SysaTra.FX64_NumericBox();
            this.chkHighlightDetector_DetectorPixel = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbDetectors_DetectorPixel = new System.Windows.Forms.ComboBox();
            this.tabCustomSQL = new System.Windows.Forms.TabPage();
            this.label12 = new System.Windows.Forms.Label();
            this.cmbStatus = new System.Windows.Forms.ComboBox();
            this.chkHightlightFaces = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbFaces = new System.Windows.Forms.ComboBox();
            this.chkHightlightLightsource = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbLightsources = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbSpectrums = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbWavelength = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbMaterial = new System.Windows.Forms.ComboBox();
            this.chkHighlightDetector_CustomSQL = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbDetectors_CustomSQL = new System.Windows.Forms.ComboBox();
            this.txtSQL = new System.Windows.Forms.TextBox();
            this.cmbStatusIDs = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdFaceID = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdLightsourcesID = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmbSpectrumWaveIDs = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdWaveID = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdMaterialID = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdDetectorID = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.tabResult = new System.Windows.Forms.TabControl();
            this.tabInventor = new System.Windows.Forms.TabPage();
            this.cmdShowInInventor = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.tabOpenGL = new System.Windows.Forms.TabPage();
            this.chkBrowser = new System.Windows.Forms.CheckBox();
            this.trvBrowser = new System.Windows.Forms.TreeView();
            this.lblQueryResults_Model = new System.Windows.Forms.Label();
            this.chkWireframe = new System.Windows.Forms.CheckBox();
            this.chkShaded = new System.Windows.Forms.CheckBox();
            this.cmdShowInControl = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.ctlOpenGL = new CustomControls.OpenGLDisplay();
            this.tabDatagrid = new System.Windows.Forms.TabPage();
            this.lblQueryResults_Table = new System.Windows.Forms.Label();
            this.cmdFillList = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.dgvTableDisplay = new System.Windows.Forms.DataGridView();
            this.tabQuery.SuspendLayout();
            this.tabNumbers.SuspendLayout();
            this.tordaRix_GroupBox4.SuspendLayout();
            this.tordaRix_GroupBox3.SuspendLayout();
            this.tordaRix_GroupBox2.SuspendLayout();
            this.tabDetectorPixel.SuspendLayout();
            this.tordaRix_GroupBox1.SuspendLayout();
            this.pnlX2Y2.SuspendLayout();
            this.tabCustomSQL.SuspendLayout();
            this.tabResult.SuspendLayout();
            this.tabInventor.SuspendLayout();
            this.tabOpenGL.SuspendLayout();
            this.tabDatagrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTableDisplay)).BeginInit();
            this.SuspendLayout();
            // 
            // tabQuery
            // 
            this.tabQuery.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabQuery.Controls.Add(this.tabNumbers);
            this.tabQuery.Controls.Add(this.tabDetectorPixel);
            this.tabQuery.Controls.Add(this.tabCustomSQL);
            this.tabQuery.Location = new System.Drawing.Point(12, 10);
            this.tabQuery.Name = "tabQuery";
            this.tabQuery.SelectedIndex = 0;
            this.tabQuery.Size = new System.Drawing.Size(740, 293);
            this.tabQuery.TabIndex = 27;
            this.tabQuery.SelectedIndexChanged += new System.EventHandler(this.tabQuery_SelectedIndexChanged);
            this.tabQuery.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabQuery_Selected);
            // 
            // tabNumbers
            // 
            this.tabNumbers.Controls.Add(this.txtLimit);
            this.tabNumbers.Controls.Add(this.tordaRix_GroupBox4);
            this.tabNumbers.Controls.Add(this.tordaRix_GroupBox3);
            this.tabNumbers.Controls.Add(this.tordaRix_GroupBox2);
            this.tabNumbers.Location = new System.Drawing.Point(4, 22);
            this.tabNumbers.Name = "tabNumbers";
            this.tabNumbers.Size = new System.Drawing.Size(732, 267);
            this.tabNumbers.TabIndex = 2;
            this.tabNumbers.Text = "Limited Number";
            this.tabNumbers.UseVisualStyleBackColor = true;
            // 
            // txtLimit
            // 
            this.txtLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLimit.Location = new System.Drawing.Point(6, 209);
            this.txtLimit.Multiline = true;
            this.txtLimit.Name = "txtLimit";
            this.txtLimit.ReadOnly = true;
            this.txtLimit.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLimit.Size = new System.Drawing.Size(721, 55);
            this.txtLimit.TabIndex = 41;
            this.txtLimit.Text = "SELECT * FROM TRays";
            // 
            // tordaRix_GroupBox4
            // 
            this.tordaRix_GroupBox4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.tordaRix_GroupBox4.CaptionText = "Result Limits";
            this.tordaRix_GroupBox4.Controls.Add(this.numPercent);
            this.tordaRix_GroupBox4.Controls.Add(this.radFixed);
            this.tordaRix_GroupBox4.Controls.Add(this.radPercentage);
            this.tordaRix_GroupBox4.Controls.Add(this.numFixed);
            this.tordaRix_GroupBox4.ForeColor = System.Drawing.Color.DarkGray;
            this.tordaRix_GroupBox4.Location = new System.Drawing.Point(3, 3);
            this.tordaRix_GroupBox4.MinimumSize = new System.Drawing.Size(20, 20);
            this.tordaRix_GroupBox4.Name = "tordaRix_GroupBox4";
            this.tordaRix_GroupBox4.Size = new System.Drawing.Size(382, 78);
            this.tordaRix_GroupBox4.TabIndex = 40;
            // 
            // numPercent
            // 
            this.numPercent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.numPercent.Enabled = false;
            this.numPercent.ForeColor = System.Drawing.Color.DarkGray;
            this.numPercent.IsInteger = false;
            this.numPercent.Location = new System.Drawing.Point(113, 41);
            this.numPercent.MaxValue = 512D;
            this.numPercent.MinValue = 0D;
            this.numPercent.Name = "numPercent";
            this.numPercent.Precision = 12;
            this.numPercent.Size = new System.Drawing.Size(70, 21);
            this.numPercent.StaticColor = false;
            this.numPercent.TabIndex = 35;
            this.numPercent.Text = "10";
            this.numPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numPercent.UseMinMaxValue = false;
            this.numPercent.Value = 10D;
            this.numPercent.ValueRestriction = SysaTra.FX64_NumericBox.NumberValidationEnum.PercentValue;
            this.numPercent.TextChanged += new System.EventHandler(this.numPercent_TextChanged);
            // 
            // radFixed
            // 
            this.radFixed.AutoSize = true;
            this.radFixed.Checked = true;
            this.radFixed.Location = new System.Drawing.Point(17, 19);
            this.radFixed.Name = "radFixed";
            this.radFixed.Size = new System.Drawing.Size(90, 17);
            this.radFixed.TabIndex = 0;
            this.radFixed.TabStop = true;
            this.radFixed.Text = "Fixed Number";
            this.radFixed.UseVisualStyleBackColor = true;
            this.radFixed.CheckedChanged += new System.EventHandler(this.PercentOrFixed_CheckedChanged);
            // 
            // radPercentage
            // 
            this.radPercentage.AutoSize = true;
            this.radPercentage.Location = new System.Drawing.Point(17, 42);
            this.radPercentage.Name = "radPercentage";
            this.radPercentage.Size = new System.Drawing.Size(79, 17);
            this.radPercentage.TabIndex = 1;
            this.radPercentage.Text = "Percentage";
            this.radPercentage.UseVisualStyleBackColor = true;
            this.radPercentage.CheckedChanged += new System.EventHandler(this.PercentOrFixed_CheckedChanged);
            // 
            // numFixed
            // 
            this.numFixed.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.numFixed.ForeColor = System.Drawing.Color.DarkGray;
            this.numFixed.IsInteger = true;
            this.numFixed.Location = new System.Drawing.Point(113, 16);
            this.numFixed.MaxValue = 512D;
            this.numFixed.MinValue = 0D;
            this.numFixed.Name = "numFixed";
            this.numFixed.Precision = 12;
            this.numFixed.Size = new System.Drawing.Size(70, 21);
            this.numFixed.StaticColor = false;
            this.numFixed.TabIndex = 34;
            this.numFixed.Text = "1000";
            this.numFixed.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numFixed.UseMinMaxValue = false;
            this.numFixed.Value = 1000D;
            this.numFixed.ValueRestriction = SysaTra.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.numFixed.TextChanged += new System.EventHandler(this.numFixed_TextChanged);
            // 
            // tordaRix_GroupBox3
            // 
            this.tordaRix_GroupBox3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.tordaRix_GroupBox3.CaptionText = "Selection Mode";
            this.tordaRix_GroupBox3.Controls.Add(this.radSequence);
            this.tordaRix_GroupBox3.Controls.Add(this.radRandom);
            this.tordaRix_GroupBox3.ForeColor = System.Drawing.Color.DarkGray;
            this.tordaRix_GroupBox3.Location = new System.Drawing.Point(3, 148);
            this.tordaRix_GroupBox3.MinimumSize = new System.Drawing.Size(20, 20);
            this.tordaRix_GroupBox3.Name = "tordaRix_GroupBox3";
            this.tordaRix_GroupBox3.Size = new System.Drawing.Size(382, 55);
            this.tordaRix_GroupBox3.TabIndex = 39;
            // 
            // radSequence
            // 
            this.radSequence.AutoSize = true;
            this.radSequence.Checked = true;
            this.radSequence.Location = new System.Drawing.Point(17, 19);
            this.radSequence.Name = "radSequence";
            this.radSequence.Size = new System.Drawing.Size(71, 17);
            this.radSequence.TabIndex = 0;
            this.radSequence.TabStop = true;
            this.radSequence.Text = "Sequence";
            this.radSequence.UseVisualStyleBackColor = true;
            this.radSequence.CheckedChanged += new System.EventHandler(this.SequenceOrRandom_CheckedChanged);
            // 
            // radRandom
            // 
            this.radRandom.AutoSize = true;
            this.radRandom.Location = new System.Drawing.Point(93, 19);
            this.radRandom.Name = "radRandom";
            this.radRandom.Size = new System.Drawing.Size(64, 17);
            this.radRandom.TabIndex = 1;
            this.radRandom.Text = "Random";
            this.radRandom.UseVisualStyleBackColor = true;
            this.radRandom.CheckedChanged += new System.EventHandler(this.SequenceOrRandom_CheckedChanged);
            // 
            // tordaRix_GroupBox2
            // 
            this.tordaRix_GroupBox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.tordaRix_GroupBox2.CaptionText = "Selected Objects";
            this.tordaRix_GroupBox2.Controls.Add(this.radRays);
            this.tordaRix_GroupBox2.Controls.Add(this.radSegments);
            this.tordaRix_GroupBox2.ForeColor = System.Drawing.Color.DarkGray;
            this.tordaRix_GroupBox2.Location = new System.Drawing.Point(3, 87);
            this.tordaRix_GroupBox2.MinimumSize = new System.Drawing.Size(20, 20);
            this.tordaRix_GroupBox2.Name = "tordaRix_GroupBox2";
            this.tordaRix_GroupBox2.Size = new System.Drawing.Size(382, 55);
            this.tordaRix_GroupBox2.TabIndex = 38;
            // 
            // radRays
            // 
            this.radRays.AutoSize = true;
            this.radRays.Checked = true;
            this.radRays.Location = new System.Drawing.Point(17, 19);
            this.radRays.Name = "radRays";
            this.radRays.Size = new System.Drawing.Size(47, 17);
            this.radRays.TabIndex = 0;
            this.radRays.TabStop = true;
            this.radRays.Text = "Rays";
            this.radRays.UseVisualStyleBackColor = true;
            this.radRays.CheckedChanged += new System.EventHandler(this.RaysOrSegments_CheckedChanged);
            // 
            // radSegments
            // 
            this.radSegments.AutoSize = true;
            this.radSegments.Location = new System.Drawing.Point(93, 19);
            this.radSegments.Name = "radSegments";
            this.radSegments.Size = new System.Drawing.Size(90, 17);
            this.radSegments.TabIndex = 1;
            this.radSegments.Text = "Ray Segments";
            this.radSegments.UseVisualStyleBackColor = true;
            this.radSegments.CheckedChanged += new System.EventHandler(this.RaysOrSegments_CheckedChanged);
            // 
            // tabDetectorPixel
            // 
            this.tabDetectorPixel.Controls.Add(this.radArea);
            this.tabDetectorPixel.Controls.Add(this.radPixel);
            this.tabDetectorPixel.Controls.Add(this.tordaRix_GroupBox1);
            this.tabDetectorPixel.Controls.Add(this.chkHighlightDetector_DetectorPixel);
            this.tabDetectorPixel.Controls.Add(this.label7);
            this.tabDetectorPixel.Controls.Add(this.cmbDetectors_DetectorPixel);
            this.tabDetectorPixel.Location = new System.Drawing.Point(4, 22);
            this.tabDetectorPixel.Name = "tabDetectorPixel";
            this.tabDetectorPixel.Padding = new System.Windows.Forms.Padding(3);
            this.tabDetectorPixel.Size = new System.Drawing.Size(732, 267);
            this.tabDetectorPixel.TabIndex = 1;
            this.tabDetectorPixel.Text = "DetectorPixel";
            this.tabDetectorPixel.UseVisualStyleBackColor = true;
            // 
            // radArea
            // 
            this.radArea.AutoSize = true;
            this.radArea.Location = new System.Drawing.Point(113, 33);
            this.radArea.Name = "radArea";
            this.radArea.Size = new System.Drawing.Size(47, 17);
            this.radArea.TabIndex = 39;
            this.radArea.Text = "Area";
            this.radArea.UseVisualStyleBackColor = true;
            this.radArea.CheckedChanged += new System.EventHandler(this.radPixelArea_CheckedChanged);
            // 
            // radPixel
            // 
            this.radPixel.AutoSize = true;
            this.radPixel.Checked = true;
            this.radPixel.Location = new System.Drawing.Point(9, 33);
            this.radPixel.Name = "radPixel";
            this.radPixel.Size = new System.Drawing.Size(48, 17);
            this.radPixel.TabIndex = 38;
            this.radPixel.TabStop = true;
            this.radPixel.Text = "Pixel";
            this.radPixel.UseVisualStyleBackColor = true;
            this.radPixel.CheckedChanged += new System.EventHandler(this.radPixelArea_CheckedChanged);
            // 
            // tordaRix_GroupBox1
            // 
            this.tordaRix_GroupBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.tordaRix_GroupBox1.CaptionText = "Pixel Coordinate(s)";
            this.tordaRix_GroupBox1.Controls.Add(this.cmdPick);
            this.tordaRix_GroupBox1.Controls.Add(this.pnlX2Y2);
            this.tordaRix_GroupBox1.Controls.Add(this.label9);
            this.tordaRix_GroupBox1.Controls.Add(this.label8);
            this.tordaRix_GroupBox1.Controls.Add(this.numY1);
            this.tordaRix_GroupBox1.Controls.Add(this.numX1);
            this.tordaRix_GroupBox1.ForeColor = System.Drawing.Color.DarkGray;
            this.tordaRix_GroupBox1.Location = new System.Drawing.Point(6, 56);
            this.tordaRix_GroupBox1.MinimumSize = new System.Drawing.Size(20, 20);
            this.tordaRix_GroupBox1.Name = "tordaRix_GroupBox1";
            this.tordaRix_GroupBox1.Size = new System.Drawing.Size(382, 85);
            this.tordaRix_GroupBox1.TabIndex = 37;
            // 
            // cmdPick
            // 
            this.cmdPick.AutoSize = true;
            this.cmdPick.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdPick.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdPick.ForeColor = System.Drawing.Color.DarkGray;
            this.cmdPick.Image = ((System.Drawing.Image)(resources.GetObject("cmdPick.Image")));
            this.cmdPick.Location = new System.Drawing.Point(287, 17);
            this.cmdPick.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdPick.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdPick.Name = "cmdPick";
            this.cmdPick.Selected = false;
            this.cmdPick.Size = new System.Drawing.Size(80, 24);
            this.cmdPick.SuppressInventorSelectSetChanges = true;
            this.cmdPick.TabIndex = 42;
            this.cmdPick.Text = "From Image";
            this.cmdPick.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdPick.Click += new System.EventHandler(this.cmdPick_Click);
            // 
            // pnlX2Y2
            // 
            this.pnlX2Y2.Controls.Add(this.label10);
            this.pnlX2Y2.Controls.Add(this.label11);
            this.pnlX2Y2.Controls.Add(this.numY2);
            this.pnlX2Y2.Controls.Add(this.numX2);
            this.pnlX2Y2.Enabled = false;
            this.pnlX2Y2.Location = new System.Drawing.Point(27, 46);
            this.pnlX2Y2.Name = "pnlX2Y2";
            this.pnlX2Y2.Size = new System.Drawing.Size(238, 25);
            this.pnlX2Y2.TabIndex = 41;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(149, 4);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(18, 13);
            this.label10.TabIndex = 40;
            this.label10.Text = "Y2";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 4);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(19, 13);
            this.label11.TabIndex = 39;
            this.label11.Text = "X2";
            // 
            // numY2
            // 
            this.numY2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.numY2.ForeColor = System.Drawing.Color.DarkGray;
            this.numY2.IsInteger = true;
            this.numY2.Location = new System.Drawing.Point(173, 1);
            this.numY2.MaxValue = 512D;
            this.numY2.MinValue = 0D;
            this.numY2.Name = "numY2";
            this.numY2.Precision = 12;
            this.numY2.Size = new System.Drawing.Size(65, 21);
            this.numY2.StaticColor = false;
            this.numY2.TabIndex = 38;
            this.numY2.Text = "0";
            this.numY2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numY2.UseMinMaxValue = true;
            this.numY2.Value = 0D;
            this.numY2.ValueRestriction = SysaTra.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // numX2
            // 
            this.numX2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.numX2.ForeColor = System.Drawing.Color.DarkGray;
            this.numX2.IsInteger = true;
            this.numX2.Location = new System.Drawing.Point(33, 1);
            this.numX2.MaxValue = 512D;
            this.numX2.MinValue = 0D;
            this.numX2.Name = "numX2";
            this.numX2.Precision = 12;
            this.numX2.Size = new System.Drawing.Size(65, 21);
            this.numX2.StaticColor = false;
            this.numX2.TabIndex = 37;
            this.numX2.Text = "0";
            this.numX2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numX2.UseMinMaxValue = true;
            this.numX2.Value = 0D;
            this.numX2.ValueRestriction = SysaTra.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(176, 22);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(18, 13);
            this.label9.TabIndex = 36;
            this.label9.Text = "Y1";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(35, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(19, 13);
            this.label8.TabIndex = 35;
            this.label8.Text = "X1";
            // 
            // numY1
            // 
            this.numY1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.numY1.ForeColor = System.Drawing.Color.DarkGray;
            this.numY1.IsInteger = true;
            this.numY1.Location = new System.Drawing.Point(200, 19);
            this.numY1.MaxValue = 512D;
            this.numY1.MinValue = 0D;
            this.numY1.Name = "numY1";
            this.numY1.Precision = 12;
            this.numY1.Size = new System.Drawing.Size(65, 21);
            this.numY1.StaticColor = false;
            this.numY1.TabIndex = 34;
            this.numY1.Text = "0";
            this.numY1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numY1.UseMinMaxValue = true;
            this.numY1.Value = 0D;
            this.numY1.ValueRestriction = SysaTra.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // numX1
            // 
            this.numX1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.numX1.ForeColor = System.Drawing.Color.DarkGray;
            this.numX1.IsInteger = true;
            this.numX1.Location = new System.Drawing.Point(60, 19);
            this.numX1.MaxValue = 512D;
            this.numX1.MinValue = 0D;
            this.numX1.Name = "numX1";
            this.numX1.Precision = 12;
            this.numX1.Size = new System.Drawing.Size(65, 21);
            this.numX1.StaticColor = false;
            this.numX1.TabIndex = 33;
            this.numX1.Text = "0";
            this.numX1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numX1.UseMinMaxValue = true;
            this.numX1.Value = 0D;
            this.numX1.ValueRestriction = SysaTra.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // chkHighlightDetector_DetectorPixel
            // 
            this.chkHighlightDetector_DetectorPixel.AutoSize = true;
            this.chkHighlightDetector_DetectorPixel.Location = new System.Drawing.Point(308, 8);
            this.chkHighlightDetector_DetectorPixel.Name = "chkHighlightDetector_DetectorPixel";
            this.chkHighlightDetector_DetectorPixel.Size = new System.Drawing.Size(111, 17);
            this.chkHighlightDetector_DetectorPixel.TabIndex = 32;
            this.chkHighlightDetector_DetectorPixel.Text = "Highlight Selected";
            this.chkHighlightDetector_DetectorPixel.UseVisualStyleBackColor = true;
            this.chkHighlightDetector_DetectorPixel.CheckedChanged += new System.EventHandler(this.chkHighlightDetector_DetectorPixel_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 9);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(54, 13);
            this.label7.TabIndex = 30;
            this.label7.Text = "Detectors";
            // 
            // cmbDetectors_DetectorPixel
            // 
            this.cmbDetectors_DetectorPixel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDetectors_DetectorPixel.FormattingEnabled = true;
            this.cmbDetectors_DetectorPixel.Location = new System.Drawing.Point(77, 5);
            this.cmbDetectors_DetectorPixel.Name = "cmbDetectors_DetectorPixel";
            this.cmbDetectors_DetectorPixel.Size = new System.Drawing.Size(225, 21);
            this.cmbDetectors_DetectorPixel.TabIndex = 29;
            this.cmbDetectors_DetectorPixel.SelectedIndexChanged += new System.EventHandler(this.cmbDetectors_DetectorPixel_SelectedIndexChanged);
            // 
            // tabCustomSQL
            // 
            this.tabCustomSQL.Controls.Add(this.label12);
            this.tabCustomSQL.Controls.Add(this.cmbStatus);
            this.tabCustomSQL.Controls.Add(this.chkHightlightFaces);
            this.tabCustomSQL.Controls.Add(this.label6);
            this.tabCustomSQL.Controls.Add(this.cmbFaces);
            this.tabCustomSQL.Controls.Add(this.chkHightlightLightsource);
            this.tabCustomSQL.Controls.Add(this.label5);
            this.tabCustomSQL.Controls.Add(this.cmbLightsources);
            this.tabCustomSQL.Controls.Add(this.label4);
            this.tabCustomSQL.Controls.Add(this.cmbSpectrums);
            this.tabCustomSQL.Controls.Add(this.label3);
            this.tabCustomSQL.Controls.Add(this.cmbWavelength);
            this.tabCustomSQL.Controls.Add(this.label2);
            this.tabCustomSQL.Controls.Add(this.cmbMaterial);
            this.tabCustomSQL.Controls.Add(this.chkHighlightDetector_CustomSQL);
            this.tabCustomSQL.Controls.Add(this.label1);
            this.tabCustomSQL.Controls.Add(this.cmbDetectors_CustomSQL);
            this.tabCustomSQL.Controls.Add(this.txtSQL);
            this.tabCustomSQL.Controls.Add(this.cmbStatusIDs);
            this.tabCustomSQL.Controls.Add(this.cmdFaceID);
            this.tabCustomSQL.Controls.Add(this.cmdLightsourcesID);
            this.tabCustomSQL.Controls.Add(this.cmbSpectrumWaveIDs);
            this.tabCustomSQL.Controls.Add(this.cmdWaveID);
            this.tabCustomSQL.Controls.Add(this.cmdMaterialID);
            this.tabCustomSQL.Controls.Add(this.cmdDetectorID);
            this.tabCustomSQL.Location = new System.Drawing.Point(4, 22);
            this.tabCustomSQL.Name = "tabCustomSQL";
            this.tabCustomSQL.Padding = new System.Windows.Forms.Padding(3);
            this.tabCustomSQL.Size = new System.Drawing.Size(732, 267);
            this.tabCustomSQL.TabIndex = 0;
            this.tabCustomSQL.Text = "Custom SQL Query";
            this.tabCustomSQL.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(370, 94);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(37, 13);
            this.label12.TabIndex = 50;
            this.label12.Text = "Status";
            // 
            // cmbStatus
            // 
            this.cmbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStatus.FormattingEnabled = true;
            this.cmbStatus.Location = new System.Drawing.Point(436, 91);
            this.cmbStatus.Name = "cmbStatus";
            this.cmbStatus.Size = new System.Drawing.Size(205, 21);
            this.cmbStatus.TabIndex = 49;
            // 
            // chkHightlightFaces
            // 
            this.chkHightlightFaces.AutoSize = true;
            this.chkHightlightFaces.Location = new System.Drawing.Point(373, 59);
            this.chkHightlightFaces.Name = "chkHightlightFaces";
            this.chkHightlightFaces.Size = new System.Drawing.Size(111, 17);
            this.chkHightlightFaces.TabIndex = 48;
            this.chkHightlightFaces.Text = "Highlight Selected";
            this.chkHightlightFaces.UseVisualStyleBackColor = true;
            this.chkHightlightFaces.CheckedChanged += new System.EventHandler(this.chkHightlightFaces_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 60);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(48, 13);
            this.label6.TabIndex = 46;
            this.label6.Text = "All Faces";
            // 
            // cmbFaces
            // 
            this.cmbFaces.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFaces.FormattingEnabled = true;
            this.cmbFaces.Location = new System.Drawing.Point(76, 57);
            this.cmbFaces.Name = "cmbFaces";
            this.cmbFaces.Size = new System.Drawing.Size(205, 21);
            this.cmbFaces.TabIndex = 45;
            this.cmbFaces.SelectedIndexChanged += new System.EventHandler(this.cmbFaces_SelectedIndexChanged);
            // 
            // chkHightlightLightsource
            // 
            this.chkHightlightLightsource.AutoSize = true;
            this.chkHightlightLightsource.Location = new System.Drawing.Point(373, 33);
            this.chkHightlightLightsource.Name = "chkHightlightLightsource";
            this.chkHightlightLightsource.Size = new System.Drawing.Size(111, 17);
            this.chkHightlightLightsource.TabIndex = 44;
            this.chkHightlightLightsource.Text = "Highlight Selected";
            this.chkHightlightLightsource.UseVisualStyleBackColor = true;
            this.chkHightlightLightsource.CheckedChanged += new System.EventHandler(this.chkHightlightLightsource_CheckedChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 34);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(67, 13);
            this.label5.TabIndex = 42;
            this.label5.Text = "LightSources";
            // 
            // cmbLightsources
            // 
            this.cmbLightsources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLightsources.FormattingEnabled = true;
            this.cmbLightsources.Location = new System.Drawing.Point(76, 31);
            this.cmbLightsources.Name = "cmbLightsources";
            this.cmbLightsources.Size = new System.Drawing.Size(205, 21);
            this.cmbLightsources.TabIndex = 41;
            this.cmbLightsources.SelectedIndexChanged += new System.EventHandler(this.cmbLightsources_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(369, 120);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(57, 13);
            this.label4.TabIndex = 39;
            this.label4.Text = "Spectrums";
            // 
            // cmbSpectrums
            // 
            this.cmbSpectrums.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpectrums.FormattingEnabled = true;
            this.cmbSpectrums.Location = new System.Drawing.Point(436, 117);
            this.cmbSpectrums.Name = "cmbSpectrums";
            this.cmbSpectrums.Size = new System.Drawing.Size(205, 21);
            this.cmbSpectrums.TabIndex = 38;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 120);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 13);
            this.label3.TabIndex = 35;
            this.label3.Text = "Wavelengths";
            // 
            // cmbWavelength
            // 
            this.cmbWavelength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWavelength.FormattingEnabled = true;
            this.cmbWavelength.Location = new System.Drawing.Point(76, 117);
            this.cmbWavelength.Name = "cmbWavelength";
            this.cmbWavelength.Size = new System.Drawing.Size(205, 21);
            this.cmbWavelength.TabIndex = 34;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 33;
            this.label2.Text = "Materials";
            // 
            // cmbMaterial
            // 
            this.cmbMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMaterial.FormattingEnabled = true;
            this.cmbMaterial.Location = new System.Drawing.Point(76, 91);
            this.cmbMaterial.Name = "cmbMaterial";
            this.cmbMaterial.Size = new System.Drawing.Size(205, 21);
            this.cmbMaterial.TabIndex = 32;
            // 
            // chkHighlightDetector_CustomSQL
            // 
            this.chkHighlightDetector_CustomSQL.AutoSize = true;
            this.chkHighlightDetector_CustomSQL.Location = new System.Drawing.Point(373, 7);
            this.chkHighlightDetector_CustomSQL.Name = "chkHighlightDetector_CustomSQL";
            this.chkHighlightDetector_CustomSQL.Size = new System.Drawing.Size(111, 17);
            this.chkHighlightDetector_CustomSQL.TabIndex = 31;
            this.chkHighlightDetector_CustomSQL.Text = "Highlight Selected";
            this.chkHighlightDetector_CustomSQL.UseVisualStyleBackColor = true;
            this.chkHighlightDetector_CustomSQL.CheckedChanged += new System.EventHandler(this.chkHighlight_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 29;
            this.label1.Text = "Detectors";
            // 
            // cmbDetectors_CustomSQL
            // 
            this.cmbDetectors_CustomSQL.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDetectors_CustomSQL.FormattingEnabled = true;
            this.cmbDetectors_CustomSQL.Location = new System.Drawing.Point(76, 5);
            this.cmbDetectors_CustomSQL.Name = "cmbDetectors_CustomSQL";
            this.cmbDetectors_CustomSQL.Size = new System.Drawing.Size(205, 21);
            this.cmbDetectors_CustomSQL.TabIndex = 28;
            this.cmbDetectors_CustomSQL.SelectedIndexChanged += new System.EventHandler(this.cmbDetectors_SelectedIndexChanged);
            // 
            // txtSQL
            // 
            this.txtSQL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSQL.Location = new System.Drawing.Point(6, 147);
            this.txtSQL.Multiline = true;
            this.txtSQL.Name = "txtSQL";
            this.txtSQL.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSQL.Size = new System.Drawing.Size(720, 114);
            this.txtSQL.TabIndex = 27;
            this.txtSQL.Text = "SELECT * FROM TRays";
            // 
            // cmbStatusIDs
            // 
            this.cmbStatusIDs.AutoSize = true;
            this.cmbStatusIDs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbStatusIDs.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmbStatusIDs.ForeColor = System.Drawing.Color.DarkGray;
            this.cmbStatusIDs.Image = ((System.Drawing.Image)(resources.GetObject("cmbStatusIDs.Image")));
            this.cmbStatusIDs.Location = new System.Drawing.Point(647, 89);
            this.cmbStatusIDs.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmbStatusIDs.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmbStatusIDs.Name = "cmbStatusIDs";
            this.cmbStatusIDs.Selected = false;
            this.cmbStatusIDs.Size = new System.Drawing.Size(80, 24);
            this.cmbStatusIDs.SuppressInventorSelectSetChanges = true;
            this.cmbStatusIDs.TabIndex = 51;
            this.cmbStatusIDs.Text = "Add to SQL";
            this.cmbStatusIDs.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmbStatusIDs.Click += new System.EventHandler(this.cmbStatusIDs_Click);
            // 
            // cmdFaceID
            // 
            this.cmdFaceID.AutoSize = true;
            this.cmdFaceID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdFaceID.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdFaceID.ForeColor = System.Drawing.Color.DarkGray;
            this.cmdFaceID.Image = ((System.Drawing.Image)(resources.GetObject("cmdFaceID.Image")));
            this.cmdFaceID.Location = new System.Drawing.Point(287, 55);
            this.cmdFaceID.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdFaceID.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdFaceID.Name = "cmdFaceID";
            this.cmdFaceID.Selected = false;
            this.cmdFaceID.Size = new System.Drawing.Size(80, 24);
            this.cmdFaceID.SuppressInventorSelectSetChanges = true;
            this.cmdFaceID.TabIndex = 47;
            this.cmdFaceID.Text = "Add to SQL";
            this.cmdFaceID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdFaceID.Click += new System.EventHandler(this.cmdFaceID_Click);
            // 
            // cmdLightsourcesID
            // 
            this.cmdLightsourcesID.AutoSize = true;
            this.cmdLightsourcesID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdLightsourcesID.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdLightsourcesID.ForeColor = System.Drawing.Color.DarkGray;
            this.cmdLightsourcesID.Image = ((System.Drawing.Image)(resources.GetObject("cmdLightsourcesID.Image")));
            this.cmdLightsourcesID.Location = new System.Drawing.Point(287, 29);
            this.cmdLightsourcesID.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdLightsourcesID.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdLightsourcesID.Name = "cmdLightsourcesID";
            this.cmdLightsourcesID.Selected = false;
            this.cmdLightsourcesID.Size = new System.Drawing.Size(80, 24);
            this.cmdLightsourcesID.SuppressInventorSelectSetChanges = true;
            this.cmdLightsourcesID.TabIndex = 43;
            this.cmdLightsourcesID.Text = "Add to SQL";
            this.cmdLightsourcesID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdLightsourcesID.Click += new System.EventHandler(this.cmdLightsourcesID_Click);
            // 
            // cmbSpectrumWaveIDs
            // 
            this.cmbSpectrumWaveIDs.AutoSize = true;
            this.cmbSpectrumWaveIDs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbSpectrumWaveIDs.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmbSpectrumWaveIDs.ForeColor = System.Drawing.Color.DarkGray;
            this.cmbSpectrumWaveIDs.Image = ((System.Drawing.Image)(resources.GetObject("cmbSpectrumWaveIDs.Image")));
            this.cmbSpectrumWaveIDs.Location = new System.Drawing.Point(647, 115);
            this.cmbSpectrumWaveIDs.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmbSpectrumWaveIDs.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmbSpectrumWaveIDs.Name = "cmbSpectrumWaveIDs";
            this.cmbSpectrumWaveIDs.Selected = false;
            this.cmbSpectrumWaveIDs.Size = new System.Drawing.Size(80, 24);
            this.cmbSpectrumWaveIDs.SuppressInventorSelectSetChanges = true;
            this.cmbSpectrumWaveIDs.TabIndex = 40;
            this.cmbSpectrumWaveIDs.Text = "Add to SQL";
            this.cmbSpectrumWaveIDs.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmbSpectrumWaveIDs.Click += new System.EventHandler(this.cmbSpectrumWaveIDs_Click);
            // 
            // cmdWaveID
            // 
            this.cmdWaveID.AutoSize = true;
            this.cmdWaveID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdWaveID.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdWaveID.ForeColor = System.Drawing.Color.DarkGray;
            this.cmdWaveID.Image = ((System.Drawing.Image)(resources.GetObject("cmdWaveID.Image")));
            this.cmdWaveID.Location = new System.Drawing.Point(287, 115);
            this.cmdWaveID.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdWaveID.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdWaveID.Name = "cmdWaveID";
            this.cmdWaveID.Selected = false;
            this.cmdWaveID.Size = new System.Drawing.Size(80, 24);
            this.cmdWaveID.SuppressInventorSelectSetChanges = true;
            this.cmdWaveID.TabIndex = 37;
            this.cmdWaveID.Text = "Add to SQL";
            this.cmdWaveID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdWaveID.Click += new System.EventHandler(this.cmdWaveID_Click);
            // 
            // cmdMaterialID
            // 
            this.cmdMaterialID.AutoSize = true;
            this.cmdMaterialID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdMaterialID.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdMaterialID.ForeColor = System.Drawing.Color.DarkGray;
            this.cmdMaterialID.Image = ((System.Drawing.Image)(resources.GetObject("cmdMaterialID.Image")));
            this.cmdMaterialID.Location = new System.Drawing.Point(287, 89);
            this.cmdMaterialID.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdMaterialID.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdMaterialID.Name = "cmdMaterialID";
            this.cmdMaterialID.Selected = false;
            this.cmdMaterialID.Size = new System.Drawing.Size(80, 24);
            this.cmdMaterialID.SuppressInventorSelectSetChanges = true;
            this.cmdMaterialID.TabIndex = 36;
            this.cmdMaterialID.Text = "Add to SQL";
            this.cmdMaterialID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdMaterialID.Click += new System.EventHandler(this.cmdMaterialID_Click);
            // 
            // cmdDetectorID
            // 
            this.cmdDetectorID.AutoSize = true;
            this.cmdDetectorID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDetectorID.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdDetectorID.ForeColor = System.Drawing.Color.DarkGray;
            this.cmdDetectorID.Image = ((System.Drawing.Image)(resources.GetObject("cmdDetectorID.Image")));
            this.cmdDetectorID.Location = new System.Drawing.Point(287, 3);
            this.cmdDetectorID.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdDetectorID.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdDetectorID.Name = "cmdDetectorID";
            this.cmdDetectorID.Selected = false;
            this.cmdDetectorID.Size = new System.Drawing.Size(80, 24);
            this.cmdDetectorID.SuppressInventorSelectSetChanges = true;
            this.cmdDetectorID.TabIndex = 30;
            this.cmdDetectorID.Text = "Add to SQL";
            this.cmdDetectorID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdDetectorID.Click += new System.EventHandler(this.cmdDetectorID_Click);
            // 
            // tabResult
            // 
            this.tabResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabResult.Controls.Add(this.tabInventor);
            this.tabResult.Controls.Add(this.tabOpenGL);
            this.tabResult.Controls.Add(this.tabDatagrid);
            this.tabResult.Location = new System.Drawing.Point(12, 309);
            this.tabResult.Name = "tabResult";
            this.tabResult.SelectedIndex = 0;
            this.tabResult.Size = new System.Drawing.Size(740, 417);
            this.tabResult.TabIndex = 2;
            this.tabResult.SelectedIndexChanged += new System.EventHandler(this.tabResult_SelectedIndexChanged);
            // 
            // tabInventor
            // 
            this.tabInventor.Controls.Add(this.cmdShowInInventor);
            this.tabInventor.Location = new System.Drawing.Point(4, 22);
            this.tabInventor.Name = "tabInventor";
            this.tabInventor.Size = new System.Drawing.Size(732, 391);
            this.tabInventor.TabIndex = 3;
            this.tabInventor.Text = "Inventor";
            this.tabInventor.UseVisualStyleBackColor = true;
            // 
            // cmdShowInInventor
            // 
            this.cmdShowInInventor.AutoSize = true;
            this.cmdShowInInventor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdShowInInventor.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdShowInInventor.ForeColor = System.Drawing.Color.DarkGray;
            this.cmdShowInInventor.Image = ((System.Drawing.Image)(resources.GetObject("cmdShowInInventor.Image")));
            this.cmdShowInInventor.Location = new System.Drawing.Point(11, 9);
            this.cmdShowInInventor.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdShowInInventor.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdShowInInventor.Name = "cmdShowInInventor";
            this.cmdShowInInventor.Selected = false;
            this.cmdShowInInventor.Size = new System.Drawing.Size(80, 24);
            this.cmdShowInInventor.SuppressInventorSelectSetChanges = true;
            this.cmdShowInInventor.TabIndex = 8;
            this.cmdShowInInventor.Text = "Run Query";
            this.cmdShowInInventor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdShowInInventor.Click += new System.EventHandler(this.cmdShowInInventor_Click);
            // 
            // tabOpenGL
            // 
            this.tabOpenGL.Controls.Add(this.chkBrowser);
            this.tabOpenGL.Controls.Add(this.trvBrowser);
            this.tabOpenGL.Controls.Add(this.lblQueryResults_Model);
            this.tabOpenGL.Controls.Add(this.chkWireframe);
            this.tabOpenGL.Controls.Add(this.chkShaded);
            this.tabOpenGL.Controls.Add(this.cmdShowInControl);
            this.tabOpenGL.Controls.Add(this.ctlOpenGL);
            this.tabOpenGL.Location = new System.Drawing.Point(4, 22);
            this.tabOpenGL.Name = "tabOpenGL";
            this.tabOpenGL.Padding = new System.Windows.Forms.Padding(3);
            this.tabOpenGL.Size = new System.Drawing.Size(732, 391);
            this.tabOpenGL.TabIndex = 2;
            this.tabOpenGL.Text = "3D Model View";
            this.tabOpenGL.UseVisualStyleBackColor = true;
            // 
            // chkBrowser
            // 
            this.chkBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkBrowser.AutoSize = true;
            this.chkBrowser.Location = new System.Drawing.Point(659, 7);
            this.chkBrowser.Name = "chkBrowser";
            this.chkBrowser.Size = new System.Drawing.Size(65, 17);
            this.chkBrowser.TabIndex = 12;
            this.chkBrowser.Text = "Browser";
            this.chkBrowser.UseVisualStyleBackColor = true;
            this.chkBrowser.CheckedChanged += new System.EventHandler(this.chkBrowser_CheckedChanged);
            // 
            // trvBrowser
            // 
            this.trvBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trvBrowser.CheckBoxes = true;
            this.trvBrowser.HideSelection = false;
            this.trvBrowser.Location = new System.Drawing.Point(480, 30);
            this.trvBrowser.Name = "trvBrowser";
            this.trvBrowser.Size = new System.Drawing.Size(247, 355);
            this.trvBrowser.TabIndex = 11;
            this.trvBrowser.Visible = false;
            this.trvBrowser.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.trvBrowser_AfterCheck);
            this.trvBrowser.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvBrowser_AfterSelect);
            // 
            // lblQueryResults_Model
            // 
            this.lblQueryResults_Model.AutoSize = true;
            this.lblQueryResults_Model.Location = new System.Drawing.Point(92, 9);
            this.lblQueryResults_Model.Name = "lblQueryResults_Model";
            this.lblQueryResults_Model.Size = new System.Drawing.Size(0, 13);
            this.lblQueryResults_Model.TabIndex = 10;
            // 
            // chkWireframe
            // 
            this.chkWireframe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkWireframe.AutoSize = true;
            this.chkWireframe.Checked = true;
            this.chkWireframe.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkWireframe.Location = new System.Drawing.Point(561, 7);
            this.chkWireframe.Name = "chkWireframe";
            this.chkWireframe.Size = new System.Drawing.Size(77, 17);
            this.chkWireframe.TabIndex = 9;
            this.chkWireframe.Text = "Wireframe";
            this.chkWireframe.UseVisualStyleBackColor = true;
            this.chkWireframe.CheckedChanged += new System.EventHandler(this.chkRenderoptions_CheckedChanged);
            // 
            // chkShaded
            // 
            this.chkShaded.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShaded.AutoSize = true;
            this.chkShaded.Checked = true;
            this.chkShaded.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShaded.Location = new System.Drawing.Point(480, 7);
            this.chkShaded.Name = "chkShaded";
            this.chkShaded.Size = new System.Drawing.Size(61, 17);
            this.chkShaded.TabIndex = 8;
            this.chkShaded.Text = "Shaded";
            this.chkShaded.UseVisualStyleBackColor = true;
            this.chkShaded.CheckedChanged += new System.EventHandler(this.chkRenderoptions_CheckedChanged);
            // 
            // cmdShowInControl
            // 
            this.cmdShowInControl.AutoSize = true;
            this.cmdShowInControl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdShowInControl.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdShowInControl.ForeColor = System.Drawing.Color.DarkGray;
            this.cmdShowInControl.Image = ((System.Drawing.Image)(resources.GetObject("cmdShowInControl.Image")));
            this.cmdShowInControl.Location = new System.Drawing.Point(6, 3);
            this.cmdShowInControl.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdShowInControl.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdShowInControl.Name = "cmdShowInControl";
            this.cmdShowInControl.Selected = false;
            this.cmdShowInControl.Size = new System.Drawing.Size(80, 24);
            this.cmdShowInControl.SuppressInventorSelectSetChanges = true;
            this.cmdShowInControl.TabIndex = 7;
            this.cmdShowInControl.Text = "Run Query";
            this.cmdShowInControl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdShowInControl.Click += new System.EventHandler(this.cmdRenderModel_Click);
            // 
            // ctlOpenGL
            // 
            this.ctlOpenGL.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlOpenGL.BackColor = System.Drawing.Color.Black;
            this.ctlOpenGL.CameraRotX = 45F;
            this.ctlOpenGL.CameraRotY = 45F;
            this.ctlOpenGL.CameraZoom = 4F;
            this.ctlOpenGL.Location = new System.Drawing.Point(6, 30);
            this.ctlOpenGL.Name = "ctlOpenGL";
            this.ctlOpenGL.Rays = null;
            this.ctlOpenGL.SceneDefinition = null;
            this.ctlOpenGL.SelectedEdges = null;
            this.ctlOpenGL.SelectedFaces = null;
            this.ctlOpenGL.Size = new System.Drawing.Size(355, 355);
            this.ctlOpenGL.TabIndex = 6;
            this.ctlOpenGL.VSync = false;
            // 
            // tabDatagrid
            // 
            this.tabDatagrid.Controls.Add(this.lblQueryResults_Table);
            this.tabDatagrid.Controls.Add(this.cmdFillList);
            this.tabDatagrid.Controls.Add(this.dgvTableDisplay);
            this.tabDatagrid.Location = new System.Drawing.Point(4, 22);
            this.tabDatagrid.Name = "tabDatagrid";
            this.tabDatagrid.Padding = new System.Windows.Forms.Padding(3);
            this.tabDatagrid.Size = new System.Drawing.Size(732, 391);
            this.tabDatagrid.TabIndex = 1;
            this.tabDatagrid.Text = "Table View";
            this.tabDatagrid.UseVisualStyleBackColor = true;
            // 
            // lblQueryResults_Table
            // 
            this.lblQueryResults_Table.AutoSize = true;
            this.lblQueryResults_Table.Location = new System.Drawing.Point(92, 9);
            this.lblQueryResults_Table.Name = "lblQueryResults_Table";
            this.lblQueryResults_Table.Size = new System.Drawing.Size(0, 13);
            this.lblQueryResults_Table.TabIndex = 11;
            // 
            // cmdFillList
            // 
            this.cmdFillList.AutoSize = true;
            this.cmdFillList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdFillList.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdFillList.ForeColor = System.Drawing.Color.DarkGray;
            this.cmdFillList.Image = ((System.Drawing.Image)(resources.GetObject("cmdFillList.Image")));
            this.cmdFillList.Location = new System.Drawing.Point(6, 3);
            this.cmdFillList.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdFillList.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdFillList.Name = "cmdFillList";
            this.cmdFillList.Selected = false;
            this.cmdFillList.Size = new System.Drawing.Size(80, 24);
            this.cmdFillList.SuppressInventorSelectSetChanges = true;
            this.cmdFillList.TabIndex = 5;
            this.cmdFillList.Text = "Run Query";
            this.cmdFillList.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdFillList.Click += new System.EventHandler(this.cmdFillList_Click);
            // 
            // dgvTableDisplay
            // 
            this.dgvTableDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvTableDisplay.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTableDisplay.Location = new System.Drawing.Point(6, 30);
            this.dgvTableDisplay.Name = "dgvTableDisplay";
            this.dgvTableDisplay.Size = new System.Drawing.Size(720, 355);
            this.dgvTableDisplay.TabIndex = 0;
            // 
            // frmRayData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(764, 741);
            this.Controls.Add(this.tabQuery);
            this.Controls.Add(this.tabResult);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmRayData";
            this.Text = "TORDARIX Analyse Ray Data";
            this.tabQuery.ResumeLayout(false);
            this.tabNumbers.ResumeLayout(false);
            this.tabNumbers.PerformLayout();
            this.tordaRix_GroupBox4.ResumeLayout(false);
            this.tordaRix_GroupBox4.PerformLayout();
            this.tordaRix_GroupBox3.ResumeLayout(false);
            this.tordaRix_GroupBox3.PerformLayout();
            this.tordaRix_GroupBox2.ResumeLayout(false);
            this.tordaRix_GroupBox2.PerformLayout();
            this.tabDetectorPixel.ResumeLayout(false);
            this.tabDetectorPixel.PerformLayout();
            this.tordaRix_GroupBox1.ResumeLayout(false);
            this.tordaRix_GroupBox1.PerformLayout();
            this.pnlX2Y2.ResumeLayout(false);
            this.pnlX2Y2.PerformLayout();
            this.tabCustomSQL.ResumeLayout(false);
            this.tabCustomSQL.PerformLayout();
            this.tabResult.ResumeLayout(false);
            this.tabInventor.ResumeLayout(false);
            this.tabInventor.PerformLayout();
            this.tabOpenGL.ResumeLayout(false);
            this.tabOpenGL.PerformLayout();
            this.tabDatagrid.ResumeLayout(false);
            this.tabDatagrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTableDisplay)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TabControl tabResult;
        private System.Windows.Forms.TabPage tabDatagrid;
        private System.Windows.Forms.DataGridView dgvTableDisplay;
        private System.Windows.Forms.TabPage tabOpenGL;
        private CustomControls.OpenGLDisplay ctlOpenGL;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdFillList;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdShowInControl;
        private System.Windows.Forms.CheckBox chkWireframe;
        private System.Windows.Forms.CheckBox chkShaded;
        private System.Windows.Forms.Label lblQueryResults_Model;
        private System.Windows.Forms.TabControl tabQuery;
        private System.Windows.Forms.TabPage tabCustomSQL;
        private System.Windows.Forms.CheckBox chkHightlightFaces;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdFaceID;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbFaces;
        private System.Windows.Forms.CheckBox chkHightlightLightsource;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdLightsourcesID;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbLightsources;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmbSpectrumWaveIDs;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbSpectrums;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdWaveID;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdMaterialID;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbWavelength;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbMaterial;
        private System.Windows.Forms.CheckBox chkHighlightDetector_CustomSQL;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdDetectorID;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbDetectors_CustomSQL;
        private System.Windows.Forms.TextBox txtSQL;
        private System.Windows.Forms.TabPage tabDetectorPixel;
        private System.Windows.Forms.ComboBox cmbDetectors_DetectorPixel;
        private System.Windows.Forms.CheckBox chkHighlightDetector_DetectorPixel;
        private System.Windows.Forms.Label label7;
        private FX64_NumericBox numY1;
        private FX64_NumericBox numX1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private FX64_GroupBox tordaRix_GroupBox1;
        private System.Windows.Forms.RadioButton radArea;
        private System.Windows.Forms.RadioButton radPixel;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdPick;
        private System.Windows.Forms.Panel pnlX2Y2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private FX64_NumericBox numY2;
        private FX64_NumericBox numX2;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cmbStatus;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmbStatusIDs;
        private System.Windows.Forms.CheckBox chkBrowser;
        private System.Windows.Forms.TreeView trvBrowser;
        private System.Windows.Forms.TabPage tabNumbers;
        private FX64_GroupBox tordaRix_GroupBox4;
        private FX64_NumericBox numPercent;
        private System.Windows.Forms.RadioButton radFixed;
        private System.Windows.Forms.RadioButton radPercentage;
        private FX64_NumericBox numFixed;
        private FX64_GroupBox tordaRix_GroupBox3;
        private System.Windows.Forms.RadioButton radSequence;
        private System.Windows.Forms.RadioButton radRandom;
        private FX64_GroupBox tordaRix_GroupBox2;
        private System.Windows.Forms.RadioButton radRays;
        private System.Windows.Forms.RadioButton radSegments;
        private System.Windows.Forms.Label lblQueryResults_Table;
        private System.Windows.Forms.TextBox txtLimit;
        private System.Windows.Forms.TabPage tabInventor;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdShowInInventor;
    }
}
