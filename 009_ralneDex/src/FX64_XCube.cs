/*
 * Shows two numeric boxes for edge length and height over a themed background image, and mirrors
 * them into two named parameters. The constructor builds the layout, localizes the label, applies
 * the colour style, registers both parameters in one list and pushes their start values into the
 * boxes. A valid text edit copies the box value into its parameter and raises
 * ParamsChangedEventHandler. A mouse release raises it again when the box value differs from the
 * one captured at mouse down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.Properties;
using ralneDex.FX64_Controls;
using ralneDex.Templates;
using System.ComponentModel;

namespace ralneDex
{
    [Serializable()]
    public partial class FX64_XCube : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
    {
        #region Members
        /// <summary>
        /// While true, both text-change handlers skip copying and raising the event, so callers can
        /// fill the boxes without triggering change notifications.
        /// </summary>
        private bool _bSettingValues;

        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }

        /// <summary>
        /// Both parameters start at 2.0, the same value ResetToDefault restores.
        /// </summary>
        private FX64_Parameter _modelEdgeLength = new FX64_Parameter("edgelength", 2.0);

        private FX64_Parameter _modelHeight = new FX64_Parameter("height",  2.0);

        /// <summary>
        /// Holds edge length first, then height, as the constructor adds them.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        #endregion

        #region .ctor

        public FX64_XCube()
        {
            InitializeComponent();
            InitializeLanguage();
            SetStyleToControl();

            // No one can have subscribed to ParamsChangedEventHandler yet, so the value
            // assignments below raise no notifications. On an exception the error is logged and
            // the boxes keep their designer text.
            try
            {
                _controlParameters.Add(_modelEdgeLength);
                _controlParameters.Add(_modelHeight);

                txtEdgeLength.Value = _modelEdgeLength.Value;
                txtHeight.Value = _modelHeight.Value;
            }
            catch(Exception ex)
            {
                FX64_Utility.LogException(ex, ".ctor");
                FX64_Utility.Log("Exception in FX64_XCube > value initialization");
            }
        }

        #endregion

        #region Events

        private void txtHeight_TextChanged(object sender, EventArgs e)
        {
            // Only valid input reaches the parameter, so invalid text leaves _modelHeight at its
            // last good value.
            if (bSettingValues == false && FX64_Utility.validateNumericInput(txtHeight, FX64_Utility.ForeColor))
            {
                _modelHeight.Value = txtHeight.Value;

                // Subscriber exceptions are logged rather than propagated, so a failing listener
                // does not break typing in the box.
                try { ParamsChangedEventHandler?.Invoke(txtHeight); }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }
        }

        private void txtEdgeLength_TextChanged(object sender, EventArgs e)
        {
            if (bSettingValues == false && FX64_Utility.validateNumericInput(txtEdgeLength, FX64_Utility.ForeColor))
            {
                _modelEdgeLength.Value = txtEdgeLength.Value;
                try { ParamsChangedEventHandler?.Invoke(txtEdgeLength); }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }
        }

        #endregion

        #region Public Methods

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            get
            {
                // Refreshes both parameters from the boxes before returning, so readers see
                // current values even for edits made while bSettingValues was set.
                _modelHeight.Value = txtHeight.Value;
                _modelEdgeLength.Value = txtEdgeLength.Value;

                return _controlParameters;
            }
            set
            {
                _controlParameters = value;
            }
        }

        public void SetStyleToControl()
        {
            Color col = FX64_Utility.ForeColor;
            var backColorStyle = FX64_Utility.BackColorStyle;

            this.ForeColor = col;
            // Dark style uses the dark background, and every other style falls back to the light
            // one.
            if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                this.BackColor = FX64_Utility.DarkBackground;

            else
                this.BackColor = FX64_Utility.LightBackground;

            foreach (Control c in Controls)
            {
                c.ForeColor = col;
                if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                    c.BackColor = FX64_Utility.DarkBackground;

                else
                    c.BackColor = FX64_Utility.LightBackground;
            }

            // Replaces the designer's resource image with the picture matching the style, keyed
            // "XCube" or "XCube_Light".
            if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                this.BackgroundImage = Symbols.LensPictures.Get("XCube");
            else
                this.BackgroundImage = Symbols.LensPictures.Get("XCube_Light");

            Invalidate();
        }

        public void InitializeLanguage()
        {
            // German gets a fixed text. Every other language goes through Lang.Tr, and the current
            // length unit's short name fills {0}.
            if (FX64_Utility.Language == "Deutsch")
            {
                lblDimensions.Text = String.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                lblDimensions.Text = String.Format(Lang.Tr("*Dimensions in {0} / degree"), UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }

        #endregion

        #region events
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.UserControlMouseUp += new FX64_UserControlMouseUpEventHandler(this.FX64_UserControlMouseUp);
            this.UserControlMouseDown += new FX64_UserControlMouseDownEventHandler(this.FX64_UserControlMouseDown);
        }

        /// <summary>
        /// Value captured at mouse down and compared at mouse up. If a box holds 2 when pressed and
        /// 3 when released, 3 ≠ 2, and if validation passes the event is raised with that box as
        /// sender.
        /// </summary>
        private double currentVal = 0;
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            currentVal = (sender as FX64_NumericBox).Value;
        }
        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            if (currentVal != (sender as FX64_NumericBox).Value && (sender as FX64_NumericBox).validateNumericInput())
            {
                ParamsChangedEventHandler?.Invoke(sender as Control);
            }
        }

        #endregion

        public void ResetToDefault()
        {
            // The chained assignment sets the parameter to 2 first and then gives the box that
            // same value.
            txtEdgeLength.Value = _modelEdgeLength.Value = 2;
            txtHeight.Value = _modelHeight.Value = 2;
        }
    }
}
