/*
 * Edits the dimensions of a biconcave cylindrical lens through numeric boxes laid over a
 * background picture, stores them as named parameters, and notifies subscribers when a value
 * changes. The constructor builds the boxes, localizes the unit label, applies the colour style,
 * then copies parameter defaults into the boxes while bSettingValues holds the TextChanged
 * handlers back. Each handler runs validateNumbers, stores the box value in its parameter and
 * raises the params-changed delegate. Mouse-up raises the same delegate when a box's value moved
 * since mouse-down, and ControlParameters copies every box back into the list on each read.
 */
using ralneDex.Templates;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex
{
	[Serializable()]
	public class FX64_Biconcave_cyl_Lens : FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
	{
		private FX64_Template_ParamsChangedEventHandler _paramsChanged;
		/// <summary>
		/// Box value captured at mouse-down, compared at mouse-up to decide whether anything
		/// changed.
		/// </summary>
		private double currentVal;
		public FX64_Controls.FX64_NumericBox txtRadius1;

		private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3);

		private FX64_Parameter _modelRadius2 = new FX64_Parameter("radius2", 3);

		public FX64_Controls.FX64_NumericBox txtRadius2;

		public Label lblDimensions;

		private FX64_Parameter _modelDistance = new FX64_Parameter("distance", 2);

		private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2);

		private FX64_Parameter _modelWidth = new FX64_Parameter("width", 2);

		public FX64_Controls.FX64_NumericBox txtDiameter;

		public FX64_Controls.FX64_NumericBox txtDistance;

		public FX64_Controls.FX64_NumericBox txtWidth;

		private Label lblErrors;

		/// <summary>
		/// Filled once in the constructor; the same FX64_Parameter objects are updated in place by
		/// the handlers and by ControlParameters.
		/// </summary>
		private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

		private IContainer components = null;

		public bool bSettingValues
		{
			get
			{
				return _bSettingValues;
			}
			set
			{
				_bSettingValues = value;
			}
		}

		/// <summary>
		/// True while code writes into the boxes, so the TextChanged handlers skip validation and
		/// notification.
		/// </summary>
		private bool _bSettingValues = false;

		public FX64_Biconcave_cyl_Lens()
		{
			bSettingValues = true;
			// Must run first: it creates the boxes and labels that the language, style and value
			// steps below touch.
			InitializeComponent();
			InitializeLanguage();
			SetStyleToControl();
			// A failure here is only logged, leaving the remaining boxes at their designer values
			// of 10000 or 1000.
			try
			{
				_controlParameters.Add(_modelRadius1);
				_controlParameters.Add(_modelRadius2);
				_controlParameters.Add(_modelDistance);
				_controlParameters.Add(_modelDiameter);
				_controlParameters.Add(_modelWidth);
				txtRadius1.Value = _modelRadius1.Value;
				txtRadius2.Value = _modelRadius2.Value;
				txtDiameter.Value = _modelDiameter.Value;
				txtDistance.Value = _modelDistance.Value;
				txtWidth.Value = _modelDistance.Value;
				lblErrors.Text = "";
			}
			catch
			{
				FX64_Utility.Log("Exception in FX64_Biconcave_cyl_Lens > value initialization");
			}
			// Cleared last, so user edits from now on validate and notify.
			bSettingValues = false;
		}

		/// <summary>
		/// Checks only the two radii and the diameter, so edits to distance or width also pass or
		/// fail on these three boxes.
		/// </summary>
		public bool validateNumbers(TextBox lastInput)
		{
			if (!txtRadius1.ValidNumber || !txtRadius2.ValidNumber || !txtDiameter.ValidNumber)
			{
				lblErrors.Text = "one of the input values is not a valid number!";
				return false;
			}
			double value = txtRadius1.Value;
			double value2 = txtRadius2.Value;
			double value3 = txtDiameter.Value;
			// Each radius must exceed half the diameter strictly: with diameter 2, a radius of 1
			// fails because 1 > 1 is false, while 1.01 passes.
			if (!(value > value3 / 2.0) || !(value2 > value3 / 2.0))
			{
				lblErrors.Text = "the radii of curvature must be at least half the lens diameter!";
				// Only the edited box turns red; the branch below resets all three to the normal
				// colour once the values agree again.
				lastInput.ForeColor = Color.Red;
				return false;
			}
			lblErrors.Text = "";
			txtRadius1.ForeColor = FX64_Utility.ForeColor;
			txtRadius2.ForeColor = FX64_Utility.ForeColor;
			txtDiameter.ForeColor = FX64_Utility.ForeColor;
			return true;
		}

		private void txtRadius1_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues && validateNumbers(sender as TextBox))
			{
				_modelRadius1.Value = txtRadius1.Value;
				// With no subscriber the delegate is null, the call throws, and the empty catch
				// swallows it.
				try
				{
					_paramsChanged(txtRadius2);
				}
				catch
				{
				}
			}
		}

		private void txtRadius2_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues && validateNumbers(sender as TextBox))
			{
				_modelRadius2.Value = txtRadius2.Value;
				try
				{
					_paramsChanged(txtRadius2);
				}
				catch
				{
				}
			}
		}

		private void txtDiameter_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues && validateNumbers(sender as TextBox))
			{
				_modelDiameter.Value = txtDiameter.Value;
				try
				{
					_paramsChanged(txtDiameter);
				}
				catch
				{
				}
			}
		}

		private void txtDistance_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues && validateNumbers(sender as TextBox))
			{
				_modelDistance.Value = txtDistance.Value;
				try
				{
					_paramsChanged(txtDistance);
				}
				catch
				{
				}
			}
		}

		private void txtWidth_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues && validateNumbers(sender as TextBox))
			{
				_modelWidth.Value = txtWidth.Value;
				try
				{
					_paramsChanged(txtWidth);
				}
				catch
				{
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<FX64_Parameter> ControlParameters
		{
			get
			{
				// Values are copied straight from the boxes, including ones that failed
				// validation, so callers always receive what is currently shown.
				_modelDistance.Value = txtDistance.Value;
				_modelDiameter.Value = txtDiameter.Value;
				_modelRadius1.Value = txtRadius1.Value;
				_modelRadius2.Value = txtRadius2.Value;
				_modelWidth.Value = txtWidth.Value;
				return _controlParameters;
			}
			set
			{
				_controlParameters = value;
			}
		}

		/// <summary>
		/// Applies the global foreground and light or dark background to the control and its direct
		/// children, then picks the matching lens picture.
		/// </summary>
		public void SetStyleToControl()
		{
			Color foreColor = FX64_Utility.ForeColor;
			FX64_LambdaSpectApplication.eBackColorStyle backColorStyle = FX64_Utility.BackColorStyle;
			ForeColor = foreColor;
			if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
			{
				BackColor = FX64_Utility.DarkBackground;
			}
			else
			{
				BackColor = FX64_Utility.LightBackground;
			}
			foreach (Control control in Controls)
			{
				control.ForeColor = foreColor;
				if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
				{
					control.BackColor = FX64_Utility.DarkBackground;
				}
				else
				{
					control.BackColor = FX64_Utility.LightBackground;
				}
			}
			if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
			{
				BackgroundImage = Properties.Resources.ZylinderLensBiconcave;
			}
			else
			{
				BackgroundImage = Properties.Resources.ZylinderLensBiconcave_Light;
			}
			// Forces a repaint so the new background image and colours appear at once.
			Invalidate();
		}

		/// <summary>
		/// The German branch also sets the error label; the unit in the dimension label comes from
		/// the application's length-unit setting.
		/// </summary>
		public void InitializeLanguage()
		{
			if (FX64_Utility.Language == "Deutsch")
			{
				lblErrors.Text = "Fehler";
				lblDimensions.Text = $"*Maße in {UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit)} / Grad";
			}
			else
			{
				lblDimensions.Text = $"*Dimensions in {UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit)} / degree";
			}
		}

		public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
		{
			add
			{
				// Lock-free add: combine against a snapshot, publish with CompareExchange, and
				// retry if another thread replaced the field in between.
				FX64_Template_ParamsChangedEventHandler paramsChanged = _paramsChanged;
				FX64_Template_ParamsChangedEventHandler paramsChanged2;
				do
				{
					paramsChanged2 = paramsChanged;
					FX64_Template_ParamsChangedEventHandler value2 = (FX64_Template_ParamsChangedEventHandler)Delegate.Combine(paramsChanged2, value);
					// CompareExchange returns the field's prior value; if it differs from the
					// snapshot, the write did not happen and the loop repeats.
					paramsChanged = System.Threading.Interlocked.CompareExchange(ref _paramsChanged, value2, paramsChanged2);
				}
				while ((object)paramsChanged != paramsChanged2);
			}
			remove
			{
				FX64_Template_ParamsChangedEventHandler paramsChanged = _paramsChanged;
				FX64_Template_ParamsChangedEventHandler paramsChanged2;
				do
				{
					paramsChanged2 = paramsChanged;
					FX64_Template_ParamsChangedEventHandler value2 = (FX64_Template_ParamsChangedEventHandler)Delegate.Remove(paramsChanged2, value);
					paramsChanged = System.Threading.Interlocked.CompareExchange(ref _paramsChanged, value2, paramsChanged2);
				}
				while ((object)paramsChanged != paramsChanged2);
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Subscribed on load rather than in the constructor, so the mouse handlers attach only
			// when the control is first shown.
			UserControlMouseUp += FX64_UserControlMouseUp;
			UserControlMouseDown += FX64_UserControlMouseDown;
		}

		/// <summary>
		/// Assumes the sender is a numeric box; records its value as the baseline for the mouse-up
		/// comparison.
		/// </summary>
		private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
		{
			currentVal = (sender as FX64_Controls.FX64_NumericBox).Value;
		}

		private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
		{
			// Listeners are notified only if the value moved and the box accepts its input. This
			// path calls the delegate only when a listener has subscribed.
			if (currentVal != (sender as FX64_Controls.FX64_NumericBox).Value && (sender as FX64_Controls.FX64_NumericBox).validateNumericInput())
			{
				_paramsChanged?.Invoke(sender as Control);
			}
		}

		/// <summary>
		/// Writes defaults into the parameters and boxes without setting bSettingValues.
		/// </summary>
		public void ResetToDefault()
		{
			txtRadius1.Value = (_modelRadius1.Value = 3.0);
			txtRadius2.Value = (_modelRadius2.Value = 3.0);
			txtDiameter.Value = (_modelDiameter.Value = 2.0);
			txtDistance.Value = (_modelDistance.Value = 2.0);
			txtWidth.Value = (_modelDistance.Value = 2.0);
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
		/// Builds the five numeric boxes and two labels, applies layout resources and wires each
		/// box's TextChanged to its handler.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FX64_Biconcave_cyl_Lens));
			txtRadius1 = new FX64_Controls.FX64_NumericBox();
			txtRadius2 = new FX64_Controls.FX64_NumericBox();
			lblDimensions = new Label();
			txtDiameter = new FX64_Controls.FX64_NumericBox();
			txtDistance = new FX64_Controls.FX64_NumericBox();
			lblErrors = new Label();
			txtWidth = new FX64_Controls.FX64_NumericBox();
			SuspendLayout();
			// 
			// txtRadius1
			// 
			txtRadius1.BackColor = Color.FromArgb(68, 68, 68);
			txtRadius1.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(txtRadius1, "txtRadius1");
			txtRadius1.ForeColor = Color.FromArgb(160, 160, 160);
			txtRadius1.IsInteger = false;
			txtRadius1.MaxValue = 0.0;
			txtRadius1.MinValue = 0.0;
			txtRadius1.Name = "txtRadius1";
			txtRadius1.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
			txtRadius1.Precision = 12;
			txtRadius1.StaticColor = false;
			txtRadius1.UseMinMaxValue = false;
			txtRadius1.Value = 10000.0;
			txtRadius1.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			txtRadius1.TextChanged += txtRadius1_TextChanged;
			// 
			// txtRadius2
			// 
			txtRadius2.BackColor = Color.FromArgb(68, 68, 68);
			txtRadius2.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(txtRadius2, "txtRadius2");
			txtRadius2.ForeColor = Color.FromArgb(160, 160, 160);
			txtRadius2.IsInteger = false;
			txtRadius2.MaxValue = 0.0;
			txtRadius2.MinValue = 0.0;
			txtRadius2.Name = "txtRadius2";
			txtRadius2.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
			txtRadius2.Precision = 12;
			txtRadius2.StaticColor = false;
			txtRadius2.UseMinMaxValue = false;
			txtRadius2.Value = 10000.0;
			txtRadius2.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			txtRadius2.TextChanged += txtRadius2_TextChanged;
			// 
			// lblDimensions
			// 
			resources.ApplyResources(lblDimensions, "lblDimensions");
			lblDimensions.BackColor = Color.Transparent;
			lblDimensions.ForeColor = SystemColors.Control;
			lblDimensions.Name = "lblDimensions";
			// 
			// txtDiameter
			// 
			txtDiameter.BackColor = Color.FromArgb(68, 68, 68);
			txtDiameter.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(txtDiameter, "txtDiameter");
			txtDiameter.ForeColor = Color.FromArgb(160, 160, 160);
			txtDiameter.IsInteger = false;
			txtDiameter.MaxValue = 0.0;
			txtDiameter.MinValue = 0.0;
			txtDiameter.Name = "txtDiameter";
			txtDiameter.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
			txtDiameter.Precision = 12;
			txtDiameter.StaticColor = false;
			txtDiameter.UseMinMaxValue = false;
			txtDiameter.Value = 10000.0;
			txtDiameter.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			txtDiameter.TextChanged += txtDiameter_TextChanged;
			// 
			// txtDistance
			// 
			txtDistance.BackColor = Color.FromArgb(68, 68, 68);
			txtDistance.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(txtDistance, "txtDistance");
			txtDistance.ForeColor = Color.FromArgb(160, 160, 160);
			txtDistance.IsInteger = false;
			txtDistance.MaxValue = 0.0;
			txtDistance.MinValue = 0.0;
			txtDistance.Name = "txtDistance";
			txtDistance.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
			txtDistance.Precision = 12;
			txtDistance.StaticColor = false;
			txtDistance.UseMinMaxValue = false;
			txtDistance.Value = 10000.0;
			txtDistance.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			txtDistance.TextChanged += txtDistance_TextChanged;
			// 
			// lblErrors
			// 
			resources.ApplyResources(lblErrors, "lblErrors");
			lblErrors.BackColor = Color.Transparent;
			lblErrors.ForeColor = Color.Red;
			lblErrors.Name = "lblErrors";
			// 
			// txtWidth
			// 
			txtWidth.BackColor = Color.FromArgb(68, 68, 68);
			txtWidth.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(txtWidth, "txtWidth");
			txtWidth.ForeColor = Color.FromArgb(160, 160, 160);
			txtWidth.IsInteger = false;
			txtWidth.MaxValue = 0.0;
			txtWidth.MinValue = 0.0;
			txtWidth.Name = "txtWidth";
			txtWidth.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
			txtWidth.Precision = 12;
			txtWidth.StaticColor = false;
			txtWidth.UseMinMaxValue = false;
			txtWidth.Value = 1000.0;
			txtWidth.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			txtWidth.TextChanged += txtWidth_TextChanged;
			// 
			// FX64_Biconcave_cyl_Lens
			// 
			AutoScaleMode = AutoScaleMode.None;
			BackgroundImage = Properties.Resources.ZylinderLensBiconcave;
			Controls.Add(txtWidth);
			Controls.Add(lblErrors);
			Controls.Add(txtRadius1);
			Controls.Add(txtRadius2);
			Controls.Add(lblDimensions);
			Controls.Add(txtDiameter);
			Controls.Add(txtDistance);
			DoubleBuffered = true;
			resources.ApplyResources(this, "$this");
			Name = "FX64_Biconcave_cyl_Lens";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
