/*
 * A WinForms user control that edits three prism dimensions (length, width and angle) through
 * numeric boxes drawn over a background picture, and keeps them as TORDARIX_Parameter objects in a
 * list. An edit runs from a box's TextChanged handler into the matching model parameter, then out
 * through ParamsChangedEventHandler with the box as the argument. A mouse press and release on a
 * box raises the same event when the value changed in between. bSettingValues is the shared switch
 * that mutes the TextChanged path while values are filled in from outside. The angle box is filled
 * through RadiansToDegree, and the ControlParameters getter turns its text back through
 * DegreeToRadians.
 */
namespace ralneDex
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using ralneDex.Classes.Interfaces;
    using ralneDex.TORDARIX_Controls;
    using ralneDex.Properties;
    using ralneDex.Templates;

    [Serializable]
    public class TORDARIX_Prism : TORDARIX_UserControlMouseEvents, TORDARIX_IControlParameters, TORDARIX_IPresentationStyle, TORDARIX_ILocalizable
    {
        /// <summary>
        /// Backing delegate for ParamsChangedEventHandler, null while nobody subscribes; the
        /// handlers below invoke this field directly rather than through the event.
        /// </summary>
        private TORDARIX_Template_ParamsChangedEventHandler _TORDARIX_ModelPropertiesChangedEvent;
        public TORDARIX_NumericBox txtLength;
        public TORDARIX_NumericBox txtAngle;
        public TORDARIX_NumericBox txtWidth;
        public Label lblDimensions;

        /// <summary>
        /// Adds or removes a handler without a lock: each pass reads the current delegate and
        /// builds the combined or reduced one. CompareExchange stores it only if the field still
        /// holds what was read; if another thread changed it meanwhile, the loop retries with the
        /// newer value.
        /// </summary>
        public event TORDARIX_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            add
            {
                TORDARIX_Template_ParamsChangedEventHandler handler2;
                TORDARIX_Template_ParamsChangedEventHandler _TORDARIX_ModelPropertiesChangedEvent = this._TORDARIX_ModelPropertiesChangedEvent;
                do
                {
                    handler2 = _TORDARIX_ModelPropertiesChangedEvent;
                    TORDARIX_Template_ParamsChangedEventHandler handler3 = (TORDARIX_Template_ParamsChangedEventHandler) Delegate.Combine(handler2, value);
                    _TORDARIX_ModelPropertiesChangedEvent = Interlocked.CompareExchange<TORDARIX_Template_ParamsChangedEventHandler>(ref this._TORDARIX_ModelPropertiesChangedEvent, handler3, handler2);
                }
                while (_TORDARIX_ModelPropertiesChangedEvent != handler2);
            }
            remove
            {
                TORDARIX_Template_ParamsChangedEventHandler handler2;
                TORDARIX_Template_ParamsChangedEventHandler _TORDARIX_ModelPropertiesChangedEvent = this._TORDARIX_ModelPropertiesChangedEvent;
                do
                {
                    handler2 = _TORDARIX_ModelPropertiesChangedEvent;
                    TORDARIX_Template_ParamsChangedEventHandler handler3 = (TORDARIX_Template_ParamsChangedEventHandler) Delegate.Remove(handler2, value);
                    _TORDARIX_ModelPropertiesChangedEvent = Interlocked.CompareExchange<TORDARIX_Template_ParamsChangedEventHandler>(ref this._TORDARIX_ModelPropertiesChangedEvent, handler3, handler2);
                }
                while (_TORDARIX_ModelPropertiesChangedEvent != handler2);
            }
        }

        public TORDARIX_Prism()
        {
            // Controls must exist before language text and colours are applied to them. The field
            // initializers for the model parameters have already run before this body, so their
            // defaults are available here.
            this.InitializeComponent();
            this.InitializeLanguage();
            this.SetStyleToControl();
            try
            {
                // The list order is length, width, angle, and readers of ControlParameters see
                // them in that order.
                this._controlParameters.Add(this._modelLength);
                this._controlParameters.Add(this._modelWidth);
                this._controlParameters.Add(this._modelAngle);
                // Pushes the model defaults into the boxes, replacing the 100 written by
                // InitializeComponent; the angle goes in as text, length and width through Value.
                this.txtAngle.Text = TORDARIX_Utility.RadiansToDegree(this._modelAngle.Value).ToString();
                this.txtLength.Value = this._modelLength.Value;
                this.txtWidth.Value = this._modelWidth.Value;
            }
            catch
            {
                // A failure while filling the boxes is only logged, and construction continues
                // with whatever values were set so far.
                TORDARIX_Utility.Log("Exception in TORDARIX_Prism > value initialization");
            }
        }

        private void txtAngle_TextChanged(object sender, EventArgs e)
        {
            // While bSettingValues is true, a programmatic change to the box neither updates the
            // model nor raises the event.
            if (this.bSettingValues)
            {
                return;
            }
            this._modelAngle.Value = this.txtAngle.Value;
            try
            {
                // With no subscriber the delegate field is null and the call throws; the empty
                // catch swallows that, as well as any exception thrown by a handler.
                this._TORDARIX_ModelPropertiesChangedEvent(this.txtAngle);
            }
            catch (Exception)
            {
            }
        }

        private void txtLength_TextChanged(object sender, EventArgs e)
        {
            if (this.bSettingValues)
            {
                return;
            }
            this._modelLength.Value = this.txtLength.Value;
            try
            {
                this._TORDARIX_ModelPropertiesChangedEvent(this.txtLength);
            }
            catch (Exception)
            {
            }
        }

        private void txtWidth_TextChanged(object sender, EventArgs e)
        {
            if (this.bSettingValues)
            {
                return;
            }
            this._modelWidth.Value = this.txtWidth.Value;
            try
            {
                this._TORDARIX_ModelPropertiesChangedEvent(this.txtWidth);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hidden keeps the designer from writing this list into InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<TORDARIX_Parameter> ControlParameters
        {
            get
            {
                // Every read first refreshes the three parameters from the boxes, so callers get
                // the current box contents even when TextChanged was muted by bSettingValues; the
                // angle is parsed from text with StringToDouble before conversion.
                this._modelLength.Value = this.txtLength.Value;
                this._modelWidth.Value = this.txtWidth.Value;
                this._modelAngle.Value = TORDARIX_Utility.DegreeToRadians(TORDARIX_Utility.StringToDouble(this.txtAngle.Text));
                return this._controlParameters;
            }
            set
            {
                // Replaces the whole list, but the getter still writes into the three _model
                // fields, which appear in the new list only if the caller put them there.
                this._controlParameters = value;
            }
        }

        public void SetStyleToControl()
        {
            // Colour and style are read from TORDARIX_Utility on every call, so calling again
            // after the application style changes recolours the control.
            Color foreColor = TORDARIX_Utility.ForeColor;
            TORDARIX_LambdaSpectApplication.eBackColorStyle backColorStyle = TORDARIX_Utility.BackColorStyle;
            this.ForeColor = foreColor;
            if (backColorStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackColor = TORDARIX_Utility.DarkBackground;
            }
            else
            {
                this.BackColor = TORDARIX_Utility.LightBackground;
            }
            // Only direct children are recoloured; the label and the three boxes all sit directly
            // on this control.
            foreach (Control control in (IEnumerable) base.Controls)
            {
                control.ForeColor = foreColor;
                if (backColorStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                {
                    control.BackColor = TORDARIX_Utility.DarkBackground;
                }
                else
                {
                    control.BackColor = TORDARIX_Utility.LightBackground;
                }
            }
            // Swaps the background picture to match the style, replacing the one loaded from
            // resources in InitializeComponent.
            if (backColorStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackgroundImage = Resources.Prism_Dim6;
            }
            else
            {
                this.BackgroundImage = Resources.Prism_Dim6_Light;
            }
            base.Invalidate();
        }

        public void InitializeLanguage()
        {
            // Needs an exact match with "Deutsch"; any other value gets the English text. The unit
            // abbreviation comes from GeneralSettings, so calling again after a unit change
            // updates the label.
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                this.lblDimensions.Text = $"*Maße in {UnitsOfMeasure.ToShortString(TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit)} / Grad";
            }
            else
            {
                this.lblDimensions.Text = $"*Dimensions in {UnitsOfMeasure.ToShortString(TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit)} / degree";
            }
        }

        /// <summary>
        ///  Void for cleaning up any resources being used.
        ///  </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Subscribes to the base control's mouse events once the control loads; the handlers
            // below assume the sender is a numeric box.
            base.UserControlMouseUp += new TORDARIX_UserControlMouseUpEventHandler(this.TORDARIX_UserControlMouseUp);
            base.UserControlMouseDown += new TORDARIX_UserControlMouseDownEventHandler(this.TORDARIX_UserControlMouseDown);
        }

        private void TORDARIX_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            // The sender is expected to be a TORDARIX_NumericBox. Its value at press time is kept
            // so the release can tell whether it changed.
            this.currentVal = (sender as TORDARIX_NumericBox).Value;
        }

        private void TORDARIX_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            TORDARIX_NumericBox box = sender as TORDARIX_NumericBox;
            // Because of &&, validateNumericInput runs only when the value differs from the one
            // stored at press time. This path does not check bSettingValues.
            if (this.currentVal != box.Value && box.validateNumericInput())
            {
                this._TORDARIX_ModelPropertiesChangedEvent(sender as Control);
            }
        }

        public void ResetToDefault()
        {
            // This literal equals Math.PI / 2.0, the same default used by the _modelAngle
            // initializer.
            this._modelAngle.Value = 1.5707963267948966;
            this.txtAngle.Text = TORDARIX_Utility.RadiansToDegree(this._modelAngle.Value).ToString();
            // The chained assignment sets the model to 1.0 first, then gives the box Value that
            // same 1.0.
            this.txtLength.Value = (this._modelLength.Value = 1.0);
            this.txtWidth.Value = (this._modelWidth.Value = 1.0);
        }

        /// <summary>
        /// Designer layout: all three boxes start at 100 with the PositiveNonZero restriction, and
        /// the constructor overwrites these values afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TORDARIX_Prism));
            this.lblDimensions = new Label();
            this.txtLength = new TORDARIX_NumericBox();
            this.txtAngle = new TORDARIX_NumericBox();
            this.txtWidth = new TORDARIX_NumericBox();
            this.SuspendLayout();
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = Color.Transparent;
            this.lblDimensions.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = SystemColors.Control;
            this.lblDimensions.Location = new Point(193, 10);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new Size(149, 21);
            this.lblDimensions.TabIndex = 30;
            this.lblDimensions.Text = "*Maße in cm / Grad";
            // 
            // txtLength
            // 
            this.txtLength.BackColor = Color.FromArgb(68, 68, 68);
            this.txtLength.BorderStyle = BorderStyle.FixedSingle;
            this.txtLength.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtLength.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtLength.IsInteger = false;
            this.txtLength.Location = new Point(268, 187);
            this.txtLength.MaxValue = 0D;
            this.txtLength.MinValue = 0D;
            this.txtLength.Name = "txtLength";
            this.txtLength.ParameterType = TORDARIX_NumericBox.ParameterTypeEnum.Length;
            this.txtLength.Precision = 12;
            this.txtLength.Size = new Size(40, 28);
            this.txtLength.StaticColor = false;
            this.txtLength.TabIndex = 39;
            this.txtLength.Text = "100";
            this.txtLength.TextAlign = HorizontalAlignment.Center;
            this.txtLength.UseMinMaxValue = false;
            this.txtLength.Value = 100D;
            this.txtLength.ValueRestriction = TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtLength.TextChanged += new EventHandler(this.txtLength_TextChanged);
            // 
            // txtAngle
            // 
            this.txtAngle.BackColor = Color.FromArgb(68, 68, 68);
            this.txtAngle.BorderStyle = BorderStyle.FixedSingle;
            this.txtAngle.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtAngle.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtAngle.IsInteger = false;
            this.txtAngle.Location = new Point(70, 21);
            this.txtAngle.MaxValue = 0D;
            this.txtAngle.MinValue = 0D;
            this.txtAngle.Name = "txtAngle";
            this.txtAngle.ParameterType = TORDARIX_NumericBox.ParameterTypeEnum.Other;
            this.txtAngle.Precision = 12;
            this.txtAngle.Size = new Size(40, 28);
            this.txtAngle.StaticColor = false;
            this.txtAngle.TabIndex = 38;
            this.txtAngle.Text = "100";
            this.txtAngle.TextAlign = HorizontalAlignment.Center;
            this.txtAngle.UseMinMaxValue = false;
            this.txtAngle.Value = 100D;
            this.txtAngle.ValueRestriction = TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtAngle.TextChanged += new EventHandler(this.txtAngle_TextChanged);
            // 
            // txtWidth
            // 
            this.txtWidth.BackColor = Color.FromArgb(68, 68, 68);
            this.txtWidth.BorderStyle = BorderStyle.FixedSingle;
            this.txtWidth.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtWidth.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtWidth.IsInteger = false;
            this.txtWidth.Location = new Point(70, 187);
            this.txtWidth.MaxValue = 0D;
            this.txtWidth.MinValue = 0D;
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.ParameterType = TORDARIX_NumericBox.ParameterTypeEnum.Length;
            this.txtWidth.Precision = 12;
            this.txtWidth.Size = new Size(40, 28);
            this.txtWidth.StaticColor = false;
            this.txtWidth.TabIndex = 37;
            this.txtWidth.Text = "100";
            this.txtWidth.TextAlign = HorizontalAlignment.Center;
            this.txtWidth.UseMinMaxValue = false;
            this.txtWidth.Value = 100D;
            this.txtWidth.ValueRestriction = TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtWidth.TextChanged += new EventHandler(this.txtWidth_TextChanged);
            // 
            // TORDARIX_Prism
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtLength);
            this.Controls.Add(this.txtAngle);
            this.Controls.Add(this.txtWidth);
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 8.25F);
            this.Name = "TORDARIX_Prism";
            this.Size = new Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Set by the owner while it loads values into the boxes, so the TextChanged handlers stay
        /// silent.
        /// </summary>
        public bool bSettingValues { get; set; }
        /// <summary>
        /// Holds the three model parameters added by the constructor.
        /// </summary>
        private List<TORDARIX_Parameter> _controlParameters = new List<TORDARIX_Parameter>();
        private TORDARIX_Parameter _modelLength = new TORDARIX_Parameter("length", 1.0);
        private TORDARIX_Parameter _modelWidth = new TORDARIX_Parameter("width", 1.0);
        /// <summary>
        /// Default angle in radians, Math.PI / 2.0.
        /// </summary>
        private TORDARIX_Parameter _modelAngle = new TORDARIX_Parameter("angle", Math.PI / 2.0);
        /// <summary>
        /// Box value captured on mouse press and compared on release.
        /// </summary>
        private double currentVal;
        private IContainer components = null;
    }
}
