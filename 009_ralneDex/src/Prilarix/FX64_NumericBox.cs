/*
 * A WinForms text box for numbers that keeps its text in line with a parsed double value and marks
 * invalid input by turning the text red. Text changes go through validateNumericInput, which
 * applies range, integer and sign rules. Only accepted text updates the stored value and raises
 * TextChanged. Holding Alt while pressing and dragging the mouse horizontally scrubs the value:
 * Alt alone changes it in whole steps, and Alt+Ctrl changes it in fine decimal steps. Across each
 * text change the control keeps the first selected item of the active Inventor document and the
 * caret selection.
 */
#nullable disable
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Inventor;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ralneDex.Prilarix
{
    public class FX64_NumericBox : System.Windows.Forms.TextBox
    {
        /// <summary>
        /// Chooses which sign or range rule validateNumericInput and EnforceValueRestrictions
        /// apply. AnyNumber is the zero value, so the "!= 0" checks in OnMouseMove skip enforcement
        /// for it.
        /// </summary>
        public enum NumberValidationEnum
        {
            AnyNumber,
            PositiveOrZero,
            PositiveNonZero,
            NegativeOrZero,
            NegativeNonZero,
            AnyNonZero,
            /// <summary>
            /// Accepts 0 through 100, both ends included.
            /// </summary>
            PercentValue
        }

        private bool _isInteger;

        private NumberValidationEnum _valueRestriction;

        /// <summary>
        /// The last accepted value, written only by OnTextChanged after validation passes. Drag
        /// restrictions fall back to it.
        /// </summary>
        private double dValue;

        /// <summary>
        /// Mouse X position at the Alt press; drag offsets are measured from here.
        /// </summary>
        private int iStartLeft;

        /// <summary>
        /// Drag mode chosen in OnMouseDown: 0 means whole-number steps, 2 means fine steps of 0.002
        /// per pixel.
        /// </summary>
        private int iExponent;

        private string[] number;

        private double minValue;

        private double maxValue;

        private double newValue;

        private bool bStaticColors;

        private bool bUseMinMaxValue;

        /// <summary>
        /// Value parsed from the text at the Alt press. Each move computes the new value from this
        /// start, not by adding to the previous move.
        /// </summary>
        private double startvalue;

        private double modifier;

        private double increment;

        private double direction;

        private int selStart;

        private int selLength;

        private string txt;

        /// <summary>
        /// First item of the Inventor selection set, kept across a text change so it can be
        /// selected again if the change cleared the selection.
        /// </summary>
        private object selectedComponent;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Number of decimal digits kept when typed values are rounded and when fine drag results
        /// are rounded.
        /// </summary>
        private int precision = 4;

        /// <summary>
        /// First character of the current culture's decimal separator, used to normalise '.' and
        /// ',' before parsing.
        /// </summary>
        private char cSep = Conversions.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

        [System.ComponentModel.Description("Display precision for decimal digits")]
        [System.ComponentModel.Category("Data")]
        public int Precision
        {
            get
            {
                return this.precision;
            }

            set
            {
                this.precision = value;
            }
        }

        [System.ComponentModel.Description("limit input numbers to specific valuation")]
        [System.ComponentModel.Category("Data")]
        public FX64_NumericBox.NumberValidationEnum ValueRestriction
        {
            get
            {
                return this._valueRestriction;
            }

            set
            {
                this._valueRestriction = value;
            }
        }

        /// <summary>
        /// Reading gives the last accepted value. Writing only sets Text, so the value changes only
        /// if the new text passes validation in OnTextChanged.
        /// </summary>
        public double Value
        {
            get
            {
                return this.dValue;
            }

            set
            {
                this.Text = value.ToString();
            }
        }

        [System.ComponentModel.Description("Will keep designer settings - overwriting not allowed")]
        [System.ComponentModel.Category("Data")]
        public bool StaticColor
        {
            get
            {
                return this.bStaticColors;
            }

            set
            {
                this.bStaticColors = value;
            }
        }

        [System.ComponentModel.Description("If set to false, the Minimum and Maximum Values are ignored")]
        [System.ComponentModel.Category("Data")]
        public bool UseMinMaxValue
        {
            get
            {
                return this.bUseMinMaxValue;
            }

            set
            {
                this.bUseMinMaxValue = value;
            }
        }

        [System.ComponentModel.Description("Set Minimum Value - negative values allowed")]
        [System.ComponentModel.Category("Data")]
        public double MinValue
        {
            get
            {
                return this.minValue;
            }

            set
            {
                this.minValue = value;
            }
        }

        [System.ComponentModel.Description("Set Maximum Value")]
        [System.ComponentModel.Category("Data")]
        public double MaxValue
        {
            get
            {
                return this.maxValue;
            }

            set
            {
                this.maxValue = value;
            }
        }

        [System.ComponentModel.Description("Input Number must me an Integer")]
        [System.ComponentModel.Category("Data")]
        public bool IsInteger
        {
            get
            {
                return this._isInteger;
            }

            set
            {
                this._isInteger = value;
            }
        }

        /// <summary>
        /// Runs the full validation each time it is read, so reading it also recolours the text red
        /// or black.
        /// </summary>
        [System.ComponentModel.Description("Read Only bool - true if current text/value matches the specified criteria")]
        [System.ComponentModel.Category("Data")]
        public bool ValidNumber
        {
            get
            {
                return this.validateNumericInput();
            }
        }

        public FX64_NumericBox()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// While StaticColor is set, the base handling of a colour change is skipped, and with it
        /// the ForeColorChanged event.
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

        protected override void InitLayout()
        {
            base.InitLayout();
            base.TextAlign = HorizontalAlignment.Right;
        }

        /// <summary>
        /// Carries out the Alt-drag scrub started in OnMouseDown, writing each new value back
        /// through Text.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Acts only when the offset from the press point is a multiple of 5 pixels, which
            // includes 0, so the value moves in steps of five pixels.
            if ((e.X - this.iStartLeft) % 5 != 0)
            {
                return;
            }
            if (FX64_Utility.IsNumeric(this.Text))
            {
                // The selection is saved before the button and Alt checks, so plain mouse movement
                // over numeric text also updates it.
                this.selStart = base.SelectionStart;
                this.selLength = base.SelectionLength;
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }
                if ((Control.ModifierKeys & Keys.Alt) == Keys.None)
                {
                    return;
                }
                if (this.iExponent == 0)
                {
                    // The step size scales with the start value. For example, starting at 100
                    // gives a modifier of 2, so 10 pixels to the right gives 120. Starting at 0
                    // uses 0.1, so 5 pixels gives 0.5, which is pushed up to 1 below.
                    this.modifier = Math.Abs(this.startvalue) / 50.0;
                    if (this.modifier == 0.0)
                    {
                        this.modifier = 0.1;
                    }
                    this.increment = (double)(e.X - this.iStartLeft) * this.modifier;
                    // Nonzero steps smaller than one whole unit are pushed to plus or minus 1, so
                    // a whole-number drag away from the press point always moves by at least 1.
                    if (this.increment < 1.0 && this.increment > 0.0)
                    {
                        this.increment = 1.0;
                    }
                    else if (this.increment > -1.0 && this.increment < 0.0)
                    {
                        this.increment = -1.0;
                    }
                    // Whole mode rounds to an integer. Clamping to MinValue and MaxValue then
                    // happens before the sign rule.
                    this.newValue = Math.Round(this.startvalue + this.increment, 0);
                    if (this.bUseMinMaxValue)
                    {
                        this.newValue = ((!(this.newValue <= this.maxValue)) ? this.maxValue : this.newValue);
                        this.newValue = ((!(this.newValue >= this.minValue)) ? this.minValue : this.newValue);
                    }
                    // If the dragged value breaks the restriction, it reverts to the last accepted
                    // value rather than to the drag start.
                    if (this.ValueRestriction != 0)
                    {
                        this.EnforceValueRestrictions(ref this.newValue, this.dValue);
                    }
                }
                else
                {
                    // Fine mode moves 0.002 per pixel. For example, 10 pixels from 1.50 gives
                    // 1.52, rounded to Precision digits.
                    this.increment = (double)(e.X - this.iStartLeft) * 0.002;
                    this.newValue = Math.Round(this.startvalue + this.increment, this.Precision);
                    if (this.bUseMinMaxValue)
                    {
                        this.newValue = ((!(this.newValue <= this.maxValue)) ? this.maxValue : this.newValue);
                        this.newValue = ((!(this.newValue >= this.minValue)) ? this.minValue : this.newValue);
                    }
                    if (this.ValueRestriction != 0)
                    {
                        this.EnforceValueRestrictions(ref this.newValue, this.dValue);
                    }
                }
                // Text is assigned only when it differs by ordinal comparison, which avoids a
                // needless OnTextChanged pass.
                if (Operators.CompareString(this.Text, this.newValue.ToString(), TextCompare: false) != 0)
                {
                    this.Text = this.newValue.ToString();
                }
                // The saved selection is restored only while the pointer is to the right of the
                // press point.
                if ((double)e.X > (double)this.iStartLeft)
                {
                    base.Select(this.selStart, this.selLength);
                }
            }
        }

        /// <summary>
        /// Replaces newValue with oldValue when newValue breaks the current ValueRestriction. The
        /// sign and range rules match those in validateNumericInput. AnyNumber falls through
        /// unchanged.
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
        /// Selects all the text without calling the base, so the MouseDoubleClick event is not
        /// raised.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.SelectAll();
        }

        /// <summary>
        /// Ends the drag look by restoring the text cursor that OnMouseDown replaced.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            this.Cursor = Cursors.IBeam;
        }

        /// <summary>
        /// Starts an Alt-drag when the text is numeric: it records the start value and the press
        /// position, and picks the step mode.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.txt = this.Text;
            // Both '.' and ',' become the culture separator, so "1.5" and "1,5" parse the same way
            // under either culture.
            this.txt = this.txt.Replace('.', this.cSep);
            this.txt = this.txt.Replace(',', this.cSep);
            if (FX64_Utility.IsNumeric(this.txt) && (Control.ModifierKeys & Keys.Alt) != 0)
            {
                this.startvalue = double.Parse(this.txt);
                this.number = this.startvalue.ToString().Split(this.cSep);
                this.iStartLeft = e.X;
                this.Cursor = Cursors.NoMoveHoriz;
                // Whole-number mode is used unless Ctrl is also held, and always when IsInteger is
                // set. Otherwise the text is reformatted to two decimals and fine mode is used.
                if ((Control.ModifierKeys & Keys.Control) == Keys.None || this.IsInteger)
                {
                    this.iExponent = 0;
                }
                else
                {
                    this.txt = string.Format("{0:0.00}", this.startvalue);
                    this.iExponent = 2;
                }
                // Writing the normalised text runs OnTextChanged, which validates it and may
                // update the stored value.
                this.Text = this.txt;
            }
        }

        /// <summary>
        /// Validates new text, stores and rounds accepted values, and raises TextChanged only for
        /// them. Around this it keeps the Inventor selection and the caret position.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            this.selStart = base.SelectionStart;
            this.selLength = base.SelectionLength;
            this.selectedComponent = null;
            // Inventor selection sets are 1-based, so index 1 is the first selected item.
            if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Count > 0)
            {
                this.selectedComponent = ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet[1];
            }
            // Valid text whose value equals the stored one does not raise TextChanged.
            if (this.validateNumericInput() && double.Parse(this.Text) != this.dValue)
            {
                this.dValue = double.Parse(this.Text);
                if (this.dValue != Math.Round(this.dValue, this.precision))
                {
                    // Writing the rounded text runs this method again. That nested pass stores the
                    // rounded value, so 1.234567 with precision 4 ends up stored as 1.2346.
                    this.Text = Math.Round(this.dValue, this.precision).ToString();
                }
                // The only place TextChanged is raised, so subscribers see accepted changes and
                // never invalid text.
                base.OnTextChanged(e);
            }
            // The item is selected again only when the selection became empty during this change
            // and an item had been captured before it. Failures are logged rather than thrown.
            if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Count == 0 && this.selectedComponent != null)
            {
                try
                {
                    ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Select(this.selectedComponent);
                }
                catch (Exception e1)
                {
                    FX64_Utility.LogException(e1, "OnTextChanged", "C:\\Users\\devuser\\source\\repos\\LambdaSpect\\LambdaSpect_2026\\LS\\Controls\\FX64_NumericBox.cs", 397);
                }
            }
            try
            {
                // Restores the selection saved at entry, because replacing Text moves the caret.
                if (base.ContainsFocus)
                    base.Focus();
                base.Select(this.selStart, this.selLength);
            }
            catch (Exception e1)
            {
                FX64_Utility.LogException(e1, "OnTextChanged", "C:\\Users\\devuser\\source\\repos\\LambdaSpect\\LambdaSpect_2026\\LS\\Controls\\FX64_NumericBox.cs", 410);
            }
        }

        /// <summary>
        /// Checks the text against every configured rule in turn, stopping at the first failure.
        /// The colour is set as a side effect: red when a rule fails and black when all pass.
        /// </summary>
        public bool validateNumericInput()
        {
            // Zero length string not allowed
            if (this.Text == "")
            {
                this.ForeColor = System.Drawing.Color.Red;
                return false;
            }

            // Uses the VisualBasic IsNumeric test, which is separate from the FX64_Utility check
            // used by the mouse handlers.
            if (Information.IsNumeric(this.Text) == false)
            {
                this.ForeColor = System.Drawing.Color.Red;
                return false;
            }

            // Use Min Max
            if (this.bUseMinMaxValue)
            {
                // Both limits are inclusive, so a value equal to MinValue or MaxValue passes.
                if (double.Parse(this.Text) < this.minValue | double.Parse(this.Text) > this.maxValue)
                {
                    this.ForeColor = System.Drawing.Color.Red;
                    return false;
                }
            }

            // integer limitation
            if (this.IsInteger)
            {
                try
                {
                    // Text with a fraction, such as "2.5", makes Convert.ToInt32 throw. So do
                    // values outside the Int32 range. Both cases reach the catch below and are
                    // rejected.
                    if (Convert.ToDouble(this.Text) != Convert.ToInt32(this.Text))
                    {
                        this.ForeColor = System.Drawing.Color.Red;
                        return false;
                    }
                }
                catch (Exception e)
                {
                    FX64_Utility.LogException(e, "validateNumericInput", "C:\\Users\\devuser\\source\\repos\\LambdaSpect\\LambdaSpect_2026\\LS\\Controls\\FX64_NumericBox.cs", 458);
                    this.ForeColor = System.Drawing.Color.Red;
                    return false;
                }
            }

            // Value Restrictions
            try
            {
                // The sign and range rules here match EnforceValueRestrictions; a FormatException
                // during conversion counts as invalid.
                double tValue = Convert.ToDouble(this.Text);
                switch (this.ValueRestriction)
                {
                    case NumberValidationEnum.AnyNonZero:
                        if (tValue == 0.0)
                        {
                            this.ForeColor = System.Drawing.Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.PositiveOrZero:
                        if (tValue < 0.0)
                        {
                            this.ForeColor = System.Drawing.Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.PositiveNonZero:
                        if (tValue <= 0.0)
                        {
                            this.ForeColor = System.Drawing.Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.NegativeOrZero:
                        if (tValue > 0.0)
                        {
                            this.ForeColor = System.Drawing.Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.NegativeNonZero:
                        if (tValue >= 0.0)
                        {
                            this.ForeColor = System.Drawing.Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.PercentValue:
                        if (tValue < 0.0 | tValue > 100.0)
                        {
                            this.ForeColor = System.Drawing.Color.Red;
                            return false;
                        }
                        break;
                }
            }
            catch (FormatException e)
            {
                FX64_Utility.LogException(e, "validateNumericInput", "C:\\Users\\devuser\\source\\repos\\LambdaSpect\\LambdaSpect_2026\\LS\\Controls\\FX64_NumericBox.cs", 523);
                this.ForeColor = System.Drawing.Color.Red;
                return false;
            }
            // Black is set only when every check passes, which clears any earlier red.
            this.ForeColor = System.Drawing.Color.Black;
            return true;
        }

        /// <summary>
        /// Disposes the component container when disposing from code, then lets the base release
        /// the text box.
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
}
