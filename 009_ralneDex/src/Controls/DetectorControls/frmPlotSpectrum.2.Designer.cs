namespace ralneDex.Controls.DetectorControls
{
    partial class frmPlotSpectrum
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region "Windows-Code"

        private void InitializeComponent()
        {
            this.spectrumGraph = new ralneDex.TORDARIX_Controls.TORDARIX_Graph();
            this.SuspendLayout();
            // 
            // spectrumGraph
            // 
            this.spectrumGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spectrumGraph.Location = new System.Drawing.Point(0, 0);
            this.spectrumGraph.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.spectrumGraph.Name = "spectrumGraph";
            this.spectrumGraph.Size = new System.Drawing.Size(378, 174);
            this.spectrumGraph.TabIndex = 0;
            this.spectrumGraph.DoubleClick += new System.EventHandler(this.spectrumGraph_DoubleClick);
            // 
            // frmPlotSpectrum
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(378, 174);
            this.Controls.Add(this.spectrumGraph);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.MaximumSize = new System.Drawing.Size(400, 223);
            this.MinimumSize = new System.Drawing.Size(400, 223);
            this.Name = "frmPlotSpectrum";
            this.Opacity = 0.9999999999999999D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Spectrum";
            this.Load += new System.EventHandler(this.frmPlotSpectrum_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private ralneDex.TORDARIX_Controls.TORDARIX_Graph spectrumGraph;
    }
}
