/*
 * A TextBox for numbers that keeps the last valid parsed value and validates every text change
 * against optional range, integer and sign/percent rules. It colours the text red or black by the
 * result. Holding Alt while pressing the mouse button and dragging horizontally scrubs the value.
 * OnMouseDown records the start value and X position, OnMouseMove derives a new value from the
 * horizontal offset, and OnMouseUp restores the cursor. Every text write, whether typed, set
 * through Value or produced by scrubbing, passes through OnTextChanged. That method updates the
 * stored value, rounds it to Precision, raises TextChanged only when the value changes, and keeps
 * the caret and the host application's selection across the update.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.VisualBasic;
using ralneDex.Controls;

namespace ralneDex.Prilarix
{
	public class FX64_NumericBox : TextBox
	{
        #region member variables
		/// <summary>
		/// The last text that passed validateNumericInput, parsed and rounded to precision; Value
		/// returns this, not the current text.
		/// </summary>
		private double dValue;
		/// <summary>
		/// Mouse X recorded when an Alt drag starts; OnMouseMove measures its offsets from this
		/// point.
		/// </summary>
		private int iStartLeft;
		private bool _isInteger = false;
        private NumberValidationEnum _valueRestriction = NumberValidationEnum.AnyNumber;
        private int precision = 4;

		private string[] number;
		/// <summary>
		/// 0 selects whole-number drag steps; 2 selects the fine steps chosen with Ctrl in
		/// OnMouseDown.
		/// </summary>
		private int iExponent = 0;
		/// <summary>
		/// First character of the culture's decimal separator; OnMouseDown rewrites both '.' and
		/// ',' to it.
		/// </summary>
		private char cSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
        private double minValue = 0;
        private double maxValue = 0;
        private double modifier;
        private double increment;
        private double direction;
        private double newValue = 0;
        private string txt;
        private bool bStaticColors = false;
        private bool bUseMinMaxValue = false;
        /// <summary>
        /// Value parsed when a drag starts. Each drag step is computed from it rather than from the
        /// previous step, so steps do not accumulate.
        /// </summary>
        private double startvalue = 0;
        private System.ComponentModel.IContainer components = null;

        public enum NumberValidationEnum
        {
            AnyNumber,
            PositiveOrZero,
            PositiveNonZero,
            NegativeOrZero,
            NegativeNonZero,
            AnyNonZero,
            PercentValue
        };

        #endregion


        #region constructors
                public FX64_NumericBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
        #endregion

        /// <summary>
        /// Selection saved before Text is rewritten and put back afterwards.
        /// </summary>
        private int selStart = 0;
        private int selLength = 0;
        private object selectedComponent = null;


        #region Methods / Functions
        // Clean up any resources being used.
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
		
		#endregion

        #region Properties & Events

        public double Value
        {
            get
            {
                return dValue;
            }
            set
            {
                // Only Text is written here, and dValue changes in OnTextChanged only if the text
                // validates. After assigning an out-of-range value, the getter still returns the
                // previous one.
                this.Text = value.ToString();
            }
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            // With StaticColor set, only the change notification is skipped: the setter has
            // already stored the colour, but base handling and the ForeColorChanged event do not
            // run.
            if (bStaticColors)
                return;
            else
                base.OnForeColorChanged(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            if (bStaticColors)
                return;
            else
                base.OnBackColorChanged(e);
        }
        [System.ComponentModel.Description("Display precision for decimal digits"), System.ComponentModel.Category("Data")]
        public int Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        [System.ComponentModel.Category("Data"), System.ComponentModel.Description("Will keep designer settings - overwriting not allowed")]
        public bool StaticColor
        {
            get { return bStaticColors; }
            set { bStaticColors = value; }
        }

        [System.ComponentModel.Description("If set to false, the Minimum and Maximum Values are ignored"), System.ComponentModel.Category("Data")]
        public bool UseMinMaxValue
        {
            get { return bUseMinMaxValue; }
            set { bUseMinMaxValue = value; }
        }

        [System.ComponentModel.Description("Set Minimum Value - negative values allowed"), System.ComponentModel.Category("Data")]
        public double MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        [System.ComponentModel.Category("Data"), System.ComponentModel.Description("Set Maximum Value")]
        public double MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        [System.ComponentModel.Description("Input Number must me an Integer"), System.ComponentModel.Category("Data")]
        public bool IsInteger
        {
            get { return _isInteger; }
            set { _isInteger = value; }
        }

        [System.ComponentModel.Description("limit input numbers to specific valuation"), System.ComponentModel.Category("Data")]
        public NumberValidationEnum ValueRestriction
        {
            get { return _valueRestriction; }
            set { _valueRestriction = value; }
        }

        [System.ComponentModel.Category("Data"), System.ComponentModel.Description("Read Only bool - true if current text/value matches the specified criteria")]
        public bool ValidNumber
        {
            get { return validateNumericInput(); }
        }

        protected override void InitLayout()
        {
            base.InitLayout();
            // Runs whenever layout is initialised, overriding any TextAlign set before.
            TextAlign = HorizontalAlignment.Center; 
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Acts only when the offset from the start is a multiple of 5 pixels. C# % keeps the
            // sign, so -5 and 10 both qualify, and fast moves that jump over those positions do
            // nothing.
            if ((e.X - iStartLeft) % 5 != 0)
                return;

            if (FX64_Utility.IsNumeric(this.Text))
            {
                selStart = this.SelectionStart;
                selLength = this.SelectionLength;

                if (e.Button == MouseButtons.Left)
                {
                    // A drag needs both the left button and Alt; without Alt the move does nothing
                    // here.
                    if ((ModifierKeys & Keys.Alt) == 0)
                        return;

                    if (iExponent == 0)
                    {

                        // Coarse mode: each pixel is worth 2% of the start value, or 0.1 when the
                        // start is 0. Example: start 200 and 10 px right give modifier 4,
                        // increment 40 and a new value of 240.
                        modifier = Math.Abs(startvalue) / 50;
                        if (modifier == 0)
                            modifier = 0.1;
                        increment = (e.X - iStartLeft) * modifier;

                        // Increments strictly between -1 and 1 become ±1, so a small value still
                        // moves after rounding: start 0 and 5 px give 0.5, which is raised to 1.
                        if (increment < 1 && increment > 0)
                            increment = 1;
                        else if (increment > -1 && increment < 0)
                            increment = -1;

                        // Coarse mode always rounds to a whole number, even if the start value had
                        // decimals.
                        newValue = Math.Round(startvalue + increment, 0);

                        // Clamping to the range comes before the sign/percent rule. A value
                        // rejected by that rule falls back to dValue, the current value, not to
                        // the start value.
                        if (bUseMinMaxValue)
                        {
                            newValue = (newValue <= maxValue) ? newValue : maxValue;
                            newValue = (newValue >= minValue) ? newValue : minValue;
                        }

                        if (!(ValueRestriction == NumberValidationEnum.AnyNumber))
                        {
                            EnforceValueRestrictions(ref newValue, dValue);
                        }
                    }
                    else
                    {
                        // Fine mode: 0.002 per pixel, rounded to Precision; start 1.5 and 25 px
                        // right give 1.55.
                        increment = (e.X - iStartLeft) * 0.002;
                        newValue = Math.Round(startvalue + increment, Precision);

                        if (bUseMinMaxValue)
                        {
                            newValue = (newValue <= maxValue) ? newValue : maxValue;
                            newValue = (newValue >= minValue) ? newValue : minValue;
                        }
                        if (!(ValueRestriction == NumberValidationEnum.AnyNumber))
                        {
                            EnforceValueRestrictions(ref newValue, dValue);
                        }
                    }

                    // Writing Text goes through OnTextChanged, which validates the text and
                    // updates dValue.
                    if (this.Text != newValue.ToString())
                        this.Text = newValue.ToString();
                    // The saved selection is restored only when dragging to the right of the start
                    // point.
                    if (e.X > iStartLeft)
                        this.Select(selStart, selLength);
                }
            }
        }

        /// <summary>
        /// Applies the same rules as the switch in validateNumericInput, but instead of rejecting a
        /// value that breaks them it replaces it with oldValue; AnyNumber changes nothing.
        /// </summary>
        private void EnforceValueRestrictions(ref double newValue, double oldValue)
        {
            switch (ValueRestriction)
            {
                case (NumberValidationEnum.AnyNonZero):
                    if (newValue == 0)
                    {
                        newValue = oldValue;
                    }
                    break;
                case (NumberValidationEnum.PositiveOrZero):
                    if (newValue < 0)
                    {
                        newValue = oldValue;
                    }
                    break;
                case (NumberValidationEnum.PositiveNonZero):
                    if (newValue <= 0)
                    {
                        newValue = oldValue;
                    }
                    break;
                case (NumberValidationEnum.NegativeOrZero):
                    if (newValue > 0)
                    {
                        newValue = oldValue;
                    }
                    break;
                case (NumberValidationEnum.NegativeNonZero):
                    if (newValue >= 0)
                    {
                        newValue = oldValue;
                    }
                    break;
                case (NumberValidationEnum.PercentValue):

                    // Both bounds are inclusive: 0 and 100 pass.
                    if (newValue < 0 || newValue > 100)
                    {
                        newValue = oldValue;
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Base is not called, so the MouseDoubleClick event is not raised.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            this.SelectAll();
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            // Restores the text cursor that OnMouseDown replaced with the horizontal-drag cursor.
            this.Cursor = Cursors.IBeam;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            txt = this.Text;

            // Either decimal mark is accepted: '1,5' becomes '1.5' where the culture separator is
            // '.'.
            txt = txt.Replace('.', cSep);
            txt = txt.Replace(',', cSep);

            if (FX64_Utility.IsNumeric(txt))
            {
                // Only a press with Alt held starts a drag; the start value, start X and step mode
                // are recorded here.
                if ((ModifierKeys & Keys.Alt) != 0)
                {
                    startvalue = double.Parse(txt);
                    number = startvalue.ToString().Split(new char[] { cSep });
                    iStartLeft = e.X;
                    this.Cursor = Cursors.NoMoveHoriz;

                    // Ctrl selects fine mode unless IsInteger is set; the text is reformatted to
                    // two decimals, so 3 becomes 3.00 in the culture's format.
                    if ((ModifierKeys & Keys.Control) != 0 && !this.IsInteger)
                    {
                        txt = string.Format("{0:0.00}", startvalue);
                        iExponent = 2;
                    }
                    else
                    {
                        iExponent = 0;
                    }
                    // The normalised text is written back, which passes through OnTextChanged like
                    // any other edit.
                    this.Text = txt;
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Saved before anything rewrites Text, so the caret can be restored at the end.
            selStart = this.SelectionStart; // get Cursor Position
            selLength = this.SelectionLength;

            selectedComponent = null;
            // Remembers the first selected item of the host application's active document, from a
            // collection indexed from 1, so it can be reselected if the selection gets cleared
            // during this update.
            if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && FX64_Utility.InvApp.ActiveDocument.SelectSet.Count > 0)
            {
                selectedComponent = FX64_Utility.InvApp.ActiveDocument.SelectSet[1];
            }

            if (validateNumericInput())
            {
                // TextChanged is raised only when the parsed value differs from dValue, so
                // retyping '1.5' as '1.50' raises nothing.
                if (double.Parse(this.Text) != dValue)
                {
                    dValue = double.Parse(this.Text);
                    // When the text has too many decimals, Text is rewritten rounded, which
                    // re-enters this method. With precision 4, '1.234567' becomes '1.2346' and
                    // dValue ends as 1.2346; TextChanged is raised in both calls.
                    if (dValue != Math.Round(dValue, precision))
                    {
                        this.Text = Math.Round(dValue, precision).ToString();
                    }
                    base.OnTextChanged(e);
                }
            }

            // Reselect the previously selected Inventor component
            if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && FX64_Utility.InvApp.ActiveDocument.SelectSet.Count == 0 && selectedComponent != null)
            {
                try
                {
                    // Runs only if the selection is now empty; any failure to reselect is ignored.
                    FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(selectedComponent);
                }
                catch
                { }
            }

            // Restore Cursor Position
            try
            {
                // Focus is reapplied only if the control already holds it, and then the saved
                // selection is restored.
                if (this.ContainsFocus)
                    this.Focus();
                this.Select(selStart, selLength);
            }
            catch
            { }
        }
        #endregion

        /// <summary>
        /// Also recolours the text, red on any failure and black on success, so even reading
        /// ValidNumber changes ForeColor.
        /// </summary>
        public bool validateNumericInput()
        {
            //No empty String 
            if (this.Text == "")
            {
                this.ForeColor = Color.Red;
                return false;
            }
            // Uses the Visual Basic IsNumeric check, which is separate from the
            // FX64_Utility.IsNumeric used by the mouse handlers.
            if (!Information.IsNumeric(this.Text))
            {
                this.ForeColor = Color.Red;
                return false;
            }

            if (bUseMinMaxValue)
            {
                // With UseMinMaxValue set, the range is inclusive at both ends.
                if (double.Parse(this.Text) < minValue || double.Parse(this.Text) > maxValue)
                {
                    this.ForeColor = Color.Red;
                    return false;
                }
            }
            if (this.IsInteger)
            {
                try
                {
                    // Convert.ToInt32 on a string accepts only integer text. '2.0', '2.5' or a
                    // value beyond the Int32 range throws and is reported as invalid through the
                    // catch.
                    if (Convert.ToDouble(this.Text) != Convert.ToInt32(this.Text))
                    {
                        this.ForeColor = Color.Red;
                        return false;
                    }
                }
                catch
                {
                    this.ForeColor = Color.Red;
                    return false;
                }
            }

            try
            {
                double input = Convert.ToDouble(this.Text);

                switch (ValueRestriction)
                {
                    case (NumberValidationEnum.AnyNonZero):
                        if (input == 0)
                        {
                            this.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case (NumberValidationEnum.PositiveOrZero):
                        if (input < 0)
                        {
                            this.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case (NumberValidationEnum.PositiveNonZero):
                        if (input <= 0)
                        {
                            this.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case (NumberValidationEnum.NegativeOrZero):
                        if (input > 0)
                        {
                            this.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case (NumberValidationEnum.NegativeNonZero):
                        if (input >= 0)
                        {
                            this.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case (NumberValidationEnum.PercentValue):

                        if (input < 0 || input > 100)
                        {
                            this.ForeColor = Color.Red;
                            return false;
                        }

                        break;
                    default:
                        break;
                }
            }
            catch (FormatException)
            {
                this.ForeColor = Color.Red;
                return false;
            }

            // Black is set explicitly; the colour in place before a failure is not restored.
            this.ForeColor = Color.Black;
            return true;
        }


    }
}
