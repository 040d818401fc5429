/*
 * Collects the sender's name, email address and problem description for a support email, and lists
 * the files that will go with it. The constructor starts the attachment list with the given log
 * files, and the two attach buttons add zip files built in the temp folder. Each zip is recorded
 * both as an attachment and as a temporary file, so TORDARIX_Email.Send can attach all of them and
 * then delete only the zips. Send reads the user fields and both lists only after ShowDialog
 * returns OK. cmdSend_Click sets that result only once the address and description pass
 * validation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Mail;
using System.Windows.Forms;

namespace QuavoLix
{
    /// <summary>
    /// Dialog to collect user input for the support email.
    /// </summary>
    public partial class frmSupportMail : Form
    {
        /// <summary>
        /// Name entered by the user.
        /// </summary>
        public string UserName
        {
            // Trimmed values are what the caller puts into the mail body and the Reply-To address.
            get { return txtName.Text.Trim(); }
        }

        /// <summary>
        /// Email address entered by the user.
        /// </summary>
        public string UserEmail
        {
            get { return txtEmail.Text.Trim(); }
        }

        /// <summary>
        /// Problem description entered by the user.
        /// </summary>
        public string UserComment
        {
            get { return txtComment.Text.Trim(); }
        }

        /// <summary>
        /// List of files attached to the email.
        /// </summary>
        public IEnumerable<string> Attachments
        {
            // Returns the live list, so the caller copies it before the dialog is disposed.
            get { return _attachments; }
        }

        /// <summary>
        /// Temporary files created for the email, to be removed after sending.
        /// </summary>
        public IEnumerable<string> TempFilesToCleanup
        {
            // Holds only zips this dialog created; the log files passed in are never added here,
            // so deleting these leaves the originals in place.
            get { return _tempFiles; }
        }

        /// <summary>
        /// Set once from an exact, case-sensitive comparison with "Deutsch"; any other value, such
        /// as "deutsch", gives the English texts.
        /// </summary>
        private readonly bool _isGerman;
        private readonly List<string> _attachments = new List<string>();
        private readonly List<string> _tempFiles = new List<string>();
        /// <summary>
        /// A private copy, or an empty list when none is given, so the Count checks below need no
        /// null test.
        /// </summary>
        private readonly List<string> _sampleDocumentFiles;

        /// <summary>
        /// Create a new dialog.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <param name="language">Language name, "Deutsch" selects German texts.</param>
        /// <param name="logFiles">Initial log files to attach.</param>
        /// <param name="sampleDocumentFiles">Files of the active document that can optionally be zipped and attached.</param>
        public frmSupportMail(string projectName, string language, IEnumerable<string> logFiles,
                              IEnumerable<string> sampleDocumentFiles = null, string comment = "")
        {
            InitializeComponent();
            txtComment.Text = comment;

            _isGerman = language == "Deutsch";
            _sampleDocumentFiles = sampleDocumentFiles != null
                                     ? new List<string>(sampleDocumentFiles)
                                     : new List<string>();

            // Must run after InitializeComponent, because it overwrites the texts the designer
            // sets.
            InitializeLanguage(projectName);

            // Each log file is listed even if it does not exist; Send later skips files that are
            // missing on disk.
            foreach (string file in logFiles)
            {
                _attachments.Add(file);
                AddListItem(file);
            }

            // With no document files there is nothing to zip, so the button starts disabled.
            cmdAttachDocument.Enabled = _sampleDocumentFiles.Count > 0;
        }

        private void InitializeLanguage(string projectName)
        {
            if (_isGerman)
            {
                Text = projectName + " - Support Email senden";
                lblName.Text = "Ihr Name:";
                lblEmail.Text = "Ihre Email Adresse:";
                lblComment.Text = "Problembeschreibung:";
                lblFiles.Text = "Angehängte Dateien:";
                colFile.Text = "Datei";
                colModified.Text = "Geändert";
                cmdAttachDocument.Text = "Aktuelles Dokument anhängen (zip)";
                cmdAttachFolder.Text = "Ordner anhängen (zip)...";
                cmdSend.Text = "Senden";
                cmdCancel.Text = "Abbrechen";
            }
            else
            {
                // Only the title changes here, because the designer texts are already English.
                Text = projectName + " - Send Support Email";
            }
        }

        private void AddListItem(string file)
        {
            // A missing file shows an empty Modified column instead of throwing.
            string modified = File.Exists(file) ? File.GetLastWriteTime(file).ToString() : "";
            ListViewItem item = new ListViewItem(new[] { Path.GetFileName(file), modified });
            lvwFiles.Items.Add(item);
        }

        private void cmdAttachDocument_Click(object sender, EventArgs e)
        {
            if (_sampleDocumentFiles.Count == 0)
                return;

            try
            {
                string zipPath = ZipFiles(_sampleDocumentFiles, "Document");
                _tempFiles.Add(zipPath);
                _attachments.Add(zipPath);
                AddListItem(zipPath);

                // After one successful zip the button is disabled, so the document is attached
                // only once; after a failure it stays enabled and the user can retry.
                cmdAttachDocument.Enabled = false;
                cmdAttachDocument.Text = _isGerman ? "Dokument angehängt" : "Document attached";
            }
            catch (Exception ex)
            {
                MessageBox.Show(this,
                                (_isGerman ? "Fehler beim Zippen des Dokuments: " : "Failed to zip the document: ") +
                                ex.Message,
                                Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        private void cmdAttachFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;

                try
                {
                    // The name uses the folder name and a timestamp to the second, so zipping the
                    // same folder twice within one second gives the same path; the existing file
                    // is deleted first because CreateFromDirectory fails if the target exists.
                    string zipPath = Path.Combine(Path.GetTempPath(),
                                                  "TORDARIX_" + Path.GetFileName(dialog.SelectedPath) + "_" +
                                                  DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".zip");
                    if (File.Exists(zipPath))
                        File.Delete(zipPath);

                    // Passing false puts the folder's contents at the root of the zip rather than
                    // inside a folder entry.
                    ZipFile.CreateFromDirectory(dialog.SelectedPath, zipPath, CompressionLevel.Optimal, false);

                    _tempFiles.Add(zipPath);
                    _attachments.Add(zipPath);
                    AddListItem(zipPath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this,
                                    (_isGerman ? "Fehler beim Zippen des Ordners: " : "Failed to zip the folder: ") +
                                    ex.Message,
                                    Text,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
        }

        private static string ZipFiles(IEnumerable<string> files, string zipBaseName)
        {
            string zipPath = Path.Combine(Path.GetTempPath(),
                                          "TORDARIX_" + zipBaseName + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") +
                                          ".zip");

            // FileMode.Create overwrites a zip of the same name created earlier in the same
            // second.
            using (FileStream stream = new FileStream(zipPath, FileMode.Create))
            using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                HashSet<string> usedEntryNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string file in files)
                {
                    // Null, empty and missing paths are skipped; if every path is skipped, the
                    // result is an empty zip that is still attached.
                    if (string.IsNullOrEmpty(file) || !File.Exists(file))
                        continue;

                    string entryName = Path.GetFileName(file);
                    int counter = 1;
                    // Entry names must be unique, ignoring case. For example, A\part.ipt,
                    // B\part.ipt and C\Part.ipt become part.ipt, part_1.ipt and Part_2.ipt.
                    while (!usedEntryNames.Add(entryName))
                    {
                        entryName = Path.GetFileNameWithoutExtension(file) + "_" + counter + Path.GetExtension(file);
                        counter++;
                    }

                    archive.CreateEntryFromFile(file, entryName, CompressionLevel.Optimal);
                }
            }

            return zipPath;
        }

        /// <summary>
        /// The MailAddress constructor throws FormatException for a malformed address, and only
        /// that exception is turned into false, so callers rule out the empty string first.
        /// </summary>
        private static bool IsMailAddress(string address)
        {
            try
            {
                return new MailAddress(address) != null;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private void cmdSend_Click(object sender, EventArgs e)
        {
            // Passing IsMailAddress here means Send can use this value as the Reply-To
            // address.
            if (UserEmail == "" || !IsMailAddress(UserEmail))
            {
                MessageBox.Show(this,
                                _isGerman ? "Bitte geben Sie eine gültige Email Adresse ein." :
                                            "Please enter a valid email address.",
                                Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                txtEmail.Focus();
                return;
            }

            // The description is trimmed, so input made only of spaces is rejected.
            if (UserComment == "")
            {
                MessageBox.Show(this,
                                _isGerman ? "Bitte beschreiben Sie Ihr Problem." : "Please describe your problem.",
                                Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                txtComment.Focus();
                return;
            }

            // ShowDialog then returns OK, which Send needs before it builds the mail; each failed
            // check above returns without closing, so the form stays open for correction.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
