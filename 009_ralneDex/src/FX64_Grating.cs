/*
 * A WinForms control that edits a grating's width and height as two FX64_Parameter objects, both
 * starting at 2.0 and exposed as a list through ControlParameters. Edits reach the parameters in
 * two ways: a TextChanged handler copies the box value into its parameter and raises
 * ParamsChangedEventHandler, and a mouse-up raises the event when the box value differs from the
 * one recorded at mouse-down. While bSettingValues is true the TextChanged handlers do nothing,
 * which keeps programmatic value changes from firing the event. SetStyleToControl picks colours
 * and the background image from the application's back-colour style.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ralneDex.FX64_Controls;
using ralneDex.Templates;

namespace ralneDex
{
    [Serializable()]
    public partial class FX64_Grating : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle
    {
        /// <summary>
        /// When true, both TextChanged handlers skip their work.
        /// </summary>
        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }
        bool _bSettingValues = false;

        /// <summary>
        /// Box value recorded at mouse-down, compared at mouse-up to detect a change.
        /// </summary>
        private double currentVal;

        FX64_Parameter _modelWidth = new FX64_Parameter("width", 2.0);
        FX64_Parameter _modelHeight = new FX64_Parameter("height", 2.0);

        /// <summary>
        /// Holds _modelWidth then _modelHeight, filled in the constructor.
        /// </summary>
        List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        public FX64_Grating()
        {
            // Raised before InitializeComponent so that the Value assignments below, which fire
            // TextChanged, neither overwrite the models nor raise the event.
            bSettingValues = true;
            InitializeComponent();
            InitializeLanguage();
            // Runs after InitializeComponent because it restyles the child controls already in
            // Controls and replaces the designer's background image.
            SetStyleToControl();
            try
            {
                _controlParameters.Add(_modelWidth);
                _controlParameters.Add(_modelHeight);

                // Overwrites the designer's value of 100 with the model's 2.0.
                txtWidth.Value = _modelWidth.Value;
                txtHeight.Value = _modelHeight.Value;
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e);
                FX64_Utility.Log("Exception in FX64_Grating > value initialization");
            }
            bSettingValues = false;
        }

        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                lblDimensions.Text = string.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.FenvoZaApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                // The unit's short string fills {0}, so a unit shown as mm yields "*Dimensions in
                // mm / degree" before translation by Lang.Tr.
                lblDimensions.Text = string.Format(Lang.Tr("*Dimensions in {0} / degree"), UnitsOfMeasure.ToShortString(FX64_Utility.FenvoZaApplication.GeneralSettings.LengthUnit));
            }
        }

        private void txtWidth_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                // The model is updated and the event raised only when the box text passes numeric
                // validation.
                if (FX64_Utility.validateNumericInput(txtWidth, FX64_Utility.ForeColor))
                {
                    _modelWidth.Value = txtWidth.Value;
                    try
                    {
                        // An exception from this call is logged and not rethrown, so typing in the
                        // box carries on.
                        ParamsChangedEventHandler(txtWidth);
                    }
                    catch (Exception ex)
                    {
                        FX64_Utility.LogException(ex);
                    }
                }
            }
        }

        private void txtHeight_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                _modelHeight.Value = txtHeight.Value;
                try
                {
                    ParamsChangedEventHandler(txtHeight);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }

        #region Implementation of FX64_IControlParameters
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            get
            {
                // Copies the current box values into the two model fields before returning, so
                // callers see what is typed even if a TextChanged update was skipped; these fields
                // are the list's entries only until the setter replaces the list.
                _modelHeight.Value = txtHeight.Value;
                _modelWidth.Value = txtWidth.Value;
                return _controlParameters;
            }
            set
            {
                _controlParameters = value;
            }
        }
        #endregion

        #region Implementation of FX64_IPresentationStyle
        public void SetStyleToControl()
        {
            switch (FX64_Utility.BackColorStyle)
            {
                case FX64_FenvoZaApplication.eBackColorStyle.Dark:
                    ForeColor = FX64_Utility.ForeColor;
                    BackColor = FX64_Utility.DarkBackground;

                    foreach (Control cntrl in Controls)
                    {
                        cntrl.ForeColor = FX64_Utility.ForeColor;
                        cntrl.BackColor = FX64_Utility.DarkBackground;
                    }
                    BackgroundImage = Symbols.LensPictures.Get("Grating_Dark");
                    break;
                default:
                    ForeColor = FX64_Utility.ForeColor;
                    BackColor = FX64_Utility.LightBackground;

                    foreach (Control cntrl in Controls)
                    {
                        cntrl.ForeColor = FX64_Utility.ForeColor;
                        cntrl.BackColor = FX64_Utility.LightBackground;
                    }
                    BackgroundImage = Symbols.LensPictures.Get("Grating_Light");
                    break;
            }
            // Forces a repaint so the new colours and image show at once.
            Invalidate();
        }
        #endregion

        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.UserControlMouseUp += new FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            this.UserControlMouseDown += new FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
        }
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            currentVal = (sender as FX64_NumericBox).Value;
        }
        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // Fires only when the value changed between mouse-down and mouse-up and the box's own
            // validation passes; the null check lets this run with no subscriber.
            if (currentVal != (sender as FX64_NumericBox).Value)
                if ((sender as FX64_NumericBox).validateNumericInput())
                {
                    ParamsChangedEventHandler?.Invoke((Control)sender);
                }
        }

        public void ResetToDefault()
        {
            // bSettingValues stays false here, so if the box text changes the TextChanged handlers
            // run and may raise ParamsChangedEventHandler.
            txtWidth.Value = _modelWidth.Value = 2.0;
            txtHeight.Value = _modelHeight.Value = 2.0;
        }
    }
}
