/*
 * Handlers for a form that adds lens parts to the active assembly. Create adds one part built by
 * CreateLens, and Run sweeps the sidewall-angle field over its tolerance band, rebuilding the part
 * and saving an image at each step. The remaining handlers enable or disable inputs to match the
 * checkbox and radio-button states.
 */
using System;
using Inventor;
using System.Windows.Forms;

namespace ralneDex.Prilarix
{
    public partial class frmCreateAsphere : Form
    {

        #region Constructors

        public frmCreateAsphere()
        {
          InitializeComponent();
        }

        #endregion

        private void cmdRun_Click(object sender, EventArgs e)
        {
           
            AssemblyDocument oAssDoc = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;

            double current = Double.Parse(numSWA_Init_1.Text);

            double low_tol = Double.Parse(numSWA_Tol_1.Text);

            double stepnum = Double.Parse(numSWA_Steps_1.Text);

            // With the defaults (35, tol 15, 30 steps) the sweep starts at 20 with increment 1. It
            // visits 20 through 49, so init+tol itself is not reached.
            current = current - low_tol;

            double increment = (low_tol * 2) / stepnum;



            string PartFullFileName;

            int count = 0;

            for (double i = 0; i < stepnum; i++)
            {

                // Writes the swept value into the field before CreateLens runs on each pass.
                numSWA_Init_1.Text = current.ToString();

                // From the second pass on, this removes the last occurrence (the collection is
                // 1-based), which is the part added on the previous pass.
                if (i > 0)
                    oAssDoc.ComponentDefinition.Occurrences[oAssDoc.ComponentDefinition.Occurrences.Count].Delete();

                //create lense
                PartFullFileName = CreateLens();

                oAssDoc.ComponentDefinition.Occurrences.Add(PartFullFileName, FX64_Utility.InvApp.TransientGeometry.CreateMatrix());

                FX64_Utility.InvApp.ActiveView.DisplayMode = DisplayModeEnum.kWireframeDisplayMode;

                FX64_Utility.InvApp.ActiveView.DisplayMode = DisplayModeEnum.kShadedDisplayMode;

                // Images are saved next to the part file as 0.png, 1.png and so on, in step order.
                PartFullFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(PartFullFileName), count.ToString() + ".png");

                count++;

                FX64_Utility.InvApp.ActiveView.SaveAsBitmap(PartFullFileName, 1024, 1024);

                current = current + increment;
            }

            // The form closes when the sweep ends, and the last part stays in the assembly.
            Close();

        }

        private void cmdCreate_Click(object sender, EventArgs e)
        {

            AssemblyDocument oAssDoc = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;
            //create lense
            string PartFullFileName = CreateLens();

            oAssDoc.ComponentDefinition.Occurrences.Add(PartFullFileName, FX64_Utility.InvApp.TransientGeometry.CreateMatrix());

        }

        private void radFitSphere_CheckedChanged(object sender, EventArgs e)
        {
            // Both sphere and plane radio buttons share this handler, so the sphere inputs are
            // enabled only while Fit to Sphere is checked.
            numSphereRadius_1.Enabled = lblSphereRadius_1.Enabled = pnlSphereMode_1.Enabled = radFitSphere_1.Checked;
        }

        private void radFitPlane_2_CheckedChanged(object sender, EventArgs e)
        {
            numSphereRadius_2.Enabled = lblSphereRadius_2.Enabled = pnlSphereMode_2.Enabled = radFitSphere_2.Checked;
        }

        private void chkFillet_CheckedChanged(object sender, EventArgs e)
        {
            numFR_Init_1.Enabled = chkFillet.Checked;
        }

        private void radVerticalSidewalls_CheckedChanged(object sender, EventArgs e)
        {
            numSWA_Init_1.Enabled = radAngularSidewalls_1.Checked;
        }

        private void radVerticalSidewalls_2_CheckedChanged(object sender, EventArgs e)
        {
            numSidewallAngle_2.Enabled = radAngularSidewalls_2.Checked;
        }

        private void chkSurface2_CheckedChanged(object sender, EventArgs e)
        {
            grpSurface2.Enabled = chkSurface2.Checked;
        }

    }
}
