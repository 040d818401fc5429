using System;
using System.Linq;
using RayTracerOpenCL;
using RayTracerOpenCL.OCLDouble;

namespace Tests.Kernel
{
    /// <summary>
    /// One ray tracer for all kernel tests (its programs are built once), and the pieces the test
    /// scenes are made of: medium 0 is air (n 1), medium 1 glass (n 1.5), one wavelength of 550 nm.
    /// </summary>
    static class Scenes
    {
        static readonly Lazy<SeriesRayTracer> tracer = new Lazy<SeriesRayTracer>(() =>
        {
            var t = new SeriesRayTracer(Configuration.Full());
            t.WaitForInitializationToComplete();
            return t;
        });

        public static SeriesRayTracer Tracer(bool useFloat = false)
        {
            SeriesRayTracer t = tracer.Value;
            if (useFloat) t.SelectFloatVersion(); else t.SelectDoubleVersion();
            t.ClearDetectorData();
            return t;
        }

        public const int Air = 0, Glass = 1;

        public static SceneDefinition_OpenCL New()
        {
            var scene = new SceneDefinition_OpenCL();
            foreach (double n in new[] { 1.0, 1.5 })
            {
                var medium = new oclMedium();
                SceneDefinition_OpenCL.InitMedium(n, ref medium);
                scene.AddMedium(medium);
            }
            int spectrum = 0;
            scene.AddSpectrum(new double[] { 550, 1 }, ref spectrum);
            return scene;
        }

        public static oclPhysicalInterface Between(int medium1, int medium2, bool bare = true)
        {
            var face = new oclPhysicalInterface { medium1ID = medium1, medium2ID = medium2 };
            if (!bare) SceneDefinition_OpenCL.InitCoating(ref face.coating, oclCoatingType.CONSTANT, 0, 1);
            return face;
        }

        /// <summary>Turned by degrees about y, then moved to (x, y, z).</summary>
        public static oclAffine At(double x, double y, double z, double degrees = 0)
        {
            double c = Math.Cos(degrees * Math.PI / 180), s = Math.Sin(degrees * Math.PI / 180);
            var m = new oclMatrix { m0 = c, m2 = s, m3 = x, m5 = 1, m7 = y, m8 = -s, m10 = c, m11 = z, m15 = 1 };
            var mi = new oclMatrix { m0 = c, m2 = -s, m3 = -(c * x - s * z), m5 = 1, m7 = -y, m8 = s, m10 = c, m11 = -(s * x + c * z), m15 = 1 };
            var a = new oclAffine();
            SceneDefinition_OpenCL.InitAffine(m, mi, 1, 1, ref a);
            return a;
        }

        /// <summary>A pencil of rays from one point, along local z of its plane.</summary>
        public static void AddPencil(SceneDefinition_OpenCL scene, oclAffine place, int medium, double power = 1, int rays = 1000)
        {
            scene.AddLightSource(0.1, 0.1, place, Between(medium, medium), 550, rays,
                oclLightPositionType.POINT, oclLightDistributionType.CONST, 1, 1, power);
        }

        public static double Sum(double[,] values) => values.Cast<double>().Sum();
    }
}
