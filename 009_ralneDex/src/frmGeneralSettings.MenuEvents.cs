/*
 * Switches the settings form between its option panels and keeps a handful of dependent controls
 * enabled or disabled as options change. Each menu click handler marks one menu button as selected
 * and shows only its matching panel. The hidden panels are parked off to the side at 1000,1000.
 * LoadSettings and SaveSettings persist the window position through AppSettings, while
 * LoadSettingsFromFile and SaveSettingsToFile move simulation settings between the controls and
 * the active document. LoadSettingsFromFile holds bInit true while it writes into controls. The
 * filter combo opens a gradient editor and detaches its own handler while it rebuilds and
 * reselects its list.
 */
using System;
using System.Windows.Forms;
using ralneDex.FX64_Controls;
using FX64_Detector;

namespace ralneDex
{
    public partial class frmGeneralSettings : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        #region "Standard menu events"
        /// <summary>
        /// Sets the Selected flag on all six menu buttons, so only the Animation button ends up
        /// highlighted even if another one was highlighted before.
        /// </summary>
        private void cmdAnimation_Click(System.Object sender, System.EventArgs e)
        {
            this.cmdGeneral.Selected = false;
            this.cmdGUI.Selected = false;
            this.cmdAnimation.Selected = true;
            this.cmdSimulation.Selected = false;
            this.cmdGPU.Selected = false;
            this.cmdDetector.Selected = false;

            // A hidden panel is both made invisible and moved to 1000,1000, so a stale panel
            // cannot overlap the area used by the panel being shown.
            this.pnlGPU.Left = 1000;
            this.pnlGPU.Top = 1000;
            this.pnlGPU.Visible = false;

            this.pnlGeneral.Left = 1000;
            this.pnlGeneral.Top = 1000;
            this.pnlGeneral.Visible = false;

            this.pnlGUI.Left = 1000;
            this.pnlGUI.Top = 1000;
            this.pnlGUI.Visible = false;

            // Whichever panel is shown is placed at Fit(15), Fit(47) in every handler, so all
            // panels share the same spot under the menu.
            this.pnlAnimation.Left = (this.Fit(15));
            this.pnlAnimation.Top = (this.Fit(47));
            this.pnlAnimation.Visible = true;

            this.pnlSimulationdefault.Left = 1000;
            this.pnlSimulationdefault.Top = 1000;
            this.pnlSimulationdefault.Visible = false;

            this.pnlDetector.Left = 1000;
            this.pnlDetector.Top = 1000;
            this.pnlDetector.Visible = false;
        }

        /// <summary>
        /// Same pattern as cmdAnimation_Click; only the simulation defaults panel is placed and
        /// made visible.
        /// </summary>
        private void cmdSimulation_Click(System.Object sender, System.EventArgs e)
        {
            this.cmdGeneral.Selected = false;
            this.cmdGUI.Selected = false;
            this.cmdAnimation.Selected = false;
            this.cmdSimulation.Selected = true;
            this.cmdGPU.Selected = false;
            this.cmdDetector.Selected = false;

            this.pnlGPU.Left = 1000;
            this.pnlGPU.Top = 1000;
            this.pnlGPU.Visible = false;

            this.pnlGeneral.Left = 1000;
            this.pnlGeneral.Top = 1000;
            this.pnlGeneral.Visible = false;

            this.pnlGUI.Left = 1000;
            this.pnlGUI.Top = 1000;
            this.pnlGUI.Visible = false;

            this.pnlAnimation.Left = 1000;
            this.pnlAnimation.Top = 1000;
            this.pnlAnimation.Visible = false;

            this.pnlSimulationdefault.Left = (this.Fit(15));
            this.pnlSimulationdefault.Top = (this.Fit(47));
            this.pnlSimulationdefault.Visible = true;

            this.pnlDetector.Left = 1000;
            this.pnlDetector.Top = 1000;
            this.pnlDetector.Visible = false;
        }

        /// <summary>
        /// Same pattern; only the GPU panel is placed and made visible.
        /// </summary>
        private void cmdGPU_Click(System.Object sender, System.EventArgs e)
        {
            this.cmdGeneral.Selected = false;
            this.cmdGUI.Selected = false;
            this.cmdAnimation.Selected = false;
            this.cmdSimulation.Selected = false;
            this.cmdGPU.Selected = true;
            this.cmdDetector.Selected = false;

            this.pnlGPU.Left = (this.Fit(15));
            this.pnlGPU.Top = (this.Fit(47));
            this.pnlGPU.Visible = true;

            this.pnlGeneral.Left = 1000;
            this.pnlGeneral.Top = 1000;
            this.pnlGeneral.Visible = false;

            this.pnlGUI.Left = 1000;
            this.pnlGUI.Top = 1000;
            this.pnlGUI.Visible = false;

            this.pnlAnimation.Left = 1000;
            this.pnlAnimation.Top = 1000;
            this.pnlAnimation.Visible = false;

            this.pnlSimulationdefault.Left = 1000;
            this.pnlSimulationdefault.Top = 1000;
            this.pnlSimulationdefault.Visible = false;

            this.pnlDetector.Left = 1000;
            this.pnlDetector.Top = 1000;
            this.pnlDetector.Visible = false;
        }

        /// <summary>
        /// Same pattern; only the detector panel is placed and made visible.
        /// </summary>
        private void cmdDetector_Click(System.Object sender, System.EventArgs e)
        {
            this.cmdGeneral.Selected = false;
            this.cmdGUI.Selected = false;
            this.cmdAnimation.Selected = false;
            this.cmdSimulation.Selected = false;
            this.cmdGPU.Selected = false;
            this.cmdDetector.Selected = true;

            this.pnlGPU.Left = 1000;
            this.pnlGPU.Top = 1000;
            this.pnlGPU.Visible = false;

            this.pnlGeneral.Left = 1000;
            this.pnlGeneral.Top = 1000;
            this.pnlGeneral.Visible = false;

            this.pnlGUI.Left = 1000;
            this.pnlGUI.Top = 1000;
            this.pnlGUI.Visible = false;

            this.pnlAnimation.Left = 1000;
            this.pnlAnimation.Top = 1000;
            this.pnlAnimation.Visible = false;

            this.pnlSimulationdefault.Left = 1000;
            this.pnlSimulationdefault.Top = 1000;
            this.pnlSimulationdefault.Visible = false;

            this.pnlDetector.Left = (this.Fit(15));
            this.pnlDetector.Top = (this.Fit(47));
            this.pnlDetector.Visible = true;
        }
        #endregion
        /// <summary>
        /// Stores the current window Location in a fresh AppSettings instance and saves it right
        /// away.
        /// </summary>
        public void SaveSettings()
        {
            AppSettings a = new AppSettings();

            // Application settings
            a.Settings.frmGeneralSettings = Location;
            a.Save();
        }

        /// <summary>
        /// Passes the stored location through AppSettings.ValidateLocation before it is applied,
        /// instead of assigning the raw stored value.
        /// </summary>
        public void LoadSettings()
        {
            AppSettings a = new AppSettings();

            // Application settings
            Location = AppSettings.ValidateLocation(a.Settings.frmGeneralSettings);
        }

        /// <summary>
        /// Applies the picked color to the label's background only when the dialog returns OK;
        /// cancelling leaves the previous color in place.
        /// </summary>
        private void labHighlightColor_Click(System.Object sender, System.EventArgs e)
        {
            ColorDialog colordlg = new ColorDialog();

            if (colordlg.ShowDialog() == DialogResult.OK)
            {
                labHighlightColor.BackColor = colordlg.Color;
            }
        }

        private void LoadSettingsFromFile()
        {
            try
            {
                // bInit stays true for the whole time values are pushed into controls by code
                // rather than by the user.
                this.bInit = true;

                // Replaces the in-memory SimulationSettings with the values read from the active
                // document; the controls below are filled from that new object.
                FX64_Utility.LambdaSpectApplication.SimulationSettings = FX64_Utility.LambdaSpectApplication.LoadSimulationSettingsFromFile(FX64_Utility.InvApp.ActiveDocument);

                this.numDetectorResolution.Value = FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorResolution;
                this.numFixedSize.Value = FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorHeight;
                // Exactly one of the two radio buttons is checked here, depending on
                // bDetectorFixedSize.
                if (FX64_Utility.LambdaSpectApplication.SimulationSettings.bDetectorFixedSize)
                {
                    this.radFixedSize.Checked = true;
                }
                else
                {
                    radPixelSize.Checked = true;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the form still opens; any controls
                // assigned before the exception keep their new values.
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in frmGeneralSettings_Shown > FX64_Utility.LambdaSpectApplication.LoadSimulationSettingsFromFile");
            }
            // Reset outside the try block, so bInit returns to false after both a successful load
            // and a logged failure.
            this.bInit = false;
        }

        private void SaveSettingsToFile()
        {
            // Writes the current SimulationSettings object to the active document; this has no
            // catch, so any exception reaches the caller.
            FX64_Utility.LambdaSpectApplication.SaveSimulationSettingsToFile(FX64_Utility.InvApp.ActiveDocument, FX64_Utility.LambdaSpectApplication.SimulationSettings);
        }


        private void cmbLengthUnits_Format(System.Object sender, System.Windows.Forms.ListControlConvertEventArgs e)
        {
            // Only LengthUnit items get localized display text; the item itself stays an enum
            // value, and other item types show their default text.
            if (e.Value is UnitsOfMeasure.LengthUnit)
            {
                e.Value = UnitsOfMeasure.ToLocalizedString((UnitsOfMeasure.LengthUnit)e.Value);
            }
        }

        private void radFixedSize_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            // Acts only for the button that became checked, so a switch between the two radios,
            // which also raises the event on the one being cleared, is handled once.
            if ((sender as RadioButton).Checked)
            {
                // Fixed size enables numFixedSize and labPixel, while pixel size enables
                // numDetectorResolution and labMillimeter; the two groups are always set to
                // opposite states.
                this.numFixedSize.Enabled = this.labPixel.Enabled = this.radFixedSize.Checked;
                this.numDetectorResolution.Enabled = this.labMillimeter.Enabled = this.radPixelSize.Checked;
            }
        }

        private void radSplitPolychromaticSpectrums_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            // The fake color dispersion option can only be changed while split polychromatic
            // spectrums is selected.
            this.chkFakeColorDispersion.Enabled = this.radSplitPolychromaticSpectrums.Checked;
        }


        private void radSunOpticalItems_CheckedChanged(object sender, EventArgs e)
        {
            // The sun target options panel is usable only while radSunOpticalItems is checked.
            this.pnlSunTargetOptions.Enabled = this.radSunOpticalItems.Checked;
        }

        private void optPlotColorimetry_CheckedChanged(object sender, EventArgs e)
        {
            // Filters apply only to illuminance and irradiance plots; any other plot option
            // disables the combo.
            this.cmbFilters.Enabled = optPlotIlluminance.Checked || optPlotIrradiance.Checked;
        }

        private void cmbFilters_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // The edit entry is recognized either by its translated text or by a fixed literal, so
            // either spelling opens the editor.
            if ((cmbFilters.SelectedItem.Equals(Lang.Tr("<EDIT LIST>")) == true) || (cmbFilters.SelectedItem.Equals("<LISTE BEARBEITEN>")))
            {
                ralneDex.Controls.DetectorControls.frmGradientMixer afrm = new ralneDex.Controls.DetectorControls.frmGradientMixer();

                // With a transparent background the editor gets both the light and the dark
                // background colors; otherwise it gets the foreground color and the background
                // that matches the current style.
                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
                {
                    // Set standard background color
                    afrm.SetTransparent();
                    afrm.SetColors(FX64_Utility.LightBackground, FX64_Utility.DarkBackground);
                }
                else
                {
                    afrm.SetColors(FX64_Utility.ForeColor, (FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.LightBackColor) ? FX64_Utility.LightBackground : FX64_Utility.DarkBackground);
                }

                if (afrm.ShowDialog(this) == DialogResult.OK)
                {
                    // The handler is detached so that changing SelectedIndex below does not
                    // re-enter this method and reopen the editor.
                    cmbFilters.SelectedIndexChanged -= cmbFilters_SelectedIndexChanged;
                    string sname = afrm.selectedname;

                    // Called before the search, so the name lookup runs over the list as
                    // FillHeatmaps leaves it.
                    FillHeatmaps();

                    // search again
                    cmbFilters.SelectedIndex = 0;
                    // Finds the entry named in the editor by comparing ToString() text and takes
                    // the first match. If nothing matches, index 0 stays selected.
                    for (int i = 0; i < cmbFilters.Items.Count; i++)
                    {
                        if (cmbFilters.Items[i].ToString() == sname)
                        {
                            cmbFilters.SelectedIndex = i;
                            break;
                        }
                    }
                    // Reattached only after the selection is final, so later user picks are
                    // handled again.
                    cmbFilters.SelectedIndexChanged += cmbFilters_SelectedIndexChanged;
                }
                else
                {
                    // When the editor is cancelled, the selection moves to index 0 so the edit
                    // entry is not left selected.
                    cmbFilters.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components are disposed only for an explicit dispose, not when disposing is false,
            // and then base cleanup always runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
