using System.Collections.Generic;
using System.Linq;
using Inventor;
using ralneDex;
using ralneDex.Controls.Treeview;
using ralneDex.Dialogs;
using Xunit;

namespace Tests.RalneDexSim
{
    /// <summary>The CPU simulation on the CAD stand-in: a light source and a detector in an assembly.</summary>
    [Collection("RalneDex")]
    public class CpuSimulationTests : System.IDisposable
    {
        readonly ralneDex.Dialogs.frmBrowserDialog savedBrowser = FX64_Utility.LambdaSpectApplication.BrowserDialog;
        readonly Tests.RalneDex.RalneDexFixture fixture;
        static AssemblyDocument scene;

        /// <summary>Takes the add-in activated in the stand-in (the collection's fixture).</summary>
        public CpuSimulationTests(Tests.RalneDex.RalneDexFixture fixture) { this.fixture = fixture; }

        /// <summary>The scene is closed; the fixture's assembly and browser are active again for the other tests.</summary>
        public void Dispose()
        {
            FX64_Utility.LambdaSpectApplication.BrowserDialog?.Dispose();
            FX64_Utility.LambdaSpectApplication.BrowserDialog = savedBrowser;
            FX64_Utility.LambdaSpectApplication.Detectors.Remove("detector-1");
            scene?.Close(true);
            fixture.Assembly.Activate();
        }

        /// <summary>A disc of radius 1 cm and 1 cm thick at height z (a revolved rectangle), placed in the assembly.</summary>
        static ComponentOccurrence Disc(AssemblyDocument asm, double z)
        {
            var app = FX64_Utility.InvApp;
            var part = (PartDocument)app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", false);
            PartComponentDefinition def = part.ComponentDefinition;
            PlanarSketch sketch = def.Sketches.Add(def.WorkPlanes[1]);
            TransientGeometry tg = app.TransientGeometry;
            SketchLine axis = sketch.SketchLines.AddByTwoPoints(tg.CreatePoint2d(0, 0), tg.CreatePoint2d(0, 1));
            sketch.SketchLines.AddAsTwoPointRectangle(tg.CreatePoint2d(0, 0), tg.CreatePoint2d(1, 1));
            def.Features.RevolveFeatures.AddFull(sketch.Profiles.AddForSolid(), axis, PartFeatureOperationEnum.kNewBodyOperation);
            Matrix m = tg.CreateMatrix();
            m.SetTranslation(tg.CreateVector(0, 0, z));
            return asm.ComponentDefinition.Occurrences.AddByComponentDefinition(def, m);
        }

        /// <summary>A ball of radius 1 cm around the origin (a revolved half circle), placed in the assembly.</summary>
        static ComponentOccurrence Ball(AssemblyDocument asm)
        {
            var app = FX64_Utility.InvApp;
            var part = (PartDocument)app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", false);
            PartComponentDefinition def = part.ComponentDefinition;
            PlanarSketch sketch = def.Sketches.Add(def.WorkPlanes[1]);
            TransientGeometry tg = app.TransientGeometry;
            SketchLine axis = sketch.SketchLines.AddByTwoPoints(tg.CreatePoint2d(0, -1), tg.CreatePoint2d(0, 1));
            sketch.SketchArcs.AddByCenterStartEndPoint(tg.CreatePoint2d(0, 0), tg.CreatePoint2d(0, -1), tg.CreatePoint2d(0, 1));
            def.Features.RevolveFeatures.AddFull(sketch.Profiles.AddForSolid(), axis, PartFeatureOperationEnum.kNewBodyOperation);
            return asm.ComponentDefinition.Occurrences.AddByComponentDefinition(def, tg.CreateMatrix());
        }

        static FaceProxy PlaneAt(ComponentOccurrence occ, double z) =>
            occ.SurfaceBodies[1].Faces.OfType<FaceProxy>().First(f => f.Geometry is Plane p && System.Math.Abs(p.RootPoint.Z - z) < 1e-6);

        /// <summary>A new assembly with the classic browser dialog open on it.</summary>
        static AssemblyDocument Scene()
        {
            var asm = scene = (AssemblyDocument)FX64_Utility.InvApp.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            FX64_Utility.LambdaSpectApplication.BrowserDialog = new ralneDex.Dialogs.frmBrowserDialog();
            return asm;
        }

        [Fact]
        public void Run_TracesTheSourceRaysOntoTheDetector()
        {
            AssemblyDocument asm = Scene();
            ComponentOccurrence source = Ball(asm), detector = Disc(asm, 10);
            source.SurfaceBodies[1].Faces.OfType<FaceProxy>().First(f => f.Geometry is Sphere).SetAttribute("FX64_LightSource_LightFace", "true");
            source.SetAttribute("FX64_LightSource_GUID", "source-1");
            source.SetAttribute("FX64_LightSource_SpectrumName", "550nm");
            source.SetAttribute("FX64_LightSource_TotalRays", 100000.0, ValueTypeEnum.kDoubleType);
            source.SetAttribute("FX64_LightSource_DensityType", 0.0, ValueTypeEnum.kDoubleType);
            FaceProxy detectorFace = PlaneAt(detector, 10);
            detectorFace.SetAttribute("FX64_LightDetector_Name", "Detector 1");
            detectorFace.SetAttribute("FX64_LightDetector_GUID", "detector-1");
            FX64_Utility.LambdaSpectApplication.Detectors.Add("detector-1", new FX64_DetectorClass(detectorFace, "Detector 1", "detector-1"));

            var sim = new FX64_LightSimClass(new List<FX64_ILightSource> { new FX64_LightSourceCustom(source) }, new FX64_LightSimSettings());
            FX64_SimulationResultData result = sim.Run(false);

            FX64_Beam beam = result.RaytracingData["source-1"];
            Assert.NotEmpty(beam.Rays);
            var hits = beam.Rays.SelectMany(r => r.SubRays).Where(s => s.DetectorFaceGUID == "detector-1").ToList();
            Assert.NotEmpty(hits);
            Assert.All(hits, s => Assert.Equal(10, s.EndVertex[2], 6));
        }

        // Inside a glass ball (N-BK7) a ray meeting the surface beyond the critical angle (about
        // 41 degrees) is reflected back inside; at 30 degrees it leaves the glass.
        [Theory]
        [InlineData(0.9, false)]
        [InlineData(0.5, true)]
        public void NextDirection_TotalInternalReflectionBeyondTheCriticalAngle(double height, bool transmitted)
        {
            AssemblyDocument asm = Scene();
            ComponentOccurrence ball = Ball(asm);
            ball.SetAttribute("FX64_Material", "N-BK7");
            FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Controls.OfType<FX64_TreeViewFolder>().First(f => f.FolderName == "Material")
                .Controls.Add(new FX64_TreeViewItem(ball.Name, new FX64_OpticalBrowserItem(ball, null, true), true));
            var sim = new FX64_LightSimClass(new List<FX64_ILightSource>(), new FX64_LightSimSettings());
            var beam = new FX64_Beam(FX64_Utility.GetSpectrumByName("550nm"), "source-1");
            beam.SubRaySpectrums.Add(0, beam.InitialSpectrum);
            double x = System.Math.Sqrt(1 - height * height);
            var ray = new FX64_LightRay(beam) { Vertices = new List<double[]> { new[] { 0, height, 0 }, new[] { x, height, 0 } } };
            object[] args = { ball.SurfaceBodies[1].Faces.OfType<FaceProxy>().First(f => f.Geometry is Sphere), new double[] { 1, 0, 0 }, ray, beam, new List<FX64_LightRay>(), 1.0, false, false, false, null };
            typeof(FX64_LightSimClass).GetMethod("CalculateNextDirection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(sim, args);
            var exit = (double[])args[1];
            Assert.Equal(transmitted, (bool)args[8]);
            Assert.Equal(transmitted, exit[0] * x + exit[1] * height > 0);
        }
    }
}
