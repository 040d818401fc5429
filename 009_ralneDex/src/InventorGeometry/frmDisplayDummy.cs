using System.Drawing;
using System.Windows.Forms;

namespace InventorGeometry
{
    /// <summary>
    /// A plain window that shows one detector image of a GPU run, for detectors whose part has no
    /// "Detector" sketch to put the picture on.
    /// </summary>
    internal class frmDisplayDummy : Form
    {
        public frmDisplayDummy(Bitmap image)
        {
            PictureBox picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, Image = image };
            Controls.Add(picture);
            ClientSize = image != null ? new Size(System.Math.Min(800, image.Width), System.Math.Min(800, image.Height)) : new Size(400, 400);
            ShowInTaskbar = false;
        }
    }
}
