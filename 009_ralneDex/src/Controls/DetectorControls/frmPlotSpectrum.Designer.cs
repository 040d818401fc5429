using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.FX64_Controls;

namespace ralneDex.Controls.DetectorControls
{
    public partial class frmPlotSpectrum
    {
        private IContainer components;
        private FX64_Graph spectrumGraph;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.spectrumGraph = new FX64_Graph();
            this.SuspendLayout();
            // 
            // spectrumGraph
            // 
            this.spectrumGraph.Dock = DockStyle.Fill;
            this.spectrumGraph.Location = new Point(0, 0);
            this.spectrumGraph.Margin = new Padding(4, 5, 4, 5);
            this.spectrumGraph.Name = "spectrumGraph";
            this.spectrumGraph.Size = new Size(384, 184);
            this.spectrumGraph.TabIndex = 0;
            this.spectrumGraph.DoubleClick += new System.EventHandler(this.spectrumGraph_DoubleClick);
            // 
            // frmPlotSpectrum
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(384, 184);
            this.Controls.Add(this.spectrumGraph);
            this.ForeColor = SystemColors.Control;
            this.MaximumSize = new Size(400, 223);
            this.MinimumSize = new Size(400, 223);
            this.Name = "frmPlotSpectrum";
            this.Opacity = 0.9999999999999999D;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Spectrum";
            this.Load += new System.EventHandler(this.frmPlotSpectrum_Load);
            this.ResumeLayout(false);
        }
    }
}
