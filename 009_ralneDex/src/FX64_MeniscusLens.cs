/*
 * Edits a meniscus lens given by two radii of curvature, a distance and a diameter, using four
 * numeric boxes drawn over a background picture. Each box's TextChanged handler checks all four
 * values together in validateNumbers, copies the edited value into its FX64_Parameter model and
 * raises the ParamsChanged event held in pp. A mouse drag on a box raises the same event if the
 * value differs between press and release. bSettingValues is set around programmatic updates so
 * the handlers skip checking and notifying. ControlParameters exposes the four models and
 * refreshes them from the boxes on every read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ralneDex.Templates;
using ralneDex;
using System.Threading;
using System.Drawing;

namespace ralneDex
{
	[Serializable]
	public partial class FX64_MeniscusLens : FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
	{
		/// <summary>
		/// Backing delegate for ParamsChangedEventHandler; it is null until a subscriber is added,
		/// and every raise path reads it.
		/// </summary>
		private FX64_Template_ParamsChangedEventHandler pp;

		#region Member definitions
		/// <summary>
		/// Model values default to radius1 3.0, radius2 3.0, distance 0.5 and diameter 2.0;
		/// ResetToDefault restores the same numbers.
		/// </summary>
		private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1",3.0);
		private FX64_Parameter _modelRadius2 = new FX64_Parameter("radius2", 3.0);
		private FX64_Parameter _modelDistance = new FX64_Parameter("distance",0.5);
		private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter",2.0);

		/// <summary>
		/// Filled in the constructor in the order radius1, radius2, distance, diameter.
		/// </summary>
		private List<FX64_Parameter> _controlParameters= new List<FX64_Parameter>();
		
		/// <summary>
		/// While true, the four TextChanged handlers do nothing, so values the code sets itself are
		/// neither checked nor reported.
		/// </summary>
		private bool _bSettingValues=false;
		#endregion

		public bool bSettingValues
		{
			get { return _bSettingValues; }
			set { _bSettingValues = value; }
		}

		/// <summary>
		/// Value of the box under the mouse at press time, compared on release to decide whether to
		/// raise the event.
		/// </summary>
		double currentVal;
		
		public FX64_MeniscusLens()
		{
			// The InitializeComponent() call is required for Windows Forms designer support.

			bSettingValues = true;

			InitializeComponent();

            InitializeLanguage();
			
            SetStyleToControl();
			
			//###########################################
			//
			// add the following code when using the control with parameters
			//
			try
			{
				this._controlParameters.Add(this._modelRadius1);
				this._controlParameters.Add(this._modelRadius2);
				this._controlParameters.Add(this._modelDistance);
				this._controlParameters.Add(this._modelDiameter);

				this.txtRadius1.Value = this._modelRadius1.Value;
				this.txtRadius2.Value = this._modelRadius2.Value;
				this.txtDiameter.Value = this._modelDiameter.Value;
				this.txtDistance.Value = this._modelDistance.Value;

                // Clears the error label last, after InitializeLanguage may have put "Fehler" in
                // it.
                this.lblErrors.Text = "";
            }
			catch
			{
				FX64_Utility.Log("Exception in FX64_MeniscusLens > value initialization");
			}
			//
			//###########################################
			
			bSettingValues = false;
		}
		
		#region Other stuff

		/// <summary>
		/// Returns true only if every box holds a valid number, both radii exceed half the
		/// diameter, and then either R1 &lt;= R2 or the computed edge diameter exceeds the entered
		/// one. On failure it writes a message and colours lastInput red; on success it restores
		/// the normal fore colour.
		/// </summary>
		public bool validateNumbers(TextBox lastInput)
		{
			if (!this.txtRadius1.ValidNumber || !this.txtRadius2.ValidNumber || !this.txtDiameter.ValidNumber || !this.txtDistance.ValidNumber)
			{
				this.lblErrors.Text = "one of the input values is not a valid number!";
				return false;
			}

			double R1 = this.txtRadius1.Value;
			double R2 = this.txtRadius2.Value;
			double dia = this.txtDiameter.Value;
			double t1 = this.txtDistance.Value;

			bool noDiaError = true;

			// Example: diameter 2.0 needs both radii above 1.0; the defaults 3.0 and 3.0 pass.
			if (R1 > dia / 2.0 && R2 > dia / 2.0)
			{
				this.lblErrors.Text = "";
				this.txtRadius1.ForeColor = FX64_Utility.ForeColor;
				this.txtRadius2.ForeColor = FX64_Utility.ForeColor;
				this.txtDiameter.ForeColor = FX64_Utility.ForeColor;

				noDiaError = false;
			}
            else
			{
				this.lblErrors.Text = "the radii of curvature must be at least half the lens diameter!";
				lastInput.ForeColor = System.Drawing.Color.Red;
				return false;
			}

			if (noDiaError)
				return true;

			// Example: R1 4, R2 3, distance 0.5 give a computed diameter of about 5.10, which
			// exceeds an entered 2.0, so the check passes.
			if (R1 <= R2 || this.calculateLensDiameter(R1, R2, t1) > dia)
			{
				this.lblErrors.Text = "";
				this.txtRadius1.ForeColor = FX64_Utility.ForeColor;
				this.txtRadius2.ForeColor = FX64_Utility.ForeColor;
				this.txtDiameter.ForeColor = FX64_Utility.ForeColor;
				this.txtDistance.ForeColor = FX64_Utility.ForeColor;
				return true;
			}
			else
			{
				this.lblErrors.Text = "reduce diameter or radius1 or increase radius2 or thickness!";
				lastInput.ForeColor = System.Drawing.Color.Red;
				return false;
			}
		}

		/// <summary>
		/// Treats the surfaces as two spheres whose centres lie thicke apart on the axis; h is the
		/// distance from the first centre to the plane where they intersect, and the result is the
		/// diameter of that circle. Example: 4, 3, 0.5 give thicke 1.5, h = (2.25 + 16 - 9) / 3 ≈
		/// 3.083, half-width √(16 - 9.507) ≈ 2.548, result ≈ 5.096. If h exceeds Radius1 the square
		/// root is NaN, and the caller's comparison then fails.
		/// </summary>
		private double calculateLensDiameter(double Radius1, double Radius2, double thickness)
		{
			double thicke = Radius1 - Radius2 + thickness;
			double h = (Math.Pow(thicke, 2.0) + Math.Pow(Radius1, 2.0) - Math.Pow(Radius2, 2.0)) / (2 * thicke);
			double diameter = Math.Sqrt(Math.Pow(Radius1, 2.0) - Math.Pow(h, 2.0));
			return 2 * diameter;
		}

		#endregion
		
		#region GUI Events
		
		void txtRadius1_TextChanged(object sender, EventArgs e)
		{
			if(!this.bSettingValues)
			{
				if (!this.validateNumbers(sender as TextBox))
					return;

				// The model is updated only after validation passes, so it never holds a value
				// that failed the check.
				this._modelRadius1.Value = this.txtRadius1.Value;
				// If no subscriber exists pp is null; the resulting exception is caught, so the
				// edit is kept without any notification.
				try
				{	pp((Control)this.txtRadius1);	}
				catch {}
			}
		}
		
		void txtRadius2_TextChanged(object sender, EventArgs e)
		{
			if(!this.bSettingValues)
			{
				if (!this.validateNumbers(sender as TextBox))
					return;

				this._modelRadius2.Value = this.txtRadius2.Value;
				try
				{	pp((Control)this.txtRadius2);	}
				catch {}
			}
		}
		
		void txtDiameter_TextChanged(object sender, EventArgs e)
		{
			if(!this.bSettingValues)
			{
				if (!this.validateNumbers(sender as TextBox))
					return;

				this._modelDiameter.Value = this.txtDiameter.Value;
				try
				{	pp((Control)this.txtDiameter);	}
				catch {}
			}
		}
		
		void txtDistance_TextChanged(object sender, EventArgs e)
		{
			if(!this.bSettingValues)
			{
				if (!this.validateNumbers(sender as TextBox))
					return;

				this._modelDistance.Value = this.txtDistance.Value;
				try
				{	pp((Control)this.txtDistance);	}
				catch {}
			}
		}

		#endregion
		
		#region Public Implementation of FX64_IControlParameters
		// indicates that this control contains controllable parameters
		
		/// <summary>
		/// gets and sets the list of controllable parameters, implicitly updating the control upon set
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<FX64_Parameter> ControlParameters
		{
			// Copies all four box values into the models first, so callers always read what is on
			// screen.
			get
			{
				this._modelDistance.Value=this.txtDistance.Value;
				this._modelDiameter.Value=this.txtDiameter.Value;
				this._modelRadius1.Value=this.txtRadius1.Value;
				this._modelRadius2.Value=this.txtRadius2.Value;
				return this._controlParameters;
			}
			set
			{
				// Stores the given list as is; the getter still writes into the four model fields,
				// not into the list's elements.
				this._controlParameters = value;
			}
		}
		#endregion
		
		#region Public Implementation of FX64_IPresentationStyle
		// indicates that this control has a layout
		
		/// <summary>
		/// sets style according to DarkBackColor flag
		/// </summary>
		public void SetStyleToControl()
		{
			Color forecolor = FX64_Utility.ForeColor;
			
			FX64_LambdaSpectApplication.eBackColorStyle style = FX64_Utility.BackColorStyle;
			
			ForeColor = forecolor;
			
			if(style == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
			{
				BackColor=FX64_Utility.DarkBackground;
				
			}
			else // style is light
			{
				BackColor=FX64_Utility.LightBackground;
				
			}
			
			// Every direct child, the error label included, receives the shared fore colour and
			// the theme background, replacing the colours set in the designer.
			foreach(Control uc in Controls)
			{
				uc.ForeColor=forecolor;
				
				if(style == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
				{
					uc.BackColor=FX64_Utility.DarkBackground;
					
				}
				else // style is light
				{
					uc.BackColor=FX64_Utility.LightBackground;
					
				}
			}
			
			if(style == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
				this.BackgroundImage = Properties.Resources.Meniskus;

			}
			else // style is light
			{
				this.BackgroundImage = Properties.Resources.Meniskus_Light;
				
			}
			
			
			// Forces a repaint so the new background picture and colours appear at once.
			Invalidate();
		}
		#endregion
		
		#region Public Implementation of FX64_ILocalizable
		// indicates that this control has translatable strings
		
		public void InitializeLanguage()
		{
			// Any value other than "Deutsch" falls back to English; the unit name comes from the
			// application's length-unit setting.
			if (FX64_Utility.Language == "Deutsch")
			{
				this.lblErrors.Text = "Fehler";
				this.lblDimensions.Text = String.Format("*Maße in {0} / Grad",UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit) );
			}
			else
			{
				this.lblDimensions.Text = String.Format("*Dimensions in {0} / degree",UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit) );
				
			}
		}
		#endregion

		#region Event Handling
		public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
		{
			add
			{
				FX64_Template_ParamsChangedEventHandler initial;
				
				FX64_Template_ParamsChangedEventHandler combined;
				
				// Lock-free add: re-reads pp and retries the combine whenever another thread
				// swapped the delegate between the read and the CompareExchange.
				do
				{
					
					initial = pp;
					
					combined = (FX64_Template_ParamsChangedEventHandler) System.Delegate.Combine(initial, value);
				}
				
				while (System.Threading.Interlocked.CompareExchange(ref pp, combined, initial) != initial);
			}
			remove
			{
				FX64_Template_ParamsChangedEventHandler initial;
				
				FX64_Template_ParamsChangedEventHandler removed;

                do
				{
					
					initial = pp;
					
					// Same retry loop as add; removing a delegate that is not subscribed leaves pp
					// unchanged.
					removed = (FX64_Template_ParamsChangedEventHandler) System.Delegate.Remove(initial, value);
				}
				
				while (System.Threading.Interlocked.CompareExchange(ref pp, removed, initial) != initial);
			}
		}
		#endregion
		
		protected override void OnLoad( System.EventArgs e )
		{
			base.OnLoad( e );
			// Subscribed in OnLoad, so drag notifications start only once the control has loaded.
			UserControlMouseUp +=new FX64_Controls.FX64_UserControlMouseEvents.FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
			UserControlMouseDown +=new FX64_Controls.FX64_UserControlMouseEvents.FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
		}

		void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
		{
			currentVal = (sender as FX64_Controls.FX64_NumericBox).Value;
		}

		void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
		{
			// just invoke event, if numeric box value has changed
			if(currentVal!= (sender as FX64_Controls.FX64_NumericBox).Value)
				if((sender as FX64_Controls.FX64_NumericBox).validateNumericInput())
			{
				// Copying pp into a local means a concurrent remove cannot make it null between
				// the check and the call.
				FX64_Template_ParamsChangedEventHandler handler = pp;
				if (handler != null)
					handler((Control)sender);
			}
			
		}
		
		public void ResetToDefault()
		{
			// Each chained assignment sets the model first and then the box to the same default.
			this.txtRadius1.Value = this._modelRadius1.Value = 3.0;
			this.txtRadius2.Value = this._modelRadius2.Value = 3.0;
			this.txtDiameter.Value = this._modelDiameter.Value = 2.0;
			this.txtDistance.Value = this._modelDistance.Value = 0.5;
		}
		
	}
}
