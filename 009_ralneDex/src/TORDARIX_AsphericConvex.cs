/*
 * A settings panel for a simple aspheric convex lens, with three numeric boxes for refractive
 * index, BFL and aperture, each mirrored into a named TORDARIX_Parameter. Edits in a box copy the
 * value into its model parameter and raise ParamsChangedEventHandler, while the bSettingValues
 * flag silences those handlers during programmatic setup. The static half rebuilds the lens in an
 * Inventor part: it reads the part parameters of the same names, samples a profile curve into
 * sketch points, closes it with two lines and revolves it a full turn. Optic attributes on the
 * planar and aspheric faces are saved before the old revolve features are deleted and are written
 * back onto the new faces.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using Inventor;
using ElnoNo;
using System.Globalization;

namespace ralneDex
{
    /// <summary>
    /// ------------------
    /// TORDARIX Parameter
    /// iLLumina Professional
    /// ------------------
    /// -> Simple Aspherical Convex Lens
    /// </summary>
    [Serializable()]
	public class TORDARIX_AsphericConvex : TORDARIX_Controls.TORDARIX_UserControlMouseEvents, TORDARIX_IControlParameters, TORDARIX_IPresentationStyle, TORDARIX_ILocalizable, TORDARIX_IGeometricValidation
	{

		#region Properties
		/// <summary>
		/// While true, the three TextChanged handlers do nothing, so values set from code are not
		/// reported as user edits.
		/// </summary>
		public bool bSettingValues { get => _bSettingValues; set => _bSettingValues = value; }

		/// <summary>
		/// These names match the part parameters that RegenerateAsphere reads, and the initial
		/// values here match those restored by ResetToDefault.
		/// </summary>
		private TORDARIX_Parameter _modelRefInd = new TORDARIX_Parameter("RefractiveIndex", 1.5);
		private TORDARIX_Parameter _modelBFL = new TORDARIX_Parameter("BFL", 2);
		private TORDARIX_Parameter _modelAperture = new TORDARIX_Parameter("Aperture", 1);
		#endregion

		#region Variables
		private List<TORDARIX_Parameter> _controlParameters = new List<TORDARIX_Parameter>();
		private bool _bSettingValues = false;
		#endregion

		#region Constructor
		public TORDARIX_AsphericConvex()
		{
			// The flag is raised before the boxes are filled, so the designer's initial value of
			// 100 is overwritten with the model defaults without raising
			// ParamsChangedEventHandler.
			bSettingValues = true;
			InitializeComponent();
			InitializeLanguage();
			SetStyleToControl();
			try
			{
				_controlParameters.Add(_modelRefInd);
				_controlParameters.Add(_modelBFL);
				_controlParameters.Add(_modelAperture);

				numRefInd.Value = _modelRefInd.Value;
				numBFL.Value = _modelBFL.Value;
				numAperture.Value = _modelAperture.Value;
			}
			catch
			{
				// A failure here leaves the boxes at their designer values, and the flag is still
				// cleared below.
				TORDARIX_Utility.Log("Exception in TORDARIX_SimpleAspheric > value initialization");
			}
			bSettingValues = false;
		}
		#endregion

		public bool validateNumbers(System.Windows.Forms.TextBox lastInput)
		{
			return true;
		}

		#region EventHandler

		private void numRefInd_TextChanged(object sender, EventArgs e)
		{
			// Each of the three handlers follows the same order: skip during setup, validate, copy
			// into the model, then notify listeners, with any exception from a listener swallowed.
			if (!bSettingValues)
			{
				if (!validateNumbers((sender as System.Windows.Forms.TextBox))) return;
				_modelRefInd.Value = numRefInd.Value;

                try
				{
					if (ParamsChangedEventHandler != null)
						ParamsChangedEventHandler(numRefInd);
				}
				catch { }
			}
		}

		private void numAperture_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues)
			{
				if (!validateNumbers((sender as System.Windows.Forms.TextBox))) return;
				_modelAperture.Value = numAperture.Value;
				try
				{
					if (ParamsChangedEventHandler != null)
						ParamsChangedEventHandler(numAperture);
				}
				catch { }
			}
		}

		private void numBFL_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues)
			{
				if (!validateNumbers((sender as System.Windows.Forms.TextBox))) return;
				_modelBFL.Value = numBFL.Value;
				try
				{
					if (ParamsChangedEventHandler != null)
						ParamsChangedEventHandler(numBFL);
				}
				catch { }
			}
		}
		#endregion

		#region Load all Parameters and return in list
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<TORDARIX_Parameter> ControlParameters
		{
			// The getter first pulls the current box values into the three model parameters, so
			// callers always receive the values on screen rather than the last values saved by an
			// event.
			get
			{
				_modelBFL.Value = numBFL.Value;
				_modelRefInd.Value = numRefInd.Value;
				_modelAperture.Value = numAperture.Value;
				return _controlParameters;
			}
			set
			{
				_controlParameters = value;
			}
		}
		#endregion

		#region Style Interface Member Implementation
		public void SetStyleToControl()
		{
			System.Drawing.Color foreColor = TORDARIX_Utility.ForeColor;
			TORDARIX_LambdaSpectApplication.eBackColorStyle backColorStyle = TORDARIX_Utility.BackColorStyle;
			ForeColor = foreColor;
			if (backColorStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
			{
				BackColor = TORDARIX_Utility.DarkBackground;
			}
			else
			{
				BackColor = TORDARIX_Utility.LightBackground;
			}
			// Only direct children are recoloured. Controls nested inside them keep their own
			// colours.
			foreach (System.Windows.Forms.Control control in Controls)
			{
				control.ForeColor = foreColor;
				if (backColorStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
				{
					control.BackColor = TORDARIX_Utility.DarkBackground;
				}
				else
				{
					control.BackColor = TORDARIX_Utility.LightBackground;
				}
			}
			if (backColorStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
			{
				BackgroundImage = Properties.Resources.asphere_simple_dark;
			}
			else
			{
				BackgroundImage = Properties.Resources.asphere_simple_light;
			}
			// Forces a repaint so the swapped background image and colours appear at once.
			Invalidate();
		}
		#endregion

		#region Language Interface Member Implementation
		public void InitializeLanguage()
		{
			if (TORDARIX_Utility.Language == "Deutsch")
			{
				// The unit text comes from the application's length setting. Only the exact string
				// "Deutsch" selects the German label, and any other language gets English.
				lblDimensions.Text = string.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
			}
			else
			{
				lblDimensions.Text = string.Format("*Dimensions in {0} / degree", UnitsOfMeasure.ToShortString(TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
			}
		}
		#endregion

		public event ralneDex.Templates.TORDARIX_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

		#region MouseEventManipulation
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Handlers are attached in OnLoad rather than in the constructor, so mouse tracking
			// starts only once the control is loaded.
			UserControlMouseUp += new ralneDex.TORDARIX_Controls.TORDARIX_UserControlMouseEvents.TORDARIX_UserControlMouseUpEventHandler(this.TORDARIX_UserControlMouseUp);
			UserControlMouseDown += new TORDARIX_Controls.TORDARIX_UserControlMouseEvents.TORDARIX_UserControlMouseDownEventHandler(this.TORDARIX_UserControlMouseDown);
		}

		/// <summary>
		/// One value is shared by all numeric boxes. It holds the value of the box pressed last.
		/// </summary>
		private double currentVal = 0;

		private void TORDARIX_UserControlMouseDown(object sender, MouseEventArgs args)
		{
			currentVal = (sender as TORDARIX_Controls.TORDARIX_NumericBox).Value;
		}

		private void TORDARIX_UserControlMouseUp(object sender, MouseEventArgs args)
		{
			// A change is reported only when the value differs from the one at mouse-down and the
			// box accepts its own input. A click without a change raises nothing.
			if (currentVal != (sender as TORDARIX_Controls.TORDARIX_NumericBox).Value)
			{
				if ((sender as TORDARIX_Controls.TORDARIX_NumericBox).validateNumericInput())
				{
					ParamsChangedEventHandler(sender as System.Windows.Forms.Control);
				}
			}
		}
		#endregion

		#region Default Settings
		public void ResetToDefault()
		{
			numRefInd.Value = _modelRefInd.Value = 1.5;
			numAperture.Value = _modelAperture.Value = 1;
			numBFL.Value = _modelBFL.Value = 2;
		}
		#endregion

#pragma warning disable CS0612 // Typ oder Element ist veraltet
        [Obsolete]
        private void cmdRegen_Click(object sender, EventArgs e)
		{
			ComponentOccurrence occ = null;
			// Regeneration needs a host form that has a component occurrence. Otherwise the click
			// does nothing.
			if (this.Parent is Controls.frmContentCenter)
			{
				if ((this.Parent as Controls.frmContentCenter).Occurrence != null)
				{
					occ = (this.Parent as Controls.frmContentCenter).Occurrence;
				}
			}

			if (occ != null) RegenerateAsphere(occ);
		}


		internal static void RegenerateAsphere(Inventor.ComponentOccurrence occ)
		{
			// Everything below runs in one transaction. On any exception it is aborted, so the
			// deletions and the new sketch are undone together.
			Transaction tra = TORDARIX_Utility.InvApp.TransactionManager.StartTransaction(TORDARIX_Utility.InvApp.ActiveDocument, "Regenerate Asphere");
			try
			{
				ObjectCollection featRemove = TORDARIX_Utility.InvApp.TransientObjects.CreateObjectCollection();
				PartComponentDefinition oDef = occ.Definition as PartComponentDefinition;

				FaceProxy pProxy = null;
				List<Tuple<string, ValueTypeEnum, Object>> sfAttributes = null;

				FaceProxy aProxy = null;
				List<Tuple<string, ValueTypeEnum, Object>> fpAttributes = null;
				// Inventor collections are 1-based, so SurfaceBodies[1] is the first body. If
				// several faces match, the last one found wins for each kind.
				if (occ.SurfaceBodies != null && occ.SurfaceBodies.Count > 0 && occ.SurfaceBodies[1].Faces != null)
				{
					foreach (FaceProxy fp in occ.SurfaceBodies[1].Faces)
					{
						if (fp.Geometry is Inventor.Plane) pProxy = fp;
						else if (fp.Geometry is Inventor.BSplineSurface && fp.CreatedByFeature is RevolveFeature) aProxy = fp;
					}
				}

				// Attributes are captured before the features are deleted, because the old faces
				// no longer exist after deletion.
				if (pProxy != null) StoreAttributes(out sfAttributes, pProxy);
				if (aProxy != null) StoreAttributes(out fpAttributes, aProxy);

				foreach (RevolveFeature rf in oDef.Features.RevolveFeatures)
				{
					featRemove.Add(rf);
				}

				oDef.DeleteObjects(featRemove, false, false, false);

				PlanarSketch oSketch = oDef.Sketches.Add(oDef.WorkPlanes["XY Plane"], false);
				// Part parameter values are converted with the invariant culture, so the decimal
				// separator of the user's locale does not change the parsed numbers.
				CreateSimpleAsphere(oSketch,

									Convert.ToDouble(oDef.Parameters["BFL"].Value, CultureInfo.InvariantCulture),
									Convert.ToDouble(oDef.Parameters["RefractiveIndex"].Value, CultureInfo.InvariantCulture),
									Convert.ToDouble(oDef.Parameters["Aperture"].Value, CultureInfo.InvariantCulture));

				bool bReset = false;
				// The faces are searched again because the revolve creates new face objects.
				// Attributes are restored only onto faces of the same kind as the ones they came
				// from.
				if (fpAttributes != null || sfAttributes != null)
				{
					aProxy = null;
					pProxy = null;

					foreach (FaceProxy fp in occ.SurfaceBodies[1].Faces)
					{
						if (fp.Geometry is Inventor.Plane) pProxy = fp;
						else if (fp.Geometry is Inventor.BSplineSurface && fp.CreatedByFeature is RevolveFeature) aProxy = fp;
					}

					if (pProxy != null && sfAttributes != null)
					{
						RestoreAttributes(sfAttributes, pProxy);
						bReset = true;
					}
					if (aProxy != null && fpAttributes != null)
					{
						RestoreAttributes(fpAttributes, aProxy);
						bReset = true;
					}
				}

				if (bReset)
				{
					TORDARIX_Utility.LambdaSpectApplication.BrowserDialog.RefreshBrowser();
				}
				tra.End();
			}
			catch
			{
				MessageBox.Show("An Error occurred during regeneration of the aspheric model!", "TORDARIX LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
				tra.Abort();
			}
		}

		private static void StoreAttributes(out List<Tuple<string, ValueTypeEnum, Object>> fpAttributes, FaceProxy fp)
		{
			fpAttributes = new List<Tuple<string, ValueTypeEnum, Object>>();
			// When the attribute set is absent, the output is set to null instead of an empty
			// list. The caller reads null as nothing to restore.
			if (fp.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
			{
				foreach (Inventor.Attribute ra in fp.AttributeSets.get_Item("TORDARIX_Optic_Attributes"))
				{
					fpAttributes.Add(new Tuple<string, ValueTypeEnum, object>(ra.Name, ra.ValueType, ra.Value));
				}
			}
			else fpAttributes = null;
		}

		private static void RestoreAttributes(List<Tuple<string, ValueTypeEnum, Object>> fpAttributes, FaceProxy fp)
		{
			// The set is created on demand, because the new face has no attributes yet.
			if (!fp.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
			{
				fp.AttributeSets.Add("TORDARIX_Optic_Attributes", false);
			}
			foreach (Tuple<string, ValueTypeEnum, Object> fpAttr in fpAttributes)
			{
				fp.AttributeSets.get_Item("TORDARIX_Optic_Attributes").Add(fpAttr.Item1, fpAttr.Item2, fpAttr.Item3);
			}
		}


		private static void CreateSimpleAsphere(PlanarSketch sketch, double BFL, double refIndex, double Aperture)
		{
			Transaction tra = TORDARIX_Utility.InvApp.TransactionManager.StartTransaction(TORDARIX_Utility.InvApp.ActiveDocument, "create spline");
			try
			{
				// A null result means point creation failed. It is turned into an exception so
				// that this transaction aborts and the error reaches RegenerateAsphere.
				ObjectCollection fitPoints = CreateFitPoints_simple(sketch, BFL,refIndex,Aperture);
				ObjectCollection objs = TORDARIX_Utility.InvApp.TransientObjects.CreateObjectCollection();

				if (fitPoints != null)
				{
					objs.Add(sketch.SketchSplines.Add(fitPoints, SplineFitMethodEnum.kSmoothSplineFit));
				}
				else
				{
					throw new InvalidOperationException("Fit points could not be created.");
				}

				// The closing point lies on the X axis below the last fit point. Two lines go from
				// the last fit point down to it and then back to the first fit point at the
				// origin, closing the profile.
				SketchPoint tmpPoint = sketch.SketchPoints.Add(TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint2d(((SketchPoint)fitPoints[fitPoints.Count]).Geometry.X, 0), false);
				objs.Add(sketch.SketchLines.AddByTwoPoints(fitPoints[fitPoints.Count], tmpPoint));
				objs.Add(sketch.SketchLines.AddByTwoPoints(tmpPoint, fitPoints[1]));
				Profile profile = sketch.Profiles.AddForSolid(true, objs);

				(sketch.Parent as PartComponentDefinition).Features.RevolveFeatures.AddFull(profile,
																							objs[objs.Count],
																							PartFeatureOperationEnum.kJoinOperation);
				tra.End();
			}
			catch
			{
				tra.Abort();
				throw;
			}
		}

		private static ObjectCollection CreateFitPoints_simple(PlanarSketch sketch, double BFL, double refIndex, double Aperture)
		{
			ObjectCollection oCol = TORDARIX_Utility.InvApp.TransientObjects.CreateObjectCollection();
			Transaction tra = TORDARIX_Utility.InvApp.TransactionManager.StartTransaction(TORDARIX_Utility.InvApp.ActiveDocument, "create points");
			try
			{
				// The aperture is split into 20 equal radial steps. With the defaults BFL = 2,
				// refIndex = 1.5 and Aperture = 1, j = 2·1.5 − 2 = 1 and the step k is 0.05.
				int steps = 20;
				oCol = TORDARIX_Utility.InvApp.TransientObjects.CreateObjectCollection();

				double d = 0;

				double e = 0;
				double f = 0;
				double g = 0;
				double h = 0;
				double i = 0;

				double j = BFL * refIndex - BFL;
				h = j;
				double k = Aperture / steps;

				// The first sketch point is the origin, which is the vertex of the profile. Each
				// later point is placed at X = −f and Y = d.
				Point2d pt = TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint2d(0,0);
				pt.X = 0;
				pt.Y = 0;
				oCol.Add(sketch.SketchPoints.Add(pt, false));
				for (int x = 0; x < steps; x++)
				{
					// Each step rebuilds h and e from the previous point, so every point depends
					// on the whole run before it. On the first step with the defaults, d = 0.05
					// and f = 0 + 1 − √(1 − 0.0025) ≈ 0.00125.
					d = d + k;
					f = e + h - Math.Sqrt(h * h - d * d);
					g = Math.Atan(d / (BFL + f));
					h = Math.Sqrt(Math.Pow(refIndex * d / Math.Sin(g) - BFL - f, 2) + d * d);
					i = (refIndex * d / Math.Sin(g)) - h;
					e = i - BFL;
					// The square root gives NaN once d exceeds h. The loop then stops early, and
					// only the points found so far are kept.
					if (double.IsNaN(d) || double.IsNaN(f)) { break; }
					pt.X = -f;
					pt.Y = d;
					oCol.Add(sketch.SketchPoints.Add(pt, false));
				}
				tra.End();
			}
			catch
			{
				// On failure, null is returned instead of a partly filled collection, and the
				// caller treats null as an error.
				oCol = null;
				tra.Abort();
			}
			return oCol;
		}

#pragma warning restore CS0612 // Typ oder Element ist veraltet

		#region Component Designer generated code
		public ralneDex.TORDARIX_Controls.TORDARIX_NumericBox numAperture;
		public ralneDex.TORDARIX_Controls.TORDARIX_NumericBox numBFL;
		public System.Windows.Forms.Label lblDimensions;
		public ralneDex.TORDARIX_Controls.TORDARIX_NumericBox numRefInd;
		private System.Windows.Forms.Label lblRefInd;
		private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdRegen;

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The designer sets each numeric box to 100. The constructor replaces those values with
		/// the model defaults right after this call. The regenerate button starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORDARIX_AsphericConvex));
			this.numAperture = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
			this.lblDimensions = new System.Windows.Forms.Label();
			this.numBFL = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
			this.numRefInd = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
			this.lblRefInd = new System.Windows.Forms.Label();
			this.cmdRegen = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
			this.SuspendLayout();
			// 
			// numAperture
			// 
			this.numAperture.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.numAperture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numAperture.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.numAperture.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.numAperture.IsInteger = false;
			this.numAperture.Location = new System.Drawing.Point(29, 80);
			this.numAperture.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.numAperture.MaxValue = 0D;
			this.numAperture.MinValue = 0D;
			this.numAperture.Name = "numAperture";
			this.numAperture.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Length;
			this.numAperture.Precision = 12;
			this.numAperture.Size = new System.Drawing.Size(40, 28);
			this.numAperture.StaticColor = false;
			this.numAperture.TabIndex = 25;
			this.numAperture.Text = "100";
			this.numAperture.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numAperture.UseMinMaxValue = false;
			this.numAperture.Value = 100D;
			this.numAperture.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.numAperture.TextChanged += new System.EventHandler(this.numAperture_TextChanged);
			// 
			// lblDimensions
			// 
			this.lblDimensions.AutoSize = true;
			this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
			this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
			this.lblDimensions.Location = new System.Drawing.Point(179, 7);
			this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblDimensions.Name = "lblDimensions";
			this.lblDimensions.Size = new System.Drawing.Size(210, 21);
			this.lblDimensions.TabIndex = 21;
			this.lblDimensions.Text = "*Dimensions in cm / degrees";
			// 
			// numBFL
			// 
			this.numBFL.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.numBFL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numBFL.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.numBFL.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.numBFL.IsInteger = false;
			this.numBFL.Location = new System.Drawing.Point(224, 131);
			this.numBFL.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.numBFL.MaxValue = 0D;
			this.numBFL.MinValue = 0D;
			this.numBFL.Name = "numBFL";
			this.numBFL.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Length;
			this.numBFL.Precision = 12;
			this.numBFL.Size = new System.Drawing.Size(40, 28);
			this.numBFL.StaticColor = false;
			this.numBFL.TabIndex = 23;
			this.numBFL.Text = "100";
			this.numBFL.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numBFL.UseMinMaxValue = false;
			this.numBFL.Value = 100D;
			this.numBFL.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.numBFL.TextChanged += new System.EventHandler(this.numBFL_TextChanged);
			// 
			// numRefInd
			// 
			this.numRefInd.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.numRefInd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numRefInd.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.numRefInd.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.numRefInd.IsInteger = false;
			this.numRefInd.Location = new System.Drawing.Point(310, 41);
			this.numRefInd.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.numRefInd.MaxValue = 0D;
			this.numRefInd.MinValue = 0D;
			this.numRefInd.Name = "numRefInd";
			this.numRefInd.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Other;
			this.numRefInd.Precision = 12;
			this.numRefInd.Size = new System.Drawing.Size(40, 28);
			this.numRefInd.StaticColor = false;
			this.numRefInd.TabIndex = 26;
			this.numRefInd.Text = "100";
			this.numRefInd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numRefInd.UseMinMaxValue = false;
			this.numRefInd.Value = 100D;
			this.numRefInd.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.numRefInd.TextChanged += new System.EventHandler(this.numRefInd_TextChanged);
			// 
			// lblRefInd
			// 
			this.lblRefInd.AutoSize = true;
			this.lblRefInd.BackColor = System.Drawing.Color.Transparent;
			this.lblRefInd.ForeColor = System.Drawing.Color.LightGray;
			this.lblRefInd.Location = new System.Drawing.Point(185, 44);
			this.lblRefInd.Name = "lblRefInd";
			this.lblRefInd.Size = new System.Drawing.Size(124, 21);
			this.lblRefInd.TabIndex = 27;
			this.lblRefInd.Text = "Refractive Index:";
			// 
			// cmdRegen
			// 
			this.cmdRegen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdRegen.AutoSize = true;
			this.cmdRegen.BackColor = System.Drawing.Color.Transparent;
			this.cmdRegen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdRegen.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.cmdRegen.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdRegen.Image = ((System.Drawing.Image)(resources.GetObject("cmdRegen.Image")));
			this.cmdRegen.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.cmdRegen.Location = new System.Drawing.Point(303, 185);
			this.cmdRegen.MaximumSize = new System.Drawing.Size(80, 24);
			this.cmdRegen.MinimumSize = new System.Drawing.Size(80, 24);
			this.cmdRegen.Name = "cmdRegen";
			this.cmdRegen.Selected = false;
			this.cmdRegen.Size = new System.Drawing.Size(80, 24);
			this.cmdRegen.SuppressInventorSelectSetChanges = true;
			this.cmdRegen.TabIndex = 142;
			this.cmdRegen.Text = "Regenerate";
			this.cmdRegen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cmdRegen.Visible = false;
			this.cmdRegen.Click += new System.EventHandler(this.cmdRegen_Click);
			// 
			// TORDARIX_AsphericConvex
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = global::ralneDex.Properties.Resources.asphere_simple_dark;
			this.Controls.Add(this.cmdRegen);
			this.Controls.Add(this.lblRefInd);
			this.Controls.Add(this.numRefInd);
			this.Controls.Add(this.numAperture);
			this.Controls.Add(this.lblDimensions);
			this.Controls.Add(this.numBFL);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.MaximumSize = new System.Drawing.Size(396, 220);
			this.Name = "TORDARIX_AsphericConvex";
			this.Size = new System.Drawing.Size(396, 220);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

    }
}
