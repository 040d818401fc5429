/*
 * A WinForms user control that edits the width and height of a planar detector in two parameters
 * that start at 2.0 and are exposed through ControlParameters. Edits in the two numeric boxes are
 * validated and copied into the parameters, and ParamsChangedEventHandler is raised unless
 * bSettingValues is set while values are loaded. The Face button asks FX64_InventorObjectSelection
 * for a face, takes its parameter-range extents as width and height, and passes a transformation
 * built from the face's centre and axes to the parent form and its occurrence. The static
 * AdjustImage writes a white bitmap with the height:width ratio over the image linked in the
 * "Detector" sketch and relinks it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Resources;
using Inventor;
using ralneDex.Templates;
using ralneDex.FX64_Controls;
using System.Drawing.Design;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;
using System.ComponentModel;
using System.Text;
using ElnoNo;
using ralneDex.Controls;
using Microsoft.VisualBasic.CompilerServices;

namespace ralneDex
{
	[Serializable()]
	public class FX64_DetectorPlanar : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
	{
		/// <summary>
		/// While true, both TextChanged handlers do nothing, so values assigned from code are not
		/// validated or reported as user edits.
		/// </summary>
		public bool bSettingValues
		{
			get
			{
				return _bSettingValues;
			}
			set
			{
				_bSettingValues = value;
			}
		}

		/// <summary>
		/// The same object is stored in _controlParameters, so writing its Value also changes what
		/// holders of that list see.
		/// </summary>
		private FX64_Parameter _modelWidth = new FX64_Parameter("width", 2.0);

		private FX64_Parameter _modelHeight = new FX64_Parameter("height", 2.0);

		private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

		private bool _bSettingValues = false;

		/// <summary>
		/// InitializeComponent must run first because the language and style methods touch its
		/// child controls. The designer puts 10000 in both boxes, and this replaces it with the 2.0
		/// defaults while bSettingValues is true so no change event fires. A failure while
		/// assigning values is only logged.
		/// </summary>
		public FX64_DetectorPlanar()
		{
			bSettingValues = true;
			InitializeComponent();
			InitializeLanguage();
			SetStyleToControl();
			try
			{
				_controlParameters.Add(_modelWidth);
				_controlParameters.Add(_modelHeight);

				txtWidth.Value = _modelWidth.Value;
				txtHeight.Value = _modelHeight.Value;
			}
			catch
			{
				FX64_Utility.Log("Exception in FX64_Square > value initialization");
			}
			bSettingValues = false;
		}

		/// <summary>
		/// Only input that passes validateNumericInput reaches the model. Any exception from
		/// invoking the event is caught and ignored, so an edit never fails because of a
		/// subscriber.
		/// </summary>
		private void txtWidth_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues)
			{
				if (FX64_Utility.validateNumericInput(txtWidth, FX64_Utility.ForeColor))
				{
					_modelWidth.Value = txtWidth.Value;
					try
					{
						ParamsChangedEventHandler.Invoke(txtWidth);
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Same flow as txtWidth_TextChanged, for the height box and _modelHeight.
		/// </summary>
		private void txtHeight_TextChanged(object sender, EventArgs e)
		{
			if (!bSettingValues)
			{
				if (FX64_Utility.validateNumericInput(txtHeight, FX64_Utility.ForeColor))
				{
					_modelHeight.Value = txtHeight.Value;
					try
					{
						ParamsChangedEventHandler.Invoke(txtHeight);
					}
					catch
					{
					}
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<FX64_Parameter> ControlParameters
		{
			// Copies both boxes into the parameters before returning, so the list matches the
			// boxes even after edits that raised no event. After the setter replaces the list,
			// these writes only show up if the new list holds the same two objects.
			get
			{
				_modelWidth.Value = txtWidth.Value;
				_modelHeight.Value = txtHeight.Value;

				return _controlParameters;
			}
			set
			{
				_controlParameters = value;
			}
		}

		// ILLUMINA TEMPLATES of the PIP
		/// <summary>
		/// Applies the style to a PresentationInterfaceControl.
		/// </summary>
		public void SetStyleToControl()
		{
			// The style applies to the control and to each direct child in Controls, not to nested
			// children. The background image chosen by style replaces the designer's GlasPlate
			// image, and Invalidate forces a repaint with the new colours.
			Color ForeColor = FX64_Utility.ForeColor;
			FX64_FenvoZaApplication.eBackColorStyle BackColorStyle = FX64_Utility.BackColorStyle;

			base.ForeColor = ForeColor;
			if (BackColorStyle == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor)
			{
				base.BackColor = FX64_Utility.DarkBackground;
			}
			else
			{
				base.BackColor = FX64_Utility.LightBackground;
			}

			foreach (Control item in Controls)
			{
				item.ForeColor = ForeColor;

				if (BackColorStyle == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor)
				{
					item.BackColor = FX64_Utility.DarkBackground;
				}
				else
				{
					item.BackColor = FX64_Utility.LightBackground;
				}
			}
			if (BackColorStyle == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor)
			{
				BackgroundImage = Properties.Resources.Absorber;
			}
			else
			{
				BackgroundImage = Properties.Resources.Absorber_Light;
			}
			Invalidate();
		}

		/// <summary>
		/// Initializes the controls of a PresentationInterfaceControl with the texts of the current language.
		/// </summary>
		public void InitializeLanguage()
		{
			// Only the exact string "Deutsch" selects German, and every other value gets English.
			// The button text is set only in the German branch, so in English it keeps the
			// designer text "Face". The unit in the label comes from the application's current
			// length unit.
			if (FX64_Utility.Language == "Deutsch")
			{
				lblDimensions.Text = string.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
				cmdFitToFace.Text = "Fläche";
			}
			else
			{
				lblDimensions.Text = string.Format("*Dimensions in {0} / degree", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
			}
		}
		// END ILLUMINA TEMPLATES

		// ILLUMINA EVENT STUFF
		/// <summary>
		/// Occurs when parameters of this control have been changed.
		/// </summary>
		public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

		/// <summary>
		/// The mouse handlers are attached on load, not in the constructor.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			UserControlMouseUp += FX64_UserControlMouseUp;
			UserControlMouseDown += FX64_UserControlMouseDown;
		}

		/// <summary>
		/// Value of the numeric box when the mouse went down. Mouse-up compares against it so that
		/// a click without a change raises no event.
		/// </summary>
		private double currentVal;

		private void FX64_UserControlMouseDown(object sender, System.Windows.Forms.MouseEventArgs args)
		{
			currentVal = (sender as FX64_NumericBox).Value;
		}

		/// <summary>
		/// Raises the change event only when the value differs from the one captured at mouse-down
		/// and the box's own validation passes.
		/// </summary>
		private void FX64_UserControlMouseUp(object sender, System.Windows.Forms.MouseEventArgs args)
		{
			if (currentVal != (sender as FX64_NumericBox).Value)
			{
				if ((sender as FX64_NumericBox).validateNumericInput())
				{
					ParamsChangedEventHandler?.Invoke(sender as System.Windows.Forms.Control);
				}
			}
		}

		// END EVENT STUFF
		// END TEMPLATES

		// CUSTOM

		/// <summary>
		/// Resets the parameters to default.
		/// </summary>
		public void ResetToDefault()
		{
			// Both the model and the box get 2.0. Unlike the constructor, bSettingValues is not
			// raised here.
			txtWidth.Value = (_modelWidth.Value = 2.0);
			txtHeight.Value = (_modelHeight.Value = 2.0);
		}

		/// <summary>
		/// Static, so it is shared by every instance. It only holds a bitmap during AdjustImage,
		/// which disposes it after saving.
		/// </summary>
		private static Image img = null;

		/// <summary>
		/// Returns without doing anything if the occurrence is not a part. Uses the first sketch
		/// image of the "Detector" sketch, since Inventor collections are 1-based. The ratio is
		/// reduced by its GCD and the longer side is scaled to 512 px: height 2 and width 3 give
		/// GCD 1, so height becomes (int)(512*2/3)=341 and width becomes 512. The bitmap is saved
		/// over the referenced file.
		/// </summary>
		internal static void AdjustImage(ComponentOccurrence DetectorOccurrence, FX64_Parameter modelHeight, FX64_Parameter modelWidth)
		{
			PartDocument partDocument = DetectorOccurrence.Definition.Document as PartDocument;
			if (partDocument == null) return;
			SketchImage sketchImage = partDocument.ComponentDefinition.Sketches["Detector"].SketchImages[1];
			string fullFileName = sketchImage.ReferencedFileDescriptor.FullFileName;
			double greatestCommonDivisor = GetGreatestCommonDivisor(modelHeight.Value, modelWidth.Value);
			int num = (int)Math.Round(modelHeight.Value / greatestCommonDivisor, 0);
			int num2 = (int)Math.Round(modelWidth.Value / greatestCommonDivisor, 0);
			if (num > num2)
			{
				num2 = (int)(512.0 * num2 / num);
				num = 512;
			}
			else
			{
				num = (int)(512.0 * num / num2);
				num2 = 512;
			}

			img = new Bitmap(num2, num);
			Graphics graphics = Graphics.FromImage(img);
			graphics.Clear(Color.White);

			img.Save(fullFileName);
			img.Dispose();

			// Editing the sketch and replacing the reference with the same path makes Inventor
			// reload the rewritten file. The part and its parent assembly are then updated.
			partDocument.ComponentDefinition.Sketches["Detector"].Edit();
			sketchImage.ReferencedFileDescriptor.FileDescriptor.ReplaceReference(fullFileName);
			partDocument.ComponentDefinition.Sketches["Detector"].ExitEdit();
			partDocument.Update();
			(DetectorOccurrence.Parent.Document as AssemblyDocument).Update();
		}

		/// <summary>
		/// The GCD of two decimals is found by scaling both to integers and running Euclid's
		/// algorithm. Byte 2 of decimal.GetBits()[3] is the decimal's scale, meaning its count of
		/// fractional digits. For 1.5 and 0.25 the scales are 1 and 2, so both values are
		/// multiplied by 100 to give 150 and 25. Since 150 % 25 is 0, the result is 25, and scaling
		/// back by 10^-2 returns 0.25.
		/// </summary>
		private static double GetGreatestCommonDivisor(double dH, double dW)
		{
			double num;
			double num2;
			if (dH > dW)
			{
				num = dH;
				num2 = dW;
			}
			else
			{
				num = dW;
				num2 = dH;
			}
			int num3 = 0;
			int num4 = 0;
			int num5;
			num3 = (num5 = BitConverter.GetBytes(decimal.GetBits((decimal)num)[3])[2]);
			num4 = (num5 = BitConverter.GetBytes(decimal.GetBits((decimal)num2)[3])[2]);
			// Both numbers are scaled by the larger of the two scales, lowered where needed so the
			// larger number still fits in an int, before the integer Euclid loop.
			num3 = ((num3 <= num4) ? num4 : num3);
			while (num3 > 0 && num * Math.Pow(10.0, num3) >= int.MaxValue)
			{
				num3--;
			}
			if (num3 > 0)
			{
				num *= Math.Pow(10.0, num3);
				num2 *= Math.Pow(10.0, num3);
			}
			// Convert.ToInt32 rounds to the nearest integer. If the smaller value is 0, the first
			// modulo throws DivideByZeroException.
			int num6 = Convert.ToInt32(num);
			int num7 = Convert.ToInt32(num2);
			int num8 = num6 % num7;
			while (num8 > 0)
			{
				num6 = num7;
				num7 = num8;
				num8 = num6 % num7;
			}
			// The last non-zero divisor is the integer GCD, and it is divided back by the same
			// power of ten.
			num = num7;
			if (num3 > 0)
			{
				num *= Math.Pow(10.0, -num3);
			}
			return num;
		}

		/// <summary>
		/// The selection set is cleared before picking, and the method returns if no face is
		/// chosen. Width and height are the face's parameter-range extents divided by
		/// FX64_Utility.InventorScaling. Elements 3, 7 and 11 of the row-major matrix are the
		/// translation, and they go to the parent together with the Euler angles. Any exception is
		/// shown in a message box.
		/// </summary>
		private void cmdFitToFace_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				FX64_Utility.InvApp.ActiveDocument.SelectSet.Clear();

				var abc = new FX64_InventorObjectSelection();
				FaceProxy selectedFace = abc.SelectInventorEntity<FaceProxy>(SelectionFilterEnum.kAllFaceFilter, FX64_InventorObjectSelection.EdgeEnum.Rectangle);
				if (selectedFace == null) return;
				double[] transformation;
				GetFaceTransformation(selectedFace, out transformation);
				double num2 = (selectedFace.Evaluator.ParamRangeRect.MaxPoint.X - selectedFace.Evaluator.ParamRangeRect.MinPoint.X) / FX64_Utility.InventorScaling;
				double num3 = (selectedFace.Evaluator.ParamRangeRect.MaxPoint.Y - selectedFace.Evaluator.ParamRangeRect.MinPoint.Y) / FX64_Utility.InventorScaling;

				txtHeight.Value = num3;
				txtWidth.Value = num2;

				Matrix matrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
				matrix.PutMatrixData(ref transformation);
				var angle = new EulerAngles(matrix, true);
				// Set positions of positionXYZ, Z, and angleXYZ
				var parent = ParentForm as frmContentCenter;
				parent.SetTransformationControls(transformation[3], transformation[7], transformation[11], angle.X1, angle.Y1, angle.Z1);

				// The occurrence is moved only when the parent form already has one.
				if (parent.Occurrence != null)
				{
					parent.Occurrence.SetTransformWithoutConstraints(matrix);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString(), "FenvoZa - Fit to Face");
			}
		}

		/// <summary>
		/// Expects the face geometry to be a Plane. Three parameter points are evaluated: the
		/// centre of the parameter range, the midpoint of the min-X edge, and the midpoint of the
		/// min-Y edge. The axes point from those edge points to the centre. The result is a
		/// row-major 4x4 matrix whose columns are the normal, the y axis, the x axis and the
		/// origin, with [15]=1 and every other element 0.
		/// </summary>
		private static void GetFaceTransformation(FaceProxy selectedFace, out double[] transformation)
		{
			transformation = new double[16];
			Plane plane = selectedFace.Geometry as Plane;

			double[] originPointArr = new double[3];
			double[] normalVectorArr = new double[3];
			double[] yAxisVectorArr = new double[3];
			double[] xAxisVectorArr = new double[3];
			plane.Normal.GetUnitVectorData(ref normalVectorArr);

			double[] evaluatorInput = new double[6];
			double[] evaluatorReturn = new double[9];

			Box2d Points = selectedFace.Evaluator.ParamRangeRect;
			evaluatorInput[0] = (Points.MaxPoint.X + Points.MinPoint.X) / 2; // X
			evaluatorInput[1] = (Points.MaxPoint.Y + Points.MinPoint.Y) / 2; // Y
			evaluatorInput[2] = Points.MinPoint.X;                         // X
			evaluatorInput[3] = (Points.MaxPoint.Y + Points.MinPoint.Y) / 2; // Y
			evaluatorInput[4] = (Points.MaxPoint.X + Points.MinPoint.X) / 2; // X
			evaluatorInput[5] = Points.MinPoint.Y;                     // Y
			// Returns one xyz triple per uv pair, in input order: the centre, then the min-X edge
			// point, then the min-Y edge point.
			selectedFace.Evaluator.GetPointAtParam(ref evaluatorInput, ref evaluatorReturn); //Generates three 3d points along the axes lengths
			originPointArr[0] = evaluatorReturn[0];
			originPointArr[1] = evaluatorReturn[1];
			originPointArr[2] = evaluatorReturn[2];
			xAxisVectorArr[0] = evaluatorReturn[0] - evaluatorReturn[3];
			xAxisVectorArr[1] = evaluatorReturn[1] - evaluatorReturn[4];
			xAxisVectorArr[2] = evaluatorReturn[2] - evaluatorReturn[5];
			yAxisVectorArr[0] = evaluatorReturn[0] - evaluatorReturn[6];
			yAxisVectorArr[1] = evaluatorReturn[1] - evaluatorReturn[7];
			yAxisVectorArr[2] = evaluatorReturn[2] - evaluatorReturn[8];

			// Set up transformation array
			normalVectorArr = FX64_Math.SetVectorLength(normalVectorArr, 1);
			yAxisVectorArr = FX64_Math.SetVectorLength(yAxisVectorArr, 1);
			xAxisVectorArr = FX64_Math.SetVectorLength(xAxisVectorArr, 1);

			transformation[3] = originPointArr[0];
			transformation[7] = originPointArr[1];
			transformation[11] = originPointArr[2];

			transformation[0] = normalVectorArr[0];
			transformation[4] = normalVectorArr[1];
			transformation[8] = normalVectorArr[2];
			transformation[1] = yAxisVectorArr[0];
			transformation[5] = yAxisVectorArr[1];
			transformation[9] = yAxisVectorArr[2];
			transformation[2] = xAxisVectorArr[0];
			transformation[6] = xAxisVectorArr[1];
			transformation[10] = xAxisVectorArr[2];

			transformation[15] = 1;
		}
		
		// END CUSTOM

		#region Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public FX64_NumericBox txtWidth;
		public System.Windows.Forms.Label lblDimensions;
		public FX64_NumericBox txtHeight;
		private FX64_ButtonMiddle cmdFitToFace;

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			// The designer container is released only when disposing is true, meaning a call from
			// Dispose() rather than from a finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FX64_DetectorPlanar));
            this.txtWidth = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.txtHeight = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.cmdFitToFace = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.SuspendLayout();
            // 
            // txtWidth
            // 
            this.txtWidth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWidth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtWidth.IsInteger = false;
            this.txtWidth.Location = new System.Drawing.Point(237, 23);
            this.txtWidth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtWidth.MaxValue = 0D;
            this.txtWidth.MinValue = 0D;
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtWidth.Precision = 12;
            this.txtWidth.Size = new System.Drawing.Size(40, 21);
            this.txtWidth.StaticColor = false;
            this.txtWidth.TabIndex = 2;
            this.txtWidth.Text = "10000";
            this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtWidth.UseMinMaxValue = false;
            this.txtWidth.Value = 10000D;
            this.txtWidth.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Location = new System.Drawing.Point(185, 198);
            this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(141, 13);
            this.lblDimensions.TabIndex = 21;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // txtHeight
            // 
            this.txtHeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHeight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHeight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtHeight.IsInteger = false;
            this.txtHeight.Location = new System.Drawing.Point(340, 113);
            this.txtHeight.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtHeight.MaxValue = 0D;
            this.txtHeight.MinValue = 0D;
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.txtHeight.Precision = 12;
            this.txtHeight.Size = new System.Drawing.Size(40, 21);
            this.txtHeight.StaticColor = false;
            this.txtHeight.TabIndex = 22;
            this.txtHeight.Text = "10000";
            this.txtHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHeight.UseMinMaxValue = false;
            this.txtHeight.Value = 10000D;
            this.txtHeight.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
            // 
            // cmdFitToFace
            // 
            this.cmdFitToFace.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdFitToFace.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdFitToFace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.cmdFitToFace.Image = ((System.Drawing.Image)(resources.GetObject("cmdFitToFace.Image")));
            this.cmdFitToFace.Location = new System.Drawing.Point(84, 176);
            this.cmdFitToFace.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdFitToFace.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdFitToFace.Name = "cmdFitToFace";
            this.cmdFitToFace.Selected = false;
            this.cmdFitToFace.Size = new System.Drawing.Size(80, 24);
            this.cmdFitToFace.SuppressInventorSelectSetChanges = true;
            this.cmdFitToFace.TabIndex = 23;
            this.cmdFitToFace.Text = "Face";
            this.cmdFitToFace.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdFitToFace.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdFitToFace_MouseDown);
            // 
            // FX64_DetectorPlanar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.GlasPlate;
            this.Controls.Add(this.cmdFitToFace);
            this.Controls.Add(this.txtHeight);
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.lblDimensions);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximumSize = new System.Drawing.Size(396, 220);
            this.Name = "FX64_DetectorPlanar";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
	}
}
