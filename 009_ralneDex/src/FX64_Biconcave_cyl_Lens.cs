/*
 * Provides a WinForms control for editing the parameters of a biconcave cylindrical lens: two
 * radii, distance, diameter and width. Each numeric box feeds a shared FX64_Parameter object, and
 * those objects are collected in the list exposed by ControlParameters. The TextChanged handlers
 * validate the input, copy the value into its parameter and raise ParamsChangedEventHandler. The
 * bSettingValues flag silences those handlers while the constructor loads values. Mouse-down and
 * mouse-up on a box raise the same event only when the value has actually changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.FX64_Controls;
using ralneDex.Symbols;
using ralneDex.Templates;

namespace ralneDex;

[Serializable]
public class FX64_Biconcave_cyl_Lens : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
{
	/// <summary>
	/// While true, every TextChanged handler returns without validating or notifying, so
	/// programmatic value loads stay silent.
	/// </summary>
	private bool _bSettingValues;

	/// <summary>
	/// Holds the value of the numeric box captured at mouse-down, for comparison at mouse-up.
	/// </summary>
	private double currentVal;

	/// <summary>
	/// Each model parameter is added once to _controlParameters in the constructor, so writes
	/// through these fields are visible in that list.
	/// </summary>
	private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3.0);

	private FX64_Parameter _modelRadius2 = new FX64_Parameter("radius2", 3.0);

	private FX64_Parameter _modelDistance = new FX64_Parameter("distance", 2.0);

	private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2.0);

	private FX64_Parameter _modelWidth = new FX64_Parameter("width", 2.0);

	/// <summary>
	/// If the setter replaces this list, later writes through the _model fields no longer reach the
	/// list it returns.
	/// </summary>
	private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

	private IContainer components;

	public FX64_NumericBox txtRadius1;

	public FX64_NumericBox txtRadius2;

	public FX64_NumericBox txtDiameter;

	public FX64_NumericBox txtDistance;

	private Label lblErrors;

	public Label lblDimensions;

	public FX64_NumericBox txtWidth;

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

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public List<FX64_Parameter> ControlParameters
	{
		// Copies the current box values into the model parameters before returning, so callers see
		// what is typed even when validation stopped a handler from doing so.
		get
		{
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

	public FX64_Biconcave_cyl_Lens()
	{
		// Set before InitializeComponent, because the designer code and the value loading below
		// assign box values that could raise TextChanged.
		bSettingValues = true;
		InitializeComponent();
		InitializeLanguage();
		SetStyleToControl();
		try
		{
			// List order is radius1, radius2, distance, diameter, width.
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
			// Clears any text that InitializeLanguage set on the error label.
			lblErrors.Text = "";
		}
		catch (Exception ex)
		{
			FX64_Utility.LogException(ex, ".ctor");
			FX64_Utility.Log("Exception in FX64_Biconcave_cyl_Lens > value initialization");
		}
		// Reset even if the try block threw, so the handlers are active after construction either
		// way.
		bSettingValues = false;
	}

	/// <summary>
	/// Checks only the two radius boxes and the diameter box. Both radii must be strictly greater
	/// than half the diameter. With diameter 2.0 the half is 1.0, so radii 3.0 and 3.0 pass, while
	/// a radius of 1.0 fails. On success all three boxes get the normal colour; on failure only
	/// lastInput turns red.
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
		double num = txtDiameter.Value / 2.0;
		if (value > num && value2 > num)
		{
			lblErrors.Text = "";
			((Control)(object)txtRadius1).ForeColor = FX64_Utility.ForeColor;
			((Control)(object)txtRadius2).ForeColor = FX64_Utility.ForeColor;
			((Control)(object)txtDiameter).ForeColor = FX64_Utility.ForeColor;
			return true;
		}
		lblErrors.Text = "the radii of curvature must be at least half the lens diameter!";
		((Control)(object)lastInput).ForeColor = Color.Red;
		return false;
	}

	private void txtRadius1_TextChanged(object? sender, EventArgs? e)
	{
		// Skipped during loading or when validation fails; otherwise the model is updated and
		// listeners are told. Exceptions from listeners are logged, not rethrown.
		if (!bSettingValues && validateNumbers(sender as TextBox))
		{
			_modelRadius1.Value = txtRadius1.Value;
			try
			{
				ParamsChangedEventHandler.Invoke(txtRadius2);
			}
			catch (Exception exception)
			{
				FX64_Utility.LogException(exception, "txtRadius1_TextChanged");
			}
		}
	}

	private void txtRadius2_TextChanged(object? sender, EventArgs? e)
	{
		if (!bSettingValues && validateNumbers(sender as TextBox))
		{
			_modelRadius2.Value = txtRadius2.Value;
			try
			{
				ParamsChangedEventHandler.Invoke(txtRadius2);
			}
			catch (Exception exception)
			{
				FX64_Utility.LogException(exception, "txtRadius2_TextChanged");
			}
		}
	}

	private void txtDiameter_TextChanged(object? sender, EventArgs? e)
	{
		if (!bSettingValues && validateNumbers(sender as TextBox))
		{
			_modelDiameter.Value = txtDiameter.Value;
			try
			{
				ParamsChangedEventHandler.Invoke(txtDiameter);
			}
			catch (Exception exception)
			{
				FX64_Utility.LogException(exception, "txtDiameter_TextChanged");
			}
		}
	}

	private void txtDistance_TextChanged(object? sender, EventArgs? e)
	{
		if (!bSettingValues && validateNumbers(sender as TextBox))
		{
			_modelDistance.Value = txtDistance.Value;
			try
			{
				ParamsChangedEventHandler.Invoke(txtDistance);
			}
			catch (Exception exception)
			{
				FX64_Utility.LogException(exception, "txtDistance_TextChanged");
			}
		}
	}

	private void txtWidth_TextChanged(object? sender, EventArgs? e)
	{
		if (!bSettingValues && validateNumbers(sender as TextBox))
		{
			_modelWidth.Value = txtWidth.Value;
			try
			{
				ParamsChangedEventHandler.Invoke(txtWidth);
			}
			catch (Exception exception)
			{
				FX64_Utility.LogException(exception, "txtWidth_TextChanged");
			}
		}
	}

	/// <summary>
	/// Applies the global fore colour and the dark or light background to this control and to its
	/// direct children only, then picks the matching lens picture. Invalidate forces a repaint with
	/// the new colours.
	/// </summary>
	public void SetStyleToControl()
	{
		Color foreColor = FX64_Utility.ForeColor;
		FX64_LambdaSpectApplication.eBackColorStyle backColorStyle = FX64_Utility.BackColorStyle;
		((Control)this).ForeColor = foreColor;
		if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
		{
			((Control)(object)this).BackColor = FX64_Utility.DarkBackground;
		}
		else
		{
			((Control)(object)this).BackColor = FX64_Utility.LightBackground;
		}
		foreach (Control current in Controls)
		{
			current.ForeColor = foreColor;
			if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
			{
				current.BackColor = FX64_Utility.DarkBackground;
			}
			else
			{
				current.BackColor = FX64_Utility.LightBackground;
			}
		}
		if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
		{
			((Control)this).BackgroundImage = (Image)LensPictures.Get("ZylinderLensBiconcave");
		}
		else
		{
			((Control)this).BackgroundImage = (Image)LensPictures.Get("ZylinderLensBiconcave_Light");
		}
		((Control)this).Invalidate();
	}

	public void InitializeLanguage()
	{
		// German texts are literal; other languages go through Lang.Tr, with the short length-unit
		// name substituted for {0}.
		if (FX64_Utility.Language == "Deutsch")
		{
			((Control)(object)lblErrors).Text = "Fehler";
			string unitName = UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit);
			((Control)(object)lblDimensions).Text = string.Format("*Maße in {0} / Grad", unitName);
		}
		else
		{
			((Control)(object)lblDimensions).Text = string.Format(Lang.Tr("*Dimensions in {0} / degree"), UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
		}
	}

	public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

	/// <summary>
	/// Subscribes to the base class's mouse events once the control loads.
	/// </summary>
	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		UserControlMouseUp += FX64_UserControlMouseUp;
		UserControlMouseDown += FX64_UserControlMouseDown;
	}

	private void FX64_UserControlMouseDown(object? sender, MouseEventArgs args)
	{
		currentVal = (sender as FX64_NumericBox).Value;
	}

	private void FX64_UserControlMouseUp(object? sender, MouseEventArgs args)
	{
		// Notifies only if the value differs from the one captured at mouse-down and the box
		// accepts its input.
		if (currentVal != (sender as FX64_NumericBox).Value && (sender as FX64_NumericBox).validateNumericInput())
		{
			ParamsChangedEventHandler?.Invoke(sender as Control);
		}
	}

	/// <summary>
	/// Writes default values (radii 3.0, diameter and distance 2.0) into both the boxes and the
	/// model parameters.
	/// </summary>
	public void ResetToDefault()
	{
		txtRadius1.Value = 3.0;
		_modelRadius1.Value = 3.0;
		txtRadius2.Value = 3.0;
		_modelRadius2.Value = 3.0;
		txtDiameter.Value = 2.0;
		_modelDiameter.Value = 2.0;
		txtDistance.Value = 2.0;
		_modelDistance.Value = 2.0;
		txtWidth.Value = 2.0;
		_modelDistance.Value = 2.0;
	}

	protected override void Dispose(bool disposing)
	{
		// Disposes the designer components container only on an explicit dispose.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer layout: creates the boxes and labels, takes their positions and sizes from
	/// resources, restricts each box to positive non-zero values without min/max limits, wires the
	/// TextChanged handlers and adds everything to Controls. The Value set here is replaced by the
	/// constructor.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FX64_Biconcave_cyl_Lens));
		txtRadius1 = new FX64_NumericBox();
		txtRadius2 = new FX64_NumericBox();
		lblDimensions = new Label();
		txtDiameter = new FX64_NumericBox();
		txtDistance = new FX64_NumericBox();
		lblErrors = new Label();
		txtWidth = new FX64_NumericBox();
		((Control)this).SuspendLayout();
		((Control)txtRadius1).BackColor = Color.FromArgb(68, 68, 68);
		((TextBoxBase)txtRadius1).BorderStyle = BorderStyle.FixedSingle;
		componentResourceManager.ApplyResources(txtRadius1, "txtRadius1");
		((Control)txtRadius1).ForeColor = Color.FromArgb(160, 160, 160);
		txtRadius1.IsInteger = false;
		txtRadius1.MaxValue = 0.0;
		txtRadius1.MinValue = 0.0;
		((Control)txtRadius1).Name = "txtRadius1";
		txtRadius1.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
		txtRadius1.Precision = 12;
		txtRadius1.StaticColor = false;
		txtRadius1.UseMinMaxValue = false;
		txtRadius1.Value = 10000.0;
		txtRadius1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
		((Control)txtRadius1).TextChanged += new EventHandler(txtRadius1_TextChanged);
		((Control)txtRadius2).BackColor = Color.FromArgb(68, 68, 68);
		((TextBoxBase)txtRadius2).BorderStyle = BorderStyle.FixedSingle;
		componentResourceManager.ApplyResources(txtRadius2, "txtRadius2");
		((Control)txtRadius2).ForeColor = Color.FromArgb(160, 160, 160);
		txtRadius2.IsInteger = false;
		txtRadius2.MaxValue = 0.0;
		txtRadius2.MinValue = 0.0;
		((Control)txtRadius2).Name = "txtRadius2";
		txtRadius2.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
		txtRadius2.Precision = 12;
		txtRadius2.StaticColor = false;
		txtRadius2.UseMinMaxValue = false;
		txtRadius2.Value = 10000.0;
		txtRadius2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
		((Control)txtRadius2).TextChanged += new EventHandler(txtRadius2_TextChanged);
		componentResourceManager.ApplyResources(lblDimensions, "lblDimensions");
		((Control)lblDimensions).BackColor = Color.Transparent;
		((Control)lblDimensions).ForeColor = SystemColors.Control;
		((Control)lblDimensions).Name = "lblDimensions";
		((Control)txtDiameter).BackColor = Color.FromArgb(68, 68, 68);
		((TextBoxBase)txtDiameter).BorderStyle = BorderStyle.FixedSingle;
		componentResourceManager.ApplyResources(txtDiameter, "txtDiameter");
		((Control)txtDiameter).ForeColor = Color.FromArgb(160, 160, 160);
		txtDiameter.IsInteger = false;
		txtDiameter.MaxValue = 0.0;
		txtDiameter.MinValue = 0.0;
		((Control)txtDiameter).Name = "txtDiameter";
		txtDiameter.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
		txtDiameter.Precision = 12;
		txtDiameter.StaticColor = false;
		txtDiameter.UseMinMaxValue = false;
		txtDiameter.Value = 10000.0;
		txtDiameter.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
		((Control)txtDiameter).TextChanged += new EventHandler(txtDiameter_TextChanged);
		((Control)txtDistance).BackColor = Color.FromArgb(68, 68, 68);
		((TextBoxBase)txtDistance).BorderStyle = BorderStyle.FixedSingle;
		componentResourceManager.ApplyResources(txtDistance, "txtDistance");
		((Control)txtDistance).ForeColor = Color.FromArgb(160, 160, 160);
		txtDistance.IsInteger = false;
		txtDistance.MaxValue = 0.0;
		txtDistance.MinValue = 0.0;
		((Control)txtDistance).Name = "txtDistance";
		txtDistance.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
		txtDistance.Precision = 12;
		txtDistance.StaticColor = false;
		txtDistance.UseMinMaxValue = false;
		txtDistance.Value = 10000.0;
		txtDistance.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
		((Control)txtDistance).TextChanged += new EventHandler(txtDistance_TextChanged);
		componentResourceManager.ApplyResources(lblErrors, "lblErrors");
		((Control)lblErrors).BackColor = Color.Transparent;
		((Control)lblErrors).ForeColor = Color.Red;
		((Control)lblErrors).Name = "lblErrors";
		((Control)txtWidth).BackColor = Color.FromArgb(68, 68, 68);
		((TextBoxBase)txtWidth).BorderStyle = BorderStyle.FixedSingle;
		componentResourceManager.ApplyResources(txtWidth, "txtWidth");
		((Control)txtWidth).ForeColor = Color.FromArgb(160, 160, 160);
		txtWidth.IsInteger = false;
		txtWidth.MaxValue = 0.0;
		txtWidth.MinValue = 0.0;
		((Control)txtWidth).Name = "txtWidth";
		txtWidth.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
		txtWidth.Precision = 12;
		txtWidth.StaticColor = false;
		txtWidth.UseMinMaxValue = false;
		txtWidth.Value = 1000.0;
		txtWidth.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
		((Control)txtWidth).TextChanged += new EventHandler(txtWidth_TextChanged);
		((ContainerControl)this).AutoScaleMode = AutoScaleMode.None;
		((Control)(object)this).BackgroundImage = (Image)Properties.Resources.ZylinderLensBiconcave;
		((Control)(object)this).Controls.Add(txtWidth);
		((Control)(object)this).Controls.Add(lblErrors);
		((Control)(object)this).Controls.Add(txtRadius1);
		((Control)(object)this).Controls.Add(txtRadius2);
		((Control)(object)this).Controls.Add(lblDimensions);
		((Control)(object)this).Controls.Add(txtDiameter);
		((Control)(object)this).Controls.Add(txtDistance);
		DoubleBuffered = true;
		componentResourceManager.ApplyResources(this, "$this");
		((Control)this).Name = "FX64_Biconcave_cyl_Lens";
		((Control)this).ResumeLayout(false);
		((Control)this).PerformLayout();
	}
}
