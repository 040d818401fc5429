using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace SysaTra
{
	/// <summary>
	/// Erweiterte Textboxklasse für Zahlen.
    /// Mausziehen während Alt erhöht/vermindert um Changewert.
    /// Min und max Wert gesetzt
	/// </summary>
    public class FX64_NumericBox : TextBox, FX64_IDisplayColors
	{
		/// <summary>
		/// PercentValue limits the value to the range 0 to 100, inclusive.
		/// </summary>
		public enum NumberValidationEnum
		{
			AnyNumber,
			PositiveOrZero,
			PositiveNonZero,
			NegativeOrZero,
			NegativeNonZero,
			AnyNonZero,
			PercentValue
		}
		private double dValue;
		private bool _isInteger = false;
		private NumberValidationEnum _valueRestriction = NumberValidationEnum.AnyNumber;
        // 12 is the default - because I haven't seen a slection of > 12 durring the last month 
        // but if we hawe to change it once, it can be done with the property
		private int precision = 12;
        /// <summary>
        /// 0 means the whole-number drag; 2 means the fine drag set by Alt+Ctrl in OnMouseDown.
        /// </summary>
        private int iExponent = 0;
		private int iStartLeft = new int();
		private string[] number = null;
		private double modifier=0, increment=0, direction=0;
		/// <summary>
		/// The separator is captured once, at construction, from the culture current at that time.
		/// </summary>
		private char cSep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
		private double minValue=0;
		private double maxValue=0;
		private double newValue=0;
		private string txt = "";
		private bool bStaticColors = false;
		private bool bUseMinMaxValue = false;
		private double startvalue = 0;
		private int selStart, selLength;
		private object selectedComponent = null;
		private System.ComponentModel.IContainer components = null;

		public FX64_NumericBox()
		{
			InitializeComponent();
            SetColors();
        }

        /// <summary>
        /// The setter only writes Text; dValue changes when OnTextChanged accepts the new text.
        /// </summary>
        public double Value
        {
            get { return this.dValue; }
            set { this.Text = value.ToString(); }
        }

        /// <summary>
        /// With StaticColor set, the colour-change events are suppressed. The property values
        /// themselves are still assigned.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
        {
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

		#region Properties

		[Category("Data"),
		Description("Will keep designer settings - overwriting not allowed")]
		public bool StaticColor
		{
			get { return bStaticColors; }
			set { bStaticColors = value; }
		}

		[Category("Data"),
		Description("If set to false, the Minimum and Maximum Values are ignored")]
		public bool UseMinMaxValue
		{
			get { return bUseMinMaxValue; }
			set { bUseMinMaxValue = value; }
		}

		[Description("Set Minimum Value - negative values allowed"), 
		Category("Data")]
		public double MinValue
		{
			get { return minValue; }
			set { minValue = value; }
		}

        /// <summary>
		/// Set Maximum Value
		/// </summary>
		[Category("Data"),
		Description("Set Maximum Value")]
		public double MaxValue
		{
			get { return maxValue; }
			set	{ maxValue = value; }
		}

        [Category("Data"),
        Description("Display precision for decimal digits")]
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

		[Category("Data"),
		Description("Input Number must me an Integer")]
		public bool IsInteger
		{
			get { return _isInteger; }
			set { _isInteger = value; }
		}

		[Category("Data"), 
		Description("limit input numbers to specific valuation")]
		public NumberValidationEnum ValueRestriction
		{
			get { return _valueRestriction; }
			set { _valueRestriction = value; }
		}

		/// <summary>
		/// true if Text matches validation restrictions
		/// </summary>
		[Category("Data"),
		Description("Read Only bool - true if current text/value matches the specified criteria")]
		public bool ValidNumber
		{
			get  { return validateNumericInput(); }
		}
		
		#endregion

		protected override void InitLayout()
		{
			base.InitLayout ();
			TextAlign = HorizontalAlignment.Center;
		}

		/// <summary>
		/// Only every 5th pixel of offset from the press point is handled, which sets the drag
		/// speed and limits how often Text is rewritten.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
            // velocity of the counting up/down
            if ((e.X - iStartLeft) % 5 != 0)
                return;

            //Wenn gleichzeitig links und Mausbewegung auf der TextBox wird 
            //Zahl um wert erhöht / vermindert , 
			if( IsNumeric( Text))
			{
                //das SetText wird immer die gesamte Zahl neu gesetzt, zurückgesetzt das müssen wir sonst passt die selektion nicht.
				selStart = this.SelectionStart;
				selLength = this.SelectionLength;
				if( e.Button == MouseButtons.Left)
				{	//nur wenn linke Maustaste gedrückt
                    if ((ModifierKeys & Keys.Alt) != 0)
                    {	//nur wenn Alt-Taste gedrückt
                        // Whole-number drag: each pixel adds one fiftieth of the start value (0.1
                        // if the start is zero). The step is forced to at least ±1, so rounding to
                        // 0 places never swallows it. Example: start 200, 10 px right gives 200 +
                        // 40 = 240.
                        if (iExponent == 0)
                        {   //Bei Zahlen bis zum E, wird hier der aktuelle Wert / 50 aufgenommen um aus dem Änderungswert einen Modifier zu bilden
                            modifier = Math.Abs(startvalue) / 50.0;
                            if (modifier == 0)
                                modifier = 0.1;
                            increment = ((e.X - iStartLeft) * modifier);
                            
                            // wenn der increment vom Round auf 0 gerundet würde , setze auf 1 oder -1 - Bugfix
                            if (increment < 1.0 && increment > 0.0)
                                increment = 1.0;
                            else if (increment > -1.0 && increment < 0.0)
                                increment = -1.0;

                            //runde und setze den Wert neu
                            newValue = Math.Round(startvalue + increment, 0);

                            // The range clamp runs before the sign rule. If the clamped value
                            // breaks the rule, the value from before the drag is kept instead.
                            if (bUseMinMaxValue)
                            {
                                newValue = newValue <= maxValue ? newValue : maxValue;
                                newValue = newValue >= minValue ? newValue : minValue;
                            }
                            if (ValueRestriction != NumberValidationEnum.AnyNumber)
                            {
                                EnforceValueRestrictions(ref newValue, dValue);
                            }
                        }
                        else
                        {
                            // Fine drag: 0.002 per pixel, rounded to Precision. 5 px gives +0.01.
                            increment = ((e.X - iStartLeft) * 0.002);
                            newValue = Math.Round(startvalue + increment, Precision);
                            if (bUseMinMaxValue)
                            {
                                newValue = newValue <= maxValue ? newValue : maxValue;
                                newValue = newValue >= minValue ? newValue : minValue;
                            }
                            if (ValueRestriction != NumberValidationEnum.AnyNumber)
                            {
                                EnforceValueRestrictions(ref newValue, dValue);
                            }
                        }
                        //Wenn sich was geändert hat - Wert neu setzen
                        if (this.Text != newValue.ToString())
                            this.Text = newValue.ToString();

                        //wenn die aktuelle Mausposition weiter rechts als die Startposition ist, die letzte Selection wieder setzen
                        //beim Und umschalten von linksziehen auf rechtsziehen wird das Selection Zeichen wieder auf den Start gesetzt
                        if (e.X > iStartLeft)
                            this.Select(selStart, selLength);
                    }
				}
			}
		}
        
        /// <summary>
        /// Replaces newValue with oldValue when it breaks ValueRestriction. The range clamp is not
        /// checked here.
        /// </summary>
        private void EnforceValueRestrictions(ref double newValue, double oldValue)
        {
            // set old value for restrictions breach
            switch (ValueRestriction)
            {
                case NumberValidationEnum.AnyNonZero:
                    if (newValue == 0)
                    {
                        newValue = oldValue;
                    }
                    break;
                case NumberValidationEnum.PositiveOrZero:
                    if (newValue < 0)
                    {
                        newValue = oldValue;
                    }
                    break;
                case NumberValidationEnum.PositiveNonZero:
                    if (newValue <= 0)
                    {
                        newValue = oldValue;
                    }
                    break;
                case NumberValidationEnum.NegativeOrZero:
                    if (newValue > 0)
                    {
                        newValue = oldValue;
                    }
                    break;
                case NumberValidationEnum.NegativeNonZero:
                    if (newValue >= 0)
                    {
                        newValue = oldValue;
                    }
                    break;
                case NumberValidationEnum.PercentValue:
                    if (newValue < 0 || newValue > 100)
                    {
                        newValue = oldValue;
                    }
                    break;
            }
        }

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			this.SelectAll ();
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			base.OnMouseUp( mevent);
			this.Cursor = Cursors.IBeam;
		}

		/// <summary>
		/// Alt+press starts a drag: it normalises the separator, stores the start value and
		/// position, and with Ctrl on a non-integer box forces two decimals for the fine drag. A
		/// press without Alt is left as ordinary text selection.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
            // erstmal das Trimmen des Textes
			txt = this.Text.Trim().Replace(" ", "");
            //alte Mischung aus Punkt und Komma beseitigen
			txt = txt.Replace('.', cSep);
			txt = txt.Replace(',', cSep);

			if( IsNumeric( txt)==true)
			{
				if((ModifierKeys & Keys.Alt) != 0 )
				{	//nur wenn Alt gedrückt, ansonsten normal mausklick für Selection.
                    // den aktuellen Wert merken
					dValue=double.Parse( txt);
                    // und den nummerischen Teil in das variantenfähige Array mergen
                    number = dValue.ToString().Split(cSep);
                    // getklickte Position merken, auch für das horizontale rechtsziehen notwenid.
					iStartLeft = e.X;

                    // den akt Wert auf die StartVariable schreiben
					startvalue = dValue;
                    // Curser auf waagerechtes Pfeile setzen.
					this.Cursor = Cursors.NoMoveHoriz;

                    //wenn die Strg-Taste auch noch gedrückt ist Absetzt aber nicht wenn es Integerwerte sind
					if(((ModifierKeys & Keys.Control) == 0) || IsInteger == true)
                    {
                        iExponent = 0;
                    }
					else 
					{	//Gewagt - Strg gedrückt, dann sofort zwei Nachkommastellen in den Text setzen.
						//Unvalide Texteingaben sind zwar möglich, allerdings steigt ValidNumbner auf false
						//und der Text wird rot. 
						txt = string.Format("{0:0.00}",dValue);
						iExponent = 2;
					}
					this.Text = txt;
				}	//Alt Classic gedrückt
			}	//IsNumeric
		}

		/// <summary>
		/// Accepted text updates dValue and raises TextChanged only when the number actually
		/// changed, which stops the re-rounding assignment from recursing forever. Invalid text
		/// leaves dValue unchanged and raises no event. The selection is saved and restored because
		/// rewriting Text resets it.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			//To Enable Selection of TextBox when Searching
			selStart = this.SelectionStart;
			selLength = this.SelectionLength;
			selectedComponent = null;
			string txt = this.Text.Trim().Replace(" ", "");

            // nur bei gültigen Texteingaben 
			if (validateNumericInput() == true)
			{
				//To Avoid Unrequired Recursive Calls in this Event
				if (double.Parse(txt) != dValue)
				{
					dValue = double.Parse(txt);
					if (dValue!=System.Math.Round(dValue, precision))
                    {
                        this.Text = System.Math.Round(dValue, precision).ToString();
                    }
					base.OnTextChanged(e);
				}
			}
			try
			{
				if (this.ContainsFocus) this.Focus();
				this.Select(selStart, selLength);
			}
			catch {}
		}

        /// <summary>
        /// Checks, in order: empty, numeric, range (only when enabled), integer, then sign rule. It
        /// colours the text red on failure and restores the shared colour on success, so even
        /// reading ValidNumber changes ForeColor.
        /// </summary>
        public bool validateNumericInput()
        {
            string txt = this.Text.Trim().Replace(" ", "");

            if (txt == "")
            {
                this.ForeColor = Color.Red;
                return(false);
            }

            if (Information.IsNumeric(txt) == false)
            {
                this.ForeColor = Color.Red;
                return (false);
            }

            //If Nummeric Also Check on Limits
            if (bUseMinMaxValue)
            {
                if ((double.Parse(txt) < minValue) || (double.Parse(txt) > maxValue))
                {
                    this.ForeColor = Color.Red;
                    return (false);
                }
            }

            //If Integers are demanded, No Floteing Points are allowed - Check if Floating Point is in String
            if (IsInteger)
            {
                try
                {
                    // Text that Int64 conversion rejects, such as a decimal number, throws and
                    // counts as invalid.
                    if (Convert.ToDouble(txt) != Convert.ToInt64(txt))
                    {
                        this.ForeColor = Color.Red;
                        return (false);
                    }
                }
                catch
                {
                    this.ForeColor = Color.Red;
                    return (false);
                }
            }

            //Do Normal Input Value Checking
            try
            {
                double dTemp = Convert.ToDouble(txt);

                switch (ValueRestriction)
                {
                    case NumberValidationEnum.AnyNonZero:
                        if (dTemp == 0)
                        {
                            this.ForeColor = Color.Red;
                            return (false);
                        }
                        break;
                    case NumberValidationEnum.PositiveOrZero:
                        if (dTemp < 0)
                        {
                            this.ForeColor = Color.Red;
                            return (false);
                        }
                        break;
                    case NumberValidationEnum.PositiveNonZero:
                        if (dTemp <= 0)
                        {
                            this.ForeColor = Color.Red;
                            return (false);
                        }
                        break;
                    case NumberValidationEnum.NegativeOrZero:
                        if (dTemp > 0)
                        {
                            this.ForeColor = Color.Red;
                            return (false);
                        }
                        break;
                    case NumberValidationEnum.NegativeNonZero:
                        if (dTemp >= 0)
                        {
                            this.ForeColor = Color.Red;
                            return (false);
                        }
                        break;
                    case NumberValidationEnum.PercentValue:
                        if (dTemp < 0 || dTemp > 100)
                        {
                            this.ForeColor = Color.Red;
                            return (false);
                        }
                        break;
                }
            }
            catch (FormatException)
            {
                this.ForeColor = Color.Red;
                return (false);
            }
            this.ForeColor = FX64_Colors.ForeColor;
            return (true);
        }

		private static bool IsNumeric(string input)
		{
			return Microsoft.VisualBasic.Information.IsNumeric(input);
		}

        public void SetColors()
        {
            try
            {
                this.ForeColor = FX64_Colors.ForeColor;
                this.BackColor = FX64_Colors.BackColor;
            }
            catch { }

            recursecontrols(this, FX64_Colors.ForeColor, FX64_Colors.BackColor);

            this.Invalidate();
        }

        private void recursecontrols(Control parentControl, Color foreColor, Color backColor)
        {
            foreach (Control control in parentControl.Controls)
            {
                if (control is Label)
                {
                    (control as Label).UseCompatibleTextRendering = false;
                }
                if (control is CheckBox)
                {
                    (control as CheckBox).UseCompatibleTextRendering = false;
                }
                if (control is RadioButton)
                {
                    (control as RadioButton).UseCompatibleTextRendering = false;
                }

                if (control is FX64_IDisplayColors)
                {
                    (control as FX64_IDisplayColors).SetColors();
                }

                if (control.Controls != null)
                {
                    recursecontrols(control, foreColor, backColor);
                }
            }
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
