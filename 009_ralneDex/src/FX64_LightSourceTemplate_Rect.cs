/*
 * Edits the three dimensions of a rectangular source (depth, width and height) through numeric
 * boxes, and keeps each one in an FX64_Parameter inside one list. Typing in a box validates it,
 * copies its value into the matching parameter and raises ParamsChangedEventHandler. A mouse press
 * and release on a box raises the same event, but only when the value changed between them. The
 * bSettingValues flag mutes the text handlers while the constructor fills the boxes, and
 * ControlParameters re-reads every box before returning the list.
 */
using ralneDex.FX64_Controls;
using ralneDex.Properties;
using ralneDex.Templates;
using System.ComponentModel;

#nullable disable
namespace ralneDex;

[Serializable]
public class FX64_LightSourceTemplate_Rect : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
{
    /// <summary>
    /// Set while code writes values into the boxes, so the TextChanged handlers skip validation and
    /// event raising.
    /// </summary>
    private bool _bSettingValues;

    /// <summary>
    /// Depth, width and height start at 0.025, 0.1 and 0.1. The constructor writes these into the
    /// boxes, replacing the designer text.
    /// </summary>
    private readonly FX64_Parameter _modelDepth = new FX64_Parameter("depth", 0.025);

    private readonly FX64_Parameter _modelWidth = new FX64_Parameter("width", 0.1);

    private readonly FX64_Parameter _modelHeight = new FX64_Parameter("height", 0.1);

    /// <summary>
    /// Box value captured on mouse down and compared on mouse up.
    /// </summary>
    private double currentVal;

    /// <summary>
    /// Filled by the constructor in depth, width, height order. ControlParameters returns this same
    /// list object.
    /// </summary>
    private List<FX64_Parameter> _controlParameters = [];

    private System.ComponentModel.IContainer components;

    public FX64_NumericBox txtDepth;

    public Label lblDimensions;

    public FX64_NumericBox txtWidth;

    public FX64_NumericBox txtHeight;

    public bool bSettingValues
    {
        get { return this._bSettingValues; }
        set { this._bSettingValues = value; }
    }

    public FX64_LightSourceTemplate_Rect()
    {
        // Raised before InitializeComponent, because that method wires the TextChanged handlers
        // and the Value writes below would otherwise raise ParamsChangedEventHandler during
        // construction.
        bSettingValues = true;
        this.InitializeComponent();
        this.InitializeLanguage();
        this.SetStyleToControl();
        try
        {
            _controlParameters.Add(_modelDepth);
            _controlParameters.Add(_modelWidth);
            _controlParameters.Add(_modelHeight);
            txtWidth.Value = _modelWidth.Value;
            txtHeight.Value = _modelHeight.Value;
            txtDepth.Value = _modelDepth.Value;

        }
        catch (Exception e)
        {
            FX64_Utility.LogException(e);
            FX64_Utility.Log("Exception in FX64_Square > value initialization");
        }
        bSettingValues = false;
    }

    private void txtDepth_TextChanged(object sender, EventArgs e)
    {
        if (!bSettingValues)
        {
            // Only a value that passes validation reaches the model. After a failed check, the
            // parameter keeps its last valid value.
            if (FX64_Utility.validateNumericInput(txtDepth, FX64_Utility.ForeColor))
            {
                _modelDepth.Value = txtDepth.Value;
                try
                {
                    // Invoked directly inside try, so an exception here is logged and the new
                    // value stays in the model.
                    ParamsChangedEventHandler(txtDepth);
                }
                catch (Exception e2)
                {
                    FX64_Utility.LogException(e2);
                }
            }
        }
    }

    private void txtWidth_TextChanged(object sender, EventArgs e)
    {
        if (!bSettingValues)
        {
            if (FX64_Utility.validateNumericInput(txtWidth, FX64_Utility.ForeColor))
            {
                _modelWidth.Value = txtWidth.Value;
                try
                {
                    ParamsChangedEventHandler(txtWidth);
                }
                catch (Exception e2)
                {
                    FX64_Utility.LogException(e2);
                }
            }
        }
    }

    private void txtHeight_TextChanged(object sender, EventArgs e)
    {
        if (!bSettingValues)
        {
            if (FX64_Utility.validateNumericInput(txtHeight, FX64_Utility.ForeColor))
            {
                _modelHeight.Value = txtHeight.Value;
                try
                {
                    ParamsChangedEventHandler(txtHeight);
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
            // Refreshes the models from the boxes first, so callers get current values even after
            // mouse edits, which do not write the models.
            _modelDepth.Value = txtDepth.Value;
            _modelHeight.Value = txtHeight.Value;
            _modelWidth.Value = txtWidth.Value;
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
        // Every direct child, the label included, gets the same fore and back colours as the
        // control itself.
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
            BackgroundImage = Symbols.LensPictures.Plain("Absorber");
        }
        else
        {
            BackgroundImage = Symbols.LensPictures.Plain("Absorber_Light");
        }
        // Forces a repaint so the new colours and background image show.
        base.Invalidate();
    }

    public void InitializeLanguage()
    {
        if (FX64_Utility.Language == "Deutsch")
        {
            // German text is built directly. Other languages go through Lang.Tr, with the short
            // length unit filled into {0}.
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
        // Both mouse handlers cast sender to FX64_NumericBox, so these events must come with a box
        // as sender.
        currentVal = (sender as FX64_NumericBox).Value;
    }

    private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
    {
        //if the number has been changed try to parse the input and call the params changed event
        if (currentVal != (sender as FX64_NumericBox).Value)
        {
            // Example: pressing at 0.1 and releasing at 0.2 raises the event if 0.2 validates,
            // while releasing at 0.1 raises nothing. The models are not written here.
            if ((sender as FX64_NumericBox).validateNumericInput())
            {
                ParamsChangedEventHandler?.Invoke(sender as Control);
            }
        }
    }

    public void ResetToDefault()
    {
        // Sets width and height to 2 and depth to 0.025, writing each to the model and then to its
        // box. bSettingValues stays false, so any TextChanged the boxes raise runs the normal
        // handlers.
        txtWidth.Value = _modelWidth.Value = 2;
        txtHeight.Value = _modelHeight.Value = 2;
        txtDepth.Value = _modelDepth.Value = 0.025;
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
    /// Creates the label and three PositiveNonZero boxes and wires each box's TextChanged to its
    /// handler. The starting text 100.00 is overwritten by the constructor.
    /// </summary>
    private void InitializeComponent()
    {
        lblDimensions = new Label();
        txtDepth = new FX64_NumericBox();
        txtWidth = new FX64_NumericBox();
        txtHeight = new FX64_NumericBox();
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
        // txtDepth
        // 
        txtDepth.BackColor = Color.FromArgb(68, 68, 68);
        txtDepth.BorderStyle = BorderStyle.FixedSingle;
        txtDepth.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        txtDepth.ForeColor = SystemColors.Control;
        txtDepth.IsInteger = false;
        txtDepth.Location = new Point(10, 27);
        txtDepth.Margin = new Padding(2, 3, 2, 3);
        txtDepth.MaxValue = 0D;
        txtDepth.MinValue = 0D;
        txtDepth.Name = "txtDepth";
        txtDepth.Size = new Size(40, 19);
        txtDepth.StaticColor = false;
        txtDepth.TabIndex = 1;
        txtDepth.Text = "100.00";
        txtDepth.TextAlign = HorizontalAlignment.Center;
        txtDepth.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
        txtDepth.TextChanged += txtDepth_TextChanged;
        // 
        // txtWidth
        // 
        txtWidth.BackColor = Color.FromArgb(68, 68, 68);
        txtWidth.BorderStyle = BorderStyle.FixedSingle;
        txtWidth.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        txtWidth.ForeColor = SystemColors.Control;
        txtWidth.IsInteger = false;
        txtWidth.Location = new Point(237, 27);
        txtWidth.Margin = new Padding(2, 3, 2, 3);
        txtWidth.MaxValue = 0D;
        txtWidth.MinValue = 0D;
        txtWidth.Name = "txtWidth";
        txtWidth.Size = new Size(40, 19);
        txtWidth.StaticColor = false;
        txtWidth.TabIndex = 2;
        txtWidth.Text = "100.00";
        txtWidth.TextAlign = HorizontalAlignment.Center;
        txtWidth.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
        txtWidth.TextChanged += txtWidth_TextChanged;
        // 
        // txtHeight
        // 
        txtHeight.BackColor = Color.FromArgb(68, 68, 68);
        txtHeight.BorderStyle = BorderStyle.FixedSingle;
        txtHeight.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        txtHeight.ForeColor = SystemColors.Control;
        txtHeight.IsInteger = false;
        txtHeight.Location = new Point(343, 114);
        txtHeight.Margin = new Padding(2, 3, 2, 3);
        txtHeight.MaxValue = 0D;
        txtHeight.MinValue = 0D;
        txtHeight.Name = "txtHeight";
        txtHeight.Size = new Size(40, 19);
        txtHeight.StaticColor = false;
        txtHeight.TabIndex = 3;
        txtHeight.Text = "100.00";
        txtHeight.TextAlign = HorizontalAlignment.Center;
        txtHeight.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
        txtHeight.TextChanged += txtHeight_TextChanged;
        // 
        // FX64_LightSourceTemplate_Rect
        // 
        AutoScaleMode = AutoScaleMode.None;
        BackgroundImage = Resources.GlasPlate;
        Controls.Add(txtHeight);
        Controls.Add(txtWidth);
        Controls.Add(lblDimensions);
        Controls.Add(txtDepth);
        DoubleBuffered = true;
        Font = new Font("Calibri", 8.25F);
        Margin = new Padding(2, 3, 2, 3);
        MaximumSize = new Size(396, 220);
        Name = "FX64_LightSourceTemplate_Rect";
        Size = new Size(396, 220);
        ResumeLayout(false);
        PerformLayout();
    }
}
