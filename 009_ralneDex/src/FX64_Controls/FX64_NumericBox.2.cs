/*
 * Keeps a double value behind a WinForms text box, checks typed text against range, integer and
 * sign rules, and lets the user change the number by dragging with Alt held. Text is read with
 * either comma or dot as decimal separator; when it passes validateNumericInput it is stored in
 * dValue, converted to centimeters for Length parameters, while the box shows the application's
 * length unit. Alt+mouse down records the start value and drag mode, and each mouse move writes a
 * new value into Text, which runs back through OnTextChanged to validate and store it.
 * OnTextChanged also sets the shared IgnoreSelectSetEvents flag and re-selects the Inventor
 * selection if the change emptied it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.Classes.Interfaces;
using Microsoft.VisualBasic;

namespace ralneDex.FX64_Controls
{
	/// <summary>
	/// Custom numeric textbox control
    /// - double or float only
	/// - fixed decimal precision
	/// - error coloring
	/// - alt + drag to alter value
    /// - ctrl + drag to alter value exponentially 
	/// </summary>
	public  class FX64_NumericBox : TextBox, FX64_IStaticColor
	{
		#region CUSTOM CONTROL STUFF
		/// <summary>
		/// Decimal digits that dValue is rounded to in OnTextChanged and in fine dragging;
		/// Math.Round accepts only 0 to 15 digits.
		/// </summary>
		private int precision = 12;
		/// <summary>
		/// 0 selects coarse whole-number dragging; 2, set on Ctrl+Alt mouse down for non-integer
		/// boxes, selects fine dragging. Only its comparison with 0 matters.
		/// </summary>
		private int iExponent = 0;
		/// <summary>
		/// Last accepted value; for Length parameters it is held in centimeters, not in the
		/// displayed unit.
		/// </summary>
		private double dValue;
		/// <summary>
		/// Mouse X at Alt+mouse down; drag steps are measured from this offset.
		/// </summary>
		private int iStartLeft;
		private double minValue = 0.0;
		private double maxValue = 0.0;
		private double modifier;
		private double increment;
		private double direction;
		private string sText;

        #region enumerations

        public enum NumberValidationEnum
        {
            AnyNumber = 0,
            PositiveOrZero = 1,
            PositiveNonZero = 2,
            NegativeOrZero = 3,
            NegativeNonZero = 4,
            AnyNonZero = 5,
            PercentValue = 6,
        }

        public enum ParameterTypeEnum
        {
            Length,
            Other
        }

        #endregion

        #region members

        /// <summary>
        /// Length makes the text show the application length unit and converts to and from
        /// centimeters for dValue; Other uses the text number as it is.
        /// </summary>
        public FX64_NumericBox.ParameterTypeEnum ParameterType
        { 
            get 
            {
                return this._parameterType;
            }
            set 
            { 
                this._parameterType = value; 
            }
        }
        private ParameterTypeEnum _parameterType = ParameterTypeEnum.Length;
        private bool _isInteger = false;
        private NumberValidationEnum _valueRestriction = NumberValidationEnum.AnyNumber;

        #endregion

        /// <summary>
        /// Drag result from OnMouseMove, in the unit shown in the box.
        /// </summary>
        private double newValue = 0.0;
        
		private bool bStaticColors = false;
		private bool bUseMinMaxValue = false;

		/// <summary>
		/// Parsed from the text at Alt+mouse down, so it is in the displayed unit, not centimeters.
		/// </summary>
		private double startvalue = 0.0;

		private int selStart = 0;
		private int selLength = 0;

		/// <summary>
		/// First item of the Inventor active document's selection, captured before a text change
		/// and re-selected afterwards if the set was emptied.
		/// </summary>
		private object selectedComponent = null;

		private System.ComponentModel.IContainer components = null;

		public FX64_NumericBox()
		{
			InitializeComponent();
		}

		// Value property
		public double Value
		{
			get
			{
				return this.dValue;
			}
			// Only writes Text; dValue changes later through OnTextChanged, so a value that fails
			// validation leaves the getter returning the previous value. If unit conversion
			// throws, the centimeter value is shown unconverted.
			set
			{
                if (_parameterType == ParameterTypeEnum.Length)
                {
                    // display value in application unit
                    try
                    {
                        this.Text = UnitsOfMeasure.ConvertUnit(value, UnitsOfMeasure.LengthUnit.Centimeter, FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit).ToString();
                    }
                    catch
                    {
                        this.Text = value.ToString();
                    }
                
                }
                else
                {
                    this.Text = value.ToString(); 
                }
			}
		}
		protected override void OnForeColorChanged(EventArgs e)
		{
			// With StaticColor on, base handling is skipped, so ForeColorChanged subscribers are
			// not notified.
			if(bStaticColors) return;
			base.OnForeColorChanged (e);
		}
		protected override void OnBackColorChanged(EventArgs e)
		{
			if(bStaticColors) return;
			base.OnBackColorChanged (e);
		}

		[Description("Display precision for decimal digits")]
		[Category("Data")]
		public long Precision
		{
			get
			{
				return this.precision;
			}
			set
			{
				// The long is cast to int unchecked, so values outside the int range wrap.
				precision = (int)value;
			}
		}

		[Description("Will keep designer settings - overwriting not allowed")]
		[Category("Data")]
		public bool StaticColor
		{
			get
			{
				return this.bStaticColors;
			}
			set
			{
				bStaticColors = value;
			}
		}
        
		[Category("Data")]
		[Description("If set to false, the Minimum and Maximum Values are ignored")]
		public bool UseMinMaxValue
		{
			get
			{
				return this.bUseMinMaxValue;
			}
			set
			{
				bUseMinMaxValue = value;
			}
		}
		[Category("Data")]
		[Description("Set Minimum Value - negative values allowed")]
        public double MinValue
        {
            get
            {
                return this.minValue;
            }
			set
			{
				minValue = value;
			}
        }
		[Category("Data")]
		[Description("Set Maximum Value")]
        public double MaxValue
        {
            get
            {
                return this.maxValue;
            }
			set
			{
				maxValue = value;
			}
        }
        [Description("Input Number must me an Integer")]
		[Category("Data")]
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
        [Category("Data")]
        [Description("limit input numbers to specific valuation")]
        public NumberValidationEnum ValueRestriction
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
        [Description("Read Only bool - true if current text/value matches the specified criteria")]
		[Category("Data")]
        public bool ValidNumber
        {
            // Calling this also recolors the text, since validateNumericInput sets ForeColor.
            get
            {  
                return this.validateNumericInput();
            }
        }
        protected override void  InitLayout()
		{
			base.InitLayout ();
			TextAlign = HorizontalAlignment.Center;
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Acts only when the offset from the drag start is a multiple of 5 pixels, so the
			// value steps once every 5 px rather than on every move event.
			if((e.X - iStartLeft) % 5 == 0)
			{
				if(FX64_Utility.IsNumeric(this.Text))
				{
                    // save cursor position
                    this.selStart = this.SelectionStart;
                    this.selLength = this.SelectionLength;  

					if(e.Button == MouseButtons.Left)
					{
						if((ModifierKeys & Keys.Alt) != 0)
						{
							if(iExponent == 0)
							{
								// Coarse step is 2% of the start magnitude per pixel. Example:
								// start 200, drag 10 px right gives modifier 4, increment 40, new
								// value 240; start 0 gives modifier 0.1, 5 px gives 0.5, bumped to
								// 1.
								modifier = System.Math.Abs(startvalue)/50;
								if(modifier == 0) modifier = 0.1;
								increment = (e.X - iStartLeft) * modifier;
								// Any nonzero step smaller than one unit becomes exactly +1 or -1, so a
								// coarse drag always changes the rounded whole number.
								if(increment<1.0 && increment >0.0)	increment = 1.0;	// increment stopper up
								else if(increment>-1.0 && increment<0.0)increment = -1.0;	// increment stopper down
								newValue = System.Math.Round((startvalue + increment), 0);
								if(bUseMinMaxValue)
								{
									// Max is applied before min, so if MinValue exceeds MaxValue
									// the result is MinValue.
									newValue = (newValue <= maxValue)?newValue:maxValue;
									newValue = (newValue >= minValue)?newValue:minValue;
								}
                                if (!(ValueRestriction == NumberValidationEnum.AnyNumber))
                                {
                                    // A value breaking the sign rule falls back to dValue, the
                                    // last accepted value, in the unit shown in the box.
                                    this.EnforceValueRestrictions(ref newValue, ToDisplayValue(dValue));
                                }
							}
							else
							{
								// Fine step is 0.002 per pixel, so each 5 px step moves the value
								// by 0.01, rounded to Precision digits.
								increment = (e.X - iStartLeft) * 0.002;
								newValue = System.Math.Round((startvalue + increment), precision);
								if(bUseMinMaxValue)
								{
									newValue = (newValue <= maxValue)?newValue:maxValue;
									newValue = (newValue >= minValue)?newValue:minValue;
								}
                                if (!(ValueRestriction == NumberValidationEnum.AnyNumber))
                                {
                                    this.EnforceValueRestrictions(ref newValue, ToDisplayValue(dValue));
                                }
							}
                            // refresh text
                            if (this.Text != newValue.ToString())
                                this.Text = newValue.ToString();
                            // reset cursor position
                            if (e.X > this.iStartLeft)
                                this.Select(selStart, selLength);
						}
					}
				}
			}
		}

        /// <summary>
        /// Effects only the newValue - assumes oldValue is valid with regard to restrictions
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="oldValue"></param>
        private void EnforceValueRestrictions(ref double newValue, double oldValue)
        {
            // Replaces newValue with oldValue when the sign or percent rule is broken; range and
            // integer rules are not checked here. PercentValue allows 0 to 100 inclusive;
            // AnyNumber falls to default and keeps newValue.
            switch (this.ValueRestriction)
            {
                case NumberValidationEnum.AnyNonZero:
                     if (newValue == 0.0)
                     {
                         // dont allow 0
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
                     if (newValue < 0.0 || newValue > 100)
                     {
                         newValue = oldValue;
                     }
                     break;
                default:
                     break;   
            }
        }

        /// <summary>
        /// Returns a stored value in the unit shown in the box.
        /// </summary>
        private double ToDisplayValue(double value)
        {
            // Used to compare drag results with dValue in the same unit; if conversion throws, the
            // centimeter value is returned unchanged.
            if (this._parameterType != ParameterTypeEnum.Length) return value;
            try
            {
                return UnitsOfMeasure.ConvertUnit(value, UnitsOfMeasure.LengthUnit.Centimeter, FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit);
            }
            catch
            {
                return value;
            }
        }

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			// Base handling is skipped, so MouseDoubleClick subscribers are not notified.
			this.SelectAll ();
		}
		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			base.OnMouseUp (mevent);
			// Restores the normal cursor after the NoMoveHoriz cursor set for an Alt drag.
			this.Cursor = Cursors.IBeam;
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// Spaces are removed and commas turned into dots so the invariant-culture parse
			// accepts either separator, e.g. "1 234,5" becomes "1234.5".
			sText = this.Text.Trim().Replace(" ","");
			sText = sText.Replace(",",".");
			if(FX64_Utility.IsNumeric(sText)) 
			{
				if((ModifierKeys & Keys.Alt) != 0)
				{
					startvalue = System.Convert.ToDouble(sText, System.Globalization.NumberFormatInfo.InvariantInfo);
					iStartLeft=e.X;
					this.Cursor = Cursors.NoMoveHoriz;
					// Ctrl together with Alt picks fine dragging, but integer boxes always get
					// coarse whole-number steps.
					if((ModifierKeys & Keys.Control) == 0 || this.IsInteger == true) 
					{	iExponent = 0;  }
					else 
					{	iExponent = 2; }
					// Rewrites the text in current-culture format, which runs OnTextChanged before
					// dragging starts.
					this.Text = startvalue.ToString();
				}
			}
		}
		protected override void OnTextChanged(EventArgs e)
		{
			// for Inventor API
			bool bIgnoreSelectSetEventsOrig  = FX64_Utility.IgnoreSelectSetEvents;
			// Set for the whole handler so selection-set events raised by the Inventor calls below
			// can be ignored elsewhere; the previous value is restored at the end.
			FX64_Utility.IgnoreSelectSetEvents = true;

			// remember SelectPos
			bool hadFocus = this.Focused;
			this.selStart = this.SelectionStart;
			this.selLength = this.SelectionLength;
			// for Inventor API
			this.selectedComponent = null;
			if(FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && FX64_Utility.InvApp.ActiveDocument.SelectSet.Count > 0)
			{
				// Index 1 is the first item, as Inventor API collections are one-based.
				selectedComponent = ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet[1];
			}
            
            // act
			string strTmp = this.Text.Trim().Replace(" ","");
			// On failure dValue stays unchanged, TextChanged is not raised and the text stays red
			// from validation.
			if(validateNumericInput())
            {
                double dblTmp = System.Convert.ToDouble(strTmp.Replace(",","."), System.Globalization.NumberFormatInfo.InvariantInfo);
                if (this._parameterType == ParameterTypeEnum.Length)
                {
                    // convert to cm unit
                    try
                    {
                        // If conversion throws, the number is stored as typed.
                        dblTmp = UnitsOfMeasure.ConvertUnit(dblTmp, FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit, UnitsOfMeasure.LengthUnit.Centimeter);
                    }
                    catch { }
                }

                // TextChanged is raised only when the stored value actually changes, so retyping
                // the same number raises nothing.
                if (dblTmp != dValue)
                {
                    dValue = dblTmp;
                    // Writing the rounded Text here re-enters OnTextChanged with the rounded text
                    // before this call raises TextChanged itself.
                    if (dValue != System.Math.Round(dValue, precision))
                    {
                        // set to presetted precision level
                        double dTmpValue = System.Math.Round(dValue, precision);
                        if (this._parameterType == ParameterTypeEnum.Length)
                        {
                            try
                            {
                                this.Text = UnitsOfMeasure.ConvertUnit(dTmpValue, UnitsOfMeasure.LengthUnit.Centimeter, FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit).ToString();
                            }
                            catch 
                            {
                                this.Text = dTmpValue.ToString();
                            }
                        }
                        else
                            this.Text = dTmpValue.ToString();
                    }
                    base.OnTextChanged(e);
                }
            }
			// for Inventor API
			if(FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && FX64_Utility.InvApp.ActiveDocument.SelectSet.Count == 0 && this.selectedComponent != null)
			{
				try
				{
					((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Select(this.selectedComponent);
				}
				catch{}
			}

			// attempt to restore cursor position (sometimes works)
			try
			{
				// Setting Text can move the caret or focus, so both are put back from the values
				// saved at entry.
				if (hadFocus) this.Focus();
				this.Select(this.selStart, this.selLength);
			}
			catch{}

			// for Inventor API
			FX64_Utility.IgnoreSelectSetEvents = bIgnoreSelectSetEventsOrig;
		}

        /// <summary>
        /// Checks the entered Text if it can successfully translate
        /// text into  a double value - true on success, otherwise false
        /// </summary>
        /// <returns>false if contents string can't be translated into a double value, otherwise true</returns>
		public bool validateNumericInput()
        {            
            // Checks the text as typed, so for Length parameters MinValue, MaxValue and the
            // percent range compare in the displayed unit while dValue is in centimeters. The
            // local dValue hides the field and never updates it.
            string strValue = this.Text.Trim().Replace(" ", "");
            double dValue = 0.0;
            // - check if input string is empty or is no number
            if (strValue == "")
            {
                this.ForeColor = Color.Red;
                return false;
            }
            else if (!Information.IsNumeric(strValue))
            {
                this.ForeColor = Color.Red;
                return false;
            }
            // - try converting to double
            try
            {
                dValue = System.Convert.ToDouble(strValue.Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            catch 
            {
                this.ForeColor = Color.Red;
                return false;
            }
            // - check if min/max in reach
			if(bUseMinMaxValue)
			{
				if( dValue < minValue || dValue > maxValue)
				{
                    this.ForeColor = Color.Red;
                    return false;
				}
            }
            // - check if Input must be integer type
            if (IsInteger)
            {
                try
                {
                    // Remainder by 1.0 finds a fraction, e.g. 2.5 % 1.0 is 0.5, so it is rejected.
                    if (dValue % 1.0 != 0)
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
            // - check if restricted signs applies
            try
            {
                switch (this.ValueRestriction)
                { 
                    case NumberValidationEnum.AnyNonZero:
                        if (dValue == 0.0)
                        {
                            this.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.PositiveOrZero:
                        if (dValue < 0.0)
                        {
                            this.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.PositiveNonZero:
                        if (dValue <= 0.0)
                        {
                            this.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.NegativeOrZero:
                        if (dValue > 0.0)
                        {
                            this.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.NegativeNonZero:
                        if (dValue >= 0.0)
                        {
                            this.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case NumberValidationEnum.PercentValue:
                        if (dValue < 0.0 || dValue > 100.0)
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
            // success !
            this.ForeColor = FX64_Utility.ForeColor;
            return true;
        }

		#endregion CUSTOM CONTROL STUFF

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
