/*
 * Loads an FX64_GeneralSettings instance and the active document's simulation settings into the
 * general settings dialog, and reacts to edits in it. ShowSettingsInForm copies mySettings into
 * the controls and ends by calling LoadSettingsFromFile, which sets bInit while it reads
 * per-document detector values. cmdReset_Click rebuilds mySettings from defaults and runs that
 * same path again. The style radio handlers write the dark/light and transparency choice straight
 * into the shared application settings and FX64_Utility, then restyle the form; recursecontrols
 * pushes one color pair down a control tree. Six tab buttons switch the visible panel, and other
 * handlers enable dependent controls or open the gradient editor.
 */
using FX64_Detector;
using ralneDex.Classes;
using ralneDex.FX64_Controls;
using System;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex
{
    partial class frmGeneralSettings
    {
        /// <summary>
        /// Shows the settings in the open controls.
        /// </summary>
        private void ShowSettingsInForm()
        {
            // Fills the glass combo and selects the glass whose name is stored as the default; the
            // lookup goes through FX64_Utility rather than the settings object.
            FX64_Utility.GetGlassData(cmbLSGlass, FX64_Utility.GetGlassByName(mySettings.DefaultGlassName), false);
            // The dark/light radios follow the style currently held by FX64_Utility, not
            // mySettings.BackColorStyle, although that value is snapshotted two lines below.
            radDark.Checked = FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor;
            radLight.Checked = FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.LightBackColor;
            labHighlightColor.BackColor = mySettings.HighlightColor.AsSystemDrawingColor();
            radTransparent.Checked = mySettings.BackgroundTransparent;
            radOpaque.Checked = !radTransparent.Checked;
            // Snapshots the style and transparency as they were when the form was filled, and
            // clears the change flag, so every refill, including the one after a reset, starts
            // with no pending style change.
            backColorStyleAtLoadTime = mySettings.BackColorStyle;
            transparentAtLoadTime = mySettings.BackgroundTransparent;
            styleChanged = false;

            chkGlassTreatment.Checked = mySettings.TreatInventorGlassAsLSGlass;
            chkIgnoreInvisible.Checked = mySettings.IgnoreInvisibleParts;
            chkIgnoreDisabled.Checked = mySettings.IgnoreDisabledParts;
            chkLogExceptions.Checked = mySettings.bCreateLogFiles;
            chkLighting.Checked = mySettings.SceneLighting;
            chkCoatingRenderstyles.Checked = mySettings.CoatingRenderstyles;
            radUserPick.Checked = mySettings.bUserdefinedComponentSavePaths;
            radDefaultPath.Checked = !radUserPick.Checked;

            txtSizeX.Text = mySettings.AnimationBaseSettings.MainFrameWidth.ToString();
            txtSizeY.Text = mySettings.AnimationBaseSettings.MainFrameHeight.ToString();
            // Rewind is not taken from the settings; it starts unchecked every time the form is
            // filled.
            chkRewind.Checked = false;

            radBrowserSelection.Checked = mySettings.SelectionBehavior ==
                FX64_GeneralSettings.DialogSelectionEnum.SelectedBrowserItem;
            radInventorSelection.Checked = mySettings.SelectionBehavior ==
                FX64_GeneralSettings.DialogSelectionEnum.SelectedInventorOccurrence;

            radSplitPolychromaticSpectrums.Checked = mySettings.Dispersion;
            radTreatRichSpectrumAsOneWavelength.Checked = !radSplitPolychromaticSpectrums.Checked;
            chkFakeColorDispersion.Checked = mySettings.FakeColorDispersion;
            // The fake-dispersion box only applies when spectra are split, matching
            // radSplitPolychromaticSpectrums_CheckedChanged.
            chkFakeColorDispersion.Enabled = mySettings.Dispersion;

            numWavelengthOfPolychromaticSpectrum.Value = mySettings.SingleWavelength;
            numLambdaSpectRays.Value = mySettings.DebugRaysPercentage;
            // Every checkbox placed directly in grpViews must carry an eAdditionalViews value in
            // its Tag, because the unboxing cast throws otherwise. A box is checked when its view
            // is in SelectedViews.
            foreach (CheckBox box in grpViews.Controls.OfType<CheckBox>())
            {
                box.Checked = mySettings.AnimationBaseSettings.SelectedViews.Contains((FX64_Animation_BaseSettings.eAdditionalViews)box.Tag);
            }

            chkDetectorNames.Checked = mySettings.AnimationBaseSettings.SerialSimDetectorNames;

            // Any distribution other than Grid or Random, such as a value added later, falls
            // through to the grid-random option.
            switch (mySettings.Distribution)
            {
                case FX64_Beam.PointDistributionEnum.GridDistribution:
                    optPositionGrid.Checked = true;
                    break;
                case FX64_Beam.PointDistributionEnum.RandomDistribution:
                    optPositionRandom.Checked = true;
                    break;
                default:
                    optGridRandom.Checked = true;
                    break;
            }

            // Records the style in effect before the user touches the radios.
            originalStyle = FX64_Utility.BackColorStyle;

            // There is no default branch, so a mechanism outside these four leaves every
            // simulation-method radio as it was.
            switch (mySettings.PropagationMechanism)
            {
                case GeometryDefinitions.Coating.PropagationMechanismEnum.MonteCarlo:
                    radMonteCarloWithoutAbsorbtion.Checked = true;
                    break;
                case GeometryDefinitions.Coating.PropagationMechanismEnum.MonteCarloAbsorb:
                    radMonteCarloWithAbsorbtion.Checked = true;
                    break;
                case GeometryDefinitions.Coating.PropagationMechanismEnum.ReflectionOnly:
                    radReflectionOnly.Checked = true;
                    break;
                case GeometryDefinitions.Coating.PropagationMechanismEnum.TransmissionOnly:
                    radTransmissionOnly.Checked = true;
                    break;
            }

            numTolerance.Value = mySettings.LineSegmentTolerance;
            numPolygonTolerance.Value = mySettings.DPolygonTolerance;
            numPolygonCount.Value = mySettings.IPolygonWarningCount;
            chkPolygonCountWarning.Checked = mySettings.BWarnAtPolygonCount;
            radAutoApproximation.Checked = mySettings.BTriangleRaytracing;
            radIgnoreUnsupportedFailed.Checked = mySettings.BIgnoreTranslationErrors;
            // The "show unsupported" choice is checked only when both the triangle-raytracing flag
            // and the ignore-errors flag are false.
            radShowUnsupported.Checked = !mySettings.BTriangleRaytracing && !mySettings.BIgnoreTranslationErrors;

            radFullConfig.Checked = mySettings.BLoadPolynomialSolver;
            radDynamicConfig.Checked = !radFullConfig.Checked;

            // The edge-collision choice is stored as the name of the radio button itself, for
            // example "radPickFace". Any other string matches no case and leaves all three radios
            // unchanged.
            switch (mySettings.RayEdgeCollision)
            {
                case "radEndRay": radEndRay.Checked = true; radPickFace.Checked = false; radThrough.Checked = false; break;
                case "radPickFace": radEndRay.Checked = false; radPickFace.Checked = true; radThrough.Checked = false; break;
                case "radThrough": radEndRay.Checked = false; radPickFace.Checked = false; radThrough.Checked = true; break;
            }
            chkSplitRays.Checked = mySettings.PartialReflections;
            chkShowVoidRays.Checked = mySettings.ShowVoidRays;
            chkLightOn.Checked = mySettings.LightOn;
            chkSaveRays.Checked = mySettings.BSaveGPURays;
            chkEnableGPUDebug.Checked = mySettings.BEnableGPUDebug;

            txtIterations.Text = (mySettings.IterationsCount).ToString();
            // The threshold is stored as a fraction and shown as a percentage, so a stored 0.05
            // appears as "5".
            txtIntensityThreshold.Text = (mySettings.IntensityThreshold * 100).ToString();
            txtBeamLength.Text = mySettings.BeamLength.ToString();
            txtTIRCap.Text = mySettings.MaxTotalInternalReflections.ToString();
            // The unit list is cleared and rebuilt on every fill, so a refill after reset does not
            // add duplicate entries. Items are the enum values themselves; their display text
            // comes from cmbLengthUnits_Format.
            cmbLengthUnits.Items.Clear();
            cmbLengthUnits.Items.Add(UnitsOfMeasure.LengthUnit.Millimeter);
            cmbLengthUnits.Items.Add(UnitsOfMeasure.LengthUnit.Centimeter);
            cmbLengthUnits.Items.Add(UnitsOfMeasure.LengthUnit.Meter);
            cmbLengthUnits.Items.Add(UnitsOfMeasure.LengthUnit.Inch);
            cmbLengthUnits.Items.Add(UnitsOfMeasure.LengthUnit.Foot);
            cmbLengthUnits.Items.Add(UnitsOfMeasure.LengthUnit.Yard);
            cmbLengthUnits.SelectedItem = mySettings.LengthUnit;

            radSunFullAssembly.Checked = mySettings.SunLightSourceTargetFullAssemly;
            radSunOpticalItems.Checked = !radSunFullAssembly.Checked;
            switch (mySettings.SunLightSourceTargetType)
            {
                case FX64_LightSourceSun.TargetFacesEnum.FacesWithCoating:
                    radSunTargetCoating.Checked = true; break;
                case FX64_LightSourceSun.TargetFacesEnum.FacesWithMaterial:
                    radSunTargetMaterial.Checked = true; break;
                default: radSunTargetBoth.Checked = true; break;
            }
            // Writes the choice back into mySettings so that the stored value is one of the three
            // options. Any value that is neither material nor coating becomes
            // FacesWithMaterialAndCoating.
            mySettings.SunLightSourceTargetType = radSunTargetMaterial.Checked ? FX64_LightSourceSun.TargetFacesEnum.FacesWithMaterial :
                radSunTargetCoating.Checked ? FX64_LightSourceSun.TargetFacesEnum.FacesWithCoating :
                FX64_LightSourceSun.TargetFacesEnum.FacesWithMaterialAndCoating;

            // Plot types are stored as 0 = colorimetry, 1 = illuminance and 2 = irradiance; any
            // other number leaves all three options unchecked.
            optPlotColorimetry.Checked = mySettings.PlotTypeSelected == 0;
            optPlotIlluminance.Checked = mySettings.PlotTypeSelected == 1;
            optPlotIrradiance.Checked = mySettings.PlotTypeSelected == 2;

            // With no overlay the first filter entry is used. Otherwise the overlay is matched by
            // Name among the GradientProperties items, and index 0 is used when nothing matches or
            // the lookup throws.
            if (mySettings.DetectorOverlay == null)
                cmbFilters.SelectedIndex = 0;
            else
            {
                try
                {
                    cmbFilters.SelectedItem = cmbFilters.Items.OfType<GradientProperties>().FirstOrDefault(prp => prp.Name == mySettings.DetectorOverlay.Name);
                    if (cmbFilters.SelectedItem == null) cmbFilters.SelectedIndex = 0;
                }
                catch { cmbFilters.SelectedIndex = 0; }
            }

            // Document-level detector settings are loaded last, after all general settings are
            // shown.
            LoadSettingsFromFile();
        }


        /// <summary>
        /// Serves both the dark and the light radio. Switching raises CheckedChanged on both
        /// buttons, and only the one becoming checked does the work, so each switch writes the
        /// style once.
        /// </summary>
        private void radBackColorChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)                //instead of radDark and rad Light use sender
            {
                // The style goes into the application's general settings and into
                // FX64_Utility.BackColorStyle, and both are updated before the controls are
                // restyled.
                FX64_Utility.LambdaSpectApplication.GeneralSettings.BackColorStyle = radDark.Checked ?
                    FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor : FX64_LambdaSpectApplication.eBackColorStyle.LightBackColor;
                FX64_Utility.BackColorStyle = radDark.Checked ? FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor :
                                                                FX64_LambdaSpectApplication.eBackColorStyle.LightBackColor;
                SetStyleToControl();
            }
        }


        /// <summary>
        /// Serves both the transparent and the opaque radio. As with the color handler, only the
        /// newly checked button acts.
        /// </summary>
        private void radBackStyleChanged(object sender, EventArgs e)
        {

            if ((sender as RadioButton).Checked)
            {
                // The transparency flag is written to the shared general settings at once, not
                // when the dialog closes.
                FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent = radTransparent.Checked;
                if (radTransparent.Checked)
                {
                    // Transparent mode forces the dark style and locks the dark/light panel so it
                    // cannot be changed. If radDark was not already checked, this assignment
                    // raises its CheckedChanged event before SetStyleToControl runs below.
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
        /// Walks the whole control tree under parentControl depth-first, setting every descendant's
        /// fore and back colors. Custom group boxes, middle buttons and sliders also get their own
        /// styling, and the button also receives the current transparency choice.
        /// </summary>
        private void recursecontrols(Control parentControl, System.Drawing.Color Fore, System.Drawing.Color Back, FX64_LambdaSpectApplication.eBackColorStyle Style)
        {
            foreach (Control control in parentControl.Controls)
            {
                control.ForeColor = Fore;
                control.BackColor = Back;
                if (control is FX64_GroupBox)
                {
                    (control as FX64_GroupBox).SetStyleToControl(Fore, Style);
                }
                if (control is FX64_ButtonMiddle)
                {
                    (control as FX64_ButtonMiddle).SetStyleToControl(Fore, Style, Back, radTransparent.Checked);
                }
                // Slider colors are set after control.BackColor has just been set to Back, so the
                // outer colors equal Back.
                if (control is FX64_Slider)
                {
                    (control as FX64_Slider).ElapsedInnerColor = Fore;
                    (control as FX64_Slider).ElapsedOuterColor = control.BackColor;
                    (control as FX64_Slider).BarOuterColor = control.BackColor;
                }
                // Recurses into each child's own controls so that nested panels and group boxes
                // are colored too.
                if (control.Controls != null) { recursecontrols(control, Fore, Back, Style); }
            }
        }

        /// <summary>
        /// Restores factory defaults. The browser dialog, if one is open, is moved to (100, 100)
        /// before it is closed.
        /// </summary>
        private void cmdReset_Click(object sender, EventArgs e)
        {
            if (FX64_Utility.LambdaSpectApplication.BrowserDialog != null)
            {
                FX64_Utility.LambdaSpectApplication.BrowserDialog.Location = new System.Drawing.Point(100, 100);
                FX64_Utility.LambdaSpectApplication.BrowserDialog.Close();
            }
            // Resets the application's Properties.Settings to their default values and saves them
            // at once. mySettings is then replaced by a fresh FX64_GeneralSettings and the form is
            // refilled through the normal display path.
            ralneDex.Properties.Settings s = new Properties.Settings();
            s.Reset();
            s.Save();
            mySettings = new FX64_GeneralSettings();
            ShowSettingsInForm();
        }
        /// <summary>
        /// Only the "Deutsch" language changes any text; for every other value the designer texts
        /// stay as they are. Texts are set control by control, so a new control needs its own line
        /// here.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                cmdGeneral.Text = "Allgemein";
                grpOnCollision.CaptionText = "Bei Kollision";
                cmdReset.Text = "Standardwerte";
                radEndRay.Text = "Beenden";
                radPickFace.Text = "Grenzfläche";
                radThrough.Text = "Passieren";
                Text = "LambdaSpect Allgemeine Einstellungen";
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
                Text = "LambdaSpect Allgemeine Einstellungen";
                grpLsComponentsSavePath.CaptionText = "LambdaSpect Bauteile speichern";
                radDefaultPath.Text = "In Standardpfad speichern";
                radUserPick.Text = "Benutzereingabe";
                grpDebugging.CaptionText = "sichtbare Debug Strahlen";
                labPercentOfTotalRays.Text = "Prozentualer Anteil";
                chkLightOn.Text = "Strahlen visualisieren";
                chkShowVoidRays.Text = "Strahlen ins Leere";
                chkSplitRays.Text = "Strahlen teilen";
                grpRichSpectrumHandling.CaptionText = "Polychromatische Spektren";
                radTreatRichSpectrumAsOneWavelength.Text = "Wie einzelne Wellenlänge behandeln:";
                radSplitPolychromaticSpectrums.Text = "Aufgeteilt in Wellenlängen";
                chkFakeColorDispersion.Text = "Anzeigefarben unabhängig von Spektralwerten (nur CPU)";
                grpSimulationMethod.CaptionText = "OpenCL Kernel Simulationsmethode (beta)";
                radMonteCarloWithAbsorbtion.Text = "Monte Carlo mit Absorbtion";
                radMonteCarloWithoutAbsorbtion.Text = "Monte Carlo ohne Absorbtion";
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
                chkPolygonCountWarning.Text = "Warnung anzeigen bei mehr als";
                lblPolygons.Text = "Polygonen";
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

        /// <summary>
        /// Each of the six tab handlers selects its own button and clears the other five. It moves
        /// its own panel to (15, 47) and shows it, and parks and hides the other five at (1000,
        /// 1000). A new page needs a line in all six handlers.
        /// </summary>
        private void cmdGeneral_Click(object sender, EventArgs e)
        {
            cmdGeneral.Selected = true;
            cmdGUI.Selected = false;
            cmdAnimation.Selected = false;
            cmdSimulation.Selected = false;
            cmdGPU.Selected = false;
            cmdDetector.Selected = false;

            pnlGPU.Location = new System.Drawing.Point(1000, 1000);
            pnlGPU.Visible = false;
            pnlGeneral.Location = new System.Drawing.Point(15, 47);
            pnlGeneral.Visible = true;
            pnlGUI.Location = new System.Drawing.Point(1000, 1000);
            pnlGUI.Visible = false;
            pnlAnimation.Location = new System.Drawing.Point(1000, 1000);
            pnlAnimation.Visible = false;
            pnlSimulationdefault.Location = new System.Drawing.Point(1000, 1000);
            pnlSimulationdefault.Visible = false;
            pnlDetector.Location = new System.Drawing.Point(1000, 1000);
            pnlDetector.Visible = false;
        }

        private void cmdGUI_Click(object sender, EventArgs e)
        {
            cmdGeneral.Selected = false;
            cmdGUI.Selected = true;
            cmdAnimation.Selected = false;
            cmdSimulation.Selected = false;
            cmdGPU.Selected = false;
            cmdDetector.Selected = false;

            pnlGPU.Location = new System.Drawing.Point(1000, 1000);
            pnlGPU.Visible = false;
            pnlGeneral.Location = new System.Drawing.Point(1000, 1000);
            pnlGeneral.Visible = false;
            pnlGUI.Location = new System.Drawing.Point(15, 47);
            pnlGUI.Visible = true;
            pnlAnimation.Location = new System.Drawing.Point(1000, 1000);
            pnlAnimation.Visible = false;
            pnlSimulationdefault.Location = new System.Drawing.Point(1000, 1000);
            pnlSimulationdefault.Visible = false;
            pnlDetector.Location = new System.Drawing.Point(1000, 1000);
            pnlDetector.Visible = false;
        }

        private void cmdAnimation_Click(object sender, EventArgs e)
        {
            cmdGeneral.Selected = false;
            cmdGUI.Selected = false;
            cmdAnimation.Selected = true;
            cmdSimulation.Selected = false;
            cmdGPU.Selected = false;
            cmdDetector.Selected = false;

            pnlGPU.Location = new System.Drawing.Point(1000, 1000);
            pnlGPU.Visible = false;
            pnlGeneral.Location = new System.Drawing.Point(1000, 1000);
            pnlGeneral.Visible = false;
            pnlGUI.Location = new System.Drawing.Point(1000, 1000);
            pnlGUI.Visible = false;
            pnlAnimation.Location = new System.Drawing.Point(15, 47);
            pnlAnimation.Visible = true;
            pnlSimulationdefault.Location = new System.Drawing.Point(1000, 1000);
            pnlSimulationdefault.Visible = false;
            pnlDetector.Location = new System.Drawing.Point(1000, 1000);
            pnlDetector.Visible = false;
        }

        private void cmdSimulation_Click(object sender, EventArgs e)
        {
            cmdGeneral.Selected = false;
            cmdGUI.Selected = false;
            cmdAnimation.Selected = false;
            cmdSimulation.Selected = true;
            cmdGPU.Selected = false;
            cmdDetector.Selected = false;

            pnlGPU.Location = new System.Drawing.Point(1000, 1000);
            pnlGPU.Visible = false;
            pnlGeneral.Location = new System.Drawing.Point(1000, 1000);
            pnlGeneral.Visible = false;
            pnlGUI.Location = new System.Drawing.Point(1000, 1000);
            pnlGUI.Visible = false;
            pnlAnimation.Location = new System.Drawing.Point(1000, 1000);
            pnlAnimation.Visible = false;
            pnlSimulationdefault.Location = new System.Drawing.Point(15, 47);
            pnlSimulationdefault.Visible = true;
            pnlDetector.Location = new System.Drawing.Point(1000, 1000);
            pnlDetector.Visible = false;
        }

        private void cmdGPU_Click(object sender, EventArgs e)
        {
            cmdGeneral.Selected = false;
            cmdGUI.Selected = false;
            cmdAnimation.Selected = false;
            cmdSimulation.Selected = false;
            cmdGPU.Selected = true;
            cmdDetector.Selected = false;

            pnlGPU.Location = new System.Drawing.Point(15, 47);
            pnlGPU.Visible = true;
            pnlGeneral.Location = new System.Drawing.Point(1000, 1000);
            pnlGeneral.Visible = false;
            pnlGUI.Location = new System.Drawing.Point(1000, 1000);
            pnlGUI.Visible = false;
            pnlAnimation.Location = new System.Drawing.Point(1000, 1000);
            pnlAnimation.Visible = false;
            pnlSimulationdefault.Location = new System.Drawing.Point(1000, 1000);
            pnlSimulationdefault.Visible = false;
            pnlDetector.Location = new System.Drawing.Point(1000, 1000);
            pnlDetector.Visible = false;
        }

        private void cmdDetector_Click(object sender, EventArgs e)
        {
            cmdGeneral.Selected = false;
            cmdGUI.Selected = false;
            cmdAnimation.Selected = false;
            cmdSimulation.Selected = false;
            cmdGPU.Selected = false;
            cmdDetector.Selected = true;

            pnlGPU.Location = new System.Drawing.Point(1000, 1000);
            pnlGPU.Visible = false;
            pnlGeneral.Location = new System.Drawing.Point(1000, 1000);
            pnlGeneral.Visible = false;
            pnlGUI.Location = new System.Drawing.Point(1000, 1000);
            pnlGUI.Visible = false;
            pnlAnimation.Location = new System.Drawing.Point(1000, 1000);
            pnlAnimation.Visible = false;
            pnlSimulationdefault.Location = new System.Drawing.Point(1000, 1000);
            pnlSimulationdefault.Visible = false;
            pnlDetector.Location = new System.Drawing.Point(15, 47);
            pnlDetector.Visible = true;

        }

        /// <summary>
        /// Persists only the window position, through AppSettings.
        /// </summary>
        public void SaveSettings()
        {
            AppSettings appSettings = new AppSettings();
            appSettings.Settings.frmGeneralSettings = Location;
            appSettings.Save();
        }
        /// <summary>
        /// Restores the saved window position after passing it through
        /// AppSettings.ValidateLocation.
        /// </summary>
        public void LoadSettings()
        {
            AppSettings appSettings = new AppSettings();
            //load saved location
            this.Location = AppSettings.ValidateLocation(appSettings.Settings.frmGeneralSettings);
        }



        /// <summary>
        /// Only the label's color changes here; cancelling the dialog leaves the previous color.
        /// </summary>
        private void labHighlightColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                labHighlightColor.BackColor = dlg.Color;
            }
        }

        /// <summary>
        /// bInit is raised while the controls are filled from the document's simulation settings.
        /// It is cleared after the try/catch, so it returns to false whether the load succeeds or
        /// throws.
        /// </summary>
        private void LoadSettingsFromFile()
        {
            try
            {
                bInit = true;
                // Replaces the application's SimulationSettings with those read from the active
                // Inventor document, so later reads and SaveSettingsToFile use this object.
                FX64_Utility.LambdaSpectApplication.SimulationSettings = FX64_Utility.LambdaSpectApplication.LoadSimulationSettingsFromFile(FX64_Utility.InvApp.ActiveDocument);
                numDetectorResolution.Value = FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorResolution;
                numFixedSize.Value = FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorHeight;
                // A document using a fixed detector size selects the fixed-size option; any other
                // document selects the pixel-size option.
                if (FX64_Utility.LambdaSpectApplication.SimulationSettings.bDetectorFixedSize)
                    radFixedSize.Checked = true;
                else
                    radPixelSize.Checked = true;
            }
            catch { FX64_Utility.Log("Exception in frmGeneralSettings_Shown > FX64_Utility.LambdaSpectApplication.LoadSimulationSettingsFromFile"); }
            // Runs after a logged exception as well, so bInit never stays set.
            bInit = false;
        }

        /// <summary>
        /// Writes the application's current SimulationSettings into the active document, which is
        /// the reverse of LoadSettingsFromFile.
        /// </summary>
        private void SaveSettingsToFile()
        {
            FX64_Utility.LambdaSpectApplication.SaveSimulationSettingsToFile(FX64_Utility.InvApp.ActiveDocument, FX64_Utility.LambdaSpectApplication.SimulationSettings);
        }

        /// <summary>
        /// Items are stored as LengthUnit values, so the combo shows their localized names; values
        /// of any other type keep their default text.
        /// </summary>
        private void cmbLengthUnits_Format(object sender, ListControlConvertEventArgs e)
        {
            if (e.Value is UnitsOfMeasure.LengthUnit)
                e.Value = UnitsOfMeasure.ToLocalizedString((UnitsOfMeasure.LengthUnit)e.Value);
        }

        /// <summary>
        /// Serves both size radios, and only the newly checked one acts. With fixed size,
        /// numFixedSize and labPixel are enabled and numDetectorResolution and labMillimeter are
        /// disabled; pixel size reverses this.
        /// </summary>
        private void radFixedSize_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
            {
                labPixel.Enabled = numFixedSize.Enabled = radFixedSize.Checked;
                labMillimeter.Enabled = numDetectorResolution.Enabled = radPixelSize.Checked;
            }
        }

        /// <summary>
        /// Keeps the fake-dispersion option usable only while spectra are split into wavelengths.
        /// </summary>
        private void radSplitPolychromaticSpectrums_CheckedChanged(object sender, EventArgs e)
        {
            chkFakeColorDispersion.Enabled = radSplitPolychromaticSpectrums.Checked;
        }

        /// <summary>
        /// The target-face options only matter when rays are limited to optical items, so the panel
        /// is disabled for the full assembly.
        /// </summary>
        private void radSunOpticalItems_CheckedChanged(object sender, EventArgs e)
        {
            pnlSunTargetOptions.Enabled = radSunOpticalItems.Checked;
        }

        /// <summary>
        /// Colorimetry plots take no overlay filter, so the filter combo is locked for them.
        /// </summary>
        private void optPlotColorimetry_CheckedChanged(object sender, EventArgs e)
        {
            cmbFilters.Enabled = !optPlotColorimetry.Checked;
        }

        /// <summary>
        /// Handles the sentinel entry in the filter list, in either its English or its German text.
        /// Choosing it opens the gradient editor instead of selecting a filter.
        /// </summary>
        private void cmbFilters_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbFilters.SelectedItem.Equals("<EDIT LIST>") || cmbFilters.SelectedItem.Equals("<LISTE BEARBEITEN>"))
            {
                frmGradientMixer frm = new frmGradientMixer();
                // In transparent mode the editor is made transparent and gets the light and dark
                // backgrounds. Otherwise it gets the current fore color and the background of the
                // active style.
                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
                {
                    frm.SetTransparent();
                    frm.SetColors(FX64_Utility.LightBackground,FX64_Utility.DarkBackground);
                }
                else
                {
                    frm.SetColors(FX64_Utility.ForeColor, (FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.LightBackColor) ? FX64_Utility.LightBackground : FX64_Utility.DarkBackground);
                }
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The handler is detached while the list is refilled and reselected, so those
                    // selection changes do not run this handler again. It is reattached
                    // afterwards.
                    cmbFilters.SelectedIndexChanged -= cmbFilters_SelectedIndexChanged;
                    string lastadded = frm.selectedname;
                    FillHeatmaps();
                    // Starts from the first entry, then selects the item whose text equals the
                    // name returned by the editor. If no item matches, index 0 stays selected.
                    cmbFilters.SelectedIndex = 0;
                    for(int n=0;n < cmbFilters.Items.Count;n++)
                    {
                        if (cmbFilters.Items[n].ToString() == lastadded)
                        {
                            cmbFilters.SelectedIndex = n;
                            break;
                        }
                    }
                    cmbFilters.SelectedIndexChanged += cmbFilters_SelectedIndexChanged;
                }
                else
                {
                    // A cancelled edit moves the selection off the sentinel entry back to the
                    // first item.
                    cmbFilters.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Disposes the designer's component container only when called from Dispose, not from a
        /// finalizer, then lets the base form release its handles.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
