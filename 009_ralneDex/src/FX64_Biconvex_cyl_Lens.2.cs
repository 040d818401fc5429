/*
 * Edits the five dimensions of a biconvex cylindrical lens (two radii, center thickness, diameter
 * and width) through numeric boxes and keeps each in an FX64_Parameter model object. A TextChanged
 * handler is skipped while bSettingValues is true; otherwise it runs validateNumbers, copies the
 * box value into its model parameter and invokes the pb delegate. validateNumbers first requires
 * both radii to exceed half the diameter, then requires the diameter that calculateLensDiameter
 * derives from the radii and thickness to exceed the entered diameter. A second path, mouse-down
 * then mouse-up on a box, invokes pb when the value changed and the box accepts it.
 * ControlParameters copies every box value into the models before returning the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.Templates;
using ralneDex.FX64_Controls;

namespace ralneDex {
    /// <summary> Representation of a biconvex cylindrical lens </summary>
    [Serializable()]
    public partial class FX64_Biconvex_cyl_Lens : FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation {

        /// <summary>
        /// Combined ParamsChanged subscribers, maintained by the event's add/remove accessors; null
        /// until the first subscriber is added.
        /// </summary>
        private FX64_Template_ParamsChangedEventHandler pb = null;
        /// <summary>
        /// Value of the numeric box captured at mouse-down, compared at mouse-up to decide whether
        /// to notify.
        /// </summary>
        private double currentVal;

        // linear parameters: radii of curvature of both interfaces, thickness, diameter and width of the lens
        private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3), _modelRadius2 = new FX64_Parameter("radius2", 3), _modelDistance = new FX64_Parameter("distance", 0.5), _modelDiameter = new FX64_Parameter("diameter", 2), _modelWidth = new FX64_Parameter("width", 2);

        /// <summary>
        /// Filled in the constructor in the order radius1, radius2, distance, diameter, width; the
        /// getter refreshes the five model fields, so the list shows the boxes only while it still
        /// holds those objects.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        /// <summary> constructor </summary>
        public FX64_Biconvex_cyl_Lens() {
            // Set before InitializeComponent so the TextChanged events raised by designer
            // assignments and by the model-to-box copies below neither validate nor notify;
            // cleared again at the end.
            bSettingValues = true;

            InitializeComponent();
            // Must follow InitializeComponent because it writes to the labels it creates.
            InitializeLanguage();
            SetStyleToControl();

            // Any exception here is only logged; construction continues and bSettingValues is
            // still cleared afterwards.
            try {
                // add parameters of the control to the list of control parameters
                _controlParameters.Add(_modelRadius1);
                _controlParameters.Add(_modelRadius2);
                _controlParameters.Add(_modelDistance);
                _controlParameters.Add(_modelDiameter);
                _controlParameters.Add(_modelWidth);

                // set presentation of model parameters on view
                this.txtRadius1.Value = _modelRadius1.Value;
                this.txtRadius2.Value = _modelRadius2.Value;
                this.txtDiameter.Value = _modelDiameter.Value;
                this.txtDistance.Value = _modelDistance.Value;
                this.txtWidth.Value = _modelWidth.Value;
                // Clears the error label, including the "Fehler" text InitializeLanguage sets for
                // German.
                this.lblErrors.Text = "";
            } catch {
                FX64_Utility.Log("Exception in FX64_Biconvex_cyl_Lens > value initialization");
            }

            bSettingValues = false;
        }

        /// <summary>
        /// validates the inputs 
        /// </summary>
        public bool validateNumbers(TextBox lastInput) {
            // Only four boxes are checked here; txtWidth is not part of any test in this method.
            if (!txtRadius1.ValidNumber || !txtRadius2.ValidNumber || !txtDiameter.ValidNumber || !txtDistance.ValidNumber) {
                lblErrors.Text = "one of the input values is not a valid number!";
                return false;
            } else {

                double radius1 = txtRadius1.Value, radius2 = txtRadius2.Value, diameter = txtDiameter.Value, distance = txtDistance.Value;
                bool bRadiusError = true;

                // radii first
                if (radius1 > 0.5 * diameter && radius2 > 0.5 * diameter) {
                    // The comparison is strict: with diameter 2 both radii must be above 1, so a
                    // radius of exactly 1 fails.
                    lblErrors.Text = "";
                    txtRadius1.ForeColor = FX64_Utility.ForeColor;
                    txtRadius2.ForeColor = FX64_Utility.ForeColor;
                    txtDiameter.ForeColor = FX64_Utility.ForeColor;
                    bRadiusError = false;
                } else {
                    lblErrors.Text =
                     "the radii of curvature must be at least half the lens diameter!";
                    // Only the box that raised the change turns red; the success branches below
                    // restore the normal color on the checked boxes.
                    lastInput.ForeColor = System.Drawing.Color.Red;
                    return false; // break out of validation function
                }

                // both radii now in the spec. Center thickness next
                if (!bRadiusError) {
                    // With the defaults R1 = R2 = 3 and thickness 0.5 this gives about 2.398,
                    // which exceeds the diameter 2, so the inputs pass.
                    double maxDiameter = calculateLensDiameter(radius1, radius2, distance);
                    if (maxDiameter > diameter) {
                        lblErrors.Text = "";
                        txtRadius1.ForeColor = FX64_Utility.ForeColor;
                        txtRadius2.ForeColor = FX64_Utility.ForeColor;
                        txtDiameter.ForeColor = FX64_Utility.ForeColor;
                        txtDistance.ForeColor = FX64_Utility.ForeColor;
                        return true;
                    } else {
                        lblErrors.Text = "reduce diameter or increase radii or thickness!";
                        lastInput.ForeColor = System.Drawing.Color.Red;
                        return false;
                    }
                } else return false;
            }
        }

        /// <summary> This computes the maximum diameter of the lens from geometrical considerations: radii of curvature and thickness are provided </summary>
        private double calculateLensDiameter(double Radius1, double Radius2, double thickness) {
            // The two surface circles have centers sum apart; x is the distance from the first
            // center to the plane where they intersect, y the half chord there. Example: R1 = R2 =
            // 3, t = 0.5 gives sum 5.5, Nominator 30.25, x 2.75, y = sqrt(1.4375) ≈ 1.199. If x
            // exceeds Radius1, Sqrt returns NaN and the caller's greater-than test is false.
            double sum = Radius1 + Radius2 - thickness;
            double Nominator = Math.Pow(sum, 2) + Math.Pow(Radius1, 2) - Math.Pow(Radius2, 2);
            double xForExtrema = Nominator / (2 * (sum));
            double yFromPythagoras = Math.Sqrt(Math.Pow(Radius1, 2) - Math.Pow(xForExtrema, 2));

            return yFromPythagoras * 2;
        }

        #region Events

        /// <summary>
        /// On failed validation the model keeps its last accepted value and no notification is
        /// sent.
        /// </summary>
        private void txtRadius1_TextChanged(object sender, EventArgs e) {
            if (!bSettingValues) {
                if (!(validateNumbers(sender as TextBox)))
                    return;
                _modelRadius1.Value = this.txtRadius1.Value;
                try {
                    // With no subscriber pb is null, and the resulting exception is absorbed by
                    // the empty catch.
                    pb(this.txtRadius1);
                } catch { /* exception if data table is empty at first entry */ }
            }
        }

        /// <summary>
        /// Same sequence as the radius1 handler, for the second radius.
        /// </summary>
        private void txtRadius2_TextChanged(object sender, EventArgs e) {
            if (!bSettingValues) {
                if (!(validateNumbers(sender as TextBox)))
                    return;
                _modelRadius2.Value = this.txtRadius2.Value;
                try {
                    pb(this.txtRadius2);
                } catch { /* exception if data table is empty at first entry */ }
            }
        }

        /// <summary>
        /// Same sequence for the diameter, which both geometric checks depend on.
        /// </summary>
        private void txtDiameter_TextChanged(object sender, EventArgs e) {
            if (!bSettingValues) {
                if (!(validateNumbers(sender as TextBox)))
                    return;
                _modelDiameter.Value = this.txtDiameter.Value;
                try {
                    pb(this.txtDiameter);
                } catch { /* exception if data table is empty at first entry */ }
            }
        }

        /// <summary>
        /// Same sequence for the center thickness, which only the second check uses.
        /// </summary>
        private void txtDistance_TextChanged(object sender, EventArgs e) {
            if (!bSettingValues) {
                if (!(validateNumbers(sender as TextBox)))
                    return;
                _modelDistance.Value = this.txtDistance.Value;
                try {
                    pb(this.txtDistance);
                } catch { /* exception if data table is empty at first entry */ }
            }
        }

        /// <summary>
        /// The width value is stored after the checks on the other four boxes pass; its own value
        /// plays no part in them.
        /// </summary>
        private void txtWidth_TextChanged(object sender, EventArgs e) {
            if (!bSettingValues) {
                if (!(validateNumbers(sender as TextBox)))
                    return;
                _modelWidth.Value = this.txtWidth.Value;
                try {
                    pb(this.txtWidth);
                } catch { /* exception if data table is empty at first entry */ }
            }
        }
        #endregion

        #region FX64_IControlParameters Members
        /// <summary>Provides the parameters of a control to the container </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters //FX64_IControlParameters interface
        {
            // Because failed validation leaves the models at their last accepted values, this copy
            // makes the returned list carry whatever the boxes currently show.
            get {

                // just a precaution (sometimes updates don't cover everything, esp. if an imported text with new layout is applied)
                this._modelDistance.Value = this.txtDistance.Value;
                this._modelDiameter.Value = this.txtDiameter.Value;
                this._modelRadius1.Value = this.txtRadius1.Value;
                this._modelRadius2.Value = this.txtRadius2.Value;
                this._modelWidth.Value = this.txtWidth.Value;
                return _controlParameters;
            }
            // Replaces the list; the getter still writes into the original model fields.
            set { _controlParameters = value; }
        }
        #endregion

        #region FX64_Template_IPresentationStyle members

        /// <summary> This function applies the color style the user has selected </summary>
        public void SetStyleToControl() {
            // Style settings are read once and applied to the control, every child and the
            // background image.
            System.Drawing.Color ForeColorIs = FX64_Utility.ForeColor;
            FX64_FenvoZaApplication.eBackColorStyle BackColorIs = FX64_Utility.BackColorStyle;

            this.ForeColor = ForeColorIs;

            if (BackColorIs == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor) {
                this.BackColor = FX64_Utility.DarkBackground;
            } else {
                this.BackColor = FX64_Utility.LightBackground;
            }

            // Every child gets the style colors, which overrides the designer's red error text and
            // transparent label backgrounds.
            foreach (Control ctrl in this.Controls) {
                ctrl.ForeColor = ForeColorIs;
                if (BackColorIs == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor) {
                    ctrl.BackColor = FX64_Utility.DarkBackground;
                } else {
                    ctrl.BackColor = FX64_Utility.LightBackground;
                }
            }

            if (BackColorIs == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor) {
                // The dark and light styles each have their own drawing of the lens.
                this.BackgroundImage = global::ralneDex.Properties.Resources.ZylinderLensBiconconvex;
            } else {
                this.BackgroundImage = global::ralneDex.Properties.Resources.ZylinderLensBiconconvex_Light;
            }
            // Forces a repaint so the new image and colors appear at once.
            this.Invalidate();
        }

        #endregion

        #region FX64_ILocalizable Members

        /// <summary> Localized all controls to the language the user selected in the general settings </summary>
        public void InitializeLanguage() {
            // Exact match on "Deutsch"; any other language value gives the English texts, with the
            // length unit taken from the general settings.
            if (FX64_Utility.Language == "Deutsch") {
                // labels
                this.lblErrors.Text = "Fehler";
                this.lblDimensions.Text = String.Format("*Maße in {0} / Grad",
                                                          UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));

            } else {
                this.lblDimensions.Text = String.Format("*Dimensions in {0} / degree",
                                                          UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }
        #endregion


        #region FX64_Template_ControlParamsChanged Members

        /// <summary> Custom event handler, when parameter values are changed </summary>
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler {
            // Lock-free add: combine with the current pb and retry if another thread replaced pb
            // between the read and the compare-exchange.
            add {
                FX64_Template_ParamsChangedEventHandler pc;
                FX64_Template_ParamsChangedEventHandler newpc;
                do {
                    pc = pb;
                    newpc = (FX64_Template_ParamsChangedEventHandler)System.Delegate.Combine(pc, value);
                } while (pc != System.Threading.Interlocked.CompareExchange(ref pb, newpc, pc));
            }

            // Same retry loop as add, using Delegate.Remove.
            remove {
                FX64_Template_ParamsChangedEventHandler pc;
                FX64_Template_ParamsChangedEventHandler newpc;
                do {
                    pc = pb;
                    newpc = (FX64_Template_ParamsChangedEventHandler)System.Delegate.Remove(pc, value);
                } while (pc != System.Threading.Interlocked.CompareExchange(ref pb, newpc, pc));
            }
        }

        #endregion


        /// <summary>
        /// Mouse handlers are attached on load rather than in the constructor.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            this.UserControlMouseUp += new FX64_UserControlMouseEvents.FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            this.UserControlMouseDown += new FX64_UserControlMouseEvents.FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
        }

        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args) {
            // Records the box's value so mouse-up can tell whether it changed.
            currentVal = (sender as FX64_NumericBox).Value;
        }

        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args) {
            // Notifies only when the value changed and the box's own validation passes;
            // validateNumbers and the model update are not part of this path, which leaves
            // ControlParameters to resync the models.
            if (currentVal != (sender as FX64_NumericBox).Value) {
                if ((sender as FX64_NumericBox).validateNumericInput()) {
                    this.pb?.Invoke(sender as Control);
                }
            }
        }

        /// <summary>
        /// Uses the same defaults as the field initializers, setting each model and its box
        /// together; bSettingValues is not raised here.
        /// </summary>
        public void ResetToDefault() {
            this.txtRadius1.Value = _modelRadius1.Value = 3.0;
            this.txtRadius2.Value = _modelRadius2.Value = 3.0;
            this.txtDiameter.Value = _modelDiameter.Value = 2.0;
            this.txtDistance.Value = _modelDistance.Value = 0.5;
            this.txtWidth.Value = _modelWidth.Value = 2.0;
        }


        /// <summary> users should not modify events externally without this information </summary>
        public bool bSettingValues {
            // Public so outside code can suppress the TextChanged handlers while it sets several
            // boxes at once.
            get {
                return this._bSettingValues;
            }
            set {
                this._bSettingValues = value;
            }
        }

        /// <summary>
        /// Starts false; the constructor raises it only while it initializes.
        /// </summary>
        private bool _bSettingValues = false;
    }
}
