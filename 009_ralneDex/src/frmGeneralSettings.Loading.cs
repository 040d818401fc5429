/*
 * Builds the settings dialog's lists and copies the current general settings into its controls.
 * FillHeatmaps fills the overlay combo, whose first entry is grayscale, whose middle entries are
 * gradients read from an XML file or built in, and whose last entry is an edit-list entry.
 * ShowSettingsInForm relies on that layout, so it must run after FillHeatmaps. ShowSettingsInForm
 * sets each control from mySettings, records a few load-time values and ends with
 * LoadSettingsFromFile. The event handlers apply back-colour changes at once, reset all settings
 * to defaults, switch which page panel is shown, and set German or translated captions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ralneDex.FX64_Controls;
using static ralneDex.FX64_LambdaSpectApplication;
using System.IO;
using System.Drawing;
using ralneDex.Classes;

namespace ralneDex
{
	public partial class frmGeneralSettings : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
	{
	#region Form Loading Stuff	

		/// <summary>
		/// Rebuilds the overlay combo so that index 0 is always the grayscale entry and the last
		/// index is always the edit-list entry, with the gradients between them.
		/// </summary>
		private void FillHeatmaps()
		{
			// The gradient file is looked up in a Data\Heatmaps folder beside the executing
			// assembly, not in the working directory.
			string path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Data\Heatmaps\Gradients.xml";

			// BeginUpdate/EndUpdate stop the combo repainting once per added item while the list
			// is rebuilt.
			cmbFilters.BeginUpdate();
			cmbFilters.Items.Clear();
			if (FX64_Utility.Language == "Deutsch")
			{
				cmbFilters.Items.Add("Graustufen");
			}
			else
			{				
				cmbFilters.Items.Add(Lang.Tr("Grayscale"));
			}
			List<FX64_Detector.GradientProperties> gradients = null;
			// A missing file, or a read that returns null, both fall through to the built-in
			// gradients on the next line.
			if (File.Exists(path)) gradients = FX64_Serialization.readXML<List<FX64_Detector.GradientProperties>>(path);
			if (gradients == null) gradients = BuiltInHeatmaps();
			// Gradient objects are added as items themselves, so a later lookup can match them by
			// Name.
			cmbFilters.Items.AddRange(gradients.ToArray());

			if (FX64_Utility.Language == "Deutsch")
			{
				cmbFilters.Items.Add("<LISTE BEARBEITEN>");
			}
			else
			{
				cmbFilters.Items.Add(Lang.Tr("<EDIT LIST>"));
			}
			cmbFilters.EndUpdate();
		}

		/// <summary>The gradients of the list while Data\Heatmaps\Gradients.xml holds none.</summary>
		internal static List<FX64_Detector.GradientProperties> BuiltInHeatmaps()
		{
			// The two built-in gradients share the same six colours and differ only in their name
			// and last constructor argument, 16 versus 256.
			return new List<FX64_Detector.GradientProperties>()
			{
				new FX64_Detector.GradientProperties("Spectrum (16)",new List<Color>{Color.Blue,Color.Cyan,Color.Lime,Color.Yellow,Color.Orange,Color.Red},16),
				new FX64_Detector.GradientProperties("Spectrum (256)",new List<Color>{Color.Blue,Color.Cyan,Color.Lime,Color.Yellow,Color.Orange,Color.Red},256)
			};
		}

		/// <summary>
		/// die Einstellungen auf dem Dialog darstellen
		/// </summary>
		private void ShowSettingsInForm()
		{
			// The glass combo is filled and preselected from the glass found under the saved
			// default glass name.
			FX64_Utility.GetGlassData(cmbLSGlass, FX64_Utility.GetGlassByName(mySettings.DefaultGlassName),false);

			// If BackColorStyle is neither of these two values, both radios end up unchecked.
			radDark.Checked = FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor;
			radLight.Checked = FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.LightBackColor;

			labHighlightColor.BackColor = mySettings.HighlightColor.AsSystemDrawingColor();

			// The opaque radio is set as the inverse, so exactly one of the pair shows as checked.
			radTransparent.Checked = mySettings.BackgroundTransparent;
			radOpaque.Checked = !radTransparent.Checked;

			// These load-time copies, with styleChanged reset to false, let later code compare
			// against what the dialog opened with.
			backColorStyleAtLoadTime = mySettings.BackColorStyle;
			transparentAtLoadTime = mySettings.BackgroundTransparent;
			styleChanged = false;

			chkGlassTreatment.Checked = mySettings.TreatInventorGlassAsLSGlass;

			chkIgnoreInvisible.Checked = mySettings.IgnoreInvisibleParts;
			chkIgnoreDisabled.Checked = mySettings.IgnoreDisabledParts;
			chkLogExceptions.Checked = mySettings.bCreateLogFiles;
			chkClassicBrowser.Checked = mySettings.UseClassicBrowser;
			// Any exception while reading telemetry consent is swallowed, and the checkbox keeps
			// its previous state.
			try { chkUsageStats.Checked = ElnoNo.Lic.FX64Telemetry.Consent; } catch { }
			classicBrowserAtLoad = mySettings.UseClassicBrowser;

			string forced = LanguageSetting.Chosen;
			// An empty chosen language means "not forced", so the language currently in use is
			// shown instead.
			languageAtLoad = forced == "" ? FX64_Utility.Language : forced;
			// IndexOf returns -1 for a language not in LanguageSetting.Values, and Math.Max turns
			// that into 0, selecting the first entry.
			cmbLanguage.SelectedIndex = Math.Max(0, Array.IndexOf(LanguageSetting.Values, languageAtLoad));

			// Any backend other than CUDA shows as OpenCL.
			optBackendCUDA.Checked = mySettings.GpuBackend == RayTracerOpenCL.Configuration.GpuBackend.CUDA;
			optBackendOpenCL.Checked = !optBackendCUDA.Checked;

			chkUseRemoteServer.Checked = mySettings.UseRemoteServer;
			txtRemoteServerUrl.Text = mySettings.RemoteServerUrl;
			txtRemoteApiKey.Text = mySettings.RemoteApiKey;
			txtRemoteTlsThumbprint.Text = mySettings.RemoteTlsThumbprint;

			chkLighting.Checked = mySettings.SceneLighting;
			chkCoatingRenderstyles.Checked = mySettings.CoatingRenderstyles;
			
			radUserPick.Checked = mySettings.bUserdefinedComponentSavePaths;
			radDefaultPath.Checked = !radUserPick.Checked;

			txtSizeX.Text = mySettings.AnimationBaseSettings.MainFrameWidth.ToString();
			txtSizeY.Text = mySettings.AnimationBaseSettings.MainFrameHeight.ToString();
			// Rewind is not read from the settings and always starts unchecked.
			chkRewind.Checked = false;

			// The two selection radios are compared separately, so a SelectionBehavior value
			// matching neither leaves both unchecked.
			radBrowserSelection.Checked = mySettings.SelectionBehavior == FX64_GeneralSettings.DialogSelectionEnum.SelectedBrowserItem;

			radInventorSelection.Checked = mySettings.SelectionBehavior == FX64_GeneralSettings.DialogSelectionEnum.SelectedInventorOccurrence;

			radSplitPolychromaticSpectrums.Checked = mySettings.Dispersion;
			radTreatRichSpectrumAsOneWavelength.Checked = !radSplitPolychromaticSpectrums.Checked;
			chkFakeColorDispersion.Checked = mySettings.FakeColorDispersion;
			// Fake colour dispersion can only be edited while dispersion (splitting spectra) is
			// on.
			chkFakeColorDispersion.Enabled = mySettings.Dispersion;
			numWavelengthOfPolychromaticSpectrum.Value = mySettings.SingleWavelength;		

			numLambdaSpectRays.Value = mySettings.GpuRaysMultiplier;

			foreach (CheckBox chk in grpViews.Controls.OfType<CheckBox>())
			{
				// Each checkbox in grpViews must carry an eAdditionalViews value in its Tag,
				// because the unboxing cast throws for any other Tag.
				chk.Checked = mySettings.AnimationBaseSettings.SelectedViews.Contains((FX64_Animation_BaseSettings.eAdditionalViews)chk.Tag);
			}

			chkDetectorNames.Checked = mySettings.AnimationBaseSettings.SerialSimDetectorNames;

			// Any distribution other than random or grid, including values added later, falls to
			// the random-around-grid option.
			switch (mySettings.Distribution)
			{
				case FX64_Beam.PointDistributionEnum.RandomDistribution:
				{
					optPositionRandom.Checked = true; break;
				}
				case FX64_Beam.PointDistributionEnum.GridDistribution:
				{
					optPositionGrid.Checked = true; break;
				}
				default:
				{
					optGridRandom.Checked = true; break;
				}
			}

			originalStyle = FX64_Utility.BackColorStyle;
			
			
			// This switch has no default, so an unmatched mechanism leaves the four radios as they
			// already were.
			switch (mySettings.PropagationMechanism)
			{
				case GeometryDefinitions.Coating.PropagationMechanismEnum.MONTECARLO_NO_ABSORPTION:
				{
					radMonteCarloWithoutAbsorbtion.Checked = true; break;
				}
				case GeometryDefinitions.Coating.PropagationMechanismEnum.MONTECARLO_WITH_ABSORPTION:
				{
					radMonteCarloWithAbsorbtion.Checked = true; break;
				}
				case GeometryDefinitions.Coating.PropagationMechanismEnum.REFLECTION:
				{
					radReflectionOnly.Checked = true; break;
				}
				case GeometryDefinitions.Coating.PropagationMechanismEnum.TRANSMISSION:
				{
					radTransmissionOnly.Checked = true; break;
				}
			}

			numTolerance.Value = mySettings.LineSegmentTolerance;
			numPolygonTolerance.Value = mySettings.DPolygonTolerance;

			// Unsupported Faces
			bool show = mySettings.BShowUnsupportedSummary && !mySettings.BTriangleRaytracing && !mySettings.BIgnoreTranslationErrors; // This option cannot be activated with Triangle Raytracing

			// Auto approximation is the fallback when neither the summary nor ignoring applies,
			// e.g. BShowUnsupportedSummary true with BTriangleRaytracing true gives show false, so
			// this radio is checked.
			radAutoApproximation.Checked = !show && !mySettings.BIgnoreTranslationErrors;
			radIgnoreUnsupportedFailed.Checked = mySettings.BIgnoreTranslationErrors;
			radShowUnsupported.Checked = show; // BTriangleRaytracing cannot be true at this point

			// Kernels
			radFullConfig.Checked = mySettings.BLoadPolynomialSolver;
			// Full configuration and dynamic configuration are kept as exact opposites.
			radDynamicConfig.Checked = !radFullConfig.Checked;

			
			// The stored value is the name of the radio to check, and any other string leaves all
			// three as they were.
			switch (mySettings.RayEdgeCollision)
			{
				case "radEndRay":
					radEndRay.Checked = true;
					radPickFace.Checked = false;
					radThrough.Checked = false;
					break;
				case "radPickFace":
					radEndRay.Checked = false;
					radPickFace.Checked = true;
					radThrough.Checked = false;
					break;
				case "radThrough":
					radEndRay.Checked = false;
					radPickFace.Checked = false;
					radThrough.Checked = true;
					break;
			}
			chkSplitRays.Checked = mySettings.PartialReflections;
			chkShowVoidRays.Checked = mySettings.ShowVoidRays;
			chkLightOn.Checked = mySettings.LightOn;
			chkSaveRays.Checked = mySettings.BSaveGPURays;
			chkEnableGPUDebug.Checked = mySettings.BEnableGPUDebug;
			chkCacheSimulationResults.Checked = mySettings.CacheSimulationResults;
	
			txtIterations.Text = mySettings.IterationsCount.ToString();
			// The threshold is stored as a fraction and shown as a percent, e.g. 0.05 is displayed
			// as "5".
			txtIntensityThreshold.Text = (mySettings.IntensityThreshold * 100).ToString();
			txtBeamLength.Text = mySettings.BeamLength.ToString();
			txtTIRCap.Text = mySettings.MaxTotalInternalReflections.ToString();

			//UnitOfMeasure
			cmbLengthUnits.Items.Clear();
			// The unit list is cleared first, so calling this method again (as the reset does)
			// does not duplicate entries.
			cmbLengthUnits.Items.Add(UnitsOfMeasure.LengthUnit.Millimeter);
			cmbLengthUnits.Items.Add(UnitsOfMeasure.LengthUnit.Centimeter);
			cmbLengthUnits.Items.Add(UnitsOfMeasure.LengthUnit.Meter);
			cmbLengthUnits.Items.Add(UnitsOfMeasure.LengthUnit.Inch);
			cmbLengthUnits.Items.Add(UnitsOfMeasure.LengthUnit.Foot);
			cmbLengthUnits.Items.Add(UnitsOfMeasure.LengthUnit.Yard);
			cmbLengthUnits.SelectedItem = mySettings.LengthUnit;

			//Default Sun Light-soure targets
			this.radSunFullAssembly.Checked = mySettings.SunLightSourceTargetFullAssemly;
			// Optical-items-only is shown as the inverse of the full-assembly flag.
			this.radSunOpticalItems.Checked = !this.radSunFullAssembly.Checked;

			// Any target type other than coating or material shows as "both".
			switch (mySettings.SunLightSourceTargetType)
			{
				case FX64_LightSourceSun.TargetFacesEnum.FacesWithCoating:
					radSunTargetCoating.Checked = true;
					break;
				case FX64_LightSourceSun.TargetFacesEnum.FacesWithMaterial:
					radSunTargetMaterial.Checked = true;
					break;
				default:					
					radSunTargetBoth.Checked = true;
					break;
			}
			// The radio state is written back into the settings, with 1 for material, 0 for
			// coating and 2 otherwise, so the stored value matches what the dialog shows.
			mySettings.SunLightSourceTargetType = (FX64_LightSourceSun.TargetFacesEnum)(radSunTargetMaterial.Checked ? 1 : (radSunTargetCoating.Checked ? 0 : 2));

			//nachträglich die ganzen Datendarstellungsoptionen auf den Allgemeinen Dialog gepackt:
			optPlotColorimetry.Checked = mySettings.PlotTypeSelected == 0;
			// Each plot radio is set from its own number, 0 to 4, and a value outside that range
			// leaves all five unchecked.
			optPlotIlluminance.Checked = mySettings.PlotTypeSelected == 1;
			optPlotIrradiance.Checked = mySettings.PlotTypeSelected == 2;

			optPlotDegree.Checked = mySettings.PlotTypeSelected == 3;
			optPlotAngle.Checked =  mySettings.PlotTypeSelected == 4;

			// No overlay selects index 0, which FillHeatmaps always fills with the grayscale
			// entry.
			if (mySettings.DetectorOverlay == null)
			{
				cmbFilters.SelectedIndex = 0;
			}
			else
			{
				try
				{
					// The saved overlay is matched by Name among the gradient items only, and
					// FirstOrDefault yields null when no name matches.
					cmbFilters.SelectedItem = cmbFilters.Items.OfType<FX64_Detector.GradientProperties>().FirstOrDefault(prp => prp.Name == mySettings.DetectorOverlay.Name);
					if (cmbFilters.SelectedItem == null) cmbFilters.SelectedIndex = 0; // it must have been deleted from the list!
				}
				catch (Exception Ex)
				{
					// A failed lookup is logged and falls back to grayscale rather than stopping
					// the dialog from loading.
					FX64_Utility.LogException(Ex, "ShowSettingsInForm");
					cmbFilters.SelectedIndex = 0;
				}
			}
			// Runs last, after every control above has been set from mySettings.
			LoadSettingsFromFile();
		}

	#endregion

	#region Control EventHandler

		/// <summary>
		/// Both back-colour radios raise this, so only the one becoming checked acts, and the one
		/// being unchecked is ignored.
		/// </summary>
		private void radBackColorChanged(object sender, EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				FX64_GeneralSettings mySettings = FX64_Utility.LambdaSpectApplication.GeneralSettings;
				// Dark maps to enum value 0 and light to 1, and the same value goes both into the
				// general settings and into FX64_Utility before the form is restyled.
				eBackColorStyle style = (eBackColorStyle)(radDark.Checked ? 0 : 1);
				mySettings.BackColorStyle = (eBackColorStyle)(radDark.Checked ? 0 : 1);
				FX64_Utility.BackColorStyle = style;
				SetStyleToControl();
			}
		}

		/// <summary>
		/// As with the colour radios, only the newly checked style radio does the work.
		/// </summary>
		private void radBackStyleChanged(object sender, EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent = radTransparent.Checked;
				// Transparent background forces the dark style and locks the dark/light choice,
				// and opaque unlocks it again.
				if (radTransparent.Checked)
				{
					radDark.Checked = true;
					pnlDarkLight.Enabled = false;					
				}
				else
				{					
					pnlDarkLight.Enabled = true;
				}
				SetStyleToControl();
			}
		}

		/// <summary>
		/// Walks the whole control tree depth-first and gives every child the same fore and back
		/// colours, then adds the extra styling that group boxes, middle buttons and sliders need.
		/// </summary>
		private void recursecontrols(Control parentControl, System.Drawing.Color Fore, System.Drawing.Color Back, eBackColorStyle Style)
		{
			foreach (Control childControl in parentControl.Controls)
			{
				childControl.ForeColor = Fore;
				childControl.BackColor = Back;
				if (childControl is FX64_GroupBox) (childControl as FX64_GroupBox).SetStyleToControl(Fore, Style);
				// Middle buttons also receive the current transparency state, read directly from
				// the radio.
				if (childControl is FX64_ButtonMiddle) (childControl as FX64_ButtonMiddle).SetStyleToControl(Fore: Fore, Style: Style, Back: Back, transparent: radTransparent.Checked);
				// Slider colours are set after BackColor above, so they pick up the new back
				// colour.
				if (childControl is FX64_Slider)
				{
					(childControl as FX64_Slider).ElapsedInnerColor = Fore;
					(childControl as FX64_Slider).ElapsedOuterColor = childControl.BackColor;
					(childControl as FX64_Slider).BarOuterColor = childControl.BackColor;
				}
				if (childControl.Controls != null) recursecontrols(childControl, Fore, Back, Style); //**********!!!! REKURSION !!!!***********
			}
		}

		private void cmdReset_Click(object sender, EventArgs e)
		{
			// An open browser dialog is moved to (100, 100) before it is closed.
			if (FX64_Utility.LambdaSpectApplication.BrowserDialog != null)
			{ FX64_Utility.LambdaSpectApplication.BrowserDialog.Location = new System.Drawing.Point(100, 100); FX64_Utility.LambdaSpectApplication.BrowserDialog.Close(); }

			Properties.Settings settings = new Properties.Settings();
			// Resets the stored application settings and saves them at once, so the reset persists
			// even if the dialog is cancelled.
			settings.Reset();

			settings.Save();
			// A fresh default settings object replaces the field, and ShowSettingsInForm then
			// shows those defaults in every control.
			mySettings = new FX64_GeneralSettings();
			ShowSettingsInForm();

		}

	#endregion

	#region localization

		/// <summary>
		/// Outside German only four captions are passed through Lang.Tr, and all other controls
		/// keep their designer text; in German every caption below is set from a fixed string.
		/// </summary>
		public void InitializeLanguage()
		{
			if (FX64_Utility.Language != "Deutsch")
			{
				grpLanguage.CaptionText = Lang.Tr("Language");
				lblLanguageNote.Text = Lang.Tr("Takes effect after restarting Inventor.");
				chkClassicBrowser.Text = Lang.Tr("Use the previous browser");
				chkUsageStats.Text = Lang.Tr("Send anonymous usage statistics (optional)");
			}

			if (FX64_Utility.Language == "Deutsch")
			{
				grpLanguage.CaptionText = "Sprache";
				lblLanguageNote.Text = "Wird nach dem Neustart von Inventor wirksam.";
				cmdGeneral.Text = "Allgemein";
				grpOnCollision.CaptionText = "Bei Kollision";

				cmdReset.Text = "Standardwerte";
				cmdCancel.Text = "Abbrechen";

				chkUseRemoteServer.Text = "Auf einem Server rechnen";

				radEndRay.Text = "Beenden";
				radPickFace.Text = "Grenzfläche";
				radThrough.Text = "Passieren";
				this.Text = "LambdaSpect Allgemeine Einstellungen";
				chkGlassTreatment.Text = "Inventor \"Glas\" behandeln als";
				chkIgnoreDisabled.Text = "Deaktivierte Teile ignorieren";
				chkIgnoreInvisible.Text = "Unsichtbare Teile ignorieren";
				chkLogExceptions.Text = "Logdateien erzeugen";

				grpApplication.CaptionText = "Anwendungseinstellungen";
				grpGlass.CaptionText = "Glas Material";
				grpLightSim.CaptionText = "Licht Einstellungen";

				lblBackColor.Text = "Hintergrund:";
				lblBackStyle.Text = "Hintergrund Stil";
				radOpaque.Text = "Standard";
				radTransparent.Text = "Transparent";

				grpOpenOnSelect.CaptionText = "LambdaSpect Dialoge anzeigen für:";
				radBrowserSelection.Text = "Selektiertes Browserelement";
				chkClassicBrowser.Text = "Bisherigen Browser verwenden";
				chkUsageStats.Text = "Anonyme Nutzungsstatistik senden (optional)";
				radInventorSelection.Text = "Selektiertes Bauteil in Inventor";

				lblColor.Text = "Hervorhebung (Strahlen)";
				radDark.Text = "Dunkel";
				radLight.Text = "Hell";

				grpInventorObjects.CaptionText = "Objektdarstellung in Inventor";
				chkCoatingRenderstyles.Text = "Optische Beschichtungen als Renderstyles anzeigen";
				chkLighting.Text = "Inventor Szenenbeleuchtung an Lichtquellenspektren anpassen";

				grpDetectorSize.CaptionText = "Detektor Größe";
				radFixedSize.Text = "Auflösung";
				radPixelSize.Text = "Pixelgröße";

				grpDetectorDisplayImage.CaptionText = "Detektor Bildtyp";
				optPlotColorimetry.Text = "Lichtfarben";
				optPlotIlluminance.Text = "Beleuchtung";
				optPlotIrradiance.Text = "Bestrahlung";
				optPlotDegree.Text = "Polarisationsgrad";
				optPlotAngle.Text = "Polarisationswinkel";

				lblDetectorOverlay.Text = "Einfärbung";

				pnlSplines.CaptionText = "Vereinfachung höhergradiger BSplines";
				lblPolyLine.Text = "Liniensegmente Toleranz";

				grpFrame.CaptionText = "Einzelbilder";
				lblFrameSize.Text = "Bildgröße";

				grpSerialSim.CaptionText = "Parameter Simulation";
				chkDetectorNames.Text = "Detektor Name und Wert aufzeichnen";

				grpViews.CaptionText = "Zusätzliche Ansichten";
				chkTop.Text = "Oben";
				chkRight.Text = "Rechts";
				chkLeft.Text = "Links";
				chkBottom.Text = "Unten";
				chkFront.Text = "Vorn";
				chkBack.Text = "Hinten";
				chkIsoBottomLeft.Text = "Iso Unten Links";
				chkIsoBottomRight.Text = "Iso Unten Rechts";
				chkIsoTopLeft.Text = "Iso Oben Links";
				chkIsoTopRight.Text = "Iso Oben Rechts";

				grpRaysLiveSpan.CaptionText = "Strahlen Lebensdauer";
				labBeamLength.Text = "Länge";
				lblTIR.Text = "max. TIR (0 = kein limit)";
				lblMax.Text = "max. Anzahl Durchläufe";
				lblMinIntensity.Text = "min. %";
				chkCacheSimulationResults.Text = "Simulationsergebnisse cachen";
				this.Text = "LambdaSpect Allgemeine Einstellungen";
				grpLsComponentsSavePath.CaptionText = "LambdaSpect Bauteile speichern";
				radDefaultPath.Text = "In Standardpfad speichern";
				radUserPick.Text = "Benutzereingabe";

				grpDebugging.CaptionText = "sichtbare Debug Strahlen";
				labGpuRaysMultiplier.Text = "GPU Strahlen Multiplikator";
				chkLightOn.Text = "Strahlen visualisieren";
				chkShowVoidRays.Text = "Strahlen ins Leere";
				chkSplitRays.Text = "Strahlen teilen";

				grpRichSpectrumHandling.CaptionText = "Polychromatische Spektren";
				radTreatRichSpectrumAsOneWavelength.Text = "Wie einzelne Wellenlänge behandeln:";
				radSplitPolychromaticSpectrums.Text = "Aufgeteilt in Wellenlängen";
				chkFakeColorDispersion.Text = "Anzeigefarben unabhängig von Spektralwerten (nur CPU)";

				grpSimulationMethod.CaptionText = "OpenCL Kernel Simulationsmethode (beta)";
				radMonteCarloWithAbsorbtion.Text = "Monte Carlo mit Absorption";
				radMonteCarloWithoutAbsorbtion.Text = "Monte Carlo ohne Absorption";
				radTransmissionOnly.Text = "Nur Transmission";
				radReflectionOnly.Text = "Nur Reflexion";

				pnlPositioning.CaptionText = "Strahlenverteilung";
				optPositionGrid.Text = "Gitternetz";
				optPositionRandom.Text = "Zufällig";
				optGridRandom.Text = "Zufällig um Gitternetz";

				pnlUnsupportedFaces.CaptionText = "Behandlung von nicht unterstützten Flächentypen";
				radShowUnsupported.Text = "Zusammenfassung aller nicht unterstützten Geometrien anzeigen";
				radAutoApproximation.Text = "Automatisch als Polygonmodelle übersetzen";
				radIgnoreUnsupportedFailed.Text = "Nicht übersetzbare Geometrien ignorieren";
				lblTriangleMeshTolerance.Text = "Polygon Gittertoleranz";

				pnlSaveGPURays.CaptionText = "GPU Strahlen Speichern";
				chkSaveRays.Text = "Strahlen in Datenbank (WARNUNG: ~100 mal langsamer!)";
				chkEnableGPUDebug.Text = "GPU Debug Modus aktivieren";

				grpKernel.CaptionText = "OpenCL Kernel Module";
				radFullConfig.Text = "Alle Funktionen laden";
				radDynamicConfig.Text = "Funktionen dynamisch laden";

				grpUnitOfMeasure.CaptionText = "Standard Maßeinheit";
				lblLengthUnit.Text = "Längeneinheit";

				grpSunLightSource.CaptionText = "Sonnen Lichtquelle";
				radSunFullAssembly.Text = "Gesamte Baugruppe mit simulierten Strahlen belegen";
				radSunOpticalItems.Text = "Nur optische Bauteile mit simulierten Strahlen belegen";
				radSunTargetMaterial.Text = "Komponenten mit LS Material";
				radSunTargetCoating.Text = "Flächen mit LS Beschichtung";
				radSunTargetBoth.Text = "Sowohl Material als auch Beschichtung";
			}
		}

	#endregion

		#region submenu showing/hiding

		/// <summary>
		/// Marks only the General button as selected, shows its panel, and hides the others.
		/// </summary>
		private void cmdGeneral_Click(object sender, EventArgs e)
		{
			cmdGeneral.Selected = true;
			cmdGUI.Selected = false;
			cmdAnimation.Selected = false;
			cmdSimulation.Selected = false;
			cmdGPU.Selected = false;
			cmdDetector.Selected = false;

			// Hidden panels are also moved out to (1000, 1000), while the shown panel is placed at
			// Fit(15), Fit(47).
			pnlGPU.Left = 1000;
			pnlGPU.Top = 1000;
			pnlGPU.Visible = false;

			pnlGeneral.Left = this.Fit(15);
			pnlGeneral.Top = this.Fit(47);
			pnlGeneral.Visible = true;

			pnlGUI.Left = 1000;
			pnlGUI.Top = 1000;
			pnlGUI.Visible = false;

			pnlAnimation.Left = 1000;
			pnlAnimation.Top = 1000;
			pnlAnimation.Visible = false;

			pnlSimulationdefault.Left = 1000;
			pnlSimulationdefault.Top = 1000;
			pnlSimulationdefault.Visible = false;

			pnlDetector.Left = 1000;
			pnlDetector.Top = 1000;
			pnlDetector.Visible = false;
		}

		/// <summary>
		/// Same pattern as cmdGeneral_Click, with the GUI panel as the one shown and every other
		/// panel hidden and moved out.
		/// </summary>
		private void cmdGUI_Click(object sender, EventArgs e)
		{
			cmdGeneral.Selected = false;
			cmdGUI.Selected = true;
			cmdAnimation.Selected = false;
			cmdSimulation.Selected = false;
			cmdGPU.Selected = false;
			cmdDetector.Selected = false;

			pnlGPU.Left = 1000;
			pnlGPU.Top = 1000;
			pnlGPU.Visible = false;

			pnlGeneral.Left = 1000;
			pnlGeneral.Top = 1000;
			pnlGeneral.Visible = false;

			pnlGUI.Left = this.Fit(15);
			pnlGUI.Top = this.Fit(47);
			pnlGUI.Visible = true;

			pnlAnimation.Left = 1000;
			pnlAnimation.Top = 1000;
			pnlAnimation.Visible = false;

			pnlSimulationdefault.Left = 1000;
			pnlSimulationdefault.Top = 1000;
			pnlSimulationdefault.Visible = false;

			pnlDetector.Left = 1000;
			pnlDetector.Top = 1000;
			pnlDetector.Visible = false;
		}
		#endregion
	}
}
