/*
 * Checks how Translation.ImportAssembly turns an assembly model into an OpenCL scene, and how that
 * scene runs. Each test builds its parts in code and calls ImportAssembly with lists that it
 * fills: face ids paired with scene objects, lights, detectors, and objects that could not be
 * translated. The object ids index scene.pObjects, which is how the assertions find what each face
 * became. GpuPathTests traces rays through such a scene and also covers the GPU fallback reason
 * and the one-at-a-time background run.
 */
using System.Collections.Generic;
using System.Linq;
using GeometryDefinitions;
using ImportGeometry;
using RayTracerOpenCL;
using Xunit;

namespace Tests.RalneDexGpu
{
    public class TranslationTests
    {
        /// <summary>
        /// Builds a plane face normal to z at height z, bounded by a segment from (-1,-2) to (1,2).
        /// The segment's ends give the half-widths 1 and 2 that the aperture assertions expect.
        /// </summary>
        static Face PlaneFace(string id, double z, OpticalProperties optics = null)
        {
            var face = new Face { IdAttribute = id, OpticalProperties = optics, Geometry = new GeometryDefinitions.Plane { Normal = new double[] { 0, 0, 1 }, RootPoint = new double[] { 0, 0, z } } };
            face.Boundaries.Add(new LineSegment { StartPoint = new double[] { -1, -2, z }, EndPoint = new double[] { 1, 2, z } });
            return face;
        }

        [Fact]
        public void ImportAssembly_MapsEachFaceKindWithItsTransform()
        {
            var model = new Assembly();
            // One wavelength and a spectrum with intensity 1 at wavelength index 0 give the light
            // a spectrum to reference through SpectrumID 0.
            model.AllWavelengths.Add(550);
            model.AllUsedSpectrums.Add(new Spectrum { WavelengthIndex_Intensity_Lookup = new List<GeometryDefinitions.KeyValuePair<int, double>> { new GeometryDefinitions.KeyValuePair<int, double>(0, 1.0) } });
            model.AllUsedMaterials.Add(new Material { Nd = 1.5 });
            // Transformations are 4x4 row-major arrays, so element 3 is the x translation. Every
            // face of this part is shifted by 10 in x, which appears as m.m3.
            var part = new Part { Transformation = new double[] { 1, 0, 0, 10, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 } };
            part.Faces.Add(PlaneFace("plane", 0, new OpticalProperties { MaterialID = 0 }));
            part.Faces.Add(new Face { IdAttribute = "sphere", Geometry = new Sphere { CenterPoint = new double[] { 0, 0, 5 }, Radius = 2 } });
            // ForceMesh with one triangle makes this face a triangle mesh despite its cylinder
            // geometry. The next cylinder has no facets and is expected to land in failed.
            part.Faces.Add(new Face { IdAttribute = "mesh", ForceMesh = true, Geometry = new Cylinder(), VertexCoords = new double[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 }, VertexIndices = new[] { 0, 1, 2 } });
            part.Faces.Add(new Face { IdAttribute = "cylinder", Geometry = new Cylinder() });
            // The source asks for a rectangular grid. Its circular boundary of radius 3, centred
            // at z -3, is expected to become a circle grid with an elliptic aperture instead.
            var round = new Face { IdAttribute = "light", OpticalProperties = new OpticalProperties { LightSource = new LightSourceCustom { RaysCount = 100, Power = 5, SpectrumID = 0, DistributionType = LightSourceEnums.LightDistributionType.Lambertian, PositionType = LightSourceEnums.LightPositionType.PRectGrid } }, Geometry = new GeometryDefinitions.Plane { Normal = new double[] { 0, 0, 1 } } };
            round.Boundaries.Add(new Circle { Center = new double[] { 0, 0, -3 }, Radius = 3 });
            part.Faces.Add(round);
            // Extents of plus or minus 2 by plus or minus 1 become the detector plane's
            // half-widths, and Width and Height are carried to scene.detectors unchanged.
            var detector = new Detector { CenterPoint = new double[] { 0, 0, 20 }, RectangleVectorX = new double[] { 1, 0, 0 }, RectangleVectorY = new double[] { 0, 1, 0 }, ExtentsMinX = -2, ExtentsMaxX = 2, ExtentsMinY = -1, ExtentsMaxY = 1, Width = 10, Height = 20 };
            part.Faces.Add(PlaneFace("detector", 20, new OpticalProperties { Detector = detector }));
            model.Parts.Add(part);

            var scene = new SceneDefinition_OpenCL("test");
            var detectors = new List<Translation.IdPair>();
            var lights = new List<Translation.IdPair>();
            var faces = new List<Translation.IdPair>();
            var failed = new List<IExportedObject>();
            Translation.ImportAssembly(ref scene, model, ref detectors, ref lights, ref faces, ref failed, false, true);

            var byId = faces.ToDictionary(pair => pair.faceID, pair => scene.pObjects[(int)pair.objectID]);
            Assert.Equal(oclGeometryType.PLANE, byId["plane"].surfaceGeometry.geometry.type);
            // The precision of 9 decimal places allows for rounding after the transforms are
            // combined.
            Assert.Equal(10, byId["plane"].surfaceGeometry.transformation.m.m3, 9);
            Assert.Equal(new[] { 1.0, 2.0 }, new[] { byId["plane"].surfaceGeometry.geometry.aperture.ap_x, byId["plane"].surfaceGeometry.geometry.aperture.ap_y });
            // MaterialID 0 is expected as medium2ID 1, one above the material's list index.
            Assert.Equal(1, byId["plane"].physicalInterface.medium2ID);
            Assert.Equal(oclGeometryType.SPHERE, byId["sphere"].surfaceGeometry.geometry.type);
            // The sphere's centre (0,0,5) plus the part's x shift of 10 gives the translation 10,
            // 0, 5.
            Assert.Equal(new[] { 10.0, 0, 5 }, new[] { byId["sphere"].surfaceGeometry.transformation.m.m3, byId["sphere"].surfaceGeometry.transformation.m.m7, byId["sphere"].surfaceGeometry.transformation.m.m11 });
            Assert.Equal(oclGeometryType.TRI_MESH, byId["mesh"].surfaceGeometry.geometry.type);
            // Only the plain cylinder fails, and failed holds the Face object itself.
            Assert.Equal("cylinder", Assert.Single(failed.OfType<Face>()).IdAttribute);

            var light = Assert.Single(scene.lights);
            Assert.Equal("light", Assert.Single(lights).faceID);
            Assert.Equal(oclLightDistributionType.LAMBERTIAN, light.dirType);
            Assert.Equal(oclLightPositionType.CIRCLEGRID, light.posType);
            Assert.Equal(new[] { 550.0 }, scene.waves);
            var lightPlane = scene.pObjects[light.objectID].surfaceGeometry;
            // The light plane takes x 10 from the part and z -3 from the circle's centre, and the
            // ellipse's ap_x equals the circle's radius of 3.
            Assert.Equal(new[] { 10.0, -3 }, new[] { lightPlane.transformation.m.m3, lightPlane.transformation.m.m11 });
            Assert.Equal(oclApertureType.ELLIPSE, lightPlane.geometry.aperture.type);
            Assert.Equal(3, lightPlane.geometry.aperture.ap_x);

            var pair = Assert.Single(detectors);
            Assert.Equal("detector", pair.faceID);
            // The detector's scene object is found by its detectorID, and the face entry for the
            // detector must point to that same object.
            var detectorObject = scene.pObjects.Single(o => o.detectorID == pair.objectID);
            // The detector plane sits at z 20, with half-widths 2 and 1 taken from ExtentsMaxX and
            // ExtentsMaxY.
            Assert.Equal(20, detectorObject.surfaceGeometry.transformation.m.m11, 9);
            Assert.Equal(new[] { 2.0, 1.0 }, new[] { detectorObject.surfaceGeometry.geometry.aperture.ap_x, detectorObject.surfaceGeometry.geometry.aperture.ap_y });
            Assert.Equal(new[] { 10, 20 }, new[] { scene.detectors[0].width, scene.detectors[0].height });
            Assert.Equal(pair.objectID, byId["detector"].detectorID);
        }

        // A spherical face is the cap its circle cuts off on the face's side, not the whole sphere.
        [Fact]
        public void ImportAssembly_BoundsASphericalFaceToItsCap()
        {
            // The part's translation of 2 in z moves the sphere centre to 4.58, putting its poles
            // at z 2 and 7.16, and moves the circle's plane to 2.334. A circle of radius 1.27 at
            // that plane lies on the sphere, since 2.58² − 2.246² ≈ 1.27².
            var part = new Part { Transformation = new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 2, 0, 0, 0, 1 } };
            var cap = new Face { IdAttribute = "cap", Geometry = new Sphere { CenterPoint = new double[] { 0, 0, 2.58 }, Radius = 2.58, PointOnFace = new double[] { 0, 0, 2 } } };
            cap.Boundaries.Add(new Circle { Center = new double[] { 0, 0, 0.334 }, AxisVector = new double[] { 0, 0, 1 }, Radius = 1.27 });
            part.Faces.Add(cap);
            var model = new Assembly();
            model.Parts.Add(part);
            var scene = new SceneDefinition_OpenCL("cap");
            var detectors = new List<Translation.IdPair>();
            var lights = new List<Translation.IdPair>();
            var faces = new List<Translation.IdPair>();
            var failed = new List<IExportedObject>();
            Translation.ImportAssembly(ref scene, model, ref detectors, ref lights, ref faces, ref failed, false, true);

            var sphere = scene.pObjects[(int)Assert.Single(faces).objectID];
            // A scene object's bounds are the slice of scene.bounds that starts at boundsStartId
            // and runs for boundsLength entries. The cap needs exactly one bound, and it must be a
            // plane.
            var bound = Assert.Single(scene.bounds.Skip(sphere.boundsStartId).Take(sphere.boundsLength));
            Assert.Equal(oclGeometryType.PLANE, bound.sgeometry.geometry.type);
            // the kernel keeps the plane's local z <= 0 (sign 1): the cap's vertex at z 2, not the far pole at 7.16
            double LocalZ(double z) => bound.sign * (bound.sgeometry.transformation.mi[2, 2] * z + bound.sgeometry.transformation.mi[2, 3]);
            Assert.True(LocalZ(2) < 0);
            Assert.True(LocalZ(7.16) > 0);
        }

        // A part of a sub-assembly carries its placement in the top assembly (its occurrence
        // proxy's), so the sub-assembly's transformation is not applied to it again.
        [Fact]
        public void ImportAssembly_PlacesSubAssemblyPartsByTheirOwnTransform_AndMeshesFeaturesWithFacets()
        {
            // The part's own transformation puts it at (1,5,0). The sub-assembly adds another 5 in
            // y, so m7 must stay 5 rather than becoming 10.
            var part = new Part { Transformation = new double[] { 1, 0, 0, 1, 0, 1, 0, 5, 0, 0, 1, 0, 0, 0, 0, 1 } };
            part.Faces.Add(PlaneFace("plane", 0));
            // A feature with facets becomes a triangle mesh, and the bare feature without facets
            // is expected to be the only entry in failed.
            part.Features.Add(new RevolveFeature { IdAttribute = "revolve", VertexCoords = new double[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 }, VertexIndices = new[] { 0, 1, 2 } });
            part.Features.Add(new RevolveFeature { IdAttribute = "bare" });
            var sub = new Assembly { Transformation = new double[] { 1, 0, 0, 0, 0, 1, 0, 5, 0, 0, 1, 0, 0, 0, 0, 1 } };
            sub.Parts.Add(part);
            var model = new Assembly();
            model.SubAssemblies.Add(sub);

            var scene = new SceneDefinition_OpenCL("sub");
            var detectors = new List<Translation.IdPair>();
            var lights = new List<Translation.IdPair>();
            var faces = new List<Translation.IdPair>();
            var failed = new List<IExportedObject>();
            Translation.ImportAssembly(ref scene, model, ref detectors, ref lights, ref faces, ref failed, false, true);

            var byId = faces.ToDictionary(pair => pair.faceID, pair => scene.pObjects[(int)pair.objectID]);
            Assert.Equal(new[] { 1.0, 5.0 }, new[] { byId["plane"].surfaceGeometry.transformation.m.m3, byId["plane"].surfaceGeometry.transformation.m.m7 });
            Assert.Equal(oclGeometryType.TRI_MESH, byId["revolve"].surfaceGeometry.geometry.type);
            Assert.Equal("bare", Assert.Single(failed).IdAttribute);
        }
    }

    /// <summary>
    /// Tests in this collection run one after another, never in parallel with each other. That
    /// matters because they touch static state such as LastGpuFallbackReason and the background
    /// run.
    /// </summary>
    [Collection("OpenCL")]
    public class GpuPathTests
    {
        [Fact]
        public void ImportedScene_LightReachesTheDetector()
        {
            var model = new Assembly();
            model.AllWavelengths.Add(550);
            model.AllUsedSpectrums.Add(new Spectrum { WavelengthIndex_Intensity_Lookup = new List<GeometryDefinitions.KeyValuePair<int, double>> { new GeometryDefinitions.KeyValuePair<int, double>(0, 1.0) } });
            var part = new Part();
            // The source sends 4096 rays with Point distribution from a 2 by 2 square at z 0. The
            // detector sits 10 units above it, and its extents of plus or minus 2 cover the
            // square.
            var source = new Face { IdAttribute = "light", OpticalProperties = new OpticalProperties { LightSource = new LightSourceCustom { RaysCount = 4096, Power = 1, SpectrumID = 0, DistributionType = LightSourceEnums.LightDistributionType.Point, PositionType = LightSourceEnums.LightPositionType.PRect } }, Geometry = new GeometryDefinitions.Plane { Normal = new double[] { 0, 0, 1 }, RootPoint = new double[3] } };
            source.Boundaries.Add(new LineSegment { StartPoint = new double[] { -1, -1, 0 }, EndPoint = new double[] { 1, 1, 0 } });
            part.Faces.Add(source);
            var detector = new Detector { CenterPoint = new double[] { 0, 0, 10 }, RectangleVectorX = new double[] { 1, 0, 0 }, RectangleVectorY = new double[] { 0, 1, 0 }, ExtentsMinX = -2, ExtentsMaxX = 2, ExtentsMinY = -2, ExtentsMaxY = 2, Width = 8, Height = 8 };
            part.Faces.Add(new Face { IdAttribute = "detector", OpticalProperties = new OpticalProperties { Detector = detector }, Geometry = new GeometryDefinitions.Plane { Normal = new double[] { 0, 0, 1 } } });
            model.Parts.Add(part);
            var scene = new SceneDefinition_OpenCL("job");
            var detectors = new List<Translation.IdPair>();
            var lights = new List<Translation.IdPair>();
            var faces = new List<Translation.IdPair>();
            var failed = new List<IExportedObject>();
            Translation.ImportAssembly(ref scene, model, ref detectors, ref lights, ref faces, ref failed, false, true);

            // The tracer must finish initialising before detector data is cleared and the scene is
            // simulated. Any positive hit sum on the detector's object id counts as light
            // arriving.
            var configuration = new Configuration(scene) { InfrastructureFloat = true, InfrastructureDouble = true };
            var tracer = new SeriesRayTracer(configuration);
            tracer.WaitForInitializationToComplete();
            tracer.ClearDetectorData();
            tracer.Simulate(scene);
            var data = tracer.GetDetectorData((int)detectors[0].objectID);
            Assert.True(data.Hits.Cast<double>().Sum() > 0);
        }


        [Fact]
        public void NoOpenClInfrastructure_LeavesTheFallbackReason()
        {
            // LastGpuFallbackReason is static, so it is cleared before the run and again
            // afterwards so that other tests do not see this test's value.
            BaseRayTracer.LastGpuFallbackReason = null;
            // Preferring CUDA where no infrastructure exists must leave a reason containing "No
            // Infrastructure" once initialisation ends.
            var tracer = new SeriesRayTracer(new Configuration { PreferredBackend = Configuration.GpuBackend.CUDA });
            tracer.WaitForInitializationToComplete();
            Assert.Contains("No Infrastructure", BaseRayTracer.LastGpuFallbackReason);
            BaseRayTracer.LastGpuFallbackReason = null;
        }

        [Fact]
        public void BackgroundRun_OneAtATime_AndClosingItsAssemblyCancelsIt()
        {
            var docs = Inventor.Application.Current.Documents;
            var asm = (Inventor.AssemblyDocument)docs.Add(Inventor.DocumentTypeEnum.kAssemblyDocumentObject, "", false);
            var other = (Inventor.AssemblyDocument)docs.Add(Inventor.DocumentTypeEnum.kAssemblyDocumentObject, "", false);
            // Only one run may be active at a time. A second Begin throws
            // InvalidOperationException, and closing another document does not cancel the run.
            // Closing the running assembly sets CancelRequested, after which ReturnToAssembly
            // returns false.
            ralneDex.Classes.FX64_BackgroundSimulation.Begin(asm);
            try
            {
                Assert.Throws<System.InvalidOperationException>(() => ralneDex.Classes.FX64_BackgroundSimulation.Begin(other));
                ralneDex.Classes.FX64_BackgroundSimulation.DocumentClosing(other);
                Assert.False(ralneDex.Classes.FX64_BackgroundSimulation.CancelRequested);
                ralneDex.Classes.FX64_BackgroundSimulation.DocumentClosing(asm);
                Assert.True(ralneDex.Classes.FX64_BackgroundSimulation.CancelRequested);
                Assert.False(ralneDex.Classes.FX64_BackgroundSimulation.ReturnToAssembly());
            }
            finally
            {
                // End runs in finally so the static run state is cleared even when an assertion
                // fails, after which IsRunning must be false.
                ralneDex.Classes.FX64_BackgroundSimulation.End();
            }
            Assert.False(ralneDex.Classes.FX64_BackgroundSimulation.IsRunning);
        }
    }
}
