/*
 * A text box holding a number that the user can also change by holding Alt and dragging the mouse
 * sideways. Mouse-down turns '.' and ',' into the culture's decimal separator, parses the text
 * into dValue and startvalue, and notes the X position. Holding Ctrl there selects two-decimal
 * stepping instead of whole-number stepping. Each mouse move turns the horizontal distance into a
 * new value, clamps it to Min/Max when enabled, checks it against ValueRestriction, and writes it
 * back as Text. Every text change runs validateNumericInput, which paints the text red when
 * invalid. Valid text with a new value updates dValue, rounded to Precision.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;


namespace IxmeTro
{
    /// <summary>
    /// Extends normal WindowsForms.TextBox, and allows the user to select
    /// a value, by dragging the mouse.
    /// </summary>
    public class TORDARIX_NumericBox:TextBox, TORDARIX_IDisplayColors
    {

        #region variables

        private bool _isInteger = false;
        /// <summary>
        /// AnyNumber leaves the value unrestricted. Any other member is enforced both while
        /// dragging and in validateNumericInput.
        /// </summary>
        private NumberValidationEnum _valueRestriction = NumberValidationEnum.AnyNumber;

        /// <summary>
        /// Changes only in OnTextChanged (valid text whose value differs) and on an Alt mouse-down.
        /// During a drag it therefore tracks the last accepted step.
        /// </summary>
        private double dValue;											//Current value of the Textbox
        private int iStartLeft;                                          //X-coordinate for mouseDown
        private string[] number;                                        //used to split text containing "cSep"
        /// <summary>
        /// In whole-number mode it is set to one fiftieth of the start value's magnitude, or 0.1
        /// when the start value is 0.
        /// </summary>
        private double modifier;                                        //Used to assign increment
        private double increment;										//Value which should be added
        private double direction;										//Indicates the direction/sign
        private string txt;                                             //Contains the entered Number as text
        private double minValue = 0;                                    //Define the lowest value which is accepted
        private double maxValue = 0;                                    //Define the hightest value which is accepted
        private double newValue = 0;                                    //Calculated Value
        /// <summary>
        /// When true, the colour-changed overrides skip their base calls, so ForeColorChanged and
        /// BackColorChanged are not raised. The colour properties themselves are still assigned.
        /// </summary>
        private bool bStaticColors = false;                             //IF true user cannot change de colors of the control
        private bool bUseMinMaxValue = false;                           //Indicates if the user wants to check for max and min values
        private double startvalue = 0;                                  //Save the Textbox-Value on MouseDown
        private int selStart = 0;                                       //TextCursor-Position 
        private int selLength = 0;                                      //Number of selected Chars
        private int precision = 12;                                     //Display-Precision for decimal digits
        /// <summary>
        /// Chosen on mouse-down: 0 gives whole-number steps scaled to the start value, and 2 gives
        /// fixed steps of 0.002 per pixel.
        /// </summary>
        private int iExponent = 0;                                      //IF not 0, decimal stepping is used
        /// <summary>
        /// Only the first character of the current culture's decimal separator is kept, e.g. ',' or
        /// '.'.
        /// </summary>
        private char cSep;                                              //Decimal Separator for Parsing
        private object selectedComponent = null;
        private System.ComponentModel.IContainer components = null;

        #endregion

        public TORDARIX_NumericBox()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            SetColors(TORDARIX_Colors.ForeColor, TORDARIX_Colors.BackColor);
            // The separator is read once here, so a culture change after construction is not
            // picked up.
            cSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
        }


        #region properties

        /// <summary>
        /// Intern Value 
        /// </summary>
        public double Value
        {
            get { return dValue; }
            // Setting Value goes through Text, so dValue changes only if OnTextChanged finds the
            // text valid. For example, with UseMinMaxValue on and MaxValue 100, setting 150 shows
            // "150" in red and leaves dValue as it was.
            set { Text = value.ToString(); }
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            // validateNumericInput writes ForeColor on every check, so this override also runs for
            // the red and reset colours it sets.
            if (bStaticColors)
                return;
            base.OnForeColorChanged(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            if (bStaticColors)
                return;
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Display value precision for decimal digits
        /// </summary>
        [Category("Data")]
        [Description("Display precision for decimal digits")]
        public int Precision
        {
            // Used as the digit count for Math.Round in OnTextChanged and in decimal dragging.
            // Math.Round accepts only 0 to 15 digits, so a value outside that range makes those
            // calls throw.
            set { precision = value; }
            get { return precision; }
        }

        /// <summary>
        /// IF true user cannot change de colors of the control
        /// </summary>
        [Description("Will keep designer settings - overwriting not allowed")]
        [Category("Data")]
        public bool StaticColor
        {
            set { bStaticColors = value; }
            get { return bStaticColors; }
        }

        /// <summary>
        /// Indicates if the user wants to check against max/min values
        /// </summary>
        [Description("If set to false, the Minimum and Maximum Values are ignored")]
        [Category("Data")]
        public bool UseMinMaxValue
        {
            set { bUseMinMaxValue = value; }
            get { return bUseMinMaxValue; }
        }

        /// <summary>
        /// Define the lowest value which is accepted
        /// </summary>
        [Category("Data")]
        [Description("Set Minimum Value - negative values allowed")]
        public double MinValue
        {
            // Checked only when UseMinMaxValue is true. Both limits default to 0, so turning the
            // check on without setting them makes 0 the only valid value.
            set { minValue = value; }
            get { return minValue; }
        }

        /// <summary>
        /// Define the highest value which is accepted
        /// </summary>
        [Category("Data")]
        [Description("Set Maximum Value")]
        public double MaxValue
        {
            set { maxValue = value; }
            get { return maxValue; }
        }

        /// <summary>
        /// If Input Number must me an Integer
        /// </summary>
        [Description("Input Number must me an Integer")]
        [Category("Data")]
        public bool IsInteger
        {
            // Enforced in validateNumericInput. It also forces whole-number stepping on an Alt
            // mouse-down even when Ctrl is held.
            set { _isInteger = value; }
            get { return _isInteger; }
        }

        [Category("Data")]
        [Description("limit input numbers to specific valuation")]
        public NumberValidationEnum ValueRestriction
        {
            set { _valueRestriction = value; }
            get { return _valueRestriction; }
        }

        [Category("Data")]
        [Description("Read Only bool - true if current text/value matches the specified criteria")]
        public bool ValidNumber
        {
            // Reading this property runs the full validation, which also sets ForeColor as a side
            // effect.
            get { return validateNumericInput(); }
        }

        #endregion

        #region methods

        protected override void InitLayout()
        {
            base.InitLayout();
            // Set once layout starts, so the text is centred whatever the designer chose.
            TextAlign = HorizontalAlignment.Center;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Checked before anything else: the move is acted on only when the offset from the
            // drag start is a multiple of 5 pixels (e.g. 5, 10 or -15), so each step covers five
            // pixels.
            if ((e.X - iStartLeft) % 5 != 0) return;
            if (IsNumeric(Text))
            {
                // The selection is saved before the button and Alt checks. Ordinary mouse moves
                // over numeric text therefore refresh it too.
                selStart = SelectionStart;
                selLength = SelectionLength;
                if (e.Button != MouseButtons.Left) return;
                // Alt must still be held during the move; releasing it stops the drag from
                // changing the value.
                if ((Control.ModifierKeys & Keys.Alt) == 0) return;

                if (iExponent == 0)
                {
                    // Step size grows with the start value. For example, with startvalue 200 the
                    // modifier is 4, so a move 10 pixels right adds 40 and gives 240.
                    modifier = Math.Abs(startvalue) / 50;
                    if (modifier == 0) modifier = 0.1;
                    increment = (e.X - iStartLeft) * modifier;
                    // Pushes small fractional steps to a whole unit. For example, with startvalue
                    // 5 the modifier is 0.1, so a 5-pixel move gives 0.5, which becomes 1.
                    if (increment < 1 && increment > 0) increment = 1;
                    else if (increment > -1 && increment < 0) increment = -1;

                    newValue = (Math.Round(startvalue + increment, 0));
                    if (bUseMinMaxValue)
                    {
                        // Upper limit first, then lower, so if MinValue exceeds MaxValue the
                        // result is MinValue.
                        newValue = (newValue <= maxValue) ? newValue : maxValue;
                        newValue = (newValue >= minValue) ? newValue : minValue;
                    }

                    if (ValueRestriction != NumberValidationEnum.AnyNumber)
                    {
                        // dValue is passed as the fallback. A step that would break the
                        // restriction keeps the last accepted value, so the drag stops at the
                        // boundary instead of jumping past it.
                        EnforceValueRestrictions(ref newValue, dValue);
                    }
                }
                else
                {
                    // Each 5-pixel step adds 0.01, e.g. start 3.00 moved 15 pixels right gives
                    // 3.03.
                    increment = (e.X - iStartLeft) * 0.002;
                    newValue = Math.Round(startvalue + increment, Precision);
                    if (bUseMinMaxValue)
                    {
                        newValue = (newValue <= maxValue) ? newValue : maxValue;
                        newValue = (newValue >= minValue) ? newValue : minValue;
                    }

                    if (ValueRestriction != NumberValidationEnum.AnyNumber)
                    {
                        EnforceValueRestrictions(ref newValue, dValue);
                    }
                }

                // The write goes through OnTextChanged, which validates the text and stores the
                // new value in dValue.
                if (Text != newValue.ToString()) Text = newValue.ToString();
                // The saved selection is restored only while the pointer is to the right of the
                // drag start.
                if (e.X > iStartLeft) Select(selStart, selLength);
            }

        }

        /// <summary>
        /// Rejects instead of clamping: a value outside the allowed set is replaced by oldValue.
        /// For example, under PositiveNonZero a new value of -0.5 or 0 reverts to the previous
        /// value. AnyNumber matches no case and changes nothing. The conditions match those in
        /// validateNumericInput.
        /// </summary>
        private void EnforceValueRestrictions(ref double newValue, double oldValue)
        {
            switch (this.ValueRestriction)
            {
                case NumberValidationEnum.AnyNonZero:
                    if (newValue == 0.0) {newValue = oldValue;}
                    break;
                case NumberValidationEnum.PositiveOrZero:
                    if (newValue < 0.0) { newValue = oldValue; }
                    break;
                case NumberValidationEnum.PositiveNonZero:
                    if (newValue <= 0.0) { newValue = oldValue; }
                    break;
                case NumberValidationEnum.NegativeOrZero:
                    if (newValue > 0.0) { newValue = oldValue; }
                    break;
                case NumberValidationEnum.NegativeNonZero:
                    if (newValue >= 0.0) { newValue = oldValue; }
                    break;
                case NumberValidationEnum.PercentValue:
                    if (newValue < 0.0 || newValue > 100.0) { newValue = oldValue; }
                    break;
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // The base method is not called, so the MouseDoubleClick event is not raised for this
            // box.
            this.SelectAll();
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            // Restores the text cursor after the drag cursor set on mouse-down.
            Cursor = System.Windows.Forms.Cursors.IBeam;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            
            // Spaces are removed, then both '.' and ',' become the culture separator. In a ','
            // culture, "1.5" becomes "1,5" before parsing.
            txt = this.Text.Trim().Replace(" ",""); 
            txt = txt.Replace('.', cSep);
            txt = txt.Replace(',', cSep);
            
            if (IsNumeric(txt))
            {
                // Without Alt, nothing is parsed or rewritten, and the click acts as a normal
                // text-box click.
                if ((Control.ModifierKeys & Keys.Alt) != 0)
                {
                    dValue = Double.Parse(txt);

                    number = dValue.ToString().Split(cSep);
                    iStartLeft = e.X;
                    startvalue = dValue;
                    Cursor = System.Windows.Forms.Cursors.NoMoveHoriz;
                    // Decimal stepping needs Ctrl held with Alt, and it is never used when
                    // IsInteger is set.
                    if ((Control.ModifierKeys & Keys.Control) == 0 || IsInteger)
                    {
                        iExponent = 0;
                    }
                    else
                    {
                        // Formats with the current culture, e.g. 3 becomes "3.00", so decimal
                        // dragging starts from two shown decimals.
                        txt = string.Format("{0:0.00}", dValue);
                        iExponent = 2;
                    }
                    // Writes the normalised text back, which runs OnTextChanged. In whole-number
                    // mode this is the cleaned text itself.
                    Text = txt;
                }
            }
        }

        /// <summary>
        /// TextChanged is raised only for valid text whose value differs from dValue. Invalid text,
        /// or text with the same value (e.g. "3" changed to "3.0"), raises no event.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            // Captured before any rewrite of Text below, so the caret can be put back afterwards.
            selStart = SelectionStart;
            selLength = SelectionLength;

            selectedComponent = null;

            string data = Text.Trim().Replace(" ", "");

            if (validateNumericInput())
            {
                if (Double.Parse(data) != dValue)
                {
                    dValue = Double.Parse(data);
                    if (dValue != Math.Round(dValue, precision))
                    {
                        // Rewriting Text re-enters this method. For example, with Precision 2,
                        // typing 1.23456 becomes "1.23", and the nested call stores 1.23 in
                        // dValue.
                        Text = Math.Round(dValue, precision).ToString();
                    }

                    base.OnTextChanged(e);
                }
            }

            // Focus (when the box holds it) and the saved selection are restored after every
            // change, since writing Text here would otherwise move the caret.
            try
            {
                if (ContainsFocus) Focus();
                Select(selStart, selLength);
            }
            catch { }
        }

        /// <summary>
        /// The checks run in order: empty, numeric, range, integer, restriction. The first failure
        /// paints the text red and returns false. Success resets ForeColor to
        /// TORDARIX_Colors.ForeColor, replacing any other colour that was set.
        /// </summary>
        public bool validateNumericInput()
        {
            //some validation
            string data = Text.Trim().Replace(" ", "");
            if (data == "")
            {
                ForeColor = Color.Red;
                return false;
            }
            bool parseResult = Microsoft.VisualBasic.Information.IsNumeric(data);
            if (!parseResult)
            {
                ForeColor = Color.Red;
                return false;
            }

            if (bUseMinMaxValue)
            {
                // Double.Parse uses the current culture, the same as the parse in OnTextChanged.
                if (Double.Parse(data) < minValue || Double.Parse(data) > maxValue)
                {
                    ForeColor = Color.Red;
                    return false;
                }
            }
            if (IsInteger)
            {
                try
                {
                    // Convert.ToInt64 on a string rejects any decimal separator, so both "2.5" and
                    // "2.0" end in the catch below and fail. Only plain whole-number text such as
                    // "2" passes.
                    if (Convert.ToDouble(data) != Convert.ToInt64(data))
                    {
                        ForeColor = Color.Red;
                        return false;
                    }
                }
                catch
                {
                    ForeColor = Color.Red;
                    return false;
                }
            }

            try
            {
                // A FormatException from this conversion is caught below and counts as invalid
                // input.
                double x = Convert.ToDouble(data);
                switch (this.ValueRestriction)
                {
                    case NumberValidationEnum.AnyNonZero:
                        if (x == 0.0)
                        {
                            ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.PositiveOrZero:
                        if (x < 0.0)
                        {
                            ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.PositiveNonZero:
                        if (x <= 0.0)
                        {
                            ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.NegativeOrZero:
                        if (x > 0.0)
                        {
                            ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.NegativeNonZero:
                        if (x >= 0.0)
                        {
                            ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.PercentValue:
                        if (x < 0.0 || x > 100.0)
                        {
                            ForeColor = Color.Red;
                            return false;
                        }
                        break;
                }

            }
            catch (System.FormatException) 
            { 
                ForeColor = Color.Red;
                return false;
            }

            // Reached only when every enabled check has passed.
            ForeColor = TORDARIX_Colors.ForeColor;
            return true;
        }

        private static bool IsNumeric(string input)
        {
            // Uses the Visual Basic numeric test, the same one validateNumericInput uses.
            return Microsoft.VisualBasic.Information.IsNumeric(input);
        }

        #endregion

        #region enums

        /// <summary>
        /// Number Validation Enum
        /// </summary>
        public enum NumberValidationEnum
        {
            /// <summary>
            /// Default: no sign or range rule beyond the optional Min/Max check.
            /// </summary>
            AnyNumber,
            /// <summary>
            /// value may be 0 or positive, no decimal restriction
            /// </summary>
            PositiveOrZero,
            /// <summary>
            /// value must be positive and non-zero, no decimal restriction
            /// </summary>
            PositiveNonZero,
            /// <summary>
            /// value may be 0 or negative, no decimal restriction
            /// </summary>
            NegativeOrZero,
            /// <summary>
            /// value must be negative and non-zero, no decimal restriction
            /// </summary>
            NegativeNonZero,
            /// <summary>
            /// value may be negative or positive, but never 0, no decimal restriction
            /// </summary>
            AnyNonZero,
            /// <summary>
            /// value may be positive or 0 up to 100
            /// </summary>
            PercentValue,
        }
        #endregion

        #region colors
        public void SetColors(Color ForeColor, Color BackColor)
        {
            this.ForeColor = ForeColor;
            this.BackColor = BackColor;

            // The walk reaches every nested child and passes the colours to any child implementing
            // TORDARIX_IDisplayColors.
            recursecontrols(this, ForeColor, BackColor);
            this.Invalidate();
        }

        private void recursecontrols(Control parentControl, Color foreColor, Color backColor)
        {
            foreach (Control control in parentControl.Controls)
            {
                // Switches these child controls to GDI (TextRenderer) text drawing.
                if (control is System.Windows.Forms.Label)
                {
                    (control as Label).UseCompatibleTextRendering = false;
                }
                if (control is System.Windows.Forms.CheckBox)
                {
                    (control as CheckBox).UseCompatibleTextRendering = false;
                }
                if (control is System.Windows.Forms.RadioButton)
                {
                    (control as RadioButton).UseCompatibleTextRendering = false;
                }
                if (control is TORDARIX_IDisplayColors)
                {
                    (control as TORDARIX_IDisplayColors).SetColors(foreColor, backColor);
                }
                if (control.Controls != null)
                {
                    recursecontrols(control, foreColor, backColor);
                }
            }
        }

        #endregion
        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only when disposing explicitly.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
