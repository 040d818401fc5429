/*
 * Edits the four dimensions of a biconvex lens (two surface radii, centre thickness and diameter)
 * in numeric boxes laid over a lens picture, and keeps them as FX64_Parameter objects in one list.
 * Each box's TextChanged handler validates all four values together, copies the edited one into
 * its model parameter when they pass, and raises ParamsChangedEventHandler; while bSettingValues
 * is true these handlers return at once. Validation needs each radius above half the diameter and
 * the edge diameter from calculateLensDiameter above the requested diameter. A mouse-up raises the
 * event again when a box's value changed since mouse-down.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;
using ZedGraph;
using ralneDex.Templates;
using ralneDex.FX64_Controls;

#endregion

namespace ralneDex
{
    [Serializable()]
    public partial class FX64_BiconvexLens : FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
    {
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        /// <summary>
        /// While true, the four TextChanged handlers return at once, so values set from code are
        /// neither validated nor copied back nor reported to listeners.
        /// </summary>
        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }

        /// <summary>
        /// These four initial values are the defaults that ResetToDefault writes again, and they
        /// pass validation: R1 = R2 = 3 and thickness 0.5 give an edge diameter of about 2.40,
        /// which is above the diameter of 2.
        /// </summary>
        private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3);
        private FX64_Parameter _modelRadius2 = new FX64_Parameter("radius2", 3);
        private FX64_Parameter _modelDistance = new FX64_Parameter("distance", 0.5);
        private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2);

        /// <summary>
        /// The constructor fills this list with the four model parameters, which is what
        /// ControlParameters returns.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        private bool _bSettingValues = false;

        /// <summary>
        /// Holds the value of the box under the mouse at mouse-down, so that mouse-up can tell
        /// whether it changed.
        /// </summary>
        double currentVal;

        public FX64_BiconvexLens()
        {
            // The flag is raised before the designer code and the value assignments below, so any
            // TextChanged they cause skips validation and raises no event.
            bSettingValues = true;

            InitializeComponent();

            InitializeLanguage();

            SetStyleToControl();

            try
            {
                _controlParameters.Add(_modelRadius1);
                _controlParameters.Add(_modelRadius2);
                _controlParameters.Add(_modelDistance);
                _controlParameters.Add(_modelDiameter);

                txtRadius1.Value = _modelRadius1.Value;
                txtRadius2.Value = _modelRadius2.Value;
                txtDiameter.Value = _modelDiameter.Value;
                txtDistance.Value = _modelDistance.Value;

                // Clears whatever InitializeLanguage wrote, so no error text shows at start.
                lblErrors.Text = "";
            }
            catch
            {
                FX64_Utility.Log("Exception in FX64_BiconvexLens > value initialization");
            }

            // The flag is reset even when the block above failed and logged, so later user edits
            // are still handled.
            bSettingValues = false;
        }

        /// <summary>
        /// Checks all four boxes, not just the edited one, because each rule ties several values
        /// together; on failure it writes a message and turns only lastInput red, and on full
        /// success it restores the normal colour of every box.
        /// </summary>
        public bool validateNumbers(TextBox lastInput)
        {

            if(!txtRadius1.ValidNumber || !txtRadius2.ValidNumber || !txtDiameter.ValidNumber || !txtDistance.ValidNumber)
            {
                lblErrors.Text = "one of the input values is not a valid number!";

                return false;
            }


            // The raw text is parsed here, while the model values are read from Value elsewhere.
            double R1 = Convert.ToDouble(txtRadius1.Text);
            double R2 = Convert.ToDouble(txtRadius2.Text);
            double dia = Convert.ToDouble(txtDiameter.Text);
            double thickness = Convert.ToDouble(txtDistance.Text);

            bool bRadiusError = true;

            //always necessary
            if (R1 > dia / 2 && R2 > dia / 2)
            {
                //no errors
                lblErrors.Text = "";
                txtRadius1.ForeColor = FX64_Utility.ForeColor;
                txtRadius2.ForeColor = FX64_Utility.ForeColor;
                txtDiameter.ForeColor = FX64_Utility.ForeColor;

                // False means the radius check passed, and this enables
                // the edge-diameter check below.
                bRadiusError = false;
            }
            else
            {
                lblErrors.Text = "the radii of curvature must be at least half the lens diameter!";
                lastInput.ForeColor = System.Drawing.Color.Red;
                return false;
            }

            //check if radii and thickness allow for the desired diameter
            if(!bRadiusError)
            {
                // If the spheres are too far apart to intersect, the square root in
                // calculateLensDiameter returns NaN, the comparison is false, and the error branch
                // runs.
                if (calculateLensDiameter(R1,R2, thickness) > dia)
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
                    lastInput.ForeColor = System.Drawing.Color.Red;
                    return false;
                }
            }

            return true;
        }

        //calculates lens diameter
        private double calculateLensDiameter(double Radius1, double Radius2, double thickness)
        {
            // c is the distance between the two centres of curvature, measured along the axis when
            // the surfaces are placed thickness apart at the centre.
            double c = Radius1 + Radius2 - thickness;

            // h is the distance from the first sphere's centre to the plane where the two spheres
            // meet, from the standard circle-intersection formula; for R1 = R2 = 3 and thickness
            // 0.5, c = 5.5 and h = 2.75.
            double h = (Math.Pow(c, 2) + Math.Pow(Radius1, 2) - Math.Pow(Radius2, 2)) / (2 * c);

            // This is the radius of the intersection circle, that is, half the lens edge diameter;
            // in the example it is √(9 − 7.5625) ≈ 1.199, giving a diameter of about 2.40.
            double tmp = Math.Sqrt(Math.Pow(Radius1, 2) - Math.Pow(h,2));

            return tmp * 2;
        }

        private void txtRadius1_TextChanged(object sender, EventArgs e)
        {
            if (bSettingValues == true) return;

            //update input

            if (validateNumbers(sender as TextBox) == false) return;

            // The model is updated only after validation passes, so it keeps the last valid value
            // while the box shows an invalid one.
            _modelRadius1.Value = txtRadius1.Value;
            // The empty catch also absorbs the exception that invoking the event throws when no
            // handler is attached.
            try { this.ParamsChangedEventHandler(txtRadius1); }
            catch { }
        }

        private void txtRadius2_TextChanged(object sender, EventArgs e)
        {
            if (bSettingValues == true) return;

            //update input

            if (validateNumbers(sender as TextBox) == false) return;

            _modelRadius2.Value = txtRadius2.Value;
            try { this.ParamsChangedEventHandler(txtRadius2); }
            catch { }
        }

        private void txtDiameter_TextChanged(object sender, EventArgs e)
        {
            if (bSettingValues == true) return;

            //update input

            if (validateNumbers(sender as TextBox) == false) return;

            _modelDiameter.Value = txtDiameter.Value;
            try { this.ParamsChangedEventHandler(txtDiameter); }
            catch { }
        }

        private void txtDistance_TextChanged(object sender, EventArgs e)
        {
            if (bSettingValues == true) return;

            //update input

            if (validateNumbers(sender as TextBox) == false) return;

            _modelDistance.Value = txtDistance.Value;
            try { this.ParamsChangedEventHandler(txtDistance); }
            catch { }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            // Copies the current box values into the model parameters before returning the list,
            // so callers get what is on screen even if no event fired.
            get
            {
                _modelDistance.Value = this.txtDistance.Value;
                _modelDiameter.Value = this.txtDiameter.Value;
                _modelRadius1.Value = this.txtRadius1.Value;
                _modelRadius2.Value = this.txtRadius2.Value;

                return _controlParameters;
            }
            set
            {
                _controlParameters = value;
            }
        }

        /// <summary>
        /// Applies the application's foreground and light or dark background to the control and
        /// each direct child, lblErrors included, then picks the matching background picture and
        /// repaints.
        /// </summary>
        public void SetStyleToControl()
        {
            //Forecolor of Elements
            Color fontColor = FX64_Utility.ForeColor;

            FX64_LambdaSpectApplication.eBackColorStyle style = FX64_Utility.BackColorStyle;

            this.ForeColor = fontColor;

            if (style == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                this.BackColor = FX64_Utility.LightBackground;
            }

            foreach (Control ctrl in this.Controls)
            {
                ctrl.ForeColor = fontColor;

                if (style == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                {
                    ctrl.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    ctrl.BackColor = FX64_Utility.LightBackground;
                }
            }

            if (style == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                BackgroundImage = ralneDex.Properties.Resources.Biconvex;
            }
            else
            {
                BackgroundImage = ralneDex.Properties.Resources.Biconvex_Light;
            }
            

            Invalidate();
        }

        /// <summary>
        /// The dimension label shows the length unit from the application's general settings; any
        /// language other than "Deutsch" gets the English text.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                lblErrors.Text = "Fehler";
                lblDimensions.Text = string.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                lblDimensions.Text = string.Format("*Dimensions in {0} / degree", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The handlers are attached on load, after construction, so the mouse tracking starts
            // only once the control is shown.
            this.UserControlMouseUp += FX64_UserControlMouseUp;
            this.UserControlMouseDown += FX64_UserControlMouseDown;
        }

        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            currentVal = (sender as FX64_NumericBox).Value;
        }

        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // The event is raised only when the value differs from the one saved at mouse-down and
            // the box's own numeric check passes; validateNumbers is not called here.
            if (currentVal != (sender as FX64_NumericBox).Value && (sender as FX64_NumericBox).validateNumericInput())
            {
                if (this.ParamsChangedEventHandler != null) this.ParamsChangedEventHandler(sender as Control);
            }
        }

        #region Reset Controls to Default Value

        /// <summary>
        /// Restores the field-initializer defaults in both model and boxes. Unlike the constructor,
        /// it does not set bSettingValues, so any TextChanged these assignments cause runs
        /// validation and can raise ParamsChangedEventHandler.
        /// </summary>
        public void ResetToDefault()
        {
            txtRadius1.Value = _modelRadius1.Value = 3;
            txtRadius2.Value = _modelRadius2.Value = 3;
            txtDiameter.Value = _modelDiameter.Value = 2;
            txtDistance.Value = _modelDistance.Value = 0.5;
        }

        #endregion
    }
}
