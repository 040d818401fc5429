/*
 * Checks the plot tool's file-name schema, naming rules, drawing search and job analysis against
 * real files in fresh temporary folders. TempDir and SaveDrawing are shared with the vault tests.
 * Private dialog handlers are reached through reflection.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RalmeNo;
using Xunit;

namespace Tests.PlotSuite
{
    public class PlotModelTests
    {
        /// <summary>
        /// A GUID in N format (32 hex digits, no dashes) makes each folder name unique, so every
        /// test starts from an empty folder.
        /// </summary>
        internal static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "plot-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A drawing of the CAD stand-in with a user-defined property, saved to a file.</summary>
        internal static string SaveDrawing(string folder, string name, string revision)
        {
            // The drawing is added without a window, gets the revision in property set 4 and is
            // closed after saving, so only the file on disk remains.
            var doc = Inventor.Application.Current.Documents.Add(Inventor.DocumentTypeEnum.kDrawingDocumentObject, "", false);
            doc.PropertySets[4].Add(revision, "Revision");
            string file = Path.Combine(folder, name);
            doc.SaveAs(file, false);
            doc.Close(true);
            return file;
        }

        /// <summary>
        /// Elements are joined in order. Revision is read from the drawing (B, not the element's
        /// default A), then come an underscore, today's date, another underscore and the file name
        /// without its extension, giving B_&lt;date&gt;_Drawing1.pdf.
        /// </summary>
        [Fact]
        public void NameGenerator_SchemaGivesFileNameFromPropertyTimestampAndName()
        {
            string drawing = SaveDrawing(TempDir(), "Drawing1.idw", "B");
            var schema = new FX64ConvertedFileName();
            schema.addElement(new FX64NameElement("Revision", "A", NameElementType.iProperty, new FX64iProperty("Revision", "A", 0, 4)));
            schema.addElement(new FX64NameElement("String0", "_", NameElementType.String));
            schema.addElement(new FX64NameElement("Date/None", "", NameElementType.Timestamp));
            schema.addElement(new FX64NameElement("String1", "_", NameElementType.String));
            schema.addElement(new FX64NameElement("Filename", "Drawing1", NameElementType.Filename));

            var form = new frmNameGenerator(schema, "English");
            // The handler is invoked with a null sender. It must set DialogResult to OK and expose
            // the schema as ReturnName.
            typeof(frmNameGenerator).GetMethod("cmdOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });

            // Dots and both kinds of slash are stripped from the short date, so a d/M/yyyy pattern
            // leaves only digits.
            string date = DateTime.Now.ToShortDateString().Replace(".", "").Replace("\\", "").Replace("/", "");
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal("B_" + date + "_Drawing1.pdf", form.ReturnName.getString(drawing, new Inventor.ApprenticeServerComponentClass(), "pdf"));
        }

        /// <summary>
        /// A schema with only a literal element reads no properties, so a null server is accepted.
        /// The slash is dropped, and the extension works with its dot (.pdf) as well as without it
        /// (pdf, in the test above).
        /// </summary>
        [Fact]
        public void NameGenerator_InvalidFileNameCharacterIsDropped()
        {
            var name = new FX64ConvertedFileName();
            name.addElement(new FX64NameElement("String0", "Rev/A", NameElementType.String));
            Assert.Equal("RevA.pdf", name.getString("/x/Drawing1.idw", (Inventor.ApprenticeServerComponent)null, ".pdf"));
        }

        [Fact]
        public void NamingRules_SuffixNewFileAndMoveOldVersion()
        {
            string dir = TempDir();
            string plan = Path.Combine(dir, "plan.pdf");
            File.WriteAllText(plan, "1");
            File.WriteAllText(Path.Combine(dir, "plan(0).pdf"), "2");

            // With plan.pdf and plan(0).pdf present, Suffix returns the first free index,
            // plan(1).pdf.
            Assert.Equal(Path.Combine(dir, "plan(1).pdf"), new FX64NamingRule(FX64NamingRulesEnum.Suffix).applySuffixToFileName(plan));

            // RenameOldVersion frees the name by moving plan.pdf to OldVersions/plan_old(0).pdf.
            // The content 1 proves that the original plan.pdf moved, not plan(0).pdf.
            Assert.Equal(plan, new FX64NamingRule(FX64NamingRulesEnum.RenameOldVersion).applySuffixToFileName(plan));
            Assert.False(File.Exists(plan));
            Assert.Equal("1", File.ReadAllText(Path.Combine(dir, "OldVersions", "plan_old(0).pdf")));
        }

        [Fact]
        public void NamingRules_OverwriteLeavesExistingFile()
        {
            string plan = Path.Combine(TempDir(), "plan.pdf");
            File.WriteAllText(plan, "1");
            // Overwrite returns the path unchanged and neither moves nor deletes the existing
            // file.
            Assert.Equal(plan, new FX64NamingRule(FX64NamingRulesEnum.Overwrite).applySuffixToFileName(plan));
            Assert.True(File.Exists(plan));
        }

        [Fact]
        public void GetFiles_CollectsDrawingsOfAllFolders()
        {
            string dir = TempDir();
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            foreach (string f in new[] { "a.idw", "sub/b.dwg", "sub/c.ipt", "d.txt" })
                File.WriteAllText(Path.Combine(dir, f), "");

            // Semicolons separate the patterns, and AllDirectories reaches into sub. So a.idw and
            // sub/b.dwg match, while c.ipt and d.txt match neither pattern.
            ArrayList files = FX64GetFiles.GetMultiFiles(dir, "*.idw;*.dwg", SearchOption.AllDirectories);

            // Names are sorted ordinally so the check does not depend on the order in which
            // folders are enumerated.
            Assert.Equal(new[] { "a.idw", "b.dwg" }, Array.ConvertAll(files.ToArray(), f => Path.GetFileName((string)f)).OrderBy());
        }

        [Fact]
        public void GetFiles_NoDrawingsGivesEmptyList()
        {
            string dir = TempDir();
            File.WriteAllText(Path.Combine(dir, "c.ipt"), "");
            Assert.Empty(FX64GetFiles.GetMultiFiles(dir, "*.idw", SearchOption.TopDirectoryOnly));
        }

        /// <summary>
        /// Each row uses one drawing with one export. Both Passed gives PlotJobSucceeded, a drawing
        /// Warning gives Warning, and a failed export gives PlotJobFinishedWithMessages.
        /// </summary>
        [Theory]
        [InlineData(SuccessEnum.Passed, SuccessEnum.Passed, AnalysisResultEnum.PlotJobSucceeded)]
        [InlineData(SuccessEnum.Warning, SuccessEnum.Passed, AnalysisResultEnum.Warning)]
        [InlineData(SuccessEnum.Passed, SuccessEnum.Failed, AnalysisResultEnum.PlotJobFinishedWithMessages)]
        public void JobAnalysis_SucceededWarningsOrFailures(SuccessEnum drawingState, SuccessEnum exportState, AnalysisResultEnum expected)
        {
            var job = new Job();
            var drawing = new InventorFile("/x/Drawing1.idw", 1);
            drawing.FileState.UpdateStatus(drawingState, true);
            drawing.ExportedFiles.Add(new FileAndStatus("/x/Drawing1.pdf", exportState, ""));
            job.DrawingFiles.Add(drawing);
            FX64_JobAnalysis.AnalyzeJob(ref job);
            Assert.Equal(expected, job.JobSuccess);
        }
    }

    static class ArrayExtensions
    {
        /// <summary>
        /// Sorts in place with ordinal comparison and returns the same array, so the call fits
        /// inside an expression.
        /// </summary>
        internal static string[] OrderBy(this string[] items)
        {
            Array.Sort(items, StringComparer.Ordinal);
            return items;
        }
    }
}
