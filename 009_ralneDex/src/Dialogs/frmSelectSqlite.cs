/*
 * Lists each rays.sqlite file found below the active Inventor design project's workspace folder,
 * newest first, with its folder, size and creation time. OnShown and the Refresh button both call
 * FillList, which rebuilds the list view. OK copies the selected row's folder into selectedPath
 * and closes with DialogResult.OK. Delete recursively removes the selected folder and, if that
 * throws, offers to open the folder in the shell.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.Dialogs
{
    /// <summary>
    /// frmSelectSqlite
    /// </summary>
    public partial class frmSelectSqlite : FX64_Controls.FX64_WindowsForm, FX64_ILocalizable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="frmSelectSqlite"/> class.
        /// </summary>
        public frmSelectSqlite()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Init List with found databases.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Fills the list once the form is on screen; Refresh later reuses the same method.
            FillList();
        }

        /// <summary>
        /// Trying to find the databases and filling the List.
        /// </summary>
        private void FillList()
        {
            string[] files = null;
            ListViewItem[] items;
            FileInfo fi;
         
            try
            {
                // Any exception while resolving the workspace is caught below, logged and treated
                // as no files found.
                string path = Path.GetFullPath(FX64_Utility.InvApp.DesignProjectManager.ActiveDesignProject.WorkspacePath);
                if (path != "" & Directory.Exists(path))
                {
                    // Searches recursively for the exact name rays.sqlite, so each matching folder
                    // yields one row.
                    files = Directory.GetFiles(path, "rays.sqlite", SearchOption.AllDirectories);
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                files = null;
            }
            
            // With nothing found, a single message row replaces the list and OK is disabled.
            // Deleting that row does nothing, because its text is not an existing directory.
            if(files == null || files.Length == 0)
            {
                cmdOK.Enabled = false;
                lvwResults.Items.Clear();
                lvwResults.Items.Add("No stored ray databases found in the active Inventor Project!");
                return;
            }

            // Sorts by creation time, newest first, so the most recent ray store is listed on top.
            files = files.OrderByDescending(path => new FileInfo(path).CreationTime).ToArray();
            items = new ListViewItem[files.Length];

            for (int i = 0; i < files.Length; i++)
            {
                fi = new FileInfo(files[i]);
                // The first column, the file's directory, becomes the row's Text, which OK and
                // Delete read as the folder path.
                items[i] = new ListViewItem(new string[] { Path.GetDirectoryName(files[i]),
                                                FileSizeString(fi.Length),
                                                fi.CreationTime.ToShortDateString() + " " + fi.CreationTime.ToShortTimeString()});
            }
            // Clearing removes earlier rows, including any message row, and re-enabling OK undoes
            // the empty-result branch.
            lvwResults.BeginUpdate();
            lvwResults.Items.Clear();
            lvwResults.Items.AddRange(items);
            lvwResults.EndUpdate(); 
            cmdOK.Enabled = true;
        }

        /// <summary>
        /// Returns a human readable file size string.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private string FileSizeString(long bytes)
        {
            string[] sizeSuffixes = { "B", "KB", "MB", "GB" };
            int i = 0;
            // Integer division truncates, and the loop stops at GB. For example, 5,000,000 bytes
            // becomes 4882 KB and then 4 MB, and larger sizes stay in GB.
            while (bytes >= 1024 && i + 1 < sizeSuffixes.Length)
            {
                bytes /= 1024;
                i++;
            }
            return string.Format("{0:0.# } {1}", bytes, sizeSuffixes[i]);
        }

        /// <summary>
        /// Inits the language.
        /// </summary>
        public void InitializeLanguage()
        {
            // Only the German setting changes these texts; any other language keeps the designer's
            // English texts.
            if (FX64_Utility.Language == "Deutsch")
            {
                this.clmFolder.Text = "Ordner";
                this.clmFilesize.Text = "Dateigröße";
                this.clmCreated.Text = "Erstellt";
                this.cmdCancel.Text = "Abbruch";
                this.cmdDeleteSelected.Text = "Löschen";
                this.cmdRefresh.Text = "Aktualisieren";
                this.Text = "FX64 LambdaSpect - gespeicherte Strahlen auswählen";
            }
        }

        /// <summary>
        /// Set only by cmdOK_Click from the selected row's folder, so callers should read it after
        /// a DialogResult.OK.
        /// </summary>
        public string selectedPath = "";

        #region Events

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // OK with no row selected does nothing, and the dialog stays open.
            if (lvwResults.SelectedIndices.Count > 0)
            {
                selectedPath = lvwResults.SelectedItems[0].Text;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void cmdDeleteSelected_Click(object sender, EventArgs e)
        {
            string file;

            if(lvwResults.SelectedIndices.Count == 0)
            {
                string msg = "No Item selected! If you want to delete a folder, select it in the list first!";
                if(FX64_Utility.Language == "Deutsch")
                {
                    msg = "Es ist nichts ausgewählt! Um einen der Ordner zu löschen selektieren Sie ihn zuerst in der Liste!";
                }
                MessageBox.Show(msg, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            file = lvwResults.SelectedItems[0].Text;
            try
            {
                if (Directory.Exists(file))
                {
                    // Deletes the whole folder, including everything besides rays.sqlite. The row
                    // is removed without a rescan, and it stays listed if the folder no longer
                    // exists.
                    Directory.Delete(file, true);
                    lvwResults.Items.RemoveAt(lvwResults.SelectedIndices[0]);
                    lvwResults.Invalidate();
                }
            }
            catch(Exception err)
            {
                FX64_Utility.LogException(err);
                string msg = "Unable to delete Directory " + file + Environment.NewLine + "Open the directory for manual delete?";
                if (FX64_Utility.Language == "Deutsch")
                {
                    msg = "Der Ordner " + file + " konnte nicht gelöscht werden." + Environment.NewLine + "Ordner zum manuellen Löschen öffnen?";
                }
                if(MessageBox.Show(msg, "FX64 LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Shell execution opens the folder with the system's default handler so the
                    // user can delete it manually.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(file) { UseShellExecute = true });
                }
            }
        }

        private void cmdRefresh_Click(object sender, EventArgs e)
        {
            FillList(); 
        }

        #endregion
    }
}
