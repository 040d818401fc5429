/*
 * Edits two numeric parameters, depth and edge, in numeric boxes laid out from the control's
 * resources over a background image that depends on the style. A text change copies the box value
 * into its FX64_Parameter and passes the box to the subscribers of ParamsChangedEventHandler. A
 * mouse press and release pair notifies only when the value changed and is valid.
 * ControlParameters syncs both parameters from the boxes before handing out the list, and
 * ResetToDefault returns both to 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.FX64_Controls;
using ralneDex.Templates;

namespace ralneDex
{
    [Serializable]
    public class FX64_Pentaprism : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
    {
        #region Instance Variables

        /// <summary>
        /// Subscriber chain. The text handlers call it inside try/catch, so an exception from a
        /// subscriber or from an empty chain is swallowed.
        /// </summary>
        private FX64_Template_ParamsChangedEventHandler pu;

        /// <summary>
        /// Both default to 1. The same objects are added to _controlParameters, so their Value is
        /// what consumers of the list read.
        /// </summary>
        private FX64_Parameter _modelDepth = new FX64_Parameter("depth", 1);
        private FX64_Parameter _modelEdge = new FX64_Parameter("edge", 1);

        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        /// <summary>
        /// Box value saved on mouse down and compared on mouse up.
        /// </summary>
        private double currentVal;

        public FX64_NumericBox txtDepth;
        public FX64_NumericBox txtEdge;
        public Label lblDimensions;

        private IContainer components = null;

        /// <summary>
        /// The TextChanged handlers skip all work while this is true. The constructor does not set
        /// it, so the value writes there pass through the handlers.
        /// </summary>
        public bool bSettingValues { get; set; } = false;
        #endregion

        #region GetSetMethoden
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            get
            {
                // Refreshes both model parameters from the boxes so the returned list matches what
                // is displayed.
                _modelDepth.Value = txtDepth.Value;
                _modelEdge.Value = txtEdge.Value;
                return _controlParameters;
            }
            set { _controlParameters = value; }
        }
        #endregion
        #region Konstruktoren und Initialisierungsfunktionen
        /// <summary>
        /// Constructor initialisiert die Textfelder mit Defaultwerten und fügt die Parameter zur Parameterliste hinzu.
        /// </summary>
        public FX64_Pentaprism()
        {
            // Must run first: InitializeLanguage writes lblDimensions and SetStyleToControl walks
            // the child controls, both of which this creates.
            InitializeComponent();
            InitializeLanguage();
            SetStyleToControl();
            try
            {
                _controlParameters.Add(_modelDepth);
                _controlParameters.Add(_modelEdge);

                // Replaces the designer placeholder of 10000 with the default of 1; exceptions
                // here are logged, not rethrown.
                txtDepth.Value = _modelDepth.Value;
                txtEdge.Value = _modelEdge.Value;
            }
            catch
            {
                FX64_Utility.Log("Exception in FX64_Pentaprism > value initialization");
            }
        }
        #endregion
        #region Wertänderungen in FX64_NumericBox - Handling

        private void txtDepth_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                // The box value is copied and announced with no validation check here, whereas the
                // mouse-up path checks validity first.
                _modelDepth.Value = txtDepth.Value;
                try
                {
                    pu(txtDepth);
                }
                catch
                {
                }
            }
        }
        private void txtEdge_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                _modelEdge.Value = txtEdge.Value;
                try
                {
                    pu(txtEdge);
                }
                catch
                {
                }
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
            // Only direct children are restyled. The dark or light background image follows, then
            // Invalidate repaints.
            foreach (Control ctrl in this.Controls)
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
                this.BackgroundImage = Properties.Resources.PentPrism_Dim3;
            }
            else
            {
                this.BackgroundImage = Properties.Resources.PentPrism_Dim3_Light;
            }
            this.Invalidate();
        }
        #endregion
        #region FX_64 ILocalizable
        /// <summary>
        ///     Die Labels im User Control werden anhand der Spracheinstellung initialisiert.
        /// </summary>
        public void InitializeLanguage()
        {
            // Any language other than "Deutsch" gets the English text; the unit comes from the
            // general length setting.
            if (FX64_Utility.Language == "Deutsch")
            {
                lblDimensions.Text = string.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                lblDimensions.Text = string.Format("*Dimensions in {0} / degree", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }
        #endregion
        #region FX64 IDelagator
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            add { pu += value; }
            remove { pu -= value; }
        }
        #endregion
        #region MouseUp/MouseDown-Delegates
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Press and release tracking is hooked when the control loads rather than in the
            // constructor.
            UserControlMouseUp += FX64_UserControlMouseUp;
            UserControlMouseDown += FX64_UserControlMouseDown;
        }

        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            currentVal = (sender as FX64_NumericBox).Value;
        }

        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // Assumes the sender is an FX64_NumericBox. Notifies only when the value differs from
            // the one saved at mouse down and is valid; for example, 1 then 1.5 notifies.
            if (currentVal != (sender as FX64_NumericBox).Value && (sender as FX64_NumericBox).validateNumericInput())
            {
                pu?.Invoke(sender as Control);
            }
        }
        #endregion
        #region FX_64 IControlParameters
        /// <summary>
        /// Diese Methode setzt alle Parameter auf ihre Defaultwerte und updated die entsprechenden TextBoxen in allen User Controls.
        /// </summary>
        public void ResetToDefault()
        {
            // Writes the default of 1 to both box and model.
            txtDepth.Value = _modelDepth.Value = 1;
            txtEdge.Value = _modelEdge.Value = 1;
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
        /// Designer layout: size, position and label text come from the resource file through
        /// ApplyResources, and both boxes require positive nonzero values.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FX64_Pentaprism));
            this.lblDimensions = new Label();
            this.txtDepth = new FX64_NumericBox();
            this.txtEdge = new FX64_NumericBox();
            this.SuspendLayout();
            // 
            // lblDimensions
            // 
            resources.ApplyResources(this.lblDimensions, "lblDimensions");
            this.lblDimensions.BackColor = Color.Transparent;
            this.lblDimensions.ForeColor = SystemColors.Control;
            this.lblDimensions.Name = "lblDimensions";
            // 
            // txtDepth
            // 
            this.txtDepth.BackColor = Color.FromArgb(68, 68, 68);
            this.txtDepth.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtDepth, "txtDepth");
            this.txtDepth.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtDepth.IsInteger = false;
            this.txtDepth.MaxValue = 0D;
            this.txtDepth.MinValue = 0D;
            this.txtDepth.Name = "txtDepth";
            this.txtDepth.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtDepth.Precision = 12;
            this.txtDepth.StaticColor = false;
            this.txtDepth.UseMinMaxValue = false;
            this.txtDepth.Value = 10000D;
            this.txtDepth.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtDepth.TextChanged += new EventHandler(this.txtDepth_TextChanged);
            // 
            // txtEdge
            // 
            this.txtEdge.BackColor = Color.FromArgb(68, 68, 68);
            this.txtEdge.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtEdge, "txtEdge");
            this.txtEdge.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtEdge.IsInteger = false;
            this.txtEdge.MaxValue = 0D;
            this.txtEdge.MinValue = 0D;
            this.txtEdge.Name = "txtEdge";
            this.txtEdge.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtEdge.Precision = 12;
            this.txtEdge.StaticColor = false;
            this.txtEdge.UseMinMaxValue = false;
            this.txtEdge.Value = 10000D;
            this.txtEdge.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtEdge.TextChanged += new EventHandler(this.txtEdge_TextChanged);
            // 
            // FX64_Pentaprism
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtDepth);
            this.Controls.Add(this.txtEdge);
            this.DoubleBuffered = true;
            this.Name = "FX64_Pentaprism";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
