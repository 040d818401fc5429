/*
 * Runs the asphere form's Create and Run handlers against a live assembly. Each test opens the
 * form, types into its private text boxes and invokes its private click handlers by reflection.
 * Create is judged by the placed lens's measured extent, and Run by the PNG images it writes to a
 * temp Prilarix folder. Both must leave the assembly they worked in as the active document.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Inventor;
using ralneDex;
using ralneDex.Prilarix;
using Xunit;
using Path = System.IO.Path;

namespace Tests.RalneDexInserts
{
    /// <summary>The asphere generator's Create and Run into the open assembly.</summary>
    [Collection("ralneDex inserts")]
    public class PrilarixTests
    {
        readonly RalneDexFixture fx;
        public PrilarixTests(RalneDexFixture fixture)
        {
            fx = fixture;
            // xUnit constructs this class anew for each test, so every test starts with the host
            // window, the utility's application and the shared assembly's activation restored.
            fx.App.MainFrameHWND = (int)fx.MainFrame.Handle;
            FX64_Utility.InvApp = fx.App;
            fx.Assembly.Activate();
        }

        /// <summary>
        /// GetField returns null for a missing name, so a renamed field fails here with a
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object form, string name) => (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        static void Click(object form, string handler) =>
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });

        [Fact]
        public void Create_BuildsTheLensAtTheTypedDiameter_AssemblyStaysActive()
        {
            // the assembly places a part already (its document open, not shown)
            using (var dialog = new ralneDex.Controls.frmContentCenter("Plate"))
            {
                // A plate is inserted first, so the asphere is not the assembly's only part when
                // Create runs.
                dialog.txtName.Text = "BeforeAsphere";
                Click(dialog, "cmdInsertNew_Click");
            }
            using (var form = new frmCreateAsphere())
            {
                form.Show();
                Field<System.Windows.Forms.TextBox>(form, "numAperture_1").Text = "3";
                Click(form, "cmdCreate_Click");
            }
            // Last takes the newest occurrence, the asphere placed after the plate.
            ComponentOccurrence lens = fx.Assembly.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>().Last();
            Box box = ((PartComponentDefinition)lens.Definition).SurfaceBodies[1].RangeBox;
            // Run saves its variants over the same part file
            lens.Delete();
            // The body's extent along Y must equal the typed aperture 3 to one decimal place.
            Assert.Equal(3, box.MaxPoint.Y - box.MinPoint.Y, 1);
            // Same checks identity: the shared assembly, not a document Create opened, must be
            // active again.
            Assert.Same(fx.Assembly, fx.App.ActiveDocument);
        }

        [Fact]
        public void Run_EachImageShowsItsVariant_AssemblyActiveAfter()
        {
            // an assembly of its own, so each image shows just the variant
            var assembly = (AssemblyDocument)fx.App.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            // Saved next to the shared assembly, so both lie in one temp folder.
            assembly.SaveAs(Path.Combine(Path.GetDirectoryName(fx.Assembly.FullFileName), "Prilarix.iam"), false);
            try
            {
                using (var form = new frmCreateAsphere())
                {
                    form.Show();
                    Field<System.Windows.Forms.TextBox>(form, "numSWA_Tol_1").Text = "34";
                    Field<System.Windows.Forms.TextBox>(form, "numSWA_Steps_1").Text = "2";
                    // Tolerance 34 with 2 steps is expected to give the two images 0.png and 1.png
                    // read below.
                    Click(form, "cmdRun_Click");
                }
                string folder = Path.Combine(Path.GetTempPath(), "Prilarix");
                // Differing bytes show that each image captured its own variant rather than a
                // repeat.
                Assert.NotEqual(File.ReadAllBytes(Path.Combine(folder, "0.png")), File.ReadAllBytes(Path.Combine(folder, "1.png")));
                Assert.Same(assembly, fx.App.ActiveDocument);
            }
            finally { assembly.Close(true); }
        }
    }
}
