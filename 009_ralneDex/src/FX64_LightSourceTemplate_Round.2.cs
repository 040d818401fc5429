/*
 * Edits two values (diameter and distance) through numeric boxes, each paired with an
 * FX64_Parameter that callers read through ControlParameters. A text change copies the box value
 * into its parameter and raises ParamsChangedEventHandler. A mouse press and release raises it
 * only if the value changed in between, with currentVal shared by the two mouse handlers.
 * bSettingValues keeps the constructor's initial assignments from raising events, and style and
 * language come from FX64_Utility settings.
 */
using ralneDex.FX64_Controls;
using ralneDex.Properties;
using ralneDex.Templates;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
namespace ralneDex
{
    [Serializable]
    public class FX64_LightSourceTemplate_Round : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
    {
        /// <summary>
        /// The flag must be set before the boxes receive values. InitializeComponent must precede
        /// InitializeLanguage and SetStyleToControl, which use the controls it creates.
        /// </summary>
        public FX64_LightSourceTemplate_Round()
        {
            this.bSettingValues = true;
            this.InitializeComponent();
            this.InitializeLanguage();
            this.SetStyleToControl();
            try
            {
                // List order is distance, then diameter. The entries are the same objects the
                // handlers and the ControlParameters getter write to.
                this._controlParameters.Add(this._modelDistance);
                this._controlParameters.Add(this._modelDiameter);
                // Replaces the designer text "100.00" with the field defaults 0.1 and 0.025.
                this.txtDiameter.Value = this._modelDiameter.Value;
                this.txtDistance.Value = this._modelDistance.Value;
            }
            catch
            {
                FX64_Utility.Log("Exception in FX64_RoundMirror > value initialization");
            }
            // Reached even if the try block throws, because the catch only logs.
            this.bSettingValues = false;
        }

        /// <summary>
        /// Updates the model and notifies only outside initialization and only when the box
        /// validates.
        /// </summary>
        private void txtDiameter_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues && FX64_Utility.validateNumericInput(this.txtDiameter, FX64_Utility.ForeColor))
            {
                this._modelDiameter.Value = this.txtDiameter.Value;
                try
                {
                    // A missing subscriber makes this invocation throw, and the empty catch
                    // absorbs it, as it does any exception thrown by a subscriber.
                    this.paramsChangedHandler.Invoke(this.txtDiameter);
                }
                catch { }
            }
        }

        private void txtDistance_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues && FX64_Utility.validateNumericInput(this.txtDistance, FX64_Utility.ForeColor))
            {
                this._modelDistance.Value = this.txtDistance.Value;
                try
                {
                    this.paramsChangedHandler.Invoke(this.txtDistance);
                }
                catch { }
            }
        }

        /// <summary>
        /// Public, so outside code can also suppress the two text handlers.
        /// </summary>
        public bool bSettingValues { get; set; } = false;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.Generic.List<FX64_Parameter> ControlParameters
        {
            // Refreshes both parameters from the boxes before returning, covering text that the
            // handlers skipped.
            get
            {
                this._modelDistance.Value = this.txtDistance.Value;
                this._modelDiameter.Value = this.txtDiameter.Value;
                return this._controlParameters;
            }
            set
            {
                // The getter still writes to the two model fields, so a new list only follows the
                // boxes if it contains those objects.
                this._controlParameters = value;
            }
        }

        /// <summary>
        /// Only direct children are restyled, and the label's transparent designer background is
        /// overwritten too. The image choice follows the same dark or light test.
        /// </summary>
        public void SetStyleToControl()
        {
            Color foreColor = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle backColorStyle = FX64_Utility.BackColorStyle;
            this.ForeColor = foreColor;
            if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                this.BackColor = FX64_Utility.LightBackground;
            }
            foreach (Control control in this.Controls)
            {
                control.ForeColor = foreColor;
                if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                {
                    control.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    control.BackColor = FX64_Utility.LightBackground;
                }
            }
            if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackgroundImage = Properties.Resources.GlassPlate;
            }
            else
            {
                this.BackgroundImage = Properties.Resources.GlassPlate_Light;
            }
            this.Invalidate();
        }

        /// <summary>
        /// Any language value other than exactly "Deutsch" yields the English label. The unit comes
        /// from the general length unit setting.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                this.lblDimensions.Text = string.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                this.lblDimensions.Text = string.Format("*Dimensions in {0} / degree", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }

        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            // Retries the combine-and-CompareExchange step until no other thread changed the
            // delegate between the snapshot and the swap.
            add
            {
                FX64_Template_ParamsChangedEventHandler fx64_Template_ParamsChangedEventHandler = this.paramsChangedHandler;
                FX64_Template_ParamsChangedEventHandler fx64_Template_ParamsChangedEventHandler2;
                do
                {
                    fx64_Template_ParamsChangedEventHandler2 = fx64_Template_ParamsChangedEventHandler;
                    FX64_Template_ParamsChangedEventHandler value2 = (FX64_Template_ParamsChangedEventHandler)Delegate.Combine(fx64_Template_ParamsChangedEventHandler2, value);
                    fx64_Template_ParamsChangedEventHandler = Interlocked.CompareExchange<FX64_Template_ParamsChangedEventHandler>(ref this.paramsChangedHandler, value2, fx64_Template_ParamsChangedEventHandler2);
                }
                while (fx64_Template_ParamsChangedEventHandler != fx64_Template_ParamsChangedEventHandler2);
            }
            // Same retry loop with Delegate.Remove; removing an absent handler changes nothing.
            remove
            {
                FX64_Template_ParamsChangedEventHandler fx64_Template_ParamsChangedEventHandler = this.paramsChangedHandler;
                FX64_Template_ParamsChangedEventHandler fx64_Template_ParamsChangedEventHandler2;
                do
                {
                    fx64_Template_ParamsChangedEventHandler2 = fx64_Template_ParamsChangedEventHandler;
                    FX64_Template_ParamsChangedEventHandler value2 = (FX64_Template_ParamsChangedEventHandler)Delegate.Remove(fx64_Template_ParamsChangedEventHandler2, value);
                    fx64_Template_ParamsChangedEventHandler = Interlocked.CompareExchange<FX64_Template_ParamsChangedEventHandler>(ref this.paramsChangedHandler, value2, fx64_Template_ParamsChangedEventHandler2);
                }
                while (fx64_Template_ParamsChangedEventHandler != fx64_Template_ParamsChangedEventHandler2);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.UserControlMouseUp += this.FX64_UserControlMouseUp;
            this.UserControlMouseDown += this.FX64_UserControlMouseDown;
        }

        /// <summary>
        /// Records the pressed box's value; the sender is expected to be an FX64_NumericBox.
        /// </summary>
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            this.currentVal = (sender as FX64_NumericBox).Value;
        }

        /// <summary>
        /// Notifies only on a changed, valid value; for example, 0.025 at press and 0.05 at release
        /// notifies.
        /// </summary>
        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            if (this.currentVal != (sender as FX64_NumericBox).Value && (sender as FX64_NumericBox).validateNumericInput())
            {
                // Skipped when there is no subscriber.
                this.paramsChangedHandler?.Invoke(sender as Control);
            }
        }

        /// <summary>
        /// Resets both parameters and boxes: diameter 2.0, distance 0.025.
        /// </summary>
        public void ResetToDefault()
        {
            this.txtDiameter.Value = (this._modelDiameter.Value = 2.0);
            this.txtDistance.Value = (this._modelDistance.Value = 0.025);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text is set before TextChanged is attached, so the placeholder raises no handler. The
        /// constructor later overwrites both the text and the background image.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtDiameter = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtDistance = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.SuspendLayout();
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Location = new System.Drawing.Point(130, 0);
            this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(130, 12);
            this.lblDimensions.TabIndex = 21;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            this.txtDiameter.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtDiameter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDiameter.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtDiameter.ForeColor = System.Drawing.SystemColors.Control;
            this.txtDiameter.IsInteger = false;
            this.txtDiameter.Location = new System.Drawing.Point(268, 110);
            this.txtDiameter.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDiameter.MaxValue = 0.0;
            this.txtDiameter.MinValue = 0.0;
            this.txtDiameter.Name = "txtDiameter";
            this.txtDiameter.Size = new System.Drawing.Size(40, 19);
            this.txtDiameter.StaticColor = false;
            this.txtDiameter.TabIndex = 23;
            this.txtDiameter.Text = "100.00";
            this.txtDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDiameter.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDiameter.TextChanged += new System.EventHandler(this.txtDiameter_TextChanged);
            this.txtDistance.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtDistance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDistance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtDistance.ForeColor = System.Drawing.SystemColors.Control;
            this.txtDistance.IsInteger = false;
            this.txtDistance.Location = new System.Drawing.Point(38, 13);
            this.txtDistance.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDistance.MaxValue = 0.0;
            this.txtDistance.MinValue = 0.0;
            this.txtDistance.Name = "txtDistance";
            this.txtDistance.Size = new System.Drawing.Size(40, 19);
            this.txtDistance.StaticColor = false;
            this.txtDistance.TabIndex = 22;
            this.txtDistance.Text = "100.00";
            this.txtDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDistance.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDistance.TextChanged += new System.EventHandler(this.txtDistance_TextChanged);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.GlassPlate;
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtDiameter);
            this.Controls.Add(this.txtDistance);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximumSize = new System.Drawing.Size(396, 220);
            this.Name = "FX64_LightSourceTemplate_Round";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Value at mouse press, compared against on release.
        /// </summary>
        private double currentVal;
        private FX64_Template_ParamsChangedEventHandler paramsChangedHandler;
        /// <summary>
        /// Defaults copied into the boxes by the constructor.
        /// </summary>
        private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 0.1);
        private FX64_Parameter _modelDistance = new FX64_Parameter("distance", 0.025);
        private System.Collections.Generic.List<FX64_Parameter> _controlParameters = new System.Collections.Generic.List<FX64_Parameter>();
        public FX64_NumericBox txtDiameter;
        public FX64_NumericBox txtDistance;
        public Label lblDimensions;

        /// <summary>
        /// Dispose only disposes this when it is not null.
        /// </summary>
        private IContainer components = null;
    }
}
