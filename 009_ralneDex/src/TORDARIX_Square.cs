/*
 * Edits three lengths (depth, width and height) through three numeric boxes and keeps them in step
 * with three named parameters that start at 0.25, 2 and 2. A typed edit flows from a box's
 * TextChanged into its parameter and then out through the ControlValueChanged delegate, which
 * callers reach through the ParamsChangedEventHandler event. A mouse-up on a box whose value
 * changed since mouse-down also notifies. The bSettingValues flag must be true while code fills
 * the boxes itself, or those writes are treated as user edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using ralneDex.Properties;
using ralneDex.Templates;
using ralneDex.TORDARIX_Controls;

namespace ralneDex
{
    [Serializable()]
    public partial class TORDARIX_Square : TORDARIX_Controls.TORDARIX_UserControlMouseEvents, TORDARIX_IControlParameters, TORDARIX_IPresentationStyle, TORDARIX_ILocalizable
    {
        /// <summary>
        /// Backing delegate for ParamsChangedEventHandler; it stays null until someone subscribes
        /// and is called with the box that changed.
        /// </summary>
        private TORDARIX_Template_ParamsChangedEventHandler ControlValueChanged;
        /// <summary>
        /// ResetToDefault restores these same three defaults.
        /// </summary>
        TORDARIX_Parameter _modelDepth = new TORDARIX_Parameter("depth", 0.25);
        TORDARIX_Parameter _modelWidth = new TORDARIX_Parameter("width", 2);
        TORDARIX_Parameter _modelHeight = new TORDARIX_Parameter("height", 2);
        /// <summary>
        /// Box value captured on mouse-down and compared on mouse-up to decide whether to notify.
        /// </summary>
        private double currentVal;

        /// <summary>
        /// Filled in the constructor in the order depth, width, height, so ControlParameters
        /// returns them in that order.
        /// </summary>
        List<TORDARIX_Parameter> _controlParameters = new List<TORDARIX_Parameter>();

        /// <summary>
        /// While true, the three TextChanged handlers neither update parameters nor notify.
        /// </summary>
        private bool _bSettingValues = false;
        public bool bSettingValues 
        {
            get
            {
                return this._bSettingValues;
            }
            set
            {
                this._bSettingValues = value;
            }
        }

        public TORDARIX_Square()
        {
            // Set before InitializeComponent so that the designer's assignments and the model
            // values written below never reach the handlers.
            this.bSettingValues = true;

            InitializeComponent();

            this.InitializeLanguage();
            this.SetStyleToControl();

            try
            {
                this._controlParameters.Add(this._modelDepth);
                this._controlParameters.Add(this._modelWidth);
                this._controlParameters.Add(this._modelHeight);

                // Replaces the designer defaults (value 10000, text "100.00") with the model
                // defaults, so the width box ends at 2.
                this.txtWidth.Value = this._modelWidth.Value;
                this.txtHeight.Value = this._modelHeight.Value;
                this.txtDepth.Value = this._modelDepth.Value;
            }
            catch
            {
                // A failure is only logged; construction goes on and the flag is still cleared.
                TORDARIX_Utility.Log("Exception in TORDARIX_Square > value initialization");
            }

            this.bSettingValues = false;
        }

        private void txtDepth_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues)
            {
                // The parameter is updated before notifying, so a subscriber that reads it sees
                // the new value.
                this._modelDepth.Value = this.txtDepth.Value;

                try
                {
                    // Exceptions from the call are discarded, including the one thrown when no
                    // handler is attached.
                    this.ControlValueChanged(this.txtDepth);
                }
                catch
                {
                }
            }
        }

        private void txtWidth_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues)
            {
                this._modelWidth.Value = this.txtWidth.Value;

                try
                {
                    this.ControlValueChanged(this.txtWidth);
                }
                catch
                {
                }
            }
        }

        private void txtHeight_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues)
            {
                this._modelHeight.Value = this.txtHeight.Value;

                try
                {
                    this.ControlValueChanged(this.txtHeight);
                }
                catch
                {
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<TORDARIX_Parameter> ControlParameters
        {
            get
            {
                // Boxes are copied into the parameters first, so the list matches the screen even
                // after writes made while bSettingValues was true.
                this._modelDepth.Value = this.txtDepth.Value;
                this._modelHeight.Value = this.txtHeight.Value;
                this._modelWidth.Value = this.txtWidth.Value;

                return this._controlParameters;
            }

            set
            {
                // Replaces only the list; the three model fields keep their own objects, and the
                // handlers and getter go on updating those.
                this._controlParameters = value;
            }
        }

        #region TORDARIX_IPresentationStyle impl

        public void SetStyleToControl()
        {
            // Colors are read from shared utility settings, so calling this again after they
            // change restyles the control.
            Color foreColor = TORDARIX_Utility.ForeColor;
            TORDARIX_LambdaSpectApplication.eBackColorStyle eStyle = TORDARIX_Utility.BackColorStyle;

            this.ForeColor = foreColor;

            if (eStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                this.BackColor = TORDARIX_Utility.DarkBackground;
            else
                this.BackColor = TORDARIX_Utility.LightBackground;

            // Only direct children are restyled, which here are the three boxes and the label.
            foreach (Control c in this.Controls)
            {
                c.ForeColor = foreColor;

                if (eStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                    c.BackColor = TORDARIX_Utility.DarkBackground;
                else
                    c.BackColor = TORDARIX_Utility.LightBackground;
            }

            if (eStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackgroundImage = Properties.Resources.Mirror_White;
            }
            else
            {
                this.BackgroundImage = Properties.Resources.Absorber_Light;
            }

            this.Invalidate();
        }

        #endregion

        #region TORDARIX_ILocalizable impl

        public void InitializeLanguage()
        {
            // Only "Deutsch" selects German text; any other language gets English. With a unit
            // whose short string is "mm", the label reads "*Dimensions in mm / degree".
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                this.lblDimensions.Text = string.Format("*Maße in {0} / Grad",
                   UnitsOfMeasure.ToShortString(TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                this.lblDimensions.Text = string.Format("*Dimensions in {0} / degree",
                    UnitsOfMeasure.ToShortString(TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }

        #endregion
        public event TORDARIX_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            // Lock-free add: read the delegate, combine, and retry if CompareExchange finds
            // another thread replaced it in between, so no concurrent subscription is lost.
            add
            {
                TORDARIX_Template_ParamsChangedEventHandler old;
                TORDARIX_Template_ParamsChangedEventHandler comb;
                do
                {
                    old = this.ControlValueChanged;
                    comb = (TORDARIX_Template_ParamsChangedEventHandler)System.Delegate.Combine(old, value);
                }

                while (old != System.Threading.Interlocked.CompareExchange(ref this.ControlValueChanged, comb, old));
            }

            remove
            {
                TORDARIX_Template_ParamsChangedEventHandler old;
                TORDARIX_Template_ParamsChangedEventHandler comb;
                do
                {
                    old = this.ControlValueChanged;
                    // Removing a handler that was never added leaves the delegate unchanged.
                    comb = (TORDARIX_Template_ParamsChangedEventHandler)System.Delegate.Remove(old, value);
                } while (old != System.Threading.Interlocked.CompareExchange(ref this.ControlValueChanged, comb, old));
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.UserControlMouseUp += TORDARIX_UserControlMouseUp;
            this.UserControlMouseDown += TORDARIX_UserControlMouseDown;
        }

        void TORDARIX_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            // The sender must be a TORDARIX_NumericBox; any other sender makes this cast throw.
            this.currentVal = ((TORDARIX_NumericBox)sender).Value;
        }

        void TORDARIX_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // Notifies only when the value moved and the box validates; a box going from 2 to 3
            // notifies, while one staying at 2 does not.
            if (this.currentVal != ((TORDARIX_NumericBox)sender).Value)
            {
                if (((TORDARIX_NumericBox)sender).validateNumericInput())
                {
                    // Unlike the TextChanged handlers this call checks for a subscriber instead of
                    // catching the failure.
                    TORDARIX_Template_ParamsChangedEventHandler handler = this.ControlValueChanged;
                    if (handler != null)
                        handler((Control)sender);
                }
            }
        }

        public void ResetToDefault()
        {
            // Each chained assignment sets the parameter, then the box, to the same number.
            // bSettingValues stays false here, so any TextChanged the boxes raise runs the
            // handlers and notifies subscribers.
            this.txtWidth.Value = this._modelWidth.Value = 2;
            this.txtHeight.Value = this._modelHeight.Value = 2;
            this.txtDepth.Value = this._modelDepth.Value = 0.25;
        }
    }
}
