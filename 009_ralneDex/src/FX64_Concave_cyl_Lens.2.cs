/*
 * A WinForms user control for editing a concave cylindrical lens through four numeric boxes:
 * radius, distance, diameter and width. Each box's value is mirrored into an FX64_Parameter held
 * in the list that ControlParameters returns. The constructor raises bSettingValues while it seeds
 * the boxes, so the TextChanged handlers stay idle during setup. After that, each edit passes the
 * radius-versus-diameter check, is stored in its parameter and is reported to the
 * ParamsChangedEventHandler subscribers. A mouse-down/mouse-up value comparison can raise the same
 * event, and colours, background image and unit label follow the FX64_Utility settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ralneDex.FX64_Controls;

namespace ralneDex
{
    /// <summary>
    /// Parameter input control for a concave cylindrical lens.
    /// </summary>
    [Serializable]
	public class FX64_Concave_cyl_Lens : FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
    {
        /// <summary>
        /// Holds the subscriber chain built by the ParamsChangedEventHandler add and remove
        /// accessors. It stays null until the first subscription.
        /// </summary>
        private Templates.FX64_Template_ParamsChangedEventHandler pd;

        /// <summary>
        /// Value of the box at mouse down, compared at mouse up to decide whether anything changed.
        /// </summary>
        private double currentVal;
        /// <summary>
        /// These defaults are repeated as literals in ResetToDefault, so keep both in step. They
        /// pass validateNumbers: radius 3.0 &gt; diameter 2.0 / 2 = 1.0.
        /// </summary>
        private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3.0);
        private FX64_Parameter _modelDistance = new FX64_Parameter("distance", 0.5);
        private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2.0);
        private FX64_Parameter _modelWidth = new FX64_Parameter("width", 2.0);
        /// <summary>
        /// Filled in the constructor in the order radius, distance, diameter, width.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();
        /// <summary>
        /// While true, the four TextChanged handlers do nothing, so programmatic value changes
        /// neither validate nor notify subscribers.
        /// </summary>
        private bool _bSettingValues = false;
        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }

        public FX64_Concave_cyl_Lens()
        {
            // Raised before InitializeComponent so the box assignments below are not treated as
            // user edits.
            bSettingValues = true;
            InitializeComponent();
            InitializeLanguage();

            SetStyleToControl();
            // On failure the exception is only logged; the flag is still cleared afterwards.
            try
            {
                _controlParameters.Add(_modelRadius1);
                _controlParameters.Add(_modelDistance);
                _controlParameters.Add(_modelDiameter);
                _controlParameters.Add(_modelWidth);

                // Replaces the designer's placeholder value 10000 with the model defaults.
                this.txtRadius1.Value = _modelRadius1.Value;
                this.txtDiameter.Value = _modelDiameter.Value;
                this.txtDistance.Value = _modelDistance.Value;
                this.txtWidth.Value = _modelWidth.Value;
                // geo validation labels
                this.lblErrors.Text = "";
            }
            catch
            {
                FX64_Utility.Log("Exception in FX64_Concave_cyl_Lens > value initialization");
            }

            bSettingValues = false;
            return;
        }

        /// <summary>
        /// validates the radius and diameter textboxes, determines if the radius of curvature exceeds half the lens diameter
        /// </summary>
        /// <returns>true if the lens will be valid, else false</returns>
        public bool validateNumbers(System.Windows.Forms.TextBox lastInput)
        {
            // Only radius and diameter are checked, whichever box triggered the call. The test is
            // strict: radius 1 with diameter 2 gives 1 > 1, which is false and is rejected.
            if (!txtRadius1.ValidNumber || !txtDiameter.ValidNumber)
            {
                lblErrors.Text = "one of the input values is not a valid number!";
                return false;
            }
            else
            {
                double radius = txtRadius1.Value;
                double diameter = txtDiameter.Value;

                if (radius > (diameter / 2.0))
                {
                    // Both boxes are reset to the normal colour, because an earlier failure may
                    // have reddened either one.
                    lblErrors.Text = "";
                    txtRadius1.ForeColor = FX64_Utility.ForeColor;
                    txtDiameter.ForeColor = FX64_Utility.ForeColor;
                    return true;
                }
                else
                {
                    lblErrors.Text = "the radius of curvature must be at least half the lens diameter!";
                    // Only the box that triggered the check is painted red.
                    lastInput.ForeColor = Color.Red;
                    return false;
                }
            }
        }

        private void txtRadius1_TextChanged(object sender, EventArgs e)
        {
            
            if (!bSettingValues)
            {
                // Returning here keeps a rejected value out of the model and suppresses the
                // notification.
                if (!validateNumbers(sender as TextBox))
                    return;

                this._modelRadius1.Value = this.txtRadius1.Value;
                // With no subscribers pd is null, and invoking it throws. The empty catch swallows
                // that, along with any exception thrown by a subscriber.
                try { this.pd(this.txtRadius1); }
                catch {}

            }
        }

        private void txtDiameter_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;

                this._modelDiameter.Value = this.txtDiameter.Value;
                try { this.pd(this.txtDiameter); }
                catch {}

            }
        }

        private void txtDistance_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                // Distance is not itself validated. A distance edit is refused whenever radius or
                // diameter currently fails the check.
                if (!validateNumbers(sender as TextBox))
                    return;

                this._modelDistance.Value = this.txtDistance.Value;
                try { this.pd(this.txtDistance); }
                catch {}

            }
        }

        private void txtWidth_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                // As with distance, a width edit is accepted only if radius and diameter pass.
                if (!validateNumbers(sender as TextBox))
                    return;

                this._modelWidth.Value = this.txtWidth.Value;
                try { this.pd(this.txtWidth); }
                catch {}

            }
        }


        #region FX64_IControlParameters Members

        [System.ComponentModel.DesignerSerializationVisibilityAttribute
            (System.ComponentModel.DesignerSerializationVisibility.Hidden)]

        public List<FX64_Parameter> ControlParameters
        {
            // Copies all four box values into the parameters on every read. This includes values
            // the TextChanged handlers refused, so the list can differ from what was last
            // validated.
            get
            {
                // Distance, diameter, radius and width are re-read from the boxes here.
                this._modelDistance.Value = this.txtDistance.Value;
                this._modelDiameter.Value = this.txtDiameter.Value;
                this._modelRadius1.Value = this.txtRadius1.Value;
                this._modelWidth.Value = this.txtWidth.Value;

                return this._controlParameters;
            }

            set
            {
                // Replaces only the list reference. The getter keeps updating the four field
                // objects, so a new list sees those updates only if it holds the same objects.
                _controlParameters = value;
            }
        }

        #endregion

        #region FX64_IPresentationStyle Members

        /// <summary>
        /// Picks a dark or light background from FX64_Utility.BackColorStyle. Any style other than
        /// DarkBackColor counts as light.
        /// </summary>
        public void SetStyleToControl()
        {
            Color foreColor = FX64_Utility.ForeColor;
            FX64_FenvoZaApplication.eBackColorStyle backStyle = FX64_Utility.BackColorStyle;

            this.ForeColor = foreColor;
            if (backStyle == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                this.BackColor = FX64_Utility.LightBackground;
            }
            // Covers direct children only, including lblErrors, whose red designer fore colour is
            // replaced with the common fore colour.
            foreach (Control ctrl in this.Controls)
            {
                ctrl.ForeColor = foreColor;
                if (backStyle == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor)
                {
                    ctrl.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    ctrl.BackColor = FX64_Utility.LightBackground;
                }
            }

            // The background drawing is swapped to match the colour scheme.
            if (backStyle == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor)
            {
                BackgroundImage = ralneDex.Properties.Resources.ZylinderLensConcave;
            }
            else
            {
                BackgroundImage = ralneDex.Properties.Resources.ZylinderLensConcave_Light;
            }

            // Forces a repaint so the new colours and image appear at once.
            Invalidate();
        }

		#endregion

		#region FX64_ILocalizable Members

		public void InitializeLanguage()
		{
			// Only the exact string "Deutsch" selects German; any other value falls through to
			// English. The English branch leaves lblErrors untouched.
			if (FX64_Utility.Language == "Deutsch")
			{
				lblErrors.Text = "Fehler";
                // The length unit in the label comes from the application's general settings and
                // is shown as its short form.
                lblDimensions.Text = string.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
			}
			else
			{
                lblDimensions.Text = string.Format("*Dimensions in {0} / degree", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
			}
		}

		#endregion

		#region FX64_IGeometricValidation Members

		// evvery time a param is changed, the event is raised
		public event Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
			// Subscriptions are combined into and removed from pd by hand instead of using a
			// field-like event.
			add
            { pd = (Templates.FX64_Template_ParamsChangedEventHandler)Delegate.Combine(pd, value); }
			remove
            {pd = (Templates.FX64_Template_ParamsChangedEventHandler)Delegate.Remove(pd, value); }
        }

        #endregion

        #region Mouse handling
        // event handling for textboxes, raising the paramsChangedEvent

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The mouse handlers are attached in OnLoad, so the mouse path starts working only
            // after the control loads.
            this.UserControlMouseUp += new FX64_UserControlMouseEvents.FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            this.UserControlMouseDown += new FX64_UserControlMouseEvents.FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
        }

        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            // Casts the sender to FX64_NumericBox, so this handler expects events raised by a
            // numeric box.
            this.currentVal = Convert.ToDouble((sender as FX64_Controls.FX64_NumericBox).Value);
        }

		// event handling for textboxes, raising the paramsChangedEvent
        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            //if the value has been changed and the input is legal, raise changedEvent
            if (this.currentVal != (sender as FX64_Controls.FX64_NumericBox).Value 
                && (sender as FX64_Controls.FX64_NumericBox).validateNumericInput())
            {
                // Unlike the TextChanged handlers, this call checks for a subscriber instead of
                // catching the failure.
                this.pd?.Invoke(sender as Control);
            }
        }

        #endregion

        /// <summary>
        /// resets all values to default values
        /// </summary>
        public void ResetToDefault()
        {
            // Each chained assignment sets the parameter first and then the box. Unlike the
            // constructor, this method leaves bSettingValues false.
            this.txtRadius1.Value = this._modelRadius1.Value = 3.0;
            this.txtDiameter.Value = this._modelDiameter.Value = 2.0;
            this.txtDistance.Value = this._modelDistance.Value = 0.5;
            this.txtWidth.Value = this._modelWidth.Value = 2.0;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit Dispose, not during
            // finalization.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The numeric boxes and lblDimensions are public fields, so other code can reach them
        /// directly.
        /// </summary>
        public FX64_Controls.FX64_NumericBox txtRadius1;
        private System.ComponentModel.IContainer components = null;
        public FX64_Controls.FX64_NumericBox txtDiameter;
        public System.Windows.Forms.Label lblDimensions;
        public FX64_Controls.FX64_NumericBox txtDistance;
        private System.Windows.Forms.Label lblErrors;
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.txtRadius1 = new FX64_Controls.FX64_NumericBox();
			this.lblDimensions = new System.Windows.Forms.Label();
			this.txtDiameter = new FX64_Controls.FX64_NumericBox();
			this.txtDistance = new FX64_Controls.FX64_NumericBox();
			this.lblErrors = new System.Windows.Forms.Label();
			this.txtWidth = new FX64_Controls.FX64_NumericBox();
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
			this.txtRadius1.MaxValue = 0;
			this.txtRadius1.MinValue = 0;
			this.txtRadius1.Name = "txtRadius1";
			this.txtRadius1.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
			this.txtRadius1.Precision = ((long)(12));
			this.txtRadius1.Size = new System.Drawing.Size(40, 28);
			this.txtRadius1.StaticColor = false;
			this.txtRadius1.TabIndex = 36;
			this.txtRadius1.Text = "10000";
			this.txtRadius1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtRadius1.UseMinMaxValue = false;
			this.txtRadius1.Value = 10000;
			this.txtRadius1.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtRadius1.TextChanged += new System.EventHandler(this.txtRadius1_TextChanged);
			//
			// lblDimensions
			//
			this.lblDimensions.AutoSize = true;
			this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
			this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
			this.lblDimensions.Location = new System.Drawing.Point(176, 196);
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
			this.txtDiameter.Location = new System.Drawing.Point(353, 108);
			this.txtDiameter.MaxValue = 0;
			this.txtDiameter.MinValue = 0;
			this.txtDiameter.Name = "txtDiameter";
			this.txtDiameter.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
			this.txtDiameter.Precision = ((long)(12));
			this.txtDiameter.Size = new System.Drawing.Size(40, 28);
			this.txtDiameter.StaticColor = false;
			this.txtDiameter.TabIndex = 34;
			this.txtDiameter.Text = "10000";
			this.txtDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtDiameter.UseMinMaxValue = false;
			this.txtDiameter.Value = 10000;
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
			this.txtDistance.MaxValue = 0;
			this.txtDistance.MinValue = 0;
			this.txtDistance.Name = "txtDistance";
			this.txtDistance.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
			this.txtDistance.Precision = ((long)(12));
			this.txtDistance.Size = new System.Drawing.Size(40, 28);
			this.txtDistance.StaticColor = false;
			this.txtDistance.TabIndex = 33;
			this.txtDistance.Text = "10000";
			this.txtDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtDistance.UseMinMaxValue = false;
			this.txtDistance.Value = 10000;
			this.txtDistance.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtDistance.TextChanged += new System.EventHandler(this.txtDistance_TextChanged);
			//
			// lblErrors
			//
			this.lblErrors.AutoSize = true;
			this.lblErrors.BackColor = System.Drawing.Color.Transparent;
			this.lblErrors.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblErrors.ForeColor = System.Drawing.Color.Red;
			this.lblErrors.Location = new System.Drawing.Point(8, 197);
			this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(53, 21);
			this.lblErrors.TabIndex = 39;
			this.lblErrors.Text = "Fehler";
			//
			// txtWidth
			//
			this.txtWidth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
			this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtWidth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
			this.txtWidth.IsInteger = false;
			this.txtWidth.Location = new System.Drawing.Point(246, 11);
			this.txtWidth.MaxValue = 0;
			this.txtWidth.MinValue = 0;
			this.txtWidth.Name = "txtWidth";
			this.txtWidth.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
			this.txtWidth.Precision = ((long)(12));
			this.txtWidth.Size = new System.Drawing.Size(40, 28);
			this.txtWidth.StaticColor = false;
			this.txtWidth.TabIndex = 43;
			this.txtWidth.Text = "10000";
			this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtWidth.UseMinMaxValue = false;
			this.txtWidth.Value = 10000;
			this.txtWidth.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
			//
			// FX64_Concave_cyl_Lens
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = ralneDex.Properties.Resources.ZylinderLensConcave;
			this.Controls.Add(this.txtWidth);
			this.Controls.Add(this.lblErrors);
			this.Controls.Add(this.txtRadius1);
			this.Controls.Add(this.lblDimensions);
			this.Controls.Add(this.txtDiameter);
			this.Controls.Add(this.txtDistance);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.Name = "FX64_Concave_cyl_Lens";
			this.Size = new System.Drawing.Size(396, 220);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion
		/// <summary>
		/// Although declared after InitializeComponent, this field is created and wired up there
		/// like the other boxes.
		/// </summary>
		public FX64_Controls.FX64_NumericBox txtWidth;
    }
}
