using System.Drawing;
using RayTracerOpenCL;
using Xunit;

namespace Tests.Kernel
{
    // Two pencils, 1 W and 0.5 W, on two pixels of a 512 x 512 detector: the pictures are scaled
    // by the brightest pixel.
    [Collection("OpenCL")]
    public class DetectorPictureTests
    {
        static SeriesRayTracer Simulate()
        {
            SeriesRayTracer tracer = Scenes.Tracer();
            SceneDefinition_OpenCL scene = Scenes.New();
            Scenes.AddPencil(scene, Scenes.At(-0.5, 0, 0), Scenes.Air, 1.0);
            Scenes.AddPencil(scene, Scenes.At(0.5, 0, 0), Scenes.Air, 0.5);
            scene.AddDetector(1, 1, Scenes.At(0, 0, 1), Scenes.Between(Scenes.Air, Scenes.Air), 512, 512);
            scene.BuildRefractiveIndexes();
            tracer.Simulate(scene, new KernelSettings());
            return tracer;
        }

        static void AssertPixel(Bitmap image, int x, int r, int g, int b)
        {
            Color c = image.GetPixel(x, 256);
            Assert.Equal(new[] { r, g, b }, new int[] { c.R, c.G, c.B });
        }

        [Fact]
        public void GreyPictures_ScaleFluxAndLumensByTheirMaximum()
        {
            DetectorData data = Simulate().GetDetectorData(0);

            Assert.Equal(1.0, data.Flux[128, 256], 9);
            Assert.Equal(0.5, data.Flux[384, 256], 9);
            Assert.Equal(1.0, data.MaxFlux, 9);
            // 683 lm/W at the eye's peak sensitivity, a little less at 550 nm
            Assert.InRange(data.Lumens[128, 256], 670, 683);
            foreach (Bitmap grey in new[] { data.GrayscaleImage, data.LumenGrayImage })
            {
                AssertPixel(grey, 128, 255, 255, 255);
                AssertPixel(grey, 384, 128, 128, 128);
                AssertPixel(grey, 0, 0, 0, 0);
            }
            // 550 nm is green; the colour keeps its hue and takes the pixel's brightness
            Color full = data.ColorfulImage.GetPixel(128, 256), half = data.ColorfulImage.GetPixel(384, 256);
            Assert.Equal(255, full.G);
            Assert.True(full.R < 128 && full.B < 128);
            Assert.Equal(128, half.G);
        }

        [Fact]
        public void HeatMap_RunsFromBlueOverGreenToRed()
        {
            Bitmap heat = Simulate().GetDetectorResult(0, true);

            AssertPixel(heat, 128, 128, 0, 0);
            AssertPixel(heat, 384, 128, 255, 128);
            AssertPixel(heat, 0, 0, 0, 128);
        }
    }
}
