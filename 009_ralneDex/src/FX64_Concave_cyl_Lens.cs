/*
 * A WinForms user control for editing the radius, distance, diameter and width of a concave
 * cylinder lens in numeric boxes drawn over a lens picture. The constructor builds the boxes,
 * applies language and color style, then copies the model parameter defaults into the boxes while
 * the settings flag is raised. Each box's TextChanged handler validates radius against diameter,
 * stores the box value in its model parameter and raises the params-changed event. The mouse path
 * raises the event only when a box value differs between mouse down and mouse up.
 */
#pragma warning disable IDE0130 // Namespace does not match filename
#pragma warning restore IDE0130 // Namespace does not match filename
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex
{
    [Serializable]
    public class FX64_Concave_cyl_Lens : ralneDex.FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
    {
        /// <summary>
        /// While true, every TextChanged handler returns at once, so values written by code skip
        /// validation, model updates and the event.
        /// </summary>
        bool _bSettingValues;

        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }

        /// <summary>
        /// These defaults are repeated as literals in ResetToDefault, so both places must change
        /// together.
        /// </summary>
        readonly FX64_Parameter _modelRadius1 = new("radius1", 3);
        readonly FX64_Parameter _modelDistance = new("distance", 0.5);
        readonly FX64_Parameter _modelDiameter = new("diameter", 2);
        readonly FX64_Parameter _modelWidth = new("width", 2);
        /// <summary>
        /// The getter of ControlParameters writes into the four private fields, which are this
        /// list's items only while the list built in the constructor is in place.
        /// </summary>
        List<FX64_Parameter> _controlParameters = [];

        /// <summary>
        /// Box value captured on mouse down and compared on mouse up.
        /// </summary>
        double currentVal;

        private IContainer components;
        public FX64_Controls.FX64_NumericBox txtRadius1;
        public FX64_Controls.FX64_NumericBox txtDiameter;
        public FX64_Controls.FX64_NumericBox txtDistance;
        private Label lblErrors;
        public Label lblDimensions;
        public FX64_Controls.FX64_NumericBox txtWidth;

        public FX64_Concave_cyl_Lens()
        {
            // Raised before InitializeComponent because the designer assigns Text to each box,
            // which fires TextChanged; with the flag set those handlers do nothing.
            bSettingValues = true;

            InitializeComponent();
            InitializeLanguage();

            SetStyleToControl();

            try
            {
                _controlParameters.Add(_modelRadius1);
                _controlParameters.Add(_modelDistance);
                _controlParameters.Add(_modelDiameter);
                _controlParameters.Add(_modelWidth);

                // Replaces the designer's 10000 in every box with the model defaults while change
                // handling is still suppressed.
                txtRadius1.Value = _modelRadius1.Value;
                txtDiameter.Value = _modelDiameter.Value;
                txtDistance.Value = _modelDistance.Value;
                txtWidth.Value = _modelWidth.Value;

                // Clears the text that the designer or InitializeLanguage put into the error
                // label.
                lblErrors.Text = "";
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in FX64_Concave_cyl_Lens > value initialization");
            }

            bSettingValues = false;
        }

        /// <summary>
        /// Only radius and diameter are checked, whichever box triggered the call. The test is
        /// strict: R1 = 1 with D = 2 returns false, R1 = 3 with D = 2 returns true.
        /// </summary>
        public bool validateNumbers(TextBox lastInput)
        {
            if (!(txtRadius1.ValidNumber && txtDiameter.ValidNumber))
            {
                lblErrors.Text = "one of the input values is not a valid number!";
                return false;
            }

            double R1 = txtRadius1.Value;
            double D = txtDiameter.Value;

            // A passing check resets the color of both radius and diameter, not of distance or
            // width.
            if (R1 > D / 2)
            {
                lblErrors.Text = "";
                txtRadius1.ForeColor = FX64_Utility.ForeColor;
                txtDiameter.ForeColor = FX64_Utility.ForeColor;

                return true;
            }

            lblErrors.Text = "the radius of curvature must be at least half the lens diameter!";
            // Only the triggering box turns red; it returns to normal only after a later passing
            // check.
            lastInput.ForeColor = Color.Red;

            return false;
        }

        /// <summary>
        /// The model keeps its last accepted value when validation fails, because the assignment
        /// below is skipped.
        /// </summary>
        private void txtRadius1_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;

                _modelRadius1.Value = txtRadius1.Value;

                try
                {
                    // Invoked without a null check; with no subscriber the resulting exception is
                    // caught and logged.
                    ParamsChangedEventHandler(txtRadius1);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }
        private void txtDiameter_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;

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
        /// Validation here still concerns radius and diameter only, so a distance edit is rejected
        /// while those two are inconsistent.
        /// </summary>
        private void txtDistance_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;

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
        private void txtWidth_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;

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

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            // Copies the current distance, diameter, radius and width box values into the model
            // before returning. The caller gets the list instance itself.
            get
            {
                _modelDistance.Value = txtDistance.Value;
                _modelWidth.Value = txtWidth.Value;
                _modelDiameter.Value = txtDiameter.Value;
                _modelRadius1.Value = txtRadius1.Value;

                return _controlParameters;
            }
            set { _controlParameters = value; }
        }

        #region Methods

        /// <summary>
        /// Also replaces the designer colors: every direct child, including the red error label,
        /// gets the shared fore color and the background for the current style.
        /// </summary>
        public void SetStyleToControl()
        {
            Color foreColor = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle eBackgroundColorStyle = FX64_Utility.BackColorStyle;

            ForeColor = foreColor;
            if (eBackgroundColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DARK)
                BackColor = FX64_Utility.DarkBackground;
            else
                BackColor = FX64_Utility.LightBackground;

            foreach (Control ctrl in Controls)
            {
                ctrl.ForeColor = foreColor;

                if (eBackgroundColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DARK)
                    ctrl.BackColor = FX64_Utility.DarkBackground;
                else
                    ctrl.BackColor = FX64_Utility.LightBackground;
            }

            // The picture variant is chosen by the same dark or light style as the colors.
            if (eBackgroundColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DARK)
                BackgroundImage = (System.Drawing.Image)Symbols.LensPictures.Get("ZylinderLensConcave");
            else
                BackgroundImage = (System.Drawing.Image)Symbols.LensPictures.Get("ZylinderLensConcave_Light");

            Invalidate();
        }

        #endregion

        #region Localization
        /// <summary>
        /// German uses fixed strings; any other language goes through Lang.Tr. Both insert the
        /// short name of the configured length unit.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                lblErrors.Text = "Fehler";
                lblDimensions.Text = String.Format("*Maße in {0} / Grad", FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit.ToShortString());

                return;
            }

            lblDimensions.Text = String.Format(Lang.Tr("*Dimensions in {0} / degree"), FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit.ToShortString());
        }
        #endregion

        public event Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        #region Event Handlers
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Unlike the text handlers, this path neither checks radius against diameter nor
            // updates the model parameters.
            UserControlMouseUp += new FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            UserControlMouseDown += new FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
        }
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            currentVal = (sender as FX64_Controls.FX64_NumericBox).Value;
        }
        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // The event is raised only if the value moved since mouse down and the box accepts its
            // own input.
            if (currentVal != (sender as FX64_Controls.FX64_NumericBox).Value && (sender as FX64_Controls.FX64_NumericBox).validateNumericInput())
            {
                ParamsChangedEventHandler?.Invoke(sender as Control);
            }
        }
        #endregion

        /// <summary>
        /// The settings flag stays down, so if a Value assignment raises TextChanged each box is
        /// validated and reported. With diameter at 8, radius 3 first fails since 3 &gt; 4 is
        /// false; setting diameter to 2 then passes and clears the error.
        /// </summary>
        public void ResetToDefault()
        {
            txtRadius1.Value = _modelRadius1.Value = 3;
            txtDiameter.Value = _modelDiameter.Value = 2;
            txtDistance.Value = _modelDistance.Value = 0.5;
            txtWidth.Value = _modelWidth.Value = 2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// MinValue and MaxValue are zero but unused because UseMinMaxValue is false.
        /// </summary>
        private void InitializeComponent()
        {
            txtRadius1 = new FX64_Controls.FX64_NumericBox();
            lblDimensions = new Label();
            txtDiameter = new FX64_Controls.FX64_NumericBox();
            txtDistance = new FX64_Controls.FX64_NumericBox();
            lblErrors = new Label();
            txtWidth = new FX64_Controls.FX64_NumericBox();
            SuspendLayout();
            // 
            // txtRadius1
            // 
            txtRadius1.BackColor = Color.FromArgb(68, 68, 68);
            txtRadius1.BorderStyle = BorderStyle.FixedSingle;
            txtRadius1.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtRadius1.ForeColor = Color.FromArgb(160, 160, 160);
            txtRadius1.IsInteger = false;
            txtRadius1.Location = new Point(141, 110);
            txtRadius1.MaxValue = 0D;
            txtRadius1.MinValue = 0D;
            txtRadius1.Name = "txtRadius1";
            txtRadius1.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            txtRadius1.Precision = 12;
            txtRadius1.Size = new Size(40, 28);
            txtRadius1.StaticColor = false;
            txtRadius1.TabIndex = 36;
            txtRadius1.Text = "10000";
            txtRadius1.TextAlign = HorizontalAlignment.Center;
            txtRadius1.UseMinMaxValue = false;
            txtRadius1.Value = 10000D;
            txtRadius1.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            txtRadius1.TextChanged += new EventHandler(txtRadius1_TextChanged);
            // 
            // lblDimensions
            // 
            lblDimensions.AutoSize = true;
            lblDimensions.BackColor = Color.Transparent;
            lblDimensions.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblDimensions.ForeColor = SystemColors.Control;
            lblDimensions.Location = new Point(176, 196);
            lblDimensions.Name = "lblDimensions";
            lblDimensions.Size = new Size(210, 21);
            lblDimensions.TabIndex = 32;
            lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // txtDiameter
            // 
            txtDiameter.BackColor = Color.FromArgb(68, 68, 68);
            txtDiameter.BorderStyle = BorderStyle.FixedSingle;
            txtDiameter.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtDiameter.ForeColor = Color.FromArgb(160, 160, 160);
            txtDiameter.IsInteger = false;
            txtDiameter.Location = new Point(353, 108);
            txtDiameter.MaxValue = 0D;
            txtDiameter.MinValue = 0D;
            txtDiameter.Name = "txtDiameter";
            txtDiameter.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            txtDiameter.Precision = 12;
            txtDiameter.Size = new Size(40, 28);
            txtDiameter.StaticColor = false;
            txtDiameter.TabIndex = 34;
            txtDiameter.Text = "10000";
            txtDiameter.TextAlign = HorizontalAlignment.Center;
            txtDiameter.UseMinMaxValue = false;
            txtDiameter.Value = 10000D;
            txtDiameter.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            txtDiameter.TextChanged += new EventHandler(txtDiameter_TextChanged);
            // 
            // txtDistance
            // 
            txtDistance.BackColor = Color.FromArgb(68, 68, 68);
            txtDistance.BorderStyle = BorderStyle.FixedSingle;
            txtDistance.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtDistance.ForeColor = Color.FromArgb(160, 160, 160);
            txtDistance.IsInteger = false;
            txtDistance.Location = new Point(55, 11);
            txtDistance.MaxValue = 0D;
            txtDistance.MinValue = 0D;
            txtDistance.Name = "txtDistance";
            txtDistance.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            txtDistance.Precision = 12;
            txtDistance.Size = new Size(40, 28);
            txtDistance.StaticColor = false;
            txtDistance.TabIndex = 33;
            txtDistance.Text = "10000";
            txtDistance.TextAlign = HorizontalAlignment.Center;
            txtDistance.UseMinMaxValue = false;
            txtDistance.Value = 10000D;
            txtDistance.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            txtDistance.TextChanged += new EventHandler(txtDistance_TextChanged);
            // 
            // lblErrors
            // 
            lblErrors.AutoSize = true;
            lblErrors.BackColor = Color.Transparent;
            lblErrors.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblErrors.ForeColor = Color.Red;
            lblErrors.Location = new Point(8, 197);
            lblErrors.Name = "lblErrors";
            lblErrors.Size = new Size(53, 21);
            lblErrors.TabIndex = 39;
            lblErrors.Text = "Errors";
            // 
            // txtWidth
            // 
            txtWidth.BackColor = Color.FromArgb(68, 68, 68);
            txtWidth.BorderStyle = BorderStyle.FixedSingle;
            txtWidth.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtWidth.ForeColor = Color.FromArgb(160, 160, 160);
            txtWidth.IsInteger = false;
            txtWidth.Location = new Point(246, 11);
            txtWidth.MaxValue = 0D;
            txtWidth.MinValue = 0D;
            txtWidth.Name = "txtWidth";
            txtWidth.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            txtWidth.Precision = 12;
            txtWidth.Size = new Size(40, 28);
            txtWidth.StaticColor = false;
            txtWidth.TabIndex = 43;
            txtWidth.Text = "10000";
            txtWidth.TextAlign = HorizontalAlignment.Center;
            txtWidth.UseMinMaxValue = false;
            txtWidth.Value = 10000D;
            txtWidth.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            txtWidth.TextChanged += new EventHandler(txtWidth_TextChanged);
            // 
            // FX64_Concave_cyl_Lens
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackgroundImage = Properties.Resources.ZylinderLensConcave;
            Controls.Add(txtWidth);
            Controls.Add(lblErrors);
            Controls.Add(txtRadius1);
            Controls.Add(lblDimensions);
            Controls.Add(txtDiameter);
            Controls.Add(txtDistance);
            DoubleBuffered = true;
            Font = new Font("Calibri", 8.25F);
            Name = "FX64_Concave_cyl_Lens";
            Size = new Size(396, 220);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
