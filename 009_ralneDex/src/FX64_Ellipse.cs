/*
 * A Windows Forms panel for editing an ellipse mirror: focus, two distances (D1, D2), clear
 * aperture, a hole diameter (VDia) and thickness. Each numeric box writes into a matching
 * FX64_Parameter model. Edits to focus, D1, D2 or the aperture go through Couple, which keeps the
 * aperture and D2 consistent using FX64_EllipseMirror. Accepted edits are reported through
 * ParamsChangedEventHandler. The shared flag bSettingValues marks programmatic writes so that the
 * TextChanged handlers skip them instead of re-entering the coupling logic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ralneDex.FX64_Controls;
using ralneDex.Templates;
using FX64_Tools;
using ralneDex.Symbols;

namespace ralneDex
{
    [Serializable]
    public class FX64_Ellipse : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
    {
        #region Attribute
        /// <summary>
        /// Model defaults; the constructor copies them into the boxes, replacing the designer's
        /// initial values.
        /// </summary>
        FX64_Parameter _modelD1 = new FX64_Parameter("D1", 1.0);
        FX64_Parameter _modelD2 = new FX64_Parameter("D2", 0.25);
        FX64_Parameter _modelVDia = new FX64_Parameter("VDia", 0.25);
        FX64_Parameter _modelCA = new FX64_Parameter("CA", 2.0);
        FX64_Parameter _modelFocus = new FX64_Parameter("F1", 0.25);
        FX64_Parameter _modelThickness = new FX64_Parameter("Thickness", 0.025);
        /// <summary>
        /// Filled in the constructor in a fixed order: D1, D2, VDia, CA, F1, Thickness.
        /// </summary>
        List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();
        /// <summary>
        /// True while code writes to the boxes, so the TextChanged handlers ignore those writes.
        /// </summary>
        private bool _bSettingValues;

        private IContainer components;
        public FX64_NumericBox txtVDia;
        public FX64_NumericBox txtD1;
        public Label lblDimensions;
        public FX64_NumericBox txtFocus;
        public FX64_NumericBox txtThickness;
        private Label lblErrors;
        public FX64_NumericBox txtD2;
        public FX64_NumericBox txtClearAperture;
        #endregion

        #region Properties
        public bool bSettingValues { get => _bSettingValues; set => _bSettingValues = value; }
        #endregion

        #region Konstruktoren
        public FX64_Ellipse()
        {
            // The flag stays set for all of construction, so every value written below bypasses
            // the handlers.
            bSettingValues = true;
            // Must run first, because InitializeLanguage and SetStyleToControl both use the
            // controls it creates.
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

                // The aperture is derived from focus, D1 and D2 and not typed in; with the
                // defaults this is Aperture(0.25, 1.0, 0.25), rounded to 5 decimals.
                _modelCA.Value = Math.Round(FX64_EllipseMirror.Aperture(_modelFocus.Value, _modelD1.Value, _modelD2.Value), 5);

                // Werte in Controls schreiben
                txtD1.Value = _modelD1.Value;
                txtD2.Value = _modelD2.Value;
                txtVDia.Value = _modelVDia.Value;
                txtClearAperture.Value = _modelCA.Value;
                txtFocus.Value = _modelFocus.Value;
                txtThickness.Value = _modelThickness.Value;
                // Clears the designer's placeholder text in the error label.
                lblErrors.Text = "";

            }
            catch (System.Exception ex)
            {
                // A failure here is only logged, so the control is still built, possibly with some
                // boxes unset.
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in FX64_Ellipse > value initialization");
            }
            // From here on, user edits reach the handlers.
            bSettingValues = false;
        }
        #endregion

        #region Events
        private void txtClearAperture_TextChanged(object sender, EventArgs e)
        {
            // don't react on programmatically setting the text
            if (!bSettingValues)
            {
                // check for valid input
                if (FX64_Utility.validateNumericInput(txtClearAperture, FX64_Utility.ForeColor))
                {
                    //Set new value
                    _modelCA.Value = txtClearAperture.Value;

                    // Couple writes either D2 or the aperture back into its box. A false result
                    // means the input was rejected or out of range, so no change is announced.
                    if (!Couple(txtClearAperture))
                        return;

                    try
                    {
                        ParamsChangedEventHandler.Invoke(txtClearAperture);
                    }
                    catch (System.Exception ex)
                    {
                        FX64_Utility.LogException(ex);
                    }
                }
            }
        }

        private void txtFocus_TextChanged(object sender, EventArgs e)
        {
            // Same pattern as the aperture handler: skip programmatic writes, validate, store in
            // the model, couple, then notify.
            if (!bSettingValues)
            {
                if (FX64_Utility.validateNumericInput(txtFocus, FX64_Utility.ForeColor))
                {
                    _modelFocus.Value = txtFocus.Value;
                    if (!Couple(txtFocus))
                        return;

                    try
                    {
                        ParamsChangedEventHandler.Invoke(txtFocus);
                    }
                    catch (System.Exception ex)
                    {
                        FX64_Utility.LogException(ex);
                    }
                }
            }
        }

        private void txtD2_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (FX64_Utility.validateNumericInput(txtD2, FX64_Utility.ForeColor))
                {
                    _modelD2.Value = txtD2.Value;
                    if (!Couple(txtD2))
                        return;

                    try
                    {
                        ParamsChangedEventHandler.Invoke(txtD2);
                    }
                    catch (System.Exception ex)
                    {
                        FX64_Utility.LogException(ex);
                    }
                }
            }
        }

        private void txtD1_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (FX64_Utility.validateNumericInput(txtD1, FX64_Utility.ForeColor))
                {
                    _modelD1.Value = txtD1.Value;
                    if (!Couple(txtD1))
                        return;

                    try
                    {
                        ParamsChangedEventHandler.Invoke(txtD1);
                    }
                    catch (System.Exception ex)
                    {
                        FX64_Utility.LogException(ex);
                    }
                }
            }
        }

        private void txtVDia_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                // check for valid input
                if (FX64_Utility.validateNumericInput(txtVDia, FX64_Utility.ForeColor))
                {
                    //Set new value
                    _modelVDia.Value = txtVDia.Value;
                    // VDia does not take part in the aperture geometry, so Couple is not called
                    // and the change is announced directly.
                    try
                    {
                        ParamsChangedEventHandler.Invoke(txtVDia);
                    }
                    catch (System.Exception ex)
                    {
                        FX64_Utility.LogException(ex);
                    }

                }
            }
        }

        private void txtThickness_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                // check for valid input
                if (FX64_Utility.validateNumericInput(txtThickness, FX64_Utility.ForeColor))
                {
                    //Set new value
                    _modelThickness.Value = txtThickness.Value;
                    // Thickness, like VDia, skips coupling and is announced directly.
                    try
                    {
                        ParamsChangedEventHandler.Invoke(txtThickness);
                    }
                    catch (System.Exception ex)
                    {
                        FX64_Utility.LogException(ex);
                    }

                }
            }
        }

        #endregion

        #region Properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            get
            {
                // The getter first re-reads every box into its model, so callers see what is on
                // screen even if a handler skipped an edit because validation failed.
                _modelVDia.Value = txtVDia.Value;
                _modelD1.Value = txtD1.Value;
                _modelD2.Value = txtD2.Value;
                _modelCA.Value = txtClearAperture.Value;
                _modelThickness.Value = txtThickness.Value;
                _modelFocus.Value = txtFocus.Value;

                return _controlParameters;
            }
            // This replaces only the list; the getter still writes into the six model fields.
            set => _controlParameters = value;
        }
        #endregion

        #region Methoden
        public void SetStyleToControl()
        {
            // Reads the theme once and applies it to the control itself, to each direct child, and
            // finally to the background picture.
            Color ct = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle bs = FX64_Utility.BackColorStyle;

            this.ForeColor = ct;

            switch (bs)
            {
                case FX64_LambdaSpectApplication.eBackColorStyle.DARK:
                    this.BackColor = FX64_Utility.DarkBackground;
                    break;

                case FX64_LambdaSpectApplication.eBackColorStyle.LIGHT:
                // Any style other than DARK falls through to the light palette and picture.
                default:
                    this.BackColor = FX64_Utility.LightBackground;
                    break;
            }

            // Farben der Controls auf diesem UserControl anpassen
            foreach (Control ctrl in Controls)
            {
                ctrl.ForeColor = ct;

                switch (bs)
                {
                    case FX64_LambdaSpectApplication.eBackColorStyle.DARK:
                        ctrl.BackColor = FX64_Utility.DarkBackground;
                        break;

                    case FX64_LambdaSpectApplication.eBackColorStyle.LIGHT:
                    default:
                        ctrl.BackColor = FX64_Utility.LightBackground;
                        break;
                }
            }

            switch (bs)
            {
                case FX64_LambdaSpectApplication.eBackColorStyle.DARK:
                    this.BackgroundImage = (Image)LensPictures.Get("Ellipse");
                    break;

                case FX64_LambdaSpectApplication.eBackColorStyle.LIGHT:
                default:
                    this.BackgroundImage = (Image)LensPictures.Get("Ellipse_Light");
                    break;
            }

            // Invalidate forces a repaint so the new background image appears.
            this.Invalidate();
        }


        public void InitializeLanguage() /* FX64_ILocalizable */
        {
            // German text is hard-coded here, while other languages go through Lang.Tr. Both fill
            // in the short name of the configured length unit.
            if (FX64_Utility.Language == "Deutsch")
            {
                lblDimensions.Text = string.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                lblDimensions.Text = string.Format(Lang.Tr("*Dimensions in {0} / degree"), UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }

        public event ralneDex.Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        /// <summary>
        /// The mouse handlers are attached at load time, after the base control has run its own
        /// OnLoad.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.UserControlMouseUp += FX64_UserControlMouseUp;
            this.UserControlMouseDown += FX64_UserControlMouseDown;
        }

        /// <summary>
        /// Box value captured on mouse-down, compared on mouse-up to detect a change made with the
        /// mouse.
        /// </summary>
        private double currentVal;
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            currentVal = (sender as FX64_NumericBox).Value;
        }

        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            if (currentVal != (sender as FX64_NumericBox).Value)
            {
                if ((sender as FX64_NumericBox).validateNumericInput())
                {
                    // This mirrors the text handlers: VDia and Thickness skip Couple, while the
                    // other boxes notify only if coupling succeeds. The || short-circuits, so
                    // Couple is never run for those two boxes.
                    if (sender == txtVDia || sender == txtThickness || Couple(sender as Control))
                    {
                        ParamsChangedEventHandler?.Invoke(sender as Control);
                    }
                }
            }
        }

        public void ResetToDefault()
        {
            // D2 is passed focus, so the reset gives D2 = 0.25, the same as the field default.
            double focus = 0.25;
            ShowValues(1.0, focus, Math.Round(FX64_EllipseMirror.Aperture(focus, 1.0, 0.25), 5), focus, 0.25, 0.025);
            // txtFocus is given as the sender so that listeners redraw.
            ParamsChangedEventHandler?.Invoke(txtFocus); // redraw
        }

        /// <summary>
        /// Writes both the model and the box under the flag, so no handler or coupling fires. The
        /// finally clears the flag even if a setter throws.
        /// </summary>
        internal void ShowValues(double d1, double d2, double aperture, double focus, double hole, double thickness)
        {
            bSettingValues = true;
            try
            {
                txtD1.Value = _modelD1.Value = d1;
                txtD2.Value = _modelD2.Value = d2;
                txtClearAperture.Value = _modelCA.Value = aperture;
                txtFocus.Value = _modelFocus.Value = focus;
                txtVDia.Value = _modelVDia.Value = hole;
                txtThickness.Value = _modelThickness.Value = thickness;
            }
            finally
            {
                bSettingValues = false;
            }

            // Checks the values against the geometry. If the focus that results differs from the
            // requested one by more than 0.1 %, the label shows it. Example: focus 0.25 allows
            // 0.00025, so a result of 0.2504 (off by 0.0004) is reported. A NaN result fails the >
            // test, so no error is shown.
            double actual = FX64_EllipseMirror.ActualFocus(focus, d1, d2, aperture);
            bool focusOk = !(Math.Abs(actual - focus) > 0.001 * focus);
            lblErrors.Text = focusOk ? ""
                : string.Format(FX64_Utility.T("Brennpunkt bei {0:0.####}", Lang.Tr("Focus at {0:0.####}")), actual);
        }

        /// <summary>
        /// Ellipse: focus is free; the clear aperture (or center distance) follows.
        /// One changed parameter at a time: changing the clear aperture adjusts the
        /// center distance; changing anything else recomputes the clear aperture.
        /// </summary>
        bool Couple(Control changed)
        {
            double f = txtFocus.Value;
            double d1 = txtD1.Value;

            // A focus or D1 of zero or less rejects the edit before any box changes, and leaves
            // the error label as it is.
            if (f <= 0 || d1 <= 0)
                return false;

            // The write-back below would otherwise re-enter the TextChanged handlers.
            bSettingValues = true;
            try
            {
                if (changed == txtClearAperture)
                {
                    // aperture requested: realize it by adjusting the center distance;
                    // if that is not possible, show the valid aperture range.
                    if (!FX64_EllipseMirror.TryCenterDistance(f, d1, txtClearAperture.Value, out double d2))
                    {
                        // When no D2 gives the requested aperture, the valid range is shown and
                        // false is returned. That early return skips the label clear at the end,
                        // so the message stays; the finally still resets the flag.
                        FX64_EllipseMirror.ApertureRange(f, d1, out double min, out double max);
                        lblErrors.Text = string.Format(FX64_Utility.T("Apertur: {0:0.###} bis < {1:0.###}", Lang.Tr("Aperture: {0:0.###} to < {1:0.###}")), min, max);
                        return false;
                    }

                    // Rounded to 5 decimals before being shown, the same precision the aperture
                    // uses everywhere.
                    _modelD2.Value = Math.Round(d2, 5);
                    txtD2.Value = _modelD2.Value;
                }
                else
                {
                    // focus, d1 or d2 changed: the clear aperture follows from the geometry
                    double d2 = txtD2.Value;
                    // For focus, D1 or D2 edits, D2 is kept and the aperture is recomputed from
                    // it. Only one of D2 and the aperture is ever rewritten per call.
                    txtClearAperture.Value = _modelCA.Value = Math.Round(FX64_EllipseMirror.Aperture(f, d1, d2), 5);
                }
            }
            finally
            {
                bSettingValues = false;
            }

            // Reached only on success, clearing any earlier range or focus message.
            lblErrors.Text = "";
            return true;
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, if one was created, before the base
            // class releases the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the six numeric boxes and two labels. D2 and VDia accept zero,
        /// while focus, D1, thickness and aperture must be positive and non-zero. Min and max
        /// limits are turned off. Each box's TextChanged is wired to its handler, and the size is
        /// fixed by MaximumSize.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtVDia = new FX64_NumericBox();
            this.txtD1 = new FX64_NumericBox();
            this.lblDimensions = new Label();
            this.txtFocus = new FX64_NumericBox();
            this.txtThickness = new FX64_NumericBox();
            this.lblErrors = new Label();
            this.txtD2 = new FX64_NumericBox();
            this.txtClearAperture = new FX64_NumericBox();
            this.SuspendLayout();
            // 
            // txtVDia
            // 
            this.txtVDia.BackColor = Color.FromArgb(68, 68, 68);
            this.txtVDia.BorderStyle = BorderStyle.FixedSingle;
            this.txtVDia.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtVDia.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtVDia.IsInteger = false;
            this.txtVDia.Location = new Point(287, 154);
            this.txtVDia.Margin = new Padding(2, 3, 2, 3);
            this.txtVDia.MaxValue = 0D;
            this.txtVDia.MinValue = 0D;
            this.txtVDia.Name = "txtVDia";
            this.txtVDia.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtVDia.Precision = 12;
            this.txtVDia.Size = new Size(40, 28);
            this.txtVDia.StaticColor = false;
            this.txtVDia.TabIndex = 3;
            this.txtVDia.Text = "10000";
            this.txtVDia.TextAlign = HorizontalAlignment.Center;
            this.txtVDia.UseMinMaxValue = false;
            this.txtVDia.Value = 10000D;
            this.txtVDia.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            this.txtVDia.TextChanged += new EventHandler(this.txtVDia_TextChanged);
            // 
            // txtD1
            // 
            this.txtD1.BackColor = Color.FromArgb(68, 68, 68);
            this.txtD1.BorderStyle = BorderStyle.FixedSingle;
            this.txtD1.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtD1.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtD1.IsInteger = false;
            this.txtD1.Location = new Point(88, 5);
            this.txtD1.Margin = new Padding(2, 3, 2, 3);
            this.txtD1.MaxValue = 0D;
            this.txtD1.MinValue = 0D;
            this.txtD1.Name = "txtD1";
            this.txtD1.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtD1.Precision = 12;
            this.txtD1.Size = new Size(40, 28);
            this.txtD1.StaticColor = false;
            this.txtD1.TabIndex = 2;
            this.txtD1.Text = "10000";
            this.txtD1.TextAlign = HorizontalAlignment.Center;
            this.txtD1.UseMinMaxValue = false;
            this.txtD1.Value = 10000D;
            this.txtD1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtD1.TextChanged += new EventHandler(this.txtD1_TextChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = Color.Transparent;
            this.lblDimensions.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = SystemColors.Control;
            this.lblDimensions.ImeMode = ImeMode.NoControl;
            this.lblDimensions.Location = new Point(179, 196);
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
            this.txtFocus.Location = new Point(4, 5);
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
            // txtThickness
            // 
            this.txtThickness.BackColor = Color.FromArgb(68, 68, 68);
            this.txtThickness.BorderStyle = BorderStyle.FixedSingle;
            this.txtThickness.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtThickness.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtThickness.IsInteger = false;
            this.txtThickness.Location = new Point(288, 48);
            this.txtThickness.Margin = new Padding(2, 3, 2, 3);
            this.txtThickness.MaxValue = 0D;
            this.txtThickness.MinValue = 0D;
            this.txtThickness.Name = "txtThickness";
            this.txtThickness.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtThickness.Precision = 12;
            this.txtThickness.Size = new Size(40, 28);
            this.txtThickness.StaticColor = false;
            this.txtThickness.TabIndex = 35;
            this.txtThickness.Text = "10000";
            this.txtThickness.TextAlign = HorizontalAlignment.Center;
            this.txtThickness.UseMinMaxValue = false;
            this.txtThickness.Value = 10000D;
            this.txtThickness.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtThickness.TextChanged += new EventHandler(this.txtThickness_TextChanged);
            // 
            // lblErrors
            // 
            this.lblErrors.AutoSize = true;
            this.lblErrors.BackColor = Color.Transparent;
            this.lblErrors.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblErrors.ForeColor = Color.Red;
            this.lblErrors.ImeMode = ImeMode.NoControl;
            this.lblErrors.Location = new Point(10, 197);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new Size(52, 21);
            this.lblErrors.TabIndex = 42;
            this.lblErrors.Text = "Errors";
            // 
            // txtD2
            // 
            this.txtD2.BackColor = Color.FromArgb(68, 68, 68);
            this.txtD2.BorderStyle = BorderStyle.FixedSingle;
            this.txtD2.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtD2.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtD2.IsInteger = false;
            this.txtD2.Location = new Point(167, 5);
            this.txtD2.Margin = new Padding(2, 3, 2, 3);
            this.txtD2.MaxValue = 0D;
            this.txtD2.MinValue = 0D;
            this.txtD2.Name = "txtD2";
            this.txtD2.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtD2.Precision = 12;
            this.txtD2.Size = new Size(40, 28);
            this.txtD2.StaticColor = false;
            this.txtD2.TabIndex = 43;
            this.txtD2.Text = "10000";
            this.txtD2.TextAlign = HorizontalAlignment.Center;
            this.txtD2.UseMinMaxValue = false;
            this.txtD2.Value = 10000D;
            this.txtD2.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            this.txtD2.TextChanged += new EventHandler(this.txtD2_TextChanged);
            // 
            // txtClearAperture
            // 
            this.txtClearAperture.BackColor = Color.FromArgb(68, 68, 68);
            this.txtClearAperture.BorderStyle = BorderStyle.FixedSingle;
            this.txtClearAperture.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtClearAperture.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtClearAperture.IsInteger = false;
            this.txtClearAperture.Location = new Point(179, 111);
            this.txtClearAperture.Margin = new Padding(2, 3, 2, 3);
            this.txtClearAperture.MaxValue = 0D;
            this.txtClearAperture.MinValue = 0D;
            this.txtClearAperture.Name = "txtClearAperture";
            this.txtClearAperture.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtClearAperture.Precision = 12;
            this.txtClearAperture.Size = new Size(40, 28);
            this.txtClearAperture.StaticColor = false;
            this.txtClearAperture.TabIndex = 44;
            this.txtClearAperture.Text = "10000";
            this.txtClearAperture.TextAlign = HorizontalAlignment.Center;
            this.txtClearAperture.UseMinMaxValue = false;
            this.txtClearAperture.Value = 10000D;
            this.txtClearAperture.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtClearAperture.TextChanged += new EventHandler(this.txtClearAperture_TextChanged);
            // 
            // FX64_Ellipse
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = ralneDex.Properties.Resources.Ellipse;
            this.BackgroundImageLayout = ImageLayout.None;
            this.Controls.Add(this.txtClearAperture);
            this.Controls.Add(this.txtD2);
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.txtThickness);
            this.Controls.Add(this.txtVDia);
            this.Controls.Add(this.txtD1);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.txtFocus);
            this.MaximumSize = new Size(396, 220);
            this.Name = "FX64_Ellipse";
            this.Size = new Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
