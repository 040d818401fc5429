/*
 * A dialog that plots a spectrum whose WaveArray holds alternating wavelength and intensity
 * values. The constructor draws an empty axis frame from 380 to 780. The Load handler then draws
 * the data, widening the x range to at least 380 to 780 and choosing grid spacing from that width.
 * Double-clicking the graph closes the form, and only the window location is saved and restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ralneDex.FX64_Controls;
using OpticData;

namespace ralneDex.Controls.DetectorControls
{
    public partial class frmPlotSpectrum : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        private FX64_Spectrum Spectrum;


        public frmPlotSpectrum(FX64_Spectrum spectrum, string title)
            : base()
        {
            this.InitializeComponent();
            base.Opacity = 0.0;
            this.Spectrum = spectrum;
            this.initChart();
            this.Text = title;
        }

        private void DrawChart_Spectrum(FX64_Spectrum Spectrum)
        {
            // A null spectrum leaves the empty frame drawn by the constructor.
            if (Spectrum != null)
            {
                List<double[]> list = new List<double[]>();
                // Each step of two reads elements index and index+1 as one wavelength and
                // intensity pair.
                for (int index = 0; index < Spectrum.WaveArray.Length; index += 2)
                {
                    list.Add(new double[2]
                    {
                        Spectrum.WaveArray[index],
                        Spectrum.WaveArray[index + 1]
                    });
                }
                double msMax = list.Max((double[] pair) => pair[0]);
                double msMin = list.Min((double[] pair) => pair[0]);
                double valueMax = list.Max((double[] pair) => pair[1]);
                double xgrid = 50.0;
                // For example, data from 500 to 600 is still shown on a 380 to 780 axis.
                if (msMax < 780.0)
                {
                    msMax = 780.0;
                }
                if (msMin > 380.0)
                {
                    msMin = 380.0;
                }
                double range = msMax - msMin;
                // A range over 2000 gives a grid of 500, over 1000 gives 250, over 400 gives 100,
                // and otherwise 50 stays. For example, data from 200 to 1100 gives a range of 900
                // and a grid of 100.
                if (range > 2000.0)
                {
                    xgrid = 500.0;
                }
                if (range > 1000.0 && range <= 2000.0)
                {
                    xgrid = 250.0;
                }
                if (range > 400.0 && range <= 1000.0)
                {
                    xgrid = 100.0;
                }
                // The y axis runs from 0 to the highest intensity in four grid steps.
                spectrumGraph.DrawChart(list, msMin, msMax, xgrid, 0.0, valueMax, valueMax / 4.0, FX64_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"), FX64_Utility.LambdaSpectApplication.rm.GetString("strIntensity"), "");
                
                // AxisChange rescales the axes for the new data before Refresh repaints.
                spectrumGraph.ZedGraph.AxisChange();
                 spectrumGraph.ZedGraph.Refresh();
            }
        }

        private void initChart()
        {
            spectrumGraph.DrawChart(null, 380.0, 780.0, 100.0, 0.0, 100.0, 25.0, FX64_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"), FX64_Utility.LambdaSpectApplication.rm.GetString("strIntensity"), "");
            spectrumGraph.ZedGraph.AxisChange();
            spectrumGraph.ZedGraph.Refresh();
        }

        private void frmPlotSpectrum_Load(object sender, EventArgs e)
        {
            DrawChart_Spectrum(Spectrum);
        }

        public void InitializeLanguage()
        {
            if(FX64_Utility.Language == "Deutsch")
            {
                this.Text = "Spektrum";
            }
        }

        private void spectrumGraph_DoubleClick(object sender, EventArgs e)
        {
            base.Close();
        }

        public void SaveSettings()
        {
            AppSettings appSettings = new AppSettings();
            appSettings.Settings.frmPlotSpectrumLocation = this.Location;
            appSettings.Save();
        }

        public void LoadSettings()
        {
            AppSettings appSettings = new AppSettings();
            // The stored location passes through AppSettings.ValidateLocation before it is
            // applied.
            this.Location = AppSettings.ValidateLocation(appSettings.Settings.frmPlotSpectrumLocation);
        }
    }
}
