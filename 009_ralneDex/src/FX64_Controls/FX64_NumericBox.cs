/*
 * Holds a number in a text box, checks typed text against configurable rules, and lets the user
 * drag the value by holding Alt and the left mouse button while moving sideways. For Length
 * parameters the stored Value is in centimeters, while the text shows the length unit from the
 * application's general settings. The Value setter only writes Text; OnTextChanged parses that
 * text back, converts it and stores it, and raises TextChanged only when the stored number
 * changes. validateNumericInput applies the rules and colors the text red when they fail.
 * OnMouseDown records where a drag starts, OnMouseMove computes each new value and OnMouseUp
 * restores the cursor. Text changes run with FX64_Utility.IgnoreSelectSetEvents set and put back
 * the Inventor selection if it was cleared.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ralneDex.Classes.Interfaces;
using Microsoft.VisualBasic;

namespace ralneDex.FX64_Controls;

public class FX64_NumericBox : TextBox, FX64_IStaticColor
{
    private ParameterTypeEnum _parameterType;

    /// <summary>
    /// Decides whether Value, text parsing and drag fallbacks go through the
    /// centimeter-to-display-unit conversion (Length) or use the number as typed (Other).
    /// </summary>
    public ParameterTypeEnum ParameterType
    {
        get => this._parameterType;
        set => this._parameterType = value;
    }
    public enum ParameterTypeEnum
    {
        Length,
        Other
    }

    /// <summary>
    /// The getter returns the last value accepted by OnTextChanged, in centimeters for Length; the
    /// setter writes only Text, so dValue changes only if that text passes validateNumericInput.
    /// </summary>
    public double Value
    {
        get => this.dValue;
        set
        {
            if (this._parameterType == ParameterTypeEnum.Length)
            {
                try
                {
                    this.Text = UnitsOfMeasure.ConvertUnit(value, UnitsOfMeasure.LengthUnit.Centimeter, FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit).ToString();
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    this.Text = value.ToString();
                }
            }
            else
            {
                this.Text = value.ToString();
            }
        }
    }


    /// <summary>
    /// Last accepted value: centimeters for Length, otherwise the number as typed.
    /// </summary>
    private double dValue;
    private int iStartLeft;
    /// <summary>
    /// 0 selects integer drag steps; any other value (set to 2) selects fine steps of 0.002 per
    /// pixel.
    /// </summary>
    private int iExponent;
    private bool _isInteger;
    /// <summary>
    /// Both bounds are compared with the number as displayed, not with the stored centimeter value,
    /// in validation and in drag clamping.
    /// </summary>
    private double minValue;
    private double maxValue;
    private double newValue;
    /// <summary>
    /// Display-unit number parsed at mouse-down; newValue, modifier and increment are scratch
    /// values for the current drag step.
    /// </summary>
    private double startvalue;
    private double modifier;
    private double increment;


    /// <summary>
    /// With StaticColor set, the base handler is skipped, so ForeColorChanged is not raised,
    /// although validateNumericInput still assigns ForeColor.
    /// </summary>
    protected override void OnForeColorChanged(EventArgs e)
    {
        if (this.bStaticColors)
        {
            return;
        }

        base.OnForeColorChanged(e);
    }

    protected override void OnBackColorChanged(EventArgs e)
    {
        if (this.bStaticColors)
        {
            return;
        }

        base.OnBackColorChanged(e);
    }

    /// <summary>
    /// Digits kept by the rounding in OnTextChanged and by fine drag steps; Math.Round accepts only
    /// 0 to 15 digits and throws outside that range.
    /// </summary>
    private int precision = 12;

    [CategoryAttribute("Data"), DescriptionAttribute("Display precision for decimal digits")]
    public int Precision
    {
        get => this.precision;
        set => this.precision = value;
    }

    private bool bStaticColors;
    [CategoryAttribute("Data"), DescriptionAttribute("Will keep designer settings - overwriting not allowed")]
    public bool StaticColor
    {
        get => this.bStaticColors;
        set => this.bStaticColors = value;
    }

    /// <summary>
    /// When true, validation rejects values outside MinValue..MaxValue and dragging clamps to them.
    /// </summary>
    private bool bUseMinMaxValue;
    [CategoryAttribute("Data"), DescriptionAttribute("If set to false, the Minimum and Maximum Values are ignored")]
    public bool UseMinMaxValue
    {
        get => this.bUseMinMaxValue;
        set => this.bUseMinMaxValue = value;
    }


    [CategoryAttribute("Data"), DescriptionAttribute("Set Minimum Value - negative values allowed")]
    public double MinValue
    {
        get => this.minValue;
        set => this.minValue = value;
    }

    [CategoryAttribute("Data"), DescriptionAttribute("Set Maximum Value")]
    public double MaxValue
    {
        get => this.maxValue;
        set => this.maxValue = value;
    }


    [CategoryAttribute("Data"), DescriptionAttribute("Input Number must me an Integer")]
    public bool IsInteger
    {
        get => this._isInteger;
        set => this._isInteger = value;
    }

    public enum NumberValidationEnum
    {
        AnyNumber = 0,
        PositiveOrZero = 1,
        PositiveNonZero = 2,
        NegativeOrZero = 3,
        NegativeNonZero = 4,
        AnyNonZero = 5,
        PercentValue = 6
    }

    private NumberValidationEnum _valueRestriction = NumberValidationEnum.AnyNumber;

    [CategoryAttribute("Data"), DescriptionAttribute("limit input numbers to specific valuation")]
    public NumberValidationEnum ValueRestriction
    {
        get => this._valueRestriction;
        set => this._valueRestriction = value;
    }


    /// <summary>
    /// Reading this property runs the full validation, which also sets ForeColor to red or to the
    /// default color.
    /// </summary>
    [CategoryAttribute("Data"), DescriptionAttribute("Read Only bool - true if current text/value matches the specified criteria")]
    public bool ValidNumber => this.validateNumericInput();


    protected override void InitLayout()
    {
        base.InitLayout();
        // Centers the text after base layout, replacing whatever alignment the designer set.
        base.TextAlign = HorizontalAlignment.Center;
    }


    protected override void OnMouseMove(MouseEventArgs e)
    {
        // The value is recomputed only when the horizontal offset from the mouse-down point is a
        // multiple of 5 pixels, including 0.
        if ((e.X - this.iStartLeft) % 5 != 0)
        {
            return;
        }

        if (FX64_Utility.IsNumeric(this.Text))
        {
            selStart = this.SelectionStart;
            selLength = this.SelectionLength;
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if ((Control.ModifierKeys & Keys.Alt) == 0)
            {
                return;
            }

            // Integer steps scale with the start magnitude: a start of 100 gives a modifier of 2,
            // so a 10-pixel offset gives 120; a start of 0 uses 0.1, so a 5-pixel offset gives
            // 0.5, which is raised to 1.
            if (this.iExponent == 0)
            {
                modifier = Math.Abs(this.startvalue) / 50.0;
                if (modifier == 0.0)
                {
                    modifier = 0.1;
                }

                increment = (e.X - this.iStartLeft) * modifier;
                // Increments in (0, 1) become 1 and those in (-1, 0) become -1, so rounding to 0
                // digits still moves the value. An offset of 0 keeps the start value.
                if (increment < 1.0 && increment > 0.0)
                {
                    increment = 1.0;
                }
                else if (increment > -1.0 && increment < 0.0)
                {
                    increment = -1.0;
                }

                this.newValue = Math.Round(this.startvalue + increment, 0);

                // The value is first capped at MaxValue and then raised to MinValue, so MinValue
                // wins if it is larger.
                if (this.bUseMinMaxValue)
                {
                    this.newValue = this.newValue <= this.maxValue ? this.newValue : this.maxValue;
                    this.newValue = this.newValue >= this.minValue ? this.newValue : this.minValue;
                }

                // A value that breaks ValueRestriction falls back to the current stored value in
                // display units, so the drag stops at the last accepted value instead of at a
                // bound.
                if (this.ValueRestriction != NumberValidationEnum.AnyNumber)
                {
                    this.EnforceValueRestrictions(ref this.newValue, this.ToDisplayValue(this.dValue));
                }
            }
            else
            {
                // Fine steps: a 25-pixel offset adds 0.05, and the result is rounded to Precision
                // digits.
                increment = (double)(e.X - this.iStartLeft) * 0.002;
                this.newValue = Math.Round(this.startvalue + increment, this.Precision);

                if (this.bUseMinMaxValue)
                {
                    this.newValue = this.newValue <= this.maxValue ? this.newValue : this.maxValue;
                    this.newValue = this.newValue >= this.minValue ? this.newValue : this.minValue;
                }

                if (this.ValueRestriction != NumberValidationEnum.AnyNumber)
                {
                    this.EnforceValueRestrictions(ref this.newValue, this.ToDisplayValue(this.dValue));
                }
            }


            // Setting Text runs OnTextChanged, which validates, converts and stores the value; the
            // comparison skips that when the text would not change.
            if (this.Text != this.newValue.ToString())
            {
                this.Text = this.newValue.ToString();
            }

            // The selection captured at the start of this move is restored only for offsets to the
            // right of the start point.
            if (e.X > this.iStartLeft)
            {
                this.Select(selStart, selLength);
            }
        }
    }



    /// <summary>
    /// Leaves newValue unchanged for AnyNumber; otherwise replaces a violating value with oldValue,
    /// which is not checked again.
    /// </summary>
    private void EnforceValueRestrictions(ref double newValue, double oldValue)
    {
        switch (this.ValueRestriction)
        {
            case NumberValidationEnum.AnyNonZero:
                if (newValue == 0.0)
                {
                    newValue = oldValue;
                }

                break;
            case NumberValidationEnum.PositiveOrZero:
                if (newValue < 0.0)
                {
                    newValue = oldValue;
                }

                break;
            case NumberValidationEnum.PositiveNonZero:
                if (newValue <= 0.0)
                {
                    newValue = oldValue;
                }

                break;
            case NumberValidationEnum.NegativeOrZero:
                if (newValue > 0.0)
                {
                    newValue = oldValue;
                }

                break;
            case NumberValidationEnum.NegativeNonZero:
                if (newValue >= 0.0)
                {
                    newValue = oldValue;
                }

                break;
            case NumberValidationEnum.PercentValue:
                if (newValue < 0.0 || newValue > 100.0)
                {
                    newValue = oldValue;
                }

                break;
        }
    }


    /// <summary>
    /// Returns a stored value in the unit shown in the box.
    /// </summary>
    private double ToDisplayValue(double value)
    {
        // Non-length values are already in display units.
        if (this._parameterType != ParameterTypeEnum.Length)
        {
            return value;
        }

        try
        {
            return UnitsOfMeasure.ConvertUnit(value, UnitsOfMeasure.LengthUnit.Centimeter, FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit);
        }
        catch (Exception ex)
        {
            FX64_Utility.LogException(ex);
            return value;
        }
    }

    /// <summary>
    /// Selects all text without calling the base handler, so MouseDoubleClick subscribers are not
    /// notified.
    /// </summary>
    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
        base.SelectAll();
    }

    protected override void OnMouseUp(MouseEventArgs mevent)
    {
        base.OnMouseUp(mevent);
        // Restores the text cursor that OnMouseDown replaced when a drag started.
        this.Cursor = Cursors.IBeam;
    }





    private int selStart;
    private int selLength;

    /// <summary>
    /// Text normalized at mouse-down, with spaces removed and commas replaced by dots, so it parses
    /// with the invariant culture.
    /// </summary>
    private string sText;

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        this.sText = this.Text.Trim().Replace(" ", "");
        this.sText = this.sText.Replace(",", ".");

        // A drag starts only if Alt is held at mouse-down; Ctrl together with Alt chooses fine
        // steps unless IsInteger is set.
        if (FX64_Utility.IsNumeric(this.sText) && (Control.ModifierKeys & Keys.Alt) != 0)
        {
            this.startvalue = Convert.ToDouble(this.sText, NumberFormatInfo.InvariantInfo);
            this.iStartLeft = e.X;
            this.Cursor = Cursors.NoMoveHoriz;

            if ((Control.ModifierKeys & Keys.Control) == 0 || this.IsInteger)
            {
                this.iExponent = 0;
            }
            else
            {
                this.iExponent = 2;
            }

            // Rewrites the text in the current culture's format, which runs OnTextChanged.
            this.Text = this.startvalue.ToString();
        }
    }


    /// <summary>
    /// First item of the Inventor active document's select set (index 1), kept so it can be
    /// selected again if handling the change clears the selection.
    /// </summary>
    private object selectedComponent;

    protected override void OnTextChanged(EventArgs e)
    {
        // The flag stays set for the whole handler and is then reset to its previous value, so a
        // nested call keeps the outer setting.
        var restoreIgnoreEvents = FX64_Utility.IgnoreSelectSetEvents;
        FX64_Utility.IgnoreSelectSetEvents = true;

        bool hadFocus = this.Focused;
        this.selStart = base.SelectionStart;
        this.selLength = this.SelectionLength;

        this.selectedComponent = null;

        if (  FX64_Utility.InvApp  != null &&   FX64_Utility.InvApp.ActiveDocument != null && ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Count > 0)
        {
            this.selectedComponent =  ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet[1];
        }

        string s = this.Text.Trim().Replace(" ", "");

        // Invalid text leaves dValue unchanged and raises no TextChanged; validation has already
        // colored the text red.
        if (this.validateNumericInput())
        {
            double newValue = Convert.ToDouble(s.Replace(",", "."), NumberFormatInfo.InvariantInfo);

            if (this._parameterType == ParameterTypeEnum.Length)
            {
                try
                {
                    newValue = UnitsOfMeasure.ConvertUnit(newValue, FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit, UnitsOfMeasure.LengthUnit.Centimeter);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }

            // TextChanged is raised only when the stored number changes, so rewriting text with
            // the same value does not notify subscribers.
            if (newValue != this.dValue)
            {
                this.dValue = newValue;

                // For values with more digits than Precision, setting Text to the rounded value
                // re-enters this handler, which stores the rounded number.
                if (this.dValue != Math.Round(this.dValue, this.precision))
                {
                    double tmp = Math.Round(this.dValue, this.precision);
                    if (this._parameterType == ParameterTypeEnum.Length)
                    {
                        try
                        {
                            this.Text = UnitsOfMeasure.ConvertUnit(tmp, UnitsOfMeasure.LengthUnit.Centimeter, FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit).ToString();
                        }
                        catch (Exception ex)
                        {
                            FX64_Utility.LogException(ex);
                            this.Text = tmp.ToString();
                        }
                    }
                    else
                    {
                        this.Text = tmp.ToString();
                    }
                }





                base.OnTextChanged(e);
            }



        }


        // If the select set became empty while the text changed, the remembered item is selected
        // again; failures are logged.
        if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Count == 0 && this.selectedComponent != null)
        {
            try
            {
                ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Select(this.selectedComponent);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        try
        {
            // Restores the focus and selection captured on entry, because assigning Text above can
            // move the caret.
            if (hadFocus)
            {
                this.Focus();
            }
            base.Select(this.selStart, this.selLength);
        }
        catch (Exception ex)
        {
            FX64_Utility.LogException(ex);
        }

        FX64_Utility.IgnoreSelectSetEvents = restoreIgnoreEvents;
    }




    /// <summary>
    /// Checks run in order: non-empty text, Information.IsNumeric, no letter e, an invariant parse
    /// with commas read as dots, MinValue..MaxValue when enabled, a whole number when IsInteger is
    /// set, then ValueRestriction. The first failure sets ForeColor to red and returns false. For
    /// example, with PercentValue the text 150 passes the number checks but fails the 0..100 range.
    /// </summary>
    public bool validateNumericInput()
    {
        string s = this.Text.Trim().Replace(" ", "");

        double d = 0;

        if (s == "")
        {
            this.ForeColor = Color.Red;
            return false;
        }

        if (!Information.IsNumeric(s))
        {
            this.ForeColor = Color.Red;
            return false;
        }



        // Any text containing e or E is rejected, so exponent notation such as 1e3 is refused.
        if (s.ToLower().Contains("e"))
        {
            this.ForeColor = Color.Red;
            return false;
        }

        try
        {
            d = System.Convert.ToDouble(s.Replace(",", "."), NumberFormatInfo.InvariantInfo);
        }
        catch (Exception ex)
        {
            FX64_Utility.LogException(ex);
            this.ForeColor = Color.Red;
            return false;
        }

        if (this.bUseMinMaxValue)
        {
            if (d < this.minValue || d > this.maxValue)
            {
                this.ForeColor = Color.Red;
                return false;
            }
        }


        if (this.IsInteger)
        {
            try
            {
                // The remainder is nonzero for fractional values; for example, 2.5 % 1.0 is 0.5.
                if ((d % 1.0) != 0)
                {
                    this.ForeColor = Color.Red;
                    return false;
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                this.ForeColor = Color.Red;
                return false;
            }
        }


        try
        {
            switch (this.ValueRestriction)
            {
                case NumberValidationEnum.AnyNonZero:
                    if (d == 0)
                    {
                        this.ForeColor = Color.Red;
                        return false;
                    }

                    break;
                case NumberValidationEnum.PositiveOrZero:
                    if (d < 0)
                    {
                        this.ForeColor = Color.Red;
                        return false;
                    }

                    break;
                case NumberValidationEnum.PositiveNonZero:
                    if (d <= 0)
                    {
                        this.ForeColor = Color.Red;
                        return false;
                    }

                    break;
                case NumberValidationEnum.NegativeOrZero:
                    if (d > 0)
                    {
                        this.ForeColor = Color.Red;
                        return false;
                    }

                    break;
                case NumberValidationEnum.NegativeNonZero:
                    if (d >= 0)
                    {
                        this.ForeColor = Color.Red;
                        return false;
                    }

                    break;
                case NumberValidationEnum.PercentValue:
                    if (d < 0 || d > 100)
                    {
                        this.ForeColor = Color.Red;
                        return false;
                    }

                    break;
            }
        }
        catch (FormatException ex)
        {
            FX64_Utility.LogException(ex);
            this.ForeColor = Color.Red;
            return false;
        }


        this.ForeColor = FX64_Utility.ForeColor;
        return true;
    }

    private System.ComponentModel.IContainer components;

    public FX64_NumericBox() => this.InitializeComponent();

    /// <summary>
    /// Disposes the designer container together with the control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
    }

}
