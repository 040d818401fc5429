/*
 * Exercises the detector viewer end to end with small hand-made detectors. It saves a detector
 * folder and loads it back into the window, reads the heat map pixels, opens a detector too wide
 * to show unbinned, and checks that a rotation maps cells and maps back. The last test builds
 * scenes with a point light and with a light surface at the same place and checks that the
 * add-in's orientation logic gives the same view for both. Private controls are reached by
 * reflection.
 */
using System.Drawing;
using System.IO;
using FX64_Detector;
using RayTracerOpenCL;
using Xunit;

namespace Tests.SmallPrograms
{
    public class DetectorTests
    {
        /// <summary>
        /// An 8 by 4 grid over 2.0 by 1.0 with one live cell [6, 1] (flux 2, hits 5); the third map
        /// is a copy of the flux, the bitmaps are blank, and the trailing 2, 2, 255 are passed as
        /// they stand.
        /// </summary>
        static DetectorData Spot()
        {
            var flux = new double[8, 4];
            flux[6, 1] = 2;
            var hits = new double[8, 4];
            hits[6, 1] = 5;
            return new DetectorData(8, 4, 2.0, 1.0, flux, hits, (double[,])flux.Clone(),
                new Bitmap(8, 4), new Bitmap(8, 4), new Bitmap(8, 4), 2, 2, 255);
        }

        [Fact]
        public void DetectorFolder_SavedByAddIn_OpensInWindow()
        {
            // A random folder under the temp path, removed in finally even when an assertion
            // fails.
            string dir = Path.Combine(Path.GetTempPath(), "detector-" + Path.GetRandomFileName());
            try
            {
                frmDetectorOCL.SaveDetectorData(Spot(), dir);
                DetectorData data = new DetectorIO(dir).Load();
                using (var window = new frmDetectorOCL(data, null, null, null, -1, -1, "English", false))
                {
                    // (2.0 / 8) * (1.0 / 4) = 0.25 * 0.25 = 0.0625, the area of one cell.
                    Assert.Equal(2.0 / 8 * 1.0 / 4, window.pixelsize, 12);
                    Assert.Equal(2, frmDetectorOCL.LoadDetectorData(dir, true, false).Flux[6, 1]);
                }
                // A folder that does not exist yields null rather than an exception.
                Assert.Null(frmDetectorOCL.LoadDetectorData(Path.Combine(dir, "none"), true, true));
            }
            finally { if (Directory.Exists(dir)) Directory.Delete(dir, true); }
        }

        // Irradiance with the heat map ticked: an empty cell shows the bottom of the scale (the
        // gradient's first colour), the hottest cell its top (the last colour).
        [Fact]
        public void HeatMap_HottestCellShowsTopOfScale()
        {
            var any = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            using (var window = new frmDetectorOCL(Spot(), null, null, null, -1, -1, "English", false))
            {
                // Reads a private instance field by name; used twice to reach the picture box
                // inside ctlImage.
                System.Func<object, string, object> field = (o, name) => o.GetType().GetField(name, any).GetValue(o);
                ((System.Windows.Forms.RadioButton)field(window, "optIrradiance")).Checked = true;
                ((System.Windows.Forms.CheckBox)field(window, "chkHeatmap")).Checked = true;
                // Taken after both boxes are ticked, so the image must already reflect irradiance
                // and the heat map.
                var heat = (Bitmap)((System.Windows.Forms.PictureBox)field(field(window, "ctlImage"), "picDisplay")).Image;
                // Cell (0, 0) is empty, so it shows the gradient's first colour.
                Assert.Equal(Color.Blue.ToArgb(), heat.GetPixel(0, 0).ToArgb());
                Color top = heat.GetPixel(400, 100); // red: the 256 rows end just short of it
                Assert.True(top.R == 255 && top.G < 8 && top.B == 0, top.ToString());
            }
        }

        // A detector of 3073 × 400 cells is shown binned (more than 1024 cells across): it opens
        // in the window with its picture.
        [Fact]
        public void WideDetector_OpensInWindowWithPicture()
        {
            var flux = new double[3073, 400];
            flux[1500, 200] = 2;
            var data = new DetectorData(3073, 400, 30.0, 4.0, flux, (double[,])flux.Clone(), (double[,])flux.Clone(),
                new Bitmap(3073, 400), new Bitmap(3073, 400), new Bitmap(3073, 400), 2, 2, 255);
            using (var window = new frmDetectorOCL(data, null, null, null, -1, -1, "English", false))
            {
                var any = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                object image = window.GetType().GetField("ctlImage", any).GetValue(window);
                // A non-null image shows the binned picture was built for 3073 columns.
                Assert.NotNull(((System.Windows.Forms.PictureBox)image.GetType().GetField("picDisplay", any).GetValue(image)).Image);
            }
        }

        [Fact]
        public void Rotation_TurnsMapClockwise_AndBackToDetectorPixel()
        {
            // Turning 90° swaps the grid to 4 by 8 and moves cell (6, 1) to (4 - 1 - 1, 6) = (2,
            // 6), a clockwise turn.
            DetectorData turned = FX64_DetectorRotation.Rotate(Spot(), 90);
            Assert.Equal((4, 8), (turned.GridWidth, turned.GridHeight));
            Assert.Equal(2, turned.Flux[2, 6]);
            // Given the angle, no mirroring, the turned cell and the turned grid size, it returns
            // the original cell (6, 1).
            FX64_DetectorRotation.ToDetectorPixel(90, false, 2, 6, 4, 8, out int x, out int y);
            Assert.Equal((6, 1), (x, y));
        }

        // The add-in turns a detector's picture to face the light: a point light and a light surface
        // at the same place in front of the detector see it from the same side, so give the same view.
        [Fact]
        public void DetectorView_PointLightAndLightSurfaceInFrontGiveTheSameView()
        {
            // Both lights sit at z = -5 in front of a detector at the origin; only the position
            // type differs between the two scenes.
            var types = new[] { oclLightPositionType.POINT, oclLightPositionType.RANDOM };
            var views = new (int, bool)[2];
            for (int i = 0; i < 2; i++)
            {
                SceneDefinition_OpenCL scene = Tests.Kernel.Scenes.New();
                var air = Tests.Kernel.Scenes.Between(Tests.Kernel.Scenes.Air, Tests.Kernel.Scenes.Air);
                scene.AddLightSource(1, 1, Tests.Kernel.Scenes.At(0, 0, -5), air, 550, 1000, types[i], oclLightDistributionType.CONST, 1, 1, 1);
                scene.AddDetector(1, 1, Tests.Kernel.Scenes.At(0, 0, 0), air, 10, 10);
                // Must succeed for both scenes; the angle and mirror flag form the view that is
                // compared.
                Assert.True(ralneDex.Classes.FX64_DetectorOrientation.TryCompute(scene, 0, out int degrees, out bool mirrored));
                views[i] = (degrees, mirrored);
            }
            Assert.Equal(views[1], views[0]);
        }
    }
}
