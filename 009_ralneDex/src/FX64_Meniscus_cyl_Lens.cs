/*
 * A WinForms panel for a cylindrical meniscus lens that lets the user edit two radii, the
 * thickness, the diameter and the width in numeric boxes, checks them against geometric limits and
 * reports accepted edits upward. When bSettingValues is false, a box's TextChanged handler runs
 * validateNumbers, copies the box value into its FX64_Parameter, and raises
 * ParamsChangedEventHandler. validateNumbers calls calculateLensDiameter to compare the diameter
 * implied by the radii and thickness with the entered diameter. A separate mouse down/up pair
 * raises the same event when a box value differs between press and release. The constructor fills
 * the boxes while bSettingValues is true, so none of this fires during setup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.FX64_Controls;
using ralneDex.Templates;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;

namespace ralneDex
{
    [Serializable()]
    public class FX64_Meniscus_cyl_Lens : FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
    {
        /// <summary>
        /// While true, every TextChanged handler skips validation, the model write and the event,
        /// so values written by code do not count as user edits.
        /// </summary>
        private bool _bSettingValues;
        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }

        /// <summary>
        /// These defaults are repeated as literals in ResetToDefault, so a change here needs the
        /// same change there.
        /// </summary>
        private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3.0);
        private FX64_Parameter _modelRadius2 = new FX64_Parameter("radius2", 3.0);
        private FX64_Parameter _modelDistance = new FX64_Parameter("distance", 0.5);
        private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2.0);
        private FX64_Parameter _modelWidth = new FX64_Parameter("width", 2.0);
        /// <summary>
        /// Filled in the constructor in the order radius1, radius2, distance, diameter, width.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        private System.ComponentModel.IContainer components = null;
        public FX64_NumericBox txtRadius1;
        public FX64_NumericBox txtRadius2;
        public FX64_NumericBox txtDiameter;
        public FX64_NumericBox txtDistance;
        private System.Windows.Forms.Label lblErrors;
        public System.Windows.Forms.Label lblDimensions;
        public FX64_NumericBox txtWidth;

        public FX64_Meniscus_cyl_Lens()
        {
            // Raised before the boxes are created and filled, and lowered only at the end, even if
            // the try block below fails.
            bSettingValues = true;

            InitializeComponent();
            // Must follow InitializeComponent because it writes to labels created there; lblErrors
            // is cleared again below.
            InitializeLanguage();
            SetStyleToControl();

            try
            {

                _controlParameters.Add(_modelRadius1);
                _controlParameters.Add(_modelRadius2);
                _controlParameters.Add(_modelDistance);
                _controlParameters.Add(_modelDiameter);
                _controlParameters.Add(_modelWidth);

                // FX64_NumericBoxen aktualisieren 
                txtRadius1.Value = _modelRadius1.Value;
                txtRadius2.Value = _modelRadius2.Value;
                txtDiameter.Value = _modelDiameter.Value;
                txtDistance.Value = _modelDistance.Value;
                txtWidth.Value = _modelWidth.Value;
                lblErrors.Text = "";
            }
            catch (Exception exp)
            {
                FX64_Utility.LogException(exp);
                FX64_Utility.Log("Exception in FX64_Meniscus_cyl_Lens > value initialization");
            }

            bSettingValues = false;
        }


        /// <summary>
        /// Validation runs in two stages: first all four boxes must parse, then the geometry must
        /// fit. On failure it writes the reason to lblErrors, colours lastInput red and returns
        /// false. On success it resets colours and clears the message. The width box is not part of
        /// either check.
        /// </summary>
        public bool validateNumbers(TextBox lastInput)
        {
            if (!txtRadius1.ValidNumber || !txtRadius2.ValidNumber
                || !txtDiameter.ValidNumber || !txtDistance.ValidNumber)
            {
                lblErrors.Text = "one of the input values is not a valid number!";
                return false;
            }
            else
            {
                double rad1 = txtRadius1.Value;
                double rad2 = txtRadius2.Value;
                double diameter = txtDiameter.Value;
                double thickness = txtDistance.Value;

                bool throwError = true;

                // Both radii must be strictly greater than half the diameter. With the defaults
                // (diameter 2), each radius must exceed 1, so 3 and 3 pass.
                if ((rad1 > diameter / 2.0) && (rad2 > diameter / 2.0))
                {
                    lblErrors.Text = "";
                    txtRadius1.ForeColor = FX64_Utility.ForeColor;
                    txtRadius2.ForeColor = FX64_Utility.ForeColor;
                    txtDiameter.ForeColor = FX64_Utility.ForeColor;
                    throwError = false;
                }
                else
                {
                    lblErrors.Text = "the radii of curvature must be at least half the lens diameter!";
                    lastInput.ForeColor = Color.Red;
                    throwError = true;
                    return false;
                }

                if (!throwError)
                {
                    // rad1 <= rad2 accepts at once, so calculateLensDiameter only runs when rad1 >
                    // rad2. Example: rad1 5, rad2 3, thickness 0.5 gives an implied diameter of
                    // about 4.56, so diameter 2 passes and diameter 5 fails.
                    if (rad1 <= rad2 || calculateLensDiameter(rad1, rad2, thickness) > diameter)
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
                        lblErrors.Text = "reduce diameter or radius1 or increase radius2 or thickness!";
                        lastInput.ForeColor = Color.Red;
                        return false;
                    }
                }
                else return true;

            }
        }


        // calculate the geometry data of our lens and return the diameter
        double calculateLensDiameter(double Radius1, double Radius2, double thickness)
        {
            // calculate the position of the cutting circle / point of intersection with the convex surface
            double x = Radius1 - Radius2 + thickness;   // the length of the support vector downwards
            // x is the distance between the two circle centres, and this is the chord position of
            // two intersecting circles measured from the centre of circle 1. When rad1 > rad2, x
            // is larger than the thickness. Example: x = 5 - 3 + 0.5 = 2.5 and xd = (6.25 + 25 -
            // 9) / 5 = 4.45.
            double xd =
                ((Math.Pow(x, 2.0) + Math.Pow(Radius1, 2.0) - Math.Pow(Radius2, 2.0)) / (2 * x));  // x - distance from the bottom of Circle1 to the nadir of Circle2

            // now let's calculate the radius of the sphere, from which the lens would be cut (and its diameter)
            double sphereRadius = Math.Sqrt(Math.Pow(Radius1, 2.0)
                - Math.Pow(xd, 2.0));
            // Pythagoras gives the half-chord: sqrt(25 - 19.8025) ≈ 2.28, so the chord is about
            // 4.56. If xd exceeds Radius1 the root is NaN, and NaN > diameter is false, so
            // validateNumbers rejects the input.
            double sphereDiameter = sphereRadius * 2.0;

            return sphereDiameter;
        }

        /// <summary>
        /// Each box handler follows the same pattern: skip during programmatic updates, validate
        /// all fields, store the value, then notify listeners.
        /// </summary>
        void txtRadius1_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                {
                    return;
                }

                // The model is written only after validation succeeds, so it keeps the last
                // accepted value when an edit is rejected.
                _modelRadius1.Value = txtRadius1.Value;

                try
                {
                    ParamsChangedEventHandler(txtRadius1);
                }
                catch (Exception exp)
                {
                    FX64_Utility.LogException(exp);
                }
            }
        }

        /// <summary>
        /// Same pattern as the radius 1 handler, for radius 2.
        /// </summary>
        void txtRadius2_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                {
                    return;
                }

                _modelRadius2.Value = txtRadius2.Value;

                try
                {
                    ParamsChangedEventHandler(txtRadius2);
                }
                catch (Exception exp)
                {
                    FX64_Utility.LogException(exp);
                }
            }
        }

        /// <summary>
        /// Same pattern, for the diameter.
        /// </summary>
        void txtDiameter_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                {
                    return;
                }

                _modelDiameter.Value = txtDiameter.Value;

                try
                {
                    ParamsChangedEventHandler(txtDiameter);
                }
                catch (Exception exp)
                {
                    FX64_Utility.LogException(exp);
                }
            }
        }

        /// <summary>
        /// Same pattern; the distance box holds the thickness used by calculateLensDiameter.
        /// </summary>
        void txtDistance_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                {
                    return;
                }

                _modelDistance.Value = txtDistance.Value;

                try
                {
                    ParamsChangedEventHandler(txtDistance);
                }
                catch (Exception exp)
                {
                    FX64_Utility.LogException(exp);
                }
            }
        }

        /// <summary>
        /// validateNumbers checks only the other four boxes, so the width is stored once those
        /// pass.
        /// </summary>
        void txtWidth_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                {
                    return;
                }

                _modelWidth.Value = txtWidth.Value;

                try
                {
                    ParamsChangedEventHandler(txtWidth);
                }
                catch (Exception exp)
                {
                    FX64_Utility.LogException(exp);
                }
            }
        }

        /// <summary>
        /// Hidden keeps the designer from writing this list into InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            // The getter copies four box values into their parameters before returning, so the
            // caller sees the current box contents even if validateNumbers rejected them.
            get
            {
                // update the parameters according to the GUI elements
                _modelDistance.Value = txtDistance.Value;
                _modelDiameter.Value = txtDiameter.Value;
                _modelRadius1.Value = txtRadius1.Value;
                _modelRadius2.Value = txtRadius2.Value;

                // return
                return _controlParameters;
            }
            set
            {
                // Replaces the list that the constructor filled; the getter still writes only to
                // the five model fields.
                _controlParameters = value;
            }
        }

        #region *** IPresentationStyle Member ***

        /// <summary>
        /// Applies the foreground and background colours from FX64_Utility to this control and its
        /// direct child controls, then picks the dark or light lens picture to match the style.
        /// </summary>
        public void SetStyleToControl()
        {
            //load colors from settings
            Color _cf = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle backcolorStyle = FX64_Utility.BackColorStyle;
            //
            this.ForeColor = _cf;
            if (backcolorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark) { this.BackColor = FX64_Utility.DarkBackground; }
            else this.BackColor = FX64_Utility.LightBackground;

            //sequential
            foreach (Control c in Controls)
            {

                c.ForeColor = _cf;

                if (backcolorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark) c.BackColor = FX64_Utility.DarkBackground;
                else c.BackColor = FX64_Utility.LightBackground;
            }

            //background
            if (backcolorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
            { this.BackgroundImage = Symbols.LensPictures.Get("ZylinderLensMeniskus"); }
            else { this.BackgroundImage = Symbols.LensPictures.Get("ZylinderLensMeniskus_Light"); }

            // Forces a repaint so the new colours and background image appear.
            Invalidate();
        }

        #endregion

        #region *** ILocalizable Member ***

        /// <summary>
        /// The German text is written out here, while the English text goes through Lang.Tr. Both
        /// put the configured length unit into the dimensions label.
        /// </summary>
        public void InitializeLanguage()
        {
            if (ralneDex.FX64_Utility.Language == "Deutsch")
            {
                lblErrors.Text = "Fehler";
                lblDimensions.Text = string.Format("*Maße in {0} / Grad",
                    UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else /* Default English */
            {
                lblDimensions.Text = string.Format(Lang.Tr("*Dimensions in {0} / degree"),
                    UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }

        #endregion

        /// <summary>ParamsChangedEventHandler</summary>
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // These subscriptions are made on load rather than in the constructor, so mouse-driven
            // changes are reported only after the control has loaded.
            this.UserControlMouseUp += new FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            this.UserControlMouseDown += new FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
        }

        /// <summary>
        /// Holds the box value captured on mouse down, for comparison on mouse up.
        /// </summary>
        double currentVal;
        private void FX64_UserControlMouseDown(object sender, System.Windows.Forms.MouseEventArgs args)
        {
            currentVal = (sender as FX64_NumericBox).Value;
        }
        private void FX64_UserControlMouseUp(object sender, System.Windows.Forms.MouseEventArgs args)
        {
            // The event is raised only if the value changed during the press and the box's own
            // check passes. validateNumbers and the model fields are not involved here; the model
            // catches up when ControlParameters is read.
            if (currentVal != (sender as FX64_NumericBox).Value)
            {
                if ((sender as FX64_NumericBox).validateNumericInput())
                {
                    // Call upstairs
                    ParamsChangedEventHandler?.Invoke(sender as Control);
                }
            }
        }

        /// <summary>
        /// bSettingValues stays false here, so any TextChanged raised by these writes runs the
        /// usual validation and notification one box at a time, against the values not yet reset.
        /// </summary>
        public void ResetToDefault()
        {
            txtRadius1.Value = _modelRadius1.Value = 3;
            txtRadius2.Value = _modelRadius2.Value = 3;
            txtDiameter.Value = _modelDiameter.Value = 2;
            txtDistance.Value = _modelDistance.Value = 0.5;
            txtWidth.Value = _modelWidth.Value = 2;
        }

        /// <summary>
        /// Disposes designer components, then lets the base class release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The 10000 values and fixed colours set here are overwritten by the
        /// constructor and SetStyleToControl. Hooking TextChanged here is what lets later value
        /// writes reach the handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtRadius1 = new FX64_NumericBox();
            this.txtRadius2 = new FX64_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtDiameter = new FX64_NumericBox();
            this.txtDistance = new FX64_NumericBox();
            this.lblErrors = new System.Windows.Forms.Label();
            this.txtWidth = new FX64_NumericBox();
            this.SuspendLayout();
            // 
            // txtRadius1
            // 
            this.txtRadius1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtRadius1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRadius1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtRadius1.IsInteger = false;
            this.txtRadius1.Location = new System.Drawing.Point(20, 106);
            this.txtRadius1.MaxValue = 0D;
            this.txtRadius1.MinValue = 0D;
            this.txtRadius1.Name = "txtRadius1";
            this.txtRadius1.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius1.Precision = 12;
            this.txtRadius1.Size = new System.Drawing.Size(40, 28);
            this.txtRadius1.StaticColor = false;
            this.txtRadius1.TabIndex = 36;
            this.txtRadius1.Text = "10000";
            this.txtRadius1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius1.UseMinMaxValue = false;
            this.txtRadius1.Value = 10000D;
            this.txtRadius1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtRadius1.TextChanged += new System.EventHandler(this.txtRadius1_TextChanged);
            // 
            // txtRadius2
            // 
            this.txtRadius2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtRadius2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius2.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRadius2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtRadius2.IsInteger = false;
            this.txtRadius2.Location = new System.Drawing.Point(131, 106);
            this.txtRadius2.MaxValue = 0D;
            this.txtRadius2.MinValue = 0D;
            this.txtRadius2.Name = "txtRadius2";
            this.txtRadius2.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius2.Precision = 12;
            this.txtRadius2.Size = new System.Drawing.Size(40, 28);
            this.txtRadius2.StaticColor = false;
            this.txtRadius2.TabIndex = 35;
            this.txtRadius2.Text = "10000";
            this.txtRadius2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius2.UseMinMaxValue = false;
            this.txtRadius2.Value = 10000D;
            this.txtRadius2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtRadius2.TextChanged += new System.EventHandler(this.txtRadius2_TextChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Location = new System.Drawing.Point(179, 196);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(210, 21);
            this.lblDimensions.TabIndex = 32;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // txtDiameter
            // 
            this.txtDiameter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtDiameter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDiameter.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiameter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtDiameter.IsInteger = false;
            this.txtDiameter.Location = new System.Drawing.Point(354, 106);
            this.txtDiameter.MaxValue = 0D;
            this.txtDiameter.MinValue = 0D;
            this.txtDiameter.Name = "txtDiameter";
            this.txtDiameter.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDiameter.Precision = 12;
            this.txtDiameter.Size = new System.Drawing.Size(40, 28);
            this.txtDiameter.StaticColor = false;
            this.txtDiameter.TabIndex = 34;
            this.txtDiameter.Text = "10000";
            this.txtDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDiameter.UseMinMaxValue = false;
            this.txtDiameter.Value = 10000D;
            this.txtDiameter.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDiameter.TextChanged += new System.EventHandler(this.txtDiameter_TextChanged);
            // 
            // txtDistance
            // 
            this.txtDistance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtDistance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDistance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDistance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtDistance.IsInteger = false;
            this.txtDistance.Location = new System.Drawing.Point(35, 2);
            this.txtDistance.MaxValue = 0D;
            this.txtDistance.MinValue = 0D;
            this.txtDistance.Name = "txtDistance";
            this.txtDistance.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDistance.Precision = 12;
            this.txtDistance.Size = new System.Drawing.Size(40, 28);
            this.txtDistance.StaticColor = false;
            this.txtDistance.TabIndex = 33;
            this.txtDistance.Text = "10000";
            this.txtDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDistance.UseMinMaxValue = false;
            this.txtDistance.Value = 10000D;
            this.txtDistance.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDistance.TextChanged += new System.EventHandler(this.txtDistance_TextChanged);
            // 
            // lblErrors
            // 
            this.lblErrors.AutoSize = true;
            this.lblErrors.BackColor = System.Drawing.Color.Transparent;
            this.lblErrors.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrors.ForeColor = System.Drawing.Color.Red;
            this.lblErrors.Location = new System.Drawing.Point(3, 199);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(52, 21);
            this.lblErrors.TabIndex = 42;
            this.lblErrors.Text = "Errors";
            // 
            // txtWidth
            // 
            this.txtWidth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWidth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtWidth.IsInteger = false;
            this.txtWidth.Location = new System.Drawing.Point(255, 2);
            this.txtWidth.MaxValue = 0D;
            this.txtWidth.MinValue = 0D;
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtWidth.Precision = 12;
            this.txtWidth.Size = new System.Drawing.Size(40, 28);
            this.txtWidth.StaticColor = false;
            this.txtWidth.TabIndex = 45;
            this.txtWidth.Text = "10000";
            this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtWidth.UseMinMaxValue = false;
            this.txtWidth.Value = 10000D;
            this.txtWidth.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
            // 
            // FX64_Meniscus_cyl_Lens
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.ZylinderLensMeniskus;
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.txtRadius1);
            this.Controls.Add(this.txtRadius2);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtDiameter);
            this.Controls.Add(this.txtDistance);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Name = "FX64_Meniscus_cyl_Lens";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
