/*
 * Drives the content-center insert end to end. A shared fixture activates the add-in once for the
 * "ralneDex inserts" collection and saves an empty assembly in a fresh temp folder. The test opens
 * the biconvex dialog through its command, fills the lens and glass fields and fires the private
 * insert handler by reflection. It then reads the placed occurrence's attributes, model parameters
 * and saved part file back from that assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Inventor;
using ralneDex;
using ralneDex.Controls;
using Xunit;
using Path = System.IO.Path;

namespace Tests.RalneDexInserts
{
    /// <summary>The add-in activated in the CAD stand-in, with a saved assembly open (the inserts need one).</summary>
    public class RalneDexFixture : IDisposable
    {
        public readonly Inventor.Application App = Inventor.Application.Current;
        public readonly AddInServer AddIn = new AddInServer();
        public readonly AssemblyDocument Assembly;
        public readonly Form MainFrame = new Form();

        public RalneDexFixture()
        {
            App.MainFrameHWND = (int)MainFrame.Handle;
            AddIn.Activate(new ApplicationAddInSite(App), true);
            // the classic browser: a Windows Forms dialog (the dockable one is WPF)
            FX64_Utility.LambdaSpectApplication.GeneralSettings.UseClassicBrowser = true;
            // A Guid in the folder name gives each fixture its own folder, so runs never share the
            // saved assembly.
            string folder = Path.Combine(Path.GetTempPath(), "inserts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Assembly = (AssemblyDocument)App.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            Assembly.SaveAs(Path.Combine(folder, "Optics.iam"), false);
        }

        public void Dispose()
        {
            AddIn.Deactivate();
            MainFrame.Dispose();
        }
    }

    /// <summary>
    /// xUnit builds one RalneDexFixture for every class tagged with this collection name and runs
    /// those classes one after another, so they share the add-in and the assembly.
    /// </summary>
    [CollectionDefinition("ralneDex inserts")]
    public class RalneDexCollection : ICollectionFixture<RalneDexFixture> { }

    [Collection("ralneDex inserts")]
    public class ContentCenterInsertTests
    {
        readonly RalneDexFixture fx;
        public ContentCenterInsertTests(RalneDexFixture fixture) { fx = fixture; }

        [Fact]
        public void BiconvexButton_InsertsLensWithTypedRadiiAndGlass()
        {
            // the host's main window owns the dialog (other tests' hosts may have set theirs)
            fx.App.MainFrameHWND = (int)fx.MainFrame.Handle;
            FX64_Utility.InvApp = fx.App;
            // Executing the control definition by its name opens the content-center dialog. Single
            // below fails unless exactly one such dialog is open.
            fx.App.CommandManager.ControlDefinitions["FX64_LambdaSpect:SphBiconvex"].Execute();
            frmContentCenter dialog = System.Windows.Forms.Application.OpenForms.OfType<frmContentCenter>().Single();
            // currentControl is the lens editor the dialog hosts; the cast expects the biconvex
            // command to have put an FX64_BiconvexLens there.
            var lens = (FX64_BiconvexLens)dialog.currentControl;
            lens.txtRadius1.Text = "4";
            lens.txtRadius2.Text = "5";
            lens.txtDiameter.Text = "2.5";
            lens.txtDistance.Text = "0.6";
            dialog.txtName.Text = "L1";
            // The glass is chosen as the combo's own OpticData.Glass item named N-BK7, not as
            // typed text; First throws if the list lacks that glass.
            dialog.cmbSelectedGlass.SelectedItem = dialog.cmbSelectedGlass.Items.OfType<OpticData.Glass>().First(g => g.Name == "N-BK7");

            // The insert handler is private, so it is found by reflection and called with the
            // dialog as sender and empty event args, as a button click would call it.
            typeof(frmContentCenter).GetMethod("cmdInsertNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
            dialog.Close();

            // Single requires exactly one occurrence tagged Biconvex in the shared assembly.
            ComponentOccurrence occ = fx.Assembly.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>().Single(o => o.GetAttribute<string>("FX64_Type") == "Biconvex");
            Assert.Equal("N-BK7", occ.GetAttribute<string>("FX64_Material"));
            var parameters = ((PartComponentDefinition)occ.Definition).Parameters.ModelParameters;
            // Parameters are read by name in the order radius1, radius2, distance, diameter, so
            // the expected array is the typed 4, 5, 0.6 and 2.5 reordered to match.
            Assert.Equal(new[] { 4.0, 5.0, 0.6, 2.5 }, new[] { "radius1", "radius2", "distance", "diameter" }.Select(n => (double)parameters[n].Value));
            Assert.True(System.IO.File.Exists(((PartDocument)occ.Definition.Document).FullFileName));
        }
    }
}
