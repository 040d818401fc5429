/*
 * A WinForms user control that edits a width and a height, each kept in an FX64_Parameter that
 * starts at 2.0 and shown in a numeric box over a themed background image. The constructor builds
 * the child controls, applies the colour theme, registers both parameters and copies their values
 * into the boxes while bSettingValues is set. After setup, text edits copy box values into the
 * parameters and call the ParamsChanged handlers held in pi. A mouse press and release raises the
 * same event only when the value changed. ControlParameters re-reads both boxes before returning
 * the list.
 */
#region Using directives

using ralneDex.FX64_Controls;
using ralneDex.Templates;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace ralneDex
{
    [Serializable]
    public class FX64_Grating : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle
    {
        #region Private Members

        /// <summary>
        /// Model values for the two boxes; ResetToDefault restores both to the same 2.0.
        /// </summary>
        private FX64_Parameter _modelWidth = new FX64_Parameter("width", 2.0);
        private FX64_Parameter _modelHeight = new FX64_Parameter("height", 2.0);

        /// <summary>
        /// Holds width then height; if the setter replaces the list, the getter still refreshes
        /// _modelWidth and _modelHeight, not the entries of the new list.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        private bool _bSettingValues = false;

        /// <summary>
        /// Backing delegate for ParamsChangedEventHandler, null while nothing is attached.
        /// </summary>
        private FX64_Template_ParamsChangedEventHandler pi = null;

        private IContainer components = null;

        #endregion Private Members

        #region Public Members

        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }
        #endregion Public Members

        #region Public Methods

        public FX64_Grating()
        {
			// Set before anything else and cleared at the end, so the Value assignments below,
			// which reach the TextChanged handlers, neither write into the parameters nor invoke
			// pi.
			bSettingValues = true;

			InitializeComponent();
            // Runs after InitializeComponent so the theme colours replace the designer's fixed
            // greys.
            this.SetStyleToControl();

            try
            {
                _controlParameters.Add(_modelWidth);
                _controlParameters.Add(_modelHeight);

                // Update form level controls from model data
                txtWidth.Value = _modelWidth.Value;
                txtHeight.Value = _modelHeight.Value;
            }
            catch
            {
                FX64_Utility.Log("Exception in FX64_Grating > value initialization");
            }

            bSettingValues = false;
        }
		#region Language

		/// <summary>
		/// Rebuilds the dimension label with the current length unit; only the exact string
		/// "Deutsch" picks the German text, any other language gets English.
		/// </summary>
		public void InitializeLanguage()
		{
			if (FX64_Utility.Language == "Deutsch")
			{
				lblDimensions.Text = String.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
			}
			else
			{
				lblDimensions.Text = String.Format("*Dimensions in {0} / degree", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
			}
		}
		#endregion

		#region Control Event Handlers
		/// <summary>
		/// Copies the box into the width parameter only outside setup and only when the input
		/// validates. It then calls pi; with no handler, pi is null and the empty catch swallows
		/// the resulting exception, along with any exception a handler throws.
		/// </summary>
		private void txtWidth_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues)
            {
                if (FX64_Utility.validateNumericInput(txtWidth, FX64_Utility.ForeColor))
                {
                    _modelWidth.Value = txtWidth.Value;

                    try
                    {
                        pi(this.txtWidth);
                    }
                    catch
                    {
                        //  no event attached
                    }
                }
            }
        }
        /// <summary>
        /// Same path as the width handler, but it has no validateNumericInput call before copying.
        /// </summary>
        private void txtHeight_TextChanged(object sender, EventArgs e)
        {
            if (!this.bSettingValues)
            {
                _modelHeight.Value = txtHeight.Value;

                try
                {
                    pi(this.txtHeight);
                }
                catch
                {
                    //  no event attached
                }
            }
        }
#endregion Control Event Handlers

#endregion Public Methods

#region Public Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            // Syncing here means callers get the values on screen even if the TextChanged handlers
            // skipped them, for example during setup.
            get
            {
                _modelHeight.Value = txtHeight.Value;
                _modelWidth.Value = txtWidth.Value;

                return (_controlParameters);
            }

            set
            {
                _controlParameters = value;
            }
        }

        #endregion

        #region Public Methods - FX64 Interface


        /// <summary>
        /// Applies the foreground and light or dark background to the control and to each direct
        /// child only; nested children keep their colours.
        /// </summary>
        public void SetStyleToControl()
        {
            Color c1 = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle BackColorStyle = FX64_Utility.BackColorStyle;
            //  user control component properties
            this.ForeColor = c1;
            if (BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                this.BackColor = FX64_Utility.DarkBackground;
            else
                this.BackColor = FX64_Utility.LightBackground;

            //  all control components
            foreach (Control c2 in Controls)
            {
                c2.ForeColor = c1;
                if (BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                    c2.BackColor = FX64_Utility.DarkBackground;
                else
                    c2.BackColor = FX64_Utility.LightBackground;
            }

            //  picture box
            if (BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                // The background image carries the drawing, so it is swapped along with the colour
                // style.
                BackgroundImage = ralneDex.Properties.Resources.Grating_Dark;
            }
            else
            {
                BackgroundImage = ralneDex.Properties.Resources.Grating_Light;
            }

            //  force redraw
            this.Invalidate();
        }
        
		#endregion

        #region Protected Methods
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Subscribes at load time rather than in the constructor; both handlers treat the
            // sender as an FX64_NumericBox.
            this.UserControlMouseUp += new ralneDex.FX64_Controls.FX64_UserControlMouseEvents.FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            this.UserControlMouseDown += new ralneDex.FX64_Controls.FX64_UserControlMouseEvents.FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);

        }

        /// <summary>
        /// Value captured on mouse down. Example: press on a box showing 2.0 and release when it
        /// shows 2.5, and the event fires; release at 2.0 and nothing happens.
        /// </summary>
        double currentVal = 0.0;
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            currentVal = (sender as FX64_NumericBox).Value;

        }

        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            if ( currentVal != (sender as FX64_NumericBox).Value)
                if ((sender as FX64_NumericBox).validateNumericInput())
                {
                    if (this.pi != null) this.pi.Invoke(sender as Control);
                }
        }
        #endregion

        #region Public Event Members

        /// <summary>
        /// Parameters Changed event that may be fed back to reflect changes made on the form.
        /// e.g. If bounds checking / restrictions are placed in code, then form level can be warned.
        /// </summary>
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            // Lock-free subscribe: read pi, build the combined delegate, and store it only if pi
            // is still the value read, otherwise retry, so two concurrent adds can't lose one
            // another.
            add
            {
                FX64_Template_ParamsChangedEventHandler paramsChangedDelegate,
                                                           priorHandler;

                do
                {
                    priorHandler = pi;
                    paramsChangedDelegate = (FX64_Template_ParamsChangedEventHandler)Delegate.Combine(priorHandler, value);
                }
                while (Interlocked.CompareExchange(ref this.pi, paramsChangedDelegate, priorHandler) != priorHandler);

            }

            // Same retry loop with Delegate.Remove; removing the last handler leaves pi null.
            remove
            {
                FX64_Template_ParamsChangedEventHandler paramsChangedDelegate,
                                                           priorHandler;

                do
                {
                    priorHandler = pi;
                    paramsChangedDelegate = (FX64_Template_ParamsChangedEventHandler)Delegate.Remove(priorHandler, value);
                }
                while (Interlocked.CompareExchange(ref this.pi, paramsChangedDelegate, priorHandler) != priorHandler);
            }
        }

		#endregion

		#region Public Methods - Design

		public void ResetToDefault()
		{
			// bSettingValues stays false here, so any TextChanged this raises goes through the
			// normal handlers and can reach pi.
			this.txtWidth.Value = this._modelWidth.Value = 2.0;
			this.txtHeight.Value = this._modelHeight.Value = 2.0;
		}

        #endregion

        #region Private Methods for Form Controls

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer value of 100 for each box is overwritten by the constructor with the
        /// model's 2.0.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FX64_Grating));
            this.txtHeight = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtWidth = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtHeight
            // 
            resources.ApplyResources(this.txtHeight, "txtHeight");
            this.txtHeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHeight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtHeight.IsInteger = false;
            this.txtHeight.MaxValue = 0D;
            this.txtHeight.MinValue = 0D;
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtHeight.Precision = 12;
            this.txtHeight.StaticColor = false;
            this.txtHeight.UseMinMaxValue = false;
            this.txtHeight.Value = 100D;
            this.txtHeight.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
            // 
            // txtWidth
            // 
            resources.ApplyResources(this.txtWidth, "txtWidth");
            this.txtWidth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtWidth.IsInteger = false;
            this.txtWidth.MaxValue = 0D;
            this.txtWidth.MinValue = 0D;
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtWidth.Precision = 12;
            this.txtWidth.StaticColor = false;
            this.txtWidth.UseMinMaxValue = false;
            this.txtWidth.Value = 100D;
            this.txtWidth.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.AnyNumber;
            this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
            // 
            // lblDimensions
            // 
            resources.ApplyResources(this.lblDimensions, "lblDimensions");
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Name = "lblDimensions";
            // 
            // FX64_Grating
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = ralneDex.Properties.Resources.Grating_Dark;
            this.Controls.Add(this.txtHeight);
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.lblDimensions);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.MaximumSize = new System.Drawing.Size(396, 220);
            this.Name = "FX64_Grating";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public ralneDex.FX64_Controls.FX64_NumericBox txtHeight;
        public ralneDex.FX64_Controls.FX64_NumericBox txtWidth;
        public System.Windows.Forms.Label lblDimensions;

        #endregion Private Methods for Form Controls
    }
}
