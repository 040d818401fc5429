/*
 * Edits a prism's length, width and angle through three numeric boxes laid over a dimension
 * picture, and keeps a list of three named parameters in step with those boxes. Typing in a box
 * copies its value into the matching parameter and raises ParamsChangedEventHandler, unless
 * bSettingValues is set. Pressing and releasing the mouse on a box also raises the event when the
 * value moved in between. Callers read the values through ControlParameters, which re-reads all
 * boxes first. Colors, the background picture and the unit label follow the app's style and
 * language settings.
 */
using ralneDex.Symbols;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.FX64_Controls;

// ReSharper disable InconsistentNaming

namespace ralneDex
{
    [Serializable()]
    public class FX64_Prism : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
    {
        // ---
        // Properties
        // ---

        public bool bSettingValues { get; set; } = false;

        // model params
        FX64_Parameter _modelLength = new FX64_Parameter("length", 1.0);
        FX64_Parameter _modelWidth = new FX64_Parameter("width", 1.0);
        /// <summary>
        /// Held in radians. The constructor and ResetToDefault show it in the angle box as degrees,
        /// and ControlParameters converts the box text back to radians.
        /// </summary>
        FX64_Parameter _modelAngle = new FX64_Parameter("angle", Math.PI / 2.0);

        /// <summary>
        /// Holds the three parameter objects themselves, so updating the fields also updates what
        /// this list returns. If a list is assigned through ControlParameters, the getter still
        /// updates the fields but returns the assigned list.
        /// </summary>
        List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        // controls
        private System.ComponentModel.IContainer components = null;
        public FX64_NumericBox txtLength;
        public FX64_NumericBox txtAngle;
        public FX64_NumericBox txtWidth;
        public System.Windows.Forms.Label lblDimensions;

        // ---
        // Init
        // ---
        public FX64_Prism()
        {
            InitializeComponent();
            // Both calls touch child controls, so they must come after InitializeComponent.
            InitializeLanguage();
            SetStyleToControl();

            try
            {
                _controlParameters.Add(_modelLength);
                _controlParameters.Add(_modelWidth);
                _controlParameters.Add(_modelAngle);

                // Setting the angle text fires txtAngle_TextChanged, which writes the box value
                // back into _modelAngle.
                txtAngle.Text = FX64_Utility.RadiansToDegree(_modelAngle.Value).ToString();
                txtLength.Value = _modelLength.Value;
                txtWidth.Value = _modelWidth.Value;
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the control still appears, with designer
                // values in any box that was not set.
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in FX64_Prism > value initialization");
            }
        }

        // ---
        // Events
        // ---

        #region Events

        private void txtAngle_TextChanged(object sender, EventArgs e)
        {
            // Code that fills the boxes in bulk sets bSettingValues to skip both the parameter
            // copy and the change event.
            if (bSettingValues) return;

            // ControlParameters later overwrites this with the box text converted from degrees to
            // radians.
            _modelAngle.Value = txtAngle.Value;

            try
            {
                // The changed box is passed as the source. An exception from a subscriber is
                // logged and does not interrupt editing.
                ParamsChangedEventHandler?.Invoke(txtAngle);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        private void txtLength_TextChanged(object sender, EventArgs e)
        {
            if (bSettingValues) return;

            _modelLength.Value = txtLength.Value;

            try
            {
                ParamsChangedEventHandler?.Invoke(txtLength);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        private void txtWidth_TextChanged(object sender, EventArgs e)
        {
            if (bSettingValues) return;

            _modelWidth.Value = txtWidth.Value;

            try
            {
                ParamsChangedEventHandler?.Invoke(txtWidth);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Raised with the changed box after a text edit, or after a mouse release that changed a
        /// value.
        /// </summary>
        public event Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        #endregion

        // ---
        //  Properties
        // ---

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            // Re-reads all three boxes before returning, so callers get the values on screen even
            // when bSettingValues suppressed the TextChanged copies.
            get
            {
                _modelLength.Value = txtLength.Value;
                _modelWidth.Value = txtWidth.Value;
                // The angle is parsed from the text and converted from degrees to radians; for
                // example, text 90 gives about 1.5708.
                _modelAngle.Value = FX64_Utility.DegreeToRadians(FX64_Utility.StringToDouble(txtAngle.Text));

                return _controlParameters;
            }
            set { _controlParameters = value; }
        }

        #endregion

         // --- 
        //  Overridden Methods
        // --- 

        #region Overrriden methods

        // Load event
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Hook Mouse event Handler:

            UserControlMouseUp += FX64_UserControlMouseUp;
            // These come from the base class's mouse events and are hooked on load, not in the
            // constructor.
            UserControlMouseDown += FX64_UserControlMouseDown;
        }

        /// <summary>
        /// Value of the pressed box at mouse-down, compared again at mouse-up.
        /// </summary>
        double currentVal;
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {

            // Expects the sender to be an FX64_NumericBox; for any other sender the cast yields
            // null.
            currentVal = (sender as FX64_NumericBox).Value;
        }

        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {

            var senderBox = (sender as FX64_NumericBox);

            // Raises the event only if the value changed since the press and the box accepts its
            // input. For example, press at 10 and release at 12 raises it once; release at 10
            // raises nothing.
            if (currentVal != senderBox.Value)
            {
                if (senderBox.validateNumericInput())
                    this.ParamsChangedEventHandler?.Invoke(sender as Control);

            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Recolors only the direct child controls, not nested ones, then picks the dark or light
        /// prism picture and repaints.
        /// </summary>
        public void SetStyleToControl()
        {
            var foreColor = FX64_Utility.ForeColor;
            var backStyle = FX64_Utility.BackColorStyle;

            ForeColor = foreColor;
            if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                BackColor = FX64_Utility.DarkBackground;
            else
                BackColor = FX64_Utility.LightBackground;

            foreach (Control cont in Controls)
            {
                cont.ForeColor = foreColor;
                if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                    cont.BackColor = FX64_Utility.DarkBackground;
                else
                    cont.BackColor = FX64_Utility.LightBackground;
            }

            if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                BackgroundImage = (Image)LensPictures.Get("Prism_Dim6");
            else
                BackgroundImage = (Image)LensPictures.Get("Prism_Dim6_Light");

            Invalidate();
        }

        public void InitializeLanguage()
        {
            // German uses a fixed text and other languages go through Lang.Tr. In both, {0} takes
            // the short name of the configured length unit.
            if (FX64_Utility.Language == "Deutsch")
            {
                lblDimensions.Text = string.Format("*Maße in {0} / Grad", FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit.ToShortString());
            }
            else
            {
                lblDimensions.Text = string.Format(Lang.Tr("*Dimensions in {0} / degree"), FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit.ToShortString());
            }
        }

        /// <summary>
        /// bSettingValues is not set here, so changing the angle text runs its TextChanged handler,
        /// which can raise ParamsChangedEventHandler.
        /// </summary>
        public void ResetToDefault()
        {
            _modelAngle.Value = Math.PI / 2.0;
            txtAngle.Text = FX64_Utility.RadiansToDegree(_modelAngle.Value).ToString();
            // The chained assignment writes 1.0 to the parameter first, then to the box.
            txtLength.Value = _modelLength.Value = 1.0;
            txtWidth.Value = _modelWidth.Value = 1.0;
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The boxes start at 100 with positive non-zero input rules; the constructor then replaces
        /// these values with the parameter values.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FX64_Prism));
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtLength = new FX64_NumericBox();
            this.txtAngle = new FX64_NumericBox();
            this.txtWidth = new FX64_NumericBox();
            this.SuspendLayout();
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Location = new System.Drawing.Point(193, 10);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(149, 21);
            this.lblDimensions.TabIndex = 30;
            this.lblDimensions.Text = "*Dimensions in cm / degree";
            // 
            // txtLength
            // 
            this.txtLength.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtLength.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLength.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLength.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtLength.IsInteger = false;
            this.txtLength.Location = new System.Drawing.Point(268, 187);
            this.txtLength.MaxValue = 0D;
            this.txtLength.MinValue = 0D;
            this.txtLength.Name = "txtLength";
            this.txtLength.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtLength.Precision = 12;
            this.txtLength.Size = new System.Drawing.Size(40, 28);
            this.txtLength.StaticColor = false;
            this.txtLength.TabIndex = 39;
            this.txtLength.Text = "100";
            this.txtLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtLength.UseMinMaxValue = false;
            this.txtLength.Value = 100D;
            this.txtLength.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtLength.TextChanged += new System.EventHandler(this.txtLength_TextChanged);
            // 
            // txtAngle
            // 
            this.txtAngle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAngle.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAngle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtAngle.IsInteger = false;
            this.txtAngle.Location = new System.Drawing.Point(70, 21);
            this.txtAngle.MaxValue = 0D;
            this.txtAngle.MinValue = 0D;
            this.txtAngle.Name = "txtAngle";
            this.txtAngle.ParameterType = FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtAngle.Precision = 12;
            this.txtAngle.Size = new System.Drawing.Size(40, 28);
            this.txtAngle.StaticColor = false;
            this.txtAngle.TabIndex = 38;
            this.txtAngle.Text = "100";
            this.txtAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtAngle.UseMinMaxValue = false;
            this.txtAngle.Value = 100D;
            this.txtAngle.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtAngle.TextChanged += new System.EventHandler(this.txtAngle_TextChanged);
            // 
            // txtWidth
            // 
            this.txtWidth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWidth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtWidth.IsInteger = false;
            this.txtWidth.Location = new System.Drawing.Point(70, 187);
            this.txtWidth.MaxValue = 0D;
            this.txtWidth.MinValue = 0D;
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtWidth.Precision = 12;
            this.txtWidth.Size = new System.Drawing.Size(40, 28);
            this.txtWidth.StaticColor = false;
            this.txtWidth.TabIndex = 37;
            this.txtWidth.Text = "100";
            this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtWidth.UseMinMaxValue = false;
            this.txtWidth.Value = 100D;
            this.txtWidth.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
            // 
            // FX64_Prism
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtLength);
            this.Controls.Add(this.txtAngle);
            this.Controls.Add(this.txtWidth);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Name = "FX64_Prism";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }

}
