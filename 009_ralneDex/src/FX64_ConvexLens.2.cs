/*
 * A WinForms user control edits three lengths of a convex lens: radius of curvature, thickness
 * (distance) and diameter. Each length is held both in a numeric box and in a named parameter
 * object. An edit in a box runs the geometric checks in validateNumbers, copies the value into its
 * parameter, then raises the params-changed event through the pe delegate. A mouse action on a box
 * raises the same event when the value differs from the one at mouse-down. The _bSettingValues
 * flag silences the TextChanged handlers while code fills the boxes, and the style and language
 * methods recolour and relabel the control from global settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.Properties;

namespace ralneDex
{
    /// <summary>
    /// This class implements a convex lens for the parameter window. You have to set the
    /// event-method and initialize the language.
    /// </summary>
    [Serializable]
    public class FX64_ConvexLens : FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle,
                                                                        FX64_ILocalizable, FX64_IGeometricValidation
    {
        //Members
        private Templates.FX64_Template_ParamsChangedEventHandler pe;
        /// <summary>
        /// Returned by ControlParameters; the constructor fills it with the three model parameters
        /// in the order radius1, distance, diameter.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        /// <summary>
        /// The defaults 3.0, 0.5 and 2.0 must match the constants in ResetToDefault, which restores
        /// them.
        /// </summary>
        private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3.0);
        private FX64_Parameter _modelDistance = new FX64_Parameter("distance", 0.5);
        private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2.0);

        /// <summary>
        /// While true, the three TextChanged handlers return at once, so filling the boxes from
        /// code neither validates nor raises the change event.
        /// </summary>
        private bool _bSettingValues = false;
        /// <summary>
        /// Value of the numeric box at mouse-down, compared at mouse-up to decide whether a change
        /// event is raised.
        /// </summary>
        private double currentVal;

        public FX64_Controls.FX64_NumericBox txtRadius1;
        public FX64_Controls.FX64_NumericBox txtDiameter;
        public FX64_Controls.FX64_NumericBox txtDistance;
        private Label lblErrors;
        public Label lblDimensions;

        private IContainer components = null;

        /// <summary>
        /// This property allows external access to the _bSettingValues member which is set to true
        /// whenever the control's parameters are loaded from file. 
        /// set the private field
        /// </summary>
        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public FX64_ConvexLens()
        {
            // Set before the value writes below, because InitializeComponent wires the TextChanged
            // handlers that those writes would otherwise trigger.
            bSettingValues = true;
            InitializeComponent();
            // Must follow InitializeComponent, since it writes to lblErrors and lblDimensions,
            // which that method creates.
            InitializeLanguage();
            SetStyleToControl();
            try //values from last setting
            {
                _controlParameters.Add(this._modelRadius1);
                _controlParameters.Add(this._modelDistance);
                _controlParameters.Add(this._modelDiameter);
                txtRadius1.Value = _modelRadius1.Value;
                txtDiameter.Value = _modelDiameter.Value;
                txtDistance.Value = _modelDistance.Value;
                // Clears the text that InitializeComponent or the German branch of
                // InitializeLanguage put into the error label.
                lblErrors.Text = "";
            }
            catch
            {
                // The flag is still reset below after a failure, so later user edits are handled.
                FX64_Utility.Log("Exception in FX64_ConvexLens > value initialization");
            }
            bSettingValues = false;
        }

        /// <summary>
        /// Validation checks numerics and geometric properties of this control
        /// </summary>
        /// <returns>true for valid input, false for invalid input</returns>
        public bool validateNumbers(TextBox lastInput)
        {
            // If any box fails its own number check, the geometric tests are skipped; the label
            // gets the message but no box is recoloured.
            if (!(txtRadius1.ValidNumber && txtDiameter.ValidNumber && txtDistance.ValidNumber))
            {
                lblErrors.Text = "one of the input values is not a valid number!";
                return false;
            }
            else
            {
                double radiusOuter = txtRadius1.Value;
                double lensDiameter = txtDiameter.Value;
                double thickness = txtDistance.Value;
                bool bValidRadius = true;

                //geometric validation (possible intersection of both facets), IF NO ERRORS YET!
                if (radiusOuter > (lensDiameter / 2.0))
                {
                    // A sphere of radius R can span a lens of diameter D only if R > D/2. For
                    // example, R=3 and D=2 pass because 3 > 1. Colours are reset and bValidRadius
                    // is set false, which here means the method goes on to the thickness test.
                    lblErrors.Text = "";
                    txtRadius1.ForeColor = FX64_Utility.ForeColor;
                    txtDiameter.ForeColor = FX64_Utility.ForeColor;
                    bValidRadius = false;
                }
                else
                {
                    // Fails for example with R=1 and D=2; only the box that fired the edit turns
                    // red.
                    lblErrors.Text = "the radius of curvature must be at least half the lens diameter!";
                    lastInput.ForeColor = System.Drawing.Color.Red;
                    return false;
                }

                if (!bValidRadius) //we can proceed
                {
                    // Sagitta relation: a spherical cap of height t on radius R has half-width a
                    // with a² = (2R − t)·t. The test passes when (D/2)² is below that, so the sag
                    // at the rim stays below t. With the defaults R=3, D=2, t=0.5: 1 < 5.5·0.5 =
                    // 2.75, so the lens is valid. With D=4 instead, 4 < 2.75 is false and
                    // validation fails.
                    if (Math.Pow(lensDiameter / 2.0, 2.0) < ((radiusOuter * 2.0) - thickness) * thickness)
                    {
                        lblErrors.Text = "";
                        txtRadius1.ForeColor = FX64_Utility.ForeColor;
                        txtDiameter.ForeColor = FX64_Utility.ForeColor;
                        txtDistance.ForeColor = FX64_Utility.ForeColor;
                        return true;
                    }
                    else
                    {
                        lblErrors.Text = "reduce diameter or increase radius or thickness!";
                        lastInput.ForeColor = System.Drawing.Color.Red;
                        return false;
                    }
                }
                else //all parameters are fine, there is no way for negative curved edges
                {
                    return true;
                }
            }
        }

        private void txtRadius1_TextChanged(object sender, EventArgs e)
        {
            // Only user edits reach this branch. Invalid input returns before the model is
            // written, so _modelRadius1 keeps its last valid value.
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox)) return;

                _modelRadius1.Value = this.txtRadius1.Value;
                try
                {
                    // With no subscriber, pe is null and Invoke throws NullReferenceException. The
                    // empty catch absorbs that, and also any exception thrown by a subscriber.
                    pe.Invoke(txtRadius1);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Same validate, store and notify flow as txtRadius1_TextChanged, applied to the diameter.
        /// </summary>
        private void txtDiameter_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox)) return;

                _modelDiameter.Value = this.txtDiameter.Value;
                try
                {
                    pe.Invoke(txtDiameter);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Same flow as txtRadius1_TextChanged, applied to the thickness.
        /// </summary>
        private void txtDistance_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox)) return;

                _modelDistance.Value = this.txtDistance.Value;
                try
                {
                    pe.Invoke(txtDistance);
                }
                catch
                { }
            }
        }

        #region Properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            get
            {
                // Copies the box values into the models on every read, whether or not
                // validateNumbers last passed, so callers get what is on screen.
                _modelDistance.Value = txtDistance.Value;
                _modelDiameter.Value = txtDiameter.Value;
                _modelRadius1.Value = txtRadius1.Value;
                return _controlParameters;
            }
            set
            {
                // The getter keeps writing to the three model fields, so a replacement list
                // reflects box values only if it holds those same objects.
                _controlParameters = value;
            }
        }
        #endregion

        /// <summary>
        /// This method is called when the FX64_LambdaSpect Template receives a command to update the presentation style of all controls
        /// </summary>
        public void SetStyleToControl()
        {
            Color col = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle bc = FX64_Utility.BackColorStyle;
            this.ForeColor = col;
            if(bc == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                this.BackColor = FX64_Utility.LightBackground;
            }
            
            // Only direct children are recoloured; controls nested inside them keep their colours.
            foreach (Control contr in this.Controls)
            {
                contr.ForeColor = col;
                if (bc == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                {
                    contr.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    contr.BackColor = FX64_Utility.LightBackground;
                }
            }
            if (bc == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                // Picks the lens drawing that matches the chosen back colour, overriding the image
                // set in InitializeComponent.
                this.BackgroundImage = Properties.Resources.Convex;
            }
            else
            {
                this.BackgroundImage = Properties.Resources.Convex_Light;
            }
            this.Invalidate();
            if (this.Parent != null)
            {
                this.Parent.Invalidate();
            }
        }

        #region Language
        /// <summary>
        /// This method implements the language initialization and will be called
        /// whenever the global language-setting of iLLumina changes
        /// </summary>
        public void InitializeLanguage()
        {
            // Matches the exact string "Deutsch"; any other value falls to English. Only the
            // German branch writes lblErrors, which the constructor clears afterwards.
            if (FX64_Utility.Language == "Deutsch")
            {
                lblErrors.Text = "Fehler";
                // The unit abbreviation is read from the general settings at each call, so the
                // label follows a unit change only when this method runs again.
                lblDimensions.Text = string.Format("*Maße in {0} / Grad",
                    UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                lblDimensions.Text = string.Format("*Dimensions in {0} / degree",
                    UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }
        #endregion

        #region event implementation
        /*============================================================================== */
        /*                                  EVENTS                                       */
        /*============================================================================== */

        /// <summary>
        /// Event implementation
        /// </summary>
        public event Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            // Subscribers are stored in pe, which the TextChanged and mouse-up handlers invoke.
            add { pe += value; }
            remove { pe -= value; }
        }

        /// <summary>
        /// Adds Mouse_Up event-handler after the control has loaded
        /// </summary>
        /// <param name="e">Event arguments to be passed to the OnLoad</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The handlers below cast sender to FX64_NumericBox to read its Value.
            this.UserControlMouseUp += new FX64_Controls.FX64_UserControlMouseEvents.FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            this.UserControlMouseDown += new FX64_Controls.FX64_UserControlMouseEvents.FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
        }

        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            // Records the starting value so that mouse-up can tell whether it changed.
            currentVal = (sender as FX64_Controls.FX64_NumericBox).Value;
        }

        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // Raises the event only when the value differs from mouse-down and the box's own
            // numeric check passes. For example, 3.0 at down and 3.5 at up raises it, while a
            // click with no change does not. The geometric tests of validateNumbers are not run on
            // this path.
            if (currentVal != (sender as FX64_Controls.FX64_NumericBox).Value && (sender as FX64_Controls.FX64_NumericBox).validateNumericInput())
            {
                // The ?. operator makes this a no-op when nothing is subscribed.
                pe?.Invoke(sender as Control);
            }
        }
        #endregion

        #region Default

        public void ResetToDefault()
        {
            // Writes the field-initializer defaults into both box and model. bSettingValues stays
            // false, so any TextChanged these writes cause runs the normal validate-and-notify
            // path.
            txtRadius1.Value = _modelRadius1.Value = 3.0;
            txtDiameter.Value = _modelDiameter.Value = 2.0;
            txtDistance.Value = _modelDistance.Value = 0.5;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only on explicit disposal, then lets the base
            // class release the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the error and dimension labels and the three numeric boxes, each limited to
        /// positive non-zero lengths with no min/max range in use, and wires each box's TextChanged
        /// handler. The constructor overwrites the box Values set here with the model values.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtRadius1 = new FX64_Controls.FX64_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtDiameter = new FX64_Controls.FX64_NumericBox();
            this.txtDistance = new FX64_Controls.FX64_NumericBox();
            this.lblErrors = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtRadius1
            // 
            this.txtRadius1.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtRadius1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRadius1.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtRadius1.IsInteger = false;
            this.txtRadius1.Location = new System.Drawing.Point(127, 107);
            this.txtRadius1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtRadius1.MaxValue = 0D;
            this.txtRadius1.MinValue = 0D;
            this.txtRadius1.Name = "txtRadius1";
            this.txtRadius1.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius1.Precision = 12;
            this.txtRadius1.Size = new System.Drawing.Size(40, 28);
            this.txtRadius1.StaticColor = false;
            this.txtRadius1.TabIndex = 26;
            this.txtRadius1.Text = "100.00";
            this.txtRadius1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius1.UseMinMaxValue = false;
            this.txtRadius1.Value = 100D;
            this.txtRadius1.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtRadius1.TextChanged += new System.EventHandler(this.txtRadius1_TextChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Location = new System.Drawing.Point(130, 0);
            this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(210, 21);
            this.lblDimensions.TabIndex = 21;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // txtDiameter
            // 
            this.txtDiameter.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtDiameter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDiameter.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiameter.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtDiameter.IsInteger = false;
            this.txtDiameter.Location = new System.Drawing.Point(259, 107);
            this.txtDiameter.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDiameter.MaxValue = 0D;
            this.txtDiameter.MinValue = 0D;
            this.txtDiameter.Name = "txtDiameter";
            this.txtDiameter.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDiameter.Precision = 12;
            this.txtDiameter.Size = new System.Drawing.Size(40, 28);
            this.txtDiameter.StaticColor = false;
            this.txtDiameter.TabIndex = 23;
            this.txtDiameter.Text = "100.00";
            this.txtDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDiameter.UseMinMaxValue = false;
            this.txtDiameter.Value = 100D;
            this.txtDiameter.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDiameter.TextChanged += new System.EventHandler(this.txtDiameter_TextChanged);
            // 
            // txtDistance
            // 
            this.txtDistance.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtDistance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDistance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDistance.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtDistance.IsInteger = false;
            this.txtDistance.Location = new System.Drawing.Point(39, 2);
            this.txtDistance.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDistance.MaxValue = 0D;
            this.txtDistance.MinValue = 0D;
            this.txtDistance.Name = "txtDistance";
            this.txtDistance.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDistance.Precision = 12;
            this.txtDistance.Size = new System.Drawing.Size(40, 28);
            this.txtDistance.StaticColor = false;
            this.txtDistance.TabIndex = 22;
            this.txtDistance.Text = "100.00";
            this.txtDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDistance.UseMinMaxValue = false;
            this.txtDistance.Value = 100D;
            this.txtDistance.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDistance.TextChanged += new System.EventHandler(this.txtDistance_TextChanged);
            // 
            // lblErrors
            // 
            this.lblErrors.AutoSize = true;
            this.lblErrors.BackColor = System.Drawing.Color.Transparent;
            this.lblErrors.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrors.ForeColor = System.Drawing.Color.Red;
            this.lblErrors.Location = new System.Drawing.Point(7, 198);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(52, 21);
            this.lblErrors.TabIndex = 42;
            this.lblErrors.Text = "Errors";
            // 
            // FX64_ConvexLens
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = Properties.Resources.Convex;
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.txtRadius1);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtDiameter);
            this.Controls.Add(this.txtDistance);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximumSize = new System.Drawing.Size(396, 220);
            this.Name = "FX64_ConvexLens";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
