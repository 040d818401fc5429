/*
 * Windows Forms dialog that collects the parameters for a curved Fresnel lens and builds it into
 * the active Inventor assembly. The Create button adds one occurrence from the path returned by
 * CreateLens. The Run button sweeps the outer side-wall tilt angle across the initial value plus
 * or minus the tolerance. For each angle it replaces the previous occurrence, renders the view and
 * saves a PNG beside the created file, then closes the form. The check and radio handlers only
 * enable or disable dependent inputs, and both buttons do nothing unless the active document is an
 * assembly.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using ralneDex.FX64_Controls;

namespace ralneDex.Prilarix
{
	public partial class frmCreateAsphere : Form
	{
		/// <summary>
		/// Owns the tooltip provider and is disposed in Dispose.
		/// </summary>
		private IContainer components;

		private Label label9;

		private Label label10;

		private Label label7;

		private Label label8;

		private Label label6;

		private Label label5;

		private Label label4;

		private Label label3;

		private Label lblFresnelRadius_1;

		private Label label1;

		private Label lblDiameter;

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

		private Button cmdCreate;

		private FX64_NumericBox numSampleCount_1;

		private Label lblSamples_1;

		private ToolTip ttProvider;

		private Label lblDSF_1;

		private FX64_NumericBox numDSF_1;

		private GroupBox groupBox1;

		private GroupBox groupBox2;

		private Label lblSphereRadius_1;

		private FX64_NumericBox numSphereRadius_1;

		private RadioButton radFitSphere_1;

		private RadioButton radFitPlane_1;

		private Panel pnlSphereMode_1;

		private RadioButton radRadial_1;

		private RadioButton radAxial_1;

		private GroupBox groupBox3;

		private RadioButton radExtrude;

		private RadioButton radRevolve;

		private GroupBox groupBox4;

		private Label lblFR_1;

		private FX64_NumericBox numFR_Init_1;

		private CheckBox chkFillet;

		private Panel panel1;

		private Label lblSWA_1;

		private RadioButton radAngularSidewalls_1;

		/// <summary>
		/// Holds the sweep's initial angle; cmdRun_Click both reads it and overwrites it, even
		/// while the box is disabled.
		/// </summary>
		private FX64_NumericBox numSWA_Init_1;

		private RadioButton radVerticalSidewalls_1;

		private GroupBox groupBox5;

		private GroupBox grpSurface2;

		private GroupBox groupBox7;

		private FX64_NumericBox numA8_2;

		private FX64_NumericBox numA6_2;

		private FX64_NumericBox numA4_2;

		private FX64_NumericBox numAperture_2;

		private Label label17;

		private Label lblSamples_2;

		private FX64_NumericBox numSampleCount_2;

		private FX64_NumericBox numA2_2;

		private FX64_NumericBox numRadius_2;

		private FX64_NumericBox numA7_2;

		private FX64_NumericBox numA5_2;

		private FX64_NumericBox numA3_2;

		private FX64_NumericBox numA1_2;

		private FX64_NumericBox numKappa_2;

		private Label label19;

		private Label label20;

		private Label label21;

		private Label label22;

		private Label label23;

		private Label label24;

		private Label label25;

		private Label label26;

		private Label label28;

		private Label lblFresnelRadius_2;

		private GroupBox groupBox8;

		private Panel panel2;

		private RadioButton radAngularSidewalls_2;

		private RadioButton radVerticalSidewalls_2;

		private Panel pnlSphereMode_2;

		private RadioButton radRadial_2;

		private RadioButton radAxial_2;

		private Label lblSphereRadius_2;

		private FX64_NumericBox numSphereRadius_2;

		private RadioButton radFitSphere_2;

		private RadioButton radFitPlane_2;

		private Label label32;

		private FX64_NumericBox numSidewallAngle_2;

		private Label label34;

		private FX64_NumericBox numDSF_2;

		private FX64_NumericBox numDSF_Init_2;

		private CheckBox chkSurface2;

		private GroupBox grpGlobalParameters;

		private GroupBox grpOuterVariables;

		private Label lblDSF_Steps_1;

		private FX64_NumericBox numDSF_StepCount_1;

		private Label lblDSF_Tol_1;

		private FX64_NumericBox numDSF_Tol_1;

		private Label lbDSF_Init_1;

		private Label lblSWA_Steps_1;

		private FX64_NumericBox numSWA_Steps_1;

		private Label lblSWA_Tol_1;

		private FX64_NumericBox numSWA_Tol_1;

		private Label lblSWA_Init_1;

		private Label lblFR_Steps_1;

		private FX64_NumericBox numFR_Steps_1;

		private Label lblFR_Tol_1;

		private FX64_NumericBox numFR_Tol_1;

		private Label lblFR_Init_1;

		private GroupBox groupBox6;

		private Label lblFR_Steps_2;

		private FX64_NumericBox numFR_Steps_2;

		private Label lblFR_Tol_2;

		private FX64_NumericBox numFR_Tol_2;

		private Label lblFR_Init_2;

		private Label lblSWA_Steps_2;

		private FX64_NumericBox numFR_Init_2;

		private Label lblFR_2;

		private FX64_NumericBox numSWA_Steps_2;

		private Label lblSWA_Tol_2;

		private FX64_NumericBox numSWA_Tol_2;

		private Label lblSWA_Init_2;

		private Label lblDSF_Steps_2;

		private FX64_NumericBox numDSF_Steps_2;

		private Label lblDSF_Tol_2;

		private FX64_NumericBox numDSF_Tol_2;

		private Label lblDSF_Init_2;

		private Label lblDSF_2;

		private FX64_NumericBox numSWA_Init_2;

		private Label lblSWA_2;

		private Button cmdRun;

		/// <summary>
		/// CrispText runs after InitializeComponent, so the controls it is passed already exist.
		/// </summary>
		public frmCreateAsphere()
		{
			InitializeComponent();
			FX64_Fonts.CrispText(this);
		}

		/// <summary>
		/// Builds one lens per angle step and saves a snapshot of each.
		/// </summary>
		private void cmdRun_Click(object sender, EventArgs e)
		{
			Inventor.AssemblyDocument assemblyDocument = FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument;
			if (assemblyDocument == null)
			{
				return;
			}
			// Parsing uses the current culture, and text that is not a number throws before the
			// model is changed.
			double angle = double.Parse(numSWA_Init_1.Text);
			double tolerance = double.Parse(numSWA_Tol_1.Text);
			double steps = double.Parse(numSWA_Steps_1.Text);
			// Starts at initial minus tolerance; with the defaults 35, 15 and 30 the angle starts
			// at 20 and the increment is 15*2/30 = 1.
			angle -= tolerance;
			double increment = tolerance * 2.0 / steps;
			int imageIndex = 0;
			// The range is half-open, so the defaults give angles 20 to 49, never 50, and images
			// 0.png to 29.png; zero steps skips the loop and just closes.
			for (double step = 0.0; step < steps; step += 1.0)
			{
				// The current angle goes into the box before each CreateLens call, and the box
				// keeps the last angle afterwards.
				numSWA_Init_1.Text = angle.ToString();
				if (step > 0.0)
				{
					// Inventor collections count from 1, so index Count is the last occurrence;
					// skipping the first pass leaves the occurrences present before Run untouched.
					assemblyDocument.ComponentDefinition.Occurrences[assemblyDocument.ComponentDefinition.Occurrences.Count].Delete();
				}
				string path = CreateLens();
				assemblyDocument.ComponentDefinition.Occurrences.Add(path, FX64_Utility.InvApp.TransientGeometry.CreateMatrix());
				// Switching to shaded and back to shaded-with-edges leaves that mode set before
				// each snapshot.
				FX64_Utility.InvApp.ActiveView.DisplayMode = Inventor.DisplayModeEnum.kShadedRendering;
				FX64_Utility.InvApp.ActiveView.DisplayMode = Inventor.DisplayModeEnum.kShadedWithEdgesRendering;
				// The image lands in the same folder as the file CreateLens returned, named by a
				// counter rather than by the angle.
				path = Path.Combine(Path.GetDirectoryName(path), $"{imageIndex}.png");
				imageIndex++;
				FX64_Utility.InvApp.ActiveView.SaveAsBitmap(path);
				angle += increment;
			}
			this.Close();
		}

		/// <summary>
		/// Adds a single lens at the identity transform, with no sweep and no snapshot.
		/// </summary>
		private void cmdCreate_Click(object sender, EventArgs e)
		{
			Inventor.AssemblyDocument assemblyDocument = FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument;
			if (assemblyDocument == null)
			{
				return;
			}
			string path = CreateLens();
			assemblyDocument.ComponentDefinition.Occurrences.Add(path, FX64_Utility.InvApp.TransientGeometry.CreateMatrix());
		}

		/// <summary>
		/// Both fit radios share this handler, so it runs on check and on uncheck alike; the
		/// chained assignment enables the radius label, radius box and mode panel only for Fit to
		/// Sphere.
		/// </summary>
		private void radFitSphere_CheckedChanged(object sender, EventArgs e)
		{
			Panel panel = pnlSphereMode_1;
			bool enabled = lblSphereRadius_1.Enabled = numSphereRadius_1.Enabled = radFitSphere_1.Checked;
			panel.Enabled = enabled;
		}

		private void radFitPlane_2_CheckedChanged(object sender, EventArgs e)
		{
			Panel panel = pnlSphereMode_2;
			bool enabled = lblSphereRadius_2.Enabled = numSphereRadius_2.Enabled = radFitSphere_2.Checked;
			panel.Enabled = enabled;
		}

		private void chkFillet_CheckedChanged(object sender, EventArgs e)
		{
			numFR_Init_1.Enabled = chkFillet.Checked;
		}

		/// <summary>
		/// Both side-wall radios are wired here; the angle box is usable only for angular side
		/// walls.
		/// </summary>
		private void radVerticalSidewalls_CheckedChanged(object sender, EventArgs e)
		{
			numSWA_Init_1.Enabled = radAngularSidewalls_1.Checked;
		}

		private void radVerticalSidewalls_2_CheckedChanged(object sender, EventArgs e)
		{
			numSidewallAngle_2.Enabled = radAngularSidewalls_2.Checked;
		}

		/// <summary>
		/// Turns the whole second-surface group on or off together.
		/// </summary>
		private void chkSurface2_CheckedChanged(object sender, EventArgs e)
		{
			grpSurface2.Enabled = chkSurface2.Checked;
		}

		/// <summary>
		/// Disposing components also releases the tooltip provider created with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Checked defaults are assigned before their CheckedChanged handlers are attached, so no
		/// handler runs during setup and the initial Enabled states come only from this method.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			label9 = new Label();
			label10 = new Label();
			label7 = new Label();
			label8 = new Label();
			label6 = new Label();
			label5 = new Label();
			label4 = new Label();
			label3 = new Label();
			lblFresnelRadius_1 = new Label();
			label1 = new Label();
			lblDiameter = new Label();
			cmdCreate = new Button();
			lblSamples_1 = new Label();
			ttProvider = new ToolTip(components);
			numFR_Steps_2 = new FX64_NumericBox();
			numFR_Tol_2 = new FX64_NumericBox();
			numFR_Init_2 = new FX64_NumericBox();
			numSWA_Steps_2 = new FX64_NumericBox();
			numDSF_2 = new FX64_NumericBox();
			numSWA_Tol_2 = new FX64_NumericBox();
			numDSF_Steps_2 = new FX64_NumericBox();
			numDSF_Tol_2 = new FX64_NumericBox();
			numSWA_Init_2 = new FX64_NumericBox();
			numFR_Steps_1 = new FX64_NumericBox();
			numFR_Tol_1 = new FX64_NumericBox();
			numFR_Init_1 = new FX64_NumericBox();
			numSWA_Steps_1 = new FX64_NumericBox();
			numSWA_Tol_1 = new FX64_NumericBox();
			numDSF_StepCount_1 = new FX64_NumericBox();
			numDSF_Tol_1 = new FX64_NumericBox();
			numDSF_1 = new FX64_NumericBox();
			numSWA_Init_1 = new FX64_NumericBox();
			numSidewallAngle_2 = new FX64_NumericBox();
			numSampleCount_2 = new FX64_NumericBox();
			numSampleCount_1 = new FX64_NumericBox();
			numSphereRadius_2 = new FX64_NumericBox();
			numSphereRadius_1 = new FX64_NumericBox();
			numDSF_Init_2 = new FX64_NumericBox();
			lblDSF_1 = new Label();
			groupBox1 = new GroupBox();
			numA8_1 = new FX64_NumericBox();
			numA6_1 = new FX64_NumericBox();
			numA4_1 = new FX64_NumericBox();
			numA2_1 = new FX64_NumericBox();
			numA7_1 = new FX64_NumericBox();
			numA5_1 = new FX64_NumericBox();
			numA3_1 = new FX64_NumericBox();
			numA1_1 = new FX64_NumericBox();
			numKappa_1 = new FX64_NumericBox();
			groupBox2 = new GroupBox();
			panel1 = new Panel();
			radAngularSidewalls_1 = new RadioButton();
			radVerticalSidewalls_1 = new RadioButton();
			pnlSphereMode_1 = new Panel();
			radRadial_1 = new RadioButton();
			radAxial_1 = new RadioButton();
			radFitSphere_1 = new RadioButton();
			radFitPlane_1 = new RadioButton();
			lblSWA_1 = new Label();
			lblSphereRadius_1 = new Label();
			groupBox3 = new GroupBox();
			radExtrude = new RadioButton();
			radRevolve = new RadioButton();
			groupBox4 = new GroupBox();
			chkFillet = new CheckBox();
			lblFR_1 = new Label();
			groupBox5 = new GroupBox();
			grpSurface2 = new GroupBox();
			groupBox8 = new GroupBox();
			panel2 = new Panel();
			radAngularSidewalls_2 = new RadioButton();
			radVerticalSidewalls_2 = new RadioButton();
			pnlSphereMode_2 = new Panel();
			radRadial_2 = new RadioButton();
			radAxial_2 = new RadioButton();
			radFitSphere_2 = new RadioButton();
			radFitPlane_2 = new RadioButton();
			groupBox7 = new GroupBox();
			numA8_2 = new FX64_NumericBox();
			numA6_2 = new FX64_NumericBox();
			numA4_2 = new FX64_NumericBox();
			numA2_2 = new FX64_NumericBox();
			numA7_2 = new FX64_NumericBox();
			numA5_2 = new FX64_NumericBox();
			numA3_2 = new FX64_NumericBox();
			numA1_2 = new FX64_NumericBox();
			lblSamples_2 = new Label();
			numKappa_2 = new FX64_NumericBox();
			label19 = new Label();
			label20 = new Label();
			label21 = new Label();
			label22 = new Label();
			label23 = new Label();
			label24 = new Label();
			label25 = new Label();
			label26 = new Label();
			label28 = new Label();
			label17 = new Label();
			lblFresnelRadius_2 = new Label();
			label32 = new Label();
			lblSphereRadius_2 = new Label();
			label34 = new Label();
			chkSurface2 = new CheckBox();
			grpGlobalParameters = new GroupBox();
			numAperture_1 = new FX64_NumericBox();
			numRadius_1 = new FX64_NumericBox();
			numRadius_2 = new FX64_NumericBox();
			grpOuterVariables = new GroupBox();
			lblFR_Steps_1 = new Label();
			lblFR_Tol_1 = new Label();
			lblFR_Init_1 = new Label();
			lblSWA_Steps_1 = new Label();
			lblSWA_Tol_1 = new Label();
			lblSWA_Init_1 = new Label();
			lblDSF_Steps_1 = new Label();
			lblDSF_Tol_1 = new Label();
			lbDSF_Init_1 = new Label();
			groupBox6 = new GroupBox();
			lblFR_Steps_2 = new Label();
			lblFR_Tol_2 = new Label();
			lblFR_Init_2 = new Label();
			lblSWA_Steps_2 = new Label();
			lblFR_2 = new Label();
			lblSWA_Tol_2 = new Label();
			lblSWA_Init_2 = new Label();
			lblDSF_Steps_2 = new Label();
			lblDSF_Tol_2 = new Label();
			lblDSF_Init_2 = new Label();
			lblDSF_2 = new Label();
			lblSWA_2 = new Label();
			cmdRun = new Button();
			numAperture_2 = new FX64_NumericBox();
			groupBox1.SuspendLayout();
			groupBox2.SuspendLayout();
			panel1.SuspendLayout();
			pnlSphereMode_1.SuspendLayout();
			groupBox3.SuspendLayout();
			groupBox4.SuspendLayout();
			groupBox5.SuspendLayout();
			grpSurface2.SuspendLayout();
			groupBox8.SuspendLayout();
			panel2.SuspendLayout();
			pnlSphereMode_2.SuspendLayout();
			groupBox7.SuspendLayout();
			grpGlobalParameters.SuspendLayout();
			grpOuterVariables.SuspendLayout();
			groupBox6.SuspendLayout();
			this.SuspendLayout();
			label9.AutoSize = true;
			label9.BackColor = System.Drawing.Color.Transparent;
			label9.ForeColor = System.Drawing.Color.Black;
			label9.Location = new System.Drawing.Point(519, 64);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(20, 14);
			label9.TabIndex = 173;
			label9.Text = "a8";
			label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label10.AutoSize = true;
			label10.BackColor = System.Drawing.Color.Transparent;
			label10.ForeColor = System.Drawing.Color.Black;
			label10.Location = new System.Drawing.Point(404, 64);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(20, 14);
			label10.TabIndex = 172;
			label10.Text = "a7";
			label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label7.AutoSize = true;
			label7.BackColor = System.Drawing.Color.Transparent;
			label7.ForeColor = System.Drawing.Color.Black;
			label7.Location = new System.Drawing.Point(289, 64);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(20, 14);
			label7.TabIndex = 171;
			label7.Text = "a6";
			label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label8.AutoSize = true;
			label8.BackColor = System.Drawing.Color.Transparent;
			label8.ForeColor = System.Drawing.Color.Black;
			label8.Location = new System.Drawing.Point(174, 64);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(20, 14);
			label8.TabIndex = 170;
			label8.Text = "a5";
			label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label6.AutoSize = true;
			label6.BackColor = System.Drawing.Color.Transparent;
			label6.ForeColor = System.Drawing.Color.Black;
			label6.Location = new System.Drawing.Point(519, 36);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(20, 14);
			label6.TabIndex = 169;
			label6.Text = "a4";
			label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label5.AutoSize = true;
			label5.BackColor = System.Drawing.Color.Transparent;
			label5.ForeColor = System.Drawing.Color.Black;
			label5.Location = new System.Drawing.Point(404, 36);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(20, 14);
			label5.TabIndex = 168;
			label5.Text = "a3";
			label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label4.AutoSize = true;
			label4.BackColor = System.Drawing.Color.Transparent;
			label4.ForeColor = System.Drawing.Color.Black;
			label4.Location = new System.Drawing.Point(289, 36);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(20, 14);
			label4.TabIndex = 167;
			label4.Text = "a2";
			label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label3.AutoSize = true;
			label3.BackColor = System.Drawing.Color.Transparent;
			label3.ForeColor = System.Drawing.Color.Black;
			label3.Location = new System.Drawing.Point(174, 36);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(20, 14);
			label3.TabIndex = 166;
			label3.Text = "a1";
			label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblFresnelRadius_1.AutoSize = true;
			lblFresnelRadius_1.BackColor = System.Drawing.Color.Transparent;
			lblFresnelRadius_1.ForeColor = System.Drawing.Color.Black;
			lblFresnelRadius_1.Location = new System.Drawing.Point(261, 38);
			lblFresnelRadius_1.Name = "lblFresnelRadius_1";
			lblFresnelRadius_1.Size = new System.Drawing.Size(48, 14);
			lblFresnelRadius_1.TabIndex = 165;
			lblFresnelRadius_1.Text = "Out. FR.";
			lblFresnelRadius_1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			label1.AutoSize = true;
			label1.BackColor = System.Drawing.Color.Transparent;
			label1.ForeColor = System.Drawing.Color.Black;
			label1.Location = new System.Drawing.Point(35, 36);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(41, 14);
			label1.TabIndex = 164;
			label1.Text = "Kappa";
			label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblDiameter.AutoSize = true;
			lblDiameter.BackColor = System.Drawing.Color.Transparent;
			lblDiameter.ForeColor = System.Drawing.Color.Black;
			lblDiameter.Location = new System.Drawing.Point(18, 38);
			lblDiameter.Name = "lblDiameter";
			lblDiameter.Size = new System.Drawing.Size(58, 14);
			lblDiameter.TabIndex = 163;
			lblDiameter.Text = "Diameter";
			lblDiameter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			cmdCreate.Location = new System.Drawing.Point(537, 601);
			cmdCreate.Name = "cmdCreate";
			cmdCreate.Size = new System.Drawing.Size(75, 25);
			cmdCreate.TabIndex = 185;
			cmdCreate.Text = "Create";
			cmdCreate.UseVisualStyleBackColor = true;
			cmdCreate.Click += new System.EventHandler(cmdCreate_Click);
			lblSamples_1.AutoSize = true;
			lblSamples_1.BackColor = System.Drawing.Color.Transparent;
			lblSamples_1.ForeColor = System.Drawing.Color.Black;
			lblSamples_1.Location = new System.Drawing.Point(22, 69);
			lblSamples_1.Name = "lblSamples_1";
			lblSamples_1.Size = new System.Drawing.Size(54, 14);
			lblSamples_1.TabIndex = 187;
			lblSamples_1.Text = "Samples";
			lblSamples_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			numFR_Steps_2.ForeColor = System.Drawing.Color.Black;
			numFR_Steps_2.IsInteger = false;
			numFR_Steps_2.Location = new System.Drawing.Point(545, 89);
			numFR_Steps_2.MaxValue = 0.0;
			numFR_Steps_2.MinValue = 0.0;
			numFR_Steps_2.Name = "numFR_Steps_2";
			numFR_Steps_2.Precision = 10;
			numFR_Steps_2.Size = new System.Drawing.Size(44, 22);
			numFR_Steps_2.StaticColor = false;
			numFR_Steps_2.TabIndex = 208;
			numFR_Steps_2.Text = "0";
			numFR_Steps_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numFR_Steps_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numFR_Steps_2.UseMinMaxValue = false;
			numFR_Steps_2.Value = 0.0;
			numFR_Steps_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
			numFR_Tol_2.ForeColor = System.Drawing.Color.Black;
			numFR_Tol_2.IsInteger = false;
			numFR_Tol_2.Location = new System.Drawing.Point(430, 89);
			numFR_Tol_2.MaxValue = 0.0;
			numFR_Tol_2.MinValue = 0.0;
			numFR_Tol_2.Name = "numFR_Tol_2";
			numFR_Tol_2.Precision = 10;
			numFR_Tol_2.Size = new System.Drawing.Size(44, 22);
			numFR_Tol_2.StaticColor = false;
			numFR_Tol_2.TabIndex = 206;
			numFR_Tol_2.Text = "0,0005";
			numFR_Tol_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numFR_Tol_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numFR_Tol_2.UseMinMaxValue = false;
			numFR_Tol_2.Value = 0.0005;
			numFR_Tol_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numFR_Init_2.ForeColor = System.Drawing.Color.Black;
			numFR_Init_2.IsInteger = false;
			numFR_Init_2.Location = new System.Drawing.Point(315, 89);
			numFR_Init_2.MaxValue = 0.0;
			numFR_Init_2.MinValue = 0.0;
			numFR_Init_2.Name = "numFR_Init_2";
			numFR_Init_2.Precision = 10;
			numFR_Init_2.Size = new System.Drawing.Size(44, 22);
			numFR_Init_2.StaticColor = false;
			numFR_Init_2.TabIndex = 190;
			numFR_Init_2.Text = "0,0025";
			numFR_Init_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numFR_Init_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numFR_Init_2.UseMinMaxValue = false;
			numFR_Init_2.Value = 0.0025;
			numFR_Init_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numSWA_Steps_2.ForeColor = System.Drawing.Color.Black;
			numSWA_Steps_2.IsInteger = false;
			numSWA_Steps_2.Location = new System.Drawing.Point(545, 61);
			numSWA_Steps_2.MaxValue = 0.0;
			numSWA_Steps_2.MinValue = 0.0;
			numSWA_Steps_2.Name = "numSWA_Steps_2";
			numSWA_Steps_2.Precision = 10;
			numSWA_Steps_2.Size = new System.Drawing.Size(44, 22);
			numSWA_Steps_2.StaticColor = false;
			numSWA_Steps_2.TabIndex = 203;
			numSWA_Steps_2.Text = "0";
			numSWA_Steps_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numSWA_Steps_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numSWA_Steps_2.UseMinMaxValue = false;
			numSWA_Steps_2.Value = 0.0;
			numSWA_Steps_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
			numDSF_2.ForeColor = System.Drawing.Color.Black;
			numDSF_2.IsInteger = false;
			numDSF_2.Location = new System.Drawing.Point(315, 33);
			numDSF_2.MaxValue = 0.0;
			numDSF_2.MinValue = 0.0;
			numDSF_2.Name = "numDSF_2";
			numDSF_2.Precision = 10;
			numDSF_2.Size = new System.Drawing.Size(44, 22);
			numDSF_2.StaticColor = false;
			numDSF_2.TabIndex = 188;
			numDSF_2.Text = "0,025";
			numDSF_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numDSF_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numDSF_2.UseMinMaxValue = false;
			numDSF_2.Value = 0.025;
			numDSF_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numSWA_Tol_2.ForeColor = System.Drawing.Color.Black;
			numSWA_Tol_2.IsInteger = false;
			numSWA_Tol_2.Location = new System.Drawing.Point(430, 61);
			numSWA_Tol_2.MaxValue = 0.0;
			numSWA_Tol_2.MinValue = 0.0;
			numSWA_Tol_2.Name = "numSWA_Tol_2";
			numSWA_Tol_2.Precision = 10;
			numSWA_Tol_2.Size = new System.Drawing.Size(44, 22);
			numSWA_Tol_2.StaticColor = false;
			numSWA_Tol_2.TabIndex = 201;
			numSWA_Tol_2.Text = "20";
			numSWA_Tol_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numSWA_Tol_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numSWA_Tol_2.UseMinMaxValue = false;
			numSWA_Tol_2.Value = 20.0;
			numSWA_Tol_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numDSF_Steps_2.ForeColor = System.Drawing.Color.Black;
			numDSF_Steps_2.IsInteger = false;
			numDSF_Steps_2.Location = new System.Drawing.Point(545, 33);
			numDSF_Steps_2.MaxValue = 0.0;
			numDSF_Steps_2.MinValue = 0.0;
			numDSF_Steps_2.Name = "numDSF_Steps_2";
			numDSF_Steps_2.Precision = 10;
			numDSF_Steps_2.Size = new System.Drawing.Size(44, 22);
			numDSF_Steps_2.StaticColor = false;
			numDSF_Steps_2.TabIndex = 195;
			numDSF_Steps_2.Text = "0";
			numDSF_Steps_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numDSF_Steps_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numDSF_Steps_2.UseMinMaxValue = false;
			numDSF_Steps_2.Value = 0.0;
			numDSF_Steps_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
			numDSF_Tol_2.ForeColor = System.Drawing.Color.Black;
			numDSF_Tol_2.IsInteger = false;
			numDSF_Tol_2.Location = new System.Drawing.Point(430, 33);
			numDSF_Tol_2.MaxValue = 0.0;
			numDSF_Tol_2.MinValue = 0.0;
			numDSF_Tol_2.Name = "numDSF_Tol_2";
			numDSF_Tol_2.Precision = 10;
			numDSF_Tol_2.Size = new System.Drawing.Size(44, 22);
			numDSF_Tol_2.StaticColor = false;
			numDSF_Tol_2.TabIndex = 191;
			numDSF_Tol_2.Text = "0,002";
			numDSF_Tol_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numDSF_Tol_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numDSF_Tol_2.UseMinMaxValue = false;
			numDSF_Tol_2.Value = 0.002;
			numDSF_Tol_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numSWA_Init_2.ForeColor = System.Drawing.Color.Black;
			numSWA_Init_2.IsInteger = false;
			numSWA_Init_2.Location = new System.Drawing.Point(315, 61);
			numSWA_Init_2.MaxValue = 0.0;
			numSWA_Init_2.MinValue = 0.0;
			numSWA_Init_2.Name = "numSWA_Init_2";
			numSWA_Init_2.Precision = 10;
			numSWA_Init_2.Size = new System.Drawing.Size(44, 22);
			numSWA_Init_2.StaticColor = false;
			numSWA_Init_2.TabIndex = 198;
			numSWA_Init_2.Text = "-35";
			numSWA_Init_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numSWA_Init_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numSWA_Init_2.UseMinMaxValue = false;
			numSWA_Init_2.Value = -35.0;
			numSWA_Init_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numFR_Steps_1.ForeColor = System.Drawing.Color.Black;
			numFR_Steps_1.IsInteger = false;
			numFR_Steps_1.Location = new System.Drawing.Point(545, 89);
			numFR_Steps_1.MaxValue = 0.0;
			numFR_Steps_1.MinValue = 0.0;
			numFR_Steps_1.Name = "numFR_Steps_1";
			numFR_Steps_1.Precision = 10;
			numFR_Steps_1.Size = new System.Drawing.Size(44, 22);
			numFR_Steps_1.StaticColor = false;
			numFR_Steps_1.TabIndex = 208;
			numFR_Steps_1.Text = "0";
			numFR_Steps_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numFR_Steps_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numFR_Steps_1.UseMinMaxValue = false;
			numFR_Steps_1.Value = 0.0;
			numFR_Steps_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
			numFR_Tol_1.ForeColor = System.Drawing.Color.Black;
			numFR_Tol_1.IsInteger = false;
			numFR_Tol_1.Location = new System.Drawing.Point(430, 89);
			numFR_Tol_1.MaxValue = 0.0;
			numFR_Tol_1.MinValue = 0.0;
			numFR_Tol_1.Name = "numFR_Tol_1";
			numFR_Tol_1.Precision = 10;
			numFR_Tol_1.Size = new System.Drawing.Size(44, 22);
			numFR_Tol_1.StaticColor = false;
			numFR_Tol_1.TabIndex = 206;
			numFR_Tol_1.Text = "0,0005";
			numFR_Tol_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numFR_Tol_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numFR_Tol_1.UseMinMaxValue = false;
			numFR_Tol_1.Value = 0.0005;
			numFR_Tol_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numFR_Init_1.ForeColor = System.Drawing.Color.Black;
			numFR_Init_1.IsInteger = false;
			numFR_Init_1.Location = new System.Drawing.Point(315, 89);
			numFR_Init_1.MaxValue = 0.0;
			numFR_Init_1.MinValue = 0.0;
			numFR_Init_1.Name = "numFR_Init_1";
			numFR_Init_1.Precision = 10;
			numFR_Init_1.Size = new System.Drawing.Size(44, 22);
			numFR_Init_1.StaticColor = false;
			numFR_Init_1.TabIndex = 190;
			numFR_Init_1.Text = "0,0025";
			numFR_Init_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numFR_Init_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numFR_Init_1.UseMinMaxValue = false;
			numFR_Init_1.Value = 0.0025;
			numFR_Init_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numSWA_Steps_1.ForeColor = System.Drawing.Color.Black;
			numSWA_Steps_1.IsInteger = false;
			numSWA_Steps_1.Location = new System.Drawing.Point(545, 61);
			numSWA_Steps_1.MaxValue = 0.0;
			numSWA_Steps_1.MinValue = 0.0;
			numSWA_Steps_1.Name = "numSWA_Steps_1";
			numSWA_Steps_1.Precision = 10;
			numSWA_Steps_1.Size = new System.Drawing.Size(44, 22);
			numSWA_Steps_1.StaticColor = false;
			numSWA_Steps_1.TabIndex = 203;
			numSWA_Steps_1.Text = "30";
			numSWA_Steps_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numSWA_Steps_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numSWA_Steps_1.UseMinMaxValue = false;
			numSWA_Steps_1.Value = 30.0;
			numSWA_Steps_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
			numSWA_Tol_1.ForeColor = System.Drawing.Color.Black;
			numSWA_Tol_1.IsInteger = false;
			numSWA_Tol_1.Location = new System.Drawing.Point(430, 61);
			numSWA_Tol_1.MaxValue = 0.0;
			numSWA_Tol_1.MinValue = 0.0;
			numSWA_Tol_1.Name = "numSWA_Tol_1";
			numSWA_Tol_1.Precision = 10;
			numSWA_Tol_1.Size = new System.Drawing.Size(44, 22);
			numSWA_Tol_1.StaticColor = false;
			numSWA_Tol_1.TabIndex = 201;
			numSWA_Tol_1.Text = "15";
			numSWA_Tol_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numSWA_Tol_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numSWA_Tol_1.UseMinMaxValue = false;
			numSWA_Tol_1.Value = 15.0;
			numSWA_Tol_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numDSF_StepCount_1.ForeColor = System.Drawing.Color.Black;
			numDSF_StepCount_1.IsInteger = false;
			numDSF_StepCount_1.Location = new System.Drawing.Point(545, 33);
			numDSF_StepCount_1.MaxValue = 0.0;
			numDSF_StepCount_1.MinValue = 0.0;
			numDSF_StepCount_1.Name = "numDSF_StepCount_1";
			numDSF_StepCount_1.Precision = 10;
			numDSF_StepCount_1.Size = new System.Drawing.Size(44, 22);
			numDSF_StepCount_1.StaticColor = false;
			numDSF_StepCount_1.TabIndex = 195;
			numDSF_StepCount_1.Text = "0";
			numDSF_StepCount_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numDSF_StepCount_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numDSF_StepCount_1.UseMinMaxValue = false;
			numDSF_StepCount_1.Value = 0.0;
			numDSF_StepCount_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
			numDSF_Tol_1.ForeColor = System.Drawing.Color.Black;
			numDSF_Tol_1.IsInteger = false;
			numDSF_Tol_1.Location = new System.Drawing.Point(430, 33);
			numDSF_Tol_1.MaxValue = 0.0;
			numDSF_Tol_1.MinValue = 0.0;
			numDSF_Tol_1.Name = "numDSF_Tol_1";
			numDSF_Tol_1.Precision = 10;
			numDSF_Tol_1.Size = new System.Drawing.Size(44, 22);
			numDSF_Tol_1.StaticColor = false;
			numDSF_Tol_1.TabIndex = 191;
			numDSF_Tol_1.Text = "0,002";
			numDSF_Tol_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numDSF_Tol_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numDSF_Tol_1.UseMinMaxValue = false;
			numDSF_Tol_1.Value = 0.002;
			numDSF_Tol_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numDSF_1.ForeColor = System.Drawing.Color.Black;
			numDSF_1.IsInteger = false;
			numDSF_1.Location = new System.Drawing.Point(315, 33);
			numDSF_1.MaxValue = 0.0;
			numDSF_1.MinValue = 0.0;
			numDSF_1.Name = "numDSF_1";
			numDSF_1.Precision = 10;
			numDSF_1.Size = new System.Drawing.Size(44, 22);
			numDSF_1.StaticColor = false;
			numDSF_1.TabIndex = 188;
			numDSF_1.Text = "0,025";
			numDSF_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numDSF_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numDSF_1.UseMinMaxValue = false;
			numDSF_1.Value = 0.025;
			numDSF_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numSWA_Init_1.ForeColor = System.Drawing.Color.Black;
			numSWA_Init_1.IsInteger = false;
			numSWA_Init_1.Location = new System.Drawing.Point(315, 61);
			numSWA_Init_1.MaxValue = 0.0;
			numSWA_Init_1.MinValue = 0.0;
			numSWA_Init_1.Name = "numSWA_Init_1";
			numSWA_Init_1.Precision = 10;
			numSWA_Init_1.Size = new System.Drawing.Size(44, 22);
			numSWA_Init_1.StaticColor = false;
			numSWA_Init_1.TabIndex = 198;
			numSWA_Init_1.Text = "35";
			numSWA_Init_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numSWA_Init_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numSWA_Init_1.UseMinMaxValue = false;
			numSWA_Init_1.Value = 35.0;
			numSWA_Init_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numSidewallAngle_2.Enabled = false;
			numSidewallAngle_2.ForeColor = System.Drawing.Color.Black;
			numSidewallAngle_2.IsInteger = false;
			numSidewallAngle_2.Location = new System.Drawing.Point(1052, 169);
			numSidewallAngle_2.MaxValue = 0.0;
			numSidewallAngle_2.MinValue = 0.0;
			numSidewallAngle_2.Name = "numSidewallAngle_2";
			numSidewallAngle_2.Precision = 4;
			numSidewallAngle_2.Size = new System.Drawing.Size(49, 22);
			numSidewallAngle_2.StaticColor = false;
			numSidewallAngle_2.TabIndex = 198;
			numSidewallAngle_2.Text = "35";
			numSidewallAngle_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numSidewallAngle_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numSidewallAngle_2.UseMinMaxValue = false;
			numSidewallAngle_2.Value = 35.0;
			numSidewallAngle_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numSampleCount_2.ForeColor = System.Drawing.Color.Black;
			numSampleCount_2.IsInteger = true;
			numSampleCount_2.Location = new System.Drawing.Point(82, 61);
			numSampleCount_2.MaxValue = 0.0;
			numSampleCount_2.MinValue = 0.0;
			numSampleCount_2.Name = "numSampleCount_2";
			numSampleCount_2.Precision = 10;
			numSampleCount_2.Size = new System.Drawing.Size(44, 22);
			numSampleCount_2.StaticColor = false;
			numSampleCount_2.TabIndex = 186;
			numSampleCount_2.Text = "50";
			numSampleCount_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numSampleCount_2, "the number of samples computed by the algorithm. The sample points are used as controlpoints of a spline curve. More samples -> slower calculation, but more accurate result");
			numSampleCount_2.UseMinMaxValue = false;
			numSampleCount_2.Value = 50.0;
			numSampleCount_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			numSampleCount_1.ForeColor = System.Drawing.Color.Black;
			numSampleCount_1.IsInteger = true;
			numSampleCount_1.Location = new System.Drawing.Point(82, 66);
			numSampleCount_1.MaxValue = 0.0;
			numSampleCount_1.MinValue = 0.0;
			numSampleCount_1.Name = "numSampleCount_1";
			numSampleCount_1.Precision = 10;
			numSampleCount_1.Size = new System.Drawing.Size(44, 22);
			numSampleCount_1.StaticColor = false;
			numSampleCount_1.TabIndex = 186;
			numSampleCount_1.Text = "50";
			numSampleCount_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numSampleCount_1, "the number of samples computed by the algorithm. The sample points are used as controlpoints of a spline curve. More samples -> slower calculation, but more accurate result");
			numSampleCount_1.UseMinMaxValue = false;
			numSampleCount_1.Value = 50.0;
			numSampleCount_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			numSphereRadius_2.ForeColor = System.Drawing.Color.Black;
			numSphereRadius_2.IsInteger = false;
			numSphereRadius_2.Location = new System.Drawing.Point(430, 35);
			numSphereRadius_2.MaxValue = 0.0;
			numSphereRadius_2.MinValue = 0.0;
			numSphereRadius_2.Name = "numSphereRadius_2";
			numSphereRadius_2.Precision = 10;
			numSphereRadius_2.Size = new System.Drawing.Size(44, 22);
			numSphereRadius_2.StaticColor = false;
			numSphereRadius_2.TabIndex = 192;
			numSphereRadius_2.Text = "-4";
			numSphereRadius_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numSphereRadius_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numSphereRadius_2.UseMinMaxValue = false;
			numSphereRadius_2.Value = -4.0;
			numSphereRadius_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numSphereRadius_1.ForeColor = System.Drawing.Color.Black;
			numSphereRadius_1.IsInteger = false;
			numSphereRadius_1.Location = new System.Drawing.Point(200, 35);
			numSphereRadius_1.MaxValue = 0.0;
			numSphereRadius_1.MinValue = 0.0;
			numSphereRadius_1.Name = "numSphereRadius_1";
			numSphereRadius_1.Precision = 10;
			numSphereRadius_1.Size = new System.Drawing.Size(44, 22);
			numSphereRadius_1.StaticColor = false;
			numSphereRadius_1.TabIndex = 192;
			numSphereRadius_1.Text = "4,2";
			numSphereRadius_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numSphereRadius_1, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numSphereRadius_1.UseMinMaxValue = false;
			numSphereRadius_1.Value = 4.2;
			numSphereRadius_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numDSF_Init_2.ForeColor = System.Drawing.Color.Black;
			numDSF_Init_2.IsInteger = false;
			numDSF_Init_2.Location = new System.Drawing.Point(1209, 141);
			numDSF_Init_2.MaxValue = 0.0;
			numDSF_Init_2.MinValue = 0.0;
			numDSF_Init_2.Name = "numDSF_Init_2";
			numDSF_Init_2.Precision = 4;
			numDSF_Init_2.Size = new System.Drawing.Size(44, 22);
			numDSF_Init_2.StaticColor = false;
			numDSF_Init_2.TabIndex = 188;
			numDSF_Init_2.Text = "0,025";
			numDSF_Init_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			ttProvider.SetToolTip(numDSF_Init_2, "delta Sag of the fresnel lense (ie. \"Height\" of the resulting profile)");
			numDSF_Init_2.UseMinMaxValue = false;
			numDSF_Init_2.Value = 0.025;
			numDSF_Init_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			lblDSF_1.AutoSize = true;
			lblDSF_1.BackColor = System.Drawing.Color.Transparent;
			lblDSF_1.ForeColor = System.Drawing.Color.Black;
			lblDSF_1.Location = new System.Drawing.Point(86, 36);
			lblDSF_1.Name = "lblDSF_1";
			lblDSF_1.Size = new System.Drawing.Size(108, 14);
			lblDSF_1.TabIndex = 189;
			lblDSF_1.Text = "Side Walls Height:";
			lblDSF_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			groupBox1.Controls.Add(numA8_1);
			groupBox1.Controls.Add(numA6_1);
			groupBox1.Controls.Add(numA4_1);
			groupBox1.Controls.Add(numA2_1);
			groupBox1.Controls.Add(numA7_1);
			groupBox1.Controls.Add(lblSamples_1);
			groupBox1.Controls.Add(numA5_1);
			groupBox1.Controls.Add(numSampleCount_1);
			groupBox1.Controls.Add(numA3_1);
			groupBox1.Controls.Add(numA1_1);
			groupBox1.Controls.Add(numKappa_1);
			groupBox1.Controls.Add(label9);
			groupBox1.Controls.Add(label10);
			groupBox1.Controls.Add(label7);
			groupBox1.Controls.Add(label8);
			groupBox1.Controls.Add(label6);
			groupBox1.Controls.Add(label5);
			groupBox1.Controls.Add(label4);
			groupBox1.Controls.Add(label3);
			groupBox1.Controls.Add(label1);
			groupBox1.Location = new System.Drawing.Point(12, 113);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(600, 100);
			groupBox1.TabIndex = 190;
			groupBox1.TabStop = false;
			groupBox1.Text = "Outer Asphere Parameters";
			numA8_1.ForeColor = System.Drawing.Color.Black;
			numA8_1.IsInteger = false;
			numA8_1.Location = new System.Drawing.Point(545, 61);
			numA8_1.MaxValue = 0.0;
			numA8_1.MinValue = 0.0;
			numA8_1.Name = "numA8_1";
			numA8_1.Precision = 10;
			numA8_1.Size = new System.Drawing.Size(44, 22);
			numA8_1.StaticColor = false;
			numA8_1.TabIndex = 184;
			numA8_1.Text = "0";
			numA8_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA8_1.UseMinMaxValue = false;
			numA8_1.Value = 0.0;
			numA8_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA6_1.ForeColor = System.Drawing.Color.Black;
			numA6_1.IsInteger = false;
			numA6_1.Location = new System.Drawing.Point(315, 61);
			numA6_1.MaxValue = 0.0;
			numA6_1.MinValue = 0.0;
			numA6_1.Name = "numA6_1";
			numA6_1.Precision = 10;
			numA6_1.Size = new System.Drawing.Size(44, 22);
			numA6_1.StaticColor = false;
			numA6_1.TabIndex = 183;
			numA6_1.Text = "0";
			numA6_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA6_1.UseMinMaxValue = false;
			numA6_1.Value = 0.0;
			numA6_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA4_1.ForeColor = System.Drawing.Color.Black;
			numA4_1.IsInteger = false;
			numA4_1.Location = new System.Drawing.Point(545, 33);
			numA4_1.MaxValue = 0.0;
			numA4_1.MinValue = 0.0;
			numA4_1.Name = "numA4_1";
			numA4_1.Precision = 10;
			numA4_1.Size = new System.Drawing.Size(44, 22);
			numA4_1.StaticColor = false;
			numA4_1.TabIndex = 182;
			numA4_1.Text = "0";
			numA4_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA4_1.UseMinMaxValue = false;
			numA4_1.Value = 0.0;
			numA4_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA2_1.ForeColor = System.Drawing.Color.Black;
			numA2_1.IsInteger = false;
			numA2_1.Location = new System.Drawing.Point(315, 33);
			numA2_1.MaxValue = 0.0;
			numA2_1.MinValue = 0.0;
			numA2_1.Name = "numA2_1";
			numA2_1.Precision = 10;
			numA2_1.Size = new System.Drawing.Size(44, 22);
			numA2_1.StaticColor = false;
			numA2_1.TabIndex = 181;
			numA2_1.Text = "0";
			numA2_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA2_1.UseMinMaxValue = false;
			numA2_1.Value = 0.0;
			numA2_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA7_1.ForeColor = System.Drawing.Color.Black;
			numA7_1.IsInteger = false;
			numA7_1.Location = new System.Drawing.Point(430, 61);
			numA7_1.MaxValue = 0.0;
			numA7_1.MinValue = 0.0;
			numA7_1.Name = "numA7_1";
			numA7_1.Precision = 10;
			numA7_1.Size = new System.Drawing.Size(44, 22);
			numA7_1.StaticColor = false;
			numA7_1.TabIndex = 179;
			numA7_1.Text = "0";
			numA7_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA7_1.UseMinMaxValue = false;
			numA7_1.Value = 0.0;
			numA7_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA5_1.ForeColor = System.Drawing.Color.Black;
			numA5_1.IsInteger = false;
			numA5_1.Location = new System.Drawing.Point(200, 61);
			numA5_1.MaxValue = 0.0;
			numA5_1.MinValue = 0.0;
			numA5_1.Name = "numA5_1";
			numA5_1.Precision = 10;
			numA5_1.Size = new System.Drawing.Size(44, 22);
			numA5_1.StaticColor = false;
			numA5_1.TabIndex = 178;
			numA5_1.Text = "0";
			numA5_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA5_1.UseMinMaxValue = false;
			numA5_1.Value = 0.0;
			numA5_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA3_1.ForeColor = System.Drawing.Color.Black;
			numA3_1.IsInteger = false;
			numA3_1.Location = new System.Drawing.Point(430, 33);
			numA3_1.MaxValue = 0.0;
			numA3_1.MinValue = 0.0;
			numA3_1.Name = "numA3_1";
			numA3_1.Precision = 10;
			numA3_1.Size = new System.Drawing.Size(44, 22);
			numA3_1.StaticColor = false;
			numA3_1.TabIndex = 177;
			numA3_1.Text = "0";
			numA3_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA3_1.UseMinMaxValue = false;
			numA3_1.Value = 0.0;
			numA3_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA1_1.ForeColor = System.Drawing.Color.Black;
			numA1_1.IsInteger = false;
			numA1_1.Location = new System.Drawing.Point(200, 33);
			numA1_1.MaxValue = 0.0;
			numA1_1.MinValue = 0.0;
			numA1_1.Name = "numA1_1";
			numA1_1.Precision = 10;
			numA1_1.Size = new System.Drawing.Size(44, 22);
			numA1_1.StaticColor = false;
			numA1_1.TabIndex = 176;
			numA1_1.Text = "0";
			numA1_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA1_1.UseMinMaxValue = false;
			numA1_1.Value = 0.0;
			numA1_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numKappa_1.ForeColor = System.Drawing.Color.Black;
			numKappa_1.IsInteger = false;
			numKappa_1.Location = new System.Drawing.Point(82, 33);
			numKappa_1.MaxValue = 0.0;
			numKappa_1.MinValue = 0.0;
			numKappa_1.Name = "numKappa_1";
			numKappa_1.Precision = 10;
			numKappa_1.Size = new System.Drawing.Size(44, 22);
			numKappa_1.StaticColor = false;
			numKappa_1.TabIndex = 175;
			numKappa_1.Text = "-0,486";
			numKappa_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numKappa_1.UseMinMaxValue = false;
			numKappa_1.Value = -0.486;
			numKappa_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			groupBox2.Controls.Add(panel1);
			groupBox2.Controls.Add(pnlSphereMode_1);
			groupBox2.Controls.Add(radFitSphere_1);
			groupBox2.Controls.Add(radFitPlane_1);
			groupBox2.Location = new System.Drawing.Point(291, 20);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new System.Drawing.Size(278, 234);
			groupBox2.TabIndex = 191;
			groupBox2.TabStop = false;
			groupBox2.Text = "Fresnel Parameters";
			panel1.Controls.Add(radAngularSidewalls_1);
			panel1.Controls.Add(radVerticalSidewalls_1);
			panel1.Location = new System.Drawing.Point(6, 168);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(266, 59);
			panel1.TabIndex = 197;
			radAngularSidewalls_1.AutoSize = true;
			radAngularSidewalls_1.Checked = true;
			radAngularSidewalls_1.Location = new System.Drawing.Point(19, 28);
			radAngularSidewalls_1.Name = "radAngularSidewalls_1";
			radAngularSidewalls_1.Size = new System.Drawing.Size(124, 18);
			radAngularSidewalls_1.TabIndex = 1;
			radAngularSidewalls_1.TabStop = true;
			radAngularSidewalls_1.Text = "Angular Sidewalls";
			radAngularSidewalls_1.UseVisualStyleBackColor = true;
			radAngularSidewalls_1.CheckedChanged += new System.EventHandler(radVerticalSidewalls_CheckedChanged);
			radVerticalSidewalls_1.AutoSize = true;
			radVerticalSidewalls_1.Location = new System.Drawing.Point(19, 3);
			radVerticalSidewalls_1.Name = "radVerticalSidewalls_1";
			radVerticalSidewalls_1.Size = new System.Drawing.Size(122, 18);
			radVerticalSidewalls_1.TabIndex = 0;
			radVerticalSidewalls_1.Text = "Vertical Sidewalls";
			radVerticalSidewalls_1.UseVisualStyleBackColor = true;
			radVerticalSidewalls_1.CheckedChanged += new System.EventHandler(radVerticalSidewalls_CheckedChanged);
			pnlSphereMode_1.Controls.Add(radRadial_1);
			pnlSphereMode_1.Controls.Add(radAxial_1);
			pnlSphereMode_1.Location = new System.Drawing.Point(47, 103);
			pnlSphereMode_1.Name = "pnlSphereMode_1";
			pnlSphereMode_1.Size = new System.Drawing.Size(146, 59);
			pnlSphereMode_1.TabIndex = 196;
			radRadial_1.AutoSize = true;
			radRadial_1.Checked = true;
			radRadial_1.Location = new System.Drawing.Point(7, 30);
			radRadial_1.Name = "radRadial_1";
			radRadial_1.Size = new System.Drawing.Size(101, 18);
			radRadial_1.TabIndex = 195;
			radRadial_1.TabStop = true;
			radRadial_1.Text = "Radial (Wrap)";
			radRadial_1.UseVisualStyleBackColor = true;
			radAxial_1.AutoSize = true;
			radAxial_1.Enabled = false;
			radAxial_1.Location = new System.Drawing.Point(7, 5);
			radAxial_1.Name = "radAxial_1";
			radAxial_1.Size = new System.Drawing.Size(116, 18);
			radAxial_1.TabIndex = 194;
			radAxial_1.Text = "Axial (Projection)";
			radAxial_1.UseVisualStyleBackColor = true;
			radFitSphere_1.AutoSize = true;
			radFitSphere_1.Checked = true;
			radFitSphere_1.Location = new System.Drawing.Point(25, 84);
			radFitSphere_1.Name = "radFitSphere_1";
			radFitSphere_1.Size = new System.Drawing.Size(94, 18);
			radFitSphere_1.TabIndex = 191;
			radFitSphere_1.TabStop = true;
			radFitSphere_1.Text = "Fit to Sphere";
			radFitSphere_1.UseVisualStyleBackColor = true;
			radFitSphere_1.CheckedChanged += new System.EventHandler(radFitSphere_CheckedChanged);
			radFitPlane_1.AutoSize = true;
			radFitPlane_1.Location = new System.Drawing.Point(25, 59);
			radFitPlane_1.Name = "radFitPlane_1";
			radFitPlane_1.Size = new System.Drawing.Size(87, 18);
			radFitPlane_1.TabIndex = 190;
			radFitPlane_1.Text = "Fit to Plane";
			radFitPlane_1.UseVisualStyleBackColor = true;
			radFitPlane_1.CheckedChanged += new System.EventHandler(radFitSphere_CheckedChanged);
			lblSWA_1.AutoSize = true;
			lblSWA_1.BackColor = System.Drawing.Color.Transparent;
			lblSWA_1.ForeColor = System.Drawing.Color.Black;
			lblSWA_1.Location = new System.Drawing.Point(70, 64);
			lblSWA_1.Name = "lblSWA_1";
			lblSWA_1.Size = new System.Drawing.Size(124, 14);
			lblSWA_1.TabIndex = 199;
			lblSWA_1.Text = "Side Walls Tilt Angle:";
			lblSWA_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblSphereRadius_1.AutoSize = true;
			lblSphereRadius_1.BackColor = System.Drawing.Color.Transparent;
			lblSphereRadius_1.ForeColor = System.Drawing.Color.Black;
			lblSphereRadius_1.Location = new System.Drawing.Point(146, 38);
			lblSphereRadius_1.Name = "lblSphereRadius_1";
			lblSphereRadius_1.Size = new System.Drawing.Size(48, 14);
			lblSphereRadius_1.TabIndex = 193;
			lblSphereRadius_1.Text = "Out. SR.";
			lblSphereRadius_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			groupBox3.Controls.Add(radExtrude);
			groupBox3.Controls.Add(radRevolve);
			groupBox3.Location = new System.Drawing.Point(896, 38);
			groupBox3.Name = "groupBox3";
			groupBox3.Size = new System.Drawing.Size(276, 81);
			groupBox3.TabIndex = 192;
			groupBox3.TabStop = false;
			groupBox3.Text = "3D Form";
			radExtrude.AutoSize = true;
			radExtrude.Location = new System.Drawing.Point(25, 45);
			radExtrude.Name = "radExtrude";
			radExtrude.Size = new System.Drawing.Size(102, 18);
			radExtrude.TabIndex = 1;
			radExtrude.Text = "Extrude Profile";
			radExtrude.UseVisualStyleBackColor = true;
			radRevolve.AutoSize = true;
			radRevolve.Checked = true;
			radRevolve.Location = new System.Drawing.Point(25, 20);
			radRevolve.Name = "radRevolve";
			radRevolve.Size = new System.Drawing.Size(104, 18);
			radRevolve.TabIndex = 0;
			radRevolve.TabStop = true;
			radRevolve.Text = "Revolve Profile";
			radRevolve.UseVisualStyleBackColor = true;
			groupBox4.Controls.Add(chkFillet);
			groupBox4.Location = new System.Drawing.Point(851, 897);
			groupBox4.Name = "groupBox4";
			groupBox4.Size = new System.Drawing.Size(276, 81);
			groupBox4.TabIndex = 193;
			groupBox4.TabStop = false;
			groupBox4.Text = "Post Processing";
			chkFillet.AutoSize = true;
			chkFillet.Location = new System.Drawing.Point(25, 24);
			chkFillet.Name = "chkFillet";
			chkFillet.Size = new System.Drawing.Size(223, 18);
			chkFillet.TabIndex = 0;
			chkFillet.Text = "Add Fillet Features (rounded edges)";
			chkFillet.UseVisualStyleBackColor = true;
			chkFillet.CheckedChanged += new System.EventHandler(chkFillet_CheckedChanged);
			lblFR_1.AutoSize = true;
			lblFR_1.BackColor = System.Drawing.Color.Transparent;
			lblFR_1.ForeColor = System.Drawing.Color.Black;
			lblFR_1.Location = new System.Drawing.Point(114, 92);
			lblFR_1.Name = "lblFR_1";
			lblFR_1.Size = new System.Drawing.Size(80, 14);
			lblFR_1.TabIndex = 191;
			lblFR_1.Text = "Fillet Radius:";
			lblFR_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			groupBox5.Controls.Add(groupBox2);
			groupBox5.Location = new System.Drawing.Point(736, 252);
			groupBox5.Name = "groupBox5";
			groupBox5.Size = new System.Drawing.Size(577, 271);
			groupBox5.TabIndex = 194;
			groupBox5.TabStop = false;
			groupBox5.Text = "Surface 1";
			grpSurface2.Controls.Add(groupBox8);
			grpSurface2.Enabled = false;
			grpSurface2.Location = new System.Drawing.Point(769, 549);
			grpSurface2.Name = "grpSurface2";
			grpSurface2.Size = new System.Drawing.Size(577, 265);
			grpSurface2.TabIndex = 195;
			grpSurface2.TabStop = false;
			groupBox8.Controls.Add(panel2);
			groupBox8.Controls.Add(pnlSphereMode_2);
			groupBox8.Controls.Add(radFitSphere_2);
			groupBox8.Controls.Add(radFitPlane_2);
			groupBox8.Location = new System.Drawing.Point(291, 20);
			groupBox8.Name = "groupBox8";
			groupBox8.Size = new System.Drawing.Size(278, 234);
			groupBox8.TabIndex = 191;
			groupBox8.TabStop = false;
			groupBox8.Text = "Fresnel Parameters";
			panel2.Controls.Add(radAngularSidewalls_2);
			panel2.Controls.Add(radVerticalSidewalls_2);
			panel2.Location = new System.Drawing.Point(6, 168);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(266, 59);
			panel2.TabIndex = 197;
			radAngularSidewalls_2.AutoSize = true;
			radAngularSidewalls_2.Checked = true;
			radAngularSidewalls_2.Location = new System.Drawing.Point(19, 28);
			radAngularSidewalls_2.Name = "radAngularSidewalls_2";
			radAngularSidewalls_2.Size = new System.Drawing.Size(124, 18);
			radAngularSidewalls_2.TabIndex = 1;
			radAngularSidewalls_2.TabStop = true;
			radAngularSidewalls_2.Text = "Angular Sidewalls";
			radAngularSidewalls_2.UseVisualStyleBackColor = true;
			radAngularSidewalls_2.CheckedChanged += new System.EventHandler(radVerticalSidewalls_2_CheckedChanged);
			radVerticalSidewalls_2.AutoSize = true;
			radVerticalSidewalls_2.Location = new System.Drawing.Point(19, 3);
			radVerticalSidewalls_2.Name = "radVerticalSidewalls_2";
			radVerticalSidewalls_2.Size = new System.Drawing.Size(122, 18);
			radVerticalSidewalls_2.TabIndex = 0;
			radVerticalSidewalls_2.Text = "Vertical Sidewalls";
			radVerticalSidewalls_2.UseVisualStyleBackColor = true;
			radVerticalSidewalls_2.CheckedChanged += new System.EventHandler(radVerticalSidewalls_2_CheckedChanged);
			pnlSphereMode_2.Controls.Add(radRadial_2);
			pnlSphereMode_2.Controls.Add(radAxial_2);
			pnlSphereMode_2.Location = new System.Drawing.Point(47, 103);
			pnlSphereMode_2.Name = "pnlSphereMode_2";
			pnlSphereMode_2.Size = new System.Drawing.Size(146, 59);
			pnlSphereMode_2.TabIndex = 196;
			radRadial_2.AutoSize = true;
			radRadial_2.Checked = true;
			radRadial_2.Location = new System.Drawing.Point(7, 30);
			radRadial_2.Name = "radRadial_2";
			radRadial_2.Size = new System.Drawing.Size(101, 18);
			radRadial_2.TabIndex = 195;
			radRadial_2.TabStop = true;
			radRadial_2.Text = "Radial (Wrap)";
			radRadial_2.UseVisualStyleBackColor = true;
			radAxial_2.AutoSize = true;
			radAxial_2.Enabled = false;
			radAxial_2.Location = new System.Drawing.Point(7, 5);
			radAxial_2.Name = "radAxial_2";
			radAxial_2.Size = new System.Drawing.Size(116, 18);
			radAxial_2.TabIndex = 194;
			radAxial_2.Text = "Axial (Projection)";
			radAxial_2.UseVisualStyleBackColor = true;
			radFitSphere_2.AutoSize = true;
			radFitSphere_2.Checked = true;
			radFitSphere_2.Location = new System.Drawing.Point(25, 84);
			radFitSphere_2.Name = "radFitSphere_2";
			radFitSphere_2.Size = new System.Drawing.Size(94, 18);
			radFitSphere_2.TabIndex = 191;
			radFitSphere_2.TabStop = true;
			radFitSphere_2.Text = "Fit to Sphere";
			radFitSphere_2.UseVisualStyleBackColor = true;
			radFitSphere_2.CheckedChanged += new System.EventHandler(radFitPlane_2_CheckedChanged);
			radFitPlane_2.AutoSize = true;
			radFitPlane_2.Location = new System.Drawing.Point(25, 59);
			radFitPlane_2.Name = "radFitPlane_2";
			radFitPlane_2.Size = new System.Drawing.Size(87, 18);
			radFitPlane_2.TabIndex = 190;
			radFitPlane_2.Text = "Fit to Plane";
			radFitPlane_2.UseVisualStyleBackColor = true;
			radFitPlane_2.CheckedChanged += new System.EventHandler(radFitPlane_2_CheckedChanged);
			groupBox7.Controls.Add(numA8_2);
			groupBox7.Controls.Add(numA6_2);
			groupBox7.Controls.Add(numA4_2);
			groupBox7.Controls.Add(numA2_2);
			groupBox7.Controls.Add(numA7_2);
			groupBox7.Controls.Add(numA5_2);
			groupBox7.Controls.Add(numA3_2);
			groupBox7.Controls.Add(numA1_2);
			groupBox7.Controls.Add(numSampleCount_2);
			groupBox7.Controls.Add(lblSamples_2);
			groupBox7.Controls.Add(numKappa_2);
			groupBox7.Controls.Add(label19);
			groupBox7.Controls.Add(label20);
			groupBox7.Controls.Add(label21);
			groupBox7.Controls.Add(label22);
			groupBox7.Controls.Add(label23);
			groupBox7.Controls.Add(label24);
			groupBox7.Controls.Add(label25);
			groupBox7.Controls.Add(label26);
			groupBox7.Controls.Add(label28);
			groupBox7.Location = new System.Drawing.Point(12, 227);
			groupBox7.Name = "groupBox7";
			groupBox7.Size = new System.Drawing.Size(600, 100);
			groupBox7.TabIndex = 190;
			groupBox7.TabStop = false;
			groupBox7.Text = "Inner Asphere Parameters";
			numA8_2.ForeColor = System.Drawing.Color.Black;
			numA8_2.IsInteger = false;
			numA8_2.Location = new System.Drawing.Point(545, 61);
			numA8_2.MaxValue = 0.0;
			numA8_2.MinValue = 0.0;
			numA8_2.Name = "numA8_2";
			numA8_2.Precision = 4;
			numA8_2.Size = new System.Drawing.Size(44, 22);
			numA8_2.StaticColor = false;
			numA8_2.TabIndex = 184;
			numA8_2.Text = "0";
			numA8_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA8_2.UseMinMaxValue = false;
			numA8_2.Value = 0.0;
			numA8_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA6_2.ForeColor = System.Drawing.Color.Black;
			numA6_2.IsInteger = false;
			numA6_2.Location = new System.Drawing.Point(315, 61);
			numA6_2.MaxValue = 0.0;
			numA6_2.MinValue = 0.0;
			numA6_2.Name = "numA6_2";
			numA6_2.Precision = 10;
			numA6_2.Size = new System.Drawing.Size(44, 22);
			numA6_2.StaticColor = false;
			numA6_2.TabIndex = 183;
			numA6_2.Text = "0";
			numA6_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA6_2.UseMinMaxValue = false;
			numA6_2.Value = 0.0;
			numA6_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA4_2.ForeColor = System.Drawing.Color.Black;
			numA4_2.IsInteger = false;
			numA4_2.Location = new System.Drawing.Point(545, 33);
			numA4_2.MaxValue = 0.0;
			numA4_2.MinValue = 0.0;
			numA4_2.Name = "numA4_2";
			numA4_2.Precision = 10;
			numA4_2.Size = new System.Drawing.Size(44, 22);
			numA4_2.StaticColor = false;
			numA4_2.TabIndex = 182;
			numA4_2.Text = "0";
			numA4_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA4_2.UseMinMaxValue = false;
			numA4_2.Value = 0.0;
			numA4_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA2_2.ForeColor = System.Drawing.Color.Black;
			numA2_2.IsInteger = false;
			numA2_2.Location = new System.Drawing.Point(315, 33);
			numA2_2.MaxValue = 0.0;
			numA2_2.MinValue = 0.0;
			numA2_2.Name = "numA2_2";
			numA2_2.Precision = 10;
			numA2_2.Size = new System.Drawing.Size(44, 22);
			numA2_2.StaticColor = false;
			numA2_2.TabIndex = 181;
			numA2_2.Text = "0";
			numA2_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA2_2.UseMinMaxValue = false;
			numA2_2.Value = 0.0;
			numA2_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA7_2.ForeColor = System.Drawing.Color.Black;
			numA7_2.IsInteger = false;
			numA7_2.Location = new System.Drawing.Point(430, 61);
			numA7_2.MaxValue = 0.0;
			numA7_2.MinValue = 0.0;
			numA7_2.Name = "numA7_2";
			numA7_2.Precision = 10;
			numA7_2.Size = new System.Drawing.Size(44, 22);
			numA7_2.StaticColor = false;
			numA7_2.TabIndex = 179;
			numA7_2.Text = "0";
			numA7_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA7_2.UseMinMaxValue = false;
			numA7_2.Value = 0.0;
			numA7_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA5_2.ForeColor = System.Drawing.Color.Black;
			numA5_2.IsInteger = false;
			numA5_2.Location = new System.Drawing.Point(200, 61);
			numA5_2.MaxValue = 0.0;
			numA5_2.MinValue = 0.0;
			numA5_2.Name = "numA5_2";
			numA5_2.Precision = 10;
			numA5_2.Size = new System.Drawing.Size(44, 22);
			numA5_2.StaticColor = false;
			numA5_2.TabIndex = 178;
			numA5_2.Text = "0";
			numA5_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA5_2.UseMinMaxValue = false;
			numA5_2.Value = 0.0;
			numA5_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA3_2.ForeColor = System.Drawing.Color.Black;
			numA3_2.IsInteger = false;
			numA3_2.Location = new System.Drawing.Point(430, 33);
			numA3_2.MaxValue = 0.0;
			numA3_2.MinValue = 0.0;
			numA3_2.Name = "numA3_2";
			numA3_2.Precision = 10;
			numA3_2.Size = new System.Drawing.Size(44, 22);
			numA3_2.StaticColor = false;
			numA3_2.TabIndex = 177;
			numA3_2.Text = "0";
			numA3_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA3_2.UseMinMaxValue = false;
			numA3_2.Value = 0.0;
			numA3_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			numA1_2.ForeColor = System.Drawing.Color.Black;
			numA1_2.IsInteger = false;
			numA1_2.Location = new System.Drawing.Point(200, 33);
			numA1_2.MaxValue = 0.0;
			numA1_2.MinValue = 0.0;
			numA1_2.Name = "numA1_2";
			numA1_2.Precision = 10;
			numA1_2.Size = new System.Drawing.Size(44, 22);
			numA1_2.StaticColor = false;
			numA1_2.TabIndex = 176;
			numA1_2.Text = "0";
			numA1_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numA1_2.UseMinMaxValue = false;
			numA1_2.Value = 0.0;
			numA1_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			lblSamples_2.AutoSize = true;
			lblSamples_2.BackColor = System.Drawing.Color.Transparent;
			lblSamples_2.ForeColor = System.Drawing.Color.Black;
			lblSamples_2.Location = new System.Drawing.Point(22, 64);
			lblSamples_2.Name = "lblSamples_2";
			lblSamples_2.Size = new System.Drawing.Size(54, 14);
			lblSamples_2.TabIndex = 187;
			lblSamples_2.Text = "Samples";
			lblSamples_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			numKappa_2.ForeColor = System.Drawing.Color.Black;
			numKappa_2.IsInteger = false;
			numKappa_2.Location = new System.Drawing.Point(82, 33);
			numKappa_2.MaxValue = 0.0;
			numKappa_2.MinValue = 0.0;
			numKappa_2.Name = "numKappa_2";
			numKappa_2.Precision = 10;
			numKappa_2.Size = new System.Drawing.Size(44, 22);
			numKappa_2.StaticColor = false;
			numKappa_2.TabIndex = 175;
			numKappa_2.Text = "0,0203";
			numKappa_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numKappa_2.UseMinMaxValue = false;
			numKappa_2.Value = 0.0203;
			numKappa_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
			label19.AutoSize = true;
			label19.BackColor = System.Drawing.Color.Transparent;
			label19.ForeColor = System.Drawing.Color.Black;
			label19.Location = new System.Drawing.Point(519, 64);
			label19.Name = "label19";
			label19.Size = new System.Drawing.Size(20, 14);
			label19.TabIndex = 173;
			label19.Text = "a8";
			label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label20.AutoSize = true;
			label20.BackColor = System.Drawing.Color.Transparent;
			label20.ForeColor = System.Drawing.Color.Black;
			label20.Location = new System.Drawing.Point(404, 64);
			label20.Name = "label20";
			label20.Size = new System.Drawing.Size(20, 14);
			label20.TabIndex = 172;
			label20.Text = "a7";
			label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label21.AutoSize = true;
			label21.BackColor = System.Drawing.Color.Transparent;
			label21.ForeColor = System.Drawing.Color.Black;
			label21.Location = new System.Drawing.Point(289, 67);
			label21.Name = "label21";
			label21.Size = new System.Drawing.Size(20, 14);
			label21.TabIndex = 171;
			label21.Text = "a6";
			label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label22.AutoSize = true;
			label22.BackColor = System.Drawing.Color.Transparent;
			label22.ForeColor = System.Drawing.Color.Black;
			label22.Location = new System.Drawing.Point(174, 64);
			label22.Name = "label22";
			label22.Size = new System.Drawing.Size(20, 14);
			label22.TabIndex = 170;
			label22.Text = "a5";
			label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label23.AutoSize = true;
			label23.BackColor = System.Drawing.Color.Transparent;
			label23.ForeColor = System.Drawing.Color.Black;
			label23.Location = new System.Drawing.Point(519, 36);
			label23.Name = "label23";
			label23.Size = new System.Drawing.Size(20, 14);
			label23.TabIndex = 169;
			label23.Text = "a4";
			label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label24.AutoSize = true;
			label24.BackColor = System.Drawing.Color.Transparent;
			label24.ForeColor = System.Drawing.Color.Black;
			label24.Location = new System.Drawing.Point(404, 36);
			label24.Name = "label24";
			label24.Size = new System.Drawing.Size(20, 14);
			label24.TabIndex = 168;
			label24.Text = "a3";
			label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label25.AutoSize = true;
			label25.BackColor = System.Drawing.Color.Transparent;
			label25.ForeColor = System.Drawing.Color.Black;
			label25.Location = new System.Drawing.Point(289, 36);
			label25.Name = "label25";
			label25.Size = new System.Drawing.Size(20, 14);
			label25.TabIndex = 167;
			label25.Text = "a2";
			label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label26.AutoSize = true;
			label26.BackColor = System.Drawing.Color.Transparent;
			label26.ForeColor = System.Drawing.Color.Black;
			label26.Location = new System.Drawing.Point(174, 36);
			label26.Name = "label26";
			label26.Size = new System.Drawing.Size(20, 14);
			label26.TabIndex = 166;
			label26.Text = "a1";
			label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label28.AutoSize = true;
			label28.BackColor = System.Drawing.Color.Transparent;
			label28.ForeColor = System.Drawing.Color.Black;
			label28.Location = new System.Drawing.Point(35, 36);
			label28.Name = "label28";
			label28.Size = new System.Drawing.Size(41, 14);
			label28.TabIndex = 164;
			label28.Text = "Kappa";
			label28.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label17.AutoSize = true;
			label17.BackColor = System.Drawing.Color.Transparent;
			label17.ForeColor = System.Drawing.Color.Black;
			label17.Location = new System.Drawing.Point(1134, 915);
			label17.Name = "label17";
			label17.Size = new System.Drawing.Size(54, 14);
			label17.TabIndex = 163;
			label17.Text = "Aperture";
			label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblFresnelRadius_2.AutoSize = true;
			lblFresnelRadius_2.BackColor = System.Drawing.Color.Transparent;
			lblFresnelRadius_2.ForeColor = System.Drawing.Color.Black;
			lblFresnelRadius_2.Location = new System.Drawing.Point(494, 38);
			lblFresnelRadius_2.Name = "lblFresnelRadius_2";
			lblFresnelRadius_2.Size = new System.Drawing.Size(47, 14);
			lblFresnelRadius_2.TabIndex = 165;
			lblFresnelRadius_2.Text = "Inn. FR.";
			lblFresnelRadius_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label32.AutoSize = true;
			label32.BackColor = System.Drawing.Color.Transparent;
			label32.ForeColor = System.Drawing.Color.Black;
			label32.Location = new System.Drawing.Point(1008, 172);
			label32.Name = "label32";
			label32.Size = new System.Drawing.Size(38, 14);
			label32.TabIndex = 199;
			label32.Text = "Angle";
			label32.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblSphereRadius_2.AutoSize = true;
			lblSphereRadius_2.BackColor = System.Drawing.Color.Transparent;
			lblSphereRadius_2.ForeColor = System.Drawing.Color.Black;
			lblSphereRadius_2.Location = new System.Drawing.Point(377, 38);
			lblSphereRadius_2.Name = "lblSphereRadius_2";
			lblSphereRadius_2.Size = new System.Drawing.Size(47, 14);
			lblSphereRadius_2.TabIndex = 193;
			lblSphereRadius_2.Text = "Inn. SR.";
			lblSphereRadius_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			label34.AutoSize = true;
			label34.BackColor = System.Drawing.Color.Transparent;
			label34.ForeColor = System.Drawing.Color.Black;
			label34.Location = new System.Drawing.Point(892, 172);
			label34.Name = "label34";
			label34.Size = new System.Drawing.Size(26, 14);
			label34.TabIndex = 189;
			label34.Text = "dSF";
			label34.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			chkSurface2.AutoSize = true;
			chkSurface2.Checked = true;
			chkSurface2.CheckState = System.Windows.Forms.CheckState.Checked;
			chkSurface2.Location = new System.Drawing.Point(974, 866);
			chkSurface2.Name = "chkSurface2";
			chkSurface2.Size = new System.Drawing.Size(75, 18);
			chkSurface2.TabIndex = 196;
			chkSurface2.Text = "Surface 2";
			chkSurface2.UseVisualStyleBackColor = true;
			chkSurface2.CheckedChanged += new System.EventHandler(chkSurface2_CheckedChanged);
			grpGlobalParameters.Controls.Add(numAperture_1);
			grpGlobalParameters.Controls.Add(lblDiameter);
			grpGlobalParameters.Controls.Add(numSphereRadius_2);
			grpGlobalParameters.Controls.Add(lblSphereRadius_2);
			grpGlobalParameters.Controls.Add(numRadius_1);
			grpGlobalParameters.Controls.Add(numSphereRadius_1);
			grpGlobalParameters.Controls.Add(lblSphereRadius_1);
			grpGlobalParameters.Controls.Add(lblFresnelRadius_1);
			grpGlobalParameters.Controls.Add(numRadius_2);
			grpGlobalParameters.Controls.Add(lblFresnelRadius_2);
			grpGlobalParameters.Location = new System.Drawing.Point(12, 29);
			grpGlobalParameters.Name = "grpGlobalParameters";
			grpGlobalParameters.Size = new System.Drawing.Size(600, 78);
			grpGlobalParameters.TabIndex = 197;
			grpGlobalParameters.TabStop = false;
			grpGlobalParameters.Text = "Global Parameters";
			numAperture_1.ForeColor = System.Drawing.Color.Black;
			numAperture_1.IsInteger = false;
			numAperture_1.Location = new System.Drawing.Point(82, 35);
			numAperture_1.MaxValue = 0.0;
			numAperture_1.MinValue = 0.0;
			numAperture_1.Name = "numAperture_1";
			numAperture_1.Precision = 10;
			numAperture_1.Size = new System.Drawing.Size(44, 22);
			numAperture_1.StaticColor = false;
			numAperture_1.TabIndex = 174;
			numAperture_1.Text = "7,2";
			numAperture_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numAperture_1.UseMinMaxValue = false;
			numAperture_1.Value = 7.2;
			numAperture_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			numRadius_1.ForeColor = System.Drawing.Color.Black;
			numRadius_1.IsInteger = false;
			numRadius_1.Location = new System.Drawing.Point(315, 35);
			numRadius_1.MaxValue = 0.0;
			numRadius_1.MinValue = 0.0;
			numRadius_1.Name = "numRadius_1";
			numRadius_1.Precision = 10;
			numRadius_1.Size = new System.Drawing.Size(44, 22);
			numRadius_1.StaticColor = false;
			numRadius_1.TabIndex = 180;
			numRadius_1.Text = "3,6258";
			numRadius_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numRadius_1.UseMinMaxValue = false;
			numRadius_1.Value = 3.6258;
			numRadius_1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNonZero;
			numRadius_2.ForeColor = System.Drawing.Color.Black;
			numRadius_2.IsInteger = false;
			numRadius_2.Location = new System.Drawing.Point(545, 35);
			numRadius_2.MaxValue = 0.0;
			numRadius_2.MinValue = 0.0;
			numRadius_2.Name = "numRadius_2";
			numRadius_2.Precision = 10;
			numRadius_2.Size = new System.Drawing.Size(44, 22);
			numRadius_2.StaticColor = false;
			numRadius_2.TabIndex = 180;
			numRadius_2.Text = "-4,0402";
			numRadius_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numRadius_2.UseMinMaxValue = false;
			numRadius_2.Value = -4.0402;
			numRadius_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNonZero;
			grpOuterVariables.Controls.Add(lblFR_Steps_1);
			grpOuterVariables.Controls.Add(numFR_Steps_1);
			grpOuterVariables.Controls.Add(lblFR_Tol_1);
			grpOuterVariables.Controls.Add(numFR_Tol_1);
			grpOuterVariables.Controls.Add(lblFR_Init_1);
			grpOuterVariables.Controls.Add(lblSWA_Steps_1);
			grpOuterVariables.Controls.Add(numFR_Init_1);
			grpOuterVariables.Controls.Add(lblFR_1);
			grpOuterVariables.Controls.Add(numSWA_Steps_1);
			grpOuterVariables.Controls.Add(lblSWA_Tol_1);
			grpOuterVariables.Controls.Add(numSWA_Tol_1);
			grpOuterVariables.Controls.Add(lblSWA_Init_1);
			grpOuterVariables.Controls.Add(lblDSF_Steps_1);
			grpOuterVariables.Controls.Add(numDSF_StepCount_1);
			grpOuterVariables.Controls.Add(lblDSF_Tol_1);
			grpOuterVariables.Controls.Add(numDSF_Tol_1);
			grpOuterVariables.Controls.Add(lbDSF_Init_1);
			grpOuterVariables.Controls.Add(lblDSF_1);
			grpOuterVariables.Controls.Add(numDSF_1);
			grpOuterVariables.Controls.Add(numSWA_Init_1);
			grpOuterVariables.Controls.Add(lblSWA_1);
			grpOuterVariables.Location = new System.Drawing.Point(12, 334);
			grpOuterVariables.Name = "grpOuterVariables";
			grpOuterVariables.Size = new System.Drawing.Size(600, 127);
			grpOuterVariables.TabIndex = 200;
			grpOuterVariables.TabStop = false;
			grpOuterVariables.Text = "Outer Variables";
			lblFR_Steps_1.AutoSize = true;
			lblFR_Steps_1.BackColor = System.Drawing.Color.Transparent;
			lblFR_Steps_1.ForeColor = System.Drawing.Color.Black;
			lblFR_Steps_1.Location = new System.Drawing.Point(502, 92);
			lblFR_Steps_1.Name = "lblFR_Steps_1";
			lblFR_Steps_1.Size = new System.Drawing.Size(37, 14);
			lblFR_Steps_1.TabIndex = 209;
			lblFR_Steps_1.Text = "Steps";
			lblFR_Steps_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblFR_Tol_1.AutoSize = true;
			lblFR_Tol_1.BackColor = System.Drawing.Color.Transparent;
			lblFR_Tol_1.ForeColor = System.Drawing.Color.Black;
			lblFR_Tol_1.Location = new System.Drawing.Point(380, 92);
			lblFR_Tol_1.Name = "lblFR_Tol_1";
			lblFR_Tol_1.Size = new System.Drawing.Size(44, 14);
			lblFR_Tol_1.TabIndex = 207;
			lblFR_Tol_1.Text = "Tol. +/-";
			lblFR_Tol_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblFR_Init_1.AutoSize = true;
			lblFR_Init_1.BackColor = System.Drawing.Color.Transparent;
			lblFR_Init_1.ForeColor = System.Drawing.Color.Black;
			lblFR_Init_1.Location = new System.Drawing.Point(246, 92);
			lblFR_Init_1.Name = "lblFR_Init_1";
			lblFR_Init_1.Size = new System.Drawing.Size(63, 14);
			lblFR_Init_1.TabIndex = 205;
			lblFR_Init_1.Text = "Initial Val.";
			lblFR_Init_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblSWA_Steps_1.AutoSize = true;
			lblSWA_Steps_1.BackColor = System.Drawing.Color.Transparent;
			lblSWA_Steps_1.ForeColor = System.Drawing.Color.Black;
			lblSWA_Steps_1.Location = new System.Drawing.Point(502, 64);
			lblSWA_Steps_1.Name = "lblSWA_Steps_1";
			lblSWA_Steps_1.Size = new System.Drawing.Size(37, 14);
			lblSWA_Steps_1.TabIndex = 204;
			lblSWA_Steps_1.Text = "Steps";
			lblSWA_Steps_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblSWA_Tol_1.AutoSize = true;
			lblSWA_Tol_1.BackColor = System.Drawing.Color.Transparent;
			lblSWA_Tol_1.ForeColor = System.Drawing.Color.Black;
			lblSWA_Tol_1.Location = new System.Drawing.Point(380, 64);
			lblSWA_Tol_1.Name = "lblSWA_Tol_1";
			lblSWA_Tol_1.Size = new System.Drawing.Size(44, 14);
			lblSWA_Tol_1.TabIndex = 202;
			lblSWA_Tol_1.Text = "Tol. +/-";
			lblSWA_Tol_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblSWA_Init_1.AutoSize = true;
			lblSWA_Init_1.BackColor = System.Drawing.Color.Transparent;
			lblSWA_Init_1.ForeColor = System.Drawing.Color.Black;
			lblSWA_Init_1.Location = new System.Drawing.Point(246, 64);
			lblSWA_Init_1.Name = "lblSWA_Init_1";
			lblSWA_Init_1.Size = new System.Drawing.Size(63, 14);
			lblSWA_Init_1.TabIndex = 200;
			lblSWA_Init_1.Text = "Initial Val.";
			lblSWA_Init_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblDSF_Steps_1.AutoSize = true;
			lblDSF_Steps_1.BackColor = System.Drawing.Color.Transparent;
			lblDSF_Steps_1.ForeColor = System.Drawing.Color.Black;
			lblDSF_Steps_1.Location = new System.Drawing.Point(502, 36);
			lblDSF_Steps_1.Name = "lblDSF_Steps_1";
			lblDSF_Steps_1.Size = new System.Drawing.Size(37, 14);
			lblDSF_Steps_1.TabIndex = 196;
			lblDSF_Steps_1.Text = "Steps";
			lblDSF_Steps_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblDSF_Tol_1.AutoSize = true;
			lblDSF_Tol_1.BackColor = System.Drawing.Color.Transparent;
			lblDSF_Tol_1.ForeColor = System.Drawing.Color.Black;
			lblDSF_Tol_1.Location = new System.Drawing.Point(380, 36);
			lblDSF_Tol_1.Name = "lblDSF_Tol_1";
			lblDSF_Tol_1.Size = new System.Drawing.Size(44, 14);
			lblDSF_Tol_1.TabIndex = 192;
			lblDSF_Tol_1.Text = "Tol. +/-";
			lblDSF_Tol_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lbDSF_Init_1.AutoSize = true;
			lbDSF_Init_1.BackColor = System.Drawing.Color.Transparent;
			lbDSF_Init_1.ForeColor = System.Drawing.Color.Black;
			lbDSF_Init_1.Location = new System.Drawing.Point(246, 36);
			lbDSF_Init_1.Name = "lbDSF_Init_1";
			lbDSF_Init_1.Size = new System.Drawing.Size(63, 14);
			lbDSF_Init_1.TabIndex = 190;
			lbDSF_Init_1.Text = "Initial Val.";
			lbDSF_Init_1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			groupBox6.Controls.Add(lblFR_Steps_2);
			groupBox6.Controls.Add(numFR_Steps_2);
			groupBox6.Controls.Add(lblFR_Tol_2);
			groupBox6.Controls.Add(numFR_Tol_2);
			groupBox6.Controls.Add(lblFR_Init_2);
			groupBox6.Controls.Add(lblSWA_Steps_2);
			groupBox6.Controls.Add(numFR_Init_2);
			groupBox6.Controls.Add(lblFR_2);
			groupBox6.Controls.Add(numSWA_Steps_2);
			groupBox6.Controls.Add(numDSF_2);
			groupBox6.Controls.Add(lblSWA_Tol_2);
			groupBox6.Controls.Add(numSWA_Tol_2);
			groupBox6.Controls.Add(lblSWA_Init_2);
			groupBox6.Controls.Add(lblDSF_Steps_2);
			groupBox6.Controls.Add(numDSF_Steps_2);
			groupBox6.Controls.Add(lblDSF_Tol_2);
			groupBox6.Controls.Add(numDSF_Tol_2);
			groupBox6.Controls.Add(lblDSF_Init_2);
			groupBox6.Controls.Add(lblDSF_2);
			groupBox6.Controls.Add(numSWA_Init_2);
			groupBox6.Controls.Add(lblSWA_2);
			groupBox6.Location = new System.Drawing.Point(12, 468);
			groupBox6.Name = "groupBox6";
			groupBox6.Size = new System.Drawing.Size(600, 127);
			groupBox6.TabIndex = 210;
			groupBox6.TabStop = false;
			groupBox6.Text = "Inner Variables";
			lblFR_Steps_2.AutoSize = true;
			lblFR_Steps_2.BackColor = System.Drawing.Color.Transparent;
			lblFR_Steps_2.ForeColor = System.Drawing.Color.Black;
			lblFR_Steps_2.Location = new System.Drawing.Point(502, 92);
			lblFR_Steps_2.Name = "lblFR_Steps_2";
			lblFR_Steps_2.Size = new System.Drawing.Size(37, 14);
			lblFR_Steps_2.TabIndex = 209;
			lblFR_Steps_2.Text = "Steps";
			lblFR_Steps_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblFR_Tol_2.AutoSize = true;
			lblFR_Tol_2.BackColor = System.Drawing.Color.Transparent;
			lblFR_Tol_2.ForeColor = System.Drawing.Color.Black;
			lblFR_Tol_2.Location = new System.Drawing.Point(380, 92);
			lblFR_Tol_2.Name = "lblFR_Tol_2";
			lblFR_Tol_2.Size = new System.Drawing.Size(44, 14);
			lblFR_Tol_2.TabIndex = 207;
			lblFR_Tol_2.Text = "Tol. +/-";
			lblFR_Tol_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblFR_Init_2.AutoSize = true;
			lblFR_Init_2.BackColor = System.Drawing.Color.Transparent;
			lblFR_Init_2.ForeColor = System.Drawing.Color.Black;
			lblFR_Init_2.Location = new System.Drawing.Point(246, 92);
			lblFR_Init_2.Name = "lblFR_Init_2";
			lblFR_Init_2.Size = new System.Drawing.Size(63, 14);
			lblFR_Init_2.TabIndex = 205;
			lblFR_Init_2.Text = "Initial Val.";
			lblFR_Init_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblSWA_Steps_2.AutoSize = true;
			lblSWA_Steps_2.BackColor = System.Drawing.Color.Transparent;
			lblSWA_Steps_2.ForeColor = System.Drawing.Color.Black;
			lblSWA_Steps_2.Location = new System.Drawing.Point(502, 64);
			lblSWA_Steps_2.Name = "lblSWA_Steps_2";
			lblSWA_Steps_2.Size = new System.Drawing.Size(37, 14);
			lblSWA_Steps_2.TabIndex = 204;
			lblSWA_Steps_2.Text = "Steps";
			lblSWA_Steps_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblFR_2.AutoSize = true;
			lblFR_2.BackColor = System.Drawing.Color.Transparent;
			lblFR_2.ForeColor = System.Drawing.Color.Black;
			lblFR_2.Location = new System.Drawing.Point(114, 92);
			lblFR_2.Name = "lblFR_2";
			lblFR_2.Size = new System.Drawing.Size(80, 14);
			lblFR_2.TabIndex = 191;
			lblFR_2.Text = "Fillet Radius:";
			lblFR_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblSWA_Tol_2.AutoSize = true;
			lblSWA_Tol_2.BackColor = System.Drawing.Color.Transparent;
			lblSWA_Tol_2.ForeColor = System.Drawing.Color.Black;
			lblSWA_Tol_2.Location = new System.Drawing.Point(380, 64);
			lblSWA_Tol_2.Name = "lblSWA_Tol_2";
			lblSWA_Tol_2.Size = new System.Drawing.Size(44, 14);
			lblSWA_Tol_2.TabIndex = 202;
			lblSWA_Tol_2.Text = "Tol. +/-";
			lblSWA_Tol_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblSWA_Init_2.AutoSize = true;
			lblSWA_Init_2.BackColor = System.Drawing.Color.Transparent;
			lblSWA_Init_2.ForeColor = System.Drawing.Color.Black;
			lblSWA_Init_2.Location = new System.Drawing.Point(246, 64);
			lblSWA_Init_2.Name = "lblSWA_Init_2";
			lblSWA_Init_2.Size = new System.Drawing.Size(63, 14);
			lblSWA_Init_2.TabIndex = 200;
			lblSWA_Init_2.Text = "Initial Val.";
			lblSWA_Init_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblDSF_Steps_2.AutoSize = true;
			lblDSF_Steps_2.BackColor = System.Drawing.Color.Transparent;
			lblDSF_Steps_2.ForeColor = System.Drawing.Color.Black;
			lblDSF_Steps_2.Location = new System.Drawing.Point(502, 36);
			lblDSF_Steps_2.Name = "lblDSF_Steps_2";
			lblDSF_Steps_2.Size = new System.Drawing.Size(37, 14);
			lblDSF_Steps_2.TabIndex = 196;
			lblDSF_Steps_2.Text = "Steps";
			lblDSF_Steps_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblDSF_Tol_2.AutoSize = true;
			lblDSF_Tol_2.BackColor = System.Drawing.Color.Transparent;
			lblDSF_Tol_2.ForeColor = System.Drawing.Color.Black;
			lblDSF_Tol_2.Location = new System.Drawing.Point(380, 36);
			lblDSF_Tol_2.Name = "lblDSF_Tol_2";
			lblDSF_Tol_2.Size = new System.Drawing.Size(44, 14);
			lblDSF_Tol_2.TabIndex = 192;
			lblDSF_Tol_2.Text = "Tol. +/-";
			lblDSF_Tol_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblDSF_Init_2.AutoSize = true;
			lblDSF_Init_2.BackColor = System.Drawing.Color.Transparent;
			lblDSF_Init_2.ForeColor = System.Drawing.Color.Black;
			lblDSF_Init_2.Location = new System.Drawing.Point(246, 36);
			lblDSF_Init_2.Name = "lblDSF_Init_2";
			lblDSF_Init_2.Size = new System.Drawing.Size(63, 14);
			lblDSF_Init_2.TabIndex = 190;
			lblDSF_Init_2.Text = "Initial Val.";
			lblDSF_Init_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblDSF_2.AutoSize = true;
			lblDSF_2.BackColor = System.Drawing.Color.Transparent;
			lblDSF_2.ForeColor = System.Drawing.Color.Black;
			lblDSF_2.Location = new System.Drawing.Point(86, 36);
			lblDSF_2.Name = "lblDSF_2";
			lblDSF_2.Size = new System.Drawing.Size(108, 14);
			lblDSF_2.TabIndex = 189;
			lblDSF_2.Text = "Side Walls Height:";
			lblDSF_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			lblSWA_2.AutoSize = true;
			lblSWA_2.BackColor = System.Drawing.Color.Transparent;
			lblSWA_2.ForeColor = System.Drawing.Color.Black;
			lblSWA_2.Location = new System.Drawing.Point(70, 64);
			lblSWA_2.Name = "lblSWA_2";
			lblSWA_2.Size = new System.Drawing.Size(124, 14);
			lblSWA_2.TabIndex = 199;
			lblSWA_2.Text = "Side Walls Tilt Angle:";
			lblSWA_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			cmdRun.Location = new System.Drawing.Point(456, 601);
			cmdRun.Name = "cmdRun";
			cmdRun.Size = new System.Drawing.Size(75, 25);
			cmdRun.TabIndex = 211;
			cmdRun.Text = "Run";
			cmdRun.UseVisualStyleBackColor = true;
			cmdRun.Click += new System.EventHandler(cmdRun_Click);
			numAperture_2.ForeColor = System.Drawing.Color.Black;
			numAperture_2.IsInteger = false;
			numAperture_2.Location = new System.Drawing.Point(1204, 911);
			numAperture_2.MaxValue = 0.0;
			numAperture_2.MinValue = 0.0;
			numAperture_2.Name = "numAperture_2";
			numAperture_2.Precision = 4;
			numAperture_2.Size = new System.Drawing.Size(44, 22);
			numAperture_2.StaticColor = false;
			numAperture_2.TabIndex = 174;
			numAperture_2.Text = "8";
			numAperture_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			numAperture_2.UseMinMaxValue = false;
			numAperture_2.Value = 8.0;
			numAperture_2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(620, 635);
			this.Controls.Add(cmdRun);
			this.Controls.Add(groupBox6);
			this.Controls.Add(grpOuterVariables);
			this.Controls.Add(label32);
			this.Controls.Add(numSidewallAngle_2);
			this.Controls.Add(groupBox7);
			this.Controls.Add(groupBox1);
			this.Controls.Add(grpGlobalParameters);
			this.Controls.Add(numAperture_2);
			this.Controls.Add(label34);
			this.Controls.Add(label17);
			this.Controls.Add(chkSurface2);
			this.Controls.Add(grpSurface2);
			this.Controls.Add(groupBox5);
			this.Controls.Add(groupBox4);
			this.Controls.Add(groupBox3);
			this.Controls.Add(cmdCreate);
			this.Controls.Add(numDSF_Init_2);
			this.Font = new System.Drawing.Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frmCreateAsphere";
			this.Text = "Curved Fresnel Lens  (all values in cm and degrees)";
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			pnlSphereMode_1.ResumeLayout(false);
			pnlSphereMode_1.PerformLayout();
			groupBox3.ResumeLayout(false);
			groupBox3.PerformLayout();
			groupBox4.ResumeLayout(false);
			groupBox4.PerformLayout();
			groupBox5.ResumeLayout(false);
			grpSurface2.ResumeLayout(false);
			groupBox8.ResumeLayout(false);
			groupBox8.PerformLayout();
			panel2.ResumeLayout(false);
			panel2.PerformLayout();
			pnlSphereMode_2.ResumeLayout(false);
			pnlSphereMode_2.PerformLayout();
			groupBox7.ResumeLayout(false);
			groupBox7.PerformLayout();
			grpGlobalParameters.ResumeLayout(false);
			grpGlobalParameters.PerformLayout();
			grpOuterVariables.ResumeLayout(false);
			grpOuterVariables.PerformLayout();
			groupBox6.ResumeLayout(false);
			groupBox6.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
