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
        static void Insert(Inventor.Application app, string button, string name, string glass = null)
        {
            app.CommandManager.ControlDefinitions["FX64_LambdaSpect:" + button].Execute();
            var dialog = System.Windows.Forms.Application.OpenForms.OfType<frmContentCenter>().Single();
            dialog.txtName.Text = name;
            if (glass != null) dialog.cmbSelectedGlass.Text = glass;
            typeof(frmContentCenter).GetMethod("cmdInsertNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
            dialog.Close();
        }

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
            try
            {
                app.MainFrameHWND = (int)frame.Handle;
                addIn.Activate(new ApplicationAddInSite(app), true);
                FX64_Utility.InvApp = app;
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
                    m.SetTranslation(app.TransientGeometry.CreateVector(0, 0, 5 * i));
                    occs[i].Transformation = m;
                }
                FX64_Utility.LambdaSpectApplication.GeneralSettings.BSaveGPURays = true;
                FX64_Utility.LambdaSpectApplication.SimulationSettings.OclSim = true;

                AddInServer.OclInterface.RunCalculation(asm, out _, null, false, false);

                string detectors = Path.Combine(folder, "FX64_OpticItems", "Detectors", "Gpu");
                string hits = Directory.GetFiles(Path.Combine(detectors, "D1", "GPU"), "hits.dat", SearchOption.AllDirectories).Single();
                byte[] data = File.ReadAllBytes(hits);
                Assert.True(Enumerable.Range(0, data.Length / 8).Sum(i => BitConverter.ToDouble(data, 8 * i)) > 0);
                Assert.Single(Directory.GetFiles(Path.Combine(detectors, "RayData"), "rays.sqlite", SearchOption.AllDirectories));

                app.CommandManager.ControlDefinitions["FX64_LambdaSpect:AnalyseCurrent"].Execute();
                var rayData = System.Windows.Forms.Application.OpenForms.OfType<SysaTra.frmRayData>().Single();
                T Field<T>(string name) => (T)typeof(SysaTra.frmRayData).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rayData);
                Field<TabControl>("tabQuery").SelectedTab = Field<TabPage>("tabCustomSQL");
                Field<System.Windows.Forms.TextBox>("txtSQL").Text = "SELECT * FROM TRays WHERE stepID = 0 AND waveID >= 0";
                typeof(SysaTra.frmRayData).GetMethod("cmdFillList_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rayData, new object[] { rayData, EventArgs.Empty });
                int rows = ((DataView)Field<DataGridView>("dgvTableDisplay").DataSource).Count;
                rayData.Close();
                Assert.True(rows > 0);
                Assert.Equal("", messages);
            }
            finally
            {
                closer.Dispose();
                FX64_Utility.LambdaSpectApplication.GeneralSettings.BSaveGPURays = false;
                FX64_Utility.LambdaSpectApplication.SimulationSettings.OclSim = false;
                addIn.Deactivate();
                frame.Dispose();
                try { Directory.Delete(folder, true); } catch { }
            }
        }
    }
}
