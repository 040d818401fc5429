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
        readonly long savedPreview = FX64_Utility.LambdaSpectApplication.SimulationSettings.PreviewRayCount;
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
            FX64_Utility.LambdaSpectApplication.SimulationSettings.PreviewRayCount = savedPreview;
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

        /// <summary>A ball source at the origin and a disc detector at height 10, traced on the CPU.</summary>
        static FX64_SimulationResultData RunScene(out FX64_LightSimClass sim, out ComponentOccurrence detector)
        {
            AssemblyDocument asm = Scene();
            ComponentOccurrence source = Ball(asm);
            detector = Disc(asm, 10);
            source.SurfaceBodies[1].Faces.OfType<FaceProxy>().First(f => f.Geometry is Sphere).SetAttribute("FX64_LightSource_LightFace", "true");
            source.SetAttribute("FX64_LightSource_GUID", "source-1");
            source.SetAttribute("FX64_LightSource_SpectrumName", "550nm");
            // The CPU run traces GeneralSettings.DebugRaysPercentage (0.1 %) of TotalRays: 500 rays, of
            // which about 3 % reach the detector, so a miss (about 1 in 10^7) is practically impossible.
            source.SetAttribute("FX64_LightSource_TotalRays", 500000.0, ValueTypeEnum.kDoubleType);
            source.SetAttribute("FX64_LightSource_DensityType", 0.0, ValueTypeEnum.kDoubleType);
            FaceProxy detectorFace = PlaneAt(detector, 10);
            detectorFace.SetAttribute("FX64_LightDetector_Name", "Detector 1");
            detectorFace.SetAttribute("FX64_LightDetector_GUID", "detector-1");
            FX64_Utility.LambdaSpectApplication.Detectors.Add("detector-1", new FX64_DetectorClass(detectorFace, "Detector 1", "detector-1"));

            sim = new FX64_LightSimClass(new List<FX64_ILightSource> { new FX64_LightSourceCustom(source) }, new FX64_LightSimSettings());
            FX64_SimulationResultData result = sim.Run(false);
            FX64_Utility.LambdaSpectApplication.Simulation = sim;
            FX64_Utility.LambdaSpectApplication.SimulationStepData[asm] = new List<FX64_SimulationResultData> { result };
            return result;
        }

        // Start with a point source listed in the browser: the application takes it into the run
        // and its rays reach the detector.
        [Fact]
        public void Start_PointSourceOfTheBrowserReachesTheDetector()
        {
            AssemblyDocument asm = Scene();
            var part = (PartDocument)FX64_Utility.InvApp.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", false);
            ComponentOccurrence source = asm.ComponentDefinition.Occurrences.AddByComponentDefinition(part.ComponentDefinition, FX64_Utility.InvApp.TransientGeometry.CreateMatrix());
            source.SetAttribute("FX64_LightSource_GUID", "point-1");
            source.SetAttribute("FX64_LightSource_Type", "Point");
            source.SetAttribute("FX64_LightSource_SpectrumName", "550nm");
            source.SetAttribute("FX64_LightSource_TotalRays", 200.0, ValueTypeEnum.kDoubleType);
            FaceProxy detectorFace = PlaneAt(Disc(asm, 1), 1);
            detectorFace.SetAttribute("FX64_LightDetector_GUID", "detector-1");
            var app = FX64_Utility.LambdaSpectApplication;
            app.Detectors.Add("detector-1", new FX64_DetectorClass(detectorFace, "Detector 1", "detector-1"));
            app.BrowserDialog.LoadDocumentData();
            app.LightSourcesChanged = true;
            app.PrepareSimulation();
            Assert.Single(app.Simulation.LightSources.OfType<FX64_LightSourcePoint>());
            FX64_SimulationResultData result = app.StartSimulation(null, false, -1d, "", false);
            Assert.Equal(200, result.RaytracingData["point-1"].Rays.Count(r => r.Vertices[0][2] == 0));
            Assert.Contains(result.RaytracingData["point-1"].Rays.SelectMany(r => r.SubRays), s => s.DetectorFaceGUID == "detector-1");
        }

        // The rays reach the detector and the preview rays are drawn as client graphics.
        [Fact]
        public void Run_TracesTheSourceRaysOntoTheDetector()
        {
            FX64_Utility.LambdaSpectApplication.SimulationSettings.PreviewRayCount = 1000;
            FX64_Beam beam = RunScene(out _, out _).RaytracingData["source-1"];
            var lines = scene.ComponentDefinition.ClientGraphicsCollection["FX64_LambdaSpectLight_source-1"][1].OfType<LineGraphics>().ToList();
            Assert.NotEmpty(lines);
            Assert.All(lines, l => Assert.NotNull(l.ColorSet));
            Assert.NotEmpty(beam.Rays);
            var hits = beam.Rays.SelectMany(r => r.SubRays).Where(s => s.DetectorFaceGUID == "detector-1").ToList();
            Assert.NotEmpty(hits);
            Assert.All(hits, s => Assert.Equal(10, s.EndVertex[2], 6));
        }

        // The detector window bins every hit into a pixel of its image and totals the power; its
        // heat map shows no power at the bottom of the scale and the most at its top; its results
        // list has one row per detected ray.
        [Fact]
        public void DetectorWindow_BinsTheHitsAndListsTheRays()
        {
            FX64_DetectorData data = RunScene(out _, out _).DetectorData["detector-1"];
            var map = new frmDetectorMap(data);
            System.Func<string, object> field = name => typeof(frmDetectorMap).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(map);
            var image = (ralneDex.Controls.DetectorControls.DetectorImageContainer)field("ictDetectorImage");
            var points = (List<FX64_DetectorDisplayPoint>)field("HeatPoints");
            Assert.Equal(data.DetectedRays.Count, points.Count);
            Assert.All(points, p => Assert.InRange(p.X, 0, image.ImageContainerWidth));
            Assert.All(points, p => Assert.InRange(p.Y, 0, image.ImageContainerHeight));
            Assert.True(double.Parse(((System.Windows.Forms.Label)field("lblTotalIntensityWatt")).Text) > 0);
            // the heat map: an empty corner shows the bottom of the scale, the hottest pixel its top
            var any = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var heat = (System.Drawing.Bitmap)image.GetType().GetField("coloredImage", any).GetValue(image);
            var levels = ((byte[,])image.GetType().GetField("baseImageData", any).GetValue(image)).Cast<byte>().ToList();
            System.Drawing.Bitmap scale = ralneDex.Properties.Resources.HeatSpectrum;
            Assert.Equal(scale.GetPixel(0, 255), heat.GetPixel(0, 0));
            int hottest = levels.IndexOf(levels.Max()), height = heat.Height;
            Assert.Equal(scale.GetPixel(0, 0), heat.GetPixel(hottest / height, hottest % height));
            var results = new frmDetectorResults(data, map);
            Assert.Equal(data.DetectedRays.Count, results.Controls.OfType<System.Windows.Forms.ListView>().Single().Items.Count);
        }

        static bool Drawn() => scene.ComponentDefinition.ClientGraphicsCollection.OfType<ClientGraphics>().Any(g => g.ClientId == "FX64_LambdaSpectLight_source-1");

        // Serial simulation: the dialog lists the stored steps; choosing one draws that step's
        // rays, and the browser's Clean removes them again.
        [Fact]
        public void SerialSimulation_ShowsTheChosenStep_AndCleanRemovesIt()
        {
            var app = FX64_Utility.LambdaSpectApplication;
            app.SimulationSettings.PreviewRayCount = 1000;
            RunScene(out FX64_LightSimClass sim, out _);
            app.SimulationStepData[scene].Add(sim.Run(false));
            app.LightSourcesChanged = false;
            sim.Clean();
            Assert.False(Drawn());
            var dialog = new frmSerialSimulation();
            Assert.Equal(2, dialog.cmbStepSelection.Items.Count);
            dialog.cmbStepSelection.SelectedIndex = 1;
            Assert.Equal(1, app.GetSelectedSimulationStepIndex(scene));
            Assert.True(Drawn());
            app.BrowserDialog.cmdClean_Click(null, System.EventArgs.Empty);
            Assert.False(Drawn());
        }

        // Rays to work features: one work axis per ray segment, one work point per vertex.
        [Fact]
        public void RaysToWorkFeatures_AxisPerSegmentPointPerVertex()
        {
            FX64_Beam beam = RunScene(out FX64_LightSimClass sim, out _).RaytracingData["source-1"];
            var def = scene.ComponentDefinition;
            int axes = def.WorkAxes.Count, points = def.WorkPoints.Count;
            Transaction t = FX64_Utility.InvApp.TransactionManager.StartTransaction(scene, "rays");
            sim.CreateWorkFeatures(beam, "source-1", ref t);
            Assert.Equal(axes + beam.Rays.Sum(r => r.SubRays.Count), def.WorkAxes.Count);
            Assert.Equal(points + beam.Rays.Sum(r => r.Vertices.Count), def.WorkPoints.Count);
        }

        // Rays as part: the rays become one solid of thin cylinders in a new part of the assembly.
        [Fact]
        public void RaysAsPart_AddsAPartWithTheRays()
        {
            FX64_Beam beam = RunScene(out _, out _).RaytracingData["source-1"];
            foreach (ComponentOccurrence o in scene.ComponentDefinition.Occurrences)
                ((Document)o.Definition.Document).SaveAs(System.IO.Path.Combine(fixture.Folder, o.Name.Replace(":", "_") + ".ipt"), false);
            scene.SaveAs(System.IO.Path.Combine(fixture.Folder, "Rays.iam"), false);
            typeof(frmSaveRaysAsPart).GetMethod("CreateLightRayPart", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(new frmSaveRaysAsPart(), new object[] { beam, 0.01, 0 });
            ComponentOccurrence part = scene.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>().Single(o => o.Name.StartsWith("LightRayPart_"));
            Assert.NotEmpty(part.SurfaceBodies[1].Faces.OfType<Face>());
            Assert.Contains("<Face", System.IO.File.ReadAllText(((Document)part.Definition.Document).FullFileName));
        }

        // A ray file (Save Rayfile) read back by a ray light source gives the same rays, moved
        // with the source's occurrence and without their last segment.
        [Fact]
        public void RayFile_IsReadBackByTheRayLightSource()
        {
            RunScene(out FX64_LightSimClass sim, out ComponentOccurrence holder);
            var merged = new FX64_Beam();
            FX64_LightSimClass.MergeBeams(sim.LightSources, ref merged);
            byte[] file = FX64_Serialization.writeByteArray(new BeamSerialization(merged, "file"));
            holder.SetAttribute("Ray_Data", file, ValueTypeEnum.kByteArrayType);
            var raySource = new ralneDex.Classes.FX64_LightSourceRay { LightSourceOccurrence = holder };
            List<FX64_LightRay> rays = raySource.GetRays(raySource, new FX64_LightSimSettings());
            Assert.Equal(merged.Rays.Count, rays.Count);
            for (int i = 0; i < rays.Count; i++)
            {
                Assert.Equal(merged.Rays[i].Vertices[0][2] + 10, rays[i].Vertices[0][2], 9);
                Assert.Equal(merged.Rays[i].Vertices.Count - 1, rays[i].Vertices.Count);
            }
        }

        // The animation draws the traced ray paths as client graphics of the assembly.
        [Fact]
        public void Animation_DrawsTheRayPaths()
        {
            RunScene(out FX64_LightSimClass sim, out _);
            FX64_Utility.LambdaSpectApplication.AnimationSettings = new ralneDex.Controls.FX64_AnimationSettings();
            Assert.True(sim.PrepareAnimation(scene));
            sim.InitializeAnimationClientGraphics();
            var any = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            typeof(FX64_LightSimClass).GetMethod("DrawAnimation", any).Invoke(sim, new[] { typeof(FX64_LightSimClass).GetField("animationBeam", any).GetValue(sim), typeof(FX64_LightSimClass).GetField("animationData", any).GetValue(sim) });
            GraphicsNode node = scene.ComponentDefinition.ClientGraphicsCollection["FX64_LambdaSpectAnimation"][1];
            Assert.NotEmpty(node.OfType<LineGraphics>());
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

        // After the image area grows, a gradient change draws the heat map again at the new size.
        [Fact]
        public void DetectorWindow_GrownImageArea_RedrawsTheWholeMap()
        {
            FX64_DetectorData data = RunScene(out _, out _).DetectorData["detector-1"];
            var map = new frmDetectorMap(data);
            var any = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var image = (ralneDex.Controls.DetectorControls.DetectorImageContainer)typeof(frmDetectorMap).GetField("ictDetectorImage", any).GetValue(map);
            var gradients = (System.Windows.Forms.ComboBox)typeof(frmDetectorMap).GetField("cmbGradients", any).GetValue(map);
            image.Size = new System.Drawing.Size(image.Width + 40, image.Height + 30);
            gradients.SelectedItem = gradients.Items.Cast<FX64_Gradient>().First(g => g.GradientIndex != 3 && g != gradients.SelectedItem);
            var heat = (System.Drawing.Bitmap)image.GetType().GetField("coloredImage", any).GetValue(image);
            Assert.Equal(new System.Drawing.Size(image.ImageContainerWidth, image.ImageContainerHeight), heat.Size);
        }

        // Rays sharing a path keep their one colour when an id without a colour comes first.
        [Fact]
        public void RayColorMixer_IdWithoutColourFirst_KeepsTheSharedColour()
        {
            var beam = new FX64_Beam(FX64_Utility.GetSpectrumByName("550nm"), "source-1");
            var colors = new Dictionary<int, System.Drawing.Color> { [1] = System.Drawing.Color.Red, [2] = System.Drawing.Color.Red };
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), new FX64_RayColorMixer(beam, colors).Mix(new[] { 0, 1, 2 }).ToArgb());
        }

        // An impulse longer than the animation's steps: every frame is drawn, and the last frame
        // shows the rays of the last step.
        [Fact]
        public void Animation_ImpulseLongerThanTheSteps_DrawsTheLastStep()
        {
            RunScene(out FX64_LightSimClass sim, out _);
            FX64_Utility.LambdaSpectApplication.AnimationSettings = new ralneDex.Controls.FX64_AnimationSettings { FrameCount = 5, ImpulsLength = 50 };
            Assert.True(sim.PrepareAnimation(scene));
            sim.InitializeAnimationClientGraphics();
            var any = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            typeof(FX64_LightSimClass).GetMethod("DrawAnimation", any).Invoke(sim, new[] { typeof(FX64_LightSimClass).GetField("animationBeam", any).GetValue(sim), typeof(FX64_LightSimClass).GetField("animationData", any).GetValue(sim) });
            GraphicsNode node = scene.ComponentDefinition.ClientGraphicsCollection["FX64_LambdaSpectAnimation"][1];
            Assert.Contains(node.OfType<LineGraphics>(), l => l.CoordinateSet.Count > 0);
        }

        /// <summary>Sources whose stored beams (the scene's one step) hold the given spectrum keys and one ray with a subray per key, merged.</summary>
        static FX64_Beam Merge(out FX64_SimulationResultData step, params int[][] keys)
        {
            AssemblyDocument asm = Scene();
            var sources = new List<FX64_ILightSource>();
            step = new FX64_SimulationResultData();
            for (int i = 0; i < keys.Length; i++)
            {
                ComponentOccurrence occ = Ball(asm);
                occ.SetAttribute("FX64_LightSource_GUID", "source-" + i);
                sources.Add(new FX64_LightSourceCustom(occ));
                var beam = new FX64_Beam(null, "source-" + i);
                var ray = new FX64_LightRay(beam);
                foreach (int key in keys[i])
                {
                    beam.SubRaySpectrums.Add(key, new OpticData.FX64_Spectrum());
                    ray.SubRays.Add(new FX64_SubRay { SubRaySpectrumID = key, SubRayColorID = key });
                }
                beam.Rays.Add(ray);
                step.RaytracingData.Add("source-" + i, beam);
            }
            FX64_Utility.LambdaSpectApplication.SimulationStepData[asm] = new List<FX64_SimulationResultData> { step };
            var merged = new FX64_Beam();
            FX64_LightSimClass.MergeBeams(sources, ref merged, asm);
            return merged;
        }

        // Two sources with the same spectrum ID: the merged copy is renumbered, the stored ray is not.
        [Fact]
        public void MergeBeams_ClashingSpectrumIds_LeaveTheStoredRaysAlone()
        {
            FX64_Beam merged = Merge(out FX64_SimulationResultData step, new[] { 0 }, new[] { 0 });
            Assert.Equal(new[] { 0, 1 }, merged.Rays.Select(r => r.SubRays[0].SubRaySpectrumID));
            Assert.Equal(0, step.RaytracingData["source-1"].Rays[0].SubRays[0].SubRaySpectrumID);
        }

        // Keys with a gap (0 and 2 against 0 and 1): each merged subray still finds its own spectrum.
        [Fact]
        public void MergeBeams_SpectrumKeysWithAGap_EachSubrayKeepsItsSpectrum()
        {
            FX64_Beam merged = Merge(out FX64_SimulationResultData step, new[] { 0, 1 }, new[] { 0, 2 });
            Assert.Equal(step.RaytracingData["source-1"].SubRaySpectrums.Values, merged.Rays[1].SubRays.Select(s => merged.SubRaySpectrums[s.SubRaySpectrumID]));
        }

        // Type B at vertical angle 30: horizontal angle 0 turns about the lateral axis (y) only, 90
        // lies on that axis, and the file's 0 to 90 degrees are mirrored to -90 (the other side).
        [Fact]
        public void IesTypeB_RaysTurnAboutTheLateralAxisAndMirrorToItsOtherSide()
        {
            ComponentOccurrence occ = Ball(Scene());
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, "IESNA:LM-63-2002\nTILT=NONE\n1 1000 1 1 2 2 2 0 0 0\n1 1 50\n30\n0 90\n100\n100\n");
            FX64_LightSourceIES.SaveDataToOccurrence(new ralneDex.IES.FX64_IES(file), occ, "FX64_IES_Data");
            System.IO.File.Delete(file);
            var source = new FX64_LightSourceIES(occ) { SelectedPlanes = new int[0] };
            var directions = source.GetRays(source, new FX64_LightSimSettings()).Select(r => r.Direction.Select(d => System.Math.Round(d, 9)).ToArray());
            Assert.Equal(new[] { new[] { -System.Math.Round(System.Math.Sqrt(0.75), 9), 0, 0.5 }, new double[] { 0, 1, 0 }, new double[] { 0, -1, 0 } }, directions);
        }
    }
}
