/*
 * Edits the geometry of a micro lens array (overall width, height and depth, one cell pitch and
 * the lens radius) through five numeric boxes, and keeps six FX64_Parameter objects in step with
 * them. Each box's TextChanged handler runs the same chain: return while bSettingValues is set,
 * check the number, check divisibility and lens geometry in validateNumbers, ask for confirmation
 * through CheckFacetCountLimit when width, height or pitch change, then store the value and raise
 * ParamsChangedEventHandler. A declined confirmation puts the box back to the last stored value.
 * Mouse-up on a changed, valid box also raises the event. Colours, background image and the units
 * label follow global settings in FX64_Utility.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;

namespace ralneDex
{
	/// <summary>
	/// Parameter control for a micro lens array.
	/// </summary>
	[Serializable]
	public partial class FX64_LensArray : FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
	{
		/// <summary>
		/// Model parameters with their names and defaults; ResetToDefault writes the same numbers
		/// (2.0 wide, 2.0 high, 0.25 deep, 0.2 pitch, 0.5 radius) back, so the two places have to
		/// agree.
		/// </summary>
		private FX64_Parameter _modelDepth = new FX64_Parameter("depth", 0.25);
		private FX64_Parameter _modelWidth = new FX64_Parameter("width", 2.0);
		private FX64_Parameter _modelHeight = new FX64_Parameter("height", 2.0);
		/// <summary>
		/// Row and column offsets are separate parameters, but every write in this class sets both
		/// from the single txtCell box, so the cells stay square.
		/// </summary>
		private FX64_Parameter _lensColumnOffset = new FX64_Parameter("LensColumnOffset", 0.2);
		private FX64_Parameter _lensRowOffset = new FX64_Parameter("LensRowOffset", 0.2);
		private FX64_Parameter _lensRadius = new FX64_Parameter("LensRadius", 0.5);
		/// <summary>
		/// The constructor fills this list in a fixed order: depth, width, height, column offset,
		/// row offset, radius; ControlParameters hands it out.
		/// </summary>
		private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

		#region synchronization

		public FX64_LensArray()
		{
			// Set before the boxes are filled so their TextChanged handlers return at once instead
			// of validating and raising ParamsChangedEventHandler during construction.
			bSettingValues = true;
			
            //
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			InitializeLanguage();
            // Runs after InitializeComponent so the global colours replace the designer's and the
            // background image matches the style.
            SetStyleToControl();
            try
			{
				_controlParameters.Add(_modelDepth);
				_controlParameters.Add(_modelWidth);
				_controlParameters.Add(_modelHeight);
				_controlParameters.Add(_lensColumnOffset);
				_controlParameters.Add(_lensRowOffset);
				_controlParameters.Add(_lensRadius);
				// The boxes start from the parameter defaults rather than the designer's 10000;
				// txtCell shows the column offset, which equals the row offset.
				txtWidth.Value = _modelWidth.Value;
				txtHeight.Value = _modelHeight.Value;
				txtDepth.Value = _modelDepth.Value;
				txtCell.Value = _lensColumnOffset.Value;
				txtRadius.Value = _lensRadius.Value;
			}
			catch
			{
				// A failure here is only logged; construction goes on and the flag is still
				// cleared below.
				FX64_Utility.Log("Exception in FX64_Square > value initialization");
			}
			bSettingValues = false;
		}

        /// <summary>
        /// Returns true when the array stays at or under 400 facets, or when the user answers Yes
        /// to the prompt. The count is (width / pitch) * (height / pitch): the defaults give 10 *
        /// 10 = 100, under the limit; a pitch of 0.05 gives 40 * 40 = 1600 and the prompt appears.
        /// Callers revert the box when it returns false.
        /// </summary>
        private bool CheckFacetCountLimit()
        {
            double MaxFacetCount = 400;

            // calculate number of facets
            double facetcount = 0;
            string message = "Large numbers of micro lens facets can have a significant impact on the performance of both Inventor and LambdaSpect. With the current input, the lens array will consist of {0} micro lens facets. Do you really want to proceed?";
            // Only the exact language name "Deutsch" selects the German text; every other setting
            // gets English.
            if (FX64_Utility.Language == "Deutsch")
            {
                message = "Eine große Anzahl von Mikrolinsen kann die Leistung von Inventor und LambdaSpect deutlich beeinträchtigen. Mit den momentanen Eingabewerten würde die Anordnung aus {0} Mikrolinsen bestehen. Möchten Sie wirklich fortfahren?";
            }
            facetcount = (txtWidth.Value / txtCell.Value) * (txtHeight.Value / txtCell.Value);
            if (facetcount > MaxFacetCount)
            {
                return (MessageBox.Show(string.Format(message, facetcount.ToString()), "FX64 LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
            }
            else
                return true;
        }

        /// <summary>
        /// Checks the current box values as a whole and reports the first problem in lblErrors,
        /// colouring lastInput red. On success it clears the label and resets the boxes to the
        /// normal foreground; the cleared label is what lets the ControlParameters getter copy the
        /// boxes again.
        /// </summary>
        public bool validateNumbers(TextBox lastInput)
        {
            lblErrors.ForeColor = Color.Red;
            lblErrors.BackColor = Color.Transparent;

            // Depth minus radius; negative when the radius exceeds the depth, as with the defaults
            // (0.25 - 0.5 = -0.25).
            double facetDistance = txtDepth.Value - txtRadius.Value;
            // Width and height must each be a whole number of pitches. The quotient is compared
            // with Convert.ToInt32 of itself, which rounds, so float error such as 2.0 / 0.2
            // landing just under 10 still passes, while 2.0 / 0.3 = 6.67 against 7 fails. A zero
            // pitch is rejected first, and || stops before any division.
            if (txtCell.Value == 0 || !(txtHeight.Value / txtCell.Value).WithinTolerance(Convert.ToInt32(txtHeight.Value / txtCell.Value), 1e-08) || !(txtWidth.Value / txtCell.Value).WithinTolerance(Convert.ToInt32(txtWidth.Value / txtCell.Value), 1e-08))
            {
                lblErrors.Text = "invalid row/column count. height and width must be multiples of facet distance";
                lastInput.ForeColor = Color.Red;
                return false;
            }

            bool isGeometryValid = true;

            // calculate valid search space
            // valid v is base of a triangle with
            // c = +- sqrt(r^2 + (w/2)^2), c, r are known
            // v = sqrt (c^2 - r^2 - (w/2 - w)^2 = sqrt (r^2 + (w/2)^2 - r^2 - (w/2 - w)^2
            // alpha = asin(v/r)
            double vMax = 0;
            double halfwidth = txtCell.Value / 2;
            double radius = txtRadius.Value;
            // Acos followed by sin times r gives sqrt(r^2 - h^2); for the defaults h = 0.1 and r =
            // 0.5 this is sqrt(0.24), about 0.490. If the half pitch exceeds the radius, Acos
            // returns NaN and the NaN carries through to vMin.
            double alpha = Math.Acos(halfwidth / radius);
            vMax = (Math.Sin(alpha) * radius);

            //valid y on lens is - sqrt (r^2 + (w/2 - w)^2
            double vMin = 0;
            // The same step is repeated with vMax as the radius, so vMin = sqrt(r^2 - 2h^2); the
            // defaults give sqrt(0.23), about 0.480.
            radius = vMax;
            alpha = Math.Acos(halfwidth / radius);
            vMin = (Math.Sin(alpha) * radius);

            // Any comparison with NaN is false, so a pitch wider than the lens diameter lands in
            // the invalid branch. Defaults: 0.480 > 0.25 holds.
            isGeometryValid = vMin > -facetDistance;

            // Two rejections in turn: first the vMin test above, then depth must stay below radius
            // + vMin. The defaults give 0.25 < 0.5 + 0.480 and pass both.
            if (!isGeometryValid)
            {
                lblErrors.Text = "invalid geometry. increase facet radius or model depth or reduce facet width";
                lastInput.ForeColor = Color.Red;
                return false;
            }
            else if (txtDepth.Value >= txtRadius.Value + vMin)
            {
                lblErrors.Text = "unsupported geometry. reduce model depth or increase facet radius";
                lastInput.ForeColor = Color.Red;
                return false;
            }

           if (isGeometryValid)
            {
                lblErrors.Text = "";
                // All boxes are reset, not just lastInput, because an earlier failure may have
                // reddened a different box.
                txtWidth.ForeColor = txtHeight.ForeColor = FX64_Utility.ForeColor;
                txtRadius.ForeColor = txtDepth.ForeColor = txtHeight.ForeColor = FX64_Utility.ForeColor;
                txtCell.ForeColor = txtDepth.ForeColor = txtHeight.ForeColor = FX64_Utility.ForeColor;

                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Depth skips the facet-count check because the count depends only on width, height and
        /// pitch. Any exception from invoking the event is swallowed, including the
        /// NullReferenceException when no handler is attached.
        /// </summary>
        private void txtDepth_TextChanged(Object sender, EventArgs e)
		{
			if (bSettingValues)
			{
				// don't notify depth/width changes from this control to the control form
				// this is guaranteed to happen by resetting to the defaults
				return;
			}
			// validateNumbers runs only after FX64_Utility.validateNumericInput accepts the box.
			if (FX64_Utility.validateNumericInput(txtDepth, FX64_Utility.ForeColor) == true)
			{
                // On a failed check the parameter keeps its last accepted value and no event is
                // raised.
                if (!validateNumbers(sender as TextBox))
                    return;

                _modelDepth.Value = txtDepth.Value;
				try
				{
					ParamsChangedEventHandler(txtDepth);
				}
				catch
				{
				}
			}
		}

		private void txtWidth_TextChanged(Object sender, EventArgs e)
		{
			if (bSettingValues)
			{
				// don't notify depth/width changes from this control to the control form
				// this is guaranteed to happen by resetting to the defaults
				return;
			}
			if (FX64_Utility.validateNumericInput(txtWidth, FX64_Utility.ForeColor) == true)
			{
                if (!validateNumbers(sender as TextBox))
                    return;

                // Declining the prompt puts the box back to the last accepted width, so box and
                // parameter agree again.
                if (CheckFacetCountLimit())
                {
                    _modelWidth.Value = txtWidth.Value;
                    try
                    {
                        ParamsChangedEventHandler(txtWidth);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    txtWidth.Value = _modelWidth.Value;
                }

            }
		}

		private void txtHeight_TextChanged(Object sender, EventArgs e)
		{
			if (bSettingValues)
			{
				// don't notify depth/width changes from this control to the control form
				// this is guaranteed to happen by resetting to the defaults
				return;
			}
			if (FX64_Utility.validateNumericInput(txtHeight, FX64_Utility.ForeColor) == true)
			{
                if (!validateNumbers(sender as TextBox))
                    return;

                if (CheckFacetCountLimit())
                {
                    _modelHeight.Value = txtHeight.Value;

                    try
                    {
                        ParamsChangedEventHandler(txtHeight);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    txtHeight.Value = _modelHeight.Value;
                }
			}
		}

		/// <summary>
		/// Radius takes part only in the geometry checks, not in the facet count, so no
		/// confirmation is asked.
		/// </summary>
		private void txtRadius_TextChanged(Object sender, EventArgs e)
		{
			if (bSettingValues)
				return;

			if (FX64_Utility.validateNumericInput(txtRadius, FX64_Utility.ForeColor) == true)
			{
                if (!validateNumbers(sender as TextBox))
                    return;

                _lensRadius.Value = txtRadius.Value;

				try
				{
					ParamsChangedEventHandler(txtRadius);
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Wired to txtCell in the designer. The one pitch value sets both offsets, and a declined
		/// prompt restores the box from the column offset.
		/// </summary>
		private void txtColumn_TextChanged(Object sender, EventArgs e)
        {
            if (bSettingValues)
                return;

            if (FX64_Utility.validateNumericInput(txtCell, FX64_Utility.ForeColor) == true)
            {
                if (!validateNumbers(sender as TextBox))
                    return;

                if (CheckFacetCountLimit())
                {
                    _lensRowOffset.Value = _lensColumnOffset.Value = txtCell.Value;

                    try
                    {
                        ParamsChangedEventHandler(txtCell);
                    }
                    catch
                    {
                    }
                }
                else
                    txtCell.Value = _lensColumnOffset.Value;
            }
		}
		#endregion

		#region IControlParameters Members

		/// <summary>
		/// Guard read by every TextChanged handler; the public property lets code outside this
		/// class set it as well.
		/// </summary>
		bool _bSettingValues = false;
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
		/// <summary>
		/// Until validateNumbers first succeeds, the label still holds the designer text "Errors",
		/// so the getter returns the parameters as last stored, which are the constructor defaults.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<FX64_Parameter> ControlParameters
		{
			get
			{
				// The getter copies the box values into the parameters first, unless a geometry
				// error is shown.
				if (string.IsNullOrEmpty(lblErrors.Text))
				{
					_modelDepth.Value = txtDepth.Value;
					_modelHeight.Value = txtHeight.Value;
					_modelWidth.Value = txtWidth.Value;
					_lensRowOffset.Value = _lensColumnOffset.Value = txtCell.Value;
					_lensRadius.Value = txtRadius.Value;
				}
				return _controlParameters;
			}
			set
			{
				_controlParameters = value;
			}
		}
		#endregion

		#region IPresentationStyle Members

		#region common style
        /// <summary>
        /// Colours reach this control and its direct children only; controls nested deeper keep
        /// their own. Invalidate makes the new background image show at the next repaint.
        /// </summary>
        public void SetStyleToControl()
        {
            Color foreColor = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle backColor = FX64_Utility.BackColorStyle;
            this.ForeColor = foreColor;
            if (backColor == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                this.BackColor = FX64_Utility.LightBackground;
            }
            foreach (Control control in this.Controls)
            {
                control.ForeColor = foreColor;
                if (backColor == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                {
                    control.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    control.BackColor = FX64_Utility.LightBackground;
                }
            }

            if (backColor == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackgroundImage = ralneDex.Properties.Resources.lensarray_dark;
            }
            else
            {
                this.BackgroundImage = ralneDex.Properties.Resources.lensarray_light;
            }
            this.Invalidate();
        }
        #endregion
        #endregion

        #region FX64_ILocalizable Members

        /// <summary>
        /// The text is fixed at the time of the call; a later change of unit or language shows only
        /// after another call.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                lblDimensions.Text = string.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            { 
                lblDimensions.Text = string.Format("*Dimensions in {0} / degree", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }

        #endregion

        #region IBaseControl Members

        public event ralneDex.Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        #endregion

        #region mouse events

        /// <summary>
        /// The mouse handlers are attached here, when the control loads, not in the constructor.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UserControlMouseUp += new FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            UserControlMouseDown += new FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
        }

        /// <summary>
        /// Value of the box under the mouse at mouse-down, compared at mouse-up to tell a real
        /// change from a plain click.
        /// </summary>
        Double currentVal;
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            currentVal = (sender as FX64_Controls.FX64_NumericBox).Value;
        }

        /// <summary>
        /// Raises ParamsChangedEventHandler for a changed, valid box without calling
        /// validateNumbers or writing the parameter. The parameters are only updated when the
        /// ControlParameters getter is read and no error text is shown.
        /// </summary>
        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // mouse up fires also if nothing has changed (document activation)
            // so check against a locally stored value
            if ((currentVal != (sender as FX64_Controls.FX64_NumericBox).Value) &&
                (sender as FX64_Controls.FX64_NumericBox).validateNumericInput())
            {
                    ParamsChangedEventHandler(sender as Control);
            }
        }
        #endregion

        #region FX64_Template_Square Members

        /// <summary>
        /// Writes the field-initializer defaults into both boxes and parameters. Unlike the
        /// constructor, this leaves bSettingValues as it is.
        /// </summary>
        public void ResetToDefault()
        {
            txtWidth.Value = _modelWidth.Value = 2.0;
            txtHeight.Value = _modelHeight.Value = 2.0;
            txtDepth.Value = _modelDepth.Value = 0.25;
            _lensRowOffset.Value = _lensColumnOffset.Value = txtCell.Value = 0.2;
            _lensRadius.Value = txtRadius.Value = 0.5;
        }
        #endregion
    }
}
