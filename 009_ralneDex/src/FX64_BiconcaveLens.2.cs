/*
 * A WinForms user control that edits the geometry of a biconcave lens: two radii, a distance and a
 * diameter, each shown in a numeric box over a background image. Four FX64_Parameter objects hold
 * the model values and are put into the ControlParameters list by the constructor. While the
 * bSettingValues flag is false, each box's TextChanged handler runs the shared radius/diameter
 * check, stores the box value in its parameter and raises ParamsChangedEventHandler. A mouse press
 * records the box value, and the mouse release raises the same event only if the value changed.
 * Reading ControlParameters first copies all four box values into their parameters.
 */
using ralneDex.FX64_Controls;
using ralneDex.Templates;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex
{
    /// <summary>
    /// Implements the parameter-list, presentation-style, localization and geometric-validation
    /// interfaces on top of the mouse-event base control, which supplies the
    /// UserControlMouseUp/Down events handled below.
    /// </summary>
    [Serializable]
    public class FX64_BiconcaveLens : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
    {

        #region Members

            // parameters
            private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3);
            private FX64_Parameter _modelRadius2 = new FX64_Parameter("radius2", 3);
            private FX64_Parameter _modelDistance = new FX64_Parameter("distance", 0.5);
            private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2);

            // backing field and property for controlParameters
            private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

            // variable to handle UserControlMouseUp event
            private double currentVal;

            // variable to handle problems with setting values of subcontrols (when checking for changing subcontrol values the "changed-event" is triggered though the value has been set automatically)
            private bool _bSettingValues = false;

            // subcontrols
            public FX64_Controls.FX64_NumericBox txtRadius1;
            public FX64_Controls.FX64_NumericBox txtRadius2;
            public FX64_Controls.FX64_NumericBox txtDiameter;
            public FX64_Controls.FX64_NumericBox txtDistance;
            private System.Windows.Forms.Label lblErrors;
            public System.Windows.Forms.Label lblDimensions;

            // Container required by Visual Studio
            private System.ComponentModel.IContainer components = null;

        #endregion // Members

        #region Properties

        // indicates whether subcontrols setting their values or subcontrol settings are changed by the user
        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }

        #endregion // Properties

        #region Constructor and Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public FX64_BiconcaveLens()
        {
            // indicate setting values of subcontrols
            bSettingValues = true;

            // initialize components
            InitializeComponent();

            // initialize language
            InitializeLanguage();

            // set presentation style of controls
            SetStyleToControl();

            /*Load parameters in FX64_Control*/
            #region Load physical parameters in FX64_Control
            try
            {
                // load model default parameters in _controlParameters-list and display values
                _controlParameters.Add(_modelRadius1);
                // The list order radius1, radius2, distance, diameter is the order consumers of
                // ControlParameters see.
                _controlParameters.Add(_modelRadius2);
                _controlParameters.Add(_modelDistance);
                _controlParameters.Add(_modelDiameter);
                // bSettingValues is still true here, so any TextChanged these assignments cause
                // returns early without validating or raising events.
                txtRadius1.Value = _modelRadius1.Value;
                txtRadius2.Value = _modelRadius2.Value;
                txtDiameter.Value = _modelDiameter.Value;
                txtDistance.Value = _modelDistance.Value;

                // Clears the label after InitializeLanguage, which writes "Fehler" into it for
                // German.
                lblErrors.Text = "";
            }
            catch
            {
                // A failure is only logged; the constructor goes on and still resets
                // bSettingValues.
                FX64_Utility.Log("Exception in FX64_BiconcaveLens > value initialization");
            }
            #endregion // Load physical parameters in FX64_Control

            // indicate that subcontrol values have been set
            bSettingValues = false;
        }

        #endregion // Constructor and Destructor

        /// <summary>
        /// Returns true only when radius1, radius2 and diameter all parse and both radii are
        /// strictly greater than half the diameter; it also updates the error label and box colors.
        /// </summary>
        public bool validateNumbers(TextBox lastInput)
        {
            // txtDistance is not part of this check, so its own validity never blocks any handler.
            if (!txtRadius1.ValidNumber || !txtRadius2.ValidNumber || !txtDiameter.ValidNumber)
            {
                lblErrors.Text = "one of the input values is not a valid number!";
                return false;
            }

            double r1 = txtRadius1.Value;
            double r2 = txtRadius2.Value;
            double diameter = txtDiameter.Value;

            // Example: diameter 2 gives a half of 1; radii 3 and 3 pass, while a radius of exactly
            // 1 fails because the comparison is strict.
            if ((r1 > diameter / 2.0) && (r2 > diameter / 2.0))
            {
                lblErrors.Text = "";
                // Colors are reset only on success, so a box marked red stays red until a later
                // edit satisfies the rule.
                txtRadius1.ForeColor = FX64_Utility.ForeColor;
                txtRadius2.ForeColor = FX64_Utility.ForeColor;
                txtDiameter.ForeColor = FX64_Utility.ForeColor;
                return true;
            }
            else
            {
                lblErrors.Text = "the radii of curvature must be at least half the lens diameter!";
                // Only the box the user just edited is marked red, even when the other radius is
                // the one that breaks the rule.
                lastInput.ForeColor = System.Drawing.Color.Red;
                return false;
            }
        }

        /// <summary>
        /// Each TextChanged handler follows the same steps: skip while values are set in code, stop
        /// on a failed check so the parameter keeps its last accepted value, store the value, then
        /// notify.
        /// </summary>
        private void txtRadius1_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox)) return;

                /*Save parameter in FX64_Control*/
                #region Save physical parameter in FX64_Control
                _modelRadius1.Value = txtRadius1.Value;
                #endregion // Save physical parameter in FX64_Control

                // An event with no subscribers is null and throws when called; the empty catch
                // absorbs that as well as any subscriber exception.
                try
                {
                    ParamsChangedEventHandler(txtRadius1);
                }
                catch { }

            }
        }

        /// <summary>
        /// Same flow as the radius1 handler, for the second radius.
        /// </summary>
        private void txtRadius2_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox)) return;

                /*Save parameter in FX64_Control*/
                #region Save physical parameter in FX64_Control
                _modelRadius2.Value = txtRadius2.Value;
                #endregion // Save physical parameter in FX64_Control

                try
                {
                    ParamsChangedEventHandler(txtRadius2);
                }
                catch { }

            }
        }

        /// <summary>
        /// Same flow; a changed diameter can make both radii pass or fail the half-diameter rule.
        /// </summary>
        private void txtDiameter_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox)) return;

                /*Save parameter in FX64_Control*/
                #region Save physical parameter in FX64_Control
                _modelDiameter.Value = txtDiameter.Value;
                #endregion // Save physical parameter in FX64_Control

                try
                {
                    ParamsChangedEventHandler(txtDiameter);
                }
                catch { }

            }
        }

        /// <summary>
        /// Same flow, although the check it calls covers only the radii and the diameter.
        /// </summary>
        private void txtDistance_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox)) return;

                /*Save parameter in FX64_Control*/
                #region Save physical parameter in FX64_Control
                _modelDistance.Value = txtDistance.Value;
                #endregion // Save physical parameter in FX64_Control

                try
                {
                    ParamsChangedEventHandler(txtDistance);
                }
                catch { }

            }
        }

        #region FX64_IControlParameters Members

        // property for ControlParameters (values that are entered in properties/control parameter tab)
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            // Copies current box values first, so the list reflects what is on screen even when a
            // handler returned early.
            get
            {
                _modelDistance.Value = txtDistance.Value;
                _modelDiameter.Value = txtDiameter.Value;
                _modelRadius1.Value = txtRadius1.Value;
                _modelRadius2.Value = txtRadius2.Value;
                return _controlParameters;
            }
            set
            {
                // Replaces only the list; the getter still writes into the four _model fields, so
                // those values reach the returned list only if it holds the same objects.
                _controlParameters = value;
            }
        }

        #endregion // FX64_IControlParameters Members        

        #region FX64_IPresentationStyle Members

        /// <summary>
        /// Reads the global color settings, colors this control and its direct child controls, and
        /// picks the matching background image.
        /// </summary>
        public void SetStyleToControl()
        {
            Color clrDisplayedColor = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle backColorStyle = FX64_Utility.BackColorStyle;

            this.ForeColor = clrDisplayedColor;
            if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                this.BackColor = FX64_Utility.LightBackground;
            }

            // Only direct children are styled; controls nested deeper keep their own colors.
            foreach (Control cChildControl in this.Controls)
            {
                cChildControl.ForeColor = clrDisplayedColor;
                if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                {
                    cChildControl.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    cChildControl.BackColor = FX64_Utility.LightBackground;
                }
            }

            if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackgroundImage = Properties.Resources.Biconcave;
            }
            else
            {
                this.BackgroundImage = Properties.Resources.Biconcave_Light;
            }

            // Forces a repaint so the new background image and colors show at once.
            this.Invalidate();
        }

        #endregion // FX64_IPresentationStyle Members

        #region FX64_ILocalizable Members

        // initializes language of component
        public void InitializeLanguage()
        {
            // Only the exact string "Deutsch" selects German; any other value gives English.
            if (FX64_Utility.Language == "Deutsch")
            {
                lblErrors.Text = "Fehler";
                // The unit in the dimensions label comes from the application's general
                // length-unit setting.
                lblDimensions.Text = String.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                lblDimensions.Text = String.Format("*Dimensions in {0} / degree", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }

        #endregion // FX64_ILocalizable Members

        #region FX64_IGeometricValidation Members

        /// <summary>
        /// Raised with the changed control after a value passes validation, or on mouse release
        /// when a box value changed.
        /// </summary>
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        #endregion // FX64_IGeometricValidation Members

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Handlers are attached on load, so mouse tracking starts only once the control is
            // loaded.
            this.UserControlMouseUp += new FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            this.UserControlMouseDown += new FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
        }

        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            // Records the box value at the press so the release can detect a change.
            currentVal = (sender as FX64_NumericBox).Value;
        }

        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // Notifies only when the value differs from the pressed value, the box's own numeric
            // check passes and someone is subscribed.
            if (currentVal != (sender as FX64_NumericBox).Value)
            {
                if ((sender as FX64_NumericBox).validateNumericInput() && ParamsChangedEventHandler != null)
                {
                    ParamsChangedEventHandler(sender as Control);
                }
            }
        }

        /// <summary>
        /// Writes each default into both the parameter and its box in one chained assignment;
        /// bSettingValues is not raised here, so any TextChanged the boxes raise runs the full
        /// handlers.
        /// </summary>
        public void ResetToDefault()
        {
            double value;
            this.txtRadius1.Value = _modelRadius1.Value = value = 3;
            this.txtRadius2.Value = _modelRadius2.Value = value = 3;
            this.txtDiameter.Value = _modelDiameter.Value = value = 2;
            this.txtDistance.Value = _modelDistance.Value = value = 0.5;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer-held components only on an explicit dispose, then lets the base
            // control release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtRadius1 = new FX64_Controls.FX64_NumericBox();
            this.txtRadius2 = new FX64_Controls.FX64_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtDiameter = new FX64_Controls.FX64_NumericBox();
            this.txtDistance = new FX64_Controls.FX64_NumericBox();
            this.lblErrors = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtRadius1
            // 
            this.txtRadius1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtRadius1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRadius1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtRadius1.IsInteger = false;
            this.txtRadius1.Location = new System.Drawing.Point(15, 106);
            this.txtRadius1.MaxValue = 0D;
            this.txtRadius1.MinValue = 0D;
            this.txtRadius1.Name = "txtRadius1";
            this.txtRadius1.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius1.Precision = 12;
            this.txtRadius1.Size = new System.Drawing.Size(40, 28);
            this.txtRadius1.StaticColor = false;
            this.txtRadius1.TabIndex = 36;
            this.txtRadius1.Text = "100.00";
            this.txtRadius1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius1.UseMinMaxValue = false;
            this.txtRadius1.Value = 100D;
            this.txtRadius1.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtRadius1.TextChanged += new System.EventHandler(this.txtRadius1_TextChanged);
            // 
            // txtRadius2
            // 
            this.txtRadius2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtRadius2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius2.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRadius2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtRadius2.IsInteger = false;
            this.txtRadius2.Location = new System.Drawing.Point(141, 106);
            this.txtRadius2.MaxValue = 0D;
            this.txtRadius2.MinValue = 0D;
            this.txtRadius2.Name = "txtRadius2";
            this.txtRadius2.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius2.Precision = 12;
            this.txtRadius2.Size = new System.Drawing.Size(40, 28);
            this.txtRadius2.StaticColor = false;
            this.txtRadius2.TabIndex = 35;
            this.txtRadius2.Text = "100.00";
            this.txtRadius2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius2.UseMinMaxValue = false;
            this.txtRadius2.Value = 100D;
            this.txtRadius2.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtRadius2.TextChanged += new System.EventHandler(this.txtRadius2_TextChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Location = new System.Drawing.Point(168, 9);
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
            this.txtDiameter.Location = new System.Drawing.Point(261, 106);
            this.txtDiameter.MaxValue = 0D;
            this.txtDiameter.MinValue = 0D;
            this.txtDiameter.Name = "txtDiameter";
            this.txtDiameter.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDiameter.Precision = 12;
            this.txtDiameter.Size = new System.Drawing.Size(40, 28);
            this.txtDiameter.StaticColor = false;
            this.txtDiameter.TabIndex = 34;
            this.txtDiameter.Text = "100.00";
            this.txtDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDiameter.UseMinMaxValue = false;
            this.txtDiameter.Value = 100D;
            this.txtDiameter.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDiameter.TextChanged += new System.EventHandler(this.txtDiameter_TextChanged);
            // 
            // txtDistance
            // 
            this.txtDistance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtDistance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDistance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDistance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtDistance.IsInteger = false;
            this.txtDistance.Location = new System.Drawing.Point(78, 125);
            this.txtDistance.MaxValue = 0D;
            this.txtDistance.MinValue = 0D;
            this.txtDistance.Name = "txtDistance";
            this.txtDistance.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDistance.Precision = 12;
            this.txtDistance.Size = new System.Drawing.Size(40, 28);
            this.txtDistance.StaticColor = false;
            this.txtDistance.TabIndex = 33;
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
            this.lblErrors.Location = new System.Drawing.Point(3, 188);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(52, 21);
            this.lblErrors.TabIndex = 40;
            this.lblErrors.Text = "Errors";
            // 
            // FX64_BiconcaveLens
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = Properties.Resources.Biconcave;
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.txtRadius1);
            this.Controls.Add(this.txtRadius2);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtDiameter);
            this.Controls.Add(this.txtDistance);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Name = "FX64_BiconcaveLens";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion // Component Designer generated code     
    }
}
