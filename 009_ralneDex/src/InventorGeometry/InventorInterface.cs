/*
 * Turns an Inventor assembly into an OpenCL ray tracing scene, simulates it on the local GPU or on
 * a remote server, and writes the detector results back into Inventor as sketch pictures, saved
 * data files and hit counts. Calculate drives each run in this order: export, checks, translation
 * with an optional triangle mesh retry, then either the remote POST or a configured
 * SeriesRayTracer fed with CPU rays through GetChunkOfCoords, and finally display. The id tables
 * filled during translation are instance state that later helpers use to map tracer object ids
 * back to Inventor faces. Static fields keep the last detector data, pass count and ray counts. A
 * separate stopper process shows progress and signals cancel.
 */
using SysaTra;
using FX64_Detector;
using GeometryDefinitions;
using ralneDex;
using ralneDex.Analysis;
using ralneDex.Classes;
using ralneDex.OCL_Raytracer_Connection;
using ImportGeometry;
using Inventor;
using OpticData;
using RayStorage;
using RayTracerOpenCL;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;

namespace InventorGeometry
{
    using System.Collections.Generic; // KeyValuePair here is the framework one, not GeometryDefinitions'

    /// <summary>
    /// A run reassigns the instance fields at its start, and the callbacks handed to the ray tracer
    /// read them while it runs. The static members are shared by every instance.
    /// </summary>
    internal class InventorInterface
    {
        #region INTERNAL STRUCTURES

        /// <summary>
        /// Pairs a detector picture with the exported face id string that GetFaceOcc resolves back
        /// to an Inventor occurrence. Calculate and RunCalculationRemote build one of these for
        /// each detector that has a result.
        /// </summary>
        internal struct BitmapAndId
        {
            internal System.Drawing.Bitmap bmp;
            internal string Id;

            internal BitmapAndId(System.Drawing.Bitmap bmp, string Id)
            {
                this.bmp = bmp;
                this.Id = Id;
            }
        }

        /// <summary>
        /// Pairs an Inventor object with an exported id string, in the same way BitmapAndId pairs a
        /// picture with one.
        /// </summary>
        internal struct ObjectAndId
        {
            internal Object face;
            internal string Id;

            internal ObjectAndId(Object face, string Id)
            {
                this.face = face;
                this.Id = Id;
            }
        }
        #endregion INTERNAL STRUCTURES

        #region INTERNAL FIELDS

        /// <summary>
        /// When set, Calculate skips the remote server and the stopper process, runs
        /// TraceAnalysisRays instead of the regular detector simulation, and stores the outcome in
        /// the request's Result.
        /// </summary>
        internal static AnalysisRequest PendingAnalysis;

        /// <summary>
        /// Per-detector result kept from the last simulation
        /// Key is the name of the detector occurrence (or its face id)
        /// </summary>
        internal static readonly System.Collections.Generic.Dictionary<string, RayTracerOpenCL.DetectorData> LastGpuDetectorData =
            new System.Collections.Generic.Dictionary<string, RayTracerOpenCL.DetectorData>();

        /// <summary>
        /// Pass count of the last simulation (> 1 for a timed simulation)
        /// </summary>
        internal static double LastGpuPasses = 1.0;

        /// <summary>
        /// Filled by ImportAssembly in Calculate. Each pair links an exported face id to a ray
        /// tracer object id; for detectors that objectID serves directly as the index for
        /// GetDetectorData and for the remote result array.
        /// </summary>
        internal List<ImportGeometry.Translation.IdPair> DetectorIdTable;
        /// <summary>
        /// Light source pairs. initCpuRays and RequiresCpuRayGeneration look them up by objectID to
        /// find the Inventor face behind a light index.
        /// </summary>
        internal List<ImportGeometry.Translation.IdPair> LightSourceIdTable;
        /// <summary>
        /// Face pairs. They are passed to JoinTouchingFaces, stored beside saved rays, and used by
        /// TraceAnalysisRays to name the surfaces a ray hits.
        /// </summary>
        internal List<ImportGeometry.Translation.IdPair> FaceIdTable;
        /// <summary>
        /// Maps a light index to a flat array of 8 doubles per ray: position x, y, z, direction x,
        /// y, z, flux and wave id. initCpuRays builds it, GetChunkOfCoords reads slices of it, and
        /// it is null when no light needs CPU rays.
        /// </summary>
        Dictionary<int, double[]> CpuGeneratedRays;
        /// <summary>
        /// A separate process. SimulationAborted reads its exit as a cancel, and DisplayProgress
        /// writes progress lines to its standard input.
        /// </summary>
        Process CalculationStopper;
        // Ray count of the last timed simulation
        internal static long LastGpuRays = 0;
        /// <summary>
        /// Sum of the point counts of all triangle mesh objects in the last traced scene, computed
        /// by GetPolygonCount.
        /// </summary>
        internal static int LastGpuTriangles = 0;
        /// <summary>
        /// Number of preview rays actually drawn by the last ShowPreviewRays call. It is 0 when no
        /// preview rays were requested or none were recorded.
        /// </summary>
        internal static long LastGpuPreviewRays = 0;
        /// <summary>
        /// Millisecond timestamp of the last progress report. Calculate resets it to 0 at the start
        /// of each run, so the first report of a run always passes the throttle.
        /// </summary>
        long _lastProgressTick;
        /// <summary>
        /// Minimum spacing between progress reports, and between hit count updates during a timed
        /// run.
        /// </summary>
        const long ProgressIntervalMs = 1000;
        /// <summary>
        /// Ray budget for each pass of a timed run; SetRaysPerPass spreads it over the light
        /// sources.
        /// </summary>
        const long RaysPerPass = 4000000;
        /// <summary>
        /// Lower bound of emission positions per light source, so that even a weak source still
        /// emits rays.
        /// </summary>
        const long MinimumPositionsPerSource = 1024;
        List<frmDisplayDummy> imageBoxes = new List<frmDisplayDummy>();
        #endregion INTERNAL FIELDS

        #region INTERNAL METHODS

        /// <summary>
        /// Writes the exported assembly to GeometryImport\InventorGeometry.xml under the export
        /// folder. It then translates the assembly for the GPU and saves the translated scene to
        /// SavedScenes\&lt;assembly name&gt;.xml in that same folder. When the folder setting is
        /// empty, the user picks a folder once and it is saved to the settings. The ray tracer is
        /// initialized only if that has not happened yet; if initialization fails, the intermediate
        /// XML has already been written but no translated scene is saved.
        /// </summary>
        internal static void ExportGeometry(AssemblyDocument oAsm)
        {
            // Get assembly export from Inventor and export it to .xml (Intermediate geometry definition IGD)
            GeometryDefinitions.Assembly scene_IGD = ExportModel.ExportAssembly(oAsm);
            AppSettings mySettings = new AppSettings();
            string exportfolder = mySettings.Settings.ExportPath;
            if (mySettings.Settings.ExportPath == "")
            {
                // Folder was not set allow them to choose the right Folder
                FolderBrowserDialog myFolder = new FolderBrowserDialog();
                myFolder.Description = "Select the local bin/Debug Folder of the OCL Raytracer project";
                if (myFolder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    mySettings.Settings.ExportPath = myFolder.SelectedPath;
                    mySettings.Save();
                }
            }
            // Read again because the folder dialog above may have just set it.
            exportfolder = mySettings.Settings.ExportPath;
            exportfolder = System.IO.Path.Combine(exportfolder, @"GeometryImport");
            if (System.IO.Directory.Exists(exportfolder) == false)
            { System.IO.Directory.CreateDirectory(exportfolder); }
            exportfolder = System.IO.Path.Combine(exportfolder, @"InventorGeometry.xml");
            FX64_Serialization.writeXML<GeometryDefinitions.Assembly>(scene_IGD, exportfolder);
            // init gpu raytracing library
            if (FX64_Utility.RayTracer == null)
            {
                if (FX64_Utility.InitalizeRayTracer() == false)
                {
                    MessageBox.Show(Lang.Tr("Error initializing the Raytracer! GPU functionality must be skipped."), "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Error); return;
                }
            }
            RayTracerOpenCL.SceneDefinition_OpenCL scene_OCL = new RayTracerOpenCL.SceneDefinition_OpenCL(scene_IGD.Name);
            List<ImportGeometry.Translation.IdPair> detectorIdTable = new List<ImportGeometry.Translation.IdPair>();
            List<ImportGeometry.Translation.IdPair> lightSourceIdTable = new List<ImportGeometry.Translation.IdPair>();
            List<ImportGeometry.Translation.IdPair> faceIdTable = new List<ImportGeometry.Translation.IdPair>();
            // List of objects to check for errors
            List<IExportedObject> failedList = new List<IExportedObject>();
            // The id tables come back filled but are used here only for joining touching faces.
            // failedList collects every face or feature the translator could not express.
            ImportGeometry.Translation.ImportAssembly(ref scene_OCL, scene_IGD, ref detectorIdTable, ref lightSourceIdTable, ref faceIdTable, ref failedList, FX64_Utility.LambdaSpectApplication.GeneralSettings.BTriangleRaytracing, true);
            // Runs after translation, because it needs the face id table to map Inventor faces to
            // scene objects.
            JoinTouchingFaces(scene_OCL, oAsm, faceIdTable);
            if (failedList.Count > 0)
            {
                var faceCount = 0;
                CountFaces(scene_IGD, ref faceCount);
                // For example, 3 failed items out of 120 faces gives "percentage of unsupported
                // faces: 2.5% (3/120)". The dialog is shown non-modal, so the export goes on
                // without waiting for the user.
                var resultText = "" + "percentage of unsupported faces: " + Math.Round(failedList.Count * 100d / faceCount, 2).ToString() + "% (" + failedList.Count.ToString() + "/" + faceCount.ToString() + ")";
                frmFailedList failedListForm = new frmFailedList(failedList, resultText);
                failedListForm.Show(FX64_Utility.InvMainFrame);
            }
            scene_OCL.name = scene_IGD.Name;
            // Saved under the configured export folder itself, not under the GeometryImport
            // subfolder used above.
            GeometryDefinitions.XML.writeXML<RayTracerOpenCL.SceneDefinition_OpenCL>(scene_OCL, System.IO.Path.Combine(mySettings.Settings.ExportPath, @"SavedScenes\") + scene_IGD.Name + ".xml");
        }

        /// <summary>
        /// Synchronous entry point. With background false, Calculate never awaits the background
        /// runner or the live window; its only awaited call is its own recursive retry. The task is
        /// therefore already complete when GetResult is reached. resultSet is null on every abort.
        /// It is also null after a successful run that displays the detectors, because Calculate
        /// disposes the pictures and clears the list in that case.
        /// </summary>
        internal void RunCalculation(AssemblyDocument oAsm, out List<BitmapAndId> resultSet, Process argCalculationStopper = null, bool bSerialSim = false, bool bSkipDetectorDisplay = false)
        {
            resultSet = RunGuarded(oAsm, argCalculationStopper, bSerialSim, bSkipDetectorDisplay, background: false).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the same calculation with background true. The ray tracing goes through
        /// FX64_BackgroundSimulation.Run only if the conditions checked in Calculate allow it;
        /// otherwise it runs on the calling thread as before.
        /// </summary>
        internal System.Threading.Tasks.Task<List<BitmapAndId>> RunCalculationInBackground(AssemblyDocument oAsm)
        {
            return RunGuarded(oAsm, null, false, false, background: true);
        }

        // The background simulation guard encloses the whole calculation and is released also when it throws
        async System.Threading.Tasks.Task<List<BitmapAndId>> RunGuarded(AssemblyDocument oAsm, Process argCalculationStopper, bool bSerialSim, bool bSkipDetectorDisplay, bool background)
        {
            // Begin is called before any export, so the guard covers the whole run. The finally
            // releases it on every exit, including the early returns and any exception in
            // Calculate.
            FX64_BackgroundSimulation.Begin(oAsm);
            try
            {
                return await Calculate(oAsm, argCalculationStopper, bSerialSim, bSkipDetectorDisplay, background);
            }
            finally
            {
                FX64_BackgroundSimulation.End();
            }
        }

        /// <summary>
        /// Runs one simulation and returns the detector pictures, or null on most abort paths. The
        /// order is export, validity and size checks, translation with an optional mesh retry,
        /// touching face join, user questions about failed faces, then RunCalculationRemote or the
        /// local GPU run, and finally display, preview rays and debug windows. The stopper process,
        /// id tables and CPU rays are instance fields set here; the callbacks handed to the tracer
        /// read them while it runs.
        /// </summary>
        async System.Threading.Tasks.Task<List<BitmapAndId>> Calculate(AssemblyDocument oAsm, Process argCalculationStopper, bool bSerialSim, bool bSkipDetectorDisplay, bool background)
        {
            // Record the elapsed time of each stage in the timing log
            var timingT0 = System.DateTime.Now.Ticks;
            // Appends one line per stage with the seconds elapsed since Calculate started, for
            // example "+1.234s  ExportAssembly done". File errors are swallowed, so timing output
            // never stops a run.
            void LogStage(string stage)
            {
                double elapsed = TimeSpan.FromTicks(System.DateTime.Now.Ticks - timingT0).TotalSeconds;
                try { System.IO.File.AppendAllText(System.IO.Path.Combine(FX64_Utility.SystemFolder, "Log", "Timing.log"), $"[{System.DateTime.Now:HH:mm:ss.fff}] +{elapsed:F3}s  {stage}\r\n"); } catch { }
            }
            List<BitmapAndId> resultset = null;
            var initTime = DateTime.Now.Ticks;
            // Both are cleared before anything else. GetChunkOfCoords of this run then never sees
            // rays from the previous run, and the first progress report of the run is not
            // throttled.
            CpuGeneratedRays = null;
            _lastProgressTick = 0;
            // A serial simulation may hand in its own stopper process here. When this is null, the
            // local path starts one later.
            CalculationStopper = argCalculationStopper;
            FX64_Utility.LambdaSpectApplication.PrepareSimulation();
            LogStage("start -> before ExportAssembly");
            GeometryDefinitions.Assembly scene_IGD = ExportModel.ExportAssembly(oAsm);
            LogStage("ExportAssembly done");
            // Without a light source or a detector, the run ends here and returns null.
            if (!scene_IGD.IsValidForOCL())
            {
                // Ray tracing needs something to emit rays and something to count them - without a light source or a detector there is nothing to compute
                if (!bSerialSim)
                {
                    // The message box appears only outside a serial simulation; a serial run only
                    // reports the abort in the status line.
                    MessageBox.Show(FX64_Utility.T("Für die Strahlverfolgung braucht die Baugruppe mindestens eine Lichtquelle und einen Detektor.", Lang.Tr("Ray tracing needs at least one light source and one detector in the assembly.")), "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                FX64_SimulationStatus.Show("GPU Simulation Aborted");
                return resultset;
            }

            // check if any detector has a size (height or width) of 0
            if (ContainsSizeZeroDetector(scene_IGD))
            {
                // Checked before translation, because a detector with a zero height or width would
                // produce a picture with no pixels.
                MessageBox.Show(FX64_Utility.T("Das Bild mindestens eines Detektors hätte eine Höhe oder Breite von 0 Pixeln. Bitte die Pixelgröße in den Einstellungen anpassen.", Lang.Tr("The image of at least one detector would have a height or width of 0 pixels. Adjust the pixel size in the settings.")) + System.Environment.NewLine + System.Environment.NewLine + FX64_Utility.T("Simulation abgebrochen", Lang.Tr("Simulation aborted")), "FX64 Detector", MessageBoxButtons.OK, MessageBoxIcon.Information);
                FX64_SimulationStatus.Show("GPU Simulation Aborted");
                return resultset;
            }

            System.Drawing.Size largestSize = new System.Drawing.Size();
            // Only the detector with the largest pixel area is measured. If its width or height
            // exceeds 4096, the user is asked whether to go on, and answering No ends the run with
            // a null result.
            GetLargestImageDetector(scene_IGD, ref largestSize);
            if (largestSize.Width > 4096 || largestSize.Height > 4096)
            {
                var largestSizeText = largestSize.Width.ToString() + " x " + largestSize.Height.ToString();
                if (MessageBox.Show(FX64_Utility.T("Der größte Detektor der Baugruppe ergibt ein Bild von " + largestSizeText + " Pixeln. Bilder über 1024 x 1024 werden im Detektorfenster verkleinert.", Lang.Tr("The largest detector of the assembly results in an image of ") + largestSizeText + Lang.Tr(" pixels. Images larger than 1024 x 1024 are scaled down in the detector window.")) + System.Environment.NewLine + System.Environment.NewLine + FX64_Utility.T("Je nach Bildgröße kann die Verarbeitung lange dauern; bei sehr großen Bildern reagiert der Rechner währenddessen unter Umständen nicht.", Lang.Tr("Depending on the image size, processing can take a long time; for very large images the computer may not respond meanwhile.")) + System.Environment.NewLine + System.Environment.NewLine + FX64_Utility.T("Trotzdem fortfahren?", Lang.Tr("Continue anyway?")), "FX64 Detector", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    FX64_SimulationStatus.Show("GPU Simulation Aborted");
                    return resultset;
                }
            }

            FX64_SimulationStatus.Show("Translate GPU Scene");
            RayTracerOpenCL.SceneDefinition_OpenCL scene_OCL = new RayTracerOpenCL.SceneDefinition_OpenCL(scene_IGD.Name);
            System.Collections.Generic.List<GeometryDefinitions.IExportedObject> failedList = new System.Collections.Generic.List<IExportedObject>();
            // The id tables are replaced, not cleared, so the helpers called later always read the
            // tables of this run's translation.
            LightSourceIdTable = new List<ImportGeometry.Translation.IdPair>();
            FaceIdTable = new List<ImportGeometry.Translation.IdPair>();
            failedList = new List<IExportedObject>();
            DetectorIdTable = new List<ImportGeometry.Translation.IdPair>();
            var generalSettings = FX64_Utility.LambdaSpectApplication.GeneralSettings;
            // Fills scene_OCL, the three id tables and failedList. The second to last argument is
            // the user's triangle mesh setting.
            ImportGeometry.Translation.ImportAssembly(ref scene_OCL, scene_IGD, ref DetectorIdTable, ref LightSourceIdTable, ref FaceIdTable, ref failedList, generalSettings.BTriangleRaytracing, true);
            LogStage("ImportAssembly (OCL scene translation) done");
            // True when the settings ask for the unsupported face summary and neither meshing nor
            // ignoring errors is on. In that case the frmFailedList dialog further down is used
            // instead of the automatic mesh retry.
            bool suppressSummary = (generalSettings.BShowUnsupportedSummary && !generalSettings.BTriangleRaytracing && !generalSettings.BIgnoreTranslationErrors);

            // approximating unsupported faces and features by triangle meshes:
            // never when their failures are shown in the dialog with the "Approximate all unsupported faces by triangle meshes" button
            if (failedList.Count > 0 && !suppressSummary && !generalSettings.BTriangleRaytracing && !generalSettings.BIgnoreTranslationErrors)
            {
                // Reached only when some items failed and the summary dialog is not wanted. The
                // whole assembly is then exported and translated a second time with meshing on, so
                // that unsupported faces become triangle meshes.
                FX64_Utility.Log($"{failedList.Count} unsupported face(s)/feature(s), approximating them by triangle meshes");
                // The shared setting is switched on only for the retry and reset in the finally.
                // The user's setting therefore stays off even if the export or translation throws.
                generalSettings.BTriangleRaytracing = true;
                try
                {
                    // The assembly is exported again instead of reusing scene_IGD, and all tables
                    // and the failed list are new, so nothing from the first translation carries
                    // into the mesh translation.
                    scene_IGD = ExportModel.ExportAssembly(oAsm);
                    scene_OCL = new RayTracerOpenCL.SceneDefinition_OpenCL(scene_IGD.Name);
                    LightSourceIdTable = new List<ImportGeometry.Translation.IdPair>();
                    FaceIdTable = new List<ImportGeometry.Translation.IdPair>();
                    DetectorIdTable = new List<ImportGeometry.Translation.IdPair>();
                    failedList = new List<IExportedObject>();
                    ImportGeometry.Translation.ImportAssembly(ref scene_OCL, scene_IGD, ref DetectorIdTable, ref LightSourceIdTable, ref FaceIdTable, ref failedList, true, true);
                }
                finally
                {
                    generalSettings.BTriangleRaytracing = false;
                }
                LogStage("triangle mesh approximation done");
            }

            // Counts the meshes the translator produced beyond those the export already requested
            // through ForceMesh. For example, 5 triangle mesh objects with 2 forced faces gives 3
            // approximated faces, which the note below reports.
            var meshesForced = scene_OCL.pObjects.Count(o => o.surfaceGeometry.geometry.type == oclGeometryType.TRI_MESH) - CountForcedMeshes(scene_IGD);
            // Runs on the final scene and face table, after the optional mesh retry.
            JoinTouchingFaces(scene_OCL, oAsm, FaceIdTable);
            LogStage("touching faces checked");
            // Scene translation summary for troubleshooting
            try
            {
                var sb = new System.Text.StringBuilder();
                sb.AppendLine("=== GPU Scene Translation ===");
                // Declared as null first so the lambda can call itself for sub-assemblies; each
                // nesting level adds two spaces of indent.
                Action<GeometryDefinitions.Assembly, string> logAssembly = null;
                logAssembly = (asm, indent) =>
                {
                    foreach (var part in asm.Parts)
                    {
                        sb.AppendLine($"{indent}Part '{part.Name}': {part.Faces.Count} face(s), {part.Features.Count} feature(s)");
                        foreach (var face in part.Faces)
                        {
                            var fRe = face.Geometry?.GeometryType.ToString() ?? "null-geometry";
                            var fType = face.OpticalProperties?.LightSource != null ? " [LightSource]" : (face.OpticalProperties?.Detector != null ? " [Detector]" : "");
                            sb.AppendLine($"{indent}  Face {face.IdAttribute}: {fRe}{fType}");
                        }
                        foreach (var feat in part.Features)
                            sb.AppendLine($"{indent}  Feature {feat.IdAttribute}: {feat.FeatureType}");
                    }
                    foreach (var sub in asm.SubAssemblies) logAssembly(sub, indent + "  ");
                };
                logAssembly(scene_IGD, "");
                sb.AppendLine($"scene_OCL: pObjects={scene_OCL.pObjects.Count}, lights={scene_OCL.lights.Count}, detectors={scene_OCL.detectors.Count}, spectrums={scene_OCL.spectrums.Count}, waves={scene_OCL.waves.Count}");
                sb.AppendLine($"faces with a constant coating: {scene_OCL.pObjects.Count(o => o.physicalInterface.coating.type == oclCoatingType.CONSTANT)}, " +
                    $"disabled twins of touching faces: {scene_OCL.pObjects.Count(o => o.surfaceGeometry.geometry.type == oclGeometryType.GEOMETRY_NONE)}");
                sb.AppendLine($"failedList: {failedList.Count} item(s)");
                foreach (var failed in failedList)
                {
                    if (failed is GeometryDefinitions.Face f) sb.AppendLine($"  FAILED Face {f.IdAttribute}: {f.Geometry?.GeometryType}");
                    else if (failed is GeometryDefinitions.Feature ft) sb.AppendLine($"  FAILED Feature {ft.IdAttribute}: {ft.FeatureType}");
                    else sb.AppendLine($"  FAILED: {failed?.GetType().Name} id={failed?.IdAttribute}");
                }
                FX64_Utility.Log(sb.ToString());
            }
            catch (Exception ex) { FX64_Utility.Log("Scene log error: " + ex.Message); }
            LogStage("debug scene-translation logging block done");
            // Counted after the mesh retry and the face joins, so it reflects the scene that is
            // actually traced.
            LastGpuTriangles = GetPolygonCount(ref scene_OCL);
            // This branch covers runs without the summary dialog, where the scene was already
            // translated with meshes when possible. Any remaining items could not be meshed. The
            // user either goes on without them or aborts; aborting also closes the stopper
            // process.
            if (failedList.Count > 0 && !suppressSummary && !generalSettings.BIgnoreTranslationErrors)
            {
                // faces that could not even be approximated by triangle meshes: ask whether to simulate without them
                if (MessageBox.Show(FX64_Utility.T(failedList.Count + " Fläche(n) lassen sich auch nicht als Dreiecksnetz übernehmen. Ohne sie rechnen?", failedList.Count + Lang.Tr(" face(s) cannot be used, not even as a triangle mesh. Simulate without them?")), "FX64 LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    FX64_SimulationStatus.Show("GPU Simulation Aborted");
                    CloseCalculationStopper();
                    return resultset;
                }
                // the user already decided to go without those surfaces
                if (bSerialSim)
                {
                    // Later runs of the same series then skip this question.
                    generalSettings.BIgnoreTranslationErrors = true;
                }
            }
            else if (failedList.Count > 0 && suppressSummary)
            {
                // Summary path, with a modal dialog. OK reruns Calculate with meshing on, Cancel
                // aborts the run, and any other result goes on without the failed items.
                int iFaceCount = 0;
                CountFaces(scene_IGD, ref iFaceCount);
                var resultText = "" + "percentage of unsupported faces: " + Math.Round(failedList.Count * 100d / iFaceCount, 2).ToString() + "% (" + failedList.Count.ToString() + "/" + iFaceCount.ToString() + ")";
                frmFailedList failedListForm = new frmFailedList(failedList, resultText);
                var result = failedListForm.ShowDialog(FX64_Utility.InvMainFrame);
                if (result == DialogResult.OK)
                {
                    // Retry with approximated faces and features rendered by triangle meshes
                    FX64_Utility.LambdaSpectApplication.GeneralSettings.BTriangleRaytracing = true;
                    // The recursive run starts again from export. Because meshing is now on,
                    // suppressSummary is false there and this dialog does not appear again. The
                    // recursion stays inside the same RunGuarded call, so Begin and End remain
                    // paired once. In a serial simulation the mesh setting stays on for the runs
                    // that follow.
                    var resultMeshes = await Calculate(oAsm, argCalculationStopper, bSerialSim, bSkipDetectorDisplay, background);
                    if (!bSerialSim)
                        FX64_Utility.LambdaSpectApplication.GeneralSettings.BTriangleRaytracing = false;
                    return resultMeshes;
                }
                else if (result == DialogResult.Cancel)
                {
                    FX64_SimulationStatus.Show("GPU Simulation Aborted");
                    if (bSerialSim)
                    {
                        // also stop the simulation
                        try
                        {
                            // In a serial run, cancelling here also kills the stopper handed in by
                            // the series. It then polls every 100 ms until the process has exited,
                            // giving up after 10 seconds.
                            if (CalculationStopper != null)
                            {
                                CalculationStopper.Kill();
                                var ticks = System.DateTime.Now.Ticks;
                                while (!CalculationStopper.HasExited)
                                {
                                    System.Threading.Thread.Sleep(100);
                                    TimeSpan t = TimeSpan.FromTicks(System.DateTime.Now.Ticks - ticks);
                                    if (t.TotalSeconds > 10) //10 secs
                                        break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            FX64_Utility.LogException(ex);
                        }
                    }
                    return resultset;
                }
                if (bSerialSim)
                {
                    // does not check unsupported surfaces anymore
                    FX64_Utility.LambdaSpectApplication.GeneralSettings.BIgnoreTranslationErrors = true;
                }
            }
            // a triangle mesh and a geometry that is skipped are both a loss of accuracy
            var approximatedMessage = meshesForced > 0
                ? FX64_Utility.T($"Hinweis: {meshesForced} Fläche" + (meshesForced == 1 ? "" : "n") + " als Dreiecksnetz genähert.", Lang.Tr("Note: ") + meshesForced + (meshesForced == 1 ? Lang.Tr(" face") : Lang.Tr(" faces")) + Lang.Tr(" approximated by triangle meshes."))
                : "";
            // Both notes are joined with a space and trimmed, for example "Note: 3 faces
            // approximated by triangle meshes. Note: 1 face left out.". Neither note is added when
            // nothing was approximated or left out.
            if (failedList.Count > 0)
                approximatedMessage = (approximatedMessage + " " + FX64_Utility.T($"Hinweis: {failedList.Count} Fläche" + (failedList.Count == 1 ? "" : "n") + " nicht berücksichtigt.", Lang.Tr("Note: ") + failedList.Count + (failedList.Count == 1 ? Lang.Tr(" face") : Lang.Tr(" faces")) + Lang.Tr(" left out."))).Trim();
            FX64_SimulationStatus.Note = approximatedMessage;
            if (approximatedMessage.Length > 0)
                FX64_Utility.Log(approximatedMessage);

            // Set only when GPU rays are saved. When it is set, the run stays in the foreground
            // and the preview ray step is skipped.
            RayStorage.SQLiteRayStorage haveRays = null;
            string rayStoragePath = "";
            // Number of passes the detector data is averaged over. It stays 1 for a single pass
            // and for the remote path.
            double totalTimedPasses = 1.0;
            long totalTimedRays = 0;
            // Stays null on the remote path and on every early return. The preview ray step below
            // uses it to know that a local simulation finished.
            RayTracerOpenCL.SceneDefinition_OpenCL timingScene = null;
            RayTracerOpenCL.KernelSettings timingSettings = null;

            // Remote call to the raytracing server - see RunCalculationRemote
            bool useRemote = FX64_Utility.LambdaSpectApplication.GeneralSettings.UseRemoteServer;
            // A server URL in the environment forces the remote path even when the setting is off.
            // A pending ray analysis always runs locally, because TraceAnalysisRays drives the
            // local ray tracer.
            if (!string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("LAMBDASPECT_REMOTE_SERVER_URL")))
                useRemote = true;
            if (PendingAnalysis != null) useRemote = false;
            if (useRemote)
            {
                // On failure RunCalculationRemote has already shown its message, and resultset is
                // the empty list it created, not null.
                if (!RunCalculationRemote(scene_OCL, out resultset))
                {
                    FX64_SimulationStatus.Show("Remote Simulation Aborted");
                    return resultset;
                }
            }
            else
            {
                FX64_SimulationStatus.Show("Initialize Ray Tracer");
                // Timed run: passes are repeated until the requested simulation time has elapsed
                double timedRunSeconds = FX64_Utility.LambdaSpectApplication.SimulationSettings?.SimulationDurationSeconds ?? 0;
                // A positive duration switches the run to repeated passes. Grid positions are
                // jittered on every pass, and SetRaysPerPass fixes the ray count per pass before
                // the kernels are configured.
                if (timedRunSeconds > 0)
                {
                    // Every pass spreads the light source positions anew
                    UseJitteredLightGrids(scene_OCL);
                    SetRaysPerPass(scene_OCL, RaysPerPass, MinimumPositionsPerSource);
                }

                // Full loads every kernel, including the polynomial solver; otherwise the
                // configuration is derived from the scene. If building it throws, the run ends
                // with a null result.
                RayTracerOpenCL.Configuration configuration = new RayTracerOpenCL.Configuration();
                try
                {
                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BLoadPolynomialSolver)
                        configuration = RayTracerOpenCL.Configuration.Full();
                    else
                        configuration = new RayTracerOpenCL.Configuration(scene_OCL);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Lang.Tr("Error creating the configuration for the Raytracing kernels"), "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    FX64_Utility.Log(ex.ToString());
                    return resultset;
                }

                configuration.PreferredBackend = FX64_Utility.LambdaSpectApplication.GeneralSettings.GpuBackend;
                configuration.DeadAfter = scene_OCL.MaxSurfaces;

                // Environment override beats the setting
                var backendOverride = System.Environment.GetEnvironmentVariable("LAMBDASPECT_GPU_BACKEND");
                // Parsed case-insensitively, so "opencl" selects the OpenCL value. An unknown name
                // is ignored, and the setting stays in effect.
                if (!string.IsNullOrEmpty(backendOverride) && Enum.TryParse(backendOverride, true, out RayTracerOpenCL.Configuration.GpuBackend overrideBackend))
                {
                    configuration.PreferredBackend = overrideBackend;
                    FX64_Utility.Log($"LAMBDASPECT_GPU_BACKEND override: using {overrideBackend} backend.");
                }

                // if the raytracer was not initialized at start of LS wait for it to initialize
                if (FX64_Utility.RayTracer == null)
                {
                    // Shown only when start-up initialization has not produced a ray tracer; Abort
                    // in the wait dialog ends the run. In either case a new SeriesRayTracer is
                    // built below with this run's configuration.
                    var waitDlg = new frmInitializeWait();
                    DialogResult dr = waitDlg.ShowDialog(FX64_Utility.InvMainFrame);
                    if (dr == DialogResult.Abort)
                    {
                        MessageBox.Show(Lang.Tr("Error initializing the Raytracer! GPU functionality must be skipped."), "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return resultset;
                    }

                }
                configuration.InfrastructureFloat = true;
                configuration.InfrastructureDouble = true;
                configuration.InfrastructureCPU = false;
                FX64_SimulationStatus.Show("Initialize GPU");

                // The shared ray tracer is replaced on every local run, so callbacks set on the
                // previous instance do not carry over.
                FX64_Utility.RayTracer = new SeriesRayTracer(configuration);
                FX64_Utility.RayTracer.WaitForInitializationToComplete();
                // Show the reason the GPU path could not start, and do no further work: there is
                // no device to trace on
                if (RayTracerOpenCL.BaseRayTracer.LastGpuFallbackReason != null)
                {
                    // Read and cleared at once, so the reason is reported only for this run.
                    string fallbackReason = RayTracerOpenCL.BaseRayTracer.LastGpuFallbackReason;
                    RayTracerOpenCL.BaseRayTracer.LastGpuFallbackReason = null;
                    FX64_Utility.ShowGpuNotAvailableMessage(fallbackReason);
                    FX64_SimulationStatus.Show("GPU Simulation Aborted");
                    return resultset;
                }
                FX64_SimulationStatus.Show("Analyse Inventor Assembly");

                // start progress monitoring
                if (CalculationStopper == null && PendingAnalysis == null)
                {
                    // Started only when no stopper was handed in and no analysis is pending. The
                    // arguments are a language code and the colour style string. Standard input is
                    // redirected because DisplayProgress writes progress lines to it.
                    System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(System.IO.Path.Combine(FX64_Utility.SystemFolder, @"CalculationStopper.exe"), ((FX64_Utility.Language == "Deutsch") ? "de" : Lang.Tr("en")) + " " + FX64_Utility.BackColorStyleString);
                    startInfo.UseShellExecute = false;
                    startInfo.RedirectStandardInput = true;
                    CalculationStopper = System.Diagnostics.Process.Start(startInfo);
                }

                // Built from Inventor before the simulation starts, for each light index that has
                // an id table entry and whose face IsSpecialCase does not accept.
                CpuGeneratedRays = initCpuRays(scene_OCL.lights.Count);
                var settings = new RayTracerOpenCL.KernelSettings();
                // Default global work size for GPU-generated rays. It is replaced below when any
                // CPU rays exist.
                settings.globalWorkSize[0] = 131072;
                if (CpuGeneratedRays != null)
                {
                    // Each CPU ray takes 8 doubles, so Length / 8 is a ray count; 8,000 doubles
                    // are 1,000 rays. The work size follows the CPU rays of the lowest-numbered
                    // CPU light source, and each CPU light's ray count is set from its own array.
                    settings.localWorkSize = new int[1] { 1 };
                    // Setting the local size to 1 just above lets the global size be any ray
                    // count, because a global size is always a multiple of 1.
                    settings.globalWorkSize = new int[1] { CpuGeneratedRays.OrderBy(r => r.Key).First().Value.Length / 8 };
                    foreach (var rayItem in CpuGeneratedRays)
                    {
                        // Each CPU light's raysCount is overwritten, so the tracer asks
                        // GetChunkOfCoords for exactly as many rays as that light's array holds.
                        var tempLight = scene_OCL.lights[rayItem.Key];
                        tempLight.raysCount = rayItem.Value.Length / 8;
                        scene_OCL.lights[rayItem.Key] = tempLight;
                    }
                }
                // Ray analysis with direction recording - its own simulation
                if (PendingAnalysis != null)
                {
                    // The analysis runs its own simulation with its own ray counts and recorder,
                    // then returns. resultset is still null here, and the outcome is stored in
                    // PendingAnalysis.Result.
                    TraceAnalysisRays(PendingAnalysis, oAsm, scene_OCL, scene_IGD, settings, FaceIdTable, DetectorIdTable);
                    FX64_SimulationStatus.Summary("");
                    return resultset;
                }
                // Important to clear all current detector data before starting new simulation (otherwise all detector results will added onto the old results)
                FX64_Utility.RayTracer.ClearDetectorData();
                // no continues available yet
                FX64_Utility.RayTracer.ContinueWithNextPass = () => false;
                // Old ray sketches and GPU debug graphics are removed before this run can draw new
                // ones.
                FX64_LightSimClass.DeleteClientGraphics();
                FX64_Utility.ClearGpuDebugGraphics();
                RayTracerOpenCL.BaseRayTracer.DReportRays reportRay = null;
                var filterPath = "";
                // The storage folder is built from a timestamp and the occurrence of the first
                // detector. The same timestamp string becomes filterPath, which later places this
                // run's detector data files too.
                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BSaveGPURays || (FX64_Utility.LambdaSpectApplication.SimulationSettings.OclDebug))
                {
                    filterPath = FX64_Utility.CreateTimeStampString();
                    rayStoragePath = FX64_Utility.CreateSqlraydataPath(GetFaceOcc(DetectorIdTable.First().faceID), filterPath);
                    if (System.IO.Directory.Exists(rayStoragePath) == false)
                    { System.IO.Directory.CreateDirectory(rayStoragePath); }
                    haveRays = new SQLiteRayStorage(rayStoragePath + @"\rays.sqlite");
                    // Every batch of rays the tracer reports goes into SQLite while collecting is
                    // on.
                    reportRay += haveRays.AddRays;
                    haveRays.BeginCollectingRays();
                    // the ray storage keeps the geometry of the scene beside the rays
                    try
                    {
                        FX64_Serialization.writeXML<GeometryDefinitions.Assembly>(scene_IGD, rayStoragePath + @"\SceneGeometry.xml");
                    }
                    catch (Exception ex)
                    {
                        FX64_Utility.Log("BSaveGPURays: SceneGeometry.xml dump failed: " + ex.Message);
                    }
                    // and also what was translated/send to the GPU
                    try
                    {
                        FX64_Serialization.writeXML<RayTracerOpenCL.SceneDefinition_OpenCL>(scene_OCL, rayStoragePath + @"\SceneOCL.xml");
                    }
                    catch (Exception ex)
                    {
                        FX64_Utility.Log("BSaveGPURays: SceneOCL.xml dump failed: " + ex.Message);
                    }
                    // and the id tables, by which the ray analysis finds the faces, detectors and
                    // lights of the stored ids
                    FX64_Serialization.writeXML<List<ImportGeometry.Translation.IdPair>>(FaceIdTable, rayStoragePath + @"\SceneFaceIdMap.xml");
                    FX64_Serialization.writeXML<List<ImportGeometry.Translation.IdPair>>(DetectorIdTable, rayStoragePath + @"\SceneDetectorIdMap.xml");
                    FX64_Serialization.writeXML<List<ImportGeometry.Translation.IdPair>>(LightSourceIdTable, rayStoragePath + @"\SceneLightSourceIdMap.xml");
                }

                FX64_SimulationStatus.Show("Start GPU Simulation");
                LogStage("before RayTracer.Simulate (GPU dispatch)");

                // Detectors of the assembly, checked in the simulation loop
                var detectorOccurrences = new List<KeyValuePair<int, ComponentOccurrence>>();
                // Detectors whose face can no longer be found are left out of the hit updates.
                // GetFaceOcc shows a message box for any id that no object carries.
                foreach (var detectorIdPair in DetectorIdTable)
                {
                    var detectorOccurrence = GetFaceOcc(detectorIdPair.faceID);
                    if (detectorOccurrence != null)
                        detectorOccurrences.Add(new KeyValuePair<int, ComponentOccurrence>((int)detectorIdPair.objectID, detectorOccurrence));
                }
                // Count only the simulation itself - translation and kernel build happen before
                FX64_Detectors.StartCounting();
                // Default progress callback; a timed run replaces it below.
                RayTracerOpenCL.BaseRayTracer.DReportProgress reportProgress = DisplayProgress;
                var rayTracer = FX64_Utility.RayTracer;

                // Background execution needs all three conditions: a background request, no ray
                // storage, and the OpenCL backend. Otherwise the simulation runs on this thread.
                var inBackground = background && haveRays == null && configuration.PreferredBackend == RayTracerOpenCL.Configuration.GpuBackend.OpenCL;
                var simulationSetting = FX64_Utility.LambdaSpectApplication.SimulationSettings;
                // Live detector pictures need a background timed run, detector display not
                // skipped, and the live view setting on. The refresh interval comes from
                // LiveViewSeconds.
                FX64_LiveDetectors live = inBackground && timedRunSeconds > 0 && !bSkipDetectorDisplay && simulationSetting?.LiveView == true ? CreateLiveDetectors(rayTracer, scene_OCL, simulationSetting.LiveViewSeconds) : null;
                // Captured on the calling thread, so PostCurrentHits can hand hit counts back to
                // it from the simulation thread.
                var userInterface = System.Windows.Threading.Dispatcher.CurrentDispatcher;

                // Light sources that need rays generated on the CPU - decided once before the simulation
                var cpuRayLights = new Dictionary<int, bool>();
                // RequiresCpuRayGeneration queries Inventor's attribute manager for each light.
                // Doing it once here keeps those queries out of the tracer callback, which only
                // looks up this dictionary.
                foreach (var light in scene_OCL.lights)
                {
                    bool dummy1 = false;
                    RayTracerOpenCL.OCLDouble.oclVector dummy2 = new RayTracerOpenCL.OCLDouble.oclVector();
                    cpuRayLights[light.index] = RequiresCpuRayGeneration(light.index, ref dummy1, ref dummy2);
                }

                // A light missing from the dictionary counts as GPU-generated. Previous rays are
                // never reused, and the offset is always zero.
                RayTracerOpenCL.BaseRayTracer.DIsLightSourceOfInterest needsCpuRays = (int lightId, ref bool reuse, ref RayTracerOpenCL.OCLDouble.oclVector offset) =>
                {
                    reuse = false;
                    offset = default(RayTracerOpenCL.OCLDouble.oclVector);
                    return cpuRayLights.TryGetValue(lightId, out bool needs) && needs;
                };

                // Started just before the simulation. In a timed run it measures elapsed time
                // against the requested duration and drives the progress bar.
                var simulationTime = Stopwatch.StartNew();
                if (timedRunSeconds > 0)
                {
                    // For example, 30 seconds becomes 30000 ms.
                    var durationMs = (long)(timedRunSeconds * 1000);
                    var sinceHitUpdate = Stopwatch.StartNew();
                    // The tracer calls this after each pass, and another pass runs while time
                    // remains and no cancel was requested. Between passes either the live view
                    // refreshes, or, at most once per second, the detector hit counts are read and
                    // shown. In the background they are posted to the UI thread instead.
                    rayTracer.ContinueWithNextPass = () =>
                    {
                        bool running = simulationTime.Elapsed.TotalMilliseconds < durationMs && !FX64_BackgroundSimulation.CancelRequested;
                        if (running && live != null) live.AfterPass(rayTracer.CompletedPasses);
                        else if (running && sinceHitUpdate.ElapsedMilliseconds >= ProgressIntervalMs)
                        {
                            if (inBackground) PostCurrentHits(rayTracer, detectorOccurrences, userInterface);
                            else ShowCurrentHits(detectorOccurrences);
                            sinceHitUpdate.Restart();
                        }
                        return running;
                    };
                    // Progress becomes elapsed time over the requested duration, capped one
                    // millisecond short of it. DisplayProgress therefore never treats it as
                    // finished and keeps its one-second throttle. For example, 12.5 s of 30 s
                    // reports 12500 of 30000.
                    reportProgress = (total, current) => DisplayProgress(durationMs, Math.Min(durationMs - 1, simulationTime.ElapsedMilliseconds));
                }
                // With a live view, the pictures also refresh after each portion of a pass, not
                // only between passes.
                rayTracer.AfterPortion = live == null ? (Action<double>)null : live.AfterPass;
                if (live != null) FX64_Utility.Log($"Live detectors: ray tracing starts, {scene_OCL.lights.Count} light source(s)");
                // Wrapped in a delegate so the same call can run on this thread or through the
                // background runner. GetChunkOfCoords supplies CPU rays, SimulationAborted is
                // polled for a cancel, and reportRay is null unless rays are being stored.
                Action simulation = () => rayTracer.Simulate(scene_OCL, settings, needsCpuRays, GetChunkOfCoords, SimulationAborted, reportProgress, reportRay);
                if (inBackground)
                {
                    FX64_Utility.Log("Ray tracing runs in the background" + (live != null ? " with live detector images" : ""));
                    bool finished = false;
                    try
                    {
                        // The awaited run leaves the Inventor thread free. If it throws, finished
                        // stays false, and the finally stops the live view and closes the stopper
                        // before the exception propagates.
                        await FX64_BackgroundSimulation.Run(simulation);
                        finished = true;
                    }
                    finally
                    {
                        live?.Finish();
                        rayTracer.AfterPortion = null;
                        if (!finished) CloseCalculationStopper();
                    }
                    // Results are collected only after the live detector window has closed; the
                    // loop checks every 50 ms.
                    while (live != null && live.IsShowing)
                        await System.Threading.Tasks.Task.Delay(50);
                    // When ReturnToAssembly reports false, the run ends as aborted, closes the
                    // stopper and returns null.
                    if (!FX64_BackgroundSimulation.ReturnToAssembly())
                    {
                        CloseCalculationStopper();
                        FX64_SimulationStatus.Show("Simulation Aborted");
                        return resultset;
                    }
                }
                else simulation();
                // A timed run reads the completed passes from the tracer, for example 12. A
                // single-pass run keeps 1, so DivideByPasses leaves the data unchanged.
                totalTimedPasses = timedRunSeconds > 0 ? FX64_Utility.RayTracer.CompletedPasses : 1.0;
                if (timedRunSeconds > 0) FX64_Utility.Log($"Timed simulation: {timedRunSeconds:0.#} s requested, ran {simulationTime.Elapsed.TotalSeconds:0.0} s, {totalTimedPasses:0.#} passes, " + (SimulationAborted() ? "ended by the abort window" : "ended by time"));
                LastGpuPasses = totalTimedPasses;
                // For a timed run, the total is the rays per pass times the passes, for example
                // 3,990,000 times 12 is 47,880,000. This figure replaces the configured ray count
                // in the summary.
                if (timedRunSeconds > 0)
                    totalTimedRays = (long)(FX64_Utility.RayTracer.TotalRaysInSimulation * totalTimedPasses);
                LastGpuRays = totalTimedRays;
                // Kept for the preview ray step, which needs the scene and kernel settings that
                // were actually traced.
                timingScene = scene_OCL;
                timingSettings = settings;
                LogStage($"RayTracer.Simulate (GPU dispatch+readback) done, passes: {totalTimedPasses:0.###}");
                if (haveRays != null)
                    haveRays.EndCollectingRays();
                // The stopper's state decides the outcome. If it is still running, it is killed
                // and waited for, except in a serial run, which keeps it for the next step. If it
                // exited after a timed run with passes, that is a normal end. If it exited in any
                // other case, the user cancelled, and the run returns null without results.
                if (CalculationStopper != null)
                {
                    if (CalculationStopper.HasExited == false)
                    {
                        if (!bSerialSim)
                        {
                            CalculationStopper.Kill();
                            CalculationStopper.WaitForExit();
                            CalculationStopper = null;
                        }
                    }
                    else if (timedRunSeconds > 0 && totalTimedPasses > 0)
                    {
                        // A timed run ends the watchdog itself - that is not a cancel
                        CalculationStopper = null;
                    }
                    else
                    {
                        FX64_SimulationStatus.Show("Simulation Aborted");
                        return resultset;
                    }
                }

                resultset = new List<BitmapAndId>();
                List<KeyValuePair<ComponentOccurrence, long>> gpuDetectorHits = new List<KeyValuePair<ComponentOccurrence, long>>();
                var gpuDetectorResults = new List<KeyValuePair<ComponentOccurrence, RayTracerOpenCL.DetectorData>>();
                // Each detector that still exists yields a picture, a saved data file with its
                // view orientation, an entry in LastGpuDetectorData, and its summed hit count.
                foreach (var detIdPair in DetectorIdTable)
                {
                    // a detector could already be deleted at this point
                    if (GetFaceOcc(detIdPair.faceID) == null)
                    {
                        // GetFaceOcc has already shown its "Face Not Found" box by the time this
                        // skip is logged.
                        FX64_Utility.Log("Detector of face " + detIdPair.faceID + " is no longer in the assembly, its result is skipped");
                        continue;
                    }
                    RayTracerOpenCL.DetectorData data = FX64_Utility.RayTracer.GetDetectorData((int)detIdPair.objectID);
                    // Averages the accumulated data over the passes; with 1 pass the data is
                    // unchanged.
                    data.DivideByPasses(totalTimedPasses);
                    BitmapAndId image = new BitmapAndId();
                    image.bmp = PictureOf(data);
                    image.Id = detIdPair.faceID;
                    resultset.Add(image);
                    var occ = GetFaceOcc(detIdPair.faceID);
                    // When rays were saved, filterPath is the timestamp of the ray storage, so the
                    // detector data and the rays share that name.
                    var detectorPath = FX64_Utility.CreateDetectorPath(occ, true, filterPath);
                    frmDetectorOCL.SaveDetectorData(data, detectorPath);
                    // The view belongs to the image - stored where the detector data lives
                    if (FX64_DetectorOrientation.TryCompute(timingScene, (int)detIdPair.objectID, out int viewDegrees, out bool viewMirrored))
                        FX64_DetectorOrientation.Save(detectorPath, viewDegrees, viewMirrored);
                    // The detector data is kept per detector so reopening the window can show polarization again
                    var polKey = occ?.Name ?? detIdPair.faceID;
                    // Keyed by occurrence name, falling back to the face id. A later run
                    // overwrites the same key.
                    LastGpuDetectorData[polKey] = data;
                    if (occ != null)
                    {
                        // Sum over every pixel of the hit matrix, truncated to a whole number.
                        gpuDetectorHits.Add(new KeyValuePair<ComponentOccurrence, long>(occ, (long)data.Hits.Cast<double>().Sum()));
                        gpuDetectorResults.Add(new KeyValuePair<ComponentOccurrence, RayTracerOpenCL.DetectorData>(occ, data));
                    }
                }
                FX64_Detectors.StorePolarization(gpuDetectorResults);
                FX64_Detectors.ShowHits(gpuDetectorHits);
            }
            try
            {
                // With the display skipped, the pictures are returned to the caller without being
                // disposed.
                if (bSkipDetectorDisplay == false)
                {
                    FX64_SimulationStatus.Show("Update Detectors");
                    ShowBitmaps(resultset);
                    long raycount = 0;
                    // A timed run reports its real ray total. Otherwise the ray counts configured
                    // on the light sources of the exported assembly are summed.
                    if (totalTimedRays > 0)
                    {
                        raycount = totalTimedRays;
                    }
                    else
                    {
                        GetTotalRaycount(scene_IGD, ref raycount);
                    }
                    string rayText = "";
                    // Above 1000 rays, scientific notation is used; for example, 4000000 becomes
                    // 4E+06 and 1234567 becomes 1.23E+06.
                    if (raycount > 1000)
                    {
                        rayText = String.Format("{0:0.##E+00}", raycount);
                    }
                    else
                    {
                        rayText = raycount.ToString().Trim();
                    }
                    StringBuilder summaryBuilder = new StringBuilder();
                    summaryBuilder.Append("raycount: ");
                    summaryBuilder.Append(rayText);
                    summaryBuilder.Append(" elapsed time: ");
                    // Elapsed time is measured from the start of Calculate, so export and
                    // translation are included. It is rounded to milliseconds.
                    summaryBuilder.Append((Math.Round((TimeSpan.FromTicks(System.DateTime.Now.Ticks - initTime).TotalSeconds), 3)).ToString() + " s");
                    // The pass count is added only when it differs from 1, for example " passes:
                    // 12".
                    if (totalTimedPasses != 1)
                        summaryBuilder.Append(" passes: " + totalTimedPasses.ToString("0.#"));
                    FX64_SimulationStatus.Summary(summaryBuilder.ToString());
                    for (int i = 0; i < resultset.Count; i++)
                    {
                        // ShowBitmaps has already written the pictures into the Inventor sketches,
                        // so they are disposed here and the caller receives null.
                        resultset[i].bmp.Dispose();
                    }
                    resultset = null;
                    // update the detector data window when opened
                    var detectorForm = Application.OpenForms.OfType<frmDetectorOCL>().FirstOrDefault();
                    if (detectorForm != null)
                    {
                        RayTracerOpenCL.DetectorData data = null;
                        if (detectorForm.cadObject != null && detectorForm.cadObject is ComponentOccurrence)
                        {
                            // Loads the latest saved result of the detector, the same one its view
                            // orientation is read from.
                            data = frmDetectorOCL.LoadDetectorData(FX64_Detectors.FindLatestResult(detectorForm.cadObject as ComponentOccurrence, out _), true, true);
                            bool autoViewKnown = FX64_DetectorOrientation.TryLoad(FX64_Detectors.FindLatestResult(detectorForm.cadObject as ComponentOccurrence, out _), out int autoViewDegrees, out bool autoViewMirrored);
                            detectorForm.SetAutoView(autoViewKnown, autoViewDegrees, autoViewMirrored);
                        }
                        if (data != null)
                        {
                            detectorForm.UpdateDetector(data);
                            detectorForm.Invalidate();
                        }
                        else
                            detectorForm.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Display errors are only logged, so the preview rays and debug windows below
                // still run.
                FX64_Utility.LogException(ex);
            }
            // Preview rays drawn as Inventor sketches
            if (!bSerialSim && !bSkipDetectorDisplay && !useRemote && haveRays == null && timingScene != null)
            {
                // Runs only after a finished local, interactive, non-serial simulation without
                // stored rays. It reuses the traced scene and kernel settings, which
                // ShowPreviewRays then changes.
                ShowPreviewRays(timingScene, scene_IGD, timingSettings, FX64_Utility.LambdaSpectApplication.SimulationSettings?.PreviewRayCount ?? 0);
                FX64_SimulationStatus.Report(FX64_SimulationStatus.Note);
            }
            // With OCL debug on and rays stored, the rays in the SQLite file of this run are drawn
            // into Inventor as debug sketches.
            if ((FX64_Utility.LambdaSpectApplication.SimulationSettings.OclDebug) && (haveRays != null))
            {
                var raysSqliteFile = string.Format(@"{0}\rays.sqlite", rayStoragePath);
                long Id = -1;
                var RayDataWindow = new frmRayData(raysSqliteFile, FX64_Utility.InvApp, ((int)FX64_Utility.BackColorStyle == 0 ? FX64_Utility.DarkBackground.ToArgb() : FX64_Utility.LightBackground.ToArgb()), FX64_Utility.ForeColor.ToArgb(), FX64_Utility.Language, FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent, Id);
                UiTranslator.Attach(RayDataWindow);
                RayDataWindow.CreateInventorDebugRays();
                FX64_Utility.InvApp.ActiveView.Update();
            }
            return resultset;
        }
        #endregion INTERNAL METHODS



        #region PRIVATE METHODS

        /// <summary>
        /// Sends the translated scene as XML bytes in an HTTP POST and parses the binary reply into
        /// one DetectorData per detector index. The URL, the API key and the TLS thumbprint each
        /// take an environment variable over the setting. On a missing URL, a transport error, a
        /// non-success status or a malformed reply, it shows a message and returns false, leaving
        /// resultSet as the empty list created at the start.
        /// </summary>
        private bool RunCalculationRemote(RayTracerOpenCL.SceneDefinition_OpenCL scene_OCL, out List<BitmapAndId> resultSet)
        {
            resultSet = new List<BitmapAndId>();

            // get data from general settings
            var url = FX64_Utility.LambdaSpectApplication.GeneralSettings.RemoteServerUrl;
            var serverUrl = System.Environment.GetEnvironmentVariable("LAMBDASPECT_REMOTE_SERVER_URL");
            if (!string.IsNullOrEmpty(serverUrl))
                url = serverUrl;
            if (string.IsNullOrWhiteSpace(url))
            {
                MessageBox.Show(Lang.Tr("Remote simulation is enabled but no Server URL is configured. Set one in General Settings."), "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            var apiKey = System.Environment.GetEnvironmentVariable("LAMBDASPECT_REMOTE_API_KEY");
            if (string.IsNullOrEmpty(apiKey))
                apiKey = FX64_Utility.LambdaSpectApplication.GeneralSettings.RemoteApiKey;

            // optional TLS certificate pinning: the server's SHA256 thumbprint
            var tlsThumbprint = System.Environment.GetEnvironmentVariable("LAMBDASPECT_REMOTE_TLS_THUMBPRINT");
            if (string.IsNullOrEmpty(tlsThumbprint))
                tlsThumbprint = FX64_Utility.LambdaSpectApplication.GeneralSettings.RemoteTlsThumbprint;

            FX64_SimulationStatus.Show("Sending Scene to Remote Server");

            // the scene is sent as the regular XML file
            var tempSceneFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "remote_scene_" + Guid.NewGuid().ToString() + ".xml");
            byte[] sceneBytes;
            try
            {
                RayTracerOpenCL.XML.writeXML(scene_OCL, tempSceneFile);
                sceneBytes = System.IO.File.ReadAllBytes(tempSceneFile);
            }
            finally
            {
                if (System.IO.File.Exists(tempSceneFile)) System.IO.File.Delete(tempSceneFile);
            }

            var handler = new System.Net.Http.HttpClientHandler();
            if (!string.IsNullOrWhiteSpace(tlsThumbprint))
            {
                // certificate pinning; thumbprint = SHA256 of the server certificate
                var pinnedThumbprint = tlsThumbprint;
                // With a thumbprint set, this callback alone decides. A certificate whose SHA-256
                // hash hex string matches, ignoring case, is accepted even if chain validation
                // reported errors; any other certificate is rejected.
                handler.ServerCertificateCustomValidationCallback = (msg, cert, chain, errors) =>
                    cert != null && string.Equals(cert.GetCertHashString(System.Security.Cryptography.HashAlgorithmName.SHA256), pinnedThumbprint, StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                // without a pinned thumbprint the server certificate goes through the normal validation
                FX64_Utility.Log("No Remote TLS Thumbprint configured - the remote server's TLS certificate is validated by the system.");
            }

            byte[] resultBytes;
            try
            {
                var httpClient = new System.Net.Http.HttpClient(handler);
                // The POST and the body read are waited on synchronously, so this thread blocks
                // for up to fifteen minutes.
                httpClient.Timeout = TimeSpan.FromMinutes(15);
                using (var client = httpClient)
                {
                    if (!string.IsNullOrWhiteSpace(apiKey))
                    {
                        // The header is added only when a key is configured.
                        client.DefaultRequestHeaders.Add("X-API-Key", apiKey);
                    }

                    var content = new System.Net.Http.ByteArrayContent(sceneBytes);

                    var response = client.PostAsync(url, content).GetAwaiter().GetResult();
                    // The body is read before the status check, so the text of an error reply can
                    // be shown to the user.
                    resultBytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();

                    if (!response.IsSuccessStatusCode)
                    {
                        var errorText = System.Text.Encoding.UTF8.GetString(resultBytes);
                        MessageBox.Show(Lang.Tr("Remote simulation server returned an error (") + (int)response.StatusCode + "):" + System.Environment.NewLine + System.Environment.NewLine + errorText, "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FX64_Utility.Log("Remote simulation FAILED: " + (int)response.StatusCode + " " + errorText);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Lang.Tr("Could not reach the remote simulation server:") + System.Environment.NewLine + System.Environment.NewLine + ex.Message, "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                FX64_Utility.Log("Remote simulation request FAILED: " + ex.ToString());
                return false;
            }

            FX64_SimulationStatus.Show("Processing Remote Results");

            // The result is a binary blob: detector count, then per detector size, flags, hit and power matrices
            RayTracerOpenCL.DetectorData[] detectorDataSet;
            try
            {
                using (var ms = new System.IO.MemoryStream(resultBytes))
                using (var reader = new System.IO.BinaryReader(ms))
                {
                    // Reply layout, little-endian as BinaryReader reads it: an Int32 detector
                    // count; then, for each detector, an Int32 width, an Int32 height, a hits flag
                    // byte and a power flag byte; then width times height Single values for each
                    // flagged matrix. The hits matrix comes first, and the y index runs fastest.
                    int detectorCount = reader.ReadInt32();
                    // every detector entry holds at least its two sizes and two flags
                    if (detectorCount < 0 || detectorCount > (ms.Length - ms.Position) / 10)
                        throw new System.IO.InvalidDataException("Invalid detector count: " + detectorCount);
                    // The check above needs at least 10 bytes per entry, two Int32 sizes and two
                    // flag bytes. For example, 1000 remaining bytes allow at most 100 detectors,
                    // and a larger count is rejected before any array is allocated.
                    detectorDataSet = new RayTracerOpenCL.DetectorData[detectorCount];
                    for (int d = 0; d < detectorCount; d++)
                    {
                        int sx = reader.ReadInt32();
                        int sy = reader.ReadInt32();
                        bool hasHits = reader.ReadByte() == 1;
                        bool hasPower = reader.ReadByte() == 1;

                        if (sx < 0 || sy < 0)
                            throw new System.IO.InvalidDataException("Invalid detector size: " + sx + " x " + sy);
                        // the announced matrices must be contained in the response
                        long matrixBytes = (long)sx * sy * sizeof(float) * ((hasHits ? 1 : 0) + (hasPower ? 1 : 0));
                        if (matrixBytes > ms.Length - ms.Position)
                            throw new System.IO.InvalidDataException("Detector data of size " + sx + " x " + sy + " exceeds the response length");

                        // Both matrices are allocated even when a flag is off; a matrix that is
                        // absent stays all zeros.
                        var hitMatrix = new double[sx, sy];
                        var powerMatrix = new double[sx, sy];
                        if (hasHits)
                            for (int x = 0; x < sx; x++)
                                for (int y = 0; y < sy; y++)
                                    hitMatrix[x, y] = reader.ReadSingle();
                        if (hasPower)
                            for (int x = 0; x < sx; x++)
                                for (int y = 0; y < sy; y++)
                                    powerMatrix[x, y] = reader.ReadSingle();

                        // The maxima start at 0, so an all-zero or absent matrix keeps 0, and
                        // BuildDetectorBitmap then scales by 1 instead.
                        double maxHit = 0.0;
                        double maxPower = 0.0;
                        for (int x = 0; x < sx; x++)
                            for (int y = 0; y < sy; y++)
                            {
                                if (hitMatrix[x, y] > maxHit) maxHit = hitMatrix[x, y];
                                if (powerMatrix[x, y] > maxPower) maxPower = powerMatrix[x, y];
                            }

                        // Three pictures are built from the reply: a heat map of power, a gray
                        // image of power and a gray image of hits.
                        var powerHeatImage = BuildDetectorBitmap(powerMatrix, sx, sy, maxPower, heatColor: true);
                        var powerGrayImage = BuildDetectorBitmap(powerMatrix, sx, sy, maxPower, heatColor: false);
                        var hitGrayImage = BuildDetectorBitmap(hitMatrix, sx, sy, maxHit, heatColor: false);

                        detectorDataSet[d] = new RayTracerOpenCL.DetectorData(sx, sy, 0, 0,
                            powerMatrix, hitMatrix, hitMatrix,
                            powerHeatImage, powerGrayImage, hitGrayImage,
                            maxHit, maxPower, maxPower);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Lang.Tr("Could not parse the remote server's response:") + System.Environment.NewLine + System.Environment.NewLine + ex.Message, "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                FX64_Utility.Log("Remote simulation response parse FAILED: " + ex.ToString());
                return false;
            }

            // per detector data folder
            var detectorDataPath = FX64_Utility.CreateTimeStampString();

            // hits of the detectors
            var remoteDetectorResults = new List<KeyValuePair<ComponentOccurrence, long>>();
            foreach (var detectorIdPair in DetectorIdTable)
            {
                // A detector's objectID is its index in the reply. An id outside the array is
                // logged and skipped.
                int detIdx = (int)detectorIdPair.objectID;
                if (detIdx < 0 || detIdx >= detectorDataSet.Length)
                {
                    FX64_Utility.Log("Remote simulation: no data for detector objectID " + detIdx + " - skipping.");
                    continue;
                }
                var data = detectorDataSet[detIdx];

                var image = new BitmapAndId();
                image.bmp = PictureOf(data);
                image.Id = detectorIdPair.faceID;
                resultSet.Add(image);

                var occ = GetFaceOcc(detectorIdPair.faceID);
                var detectorPath = FX64_Utility.CreateDetectorPath(occ, true, detectorDataPath);
                frmDetectorOCL.SaveDetectorData(data, detectorPath);
                // keep the data available per detector - the same as for a local run
                var polKey = occ?.Name ?? detectorIdPair.faceID;
                LastGpuDetectorData[polKey] = data;

                if (occ != null)
                    remoteDetectorResults.Add(new KeyValuePair<ComponentOccurrence, long>(occ, (long)data.Hits.Cast<double>().Sum()));
            }

            FX64_Detectors.ShowHits(remoteDetectorResults);
            return true;
        }

        /// <summary>
        /// Maps a value matrix indexed [x, y] to a 24-bit picture. Each value is divided by
        /// maxValue, clamped to 0..1, and drawn either as a heat colour or as a gray level. For
        /// example, a value of 30 with a maximum of 120 gives t = 0.25 and gray 64. A width or
        /// height of 0 still yields a 1 x 1 black picture, because the loops then write nothing.
        /// </summary>
        private static System.Drawing.Bitmap BuildDetectorBitmap(double[,] data, int width, int height, double maxValue, bool heatColor)
        {
            // Guards the division. When the maximum is 0 or less, for example with all-zero data,
            // every pixel maps to 0 or less and is clamped to black.
            if (maxValue <= 0.0) maxValue = 1.0;
            var bitmap = new System.Drawing.Bitmap(Math.Max(1, width), Math.Max(1, height), PixelFormat.Format24bppRgb);
            var rect = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData bmpData = bitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, bitmap.PixelFormat);
            try
            {
                // Rows are Stride bytes apart, and a row can be longer than width*3 because of
                // padding. The buffer covers the whole locked area, and the padding bytes stay 0.
                int stride = bmpData.Stride;
                var rgbValues = new byte[stride * bitmap.Height];

                for (int y = 0; y < height; y++)
                {
                    int rowStart = y * stride;
                    for (int x = 0; x < width; x++)
                    {
                        double t = Math.Max(0.0, Math.Min(1.0, data[x, y] / maxValue));
                        byte b, g, r;
                        if (heatColor)
                            HeatColorBytes(t, out r, out g, out b);
                        else
                        {
                            byte v = (byte)Math.Round(t * 255.0);
                            r = g = b = v;
                        }
                        // Format24bppRgb stores each pixel in blue, green, red byte order, hence
                        // the reversed writes.
                        int idx = rowStart + x * 3;
                        rgbValues[idx + 0] = b;
                        rgbValues[idx + 1] = g;
                        rgbValues[idx + 2] = r;
                    }
                }

                System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, bmpData.Scan0, rgbValues.Length);
            }
            finally
            {
                // Unlocked in the finally, so the bitmap stays usable even if the copy throws.
                bitmap.UnlockBits(bmpData);
            }
            return bitmap;
        }

        /// <summary>
        /// Four linear segments run from blue through cyan, green and yellow to red. t = 0 gives
        /// (0, 0, 255), 0.25 cyan, 0.5 green, 0.75 yellow and 1 red. For example, t = 0.6 falls in
        /// the third segment: red is (0.6 - 0.5) / 0.25 = 0.4, giving (102, 255, 0). Callers pass t
        /// already clamped to 0..1.
        /// </summary>
        private static void HeatColorBytes(double t, out byte r, out byte g, out byte b)
        {
            double rD, gD, bD;
            if (t < 0.25) { rD = 0.0; gD = t / 0.25; bD = 1.0; }
            else if (t < 0.50) { rD = 0.0; gD = 1.0; bD = 1.0 - (t - 0.25) / 0.25; }
            else if (t < 0.75) { rD = (t - 0.50) / 0.25; gD = 1.0; bD = 0.0; }
            else { rD = 1.0; gD = 1.0 - (t - 0.75) / 0.25; bD = 0.0; }
            r = (byte)Math.Round(rD * 255.0);
            g = (byte)Math.Round(gD * 255.0);
            b = (byte)Math.Round(bD * 255.0);
        }

        /// <summary>
        /// Asks, in German or English by the UI language, whether to turn on the polynomial solver
        /// when RequiresPoly finds a revolution or extrusion feature or a B-spline face. Yes sets
        /// BLoadPolynomialSolver, which Calculate reads to choose the full kernel configuration.
        /// </summary>
        [Obsolete]
        void CheckForPolynomial(ref GeometryDefinitions.Assembly scene_IGD)
        {
            string userQuestion1 = "The current scene (assembly) contains elements that require the 'polynomial solver' kernel to simulate properly. You specified in the General Settings that the kernel should not be loaded. Do you want to change the setting and load the polynomial solver?" + System.Environment.NewLine + System.Environment.NewLine + "Note: if you don't load the kernel, the program will translate the dependent features as polygon approximations instead";
            if (FX64_Utility.Language == "Deutsch") userQuestion1 = "Die momentan geladene Szene (Baugruppe) enthält Elemente die zur korrekten Simulation den 'polynomial solver' OpenCL Kernel benötigen. Sie haben in den Einstellungen angegeben dass der Kernel nicht automatisch geladen werden soll. Soll das Programm diese Einstellung ändern und den Kernel laden?" + System.Environment.NewLine + System.Environment.NewLine + "Hinweis: Wenn Sie den Kernel nicht laden wird das Programm die davon abhängigen Geometrien stattdessen als Polygonmodelle näherungsweise übersetzen";
            if (RequiresPoly(scene_IGD) && (MessageBox.Show(userQuestion1, Lang.Tr("FX64 LambdaSpect OpenCL Kernel"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                FX64_Utility.LambdaSpectApplication.GeneralSettings.BLoadPolynomialSolver = true;
            }
        }

        /// <summary>
        /// Depth-first search over parts, then sub-assemblies. It returns at the first revolution
        /// or extrusion feature or B-spline face.
        /// </summary>
        [Obsolete]
        bool RequiresPoly(GeometryDefinitions.Assembly scene_IGD)
        {
            foreach (GeometryDefinitions.Part part in scene_IGD.Parts)
            {
                foreach (GeometryDefinitions.Feature feature in part.Features)
                {
                    if ((feature.FeatureType == GeometryDefinitions.Geometry.FeatureTypesEnum.Revolution) ||
                    (feature.FeatureType == GeometryDefinitions.Geometry.FeatureTypesEnum.Extrusion))
                        return true;
                }
                foreach (GeometryDefinitions.Face face in part.Faces)
                {
                    if (face.Geometry.GeometryType == GeometryDefinitions.Geometry.FaceTypesEnum.BSpline)
                        return true;
                }
            }
            foreach (GeometryDefinitions.Assembly subAssembly in scene_IGD.SubAssemblies)
            {
                if (RequiresPoly(subAssembly))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For each triangle mesh object, adds the value stored first in its parameter block, which
        /// the code reads as the mesh's point count. For example, two meshes with 300 and 120 give
        /// 420. Other geometry types add nothing.
        /// </summary>
        int GetPolygonCount(ref RayTracerOpenCL.SceneDefinition_OpenCL scene_OCL)
        {
            int PwdCount = 0;
            for (int pObjectsCount = 0; pObjectsCount < scene_OCL.pObjects.Count; pObjectsCount++)
            {
                if (scene_OCL.pObjects[pObjectsCount].surfaceGeometry.geometry.type == RayTracerOpenCL.oclGeometryType.TRI_MESH)
                {
                    int geoParametersIndex = 0;
                    geoParametersIndex = scene_OCL.pObjects[pObjectsCount].surfaceGeometry.geometry.geoParametersIndex;
                    int geoParametersNumberOfPoints = 0;
                    geoParametersNumberOfPoints = (int)scene_OCL.parameters[geoParametersIndex];
                    PwdCount += geoParametersNumberOfPoints;
                }
            }
            return PwdCount;
        }

        /// <summary>
        /// Reports the scene's object count and the length of its flat parameter list.
        /// </summary>
        void GetObjectCount(ref RayTracerOpenCL.SceneDefinition_OpenCL scene_OCL, out int pObjects, out int geoParameters)
        {
            pObjects = scene_OCL.pObjects.Count;
            geoParameters = scene_OCL.parameters.Count;
        }

        /// <summary>
        /// Turns the picture of the "ImageLightsource" sketch into CPU rays of 8 doubles each. Each
        /// pixel's colour becomes a spectrum, and each wavelength in it emits one ray from the
        /// pixel's position along the face normal. The buffer allows 10 wavelengths per pixel; for
        /// example, a 20 x 10 picture gets 20 * 10 * 10 * 8 = 16000 doubles. Slots that are not
        /// written stay 0.
        /// </summary>
        void CreateRaysFromImage(Inventor.FaceProxy faceProxy, out Double[] data)
        {
            System.Drawing.Bitmap sourceImage = (System.Drawing.Bitmap)System.Drawing.Image.FromFile((faceProxy.ContainingOccurrence.Definition as PartComponentDefinition).Sketches["ImageLightsource"].SketchImages[(object)1].ReferencedFileDescriptor.FileDescriptor.FullFileName);
            Double[] LeftRightStep;
            Double[] TopDownStep;
            double[] Origin;
            double[] Normal;
            // Origin is the top-left corner of the face, and both step vectors are one pixel long.
            GetLocalCoordinates(ref faceProxy, ref sourceImage, out Origin, out Normal, out TopDownStep, out LeftRightStep);
            data = new Double[sourceImage.Width * sourceImage.Height * 10 * 8];
            double[] position = new Double[3];
            double LeftRightStepVectorLength = FX64_Math.GetVectorLength(LeftRightStep);
            double TopDownStepVectorLength = FX64_Math.GetVectorLength(TopDownStep);
            int index = 0;
            double wattSum = 0;
            // for every pixel
            for (int pixelIndex = 0; pixelIndex < sourceImage.Width; pixelIndex++)
                for (int pixelIndex2 = 0; pixelIndex2 < sourceImage.Height; pixelIndex2++)
                {
                    // calculate the color value
                    FX64_Spectrum spectrum = FX64_SpectralColor.GetSpectrumFromColor(sourceImage.GetPixel(pixelIndex, pixelIndex2), false);
                    // calculate position and direction
                    position = FX64_Math.TranslatePoint(Origin, FX64_Math.SetVectorLength(TopDownStep, (TopDownStepVectorLength * pixelIndex2)));
                    // Pixel (column, row) sits at Origin plus row steps down plus column steps
                    // right. For example, with a 0.25 mm step, pixel (4, 2) lies 1 mm right and
                    // 0.5 mm down from Origin.
                    position = FX64_Math.TranslatePoint(position, FX64_Math.SetVectorLength(LeftRightStep, (LeftRightStepVectorLength * pixelIndex)));
                    foreach (var wave in spectrum.Waves)
                    {
                        data[index++] = position[0];
                        data[index++] = position[1];
                        data[index++] = position[2];
                        data[index++] = Normal[0];
                        data[index++] = Normal[1];
                        data[index++] = Normal[2];
                        wattSum += wave.Intensity;
                        data[index++] = wave.Intensity;
                        // The wave id slot holds GetImageSourceID of the wavelength, or -1 for a
                        // wavelength outside its table.
                        data[index++] = GetImageSourceID(wave.Length);
                    }
                }

            // Rescales every flux so the fluxes sum to the occurrence's FX64_LightSource_Intensity
            // attribute, or 100 when the attribute is absent. For example, a sum of 50 and an
            // attribute of 100 doubles every flux.
            var powerRelation = ralneDex.Extensions.GetAttribute<double>(faceProxy.ContainingOccurrence, "FX64_LightSource_Intensity", 100) / wattSum;
            // Starting at 6 and stepping by 8 visits exactly the flux slot of each ray. Unused
            // slots are zero and stay zero.
            for (int iCount = 6; iCount < data.Length; iCount += 8)
            {
                data[iCount] *= powerRelation;
            }
        }

        /// <summary>
        /// Matches ten wavelengths from 380 to 720 exactly to the ids 1 to 10 in ascending order.
        /// Any other value, even one off by a fraction, returns -1.
        /// </summary>
        double GetImageSourceID(double wavelength)
        {
            if (wavelength == 380)
                return 1;
            else if (wavelength == 420)
                return 2;
            else if (wavelength == 455)
                return 3;
            else if (wavelength == 495)
                return 4;
            else if (wavelength == 530)
                return 5;
            else if (wavelength == 570)
                return 6;
            else if (wavelength == 605)
                return 7;
            else if (wavelength == 645)
                return 8;
            else if (wavelength == 680)
                return 9;
            else if (wavelength == 720)
                return 10;
            return -1;
        }

        /// <summary>
        /// Finds the face's top-left corner, its normal, and two step vectors of one pixel length
        /// pointing down and right. CreateRaysFromImage uses them to place each pixel on the face.
        /// </summary>
        static void GetLocalCoordinates(ref FaceProxy lightSourceFace, ref System.Drawing.Bitmap sourceImage, out double[] Origin, out double[] Normal, out double[] TopDownStep, out double[] LeftRightStep)
        {
            var PointOnFace = new double[3];
            Normal = new double[3];
            lightSourceFace.PointOnFace.GetPointData(ref PointOnFace);
            lightSourceFace.Evaluator.GetNormalAtPoint(ref PointOnFace, ref Normal);
            Box2d paramRect = lightSourceFace.Evaluator.ParamRangeRect;
            // Before the corners are evaluated, the parameter rectangle is shrunk on every side by
            // one hundredth of its width and height divided by InventorScaling.
            var paramWidth = (paramRect.MaxPoint.X - paramRect.MinPoint.X) / FX64_Utility.InventorScaling;
            var paramHeight = (paramRect.MaxPoint.Y - paramRect.MinPoint.Y) / FX64_Utility.InventorScaling;
            var minPoint = new double[] { paramRect.MinPoint.X + paramWidth / 100, paramRect.MinPoint.Y + paramHeight / 100 };
            var maxPoint = new double[] { paramRect.MaxPoint.X - paramWidth / 100, paramRect.MaxPoint.Y - paramHeight / 100 };
            paramRect.PutBoxData(ref minPoint, ref maxPoint);
            var points = new double[9];
            // Evaluates three parameter points in one call: top-left (minX, maxY), bottom-left
            // (minX, minY) and top-right (maxX, maxY). GetPointAtParam writes their model
            // coordinates into points as three xyz triples.
            var paramTopLeft = new double[] { paramRect.MinPoint.X, paramRect.MaxPoint.Y, paramRect.MinPoint.X, paramRect.MinPoint.Y, paramRect.MaxPoint.X, paramRect.MaxPoint.Y };
            lightSourceFace.Evaluator.GetPointAtParam(ref paramTopLeft, ref points);
            Origin = new double[] { points[0], points[1], points[2] };
            TopDownStep = FX64_Math.VectorTo(Origin, new double[] { points[3], points[4], points[5] });
            LeftRightStep = FX64_Math.VectorTo(Origin, new double[] { points[6], points[7], points[8] });
            // get the source face dimensions in mm
            var faceWidthmm = FX64_Math.GetVectorLength(LeftRightStep); //in mm - divide by pixels width to get a step
            var faceHeightmm = FX64_Math.GetVectorLength(TopDownStep);	//in mm - divide by pixels height to get a step
            // The smaller pixel size wins, so the whole picture fits in both directions. For
            // example, a 100 x 50 face with a 200 x 200 picture gives 0.5 and 0.25, so 0.25 is
            // used for both steps.
            var stepLengthmm = (faceWidthmm / sourceImage.Width < faceHeightmm / sourceImage.Height) ? (faceWidthmm / sourceImage.Width) : (faceHeightmm / sourceImage.Height);
            TopDownStep = FX64_Math.SetVectorLength(TopDownStep, stepLengthmm);
            LeftRightStep = FX64_Math.SetVectorLength(LeftRightStep, stepLengthmm);
        }

        /// <summary>
        /// Depth-first search over all parts and sub-assemblies that keeps the width and height of
        /// the detector with the largest pixel area. An equal area does not replace the earlier
        /// detector. Calculate starts largestSize at 0 x 0, so any detector with a positive area
        /// replaces it.
        /// </summary>
        void GetLargestImageDetector(GeometryDefinitions.Assembly scene_IGD, ref System.Drawing.Size largestSize)
        {
            foreach (GeometryDefinitions.Part part in scene_IGD.Parts)
            {
                foreach (GeometryDefinitions.Face face in part.Faces)
                {
                    if (face.OpticalProperties != null && face.OpticalProperties.Detector != null && (face.OpticalProperties.Detector.Height * face.OpticalProperties.Detector.Width) > (largestSize.Height * largestSize.Width))
                    {
                        largestSize.Height = face.OpticalProperties.Detector.Height;
                        largestSize.Width = face.OpticalProperties.Detector.Width;
                    }
                }
            }
            foreach (GeometryDefinitions.Assembly subAssembly in scene_IGD.SubAssemblies)
            {
                GetLargestImageDetector(subAssembly, ref largestSize);
            }
        }

        /// <summary>
        /// Returns true at the first detector face with a height or width of 0, searching the parts
        /// of each level before its sub-assemblies.
        /// </summary>
        bool ContainsSizeZeroDetector(GeometryDefinitions.Assembly scene_IGD)
        {
            foreach (GeometryDefinitions.Part part in scene_IGD.Parts)
            {
                foreach (GeometryDefinitions.Face face in part.Faces)
                {
                    if (face.OpticalProperties != null && face.OpticalProperties.Detector != null)
                    {
                        if (face.OpticalProperties.Detector.Height == 0 || face.OpticalProperties.Detector.Width == 0)
                        {
                            return true;
                        }
                    }
                }
            }
            foreach (GeometryDefinitions.Assembly subAssembly in scene_IGD.SubAssemblies)
            {
                if (ContainsSizeZeroDetector(subAssembly))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// returns true as soon as a bspline or torus surface, a bspline edge or a face with unsupported edge loops is found
        /// </summary>
        /// <param name="oAsm">assembly</param>
        /// <returns></returns>
        [Obsolete]
        static bool ContainsUnsupportedGeometry(AssemblyDocument oAsm)
        {
            var components = oAsm.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>().ToList();

            foreach (ComponentOccurrence occured in components)
            {
                foreach (Inventor.SurfaceBody body in occured.SurfaceBodies)
                {
                    foreach (Inventor.Face face in body.Faces)
                    {
                        if (face.Geometry is Inventor.BSplineSurface)
                        {
                            return true;
                        }
                        if (face.Geometry is Inventor.Torus)
                        {
                            return true;
                        }
                        foreach (Inventor.Edge edge in face.Edges)
                        {
                            if (edge.GeometryType == CurveTypeEnum.kBSplineCurve)
                            {
                                return true;
                            }
                        }
                        // Edge loop rules: more than two loops counts as unsupported. With exactly
                        // two loops, more than two edges is unsupported, and two edges are
                        // accepted only if both are circles. The edge collection is 1-based, so
                        // indices 1 and 2 are the two edges.
                        if (face.EdgeLoops.Count > 2)
                        {
                            return true;
                        }
                        else if (face.EdgeLoops.Count == 2)
                        {
                            if (face.Edges.Count > 2)
                            {
                                return true;
                            }
                            else if (face.Edges.Count == 2)
                            {
                                if (face.Edges[1].GeometryType != CurveTypeEnum.kCircleCurve || face.Edges[2].GeometryType != CurveTypeEnum.kCircleCurve)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The tracer calls this with (total, current). It returns at once when no stopper is
        /// running, and otherwise passes at most one report per ProgressIntervalMs unless current
        /// has reached total. The stopper receives "scale;value;text" with the progress in
        /// millionths; for example, 50 of 200 writes "1000000;250000;Simulate Rays".
        /// </summary>
        void DisplayProgress(long total, long current)
        {
            if (CalculationStopper == null || CalculationStopper.HasExited)
                return;
            var finished = current >= total;
            // Converts the high-resolution counter to milliseconds.
            var now = Stopwatch.GetTimestamp() * 1000 / Stopwatch.Frequency;
            if (!finished && (now - _lastProgressTick) < ProgressIntervalMs)
                return;
            _lastProgressTick = now;
            FX64_SimulationStatus.Progress(current, total);
            try
            {
                // progress is passed as a fraction of 1000000
                int fraction = total > 0 ? (int)Math.Min(1000000, 1000000 * current / total) : 0;
                CalculationStopper.StandardInput.WriteLine(1000000 + ";" + fraction + ";" + "Simulate Rays");
            }
            catch (System.IO.IOException ex) { FX64_Utility.LogException(ex); }
        }

        /// <summary>
        /// Chooses the picture by the plot type setting. Types 1 (lumen gray) and 2 (grayscale) get
        /// the detector overlay when one is set. Types 3 and 4 are the polarization degree and
        /// angle pictures, falling back to the colourful picture when those return null. Any other
        /// value gives the colourful picture without the overlay.
        /// </summary>
        private static System.Drawing.Bitmap PictureOf(RayTracerOpenCL.DetectorData data)
        {
            // overlay only the picture the detector window shows
            FX64_GeneralSettings generalSettings = FX64_Utility.LambdaSpectApplication.GeneralSettings;
            System.Drawing.Bitmap image;
            switch (generalSettings.PlotTypeSelected)
            {
                case 1: image = data.LumenGrayImage; break;
                case 2: image = data.GrayscaleImage; break;
                case 3: return RayTracerOpenCL.PolarizationImages.Degree(data) ?? data.ColorfulImage;
                case 4: return RayTracerOpenCL.PolarizationImages.Angle(data) ?? data.ColorfulImage;
                default: return data.ColorfulImage;
            }
            return generalSettings.DetectorOverlay != null ? FX64_Utility.OverlayImage(image, generalSettings.DetectorOverlay.GetBitmap(true)) : image;
        }

        /// <summary>
        /// Builds one live entry for each detector whose occurrence still exists, with its view
        /// orientation computed from the scene. The live object reads detector data from the tracer
        /// by id and passes results to ShowLiveDetectors at the given interval. A hidden "Detector"
        /// sketch without a picture decal is only logged, since its picture would not be visible.
        /// </summary>
        FX64_LiveDetectors CreateLiveDetectors(RayTracerOpenCL.SeriesRayTracer rayTracer, RayTracerOpenCL.SceneDefinition_OpenCL scene, double intervalSeconds)
        {
            var detectors = new List<FX64_LiveDetectors.Detector>();
            foreach (var detectorIdPair in DetectorIdTable)
            {
                var occurrence = GetFaceOcc(detectorIdPair.faceID);
                if (occurrence != null)
                {
                    var detector = new FX64_LiveDetectors.Detector { Id = (int)detectorIdPair.objectID, FaceId = detectorIdPair.faceID };
                    detector.ViewKnown = FX64_DetectorOrientation.TryCompute(scene, detector.Id, out detector.ViewDegrees, out detector.ViewMirrored);
                    detectors.Add(detector);
                    // Feedback channel is the Inventor image
                    var sketch = PictureSketch(occurrence);
                    if (sketch != null && sketch.Visible == false && ralneDex.Classes.FX64_PictureDecal.Exists(occurrence.Definition as PartComponentDefinition, sketch.Name) == false)
                        FX64_Utility.Log("Live detectors: the sketch 'Detector' of " + occurrence.Name + " is switched off, its picture is not visible");
                }
            }
            return new FX64_LiveDetectors(detectors, id => rayTracer.GetDetectorData(id), ShowLiveDetectors, intervalSeconds);
        }

        // reads the hit counts on the simulation thread and shows them on the user interface thread
        static void PostCurrentHits(RayTracerOpenCL.SeriesRayTracer rayTracer, List<KeyValuePair<int, ComponentOccurrence>> detectors, System.Windows.Threading.Dispatcher userInterface)
        {
            // The device read and the sums happen on the calling simulation thread, and only the
            // finished list goes to the dispatcher, so the UI thread never touches the tracer. The
            // posted action drops its update if the simulation has ended or the assembly is no
            // longer active when it runs.
            try
            {
                rayTracer.ReadDetectorDataFromDevice();
                var hits = detectors.Select(detector => (long)rayTracer.GetRawHitsData(detector.Key).Cast<double>().Sum()).ToList();
                userInterface.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                {
                    if (FX64_BackgroundSimulation.IsRunning == false || FX64_BackgroundSimulation.AssemblyIsActive() == false)
                        return;
                    FX64_Detectors.ShowHits(detectors.Select((detector, i) => new KeyValuePair<ComponentOccurrence, long>(detector.Value, hits[i])).ToList());
                }));
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Applies one live refresh on the UI thread: hit counts, polarization data, the sketch
        /// picture of each detector that has a "Detector" sketch, and any open detector window of
        /// the same occurrence. Each detector has its own try, so one failure does not stop the
        /// others. Nothing is shown while the simulated assembly is not active.
        /// </summary>
        static void ShowLiveDetectors(List<FX64_LiveDetectors.Result> results)
        {
            if (FX64_BackgroundSimulation.AssemblyIsActive() == false)
                return;
            var hits = new List<KeyValuePair<ComponentOccurrence, long>>();
            var powers = new List<KeyValuePair<ComponentOccurrence, RayTracerOpenCL.DetectorData>>();
            foreach (var result in results)
            {
                try
                {
                    var occurrence = GetFaceOcc(result.Detector.FaceId);
                    if (occurrence == null)
                        continue;
                    hits.Add(new KeyValuePair<ComponentOccurrence, long>(occurrence, result.Hits));
                    powers.Add(new KeyValuePair<ComponentOccurrence, RayTracerOpenCL.DetectorData>(occurrence, result.Data));
                    // Sketch image on detectors that have one
                    if (PictureSketch(occurrence) != null)
                    {
                        ShowBitmap(new BitmapAndId { Id = result.Detector.FaceId, bmp = PictureOf(result.Data) });
                    }
                    ShowInDetectorDialogs(occurrence, result);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
            FX64_Detectors.StorePolarization(powers);
            FX64_Detectors.ShowHits(hits);
            FX64_Utility.InvApp.ActiveView?.Update();
        }

        /// <summary>
        /// Returns null when the occurrence is not a part, or when its part has no planar sketch
        /// named "Detector".
        /// </summary>
        static PlanarSketch PictureSketch(Inventor.ComponentOccurrence occurrence)
        {
            var document = occurrence.Definition.Document as PartDocument;
            return document?.ComponentDefinition.Sketches.OfType<PlanarSketch>().FirstOrDefault(sketch => sketch.Name == "Detector");
        }

        /// <summary>
        /// Several detector windows may be open, so they are matched to the occurrence by its path.
        /// Once a window has taken this result, KeptByViewer is set, and later calls with the same
        /// result return at once.
        /// </summary>
        static void ShowInDetectorDialogs(ComponentOccurrence occurrence, FX64_LiveDetectors.Result result)
        {
            if (result.KeptByViewer)
                return;
            // Only the open dialog of this occurrence - the first candidate may belong to another detector
            var key = FX64_Detectors.PathOf(occurrence);
            foreach (var detectorWindow in Application.OpenForms.OfType<frmDetectorOCL>().ToList())
            {
                var candidate = detectorWindow.cadObject as ComponentOccurrence;
                if (candidate == null || FX64_Detectors.PathOf(candidate) != key)
                    continue;
                result.KeptByViewer = true;
                detectorWindow.SetAutoView(result.Detector.ViewKnown, result.Detector.ViewDegrees, result.Detector.ViewMirrored);
                detectorWindow.UpdateDetector(result.Data);
                detectorWindow.Invalidate();
            }
        }

        /// <summary>
        /// kills the CalculationStopper process if it is still running
        /// </summary>
        void CloseCalculationStopper()
        {
            try
            {
                if (CalculationStopper != null && !CalculationStopper.HasExited)
                {
                    CalculationStopper.Kill();
                    // Waited for, so its window is gone before the next cursor change asks for the pointer.
                    CalculationStopper.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
            // Cleared even when the kill failed, so later checks treat the stopper as gone.
            CalculationStopper = null;
        }

        /// <summary>
        /// Foreground counterpart of PostCurrentHits. It reads device data and shows the summed hit
        /// counts directly on the simulating thread; errors are logged and the run continues.
        /// </summary>
        static void ShowCurrentHits(List<KeyValuePair<int, ComponentOccurrence>> detectors)
        {
            try
            {
                FX64_Utility.RayTracer.ReadDetectorDataFromDevice();
                FX64_Detectors.ShowHits(detectors.Select(detector => new KeyValuePair<ComponentOccurrence, long>(detector.Value, (long)FX64_Utility.RayTracer.GetRawHitsData(detector.Key).Cast<double>().Sum())).ToList());
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Polled by the tracer. A cancel request from the background runner, or any exit of the
        /// stopper process, ends the simulation. With no stopper, only the cancel request counts.
        /// </summary>
        bool SimulationAborted()
        {
            if (FX64_BackgroundSimulation.CancelRequested)
            {
                return true;
            }

            // the calculation stopper runs as a separate process
            if (CalculationStopper != null && CalculationStopper.HasExited == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Switches each grid, circle grid and ellipse grid light to its random variant, so
        /// repeated passes sample different positions. Other position types are skipped and not
        /// written back.
        /// </summary>
        static void UseJitteredLightGrids(RayTracerOpenCL.SceneDefinition_OpenCL scene)
        {
            for (int index = 0; index < scene.lights.Count; index++)
            {
                var light = scene.lights[index];
                switch (light.posType)
                {
                    case RayTracerOpenCL.oclLightPositionType.GRID: light.posType = RayTracerOpenCL.oclLightPositionType.GRIDRANDOM; break;
                    case RayTracerOpenCL.oclLightPositionType.CIRCLEGRID: light.posType = RayTracerOpenCL.oclLightPositionType.CIRCLEGRIDRANDOM; break;
                    case RayTracerOpenCL.oclLightPositionType.ELLIPSEGRID: light.posType = RayTracerOpenCL.oclLightPositionType.ELLIPSEGRIDRANDOM; break;
                    default: continue;
                }
                scene.lights[index] = light;
            }
        }

        /// <summary>
        /// Runs one extra single-pass simulation after the main run and records every ray path into
        /// a temporary SQLite file. frmRayData then draws a selection of those paths as Inventor
        /// sketches. PreviewAxisRays picks rays from the middle of a light face first, and the rest
        /// of the requested count comes from the other recorded rays. The limits below change the
        /// scene passed in, and the temporary folder is deleted in every case.
        /// </summary>
        void ShowPreviewRays(RayTracerOpenCL.SceneDefinition_OpenCL scene, GeometryDefinitions.Assembly geometry, RayTracerOpenCL.KernelSettings settings, long previewRays)
        {
            LastGpuPreviewRays = 0;
            if (previewRays <= 0)
                return;
            FX64_SimulationStatus.Show("Preview Rays");
            var storageDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "FX64_PreviewRays_" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(storageDirectory);
            var storageFile = System.IO.Path.Combine(storageDirectory, "rays.sqlite");
            try
            {
                // A preview ray follows a single path, so enough positions*wavelengths are simulated per pass
                SetRaysPerPass(scene, 2 * previewRays + 64 * scene.lights.Count, 128);
                // The budget set just above is twice the requested rays plus 64 per light, with at
                // least 128 positions each; for example, 100 preview rays and 3 lights give 2 *
                // 100 + 64 * 3 = 392. Image sources are then capped separately.
                LimitImageSourcesForPreview(scene, previewRays);
                var axis = new PreviewAxisRays();
                // For each light, the hook hands PreviewAxisRays the light object's origin (w = 1,
                // a point) and local z axis (w = 0, a direction), both transformed into the scene,
                // and lets it modify the generated rays before tracing.
                FX64_Utility.RayTracer.AdjustGeneratedRays = (light, wavelengths, spectrumId, offsetRayId, rays) => {
                    var matrix = scene.pObjects[light.objectID].surfaceGeometry.transformation.m;
                    axis.Apply(light.index, wavelengths, spectrumId, offsetRayId, matrix * new RayTracerOpenCL.OCLDouble.oclVector(0, 0, 0, 1), matrix * new RayTracerOpenCL.OCLDouble.oclVector(0, 0, 1, 0), rays);
                };
                var haveRays = new SQLiteRayStorage(storageFile);
                haveRays.BeginCollectingRays();
                FX64_Utility.RayTracer.ContinueWithNextPass = () => false;
                try
                {
                    FX64_Utility.RayTracer.Simulate(scene, settings, RequiresCpuRayGeneration, GetChunkOfCoords, () => false, (total, current) => { }, haveRays.AddRays);
                }
                finally
                {
                    // Cleared in the finally, so later simulations on the shared tracer are not
                    // adjusted.
                    FX64_Utility.RayTracer.AdjustGeneratedRays = null;
                    haveRays.EndCollectingRays();
                }
                // no recorded ray paths - nothing to draw
                var everyRay = Convert.ToInt64(haveRays.ExecuteSQL("SELECT COUNT(DISTINCT rayID) AS n FROM TRays").Rows[0]["n"]);
                if (everyRay == 0)
                {
                    FX64_Utility.Log("Preview rays: no ray paths were recorded");
                    return;
                }
                FX64_Serialization.writeXML<GeometryDefinitions.Assembly>(geometry, System.IO.Path.Combine(storageDirectory, "SceneGeometry.xml"));
                var raysWindow = new frmRayData(storageFile, FX64_Utility.InvApp, (int)FX64_Utility.BackColorStyle == 0 ? FX64_Utility.DarkBackground.ToArgb() : FX64_Utility.LightBackground.ToArgb(), FX64_Utility.ForeColor.ToArgb(), FX64_Utility.Language, FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent, previewRays);
                UiTranslator.Attach(raysWindow);
                var mediumRayCount = 0;
                if (axis.AllRayIds.Count > 0)
                {
                    // Only the steps of the axis rays are loaded. Select returns the ids to draw
                    // from them and reports how many it picked.
                    var axisRayData = haveRays.ExecuteSQL("SELECT rayID, stepID, pos_x, pos_y, pos_z, status FROM TRays WHERE rayID IN (" + string.Join(",", axis.AllRayIds) + ")");
                    raysWindow.RequiredRayIds = axis.Select(axisRayData, previewRays, out mediumRayCount);
                    raysWindow.ExcludedRayIds = axis.AllRayIds;
                    raysWindow.RequiredRayCount = mediumRayCount;
                }
                raysWindow.CreateInventorDebugRays();
                raysWindow.Dispose();
                FX64_Utility.InvApp.ActiveView.Update();
                // The drawn count is the axis rays picked plus the rest of the request, limited by
                // the non-axis rays recorded. For example, 100 requested, 3 axis rays picked, and
                // 500 recorded of which 20 are axis rays gives 3 + min(97, 480) = 100.
                LastGpuPreviewRays = mediumRayCount + Math.Max(0, Math.Min(previewRays - mediumRayCount, everyRay - axis.AllRayIds.Count));
                FX64_Utility.Log($"Preview rays: {LastGpuPreviewRays} emitted rays drawn ({previewRays} requested, {mediumRayCount} from the middle of a light face, {everyRay} recorded)");
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
            finally
            {
                // the sqlite connection pool keeps the file handle open - release it before deleting the temporary folder
                try
                {
                    Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                    System.IO.Directory.Delete(storageDirectory, true);
                }
                catch (Exception ex)
                {
                    FX64_Utility.Log("Preview rays: temporary folder not deleted: " + ex.Message);
                }
            }
        }

        #region AnalysisRequest - rays with directions for the diagram windows
        /// <summary>
        /// Runs a single-pass simulation that records ray paths with their directions for the
        /// diagram windows. Each hit surface is named through SurfaceNames, built from the face and
        /// detector tables. The ray budget is request.Rays, with at least min(256, Rays) positions
        /// per light, and image sources are capped the same way as for preview rays.
        /// </summary>
        void TraceAnalysisRays(AnalysisRequest request, AssemblyDocument asm, RayTracerOpenCL.SceneDefinition_OpenCL scene, GeometryDefinitions.Assembly geometry, RayTracerOpenCL.KernelSettings settings, List<ImportGeometry.Translation.IdPair> faces, List<ImportGeometry.Translation.IdPair> detectors)
        {
            FX64_SimulationStatus.Show("Ray Analysis");
            var surfaceNames = SurfaceNames.Create(asm, geometry, faces.Select(f => (f.faceID, (int)f.objectID)), detectors.Select(d => d.faceID), scene.pObjects.Count);
            SetRaysPerPass(scene, request.Rays, Math.Min(256, request.Rays));
            LimitImageSourcesForPreview(scene, request.Rays);
            double totalPower = scene.lights.Sum(light => Math.Max(0.0, (double)light.power));
            // Every light source gets its share of recorded rays by its power
            var ownPositions = new Dictionary<int, double>();
            foreach (var light in scene.lights)
            {
                // Rays one light simulates: its positions times its wavelengths, or just its
                // positions for a light that gets CPU rays.
                var simulated = light.raysCount * (double)(CpuGeneratedRays != null && CpuGeneratedRays.ContainsKey(light.index) ? 1 : Math.Max(1, light.spectrumLength / 2));
                var power = totalPower > 0 ? Math.Max(0.0, (double)light.power) / totalPower : 1.0 / scene.lights.Count;
                // Fraction of each light's rays to record: its power share of request.Rays, at
                // least 500, divided by the rays it simulates. For example, 10000 rays, a share of
                // 0.5 and 1024 positions x 10 wavelengths give 5000 / 10240, about 0.49. When no
                // light has power, the shares are equal.
                ownPositions[light.index] = simulated > 0 ? Math.Max(500, request.Rays * power) / simulated : 1.0;
            }
            var recorder = new RayRecorder(surfaceNames.Surface, ownPositions);
            FX64_Utility.RayTracer.ContinueWithNextPass = null;
            FX64_Utility.RayTracer.Simulate(scene, settings, RequiresCpuRayGeneration, GetChunkOfCoords, () => false, (total, current) => { }, recorder.Add);
            request.Result = new RayAnalysis(surfaceNames.Names, recorder.Result(surfaceNames.IsDetector));
        }

        // image light sources are limited to the positions useful for the preview/analysis ray counts
        void LimitImageSourcesForPreview(RayTracerOpenCL.SceneDefinition_OpenCL scene, long previewRays)
        {
            // Only image sources are changed. The useful positions are 8 preview rays per
            // wavelength, with at least MinimumPositionsPerSource; for example, 1000 rays over 10
            // wavelengths give 800, which is raised to 1024. When that is below the current count,
            // power is scaled by the same ratio, so 50000 positions cut to 1024 keep 1024/50000 of
            // the power and the power per position is unchanged.
            for (int index = 0; index < scene.lights.Count; index++)
            {
                var light = scene.lights[index];
                if (light.posType != RayTracerOpenCL.oclLightPositionType.IMAGE)
                    continue;
                var waveCount = Math.Max(1, light.spectrumLength / 2);
                var useful = Math.Max(MinimumPositionsPerSource, 8 * previewRays / waveCount);
                if (useful < light.raysCount)
                {
                    light.power = (float)(light.power * useful / light.raysCount);
                    light.raysCount = useful;
                    scene.lights[index] = light;
                    FX64_Utility.Log($"Preview rays: image source {light.index}: {useful} positions x {waveCount} wavelengths");
                }
            }
        }
        #endregion

        /// <summary>
        /// Ray count budget per pass, spread over the light sources by their power.
        /// Minimum keeps the geometry fine enough to produce first light.
        /// </summary>
        void SetRaysPerPass(RayTracerOpenCL.SceneDefinition_OpenCL scene, long rayBudget, long minimumPositions)
        {
            // Image sources and lights that get CPU rays keep their counts; the other lights share
            // the budget.
            var hasCpuRays = false;
            var shiftDummy = new RayTracerOpenCL.OCLDouble.oclVector();
            var sources = new List<int>();
            for (int index = 0; index < scene.lights.Count; index++)
                if (scene.lights[index].posType != RayTracerOpenCL.oclLightPositionType.IMAGE && RequiresCpuRayGeneration((int)scene.lights[index].index, ref hasCpuRays, ref shiftDummy) == false)
                    sources.Add(index);
            if (sources.Count == 0)
                return;
            // A negative power counts as 0. When all powers are 0, every source gets an equal
            // share.
            var totalPower = sources.Sum(i => Math.Max(0.0, (double)scene.lights[i].power));
            foreach (var index in sources)
            {
                var light = scene.lights[index];
                var share = totalPower > 0 ? Math.Max(0.0, (double)light.power) / totalPower : 1.0 / sources.Count;
                var waveCount = Math.Max(1, light.spectrumLength / 2);
                // Positions per wavelength: for example, a budget of 4,000,000, a share of 0.75
                // and 10 wavelengths give 300,000, never fewer than minimumPositions.
                var rays = Math.Max(minimumPositions, (long)(rayBudget * share / waveCount));
                // all but random grids lay the positions out on a square grid
                if (light.posType != RayTracerOpenCL.oclLightPositionType.RANDOM)
                {
                    // Every light except a random one is rounded down to a square grid; for
                    // example, 300,000 becomes 547 x 547 = 299,209 positions.
                    var side = (int)Math.Floor(Math.Sqrt(rays));
                    light.gridCols = light.gridRows = side;
                    rays = (long)side * side;
                }
                light.raysCount = rays;
                scene.lights[index] = light;
                FX64_Utility.Log($"Timed simulation: light source {light.index}: {rays} positions x {waveCount} wavelengths per pass (power share {share:0.###})");
            }
        }

        /// <summary>
        /// Builds the CPU ray array for each light index from 0 to sourceCount - 1 that has an
        /// entry in LightSourceIdTable and whose face IsSpecialCase does not accept. Returns null
        /// when no light qualifies, which keeps the default GPU work size in Calculate.
        /// </summary>
        Dictionary<int, double[]> initCpuRays(int sourceCount)
        {
            Dictionary<int, double[]> returnCoords = null;
            Inventor.Face lightSourceFace = null;
            ComponentOccurrence lightSourceOcc = null;
            FX64_LightSourceIES iesSource = null;
            FX64_LightSourceCustom customSource = null;
            bool isImageSource = false;
            for (int lightSourceId = 0; lightSourceId < sourceCount; ++lightSourceId)
            {
                isImageSource = false;
                if (LightSourceIdTable != null && LightSourceIdTable.Any(map => map.objectID == lightSourceId) && !IsSpecialCase(GetInventorFace(LightSourceIdTable.First(map => map.objectID == lightSourceId).faceID)) | isImageSource)
                {
                    if (returnCoords == null)
                        returnCoords = new Dictionary<int, double[]>();
                    var inventorObject = GetInventorFace(LightSourceIdTable.First(map => map.objectID == lightSourceId).faceID);
                    if (inventorObject is Inventor.Face)
                    {
                        double[] allRays;
                        if (isImageSource == true)
                        {
                            CreateRaysFromImage((inventorObject as FaceProxy), out allRays);
                            returnCoords.Add((int)lightSourceId, allRays);
                        }
                        else
                        {
                            lightSourceFace = (Inventor.Face)inventorObject;
                            customSource = (FX64_LightSourceCustom)FX64_Utility.LambdaSpectApplication.Simulation.LightSources.FirstOrDefault(ls => ls is FX64_LightSourceCustom && (ls as FX64_LightSourceCustom).LightFaces.Any(face => face as Inventor.Face == lightSourceFace));
                            // GetRays fills the custom source's vertex and normal arrays with
                            // three doubles per point.
                            customSource.GetRays(customSource, FX64_Utility.LambdaSpectApplication.Simulation.LightSimSettings, true, CalculationStopper);
                            // Each point becomes one 8-double ray with flux 1 and wave id -1. For
                            // example, 300 coordinates give 100 rays and 800 doubles.
                            allRays = new double[(customSource.adVertexCoords.Length / 3) * 8];
                            for (long pos = 0; pos < (customSource.adVertexCoords.LongLength / 3 * 8); pos += 8)
                            {
                                allRays[pos] = customSource.adVertexCoords[(pos / 8) * 3];
                                allRays[pos + 1] = customSource.adVertexCoords[(pos / 8) * 3 + 1];
                                allRays[pos + 2] = customSource.adVertexCoords[(pos / 8) * 3 + 2];
                                allRays[pos + 3] = customSource.adNormalVectors[(pos / 8) * 3];
                                allRays[pos + 4] = customSource.adNormalVectors[(pos / 8) * 3 + 1];
                                allRays[pos + 5] = customSource.adNormalVectors[(pos / 8) * 3 + 2];
                                allRays[pos + 6] = 1;
                                allRays[pos + 7] = -1;
                            }
                            returnCoords.Add((int)lightSourceId, allRays);
                        }
                    }
                    else
                    {
                        lightSourceOcc = (ComponentOccurrence)inventorObject;
                        // The IES branch places every ray at the occurrence's translation, read
                        // from matrix elements 3, 7 and 11. Each entry of the source's intensity
                        // list gives one ray, with its own direction and intensity.
                        iesSource = (FX64_LightSourceIES)FX64_Utility.LambdaSpectApplication.Simulation.LightSources.FirstOrDefault(ls => ls is FX64_LightSourceIES && (ls as FX64_LightSourceIES).LightSourceOccurrence == lightSourceOcc);
                        iesSource.GetRayData(iesSource, FX64_Utility.LambdaSpectApplication.Simulation.LightSimSettings, CalculationStopper);
                        double[] transMat = new double[16];
                        iesSource.LightSourceOccurrence.Transformation.GetMatrixData(ref transMat);
                        double[] tempPosition = new double[3] { transMat[3], transMat[7], transMat[11] };
                        List<double> tempPositionList = new List<double>();
                        for (var geometriesCount = 0; geometriesCount < iesSource.Intensities.Count; ++geometriesCount)
                            tempPositionList.AddRange(tempPosition);
                        double[] allRays = new double[iesSource.Intensities.Count * 8];
                        for (int pos = 0; pos < (iesSource.Intensities.Count * 8); pos += 8)
                        {
                            allRays[pos] = tempPositionList[pos / 8 * 3];
                            allRays[pos + 1] = tempPositionList[pos / 8 * 3 + 1];
                            allRays[pos + 2] = tempPositionList[pos / 8 * 3 + 2];
                            allRays[pos + 3] = iesSource.Vectors[pos / 8 * 3];
                            allRays[pos + 4] = iesSource.Vectors[pos / 8 * 3 + 1];
                            allRays[pos + 5] = iesSource.Vectors[pos / 8 * 3 + 2];
                            allRays[pos + 6] = iesSource.Intensities[pos / 8];
                            allRays[pos + 7] = -1;
                        }
                        returnCoords.Add((int)lightSourceId, allRays);
                    }
                }
            }
            return returnCoords;
        }

        /// <summary>
        /// True when a face, or any face proxy of an occurrence's bodies, carries the
        /// FX64_LightSource_ImageFace attribute in the FX64_Optic_Attributes set. The set is
        /// checked first, so the indexer is used only on a set that exists.
        /// </summary>
        bool IsImageSource(Object InventorObject)
        {
            if (InventorObject is Inventor.Face)
                return (InventorObject as Inventor.Face).AttributeSets.NameIsUsed["FX64_Optic_Attributes"] == true && ((InventorObject as Inventor.Face).AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_ImageFace"] == true);
            else if (InventorObject is ComponentOccurrence)
                return (InventorObject as ComponentOccurrence).SurfaceBodies.OfType<Inventor.SurfaceBody>().SelectMany(sb => sb.Faces.OfType<FaceProxy>()).Any(fp => fp.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] == true && fp.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_ImageFace"] == true);
            else return false;
        }

        /// <summary>
        /// Matches the tracer's light-of-interest delegate. A light needs CPU rays only when it
        /// maps to an Inventor face that IsSpecialCase rejects, that is, a face proxy that is not a
        /// circle, rectangle or ellipse. A light without a table entry stays on the GPU. The out
        /// values are always reset to no reuse and a zero offset.
        /// </summary>
        bool RequiresCpuRayGeneration(int lightsourceID, ref bool reusePreviousRays, ref RayTracerOpenCL.OCLDouble.oclVector lsOffset)
        {
            reusePreviousRays = false;
            lsOffset = new RayTracerOpenCL.OCLDouble.oclVector();
            if (LightSourceIdTable == null || LightSourceIdTable.Any(map => map.objectID == lightsourceID) == false || IsSpecialCase(GetInventorFace(LightSourceIdTable.First(map => map.objectID == lightsourceID).faceID)) == true)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tracer callback that takes count rays, starting at ray number offset, from a light's
        /// flat array and splits them into position, normal, flux and wave id arrays. For example,
        /// offset 1000 and count 2 read doubles 8000 to 8015. Without CPU rays, or for a light with
        /// no array, every output stays null; a missing key is logged.
        /// </summary>
        void GetChunkOfCoords(int lightSourceId, long offset, int count, out Double[] positions, out Double[] normals, out Double[] fluxes, out Int32[] waveids)
        {
            positions = null;
            normals = null;
            fluxes = null;
            waveids = null;
            if (CpuGeneratedRays == null) return;
            double[] getAllRays = null;
            try
            {
                getAllRays = CpuGeneratedRays[lightSourceId];
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
            if (getAllRays == null) return;
            positions = new Double[count * 3];
            normals = new Double[count * 3];
            fluxes = new Double[count];
            waveids = new Int32[count];
            long offsetPos = 0;
            for (long pos = 0; pos < count * 8; pos += 8)
            {
                if (getAllRays.Length <= pos)
                    break;
                offsetPos = pos + offset * 8;
                positions[pos / 8 * 3] = getAllRays[offsetPos];
                positions[pos / 8 * 3 + 1] = getAllRays[offsetPos + 1];
                positions[pos / 8 * 3 + 2] = getAllRays[offsetPos + 2];
                normals[pos / 8 * 3] = getAllRays[offsetPos + 3];
                normals[pos / 8 * 3 + 1] = getAllRays[offsetPos + 4];
                normals[pos / 8 * 3 + 2] = getAllRays[offsetPos + 5];
                fluxes[pos / 8] = getAllRays[offsetPos + 6];
                waveids[pos / 8] = (int)getAllRays[offsetPos + 7];
            }
        }
        /// <summary>
        /// Anything that is not a face proxy counts as special, and so does a face that
        /// FX64_LightSourceCustom recognises as a circle, rectangle or ellipse. Such lights are not
        /// given CPU rays.
        /// </summary>
        static bool IsSpecialCase(object face)
        {
            if (!(face is Inventor.FaceProxy))
                return true;
            return FX64_LightSourceCustom.IsCircle(face as Inventor.FaceProxy) || FX64_LightSourceCustom.CheckForRectangular(face as Inventor.FaceProxy) || FX64_LightSourceCustom.IsEllipse(face as Inventor.FaceProxy);
        }

        /// <summary>
        /// faces exported with FX64_ForceMesh are expected to become triangle meshes already in the exported XML
        /// </summary>
        static int CountForcedMeshes(GeometryDefinitions.Assembly scene)
        {
            // Recursive sum over the parts of this level and all nested sub-assemblies.
            return scene.Parts.Sum(part => part.Faces.Count(face => face.ForceMesh)) + scene.SubAssemblies.Sum(CountForcedMeshes);
        }

        /// <summary>
        /// Adds the face count of every part, recursing into sub-assemblies; callers start the
        /// count at 0.
        /// </summary>
        static void CountFaces(GeometryDefinitions.Assembly Scene, ref int iCount)
        {
            foreach (GeometryDefinitions.Part currentPart in Scene.Parts)
            {
                iCount += currentPart.Faces.Count;
            }
            foreach (var subAssembly in Scene.SubAssemblies)
            {
                CountFaces(subAssembly, ref iCount);
            }
        }

        /// <summary>
        /// Writes each picture into its detector and updates the active view once, after all of
        /// them.
        /// </summary>
        internal static void ShowBitmaps(List<BitmapAndId> resultset)
        {
            foreach (BitmapAndId bitmapAndId in resultset)
            {
                ShowBitmap(bitmapAndId);
            }
            FX64_Utility.InvApp.ActiveView.Update();
        }

        /// <summary>
        /// Shared by ShowBitmap, SetImage and ShowBitmaps. SetImage reads faceOcc to save the
        /// colour image attribute and to restore the selection, so a caller must set it for the
        /// same document first.
        /// </summary>
        static Inventor.ComponentOccurrence faceOcc = null;
        static Inventor.PartDocument doc = null;
        static Inventor.SketchImage si = null;
        /// <summary>
        /// Accepts a face proxy, which is resolved to its occurrence, or an occurrence; anything
        /// else is ignored. Unlike the other overload, this one does not check that the part has a
        /// "Detector" sketch.
        /// </summary>
        internal static void ShowBitmap(System.Drawing.Bitmap bmp, Object InventorObject)
        {
            if (InventorObject is Inventor.FaceProxy)
                faceOcc = (InventorObject as Inventor.FaceProxy).Parent.Parent as Inventor.ComponentOccurrence;
            else if (InventorObject is Inventor.ComponentOccurrence)
                faceOcc = InventorObject as Inventor.ComponentOccurrence;
            else
                return;
            SetImage(bmp, faceOcc.Definition.Document as PartDocument);
            FX64_Utility.InvApp.ActiveView?.Update();
        }

        /// <summary>
        /// Puts a detector picture into the part's "Detector" sketch, or shows it in a separate
        /// window when the part has no such sketch. An unknown id shows a "Detector Not Found" box
        /// after GetInventorFace's own "Face Not Found" box.
        /// </summary>
        internal static void ShowBitmap(InventorInterface.BitmapAndId faceImage)
        {
            faceOcc = GetFaceOcc(faceImage.Id);
            if (faceOcc != null)
            {
                doc = faceOcc.Definition.Document as PartDocument;
                if (doc != null)
                {
                    try
                    {
                        if (doc.ComponentDefinition.Sketches.OfType<PlanarSketch>().Any(pS => pS.Name == "Detector") == false)
                        {
                            new frmDisplayDummy(faceImage.bmp) { Text = "Raytracing Scene: " + FX64_Utility.InvApp.ActiveDocument.DisplayName + " Detector: " + faceOcc.Name }.Show(FX64_Utility.InvMainFrame);
                            return;
                        }
                        SetImage(faceImage.bmp, doc);
                    }
                    catch (Exception ex)
                    {
                        FX64_Utility.LogException(ex);
                    }
                }
            }
            else
            {
                MessageBox.Show(Lang.Tr("Detector Not Found: ") + faceImage.Id);
            }
        }

        /// <summary>
        /// Saves the picture as &lt;part name&gt;.png beside the part file and points the first
        /// image of the "Detector" sketch to it. It then records the path in the
        /// OCLDetector_ColorImage attribute of faceOcc. Selection events are muted while this runs,
        /// and the occurrence is selected again afterwards if it was selected before.
        /// </summary>
        static void SetImage(System.Drawing.Bitmap bmp, PartDocument doc)
        {
            FX64_Utility.Log("SetImage " + System.DateTime.Now.ToLongTimeString() + "(" + System.DateTime.Now.Millisecond + " ms)");
            FX64_Utility.IgnoreSelectSetEvents = true;
            bool selected = FX64_Utility.InvApp.ActiveDocument.SelectSet.OfType<ComponentOccurrence>().Any(item => item.Definition.Document.Equals(doc));

            si = doc.ComponentDefinition.Sketches["Detector"].SketchImages[(object)1];
            // the image file is also referenced by the detector attribute
            var colorImagePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(doc.FullFileName), System.IO.Path.GetFileNameWithoutExtension(doc.FullFileName) + ".png");
            try
            {
                bmp.Save(colorImagePath);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                // the file may be locked - save under a new name instead
                colorImagePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(doc.FullFileName), System.Guid.NewGuid().ToString() + ".png");
                try
                {
                    bmp.Save(colorImagePath);
                }
                catch (Exception ex2)
                {
                    FX64_Utility.LogException(ex2);
                    MessageBox.Show(Lang.Tr("failed to save detector image in folder ") + System.IO.Path.GetDirectoryName(doc.FullFileName) + System.Environment.NewLine + "Exception: " + ex2.ToString());
                }
            }
            // if both saves failed, use the template image to still be able to use the sketch images
            if (System.IO.File.Exists(colorImagePath) == false)
                colorImagePath = System.IO.Path.Combine(FX64_Utility.TemplateFolder, "Detector.PNG");
            doc.ComponentDefinition.Sketches["Detector"].Edit();
            FX64_Utility.ReplacePicture(si.ReferencedFileDescriptor, colorImagePath);
            doc.ComponentDefinition.Sketches["Detector"].ExitEdit();
            FX64_Utility.SaveAttribute(faceOcc, "OCLDetector_ColorImage", ValueTypeEnum.kStringType, colorImagePath);
            if (selected)
                FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(faceOcc);
            FX64_Utility.IgnoreSelectSetEvents = false;
        }
        /// <summary>
        /// Same as the BitmapAndId path, but for saved result images referenced by file path. The
        /// picture is used from its own path instead of being saved beside the part, and errors are
        /// also shown in a message box.
        /// </summary>
        internal static void ShowBitmaps(List<ralneDex.FX64_SimulationResultData.FX64_DetectorImage> images)
        {
            foreach (ralneDex.FX64_SimulationResultData.FX64_DetectorImage faceImage in images)
            {
                faceOcc = GetFaceOcc(faceImage.ID);
                if (faceOcc != null)
                {
                    doc = faceOcc.Definition.Document as PartDocument;
                    if (doc != null)
                    {
                        try
                        {
                            if (doc.ComponentDefinition.Sketches.OfType<PlanarSketch>().FirstOrDefault(pS => pS.Name == "Detector") == null)
                            {
                                new frmDisplayDummy(new System.Drawing.Bitmap(faceImage.path)) { Text = "Raytracing Scene: " + FX64_Utility.InvApp.ActiveDocument.DisplayName + " Detector: " + faceOcc.Name }.Show(FX64_Utility.InvMainFrame);
                                continue;
                            }
                            si = doc.ComponentDefinition.Sketches["Detector"].SketchImages[(object)1];
                            doc.ComponentDefinition.Sketches["Detector"].Edit();
                            FX64_Utility.ReplacePicture(si.ReferencedFileDescriptor, faceImage.path);
                            doc.ComponentDefinition.Sketches["Detector"].ExitEdit();
                            FX64_Utility.InvApp.ActiveView.Update();
                        }
                        catch (Exception ex)
                        {
                            FX64_Utility.LogException(ex);
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sums the configured ray counts of custom, IES and image light sources over all parts and
        /// sub-assemblies; other light source types add nothing. Calculate uses it for the summary
        /// when there is no timed ray total.
        /// </summary>
        void GetTotalRaycount(GeometryDefinitions.Assembly Scene, ref long raycount)
        {
            raycount += Scene.Parts.SelectMany(pt => pt.Faces).Where(fc => fc.OpticalProperties != null && fc.OpticalProperties.LightSource != null && fc.OpticalProperties.LightSource.LightSourceType == GeometryDefinitions.LightSourceEnums.LightSourceTypesEnum.Custom).Sum(fc => (fc.OpticalProperties.LightSource as GeometryDefinitions.LightSourceCustom).RaysCount);
            raycount += Scene.Parts.SelectMany(pt => pt.Faces).Where(fc => fc.OpticalProperties != null && fc.OpticalProperties.LightSource != null && fc.OpticalProperties.LightSource.LightSourceType == GeometryDefinitions.LightSourceEnums.LightSourceTypesEnum.IES).Sum(fc => (fc.OpticalProperties.LightSource as GeometryDefinitions.LightSourceIES).RaysCount);
            raycount += Scene.Parts.SelectMany(pt => pt.Faces).Where(fc => fc.OpticalProperties != null && fc.OpticalProperties.LightSource != null && fc.OpticalProperties.LightSource.LightSourceType == GeometryDefinitions.LightSourceEnums.LightSourceTypesEnum.Image).Sum(fc => (fc.OpticalProperties.LightSource as GeometryDefinitions.LightSourceImage).RayCount);
            foreach (var subAssembly in Scene.SubAssemblies)
            {
                GetTotalRaycount(subAssembly, ref raycount);
            }
        }

        /// <summary>
        /// Counts the faces that carry a light source, through every sub-assembly.
        /// </summary>
        void GetLightSourceCount(GeometryDefinitions.Assembly Scene, ref int count)
        {
            count += Scene.Parts.SelectMany(pt => pt.Faces).Count(fc => fc.OpticalProperties.LightSource != null);
            foreach (var subAssembly in Scene.SubAssemblies)
            {
                GetLightSourceCount(subAssembly, ref count);
            }
        }

        /// <summary>
        /// Joins faces touching each other across edges
        /// </summary>
        static void JoinTouchingFaces(RayTracerOpenCL.SceneDefinition_OpenCL scene, AssemblyDocument assembly, List<ImportGeometry.Translation.IdPair> faceIds)
        {
            // Any exception from ContactSurfaces.Apply is logged and the run goes on.
            try
            {
                ImportGeometry.ContactSurfaces.Apply(scene, FX64_Utility.InvApp, assembly, faceIds, message => FX64_Utility.Log(message));
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Resolves an exported face id. A face proxy gives the occurrence two parent levels up,
        /// and an occurrence is returned as it is. Otherwise the result is null, after
        /// GetInventorFace has shown its message.
        /// </summary>
        static Inventor.ComponentOccurrence GetFaceOcc(string ID)
        {
            var obj = GetInventorFace(ID);
            if (obj is Inventor.FaceProxy)
                return (obj as FaceProxy).Parent.Parent as ComponentOccurrence;
            else if (obj is Inventor.ComponentOccurrence)
                return obj as Inventor.ComponentOccurrence;
            return null;
        }
        /// <summary>
        /// Searches the active document, which must be an assembly, for objects whose FX64_Export
        /// set has an FX64_FaceID attribute equal to ID. The first qualifying object in search
        /// order is returned: a face whose Parent reads as non-null, or an occurrence. A face that
        /// throws on Parent is logged and skipped. With no match, a message box names the id and
        /// null is returned.
        /// </summary>
        static object GetInventorFace(string ID)
        {
            var inventorObjects = (FX64_Utility.InvApp.ActiveDocument as AssemblyDocument).AttributeManager.FindObjects("FX64_Export", "FX64_FaceID", ID);
            foreach (object currentObject in inventorObjects)
            {
                if (currentObject is Inventor.Face)
                {
                    try
                    {
                        if ((currentObject as Inventor.Face).Parent != null)
                        {
                            return currentObject;
                        }
                    }
                    catch (Exception ex)
                    { FX64_Utility.LogException(ex); }
                }
                else if (currentObject is Inventor.ComponentOccurrence)
                {
                    return currentObject;
                }
            }
            MessageBox.Show(Lang.Tr("Face Not Found: AttributeSet: 'FX64_Export' Attribute: 'FX64_FaceID' Value: ") + ID);
            return null;
        }

        /// <summary>
        /// Depth-first search of the exported geometry for the face with the given id, parts before
        /// sub-assemblies; returns null when it is absent.
        /// </summary>
        GeometryDefinitions.Face GetFace(GeometryDefinitions.Assembly Scene, string faceID)
        {
            GeometryDefinitions.Face face = null;
            foreach (GeometryDefinitions.Part part in Scene.Parts)
            {
                face = part.Faces.FirstOrDefault(f => f.IdAttribute == faceID);
                if (face != null)
                    return face;
            }
            foreach (GeometryDefinitions.Assembly subAssembly in Scene.SubAssemblies)
            {
                face = GetFace(subAssembly, faceID);
                if (face != null)
                    return face;
            }
            return null;
        }
        /// <summary>
        /// Multiplies the assembly transformation onto returnMatrix at each level. At the level
        /// whose parts hold the face, it also multiplies in the part transformation and the plane
        /// transformation built from the face's boundary vertices and normal. The face must be
        /// planar, since its Geometry is cast to Plane.
        /// </summary>
        void GetCompoundTransformation(GeometryDefinitions.Face detectorFace, GeometryDefinitions.Assembly Scene, ref double[] returnMatrix)
        {
            returnMatrix = ImportGeometry.Translation.MultiplyMatrix(Scene.Transformation, returnMatrix);
            if (Scene.Parts.SelectMany(part => part.Faces).Contains(detectorFace))
            {
                GeometryDefinitions.Part containingPart = Scene.Parts.First(part => part.Faces.Contains(detectorFace));
                returnMatrix = ImportGeometry.Translation.MultiplyMatrix(containingPart.Transformation, returnMatrix);
                GeometryDefinitions.Plane plane = detectorFace.Geometry as GeometryDefinitions.Plane;
                returnMatrix = ImportGeometry.Translation.MultiplyMatrix(ImportGeometry.Translation.GetPlaneTransformation(detectorFace.Boundaries.SelectMany(curve => curve.Vertices).ToList(), plane.Normal), returnMatrix);
                return;
            }
            foreach (GeometryDefinitions.Assembly subAssembly in Scene.SubAssemblies)
            {
                GetCompoundTransformation(detectorFace, subAssembly, ref returnMatrix);
            }
        }
        #endregion PRIVATE METHODS
    }
}
