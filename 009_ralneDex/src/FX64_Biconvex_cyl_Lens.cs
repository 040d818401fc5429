/*
 * A user control for editing a biconvex cylinder lens: two radii of curvature, a thickness (the
 * distance box), a diameter and a width. Each value is held in an FX64_Parameter model and shown
 * in a numeric box. The constructor sets the model defaults into the boxes while bSettingValues is
 * true, so the text handlers stay idle. After that, each text edit runs validateNumbers, and only
 * a geometry that passes updates the model and raises ParamsChangedEventHandler. A mouse drag on a
 * box raises the event on its own path, and the ControlParameters getter copies every box back
 * into the models.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows;
using ralneDex.FX64_Controls;
using ralneDex.Symbols;
using MessageBox = System.Windows.Forms.MessageBox;
using Label = System.Windows.Forms.Label;
using ralneDex.Templates;

namespace ralneDex
{
    [Serializable]
    public partial class FX64_Biconvex_cyl_Lens : FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
    {
        /// <summary>
        /// Guard flag: while true, every TextChanged handler returns at once, with no validation,
        /// no model write and no event.
        /// </summary>
        private bool _bSettingValues;
        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }
        /// <summary>
        /// Defaults are radii 3, distance 0.5, diameter 2 and width 2. They replace the designer's
        /// 10000 box values in the constructor, and ResetToDefault repeats the same numbers.
        /// </summary>
        private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3);
        private FX64_Parameter _modelRadius2 = new FX64_Parameter("radius2", 3);
        private FX64_Parameter _modelDistance = new FX64_Parameter("distance", 0.5);
        private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2);
        private FX64_Parameter _modelWidth = new FX64_Parameter("width", 2);

        /// <summary>
        /// Holds the same five model objects as the fields, in the order radius1, radius2,
        /// distance, diameter, width.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        public FX64_Biconvex_cyl_Lens()
        {
            // Stays true until the constructor ends, so that if the box Value assignments below
            // raise TextChanged, they don't validate half-set geometry or notify listeners.
            bSettingValues = true;

            InitializeComponent();

            InitializeLanguage();

            // Runs after InitializeComponent because it loops over this.Controls, which is only
            // filled there.
            SetStyleToControl();

            try
            {
                _controlParameters.Add(_modelRadius1);
                _controlParameters.Add(_modelRadius2);
                _controlParameters.Add(_modelDistance);
                _controlParameters.Add(_modelDiameter);
                _controlParameters.Add(_modelWidth);

                txtRadius1.Value = _modelRadius1.Value;
                txtRadius2.Value = _modelRadius2.Value;
                txtDiameter.Value = _modelDiameter.Value;
                txtDistance.Value = _modelDistance.Value;
                txtWidth.Value = _modelWidth.Value;

                // Clears the designer text "Errors" and the German "Fehler" written by
                // InitializeLanguage.
                lblErrors.Text = "";
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in FX64_Biconvex_cyl_Lens > value initialization");
            }

            bSettingValues = false;
        }

        #region FX64_IGeometricValidation Members
        /// <summary>
        /// Checks run in order and the first failure returns false. Any of the radius, diameter or
        /// distance boxes not valid gives a message and no colour change. Both radii must be
        /// strictly greater than half the diameter. The computed edge diameter must be strictly
        /// greater than the entered diameter. Only lastInput is turned red, and success restores
        /// the normal colour on the boxes. Example with the defaults r1=r2=3, t=0.5, d=2: 3&gt;1
        /// passes, and the edge diameter is about 2.398, which is greater than 2, so the result is
        /// true. The width box takes no part.
        /// </summary>
        public bool validateNumbers(TextBox lastInput)
        {
            if (!txtRadius1.ValidNumber || !txtRadius2.ValidNumber || !txtDiameter.ValidNumber || !txtDistance.ValidNumber)
            {
                lblErrors.Text = "one of the input values is not a valid number!";
                return false;
            }
            double radius1 = txtRadius1.Value;
            double radius2 = txtRadius2.Value;
            double diameter = txtDiameter.Value;
            double thickness = txtDistance.Value;

            bool error1 = true;
            if (radius1 > diameter / 2 && radius2 > diameter / 2)
            {
                lblErrors.Text = "";
                txtRadius1.ForeColor = FX64_Utility.ForeColor;
                txtRadius2.ForeColor = FX64_Utility.ForeColor;
                txtDiameter.ForeColor = FX64_Utility.ForeColor;
                error1 = false;
            }
            else
            {
                lblErrors.Text = "the radii of curvature must be at least half the lens diameter!";
                lastInput.ForeColor = Color.Red;
                return false;
            }
            if (!error1)
            {
                // A NaN from calculateLensDiameter makes this comparison false, so impossible
                // shapes end in the error branch.
                double lensDiameter = calculateLensDiameter(radius1, radius2, thickness);
                if (lensDiameter > diameter)
                {
                    lblErrors.Text = "";
                    txtRadius1.ForeColor = FX64_Utility.ForeColor;
                    txtRadius2.ForeColor = FX64_Utility.ForeColor;
                    txtDiameter.ForeColor = FX64_Utility.ForeColor;
                    txtDistance.ForeColor = FX64_Utility.ForeColor;
                    return true;
                }
                else
                {
                    lblErrors.Text = "reduce diameter or increase radii or thickness!";
                    lastInput.ForeColor = Color.Red;
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Treats each surface as a circle whose vertex lies R from its centre, with the vertices t
        /// apart, so the centres are C = R1+R2−t apart. A is the distance from circle 1's centre to
        /// the line through the two intersection points. sqrt(R1²−A²) is half that chord, and
        /// doubling it gives the width where the surfaces meet at zero edge thickness. Defaults:
        /// C=5.5, A=30.25/11=2.75, sqrt(9−7.5625)≈1.199, result ≈2.398. If A exceeds R1 the root is
        /// NaN.
        /// </summary>
        private double calculateLensDiameter(double Radius1, double Radius2, double thickness)
        {
            double C = Radius1 + Radius2 - thickness;
            double A = (Math.Pow(C, 2) + Math.Pow(Radius1, 2) - Math.Pow(Radius2, 2)) / (2 * C);

            return Math.Sqrt(Math.Pow(Radius1, 2) - Math.Pow(A, 2)) * 2;
        }

        /// <summary>
        /// On failed validation the model keeps its previous value and no event fires. Any
        /// exception from the event call, including one from its subscribers, is caught and logged.
        /// </summary>
        private void txtRadius1_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox)) return;
                _modelRadius1.Value = txtRadius1.Value;

                try
                {
                    ParamsChangedEventHandler(txtRadius1);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Same flow as txtRadius1_TextChanged, for the second radius.
        /// </summary>
        private void txtRadius2_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox)) return;
                _modelRadius2.Value = txtRadius2.Value;

                try
                {
                    ParamsChangedEventHandler(txtRadius2);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Same flow as txtRadius1_TextChanged, for the diameter.
        /// </summary>
        private void txtDiameter_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox)) return;
                _modelDiameter.Value = txtDiameter.Value;

                try
                {
                    ParamsChangedEventHandler(txtDiameter);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Same flow as txtRadius1_TextChanged, for the thickness.
        /// </summary>
        private void txtDistance_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox)) return;
                _modelDistance.Value = txtDistance.Value;

                try
                {
                    ParamsChangedEventHandler(txtDistance);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }

        /// <summary>
        /// The width is not itself checked, but a change is accepted only while the other four
        /// values pass the geometry rules.
        /// </summary>
        private void txtWidth_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox)) return;
                _modelWidth.Value = txtWidth.Value;

                try
                {
                    ParamsChangedEventHandler(txtWidth);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }
        #endregion FX64_IGeometricValidation Members

        #region FX64_IControlParameters Members
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            get
            {
                // Box values are copied into the models first, so callers get the displayed
                // numbers even if the last edit failed validation.
                _modelDistance.Value = txtDistance.Value;
                _modelDiameter.Value = txtDiameter.Value;
                _modelRadius1.Value = txtRadius1.Value;
                _modelRadius2.Value = txtRadius2.Value;
                _modelWidth.Value = txtWidth.Value;
                return _controlParameters;
            }

            set
            {
                // Swaps the returned list. The getter still writes box values only into the five
                // model fields.
                _controlParameters = value;
            }
        }

        #endregion FX64_IControlParameters Members

        #region FX64_IPresentationStyle Members
        /// <summary>
        /// Reads the global fore colour and background style, then repaints with Invalidate so the
        /// new image shows.
        /// </summary>
        public void SetStyleToControl()
        {
            Color currentForeColor = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle currentBackColorStyle = FX64_Utility.BackColorStyle;

            this.ForeColor = currentForeColor;
            if (currentBackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                this.BackColor = FX64_Utility.DarkBackground;
            else this.BackColor = FX64_Utility.LightBackground;
            // Overwrites the per-control colours set in the designer with the global ones.
            foreach (Control control in this.Controls)
            {
                control.ForeColor = currentForeColor;
                if (currentBackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                    control.BackColor = FX64_Utility.DarkBackground;
                else control.BackColor = FX64_Utility.LightBackground;
            }

            // The resource name is kept as written, with a "_Light" suffix for the light style.
            if (currentBackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                this.BackgroundImage = LensPictures.Get("ZylinderLensBiconconvex");
            else
                this.BackgroundImage = LensPictures.Get("ZylinderLensBiconconvex_Light");


            this.Invalidate();
        }
        #endregion FX64_IPresentationStyle Members

        #region FX64_ILocalizable Members
        /// <summary>
        /// German gets a fixed string. Other languages pass the English format through Lang.Tr.
        /// Both fill in the short name of the application's configured length unit.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                lblErrors.Text = "Fehler";
                lblDimensions.Text = String.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                lblDimensions.Text = String.Format(Lang.Tr("*Dimensions in {0} / degree"), UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }
        #endregion FX64_ILocalizable Members

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // These handlers raise the event through a separate path that does not call
            // validateNumbers or write the models.
            this.UserControlMouseUp += FX64_UserControlMouseUp;
            this.UserControlMouseDown += FX64_UserControlMouseDown;
        }

        /// <summary>
        /// Value captured on mouse down. Mouse up raises the event only if the value changed and
        /// the box's own input check passes.
        /// </summary>
        private double currentVal;
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            // Assumes the sender is an FX64_NumericBox.
            currentVal = (sender as FX64_NumericBox).Value;
        }

        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            if (currentVal != (sender as FX64_NumericBox).Value && (sender as FX64_NumericBox).validateNumericInput())
            {
                ParamsChangedEventHandler?.Invoke(sender as Control);
            }
        }

		/// <summary>
		/// Unlike the constructor, it does not set bSettingValues, so any TextChanged raised by
		/// these assignments runs the validating handlers.
		/// </summary>
		public void ResetToDefault()
        {
            txtRadius1.Value = _modelRadius1.Value = 3;
            txtRadius2.Value = _modelRadius2.Value = 3;			
			txtDiameter.Value = _modelDiameter.Value = 2;
            txtDistance.Value = _modelDistance.Value = 0.5;
            txtWidth.Value = _modelWidth.Value = 2;
        }
    }
}
