/*
 * A WinForms control for editing a micro lens array: model depth, width, height, one facet spacing
 * and facet radius. Each numeric box's TextChanged handler checks the number format and then the
 * geometry (validateNumbers), and the width, height and spacing handlers also ask
 * CheckFacetCountLimit. Only then does the handler copy the value into its FX64_Parameter and
 * raise ParamsChangedEventHandler. ControlParameters returns the six parameters and first
 * refreshes them from the boxes while no error text is shown. A mouse-up on a box whose value
 * changed since mouse-down raises the event by a separate path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex;
using ralneDex.FX64_Controls;
using ralneDex.Templates;
using ralneDex.Properties;
using ralneDex.Symbols;
namespace ralneDex
{
	[System.Serializable()]
	public class FX64_LensArray : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
	{
		/// <summary>
		/// While true, every TextChanged handler returns at once, so programmatic writes to the
		/// boxes neither validate nor raise ParamsChangedEventHandler.
		/// </summary>
		private bool _bSettingValues = false;
		public bool bSettingValues {
			get { return this._bSettingValues; }
			set { this._bSettingValues = value; }
		}

		#region "Membervariables"

		/// <summary>
		/// Defaults shown in the boxes after construction; ResetToDefault writes the same numbers
		/// again.
		/// </summary>
		FX64_Parameter _modelDepth = new FX64_Parameter("depth", 0.25);
		FX64_Parameter _modelWidth = new FX64_Parameter("width", 2.0);
		FX64_Parameter _modelHeight = new FX64_Parameter("height", 2.0);

		FX64_Parameter _lensColumnOffset = new FX64_Parameter("LensColumnOffset", 0.2);
		FX64_Parameter _lensRowOffset = new FX64_Parameter("LensRowOffset", 0.2);
		FX64_Parameter _lensRadius = new FX64_Parameter("LensRadius", 0.5);

		/// <summary>
		/// Filled by the constructor in a fixed order: depth, width, height, column offset, row
		/// offset, radius.
		/// </summary>
		List<FX64_Parameter> _controlParameters = new List<FX64_Parameter> {
		};
		#endregion

		#region "Construction"

		public FX64_LensArray()
		{
			// Set before the boxes are written below so their TextChanged handlers skip validation
			// and raising the event; cleared at the end.
			this.bSettingValues = true;

			InitializeComponent();
			this.InitializeLanguage();
			SetStyleToControl();

			try {
				this._controlParameters.Add(this._modelDepth);
				this._controlParameters.Add(this._modelWidth);
				this._controlParameters.Add(this._modelHeight);
				this._controlParameters.Add(this._lensColumnOffset);
				this._controlParameters.Add(this._lensRowOffset);
				this._controlParameters.Add(this._lensRadius);

				this.txtWidth.Value = this._modelWidth.Value;
				this.txtHeight.Value = this._modelHeight.Value;
				this.txtDepth.Value = this._modelDepth.Value;
				// A single box shows the spacing; the row offset is kept equal to the column
				// offset by the handlers, so it has no box of its own.
				this.txtCell.Value = this._lensColumnOffset.Value;
				this.txtRadius.Value = this._lensRadius.Value;

			} catch (Exception ex) {
				FX64_Utility.LogException(ex);
				FX64_Utility.Log("Exception in FX64_Square > value initialization");
			}

			this.bSettingValues = false;
		}

		#endregion

		#region "Methods"

	
		/// <summary>
		/// Estimates the facet count as columns times rows, both counted in steps of txtCell. With
		/// the defaults, 2/0.2 = 10 and 10*10 = 100, which is within 400, so it returns true with
		/// no dialog. With a spacing of 0.05, 40*40 = 1600, so the Yes/No box appears and only Yes
		/// gives true.
		/// </summary>
		private bool CheckFacetCountLimit()
		{
			double FacetCountLimit = 400;
			double Count = 0;
			string headerText = "Large numbers of micro lens facets can have a significant impact on the performance of both Inventor and LambdaSpect. With the current input, the lens array will consist of {0} micro lens facets. Do you really want to proceed?";
			if (FX64_Utility.Language == "Deutsch") {
				headerText = "Eine große Anzahl von Mikrolinsen kann die Leistung von Inventor und LambdaSpect deutlich beeinträchtigen. Mit den momentanen Eingabewerten würde die Anordnung aus {0} Mikrolinsen bestehen. Möchten Sie wirklich fortfahren?";
			}

			Count = (this.txtWidth.Value / this.txtCell.Value) * (this.txtHeight.Value / this.txtCell.Value);

			return (!(Count > FacetCountLimit) || MessageBox.Show(string.Format(headerText, Count.ToString() ), "FX64 LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
		}


		/// <summary>
		/// Checks are done in order, and the first one that fails sets lblErrors, marks lastInput
		/// red and returns false. First, width and height must each be a whole multiple of the
		/// spacing to within 1e-8: 2/0.2 = 10 passes, but 2/0.3 = 6.67 fails.
		/// </summary>
		public bool validateNumbers(TextBox lastInput)
		{
			this.lblErrors.ForeColor = Color.Red;
			this.lblErrors.BackColor = Color.Transparent;

			double dblHeight = this.txtDepth.Value - this.txtRadius.Value;
            if (!(this.txtHeight.Value / this.txtCell.Value).WithinTolerance(Convert.ToInt32(this.txtHeight.Value / this.txtCell.Value), 1e-08) || !(this.txtWidth.Value / this.txtCell.Value).WithinTolerance(Convert.ToInt32(this.txtWidth.Value / this.txtCell.Value), 1e-08))
			{
				this.lblErrors.Text = "invalid row/column count. height and width must be multiples of facet distance" ;
				lastInput.ForeColor = Color.Red;
				return false;
			}
			
			double dblInnerOffset = this.txtCell.Value / 2;

			double dblInnerR = this.txtRadius.Value;
			// sin(acos(x))*r equals sqrt(r² − x²), the height of the circle of radius r at half
			// the spacing. With defaults: sqrt(0.25 − 0.01) ≈ 0.490.
			double dblInnerH = Math.Sin(Math.Acos(dblInnerOffset / dblInnerR)) * dblInnerR;

			double inner = 0;
			// The same step is applied again with that height as radius: sqrt(0.24 − 0.01) ≈ 0.480
			// for the defaults.
			dblInnerR = dblInnerH;
			inner = Math.Sin(Math.Acos(dblInnerOffset / dblInnerR)) * dblInnerR;

			// If half the spacing exceeds either radius, Acos gives NaN and this comparison fails,
			// so such input lands here. Defaults pass: 0.480 > −(0.25 − 0.5) = 0.25.
			if (!(inner > -dblHeight))
			{
				this.lblErrors.Text = "invalid geometry. increase facet radius or model depth or reduce facet width";
				lastInput.ForeColor = Color.Red;
				return false;
			}
			// Defaults pass because depth 0.25 is below 0.5 + 0.480.
			if (this.txtDepth.Value >= this.txtRadius.Value + inner)
			{
				this.lblErrors.Text = "unsupported geometry. reduce model depth or increase facet radius";
				lastInput.ForeColor = Color.Red;
				return false;
			}

			// Success clears the red marks on all five boxes and empties lblErrors; the
			// ControlParameters getter relies on that empty text.
			this.txtRadius.ForeColor =  this.txtWidth.ForeColor = this.txtHeight.ForeColor = this.txtDepth.ForeColor = this.txtCell.ForeColor = FX64_Utility.ForeColor;
			this.lblErrors.Text = "";
			return true;
		}

		#endregion

		#region "Events"

		#region "outgoing"

		public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

		#endregion

		#region "incoming"

		
		/// <summary>
		/// Order in each handler: skip while bSettingValues, check format, check geometry, store
		/// the value, raise the event. Any exception thrown while raising the event is logged, not
		/// rethrown.
		/// </summary>
		private void txtDepth_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues) {
				if (FX64_Utility.validateNumericInput(this.txtDepth, FX64_Utility.ForeColor)) {
					if (!validateNumbers(sender as TextBox))
						return;
					
					this._modelDepth.Value = this.txtDepth.Value;
					try {
						this.ParamsChangedEventHandler(this.txtDepth);
					} catch (Exception ex) {
						FX64_Utility.LogException(ex);
					}
				} 
			}
		}

		private void txtWidth_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues) {
				if (FX64_Utility.validateNumericInput(this.txtWidth, FX64_Utility.ForeColor)) {
					if (!validateNumbers(sender as TextBox))
						return;

					// If the user declines the facet-count dialog, the box is put back to the last
					// stored value and nothing is raised.
					if (CheckFacetCountLimit()) { 
						this._modelWidth.Value = this.txtWidth.Value;
						try {
							this.ParamsChangedEventHandler(this.txtWidth);
						} catch (Exception ex) {
							FX64_Utility.LogException(ex);
						}
					} else {
						this.txtWidth.Value = _modelWidth.Value;
					}
				} 
			}
		}

		private void txtHeight_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues) {
				if (FX64_Utility.validateNumericInput(this.txtHeight, FX64_Utility.ForeColor)) {
					if (!validateNumbers(sender as TextBox))
						return;

					if (CheckFacetCountLimit())
                    { 
						this._modelHeight.Value = this.txtHeight.Value;
						try {
							this.ParamsChangedEventHandler(this.txtHeight);
						} catch (Exception ex) {
							FX64_Utility.LogException(ex);
						}
					} else {
						this.txtHeight.Value = _modelHeight.Value;
					}
                } 
			}
		}


		private void txtRadius_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues) {
				if (FX64_Utility.validateNumericInput(this.txtRadius, FX64_Utility.ForeColor)) {
					if (!validateNumbers(sender as TextBox))
						return;

					this._lensRadius.Value = this.txtRadius.Value;
					try {
						this.ParamsChangedEventHandler(this.txtRadius);
					} catch (Exception ex) {
						FX64_Utility.LogException(ex);
					}
				} 
			}
		}

		private void txtColumn_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues) {
				if (FX64_Utility.validateNumericInput(this.txtCell, FX64_Utility.ForeColor)) {
					if (!validateNumbers(sender as TextBox))
						return;

					if (CheckFacetCountLimit()) { 
						// One value drives both offsets, so the grid spacing is the same in both
						// directions.
						this._lensRowOffset.Value =  this._lensColumnOffset.Value = this.txtCell.Value;
						try {
							this.ParamsChangedEventHandler(this.txtCell);
						} catch (Exception ex) {
							FX64_Utility.LogException(ex);
						}
					} else {
						this.txtCell.Value = this._lensColumnOffset.Value;
					}
                } 
			}
		}

		#endregion

		#endregion

		#region "Public properties"

		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<FX64_Parameter> ControlParameters {
			get { 
				// Copies what the boxes hold at the time of the call, unless a geometry error is
				// shown, before returning the list.
				if (string.IsNullOrEmpty(this.lblErrors.Text)) {
					this._modelDepth.Value = this.txtDepth.Value;
					this._modelHeight.Value = this.txtHeight.Value;
					this._modelWidth.Value = this.txtWidth.Value;
					this._lensRowOffset.Value =  this._lensColumnOffset.Value = this.txtCell.Value;
					this._lensRadius.Value = this.txtRadius.Value;
				}

				// When an error is shown, the returned parameters keep the last values that
				// passed.
				return _controlParameters; 
			}
			set { _controlParameters = value; }
		}

		#endregion

		#region "FX64 Template Interfaces"

		/// <summary>
		/// Colours are set only on this control and its direct children, not on nested controls;
		/// the background picture follows the same dark/light choice.
		/// </summary>
		public void SetStyleToControl()
		{
			Color foreColor = FX64_Utility.ForeColor;
			FX64_LambdaSpectApplication.eBackColorStyle backColorStyle = FX64_Utility.BackColorStyle;

			this.ForeColor = foreColor;
			if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark) {
				this.BackColor = FX64_Utility.DarkBackground;
			} else {
				this.BackColor = FX64_Utility.LightBackground;
			}

			// set backcolor and forecolor for all controls
			foreach (Control objCtrl in this.Controls) {
				objCtrl.ForeColor = foreColor;
				if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark) {
					objCtrl.BackColor = FX64_Utility.DarkBackground;
				} else {
					objCtrl.BackColor = FX64_Utility.LightBackground;
				}
			}

			// set image and background color
			if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark) {
				this.BackgroundImage = (Image)LensPictures.Get("lensarray_dark");
			} else {
				this.BackgroundImage = (Image)LensPictures.Get("lensarray_light");
			}

			this.Invalidate();
		}


		/// <summary>
		/// German gets fixed text; any other language goes through Lang.Tr. Both insert the short
		/// name of the current length unit.
		/// </summary>
		public void InitializeLanguage()
		{
			if (FX64_Utility.Language == "Deutsch") {
				this.lblDimensions.Text = string.Format("*Maße in {0} / Grad" , UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
			} else {
				this.lblDimensions.Text = string.Format(Lang.Tr("*Dimensions in {0} / degree"), UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
			}
		}

		#endregion

		#region "Handling of MouseUp and Text changed Event"

		/// <summary>
		/// Box value recorded on mouse-down, compared on mouse-up.
		/// </summary>
		double currentVal;

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			// Subscribed on load rather than in the constructor.
			UserControlMouseUp += FX64_UserControlMouseUp;
			UserControlMouseDown += FX64_UserControlMouseDown;
		}

		void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
		{
			currentVal = (sender as FX64_NumericBox).Value;
		}

		// value is validated on mouse up event
		void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
		{
			// This path raises the event only if the value changed and the box's own validation
			// passes; it does not call validateNumbers or CheckFacetCountLimit, nor write the
			// parameter fields, which the ControlParameters getter refreshes later.
			if (currentVal != (sender as FX64_NumericBox).Value) { 
				if ((sender as FX64_NumericBox).validateNumericInput())
				{
					ParamsChangedEventHandler(sender as Control);
				}
			}
		}
		#endregion

		/// <summary>
		/// Writes the same defaults as the field initializers into both the boxes and the
		/// parameters.
		/// </summary>
		public void ResetToDefault()
		{
			this.txtWidth.Value = this._modelWidth.Value = 2;
			this.txtHeight.Value = this._modelHeight.Value = 2;
			this.txtDepth.Value = this._modelDepth.Value = 0.250;
			this._lensRowOffset.Value = this._lensColumnOffset.Value = this.txtCell.Value =  0.200;
			this._lensRadius.Value = this.txtRadius.Value = 0.5; 
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The 10000 values set here are overwritten by the constructor; each TextChanged handler
		/// is attached after its box's Text and Value are set.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblDimensions = new System.Windows.Forms.Label();
			this.txtHeight = new FX64_NumericBox();
			this.txtWidth = new FX64_NumericBox();
			this.txtDepth = new FX64_NumericBox();
			this.txtRadius = new FX64_NumericBox();
			this.txtCell = new FX64_NumericBox();
			this.lblErrors = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.lblDimensions.AutoSize = true;
			this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
			this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
			this.lblDimensions.Location = new System.Drawing.Point(244, 12);
			this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblDimensions.Name = "lblDimensions";
			this.lblDimensions.Size = new System.Drawing.Size(141, 13);
			this.lblDimensions.TabIndex = 21;
			this.lblDimensions.Text = "*Dimensions in cm / degrees";
			this.txtHeight.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.txtHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtHeight.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.txtHeight.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.txtHeight.IsInteger = false;
			this.txtHeight.Location = new System.Drawing.Point(295, 114);
			this.txtHeight.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.txtHeight.MaxValue = 0;
			this.txtHeight.MinValue = 0;
			this.txtHeight.Name = "txtHeight";
			this.txtHeight.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
			this.txtHeight.Precision = 12;
			this.txtHeight.Size = new System.Drawing.Size(40, 21);
			this.txtHeight.StaticColor = false;
			this.txtHeight.TabIndex = 3;
			this.txtHeight.Text = "10000";
			this.txtHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtHeight.UseMinMaxValue = false;
			this.txtHeight.Value = 10000;
			this.txtHeight.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
			this.txtWidth.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtWidth.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.txtWidth.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.txtWidth.IsInteger = false;
			this.txtWidth.Location = new System.Drawing.Point(205, 32);
			this.txtWidth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.txtWidth.MaxValue = 0;
			this.txtWidth.MinValue = 0;
			this.txtWidth.Name = "txtWidth";
			this.txtWidth.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
			this.txtWidth.Precision = 12;
			this.txtWidth.Size = new System.Drawing.Size(40, 21);
			this.txtWidth.StaticColor = false;
			this.txtWidth.TabIndex = 2;
			this.txtWidth.Text = "10000";
			this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtWidth.UseMinMaxValue = false;
			this.txtWidth.Value = 10000;
			this.txtWidth.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
			this.txtDepth.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.txtDepth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDepth.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.txtDepth.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.txtDepth.IsInteger = false;
			this.txtDepth.Location = new System.Drawing.Point(99, 32);
			this.txtDepth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.txtDepth.MaxValue = 0;
			this.txtDepth.MinValue = 0;
			this.txtDepth.Name = "txtDepth";
			this.txtDepth.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
			this.txtDepth.Precision = 12;
			this.txtDepth.Size = new System.Drawing.Size(40, 21);
			this.txtDepth.StaticColor = false;
			this.txtDepth.TabIndex = 1;
			this.txtDepth.Text = "10000";
			this.txtDepth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtDepth.UseMinMaxValue = false;
			this.txtDepth.Value = 10000;
			this.txtDepth.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtDepth.TextChanged += new System.EventHandler(this.txtDepth_TextChanged);
			this.txtRadius.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.txtRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtRadius.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.txtRadius.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.txtRadius.IsInteger = false;
			this.txtRadius.Location = new System.Drawing.Point(43, 102);
			this.txtRadius.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.txtRadius.MaxValue = 0;
			this.txtRadius.MinValue = 0;
			this.txtRadius.Name = "txtRadius";
			this.txtRadius.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
			this.txtRadius.Precision = 12;
			this.txtRadius.Size = new System.Drawing.Size(40, 21);
			this.txtRadius.StaticColor = false;
			this.txtRadius.TabIndex = 22;
			this.txtRadius.Text = "10000";
			this.txtRadius.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtRadius.UseMinMaxValue = false;
			this.txtRadius.Value = 10000;
			this.txtRadius.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtRadius.TextChanged += new System.EventHandler(this.txtRadius_TextChanged);
			this.txtCell.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
			this.txtCell.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtCell.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.txtCell.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.txtCell.IsInteger = false;
			this.txtCell.Location = new System.Drawing.Point(165, 72);
			this.txtCell.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.txtCell.MaxValue = 0;
			this.txtCell.MinValue = 0;
			this.txtCell.Name = "txtCell";
			this.txtCell.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
			this.txtCell.Precision = 12;
			this.txtCell.Size = new System.Drawing.Size(40, 21);
			this.txtCell.StaticColor = false;
			this.txtCell.TabIndex = 25;
			this.txtCell.Text = "10000";
			this.txtCell.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtCell.UseMinMaxValue = false;
			this.txtCell.Value = 10000;
			this.txtCell.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
			this.txtCell.TextChanged += new System.EventHandler(this.txtColumn_TextChanged);
			this.lblErrors.AutoSize = true;
			this.lblErrors.BackColor = System.Drawing.Color.Transparent;
			this.lblErrors.Font = new System.Drawing.Font("Calibri", 8.25f);
			this.lblErrors.ForeColor = System.Drawing.Color.Red;
			this.lblErrors.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblErrors.Location = new System.Drawing.Point(12, 195);
			this.lblErrors.Name = "lblErrors";
			this.lblErrors.Size = new System.Drawing.Size(35, 13);
			this.lblErrors.TabIndex = 41;
			this.lblErrors.Text = "";
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = ralneDex.Properties.Resources.lensarray_light;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.Controls.Add(this.lblErrors);
			this.Controls.Add(this.txtCell);
			this.Controls.Add(this.txtRadius);
			this.Controls.Add(this.txtHeight);
			this.Controls.Add(this.txtWidth);
			this.Controls.Add(this.lblDimensions);
			this.Controls.Add(this.txtDepth);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Calibri", 8.25f);
			this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.MaximumSize = new System.Drawing.Size(396, 220);
			this.Name = "FX64_LensArray";
			this.Size = new System.Drawing.Size(396, 220);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Used only by Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		public Label lblDimensions;
		public FX64_NumericBox txtDepth;
		public FX64_NumericBox txtWidth;
		public FX64_NumericBox txtHeight;
		public FX64_NumericBox txtRadius;
		public FX64_NumericBox txtCell;
		private Label lblErrors;
	}
}
