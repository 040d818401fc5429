/*
 * Checks refraction, total internal reflection and missed rays with point pencils of 1 W in media
 * of index 1 and 1.5. Each test builds a fresh scene on the shared tracer and simulates it. The
 * test then reads flux, hits or the final rays from the detectors and compares them with geometry
 * worked out by hand.
 */
using System;
using System.Linq;
using RayTracerOpenCL;
using RayTracerOpenCL.OCLDouble;
using Xunit;

namespace Tests.Kernel
{
    [Collection("OpenCL")]
    public class SurfaceTests
    {
        // x of the flux centroid on a detector strip from -4 to 4 along x (pixels of 0.01)
        static double CentroidX(double[,] flux)
        {
            // Flux-weighted mean of the pixel-centre x positions. With N pixels along dimension 0,
            // pixel i sits at -4 + (i + 0.5) * 8 / N. For N = 800 that puts pixel 0 at -3.995. A
            // detector with no flux gives 0 / 0, which is NaN.
            double sum = 0, moment = 0;
            for (int i = 0; i < flux.GetLength(0); i++)
                for (int j = 0; j < flux.GetLength(1); j++)
                {
                    sum += flux[i, j];
                    moment += flux[i, j] * (-4 + (i + 0.5) * 8.0 / flux.GetLength(0));
                }
            return moment / sum;
        }

        [Theory]
        [InlineData(20.0)]
        [InlineData(50.0)]
        public void RefractionAtAPlane_FollowsSnellsLaw(double incidence)
        {
            SeriesRayTracer tracer = Scenes.Tracer();
            SceneDefinition_OpenCL scene = Scenes.New();
            Scenes.AddPencil(scene, Scenes.At(0, 0, 0, incidence), Scenes.Air);
            // The interface is not bare, so it gets a constant coating. The test expects all the
            // power on the detector, to 6 places.
            scene.AddPlane(5, 5, Scenes.At(0, 0, 1), Scenes.Between(Scenes.Air, Scenes.Glass, bare: false));
            scene.AddDetector(4, 0.5, Scenes.At(0, 0, 3), Scenes.Between(Scenes.Glass, Scenes.Glass), 1, 800);
            scene.BuildRefractiveIndexes();
            tracer.Simulate(scene, new KernelSettings());

            // Snell's law with n 1 to 1.5. At 20 degrees, sin 20° = 0.342, divided by 1.5 gives
            // 0.228, so b is 13.18° with a tangent of 0.234.
            double a = incidence * Math.PI / 180, b = Math.Asin(Math.Sin(a) / 1.5);
            DetectorData result = tracer.GetDetectorData(0);
            Assert.Equal(1.0, Scenes.Sum(result.Flux), 6);
            // The rays cross 1 unit of air to the plane at z 1 and then 2 units of glass to the
            // detector at z 3. At 20 degrees that is 0.364 + 2 × 0.234 = 0.832. The tolerance is
            // one pixel of 0.01.
            Assert.InRange(CentroidX(result.Flux) - (Math.Tan(a) + 2 * Math.Tan(b)), -0.01, 0.01);
        }

        [Theory]
        [InlineData(30.0, false)]
        [InlineData(60.0, true)]
        public void GlassToAir_BeyondTheCriticalAngle_ReflectsEverything(double incidence, bool totalReflection)
        {
            SeriesRayTracer tracer = Scenes.Tracer();
            SceneDefinition_OpenCL scene = Scenes.New();
            // From glass the critical angle is asin(1 / 1.5) = 41.8°, so 30 degrees lies below it
            // and 60 degrees above it.
            Scenes.AddPencil(scene, Scenes.At(0, 0, 0, incidence), Scenes.Glass);
            scene.AddPlane(5, 5, Scenes.At(0, 0, 1), Scenes.Between(Scenes.Air, Scenes.Glass));
            scene.AddDetector(5, 5, Scenes.At(0, 0, 2), Scenes.Between(Scenes.Air, Scenes.Air), 10, 10);
            // where the reflected ray at 60 degrees comes back down to z = 0.5
            scene.AddDetector(0.5, 0.5, Scenes.At(2.6, 0, 0.5), Scenes.Between(Scenes.Glass, Scenes.Glass), 10, 10);
            scene.BuildRefractiveIndexes();
            tracer.Simulate(scene, new KernelSettings());

            tracer.GetDetectorData(0);
            double transmitted = Scenes.Sum(tracer.GetRawFluxData(0)), reflected = Scenes.Sum(tracer.GetRawFluxData(1));
            // The reflected ray climbs 1 and falls 0.5, covering 1.5 × tan 60° ≈ 2.60 in x, which
            // is where detector 1 sits. At 30 degrees the small reflected part lands at 1.5 × tan
            // 30° ≈ 0.87, away from that detector.
            if (totalReflection)
            {
                Assert.Equal(0, transmitted);
                Assert.Equal(1.0, reflected, 6);
            }
            else
            {
                // The bare interface reflects part of the light at 30 degrees, so the transmitted
                // flux is only required to lie between 0.9 and 1.0.
                Assert.InRange(transmitted, 0.9, 1.0);
                Assert.Equal(0, reflected);
            }
        }

        [Fact]
        public void ARayMissingEverySurface_LeavesTheSceneAndReachesNoDetector()
        {
            SeriesRayTracer tracer = Scenes.Tracer();
            SceneDefinition_OpenCL scene = Scenes.New();
            Scenes.AddPencil(scene, Scenes.At(0, 0, 0), Scenes.Air, rays: 64);
            scene.AddDetector(1, 1, Scenes.At(0, 0, -1), Scenes.Between(Scenes.Air, Scenes.Air), 10, 10);
            scene.BuildRefractiveIndexes();
            oclRay[] last = null;
            // The tracer's own Stab_ delegates fill the other callbacks. The last callback keeps
            // the ray array it is given, so `last` holds the final state of all 64 rays.
            tracer.Simulate(scene, new KernelSettings(), tracer.Stab_DIsLightSourceOfInterest, tracer.Stab_DGetRays,
                tracer.Stab_DIsAbortRequested, tracer.Stab_DReportProgress, (rays, step) => last = rays);

            Assert.Equal(64, last.Length);
            // The pencil points along +z while the detector lies behind it at z -1, so every ray
            // leaves the scene without a hit.
            Assert.All(last, ray => Assert.Equal(oclRayStatus.NRayMissedWorldSize, ray.status));
            tracer.GetDetectorData(0);
            Assert.Equal(0, Scenes.Sum(tracer.GetRawHitsData(0)));
        }
    }
}
