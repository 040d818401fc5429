/*
 * Bridges an Inventor assembly and the OpenCL ray tracer. The assembly is exported into the
 * GeometryDefinitions model and translated into a SceneDefinition_OpenCL, together with ID tables
 * that map translated detector, light source and face indices back to face ID attribute strings.
 * The scene is then simulated, and each detector's result is written back into the model as a
 * sketch image. RunCalculation fills the ID tables and CpuGeneratedRays before it calls Simulate,
 * and the callbacks it hands to Simulate (RequiresCpuRayGeneration, GetChunkOfCoords,
 * SimulationAborted, DisplayProgress) read that instance state during the run. CPU-generated rays
 * travel as flat double arrays of eight values per ray: position xyz, direction xyz, flux and a
 * wave ID. A separate CalculationStopper process receives progress over its standard input and
 * signals an abort by exiting, while the static display methods share faceOcc, doc and si.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using Inventor;
using RayTracerOpenCL;
using FX64_Detector;
using System.Text;
using GeometryDefinitions;

namespace InventorGeometry
{
    /// <summary>
    /// The class InventorInterface operates as an interface between the FX64 LambdaSpect Raytracer and the INVENTOR application
    /// </summary>
    class InventorInterface
    {
        /// <summary>
        /// holds the single detector images thats are to be shown on top of the INVENTOR model
        /// </summary>
        private List<frmDisplayDummy> imageBoxes = new List<frmDisplayDummy>();

        /// <summary>
        /// Holds the translated CustomeLightSource Ray data
        /// </summary>
        private Dictionary<int, double[]> CpuGeneratedRays = null;

        /// <summary>
        /// This process is capable of stopping a GPU simulation if the user presses the appriopriate button.
        /// </summary>
        private Process CalculationStopper = null;

        /// <summary>
        /// The ID map for the translated detectors
        /// </summary>
        internal List<ImportGeometry.Translation.IdPair> DetectorIdTable;

        /// <summary>
        /// The ID map for the translated light sources
        /// </summary>
        internal List<ImportGeometry.Translation.IdPair> LightSourceIdTable;

        /// <summary>
        /// The ID map for the translated faces
        /// </summary>
        internal List<ImportGeometry.Translation.IdPair> FaceIdTable;

        /// <summary>
        /// Exports the geometry of the active document and its OpenCL translation as XML files into the export folder
        /// </summary>
        /// <param name="oAsm">The Inventor active document</param>
        internal static void ExportGeometry(AssemblyDocument oAsm)
        {
            // Converts the active assembly into the neutral GeometryDefinitions model. Both files
            // written by this method come from this single export, so they describe the same state
            // of the model.
            GeometryDefinitions.Assembly scene_IGD = ExportModel.ExportAssembly(oAsm);
            ralneDex.AppSettings appSettings = new ralneDex.AppSettings();
            // An empty ExportPath opens a folder dialog. When the dialog is cancelled the setting
            // stays empty, and Path.Combine below then yields the relative folder GeometryImport,
            // resolved against the process working directory.
            if (appSettings.Settings.ExportPath == "")
            {
                FolderBrowserDialog folderDialog = new FolderBrowserDialog();
                folderDialog.Description = "Select the local bin/Debug Folder of the OCL Raytracer project";
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    appSettings.Settings.ExportPath = folderDialog.SelectedPath;
                    // Saving persists the chosen folder, so later exports skip the dialog.
                    appSettings.Save();
                }
            }

            string exportPath = appSettings.Settings.ExportPath;
            // The GeometryImport subfolder is created on demand. The file name is fixed, so each
            // export overwrites the previous InventorGeometry.xml.
            exportPath = System.IO.Path.Combine(exportPath, "GeometryImport");
            if (!System.IO.Directory.Exists(exportPath))
            {
                System.IO.Directory.CreateDirectory(exportPath);
            }
            exportPath = System.IO.Path.Combine(exportPath, "InventorGeometry.xml");
            // The neutral model is written before any GPU check, so this file exists even when the
            // method returns early because the ray tracer or its kernels are unavailable.
            ralneDex.FX64_Serialization.writeXML<GeometryDefinitions.Assembly>(scene_IGD, exportPath);

            //Make sure the ray tracer is initialized
            if (ralneDex.FX64_Utility.RayTracer == null)
            {
                // The shared ray tracer is created lazily on first use. On failure the method
                // stops after the neutral export and writes no OpenCL scene.
                if (!ralneDex.FX64_Utility.InitalizeRayTracer())
                {
                    MessageBox.Show("Error initializing the Raytracer! GPU functionality must be skipped.", "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // The double precision kernel is preferred and the float kernel is the fallback. When
            // neither is available the method stops before any translation happens.
            if (ralneDex.FX64_Utility.RayTracer.IsDoubleAvailable())
            {
                ralneDex.FX64_Utility.RayTracer.SelectDoubleVersion();
            }
            else if (ralneDex.FX64_Utility.RayTracer.IsFloatAvailable())
            {
                ralneDex.FX64_Utility.RayTracer.SelectFloatVersion();
            }
            else
            {
                MessageBox.Show("GPU Error - neither the 'Double' nor the 'Float' Version of the kernel are available.", "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //translate it into the OCL analog
            SceneDefinition_OpenCL scene_OCL = new SceneDefinition_OpenCL(scene_IGD.Name);
            // These ID lists are locals, unlike in RunCalculation, so an export leaves the
            // instance tables read by the simulation callbacks untouched.
            List<ImportGeometry.Translation.IdPair> detectorIds = new List<ImportGeometry.Translation.IdPair>();
            List<ImportGeometry.Translation.IdPair> lightSourceIds = new List<ImportGeometry.Translation.IdPair>();
            List<ImportGeometry.Translation.IdPair> faceIds = new List<ImportGeometry.Translation.IdPair>();
            List<GeometryDefinitions.IExportedObject> returnLogList = new List<IExportedObject>();
            // ImportAssembly fills scene_OCL and the three ID maps, and adds to returnLogList the
            // objects whose count is reported below as unsupported faces. The triangle ray tracing
            // setting is passed through from the general settings.
            ImportGeometry.Translation.ImportAssembly(ref scene_OCL, scene_IGD, ref detectorIds, ref lightSourceIds, ref faceIds,
                ref returnLogList, ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.BTriangleRaytracing, true);

            // Failed translations are only reported here. The list window is opened modelessly
            // with Show, so the export goes on and the OpenCL scene is still saved.
            if (returnLogList.Count > 0)
            {
                int totalFaceCount = 0;
                CountFaces(scene_IGD, ref totalFaceCount);
                // The percentage is failures over all exported faces, rounded to two decimals. For
                // example, 3 failures among 200 faces gives 1.5% (3/200).
                string frmText = "percentage of unsupported faces: " + Math.Round(returnLogList.Count * 100.0 / totalFaceCount, 2).ToString() + "% (" + returnLogList.Count + "/" + totalFaceCount + ")";
                ralneDex.OCL_Raytracer_Connection.frmFailedList frmFailed = new ralneDex.OCL_Raytracer_Connection.frmFailedList(returnLogList, frmText);
                frmFailed.Show(ralneDex.FX64_Utility.InvMainFrame);
            }

            scene_OCL.name = scene_IGD.Name;
            // The scene is saved in the SavedScenes subfolder of the export path and named after
            // the scene. The trailing backslash in the combined folder lets the name be appended
            // directly as the file name.
            GeometryDefinitions.XML.writeXML<SceneDefinition_OpenCL>(scene_OCL, System.IO.Path.Combine(appSettings.Settings.ExportPath, "SavedScenes\\") + scene_IGD.Name + ".xml");
        }

        /// <summary>
        /// Runs the LambdaSpect Raytracing calculation on the active document
        /// </summary>
        /// <param name="oAsm">The Inventor active document</param>
        /// <param name="resultSet">the raytracing results mapped per detector object</param>
        internal void RunCalculation(AssemblyDocument oAsm, out List<BitmapAndId> resultSet, Process argCalculationStopper = null, bool bSerialSim = false, bool bSkipDetectorDisplay = false)
        {
            // Start time in ticks. The elapsed seconds shown in the status text at the end are
            // measured from here, so they include export, translation, user prompts and the
            // simulation.
            long dt1 = DateTime.Now.Ticks;

            // Cleared first so the callbacks never serve rays from an earlier run when this one
            // returns early. initCpuRays rebuilds it just before Simulate.
            CpuGeneratedRays = null;

            // A caller-supplied stopper process is reused. When none is passed, a new
            // CalculationStopper process is started just before the simulation.
            CalculationStopper = argCalculationStopper;
            
            //try to invoke the event to reinitialize the parameters
            ralneDex.FX64_Utility.LambdaSpectApplication.PrepareSimulation();

            // resultSet stays null on every early return. It only becomes a list after a completed
            // simulation, and it is set back to null once the images have been displayed.
            resultSet = null;

            //export the assembly geometry data from Inventor (later from general CAD System)
            GeometryDefinitions.Assembly scene_IGD = ExportModel.ExportAssembly(oAsm);
            // The scene needs at least one light source and one detector. In serial simulations
            // the message box is suppressed so the run does not wait on a dialog, but the status
            // label still reports the abort.
            if (!scene_IGD.IsValidForOCL())
            {
                if (!bSerialSim)
                {
                    MessageBox.Show("Invalid Scene for RayTracing! Scene requires at least 1 light source and 1 detector.", "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                // Control.Invoke runs the label update on the thread that created BrowserDialog,
                // so the status can be set regardless of which thread runs this method.
                ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.Invoke(new MethodInvoker(() => ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.lblStatus.Text = "GPU Simulation Aborted"));
                return;
            }

            // A detector with zero pixel height or width aborts before translation. Unlike the
            // validity message above, this message is shown in serial mode too.
            if (ContainsSizeZeroDetector(scene_IGD))
            {
                MessageBox.Show("At least one detector in the scene would result in an image with a Height and/or Width of 0 pixels. " +
                    "Adjust the pixel size in the settings!" + Environment.NewLine + Environment.NewLine + "Simulation aborted", "FX64 Detector", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.Invoke(new MethodInvoker(() => ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.lblStatus.Text = "GPU Simulation Aborted"));
                return;
            }

            // The largest detector is chosen by pixel area, while the warning tests each side
            // against 4096. For example, a 5000 x 10 detector next to a 1000 x 1000 one is not the
            // largest (50000 < 1000000 pixels), so no warning appears.
            Size largestDetector = new Size();
            GetLargestImageDetector(scene_IGD, ref largestDetector);
            if (largestDetector.Width > 4096 || largestDetector.Height > 4096)
            {
                if (MessageBox.Show("The largest Detector in the Assembly will result in an image of " + largestDetector.Width + " x " + largestDetector.Height + " pixels. Images larger than " +
                    "1024x1024 are scaled down to fit in the FX64 Detector dialog." + Environment.NewLine + Environment.NewLine +
                    "Depending on the image size, the processing can take a long time. For very large images, the computer may stop responding to user input while " + 
                    "the image is being processed!" + Environment.NewLine + Environment.NewLine + "Continue anyway?", "FX64 Detector", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.Invoke(new MethodInvoker(() => ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.lblStatus.Text = "GPU Simulation Aborted"));
                    return;
                }
            }

            ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.Invoke(new MethodInvoker(() => ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.lblStatus.Text = "Translate GPU Scene"));

            //translate it into the OCL analog
            SceneDefinition_OpenCL scene_OCL = new SceneDefinition_OpenCL(scene_IGD.Name);

            // The ID tables are instance fields, replaced on each run. initCpuRays,
            // RequiresCpuRayGeneration and the result loop read them, so they must be filled
            // before Simulate is called.
            LightSourceIdTable = new List<ImportGeometry.Translation.IdPair>();
            FaceIdTable = new List<ImportGeometry.Translation.IdPair>();
            List<GeometryDefinitions.IExportedObject> returnLogList = new List<IExportedObject>();
            DetectorIdTable = new List<ImportGeometry.Translation.IdPair>();

            // Objects that could not be translated are appended to returnLogList. Its size decides
            // below whether the translation failure dialog appears.
            ImportGeometry.Translation.ImportAssembly(ref scene_OCL, scene_IGD, //assembly geometry
                ref DetectorIdTable, ref LightSourceIdTable, ref FaceIdTable, //returns the maps between IDs <AttributeMapping> (for detectors, lightsources) and <DEFMapping> (per Face) 
                    ref returnLogList, ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.BTriangleRaytracing, true);

            // Only polygon-type objects add to the count. Reaching the configured threshold
            // exactly already triggers the warning, because the test is greater-or-equal.
            int polyCount = GetPolygonCount(ref scene_OCL);
            if (polyCount >= ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.IPolygonWarningCount)
            {
                string sWarning = "The translated scene contains {0} polygons. A large number of polygons may result in slow performance. You can reduce the number of polygons by setting a higher polygon tolerance in the GPU Settings. Continue anyway?";
                string sTitle = "Polygon Count Warning";
                // Only the exact language string Deutsch switches to the German text; every other
                // language setting gets English.
                if (ralneDex.FX64_Utility.Language == "Deutsch")
                {
                    sWarning = "Die übersetzte Szene enthält {0} Polygone. Eine große Anzahl an Polygonen kann sich negativ auf die Simulationsgeschwindigkeit auswirken. Sie können die Anzahl der Polygone reduzieren indem Sie die Polygon Toleranz in den GPU Einstellungen erhöhen. Soll die Simulation trotzdem ausgeführt werden?";
                    sTitle = "Warnung - Anzahl der Polygone";
                }

                // String.Format inserts the polygon count at {0}. Answering No aborts the run and
                // sets the abort status.
                if (MessageBox.Show(String.Format(sWarning, polyCount), sTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.Invoke(new MethodInvoker(() => ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.lblStatus.Text = "GPU Simulation Aborted"));
                    return;
                }
            }
            
            // The failure dialog appears only when translation logged failures, the ignore setting
            // is off and triangle ray tracing is still off. Because the OK path turns triangle ray
            // tracing on before recursing, the nested call cannot reach this dialog again.
            if (returnLogList.Count > 0 && !ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.BIgnoreTranslationErrors && !ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.BTriangleRaytracing)
            {
                int totalFaceCount = 0;
                CountFaces(scene_IGD, ref totalFaceCount);
                string frmText = "percentage of unsupported faces: " + Math.Round(returnLogList.Count * 100.0 / totalFaceCount, 2).ToString() + "% (" + returnLogList.Count + "/" + totalFaceCount + ")";
                ralneDex.OCL_Raytracer_Connection.frmFailedList frmFailed = new ralneDex.OCL_Raytracer_Connection.frmFailedList(returnLogList, frmText);
                // The dialog result selects one of three paths: OK retries with triangle ray
                // tracing, Cancel aborts, and any other result continues with the partial
                // translation.
                DialogResult result = frmFailed.ShowDialog(ralneDex.FX64_Utility.InvMainFrame);

                if (result == DialogResult.OK)
                {
                    //continue calculation with planar faces
                    ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.BTriangleRaytracing = true;
                    // The retry restarts the whole method, including a fresh export from Inventor,
                    // and the nested call's resultSet becomes this call's result.
                    RunCalculation(oAsm, out resultSet, argCalculationStopper, bSerialSim, bSkipDetectorDisplay);
                    // In a serial simulation the triangle setting stays on for the following runs.
                    // Otherwise it is set back to false, the value it had before the retry.
                    if (!bSerialSim)    //otherwise set in GetRays
                    {
                        ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.BTriangleRaytracing = false;
                    }
                    return;
                }
                else if (result == DialogResult.Cancel)
                {
                    // Cancel aborts the run. In serial mode the stopper process is killed as well.
                    ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.Invoke(new MethodInvoker(() => ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.lblStatus.Text = "GPU Simulation Aborted"));
                    //abort
                    if (bSerialSim)
                    {
                        try
                        {
                            if (CalculationStopper != null)
                            {
                                CalculationStopper.Kill();
                                
                                // Waits for the process to exit by polling every 100 ms, and gives
                                // up after more than 10 seconds. Any exception from Kill or the
                                // polling is ignored.
                                long ticksWaited = DateTime.Now.Ticks;
                                while (!CalculationStopper.HasExited)
                                {
                                    System.Threading.Thread.Sleep(100);
                                    if (TimeSpan.FromTicks((DateTime.Now.Ticks - ticksWaited)).TotalSeconds > 10)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    return;
                }
                else
                {
                    //continue anyway
                    if (bSerialSim)
                    {
                        // Continuing in serial mode sets BIgnoreTranslationErrors, so later serial
                        // runs skip this dialog and keep the partial translation.
                        ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.BIgnoreTranslationErrors = true;
                    }
                }
            }
            ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.Invoke(new MethodInvoker(() => ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.lblStatus.Text = "Initialize OpenCL Kernels"));

            //Set Kernel Modes
            Configuration conf = new Configuration();
            try
            {
                // With the polynomial solver setting on, the full configuration is used. Otherwise
                // the configuration is derived from the translated scene. Any exception is logged
                // and aborts the run before the ray tracer is touched.
                if (ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.BLoadPolynomialSolver)
                {
                    conf = Configuration.Full();
                }
                else
                {
                    conf = new Configuration(scene_OCL);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error creating the configuration for the Raytracing kernels", "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ralneDex.FX64_Utility.Log(exc.ToString());
                return;
            }

            //Make sure the ray tracer is initialized
            if (ralneDex.FX64_Utility.RayTracer == null)
            {
                // The ray tracer may still be uninitialized at this point. If initialization
                // fails, the run aborts with resultSet null.
                if (!ralneDex.FX64_Utility.InitalizeRayTracer())
                {
                    MessageBox.Show("Error initializing the Raytracer! GPU functionality must be skipped.", "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // Exactly one precision flag is set, with double preferred, so the configuration names
            // a single precision before ReInitialize.
            if (ralneDex.FX64_Utility.RayTracer.IsDoubleAvailable())
            {
                conf.InfrastructureDouble = true;
                conf.InfrastructureFloat = false;
            }
            else if (ralneDex.FX64_Utility.RayTracer.IsFloatAvailable())
            {
                conf.InfrastructureDouble = false;
                conf.InfrastructureFloat = true;
            }
            else
            {
                MessageBox.Show("GPU Error - both the 'double' and the 'float' version of the GPU kernel are not available. GPU Simulation aborted.", "FX64 LambdaSpect Raytracing", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // ReInitialize applies the configuration, and the kernel version is then selected in
            // the same preference order so it matches the flag set above. No else branch is
            // needed, because the checks above already returned when neither version exists.
            ralneDex.FX64_Utility.RayTracer.ReInitialize(conf);

            if (ralneDex.FX64_Utility.RayTracer.IsDoubleAvailable())
            {
                ralneDex.FX64_Utility.RayTracer.SelectDoubleVersion();
            }
            else if (ralneDex.FX64_Utility.RayTracer.IsFloatAvailable())
            {
                ralneDex.FX64_Utility.RayTracer.SelectFloatVersion();
            }

            ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.Invoke(new MethodInvoker(() => ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.lblStatus.Text = "Analyse Inventor Assembly"));

            // Without a caller-supplied stopper, CalculationStopper.exe is started from the system
            // folder, with the two-letter UI language code and the back color style as arguments.
            // Standard input is redirected, which requires UseShellExecute to be false, so
            // DisplayProgress can write progress lines to it.
            if (CalculationStopper == null)
            {
                ProcessStartInfo psi = new ProcessStartInfo(System.IO.Path.Combine(ralneDex.FX64_Utility.SystemFolder, "CalculationStopper.exe"), System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + " " +            // the language setting
                    ralneDex.FX64_Utility.BackColorStyleString);
                psi.UseShellExecute = false;
                psi.RedirectStandardInput = true;
                CalculationStopper = Process.Start(psi);
            }

            // Builds ray arrays for the light sources that need CPU ray generation. The result is
            // null when no light source qualifies, which keeps the default kernel settings below.
            CpuGeneratedRays = this.initCpuRays(scene_OCL.lights.Count);

            KernelSettings ksSettings = new KernelSettings();
            // Default global work size, used when no light source has CPU-generated rays.
            ksSettings.globalWorkSize[0] = 131072; //  2 ^ 15 * 4

            if (CpuGeneratedRays != null)
            {
                // With CPU rays, the kernel runs with a local size of 1 and one work item per ray
                // of the first dictionary entry. Eight doubles make one ray, so 800000 doubles
                // give 100000 work items.
                ksSettings.localWorkSize = new int[] { 1 };
                ksSettings.globalWorkSize = new int[] { CpuGeneratedRays.Values.First().Length / 8 };

                // Each CPU-driven light gets its ray count from its own array. The dictionary key
                // is the light's index in scene_OCL.lights, and the element is read, changed and
                // written back at that index.
                foreach (KeyValuePair<int, double[]> kvp in CpuGeneratedRays)
                {
                    RayTracerOpenCL.OCLDouble.oclLightSource oclLSource = scene_OCL.lights[kvp.Key];
                    oclLSource.raysCount = kvp.Value.Length / 8;
                    scene_OCL.lights[kvp.Key] = oclLSource;
                }
            }

            // Detector data held by the shared ray tracer is cleared before this run's simulation.
            ralneDex.FX64_Utility.RayTracer.ClearDetectorData();

            //write ray data to hard drive
            BaseRayTracer.DReportRays reportRays = null;
            RayStorage.SQLiteRayStorage rayStorage = null;
            string sSubFolderTimeStamp = "";
            string sRayDataFolder = "";
            // Rays are recorded to disk when saving GPU rays is enabled or OpenCL debugging is on.
            // The folder name combines the first detector's occurrence with a time stamp, and the
            // same time stamp later names the per-detector result folders.
            if (ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.BSaveGPURays || ralneDex.FX64_Utility.LambdaSpectApplication.SimulationSettings.OclDebug)
            {
                sSubFolderTimeStamp = ralneDex.FX64_Utility.CreateTimeStampString();
                sRayDataFolder = ralneDex.FX64_Utility.CreateSqlraydataPath(GetFaceOcc(DetectorIdTable.First().faceID), sSubFolderTimeStamp);
                if (!System.IO.Directory.Exists(sRayDataFolder))
                    System.IO.Directory.CreateDirectory(sRayDataFolder);
                rayStorage = new RayStorage.SQLiteRayStorage(sRayDataFolder + "\\rays.sqlite");

                // reportRays forwards rays reported by the simulation to the SQLite storage. It
                // stays null when recording is off.
                reportRays = rayStorage.AddRays;

                // Collection begins before Simulate and is ended right after it returns.
                rayStorage.BeginCollectingRays();

                // The scene geometry, the OpenCL scene and all three ID maps are stored next to
                // the ray database, so the recorded IDs can be mapped back to Inventor faces
                // later.
                ralneDex.FX64_Serialization.writeXML<GeometryDefinitions.Assembly>(scene_IGD, sRayDataFolder + "\\SceneGeometry.xml");
                ralneDex.FX64_Serialization.writeXML<SceneDefinition_OpenCL>(scene_OCL, sRayDataFolder + "\\SceneOCL.xml");
                ralneDex.FX64_Serialization.writeXML<List<ImportGeometry.Translation.IdPair>>(FaceIdTable, sRayDataFolder + "\\SceneFaceIdMap.xml");
                ralneDex.FX64_Serialization.writeXML<List<ImportGeometry.Translation.IdPair>>(DetectorIdTable, sRayDataFolder + "\\SceneDetectorIdMap.xml");
                ralneDex.FX64_Serialization.writeXML<List<ImportGeometry.Translation.IdPair>>(LightSourceIdTable, sRayDataFolder + "\\SceneLightSourceIdMap.xml");
            }

            ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.Invoke(new MethodInvoker(() => ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.lblStatus.Text = "Start GPU Simulation"));
            // The callbacks are handed over in this order: the CPU ray decision, the chunk
            // supplier, the abort check, the progress report and the optional ray recorder.
            ralneDex.FX64_Utility.RayTracer.Simulate(scene_OCL,
                ksSettings,
                RequiresCpuRayGeneration,
                GetChunkOfCoords,
                SimulationAborted,
                DisplayProgress,
                reportRays);

            if (rayStorage != null)
            {
                rayStorage.EndCollectingRays();
            }
            // A stopper that is still running means the simulation finished normally. It is killed
            // only outside serial mode; in serial mode it is left running for the following runs.
            // A stopper that has exited means the user aborted, and the method returns with
            // resultSet null.
            if (CalculationStopper != null)
            {
                if (!CalculationStopper.HasExited)
                { 
                    //Simulation has been successfully completed. Terminate the CalculationStopper process as well.
                    if (!bSerialSim)
                    {
                        CalculationStopper.Kill();
                        CalculationStopper = null;
                    }
                }
                else
                {
                    //the user has manually aborted the simulation using the CalculationStopper
                    ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.Invoke(new MethodInvoker(() => ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.lblStatus.Text = "Simulation Aborted"));
                    return;
                }
            }
            
            // One result is built per translated detector. The detector's numeric object ID
            // fetches its data from the ray tracer, and its face ID string is kept for locating
            // the Inventor occurrence.
            resultSet = new List<BitmapAndId>();
            foreach (ImportGeometry.Translation.IdPair bDetectorobjectID in this.DetectorIdTable)
            {
                DetectorData detdata = ralneDex.FX64_Utility.RayTracer.GetDetectorData((int)bDetectorobjectID.objectID);

                BitmapAndId bdBitmap = new BitmapAndId();

                // PlotTypeSelected picks the image: 0 colorful, 1 lumen gray, 2 grayscale. The
                // configured overlay is applied to 1 and 2 only, and any other value leaves bmp
                // null.
                switch (ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.PlotTypeSelected)
                {
                    case 0:
                        bdBitmap.bmp = detdata.ColorfulImage;
                        break;
                    case 1:
                        if (ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.DetectorOverlay == null)
                        {
                            bdBitmap.bmp = detdata.LumenGrayImage;
                        }
                        else
                        {
                            bdBitmap.bmp = ralneDex.FX64_Utility.OverlayImage(detdata.LumenGrayImage, ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.DetectorOverlay.GetBitmap(true));
                        }
                        break;
                    case 2:
                        if (ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.DetectorOverlay == null)
                        {
                            bdBitmap.bmp = detdata.GrayscaleImage;
                        }
                        else
                        {
                            bdBitmap.bmp = ralneDex.FX64_Utility.OverlayImage(detdata.GrayscaleImage, ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.DetectorOverlay.GetBitmap(true));
                        }
                        break;
                }

                
                bdBitmap.Id = bDetectorobjectID.faceID;

                resultSet.Add(bdBitmap);

                // Each detector's data is also saved to its own folder. The folder is named with
                // the run's time stamp, or with an empty stamp when rays are not recorded.
                ComponentOccurrence occAsm = GetFaceOcc(bDetectorobjectID.faceID);
                string sRayDataFolderCorrespondingToDetector = ralneDex.FX64_Utility.CreateDetectorPath(occAsm, true, sSubFolderTimeStamp);
                frmDetectorOCL.SaveDetectorData(detdata, sRayDataFolderCorrespondingToDetector);
            }

            //show images in face image stickers and update detector
            try
            {
                // With bSkipDetectorDisplay the bitmaps stay alive and are returned through
                // resultSet. Otherwise they are shown in the model, disposed, and resultSet is set
                // to null.
                if (!bSkipDetectorDisplay)
                {
                    ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.Invoke(new MethodInvoker(() => ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.lblStatus.Text = "Update Detectors"));
                    ShowBitmaps(resultSet);

                    long raycount = 0;
                    GetTotalRaycount(scene_IGD, ref raycount);
                    StringBuilder diag = new StringBuilder();
                    diag.Append("raycount: ");
                    // Counts above 1000 use scientific notation, so 1500000 becomes 1.5E+06, while
                    // 1000 itself prints as 1000.
                    if (raycount > 1000)
                    {
                        diag.Append(string.Format("{0:0.##E+00}", raycount));
                    }
                    else
                    {
                        diag.Append(raycount.ToString().Trim());
                    }
                    diag.Append(" elapsed time: ");
                    // Elapsed time is rounded to three decimals, so 12.3456 s prints as 12.346 s.
                    diag.Append(Math.Round(TimeSpan.FromTicks((DateTime.Now.Ticks - dt1)).TotalSeconds, 3).ToString() + " s");
                    ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.Invoke(new MethodInvoker(() => ralneDex.FX64_Utility.LambdaSpectApplication.BrowserDialog.lblStatus.Text = diag.ToString()));

                    //dispose Bitmaps as the FX64 detector Form would not need the Bitmaps as of now
                    for (int i = 0; i < resultSet.Count; i++)
                    {
                        resultSet[i].bmp.Dispose();
                    }

                    resultSet = null;

                    // An open detector window is refreshed from the detector folder of its
                    // occurrence. If its object is not an occurrence, or no data loads, the window
                    // is closed instead.
                    frmDetectorOCL openDetectorForm = System.Windows.Forms.Application.OpenForms.OfType<frmDetectorOCL>().FirstOrDefault();
                    if (openDetectorForm != null)
                    {
                        DetectorData detData = null;
                        if (openDetectorForm.cadObject != null)
                        {
                            if (openDetectorForm.cadObject as ComponentOccurrence != null)
                            {
                                string detectorSubfolderPath = ralneDex.FX64_Utility.CreateDetectorPath(openDetectorForm.cadObject as ComponentOccurrence, true, "");
                                detData = frmDetectorOCL.LoadDetectorData(detectorSubfolderPath, true, true);
                            }
                        }

                        if (detData != null)
                        {
                            openDetectorForm.UpdateDetector(detData);
                            openDetectorForm.Invalidate();
                        }
                        else
                        {
                            openDetectorForm.Close();
                        }
                    }
                }
            }
            catch
            {
            }


            // Any exception in the display block above is ignored, so this debug step still runs.
            // With debugging on and rays recorded, a ray viewer reads the SQLite file and draws
            // the rays into the Inventor view, using the dark or light background color that
            // matches the current style.
            if (ralneDex.FX64_Utility.LambdaSpectApplication.SimulationSettings.OclDebug)
            {
                if (rayStorage != null)
                {
                    string sRays = sRayDataFolder + "\\rays.sqlite";
                    long startRayAttributeId = -1;
                    SysaTra.frmRayData miniFormDebug = new SysaTra.frmRayData(sRays, ralneDex.FX64_Utility.InvApp,
                        ralneDex.FX64_Utility.BackColorStyle == ralneDex.FX64_Utility.BackColorStyles.DarkBackground ? ralneDex.FX64_Utility.DarkBackground.ToArgb() : ralneDex.FX64_Utility.LightBackground.ToArgb(),
                        ralneDex.FX64_Utility.ForeColor.ToArgb(), ralneDex.FX64_Utility.Language, ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent, startRayAttributeId);
                    miniFormDebug.CreateInventorDebugRays();
                    //invalidate Inventor view
                    ralneDex.FX64_Utility.InvApp.ActiveView.Update();
                }
            }
        }

        [Obsolete]
        private void CheckForPolynomial(ref GeometryDefinitions.Assembly scene_IGD)
        {
            // Asks whether to turn on loading of the polynomial solver when RequiresPoly finds
            // dependent geometry. Only a Yes answer changes the setting, and the scene itself is
            // not modified despite the ref parameter.
            String sWarning = "The current scene (assembly) contains elements that require the 'polynomial solver' kernel to simulate properly. You specified in the General Settings that " +
                "the kernel should not be loaded. Do you want to change the setting and load the polynomial solver?" + Environment.NewLine + Environment.NewLine +
                "Note: if you don't load the kernel, the program will translate the dependent features as polygon approximations instead";

            // The same exact language string check as elsewhere picks the German text.
            if (ralneDex.FX64_Utility.Language == "Deutsch")
            {
                sWarning = "Die momentan geladene Szene (Baugruppe) enthält Elemente die zur korrekten Simulation den 'polynomial solver' OpenCL Kernel benötigen. Sie haben in den " +
                    "Einstellungen angegeben dass der Kernel nicht automatisch geladen werden soll. Soll das Programm diese Einstellung ändern und den Kernel laden?" + Environment.NewLine + Environment.NewLine +
                    "Hinweis: Wenn Sie den Kernel nicht laden wird das Programm die davon abhängigen Geometrien stattdessen als Polygonmodelle näherungsweise übersetzen";
            }

            if (RequiresPoly(scene_IGD))
            {
                if (MessageBox.Show(sWarning, "FX64 LambdaSpect OpenCL Kernel", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    ralneDex.FX64_Utility.LambdaSpectApplication.GeneralSettings.BLoadPolynomialSolver = true;
                }
            }
        }

        /// <summary>
        /// search the scene for geometry that cannot be translated without usage of the polynomial kernel
        /// </summary>
        /// <returns></returns>
        [Obsolete]
        private bool RequiresPoly(GeometryDefinitions.Assembly scene_IGD)
        {
            // Depth-first search that returns on the first match. A match is a hole, rectangular
            // pocket or side pole feature, or any face with revolution geometry, found in this
            // assembly's parts or in a subassembly.
            foreach (GeometryDefinitions.Part prt in scene_IGD.Parts)
            {
                foreach (GeometryDefinitions.Feature ftr in prt.Features)
                {
                    if (ftr.FeatureType == GeometryDefinitions.Geometry.FeatureTypesEnum.hole ||
                        ftr.FeatureType == GeometryDefinitions.Geometry.FeatureTypesEnum.rectPocket ||
                        ftr.FeatureType == GeometryDefinitions.Geometry.FeatureTypesEnum.sidePoleFeature)
                        return true;
                }
                foreach (GeometryDefinitions.Face fc in prt.Faces)
                {
                    if (fc.Geometry.GeometryType == GeometryDefinitions.Geometry.FaceTypesEnum.revolution)
                        return true;    //for conical faces
                }
            }
            foreach (GeometryDefinitions.Assembly asm in scene_IGD.SubAssemblies)
            {
                if (RequiresPoly(asm))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Counts the max polygon count of all translated objects
        /// </summary>
        /// <param name="scene_OCL">the Scene to test</param>
        /// <returns></returns>
        private int GetPolygonCount(ref RayTracerOpenCL.SceneDefinition_OpenCL scene_OCL)
        {
            // Sums polygon counts over the translated objects of polygon type. For these objects,
            // the first value at the object's geoParametersIndex holds its polygon count, so two
            // polygon objects with 12 and 30 give 42. Other geometry types add nothing.
            int iRes = 0;
            for (int i = 0; i < scene_OCL.pObjects.Count; i++)
            {
                var soLoc = scene_OCL.pObjects[i];
                if (soLoc.surfaceGeometry.geometry.type == oclGeometryType.goPolygon)
                {
                    int geoParamIndex = scene_OCL.pObjects[i].surfaceGeometry.geometry.geoParametersIndex;
                    int poC = (int)scene_OCL.parameters[geoParamIndex];
                    iRes = iRes + poC;
                }
            }
            return iRes;
        }

        private void GetObjectCount(ref SceneDefinition_OpenCL scene_OCL, out int pObjects, out int geoParameters)
        {
            // Reports how many translated objects and geometry parameter values the scene holds.
            pObjects = scene_OCL.pObjects.Count;
            geoParameters = scene_OCL.parameters.Count;
        }

        /// <summary>
        /// Creates Light rays from a specified image file
        /// </summary>
        /// <param name="faceProxy">the light face that uses imageraytracing</param>
        /// <param name="data"></param>
        private void CreateRaysFromImage(Inventor.FaceProxy faceProxy, out double[] data)
        {
            // The image comes from the first image in the part's sketch named ImageLightsource.
            // Inventor collections are 1-based, so index 1 is the first.
            string ZimagePath = (faceProxy.ContainingOccurrence.Definition as PartComponentDefinition).Sketches["ImageLightsource"].SketchImages[1].ReferencedFileDescriptor.FileDescriptor.FullFileName;
            System.Drawing.Bitmap image = (Bitmap)Bitmap.FromFile(ZimagePath);

            //Construct the rayOrigin from the four edges of th face
            double[] rayNormal, leftbottom, top_to_bottom, left_to_right;
            // The origin and both step vectors come back already scaled to one pixel.
            GetLocalCoordinates(ref faceProxy, ref image, out leftbottom, out rayNormal, out top_to_bottom, out left_to_right);

            // Room for ten waves per pixel at eight doubles each. When a spectrum has fewer waves,
            // the unused tail stays zero.
            data = new double[image.Width * image.Height * 10 * 8]; //y * x * spectralsteps (2nm steps) * 8

            double[] rayOrigin = new double[3];
            // Both step vectors have the pixel length, so these lengths equal the pixel size, and
            // multiplying by the pixel index gives the offset. For example, a pixel size of 0.1 at
            // pixel (3, 2) moves 0.3 along left_to_right and 0.2 along top_to_bottom.
            double sourceWidthLength = ralneDex.FX64_Math.GetVectorLength(left_to_right);    
            double sourceHeightLength = ralneDex.FX64_Math.GetVectorLength(top_to_bottom);
            double intensityScalingfactor = 0.0;
            OpticData.FX64_Spectrum spectrum = null;
            int dataCounter = 0;

            for (int width = 0; width < image.Width; width++)
            {
                for (int height = 0; height < image.Height; height++)
                {
                    // Each pixel color is turned into a spectrum. Every wave of that spectrum
                    // becomes one ray that starts at the pixel's origin and points along the face
                    // normal.
                    spectrum = ralneDex.FX64_SpectralColor.GetSpectrumFromColor(image.GetPixel(width, height), false);

                    rayOrigin = ralneDex.FX64_Math.TranslatePoint(leftbottom, ralneDex.FX64_Math.SetVectorLength(top_to_bottom, sourceHeightLength * height));
                    rayOrigin = ralneDex.FX64_Math.TranslatePoint(rayOrigin, ralneDex.FX64_Math.SetVectorLength(left_to_right, sourceWidthLength * width));

                    foreach (OpticData.Wave wave in spectrum.Waves)
                    {
                        data[dataCounter++] = rayOrigin[0];
                        data[dataCounter++] = rayOrigin[1];
                        data[dataCounter++] = rayOrigin[2];
                        data[dataCounter++] = rayNormal[0];
                        data[dataCounter++] = rayNormal[1];
                        data[dataCounter++] = rayNormal[2];
                        // The raw intensities are summed, so they can be rescaled to the light
                        // source's total intensity afterwards.
                        intensityScalingfactor += wave.Intensity;
                        data[dataCounter++] = wave.Intensity;
                        data[dataCounter++] = GetImageSourceID(wave.Length);
                    }
                }
            }

            //scale output
            double overalllIntensity = ralneDex.Extensions.GetAttribute<double>(faceProxy.ContainingOccurrence, "FX64_LightSource_Intensity", 100.0);
            double interationScaling = overalllIntensity / intensityScalingfactor;
            for (int i = 6; i < data.Length; i += 8)
            {
                data[i] *= interationScaling;
            }
        }

        /// <summary>
        /// A workaround method for calculating the interation id, using the exact wavelength sampling in 10nm steps
        /// </summary>
        /// <param name="wavelength"></param>
        /// <returns></returns>
        private double GetImageSourceID(double wavelength)
        {
            // Maps the exact wavelengths 380, 420, 455, 495, 530, 570, 605, 645, 680 and 720 to
            // IDs 1 to 10, in that order. Any other value, including one that differs only by
            // rounding, gives -1.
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
            else
                return -1;
        }

        /// <summary>
        /// Translates the face evaluator data from the Inventor Coordinate System, to the local (0,0,0) to (0,0,1) system.
        /// </summary>
        private static void GetLocalCoordinates(ref FaceProxy lightSourceFace, ref Bitmap sourceImage, out double[] Origin, out double[] Normal, out double[] TopDownStep, out double[] LeftRightStep)
        {
            //planar normal at stretched regions is undefined, thus this demands for the normal at a location inside the face
            double[] surfacePoint = new double[3];
            // The normal is taken at a point Inventor reports as lying on the face. It is used
            // unchanged as the direction of every ray built from the image.
            Normal = new double[3];
            lightSourceFace.PointOnFace.GetPointData(ref surfacePoint);
            lightSourceFace.Evaluator.GetNormalAtPoint(ref surfacePoint, ref Normal);

            //Local Origin is recognized at the point closest to the camera, TopDown and LeftRightStep sind the steps needed to fulfill the hole rectangular source area
            Box2d RangeBox = lightSourceFace.Evaluator.ParamRangeRect;
            // The parameter range is shrunk on each side by one hundredth of its extent divided by
            // InventorScaling. For example, a range of 10 with a scaling of 10 moves each edge
            // inward by 0.01, which keeps the sample points off the face boundary.
            double offsetx = (RangeBox.MaxPoint.X - RangeBox.MinPoint.X) / ralneDex.FX64_Utility.InventorScaling;
            double offsety = (RangeBox.MaxPoint.Y - RangeBox.MinPoint.Y) / ralneDex.FX64_Utility.InventorScaling;

            double[] lowerLeft = new double[2] { RangeBox.MinPoint.X + offsetx / 100, RangeBox.MinPoint.Y + offsety / 100 };
            double[] upperRight = new double[2] { RangeBox.MaxPoint.X - offsetx / 100, RangeBox.MaxPoint.Y - offsety / 100 };
            // PutBoxData writes the shrunken corners back into RangeBox, so the reads below see
            // the inset range.
            RangeBox.PutBoxData(ref lowerLeft, ref upperRight);

            double[] lowerLeftUpperRightCoords = new double[3 * 3];//x,y,z in 3 points each
            // Three parameter points are evaluated in one call: (min u, max v), (min u, min v) and
            // (max u, max v). The model points come back as consecutive xyz triples.
            double[] coords = new double[3 * 2] { RangeBox.MinPoint.X, RangeBox.MaxPoint.Y, RangeBox.MinPoint.X, RangeBox.MinPoint.Y, RangeBox.MaxPoint.X, RangeBox.MaxPoint.Y };
            lightSourceFace.Evaluator.GetPointAtParam(ref coords, ref lowerLeftUpperRightCoords);
            // The first point becomes the origin. The vectors to the second and third points span
            // the face along v and along u.
            Origin = new double[3] { lowerLeftUpperRightCoords[0], lowerLeftUpperRightCoords[1], lowerLeftUpperRightCoords[2] };
            TopDownStep = ralneDex.FX64_Math.VectorTo(Origin, new double[3] { lowerLeftUpperRightCoords[3], lowerLeftUpperRightCoords[4], lowerLeftUpperRightCoords[5] });
            LeftRightStep = ralneDex.FX64_Math.VectorTo(Origin, new double[3] { lowerLeftUpperRightCoords[6], lowerLeftUpperRightCoords[7], lowerLeftUpperRightCoords[8] });

            // The pixel size is the smaller of face width over image width and face height over
            // image height, so pixels stay square and the image fits on the face. For example, a
            // face of 20 by 10 units with a 200 by 50 image gives 0.1 and 0.2, so 0.1 is used.
            double pixelscaleHorizontal = ralneDex.FX64_Math.GetVectorLength(LeftRightStep) / sourceImage.Width;
            double pixelscaleVertical = ralneDex.FX64_Math.GetVectorLength(TopDownStep) / sourceImage.Height;
            double pixelScale = pixelscaleHorizontal < pixelscaleVertical ? pixelscaleHorizontal : pixelscaleVertical;

            // Both step vectors keep their direction but get the pixel length, which
            // CreateRaysFromImage multiplies by the pixel index.
            TopDownStep = ralneDex.FX64_Math.SetVectorLength(TopDownStep, pixelScale);
            LeftRightStep = ralneDex.FX64_Math.SetVectorLength(LeftRightStep, pixelScale);
        }

        /// <summary>
        /// Returns the Image of the Detector with the most pixels in x and y direction
        /// </summary>
        /// <param name="scene_IGD"></param>
        private void GetLargestImageDetector(GeometryDefinitions.Assembly scene_IGD, ref Size largestSize)
        {
            // Keeps the detector with the largest pixel area seen so far in largestSize, which the
            // caller starts at 0 x 0. The strict comparison keeps the first of equal areas, and
            // subassemblies are searched recursively with the same reference.
            foreach (GeometryDefinitions.Part prt in scene_IGD.Parts)
            {
                foreach (GeometryDefinitions.Face fc in prt.Faces)
                {
                    if (fc.OpticalProperties != null && fc.OpticalProperties.Detector != null && (fc.OpticalProperties.Detector.Height * fc.OpticalProperties.Detector.Width > largestSize.Height * largestSize.Width))
                    {
                        largestSize.Height = fc.OpticalProperties.Detector.Height;
                        largestSize.Width = fc.OpticalProperties.Detector.Width;
                    }
                }
            }

            foreach (GeometryDefinitions.Assembly asm in scene_IGD.SubAssemblies)
            {
                this.GetLargestImageDetector(asm, ref largestSize);
            }
        }

        private bool ContainsSizeZeroDetector(GeometryDefinitions.Assembly scene_IGD)
        {
            // Returns true on the first detector face with zero height or width, whether in this
            // assembly's parts or in any subassembly. Faces without optical properties or without
            // a detector are skipped.
            foreach (GeometryDefinitions.Part prt in scene_IGD.Parts)
            {
                foreach (GeometryDefinitions.Face fc in prt.Faces)
                {
                    if (fc.OpticalProperties != null 
                        && fc.OpticalProperties.Detector != null 
                        && (fc.OpticalProperties.Detector.Height == 0 || fc.OpticalProperties.Detector.Width == 0))
                    {
                        return true;
                    }
                }
            }

            foreach (GeometryDefinitions.Assembly asm in scene_IGD.SubAssemblies)
            {
                if (this.ContainsSizeZeroDetector(asm))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Analyses the Inventor Model Geometry for unsupported Goemetry types. Every Document that reauires
        /// such geometry in order to be recognized properly is skipped immediately.
        /// </summary>
        /// <param name="oAsm">the Inventor model document</param>
        /// <returns>true if the model contains Geometry that cannot be translated properly, false otherwise.</returns>
        [Obsolete]
        private static bool ContainsUnsupportedGeometry(AssemblyDocument oAsm)
        {
            //roundabout code to recursivley query contained subassemblies
            List<ComponentOccurrence> occs = new List<ComponentOccurrence>(oAsm.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>());

            // Checks each face of the occurrences of the top-level assembly definition and returns
            // true on the first problem found. Problems are a B-spline or torus surface, a
            // B-spline edge, or a face with more than two edge loops. A face with two loops is
            // accepted only with two circular edges or with fewer than two edges.
            foreach (ComponentOccurrence occ in occs)
            {
                foreach (SurfaceBody sb in occ.SurfaceBodies)
                {
                    foreach (Inventor.Face fc in sb.Faces)
                    {
                        if (fc.Geometry as BSplineSurface != null)
                            return true;
                        if (fc.Geometry as Inventor.Torus != null)
                            return true;
                        foreach (Inventor.Edge edge in fc.Edges)
                        {
                            if (edge.GeometryType == CurveTypeEnum.kBSplineCurveType)
                                return true;
                        }
                        if (fc.EdgeLoops.Count > 2)
                            return true;    //more than 2 loops not supported
                        if (fc.EdgeLoops.Count == 2)
                        {
                            if (fc.Edges.Count > 2)
                                return true;    //special case
                            if (fc.Edges.Count == 2)
                            {
                                // Inventor edge collections are 1-based, so items 1 and 2 are the
                                // two edges.
                                if (fc.Edges[1].GeometryType != CurveTypeEnum.kCircleCurveType)
                                    return true;   // special case
                                if (fc.Edges[2].GeometryType != CurveTypeEnum.kCircleCurveType)
                                    return true;   // special case
                            }
                        }
                    }
                }
            }

            return false;

        }

        /// <summary>
        /// Reports simulation progress to CalculationStopper or any other process that is designed to process this data
        /// </summary>
        /// <param name="total"></param>
        /// <param name="current"></param>
        private void DisplayProgress(long total, long current)
        {
            // Writes one line per call to the stopper's redirected standard input, in the form
            // total;current;Simulate Rays, for example 1000;250;Simulate Rays. Without a stopper
            // nothing is reported, and with one every call takes at least 50 ms.
            if (CalculationStopper != null)
            {
                CalculationStopper.StandardInput.WriteLine(total.ToString() + ";" + current.ToString() + ";Simulate Rays");
                System.Threading.Thread.Sleep(50);  //thread sleep seems to prevent CalculationStopper from crashing
            }
        }

        /// <summary>
        /// Checks if the calculation was aborted
        /// </summary>
        /// <returns>true if the calculation has been aborted manually by the user, false otherwise</returns>
        private bool SimulationAborted()
        {
            // The stopper signals an abort by exiting. With no stopper, the simulation is never
            // reported as aborted.
            if (CalculationStopper != null)
            {
                if (CalculationStopper.HasExited)
                {
                    //the user has manually aborted the simulation using the CalculationStopper so stop the GPU process
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Enumerates all objects that require CPU Translation of LightRays
        /// </summary>
        /// <returns>A Dictionary containing LightSourceIDs vs. Ray data</returns>
        private Dictionary<int, double[]> initCpuRays(int sourceCount)
        {
            // Stays null until the first qualifying light source is found, so a null return tells
            // RunCalculation and GetChunkOfCoords that no CPU rays exist.
            Dictionary<int, double[]> CpuGenRays = null;

            //for all light sources with occurrence attribute "OCLLightSource_ObjectID" the attributes are analysed and stored into a dictionary. If a problem occurs (e.g. the known difference
            // between x and y focal length for modelling light sources with cylindric lenses, cpu translation is requested for the respective light source)
            // int = OCLLightSourceID, double[] = Raydata
            Inventor.Face lightSourceFace = null;
            Inventor.ComponentOccurrence lightSourceOcc = null;
            ralneDex.FX64_LightSourceIES lsIES = null;
            ralneDex.FX64_LightSourceCustom lsCustom = null;
            bool bImageRaytracing = false;

            // Visits each light index of the translated scene. A light is skipped when it has no
            // entry in LightSourceIdTable, or when IsSpecialCase holds for its Inventor object,
            // which is the case for anything that is not a face proxy and for circular,
            // rectangular or elliptic faces.
            for (int lightSourceId = 0; lightSourceId < sourceCount; lightSourceId++)
            {
                bImageRaytracing = false;
                if ((LightSourceIdTable == null) || !LightSourceIdTable.Any<ImportGeometry.Translation.IdPair>(delegate(ImportGeometry.Translation.IdPair map) { return map.objectID == lightSourceId; }) || (IsSpecialCase(GetInventorFace(LightSourceIdTable.First<ImportGeometry.Translation.IdPair>(delegate(ImportGeometry.Translation.IdPair map) { return map.objectID == lightSourceId; }).faceID)) && !bImageRaytracing))
                    continue;

                if (CpuGenRays == null)
                    CpuGenRays = new Dictionary<int, double[]>();

                object inv = GetInventorFace(LightSourceIdTable.First<ImportGeometry.Translation.IdPair>(delegate(ImportGeometry.Translation.IdPair map) { return map.objectID == lightSourceId; }).faceID);

                if (inv is Inventor.Face)
                {
                    if (bImageRaytracing)
                    {
                        double[] data;
                        CreateRaysFromImage(inv as FaceProxy, out data);
                        CpuGenRays.Add(lightSourceId, data);
                    }
                    else
                    {
                        // The custom light source that owns this face is looked up in the
                        // simulation's light source list. Its GetRays is then called with the
                        // light simulation settings and the stopper, and its coordinate arrays are
                        // read afterwards.
                        lightSourceFace = (inv as Inventor.Face);
                        lsCustom = (ralneDex.FX64_LightSourceCustom)ralneDex.FX64_Utility.LambdaSpectApplication.Simulation.LightSources.FirstOrDefault(ls =>
                            ls is ralneDex.FX64_LightSourceCustom && (ls as ralneDex.FX64_LightSourceCustom).LightFaces.Any(face => face as Inventor.Face == lightSourceFace));
                        lsCustom.GetRays(lsCustom, ralneDex.FX64_Utility.LambdaSpectApplication.Simulation.LightSimSettings, true, CalculationStopper);
                        // The source arrays hold xyz triples, so ray k sits at index 3k there and
                        // at 8k in data. For example, 300 coordinates give 100 rays and 800
                        // doubles. Each ray gets flux 1 and wave ID -1.
                        double[] data = new double[lsCustom.adVertexCoords.Length / 3 * 8];
                        for (long dataIdex = 0; dataIdex < lsCustom.adVertexCoords.Length / 3 * 8; dataIdex = dataIdex + 8)
                        {
                            data[dataIdex] = lsCustom.adVertexCoords[dataIdex / 8 * 3];
                            data[dataIdex + 1] = lsCustom.adVertexCoords[dataIdex / 8 * 3 + 1];
                            data[dataIdex + 2] = lsCustom.adVertexCoords[dataIdex / 8 * 3 + 2];

                            data[dataIdex + 3] = lsCustom.adNormalVectors[dataIdex / 8 * 3];
                            data[dataIdex + 4] = lsCustom.adNormalVectors[dataIdex / 8 * 3 + 1];
                            data[dataIdex + 5] = lsCustom.adNormalVectors[dataIdex / 8 * 3 + 2];

                            data[dataIdex + 6] = 1;    //one over the number of starting coords

                            data[dataIdex + 7] = -1;
                        }
                        // The array is keyed by the light index, which RunCalculation uses to set
                        // that light's ray count.
                        CpuGenRays.Add(lightSourceId, data);
                    }
                }
                else
                {
                    lightSourceOcc = (inv as Inventor.ComponentOccurrence);
                    lsIES = (ralneDex.FX64_LightSourceIES)ralneDex.FX64_Utility.LambdaSpectApplication.Simulation.LightSources.FirstOrDefault(ls =>
                            ls is ralneDex.FX64_LightSourceIES && (ls as ralneDex.FX64_LightSourceIES).LightSourceOccurrence == lightSourceOcc);

                    lsIES.GetRayData(lsIES, ralneDex.FX64_Utility.LambdaSpectApplication.Simulation.LightSimSettings, CalculationStopper);

                    double[] translation = new double[16];
                    lsIES.LightSourceOccurrence.Transformation.GetMatrixData(ref translation);
                    double[] translationOnly = new double[3] { translation[3], translation[7], translation[11] };
                    List<double> adjustedRaysToMaster = new List<double>();
                    for (int counter = 0; counter < lsIES.Intensities.Count; counter++)
                    {
                        adjustedRaysToMaster.AddRange(translationOnly);
                    }
                    double[] data = new double[lsCustom.adVertexCoords.Length / 3 * 8];
                    for (int dataIdex = 0; dataIdex < lsIES.Intensities.Count * 8; dataIdex = dataIdex + 8)
                    {
                        data[dataIdex] = adjustedRaysToMaster[dataIdex / 8 * 3];
                        data[dataIdex + 1] = adjustedRaysToMaster[dataIdex / 8 * 3 + 1];
                        data[dataIdex + 2] = adjustedRaysToMaster[dataIdex / 8 * 3 + 2];

                        data[dataIdex + 3] = lsIES.Vectors[dataIdex / 8 * 3];
                        data[dataIdex + 4] = lsIES.Vectors[dataIdex / 8 * 3 + 1];
                        data[dataIdex + 5] = lsIES.Vectors[dataIdex / 8 * 3 + 2];

                        data[dataIdex + 6] = lsIES.Intensities[dataIdex / 8];

                        data[dataIdex + 7] = -1;
                    }
                    CpuGenRays.Add(lightSourceId, data);
                }
            }

            return CpuGenRays;
        }

        private bool IsImageSource(object InventorObject)
        {
            if (InventorObject is Inventor.FaceProxy)
            {
                return ((InventorObject as FaceProxy).AttributeSets.get_NameIsUsed("FX64_Optic_Attributes")
                        && (InventorObject as FaceProxy).AttributeSets.get_Item("FX64_Optic_Attributes")
                            .get_NameIsUsed("FX64_LightSource_ImageFace"));
            }
            else if (InventorObject is Inventor.ComponentOccurrence)
            {
                return (InventorObject as ComponentOccurrence).SurfaceBodies.OfType<SurfaceBody>().SelectMany(sb => sb.Faces.OfType<FaceProxy>()).Any(fp => fp.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes")
                        && fp.AttributeSets.get_Item("FX64_Optic_Attributes")
                            .get_NameIsUsed("FX64_LightSource_ImageFace"));
            }
            else
                return false;
        }

        /// <summary>
        /// Determines whether a lightsource requires CPU Raygeneration or not
        /// </summary>
        /// <param name="lightsourceID">the lightsource to check</param>
        /// <param name="reusePreviousRays">determines whether the CPU rays for the last lightsource should be reused</param>
        /// <returns></returns>
        private bool RequiresCpuRayGeneration(int lightsourceID, ref bool reusePreviousRays, ref RayTracerOpenCL.OCLDouble.oclVector lsOffset)
        {
            // Both ref results are reset on every call: rays are never reused, and the offset is a
            // zero vector.
            reusePreviousRays = false;
            lsOffset = new RayTracerOpenCL.OCLDouble.oclVector();
            // Returns true under the same test initCpuRays uses to pick lights, so the ray tracer
            // asks for CPU rays for the lights that received arrays in CpuGeneratedRays.
            if (LightSourceIdTable == null
                || !LightSourceIdTable.Any<ImportGeometry.Translation.IdPair>(delegate(ImportGeometry.Translation.IdPair map) { return map.objectID == lightsourceID; })
                || IsSpecialCase(GetInventorFace(LightSourceIdTable.First<ImportGeometry.Translation.IdPair>(delegate(ImportGeometry.Translation.IdPair map) { return map.objectID == lightsourceID; }).faceID)))
                return false;
            else return true;
        }

        /// <summary>
        /// Gets the chunk of OpenCL light ray compatible data.
        /// </summary>
        /// <param name="lightSourceId">the lightsource for which to get the data</param>
        /// <param name="offset">the starting offset</param>
        /// <param name="count">number of light rays to retrieve</param>
        private void GetChunkOfCoords(int lightSourceId, long offset, int count, out double[] positions, out double[] normals, out double[] fluxes, out int[] waveids)
        {
            // All outputs start null. They stay null when there are no CPU rays or no array for
            // this light; a missing key raises KeyNotFoundException, which is caught and treated
            // the same way.
            positions = null;
            normals = null;
            fluxes = null;
            waveids = null;
            if (CpuGeneratedRays == null)
                return;
            double[] raySource = null;
            try
            {
                raySource = CpuGeneratedRays[lightSourceId];    //{Origin, Normal} Tupels
            }
            catch
            {
                return;
            }
            if (raySource == null)
                return;

            // The output arrays are sized for count rays: three values per position and per
            // normal, and one per flux and per wave ID.
            positions = new double[count * 3];
            normals = new double[count * 3];
            fluxes = new double[count];
            waveids = new int[count];

            // idx walks the chunk in steps of eight doubles, while idxOff adds the starting ray
            // offset. For example, offset 2 and count 3 read doubles 16 to 39 of the source array.
            // The loop stops once idx reaches the array length, leaving the remaining output slots
            // zero.
            for (long idx = 0; idx < count * 8; idx += 8)
            {
                if (raySource.Length > idx)//0 = last object returned index length zero so it would be 0 every time
                {
                    long idxOff = idx + (offset * 8);

                    positions[idx / 8 * 3] = raySource[idxOff];
                    positions[idx / 8 * 3 + 1] = raySource[idxOff + 1];
                    positions[idx / 8 * 3 + 2] = raySource[idxOff + 2];
                    normals[idx / 8 * 3] = raySource[idxOff + 3];
                    normals[idx / 8 * 3 + 1] = raySource[idxOff + 4];
                    normals[idx / 8 * 3 + 2] = raySource[idxOff + 5];
                    fluxes[idx / 8] = raySource[idxOff + 6];
                    // The wave ID is stored as a double in the ray array and truncated to int
                    // here.
                    waveids[idx / 8] = (int)raySource[idxOff + 7];
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// LightSources that do not have a rectangular shape could not be implemented as source meshes thus Inventor Faces are requested
        /// </summary>
        /// <param name="face">should be set an Inventor Face or a RaytracingDummyObject as it wont accept any other type as valid Lightsource</param>
        /// <returns>true if the face is a non rectangular planar lightsource, false otherwise</returns>
        private static bool IsSpecialCase(object face)
        {
            // Anything that is not a face proxy counts as a special case. A face proxy counts when
            // it is circular, rectangular or elliptic, so only other face shapes return false and
            // get CPU rays.
            if (face as Inventor.FaceProxy == null)
                return true;
            return (ralneDex.FX64_LightSourceCustom.IsCircle(face as Inventor.FaceProxy) || ralneDex.FX64_LightSourceCustom.CheckForRectangular(face as Inventor.FaceProxy)
                || ralneDex.FX64_LightSourceCustom.IsEllipse(face as Inventor.FaceProxy));
        }

        /// <summary>
        /// Counts the total number of faces contained in an INVENTOR model
        /// </summary>
        /// <param name="Scene"></param>
        /// <param name="iCount"></param>
        private static void CountFaces(GeometryDefinitions.Assembly Scene, ref int iCount)
        {
            // Adds the face count of each part, then recurses into subassemblies. The total
            // accumulates in the caller's counter, which starts at 0 in this class.
            foreach (GeometryDefinitions.Part prt in Scene.Parts)
            {
                iCount = iCount + prt.Faces.Count;
            }
            foreach (GeometryDefinitions.Assembly asm in Scene.SubAssemblies)
            {
                InventorInterface.CountFaces(asm, ref iCount);
            }
        }

        /// <summary>
        /// A structure that holds a System.Drawing.Bitmap and a related INVENTOR FaceId to which this Bitmap correlates
        /// </summary>
        internal struct BitmapAndId
        {
            /// <summary>
            /// A System.Drawing.Bitmap
            /// </summary>
            internal Bitmap bmp;
            /// <summary>
            /// an ID of an INVENTOR Face
            /// </summary>
            internal string Id;

            internal BitmapAndId(Bitmap bmp, string Id)
            {
                this.bmp = bmp;
                this.Id = Id;
            }
        }

        /// <summary>
        /// A struct to hold a INVENTOR object and an ID
        /// </summary>
        internal struct ObjectAndId
        {
            /// <summary>
            /// An Inventor FaceProxy or Face object
            /// </summary>
            internal object face;
            /// <summary>
            /// An ID (usually a FaceID attribute of a specific Inventor Face)
            /// </summary>
            internal string Id;

            internal ObjectAndId(object face, string Id)
            {
                this.face = face;
                this.Id = Id;
            }
        }


        internal static void ShowBitmaps( List<BitmapAndId> resultset)
        {
            // Each result is shown individually, and the Inventor view is refreshed once at the
            // end rather than per image.
            foreach (BitmapAndId dispLoc in resultset)
            {
                ShowBitmap(dispLoc);
            }

            //invalidate Inventor view
            ralneDex.FX64_Utility.InvApp.ActiveView.Update();
        }

        /// <summary>
        /// Shows a Detector Result Bitmap obtained through a LambdaSpect GPU Raytracing task
        /// </summary>
        /// <param name="bmp">the detection result bitmap</param>
        /// <param name="InventorObject">the INVENTOR object which corresponds to the bitmap</param>
        internal static void ShowBitmap(Bitmap bmp, object InventorObject)
        {
            // A face proxy's parent's parent is taken as its occurrence. The shared faceOcc must
            // be set here, because SetImage stores the image path as an attribute on faceOcc.
            // Other object types return without changes.
            if (InventorObject as FaceProxy != null)
            {
                faceOcc = (InventorObject as FaceProxy).Parent.Parent as ComponentOccurrence;
            }
            else if (InventorObject as ComponentOccurrence != null)
            {
                faceOcc = InventorObject as ComponentOccurrence;
            }
            else return;

            // The occurrence's part document receives the bitmap through its Detector sketch.
            SetImage(bmp, faceOcc.Definition.Document as PartDocument);

            //invalidate Inventor view
            ralneDex.FX64_Utility.InvApp.ActiveView.Update();
            return;
        }

        /// <summary>
        /// Shows the detection results as bitmaps in a INVENTOR model
        /// </summary>
        /// <param name="faceImage">the detection result bitmap and the ID of the detector for which to show the result</param>
        internal static void ShowBitmap(BitmapAndId faceImage)
        {
            // Resolves the occurrence from the face ID into the shared faceOcc, which SetImage
            // later uses for the attribute and for the selection.
            faceOcc = GetFaceOcc(faceImage.Id);
            if (faceOcc != null)
            {
                doc = (faceOcc.Definition.Document as PartDocument);
                if (doc != null)
                {
                    try
                    {
                        // Parts without a sketch named Detector show the bitmap in a separate
                        // window owned by the Inventor main frame, instead of in a sketch image.
                        if (!doc.ComponentDefinition.Sketches.OfType<PlanarSketch>().Any(pS => pS.Name == "Detector"))
                        {
                            frmDisplayDummy image = new frmDisplayDummy(faceImage.bmp);
                            image.Text = "Raytracing Scene: " + ralneDex.FX64_Utility.InvApp.ActiveDocument.DisplayName + " Detector: " + faceOcc.Name;
                            image.Show(ralneDex.FX64_Utility.InvMainFrame);
                            return;
                        }
                        else
                        {
                            SetImage(faceImage.bmp, doc);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                // Reached when GetInventorFace found nothing, after it has already shown its own
                // message, or when it found an object that is neither a face proxy nor an
                // occurrence.
                MessageBox.Show("Detector Not Found: " + faceImage.Id.ToString());
            }
        }

        /// <summary>
        /// Shared by the static display methods. ShowBitmap and ShowBitmaps assign faceOcc and doc
        /// before use, and SetImage reads faceOcc, so these calls must not interleave.
        /// </summary>
        private static ComponentOccurrence faceOcc = null;
        private static PartDocument doc = null;
        /// <summary>
        /// Holds the sketch image whose file reference is replaced.
        /// </summary>
        private static SketchImage si = null;

        private static void SetImage(Bitmap bmp, PartDocument doc)
        {
            ralneDex.FX64_Utility.Log("SetImage " + DateTime.Now.ToLongTimeString() + "(" + DateTime.Now.Millisecond + " ms)");

            // Select set events are suppressed while the sketch is edited, and switched back on at
            // the end.
            ralneDex.FX64_Utility.IgnoreSelectSetEvents = true;

            // Records whether an occurrence of this part is selected in the active document, so
            // the selection can be restored afterwards by selecting faceOcc.
            bool selectDetector = ralneDex.FX64_Utility.InvApp.ActiveDocument.SelectSet.OfType<ComponentOccurrence>().Any(item => item.Definition.Document.Equals(doc));

            PlanarSketch pS = doc.ComponentDefinition.Sketches["Detector"];
            // The first sketch image of the Detector sketch receives the new file.
            si = pS.SketchImages[1];    //where the Z-Direction is determined

            // Retrieve the bitmap path
            string bitmapPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(doc.FullFileName), (System.IO.Path.GetFileNameWithoutExtension(doc.FullFileName) + ".png"));
            // The image file sits next to the part file and shares its base name with a .png
            // extension, so det.ipt gets det.png. Each run overwrites that file.
            try
            {
                bmp.Save(bitmapPath);
            }
            catch
            {
                // Fallback on GUID naming if error saving the bitmap (because of the lock issue after the simulation)
                bitmapPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(doc.FullFileName), Guid.NewGuid().ToString() + ".png");
                // The fallback file gets a new GUID name in the same folder. If that save fails
                // too, the error is shown and the path check below takes over.
                try
                {
                    bmp.Save(bitmapPath);
                }
                catch (Exception exc)
                {
                    MessageBox.Show("failed to save detector image in folder " + System.IO.Path.GetDirectoryName(doc.FullFileName) + Environment.NewLine + "Exception: " + exc.ToString());
                }
            }

            // fallback on saved file after simulation - if problems with access right - best case is that the user does not forget
            // to save the model regulary or optionally prevent access violation through the settings page
            if (!System.IO.File.Exists(bitmapPath))
            {
                // When no file could be written, a template Detector.PNG is used, taken from a
                // folder beside the executing assembly. The folder name is built from the Inventor
                // major version.
                string year = (ralneDex.FX64_Utility.InvApp.SoftwareVersion.Major + 1996).ToString();
                bitmapPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Optik_Vorlagen_" + year + "\\Detector.PNG";
            }

            // The file reference is replaced inside an edit of the sketch, and the edit is closed
            // right after.
            pS.Edit();
            si.ReferencedFileDescriptor.FileDescriptor.ReplaceReference(bitmapPath);
            pS.ExitEdit();

            // The path actually used, which may be the template, is stored on the occurrence as
            // OCLDetector_ColorImage.
            ralneDex.FX64_Utility.SaveAttribute(faceOcc, "OCLDetector_ColorImage", ValueTypeEnum.kStringType, bitmapPath);

            if (selectDetector)
            {
                ralneDex.FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(faceOcc);
            }

            ralneDex.FX64_Utility.IgnoreSelectSetEvents = false;
        }

        /// <summary>
        /// Creates Images on existing Detectors from Detector Result Bitmaps as a set
        /// </summary>
        /// <param name="images">the result set to show</param>
        internal static void ShowBitmaps(List<ralneDex.FX64_SimulationResultData.FX64_DetectorImage> images)
        {
            // Unlike the other overload, this one references image files that are already saved,
            // by path. It neither stores the OCLDetector_ColorImage attribute nor handles the
            // selection.
            foreach (ralneDex.FX64_SimulationResultData.FX64_DetectorImage image in images)
            {
                faceOcc = GetFaceOcc(image.ID);
                if (faceOcc != null)
                {
                    doc = (faceOcc.Definition.Document as PartDocument);
                    if (doc != null)
                    {
                        try
                        {
                            if ((doc.ComponentDefinition.Sketches.OfType<PlanarSketch>().FirstOrDefault(pS => pS.Name == "Detector") == null))
                            {
                                // Without a Detector sketch, the image file is loaded into a new
                                // bitmap and shown in a separate window.
                                frmDisplayDummy iImage = new frmDisplayDummy(new Bitmap(image.path));
                                iImage.Text = "Raytracing Scene: " + ralneDex.FX64_Utility.InvApp.ActiveDocument.DisplayName + " Detector: " + faceOcc.Name;
                                iImage.Show(ralneDex.FX64_Utility.InvMainFrame);

                                // Continuing here moves on to the next detector, so later
                                // images are still shown.
                                continue;
                            }
                            else
                            {
                                // The Detector sketch is edited around the reference change, and
                                // the view is refreshed after each image.
                                si = doc.ComponentDefinition.Sketches["Detector"].SketchImages[1];
                                doc.ComponentDefinition.Sketches["Detector"].Edit();
                                si.ReferencedFileDescriptor.FileDescriptor.ReplaceReference(image.path);
                                doc.ComponentDefinition.Sketches["Detector"].ExitEdit();

                                //invalidate Inventor view
                                ralneDex.FX64_Utility.InvApp.ActiveView.Update();
                            }
                        }
                        catch (Exception exc)
                        {
                            // Errors for one image are shown, and the loop then continues with the
                            // next image.
                            MessageBox.Show(exc.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts the amount of light rays in the INVENTOR Document
        /// </summary>
        /// <returns>the amount of light rays in the Document</returns>
        private void GetTotalRaycount(GeometryDefinitions.Assembly Scene, ref long raycount)
        {
            // Custom, IES and image light sources are summed separately by their ray counts. Faces
            // whose OpticalProperties are null are skipped.
            raycount = raycount + Scene.Parts.SelectMany(pt => pt.Faces).Where(fc => fc.OpticalProperties != null && fc.OpticalProperties.LightSource != null && fc.OpticalProperties.LightSource.LightSourceType == LightSourceEnums.LightSourceTypesEnum.lightSourceCustom).Sum(fc => ((fc.OpticalProperties.LightSource as LightSourceCustom).RaysCount));
            raycount = raycount + Scene.Parts.SelectMany(pt => pt.Faces).Where(fc => fc.OpticalProperties != null && fc.OpticalProperties.LightSource != null && fc.OpticalProperties.LightSource.LightSourceType == LightSourceEnums.LightSourceTypesEnum.lightSourceIes).Sum(fc => ((fc.OpticalProperties.LightSource as LightSourceIES).RaysCount));
            raycount = raycount + Scene.Parts.SelectMany(pt => pt.Faces).Where(fc => fc.OpticalProperties != null && fc.OpticalProperties.LightSource != null && fc.OpticalProperties.LightSource.LightSourceType == LightSourceEnums.LightSourceTypesEnum.lightSourceImage).Sum(fc => ((fc.OpticalProperties.LightSource as LightSourceImage).RayCount));
            // Subassemblies add to the same counter, which the caller starts at 0.
            foreach (GeometryDefinitions.Assembly asm in Scene.SubAssemblies)
            {
                GetTotalRaycount(asm, ref raycount);
            }
        }

        /// <summary>
        /// Counts the amount of light source faces in the INVENTOR Document
        /// </summary>
        /// <returns>the amount of light sources in the Document</returns>
        private void GetLightSourceCount(GeometryDefinitions.Assembly Scene, ref int count)
        {
            // Adds the number of faces that carry a light source, then recurses into
            // subassemblies.
            count = count + Scene.Parts.SelectMany(pt => pt.Faces).Count(fc => fc.OpticalProperties.LightSource != null);
            foreach (GeometryDefinitions.Assembly asm in Scene.SubAssemblies)
            {
                GetLightSourceCount(asm, ref count);
            }
        }

        /// <summary>
        /// Gets the ComponentOccurrence to which the Face with faceID belongs
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        private static ComponentOccurrence GetFaceOcc(string ID)
        {
            // A face proxy's parent's parent is returned as its occurrence, and an occurrence
            // found by ID is returned as is. Anything else, including an ID with no match, gives
            // null.
            object lsFace = GetInventorFace(ID);
            if (lsFace is Inventor.FaceProxy)
            {
                return (lsFace as Inventor.FaceProxy).Parent.Parent as ComponentOccurrence;
            }
            else if (lsFace is Inventor.ComponentOccurrence)
            {
                return lsFace as ComponentOccurrence;
            }
            else
                return null;
        }

        /// <summary>
        /// Gets an Inventor.Face by iLLumina.FX64-ID
        /// </summary>
        /// <param name="ID">the iLLumina.FX64 ID of the face</param>
        /// <returns>an Inventor.Face with iLLumina.FX64-ID=ID if found or null</returns>
        private static object GetInventorFace(string ID)
        {
            // Searches the active document, cast to AssemblyDocument, for objects whose
            // FX64_Export attribute set has FX64_FaceID equal to ID. The first usable face or
            // occurrence, in the order returned, wins.
            foreach (object occ in (ralneDex.FX64_Utility.InvApp.ActiveDocument as AssemblyDocument).AttributeManager.FindObjects("FX64_Export", "FX64_FaceID", ID))
            {
                if (occ is Inventor.Face)
                {
                    try
                    {
                        // Faces whose Parent is null or cannot be read are skipped, so such a
                        // match does not hide a later valid one.
                        if ((occ as Inventor.Face).Parent == null)
                        {
                            continue;
                        }
                    }
                    catch
                    {
                        continue;
                    }
                    return occ as Inventor.Face;
                }
                else if (occ is Inventor.ComponentOccurrence)
                {
                    return occ as ComponentOccurrence;
                }
            }
            // Every unsuccessful lookup shows this message before returning null.
            MessageBox.Show("Face Not Found: AttributeSet: 'FX64_Export' Attribute: 'FX64_FaceID' Value: " + ID);
            return null;
        }

        /// <summary>
        /// Gets a face of the exported scene by its ID attribute
        /// </summary>
        /// <param name="Scene">the exported scene to search</param>
        /// <param name="faceID">the ID of the face</param>
        /// <returns>the face with the given ID if found or null</returns>
        private GeometryDefinitions.Face GetFace(GeometryDefinitions.Assembly Scene, string faceID)
        {
            // Depth-first search by IdAttribute: first the parts of this assembly, then each
            // subassembly in order. The first match is returned, or null if there is none.
            GeometryDefinitions.Face fc = null;
            foreach (GeometryDefinitions.Part prt in Scene.Parts)
            {
                fc = prt.Faces.FirstOrDefault(face => face.IdAttribute == faceID);
                if (fc != null)
                {
                    return fc;
                }
            }

            foreach (GeometryDefinitions.Assembly asm in Scene.SubAssemblies)
            {
                fc = this.GetFace(asm, faceID);
                if (fc != null) return fc;
            }

            return null;
        }

        private void GetCompoundTransformation(GeometryDefinitions.Face detectorFace, GeometryDefinitions.Assembly Scene, ref double[] returnMatrix)
        {
            // The assembly's transformation is multiplied into returnMatrix first.
            returnMatrix = ImportGeometry.Translation.MultiplyMatrix(Scene.Transformation, returnMatrix);
            // When a part of this assembly holds the face, its part transformation and the plane
            // transformation built from the face's boundary vertices and normal are multiplied in.
            // Otherwise each subassembly is visited with the same matrix reference.
            if (Scene.Parts.SelectMany(part => part.Faces).Contains(detectorFace))
            {
                GeometryDefinitions.Part prt = Scene.Parts.First(part => part.Faces.Contains(detectorFace));
                returnMatrix = ImportGeometry.Translation.MultiplyMatrix(prt.Transformation, returnMatrix);

                GeometryDefinitions.Plane pl = detectorFace.Geometry as GeometryDefinitions.Plane;
                returnMatrix = ImportGeometry.Translation.MultiplyMatrix(
                    ImportGeometry.Translation.GetPlaneTransformation(detectorFace.Boundaries.SelectMany(curve => curve.Vertices).ToList(), pl.Normal),
                    returnMatrix);
            }
            else
            {
                foreach (GeometryDefinitions.Assembly asm in Scene.SubAssemblies)
                {
                    this.GetCompoundTransformation(detectorFace, asm, ref returnMatrix);
                }
            }
        }
    }
}
