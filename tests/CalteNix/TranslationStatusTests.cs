/*
 * Runs the translation add-in inside the CAD application object, with one AddInFixture activating
 * it for the whole class. Each test instance gets its own drawing folder and a translation
 * database file in it, holding two English-to-German entries. Tests create drawings through
 * Drawing, then open frmMain through StatusOf, which fills the path box and calls the private
 * refresh handler. Private methods such as BatchTranslate and GetTranslatedDrawingFromNode are
 * then invoked by reflection and their trees, lists, copies and logs are checked. A WinForms timer
 * closes message boxes so modal notices cannot block a test. Dispose closes every open document
 * and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalteNix;
using Inventor;
using TalvaVio;
using Xunit;
using Path = System.IO.Path;
using Status = TalvaVio.LogTranslationItem.LogTranslationStatus;

namespace Tests.CalteNix
{
    /// <summary>The add-in started in the CAD stand-in, with a drawing folder and a database of its own.</summary>
    public class AddInFixture : IDisposable
    {
        public readonly Inventor.Application App = Inventor.Application.Current;
        public readonly StandardAddInServer AddIn = new StandardAddInServer();

        public AddInFixture()
        {
            // IClassFixture creates this once before the class's first test and disposes it after
            // the last, so activation and Deactivate run once per class.
            AddIn.Activate(new ApplicationAddInSite(App), true);
        }

        public void Dispose()
        {
            AddIn.Deactivate();
        }
    }

    /// <summary>
    /// xUnit runs classes of one collection one at a time, so the three CalteNix classes never
    /// share the ini, the log folder or static language settings concurrently.
    /// </summary>
    [Collection("CalteNix")]
    public class TranslationStatusTests : IClassFixture<AddInFixture>, IDisposable
    {
        readonly AddInFixture addIn;
        readonly string dir = Path.Combine(Path.GetTempPath(), "caltenix-drw-" + Guid.NewGuid().ToString("N"));
        readonly Trans trans;
        readonly Timer closeMessages = new Timer { Interval = 200 };

        public TranslationStatusTests(AddInFixture addIn)
        {
            this.addIn = addIn;
            Directory.CreateDirectory(dir);
            // The database file lives in the test's own folder, so entries added by a test vanish
            // with Directory.Delete.
            trans = new Trans { DataEntities = Path.Combine(dir, "TranslationsEntities.xml"), Entities = new List<FX64Entity>() };
            trans.Languages = new List<string> { "English", "German" };
            // Target language German is what gives translated copies their "_German" suffix, as
            // asserted below.
            TORDARIX_Utility.SourceLanguage = "English";
            TORDARIX_Utility.TargetLanguage = "German";
            trans.AddNewString("Screw", "English", false, "Schraube", "German");
            // [VAR] stands for a variable part: "Length 25 mm" is expected to come out as "Länge
            // 25 mm".
            trans.AddNewString("Length [VAR] mm", "English", false, "Länge [VAR] mm", "German");
            // the trial notices are confirmed as a user would
            closeMessages.Tick += (s, e) =>
            {
                // ToList snapshots the open forms first, since closing a form changes OpenForms
                // during enumeration.
                foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) f.Close();
            };
            // A WinForms timer ticks on the UI thread from the message loop, which a modal message
            // box keeps pumping, so the box gets closed while it is shown.
            closeMessages.Start();
        }

        public void Dispose()
        {
            closeMessages.Dispose();
            // Snapshot again, because Close removes the document from Documents; true closes
            // without saving.
            foreach (Document doc in addIn.App.Documents.Cast<Document>().ToList()) doc.Close(true);
            trans.DataEntities = "";
            Directory.Delete(dir, true);
        }

        string Drawing(string name, params string[] notes)
        {
            // Created invisible (false), then saved and closed, so the add-in opens the drawing
            // from disk as it would a user's file.
            var doc = (DrawingDocument)addIn.App.Documents.Add(DocumentTypeEnum.kDrawingDocumentObject, "", false);
            foreach (string note in notes)
                doc.Sheets[1].DrawingNotes.GeneralNotes.AddFitted(addIn.App.TransientGeometry.CreatePoint2d(2, 2), note);
            string file = Path.Combine(dir, name);
            doc.SaveAs(file, false);
            doc.Close(true);
            return file;
        }

        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static object Call(object o, string name, params object[] args)
        {
            // For out parameters, reflection writes the result back into args, which the tests
            // read from args[3].
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>
        /// Each call builds a new form that the caller must dispose.
        /// </summary>
        frmMain StatusOf(string path)
        {
            var main = new frmMain(addIn.App, trans);
            Get<System.Windows.Forms.TextBox>(main, "txtDrawingPaths").Text = path;
            Call(main, "cmdRefresh_Click", null, EventArgs.Empty);
            return main;
        }

        static string[] Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void RefreshListsTheTextsOfTheDrawingsInTheFolder()
        {
            Drawing("Plate.idw", "Screw", "Washer", "Length 25 mm");

            frmMain main = StatusOf(dir);

            TreeView tree = Get<TreeView>(main, "trvBrowser");
            Assert.Equal(new[] { "Plate.idw" }, Texts(tree.Nodes[0].Nodes));
            Assert.Equal(new[] { "Notes" }, Texts(tree.Nodes[0].Nodes[0].Nodes));
            // Keyed by source text, so ToDictionary throws if a drawing repeats a note; column 1
            // holds the target text.
            var rows = Get<ListView>(main, "lvwData").Items.Cast<ListViewItem>().ToDictionary(i => i.Text, i => i.SubItems[1].Text);
            Assert.Equal("Schraube", rows["Screw"]);
            Assert.Equal("Länge 25 mm", rows["Length 25 mm"]);
            // Washer has no database entry, so its target column is empty.
            Assert.Equal("", rows["Washer"]);
            main.Dispose();
        }

        [Fact]
        public void FolderOfDrawingsIsListedAndTranslatedAll()
        {
            // with more than one drawing the refresh and Translate all run beside the stop helper TORDARIX_TMM_Stop.exe
            Drawing("Plate.idw", "Screw");
            Drawing("Frame.idw", "Washer");
            string logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TranslationLogs");
            // One second earlier allows for coarse file times. Single then fails if this run wrote
            // no log or more than one.
            DateTime start = DateTime.Now.AddSeconds(-1);

            frmMain main = StatusOf(dir);
            // Sorted because the test does not fix the order drawings are listed in.
            Assert.Equal(new[] { "Frame.idw", "Plate.idw" }, Texts(Get<TreeView>(main, "trvBrowser").Nodes[0].Nodes).OrderBy(t => t).ToArray());
            Call(main, "BatchTranslate", false, true);

            Assert.True(File.Exists(Path.Combine(dir, "Plate_German.idw")));
            Assert.True(File.Exists(Path.Combine(dir, "Frame_German.idw")));
            string log = Directory.GetFiles(logs, "*.xml").Single(f => File.GetLastWriteTime(f) >= start);
            // One log for the whole batch, with one drawing entry per file.
            Assert.Equal(2, TORDARIX_Serialization.readXML<LogBatchItem>(log).Drawings.Count);
            File.Delete(log);
            main.Dispose();
        }

        [Fact]
        public void AfterAStoppedFolderScanASingleDrawingIsListedAndTranslated()
        {
            Drawing("Frame.idw", "Washer");
            string plate = Drawing("Plate.idw", "Screw");
            // the user presses Stop on the helper while the first drawing of the folder is opened
            FieldInfo stopper = typeof(frmMain).GetField("Stopper", BindingFlags.NonPublic | BindingFlags.Static);
            // Killing the helper when a document opens imitates the user pressing Stop. The out
            // code must be assigned and leaves the opening unhandled.
            ApplicationEventsSink_OnOpenDocumentEventHandler pressStop = (_Document d, string f, EventTimingEnum t, NameValueMap c, out HandlingCodeEnum h) =>
            {
                h = HandlingCodeEnum.kEventNotHandled;
                var helper = (System.Diagnostics.Process)stopper.GetValue(null);
                if (helper != null && !helper.HasExited) { helper.Kill(); helper.WaitForExit(); }
            };
            addIn.App.ApplicationEvents.OnOpenDocument += pressStop;
            StatusOf(dir).Dispose();
            // Detached at once, so later openings in this test leave the helper alone.
            addIn.App.ApplicationEvents.OnOpenDocument -= pressStop;
            string logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TranslationLogs");
            DateTime start = DateTime.Now.AddSeconds(-1);

            // A single drawing must still list after the stopped folder scan.
            frmMain main = StatusOf(plate);
            Assert.Equal(new[] { "Plate.idw" }, Texts(Get<TreeView>(main, "trvBrowser").Nodes[0].Nodes));
            Call(main, "BatchTranslate", false, true);

            Assert.True(File.Exists(Path.Combine(dir, "Plate_German.idw")));
            main.Dispose();

            // Stop pressed during Translate all of the folder: the next single drawing lists too
            main = StatusOf(dir);
            // Attached only around BatchTranslate, so the folder refresh just above runs
            // uninterrupted.
            addIn.App.ApplicationEvents.OnOpenDocument += pressStop;
            Call(main, "BatchTranslate", false, true);
            addIn.App.ApplicationEvents.OnOpenDocument -= pressStop;
            main.Dispose();
            // The interrupted run may leave documents open; they are closed before the next
            // listing.
            foreach (Document doc in addIn.App.Documents.Cast<Document>().ToList()) doc.Close(true);
            main = StatusOf(plate);
            Assert.Equal(new[] { "Plate.idw" }, Texts(Get<TreeView>(main, "trvBrowser").Nodes[0].Nodes));
            // Where instead of Single, since the single translation and the stopped batch may each
            // have written a log.
            foreach (string log in Directory.GetFiles(logs, "*.xml").Where(f => File.GetLastWriteTime(f) >= start)) File.Delete(log);
            main.Dispose();
        }

        [Fact]
        public void UntranslatedNoteOfTheBatchLogIsCountedAndListedAsMissingInTheLogViewer()
        {
            string plate = Drawing("Plate.idw", "Screw", "Washer");
            string logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TranslationLogs");
            DateTime start = DateTime.Now.AddSeconds(-1);
            frmMain main = StatusOf(plate);
            Call(main, "BatchTranslate", false, true);
            main.Dispose();
            string log = Directory.GetFiles(logs, "*.xml").Single(f => File.GetLastWriteTime(f) >= start);

            var viewer = new GalneTra.frmLogViewer(log);
            viewer.Show();
            // Successful is unchecked, so Screw's entry is hidden and only untranslated ones
            // remain.
            foreach (string box in new[] { "chkNeutral", "chkFailed", "chkMissing" }) Get<CheckBox>(viewer, box).Checked = true;
            Get<CheckBox>(viewer, "chkSuccessful").Checked = false;
            TreeView tree = Get<TreeView>(viewer, "trvDisplay");
            // Selecting the drawing node fills the details list for that drawing.
            tree.SelectedNode = tree.Nodes[0].Nodes[0];

            // The check box caption carries the count of missing entries: one, for Washer.
            Assert.Equal("Translation Missing (1)", Get<CheckBox>(viewer, "chkMissing").Text);
            // Column 2 holds the object type; only drawing-note rows are compared.
            var listed = Get<ListView>(viewer, "lvwDetails").Items.Cast<ListViewItem>().Where(i => i.SubItems[2].Text == "Inventor.DrawingNote").ToArray();
            Assert.Equal(new[] { "Washer" }, listed.Select(i => i.Text).ToArray());
            Assert.Equal(9, listed[0].ImageIndex);
            Get<CheckBox>(viewer, "chkSuccessful").Checked = true;
            viewer.Close();
            File.Delete(log);
        }

        [Fact]
        public void TranslatedCopyIsWrittenBesideTheDrawingAndLogged()
        {
            string original = Drawing("Plate.idw", "Screw", "Washer");
            frmMain main = StatusOf(original);
            TreeNode node = Get<TreeView>(main, "trvBrowser").Nodes[0].Nodes[0];

            var log = new LogDrawingItem(original);
            // Arguments are node, true, the log to fill and null for the out parameter that
            // receives the translated document.
            object[] args = { node, true, log, null };
            Assert.True((bool)Call(main, "GetTranslatedDrawingFromNode", args));
            var copy = (DrawingDocument)args[3];

            Assert.Equal(Path.Combine(dir, "Plate_German.idw"), copy.FullFileName);
            // Screw is translated from the database, while Washer has no entry and stays as
            // written.
            Assert.Equal(new[] { "Schraube", "Washer" }, copy.Sheets[1].DrawingNotes.GeneralNotes.Cast<GeneralNote>().Select(n => n.Text).ToArray());
            Assert.Equal(new[] { Status.SuccessfulTranslation, Status.TranslationMissing },
                         log.Translations.Where(t => t.objectType == "Inventor.DrawingNote").Select(t => t.translationStatus).ToArray());
            // Reopening the original shows its note is still "Screw", so only the copy was
            // changed.
            var reopened = (DrawingDocument)addIn.App.Documents.Open(original, false);
            Assert.Equal("Screw", reopened.Sheets[1].DrawingNotes.GeneralNotes.Cast<GeneralNote>().First().Text);
            main.Dispose();
        }

        [Fact]
        public void TranslatingADrawingTheUserHasOpenKeepsItOpenAndCopiesItsUnsavedEdits()
        {
            string original = Drawing("Plate.idw", "Screw");
            // Opened visible (true), as a user would have it, then edited without saving.
            var open = (DrawingDocument)addIn.App.Documents.Open(original, true);
            open.Sheets[1].DrawingNotes.GeneralNotes.AddFitted(addIn.App.TransientGeometry.CreatePoint2d(4, 4), "Washer");
            frmMain main = StatusOf(original);

            object[] args = { Get<TreeView>(main, "trvBrowser").Nodes[0].Nodes[0], true, new LogDrawingItem(original), null };
            Assert.True((bool)Call(main, "GetTranslatedDrawingFromNode", args));

            // The user's document is still open and still dirty, so the translation neither closed
            // nor saved it.
            Assert.Contains(open, addIn.App.Documents.Cast<Document>());
            Assert.True(open.Dirty);
            // The copy carries the unsaved Washer note, so it was made from the open document, not
            // the file on disk.
            Assert.Equal(new[] { "Schraube", "Washer" }, ((DrawingDocument)args[3]).Sheets[1].DrawingNotes.GeneralNotes.Cast<GeneralNote>().Select(n => n.Text).ToArray());
            main.Dispose();
        }

        [Fact]
        public void UntranslatedAndNeutralTextsGoToTheDatabase()
        {
            string original = Drawing("Plate.idw", "Screw", "Washer", "DIN 125");
            frmMain main = StatusOf(original);
            // Only the DIN 125 row is selected before it is made neutral.
            foreach (ListViewItem item in Get<ListView>(main, "lvwData").Items) item.Selected = item.Text == "DIN 125";
            Call(main, "tspMakeNeutral_Click", null, EventArgs.Empty);
            TreeView tree = Get<TreeView>(main, "trvBrowser");
            // The add-all handler is called with the drawing node selected.
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            Call(main, "addAllUntranslatedToDatabaseToolStripMenuItem_Click", null, EventArgs.Empty);

            // A second Trans on the same file checks what reached disk, not the in-memory
            // database.
            var saved = new Trans { DataEntities = trans.DataEntities };
            // A neutral text translates to itself and reports NeutralText.
            Assert.Equal("DIN 125", TranslationDatabaseTests.Translate(saved, "DIN 125", "English", "German", out Status neutral));
            Assert.Equal(Status.NeutralText, neutral);
            // Washer is added in English but with no German text.
            Assert.True(saved.EntityExists("Washer", "English"));
            Assert.False(saved.EntityExists("Washer", "English", "German"));
            main.Dispose();
        }

        [Fact]
        public void InsertTextboxPutsTheTextOnTheActiveSheet()
        {
            // Created visible, so it is the document whose active sheet receives the note.
            var doc = (DrawingDocument)addIn.App.Documents.Add(DocumentTypeEnum.kDrawingDocumentObject, "", true);
            var dialog = new global::CalteNix.Dialogs.frmInsertTextbox(trans);
            // The note is created from the database text entered in the search box.
            Get<System.Windows.Forms.TextBox>(dialog, "txtSearch").Text = "Schraube";
            Call(dialog, "cmdCreateNote_Click", null, EventArgs.Empty);

            Assert.Equal(new[] { "Schraube" }, doc.ActiveSheet.DrawingNotes.GeneralNotes.Cast<GeneralNote>().Select(n => n.Text).ToArray());
            dialog.Dispose();
        }
    }
}
