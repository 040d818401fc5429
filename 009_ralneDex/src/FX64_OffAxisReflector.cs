/*
 * A WinForms user control that edits five off-axis reflector parameters (A_, PFL, Y_Offset,
 * Diameter, Angle) through numeric boxes and keeps them in FX64_Parameter objects. Each box's
 * TextChanged handler copies its value into its parameter and raises ParamsChangedEventHandler. It
 * skips this while bSettingValues is true, which the constructor and updateParam set while they
 * fill the boxes from code. Angle is stored in radians but shown in degrees, so every transfer
 * between box and parameter converts. A catalog button opens a specifications dialog that sends
 * values back through updateParam, and a mouse-up raises the event only if the value changed since
 * mouse-down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace ralneDex
{
	/// <summary>
	/// Description of OffAxis_Reflector.
	/// </summary>
	[Serializable]
	public class FX64_OffAxisReflector : FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
	{
		private FX64_Parameter _modelParamA = new FX64_Parameter("A_",0.965);
		private FX64_Parameter _modelParamPFL = new FX64_Parameter("PFL",38.1);
		private FX64_Parameter _modelOffsetY = new FX64_Parameter("Y_Offset", 10.033);
		private FX64_Parameter _modelDiameter = new FX64_Parameter("Diameter", 2.54);
		/// <summary>
		/// Stored in radians: 15 / 180 * π ≈ 0.2618, which the constructor shows as 15 in numAngle.
		/// </summary>
		private FX64_Parameter _modelAngle = new FX64_Parameter("Angle", 15.0 / 180.0 * Math.PI);
		/// <summary>
		/// The constructor fills this with the five parameter objects above, and ControlParameters
		/// returns it.
		/// </summary>
		private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();
		private bool _bSettingValues = false;
		/// <summary>
		/// Backing delegate for ParamsChangedEventHandler; it stays null until a handler is added,
		/// and the TextChanged handlers wrap its invocation in try/catch, so a null field or a
		/// throwing handler is swallowed there.
		/// </summary>
		private Templates.FX64_Template_ParamsChangedEventHandler ou;
		/// <summary>
		/// Value of the box under the mouse, captured on mouse-down and compared on mouse-up.
		/// </summary>
		private double currentVal=new double();

		public FX64_Controls.FX64_NumericBox numParamA;
		public FX64_Controls.FX64_NumericBox numAngle;
		public FX64_Controls.FX64_NumericBox numDiameter;
		public FX64_Controls.FX64_NumericBox numParamPFL;
		public FX64_Controls.FX64_NumericBox numParamYOffset;
		public System.Windows.Forms.Label lblDimensions;
		private FX64_Controls.FX64_ButtonMiddle cmdStandardPart;
		private System.ComponentModel.IContainer components = null;

		public bool bSettingValues
		{
			get { return _bSettingValues; }
			set { _bSettingValues = value; }
		}

		public FX64_OffAxisReflector()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			bSettingValues = true;
			// The flag set just above makes the TextChanged handlers ignore the designer's
			// placeholder values (10000) that InitializeComponent writes into the boxes, so those
			// values never reach the parameters or subscribers.
			InitializeComponent();
			InitializeLanguage();
			SetStyleToControl();

			try
			{
				_controlParameters.Add(_modelParamA);
				_controlParameters.Add(_modelParamPFL);
				_controlParameters.Add(_modelOffsetY);
				_controlParameters.Add(_modelDiameter);
				_controlParameters.Add(_modelAngle);
				// Radians to degrees for display: 0.2618 / π * 180 = 15.
				this.numAngle.Value = this._modelAngle.Value / Math.PI * 180.0;
				this.numDiameter.Value = this._modelDiameter.Value;
				this.numParamA.Value = this._modelParamA.Value;
				this.numParamYOffset.Value = this._modelOffsetY.Value;
				this.numParamPFL.Value = this._modelParamPFL.Value;
			}
			catch
			{
				// Only logs; execution continues, so the flag below is still cleared.
				FX64_Utility.Log( "Exception in FX64_Square > value initialization");
			}
			bSettingValues = false;
		}
		
		private void numAngle_TextChanged(object sender, EventArgs e)
		{
			if(!bSettingValues)
			{
				// Degrees to radians, e.g. 30 / 180 * π ≈ 0.5236.
				this._modelAngle.Value = this.numAngle.Value/(180.0) * Math.PI;
				try{ou.Invoke(this.numAngle);}catch{}
			}
		}

		private void numParamPFL_TextChanged(object sender, EventArgs e)
		{
			if(!bSettingValues)
			{
				this._modelParamPFL.Value = this.numParamPFL.Value;
				try{ou.Invoke(this.numParamPFL);}catch{}
			}
		}

		private void numParamA_TextChanged(object sender, EventArgs e)
		{
			if(!bSettingValues)
			{
				this._modelParamA.Value = this.numParamA.Value;
				try{ou.Invoke(this.numParamA);}catch{}
			}
		}

		private void numDiameter_TextChanged(object sender, EventArgs e)
		{
			if(!bSettingValues)
			{
				this._modelDiameter.Value = this.numDiameter.Value;
				try{ou.Invoke(this.numDiameter);}catch{}
			}
		}

		private void numParamYOffset_TextChanged(object sender, EventArgs e)
		{
			if(!bSettingValues)
			{
				this._modelOffsetY.Value = this.numParamYOffset.Value;
				try{ou.Invoke(this.numParamYOffset);}catch{}
			}
		}

		/// <summary>
		/// Setzt den Wert des Parameters anhand des UI-Elements
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibilityAttribute( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		public List<FX64_Parameter> ControlParameters
		{
			get 
			{
				// Reading the list first copies all five box values into their parameters, so
				// callers get the current UI state even for edits made while bSettingValues
				// suppressed the handlers.
				this._modelAngle.Value = this.numAngle.Value/(180.0) * Math.PI;
				this._modelDiameter.Value = this.numDiameter.Value;
				this._modelParamA.Value = this.numParamA.Value;
				this._modelOffsetY.Value = this.numParamYOffset.Value;
				this._modelParamPFL.Value=this.numParamPFL.Value;
							
				return this._controlParameters;
			}
			set
			{
				// The getter still writes into the five field objects, so a list assigned here
				// sees those updates only if it holds the same objects.
				this._controlParameters = value;
			}
		}

		public void SetStyleToControl()
		{
			Color foreColor = ralneDex.FX64_Utility.ForeColor;
			FX64_LambdaSpectApplication.eBackColorStyle backColorStyle = ralneDex.FX64_Utility.BackColorStyle;
			this.ForeColor = foreColor;
			// The same dark/light choice sets the background of the control, of each direct child,
			// and of the background image.
			if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
			{
				this.BackColor = FX64_Utility.DarkBackground;
			}
			else
			{
				this.BackColor = FX64_Utility.LightBackground;
			}
			
			foreach(Control ctrl in this.Controls)
			{
				ctrl.ForeColor = foreColor;
				if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
				{
					ctrl.BackColor = FX64_Utility.DarkBackground;
				}
				else
				{
					ctrl.BackColor = FX64_Utility.LightBackground;
				}
			}

			if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
			{
				this.BackgroundImage=ralneDex.Properties.Resources.off_axis_dark;
			}
			else
			{
				this.BackgroundImage = ralneDex.Properties.Resources.off_axis_light;
			}
			this.Invalidate();
		}

		public void InitializeLanguage()
		{
			// Only the exact string "Deutsch" selects German; in the other branch the button keeps
			// its designer text.
			if ( FX64_Utility.Language == "Deutsch" )
			{
				this.lblDimensions.Text = string.Format("*Maße in {0} / Grad",UnitsOfMeasure.ToShortString(ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
				this.cmdStandardPart.Text = "Katalog";
			}
			else
			{
				this.lblDimensions.Text = string.Format("*Dimensions in {0} / degree",UnitsOfMeasure.ToShortString(ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
			}
		}

		/// <summary>
		/// Sollte mit der UI Verknüpft werden um mit den Änderungen zu reagieren
		/// </summary>
		public event Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
		{
			add
			{
				Templates.FX64_Template_ParamsChangedEventHandler ouInOld;
				Templates.FX64_Template_ParamsChangedEventHandler ouIn;
				ouInOld=this.ou;
				// Lock-free add: the combined delegate is swapped in only if ou still holds the
				// value read, otherwise the loop retries with the newer value.
				do{ouIn=ouInOld;
					Templates.FX64_Template_ParamsChangedEventHandler ouOut=(Templates.FX64_Template_ParamsChangedEventHandler)System.Delegate.Combine(ouIn, value);
					ouInOld = System.Threading.Interlocked.CompareExchange(ref this.ou, ouOut, ouIn);
				}while(!ReferenceEquals(ouInOld, ouIn));
			}
			remove
			{
				Templates.FX64_Template_ParamsChangedEventHandler ouInOld;
				Templates.FX64_Template_ParamsChangedEventHandler ouIn;
				ouInOld=this.ou;
				do{ouIn=ouInOld;
					Templates.FX64_Template_ParamsChangedEventHandler ouOut=(Templates.FX64_Template_ParamsChangedEventHandler)System.Delegate.Remove(ouIn, value);
					ouInOld = System.Threading.Interlocked.CompareExchange(ref this.ou, ouOut, ouIn);
				}while(!ReferenceEquals(ouInOld, ouIn));
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			//attach event handlers to border events
			UserControlMouseUp += new ralneDex.FX64_Controls.FX64_UserControlMouseEvents.FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
			UserControlMouseDown += new ralneDex.FX64_Controls.FX64_UserControlMouseEvents.FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
		}

		//get the current value, when the left mouse button is pressed
		void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
		{
			// Assumes the sender is a numeric box; the value is kept for the mouse-up comparison.
			currentVal = (sender as FX64_Controls.FX64_NumericBox).Value;
		}

		//compare the actual value with the value, when mouse button was pressed
		//apply & invoke, when they're different
		void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
		{
			// The event is raised only if the value differs from the mouse-down value and the box
			// validates it, e.g. 15 changed to 20 raises it, while 15 left as 15 does not.
			if (currentVal != (sender as FX64_Controls.FX64_NumericBox).Value && (sender as FX64_Controls.FX64_NumericBox).validateNumericInput())
			{
				// A local copy is null-checked so a handler removed between the check and the call
				// cannot leave a null to invoke.
				Templates.FX64_Template_ParamsChangedEventHandler handler = ou;
				if (handler != null) handler.Invoke(sender as System.Windows.Forms.Control);
			}
		}

		public void ResetToDefault()
		{
			// bSettingValues is not raised here, so any TextChanged these assignments cause runs
			// its handler normally and may raise the event.
			this.numParamYOffset.Value = this._modelOffsetY.Value = 10.033;
			this.numParamPFL.Value = this._modelParamPFL.Value = 38.1;
			// Angle is set in two steps because the parameter holds radians and the box degrees.
			this._modelAngle.Value = 15 / 180.0 * Math.PI;
			this.numAngle.Value = 15.0;
			this.numDiameter.Value = this._modelDiameter.Value = 2.54;
			this.numParamA.Value = this._modelParamA.Value = 0.965;
		}

		private void cmdStandardPart_Click(object sender, EventArgs e)
		{
			// Requires the parent form to be a frmContentCenter; a null Occurrence passes a null
			// document to the dialog.
			Inventor.ComponentOccurrence occ = (this.ParentForm as Controls.frmContentCenter).Occurrence;
			// The catalog file sits in Data\OffAxisMirrors beside the running assembly.
			string sFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)) + @"\Data\OffAxisMirrors\Off-Axis Mirrors.txt";
			// updateParam is the callback the dialog uses to return the chosen values.
			ParbolicMirrorParameters.frmModelSpecifications frmModelSpecs = new ParbolicMirrorParameters.frmModelSpecifications(occ != null ? occ.Definition.Document as Inventor.PartDocument : null, sFileName, new ParbolicMirrorParameters.ModelSpecifications.DUpdateParam(updateParam));
			frmModelSpecs.ShowDialog();
		}

		private void updateParam(string[] sParamNames, double[] dParamValues)
		{
			// Suppresses the per-box handlers while the dialog's values are written; the parameter
			// objects are refreshed later when ControlParameters is read.
			bSettingValues = true;
			// Walks the names with one index into both arrays, so dParamValues must be at least as
			// long as sParamNames; names not matched below are ignored.
			for (int i = 0; i < sParamNames.Length; i++)
			{
				switch (sParamNames[i])
				{
					case "A_":
						this.numParamA.Value = dParamValues[i];
						break;
					case "PFL":
						this.numParamPFL.Value = dParamValues[i];
						break;
					case "Y_Offset":
						this.numParamYOffset.Value = dParamValues[i];
						break;
					case "Diameter":
						this.numDiameter.Value = dParamValues[i];
						break;
					case "Angle":
						// The dialog supplies radians; π/6 becomes 30 in the box.
						this.numAngle.Value = dParamValues[i] / Math.PI * 180.0;
						break;
				}
			}
			// With the flag cleared, the parent form is asked to update its current occurrence.
			bSettingValues = false;
			(this.ParentForm as Controls.frmContentCenter).UpdateCurrentOccurrence();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; the 10000 placeholders are replaced by the constructor, and only
		/// numAngle enforces a range (0 to 90, with UseMinMaxValue).
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FX64_OffAxisReflector));
			this.numParamA = new FX64_Controls.FX64_NumericBox();
			this.numAngle = new FX64_Controls.FX64_NumericBox();
			this.numDiameter = new FX64_Controls.FX64_NumericBox();
			this.numParamPFL = new FX64_Controls.FX64_NumericBox();
			this.numParamYOffset = new FX64_Controls.FX64_NumericBox();
			this.lblDimensions = new System.Windows.Forms.Label();
			this.cmdStandardPart = new FX64_Controls.FX64_ButtonMiddle();
			this.SuspendLayout();
			// 
			// numParamA
			// 
			this.numParamA.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.numParamA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numParamA.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.numParamA.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.numParamA.IsInteger = false;
			this.numParamA.Location = new System.Drawing.Point(24, 114);
			this.numParamA.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.numParamA.MaxValue = 0D;
			this.numParamA.MinValue = 0D;
			this.numParamA.Name = "numParamA";
			this.numParamA.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
			this.numParamA.Precision = 12;
			this.numParamA.Size = new System.Drawing.Size(40, 21);
			this.numParamA.StaticColor = false;
			this.numParamA.TabIndex = 1;
			this.numParamA.Text = "10000";
			this.numParamA.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numParamA.UseMinMaxValue = false;
			this.numParamA.Value = 10000D;
			this.numParamA.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.numParamA.TextChanged += new System.EventHandler(this.numParamA_TextChanged);
			// 
			// numAngle
			// 
			this.numAngle.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.numAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numAngle.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.numAngle.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.numAngle.IsInteger = false;
			this.numAngle.Location = new System.Drawing.Point(144, 33);
			this.numAngle.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.numAngle.MaxValue = 90D;
			this.numAngle.MinValue = 0D;
			this.numAngle.Name = "numAngle";
			this.numAngle.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
			this.numAngle.Precision = 12;
			this.numAngle.Size = new System.Drawing.Size(40, 21);
			this.numAngle.StaticColor = false;
			this.numAngle.TabIndex = 2;
			this.numAngle.Text = "15";
			this.numAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numAngle.UseMinMaxValue = true;
			this.numAngle.Value = 15D;
			this.numAngle.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.numAngle.TextChanged += new System.EventHandler(this.numAngle_TextChanged);
			// 
			// numDiameter
			// 
			this.numDiameter.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.numDiameter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numDiameter.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.numDiameter.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.numDiameter.IsInteger = false;
			this.numDiameter.Location = new System.Drawing.Point(103, 169);
			this.numDiameter.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.numDiameter.MaxValue = 0D;
			this.numDiameter.MinValue = 0D;
			this.numDiameter.Name = "numDiameter";
			this.numDiameter.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
			this.numDiameter.Precision = 12;
			this.numDiameter.Size = new System.Drawing.Size(40, 21);
			this.numDiameter.StaticColor = false;
			this.numDiameter.TabIndex = 3;
			this.numDiameter.Text = "10000";
			this.numDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numDiameter.UseMinMaxValue = false;
			this.numDiameter.Value = 10000D;
			this.numDiameter.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.numDiameter.TextChanged += new System.EventHandler(this.numDiameter_TextChanged);
			// 
			// numParamPFL
			// 
			this.numParamPFL.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.numParamPFL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numParamPFL.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.numParamPFL.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.numParamPFL.IsInteger = false;
			this.numParamPFL.Location = new System.Drawing.Point(217, 60);
			this.numParamPFL.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.numParamPFL.MaxValue = 0D;
			this.numParamPFL.MinValue = 0D;
			this.numParamPFL.Name = "numParamPFL";
			this.numParamPFL.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
			this.numParamPFL.Precision = 12;
			this.numParamPFL.Size = new System.Drawing.Size(40, 21);
			this.numParamPFL.StaticColor = false;
			this.numParamPFL.TabIndex = 22;
			this.numParamPFL.Text = "10000";
			this.numParamPFL.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numParamPFL.UseMinMaxValue = false;
			this.numParamPFL.Value = 10000D;
			this.numParamPFL.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.numParamPFL.TextChanged += new System.EventHandler(this.numParamPFL_TextChanged);
			// 
			// numParamYOffset
			// 
			this.numParamYOffset.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.numParamYOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numParamYOffset.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.numParamYOffset.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.numParamYOffset.IsInteger = false;
			this.numParamYOffset.Location = new System.Drawing.Point(175, 196);
			this.numParamYOffset.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.numParamYOffset.MaxValue = 0D;
			this.numParamYOffset.MinValue = 0D;
			this.numParamYOffset.Name = "numParamYOffset";
			this.numParamYOffset.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
			this.numParamYOffset.Precision = 12;
			this.numParamYOffset.Size = new System.Drawing.Size(40, 21);
			this.numParamYOffset.StaticColor = false;
			this.numParamYOffset.TabIndex = 23;
			this.numParamYOffset.Text = "10000";
			this.numParamYOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numParamYOffset.UseMinMaxValue = false;
			this.numParamYOffset.Value = 10000D;
			this.numParamYOffset.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.numParamYOffset.TextChanged += new System.EventHandler(this.numParamYOffset_TextChanged);
			// 
			// lblDimensions
			// 
			this.lblDimensions.AutoSize = true;
			this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
			this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
			this.lblDimensions.Location = new System.Drawing.Point(5, 8);
			this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblDimensions.Name = "lblDimensions";
			this.lblDimensions.Size = new System.Drawing.Size(141, 13);
			this.lblDimensions.TabIndex = 21;
			this.lblDimensions.Text = "*Dimensions in cm / degrees";
			// 
			// cmdStandardPart
			// 
			this.cmdStandardPart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdStandardPart.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.cmdStandardPart.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.cmdStandardPart.Image = ((System.Drawing.Image)(resources.GetObject("cmdStandardPart.Image")));
			this.cmdStandardPart.Location = new System.Drawing.Point(304, 8);
			this.cmdStandardPart.MaximumSize = new System.Drawing.Size(80, 24);
			this.cmdStandardPart.MinimumSize = new System.Drawing.Size(80, 24);
			this.cmdStandardPart.Name = "cmdStandardPart";
			this.cmdStandardPart.Selected = false;
			this.cmdStandardPart.Size = new System.Drawing.Size(80, 24);
			this.cmdStandardPart.SuppressInventorSelectSetChanges = true;
			this.cmdStandardPart.TabIndex = 24;
			this.cmdStandardPart.Text = "Standard Part";
			this.cmdStandardPart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cmdStandardPart.Click += new System.EventHandler(this.cmdStandardPart_Click);
			// 
			// FX64_OffAxisReflector
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = ralneDex.Properties.Resources.off_axis_light;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.Controls.Add(this.cmdStandardPart);
			this.Controls.Add(this.numParamYOffset);
			this.Controls.Add(this.numParamPFL);
			this.Controls.Add(this.numDiameter);
			this.Controls.Add(this.numAngle);
			this.Controls.Add(this.lblDimensions);
			this.Controls.Add(this.numParamA);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.MaximumSize = new System.Drawing.Size(396, 220);
			this.Name = "FX64_OffAxisReflector";
			this.Size = new System.Drawing.Size(396, 220);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
