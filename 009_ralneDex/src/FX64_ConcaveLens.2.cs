/*
 * Hosts a concave-lens parameter editor with three numeric boxes (radius1, diameter, distance),
 * each mirrored into an FX64_Parameter held in one shared list. Typing in a box runs
 * validateNumbers, copies the box value into its model parameter and raises the ParamsChanged
 * event through the pc delegate. A mouse press and release on a box also raises that event when
 * the value changed in between. The _bSettingValues flag mutes the TextChanged handlers while code
 * writes the boxes. Styling and language are applied from FX64_Utility settings.
 */
namespace ralneDex
{
    using ralneDex.Controls;
    using ralneDex.FX64_Controls;
    using ralneDex.Templates;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    [Serializable]
    public class FX64_ConcaveLens : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
    {
        /// <summary>
        /// Backing delegate of ParamsChangedEventHandler; it stays null until a handler is added.
        /// </summary>
        private FX64_Template_ParamsChangedEventHandler pc;
        /// <summary>
        /// Box value captured on mouse down, compared on mouse up to detect a change.
        /// </summary>
        private double currentVal;
        private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3.0);
        private FX64_Parameter _modelDistance = new FX64_Parameter("distance", 0.5);
        private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2.0);
        /// <summary>
        /// Filled in the constructor in the order radius1, distance, diameter; the _model fields
        /// point at entries of this list.
        /// </summary>
        private System.Collections.Generic.List<FX64_Parameter> _controlParameters = new System.Collections.Generic.List<FX64_Parameter>();
        private bool _bSettingValues = false;
        private IContainer components = null;
        public FX64_NumericBox txtRadius1;
        public FX64_NumericBox txtDiameter;
        public FX64_NumericBox txtDistance;
        private Label lblErrors;
        public Label lblDimensions;

        public FX64_ConcaveLens()
        {
            // Raised first so that assigning the boxes below does not run the TextChanged
            // handlers, which would validate and fire pc on half-built state.
            this.bSettingValues = true;
            this.InitializeComponent();
            this.InitializeLanguage();
            this.SetStyleToControl();
            try
            {
                _controlParameters.Add(_modelRadius1);
                _controlParameters.Add(_modelDistance);
                _controlParameters.Add(_modelDiameter);

                this.txtRadius1.Value = _modelRadius1.Value;
                this.txtDiameter.Value = _modelDiameter.Value;
                this.txtDistance.Value = _modelDistance.Value;
                // Clears any error text InitializeLanguage set; an empty lblErrors is what lets
                // the ControlParameters getter sync the box values.
                this.lblErrors.Text = "";
            }
            catch
            {
                FX64_Utility.Log("Exception in FX64_ConcaveLens > value initialization");
            }
            this.bSettingValues = false;
        }

        /// <summary>
        /// Checks only radius and diameter, so a distance edit still passes if those two are valid.
        /// Example: radius 3.0, diameter 2.0 gives 3.0 &gt; 1.0, so it clears the error and
        /// restores the colours; radius 0.8 with diameter 2.0 fails and turns only lastInput red.
        /// </summary>
        public bool validateNumbers(TextBox lastInput)
        {
            if (!txtRadius1.ValidNumber || !txtDiameter.ValidNumber)
            {
                this.lblErrors.Text = "one of the input values is not a valid number!";
                return false;
            }
            double radius1 = this.txtRadius1.Value;
            double diameter = this.txtDiameter.Value;

            if (radius1 > (diameter / 2))
            {
                this.lblErrors.Text = "";
                this.txtRadius1.ForeColor = FX64_Utility.ForeColor;
                this.txtDiameter.ForeColor = FX64_Utility.ForeColor;
                return true;
            }
            else
            {
                this.lblErrors.Text = "the radius of curvature must be at least half the lens diameter!";
                lastInput.ForeColor = Color.Red;
                return false;
            }
        }
        public bool bSettingValues
        {
            get
            {
                return this._bSettingValues;
            }
            set
            {
                this._bSettingValues = value;
            }
        }

        // "active" text boxes
        private void txtRadius1_TextChanged(object sender, EventArgs e)
        {
            // Skipped while values are set by code; on a failed check the model keeps its last
            // valid value.
            if (!this.bSettingValues)
            {
                if (!this.validateNumbers(sender as TextBox))
                    return;
                this._modelRadius1.Value = this.txtRadius1.Value;
                try
                {
                    // Any exception from the handlers is swallowed, including the one thrown when
                    // no handler is attached and pc is null.
                    this.pc(this.txtRadius1);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Same flow as txtRadius1_TextChanged, writing the diameter model parameter.
        /// </summary>
        private void txtDiameter_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues)
            {
                if (!this.validateNumbers(sender as TextBox))
                    return;

                this._modelDiameter.Value = this.txtDiameter.Value;
                try
                {
                    this.pc(this.txtDiameter);
                }
                catch
                { }
            }
        }
        /// <summary>
        /// Same flow, writing the distance model parameter; validation still looks at radius and
        /// diameter only.
        /// </summary>
        private void txtDistance_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues)
            {
                if (!this.validateNumbers(sender as TextBox))
                    return;
                this._modelDistance.Value = this.txtDistance.Value;
                try
                {
                    this.pc(this.txtDistance);
                }
                catch
                { }
            }
        }

        //
        // FX64_IControlParameters
        //
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.Generic.List<FX64_Parameter> ControlParameters
        {
            get {
                // The getter copies the box values into the model first, unless a validation
                // error is shown.
                if (string.IsNullOrEmpty(this.lblErrors.Text))
                {
                    this._modelDistance.Value = this.txtDistance.Value;
                    this._modelDiameter.Value = this.txtDiameter.Value;
                    this._modelRadius1.Value = this.txtRadius1.Value;
                }
                return this._controlParameters;
            }
            set {
                // The _model fields are bound to the new list's parameters of the same names, so
                // later edits and the getter write into the assigned list.
                this._controlParameters = value;
                // List.Find returns null when no entry has the given name.
                this._modelRadius1 = value.Find(p => p.Name == "radius1");
                this._modelDistance = value.Find(p => p.Name == "distance");
                this._modelDiameter = value.Find(p => p.Name == "diameter");
            }
        }

        // 
        // FX64_IPresentationStyle
        //
        public void SetStyleToControl()
        {
            Color style = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle backStyle = FX64_Utility.BackColorStyle;
            this.ForeColor = style;

            // The same dark/light choice is made for the control, each direct child and the
            // background image.
            if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                this.BackColor = FX64_Utility.DarkBackground;
            else
                this.BackColor = FX64_Utility.LightBackground;

            // Iterates only direct children; controls nested inside them keep their colours.
            foreach (Control c in this.Controls)
            {
                c.ForeColor = style;
                if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                    c.BackColor = FX64_Utility.DarkBackground;
                else
                    c.BackColor = FX64_Utility.LightBackground;
            }

            if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                this.BackgroundImage = Properties.Resources.Concave;
            else
                this.BackgroundImage = Properties.Resources.Concave_Light;
            // Forces a repaint so the new background image shows at once.
            this.Invalidate();
        }

        // 
        // FX64_ILocalizable
        //
        public void InitializeLanguage()
        {
            // Only the German branch sets lblErrors; the length unit in the dimensions label comes
            // from the application's general settings.
            if (FX64_Utility.Language == "Deutsch")
            {
                this.lblErrors.Text = "Fehler";
                this.lblDimensions.Text = string.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
                this.lblDimensions.Text = string.Format("*Dimensions in {0} / degree", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
        }

        // server events
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            // Lock-free add: combine the handler with the current delegate and store it only if pc
            // is still the value read; otherwise retry with the newer delegate.
            add {
                FX64_Template_ParamsChangedEventHandler handler2;
                FX64_Template_ParamsChangedEventHandler pc = this.pc;
                do
                {
                    handler2 = pc;
                    FX64_Template_ParamsChangedEventHandler handler3 = (FX64_Template_ParamsChangedEventHandler) Delegate.Combine(handler2, value);
                    pc = System.Threading.Interlocked.CompareExchange<FX64_Template_ParamsChangedEventHandler>(ref this.pc, handler3, handler2);
                }
                while (pc != handler2);
            }
            // Same retry loop as add, using Delegate.Remove.
            remove {
                FX64_Template_ParamsChangedEventHandler handler2;
                FX64_Template_ParamsChangedEventHandler pc = this.pc;
                do
                {
                    handler2 = pc;
                    FX64_Template_ParamsChangedEventHandler handler3 = (FX64_Template_ParamsChangedEventHandler) Delegate.Remove(handler2, value);
                    pc = System.Threading.Interlocked.CompareExchange<FX64_Template_ParamsChangedEventHandler>(ref this.pc, handler3, handler2);
                }
                while (pc != handler2);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            
            // Subscribed at load time, so mouse-driven changes are tracked only after the control
            // has loaded.
            UserControlMouseUp += new FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            UserControlMouseDown += new FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
        }

        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            // The sender's value is read as an FX64_NumericBox.
            currentVal = (sender as FX64_NumericBox).Value;
        }

        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // Fires only when the value actually changed between press and release and the box
            // accepts its input; unlike the TextChanged path, this checks for a null pc.
            if (currentVal != (sender as FX64_NumericBox).Value)
            {
                if ((sender as FX64_NumericBox).validateNumericInput())
                {
                    this.pc?.Invoke(sender as Control);
                }
            }
        }

        /// <summary>
        /// Writes model and box to the defaults together. bSettingValues is not raised here, so any
        /// TextChanged these assignments raise goes through the normal handlers.
        /// </summary>
        public void ResetToDefault()
        {
            this.txtRadius1.Value = this._modelRadius1.Value = 3.0;
            this.txtDiameter.Value = this._modelDiameter.Value = 2.0;
            this.txtDistance.Value = this._modelDistance.Value = 0.5;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when called from Dispose(), not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support. Do not modify
        /// the contents of this method with the code editor.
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
            this.txtRadius1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtRadius1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRadius1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtRadius1.IsInteger = false;
            this.txtRadius1.Location = new System.Drawing.Point(141, 110);
            this.txtRadius1.MaxValue = 0D;
            this.txtRadius1.MinValue = 0D;
            this.txtRadius1.Name = "txtRadius1";
            this.txtRadius1.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius1.Precision = ((uint)(12u));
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
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Location = new System.Drawing.Point(174, 7);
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
            this.txtDiameter.Location = new System.Drawing.Point(267, 110);
            this.txtDiameter.MaxValue = 0D;
            this.txtDiameter.MinValue = 0D;
            this.txtDiameter.Name = "txtDiameter";
            this.txtDiameter.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDiameter.Precision = ((uint)(12u));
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
            this.txtDistance.Location = new System.Drawing.Point(55, 11);
            this.txtDistance.MaxValue = 0D;
            this.txtDistance.MinValue = 0D;
            this.txtDistance.Name = "txtDistance";
            this.txtDistance.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDistance.Precision = ((uint)(12u));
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
            this.lblErrors.Location = new System.Drawing.Point(4, 196);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(53, 21);
            this.lblErrors.TabIndex = 39;
            this.lblErrors.Text = "Fehler";
            // 
            // FX64_ConcaveLens
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.Concave;
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.txtRadius1);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtDiameter);
            this.Controls.Add(this.txtDistance);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Name = "FX64_ConcaveLens";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
