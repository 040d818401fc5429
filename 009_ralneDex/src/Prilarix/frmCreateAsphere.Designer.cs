namespace ralneDex.Prilarix
{
    partial class frmCreateAsphere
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
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblFresnelRadius_1 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblDiameter = new System.Windows.Forms.Label();
            this.numA8_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA6_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA4_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA2_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA7_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA5_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA3_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA1_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numKappa_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numAperture_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numRadius_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.cmdCreate = new System.Windows.Forms.Button();
            this.numSampleCount_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblSamples_1 = new System.Windows.Forms.Label();
            this.ttProvider = new System.Windows.Forms.ToolTip(this.components);
            this.lblDSF_1 = new System.Windows.Forms.Label();
            this.numDSF_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radAngularSidewalls_1 = new System.Windows.Forms.RadioButton();
            this.radVerticalSidewalls_1 = new System.Windows.Forms.RadioButton();
            this.numSWA_Init_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numSphereRadius_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblSWA_1 = new System.Windows.Forms.Label();
            this.lblSphereRadius_1 = new System.Windows.Forms.Label();
            this.radFitSphere_1 = new System.Windows.Forms.RadioButton();
            this.radFitPlane_1 = new System.Windows.Forms.RadioButton();
            this.pnlSphereMode_1 = new System.Windows.Forms.Panel();
            this.radRadial_1 = new System.Windows.Forms.RadioButton();
            this.radAxial_1 = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radExtrude = new System.Windows.Forms.RadioButton();
            this.radRevolve = new System.Windows.Forms.RadioButton();
            this.radVerticalSidewalls_2 = new System.Windows.Forms.RadioButton();
            this.radAngularSidewalls_2 = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chkFillet = new System.Windows.Forms.CheckBox();
            this.lblFR_1 = new System.Windows.Forms.Label();
            this.numFR_Init_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.grpSurface2 = new System.Windows.Forms.GroupBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlSphereMode_2 = new System.Windows.Forms.Panel();
            this.radRadial_2 = new System.Windows.Forms.RadioButton();
            this.radAxial_2 = new System.Windows.Forms.RadioButton();
            this.radFitSphere_2 = new System.Windows.Forms.RadioButton();
            this.radFitPlane_2 = new System.Windows.Forms.RadioButton();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.numA8_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA6_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA4_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numAperture_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.label17 = new System.Windows.Forms.Label();
            this.lblSamples_2 = new System.Windows.Forms.Label();
            this.numSampleCount_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA2_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numRadius_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA7_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA5_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA3_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numA1_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numKappa_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.lblFresnelRadius_2 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.numSidewallAngle_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.label32 = new System.Windows.Forms.Label();
            this.lblSphereRadius_2 = new System.Windows.Forms.Label();
            this.numSphereRadius_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numDSF_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.label34 = new System.Windows.Forms.Label();
            this.chkSurface2 = new System.Windows.Forms.CheckBox();
            this.grpGlobalParameters = new System.Windows.Forms.GroupBox();
            this.grpOuterVariables = new System.Windows.Forms.GroupBox();
            this.lblFR_Steps_1 = new System.Windows.Forms.Label();
            this.numFR_Steps_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblFR_Tol_1 = new System.Windows.Forms.Label();
            this.numFR_Tol_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblFR_Init_1 = new System.Windows.Forms.Label();
            this.lblSWA_Steps_1 = new System.Windows.Forms.Label();
            this.numSWA_Steps_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblSWA_Tol_1 = new System.Windows.Forms.Label();
            this.numSWA_Tol_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblSWA_Init_1 = new System.Windows.Forms.Label();
            this.lblDSF_Steps_1 = new System.Windows.Forms.Label();
            this.numDSF_StepCount_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblDSF_Tol_1 = new System.Windows.Forms.Label();
            this.numDSF_Tol_1 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lbDSF_Init_1 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.lblFR_Steps_2 = new System.Windows.Forms.Label();
            this.numFR_Steps_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblFR_Tol_2 = new System.Windows.Forms.Label();
            this.numFR_Tol_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblFR_Init_2 = new System.Windows.Forms.Label();
            this.lblSWA_Steps_2 = new System.Windows.Forms.Label();
            this.numFR_Init_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblFR_2 = new System.Windows.Forms.Label();
            this.numSWA_Steps_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblSWA_Tol_2 = new System.Windows.Forms.Label();
            this.numSWA_Tol_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblSWA_Init_2 = new System.Windows.Forms.Label();
            this.lblDSF_Steps_2 = new System.Windows.Forms.Label();
            this.numDSF_Steps_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblDSF_Tol_2 = new System.Windows.Forms.Label();
            this.numDSF_Tol_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblDSF_Init_2 = new System.Windows.Forms.Label();
            this.lblDSF_2 = new System.Windows.Forms.Label();
            this.numDSF_Init_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.numSWA_Init_2 = new ralneDex.Prilarix.FX64_NumericBox();
            this.lblSWA_2 = new System.Windows.Forms.Label();
            this.cmdRun = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlSphereMode_1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.grpSurface2.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlSphereMode_2.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.grpGlobalParameters.SuspendLayout();
            this.grpOuterVariables.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.Location = new System.Drawing.Point(519, 64);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(20, 14);
            this.label9.TabIndex = 173;
            this.label9.Text = "a8";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.Location = new System.Drawing.Point(404, 64);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(20, 14);
            this.label10.TabIndex = 172;
            this.label10.Text = "a7";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(289, 64);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(20, 14);
            this.label7.TabIndex = 171;
            this.label7.Text = "a6";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.Location = new System.Drawing.Point(174, 64);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(20, 14);
            this.label8.TabIndex = 170;
            this.label8.Text = "a5";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.Location = new System.Drawing.Point(519, 36);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(20, 14);
            this.label6.TabIndex = 169;
            this.label6.Text = "a4";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(404, 36);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(20, 14);
            this.label5.TabIndex = 168;
            this.label5.Text = "a3";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(289, 36);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(20, 14);
            this.label4.TabIndex = 167;
            this.label4.Text = "a2";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(174, 36);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 14);
            this.label3.TabIndex = 166;
            this.label3.Text = "a1";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFresnelRadius_1
            // 
            this.lblFresnelRadius_1.AutoSize = true;
            this.lblFresnelRadius_1.BackColor = System.Drawing.Color.Transparent;
            this.lblFresnelRadius_1.ForeColor = System.Drawing.Color.Black;
            this.lblFresnelRadius_1.Location = new System.Drawing.Point(261, 38);
            this.lblFresnelRadius_1.Name = "lblFresnelRadius_1";
            this.lblFresnelRadius_1.Size = new System.Drawing.Size(48, 14);
            this.lblFresnelRadius_1.TabIndex = 165;
            this.lblFresnelRadius_1.Text = "Out. FR.";
            this.lblFresnelRadius_1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(35, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 14);
            this.label1.TabIndex = 164;
            this.label1.Text = "Kappa";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDiameter
            // 
            this.lblDiameter.AutoSize = true;
            this.lblDiameter.BackColor = System.Drawing.Color.Transparent;
            this.lblDiameter.ForeColor = System.Drawing.Color.Black;
            this.lblDiameter.Location = new System.Drawing.Point(18, 38);
            this.lblDiameter.Name = "lblDiameter";
            this.lblDiameter.Size = new System.Drawing.Size(58, 14);
            this.lblDiameter.TabIndex = 163;
            this.lblDiameter.Text = "Diameter";
            this.lblDiameter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numA8_1
            // 
            this.numA8_1.ForeColor = System.Drawing.Color.Black;
            this.numA8_1.IsInteger = false;
            this.numA8_1.Location = new System.Drawing.Point(545, 61);
            this.numA8_1.MaxValue = 0D;
            this.numA8_1.MinValue = 0D;
            this.numA8_1.Name = "numA8_1";
            this.numA8_1.Precision = 10;
            this.numA8_1.Size = new System.Drawing.Size(44, 22);
            this.numA8_1.StaticColor = false;
            this.numA8_1.TabIndex = 184;
            this.numA8_1.Text = "0";
            this.numA8_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA8_1.UseMinMaxValue = false;
            this.numA8_1.Value = 0D;
            this.numA8_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numA6_1
            // 
            this.numA6_1.ForeColor = System.Drawing.Color.Black;
            this.numA6_1.IsInteger = false;
            this.numA6_1.Location = new System.Drawing.Point(315, 61);
            this.numA6_1.MaxValue = 0D;
            this.numA6_1.MinValue = 0D;
            this.numA6_1.Name = "numA6_1";
            this.numA6_1.Precision = 10;
            this.numA6_1.Size = new System.Drawing.Size(44, 22);
            this.numA6_1.StaticColor = false;
            this.numA6_1.TabIndex = 183;
            this.numA6_1.Text = "0";
            this.numA6_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA6_1.UseMinMaxValue = false;
            this.numA6_1.Value = 0D;
            this.numA6_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numA4_1
            // 
            this.numA4_1.ForeColor = System.Drawing.Color.Black;
            this.numA4_1.IsInteger = false;
            this.numA4_1.Location = new System.Drawing.Point(545, 33);
            this.numA4_1.MaxValue = 0D;
            this.numA4_1.MinValue = 0D;
            this.numA4_1.Name = "numA4_1";
            this.numA4_1.Precision = 10;
            this.numA4_1.Size = new System.Drawing.Size(44, 22);
            this.numA4_1.StaticColor = false;
            this.numA4_1.TabIndex = 182;
            this.numA4_1.Text = "0";
            this.numA4_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA4_1.UseMinMaxValue = false;
            this.numA4_1.Value = 0D;
            this.numA4_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numA2_1
            // 
            this.numA2_1.ForeColor = System.Drawing.Color.Black;
            this.numA2_1.IsInteger = false;
            this.numA2_1.Location = new System.Drawing.Point(315, 33);
            this.numA2_1.MaxValue = 0D;
            this.numA2_1.MinValue = 0D;
            this.numA2_1.Name = "numA2_1";
            this.numA2_1.Precision = 10;
            this.numA2_1.Size = new System.Drawing.Size(44, 22);
            this.numA2_1.StaticColor = false;
            this.numA2_1.TabIndex = 181;
            this.numA2_1.Text = "0";
            this.numA2_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA2_1.UseMinMaxValue = false;
            this.numA2_1.Value = 0D;
            this.numA2_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numA7_1
            // 
            this.numA7_1.ForeColor = System.Drawing.Color.Black;
            this.numA7_1.IsInteger = false;
            this.numA7_1.Location = new System.Drawing.Point(430, 61);
            this.numA7_1.MaxValue = 0D;
            this.numA7_1.MinValue = 0D;
            this.numA7_1.Name = "numA7_1";
            this.numA7_1.Precision = 10;
            this.numA7_1.Size = new System.Drawing.Size(44, 22);
            this.numA7_1.StaticColor = false;
            this.numA7_1.TabIndex = 179;
            this.numA7_1.Text = "0";
            this.numA7_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA7_1.UseMinMaxValue = false;
            this.numA7_1.Value = 0D;
            this.numA7_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numA5_1
            // 
            this.numA5_1.ForeColor = System.Drawing.Color.Black;
            this.numA5_1.IsInteger = false;
            this.numA5_1.Location = new System.Drawing.Point(200, 61);
            this.numA5_1.MaxValue = 0D;
            this.numA5_1.MinValue = 0D;
            this.numA5_1.Name = "numA5_1";
            this.numA5_1.Precision = 10;
            this.numA5_1.Size = new System.Drawing.Size(44, 22);
            this.numA5_1.StaticColor = false;
            this.numA5_1.TabIndex = 178;
            this.numA5_1.Text = "0";
            this.numA5_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA5_1.UseMinMaxValue = false;
            this.numA5_1.Value = 0D;
            this.numA5_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numA3_1
            // 
            this.numA3_1.ForeColor = System.Drawing.Color.Black;
            this.numA3_1.IsInteger = false;
            this.numA3_1.Location = new System.Drawing.Point(430, 33);
            this.numA3_1.MaxValue = 0D;
            this.numA3_1.MinValue = 0D;
            this.numA3_1.Name = "numA3_1";
            this.numA3_1.Precision = 10;
            this.numA3_1.Size = new System.Drawing.Size(44, 22);
            this.numA3_1.StaticColor = false;
            this.numA3_1.TabIndex = 177;
            this.numA3_1.Text = "0";
            this.numA3_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA3_1.UseMinMaxValue = false;
            this.numA3_1.Value = 0D;
            this.numA3_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numA1_1
            // 
            this.numA1_1.ForeColor = System.Drawing.Color.Black;
            this.numA1_1.IsInteger = false;
            this.numA1_1.Location = new System.Drawing.Point(200, 33);
            this.numA1_1.MaxValue = 0D;
            this.numA1_1.MinValue = 0D;
            this.numA1_1.Name = "numA1_1";
            this.numA1_1.Precision = 10;
            this.numA1_1.Size = new System.Drawing.Size(44, 22);
            this.numA1_1.StaticColor = false;
            this.numA1_1.TabIndex = 176;
            this.numA1_1.Text = "0";
            this.numA1_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA1_1.UseMinMaxValue = false;
            this.numA1_1.Value = 0D;
            this.numA1_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numKappa_1
            // 
            this.numKappa_1.ForeColor = System.Drawing.Color.Black;
            this.numKappa_1.IsInteger = false;
            this.numKappa_1.Location = new System.Drawing.Point(82, 33);
            this.numKappa_1.MaxValue = 0D;
            this.numKappa_1.MinValue = 0D;
            this.numKappa_1.Name = "numKappa_1";
            this.numKappa_1.Precision = 10;
            this.numKappa_1.Size = new System.Drawing.Size(44, 22);
            this.numKappa_1.StaticColor = false;
            this.numKappa_1.TabIndex = 175;
            this.numKappa_1.Text = "-0.486";
            this.numKappa_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numKappa_1.UseMinMaxValue = false;
            this.numKappa_1.Value = -0.48599999999999999D;
            this.numKappa_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numAperture_1
            // 
            this.numAperture_1.ForeColor = System.Drawing.Color.Black;
            this.numAperture_1.IsInteger = false;
            this.numAperture_1.Location = new System.Drawing.Point(82, 35);
            this.numAperture_1.MaxValue = 0D;
            this.numAperture_1.MinValue = 0D;
            this.numAperture_1.Name = "numAperture_1";
            this.numAperture_1.Precision = 10;
            this.numAperture_1.Size = new System.Drawing.Size(44, 22);
            this.numAperture_1.StaticColor = false;
            this.numAperture_1.TabIndex = 174;
            this.numAperture_1.Text = "7.2";
            this.numAperture_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numAperture_1.UseMinMaxValue = false;
            this.numAperture_1.Value = 7.2000000000000002D;
            this.numAperture_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // numRadius_1
            // 
            this.numRadius_1.ForeColor = System.Drawing.Color.Black;
            this.numRadius_1.IsInteger = false;
            this.numRadius_1.Location = new System.Drawing.Point(315, 35);
            this.numRadius_1.MaxValue = 0D;
            this.numRadius_1.MinValue = 0D;
            this.numRadius_1.Name = "numRadius_1";
            this.numRadius_1.Precision = 10;
            this.numRadius_1.Size = new System.Drawing.Size(44, 22);
            this.numRadius_1.StaticColor = false;
            this.numRadius_1.TabIndex = 180;
            this.numRadius_1.Text = "3.6258";
            this.numRadius_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numRadius_1.UseMinMaxValue = false;
            this.numRadius_1.Value = 3.6258D;
            this.numRadius_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNonZero;
            // 
            // numSphereRadius_1
            // 
            this.numSphereRadius_1.ForeColor = System.Drawing.Color.Black;
            this.numSphereRadius_1.IsInteger = false;
            this.numSphereRadius_1.Location = new System.Drawing.Point(200, 35);
            this.numSphereRadius_1.MaxValue = 0D;
            this.numSphereRadius_1.MinValue = 0D;
            this.numSphereRadius_1.Name = "numSphereRadius_1";
            this.numSphereRadius_1.Precision = 10;
            this.numSphereRadius_1.Size = new System.Drawing.Size(44, 22);
            this.numSphereRadius_1.StaticColor = false;
            this.numSphereRadius_1.TabIndex = 192;
            this.numSphereRadius_1.Text = "4.2";
            this.numSphereRadius_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numSphereRadius_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numSphereRadius_1.UseMinMaxValue = false;
            this.numSphereRadius_1.Value = 4.2D;
            this.numSphereRadius_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // cmdCreate
            // 
            this.cmdCreate.Location = new System.Drawing.Point(537, 601);
            this.cmdCreate.Name = "cmdCreate";
            this.cmdCreate.Size = new System.Drawing.Size(75, 25);
            this.cmdCreate.TabIndex = 185;
            this.cmdCreate.Text = "Create";
            this.cmdCreate.UseVisualStyleBackColor = true;
            this.cmdCreate.Click += new System.EventHandler(this.cmdCreate_Click);
            // 
            // numSampleCount_1
            // 
            this.numSampleCount_1.ForeColor = System.Drawing.Color.Black;
            this.numSampleCount_1.IsInteger = true;
            this.numSampleCount_1.Location = new System.Drawing.Point(82, 66);
            this.numSampleCount_1.MaxValue = 0D;
            this.numSampleCount_1.MinValue = 0D;
            this.numSampleCount_1.Name = "numSampleCount_1";
            this.numSampleCount_1.Precision = 10;
            this.numSampleCount_1.Size = new System.Drawing.Size(44, 22);
            this.numSampleCount_1.StaticColor = false;
            this.numSampleCount_1.TabIndex = 186;
            this.numSampleCount_1.Text = "50";
            this.numSampleCount_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numSampleCount_1, "the number of samples computed by the algorithm. The sample points are used as con" +
        "trolpoints of a spline curve. More samples -> slower calculation, but more accur" +
        "ate result");
            this.numSampleCount_1.UseMinMaxValue = false;
            this.numSampleCount_1.Value = 50D;
            this.numSampleCount_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // lblSamples_1
            // 
            this.lblSamples_1.AutoSize = true;
            this.lblSamples_1.BackColor = System.Drawing.Color.Transparent;
            this.lblSamples_1.ForeColor = System.Drawing.Color.Black;
            this.lblSamples_1.Location = new System.Drawing.Point(22, 69);
            this.lblSamples_1.Name = "lblSamples_1";
            this.lblSamples_1.Size = new System.Drawing.Size(54, 14);
            this.lblSamples_1.TabIndex = 187;
            this.lblSamples_1.Text = "Samples";
            this.lblSamples_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDSF_1
            // 
            this.lblDSF_1.AutoSize = true;
            this.lblDSF_1.BackColor = System.Drawing.Color.Transparent;
            this.lblDSF_1.ForeColor = System.Drawing.Color.Black;
            this.lblDSF_1.Location = new System.Drawing.Point(86, 36);
            this.lblDSF_1.Name = "lblDSF_1";
            this.lblDSF_1.Size = new System.Drawing.Size(108, 14);
            this.lblDSF_1.TabIndex = 189;
            this.lblDSF_1.Text = "Side Walls Height:";
            this.lblDSF_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numDSF_1
            // 
            this.numDSF_1.ForeColor = System.Drawing.Color.Black;
            this.numDSF_1.IsInteger = false;
            this.numDSF_1.Location = new System.Drawing.Point(315, 33);
            this.numDSF_1.MaxValue = 0D;
            this.numDSF_1.MinValue = 0D;
            this.numDSF_1.Name = "numDSF_1";
            this.numDSF_1.Precision = 10;
            this.numDSF_1.Size = new System.Drawing.Size(44, 22);
            this.numDSF_1.StaticColor = false;
            this.numDSF_1.TabIndex = 188;
            this.numDSF_1.Text = "0.025";
            this.numDSF_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numDSF_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numDSF_1.UseMinMaxValue = false;
            this.numDSF_1.Value = 0.025D;
            this.numDSF_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.numA8_1);
            this.groupBox1.Controls.Add(this.numA6_1);
            this.groupBox1.Controls.Add(this.numA4_1);
            this.groupBox1.Controls.Add(this.numA2_1);
            this.groupBox1.Controls.Add(this.numA7_1);
            this.groupBox1.Controls.Add(this.lblSamples_1);
            this.groupBox1.Controls.Add(this.numA5_1);
            this.groupBox1.Controls.Add(this.numSampleCount_1);
            this.groupBox1.Controls.Add(this.numA3_1);
            this.groupBox1.Controls.Add(this.numA1_1);
            this.groupBox1.Controls.Add(this.numKappa_1);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 113);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(600, 100);
            this.groupBox1.TabIndex = 190;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Outer Asphere Parameters";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.panel1);
            this.groupBox2.Controls.Add(this.pnlSphereMode_1);
            this.groupBox2.Controls.Add(this.radFitSphere_1);
            this.groupBox2.Controls.Add(this.radFitPlane_1);
            this.groupBox2.Location = new System.Drawing.Point(291, 20);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(278, 234);
            this.groupBox2.TabIndex = 191;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Fresnel Parameters";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radAngularSidewalls_1);
            this.panel1.Controls.Add(this.radVerticalSidewalls_1);
            this.panel1.Location = new System.Drawing.Point(6, 168);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(266, 59);
            this.panel1.TabIndex = 197;
            // 
            // radAngularSidewalls_1
            // 
            this.radAngularSidewalls_1.AutoSize = true;
            this.radAngularSidewalls_1.Checked = true;
            this.radAngularSidewalls_1.Location = new System.Drawing.Point(19, 28);
            this.radAngularSidewalls_1.Name = "radAngularSidewalls_1";
            this.radAngularSidewalls_1.Size = new System.Drawing.Size(124, 18);
            this.radAngularSidewalls_1.TabIndex = 1;
            this.radAngularSidewalls_1.TabStop = true;
            this.radAngularSidewalls_1.Text = "Angular Sidewalls";
            this.radAngularSidewalls_1.UseVisualStyleBackColor = true;
            this.radAngularSidewalls_1.CheckedChanged += new System.EventHandler(this.radVerticalSidewalls_CheckedChanged);
            // 
            // radVerticalSidewalls_1
            // 
            this.radVerticalSidewalls_1.AutoSize = true;
            this.radVerticalSidewalls_1.Location = new System.Drawing.Point(19, 3);
            this.radVerticalSidewalls_1.Name = "radVerticalSidewalls_1";
            this.radVerticalSidewalls_1.Size = new System.Drawing.Size(122, 18);
            this.radVerticalSidewalls_1.TabIndex = 0;
            this.radVerticalSidewalls_1.Text = "Vertical Sidewalls";
            this.radVerticalSidewalls_1.UseVisualStyleBackColor = true;
            this.radVerticalSidewalls_1.CheckedChanged += new System.EventHandler(this.radVerticalSidewalls_CheckedChanged);
            // 
            // pnlSphereMode_1
            // 
            this.pnlSphereMode_1.Controls.Add(this.radRadial_1);
            this.pnlSphereMode_1.Controls.Add(this.radAxial_1);
            this.pnlSphereMode_1.Location = new System.Drawing.Point(47, 103);
            this.pnlSphereMode_1.Name = "pnlSphereMode_1";
            this.pnlSphereMode_1.Size = new System.Drawing.Size(146, 59);
            this.pnlSphereMode_1.TabIndex = 196;
            // 
            // radRadial_1
            // 
            this.radRadial_1.AutoSize = true;
            this.radRadial_1.Checked = true;
            this.radRadial_1.Location = new System.Drawing.Point(7, 30);
            this.radRadial_1.Name = "radRadial_1";
            this.radRadial_1.Size = new System.Drawing.Size(101, 18);
            this.radRadial_1.TabIndex = 195;
            this.radRadial_1.TabStop = true;
            this.radRadial_1.Text = "Radial (Wrap)";
            this.radRadial_1.UseVisualStyleBackColor = true;
            // 
            // radAxial_1
            // 
            this.radAxial_1.AutoSize = true;
            this.radAxial_1.Enabled = false;
            this.radAxial_1.Location = new System.Drawing.Point(7, 5);
            this.radAxial_1.Name = "radAxial_1";
            this.radAxial_1.Size = new System.Drawing.Size(116, 18);
            this.radAxial_1.TabIndex = 194;
            this.radAxial_1.Text = "Axial (Projection)";
            this.radAxial_1.UseVisualStyleBackColor = true;
            // 
            // radFitSphere_1
            // 
            this.radFitSphere_1.AutoSize = true;
            this.radFitSphere_1.Checked = true;
            this.radFitSphere_1.Location = new System.Drawing.Point(25, 84);
            this.radFitSphere_1.Name = "radFitSphere_1";
            this.radFitSphere_1.Size = new System.Drawing.Size(94, 18);
            this.radFitSphere_1.TabIndex = 191;
            this.radFitSphere_1.TabStop = true;
            this.radFitSphere_1.Text = "Fit to Sphere";
            this.radFitSphere_1.UseVisualStyleBackColor = true;
            this.radFitSphere_1.CheckedChanged += new System.EventHandler(this.radFitSphere_CheckedChanged);
            // 
            // radFitPlane_1
            // 
            this.radFitPlane_1.AutoSize = true;
            this.radFitPlane_1.Location = new System.Drawing.Point(25, 59);
            this.radFitPlane_1.Name = "radFitPlane_1";
            this.radFitPlane_1.Size = new System.Drawing.Size(87, 18);
            this.radFitPlane_1.TabIndex = 190;
            this.radFitPlane_1.Text = "Fit to Plane";
            this.radFitPlane_1.UseVisualStyleBackColor = true;
            this.radFitPlane_1.CheckedChanged += new System.EventHandler(this.radFitSphere_CheckedChanged);
            // 
            // lblSWA_1
            // 
            this.lblSWA_1.AutoSize = true;
            this.lblSWA_1.BackColor = System.Drawing.Color.Transparent;
            this.lblSWA_1.ForeColor = System.Drawing.Color.Black;
            this.lblSWA_1.Location = new System.Drawing.Point(70, 64);
            this.lblSWA_1.Name = "lblSWA_1";
            this.lblSWA_1.Size = new System.Drawing.Size(124, 14);
            this.lblSWA_1.TabIndex = 199;
            this.lblSWA_1.Text = "Side Walls Tilt Angle:";
            this.lblSWA_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSphereRadius_1
            // 
            this.lblSphereRadius_1.AutoSize = true;
            this.lblSphereRadius_1.BackColor = System.Drawing.Color.Transparent;
            this.lblSphereRadius_1.ForeColor = System.Drawing.Color.Black;
            this.lblSphereRadius_1.Location = new System.Drawing.Point(146, 38);
            this.lblSphereRadius_1.Name = "lblSphereRadius_1";
            this.lblSphereRadius_1.Size = new System.Drawing.Size(48, 14);
            this.lblSphereRadius_1.TabIndex = 193;
            this.lblSphereRadius_1.Text = "Out. SR.";
            this.lblSphereRadius_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radExtrude);
            this.groupBox3.Controls.Add(this.radRevolve);
            this.groupBox3.Location = new System.Drawing.Point(896, 38);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(276, 81);
            this.groupBox3.TabIndex = 192;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "3D Form";
            // 
            // radExtrude
            // 
            this.radExtrude.AutoSize = true;
            this.radExtrude.Location = new System.Drawing.Point(25, 45);
            this.radExtrude.Name = "radExtrude";
            this.radExtrude.Size = new System.Drawing.Size(102, 18);
            this.radExtrude.TabIndex = 1;
            this.radExtrude.Text = "Extrude Profile";
            this.radExtrude.UseVisualStyleBackColor = true;
            // 
            // radRevolve
            // 
            this.radRevolve.AutoSize = true;
            this.radRevolve.Checked = true;
            this.radRevolve.Location = new System.Drawing.Point(25, 20);
            this.radRevolve.Name = "radRevolve";
            this.radRevolve.Size = new System.Drawing.Size(104, 18);
            this.radRevolve.TabIndex = 0;
            this.radRevolve.TabStop = true;
            this.radRevolve.Text = "Revolve Profile";
            this.radRevolve.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.chkFillet);
            this.groupBox4.Location = new System.Drawing.Point(851, 897);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(276, 81);
            this.groupBox4.TabIndex = 193;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Post Processing";
            // 
            // chkFillet
            // 
            this.chkFillet.AutoSize = true;
            this.chkFillet.Location = new System.Drawing.Point(25, 24);
            this.chkFillet.Name = "chkFillet";
            this.chkFillet.Size = new System.Drawing.Size(223, 18);
            this.chkFillet.TabIndex = 0;
            this.chkFillet.Text = "Add Fillet Features (rounded edges)";
            this.chkFillet.UseVisualStyleBackColor = true;
            this.chkFillet.CheckedChanged += new System.EventHandler(this.chkFillet_CheckedChanged);
            // 
            // lblFR_1
            // 
            this.lblFR_1.AutoSize = true;
            this.lblFR_1.BackColor = System.Drawing.Color.Transparent;
            this.lblFR_1.ForeColor = System.Drawing.Color.Black;
            this.lblFR_1.Location = new System.Drawing.Point(114, 92);
            this.lblFR_1.Name = "lblFR_1";
            this.lblFR_1.Size = new System.Drawing.Size(80, 14);
            this.lblFR_1.TabIndex = 191;
            this.lblFR_1.Text = "Fillet Radius:";
            this.lblFR_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numFR_Init_1
            // 
            this.numFR_Init_1.ForeColor = System.Drawing.Color.Black;
            this.numFR_Init_1.IsInteger = false;
            this.numFR_Init_1.Location = new System.Drawing.Point(315, 89);
            this.numFR_Init_1.MaxValue = 0D;
            this.numFR_Init_1.MinValue = 0D;
            this.numFR_Init_1.Name = "numFR_Init_1";
            this.numFR_Init_1.Precision = 10;
            this.numFR_Init_1.Size = new System.Drawing.Size(44, 22);
            this.numFR_Init_1.StaticColor = false;
            this.numFR_Init_1.TabIndex = 190;
            this.numFR_Init_1.Text = "0.0025";
            this.numFR_Init_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numFR_Init_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numFR_Init_1.UseMinMaxValue = false;
            this.numFR_Init_1.Value = 0.0025D;
            this.numFR_Init_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.groupBox2);
            this.groupBox5.Location = new System.Drawing.Point(736, 252);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(577, 271);
            this.groupBox5.TabIndex = 194;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Surface 1";
            // 
            // grpSurface2
            // 
            this.grpSurface2.Controls.Add(this.groupBox8);
            this.grpSurface2.Enabled = false;
            this.grpSurface2.Location = new System.Drawing.Point(769, 549);
            this.grpSurface2.Name = "grpSurface2";
            this.grpSurface2.Size = new System.Drawing.Size(577, 265);
            this.grpSurface2.TabIndex = 195;
            this.grpSurface2.TabStop = false;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.panel2);
            this.groupBox8.Controls.Add(this.pnlSphereMode_2);
            this.groupBox8.Controls.Add(this.radFitSphere_2);
            this.groupBox8.Controls.Add(this.radFitPlane_2);
            this.groupBox8.Location = new System.Drawing.Point(291, 20);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(278, 234);
            this.groupBox8.TabIndex = 191;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Fresnel Parameters";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radAngularSidewalls_2);
            this.panel2.Controls.Add(this.radVerticalSidewalls_2);
            this.panel2.Location = new System.Drawing.Point(6, 168);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(266, 59);
            this.panel2.TabIndex = 197;
            // 
            // radAngularSidewalls_2
            // 
            this.radAngularSidewalls_2.AutoSize = true;
            this.radAngularSidewalls_2.Checked = true;
            this.radAngularSidewalls_2.Location = new System.Drawing.Point(19, 28);
            this.radAngularSidewalls_2.Name = "radAngularSidewalls_2";
            this.radAngularSidewalls_2.Size = new System.Drawing.Size(124, 18);
            this.radAngularSidewalls_2.TabIndex = 1;
            this.radAngularSidewalls_2.TabStop = true;
            this.radAngularSidewalls_2.Text = "Angular Sidewalls";
            this.radAngularSidewalls_2.UseVisualStyleBackColor = true;
            this.radAngularSidewalls_2.CheckedChanged += new System.EventHandler(this.radVerticalSidewalls_2_CheckedChanged);
            // 
            // radVerticalSidewalls_2
            // 
            this.radVerticalSidewalls_2.AutoSize = true;
            this.radVerticalSidewalls_2.Location = new System.Drawing.Point(19, 3);
            this.radVerticalSidewalls_2.Name = "radVerticalSidewalls_2";
            this.radVerticalSidewalls_2.Size = new System.Drawing.Size(122, 18);
            this.radVerticalSidewalls_2.TabIndex = 0;
            this.radVerticalSidewalls_2.Text = "Vertical Sidewalls";
            this.radVerticalSidewalls_2.UseVisualStyleBackColor = true;
            this.radVerticalSidewalls_2.CheckedChanged += new System.EventHandler(this.radVerticalSidewalls_2_CheckedChanged);
            // 
            // pnlSphereMode_2
            // 
            this.pnlSphereMode_2.Controls.Add(this.radRadial_2);
            this.pnlSphereMode_2.Controls.Add(this.radAxial_2);
            this.pnlSphereMode_2.Location = new System.Drawing.Point(47, 103);
            this.pnlSphereMode_2.Name = "pnlSphereMode_2";
            this.pnlSphereMode_2.Size = new System.Drawing.Size(146, 59);
            this.pnlSphereMode_2.TabIndex = 196;
            // 
            // radRadial_2
            // 
            this.radRadial_2.AutoSize = true;
            this.radRadial_2.Checked = true;
            this.radRadial_2.Location = new System.Drawing.Point(7, 30);
            this.radRadial_2.Name = "radRadial_2";
            this.radRadial_2.Size = new System.Drawing.Size(101, 18);
            this.radRadial_2.TabIndex = 195;
            this.radRadial_2.TabStop = true;
            this.radRadial_2.Text = "Radial (Wrap)";
            this.radRadial_2.UseVisualStyleBackColor = true;
            // 
            // radAxial_2
            // 
            this.radAxial_2.AutoSize = true;
            this.radAxial_2.Enabled = false;
            this.radAxial_2.Location = new System.Drawing.Point(7, 5);
            this.radAxial_2.Name = "radAxial_2";
            this.radAxial_2.Size = new System.Drawing.Size(116, 18);
            this.radAxial_2.TabIndex = 194;
            this.radAxial_2.Text = "Axial (Projection)";
            this.radAxial_2.UseVisualStyleBackColor = true;
            // 
            // radFitSphere_2
            // 
            this.radFitSphere_2.AutoSize = true;
            this.radFitSphere_2.Checked = true;
            this.radFitSphere_2.Location = new System.Drawing.Point(25, 84);
            this.radFitSphere_2.Name = "radFitSphere_2";
            this.radFitSphere_2.Size = new System.Drawing.Size(94, 18);
            this.radFitSphere_2.TabIndex = 191;
            this.radFitSphere_2.TabStop = true;
            this.radFitSphere_2.Text = "Fit to Sphere";
            this.radFitSphere_2.UseVisualStyleBackColor = true;
            this.radFitSphere_2.CheckedChanged += new System.EventHandler(this.radFitPlane_2_CheckedChanged);
            // 
            // radFitPlane_2
            // 
            this.radFitPlane_2.AutoSize = true;
            this.radFitPlane_2.Location = new System.Drawing.Point(25, 59);
            this.radFitPlane_2.Name = "radFitPlane_2";
            this.radFitPlane_2.Size = new System.Drawing.Size(87, 18);
            this.radFitPlane_2.TabIndex = 190;
            this.radFitPlane_2.Text = "Fit to Plane";
            this.radFitPlane_2.UseVisualStyleBackColor = true;
            this.radFitPlane_2.CheckedChanged += new System.EventHandler(this.radFitPlane_2_CheckedChanged);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.numA8_2);
            this.groupBox7.Controls.Add(this.numA6_2);
            this.groupBox7.Controls.Add(this.numA4_2);
            this.groupBox7.Controls.Add(this.numA2_2);
            this.groupBox7.Controls.Add(this.numA7_2);
            this.groupBox7.Controls.Add(this.numA5_2);
            this.groupBox7.Controls.Add(this.numA3_2);
            this.groupBox7.Controls.Add(this.numA1_2);
            this.groupBox7.Controls.Add(this.numSampleCount_2);
            this.groupBox7.Controls.Add(this.lblSamples_2);
            this.groupBox7.Controls.Add(this.numKappa_2);
            this.groupBox7.Controls.Add(this.label19);
            this.groupBox7.Controls.Add(this.label20);
            this.groupBox7.Controls.Add(this.label21);
            this.groupBox7.Controls.Add(this.label22);
            this.groupBox7.Controls.Add(this.label23);
            this.groupBox7.Controls.Add(this.label24);
            this.groupBox7.Controls.Add(this.label25);
            this.groupBox7.Controls.Add(this.label26);
            this.groupBox7.Controls.Add(this.label28);
            this.groupBox7.Location = new System.Drawing.Point(12, 227);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(600, 100);
            this.groupBox7.TabIndex = 190;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Inner Asphere Parameters";
            // 
            // numA8_2
            // 
            this.numA8_2.ForeColor = System.Drawing.Color.Black;
            this.numA8_2.IsInteger = false;
            this.numA8_2.Location = new System.Drawing.Point(545, 61);
            this.numA8_2.MaxValue = 0D;
            this.numA8_2.MinValue = 0D;
            this.numA8_2.Name = "numA8_2";
            this.numA8_2.Precision = 4;
            this.numA8_2.Size = new System.Drawing.Size(44, 22);
            this.numA8_2.StaticColor = false;
            this.numA8_2.TabIndex = 184;
            this.numA8_2.Text = "0";
            this.numA8_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA8_2.UseMinMaxValue = false;
            this.numA8_2.Value = 0D;
            this.numA8_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numA6_2
            // 
            this.numA6_2.ForeColor = System.Drawing.Color.Black;
            this.numA6_2.IsInteger = false;
            this.numA6_2.Location = new System.Drawing.Point(315, 61);
            this.numA6_2.MaxValue = 0D;
            this.numA6_2.MinValue = 0D;
            this.numA6_2.Name = "numA6_2";
            this.numA6_2.Precision = 10;
            this.numA6_2.Size = new System.Drawing.Size(44, 22);
            this.numA6_2.StaticColor = false;
            this.numA6_2.TabIndex = 183;
            this.numA6_2.Text = "0";
            this.numA6_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA6_2.UseMinMaxValue = false;
            this.numA6_2.Value = 0D;
            this.numA6_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numA4_2
            // 
            this.numA4_2.ForeColor = System.Drawing.Color.Black;
            this.numA4_2.IsInteger = false;
            this.numA4_2.Location = new System.Drawing.Point(545, 33);
            this.numA4_2.MaxValue = 0D;
            this.numA4_2.MinValue = 0D;
            this.numA4_2.Name = "numA4_2";
            this.numA4_2.Precision = 10;
            this.numA4_2.Size = new System.Drawing.Size(44, 22);
            this.numA4_2.StaticColor = false;
            this.numA4_2.TabIndex = 182;
            this.numA4_2.Text = "0";
            this.numA4_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA4_2.UseMinMaxValue = false;
            this.numA4_2.Value = 0D;
            this.numA4_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numAperture_2
            // 
            this.numAperture_2.ForeColor = System.Drawing.Color.Black;
            this.numAperture_2.IsInteger = false;
            this.numAperture_2.Location = new System.Drawing.Point(1204, 911);
            this.numAperture_2.MaxValue = 0D;
            this.numAperture_2.MinValue = 0D;
            this.numAperture_2.Name = "numAperture_2";
            this.numAperture_2.Precision = 4;
            this.numAperture_2.Size = new System.Drawing.Size(44, 22);
            this.numAperture_2.StaticColor = false;
            this.numAperture_2.TabIndex = 174;
            this.numAperture_2.Text = "8";
            this.numAperture_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numAperture_2.UseMinMaxValue = false;
            this.numAperture_2.Value = 8D;
            this.numAperture_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.BackColor = System.Drawing.Color.Transparent;
            this.label17.ForeColor = System.Drawing.Color.Black;
            this.label17.Location = new System.Drawing.Point(1134, 915);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(54, 14);
            this.label17.TabIndex = 163;
            this.label17.Text = "Aperture";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSamples_2
            // 
            this.lblSamples_2.AutoSize = true;
            this.lblSamples_2.BackColor = System.Drawing.Color.Transparent;
            this.lblSamples_2.ForeColor = System.Drawing.Color.Black;
            this.lblSamples_2.Location = new System.Drawing.Point(22, 64);
            this.lblSamples_2.Name = "lblSamples_2";
            this.lblSamples_2.Size = new System.Drawing.Size(54, 14);
            this.lblSamples_2.TabIndex = 187;
            this.lblSamples_2.Text = "Samples";
            this.lblSamples_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSampleCount_2
            // 
            this.numSampleCount_2.ForeColor = System.Drawing.Color.Black;
            this.numSampleCount_2.IsInteger = true;
            this.numSampleCount_2.Location = new System.Drawing.Point(82, 61);
            this.numSampleCount_2.MaxValue = 0D;
            this.numSampleCount_2.MinValue = 0D;
            this.numSampleCount_2.Name = "numSampleCount_2";
            this.numSampleCount_2.Precision = 10;
            this.numSampleCount_2.Size = new System.Drawing.Size(44, 22);
            this.numSampleCount_2.StaticColor = false;
            this.numSampleCount_2.TabIndex = 186;
            this.numSampleCount_2.Text = "50";
            this.numSampleCount_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numSampleCount_2, "the number of samples computed by the algorithm. The sample points are used as con" +
        "trolpoints of a spline curve. More samples -> slower calculation, but more accur" +
        "ate result");
            this.numSampleCount_2.UseMinMaxValue = false;
            this.numSampleCount_2.Value = 50D;
            this.numSampleCount_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // numA2_2
            // 
            this.numA2_2.ForeColor = System.Drawing.Color.Black;
            this.numA2_2.IsInteger = false;
            this.numA2_2.Location = new System.Drawing.Point(315, 33);
            this.numA2_2.MaxValue = 0D;
            this.numA2_2.MinValue = 0D;
            this.numA2_2.Name = "numA2_2";
            this.numA2_2.Precision = 10;
            this.numA2_2.Size = new System.Drawing.Size(44, 22);
            this.numA2_2.StaticColor = false;
            this.numA2_2.TabIndex = 181;
            this.numA2_2.Text = "0";
            this.numA2_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA2_2.UseMinMaxValue = false;
            this.numA2_2.Value = 0D;
            this.numA2_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numRadius_2
            // 
            this.numRadius_2.ForeColor = System.Drawing.Color.Black;
            this.numRadius_2.IsInteger = false;
            this.numRadius_2.Location = new System.Drawing.Point(545, 35);
            this.numRadius_2.MaxValue = 0D;
            this.numRadius_2.MinValue = 0D;
            this.numRadius_2.Name = "numRadius_2";
            this.numRadius_2.Precision = 10;
            this.numRadius_2.Size = new System.Drawing.Size(44, 22);
            this.numRadius_2.StaticColor = false;
            this.numRadius_2.TabIndex = 180;
            this.numRadius_2.Text = "-4.0402";
            this.numRadius_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numRadius_2.UseMinMaxValue = false;
            this.numRadius_2.Value = -4.0402D;
            this.numRadius_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNonZero;
            // 
            // numA7_2
            // 
            this.numA7_2.ForeColor = System.Drawing.Color.Black;
            this.numA7_2.IsInteger = false;
            this.numA7_2.Location = new System.Drawing.Point(430, 61);
            this.numA7_2.MaxValue = 0D;
            this.numA7_2.MinValue = 0D;
            this.numA7_2.Name = "numA7_2";
            this.numA7_2.Precision = 10;
            this.numA7_2.Size = new System.Drawing.Size(44, 22);
            this.numA7_2.StaticColor = false;
            this.numA7_2.TabIndex = 179;
            this.numA7_2.Text = "0";
            this.numA7_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA7_2.UseMinMaxValue = false;
            this.numA7_2.Value = 0D;
            this.numA7_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numA5_2
            // 
            this.numA5_2.ForeColor = System.Drawing.Color.Black;
            this.numA5_2.IsInteger = false;
            this.numA5_2.Location = new System.Drawing.Point(200, 61);
            this.numA5_2.MaxValue = 0D;
            this.numA5_2.MinValue = 0D;
            this.numA5_2.Name = "numA5_2";
            this.numA5_2.Precision = 10;
            this.numA5_2.Size = new System.Drawing.Size(44, 22);
            this.numA5_2.StaticColor = false;
            this.numA5_2.TabIndex = 178;
            this.numA5_2.Text = "0";
            this.numA5_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA5_2.UseMinMaxValue = false;
            this.numA5_2.Value = 0D;
            this.numA5_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numA3_2
            // 
            this.numA3_2.ForeColor = System.Drawing.Color.Black;
            this.numA3_2.IsInteger = false;
            this.numA3_2.Location = new System.Drawing.Point(430, 33);
            this.numA3_2.MaxValue = 0D;
            this.numA3_2.MinValue = 0D;
            this.numA3_2.Name = "numA3_2";
            this.numA3_2.Precision = 10;
            this.numA3_2.Size = new System.Drawing.Size(44, 22);
            this.numA3_2.StaticColor = false;
            this.numA3_2.TabIndex = 177;
            this.numA3_2.Text = "0";
            this.numA3_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA3_2.UseMinMaxValue = false;
            this.numA3_2.Value = 0D;
            this.numA3_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numA1_2
            // 
            this.numA1_2.ForeColor = System.Drawing.Color.Black;
            this.numA1_2.IsInteger = false;
            this.numA1_2.Location = new System.Drawing.Point(200, 33);
            this.numA1_2.MaxValue = 0D;
            this.numA1_2.MinValue = 0D;
            this.numA1_2.Name = "numA1_2";
            this.numA1_2.Precision = 10;
            this.numA1_2.Size = new System.Drawing.Size(44, 22);
            this.numA1_2.StaticColor = false;
            this.numA1_2.TabIndex = 176;
            this.numA1_2.Text = "0";
            this.numA1_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numA1_2.UseMinMaxValue = false;
            this.numA1_2.Value = 0D;
            this.numA1_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numKappa_2
            // 
            this.numKappa_2.ForeColor = System.Drawing.Color.Black;
            this.numKappa_2.IsInteger = false;
            this.numKappa_2.Location = new System.Drawing.Point(82, 33);
            this.numKappa_2.MaxValue = 0D;
            this.numKappa_2.MinValue = 0D;
            this.numKappa_2.Name = "numKappa_2";
            this.numKappa_2.Precision = 10;
            this.numKappa_2.Size = new System.Drawing.Size(44, 22);
            this.numKappa_2.StaticColor = false;
            this.numKappa_2.TabIndex = 175;
            this.numKappa_2.Text = "0.0203";
            this.numKappa_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numKappa_2.UseMinMaxValue = false;
            this.numKappa_2.Value = 0.0203D;
            this.numKappa_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.BackColor = System.Drawing.Color.Transparent;
            this.label19.ForeColor = System.Drawing.Color.Black;
            this.label19.Location = new System.Drawing.Point(519, 64);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(20, 14);
            this.label19.TabIndex = 173;
            this.label19.Text = "a8";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.BackColor = System.Drawing.Color.Transparent;
            this.label20.ForeColor = System.Drawing.Color.Black;
            this.label20.Location = new System.Drawing.Point(404, 64);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(20, 14);
            this.label20.TabIndex = 172;
            this.label20.Text = "a7";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.BackColor = System.Drawing.Color.Transparent;
            this.label21.ForeColor = System.Drawing.Color.Black;
            this.label21.Location = new System.Drawing.Point(289, 67);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(20, 14);
            this.label21.TabIndex = 171;
            this.label21.Text = "a6";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.BackColor = System.Drawing.Color.Transparent;
            this.label22.ForeColor = System.Drawing.Color.Black;
            this.label22.Location = new System.Drawing.Point(174, 64);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(20, 14);
            this.label22.TabIndex = 170;
            this.label22.Text = "a5";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.BackColor = System.Drawing.Color.Transparent;
            this.label23.ForeColor = System.Drawing.Color.Black;
            this.label23.Location = new System.Drawing.Point(519, 36);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(20, 14);
            this.label23.TabIndex = 169;
            this.label23.Text = "a4";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.BackColor = System.Drawing.Color.Transparent;
            this.label24.ForeColor = System.Drawing.Color.Black;
            this.label24.Location = new System.Drawing.Point(404, 36);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(20, 14);
            this.label24.TabIndex = 168;
            this.label24.Text = "a3";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.BackColor = System.Drawing.Color.Transparent;
            this.label25.ForeColor = System.Drawing.Color.Black;
            this.label25.Location = new System.Drawing.Point(289, 36);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(20, 14);
            this.label25.TabIndex = 167;
            this.label25.Text = "a2";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.BackColor = System.Drawing.Color.Transparent;
            this.label26.ForeColor = System.Drawing.Color.Black;
            this.label26.Location = new System.Drawing.Point(174, 36);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(20, 14);
            this.label26.TabIndex = 166;
            this.label26.Text = "a1";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFresnelRadius_2
            // 
            this.lblFresnelRadius_2.AutoSize = true;
            this.lblFresnelRadius_2.BackColor = System.Drawing.Color.Transparent;
            this.lblFresnelRadius_2.ForeColor = System.Drawing.Color.Black;
            this.lblFresnelRadius_2.Location = new System.Drawing.Point(494, 38);
            this.lblFresnelRadius_2.Name = "lblFresnelRadius_2";
            this.lblFresnelRadius_2.Size = new System.Drawing.Size(47, 14);
            this.lblFresnelRadius_2.TabIndex = 165;
            this.lblFresnelRadius_2.Text = "Inn. FR.";
            this.lblFresnelRadius_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.BackColor = System.Drawing.Color.Transparent;
            this.label28.ForeColor = System.Drawing.Color.Black;
            this.label28.Location = new System.Drawing.Point(35, 36);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(41, 14);
            this.label28.TabIndex = 164;
            this.label28.Text = "Kappa";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSidewallAngle_2
            // 
            this.numSidewallAngle_2.Enabled = false;
            this.numSidewallAngle_2.ForeColor = System.Drawing.Color.Black;
            this.numSidewallAngle_2.IsInteger = false;
            this.numSidewallAngle_2.Location = new System.Drawing.Point(1052, 169);
            this.numSidewallAngle_2.MaxValue = 0D;
            this.numSidewallAngle_2.MinValue = 0D;
            this.numSidewallAngle_2.Name = "numSidewallAngle_2";
            this.numSidewallAngle_2.Precision = 4;
            this.numSidewallAngle_2.Size = new System.Drawing.Size(49, 22);
            this.numSidewallAngle_2.StaticColor = false;
            this.numSidewallAngle_2.TabIndex = 198;
            this.numSidewallAngle_2.Text = "35";
            this.numSidewallAngle_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numSidewallAngle_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numSidewallAngle_2.UseMinMaxValue = false;
            this.numSidewallAngle_2.Value = 35D;
            this.numSidewallAngle_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.BackColor = System.Drawing.Color.Transparent;
            this.label32.ForeColor = System.Drawing.Color.Black;
            this.label32.Location = new System.Drawing.Point(1008, 172);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(38, 14);
            this.label32.TabIndex = 199;
            this.label32.Text = "Angle";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSphereRadius_2
            // 
            this.lblSphereRadius_2.AutoSize = true;
            this.lblSphereRadius_2.BackColor = System.Drawing.Color.Transparent;
            this.lblSphereRadius_2.ForeColor = System.Drawing.Color.Black;
            this.lblSphereRadius_2.Location = new System.Drawing.Point(377, 38);
            this.lblSphereRadius_2.Name = "lblSphereRadius_2";
            this.lblSphereRadius_2.Size = new System.Drawing.Size(47, 14);
            this.lblSphereRadius_2.TabIndex = 193;
            this.lblSphereRadius_2.Text = "Inn. SR.";
            this.lblSphereRadius_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSphereRadius_2
            // 
            this.numSphereRadius_2.ForeColor = System.Drawing.Color.Black;
            this.numSphereRadius_2.IsInteger = false;
            this.numSphereRadius_2.Location = new System.Drawing.Point(430, 35);
            this.numSphereRadius_2.MaxValue = 0D;
            this.numSphereRadius_2.MinValue = 0D;
            this.numSphereRadius_2.Name = "numSphereRadius_2";
            this.numSphereRadius_2.Precision = 10;
            this.numSphereRadius_2.Size = new System.Drawing.Size(44, 22);
            this.numSphereRadius_2.StaticColor = false;
            this.numSphereRadius_2.TabIndex = 192;
            this.numSphereRadius_2.Text = "-4";
            this.numSphereRadius_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numSphereRadius_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numSphereRadius_2.UseMinMaxValue = false;
            this.numSphereRadius_2.Value = -4D;
            this.numSphereRadius_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.BackColor = System.Drawing.Color.Transparent;
            this.label34.ForeColor = System.Drawing.Color.Black;
            this.label34.Location = new System.Drawing.Point(892, 172);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(26, 14);
            this.label34.TabIndex = 189;
            this.label34.Text = "dSF";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkSurface2
            // 
            this.chkSurface2.AutoSize = true;
            this.chkSurface2.Checked = true;
            this.chkSurface2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSurface2.Location = new System.Drawing.Point(974, 866);
            this.chkSurface2.Name = "chkSurface2";
            this.chkSurface2.Size = new System.Drawing.Size(75, 18);
            this.chkSurface2.TabIndex = 196;
            this.chkSurface2.Text = "Surface 2";
            this.chkSurface2.UseVisualStyleBackColor = true;
            this.chkSurface2.CheckedChanged += new System.EventHandler(this.chkSurface2_CheckedChanged);
            // 
            // grpGlobalParameters
            // 
            this.grpGlobalParameters.Controls.Add(this.numAperture_1);
            this.grpGlobalParameters.Controls.Add(this.lblDiameter);
            this.grpGlobalParameters.Controls.Add(this.numSphereRadius_2);
            this.grpGlobalParameters.Controls.Add(this.lblSphereRadius_2);
            this.grpGlobalParameters.Controls.Add(this.numRadius_1);
            this.grpGlobalParameters.Controls.Add(this.numSphereRadius_1);
            this.grpGlobalParameters.Controls.Add(this.lblSphereRadius_1);
            this.grpGlobalParameters.Controls.Add(this.lblFresnelRadius_1);
            this.grpGlobalParameters.Controls.Add(this.numRadius_2);
            this.grpGlobalParameters.Controls.Add(this.lblFresnelRadius_2);
            this.grpGlobalParameters.Location = new System.Drawing.Point(12, 29);
            this.grpGlobalParameters.Name = "grpGlobalParameters";
            this.grpGlobalParameters.Size = new System.Drawing.Size(600, 78);
            this.grpGlobalParameters.TabIndex = 197;
            this.grpGlobalParameters.TabStop = false;
            this.grpGlobalParameters.Text = "Global Parameters";
            // 
            // grpOuterVariables
            // 
            this.grpOuterVariables.Controls.Add(this.lblFR_Steps_1);
            this.grpOuterVariables.Controls.Add(this.numFR_Steps_1);
            this.grpOuterVariables.Controls.Add(this.lblFR_Tol_1);
            this.grpOuterVariables.Controls.Add(this.numFR_Tol_1);
            this.grpOuterVariables.Controls.Add(this.lblFR_Init_1);
            this.grpOuterVariables.Controls.Add(this.lblSWA_Steps_1);
            this.grpOuterVariables.Controls.Add(this.numFR_Init_1);
            this.grpOuterVariables.Controls.Add(this.lblFR_1);
            this.grpOuterVariables.Controls.Add(this.numSWA_Steps_1);
            this.grpOuterVariables.Controls.Add(this.lblSWA_Tol_1);
            this.grpOuterVariables.Controls.Add(this.numSWA_Tol_1);
            this.grpOuterVariables.Controls.Add(this.lblSWA_Init_1);
            this.grpOuterVariables.Controls.Add(this.lblDSF_Steps_1);
            this.grpOuterVariables.Controls.Add(this.numDSF_StepCount_1);
            this.grpOuterVariables.Controls.Add(this.lblDSF_Tol_1);
            this.grpOuterVariables.Controls.Add(this.numDSF_Tol_1);
            this.grpOuterVariables.Controls.Add(this.lbDSF_Init_1);
            this.grpOuterVariables.Controls.Add(this.lblDSF_1);
            this.grpOuterVariables.Controls.Add(this.numDSF_1);
            this.grpOuterVariables.Controls.Add(this.numSWA_Init_1);
            this.grpOuterVariables.Controls.Add(this.lblSWA_1);
            this.grpOuterVariables.Location = new System.Drawing.Point(12, 334);
            this.grpOuterVariables.Name = "grpOuterVariables";
            this.grpOuterVariables.Size = new System.Drawing.Size(600, 127);
            this.grpOuterVariables.TabIndex = 200;
            this.grpOuterVariables.TabStop = false;
            this.grpOuterVariables.Text = "Outer Variables";
            // 
            // lblFR_Steps_1
            // 
            this.lblFR_Steps_1.AutoSize = true;
            this.lblFR_Steps_1.BackColor = System.Drawing.Color.Transparent;
            this.lblFR_Steps_1.ForeColor = System.Drawing.Color.Black;
            this.lblFR_Steps_1.Location = new System.Drawing.Point(502, 92);
            this.lblFR_Steps_1.Name = "lblFR_Steps_1";
            this.lblFR_Steps_1.Size = new System.Drawing.Size(37, 14);
            this.lblFR_Steps_1.TabIndex = 209;
            this.lblFR_Steps_1.Text = "Steps";
            this.lblFR_Steps_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numFR_Steps_1
            // 
            this.numFR_Steps_1.ForeColor = System.Drawing.Color.Black;
            this.numFR_Steps_1.IsInteger = false;
            this.numFR_Steps_1.Location = new System.Drawing.Point(545, 89);
            this.numFR_Steps_1.MaxValue = 0D;
            this.numFR_Steps_1.MinValue = 0D;
            this.numFR_Steps_1.Name = "numFR_Steps_1";
            this.numFR_Steps_1.Precision = 10;
            this.numFR_Steps_1.Size = new System.Drawing.Size(44, 22);
            this.numFR_Steps_1.StaticColor = false;
            this.numFR_Steps_1.TabIndex = 208;
            this.numFR_Steps_1.Text = "0";
            this.numFR_Steps_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numFR_Steps_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numFR_Steps_1.UseMinMaxValue = false;
            this.numFR_Steps_1.Value = 0D;
            this.numFR_Steps_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // lblFR_Tol_1
            // 
            this.lblFR_Tol_1.AutoSize = true;
            this.lblFR_Tol_1.BackColor = System.Drawing.Color.Transparent;
            this.lblFR_Tol_1.ForeColor = System.Drawing.Color.Black;
            this.lblFR_Tol_1.Location = new System.Drawing.Point(380, 92);
            this.lblFR_Tol_1.Name = "lblFR_Tol_1";
            this.lblFR_Tol_1.Size = new System.Drawing.Size(44, 14);
            this.lblFR_Tol_1.TabIndex = 207;
            this.lblFR_Tol_1.Text = "Tol. +/-";
            this.lblFR_Tol_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numFR_Tol_1
            // 
            this.numFR_Tol_1.ForeColor = System.Drawing.Color.Black;
            this.numFR_Tol_1.IsInteger = false;
            this.numFR_Tol_1.Location = new System.Drawing.Point(430, 89);
            this.numFR_Tol_1.MaxValue = 0D;
            this.numFR_Tol_1.MinValue = 0D;
            this.numFR_Tol_1.Name = "numFR_Tol_1";
            this.numFR_Tol_1.Precision = 10;
            this.numFR_Tol_1.Size = new System.Drawing.Size(44, 22);
            this.numFR_Tol_1.StaticColor = false;
            this.numFR_Tol_1.TabIndex = 206;
            this.numFR_Tol_1.Text = "0.0005";
            this.numFR_Tol_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numFR_Tol_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numFR_Tol_1.UseMinMaxValue = false;
            this.numFR_Tol_1.Value = 0.00050000000000000001D;
            this.numFR_Tol_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // lblFR_Init_1
            // 
            this.lblFR_Init_1.AutoSize = true;
            this.lblFR_Init_1.BackColor = System.Drawing.Color.Transparent;
            this.lblFR_Init_1.ForeColor = System.Drawing.Color.Black;
            this.lblFR_Init_1.Location = new System.Drawing.Point(246, 92);
            this.lblFR_Init_1.Name = "lblFR_Init_1";
            this.lblFR_Init_1.Size = new System.Drawing.Size(63, 14);
            this.lblFR_Init_1.TabIndex = 205;
            this.lblFR_Init_1.Text = "Initial Val.";
            this.lblFR_Init_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSWA_Steps_1
            // 
            this.lblSWA_Steps_1.AutoSize = true;
            this.lblSWA_Steps_1.BackColor = System.Drawing.Color.Transparent;
            this.lblSWA_Steps_1.ForeColor = System.Drawing.Color.Black;
            this.lblSWA_Steps_1.Location = new System.Drawing.Point(502, 64);
            this.lblSWA_Steps_1.Name = "lblSWA_Steps_1";
            this.lblSWA_Steps_1.Size = new System.Drawing.Size(37, 14);
            this.lblSWA_Steps_1.TabIndex = 204;
            this.lblSWA_Steps_1.Text = "Steps";
            this.lblSWA_Steps_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSWA_Steps_1
            // 
            this.numSWA_Steps_1.ForeColor = System.Drawing.Color.Black;
            this.numSWA_Steps_1.IsInteger = false;
            this.numSWA_Steps_1.Location = new System.Drawing.Point(545, 61);
            this.numSWA_Steps_1.MaxValue = 0D;
            this.numSWA_Steps_1.MinValue = 0D;
            this.numSWA_Steps_1.Name = "numSWA_Steps_1";
            this.numSWA_Steps_1.Precision = 10;
            this.numSWA_Steps_1.Size = new System.Drawing.Size(44, 22);
            this.numSWA_Steps_1.StaticColor = false;
            this.numSWA_Steps_1.TabIndex = 203;
            this.numSWA_Steps_1.Text = "30";
            this.numSWA_Steps_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numSWA_Steps_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numSWA_Steps_1.UseMinMaxValue = false;
            this.numSWA_Steps_1.Value = 30D;
            this.numSWA_Steps_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // lblSWA_Tol_1
            // 
            this.lblSWA_Tol_1.AutoSize = true;
            this.lblSWA_Tol_1.BackColor = System.Drawing.Color.Transparent;
            this.lblSWA_Tol_1.ForeColor = System.Drawing.Color.Black;
            this.lblSWA_Tol_1.Location = new System.Drawing.Point(380, 64);
            this.lblSWA_Tol_1.Name = "lblSWA_Tol_1";
            this.lblSWA_Tol_1.Size = new System.Drawing.Size(44, 14);
            this.lblSWA_Tol_1.TabIndex = 202;
            this.lblSWA_Tol_1.Text = "Tol. +/-";
            this.lblSWA_Tol_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSWA_Tol_1
            // 
            this.numSWA_Tol_1.ForeColor = System.Drawing.Color.Black;
            this.numSWA_Tol_1.IsInteger = false;
            this.numSWA_Tol_1.Location = new System.Drawing.Point(430, 61);
            this.numSWA_Tol_1.MaxValue = 0D;
            this.numSWA_Tol_1.MinValue = 0D;
            this.numSWA_Tol_1.Name = "numSWA_Tol_1";
            this.numSWA_Tol_1.Precision = 10;
            this.numSWA_Tol_1.Size = new System.Drawing.Size(44, 22);
            this.numSWA_Tol_1.StaticColor = false;
            this.numSWA_Tol_1.TabIndex = 201;
            this.numSWA_Tol_1.Text = "15";
            this.numSWA_Tol_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numSWA_Tol_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numSWA_Tol_1.UseMinMaxValue = false;
            this.numSWA_Tol_1.Value = 15D;
            this.numSWA_Tol_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // lblSWA_Init_1
            // 
            this.lblSWA_Init_1.AutoSize = true;
            this.lblSWA_Init_1.BackColor = System.Drawing.Color.Transparent;
            this.lblSWA_Init_1.ForeColor = System.Drawing.Color.Black;
            this.lblSWA_Init_1.Location = new System.Drawing.Point(246, 64);
            this.lblSWA_Init_1.Name = "lblSWA_Init_1";
            this.lblSWA_Init_1.Size = new System.Drawing.Size(63, 14);
            this.lblSWA_Init_1.TabIndex = 200;
            this.lblSWA_Init_1.Text = "Initial Val.";
            this.lblSWA_Init_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDSF_Steps_1
            // 
            this.lblDSF_Steps_1.AutoSize = true;
            this.lblDSF_Steps_1.BackColor = System.Drawing.Color.Transparent;
            this.lblDSF_Steps_1.ForeColor = System.Drawing.Color.Black;
            this.lblDSF_Steps_1.Location = new System.Drawing.Point(502, 36);
            this.lblDSF_Steps_1.Name = "lblDSF_Steps_1";
            this.lblDSF_Steps_1.Size = new System.Drawing.Size(37, 14);
            this.lblDSF_Steps_1.TabIndex = 196;
            this.lblDSF_Steps_1.Text = "Steps";
            this.lblDSF_Steps_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numDSF_StepCount_1
            // 
            this.numDSF_StepCount_1.ForeColor = System.Drawing.Color.Black;
            this.numDSF_StepCount_1.IsInteger = false;
            this.numDSF_StepCount_1.Location = new System.Drawing.Point(545, 33);
            this.numDSF_StepCount_1.MaxValue = 0D;
            this.numDSF_StepCount_1.MinValue = 0D;
            this.numDSF_StepCount_1.Name = "numDSF_StepCount_1";
            this.numDSF_StepCount_1.Precision = 10;
            this.numDSF_StepCount_1.Size = new System.Drawing.Size(44, 22);
            this.numDSF_StepCount_1.StaticColor = false;
            this.numDSF_StepCount_1.TabIndex = 195;
            this.numDSF_StepCount_1.Text = "0";
            this.numDSF_StepCount_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numDSF_StepCount_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numDSF_StepCount_1.UseMinMaxValue = false;
            this.numDSF_StepCount_1.Value = 0D;
            this.numDSF_StepCount_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // lblDSF_Tol_1
            // 
            this.lblDSF_Tol_1.AutoSize = true;
            this.lblDSF_Tol_1.BackColor = System.Drawing.Color.Transparent;
            this.lblDSF_Tol_1.ForeColor = System.Drawing.Color.Black;
            this.lblDSF_Tol_1.Location = new System.Drawing.Point(380, 36);
            this.lblDSF_Tol_1.Name = "lblDSF_Tol_1";
            this.lblDSF_Tol_1.Size = new System.Drawing.Size(44, 14);
            this.lblDSF_Tol_1.TabIndex = 192;
            this.lblDSF_Tol_1.Text = "Tol. +/-";
            this.lblDSF_Tol_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numDSF_Tol_1
            // 
            this.numDSF_Tol_1.ForeColor = System.Drawing.Color.Black;
            this.numDSF_Tol_1.IsInteger = false;
            this.numDSF_Tol_1.Location = new System.Drawing.Point(430, 33);
            this.numDSF_Tol_1.MaxValue = 0D;
            this.numDSF_Tol_1.MinValue = 0D;
            this.numDSF_Tol_1.Name = "numDSF_Tol_1";
            this.numDSF_Tol_1.Precision = 10;
            this.numDSF_Tol_1.Size = new System.Drawing.Size(44, 22);
            this.numDSF_Tol_1.StaticColor = false;
            this.numDSF_Tol_1.TabIndex = 191;
            this.numDSF_Tol_1.Text = "0.002";
            this.numDSF_Tol_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numDSF_Tol_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numDSF_Tol_1.UseMinMaxValue = false;
            this.numDSF_Tol_1.Value = 0.002D;
            this.numDSF_Tol_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // lbDSF_Init_1
            // 
            this.lbDSF_Init_1.AutoSize = true;
            this.lbDSF_Init_1.BackColor = System.Drawing.Color.Transparent;
            this.lbDSF_Init_1.ForeColor = System.Drawing.Color.Black;
            this.lbDSF_Init_1.Location = new System.Drawing.Point(246, 36);
            this.lbDSF_Init_1.Name = "lbDSF_Init_1";
            this.lbDSF_Init_1.Size = new System.Drawing.Size(63, 14);
            this.lbDSF_Init_1.TabIndex = 190;
            this.lbDSF_Init_1.Text = "Initial Val.";
            this.lbDSF_Init_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSWA_Init_1
            // 
            this.numSWA_Init_1.ForeColor = System.Drawing.Color.Black;
            this.numSWA_Init_1.IsInteger = false;
            this.numSWA_Init_1.Location = new System.Drawing.Point(315, 61);
            this.numSWA_Init_1.MaxValue = 0D;
            this.numSWA_Init_1.MinValue = 0D;
            this.numSWA_Init_1.Name = "numSWA_Init_1";
            this.numSWA_Init_1.Precision = 10;
            this.numSWA_Init_1.Size = new System.Drawing.Size(44, 22);
            this.numSWA_Init_1.StaticColor = false;
            this.numSWA_Init_1.TabIndex = 198;
            this.numSWA_Init_1.Text = "35";
            this.numSWA_Init_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numSWA_Init_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numSWA_Init_1.UseMinMaxValue = false;
            this.numSWA_Init_1.Value = 35D;
            this.numSWA_Init_1.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.lblFR_Steps_2);
            this.groupBox6.Controls.Add(this.numFR_Steps_2);
            this.groupBox6.Controls.Add(this.lblFR_Tol_2);
            this.groupBox6.Controls.Add(this.numFR_Tol_2);
            this.groupBox6.Controls.Add(this.lblFR_Init_2);
            this.groupBox6.Controls.Add(this.lblSWA_Steps_2);
            this.groupBox6.Controls.Add(this.numFR_Init_2);
            this.groupBox6.Controls.Add(this.lblFR_2);
            this.groupBox6.Controls.Add(this.numSWA_Steps_2);
            this.groupBox6.Controls.Add(this.numDSF_2);
            this.groupBox6.Controls.Add(this.lblSWA_Tol_2);
            this.groupBox6.Controls.Add(this.numSWA_Tol_2);
            this.groupBox6.Controls.Add(this.lblSWA_Init_2);
            this.groupBox6.Controls.Add(this.lblDSF_Steps_2);
            this.groupBox6.Controls.Add(this.numDSF_Steps_2);
            this.groupBox6.Controls.Add(this.lblDSF_Tol_2);
            this.groupBox6.Controls.Add(this.numDSF_Tol_2);
            this.groupBox6.Controls.Add(this.lblDSF_Init_2);
            this.groupBox6.Controls.Add(this.lblDSF_2);
            this.groupBox6.Controls.Add(this.numSWA_Init_2);
            this.groupBox6.Controls.Add(this.lblSWA_2);
            this.groupBox6.Location = new System.Drawing.Point(12, 468);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(600, 127);
            this.groupBox6.TabIndex = 210;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Inner Variables";
            // 
            // lblFR_Steps_2
            // 
            this.lblFR_Steps_2.AutoSize = true;
            this.lblFR_Steps_2.BackColor = System.Drawing.Color.Transparent;
            this.lblFR_Steps_2.ForeColor = System.Drawing.Color.Black;
            this.lblFR_Steps_2.Location = new System.Drawing.Point(502, 92);
            this.lblFR_Steps_2.Name = "lblFR_Steps_2";
            this.lblFR_Steps_2.Size = new System.Drawing.Size(37, 14);
            this.lblFR_Steps_2.TabIndex = 209;
            this.lblFR_Steps_2.Text = "Steps";
            this.lblFR_Steps_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numFR_Steps_2
            // 
            this.numFR_Steps_2.ForeColor = System.Drawing.Color.Black;
            this.numFR_Steps_2.IsInteger = false;
            this.numFR_Steps_2.Location = new System.Drawing.Point(545, 89);
            this.numFR_Steps_2.MaxValue = 0D;
            this.numFR_Steps_2.MinValue = 0D;
            this.numFR_Steps_2.Name = "numFR_Steps_2";
            this.numFR_Steps_2.Precision = 10;
            this.numFR_Steps_2.Size = new System.Drawing.Size(44, 22);
            this.numFR_Steps_2.StaticColor = false;
            this.numFR_Steps_2.TabIndex = 208;
            this.numFR_Steps_2.Text = "0";
            this.numFR_Steps_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numFR_Steps_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numFR_Steps_2.UseMinMaxValue = false;
            this.numFR_Steps_2.Value = 0D;
            this.numFR_Steps_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // lblFR_Tol_2
            // 
            this.lblFR_Tol_2.AutoSize = true;
            this.lblFR_Tol_2.BackColor = System.Drawing.Color.Transparent;
            this.lblFR_Tol_2.ForeColor = System.Drawing.Color.Black;
            this.lblFR_Tol_2.Location = new System.Drawing.Point(380, 92);
            this.lblFR_Tol_2.Name = "lblFR_Tol_2";
            this.lblFR_Tol_2.Size = new System.Drawing.Size(44, 14);
            this.lblFR_Tol_2.TabIndex = 207;
            this.lblFR_Tol_2.Text = "Tol. +/-";
            this.lblFR_Tol_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numFR_Tol_2
            // 
            this.numFR_Tol_2.ForeColor = System.Drawing.Color.Black;
            this.numFR_Tol_2.IsInteger = false;
            this.numFR_Tol_2.Location = new System.Drawing.Point(430, 89);
            this.numFR_Tol_2.MaxValue = 0D;
            this.numFR_Tol_2.MinValue = 0D;
            this.numFR_Tol_2.Name = "numFR_Tol_2";
            this.numFR_Tol_2.Precision = 10;
            this.numFR_Tol_2.Size = new System.Drawing.Size(44, 22);
            this.numFR_Tol_2.StaticColor = false;
            this.numFR_Tol_2.TabIndex = 206;
            this.numFR_Tol_2.Text = "0.0005";
            this.numFR_Tol_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numFR_Tol_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numFR_Tol_2.UseMinMaxValue = false;
            this.numFR_Tol_2.Value = 0.00050000000000000001D;
            this.numFR_Tol_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // lblFR_Init_2
            // 
            this.lblFR_Init_2.AutoSize = true;
            this.lblFR_Init_2.BackColor = System.Drawing.Color.Transparent;
            this.lblFR_Init_2.ForeColor = System.Drawing.Color.Black;
            this.lblFR_Init_2.Location = new System.Drawing.Point(246, 92);
            this.lblFR_Init_2.Name = "lblFR_Init_2";
            this.lblFR_Init_2.Size = new System.Drawing.Size(63, 14);
            this.lblFR_Init_2.TabIndex = 205;
            this.lblFR_Init_2.Text = "Initial Val.";
            this.lblFR_Init_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSWA_Steps_2
            // 
            this.lblSWA_Steps_2.AutoSize = true;
            this.lblSWA_Steps_2.BackColor = System.Drawing.Color.Transparent;
            this.lblSWA_Steps_2.ForeColor = System.Drawing.Color.Black;
            this.lblSWA_Steps_2.Location = new System.Drawing.Point(502, 64);
            this.lblSWA_Steps_2.Name = "lblSWA_Steps_2";
            this.lblSWA_Steps_2.Size = new System.Drawing.Size(37, 14);
            this.lblSWA_Steps_2.TabIndex = 204;
            this.lblSWA_Steps_2.Text = "Steps";
            this.lblSWA_Steps_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numFR_Init_2
            // 
            this.numFR_Init_2.ForeColor = System.Drawing.Color.Black;
            this.numFR_Init_2.IsInteger = false;
            this.numFR_Init_2.Location = new System.Drawing.Point(315, 89);
            this.numFR_Init_2.MaxValue = 0D;
            this.numFR_Init_2.MinValue = 0D;
            this.numFR_Init_2.Name = "numFR_Init_2";
            this.numFR_Init_2.Precision = 10;
            this.numFR_Init_2.Size = new System.Drawing.Size(44, 22);
            this.numFR_Init_2.StaticColor = false;
            this.numFR_Init_2.TabIndex = 190;
            this.numFR_Init_2.Text = "0.0025";
            this.numFR_Init_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numFR_Init_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numFR_Init_2.UseMinMaxValue = false;
            this.numFR_Init_2.Value = 0.0025D;
            this.numFR_Init_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // lblFR_2
            // 
            this.lblFR_2.AutoSize = true;
            this.lblFR_2.BackColor = System.Drawing.Color.Transparent;
            this.lblFR_2.ForeColor = System.Drawing.Color.Black;
            this.lblFR_2.Location = new System.Drawing.Point(114, 92);
            this.lblFR_2.Name = "lblFR_2";
            this.lblFR_2.Size = new System.Drawing.Size(80, 14);
            this.lblFR_2.TabIndex = 191;
            this.lblFR_2.Text = "Fillet Radius:";
            this.lblFR_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSWA_Steps_2
            // 
            this.numSWA_Steps_2.ForeColor = System.Drawing.Color.Black;
            this.numSWA_Steps_2.IsInteger = false;
            this.numSWA_Steps_2.Location = new System.Drawing.Point(545, 61);
            this.numSWA_Steps_2.MaxValue = 0D;
            this.numSWA_Steps_2.MinValue = 0D;
            this.numSWA_Steps_2.Name = "numSWA_Steps_2";
            this.numSWA_Steps_2.Precision = 10;
            this.numSWA_Steps_2.Size = new System.Drawing.Size(44, 22);
            this.numSWA_Steps_2.StaticColor = false;
            this.numSWA_Steps_2.TabIndex = 203;
            this.numSWA_Steps_2.Text = "0";
            this.numSWA_Steps_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numSWA_Steps_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numSWA_Steps_2.UseMinMaxValue = false;
            this.numSWA_Steps_2.Value = 0D;
            this.numSWA_Steps_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // numDSF_2
            // 
            this.numDSF_2.ForeColor = System.Drawing.Color.Black;
            this.numDSF_2.IsInteger = false;
            this.numDSF_2.Location = new System.Drawing.Point(315, 33);
            this.numDSF_2.MaxValue = 0D;
            this.numDSF_2.MinValue = 0D;
            this.numDSF_2.Name = "numDSF_2";
            this.numDSF_2.Precision = 10;
            this.numDSF_2.Size = new System.Drawing.Size(44, 22);
            this.numDSF_2.StaticColor = false;
            this.numDSF_2.TabIndex = 188;
            this.numDSF_2.Text = "0.025";
            this.numDSF_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numDSF_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numDSF_2.UseMinMaxValue = false;
            this.numDSF_2.Value = 0.025D;
            this.numDSF_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // lblSWA_Tol_2
            // 
            this.lblSWA_Tol_2.AutoSize = true;
            this.lblSWA_Tol_2.BackColor = System.Drawing.Color.Transparent;
            this.lblSWA_Tol_2.ForeColor = System.Drawing.Color.Black;
            this.lblSWA_Tol_2.Location = new System.Drawing.Point(380, 64);
            this.lblSWA_Tol_2.Name = "lblSWA_Tol_2";
            this.lblSWA_Tol_2.Size = new System.Drawing.Size(44, 14);
            this.lblSWA_Tol_2.TabIndex = 202;
            this.lblSWA_Tol_2.Text = "Tol. +/-";
            this.lblSWA_Tol_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSWA_Tol_2
            // 
            this.numSWA_Tol_2.ForeColor = System.Drawing.Color.Black;
            this.numSWA_Tol_2.IsInteger = false;
            this.numSWA_Tol_2.Location = new System.Drawing.Point(430, 61);
            this.numSWA_Tol_2.MaxValue = 0D;
            this.numSWA_Tol_2.MinValue = 0D;
            this.numSWA_Tol_2.Name = "numSWA_Tol_2";
            this.numSWA_Tol_2.Precision = 10;
            this.numSWA_Tol_2.Size = new System.Drawing.Size(44, 22);
            this.numSWA_Tol_2.StaticColor = false;
            this.numSWA_Tol_2.TabIndex = 201;
            this.numSWA_Tol_2.Text = "20";
            this.numSWA_Tol_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numSWA_Tol_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numSWA_Tol_2.UseMinMaxValue = false;
            this.numSWA_Tol_2.Value = 20D;
            this.numSWA_Tol_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // lblSWA_Init_2
            // 
            this.lblSWA_Init_2.AutoSize = true;
            this.lblSWA_Init_2.BackColor = System.Drawing.Color.Transparent;
            this.lblSWA_Init_2.ForeColor = System.Drawing.Color.Black;
            this.lblSWA_Init_2.Location = new System.Drawing.Point(246, 64);
            this.lblSWA_Init_2.Name = "lblSWA_Init_2";
            this.lblSWA_Init_2.Size = new System.Drawing.Size(63, 14);
            this.lblSWA_Init_2.TabIndex = 200;
            this.lblSWA_Init_2.Text = "Initial Val.";
            this.lblSWA_Init_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDSF_Steps_2
            // 
            this.lblDSF_Steps_2.AutoSize = true;
            this.lblDSF_Steps_2.BackColor = System.Drawing.Color.Transparent;
            this.lblDSF_Steps_2.ForeColor = System.Drawing.Color.Black;
            this.lblDSF_Steps_2.Location = new System.Drawing.Point(502, 36);
            this.lblDSF_Steps_2.Name = "lblDSF_Steps_2";
            this.lblDSF_Steps_2.Size = new System.Drawing.Size(37, 14);
            this.lblDSF_Steps_2.TabIndex = 196;
            this.lblDSF_Steps_2.Text = "Steps";
            this.lblDSF_Steps_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numDSF_Steps_2
            // 
            this.numDSF_Steps_2.ForeColor = System.Drawing.Color.Black;
            this.numDSF_Steps_2.IsInteger = false;
            this.numDSF_Steps_2.Location = new System.Drawing.Point(545, 33);
            this.numDSF_Steps_2.MaxValue = 0D;
            this.numDSF_Steps_2.MinValue = 0D;
            this.numDSF_Steps_2.Name = "numDSF_Steps_2";
            this.numDSF_Steps_2.Precision = 10;
            this.numDSF_Steps_2.Size = new System.Drawing.Size(44, 22);
            this.numDSF_Steps_2.StaticColor = false;
            this.numDSF_Steps_2.TabIndex = 195;
            this.numDSF_Steps_2.Text = "0";
            this.numDSF_Steps_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numDSF_Steps_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numDSF_Steps_2.UseMinMaxValue = false;
            this.numDSF_Steps_2.Value = 0D;
            this.numDSF_Steps_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // lblDSF_Tol_2
            // 
            this.lblDSF_Tol_2.AutoSize = true;
            this.lblDSF_Tol_2.BackColor = System.Drawing.Color.Transparent;
            this.lblDSF_Tol_2.ForeColor = System.Drawing.Color.Black;
            this.lblDSF_Tol_2.Location = new System.Drawing.Point(380, 36);
            this.lblDSF_Tol_2.Name = "lblDSF_Tol_2";
            this.lblDSF_Tol_2.Size = new System.Drawing.Size(44, 14);
            this.lblDSF_Tol_2.TabIndex = 192;
            this.lblDSF_Tol_2.Text = "Tol. +/-";
            this.lblDSF_Tol_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numDSF_Tol_2
            // 
            this.numDSF_Tol_2.ForeColor = System.Drawing.Color.Black;
            this.numDSF_Tol_2.IsInteger = false;
            this.numDSF_Tol_2.Location = new System.Drawing.Point(430, 33);
            this.numDSF_Tol_2.MaxValue = 0D;
            this.numDSF_Tol_2.MinValue = 0D;
            this.numDSF_Tol_2.Name = "numDSF_Tol_2";
            this.numDSF_Tol_2.Precision = 10;
            this.numDSF_Tol_2.Size = new System.Drawing.Size(44, 22);
            this.numDSF_Tol_2.StaticColor = false;
            this.numDSF_Tol_2.TabIndex = 191;
            this.numDSF_Tol_2.Text = "0.002";
            this.numDSF_Tol_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numDSF_Tol_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numDSF_Tol_2.UseMinMaxValue = false;
            this.numDSF_Tol_2.Value = 0.002D;
            this.numDSF_Tol_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // lblDSF_Init_2
            // 
            this.lblDSF_Init_2.AutoSize = true;
            this.lblDSF_Init_2.BackColor = System.Drawing.Color.Transparent;
            this.lblDSF_Init_2.ForeColor = System.Drawing.Color.Black;
            this.lblDSF_Init_2.Location = new System.Drawing.Point(246, 36);
            this.lblDSF_Init_2.Name = "lblDSF_Init_2";
            this.lblDSF_Init_2.Size = new System.Drawing.Size(63, 14);
            this.lblDSF_Init_2.TabIndex = 190;
            this.lblDSF_Init_2.Text = "Initial Val.";
            this.lblDSF_Init_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDSF_2
            // 
            this.lblDSF_2.AutoSize = true;
            this.lblDSF_2.BackColor = System.Drawing.Color.Transparent;
            this.lblDSF_2.ForeColor = System.Drawing.Color.Black;
            this.lblDSF_2.Location = new System.Drawing.Point(86, 36);
            this.lblDSF_2.Name = "lblDSF_2";
            this.lblDSF_2.Size = new System.Drawing.Size(108, 14);
            this.lblDSF_2.TabIndex = 189;
            this.lblDSF_2.Text = "Side Walls Height:";
            this.lblDSF_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numDSF_Init_2
            // 
            this.numDSF_Init_2.ForeColor = System.Drawing.Color.Black;
            this.numDSF_Init_2.IsInteger = false;
            this.numDSF_Init_2.Location = new System.Drawing.Point(1209, 141);
            this.numDSF_Init_2.MaxValue = 0D;
            this.numDSF_Init_2.MinValue = 0D;
            this.numDSF_Init_2.Name = "numDSF_Init_2";
            this.numDSF_Init_2.Precision = 4;
            this.numDSF_Init_2.Size = new System.Drawing.Size(44, 22);
            this.numDSF_Init_2.StaticColor = false;
            this.numDSF_Init_2.TabIndex = 188;
            this.numDSF_Init_2.Text = "0.025";
            this.numDSF_Init_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numDSF_Init_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numDSF_Init_2.UseMinMaxValue = false;
            this.numDSF_Init_2.Value = 0.025D;
            this.numDSF_Init_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // numSWA_Init_2
            // 
            this.numSWA_Init_2.ForeColor = System.Drawing.Color.Black;
            this.numSWA_Init_2.IsInteger = false;
            this.numSWA_Init_2.Location = new System.Drawing.Point(315, 61);
            this.numSWA_Init_2.MaxValue = 0D;
            this.numSWA_Init_2.MinValue = 0D;
            this.numSWA_Init_2.Name = "numSWA_Init_2";
            this.numSWA_Init_2.Precision = 10;
            this.numSWA_Init_2.Size = new System.Drawing.Size(44, 22);
            this.numSWA_Init_2.StaticColor = false;
            this.numSWA_Init_2.TabIndex = 198;
            this.numSWA_Init_2.Text = "-35";
            this.numSWA_Init_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ttProvider.SetToolTip(this.numSWA_Init_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
            this.numSWA_Init_2.UseMinMaxValue = false;
            this.numSWA_Init_2.Value = -35D;
            this.numSWA_Init_2.ValueRestriction = ralneDex.Prilarix.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            // 
            // lblSWA_2
            // 
            this.lblSWA_2.AutoSize = true;
            this.lblSWA_2.BackColor = System.Drawing.Color.Transparent;
            this.lblSWA_2.ForeColor = System.Drawing.Color.Black;
            this.lblSWA_2.Location = new System.Drawing.Point(70, 64);
            this.lblSWA_2.Name = "lblSWA_2";
            this.lblSWA_2.Size = new System.Drawing.Size(124, 14);
            this.lblSWA_2.TabIndex = 199;
            this.lblSWA_2.Text = "Side Walls Tilt Angle:";
            this.lblSWA_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmdRun
            // 
            this.cmdRun.Location = new System.Drawing.Point(456, 601);
            this.cmdRun.Name = "cmdRun";
            this.cmdRun.Size = new System.Drawing.Size(75, 25);
            this.cmdRun.TabIndex = 211;
            this.cmdRun.Text = "Run";
            this.cmdRun.UseVisualStyleBackColor = true;
            this.cmdRun.Click += new System.EventHandler(this.cmdRun_Click);
            // 
            // frmCreateAsphere
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(620, 635);
            this.Controls.Add(this.cmdRun);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.grpOuterVariables);
            this.Controls.Add(this.label32);
            this.Controls.Add(this.numSidewallAngle_2);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpGlobalParameters);
            this.Controls.Add(this.numAperture_2);
            this.Controls.Add(this.label34);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.chkSurface2);
            this.Controls.Add(this.grpSurface2);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.cmdCreate);
            this.Controls.Add(this.numDSF_Init_2);
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmCreateAsphere";
            this.Text = "Curved Fresnel Lens  (all values in cm and degrees)";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlSphereMode_1.ResumeLayout(false);
            this.pnlSphereMode_1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.grpSurface2.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.pnlSphereMode_2.ResumeLayout(false);
            this.pnlSphereMode_2.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.grpGlobalParameters.ResumeLayout(false);
            this.grpGlobalParameters.PerformLayout();
            this.grpOuterVariables.ResumeLayout(false);
            this.grpOuterVariables.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblFresnelRadius_1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblDiameter;
        private FX64_NumericBox numAperture_1;
        private FX64_NumericBox numKappa_1;
        private FX64_NumericBox numA1_1;
        private FX64_NumericBox numA3_1;
        private FX64_NumericBox numA5_1;
        private FX64_NumericBox numA7_1;
        private FX64_NumericBox numRadius_1;
        private FX64_NumericBox numA2_1;
        private FX64_NumericBox numA4_1;
        private FX64_NumericBox numA6_1;
        private FX64_NumericBox numA8_1;
        private System.Windows.Forms.Button cmdCreate;
        private FX64_NumericBox numSampleCount_1;
        private System.Windows.Forms.Label lblSamples_1;
        private System.Windows.Forms.ToolTip ttProvider;
        private System.Windows.Forms.Label lblDSF_1;
        private FX64_NumericBox numDSF_1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblSphereRadius_1;
        private FX64_NumericBox numSphereRadius_1;
        private System.Windows.Forms.RadioButton radFitSphere_1;
        private System.Windows.Forms.RadioButton radFitPlane_1;
        private System.Windows.Forms.Panel pnlSphereMode_1;
        private System.Windows.Forms.RadioButton radRadial_1;
        private System.Windows.Forms.RadioButton radAxial_1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radExtrude;
        private System.Windows.Forms.RadioButton radRevolve;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label lblFR_1;
        private FX64_NumericBox numFR_Init_1;
        private System.Windows.Forms.CheckBox chkFillet;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblSWA_1;
        private System.Windows.Forms.RadioButton radAngularSidewalls_1;
        private FX64_NumericBox numSWA_Init_1;
        private System.Windows.Forms.RadioButton radVerticalSidewalls_1;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox grpSurface2;
        private System.Windows.Forms.GroupBox groupBox7;
        private FX64_NumericBox numA8_2;
        private FX64_NumericBox numA6_2;
        private FX64_NumericBox numA4_2;
        private FX64_NumericBox numAperture_2;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label lblSamples_2;
        private FX64_NumericBox numSampleCount_2;
        private FX64_NumericBox numA2_2;
        private FX64_NumericBox numRadius_2;
        private FX64_NumericBox numA7_2;
        private FX64_NumericBox numA5_2;
        private FX64_NumericBox numA3_2;
        private FX64_NumericBox numA1_2;
        private FX64_NumericBox numKappa_2;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label lblFresnelRadius_2;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.RadioButton radAngularSidewalls_2;
        private FX64_NumericBox numSidewallAngle_2;
        private System.Windows.Forms.RadioButton radVerticalSidewalls_2;
        private System.Windows.Forms.Panel pnlSphereMode_2;
        private System.Windows.Forms.RadioButton radRadial_2;
        private System.Windows.Forms.RadioButton radAxial_2;
        private System.Windows.Forms.Label lblSphereRadius_2;
        private FX64_NumericBox numSphereRadius_2;
        private System.Windows.Forms.RadioButton radFitSphere_2;
        private System.Windows.Forms.RadioButton radFitPlane_2;
        private System.Windows.Forms.Label label34;
        private FX64_NumericBox numDSF_2;
        private System.Windows.Forms.CheckBox chkSurface2;
        private System.Windows.Forms.GroupBox grpGlobalParameters;
        private System.Windows.Forms.GroupBox grpOuterVariables;
        private System.Windows.Forms.Label lblDSF_Steps_1;
        private FX64_NumericBox numDSF_StepCount_1;
        private System.Windows.Forms.Label lblDSF_Tol_1;
        private FX64_NumericBox numDSF_Tol_1;
        private System.Windows.Forms.Label lbDSF_Init_1;
        private System.Windows.Forms.Label lblSWA_Steps_1;
        private FX64_NumericBox numSWA_Steps_1;
        private System.Windows.Forms.Label lblSWA_Tol_1;
        private FX64_NumericBox numSWA_Tol_1;
        private System.Windows.Forms.Label lblSWA_Init_1;
        private System.Windows.Forms.Label lblFR_Steps_1;
        private FX64_NumericBox numFR_Steps_1;
        private System.Windows.Forms.Label lblFR_Tol_1;
        private FX64_NumericBox numFR_Tol_1;
        private System.Windows.Forms.Label lblFR_Init_1;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label lblFR_Steps_2;
        private FX64_NumericBox numFR_Steps_2;
        private System.Windows.Forms.Label lblFR_Tol_2;
        private FX64_NumericBox numFR_Tol_2;
        private System.Windows.Forms.Label lblFR_Init_2;
        private System.Windows.Forms.Label lblSWA_Steps_2;
        private FX64_NumericBox numFR_Init_2;
        private System.Windows.Forms.Label lblFR_2;
        private FX64_NumericBox numSWA_Steps_2;
        private System.Windows.Forms.Label lblSWA_Tol_2;
        private FX64_NumericBox numSWA_Tol_2;
        private System.Windows.Forms.Label lblSWA_Init_2;
        private System.Windows.Forms.Label lblDSF_Steps_2;
        private FX64_NumericBox numDSF_Steps_2;
        private System.Windows.Forms.Label lblDSF_Tol_2;
        private FX64_NumericBox numDSF_Tol_2;
        private System.Windows.Forms.Label lblDSF_Init_2;
        private System.Windows.Forms.Label lblDSF_2;
        private FX64_NumericBox numDSF_Init_2;
        private FX64_NumericBox numSWA_Init_2;
        private System.Windows.Forms.Label lblSWA_2;
        private System.Windows.Forms.Button cmdRun;
    }
}
