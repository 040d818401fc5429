/*
 * A Windows Forms control that edits three lens values (radius1, diameter and distance) in numeric
 * boxes and mirrors them into FX64_Parameter objects gathered in one list. A text change is
 * checked by validateNumbers, copied into its parameter and then reported through
 * ParamsChangedEventHandler. A mouse press and release on a box reports a change without touching
 * the parameters. The bSettingValues flag silences the text handlers while the constructor writes
 * the starting values. Assigning ControlParameters rebinds the three parameter fields, by name, to
 * the items of the assigned list.
 */
#region Using Directives


using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using ralneDex.Templates;
using ralneDex.FX64_Controls;


#endregion

namespace ralneDex
{
    [global::System.Serializable]
    public class FX64_ConcaveLens : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
    {
        /// <summary>
        /// These starting values (3, 0.5, 2) are the same ones ResetToDefault writes back.
        /// </summary>
        private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3);
        private FX64_Parameter _modelDistance = new FX64_Parameter("distance",0.5);
        private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2);
        /// <summary>
        /// Filled by the constructor in the order radius1, distance, diameter; the fields above
        /// refer to the same objects that this list holds.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        /// <summary>
        /// While true, all three TextChanged handlers return at once, so code that writes the boxes
        /// neither validates nor raises events.
        /// </summary>
        private bool _bSettingValues;
        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }

        public FX64_ConcaveLens()
        {
            // Must be set before the box writes further down, because each of those raises
            // TextChanged on a box whose handler is already attached.
            bSettingValues = true;
            // Creates the boxes and labels, which InitializeLanguage and SetStyleToControl then
            // use, so it has to run first.
            InitializeComponent();
            InitializeLanguage();
            this.SetStyleToControl(); 

            try
            {
                _controlParameters.Add(_modelRadius1);
                _controlParameters.Add(_modelDistance);
                _controlParameters.Add(_modelDiameter);

                txtRadius1.Value = _modelRadius1.Value;
                txtDiameter.Value = _modelDiameter.Value;
                txtDistance.Value = _modelDistance.Value;
                // Clearing the label matters: the ControlParameters getter only copies box values
                // when this text is empty, and InitializeLanguage or the designer may have left
                // text here.
                lblErrors.Text = "";

            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex, ".ctor", "C:\\Users\\devuser\\source\\repos\\LambdaSpect\\LambdaSpect_2026\\LS\\Controls\\Templates\\FX64_ConcaveLens.cs", 49);
                FX64_Utility.Log("Exception in FX64_ConcaveLens > value initialization");
            }
            bSettingValues = false;

        }

        /// <summary>
        /// Checks only radius1 and diameter, and the comparison is strict. For example, radius 3
        /// and diameter 2 pass (3 &gt; 1), while radius 1 and diameter 2 fail (1 &gt; 1 is false).
        /// On failure it colours only lastInput red; on success it restores the colour of both
        /// checked boxes.
        /// </summary>
        public bool validateNumbers(TextBox lastInput) 
        {
            if(!txtRadius1.ValidNumber || !txtDiameter.ValidNumber)
            {
                lblErrors.Text = "one of the input values is not a valid number!";
                return false;
            }

            double radCurv = txtRadius1.Value;
            double diam = txtDiameter.Value;
            
            if (radCurv > diam / 2)
            {
                lblErrors.Text = "";
                txtRadius1.ForeColor = FX64_Utility.ForeColor;
                txtDiameter.ForeColor = FX64_Utility.ForeColor;
                return true;
            }
            else
            {
                lblErrors.Text = "the radius of curvature must be at least half the lens diameter!";
                lastInput.ForeColor = Color.Red;
                return false;
            }
        }

        private void txtRadius1_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {

                // A rejected input leaves the parameter at its old value and raises no event.
                if(!validateNumbers(sender as TextBox))
                    return;

                _modelRadius1.Value = txtRadius1.Value;


                try
                {
                    // The event is invoked without a null check, so with no subscriber the call
                    // throws and the catch only logs it.
                    ParamsChangedEventHandler.Invoke(txtRadius1);
                }
                catch(Exception ex)
                {
                    FX64_Utility.LogException(ex, "txtRadius1_TextChanged", "C:\\Users\\devuser\\source\\repos\\LambdaSpect\\LambdaSpect_2026\\LS\\Controls\\Templates\\FX64_ConcaveLens.cs", 99);
                }
            }
        }

        private void txtDiameter_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if(!validateNumbers(sender as TextBox))
                    return;

                _modelDiameter.Value = txtDiameter.Value;



                try
                {
                    ParamsChangedEventHandler.Invoke(txtDiameter);
                }
                catch(Exception ex)
                {
                    FX64_Utility.LogException(ex, "txtDiameter_TextChanged", "C:\\Users\\devuser\\source\\repos\\LambdaSpect\\LambdaSpect_2026\\LS\\Controls\\Templates\\FX64_ConcaveLens.cs", 114);
                }
            }
        }

        private void txtDistance_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {



                if(!validateNumbers(sender as TextBox))
                    return;

                // The distance box's own validity is not part of validateNumbers; its value is
                // copied whenever radius1 and diameter pass.
                _modelDistance.Value = txtDistance.Value;

                try
                {
                    ParamsChangedEventHandler.Invoke(txtDistance);
                }
                catch(Exception ex)
                {
                    FX64_Utility.LogException(ex, "txtDistance_TextChanged", "C:\\Users\\devuser\\source\\repos\\LambdaSpect\\LambdaSpect_2026\\LS\\Controls\\Templates\\FX64_ConcaveLens.cs", 129);
                }
            }
        }

        /* FX64_IControlParameters implementation */
        
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            // Copies the box values into the model first, so callers get what the boxes show,
            // unless validateNumbers rejected them and an error is shown.
            get 
            {
                // ensure the parameters reflect the latest UI state
                if (string.IsNullOrEmpty(lblErrors.Text))
                {
                    _modelDistance.Value = txtDistance.Value;
                    _modelDiameter.Value = txtDiameter.Value;
                    _modelRadius1.Value = txtRadius1.Value;
                }
                // Hands out the same list instance, so callers share the parameter objects that
                // later edits change.
                return _controlParameters; 
            }
            // The model fields are bound to the assigned list's parameters of the same names, so
            // the getter and later edits update the items of that list.
            set
            {
                // The text boxes are not updated here, so they keep showing their old values until
                // something else writes them.
                _controlParameters = value;
                // List.Find returns null when no item has the name, which leaves that field null.
                _modelRadius1 = value.Find(p => p.Name == "radius1");
                _modelDistance = value.Find(p => p.Name == "distance");
                _modelDiameter = value.Find(p => p.Name == "diameter");
            }
        }

        /* FX64_IPresentationStyle implementation */

        public void SetStyleToControl()
        {
            Color fore = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle back = FX64_Utility.BackColorStyle;

            ForeColor = fore;
            if (back == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                BackColor = FX64_Utility.DarkBackground;
            else
                BackColor = FX64_Utility.LightBackground;
            
            // Walks only the direct children in Controls; controls nested inside them keep their
            // own colours.
            foreach(Control c in this.Controls)
            {
                c.ForeColor = fore;
                if (back == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                    c.BackColor = FX64_Utility.DarkBackground;
                else
                    c.BackColor = FX64_Utility.LightBackground;
            }


            // The lens picture is swapped to match the back style, and Invalidate forces a repaint
            // with the new colours and image.
            if (back == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                BackgroundImage = (Image) ralneDex.Symbols.LensPictures.Get("Concave");
            else
                BackgroundImage = (Image) ralneDex.Symbols.LensPictures.Get("Concave_Light");

            Invalidate();
        }

        /* FX64_ILocalizable implementation */

        public void InitializeLanguage()
        {
            // In German the error label gets the text "Fehler", which the constructor clears right
            // afterwards.
            if (FX64_Utility.Language == "Deutsch")
            {
                this.lblErrors.Text = "Fehler";
                this.lblDimensions.Text = String.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                // Every other language passes the template through Lang.Tr, and the current length
                // unit is inserted at {0}.
                this.lblDimensions.Text = String.Format(Lang.Tr("*Dimensions in {0} / degree"), UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }

        /* Track mouse up/down events to validate parameter changes */

        private double currentVal;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Subscribing in OnLoad means that presses and releases before the control loads are
            // not tracked.
            UserControlMouseUp += new FX64_UserControlMouseEvents.FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            UserControlMouseDown += new FX64_UserControlMouseEvents.FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
        }

        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            // Stores the box's value at press time so the release can tell whether it changed; the
            // sender is assumed to be an FX64_NumericBox.
            currentVal = (sender as FX64_NumericBox).Value;
        }

        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // Raises the event only if the value differs from the one stored at press and the box
            // accepts its own input. This path skips validateNumbers and does not update the
            // parameters.
            if(currentVal != (sender as FX64_NumericBox).Value && (sender as FX64_NumericBox).validateNumericInput())
                ParamsChangedEventHandler?.Invoke(sender as Control);
        }


        /* cold reset function */

        public void ResetToDefault()
        {
            // Each line sets the parameter and the box together to the field defaults;
            // bSettingValues stays false, so any TextChanged raised here runs the normal handlers.
            txtRadius1.Value = _modelRadius1.Value = 3; 
            txtDiameter.Value = _modelDiameter.Value = 2;
            txtDistance.Value = _modelDistance.Value = 0.5;
        }

        private System.ComponentModel.IContainer components = null;
        public FX64_NumericBox txtRadius1;
        public FX64_NumericBox txtDiameter;
        public FX64_NumericBox txtDistance;
        private System.Windows.Forms.Label lblErrors;
        public System.Windows.Forms.Label lblDimensions;

        /// <summary>
        /// Standard designer disposal: the components container is released only on an explicit
        /// dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each box's TextChanged handler is attached after its designer Text and Value (100) are
        /// set, so those writes fire no handler; the constructor later replaces the values.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtRadius1 = new FX64_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtDiameter = new FX64_NumericBox();
            this.txtDistance = new FX64_NumericBox();
            this.lblErrors = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtRadius1
            // 
            this.txtRadius1.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtRadius1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRadius1.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtRadius1.IsInteger = false;
            this.txtRadius1.Location = new System.Drawing.Point(141, 110);
            this.txtRadius1.MaxValue = 0D;
            this.txtRadius1.MinValue = 0D;
            this.txtRadius1.Name = "txtRadius1";
            this.txtRadius1.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtRadius1.Precision = 12;
            this.txtRadius1.Size = new System.Drawing.Size(40, 28);
            this.txtRadius1.StaticColor = false;
            this.txtRadius1.TabIndex = 36;
            this.txtRadius1.Text = "100.00";
            this.txtRadius1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRadius1.UseMinMaxValue = false;
            this.txtRadius1.Value = 100D;
            this.txtRadius1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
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
            this.txtDiameter.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtDiameter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDiameter.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiameter.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtDiameter.IsInteger = false;
            this.txtDiameter.Location = new System.Drawing.Point(267, 110);
            this.txtDiameter.MaxValue = 0D;
            this.txtDiameter.MinValue = 0D;
            this.txtDiameter.Name = "txtDiameter";
            this.txtDiameter.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDiameter.Precision = 12;
            this.txtDiameter.Size = new System.Drawing.Size(40, 28);
            this.txtDiameter.StaticColor = false;
            this.txtDiameter.TabIndex = 34;
            this.txtDiameter.Text = "100.00";
            this.txtDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDiameter.UseMinMaxValue = false;
            this.txtDiameter.Value = 100D;
            this.txtDiameter.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDiameter.TextChanged += new System.EventHandler(this.txtDiameter_TextChanged);
            // 
            // txtDistance
            // 
            this.txtDistance.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txtDistance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDistance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDistance.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtDistance.IsInteger = false;
            this.txtDistance.Location = new System.Drawing.Point(55, 11);
            this.txtDistance.MaxValue = 0D;
            this.txtDistance.MinValue = 0D;
            this.txtDistance.Name = "txtDistance";
            this.txtDistance.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDistance.Precision = 12;
            this.txtDistance.Size = new System.Drawing.Size(40, 28);
            this.txtDistance.StaticColor = false;
            this.txtDistance.TabIndex = 33;
            this.txtDistance.Text = "100.00";
            this.txtDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDistance.UseMinMaxValue = false;
            this.txtDistance.Value = 100D;
            this.txtDistance.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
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
            this.lblErrors.Text = "Errors";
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
    }
}
