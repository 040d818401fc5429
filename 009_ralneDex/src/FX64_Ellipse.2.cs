/*
 * Presents six numeric boxes for one ellipse, each tied to an FX64_Parameter model, and all six
 * models sit in one shared list. Typing in a box runs its TextChanged handler, which copies the
 * value into the model and notifies subscribers of ParamsChangedEventHandler. A mouse-down and
 * mouse-up pair sends the same notification when a box's value differs between the two. The
 * bSettingValues flag mutes the TextChanged path while code writes values, and ControlParameters
 * reads every box again before it returns the list. Colours, background image and label text come
 * from FX64_Utility settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ralneDex.FX64_Controls;



namespace ralneDex
{
	[Serializable]
	public class FX64_Ellipse : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
	{		
		//Event handler
        private Templates.FX64_Template_ParamsChangedEventHandler ph;
        /// <summary>
        /// Value of the box under the mouse, captured on mouse-down and compared on mouse-up.
        /// </summary>
        private double currentVal;

        public FX64_NumericBox txtVDia;
        public FX64_NumericBox txtD1;
        public System.Windows.Forms.Label lblDimensions;
        public FX64_NumericBox txtFocus;
        public FX64_NumericBox txtThickness;
        private Label lblErrors;
        public FX64_NumericBox txtD2;
        public FX64_NumericBox txtClearAperture;

        /// <summary>
        /// Public so outside code can also mute the TextChanged handlers while it writes into the
        /// boxes.
        /// </summary>
        public Boolean bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }

        /// <summary>
        /// Starting model values; ResetToDefault writes these same six numbers again. In the
        /// designer, D2 and VDia are set to PositiveOrZero and the others to PositiveNonZero.
        /// </summary>
        private FX64_Parameter _modelD1 = new FX64_Parameter("D1", 1);
        private FX64_Parameter _modelD2 = new FX64_Parameter("D2", 0.25);
        private FX64_Parameter _modelVDia = new FX64_Parameter("VDia", 0.25);
        private FX64_Parameter _modelCA = new FX64_Parameter("CA", 2);
        private FX64_Parameter _modelFocus = new FX64_Parameter("F1", 0.25);
        private FX64_Parameter _modelThickness = new FX64_Parameter("Thickness", 0.025);

        /// <summary>
        /// Filled in the constructor in the order D1, D2, VDia, CA, F1, Thickness, so consumers see
        /// that order unless the list is replaced.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        private Boolean _bSettingValues = false;

        private IContainer components = null;

        public FX64_Ellipse()
        {
            // Set before InitializeComponent so handlers raised while boxes are built and filled
            // skip the model update and the notification.
            bSettingValues = true;
            // Must run first: the language, style and value steps below all touch controls created
            // here.
            InitializeComponent();
            InitializeLanguage();
            SetStyleToControl();
            try
            {
                _controlParameters.Add(_modelD1);
                _controlParameters.Add(_modelD2);
                _controlParameters.Add(_modelVDia);
                _controlParameters.Add(_modelCA);
                _controlParameters.Add(_modelFocus);
                _controlParameters.Add(_modelThickness);

                // Replaces the designer's placeholder value of 10000 in every box with the model
                // defaults.
                txtD1.Value = _modelD1.Value;
                txtD2.Value = _modelD2.Value;
                txtVDia.Value = _modelVDia.Value;
                txtClearAperture.Value = _modelCA.Value;
                txtFocus.Value = _modelFocus.Value;
                txtThickness.Value = _modelThickness.Value;

                // Runs after InitializeLanguage, so it clears the label text that the language
                // step set.
                lblErrors.Text = "";
            }
            catch
            {
                FX64_Utility.Log("Exception in FX64_Ellipse > value initialization");
            }
            bSettingValues = false;
        }

        /// <summary>
        /// Typed edits reach the model only when not muted and only when the text passes
        /// validation, so invalid input leaves _modelCA at its last valid value.
        /// </summary>
        private void txtClearAperture_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (FX64_Utility.validateNumericInput((TextBox)txtClearAperture, FX64_Utility.ForeColor))
                {
                    _modelCA.Value = txtClearAperture.Value;
                    try
                    {
                        // With no subscriber ph is null and Invoke throws a
                        // NullReferenceException, which the empty catch absorbs; an exception
                        // thrown by a listener is absorbed the same way.
                        ph.Invoke(txtClearAperture);
                    }
                    catch
                    {
                        //No event attached
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the clear aperture handler, feeding _modelFocus.
        /// </summary>
        private void txtFocus_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (FX64_Utility.validateNumericInput((TextBox)txtFocus, FX64_Utility.ForeColor))
                {
                    _modelFocus.Value = txtFocus.Value;
                    try
                    {
                        ph.Invoke(txtFocus);
                    }
                    catch
                    {
                        //No event attached
                    }
                }
            }
        }

        /// <summary>
        /// Same flow, feeding _modelD2.
        /// </summary>
        private void txtD2_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (FX64_Utility.validateNumericInput((TextBox)txtD2, FX64_Utility.ForeColor))
                {
                    _modelD2.Value = txtD2.Value;
                    try
                    {
                        ph.Invoke(txtD2);
                    }
                    catch
                    {
                        //No event attached
                    }
                }
            }
        }

        /// <summary>
        /// Same flow, feeding _modelD1.
        /// </summary>
        private void txtD1_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (FX64_Utility.validateNumericInput((TextBox)txtD1, FX64_Utility.ForeColor))
                {
                    _modelD1.Value = txtD1.Value;
                    try
                    {
                        ph.Invoke(txtD1);
                    }
                    catch
                    {
                        //No event attached
                    }
                }
            }
        }

        /// <summary>
        /// Same flow, feeding _modelVDia.
        /// </summary>
        private void txtVDia_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (FX64_Utility.validateNumericInput((TextBox)txtVDia, FX64_Utility.ForeColor))
                {
                    _modelVDia.Value = txtVDia.Value;
                    try
                    {
                        ph.Invoke(txtVDia);
                    }
                    catch
                    {
                        //No event attached
                    }
                }
            }
        }

        /// <summary>
        /// Same flow, feeding _modelThickness.
        /// </summary>
        private void txtThickness_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (FX64_Utility.validateNumericInput((TextBox)txtThickness, FX64_Utility.ForeColor))
                {
                    _modelThickness.Value = txtThickness.Value;
                    try
                    {
                        ph.Invoke(txtThickness);
                    }
                    catch
                    {
                        //No event attached
                    }
                }
            }
        }

        #region IControl Members

        /// <summary>
        /// Hidden keeps the Forms designer from writing this list into InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.Generic.List<FX64_Parameter> ControlParameters
        {
            get
            {
                // Copies every box into its model before returning, so callers get current values
                // even when a TextChanged update was skipped for being muted or invalid.
                _modelVDia.Value = txtVDia.Value;
                _modelD1.Value = txtD1.Value;
                _modelD2.Value = txtD2.Value;
                _modelCA.Value = txtClearAperture.Value;
                _modelThickness.Value = txtThickness.Value;
                _modelFocus.Value = txtFocus.Value;
                return _controlParameters;
            }
            set
            {
                // Only the list reference is replaced; the getter still refreshes the six model
                // fields, so the returned entries track the boxes only if they are those same
                // objects.
                _controlParameters = value;
            }
        }

        #endregion

        #region IPresentationStyle Members

        /// <summary>
        /// Reads the global fore colour and back-colour style and applies them to the control and
        /// its direct children.
        /// </summary>
        public void SetStyleToControl()
        {
            Color clrForeColor = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle style = FX64_Utility.BackColorStyle;
            this.ForeColor = clrForeColor;

            if (style == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                this.BackColor = FX64_Utility.LightBackground;
            }

            // Only direct children are visited, and this includes lblErrors, so its red designer
            // colour is replaced by the global fore colour.
            foreach (Control c in this.Controls)
            {
                c.ForeColor = clrForeColor;
                if (style == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                {
                    c.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    c.BackColor = FX64_Utility.LightBackground;
                }
            }

            if (style == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                // The background image is chosen to match the colour style: the dark picture for
                // the dark style, the light picture otherwise.
                this.BackgroundImage = global::ralneDex.Properties.Resources.Ellipse;
            }
            else
            {
                this.BackgroundImage = global::ralneDex.Properties.Resources.Ellipse_Light;
            }

            // Forces a repaint so the new colours and image show at once.
            this.Invalidate();
        }

        #endregion

        #region ILocalizable Members

        /// <summary>
        /// Only the German branch sets lblErrors; in both branches the dimensions label takes the
        /// short name of the current length unit from the general settings.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                this.lblErrors.Text = "Fehler";
                this.lblDimensions.Text = String.Format ("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString (FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                this.lblDimensions.Text = String.Format("*Dimensions in {0} / degree", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }

        #endregion
                        
        #region Event New

        // Declaring the Event new
        public event Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            // Lock-free subscribe: it builds the combined delegate and stores it only if ph still
            // holds the value read; if another thread changed ph in between, it retries with the
            // fresh value so no subscription is lost.
            add
            {
                Templates.FX64_Template_ParamsChangedEventHandler handler = ph;
                Templates.FX64_Template_ParamsChangedEventHandler prevHandler;
                do
                {
                    prevHandler = handler;
                    Templates.FX64_Template_ParamsChangedEventHandler newHandler =
                        (Templates.FX64_Template_ParamsChangedEventHandler)Delegate.Combine(prevHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref ph, newHandler, prevHandler);
                }
                while (handler != prevHandler);
            }
            // Mirrors add using Delegate.Remove; removing the last listener leaves ph null, and
            // removing one that is not subscribed leaves the list unchanged.
            remove
            {
                Templates.FX64_Template_ParamsChangedEventHandler handler = ph;
                Templates.FX64_Template_ParamsChangedEventHandler prevHandler;
                do
                {
                    prevHandler = handler;
                    Templates.FX64_Template_ParamsChangedEventHandler newHandler =
                        (Templates.FX64_Template_ParamsChangedEventHandler)Delegate.Remove(prevHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref ph, newHandler, prevHandler);
                }
                while (handler != prevHandler);
            }
        }

        #endregion
                
        /// <summary>
        /// Subscribes to the mouse events from the base class once the control loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            UserControlMouseUp += new FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            UserControlMouseDown += new FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
        }

        private void FX64_UserControlMouseDown(object sender, System.Windows.Forms.MouseEventArgs args)
        {          
            // The sender is expected to be a numeric box.
            currentVal = (sender as FX64_NumericBox).Value;
        }

        private void FX64_UserControlMouseUp(object sender, System.Windows.Forms.MouseEventArgs args)
        {         
            // A notification goes out only when the value has moved since mouse-down and the box
            // validates, e.g. 0.25 then 0.30 notifies, while 0.25 then 0.25 does not.
            if (currentVal != (sender as FX64_NumericBox).Value && (sender as FX64_NumericBox).validateNumericInput())
            {
                // Listeners are called only when at least one is attached.
                Templates.FX64_Template_ParamsChangedEventHandler handler = ph;
                if (handler != null)
                    handler(sender as Control);
            }
        }

        /// <summary>
        /// Writes the same defaults as the field initializers into both models and boxes.
        /// bSettingValues stays false here, so any TextChanged these writes raise runs the normal
        /// handlers.
        /// </summary>
        public void ResetToDefault()
        {
            _modelD1.Value = this.txtD1.Value = 1.0;
            _modelD2.Value = this.txtD2.Value = 0.25;
            
            _modelVDia.Value = this.txtVDia.Value = 0.25;
            _modelCA.Value = this.txtClearAperture.Value = 2.0;
            _modelFocus.Value = this.txtFocus.Value = 0.25;
            _modelThickness.Value = this.txtThickness.Value = 0.025;
        }

        #region Windows Form Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are disposed only on an explicit Dispose, not during
            // finalization.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.txtVDia = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtD1 = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtFocus = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtThickness = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblErrors = new System.Windows.Forms.Label();
            this.txtD2 = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtClearAperture = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.SuspendLayout();
            // 
            // txtVDia
            // 
            this.txtVDia.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtVDia.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtVDia.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVDia.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtVDia.IsInteger = false;
            this.txtVDia.Location = new System.Drawing.Point(287, 154);
            this.txtVDia.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtVDia.MaxValue = 0;
            this.txtVDia.MinValue = 0;
            this.txtVDia.Name = "txtVDia";
            this.txtVDia.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtVDia.Precision = 12;
            this.txtVDia.Size = new System.Drawing.Size(40, 28);
            this.txtVDia.StaticColor = false;
            this.txtVDia.TabIndex = 3;
            this.txtVDia.Text = "10000";
            this.txtVDia.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtVDia.UseMinMaxValue = false;
            this.txtVDia.Value = 10000D;
            this.txtVDia.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            this.txtVDia.TextChanged += new System.EventHandler(this.txtVDia_TextChanged);
            // 
            // txtD1
            // 
            this.txtD1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtD1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtD1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtD1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtD1.IsInteger = false;
            this.txtD1.Location = new System.Drawing.Point(88, 5);
            this.txtD1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtD1.MaxValue = 0;
            this.txtD1.MinValue = 0;
            this.txtD1.Name = "txtD1";
            this.txtD1.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtD1.Precision = 12;
            this.txtD1.Size = new System.Drawing.Size(40, 28);
            this.txtD1.StaticColor = false;
            this.txtD1.TabIndex = 2;
            this.txtD1.Text = "10000";
            this.txtD1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtD1.UseMinMaxValue = false;
            this.txtD1.Value = 10000D;
            this.txtD1.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtD1.TextChanged += new System.EventHandler(this.txtD1_TextChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDimensions.Location = new System.Drawing.Point(179, 196);
            this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(210, 21);
            this.lblDimensions.TabIndex = 34;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // txtFocus
            // 
            this.txtFocus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtFocus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFocus.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFocus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtFocus.IsInteger = false;
            this.txtFocus.Location = new System.Drawing.Point(4, 5);
            this.txtFocus.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtFocus.MaxValue = 0;
            this.txtFocus.MinValue = 0;
            this.txtFocus.Name = "txtFocus";
            this.txtFocus.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtFocus.Precision = 12;
            this.txtFocus.Size = new System.Drawing.Size(40, 28);
            this.txtFocus.StaticColor = false;
            this.txtFocus.TabIndex = 1;
            this.txtFocus.Text = "10000";
            this.txtFocus.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtFocus.UseMinMaxValue = false;
            this.txtFocus.Value = 10000D;
            this.txtFocus.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtFocus.TextChanged += new System.EventHandler(this.txtFocus_TextChanged);
            // 
            // txtThickness
            // 
            this.txtThickness.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtThickness.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtThickness.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtThickness.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtThickness.IsInteger = false;
            this.txtThickness.Location = new System.Drawing.Point(288, 48);
            this.txtThickness.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtThickness.MaxValue = 0;
            this.txtThickness.MinValue = 0;
            this.txtThickness.Name = "txtThickness";
            this.txtThickness.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtThickness.Precision = 12;
            this.txtThickness.Size = new System.Drawing.Size(40, 28);
            this.txtThickness.StaticColor = false;
            this.txtThickness.TabIndex = 35;
            this.txtThickness.Text = "10000";
            this.txtThickness.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtThickness.UseMinMaxValue = false;
            this.txtThickness.Value = 10000D;
            this.txtThickness.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtThickness.TextChanged += new System.EventHandler(this.txtThickness_TextChanged);
            // 
            // lblErrors
            // 
            this.lblErrors.AutoSize = true;
            this.lblErrors.BackColor = System.Drawing.Color.Transparent;
            this.lblErrors.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrors.ForeColor = System.Drawing.Color.Red;
            this.lblErrors.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblErrors.Location = new System.Drawing.Point(10, 197);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(52, 21);
            this.lblErrors.TabIndex = 42;
            this.lblErrors.Text = "Errors";
            // 
            // txtD2
            // 
            this.txtD2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtD2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtD2.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtD2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtD2.IsInteger = false;
            this.txtD2.Location = new System.Drawing.Point(167, 5);
            this.txtD2.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtD2.MaxValue = 0;
            this.txtD2.MinValue = 0;
            this.txtD2.Name = "txtD2";
            this.txtD2.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtD2.Precision = 12;
            this.txtD2.Size = new System.Drawing.Size(40, 28);
            this.txtD2.StaticColor = false;
            this.txtD2.TabIndex = 43;
            this.txtD2.Text = "10000";
            this.txtD2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtD2.UseMinMaxValue = false;
            this.txtD2.Value = 10000D;
            this.txtD2.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            this.txtD2.TextChanged += new System.EventHandler(this.txtD2_TextChanged);
            // 
            // txtClearAperture
            // 
            this.txtClearAperture.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtClearAperture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtClearAperture.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtClearAperture.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtClearAperture.IsInteger = false;
            this.txtClearAperture.Location = new System.Drawing.Point(179, 111);
            this.txtClearAperture.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtClearAperture.MaxValue = 0;
            this.txtClearAperture.MinValue = 0;
            this.txtClearAperture.Name = "txtClearAperture";
            this.txtClearAperture.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtClearAperture.Precision = 12;
            this.txtClearAperture.Size = new System.Drawing.Size(40, 28);
            this.txtClearAperture.StaticColor = false;
            this.txtClearAperture.TabIndex = 44;
            this.txtClearAperture.Text = "10000";
            this.txtClearAperture.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtClearAperture.UseMinMaxValue = false;
            this.txtClearAperture.Value = 10000D;
            this.txtClearAperture.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtClearAperture.TextChanged += new System.EventHandler(this.txtClearAperture_TextChanged);
            // 
            // FX64_Ellipse
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.Ellipse;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.txtClearAperture);
            this.Controls.Add(this.txtD2);
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.txtThickness);
            this.Controls.Add(this.txtVDia);
            this.Controls.Add(this.txtD1);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtFocus);
            this.MaximumSize = new System.Drawing.Size(396, 220);
            this.Name = "FX64_Ellipse";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion				
	}
}
