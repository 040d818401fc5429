/*
 * Edits three numeric parameters (VDia, CA and Focus) in numeric boxes drawn over a background
 * image that depends on the style. Each box is kept in step with a matching FX64_Parameter. A
 * validated text change copies the box value into its parameter and passes the box to the
 * subscribers of ParamsChangedEventHandler. A mouse press and release pair sends the same
 * notification only when the value changed between the two. bSettingValues silences the text
 * handlers while the constructor writes defaults, and a VDia change also suppresses or restores
 * the hole feature of the part in the parent form's occurrence.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.Controls;
using ralneDex.FX64_Controls;
using ralneDex.Templates;

namespace ralneDex
{
    [Serializable]
    public class FX64_Parabola : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle
    {
        #region Instance Variables

        /// <summary>
        /// Subscriber chain exposed through ParamsChangedEventHandler. The text handlers call it
        /// directly inside try/catch, so an exception from a subscriber, or from an empty chain, is
        /// swallowed. The mouse handler instead uses a null-conditional call.
        /// </summary>
        private FX64_Template_ParamsChangedEventHandler pr;

        /// <summary>
        /// Model parameters with their defaults. These same objects go into _controlParameters, so
        /// their Value is what consumers of the list read.
        /// </summary>
        private FX64_Parameter _modelVDia = new FX64_Parameter("VDia", 0);
        private FX64_Parameter _modelClearAperture = new FX64_Parameter("CA", 2);
        private FX64_Parameter _modelFocus = new FX64_Parameter("Focus", 1);

        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        /// <summary>
        /// Box value captured on mouse down and compared on mouse up to decide whether a
        /// notification is due.
        /// </summary>
        private double currentVal;

        public FX64_NumericBox txtClearAperture;
        public FX64_NumericBox txtVDia;
        public Label lblDimensions;
        public FX64_NumericBox txtFocus;

        private IContainer components = null;

        /// <summary>
        /// True while the control writes box values itself; the TextChanged handlers do nothing
        /// while it is set.
        /// </summary>
        public bool bSettingValues { get; set; } = false;
        
        #endregion
        #region GetSetMethoden
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            // Copies each box value into its model parameter before returning the list, so callers
            // get the values on screen even if no TextChanged handler ran. After the setter
            // replaces the list, these fields are still updated but may no longer be in the
            // returned list.
            get
            {
                _modelClearAperture.Value = txtClearAperture.Value;
                _modelVDia.Value = txtVDia.Value;
                _modelFocus.Value = txtFocus.Value;
                return _controlParameters;
            }
            set { _controlParameters = value; }
        }
        #endregion
        #region Konstruktoren und Initialisierungsfunktionen

        /// <summary>
        /// Constructor initialisiert die Textfelder mit Defaultwerten und fügt die Parameter zur Parameterliste hinzu.
        /// </summary>
        public FX64_Parabola()
        {
            // Set before InitializeComponent, so the TextChanged events raised by the designer
            // values and the defaults below are ignored. It is cleared at the end, and only then
            // are user edits handled.
            bSettingValues = true;
            InitializeComponent();
            // Runs after InitializeComponent because it walks the child controls that method
            // creates.
            SetStyleToControl();

            try
            {
                _controlParameters.Add(_modelVDia);
                _controlParameters.Add(_modelClearAperture);
                _controlParameters.Add(_modelFocus);

                // Replaces the designer placeholder of 10000 in each box with the model defaults:
                // VDia forced to 0, CA 2 and Focus 1.
                txtVDia.Value = _modelVDia.Value = 0;
                txtClearAperture.Value = _modelClearAperture.Value;
                txtFocus.Value = _modelFocus.Value;
            }
            catch
            {
                FX64_Utility.Log("Exception in FX64_Parabola > value initialization");
            }
            bSettingValues = false;
        }

        /// <summary>
        ///     Die Labels im User Control werden anhand der Spracheinstellung initialisiert.
        /// </summary>
        public void InitializeLanguage()
        {
            // Builds the dimension hint from the configured length unit; any language other than
            // "Deutsch" gets the English text.
            if (FX64_Utility.Language == "Deutsch")
            {
                lblDimensions.Text = string.Format("*Maße in {0} / Grad",UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                lblDimensions.Text = string.Format("*Dimensions in {0} / degree",UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }

        #endregion
        #region Wertänderungen in FX64_NumericBox - Handling

        private void txtVDia_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                // Only a value that passes validation reaches the model. Invalid input leaves the
                // parameter at its last valid value and sends no notification.
                if (FX64_Utility.validateNumericInput(txtVDia, FX64_Utility.ForeColor))
                {
                    _modelVDia.Value = txtVDia.Value;
                    // Requires the parent to be a frmContentCenter. When it has an occurrence, the
                    // part feature named "hole" follows VDia: a positive value unsuppresses it if
                    // it is suppressed, and exactly 0 suppresses it. For example, 0 gives
                    // suppressed and 3.5 gives active.
                    if ((Parent as frmContentCenter).Occurrence != null)
                    {
                        Inventor.PartComponentDefinition partCompDef = (Parent as frmContentCenter).Occurrence.Definition as Inventor.PartComponentDefinition;
                        if (txtVDia.Value > 0 && partCompDef.Features["hole"].Suppressed)
                            partCompDef.Features["hole"].Suppressed = false;
                        else if (txtVDia.Value == 0)
                            partCompDef.Features["hole"].Suppressed = true;
                    }
                    // Any exception from the subscribers, or from an empty chain, is swallowed, so
                    // the edit never throws out of the TextChanged event.
                    try
                    {
                        pr(txtVDia);
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void txtClearAperture_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (FX64_Utility.validateNumericInput(txtClearAperture, FX64_Utility.ForeColor))
                {
                    _modelClearAperture.Value = txtClearAperture.Value;
                    try
                    {
                        pr(txtClearAperture);
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void txtFocus_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (FX64_Utility.validateNumericInput(txtFocus, FX64_Utility.ForeColor))
                {
                    _modelFocus.Value = txtFocus.Value;
                    try
                    {
                        pr(txtFocus);
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion
        #region Delegator

        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            add { pr += value; }
            remove { pr -= value; }
        }

        #endregion
        #region MouseUp/MouseDown-Delegates
        /// <summary>
        /// The base class mouse events are hooked only when the control loads, so press and release
        /// tracking starts then.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UserControlMouseUp += FX64_UserControlMouseUp;
            UserControlMouseDown += FX64_UserControlMouseDown;
        }

        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            // Assumes the sender is an FX64_NumericBox.
            currentVal = (sender as FX64_NumericBox).Value;
        }

        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // Notifies only when the value differs between press and release and passes
            // validation. For example, 2 at press and 3 at release notifies, while 2 and 2 does
            // not.
            if (currentVal != (sender as FX64_NumericBox).Value && (sender as FX64_NumericBox).validateNumericInput())
            {
                pr?.Invoke(sender as Control);
            }
        }
        #endregion
        #region Style Methoden

        /// <summary>
        ///     Diese Methode setzt die Kontrollfarben anhand der Einstellungsdatei.
        /// </summary>
        public void SetStyleToControl()
        {
            Color textColor = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle currentStyle = FX64_Utility.BackColorStyle;

 
            ForeColor = textColor;
            if (currentStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                BackColor = FX64_Utility.LightBackground;
            }
            // Only direct children are restyled. The dark or light background image is then chosen
            // and Invalidate repaints.
            foreach (Control ctrl in Controls)
            {
                ctrl.ForeColor = textColor;
                if (currentStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                {
                    ctrl.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    ctrl.BackColor = FX64_Utility.LightBackground;
                }
            }
            if (currentStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackgroundImage = Properties.Resources.Parabola1;
            }
            else
            {
                this.BackgroundImage = Properties.Resources.Parabola_Light;
            }
            Invalidate();
        }

        #endregion
        #region FX_64 IControlParameters
        /// <summary>
        /// Diese Methode setzt alle Parameter auf ihre Defaultwerte und updated die entsprechenden TextBoxen in allen User Controls.
        /// </summary>
        public void ResetToDefault()
        {
            // Restores the constructor defaults in both box and model: VDia 0, CA 2 and Focus 1.
            txtVDia.Value = _modelVDia.Value = 0;
            txtClearAperture.Value = _modelClearAperture.Value = 2;
            txtFocus.Value = _modelFocus.Value = 1;
  
        }
        #endregion
        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout, whose 10000 values the constructor replaces. VDia is created disabled
        /// and allows zero, while CA and Focus require a positive nonzero value.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtClearAperture = new FX64_NumericBox();
            this.txtVDia = new FX64_NumericBox();
            this.lblDimensions = new Label();
            this.txtFocus = new FX64_NumericBox();
            this.SuspendLayout();
            // 
            // txtClearAperture
            // 
            this.txtClearAperture.BackColor = Color.FromArgb(68, 68, 68);
            this.txtClearAperture.BorderStyle = BorderStyle.FixedSingle;
            this.txtClearAperture.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtClearAperture.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtClearAperture.IsInteger = false;
            this.txtClearAperture.Location = new Point(169, 109);
            this.txtClearAperture.Margin = new Padding(2, 3, 2, 3);
            this.txtClearAperture.MaxValue = 0D;
            this.txtClearAperture.MinValue = 0D;
            this.txtClearAperture.Name = "txtClearAperture";
            this.txtClearAperture.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtClearAperture.Precision = 12;
            this.txtClearAperture.Size = new Size(40, 28);
            this.txtClearAperture.StaticColor = false;
            this.txtClearAperture.TabIndex = 3;
            this.txtClearAperture.Text = "10000";
            this.txtClearAperture.TextAlign = HorizontalAlignment.Center;
            this.txtClearAperture.UseMinMaxValue = false;
            this.txtClearAperture.Value = 10000D;
            this.txtClearAperture.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtClearAperture.TextChanged += new EventHandler(this.txtClearAperture_TextChanged);
            // 
            // txtVDia
            // 
            this.txtVDia.BackColor = Color.FromArgb(68, 68, 68);
            this.txtVDia.BorderStyle = BorderStyle.FixedSingle;
            this.txtVDia.Enabled = false;
            this.txtVDia.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtVDia.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtVDia.IsInteger = false;
            this.txtVDia.Location = new Point(286, 164);
            this.txtVDia.Margin = new Padding(2, 3, 2, 3);
            this.txtVDia.MaxValue = 0D;
            this.txtVDia.MinValue = 0D;
            this.txtVDia.Name = "txtVDia";
            this.txtVDia.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtVDia.Precision = 12;
            this.txtVDia.Size = new Size(40, 28);
            this.txtVDia.StaticColor = false;
            this.txtVDia.TabIndex = 2;
            this.txtVDia.Text = "10000";
            this.txtVDia.TextAlign = HorizontalAlignment.Center;
            this.txtVDia.UseMinMaxValue = false;
            this.txtVDia.Value = 10000D;
            this.txtVDia.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            this.txtVDia.TextChanged += new EventHandler(this.txtVDia_TextChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = Color.Transparent;
            this.lblDimensions.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = SystemColors.Control;
            this.lblDimensions.ImeMode = ImeMode.NoControl;
            this.lblDimensions.Location = new Point(181, 4);
            this.lblDimensions.Margin = new Padding(2, 0, 2, 0);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new Size(210, 21);
            this.lblDimensions.TabIndex = 34;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // txtFocus
            // 
            this.txtFocus.BackColor = Color.FromArgb(68, 68, 68);
            this.txtFocus.BorderStyle = BorderStyle.FixedSingle;
            this.txtFocus.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtFocus.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtFocus.IsInteger = false;
            this.txtFocus.Location = new Point(52, 109);
            this.txtFocus.Margin = new Padding(2, 3, 2, 3);
            this.txtFocus.MaxValue = 0D;
            this.txtFocus.MinValue = 0D;
            this.txtFocus.Name = "txtFocus";
            this.txtFocus.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtFocus.Precision = 12;
            this.txtFocus.Size = new Size(40, 28);
            this.txtFocus.StaticColor = false;
            this.txtFocus.TabIndex = 1;
            this.txtFocus.Text = "10000";
            this.txtFocus.TextAlign = HorizontalAlignment.Center;
            this.txtFocus.UseMinMaxValue = false;
            this.txtFocus.Value = 10000D;
            this.txtFocus.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtFocus.TextChanged += new EventHandler(this.txtFocus_TextChanged);
            // 
            // FX64_Parabola
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = Properties.Resources.Parabola1;
            this.BackgroundImageLayout = ImageLayout.None;
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtClearAperture);
            this.Controls.Add(this.txtVDia);
            this.Controls.Add(this.txtFocus);
            this.MaximumSize = new Size(396, 220);
            this.Name = "FX64_Parabola";
            this.Size = new Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
