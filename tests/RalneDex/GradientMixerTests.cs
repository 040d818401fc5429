/*
 * Tests the gradient mixer, reached from the general settings dialog, and the value dialog.
 * OpenMixer shows the settings dialog and selects the last overlay entry, which opens the mixer. A
 * timer finds the open mixer and runs the mix callback, so all work in the mixer happens in that
 * callback and its results are carried out in captured variables. The gradient test then compares
 * the mixer's preview with the picture the add-in makes from a grey ramp. Afterwards it restores
 * the gradients file and the settings it changed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ralneDex;
using ralneDex.Controls.DetectorControls;
using Xunit;

namespace Tests.RalneDex
{
    /// <summary>The gradient mixer, opened from Settings › Detector › overlay list &lt;EDIT LIST&gt;.</summary>
    [Collection("RalneDex")]
    public class GradientMixerTests
    {
        /// <summary>
        /// Includes static and public members, so Field and Invoke reach any field or method
        /// declared on the target's type.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Any).GetValue(target);
        static void Invoke(object target, string method) => target.GetType().GetMethod(method, Any).Invoke(target, new object[] { null, EventArgs.Empty });

        /// <summary>The settings dialog with the mixer opened from its overlay list; mix acts in the open mixer.</summary>
        static frmGeneralSettings OpenMixer(Action<frmGradientMixer> mix)
        {
            var settings = new frmGeneralSettings();
            settings.Show();
            // A Windows Forms timer ticks only while a message loop runs on this thread, so mix
            // can only run while the selection below is being handled. The timer is disposed once
            // the selection returns, so if no mixer appeared by then, mix never runs.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var mixer = System.Windows.Forms.Application.OpenForms.OfType<frmGradientMixer>().FirstOrDefault();
                if (mixer == null) return;
                timer.Stop();
                mix(mixer);
            };
            timer.Start();
            var list = Field<ComboBox>(settings, "cmbFilters");
            list.SelectedItem = list.Items.Cast<object>().Last();
            timer.Dispose();
            return settings;
        }

        /// <summary>
        /// The preview is the panel's background image, so it must be read inside the callback
        /// while the mixer is open.
        /// </summary>
        static Bitmap Preview(frmGradientMixer mixer) => (Bitmap)Field<Panel>(mixer, "pnlImage").BackgroundImage;

        // Black to white: the preview ends white, with mid grey half way.
        [Fact]
        public void Preview_ShowsTheWholeGradient()
        {
            Color middle = Color.Empty, end = Color.Empty;
            OpenMixer(mixer =>
            {
                middle = Preview(mixer).GetPixel(128, 0);
                // Columns 128 and 255 are the middle and the end of the 256-pixel-wide preview.
                end = Preview(mixer).GetPixel(255, 0);
                Invoke(mixer, "cmdCancel_Click");
            }).Close();
            Assert.Equal(Color.White.ToArgb(), end.ToArgb());
            Assert.InRange(middle.R, 120, 136);
        }

        // Black → green at 40 → yellow at 70 → white, OK: the list keeps its built-in spectra, and the
        // new entry picked for the irradiance plot colours each grey level of the detector picture
        // as the preview showed it.
        [Fact]
        public void MixedGradient_ColoursTheDetectorPictureAsThePreview()
        {
            string file = Path.GetDirectoryName(typeof(frmGradientMixer).Assembly.Location) + "/Data/Heatmaps/Gradients.xml";
            byte[] kept = File.Exists(file) ? File.ReadAllBytes(file) : null;
            var application = FX64_Utility.LambdaSpectApplication;
            var general = application.GeneralSettings;
            var overlay = general.DetectorOverlay;
            int plot = general.PlotTypeSelected;
            Bitmap preview = null;
            try
            {
                var settings = OpenMixer(mixer =>
                {
                    // Turns on stops 3 and 4 and places them at 40 and 70.
                    Field<CheckBox>(mixer, "chkColor3").Checked = Field<CheckBox>(mixer, "chkColor4").Checked = true;
                    Field<NumericUpDown>(mixer, "numPosition3").Value = 40;
                    Field<NumericUpDown>(mixer, "numPosition4").Value = 70;
                    Field<RadioButton>(mixer, "radCustom").Checked = true;
                    // Cloned so the picture stays readable after the mixer closes.
                    preview = (Bitmap)Preview(mixer).Clone();
                    Invoke(mixer, "cmdOK_Click");
                });
                // The two built-in spectra must still be the first two list entries.
                Assert.Equal(new[] { "Spectrum (16)", "Spectrum (256)" }, Field<ComboBox>(settings, "cmbFilters").Items.OfType<FX64_Detector.GradientProperties>().Take(2).Select(g => g.Name));
                Field<RadioButton>(settings, "optPlotIrradiance").Checked = true;
                Invoke(settings, "cmdOK_Click");
                Assert.StartsWith("Gradient ", application.GeneralSettings.DetectorOverlay.Name);

                var grey = new Bitmap(256, 1);
                for (int x = 0; x < 256; x++) grey.SetPixel(x, 0, Color.FromArgb(x, x, x));
                // A 256 × 1 detector whose grey pictures run from 0 to 255 across x, so each
                // column's grey level equals its x.
                var data = new global::RayTracerOpenCL.DetectorData(256, 1, 1, 1, new double[256, 1], new double[256, 1], new double[256, 1], grey, grey, grey, 1, 1, 255);
                var picture = (Bitmap)typeof(FX64_Utility).Assembly.GetType("InventorGeometry.InventorInterface")
                    .GetMethod("PictureOf", Any).Invoke(null, new object[] { data });
                // 102 and 179 are 40 % and 70 % of 255, the positions typed for the added stops.
                // The other columns lie at the ends or between stops, and a summed channel
                // difference of up to 12 is allowed.
                foreach (int x in new[] { 0, 60, 102, 179, 220, 255 })
                {
                    Color shown = preview.GetPixel(x, 0), coloured = picture.GetPixel(x, 0);
                    Assert.True(Math.Abs(shown.R - coloured.R) + Math.Abs(shown.G - coloured.G) + Math.Abs(shown.B - coloured.B) <= 12, x + ": " + shown + " / " + coloured);
                }
            }
            finally
            {
                // If no file existed before the test, any file there now is deleted.
                if (kept != null) File.WriteAllBytes(file, kept); else File.Delete(file);
                general = application.GeneralSettings;
                general.DetectorOverlay = overlay;
                general.PlotTypeSelected = plot;
                application.GeneralSettings = general;
            }
        }

        // The value dialog of the same folder: "1,5" in the fixed field (valid, the box reads it as 1.5), OK.
        [Fact]
        public void InsertValue_OkWithADecimalComma_ReturnsTheNumberAsTheBoxReadsIt()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under en-US the comma is the group separator, so a plain parse with this culture
            // would give 15. The test still expects the dialog to return 1.5.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (var dialog = new frmInsertValue("2", "1,5", "Max", false))
                {
                    Invoke(dialog, "cmdOK_Click");
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                    Assert.Equal(1.5, dialog.NewValue);
                    Assert.False(dialog.UseAutoValue);
                }
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        }
    }
}
