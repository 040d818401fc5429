/*
 * Turns the ray-tracing results of the selected simulation step in the active assembly into new
 * part files, one per beam, each inserted into the assembly as an occurrence. Every eligible
 * sub-ray becomes a solid cylinder of the radius the user typed. Cylinders are grouped by the
 * display colour derived from their spectrum, unioned per colour and written as non-parametric
 * base features carrying a matching appearance. Each part is built inside one Inventor transaction
 * while a separate stopper process runs; its exit cancels the work and removes the half-built
 * part.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ralneDex.Dialogs;

/// <summary>
/// Implements the logic for the "Save Rays as Part" window.
/// </summary>
public class frmSaveRaysAsPart : FX64_Controls.FX64_WindowsForm, FX64_IFormWithSettings
{
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Label label20;
	private FX64_Controls.FX64_NumericBox numRadius;
	private FX64_Controls.FX64_ButtonMiddle cmdCancel;
	private FX64_Controls.FX64_ButtonMiddle cmdCreate;

	public frmSaveRaysAsPart()
	{
		InitializeComponent();

				Text = FX64_Utility.T("Strahlen als Bauteil speichern", Lang.Tr("Save rays as part"));
				label20.Text = FX64_Utility.T("Radius der Strahlzylinder (cm):", Lang.Tr("Cylinder body radius (cm):"));
				cmdCreate.Text = FX64_Utility.T("Erzeugen", Lang.Tr("Create"));
				cmdCancel.Text = FX64_Utility.T("Abbrechen", Lang.Tr("Cancel"));

				Opacity = 0d;

		numRadius.Value = 0.01d;
	}

	private void cmdCreate_Click(object sender, EventArgs e)
	{
		try
		{
			Inventor.AssemblyDocument invAssyDoc = FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument;

			//check if data is available
			if (FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(invAssyDoc) == -1 && FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument].Count > 0)
			{
				// Reached only when nothing is selected (-1) and the document has at least one
				// step; step 0 becomes the selection so the lookup below gets a real index.
				FX64_Utility.LambdaSpectApplication.SetSelectedSimulationStepIndex(invAssyDoc, 0);
			}

			FX64_SimulationResultData simStepData = FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument][FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(invAssyDoc)];
			double radius = numRadius.Value;

			// Each beam in the step becomes its own part file, all with the same radius and step
			// index.
			foreach (FX64_Beam raytracingData in simStepData.RaytracingData.Values)
				CreateLightRayPart(raytracingData, radius, FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(invAssyDoc));
		}
		catch (Exception ex)
		{
			FX64_Utility.LogException(ex);
			FX64_Utility.Log("Exception in frmSaveRaysAsPart > cmdCreate_Click");
		}

		// Runs whether creation succeeded or not, since the catch only logs.
		Close();
	}

	private void cmdCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void txtRadius_TextChanged(object sender, EventArgs e)
	{
		cmdCreate.Enabled = FX64_Utility.validateNumericInput(numRadius, FX64_Utility.ForeColor);
	}

		private void CreateLightRayPart(FX64_Beam argDataSet, double Radius, int stepIndex)
		{
			// Started before the try so the catch can abort it.
			Inventor.Transaction invTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "LambdaSpect: Create Lightray Part");

			try
			{
				Inventor.AssemblyDocument invActiveAssemblyDocument = FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument;
				if (invActiveAssemblyDocument == null)
					return;

				Inventor.ComponentOccurrence invNewOccurrence = null;

				Inventor.PartDocument invNewPartDocument = FX64_Utility.InvApp.Documents.Add(Inventor.DocumentTypeEnum.kPartDocumentObject, "", false) as Inventor.PartDocument;
				string argDirectory = System.IO.Path.GetDirectoryName(invActiveAssemblyDocument.FullFileName);
				// The timestamp and current millisecond are stripped of '.', ':', '/' and '\' so
				// the name has no path or drive separators. The part is saved as an .ipt in the
				// assembly's folder and placed with an identity matrix.
				string argFileName = "LightRayPart_" + DateTime.Now.ToShortDateString() + "_" + DateTime.Now.ToLongTimeString() + DateTime.Now.Millisecond;
				string argFullFileName = System.IO.Path.Combine(argDirectory, argFileName.Replace(".", "").Replace(":", "").Replace("/", "").Replace("\\", "")) + ".ipt";

				invNewPartDocument.SaveAs(argFullFileName, false);
				invNewOccurrence = invActiveAssemblyDocument.ComponentDefinition.Occurrences.Add(argFullFileName, FX64_Utility.InvApp.TransientGeometry.CreateMatrix());

				Inventor.SurfaceBody newSurfaceBody = null;
				Inventor.Point invPoint = null;
				Inventor.Point newPoint = null;
				Inventor.TransientBRep transientBRep = FX64_Utility.InvApp.TransientBRep;
				Inventor.SurfaceBody combinedSurfaceBody = null;

				Dictionary<int, System.Drawing.Color> renderStyleDictionary = new Dictionary<int, System.Drawing.Color>();

				// Maps each distinct sub-ray colour ID used by any ray to the colour of that ID's
				// spectrum; Distinct keeps Add from meeting a duplicate key.
				foreach (int subRayIndex in (from ray in argDataSet.Rays from sr in ray.SubRays select sr.SubRayColorID).Distinct().ToArray())
					renderStyleDictionary.Add(subRayIndex, FX64_SpectralColor.GetColorFromSpectrum(argDataSet.SubRaySpectrums[subRayIndex]));

				// Inverts the map into colour → IDs, so IDs whose spectra give the same colour
				// share a group; if IDs 2 and 5 both map to one colour, their cylinders go into
				// the same body and appearance.
				var Groups = (renderStyleDictionary.ToLookup(c => c.Value, c => c.Key) as System.Linq.Lookup<System.Drawing.Color, int>);
				renderStyleDictionary = null;

				System.Diagnostics.Process? killerProcess = null;
				try
				{
					// Passes a language code (de or en) and the background style string. If the
					// start fails, killerProcess stays null and the first check in the loop
					// cancels the operation.
					var psi = new System.Diagnostics.ProcessStartInfo(System.IO.Path.Combine(FX64_Utility.SystemFolder, "CalculationStopper.exe"),
						(FX64_Utility.Language == "Deutsch" ? "de" : "en") + " " + FX64_Utility.BackColorStyleString) { UseShellExecute = false, RedirectStandardInput = true };
					killerProcess = System.Diagnostics.Process.Start(psi);
				}
				catch (Exception knownEx)
				{
					FX64_Utility.LogException(knownEx);
				}

				// One pass per colour: matching sub-rays from all rays are accumulated in
				// combinedSurfaceBody, which is written out as a feature after the pass.
				foreach (System.Drawing.Color colorProp in Groups.Select(i => i.Key).Distinct())
				{
					Inventor.Asset newAsset = GetColorAsset(invNewPartDocument, colorProp);

					for (int rayIndex = 0; rayIndex < argDataSet.Rays.Count; rayIndex++)
					{
						// Checked once per ray: a missing or exited stopper counts as cancel, so
						// the occurrence, the open part and its file are removed and the
						// transaction aborted.
						if (killerProcess == null || killerProcess.HasExited)
						{
							try { invNewOccurrence.Delete(); invNewPartDocument.Close(true); System.IO.File.Delete(argFullFileName); }
							catch (Exception knownEx) { FX64_Utility.LogException(knownEx); }

							invTransaction.Abort();
							return;
						}

						for (int subRayIndex = 0; subRayIndex < argDataSet.Rays[rayIndex].SubRays.Count; subRayIndex++)
						{
							foreach (int subIndex in Groups[colorProp])
							{
								if (argDataSet.Rays[rayIndex].SubRays[subRayIndex].SubRayColorID == subIndex)
								{
									// This break only leaves the loop over group IDs, so the ray's
									// next sub-ray is still processed.
									if (argDataSet.Rays[rayIndex].ParentRay != null && subRayIndex == 0)
										break;

									invPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint(argDataSet.Rays[rayIndex].SubRays[subRayIndex].StartVertex[0],
										argDataSet.Rays[rayIndex].SubRays[subRayIndex].StartVertex[1],
										argDataSet.Rays[rayIndex].SubRays[subRayIndex].StartVertex[2]);
									newPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint(argDataSet.Rays[rayIndex].SubRays[subRayIndex].EndVertex[0],
										argDataSet.Rays[rayIndex].SubRays[subRayIndex].EndVertex[1],
										argDataSet.Rays[rayIndex].SubRays[subRayIndex].EndVertex[2]);

									// Every radius argument is Radius, giving a straight cylinder
									// from the end vertex to the start vertex.
									newSurfaceBody = transientBRep.CreateSolidCylinderCone(newPoint, invPoint, Radius, Radius, Radius);

									if (combinedSurfaceBody == null)
									{
										combinedSurfaceBody = newSurfaceBody;
										break;
									}
									else
									{
										// DoBoolean merges the new cylinder into
										// combinedSurfaceBody. If the union throws, the body built
										// so far is written out as its own base feature with this
										// colour's appearance, and accumulation restarts from the
										// new cylinder, so a failed union splits a colour into
										// several features.
										try { transientBRep.DoBoolean(combinedSurfaceBody, newSurfaceBody, Inventor.BooleanTypeEnum.kBooleanTypeUnion); break; }
										catch (Exception knownEx) {
											FX64_Utility.LogException(knownEx);

											Inventor.ObjectCollection invObjCollOut = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
											invObjCollOut.Add(combinedSurfaceBody);
											Inventor.NonParametricBaseFeatureDefinition invNonParaFtureDef = (invNewOccurrence.Definition as Inventor.PartComponentDefinition).Features.NonParametricBaseFeatures.CreateDefinition();
											invNonParaFtureDef.BRepEntities = invObjCollOut;
											invNonParaFtureDef.OutputType = Inventor.BaseFeatureOutputTypeEnum.kSolidOutputType;
											Inventor.NonParametricBaseFeature invNonParaFture = (invNewOccurrence.Definition as Inventor.PartComponentDefinition).Features.NonParametricBaseFeatures.AddByDefinition(invNonParaFtureDef);
											if (invNonParaFture.Appearance.DisplayName != newAsset.DisplayName)
												invNonParaFture.Appearance = newAsset;
											combinedSurfaceBody = newSurfaceBody;
											break;
										}
									}
								}
							}
						}
					}

					// A colour with no eligible sub-rays leaves the body null and adds no feature.
					if (combinedSurfaceBody != null)
					{
					Inventor.ObjectCollection invObjColl = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
					invObjColl.Add(combinedSurfaceBody);
					Inventor.NonParametricBaseFeatureDefinition invNonParaFeatureDef = (invNewOccurrence.Definition as Inventor.PartComponentDefinition).Features.NonParametricBaseFeatures.CreateDefinition();
					invNonParaFeatureDef.BRepEntities = invObjColl;

					invNonParaFeatureDef.OutputType = Inventor.BaseFeatureOutputTypeEnum.kSolidOutputType;
					Inventor.NonParametricBaseFeature invNonParaFeature = (invNewOccurrence.Definition as Inventor.PartComponentDefinition).Features.NonParametricBaseFeatures.AddByDefinition(invNonParaFeatureDef);
					if (invNonParaFeature.Appearance.DisplayName != newAsset.DisplayName)
						invNonParaFeature.Appearance = newAsset;
					}
					// Cleared so the next colour's pass starts with an empty body.
					combinedSurfaceBody = null;

				}

				try
				{
					// The stopper is no longer needed once every colour is built; a failure to
					// kill it is only logged.
					killerProcess.Kill();
				}
				catch (Exception ex) { FX64_Utility.LogException(ex); }

				killerProcess = null;
				Groups = null;

				GC.Collect();

				// Success path: the part is saved and closed, the assembly refreshed and the
				// transaction committed; an exception anywhere above aborts the transaction and
				// shows an error box instead.
				invNewPartDocument.Save();
				invNewPartDocument.Close(false);
				invActiveAssemblyDocument.Update2(true);

				invTransaction.End();
		}
		catch (Exception ex)
		{
			FX64_Utility.LogException(ex);
			FX64_Utility.Log("Exception in frmSaveRaysAsPart > CreateLightRayPart");
			invTransaction.Abort();

			System.Windows.Forms.MessageBox.Show(Lang.Tr("LambdaSpect failed to create a Part Component from the current set of light rays!"), "LambdaSpect Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		}
		finally
		{
			GC.Collect();
		}
	}

		/// <summary>
		/// Render-style counterpart of GetColorAsset, using the same three-digit R, G, B name. A
		/// new style is black in ambient, specular and diffuse and carries the colour only as
		/// emissive, with no refraction or reflectivity and full opacity.
		/// </summary>
		[Obsolete]
		private Inventor.RenderStyle GetInventorRenderStyleFromColor(Inventor.PartDocument doc, System.Drawing.Color InputColor)
		{
			Inventor.RenderStyle rs = null;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(InputColor.R.ToString("000"));
			sb.Append(InputColor.G.ToString("000"));
			sb.Append(InputColor.B.ToString("000"));
			byte R = System.Convert.ToByte(InputColor.R);
			byte G = System.Convert.ToByte(InputColor.G);
			byte B = System.Convert.ToByte(InputColor.B);
            string styleName = sb.ToString();

			try
			{
				// An indexer failure is treated as "not found".
				rs = doc.RenderStyles[styleName];
			}
			catch (Exception ex) { FX64_Utility.LogException(ex); FX64_Utility.Log("Exception in frmSaveRaysAsPart > GetInventorRenderStyleFromColor"); rs = null; }
			
			if (rs == null)
			{
				rs = doc.RenderStyles.Add(styleName);
				rs.SetAmbientColor(0, 0, 0);
				rs.SetSpecularColor(0, 0, 0);
				rs.SetDiffuseColor(0, 0, 0);
				rs.SetEmissiveColor(R, G, B);
				rs.Refraction = 0d;
				rs.Reflectivity = 0d;
				rs.Opacity = 1d;
			}
			return rs;
		}

		/// <summary>
		/// Finds or creates an appearance named by the colour's R, G and B as three zero-padded
		/// digits each; (255, 0, 12) gives "255000012". A missing name makes the indexer throw,
		/// which is logged and falls through to creating a Generic appearance with that diffuse
		/// colour and zero reflectivity at 0° and 90°. Returns null when no document is given.
		/// </summary>
		private static Inventor.Asset GetColorAsset(Inventor.PartDocument parentDoc, System.Drawing.Color color)
		{
			if (parentDoc == null)
				return null;

			string mDisplayName = color.R.ToString("000") + color.G.ToString("000") + color.B.ToString("000");
			try
			{
				return parentDoc.Assets[mDisplayName];
			}
			catch (Exception ex) { FX64_Utility.LogException(ex); }

			Inventor.Asset oAppearanceAsset = parentDoc.Assets.Add(Inventor.AssetTypeEnum.kAssetTypeAppearance, "Generic", mDisplayName, mDisplayName);

			Inventor.TransientObjects invTransObj = FX64_Utility.InvApp.TransientObjects;
			((Inventor.ColorAssetValue)oAppearanceAsset["generic_diffuse"]).Value = invTransObj.CreateColor(color.R, color.G, color.B);
			((Inventor.FloatAssetValue)oAppearanceAsset["generic_reflectivity_at_0deg"]).Value = 0;
			((Inventor.FloatAssetValue)oAppearanceAsset["generic_reflectivity_at_90deg"]).Value = 0;

			return oAppearanceAsset;
		}

	/// <summary>
	/// Only the window Location is stored; LoadSettings reads it back through
	/// AppSettings.ValidateLocation.
	/// </summary>
	public void SaveSettings()
		{
			AppSettings settings = new AppSettings();

		settings.Settings.frmSaveRayAsPart = Location;
		settings.Save();
	}

	public void LoadSettings()
		{
			AppSettings settings = new AppSettings();

		Location = AppSettings.ValidateLocation(settings.Settings.frmSaveRayAsPart);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();

		base.Dispose(disposing);
	}

	/// <summary>
	/// The radius box accepts any number: MinValue and MaxValue are both 0 with UseMinMaxValue off,
	/// and its TextChanged drives txtRadius_TextChanged.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSaveRaysAsPart));
		label20 = new System.Windows.Forms.Label();
		numRadius = new FX64_Controls.FX64_NumericBox();
		cmdCancel = new FX64_Controls.FX64_ButtonMiddle();
		cmdCreate = new FX64_Controls.FX64_ButtonMiddle();
		SuspendLayout();
		// 
		// label20
		// 
		resources.ApplyResources(label20, "label20");
		label20.FlatStyle = System.Windows.Forms.FlatStyle.System;
		label20.Name = "label20";
		// 
		// numRadius
		// 
		numRadius.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
		numRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(numRadius, "numRadius");
		numRadius.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
		numRadius.IsInteger = false;
		numRadius.MaxValue = 0d;
		numRadius.MinValue = 0d;
		numRadius.Name = "numRadius";
		numRadius.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
		numRadius.Precision = 12;
		numRadius.StaticColor = false;
		numRadius.UseMinMaxValue = false;
		numRadius.Value = 0.01d;
		numRadius.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.AnyNumber;
		numRadius.TextChanged += new EventHandler(txtRadius_TextChanged);
		// 
		// cmdCancel
		// 
		cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		resources.ApplyResources(cmdCancel, "cmdCancel");
		cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
		cmdCancel.Name = "cmdCancel";
		cmdCancel.Selected = false;
		cmdCancel.SuppressInventorSelectSetChanges = true;
		cmdCancel.Click += new EventHandler(cmdCancel_Click);
		// 
		// cmdCreate
		// 
		cmdCreate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		resources.ApplyResources(cmdCreate, "cmdCreate");
		cmdCreate.ForeColor = System.Drawing.SystemColors.Control;
		cmdCreate.Name = "cmdCreate";
		cmdCreate.Selected = false;
		cmdCreate.SuppressInventorSelectSetChanges = true;
		cmdCreate.Click += new EventHandler(cmdCreate_Click);
		// 
		// frmSaveRaysAsPart
		// 
		resources.ApplyResources(this, "$this");
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		BackColor = System.Drawing.SystemColors.ControlDarkDark;
		Controls.Add(cmdCancel);
		Controls.Add(cmdCreate);
		Controls.Add(label20);
		Controls.Add(numRadius);
		ForeColor = System.Drawing.SystemColors.ActiveCaption;
		Name = "frmSaveRaysAsPart";
		Opacity = 0.9999999999999999d;
		ShowIcon = false;
		ResumeLayout(false);
		PerformLayout();
	}
}
