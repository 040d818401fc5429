/*
 * Loads an existing occurrence, or sets up a new object of type _occType, into the dialog: name,
 * glass, rotation angles, translation and face coating. Later edits to the six transformation
 * boxes are written back to the occurrence through _TextChanged, Transform and
 * GetTransformationMatrix. Two flags guard this path: _initializingDialog blocks write-back while
 * LoadOccurrence fills the controls, and bSettingValues blocks it while values are set in code or
 * a transform is running. GetCoatingStatus reads coating attributes from the occurrence's faces
 * and tells LoadOccurrence whether they are absent, uniform or mixed.
 */
using FX64_Detectors;
using FX64_Optic;
using FX64_Templates;
using ralneDex.FX64_Controls;
using Inventor;
using OpticData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.Controls
{
	public partial class frmContentCenter : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
	{
		/// <summary>
		/// Returns false with no UI when a file exists at argFilePath. Otherwise it shows an
		/// exclamation box naming the path and returns true, so callers can stop when it returns
		/// true.
		/// </summary>
		internal static bool MissingTemplate(string argFilePath)
		{
			if (System.IO.File.Exists(argFilePath))
			{
				return false;
			}
			MessageBox.Show(FX64_Utility.T("Die Datei: ", Lang.Tr("The file: ")) + "\n\n" + argFilePath + "\n\n" + FX64_Utility.T("konnte nicht geöffnet werden.", Lang.Tr("could not be opened.")), FX64_Utility.T("Template nicht gefunden", Lang.Tr("Template not found")), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return true;
		}

		private void cmdResetMatrix_Click(object sender, EventArgs e)
		{
			// While bSettingValues is set, _TextChanged returns early, so the six assignments
			// below don't each move the occurrence. A single Transform runs after the flag is
			// cleared.
			bSettingValues = true;
			txtTransformationX.Text = "0";
			txtTransformationY.Text = "0";
			txtTransformationZ.Text = "0";
			txtTranslationX.Text = "0";
			txtTranslationY.Text = "0";
			txtTranslationZ.Text = "0";
			bSettingValues = false;
			try
			{
				// Null skips the focus step in Transform. With every box at "0", the occurrence
				// gets no rotation and no translation.
				Transform(null);
			}
			catch (Exception ex)
			{
				FX64_Utility.LogException(ex, "cmdResetMatrix_Click");
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Returning true marks Escape as handled, so base dialog handling never sees it. Every
			// other key goes to the base.
			if (keyData == Keys.Escape)
			{
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		private void OutMatrix()
		{
			Matrix transformation = _occurrence.Transformation;
			txtTranslationX.Value = transformation.Translation.X;
			txtTranslationY.Value = transformation.Translation.Y;
			txtTranslationZ.Value = transformation.Translation.Z;
			double[] data = new double[15];
			transformation.GetMatrixData(ref data);
		}

		private void FillCoatingCombobox()
		{
			cmbSelectedCoating.BeginUpdate();
			cmbSelectedCoating.Items.Clear();
			// Coatings flagged IsDeleted are left out. The first remaining one is preselected;
			// with none left, no item is selected.
			foreach (FX64_Coating item in from c in FX64_Utility.Coatings
										  where !c.IsDeleted
										  select c)
			{
				cmbSelectedCoating.Items.Add(item);
			}
			cmbSelectedCoating.EndUpdate();
			if (cmbSelectedCoating.Items.Count > 0)
			{
				cmbSelectedCoating.SelectedItem = cmbSelectedCoating.Items[0];
			}
		}

		public void LoadOccurrence()
		{
			// While _initializingDialog is true, _TextChanged won't call Transform, so filling the
			// boxes below leaves the occurrence where it is.
			_initializingDialog = true;
			FillCoatingCombobox();
			if (_occurrence != null)
			{
				txtName.Text = _occurrence.Name;
				txtName.ReadOnly = true;
			    FX64_Utility.GetGlassData(cmbSelectedGlass);
                SelectedGlass = FX64_Utility.GetOccurrenceGlass(cmbSelectedGlass, _occurrence);
				cmbSelectedGlass.SelectedItem = SelectedGlass;
				Matrix matrix = _occurrence.Transformation;
				// The angles shown come from the current matrix. GetTransformationMatrix later
				// rebuilds a matrix from these same boxes as X, then Y, then Z rotations.
				EulerAngles eulerAngles = new EulerAngles(matrix, true);
				txtTransformationX.Text = eulerAngles.X1.ToString();
				txtTransformationY.Text = eulerAngles.Y1.ToString();
				txtTransformationZ.Text = eulerAngles.Z1.ToString();

				txtTranslationX.Value = matrix.Translation.X;
				txtTranslationY.Value = matrix.Translation.Y;
				txtTranslationZ.Value = matrix.Translation.Z;

				FX64_Coating displayCoating;
				// The tri-state checkbox mirrors the face coating status: None is unchecked,
				// MixedValues indeterminate, Uniform checked.
				switch (GetCoatingStatus(out displayCoating))
				{
					case FaceCoatingEnum.None:
						chkCoating.CheckState = CheckState.Unchecked;
						break;
					case FaceCoatingEnum.MixedValues:
						chkCoating.CheckState = CheckState.Indeterminate;
						break;
					case FaceCoatingEnum.Uniform:
						chkCoating.CheckState = CheckState.Checked;
						break;
				}
				if (displayCoating != null)
				{
					if (displayCoating.CoatingType == CoatingTypeEnum.AdvancedCoating)
					{
						radAdvancedCoating.Checked = true;
						cmbSelectedCoating.SelectedIndex = cmbSelectedCoating.Items.IndexOf(displayCoating);
					}
					else
					{
						radSimpleCoating.Checked = true;
						// A simple coating shows its first CoatingData entry. Those values are
						// then stored as lastUsedCoating in the order reflection, transmission,
						// absorption, the order in which decoded arrays are read below. A failed
						// save is only logged.
						txtReflection.Text = displayCoating.CoatingData[0].Reflection.ToString();
						txtAbsorption.Text = displayCoating.CoatingData[0].Absorption.ToString();
						txtTransmission.Text = displayCoating.CoatingData[0].Transmission.ToString();
						try
						{
							AppSettings appSettings = new AppSettings();
							appSettings.Settings.lastUsedCoating = frmOpticCoating.EncodeSimpleCoating(new double[3] { txtReflection.Value, txtTransmission.Value, txtAbsorption.Value });
							appSettings.Save();
						}
						catch (Exception ex)
						{
							FX64_Utility.LogException(ex, "LoadOccurrence");
						}
					}
				}
				// When the faces carry no coating, the boxes fall back to the stored
				// lastUsedCoating.
				if (displayCoating == null)
				{
					AppSettings appSettings2 = new AppSettings();
					double[] array = frmOpticCoating.DecodeSimpleCoating(appSettings2.Settings.lastUsedCoating);
					txtReflection.Value = array[0];
					txtTransmission.Value = array[1];
					txtAbsorption.Value = array[2];
				}
				GetOccurrenceParameter();
				// Light-source controls receive the occurrence. The sun source also recomputes,
				// and a failure there is logged without stopping the rest of loading.
				if (_occType == "RayLightSource")
				{
					(currentControl as FX64_RayLightSource).Occurrence = _occurrence;
				}

				if (_occType == "SunLightSource")
				{
					(currentControl as FX64_SunLightSource).Occurrence = _occurrence;

					try
					{
						(currentControl as FX64_SunLightSource).UpdateLightSource();
					}
					catch (Exception ex)
					{
						FX64_Utility.LogException(ex, "LoadOccurrence");
					}
				}
			}
			else
			{
				// With no occurrence, the name box starts as the type name and stays editable.
				txtName.Text = _occType;
				txtName.ReadOnly = false;
				FX64_Utility.GetGlassData(cmbSelectedGlass);
			}
			try
			{
				// Reflector, absorber and template types show the material panel with the first
				// glass, and light sources hide it. The planar detector hides it and selects the
				// glass named "Air"; if no such glass exists, First throws, and the catch below
				// logs it. Any other type shows the panel unless its name contains "Detector".
				if (_occType == "Grating" || _occType == "Absorber" || _occType == "Parabola" || _occType == "OffAxisParabola" || _occType == "Ellipse" || _occType == "FacetedReflector" || _occType == "LS_Template_round" || _occType == "LS_Template_rect" || _occType == "ImageSource")
				{
					pnlMaterialSelection.Visible = true;
					cmbSelectedGlass.SelectedIndex = 0;
					cmdMaterial.Selected = false;
				}
				else if (_occType == "IESLightSource" || _occType == "SunLightSource" || _occType == "RayLightSource")
				{
					pnlMaterialSelection.Visible = false;
					cmbSelectedGlass.SelectedIndex = 0;
					cmdMaterial.Selected = false;
				}
				else if (_occType == "LS_DetectorPlanar")
                {
					pnlMaterialSelection.Visible = false;
					int val = cmbSelectedGlass.Items.IndexOf(cmbSelectedGlass.Items.OfType<Glass>().Where((item) => item.Name.Equals("Air")).First());
					cmbSelectedGlass.SelectedIndex = val;
					cmdMaterial.Selected = false;
				} else
				{
					pnlMaterialSelection.Visible = !_occType.Contains("Detector"); // Detector hat nix mit coating beim template zu tun
					cmdMaterial.Selected = !_occType.Contains("Detector");
				}
			}
			catch (Exception ex2)
			{
				FX64_Utility.LogException(ex2, "LoadOccurrence");
			}
			try
			{
				// Only the types listed here show the coating panel and checkbox. The same flag is
				// also written to cmdMaterial.Selected and bShowCoating, replacing the cmdMaterial
				// choice made above.
				string[] array2 = new string[18]
			{
				"Biconcave",
				"Biconvex",
				"Meniscus",
				"Convex",
				"Concave",
				"Biconcave_Cylinder",
				"Biconvex_Cylinder",
				"Meniscus_Cylinder",
				"Convex_Cylinder",
				"Concave_Cylinder",
				"Plate",
				"Block",
				"Prism",
				"LensArray_Rect",
				"LS_DetectorSpherical",
				"Asphere_simple_convex",
				"Asphere_simple_biconvex",
				"Asphere_complex"
			};
				frmContentCenter frmContentCenter = this;
				FX64_ButtonMiddle obj = cmdMaterial;
				bool flag;
				chkCoating.Visible = (pnlCoating.Visible = (flag = array2.Contains(_occType)));
				obj.Selected = (flag = flag);
				frmContentCenter.bShowCoating = flag;
				// A hidden coating box is cleared. A shown one has its simple-coating boxes
				// reloaded from lastUsedCoating, replacing any values taken from the occurrence's
				// coating earlier.
				if (!bShowCoating)
				{
					chkCoating.Checked = false;
				}
				if (bShowCoating)
				{
					AppSettings appSettings3 = new AppSettings();
					double[] array3 = frmOpticCoating.DecodeSimpleCoating(appSettings3.Settings.lastUsedCoating);
					txtReflection.Value = array3[0];
					txtTransmission.Value = array3[1];
					txtAbsorption.Value = array3[2];
				}
			}
			catch (Exception ex3)
			{
				FX64_Utility.LogException(ex3, "LoadOccurrence");
			}
			(currentControl as FX64_IControlParameters).ParamsChangedEventHandler += FX64_ContentCenter_ParamsChangedEventHandler;
			// Clearing the flag lets later edits in the boxes move the occurrence again.
			_initializingDialog = false;
		}

		private FaceCoatingEnum GetCoatingStatus(out FX64_Coating displayCoating)
		{
			// Every face of every surface body proxy is gathered into the allFaces field.
			allFaces = (from sbp in _occurrence.SurfaceBodies.OfType<SurfaceBodyProxy>()
						from face in sbp.Faces.OfType<FaceProxy>()
						select face).ToList();
			string text = "";
			List<string> list = new List<string>();
			FaceCoatingEnum faceCoatingEnum = FaceCoatingEnum.None;
			// Faces before the first coated one are skipped. The scan stops at a face whose
			// coating differs from the first, or at an uncoated face after a coated one. Faces
			// A,A,A give Uniform. A,B,A stops at B with list [A]; since 1 is not 3, the result is
			// MixedValues. A face set of uncoated,A,A gives list [A,A]; since 2 is not 3, it is
			// MixedValues too.
			foreach (FaceProxy allFace in allFaces)
			{
				if (allFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
				{
					if (allFace.AttributeSets.get_Item((object)"FX64_Optic_Attributes").get_NameIsUsed("Coating"))
					{
						text = allFace.AttributeSets.get_Item((object)"FX64_Optic_Attributes").get_Item((object)"Coating").Value.ToString();
						if (list.Count > 0 && !list.Contains(text))
						{
							break;
						}
						list.Add(text);
					}
					else if (list.Count > 0)
					{
						break;
					}
				}
				else if (list.Count > 0)
				{
					break;
				}
			}
			if (list.Count == 0)
			{
				faceCoatingEnum = FaceCoatingEnum.None;
			}
			else
			{
				faceCoatingEnum = ((list.Count != allFaces.Count || list.Distinct().Count() != 1) ? FaceCoatingEnum.MixedValues : FaceCoatingEnum.Uniform);
			}
			if (faceCoatingEnum != FaceCoatingEnum.None)
			{
				// The first collected value stands for the whole occurrence. If it isn't a known
				// internal name, it is decoded as a simple coating from elements 0 and 2,
				// reflection and absorption in the order used elsewhere, and the simple radio is
				// checked.
				displayCoating = frmOpticCoating.GetCoatingFromInternalName(list[0]);
				if (displayCoating == null)
				{
					double[] array = frmOpticCoating.DecodeSimpleCoating(list[0]);
					displayCoating = new FX64_Coating(array[0], array[2]);
					radSimpleCoating.Checked = true;
				}
			}
			else
			{
				displayCoating = null;
			}
			return faceCoatingEnum;
		}

		public Matrix GetTransformationMatrix()
		{
			// Angles are converted with getRadians, and each rotation turns about an axis through
			// the origin. The fields keep the last vector and matrices built.
			translation = FX64_Utility.InvApp.TransientGeometry.CreateVector(txtTranslationX.Value, txtTranslationY.Value, txtTranslationZ.Value);
			xRotationMatrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
			xRotationMatrix.SetToRotation(FX64_Utility.getRadians(txtTransformationX.Value), FX64_Utility.InvApp.TransientGeometry.CreateVector(1.0, 0.0, 0.0), FX64_Utility.InvApp.TransientGeometry.CreatePoint(0.0, 0.0, 0.0));
			yRotationMatrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
			yRotationMatrix.SetToRotation(FX64_Utility.getRadians(txtTransformationY.Value), FX64_Utility.InvApp.TransientGeometry.CreateVector(0.0, 1.0, 0.0), FX64_Utility.InvApp.TransientGeometry.CreatePoint(0.0, 0.0, 0.0));
			zRotationMatrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
			zRotationMatrix.SetToRotation(FX64_Utility.getRadians(txtTransformationZ.Value), FX64_Utility.InvApp.TransientGeometry.CreateVector(0.0, 0.0, 1.0), FX64_Utility.InvApp.TransientGeometry.CreatePoint(0.0, 0.0, 0.0));
			Matrix matrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
			// The rotations are multiplied into an identity in the order X, Y, Z. Matrix products
			// don't commute, so reordering them changes the result whenever more than one angle is
			// nonzero.
			matrix.MultiplyBy(xRotationMatrix);
			matrix.MultiplyBy(yRotationMatrix);
			matrix.MultiplyBy(zRotationMatrix);
			matrix.SetTranslation(translation, false);
			return matrix;
		}

		public void Transform(TextBox sender)
		{
			// Selection events are ignored while the occurrence is moved and re-selected. The flag
			// is cleared at the end, and on exceptions _TextChanged's finally clears it too.
			FX64_Utility.IgnoreSelectSetEvents = true;
			_occurrence.Transformation = GetTransformationMatrix();
			FX64_Utility.InvApp.ActiveDocument.Update2(true);

			// imp wichtig, das hier ein Update Setzen
			FX64_Utility.SelectOccurenceInInventor(_occurrence);
			// Scene lighting is adjusted only for the rectangular template type.
			if(_occType == "LS_Template_rect") FX64_Utility.AdjustSceneLighting();
			// Focus goes back to the edited box with the caret after its last character. Any
			// failure is only logged.
			if (sender != null)
			{
				try
				{
					sender.Focus();
					sender.Select(sender.Text.Length, 0);
				}
				catch (Exception ex)
				{
					FX64_Utility.LogException(ex, "Transform");
				}
			}
			FX64_Utility.IgnoreSelectSetEvents = false;
		}

		private void _TextChanged(object sender, EventArgs e)
		{
			// Nothing is applied when there is no occurrence or while values are being set in
			// code.
			if (_occurrence == null || bSettingValues)
			{
				return;
			}
			// While any of the six boxes holds an invalid number, or loading is still running, no
			// transform is applied.
			if (txtTransformationX.ValidNumber && txtTransformationY.ValidNumber && txtTransformationZ.ValidNumber && txtTranslationX.ValidNumber && txtTranslationY.ValidNumber && txtTranslationZ.ValidNumber && !_initializingDialog)
			{
				// bSettingValues keeps text changes made during Transform from re-entering this
				// handler. The finally resets both flags even when Transform throws, though the
				// exception still propagates.
				bSettingValues = true;
				try
				{
					Transform(sender as TextBox);
				}
				finally
				{
					bSettingValues = false;
					FX64_Utility.IgnoreSelectSetEvents = false;
				}
			}
		}
	}
}
