/*
 * Edits three dimensions (depth, width and height) through numeric boxes, pairing each box with an
 * FX64_Parameter that callers read through ControlParameters. Typing in a box copies its value
 * into the parameter and raises ParamsChangedEventHandler. A mouse press and release on a box
 * raises the event only when the value changed in between, with currentVal carrying the pressed
 * value from one handler to the other. bSettingValues gates the text handlers so that setting
 * initial values raises no change events. Colors, background image and label text come from
 * FX64_Utility settings once the child controls exist.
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
    public class FX64_LightSourceTemplate_Rect : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
    {
        /// <summary>
        /// Sets bSettingValues first so the text handlers ignore the values pushed into the boxes
        /// below. InitializeComponent must run before InitializeLanguage and SetStyleToControl
        /// because both touch the child controls it creates.
        /// </summary>
        public FX64_LightSourceTemplate_Rect()
        {
            this.bSettingValues = true;
            this.InitializeComponent();
            this.InitializeLanguage();
            this.SetStyleToControl();
            try
            {
                // The list holds the same parameter objects that the handlers update, in the order
                // depth, width, height. Readers of ControlParameters therefore see later edits
                // without the list being rebuilt.
                this._controlParameters.Add(this._modelDepth);
                this._controlParameters.Add(this._modelWidth);
                this._controlParameters.Add(this._modelHeight);
                // Copies the field defaults into the boxes; for example, width 0.1 replaces the
                // designer text "100.00".
                this.txtWidth.Value = this._modelWidth.Value;
                this.txtHeight.Value = this._modelHeight.Value;
                this.txtDepth.Value = this._modelDepth.Value;
            }
            catch
            {
                FX64_Utility.Log("Exception in FX64_Square > value initialization");
            }
            // Also cleared when the try block throws, since the catch only logs.
            this.bSettingValues = false;
        }
        /// <summary>
        /// Runs on each text change. The model is updated and subscribers are notified only when
        /// the control is not initializing and validation of the box succeeds.
        /// </summary>
        private void txtDepth_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues && FX64_Utility.validateNumericInput(this.txtDepth, FX64_Utility.ForeColor))
            {
                this._modelDepth.Value = this.txtDepth.Value;
                try
                {
                    // With no subscriber the null delegate throws, and the empty catch swallows
                    // that along with anything a subscriber throws. Exceptions from the invocation
                    // therefore do not leave the handler.
                    this.paramsChangedHandler.Invoke(this.txtDepth);
                }
                catch { }
            }
        }
        private void txtWidth_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues && FX64_Utility.validateNumericInput(this.txtWidth, FX64_Utility.ForeColor))
            {
                this._modelWidth.Value = this.txtWidth.Value;
                try
                {
                    this.paramsChangedHandler.Invoke(this.txtWidth);
                }
                catch { }
            }
        }
        private void txtHeight_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues && FX64_Utility.validateNumericInput(this.txtHeight, FX64_Utility.ForeColor))
            {
                this._modelHeight.Value = this.txtHeight.Value;
                try
                {
                    this.paramsChangedHandler.Invoke(this.txtHeight);
                }
                catch { }
            }
        }
        /// <summary>
        /// Because it is public, outside code can also set it to silence the three text handlers.
        /// </summary>
        public bool bSettingValues { get; set; } = false;
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.Generic.List<FX64_Parameter> ControlParameters
        {
            // Copies every box into its parameter before returning. The list then matches the
            // boxes even for text the handlers skipped, such as edits made while bSettingValues
            // was true or text that failed validation.
            get
            {
                this._modelDepth.Value = this.txtDepth.Value;
                this._modelHeight.Value = this.txtHeight.Value;
                this._modelWidth.Value = this.txtWidth.Value;
                return this._controlParameters;
            }
            set
            {
                // Replaces the list object, but the getter keeps writing to the three model
                // fields. A replacement list only tracks the boxes if it holds those same objects.
                this._controlParameters = value;
            }
        }
        
        /// <summary>
        /// Applies the global fore color and a dark or light background to the control and to its
        /// direct children only, which also overrides the label's transparent designer background.
        /// The background image follows the same style, and Invalidate forces a repaint.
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
            foreach (Control control in Controls)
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
                this.BackgroundImage = Properties.Resources.Absorber;
            }
            else
            {
                this.BackgroundImage = Properties.Resources.Absorber_Light;
            }
            this.Invalidate();
        }
        /// <summary>
        /// Only the exact value "Deutsch" selects the German text; any other language gives
        /// English. The unit abbreviation comes from the application's length unit setting.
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
            // Subscribes without a lock: it snapshots the delegate, combines it with the new
            // handler, and swaps the result in with CompareExchange. If another thread changed the
            // field in the meantime, the returned value differs from the snapshot and the loop
            // retries with the newer delegate.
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
            // Same retry loop as add, but using Delegate.Remove. Removing a handler that was never
            // subscribed leaves the delegate unchanged.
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
        /// Stores the box's value at press time so the release handler can compare against it. The
        /// sender is expected to be an FX64_NumericBox.
        /// </summary>
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            this.currentVal = (sender as FX64_NumericBox).Value;
        }
        /// <summary>
        /// Raises the change event only if the value differs from the one recorded at press and the
        /// box validates. For example, pressed at 2.0 and released at 2.5 notifies, while released
        /// still at 2.0 does not.
        /// </summary>
        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            if (this.currentVal != (sender as FX64_NumericBox).Value && (sender as FX64_NumericBox).validateNumericInput())
            {
                this.paramsChangedHandler?.Invoke(sender as Control);
            }
        }
        
        /// <summary>
        /// Sets each parameter and its box to the same value in one expression: width and height
        /// 2.0, depth 0.025.
        /// </summary>
        public void ResetToDefault()
        {
            this.txtWidth.Value = (this._modelWidth.Value = 2.0);
            this.txtHeight.Value = (this._modelHeight.Value = 2.0);
            this.txtDepth.Value = (this._modelDepth.Value = 0.025);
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
        /// Each box's Text is assigned before its TextChanged handler is attached, so the
        /// placeholder "100.00" raises no handler call. The background image set here is replaced
        /// by SetStyleToControl in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtDepth = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtWidth = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtHeight = new ralneDex.FX64_Controls.FX64_NumericBox();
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
            this.txtDepth.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtDepth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDepth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtDepth.ForeColor = System.Drawing.SystemColors.Control;
            this.txtDepth.IsInteger = false;
            this.txtDepth.Location = new System.Drawing.Point(10, 27);
            this.txtDepth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDepth.MaxValue = 0.0;
            this.txtDepth.MinValue = 0.0;
            this.txtDepth.Name = "txtDepth";
            this.txtDepth.Size = new System.Drawing.Size(40, 19);
            this.txtDepth.StaticColor = false;
            this.txtDepth.TabIndex = 1;
            this.txtDepth.Text = "100.00";
            this.txtDepth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDepth.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDepth.TextChanged += new System.EventHandler(this.txtDepth_TextChanged);
            this.txtWidth.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWidth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtWidth.ForeColor = System.Drawing.SystemColors.Control;
            this.txtWidth.IsInteger = false;
            this.txtWidth.Location = new System.Drawing.Point(237, 27);
            this.txtWidth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtWidth.MaxValue = 0.0;
            this.txtWidth.MinValue = 0.0;
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new System.Drawing.Size(40, 19);
            this.txtWidth.StaticColor = false;
            this.txtWidth.TabIndex = 2;
            this.txtWidth.Text = "100.00";
            this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtWidth.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
            this.txtHeight.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHeight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtHeight.ForeColor = System.Drawing.SystemColors.Control;
            this.txtHeight.IsInteger = false;
            this.txtHeight.Location = new System.Drawing.Point(343, 114);
            this.txtHeight.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtHeight.MaxValue = 0.0;
            this.txtHeight.MinValue = 0.0;
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(40, 19);
            this.txtHeight.StaticColor = false;
            this.txtHeight.TabIndex = 3;
            this.txtHeight.Text = "100.00";
            this.txtHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHeight.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = (global::ralneDex.Properties.Resources.GlasPlate);
            this.Controls.Add(this.txtHeight);
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtDepth);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximumSize = new System.Drawing.Size(396, 220);
            this.Name = "FX64_LightSourceTemplate_Rect";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// Value captured on mouse press and shared between the press and release handlers.
        /// </summary>
        private double currentVal;
        /// <summary>
        /// Backing delegate for ParamsChangedEventHandler; it stays null until the first
        /// subscription.
        /// </summary>
        private FX64_Template_ParamsChangedEventHandler paramsChangedHandler;
        /// <summary>
        /// These defaults are what the constructor shows in the boxes.
        /// </summary>
        private FX64_Parameter _modelDepth = new FX64_Parameter("depth", 0.025);
        private FX64_Parameter _modelWidth = new FX64_Parameter("width", 0.1);
        private FX64_Parameter _modelHeight = new FX64_Parameter("height", 0.1);
        private System.Collections.Generic.List<FX64_Parameter> _controlParameters = new System.Collections.Generic.List<FX64_Parameter>();
        public FX64_NumericBox txtDepth;
        public Label lblDimensions;
        public FX64_NumericBox txtWidth;
        public FX64_NumericBox txtHeight;
        /// <summary>
        /// Dispose checks this for null before disposing it.
        /// </summary>
        private IContainer components = null;
    }
}
