/*
 * A Windows Forms control edits three lens dimensions (radius of curvature, thickness/distance,
 * diameter) in numeric boxes and keeps them in parameter objects. Every text change is checked for
 * geometric consistency, copied into its parameter and reported through ParamsChangedEventHandler.
 * Mouse presses and releases on a box raise the same event when the value has changed. A flag
 * suppresses these reactions while the constructor fills the boxes, and style and language are
 * applied when the control is built.
 */
using ralneDex.FX64_Controls;
using ralneDex.Symbols;
using ralneDex.Templates;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex
{
	[Serializable()]
	public class FX64_ConvexLens : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
	{
		/// <summary>
		/// While true, the three TextChanged handlers ignore edits, so programmatic assignments
		/// neither validate nor raise change events.
		/// </summary>
		bool _bSettingValues;
		public bool bSettingValues
		{
			get { return _bSettingValues; }
			set { _bSettingValues = value; }
		}

		/// <summary>
		/// Defaults 3, 0.5 and 2 are copied into the boxes by the constructor and restored by
		/// ResetToDefault.
		/// </summary>
		FX64_Parameter _modelRadius1 = new FX64_Parameter("radius1", 3d);
        FX64_Parameter _modelDistance = new FX64_Parameter("distance", 0.5d);
        FX64_Parameter _modelDiameter = new FX64_Parameter("diameter", 2d);

        /// <summary>
        /// The list holds the same parameter objects as the fields, so updating a field's Value
        /// updates the list entry too.
        /// </summary>
        List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();
        public FX64_ConvexLens()
		{
			// Set before InitializeComponent and cleared at the end, because assigning box values
			// raises TextChanged.
			bSettingValues = true;
			InitializeComponent();
			InitializeLanguage();
			SetStyleToControl();
			try
			{
				_controlParameters.Add(_modelRadius1);
				_controlParameters.Add(_modelDistance);
				_controlParameters.Add(_modelDiameter);

				txtRadius1.Value = _modelRadius1.Value;
				txtDiameter.Value = _modelDiameter.Value;
				txtDistance.Value = _modelDistance.Value;
                lblErrors.Text = "";
			}
			catch (Exception ex)
			{
				FX64_Utility.LogException(ex);
				FX64_Utility.Log("Exception in FX64_ConvexLens > value initialization");
			}
			bSettingValues = false;
		}

        /// <summary>
        /// Returns true only when all boxes hold numbers, radius exceeds half the diameter, and
        /// (D/2)² &lt; (2R − d)·d. Defaults R=3, D=2, d=0.5 pass: 3 &gt; 1, then 1 &lt; 5.5·0.5 =
        /// 2.75. On failure the message goes to lblErrors and the box just edited turns red.
        /// </summary>
        public bool validateNumbers(TextBox lastInput)
        {
			if (!txtRadius1.ValidNumber || !txtDiameter.ValidNumber || !txtDistance.ValidNumber)
			{
                lblErrors.Text = "one of the input values is not a valid number!";
				return false;
			}
			double dRadius1 = txtRadius1.Value;
            double dDiameter = txtDiameter.Value;
            double dDistance = txtDistance.Value;
            bool bValid = true;

            // A radius no larger than the half-diameter cannot span the lens aperture, so this
            // case is rejected first.
            if (dRadius1 > dDiameter / 2)
            {
                lblErrors.Text = "";
                txtRadius1.ForeColor = FX64_Utility.ForeColor;
                txtDiameter.ForeColor = FX64_Utility.ForeColor;
                bValid = false;
            }
            else
            {
                lblErrors.Text = "the radius of curvature must be at least half the lens diameter!";
                lastInput.ForeColor = System.Drawing.Color.Red;
                return false;
            }

			if (!bValid)
			{
				// The right side is the squared half-chord of a circle of radius R at depth d. The
				// diameter must fit inside it, or the curved face cannot reach the given
				// thickness.
				if (Math.Pow(dDiameter / 2, 2) < (dRadius1 * 2 - dDistance) * dDistance)
				{
					lblErrors.Text = "";
					txtRadius1.ForeColor = FX64_Utility.ForeColor;
					txtDiameter.ForeColor = FX64_Utility.ForeColor;
					txtDistance.ForeColor = FX64_Utility.ForeColor;
					return true;
				}
				else
				{
					lblErrors.Text = "reduce diameter or increase radius or thickness!";
					lastInput.ForeColor = System.Drawing.Color.Red;
					return false;
				}
			}
			return true;
		}

		void txtRadius1_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues)
			{
				// An invalid value stops here, so the parameter keeps its last valid value and no
				// change event is raised.
				if (!validateNumbers(sender as TextBox))
					return;

				_modelRadius1.Value = txtRadius1.Value;
				try
				{
					// Exceptions thrown from subscribers are logged and do not reach the text box.
					this.ParamsChangedEventHandler(txtRadius1);
				}
				catch (Exception ex)
				{
					FX64_Utility.LogException(ex);
				}
			}
		}

		void txtDiameter_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues)
			{
				if (!validateNumbers(sender as TextBox))
					return;

				_modelDiameter.Value = txtDiameter.Value;
				try
				{
					this.ParamsChangedEventHandler(txtDiameter);
				}
				catch (Exception ex)
				{
					FX64_Utility.LogException(ex);
				}
			}
		}

        void txtDistance_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
				if (!validateNumbers(sender as TextBox))
					return;
				
                _modelDistance.Value = txtDistance.Value;
                try
                {
                    this.ParamsChangedEventHandler(txtDistance);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
		{
			// Copies the current box values into the parameters on every read, so callers receive
			// the displayed values even if no handler has run.
			get
			{
				_modelDistance.Value = txtDistance.Value;
                _modelDiameter.Value = txtDiameter.Value;
                _modelRadius1.Value = txtRadius1.Value;

                return _controlParameters;
			}
			set { _controlParameters = value; }
		}

		public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

		/// <summary>
		/// Applies the shared foreground colour and a dark or light background to the control and
		/// its direct children. It also picks the matching lens picture.
		/// </summary>
		public void SetStyleToControl()
		{
			Color textColor = FX64_Utility.ForeColor;
			FX64_LambdaSpectApplication.eBackColorStyle style = FX64_Utility.BackColorStyle;
			ForeColor = textColor;
			if (style == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
				BackColor = FX64_Utility.DarkBackground;
			else
				BackColor = FX64_Utility.LightBackground;

			foreach (Control c in this.Controls)
			{
				c.ForeColor = textColor;
				if (style == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
					c.BackColor = FX64_Utility.DarkBackground;
				else
					c.BackColor = FX64_Utility.LightBackground;
			}

			if (style == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
				BackgroundImage = (Image)LensPictures.Get("Convex");
			else
				BackgroundImage = (Image)LensPictures.Get("Convex_Light");
			// Repaints the control, and the parent when present, so the new colours and picture
			// appear at once.
			Invalidate();
			if (this.Parent != null)
				if (this.Parent != null) // Falls noch nicht Initialisiert
					Parent.Invalidate();
		}

		/// <summary>
		/// German gets fixed text. Other languages pass the template through Lang.Tr. Both insert
		/// the configured length unit.
		/// </summary>
		public void InitializeLanguage()
		{
			if (FX64_Utility.Language == "Deutsch")
			{
				lblErrors.Text = "Fehler";
				lblDimensions.Text = string.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
			}
			else
			{
				lblDimensions.Text = String.Format(Lang.Tr("*Dimensions in {0} / degree"), UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
			}
		}

		#region Value changed

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.UserControlMouseUp += new FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
			this.UserControlMouseDown += new FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
		}

		/// <summary>
		/// The value a box held when the mouse went down, compared again on release.
		/// </summary>
		double currentVal;

		private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
		{
			currentVal = (sender as FX64_NumericBox).Value;
		}

		private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
		{
			// Fires only when the value moved during the press-release, the box validates its
			// input, and a handler is attached.
			if (currentVal != (sender as FX64_NumericBox).Value && (sender as FX64_NumericBox).validateNumericInput() && ParamsChangedEventHandler != null)
				ParamsChangedEventHandler(sender as Control);
		}

		#endregion

		/// <summary>
		/// Resets boxes and parameters together. bSettingValues stays false, so the TextChanged
		/// handlers run.
		/// </summary>
		public void ResetToDefault()
		{
			txtRadius1.Value = _modelRadius1.Value = 3;
			txtDiameter.Value = _modelDiameter.Value = 2;
            txtDistance.Value = _modelDistance.Value = 0.5;
        }

		#region Component Designer generated code

		private IContainer components = null;

		public FX64_NumericBox txtRadius1;
		public FX64_NumericBox txtDiameter;
		public FX64_NumericBox txtDistance;
		private Label lblErrors;
		public Label lblDimensions;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The value 100 set here is replaced by the parameter defaults in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtRadius1 = new FX64_NumericBox();
			this.lblDimensions = new Label();
			this.txtDiameter = new FX64_NumericBox();
			this.txtDistance = new FX64_NumericBox();
			this.lblErrors = new Label();
			this.SuspendLayout();
			// 
			// txtRadius1
			// 
			this.txtRadius1.BackColor = Color.FromArgb(68, 68, 68);
			this.txtRadius1.BorderStyle = BorderStyle.FixedSingle;
			this.txtRadius1.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.txtRadius1.ForeColor = Color.FromArgb(160, 160, 160);
			this.txtRadius1.IsInteger = false;
			this.txtRadius1.Location = new Point(127, 107);
			this.txtRadius1.Margin = new Padding(2, 3, 2, 3);
			this.txtRadius1.MaxValue = 0D;
			this.txtRadius1.MinValue = 0D;
			this.txtRadius1.Name = "txtRadius1";
			this.txtRadius1.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
			this.txtRadius1.Precision = 12;
			this.txtRadius1.Size = new Size(40, 28);
			this.txtRadius1.StaticColor = false;
			this.txtRadius1.TabIndex = 26;
			this.txtRadius1.Text = "100.00";
			this.txtRadius1.TextAlign = HorizontalAlignment.Center;
			this.txtRadius1.UseMinMaxValue = false;
			this.txtRadius1.Value = 100D;
			this.txtRadius1.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtRadius1.TextChanged += new EventHandler(this.txtRadius1_TextChanged);
			// 
			// lblDimensions
			// 
			this.lblDimensions.AutoSize = true;
			this.lblDimensions.BackColor = Color.Transparent;
			this.lblDimensions.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblDimensions.ForeColor = SystemColors.Control;
			this.lblDimensions.Location = new Point(130, 0);
			this.lblDimensions.Margin = new Padding(2, 0, 2, 0);
			this.lblDimensions.Name = "lblDimensions";
			this.lblDimensions.Size = new Size(210, 21);
			this.lblDimensions.TabIndex = 21;
			this.lblDimensions.Text = "*Dimensions in cm / degrees";
			// 
			// txtDiameter
			// 
			this.txtDiameter.BackColor = Color.FromArgb(68, 68, 68);
			this.txtDiameter.BorderStyle = BorderStyle.FixedSingle;
			this.txtDiameter.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.txtDiameter.ForeColor = Color.FromArgb(160, 160, 160);
			this.txtDiameter.IsInteger = false;
			this.txtDiameter.Location = new Point(259, 107);
			this.txtDiameter.Margin = new Padding(2, 3, 2, 3);
			this.txtDiameter.MaxValue = 0D;
			this.txtDiameter.MinValue = 0D;
			this.txtDiameter.Name = "txtDiameter";
			this.txtDiameter.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
			this.txtDiameter.Precision = 12;
			this.txtDiameter.Size = new Size(40, 28);
			this.txtDiameter.StaticColor = false;
			this.txtDiameter.TabIndex = 23;
			this.txtDiameter.Text = "100.00";
			this.txtDiameter.TextAlign = HorizontalAlignment.Center;
			this.txtDiameter.UseMinMaxValue = false;
			this.txtDiameter.Value = 100D;
			this.txtDiameter.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtDiameter.TextChanged += new EventHandler(this.txtDiameter_TextChanged);
			// 
			// txtDistance
			// 
			this.txtDistance.BackColor = Color.FromArgb(68, 68, 68);
			this.txtDistance.BorderStyle = BorderStyle.FixedSingle;
			this.txtDistance.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.txtDistance.ForeColor = Color.FromArgb(160, 160, 160);
			this.txtDistance.IsInteger = false;
			this.txtDistance.Location = new Point(39, 2);
			this.txtDistance.Margin = new Padding(2, 3, 2, 3);
			this.txtDistance.MaxValue = 0D;
			this.txtDistance.MinValue = 0D;
			this.txtDistance.Name = "txtDistance";
			this.txtDistance.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
			this.txtDistance.Precision = 12;
			this.txtDistance.Size = new Size(40, 28);
			this.txtDistance.StaticColor = false;
			this.txtDistance.TabIndex = 22;
			this.txtDistance.Text = "100.00";
			this.txtDistance.TextAlign = HorizontalAlignment.Center;
			this.txtDistance.UseMinMaxValue = false;
			this.txtDistance.Value = 100D;
			this.txtDistance.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtDistance.TextChanged += new EventHandler(this.txtDistance_TextChanged);
			// 
			// lblErrors
			// 
			this.lblErrors.AutoSize = true;
			this.lblErrors.BackColor = Color.Transparent;
			this.lblErrors.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblErrors.ForeColor = Color.Red;
			this.lblErrors.Location = new Point(7, 198);
			this.lblErrors.Name = "lblErrors";
			this.lblErrors.Size = new Size(52, 21);
			this.lblErrors.TabIndex = 42;
			this.lblErrors.Text = "Errors";
			// 
			// FX64_ConvexLens
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackgroundImage = ralneDex.Properties.Resources.Convex;
			this.Controls.Add(this.lblErrors);
			this.Controls.Add(this.txtRadius1);
			this.Controls.Add(this.lblDimensions);
			this.Controls.Add(this.txtDiameter);
			this.Controls.Add(this.txtDistance);
			this.DoubleBuffered = true;
			this.Font = new Font("Calibri", 8.25F);
			this.Margin = new Padding(2, 3, 2, 3);
			this.MaximumSize = new Size(396, 220);
			this.Name = "FX64_ConvexLens";
			this.Size = new Size(396, 220);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
    }
}
