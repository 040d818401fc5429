/*
 * Checks how the OpenCL scene is assembled. Each test builds a scene through the public Add calls
 * and then inspects the buffers it exposes: objects, the shared parameter list, bounds, lights,
 * detectors and image bytes. The expected values are worked out by hand. Where a test calls
 * FixSceneIfNecessary, it first gives the scene a spectrum and a medium and then calls
 * BuildRefractiveIndexes, because the lights test shows that fixing throws when either is missing.
 * Box checks go through a tolerant comparer, since computed extents carry a small padding and
 * rounding.
 */
using System;
using System.Drawing;
using System.Linq;
using RayTracerData;
using RayTracerOpenCL;
using RayTracerOpenCL.OCLDouble;
using RTMath;
using Xunit;
using Color = System.Drawing.Color;

namespace Tests.RayTracerOpenCL
{
    public class SceneBuffersTests
    {
        /// <summary>
        /// Absolute tolerance for Comparer; the conicoid's ±1e20 extents are handled by its
        /// relative term instead.
        /// </summary>
        const double Eps = 1e-9;

        /// <summary>
        /// One spectrum built from { 550, 1 } and one medium of index 1.0, enough for
        /// FixSceneIfNecessary once BuildRefractiveIndexes has run.
        /// </summary>
        static SceneDefinition_OpenCL NewScene()
        {
            var scene = new SceneDefinition_OpenCL();
            int spectrumIndex = 0;
            scene.AddSpectrum(new double[] { 550, 1 }, ref spectrumIndex);
            oclMedium air = new oclMedium();
            SceneDefinition_OpenCL.InitMedium(1.0, ref air);
            scene.AddMedium(air);
            return scene;
        }

        /// <summary>
        /// Affine set up by InitAffine from three offsets; the box expectations read it as a pure
        /// translation, e.g. Shift(0, 0, 10) puts the detector's box at z = 10.
        /// </summary>
        static oclAffine Shift(double x, double y, double z)
        {
            oclAffine a = new oclAffine();
            SceneDefinition_OpenCL.InitAffine(x, y, z, ref a);
            return a;
        }

        /// <summary>
        /// Compares min x, y, z and then max x, y, z element by element through Comparer.
        /// </summary>
        static void AssertBox(oclBox box, double x0, double y0, double z0, double x1, double y1, double z1)
        {
            Assert.Equal(new[] { x0, y0, z0, x1, y1, z1 },
                new[] { box.minExtents.x, box.minExtents.y, box.minExtents.z, box.maxExtents.x, box.maxExtents.y, box.maxExtents.z },
                new Comparer());
        }

        /// <summary>
        /// Equal when the difference is under Eps or under 1e-12 of |a|, e.g. 1e20 against 1e20 +
        /// 1e7 passes (1e7 &lt; 1e8). The constant hash code never separates values, so Equals
        /// alone decides.
        /// </summary>
        class Comparer : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double a, double b) => Math.Abs(a - b) < Eps || Math.Abs(a - b) < Math.Abs(a) * 1e-12;
            public int GetHashCode(double d) => 0;
        }

        /// <summary>
        /// Each case adds exactly one object, so pObjects[0] is the shape under test and its
        /// localBox is checked after fixing.
        /// </summary>
        [Theory]
        [InlineData("sphere")]
        [InlineData("rotated plane")]
        [InlineData("detector")]
        [InlineData("conicoid")]
        [InlineData("edge fill")]
        public void FixSceneIfNecessary_GivesEachObjectItsSceneBox(string kind)
        {
            var scene = NewScene();
            var iface = new oclPhysicalInterface();
            switch (kind)
            {
                case "sphere":
                    // Radius 2 around (1, 2, 3) gives the box (-1, 0, 1)–(3, 4, 5).
                    scene.AddSphere(2, new oclVector(1, 2, 3, 1), iface);
                    break;
                case "rotated plane":
                    var plane = new Plane(new Aperture(ApertureType.RECTANGLE, 2, 1));
                    // The 2 by 1 rectangle spans x ±2 and y ±1; turning it a quarter turn swaps
                    // these to x ±1 and y ±2, and the shift of 5 gives x 4..6, as expected below.
                    plane.RotateZ(Math.PI / 2);
                    plane.Shift(new Vector(5, 0, 0));
                    oclSurfaceGeometry bound = scene.CreateBound(plane, true).sgeometry;
                    // The bound's aperture and transformation are what reach the scene; -1 is
                    // passed as it stands.
                    scene.AddPlane(bound.geometry.aperture, bound.transformation, iface, -1);
                    break;
                case "detector":
                    // The expected box spans x ±2 and y ±1 at z = 10, so 2 and 1 act as
                    // half-extents; the 4 and 8 grid arguments do not change the box.
                    scene.AddDetector(2, 1, Shift(0, 0, 10), iface, 4, 8);
                    break;
                case "conicoid":
                    // Expected to get the effectively unbounded ±1e20 box rather than a fitted
                    // one.
                    scene.AddConicoid(1, 1, 10, -1, Shift(0, 0, 1), iface);
                    break;
                case "edge fill":
                    // A unit circle shifted 3 along x gives a flat box with x 2..4 and y ±1.
                    EdgeSpline circle = SceneDefinition_OpenCL.GenSplineCircle(1);
                    EdgeFill fill = new EdgeFill(circle);
                    fill.Shift(new Vector(3, 0, 0));
                    scene.AddEdgeFill(circle, fill, iface);
                    break;
            }
            // Refractive indices are built before fixing, the order the lights test shows is
            // required.
            scene.BuildRefractiveIndexes();
            scene.FixSceneIfNecessary();

            oclBox box = scene.pObjects[0].surfaceGeometry.localBox;
            // Exact extents are widened by e on each side; Comparer still accepts differences up
            // to about Eps.
            const double e = 2e-10;
            switch (kind)
            {
                case "sphere": AssertBox(box, -1 - e, 0 - e, 1 - e, 3 + e, 4 + e, 5 + e); break;
                case "rotated plane": AssertBox(box, 4 - e, -2 - e, -e, 6 + e, 2 + e, e); break;
                case "detector": AssertBox(box, -2 - e, -1 - e, 10 - e, 2 + e, 1 + e, 10 + e); break;
                case "conicoid": AssertBox(box, -1e20, -1e20, -1e20, 1e20, 1e20, 1e20); break;
                case "edge fill": AssertBox(box, 2 - e, -1 - e, -e, 4 + e, 1 + e, e); break;
            }
        }

        [Fact]
        public void AddGeometry_WritesParameterBlocksAndConfigurationDefines()
        {
            var scene = NewScene();
            var iface = new oclPhysicalInterface();
            scene.AddSphere(2.5, Shift(0, 0, 0), iface);
            scene.AddConicoid(1, 1, 10, -1, Shift(0, 0, 1), iface);
            scene.AddAsphere(20, 0.5, new[] { 1e-3, 2e-5 }, new oclAperture(), Shift(0, 0, 2), iface);
            scene.AddTriangleMesh(1, new[] { 0, 1, 2 }, 3, new double[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 }, new double[] { 0, 0, 1, 0, 0, 1, 0, 0, 1 }, Shift(0, 0, 3), iface);
            scene.AddTruncatedCone(0, 2, 1, 0.5, Shift(0, 0, 4), iface);

            // Each object's slice of the shared parameters list, taken from its geoParametersIndex
            // and geoParametersCount.
            var blocks = scene.pObjects.Select(o => scene.parameters.Skip(o.surfaceGeometry.geometry.geoParametersIndex).Take(o.surfaceGeometry.geometry.geoParametersCount).ToArray()).ToArray();
            Assert.Equal(new[] { 2.5 }, blocks[0]);
            Assert.Equal(new[] { 10.0, -1 }, blocks[1]);
            Assert.Equal(new[] { 20, 0.5, 1e-3, 2e-5 }, blocks[2]);
            // The mesh block holds the first argument, the third argument (3), the three indices,
            // the nine vertex values and the nine normal values: 2 + 3 + 9 + 9 = 23 entries.
            Assert.Equal(new double[] { 1, 3, 0, 1, 2, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 1, 0, 0, 1 }, blocks[3]);
            Assert.Equal(new double[] { 0, 2, 1, 0.5 }, blocks[4]);
            // The block lengths add up to the whole list, so the five blocks account for every
            // parameter.
            Assert.Equal(scene.parameters.Count, blocks.Sum(b => b.Length));
            Assert.Equal(Enumerable.Range(0, 5), scene.pObjects.Select(o => o.index));

            // Configuration emits a #define for each geometry type present; the torus line is
            // absent because no torus was added.
            string defines = new Configuration(scene).ToString();
            foreach (string define in new[] { "CONF_GEOM_SPHERE", "CONF_GEOM_CONICOID", "CONF_GEOM_ASPHERE", "CONF_GEOM_TRI_MESH", "CONF_GEOM_CONE" })
                Assert.Contains("#define " + define, defines);
            Assert.DoesNotContain("CONF_GEOM_TORUS", defines);
        }

        [Fact]
        public void LightSourceAndDetector_AreLinkedToTheirPlanes()
        {
            var scene = new SceneDefinition_OpenCL();
            var iface = new oclPhysicalInterface();
            // The 64 and 32 arguments are stored as height and width respectively, as asserted
            // below.
            scene.AddDetector(5, 5, Shift(0, 0, 100), iface, 64, 32);
            scene.AddLightSource(1, 1, Shift(0, 0, 0), iface, 550, 1000, oclLightPositionType.GRID, oclLightDistributionType.CONST, 1, 1, 2.5);

            // The detector plane is object 0 and links to detector 0; the light's plane is object
            // 1 and has no detector (-1).
            Assert.Equal(0, scene.pObjects[0].detectorID);
            Assert.Equal(-1, scene.pObjects[1].detectorID);
            Assert.Equal(1, scene.lights[0].objectID);
            Assert.Equal(new[] { 64, 32 }, new[] { scene.detectors[0].height, scene.detectors[0].width });

            // Without a spectrum, and then without a refractive index per medium and wave, the
            // scene cannot be fixed.
            Assert.Throws<Exception>(() => new SceneDefinition_OpenCL(scene).FixSceneIfNecessary());
            int spectrumIndex = 0;
            scene.AddSpectrum(new double[] { 550, 1 }, ref spectrumIndex);
            scene.BuildRefractiveIndexes();
            // A spectrum alone is still not enough; fixing also needs a medium.
            Assert.Throws<Exception>(() => new SceneDefinition_OpenCL(scene).FixSceneIfNecessary());
            oclMedium air = new oclMedium();
            SceneDefinition_OpenCL.InitMedium(1.0, ref air);
            scene.AddMedium(air);
            scene.BuildRefractiveIndexes();
            scene.FixSceneIfNecessary();
            // One medium at one wavelength gives a single refractive index.
            Assert.Single(scene.refractiveIndices);
            // Fixing sets gridCols for the GRID light; with 1000 rays requested it becomes 1024.
            Assert.Equal(1024, scene.lights[0].gridCols);

            // The float-side light keeps the ray count as a long, the power as 2.5f, the object
            // link and the position type.
            var light = new global::RayTracerOpenCL.OCLFloat.oclLightSource(scene.lights[0]);
            Assert.Equal(new object[] { 1000L, 2.5f, 1, oclLightPositionType.GRID }, new object[] { light.raysCount, light.power, light.objectID, light.posType });
        }

        [Fact]
        public void AddLensArray_JoinsTheHolesInPostfixOrder()
        {
            var scene = NewScene();
            // A 3 by 1 rectangle with three cells gives one plane and three conicoid caps; the
            // remaining numbers are passed as they stand.
            scene.AddLensArray(new oclAperture { type = oclApertureType.RECTANGLE, ap_x = 3, ap_y = 1 }, new Affine(), new oclPhysicalInterface(), 0.5, 0.5, 2, 3, 1);

            Assert.Equal(4, scene.pObjects.Count);
            Assert.Equal("PLANE CONICOID CONICOID CONICOID", string.Join(" ", scene.pObjects.Select(o => o.surfaceGeometry.geometry.type)));
            // All five bound entities belong to the plane and start at 0.
            Assert.Equal(new[] { 0, 5 }, new[] { scene.pObjects[0].boundsStartId, scene.pObjects[0].boundsLength });
            // Postfix order: the second loop and every later one are joined to what came before by
            // one operation.
            Assert.Equal("EdgeLoop EdgeLoop LogicalOperation EdgeLoop LogicalOperation", string.Join(" ", scene.bounds.Select(b => b.obType)));
            Assert.All(scene.bounds.Where(b => b.obType == oclBoundEntityType.EdgeLoop), b => Assert.Equal(-1, b.sign));
            // The caps sit at the cell centres x = -2, 0, 2, lowered by their sag.
            Assert.Equal(new[] { -2.0, 0, 2 }, scene.pObjects.Skip(1).Select(o => Math.Round(o.surfaceGeometry.transformation.m.m3, 9)));
            // The first cap's m11 equals minus the sag 2 - sqrt(2² - 0.5²) ≈ 0.0635, i.e. about
            // -0.0635.
            Assert.Equal(-(2 - Math.Sqrt(4 - 0.25)), scene.pObjects[1].surfaceGeometry.transformation.m.m11, 12);
        }

        [Fact]
        public void ImageLightSource_PowerFollowsTheColorSpectrum()
        {
            var scene = NewScene();
            var image = new Bitmap(2, 1);
            image.SetPixel(0, 0, Color.FromArgb(200, 100, 50));
            image.SetPixel(1, 0, Color.FromArgb(10, 20, 240));
            scene.AddImageLightSource(image, 100, 3, new oclAperture { type = oclApertureType.RECTANGLE, ap_x = 1, ap_y = 1 }, Shift(0, 0, 0), new oclPhysicalInterface(), oclLightDistributionType.LAMBERTIAN, 0, 1, 0, 1);

            double total = SceneDefinition_OpenCL.GetSpectrumFromColor(200, 100, 50).Sum() + SceneDefinition_OpenCL.GetSpectrumFromColor(10, 20, 240).Sum();
            // Power is 3 spread over 2 pixels, divided by the summed spectrum of both pixel
            // colours: 3 * 2 / total.
            Assert.Equal(3.0 * 2 / total, scene.lights[0].power, 12);
            // Rows are stored mirrored, B G R per pixel.
            Assert.Equal(new byte[] { 240, 20, 10, 50, 100, 200 }, scene.LightImages);
        }
    }
}
