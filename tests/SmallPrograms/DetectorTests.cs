using System.Drawing;
using System.IO;
using FX64_Detector;
using RayTracerOpenCL;
using Xunit;

namespace Tests.SmallPrograms
{
    public class DetectorTests
    {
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
            string dir = Path.Combine(Path.GetTempPath(), "detector-" + Path.GetRandomFileName());
            try
            {
                frmDetectorOCL.SaveDetectorData(Spot(), dir);
                DetectorData data = new DetectorIO(dir).Load();
                using (var window = new frmDetectorOCL(data, null, null, null, -1, -1, "English", false))
                {
                    Assert.Equal(2.0 / 8 * 1.0 / 4, window.pixelsize, 12);
                    Assert.Equal(2, frmDetectorOCL.LoadDetectorData(dir, true, false).Flux[6, 1]);
                }
                Assert.Null(frmDetectorOCL.LoadDetectorData(Path.Combine(dir, "none"), true, true));
            }
            finally { if (Directory.Exists(dir)) Directory.Delete(dir, true); }
        }

        [Fact]
        public void Rotation_TurnsMapClockwise_AndBackToDetectorPixel()
        {
            DetectorData turned = FX64_DetectorRotation.Rotate(Spot(), 90);
            Assert.Equal((4, 8), (turned.GridWidth, turned.GridHeight));
            Assert.Equal(2, turned.Flux[2, 6]);
            FX64_DetectorRotation.ToDetectorPixel(90, false, 2, 6, 4, 8, out int x, out int y);
            Assert.Equal((6, 1), (x, y));
        }
    }
}
