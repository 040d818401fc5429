/*
 * Edits the diameter and distance of a round source through two numeric boxes, keeping each in an
 * FX64_Parameter inside one list. A validated text change copies the box value into its parameter
 * and raises ParamsChangedEventHandler. A mouse press and release raises the same event only if
 * the value changed in between. bSettingValues mutes the text handlers during construction, and
 * ControlParameters re-reads both boxes before returning the list.
 */
using ralneDex.FX64_Controls;
using ralneDex.Properties;
using ralneDex.Templates;
using System.ComponentModel;

#nullable disable
namespace ralneDex;

[Serializable]
public class FX64_LightSourceTemplate_Round : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
{
    /// <summary>
    /// Set while code writes box values, so the TextChanged handlers do nothing.
    /// </summary>
    private bool _bSettingValues;

    /// <summary>
    /// Diameter starts at 0.1 and distance at 0.025. The constructor copies both into the boxes.
    /// </summary>
    private readonly FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 0.1);

    private readonly FX64_Parameter _modelDistance = new FX64_Parameter("distance", 0.025);

    /// <summary>
    /// Box value stored on mouse down for the comparison on mouse up.
    /// </summary>
    private double currentVal;

    /// <summary>
    /// Filled in distance, diameter order by the constructor. ControlParameters hands out this same
    /// list.
    /// </summary>
    private List<FX64_Parameter> _controlParameters = [];

    private System.ComponentModel.IContainer components;

    public FX64_NumericBox txtDiameter;

    public FX64_NumericBox txtDistance;

    public Label lblDimensions;

    public bool bSettingValues
    {
        get { return this._bSettingValues; }
        set { this._bSettingValues = value; }
    }

    public FX64_LightSourceTemplate_Round()
    {
        // Must be set before InitializeComponent wires the TextChanged handlers, or the Value
        // writes below would raise the change event during construction.
        bSettingValues = true;
        this.InitializeComponent();
        this.InitializeLanguage();
        this.SetStyleToControl();
        try
        {
            _controlParameters.Add(_modelDistance);
            _controlParameters.Add(_modelDiameter);
            txtDiameter.Value = _modelDiameter.Value;
            txtDistance.Value = _modelDistance.Value;
        }
        catch (Exception e)
        {
            FX64_Utility.LogException(e);
            FX64_Utility.Log("Exception in FX64_RoundMirror > value initialization");
        }
        bSettingValues = false;
    }

    private void txtDiameter_TextChanged(object sender, EventArgs e)
    {
        if (!bSettingValues)
        {
            // Only a value that passes validation reaches the model. Otherwise, the parameter
            // keeps its last valid value.
            if (FX64_Utility.validateNumericInput(txtDiameter, FX64_Utility.ForeColor))
            {
                _modelDiameter.Value = txtDiameter.Value;
                try
                {
                    // Invoked inside try, so an exception here is logged while the model keeps the
                    // new value.
                    ParamsChangedEventHandler(txtDiameter);
                }
                catch (Exception e2)
                {
                    FX64_Utility.LogException(e2);
                }
            }
        }
    }

    private void txtDistance_TextChanged(object sender, EventArgs e)
    {
        if (!bSettingValues)
        {
            if (FX64_Utility.validateNumericInput(txtDistance, FX64_Utility.ForeColor))
            {
                _modelDistance.Value = txtDistance.Value;
                try
                {
                    ParamsChangedEventHandler(txtDistance);
                }
                catch (Exception e2)
                {
                    FX64_Utility.LogException(e2);
                }
            }
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<FX64_Parameter> ControlParameters
    {
        get
        {
            // Syncs the models from the boxes, covering mouse edits, which change only the box.
            _modelDistance.Value = txtDistance.Value;
            _modelDiameter.Value = txtDiameter.Value;
            return _controlParameters;
        }
        set { _controlParameters = value; }
    }

    public void SetStyleToControl()
    {

        var color = FX64_Utility.ForeColor;
        var back = FX64_Utility.BackColorStyle;
        ForeColor = color;
        if (back == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
        {
            BackColor = FX64_Utility.DarkBackground;
        }
        else
        {
            BackColor = FX64_Utility.LightBackground;
        }
        // Applies the same fore and back colours to every direct child.
        foreach (Control c in Controls)
        {
            c.ForeColor = color;
            if (back == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
            {
                c.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                c.BackColor = FX64_Utility.LightBackground;
            }
        }
        if (back == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
        {
            BackgroundImage = Symbols.LensPictures.Plain("GlassPlate");
        }
        else
        {
            BackgroundImage = Symbols.LensPictures.Plain("GlassPlate_Light");
        }
        // Repaints so the style change becomes visible.
        base.Invalidate();
    }

    public void InitializeLanguage()
    {
        if (FX64_Utility.Language == "Deutsch")
        {
            // German text is built directly. Other languages use Lang.Tr with the short length
            // unit in {0}.
            lblDimensions.Text = $"*Maße in {UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit)} / Grad";
        }
        else
        {
            lblDimensions.Text = string.Format(Lang.Tr("*Dimensions in {0} / degree"), UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
        }

    }

    public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        this.UserControlMouseUp += FX64_UserControlMouseUp;
        this.UserControlMouseDown += FX64_UserControlMouseDown;
    }
    private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
    {
        // Sender is cast to FX64_NumericBox, so the event must come from a box.
        currentVal = (sender as FX64_NumericBox).Value;
    }

    private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
    {
        //if the number has been changed try to parse the input and call the params changed event
        if (currentVal != (sender as FX64_NumericBox).Value)
        {
            // Example: a box pressed at 0.1 and released at 0.3 raises the event once 0.3
            // validates. An unchanged value raises nothing, and the models are left to the
            // ControlParameters getter.
            if ((sender as FX64_NumericBox).validateNumericInput())
            {
                ParamsChangedEventHandler?.Invoke(sender as Control);
            }
        }
    }

    public void ResetToDefault()
    {
        // Diameter resets to 2 and distance to 0.025, each written to the model and then to its
        // box. bSettingValues is not raised, so the normal TextChanged path runs.
        txtDiameter.Value = _modelDiameter.Value = 2;
        txtDistance.Value = _modelDistance.Value = 0.025;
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
    /// Creates the label and two PositiveNonZero boxes and wires their TextChanged handlers. The
    /// starting text 100.00 is overwritten by the constructor.
    /// </summary>
    private void InitializeComponent()
    {
        lblDimensions = new Label();
        txtDiameter = new FX64_NumericBox();
        txtDistance = new FX64_NumericBox();
        SuspendLayout();
        // 
        // lblDimensions
        // 
        lblDimensions.AutoSize = true;
        lblDimensions.BackColor = Color.Transparent;
        lblDimensions.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        lblDimensions.ForeColor = SystemColors.Control;
        lblDimensions.Location = new Point(130, 0);
        lblDimensions.Margin = new Padding(2, 0, 2, 0);
        lblDimensions.Name = "lblDimensions";
        lblDimensions.Size = new Size(130, 12);
        lblDimensions.TabIndex = 21;
        lblDimensions.Text = "*Dimensions in cm / degrees";
        // 
        // txtDiameter
        // 
        txtDiameter.BackColor = Color.FromArgb(68, 68, 68);
        txtDiameter.BorderStyle = BorderStyle.FixedSingle;
        txtDiameter.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        txtDiameter.ForeColor = SystemColors.Control;
        txtDiameter.IsInteger = false;
        txtDiameter.Location = new Point(268, 110);
        txtDiameter.Margin = new Padding(2, 3, 2, 3);
        txtDiameter.MaxValue = 0D;
        txtDiameter.MinValue = 0D;
        txtDiameter.Name = "txtDiameter";
        txtDiameter.Size = new Size(40, 19);
        txtDiameter.StaticColor = false;
        txtDiameter.TabIndex = 23;
        txtDiameter.Text = "100.00";
        txtDiameter.TextAlign = HorizontalAlignment.Center;
        txtDiameter.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
        txtDiameter.TextChanged += txtDiameter_TextChanged;
        // 
        // txtDistance
        // 
        txtDistance.BackColor = Color.FromArgb(68, 68, 68);
        txtDistance.BorderStyle = BorderStyle.FixedSingle;
        txtDistance.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        txtDistance.ForeColor = SystemColors.Control;
        txtDistance.IsInteger = false;
        txtDistance.Location = new Point(38, 13);
        txtDistance.Margin = new Padding(2, 3, 2, 3);
        txtDistance.MaxValue = 0D;
        txtDistance.MinValue = 0D;
        txtDistance.Name = "txtDistance";
        txtDistance.Size = new Size(40, 19);
        txtDistance.StaticColor = false;
        txtDistance.TabIndex = 22;
        txtDistance.Text = "100.00";
        txtDistance.TextAlign = HorizontalAlignment.Center;
        txtDistance.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
        txtDistance.TextChanged += txtDistance_TextChanged;
        // 
        // FX64_LightSourceTemplate_Round
        // 
        AutoScaleMode = AutoScaleMode.None;
        BackgroundImage = Resources.GlassPlate;
        Controls.Add(lblDimensions);
        Controls.Add(txtDiameter);
        Controls.Add(txtDistance);
        DoubleBuffered = true;
        Font = new Font("Calibri", 8.25F);
        Margin = new Padding(2, 3, 2, 3);
        MaximumSize = new Size(396, 220);
        Name = "FX64_LightSourceTemplate_Round";
        Size = new Size(396, 220);
        ResumeLayout(false);
        PerformLayout();
    }

}
