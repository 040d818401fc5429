/*
 * A Windows Forms user control edits four lens dimensions (radius, diameter, distance, width) in
 * numeric boxes and mirrors them into a list of parameter objects. The constructor fills the boxes
 * from the parameter defaults while bSettingValues is true, so the TextChanged handlers ignore
 * those writes. After that, each TextChanged handler runs validateNumbers over radius, diameter
 * and distance, copies the box value into its parameter and raises ParamsChangedEventHandler.
 * Mouse down and up on the control give a second path that raises the event when a box's value
 * changed between the two. Colors, background image and label text come from FX64_Utility
 * settings.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using ralneDex.FX64_Controls;
using ralneDex.Templates;
#endregion

namespace ralneDex
{
    /// <summary>
    /// Implements the parameter, style, localization and validation interfaces on top of the
    /// mouse-event user control base.
    /// </summary>
    [Serializable()]
    public class FX64_Convex_cyl_Lens : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
    {
        #region Variables

        //Parameter Object Model
        private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3);
        /// <summary>
        /// The field initializers hold the defaults: radius 3, distance 0.5, diameter 2, width 2.
        /// ResetToDefault repeats these numbers, so change both places together.
        /// </summary>
        private FX64_Parameter _modelDistance = new FX64_Parameter("distance", 0.5);
        private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2);
        private FX64_Parameter _modelWidth = new FX64_Parameter("width", 2);

        /// <summary>
        /// Holds the four model objects in the order radius1, distance, diameter, width. The
        /// ControlParameters getter refreshes those model fields and returns this list.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();
        /// <summary>
        /// While true, the TextChanged handlers return at once, so programmatic writes neither
        /// validate nor raise ParamsChangedEventHandler.
        /// </summary>
        private bool _bSettingValues = false;
        /// <summary>
        /// Box value captured on mouse down and compared on mouse up.
        /// </summary>
        private double currentVal = 0d;
        #endregion
        #region Properties
        /// <summary>
        /// Flag to indicate that the values are being set into the control rather than the user
        /// interacting with the control. The _bSettingValues is not intended to be referenced
        /// anymore. Please use the bSettingValues property instead.
        /// </summary>
        public bool bSettingValues
        {
            get
            {
                return _bSettingValues;
            }
            set
            {
                _bSettingValues = value;
            }
        }
        #endregion
        
        #region Constructors
        public FX64_Convex_cyl_Lens()
        {
            // Set before InitializeComponent because the designer code assigns Text and Value
            // after wiring the TextChanged handlers, and those handlers must not run yet.
            bSettingValues = true;
            InitializeComponent();
            // Runs after InitializeComponent because it writes to labels created there.
            InitializeLanguage();
            this.SetStyleToControl();
            
            try
            {
                _controlParameters.Add(_modelRadius1);
                _controlParameters.Add(_modelDistance);
                _controlParameters.Add(_modelDiameter);
                _controlParameters.Add(_modelWidth);
                
                // Each assignment can fire TextChanged; the flag set above keeps those calls
                // inert.
                this.txtRadius1.Value = _modelRadius1.Value;
                this.txtDiameter.Value = _modelDiameter.Value;
                this.txtDistance.Value = _modelDistance.Value;
                this.txtWidth.Value = _modelWidth.Value;

                // Clears the error label, which InitializeLanguage sets to "Fehler" for German.
                this.lblErrors.Text = string.Empty;
            }
            catch
            {
                // Any exception here is only logged; the flag below is still cleared so user edits
                // work afterwards.
                FX64_Utility.Log("Exception in FX64_Convex_cyl_Lens > value initialization");
            }
            this.bSettingValues = false;
        }
        
        /// <summary>
        /// Returns true only if radius, diameter and distance parse and two rules hold: r &gt; d/2
        /// and (d/2)^2 &lt; (2r - t)*t, with t the distance. With the defaults r=3, d=2, t=0.5: 3
        /// &gt; 1, and 1 &lt; 5.5*0.5 = 2.75, so it passes. With d=6: 3 &gt; 3 fails and the radius
        /// message is shown. On failure it colors lastInput red and writes the message to
        /// lblErrors. Width is never checked.
        /// </summary>
        public bool validateNumbers(TextBox lastInput)
        {
            // Cleared once the first rule passes, which sends control into the second rule.
            bool bMaximumResetted = true;

            //Check for correct update
            if (!this.txtRadius1.ValidNumber || !this.txtDiameter.ValidNumber || !this.txtDistance.ValidNumber)
            {
                this.lblErrors.Text = "one of the input values is not a valid number!";
                return false;
            }

            double a1 = this.txtRadius1.Value;
            double a2 = this.txtDiameter.Value;
            double a3 = this.txtDistance.Value;

            //check: r > d/2
            if (a1 > a2 / 2d)
            {
                this.lblErrors.Text = "";
                this.txtRadius1.ForeColor = FX64_Utility.ForeColor;
                this.txtDiameter.ForeColor = FX64_Utility.ForeColor;
                bMaximumResetted = false;
                //Return true: no input validation errors occured for radius

            }
            else
            {
                this.lblErrors.Text = "the radius of curvature must be at least half the lens diameter!";
                lastInput.ForeColor = System.Drawing.Color.Red;
                return false;
                //Return false: input validation error occured for radius
            }
            
            // Second rule. With r=3, t=0.5 the bound is 2.75, so any diameter above about 3.32
            // (half-diameter squared over 2.75) is rejected.
            if (!bMaximumResetted)
            {
                //check: (d/2)^2 < (2r-t) * t
                if (Math.Pow(a2 / 2d,2) < (a1 * 2d - a3) * a3)
                {
                    this.lblErrors.Text = "";
                    this.txtRadius1.ForeColor = FX64_Utility.ForeColor;
                    this.txtDiameter.ForeColor = FX64_Utility.ForeColor;
                    this.txtDistance.ForeColor = FX64_Utility.ForeColor;
                    return true;
                    //Return true: no input validation error occured
                }
                else
                {
                    this.lblErrors.Text = "reduce diameter or increase radius or thickness!";
                    lastInput.ForeColor = System.Drawing.Color.Red;
                    return false;
                    //Return false: input validation error occured
                }
            }
            return true;
            //Return true: no input validation error occured
        }
        #endregion
        #region Events

        /// <summary>
        /// Validates all three related inputs, then stores the radius and notifies listeners. A
        /// rejected value stays in the box but is not copied to the model here.
        /// </summary>
        private void txtRadius1_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;
              
                this._modelRadius1.Value = this.txtRadius1.Value;
                // With no subscriber the invocation throws NullReferenceException. The empty catch
                // absorbs that and any exception a subscriber throws.
                try
                {
                    this.ParamsChangedEventHandler(this.txtRadius1);
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Same sequence as the radius handler, for the diameter.
        /// </summary>
        private void txtDiameter_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;
                
                this._modelDiameter.Value = this.txtDiameter.Value;
                try
                {
                    this.ParamsChangedEventHandler(this.txtDiameter);
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Same sequence as the radius handler, for the distance.
        /// </summary>
        private void txtDistance_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;
                
                this._modelDistance.Value = this.txtDistance.Value;
                try
                {
                    this.ParamsChangedEventHandler(this.txtDistance);
                }
                catch
                {

                }
            }
        }
        
        /// <summary>
        /// validateNumbers ignores width, so a width edit is only blocked when radius, diameter or
        /// distance is currently invalid.
        /// </summary>
        private void txtWidth_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;

                this._modelWidth.Value = this.txtWidth.Value;
                try
                {
                    this.ParamsChangedEventHandler(this.txtWidth);
                }
                catch
                {

                }
            }
        }

        

        #endregion
        #region Public Functions
        #region FX64_IPresentationStyle Members
        /// <summary>
        /// Applies the configured fore color and light or dark background to the control and to its
        /// direct children only. It then picks the background image matching the style and repaints
        /// the control and its parent.
        /// </summary>
        public void SetStyleToControl()
        {
            Color ThisForeColor = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle ThisBackColorStyle = FX64_Utility.BackColorStyle;

            this.ForeColor = ThisForeColor;

            if (ThisBackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                this.BackColor = FX64_Utility.LightBackground;
            }
            
            foreach (Control c in this.Controls)
            {
                c.ForeColor = ThisForeColor;
                if (ThisBackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                {
                    c.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    c.BackColor = FX64_Utility.LightBackground;
                }
            }
            
            if (ThisBackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackgroundImage = global::ralneDex.Properties.Resources.ZylinderLensConvex;
            }
            else
            {
                this.BackgroundImage = global::ralneDex.Properties.Resources.ZylinderLensConvex_Light;
            }
           
            this.Invalidate();
            if (this.Parent != null && this.Parent != null)
                this.Parent.Invalidate();
        }
        #endregion
        #region FX64_ILocalizable Members
        /// <summary>
        /// German sets both labels; any other language value sets only the dimensions label. The
        /// unit text comes from the application's general length setting.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                this.lblErrors.Text = "Fehler";
                this.lblDimensions.Text = "*" + "Maße in " + UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit) + " / Grad";
            }
            else
            {
                this.lblDimensions.Text = "*" + "Dimensions in " + UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit) + " / degree";
            }
        }
        #endregion
        #region FX64_IControlParameters Members
        
        /// <summary>
        /// Implementation of the ParamsChanged event
        /// </summary>
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;
        
        /// <summary>
        /// Gets or sets the ControlParameters of the control.
        /// </summary>
        /// <value>The values of the ControlParameters.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            // Copies every box value into its model object before returning, so callers get
            // current box contents even when validateNumbers rejected them.
            get
            {
                this._modelDistance.Value = this.txtDistance.Value;
                this._modelDiameter.Value = this.txtDiameter.Value;
                this._modelWidth.Value = this.txtWidth.Value;

                this._modelRadius1.Value = this.txtRadius1.Value;

                return this._controlParameters;

            }
            set
            {
                // Replaces the list reference; the four model fields keep pointing at their own
                // objects.
                this._controlParameters = value;
            }
        }

        #endregion
        /// <summary>
        /// Mouse handlers are attached here, after the base load, rather than in the constructor.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.UserControlMouseUp += FX64_UserControlMouseUp;
            this.UserControlMouseDown += FX64_UserControlMouseDown;

        }
        
        #region FX64_UserControlMouseUp

        /// <summary>
        /// The sender is treated as an FX64_NumericBox and its value is stored for comparison on
        /// mouse up.
        /// </summary>
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            currentVal = (sender as FX64_NumericBox).Value;
        }
        /// <summary>
        /// Raises the event only when the value changed since mouse down and the box's own
        /// validateNumericInput passes. This path skips validateNumbers and checks for a subscriber
        /// first.
        /// </summary>
        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            if (currentVal != (sender as FX64_NumericBox).Value)
            {
                if ((sender as FX64_NumericBox).validateNumericInput() && this.ParamsChangedEventHandler != null)
                    this.ParamsChangedEventHandler((Control)sender);
            }
        }

        #endregion


        /// <summary>
        /// bSettingValues is not raised here, so any TextChanged these writes trigger runs
        /// validation and may raise ParamsChangedEventHandler.
        /// </summary>
        public void ResetToDefault()
        {
            this.txtRadius1.Value = this._modelRadius1.Value = 3;
            this.txtDiameter.Value = this._modelDiameter.Value = 2;
            this.txtDistance.Value = this._modelDistance.Value = 0.5;
            this.txtWidth.Value = this._modelWidth.Value = 2;
        }

        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Component container disposed in Dispose when it was created.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

       
        /// <summary>
        /// Builds and places the child controls. The 10000 values set here are overwritten by the
        /// constructor, and MinValue and MaxValue have no effect while UseMinMaxValue is false.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtRadius1 = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtDiameter = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtDistance = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblErrors = new System.Windows.Forms.Label();
            this.txtWidth = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.SuspendLayout();
            // 
            // txtRadius1
            // 
            this.txtRadius1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtRadius1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRadius1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtRadius1.IsInteger = false;
            this.txtRadius1.Location = new System.Drawing.Point(127, 107);
            this.txtRadius1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtRadius1.MaxValue = 0D;
            this.txtRadius1.MinValue = 0D;
            this.txtRadius1.Name = "txtRadius1";
            this.txtRadius1.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius1.Precision = 12;
            this.txtRadius1.Size = new System.Drawing.Size(40, 28);
            this.txtRadius1.StaticColor = false;
            this.txtRadius1.TabIndex = 26;
            this.txtRadius1.Text = "10000";
            this.txtRadius1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius1.UseMinMaxValue = false;
            this.txtRadius1.Value = 10000D;
            this.txtRadius1.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtRadius1.TextChanged += new System.EventHandler(this.txtRadius1_TextChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Location = new System.Drawing.Point(181, 198);
            this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(210, 21);
            this.lblDimensions.TabIndex = 21;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // txtDiameter
            // 
            this.txtDiameter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtDiameter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDiameter.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiameter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtDiameter.IsInteger = false;
            this.txtDiameter.Location = new System.Drawing.Point(353, 107);
            this.txtDiameter.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDiameter.MaxValue = 0D;
            this.txtDiameter.MinValue = 0D;
            this.txtDiameter.Name = "txtDiameter";
            this.txtDiameter.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDiameter.Precision = 12;
            this.txtDiameter.Size = new System.Drawing.Size(40, 28);
            this.txtDiameter.StaticColor = false;
            this.txtDiameter.TabIndex = 23;
            this.txtDiameter.Text = "10000";
            this.txtDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDiameter.UseMinMaxValue = false;
            this.txtDiameter.Value = 10000D;
            this.txtDiameter.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDiameter.TextChanged += new System.EventHandler(this.txtDiameter_TextChanged);
            // 
            // txtDistance
            // 
            this.txtDistance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtDistance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDistance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDistance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtDistance.IsInteger = false;
            this.txtDistance.Location = new System.Drawing.Point(39, 2);
            this.txtDistance.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDistance.MaxValue = 0D;
            this.txtDistance.MinValue = 0D;
            this.txtDistance.Name = "txtDistance";
            this.txtDistance.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDistance.Precision = 12;
            this.txtDistance.Size = new System.Drawing.Size(40, 28);
            this.txtDistance.StaticColor = false;
            this.txtDistance.TabIndex = 22;
            this.txtDistance.Text = "10000";
            this.txtDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDistance.UseMinMaxValue = false;
            this.txtDistance.Value = 10000D;
            this.txtDistance.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDistance.TextChanged += new System.EventHandler(this.txtDistance_TextChanged);
            // 
            // lblErrors
            // 
            this.lblErrors.AutoSize = true;
            this.lblErrors.BackColor = System.Drawing.Color.Transparent;
            this.lblErrors.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrors.ForeColor = System.Drawing.Color.Red;
            this.lblErrors.Location = new System.Drawing.Point(5, 196);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(52, 21);
            this.lblErrors.TabIndex = 42;
            this.lblErrors.Text = "Errors";
            // 
            // txtWidth
            // 
            this.txtWidth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWidth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtWidth.IsInteger = false;
            this.txtWidth.Location = new System.Drawing.Point(247, 2);
            this.txtWidth.MaxValue = 0D;
            this.txtWidth.MinValue = 0D;
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtWidth.Precision = 12;
            this.txtWidth.Size = new System.Drawing.Size(40, 28);
            this.txtWidth.StaticColor = false;
            this.txtWidth.TabIndex = 44;
            this.txtWidth.Text = "10000";
            this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtWidth.UseMinMaxValue = false;
            this.txtWidth.Value = 10000D;
            this.txtWidth.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
            // 
            // FX64_Convex_cyl_Lens
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = ralneDex.Properties.Resources.ZylinderLensConvex;
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.txtRadius1);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtDiameter);
            this.Controls.Add(this.txtDistance);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximumSize = new System.Drawing.Size(396, 220);
            this.Name = "FX64_Convex_cyl_Lens";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The numeric boxes are public fields, so outside code can set values directly; such
        /// writes still fire the TextChanged handlers.
        /// </summary>
        public ralneDex.FX64_Controls.FX64_NumericBox txtRadius1;
        public ralneDex.FX64_Controls.FX64_NumericBox txtDiameter;
        public ralneDex.FX64_Controls.FX64_NumericBox txtDistance;
        private System.Windows.Forms.Label lblErrors;
        public System.Windows.Forms.Label lblDimensions;
        public ralneDex.FX64_Controls.FX64_NumericBox txtWidth;

        #endregion

        
        
        
    }
}
