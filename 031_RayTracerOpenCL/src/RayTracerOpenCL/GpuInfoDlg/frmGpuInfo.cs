/*
 * Dialog that lets the user pick an OpenCL platform and then one of its devices, and shows the
 * properties of each in its own PropertyGrid. The list passed to the constructor is only stored
 * there; the combos are filled when the form is first shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cloo;

namespace RayTracerOpenCL.GpuInfoDlg
{
    public partial class frmGpuInfo : Form
    {
        private List<ComputePlatform> data = null;

        public frmGpuInfo(List<ComputePlatform> data)
        {
            InitializeComponent();
            this.data = data;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Filling here rather than in the constructor means the selection events, and the grid
            // updates they cause, run only once the form is on screen.
            FillDlg();
        }

        private void FillDlg()
        {
            if (data != null)
            {
                foreach (var platform in data)
                {
                    cmbPlatform.Items.Add(platform);
                }
            }

            // Setting the index raises SelectedIndexChanged, which fills the device combo; a null
            // or empty list leaves both combos and both grids blank.
            if (cmbPlatform.Items.Count > 0) cmbPlatform.SelectedIndex = 0;
        }

        private void cmbPlatform_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ctlPlatformProperties.SelectedObject = cmbPlatform.SelectedItem;

            // Clearing first removes the previous platform's devices. Selecting index 0 afterwards
            // raises the device combo's event, so the device grid follows the newly chosen
            // platform.
            this.cmbDevice.Items.Clear();
            this.cmbDevice.Items.AddRange((cmbPlatform.SelectedItem as ComputePlatform).Devices.ToArray());

            if (cmbDevice.Items.Count > 0) cmbDevice.SelectedIndex = 0;
        }

        private void cmbDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ctlDeviceProperties.SelectedObject = cmbDevice.SelectedItem;
        }
    }
}
