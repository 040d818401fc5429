using System;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex.OCL_Raytracer_Connection
{
    /// <summary>
    /// Shown while the GPU ray tracer is built (its kernels compiled) before the first GPU
    /// simulation of a session: OK once it is ready, Abort when it could not be built.
    /// </summary>
    public class frmInitializeWait : Form
    {
        public frmInitializeWait()
        {
            Text = "FX64 LambdaSpect Raytracing";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 60);
            Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = Lang.Tr("Initializing the GPU ray tracer, please wait...") });
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Refresh();
            DialogResult = FX64_Utility.RayTracer != null || FX64_Utility.InitalizeRayTracer() ? DialogResult.OK : DialogResult.Abort;
        }
    }
}
