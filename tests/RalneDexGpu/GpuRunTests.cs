/*
 * Runs whole light simulations on scenes inserted through the content center and checks their
 * results. These include the browser's Start with an OpenCL device, ray analysis on a planar
 * detector, a catalogue achromat through both ray analysis and the CPU simulation, and an OpenCL
 * run whose detector files and stored rays are read back. A last test covers a warning in the
 * ray-data window. Private click handlers, fields and controls are reached by reflection, so the
 * tests press buttons as a user would. Where a message box could appear, a WinForms Timer closes
 * it and records its title, so the test fails instead of waiting. Shared settings a test turns on
 * are reset in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Data;
using System.Windows.Forms;
using Inventor;
using ralneDex;
using ralneDex.Controls;
using Xunit;
using Path = System.IO.Path;

namespace Tests.RalneDexGpu
{
    /// <summary>The OpenCL run (pocl) on the CAD stand-in, on a source, a lens and a detector inserted through the content center.</summary>
    [Collection("OpenCL")]
    public class GpuRunTests
    {
        /// <summary>
        /// Inserts one content-center item named by the command suffix `button`. The optional
        /// callback gets the dialog's template control first, so fields such as diameter or size
        /// can be typed. Then the glass is typed, and the private insert handler runs. The dialog
        /// is closed so the next call finds exactly one open.
        /// </summary>
        static void Insert(Inventor.Application app, string button, string name, string glass = null, Action<Control> control = null)
        {
            app.CommandManager.ControlDefinitions["FX64_LambdaSpect:" + button].Execute();
            var dialog = System.Windows.Forms.Application.OpenForms.OfType<frmContentCenter>().Single();
            dialog.txtName.Text = name;
            control?.Invoke(dialog.currentControl);
            if (glass != null) dialog.cmbSelectedGlass.Text = glass;
            typeof(frmContentCenter).GetMethod("cmdInsertNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
            dialog.Close();
        }

        /// <summary>A saved assembly in the folder: round source S1, N-BK7 lens L1 and planar detector D1 in a row.</summary>
        static AssemblyDocument Scene(Inventor.Application app, string folder)
        {
            // Occurrences come in insertion order: S1, L1, D1. The loop over the 0-based list
            // moves L1 to x = 5 and D1 to x = 10 in API units (centimetres), and leaves S1 at the
            // origin.
            Directory.CreateDirectory(folder);
            var asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            asm.SaveAs(Path.Combine(folder, "Gpu.iam"), false);
            Insert(app, "SourceRound", "S1");
            Insert(app, "SphBiconvex", "L1", "N-BK7");
            Insert(app, "DetectorPlanar", "D1");
            var occs = asm.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>().ToList();
            for (int i = 1; i < 3; i++)
            {
                Matrix m = app.TransientGeometry.CreateMatrix();
                m.SetTranslation(app.TransientGeometry.CreateVector(5 * i, 0, 0));
                occs[i].Transformation = m;
            }
            return asm;
        }

        // Start of the classic browser with an OpenCL device (pocl): the OpenCL run alone, so the
        // detector entry counts its photons and no CPU result is left for the detector window; a
        // double-click on the GPU Detectors entry opens the detector window of that run.
        [Fact]
        public void BrowserStart_RunsTheOpenCLEngineOnly()
        {
            var app = Inventor.Application.Current;
            var addIn = new AddInServer();
            var frame = new Form();
            string folder = Path.Combine(Path.GetTempPath(), "gpu-" + Guid.NewGuid().ToString("N"));
            try
            {
                app.MainFrameHWND = (int)frame.Handle;
                addIn.Activate(new ApplicationAddInSite(app), true);
                FX64_Utility.InvApp = app;
                var asm = Scene(app, folder);
                var detector = asm.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>().Last();
                // The browser form is disposed at the end of the block, which is why BrowserDialog
                // is set back to null in finally.
                using (var browser = new ralneDex.Dialogs.frmBrowserDialog())
                {
                    // The application runs Start through this registered browser, so it must be
                    // set before the click.
                    FX64_Utility.LambdaSpectApplication.BrowserDialog = browser;
                    browser.Show();
                    // Lets the shown form process its pending messages before Start is pressed.
                    System.Windows.Forms.Application.DoEvents();
                    typeof(ralneDex.Dialogs.frmBrowserDialog).GetMethod("cmdStart_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(browser, new object[] { browser, EventArgs.Empty });
                    // TryGetHits must both find a count for the detector occurrence and find it
                    // above zero.
                    Assert.True(ralneDex.Classes.FX64_Detectors.TryGetHits(detector, out long hits) && hits > 0);
                    var entry = browser.trvContentList.Folders[ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.Detector_OCL].Items.Single();
                    // A double-click of two clicks at (60, 10), sent straight to the entry's
                    // protected handler.
                    typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(entry, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 60, 10, 0) });
                    using (var window = System.Windows.Forms.Application.OpenForms.OfType<FX64_Detector.frmDetectorOCL>().Single())
                        Assert.Contains("Hits: " + hits, ((Label)typeof(FX64_Detector.frmDetectorOCL).GetField("lblInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window)).Text.Split('\n'));
                }
                // The CPU simulation stores its steps under the assembly key, so a missing key
                // shows no CPU run happened.
                Assert.False(FX64_Utility.LambdaSpectApplication.SimulationStepData.ContainsKey(asm));
            }
            finally
            {
                FX64_Utility.LambdaSpectApplication.BrowserDialog = null;
                addIn.Deactivate();
                frame.Dispose();
                try { Directory.Delete(folder, true); } catch { }
            }
        }

        // A planar detector of 50 × 10 mm 5 cm behind a round source of 40 mm: the ray analysis
        // counts the hits over the detector's 50 mm and none beyond its 10 mm, also when the
        // assembly is saved and opened again.
        [Fact]
        public void RayAnalysis_CountsTheHitsOnThePlanarDetectorOfTypedSize()
        {
            var app = Inventor.Application.Current;
            var addIn = new AddInServer();
            var frame = new Form();
            string folder = Path.Combine(Path.GetTempPath(), "gpu-" + Guid.NewGuid().ToString("N"));
            try
            {
                app.MainFrameHWND = (int)frame.Handle;
                addIn.Activate(new ApplicationAddInSite(app), true);
                FX64_Utility.InvApp = app;
                Directory.CreateDirectory(folder);
                var asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
                string file = Path.Combine(folder, "Det.iam");
                asm.SaveAs(file, false);
                // "4" in centimetres gives the 40 mm diameter.
                Insert(app, "SourceRound", "S1", control: c => ((FX64_LightSourceTemplate_Round)c).txtDiameter.Text = "4");
                // 5 × 1 cm gives the 50 × 10 mm detector, so hits may reach ±25 mm in U but only
                // ±5 mm in V.
                Insert(app, "DetectorPlanar", "D1", control: c => { ((FX64_DetectorPlanar)c).txtWidth.Text = "5"; ((FX64_DetectorPlanar)c).txtHeight.Text = "1"; });
                ComponentOccurrence detector = asm.ComponentDefinition.Occurrences[2];
                Matrix m = app.TransientGeometry.CreateMatrix();
                m.SetTranslation(app.TransientGeometry.CreateVector(5, 0, 0));
                detector.Transformation = m;
                // The browser is opened before each run, also on the reopened document, and then
                // 2000 rays are analysed onto D1.
                void Hits(AssemblyDocument a)
                {
                    FX64_Utility.LambdaSpectApplication.OpenBrowser();
                    var points = ralneDex.Analysis.AnalysisRunner.Run(a, 2000, null, true).OnSurface("D1").Points;
                    // With a 40 mm beam, some hits must land more than 20 mm from the centre, so
                    // the detector's width is used beyond its height.
                    Assert.True(points.Max(p => Math.Abs(p.U)) > 20);
                    // No hit may lie outside the 10 mm height, whose half is 5.
                    Assert.True(points.Max(p => Math.Abs(p.V)) <= 5);
                }
                Hits(asm);
                // Save, close everything and reopen from the file: the same checks must hold on
                // the document read back from disk.
                asm.Save();
                app.Documents.CloseAll();
                Hits((AssemblyDocument)app.Documents.Open(file, true));
            }
            finally
            {
                addIn.Deactivate();
                frame.Dispose();
                try { Directory.Delete(folder, true); } catch { }
            }
        }

        // The catalogue achromat AC254-100-A (two cemented elements in a sub-assembly) between a
        // parallel beam of 10 mm and a detector at its back focus, 69.6 mm behind it (from the
        // row's radii and glasses): the ray analysis and the CPU simulation find its glasses,
        // join the cemented faces and bring the beam to a spot far smaller than the beam
        // (rms 3.5 mm), also when the assembly is saved and opened again.
        [Fact]
        public void RayAnalysisAndCpuSimulation_FocusTheBeamThroughTheCatalogueAchromat()
        {
            var app = Inventor.Application.Current;
            var addIn = new AddInServer();
            var frame = new Form();
            string folder = Path.Combine(Path.GetTempPath(), "gpu-" + Guid.NewGuid().ToString("N"));
            try
            {
                app.MainFrameHWND = (int)frame.Handle;
                addIn.Activate(new ApplicationAddInSite(app), true);
                FX64_Utility.InvApp = app;
                Directory.CreateDirectory(folder);
                var asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
                string file = Path.Combine(folder, "Ach.iam");
                asm.SaveAs(file, false);
                // "1" cm gives the 10 mm beam.
                Insert(app, "SourceRound", "S1", control: c => ((FX64_LightSourceTemplate_Round)c).txtDiameter.Text = "1");
                // (almost) no spread: a parallel beam; the CPU simulation traces 2000 x its debug share of rays
                asm.ComponentDefinition.Occurrences[1].SetAttribute("FX64_LightSource_RadialDeviation", 0.01, ValueTypeEnum.kDoubleType);
                asm.ComponentDefinition.Occurrences[1].SetAttribute("FX64_LightSource_TotalRays", 2000.0, ValueTypeEnum.kDoubleType);
                Matrix At(double x) { Matrix m = app.TransientGeometry.CreateMatrix(); m.SetTranslation(app.TransientGeometry.CreateVector(x, 0, 0)); return m; }
                // The catalogue file is read from the test output folder; Single fails unless
                // exactly one row has this part number.
                var achromat = ralneDex.Catalog.CatalogLens.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Catalog", "Thorlabs.tsv")).Single(l => l.PartNumber == "AC254-100-A");
                // The achromat lands at x = 2 cm; its sub-assembly is one occurrence, which makes
                // the detector occurrence 3.
                ralneDex.Catalog.CatalogLensPart.Insert(achromat, At(2), out _);
                Insert(app, "DetectorPlanar", "D1");
                // 2 + 0.325 + 6.96 = 9.285 cm along X, with the 6.96 cm being the 69.6 mm back
                // focus.
                asm.ComponentDefinition.Occurrences[3].Transformation = At(2 + 0.325 + 6.96);
                void Focus(AssemblyDocument a, bool cpu)
                {
                    FX64_Utility.LambdaSpectApplication.OpenBrowser();
                    var result = ralneDex.Analysis.AnalysisRunner.Run(a, 2000, null, true);
                    var spot = result.OnSurface("D1");
                    // More than three quarters of the rays must reach D1; with 2000 rays, integer
                    // division needs over 1500. The message shows both counts on failure.
                    Assert.True(spot.Points.Count > result.Rays.Count * 3 / 4, spot.Points.Count + " of " + result.Rays.Count);
                    Assert.True(spot.RmsRadius < 0.2, spot.RmsRadius + " mm");
                    // The CPU check runs only on the reopened document, after the analysis check
                    // has passed on it.
                    if (!cpu) return;
                    // One custom source built from occurrence 1 with default simulation settings.
                    var sim = new FX64_LightSimClass(new System.Collections.Generic.List<FX64_ILightSource> { new FX64_LightSourceCustom(a.ComponentDefinition.Occurrences[1]) }, new FX64_LightSimSettings());
                    // Flattens every ray into its sub-rays and keeps the end points of those that
                    // hit a detector face.
                    var hits = sim.Run(false).RaytracingData.Values.SelectMany(r => r.Rays).SelectMany(r => r.SubRays).Where(r => !string.IsNullOrEmpty(r.DetectorFaceGUID)).Select(r => r.EndVertex).ToList();
                    Assert.NotEmpty(hits);
                    double y = hits.Average(h => h[1]), z = hits.Average(h => h[2]);
                    // RMS distance of the hits from their Y/Z centroid, ×10 from centimetres to
                    // millimetres: hits 0.01 cm off the centroid give 0.1 mm.
                    double rms = 10 * Math.Sqrt(hits.Average(h => (h[1] - y) * (h[1] - y) + (h[2] - z) * (h[2] - z)));
                    Assert.True(rms < 0.1, rms + " mm");
                }
                Focus(asm, false);
                asm.Save();
                app.Documents.CloseAll();
                Focus((AssemblyDocument)app.Documents.Open(file, true), true);
            }
            finally
            {
                addIn.Deactivate();
                frame.Dispose();
                try { Directory.Delete(folder, true); } catch { }
            }
        }

        /// <summary>
        /// An OpenCL run with saved GPU rays writes detector data and a rays.sqlite file. Both the
        /// Current and the Stored analysis commands then load those rays into the ray-data grid
        /// without any message box.
        /// </summary>
        [Fact]
        public void OpenCLRun_WritesDetectorData_AndTheStoredRaysFillTheRayDataGrid()
        {
            var app = Inventor.Application.Current;
            var addIn = new AddInServer();
            var frame = new Form();
            string messages = "";
            // a message box would wait for a user: each one is noted and closed
            var closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => { messages += f.Text + ";"; f.Close(); });
            closer.Start();
            string folder = Path.Combine(Path.GetTempPath(), "gpu-" + Guid.NewGuid().ToString("N"));
            bool dispersion = false;
            try
            {
                app.MainFrameHWND = (int)frame.Handle;
                addIn.Activate(new ApplicationAddInSite(app), true);
                FX64_Utility.InvApp = app;
                var asm = Scene(app, folder);
                var general = FX64_Utility.LambdaSpectApplication.GeneralSettings;
                dispersion = general.Dispersion;
                // Dispersion off, GPU rays saved and the OpenCL engine chosen; all three are reset
                // in finally.
                general.Dispersion = false;
                general.BSaveGPURays = true;
                FX64_Utility.LambdaSpectApplication.SimulationSettings.OclSim = true;

                AddInServer.OclInterface.RunCalculation(asm, out _, null, false, false);

                string detectors = Path.Combine(folder, "FX64_OpticItems", "Detectors", "Gpu");
                double Sum(string file)
                {
                    // Exactly one file of the given name must exist under D1/GPU. Its bytes are
                    // read as consecutive doubles and summed; 20 bytes give 2 doubles, and the 4
                    // left over are ignored.
                    byte[] data = File.ReadAllBytes(Directory.GetFiles(Path.Combine(detectors, "D1", "GPU"), file, SearchOption.AllDirectories).Single());
                    return Enumerable.Range(0, data.Length / 8).Sum(i => BitConverter.ToDouble(data, 8 * i));
                }
                Assert.True(Sum("hits.dat") > 0);
                // The saved rays form exactly one SQLite file under RayData.
                Assert.Single(Directory.GetFiles(Path.Combine(detectors, "RayData"), "rays.sqlite", SearchOption.AllDirectories));

                app.CommandManager.ControlDefinitions["FX64_LambdaSpect:AnalyseCurrent"].Execute();
                System.Windows.Forms.Application.DoEvents();
                var rayData = System.Windows.Forms.Application.OpenForms.OfType<SysaTra.frmRayData>().Single();
                // Reads a private field of the open ray-data window by name.
                T Field<T>(string name) => (T)typeof(SysaTra.frmRayData).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rayData);
                // the stored id tables name the detector
                Assert.Single(Field<ComboBox>("cmbDetectors_CustomSQL").Items);
                // Presses the private fill button and returns the grid's DataView; the tab
                // selected at the time decides which query runs.
                DataView Query()
                {
                    typeof(SysaTra.frmRayData).GetMethod("cmdFillList_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rayData, new object[] { rayData, EventArgs.Empty });
                    return (DataView)Field<DataGridView>("dgvTableDisplay").DataSource;
                }
                // Selecting the custom-SQL tab makes Query run the text typed into txtSQL.
                Field<TabControl>("tabQuery").SelectedTab = Field<TabPage>("tabCustomSQL");
                Field<System.Windows.Forms.TextBox>("txtSQL").Text = "SELECT * FROM TRays WHERE stepID = 0 AND waveID >= 0";
                Assert.True(Query().Count > 0);
                rayData.Close();

                // Stored Simulation: the rays of the project's workspace are listed, the first one is picked
                app.DesignProjectManager.ActiveDesignProject.WorkspacePath = folder;
                // A second handler on the same Timer answers the picker when it opens: it selects
                // the first result and presses OK.
                closer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.OfType<ralneDex.Dialogs.frmSelectSqlite>().ToList().ForEach(f =>
                {
                    var list = (ListView)typeof(ralneDex.Dialogs.frmSelectSqlite).GetField("lvwResults", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                    list.Items[0].Selected = true;
                    typeof(ralneDex.Dialogs.frmSelectSqlite).GetMethod("cmdOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { f, EventArgs.Empty });
                });
                app.CommandManager.ControlDefinitions["FX64_LambdaSpect:AnalyseStored"].Execute();
                System.Windows.Forms.Application.DoEvents();
                rayData = System.Windows.Forms.Application.OpenForms.OfType<SysaTra.frmRayData>().Single();
                // the Limited Number tab, shown first: its fixed number of rays (1000), each with all its segments
                DataView limited = Query();
                rayData.Close();
                // Counting distinct rayID values checks the fixed number of rays, not the number
                // of rows.
                Assert.Equal(1000, limited.Cast<DataRowView>().Select(row => row["rayID"]).Distinct().Count());
                // More rows than rays shows that at least one ray has several segments.
                Assert.True(limited.Count > 1000);

                // Any message box closed by the Timer would have left its title here.
                Assert.Equal("", messages);
            }
            finally
            {
                // Disposing the Timer first stops it from ticking while the add-in is torn down.
                closer.Dispose();
                FX64_Utility.LambdaSpectApplication.GeneralSettings.BSaveGPURays = false;
                FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion = dispersion;
                FX64_Utility.LambdaSpectApplication.SimulationSettings.OclSim = false;
                addIn.Deactivate();
                frame.Dispose();
                try { Directory.Delete(folder, true); } catch { }
            }
        }

        // Show in control on a custom query without the ray columns: the warning ends the command.
        [Fact]
        public void RayData_RenderOfAQueryWithoutRayColumns_OnlyWarns()
        {
            // A new, unique path: the ray-data window opens on a database file not present before.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite");
            string messages = "";
            using (var closer = new Timer { Interval = 200 })
            using (var rayData = new SysaTra.frmRayData(file))
            {
                closer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => { messages += f.Text + ";"; f.Close(); });
                closer.Start();
                T Field<T>(string name) => (T)typeof(SysaTra.frmRayData).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rayData);
                Field<TabControl>("tabQuery").SelectedTab = Field<TabPage>("tabCustomSQL");
                // The query's only column is rayID, so the result lacks the columns needed to draw
                // rays.
                Field<System.Windows.Forms.TextBox>("txtSQL").Text = "SELECT 1 AS rayID";
                typeof(SysaTra.frmRayData).GetMethod("cmdRenderModel_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rayData, new object[] { rayData, EventArgs.Empty });
            }
            // File.Delete does not throw when the file was never created.
            File.Delete(file);
            // Exactly one message box, titled "SysaTra", must have appeared and been closed.
            Assert.Equal("SysaTra;", messages);
        }
    }
}
