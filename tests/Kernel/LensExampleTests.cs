/*
 * Traces the same collimated beam without and with the lens, once in float and once in double
 * precision. The flux in the central 5 x 5 pixels is compared between the two runs. The focused
 * detector data is then saved and reloaded to check that its total flux survives.
 */
using System.IO;
using System.Linq;
using RayTracerOpenCL;
using RayTracerOpenCL.OCLDouble;
using Xunit;

namespace Tests.Kernel
{
    // The README example: a collimated 1 W beam through a biconvex glass lens onto a detector
    // in its focus. The OpenCL programs are shared with the other OpenCL tests, one at a time.
    [Collection("OpenCL")]
    public class LensExampleTests
    {
        static DetectorData Run(bool useFloat, bool withLens)
        {
            SeriesRayTracer tracer = Scenes.Tracer(useFloat);
            SceneDefinition_OpenCL scene = Scenes.New();
            oclPhysicalInterface inAir = Scenes.Between(Scenes.Air, Scenes.Air), airGlass = Scenes.Between(Scenes.Air, Scenes.Glass);
            // 200000 rays start at random positions on a 1 x 1 source with a total power of 1 W.
            // In the plain run every ray reaches the detector.
            scene.AddLightSource(1, 1, Scenes.At(0, 0, 0), inAir, 550, 200000,
                oclLightPositionType.RANDOM, oclLightDistributionType.CONST, 1, 1, 1.0);
            if (withLens)
            {
                // Two conicoids 0.6 apart, at z 5 and z 5.6, whose third parameter has opposite
                // signs, 5 and -5.
                scene.AddConicoid(1.5, 1.5, 5, 0, Scenes.At(0, 0, 5), airGlass);
                scene.AddConicoid(1.5, 1.5, -5, 0, Scenes.At(0, 0, 5.6), airGlass);
            }
            scene.AddDetector(1, 1, Scenes.At(0, 0, 10.2), inAir, 101, 101);
            scene.BuildRefractiveIndexes();
            tracer.Simulate(scene, new KernelSettings());
            return tracer.GetDetectorData(0);
        }

        /// <summary>
        /// Indices 48 to 52 in both axes, the 25 pixels around centre pixel 50 of the 101 x 101
        /// grid.
        /// </summary>
        static double Centre(double[,] flux) =>
            Enumerable.Range(48, 5).SelectMany(i => Enumerable.Range(48, 5).Select(j => flux[i, j])).Sum();

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Lens_FocusesTheBeamOnTheDetector(bool useFloat)
        {
            DetectorData plain = Run(useFloat, false);
            DetectorData focused = Run(useFloat, true);

            Assert.Equal(1.0, Scenes.Sum(plain.Flux), 4);
            Assert.Equal(200000, Scenes.Sum(plain.Hits));
            // the two bare glass surfaces reflect about 4 % each
            Assert.InRange(Scenes.Sum(focused.Flux), 0.88, 0.95);
            // The lens must put more than 100 times the bare beam's flux into the same 25 pixels.
            Assert.True(Centre(focused.Flux) > 100 * Centre(plain.Flux));
            Assert.True(Centre(focused.Flux) > 0.8 * Scenes.Sum(focused.Flux));

            // Each precision gets its own folder, so the float and double runs do not overwrite
            // each other's saved data.
            string folder = Path.Combine(Path.GetTempPath(), "lens-detector-" + useFloat);
            var io = new DetectorIO(folder);
            io.Save(focused);
            Assert.Equal(Scenes.Sum(focused.Flux), Scenes.Sum(io.Load().Flux), 9);
        }
    }
}
