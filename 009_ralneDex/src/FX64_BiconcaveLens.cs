/*
 * A user control for editing a biconcave lens's two radii of curvature, its diameter and its
 * distance, each through a numeric box backed by an FX64_Parameter model. When a box's text
 * changes, its handler runs validateNumbers, copies the box value into the matching model and
 * raises ParamsChangedEventHandler with that box. The bSettingValues flag blocks this path while
 * the constructor writes the starting values. ControlParameters copies all four box values into
 * the models before returning the shared list. The mouse handlers raise the same event when a
 * press and release changed a box's value.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.Properties;
using ralneDex.Templates;
using ralneDex.FX64_Controls;

#endregion

namespace ralneDex
{
    [Serializable()]
    public partial class FX64_BiconcaveLens : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
    {
        /// <summary>
        /// While true, the four TextChanged handlers do nothing, so values written by code skip
        /// validation and notification.
        /// </summary>
        public bool bSettingValues { get; set; }
        /// <summary>
        /// Value of the pressed numeric box, saved on mouse down and compared on mouse up.
        /// </summary>
        private double currentVal;

        /// <summary>
        /// These defaults match ResetToDefault. Radii of 3 against a diameter of 2 pass
        /// validateNumbers, since 3 &gt; 2 / 2 = 1.
        /// </summary>
        private FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3);
        private FX64_Parameter _modelRadius2 = new FX64_Parameter("radius2", 3);
        private FX64_Parameter _modelDistance = new FX64_Parameter("distance", 0.5);
        private FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2);
        /// <summary>
        /// The constructor fills this list in the order radius1, radius2, distance, diameter.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        public FX64_BiconcaveLens()
        {
            // Keeps the handlers inactive while the box values are filled in below.
            bSettingValues = true;
            InitializeComponent();
            InitializeLanguage();
            SetStyleToControl();
            try
            {
                this._controlParameters.Add(_modelRadius1);
                this._controlParameters.Add(_modelRadius2);
                this._controlParameters.Add(_modelDistance);
                this._controlParameters.Add(_modelDiameter);

                txtRadius1.Value = _modelRadius1.Value;
                txtRadius2.Value = _modelRadius2.Value;
                txtDiameter.Value = _modelDiameter.Value;
                txtDistance.Value = _modelDistance.Value;

                // Replaces the "Errors" or "Fehler" text that InitializeComponent or
                // InitializeLanguage put there.
                lblErrors.Text = "";
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in FX64_BiconcaveLens > value initialization");
            }
            // Cleared after the catch, so the handlers work even if initialization threw.
            bSettingValues = false;
        }

        /// <summary>
        /// Only the radius and diameter boxes are checked; txtDistance takes no part. With diameter
        /// 2, a radius of 1 fails because 1 &gt; 1 is false, while 1.01 passes. On success all
        /// three boxes get the normal color back, but on failure only lastInput turns red.
        /// </summary>
        public bool validateNumbers(TextBox lastInput)
        {
            if (txtRadius1.ValidNumber && txtRadius2.ValidNumber && txtDiameter.ValidNumber)
            {
                double val1 = txtRadius1.Value;
                double val2 = txtRadius2.Value;
                double diam = txtDiameter.Value;
                if ((val1 > diam / 2) && (val2 > diam / 2))
                {
                    lblErrors.Text = "";
                    txtRadius1.ForeColor = FX64_Utility.ForeColor;
                    txtRadius2.ForeColor = FX64_Utility.ForeColor;
                    txtDiameter.ForeColor = FX64_Utility.ForeColor;
                    return true;
                }

                lblErrors.Text = "the radii of curvature must be at least half the lens diameter!";

                lastInput.ForeColor = Color.Red;
                return false;
            }
            else
            {
                lblErrors.Text = "one of the input values is not a valid number!";
                return false;
            }
        }
        private void txtRadius1_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                // On failure the model keeps its old value and no event is raised.
                if (validateNumbers(sender as TextBox) == false)
                    return;
                _modelRadius1.Value = txtRadius1.Value;
                try
                {
                    // Any exception raised here, including one thrown by a subscriber, is logged
                    // and not rethrown.
                    ParamsChangedEventHandler(this.txtRadius1);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }
        /// <summary>
        /// Same validate, store and notify path as radius 1, for the second radius.
        /// </summary>
        private void txtRadius2_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (validateNumbers(sender as TextBox) == false)
                    return;
                _modelRadius2.Value = txtRadius2.Value;
                try
                {
                    ParamsChangedEventHandler(this.txtRadius2);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }
        /// <summary>
        /// Same path for the diameter, which both radius checks depend on.
        /// </summary>
        private void txtDiameter_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (validateNumbers(sender as TextBox) == false)
                    return;
                _modelDiameter.Value = txtDiameter.Value;
                try
                {
                    ParamsChangedEventHandler(this.txtDiameter);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }
        /// <summary>
        /// Same path for the distance; a distance edit still runs the radius/diameter check.
        /// </summary>
        private void txtDistance_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (validateNumbers(sender as TextBox) == false)
                    return;
                _modelDistance.Value = txtDistance.Value;
                try
                {
                    ParamsChangedEventHandler(this.txtDistance);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }

        #region FX64_IControlParameters

        /// <summary>
        /// Hidden so the designer does not write the list into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            get
            {
                // Values that failed validation never reached the models through TextChanged.
                // Copying them here makes callers see what the boxes show.
                _modelDistance.Value = txtDistance.Value;
                _modelDiameter.Value = txtDiameter.Value;
                _modelRadius1.Value = txtRadius1.Value;
                _modelRadius2.Value = txtRadius2.Value;

                return _controlParameters;
            }
            set
            {
                // Replacing the list does not rebind the four model fields, which the getter still
                // updates.
                _controlParameters = value;
            }
        }
        #endregion

        #region FX64_IPresentationStyle
        /// <summary>
        /// Gives the control and its direct child controls the same colors. A style value of 0
        /// selects the dark background and the "Biconcave" image; any other value selects the light
        /// ones.
        /// </summary>
        public void SetStyleToControl()
        {
            Color cFore = FX64_Utility.ForeColor;
            FX64_FenvoZaApplication.eBackColorStyle iBack = FX64_Utility.BackColorStyle;

            ForeColor = cFore;
            this.BackColor = iBack == 0 ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground;

            foreach (Control ctrl in this.Controls)
            {
                ctrl.ForeColor = cFore;
                ctrl.BackColor = iBack == 0 ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground;
            }

            BackgroundImage = iBack == 0 ? Symbols.LensPictures.Get("Biconcave") : Symbols.LensPictures.Get("Biconcave_Light");

            Invalidate();
        }
        #endregion

        #region FX64_ILocalizable
        public void InitializeLanguage()
        {
            // Without an application object, the designer texts are left as they are.
            if (FX64_Utility.FenvoZaApplication == null) return;

            if (FX64_Utility.Language == "Deutsch")
            {
                // The German branch uses fixed strings; other languages pass the label text
                // through Lang.Tr.
                this.lblErrors.Text = "Fehler";
                this.lblDimensions.Text = string.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.FenvoZaApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                lblDimensions.Text = string.Format(Lang.Tr("*Dimensions in {0} / degree"), UnitsOfMeasure.ToShortString(FX64_Utility.FenvoZaApplication.GeneralSettings.LengthUnit));
            }
        }
        #endregion

        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Subscribed at load rather than in the constructor.
            this.UserControlMouseUp += new FX64_UserControlMouseEvents.FX64_UserControlMouseUpEventHandler(this.FX64_UserControlMouseUp);
            this.UserControlMouseDown += new FX64_UserControlMouseEvents.FX64_UserControlMouseDownEventHandler(this.FX64_UserControlMouseDown);
        }
        void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            // The sender is taken to be a numeric box.
            currentVal = (sender as FX64_NumericBox).Value;
        }
        void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // The event fires only if the value moved since mouse down and the box accepts its own
            // input. The null-conditional call means there is no exception when nobody is
            // subscribed.
            if (currentVal != (sender as FX64_NumericBox).Value)
            {
                if ((sender as FX64_NumericBox).validateNumericInput())
                {
                    ParamsChangedEventHandler?.Invoke(sender as Control);
                }
            }
        }

        /// <summary>
        /// bSettingValues stays false here, so any TextChanged these writes raise goes through
        /// validation and notification. Radii are written before the diameter.
        /// </summary>
        public void ResetToDefault()
        {
            txtRadius1.Value = _modelRadius1.Value = 3;
            txtRadius2.Value = _modelRadius2.Value = 3;
            txtDiameter.Value = _modelDiameter.Value = 2;
            txtDistance.Value = _modelDistance.Value = 0.5;
        }
    }
}
