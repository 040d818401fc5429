using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.Controls.DetectorControls
{
    /// <summary>
    /// The settings dialog opens the mixer without a gradient to add one to the heat-map list
    /// (Data\Heatmaps\Gradients.xml, read by frmGeneralSettings.FillHeatmaps); on OK the mixed
    /// colours are stored there under a new name, handed back as selectedname.
    /// </summary>
    public partial class frmGradientMixer
    {
        public string selectedname = null;
        private bool transparent = false;

        public frmGradientMixer() : this(null)
        {
            this.FormClosed += (s, e) => { if (this.DialogResult == DialogResult.OK && returnSettings != null) AddToList(); };
        }

        public void SetTransparent() { transparent = true; }

        public void SetColors(Color fore, Color back)
        {
            this.ForeColor = fore;
            this.BackColor = back;
        }

        private void AddToList()
        {
            string path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Data\Heatmaps\Gradients.xml";
            List<FX64_Detector.GradientProperties> gradients = null;
            if (File.Exists(path)) gradients = FX64_Serialization.readXML<List<FX64_Detector.GradientProperties>>(path);
            if (gradients == null) gradients = frmGeneralSettings.BuiltInHeatmaps();
            // The list spreads its colours evenly, so the mixed strip is stored row by row, from
            // colour 1 (its bottom row) up to colour 2, with colours 3 and 4 where the preview shows them.
            var colors = Enumerable.Range(0, 256).Select(row => Gradient.GetPixel(0, 255 - row)).ToList();
            selectedname = "Gradient " + (gradients.Count + 1);
            gradients.Add(new FX64_Detector.GradientProperties(selectedname, colors, 256));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            FX64_Serialization.writeXML(gradients, path);
        }
    }
}
