/*
 * Shows one spectrum as a line chart in a fixed-size window that closes on double-click. The
 * constructor draws an empty chart with default axes, and the Load event replaces it with the real
 * data. Axis ranges are widened to cover at least 380 to 780 on the wavelength axis, and the tick
 * step is chosen from the resulting span. The window position is stored in and restored from
 * application settings through the settings interface.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using ralneDex;
using ralneDex.TORDARIX_Controls;

namespace ralneDex.Controls.DetectorControls
{
    public partial class frmPlotSpectrum : TORDARIX_WindowsForm, TORDARIX_ILocalizable, TORDARIX_IFormWithSettings
    {
        /// <summary>
        /// Held from the constructor until Load, when it is drawn; null leaves only the empty
        /// default chart.
        /// </summary>
        OpticData.FX64_Spectrum Spectrum = null;

        public frmPlotSpectrum(OpticData.FX64_Spectrum spectrum, string title)
        {
            InitializeComponent();
            Opacity = 0; // Wird benötigt, um den Fokus zu erhalten und um transparente Farben anzeigen zu können...
            Spectrum = spectrum;
            initChart();
            Text = title;
        }

        /// <summary>
        /// Builds the point list, derives axis limits and tick steps from the data, and hands them
        /// to the graph control before recomputing axes and repainting.
        /// </summary>
        private void DrawChart_Spectrum(OpticData.FX64_Spectrum Spectrum)
        {
            if (Spectrum != null)
            {
                List<double[]> values = new List<double[]>();
                // WaveArray is read as consecutive pairs: entry 2k is a wavelength and entry 2k+1
                // its intensity.
                for (int i = 0; i < Spectrum.WaveArray.Length; i += 2)
                    values.Add(new double[2] { Spectrum.WaveArray[i], Spectrum.WaveArray[i + 1] });

                double maxWave = (from pair in values select pair[0]).Max(),
                    minWave = (from pair in values select pair[0]).Min(),
                    maxOptIntensity = (from pair in values select pair[1]).Max(),
                    zdStep = 50;

                // The wavelength axis always spans at least 380 to 780, so the span is never below
                // 400 and the last step rule below is the narrowest one used.
                if (maxWave < 780)
                    maxWave = 780;

                if(minWave > 380)
                    minWave = 380;

                // Example: data from 350 to 1100 gives a span of 750, which falls in the 400 to
                // 1000 band, so ticks are 100 apart; a span of exactly 400 keeps the default step
                // of 50.
                double dWaveLengthAreaSize = maxWave - minWave;
                if (dWaveLengthAreaSize > 2000)
                    zdStep = 500;

                if (dWaveLengthAreaSize > 1000 && dWaveLengthAreaSize <= 2000)
                    zdStep = 250;

                if (dWaveLengthAreaSize > 400 && dWaveLengthAreaSize <= 1000)
                    zdStep = 100;


                // The intensity axis runs from 0 to the largest intensity with four tick
                // intervals.
                spectrumGraph.DrawChart(values, minWave, maxWave, zdStep, 0, maxOptIntensity, maxOptIntensity / 4, TORDARIX_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"), TORDARIX_Utility.LambdaSpectApplication.rm.GetString("strIntensity"), "");

                // AxisChange recalculates axis scaling from the new data and must precede Refresh
                // so the repaint uses the new scale.
                spectrumGraph.ZedGraph.AxisChange();
                spectrumGraph.ZedGraph.Refresh();
            }
        }


        /// <summary>
        /// Draws the empty placeholder chart (380 to 780 in steps of 100, intensity 0 to 100 in
        /// steps of 25) so the window shows labelled axes before Load draws the data.
        /// </summary>
        private void initChart()
        {
            spectrumGraph.DrawChart(null, 380, 780, 100, 0, 100, 25, TORDARIX_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"), TORDARIX_Utility.LambdaSpectApplication.rm.GetString("strIntensity"), "");
            spectrumGraph.ZedGraph.AxisChange();
            spectrumGraph.ZedGraph.Refresh();
        }

        private void frmPlotSpectrum_Load(object sender, EventArgs e)
        {
            DrawChart_Spectrum(Spectrum);
        }

        public void InitializeLanguage()
        {
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                Text = "Spektrum";
            }
        }

        private void spectrumGraph_DoubleClick(object sender, EventArgs e)
        {
            Close();
        }

        public void SaveSettings()
        {
            AppSettings Settings = new AppSettings();
            Settings.Settings.frmPlotSpectrumLocation = this.Location;
            Settings.Save();
        }

        public void LoadSettings()
        {
            AppSettings Settings = new AppSettings();
            // The stored position goes through AppSettings.ValidateLocation before it is applied.
            this.Location = AppSettings.ValidateLocation(Settings.Settings.frmPlotSpectrumLocation);
        }
    }
}
