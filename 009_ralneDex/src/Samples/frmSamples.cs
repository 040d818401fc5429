/*
 * Lists sample cards read from a JSON catalogue and opens a sample's document from an editable
 * working copy of its folder. frmSamples builds a SampleCatalog from the program's system folder,
 * the UI language and the active project's workspace, hands it to a SampleView, and handles the
 * view's open, show-folder and close requests. SampleCatalog keeps the master folder of originals
 * and a work folder where numbered copies are taken. Opening asks Prepare for a copy first and
 * then passes the document path to SampleReferences, whose resolver points stored references at
 * files inside that copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Windows.Forms;
using ralneDex.Classes;
using ralneDex.Wpf;
using RTMath;

namespace ralneDex.Samples
{
    /// <summary>
    /// Holds no sample logic of its own: the view raises requests and the form turns them into
    /// catalogue calls.
    /// </summary>
    internal sealed class frmSamples : WpfDialog
    {
        /// <summary>
        /// Built once in the constructor and shared by Open and ShowFolder, so every request works
        /// on the same master and work folders.
        /// </summary>
        readonly SampleCatalog _catalog;
        readonly SampleView _view;

        internal frmSamples()
        {
            // The German title is a literal instead of going through Lang.Tr; the same flag also
            // selects the "de" texts in samples.json.
            bool german = FX64_Utility.Language == "Deutsch";
            Name = "frmSamples";
            Text = german ? "Beispiele" : Lang.Tr("Samples");
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(1060, 680);
            MinimumSize = new System.Drawing.Size(760, 480);
            // Load reads samples.json with no catch, so a missing file or a missing categories or
            // samples array throws out of the constructor.
            _catalog = SampleCatalog.Load(FX64_Utility.SystemFolder, german, ProjectFolder());
            _view = new SampleView(_catalog, german);
            _view.OpenRequested += Open;
            _view.FolderRequested += ShowFolder;
            // Close is the form's own method, so the view can dismiss the dialog.
            _view.CloseRequested += Close;
            SetView(_view);
        }

        /// <summary>
        /// The active project's workspace folder, made absolute. Null when the project has none
        /// or cannot be read; the catalogue then works under the documents folder.
        /// </summary>
        static string ProjectFolder()
        {
            // Any failure, such as no running application or no active project, is logged and
            // taken as no project folder.
            try
            {
                Inventor.DesignProject project = FX64_Utility.InvApp.DesignProjectManager.ActiveDesignProject;
                string work = project.WorkspacePath;
                if (string.IsNullOrWhiteSpace(work))
                    return null;
                // A relative workspace is taken from the project file's folder: project C:\P\a.ipj
                // with workspace "Work" gives C:\P\Work. GetFullPath then removes any ".." parts.
                if (!Path.IsPathRooted(work))
                    work = Path.Combine(Path.GetDirectoryName(project.FullFileName), work);
                return Path.GetFullPath(work);
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); return null; }
        }

        /// <summary>
        /// Prepares the card's working copy under the wait cursor, then opens the document from it.
        /// </summary>
        void Open(Sample sample, SampleFile file, bool fresh)
        {
            try
            {
                // Prepare runs before the usage event and ShowState, so a failed copy neither
                // records an opening nor refreshes the view. Its message goes to the view instead.
                Cursor = Cursors.WaitCursor;
                string document = _catalog.Prepare(sample, file, fresh);
                FX64_UsageEvents.SampleOpened(sample.Id);
                _view.ShowState();
                // The document is opened only after its copy exists on disk.
                SampleReferences.Open(FX64_Utility.InvApp, document);
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); _view.Message(ex.Message); }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>The newest of the card's working copies, shown in the shell.</summary>
        void ShowFolder(Sample sample)
        {
            try
            {
                // With no copy yet, ExistingCopy gives null and the request does nothing.
                string folder = _catalog.ExistingCopy(sample);
                if (folder != null)
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = folder, UseShellExecute = true });
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); _view.Message(ex.Message); }
        }
    }

    /// <summary>
    /// File is a path relative to the sample's folder. Title is the name shown, and falls back to
    /// File when the catalogue has no text in the chosen language.
    /// </summary>
    internal sealed class SampleFile { internal string File = "", Title = ""; }

    /// <summary>
    /// Folder names the sample's folder under Master and is also the base name of its copies under
    /// Work. After Load, Category holds the translated category name.
    /// </summary>
    internal sealed class Sample
    {
        internal bool Gpu;
        internal string Id = "", Category = "", Folder = "", Picture = "", Title = "", Text = "";
        internal List<SampleFile> Files = new List<SampleFile>();
    }

    internal sealed class SampleCatalog
    {
        /// <summary>
        /// All copies go under this folder, inside the project workspace or, with no project,
        /// inside Documents\Inventor.
        /// </summary>
        internal const string WorkFolderName = "LambdaSpect_Samples";

        /// <summary>
        /// Data\Samples under the program folder; it holds samples.json and the Pictures folder.
        /// </summary>
        string _data = "";
        /// <summary>
        /// Master holds the originals that get copied; Work is where the copies are made and later
        /// found.
        /// </summary>
        internal string Master = "", Work = "";
        internal List<Sample> Samples = new List<Sample>();

        internal static SampleCatalog Load(string systemFolder, bool german, string projectFolder)
        {
            // Trailing separators are removed so that GetDirectoryName gives the parent:
            // "C:\App\Bin\" becomes "C:\App\Bin", whose parent is "C:\App".
            string program = systemFolder.TrimEnd('\\', '/');
            var c = new SampleCatalog
            {
                _data = Path.Combine(program, "Data", "Samples"),
                Master = MasterFolder(Path.GetDirectoryName(program)),
                Work = Path.Combine((string.IsNullOrWhiteSpace(projectFolder)
                                        ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Inventor")
                                        : projectFolder), WorkFolderName),
            };
            JsonNode j = JsonNode.Parse(File.ReadAllText(Path.Combine(c._data, "samples.json")));
            string lang = german ? "de" : "en";
            // names maps a category id to its text in the chosen language; order keeps that text
            // in the order the categories are listed.
            var names = new Dictionary<string, string>();
            var order = new List<string>();
            foreach (JsonNode cat in j["categories"].AsArray())
            {
                // With a duplicate id the later entry wins in names, while order keeps both texts.
                names[(string)cat["id"]] = (string)cat[lang];
                order.Add((string)cat[lang]);
            }
            foreach (JsonNode jobj in j["samples"].AsArray())
            {
                var s = new Sample
                {
                    Id = (string)jobj["id"], Folder = (string)jobj["folder"], Picture = (string)jobj["picture"], Gpu = (bool)jobj["gpu"],
                    Title = (string)jobj["title"][lang], Text = (string)jobj["text"][lang],
                    Category = names.TryGetValue((string)jobj["category"], out string category) ? category : (string)jobj["category"],
                };
                foreach (JsonNode file in jobj["files"].AsArray())
                    s.Files.Add(new SampleFile { File = (string)file["file"], Title = (string)file[lang] ?? (string)file["file"] });
                c.Samples.Add(s);
            }
            // OrderBy is stable, so samples keep their JSON order within a category. Categories
            // [A, B] with samples b1 (B), a1 (A), x (unknown) give x, a1, b1.
            c.Samples = c.Samples.OrderBy(s => order.IndexOf(s.Category)).ToList();
            return c;
        }

        /// <summary>
        /// The Samples folder beside the program folder is used unless only the one a level higher
        /// exists. For C:\App this means C:\App\Samples, or C:\Samples. At a drive root
        /// GetDirectoryName gives null, and both candidates become the same path.
        /// </summary>
        static string MasterFolder(string program)
        {
            string beside = Path.Combine(program, "Samples");
            string next = Path.Combine(Path.GetDirectoryName(program) ?? program, "Samples");
            return Directory.Exists(beside) || !Directory.Exists(next) ? beside : next;
        }

        internal string PicturePath(Sample sample)
        { return Path.Combine(_data, "Pictures", sample.Picture); }

        /// <summary>
        /// Checks the master original, not any working copy.
        /// </summary>
        internal bool IsInstalled(Sample sample, SampleFile file)
        { return File.Exists(Path.Combine(Master, sample.Folder, file.File)); }

        /// <summary>The newest of the card's working copies, null when there is none.</summary>
        internal string ExistingCopy(Sample sample)
        {
            string newest = null;
            // The scan stops at the first missing number, so later copies past a gap are not seen:
            // with Folder and Folder_3 but no Folder_2, Folder is reported.
            for (int copy = 1; ; copy++)
            {
                string folder = CopyFolder(sample, copy);
                if (!Directory.Exists(folder))
                    return newest;
                newest = folder;
            }
        }

        /// <summary>
        /// Copy 1 is Work\Folder and copy n is Work\Folder_n.
        /// </summary>
        string CopyFolder(Sample sample, int number)
        { return Path.Combine(Work, number == 1 ? sample.Folder : sample.Folder + "_" + number); }

        /// <summary>
        /// The card's working copy to open from: the newest one when that holds the wanted file
        /// and the user did not ask for a fresh one, otherwise a copy taken now.
        /// </summary>
        internal string Prepare(Sample sample, SampleFile file, bool fresh)
        {
            // fresh skips reuse entirely and always leads to a new copy.
            string source = fresh ? null : ExistingCopy(sample);
            // Only the newest copy is checked. If it lacks the file, a new copy is taken and older
            // copies are not searched.
            if (source != null && File.Exists(Path.Combine(source, file.File)))
                return Path.Combine(source, file.File);
            // The first free number, found the same way ExistingCopy scans: with Folder and
            // Folder_2 present, this gives Folder_3.
            int copy = 1;
            while (Directory.Exists(CopyFolder(sample, copy))) copy++;
            source = CopyFolder(sample, copy);
            // The whole sample folder is copied, not only the wanted file, so its referenced files
            // come along.
            Copy(Path.Combine(Master, sample.Folder), source);
            return Path.Combine(source, file.File);
        }

        /// <summary>The folder copied whole, the read-only flag taken off so the copy can be edited and saved.</summary>
        static void Copy(string from, string to)
        {
            // CreateDirectory does nothing for a folder that already exists.
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                string target = Path.Combine(to, Path.GetFileName(file));
                // Without overwrite, a file already present at the target throws.
                File.Copy(file, target, false);
                // Only the read-only bit is cleared; the other attributes stay.
                File.SetAttributes(target, File.GetAttributes(target) & ~FileAttributes.ReadOnly);
            }
            // Subfolders are copied recursively under the same names.
            foreach (string folder in Directory.GetDirectories(from))
                Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
        }
    }

    /// <summary>
    /// Inventor resolves a file's references by the names they were stored under. While this is
    /// in place, a reference found under those names in the copy's folder is redirected there,
    /// so an opened copy uses its own files.
    /// </summary>
    internal sealed partial class SampleReferences
    {
        /// <summary>
        /// The copy's folder: the root for reference lookups, and the bound on which documents Save
        /// writes.
        /// </summary>
        readonly string _folder;
        /// <summary>
        /// Set once any reference has been redirected and never cleared in this class.
        /// </summary>
        bool _redirected;

        SampleReferences(string folder) { _folder = folder; }

        /// <summary>
        /// Acts only on the before-timing call for references outside a library. Leaving
        /// fullFileName null and the code kEventNotHandled lets Inventor resolve the name its own
        /// way.
        /// </summary>
        void Resolve(string relativeFileName, string libraryName, ref byte[] customLogicalName,
                     Inventor.EventTimingEnum beforeOrAfter, Inventor.NameValueMap context,
                     out string fullFileName, out Inventor.HandlingCodeEnum handlingCode)
        {
            fullFileName = null;
            handlingCode = Inventor.HandlingCodeEnum.kEventNotHandled;
            if (beforeOrAfter != Inventor.EventTimingEnum.kBefore || !string.IsNullOrEmpty(libraryName))
                return;
            try
            {
                string file = Find(relativeFileName);
                if (file == null)
                    return;
                fullFileName = file;
                handlingCode = Inventor.HandlingCodeEnum.kEventHandled;
                // Any exception in the lookup is logged, and the reference stays unhandled.
                _redirected = true;
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); }
        }

        /// <summary>
        /// Stored "..\Parts\Bolt.ipt" splits into "..", "Parts", "Bolt.ipt". ".." is skipped, then
        /// folder\Parts\Bolt.ipt and folder\Bolt.ipt are tried in turn. A part such as "C:" never
        /// starts a tail.
        /// </summary>
        string Find(string stored)
        {
            if (string.IsNullOrEmpty(stored))
                return null;
            // Each tail of the stored path in turn, longest first, below the copy's folder;
            // parent, current and drive parts do not start a tail.
            string[] parts = stored.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i] == ".." || parts[i] == "." || parts[i].Contains(":"))
                    continue;
                string candidate = Path.Combine(_folder, Path.Combine(parts.Skip(i).ToArray()));
                if (File.Exists(candidate))
                    return candidate;
            }
            return null;
        }

        /// <summary>
        /// SilentOperation is switched on so Inventor shows no prompts while saving, and it is put
        /// back to its earlier value afterwards, even on failure.
        /// </summary>
        void Save(Inventor.Application app, Inventor.Document document)
        {
            bool silent = app.SilentOperation;
            try
            {
                app.SilentOperation = true;
                // Parts before the assemblies, the document itself last.
                foreach (bool assemblies in new[] { false, true })
                    foreach (Inventor.Document reference in document.AllReferencedDocuments)
                        if ((reference.DocumentType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject) == assemblies && Inside(reference.FullFileName))
                            reference.Save();
                // The document itself is saved without the Inside check.
                document.Save();
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); }
            finally { app.SilentOperation = silent; }
        }

        /// <summary>
        /// The appended separator keeps a sibling from matching: folder C:\W\Gear does not match
        /// C:\W\Gear_2\a.ipt. The comparison ignores case.
        /// </summary>
        bool Inside(string file)
        { return file.StartsWith(_folder + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase); }
    }
}
