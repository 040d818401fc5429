/*
 * Lists every file named rays.sqlite found anywhere under the active design project's workspace
 * folder, newest first, showing its containing folder, size and creation time. FillList runs the
 * search when the form is first shown and again on Refresh. When nothing is found it shows one
 * message row and disables OK. OK copies the selected row's folder into selectedPath and closes
 * with DialogResult.OK, so callers read selectedPath after the dialog returns. Delete removes the
 * selected folder with all its contents and drops its row, and offers to open the folder if
 * deletion throws.
 */
using ralneDex.FX64_Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.Dialogs
{
    public class frmSelectSqlite : FX64_WindowsForm, FX64_ILocalizable
    {
        #region Member
        private System.Windows.Forms.ListView lvwResults;
        private System.Windows.Forms.ColumnHeader clmFolder;
        private System.Windows.Forms.ColumnHeader clmFilesize;
        private FX64_ButtonMiddle cmdCancel;
        private FX64_ButtonMiddle cmdOK;
        private System.Windows.Forms.ColumnHeader clmCreated;
        private FX64_ButtonMiddle cmdDeleteSelected;
        private FX64_ButtonMiddle cmdRefresh;
        /// <summary>
        /// Stays empty unless OK is clicked with a row selected; it then holds the row's folder
        /// text, which is the directory containing rays.sqlite, not the file path.
        /// </summary>
        public string selectedPath = "";
        private System.ComponentModel.IContainer components = null;

        #endregion
        public frmSelectSqlite()
        {
            InitializeComponent();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            FillList();
        }

        private void FillList()
        {
            string[] files = null;
            try
            {
                // Any exception here, such as from a missing active project or an empty path given
                // to GetFullPath, lands in the catch and counts as no results.
                string drPath = Path.GetFullPath(FX64_Utility.InvApp.DesignProjectManager.ActiveDesignProject.WorkspacePath);
                if (drPath != "" && Directory.Exists(drPath))
                {
                    // Matching the exact file name gives at most one hit per folder; with
                    // AllDirectories, an access error in any subfolder throws and so empties the
                    // whole result.
                    files = Directory.GetFiles(drPath, "rays.sqlite", SearchOption.AllDirectories);
                }
            }

            catch
            {
                files = null;
            }

            if (files == null || files.Length == 0)
            {
                cmdOK.Enabled = false;
                this.lvwResults.Items.Clear();
                // The message becomes the row's Text, so Delete on it finds no such directory and
                // does nothing.
                this.lvwResults.Items.Add("No stored ray databases found in the active Inventor Project!");
            }
            else
            {
                //sort the result lis by creation time descending
                files = files
                    .OrderByDescending(path => new FileInfo(path).CreationTime)
                    .ToArray();
                // Rows are built first and added with one AddRange between BeginUpdate and
                // EndUpdate, so the list redraws once instead of once per row.
                ListViewItem[] items = new ListViewItem[files.Length];

                for (int i = 0; i < files.Length; i++)
                {
                    FileInfo fi = new FileInfo(files[i]);
                    // The order must match the columns folder, size and created; the first entry
                    // becomes the item's Text, which OK and Delete read back as the folder path.
                    items[i] = new ListViewItem(new string[]
                    {
                        Path.GetDirectoryName(files[i]),
                        FileSizeString(fi.Length),
                        fi.CreationTime.ToShortDateString() + " " + fi.CreationTime.ToShortTimeString()
                    });
                }

                this.lvwResults.BeginUpdate();
                this.lvwResults.Items.Clear();
                this.lvwResults.Items.AddRange(items);
                this.lvwResults.EndUpdate();
                cmdOK.Enabled = true;
            }
        }

        /// <summary>
        /// Divides by 1024 in whole numbers until the value is below 1024 or the unit is GB, so
        /// fractions are dropped: 1536 bytes gives 1 with KB, 0 gives 0 with B, and 5 TB stays at
        /// 5120 with GB.
        /// </summary>
        private string FileSizeString(long bytes)
        {
            string[] units = { "B", "KB", "MB", "GB" };
            int unitIndex = 0;

            while (bytes >= 1024 && unitIndex + 1 < units.Length)
            {
                unitIndex++;
                bytes /= 1024;
            }

            return string.Format("{0:0.# } {1}", bytes, units[unitIndex]);
        }

        public void InitializeLanguage()
        {
            // Only the German setting changes captions; any other value keeps the English designer
            // texts.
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

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // With nothing selected the click does nothing and the dialog stays open; MultiSelect
            // is off, so the first selected item is the only one.
            if (this.lvwResults.SelectedIndices.Count > 0)
            {
                this.selectedPath = this.lvwResults.SelectedItems[0].Text;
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
            string noItems = "No Item selected! If you want to delete a folder, select it in the list first!";
            if (FX64_Utility.Language == "Deutsch")
            {
                noItems = "Es ist nichts ausgewählt! Um einen der Ordner zu löschen selektieren Sie ihn zuerst in der Liste!";
            }

            if (lvwResults.SelectedIndices.Count == 0)
            {
                MessageBox.Show(noItems, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            else
            {
                string selectedFolder = lvwResults.SelectedItems[0].Text;
                try
                {
                    // The whole folder holding rays.sqlite is removed, with any other files in it;
                    // if the folder is already gone, nothing happens and its row stays.
                    if (Directory.Exists(selectedFolder))
                    {
                        Directory.Delete(selectedFolder, true); // true = recursive delete
                        // Only the row is removed and the list is not searched again, so other
                        // changes on disk show up only after Refresh.
                        lvwResults.Items.RemoveAt(lvwResults.SelectedIndices[0]);
                        lvwResults.Invalidate();
                        return;
                    }
                }
                catch
                {
                    // Reached for any exception from Exists or Delete, for example a file held
                    // open; the user may then open the folder to delete it by hand.
                    string errMsg = "Unable to delete Directory " + selectedFolder + Environment.NewLine + "Open the directory for manual delete?";
                    if (FX64_Utility.Language == "Deutsch")
                    {
                        errMsg = "Der Ordner " + selectedFolder + " konnte nicht gelöscht werden." + Environment.NewLine + "Ordner zum manuellen Löschen öffnen?";
                    }
                    DialogResult res = MessageBox.Show(errMsg, "FX64 LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (res == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(selectedFolder));
                    }
                }
            }
        }

        private void cmdRefresh_Click(object sender, EventArgs e)
        {
            FillList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides sizes and colors, this layout wires each button's Click to its handler and sets
        /// full-row, single selection, which the handlers above rely on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectSqlite));
            this.lvwResults = new System.Windows.Forms.ListView();
            this.clmFolder = new System.Windows.Forms.ColumnHeader();
            this.clmFilesize = new System.Windows.Forms.ColumnHeader();
            this.clmCreated = new System.Windows.Forms.ColumnHeader();
            this.cmdCancel = new FX64_ButtonMiddle();
            this.cmdOK = new FX64_ButtonMiddle();
            this.cmdDeleteSelected = new FX64_ButtonMiddle();
            this.cmdRefresh = new FX64_ButtonMiddle();
            this.SuspendLayout();
            // 
            // lvwResults
            // 
            this.lvwResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwResults.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.lvwResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmFolder,
            this.clmFilesize,
            this.clmCreated});
            this.lvwResults.FullRowSelect = true;
            this.lvwResults.GridLines = true;
            this.lvwResults.HideSelection = false;
            this.lvwResults.Location = new System.Drawing.Point(12, 11);
            this.lvwResults.MultiSelect = false;
            this.lvwResults.Name = "lvwResults";
            this.lvwResults.Size = new System.Drawing.Size(560, 163);
            this.lvwResults.TabIndex = 1;
            this.lvwResults.UseCompatibleStateImageBehavior = false;
            this.lvwResults.View = System.Windows.Forms.View.Details;
            // 
            // clmFolder
            // 
            this.clmFolder.Text = "Folder";
            this.clmFolder.Width = 290;
            // 
            // clmFilesize
            // 
            this.clmFilesize.Text = "File Size";
            this.clmFilesize.Width = 121;
            // 
            // clmCreated
            // 
            this.clmCreated.Text = "Created";
            this.clmCreated.Width = 122;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdCancel.Location = new System.Drawing.Point(492, 178);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new System.Drawing.Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 143;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdOK.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Image = ((System.Drawing.Image)(resources.GetObject("cmdOK.Image")));
            this.cmdOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdOK.Location = new System.Drawing.Point(406, 178);
            this.cmdOK.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Selected = false;
            this.cmdOK.Size = new System.Drawing.Size(80, 24);
            this.cmdOK.SuppressInventorSelectSetChanges = true;
            this.cmdOK.TabIndex = 142;
            this.cmdOK.Text = "OK";
            this.cmdOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdDeleteSelected
            // 
            this.cmdDeleteSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdDeleteSelected.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDeleteSelected.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdDeleteSelected.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteSelected.Image = ((System.Drawing.Image)(resources.GetObject("cmdDeleteSelected.Image")));
            this.cmdDeleteSelected.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdDeleteSelected.Location = new System.Drawing.Point(98, 178);
            this.cmdDeleteSelected.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdDeleteSelected.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdDeleteSelected.Name = "cmdDeleteSelected";
            this.cmdDeleteSelected.Selected = false;
            this.cmdDeleteSelected.Size = new System.Drawing.Size(80, 24);
            this.cmdDeleteSelected.SuppressInventorSelectSetChanges = true;
            this.cmdDeleteSelected.TabIndex = 144;
            this.cmdDeleteSelected.Text = "Delete";
            this.cmdDeleteSelected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdDeleteSelected.Click += new System.EventHandler(this.cmdDeleteSelected_Click);
            // 
            // cmdRefresh
            // 
            this.cmdRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdRefresh.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdRefresh.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdRefresh.Image = ((System.Drawing.Image)(resources.GetObject("cmdRefresh.Image")));
            this.cmdRefresh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdRefresh.Location = new System.Drawing.Point(12, 178);
            this.cmdRefresh.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdRefresh.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Selected = false;
            this.cmdRefresh.Size = new System.Drawing.Size(80, 24);
            this.cmdRefresh.SuppressInventorSelectSetChanges = true;
            this.cmdRefresh.TabIndex = 145;
            this.cmdRefresh.Text = "Refresh";
            this.cmdRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdRefresh.Click += new System.EventHandler(this.cmdRefresh_Click);
            // 
            // frmSelectSqlite
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 211);
            this.Controls.Add(this.cmdRefresh);
            this.Controls.Add(this.cmdDeleteSelected);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lvwResults);
            this.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(600, 250);
            this.Name = "frmSelectSqlite";
            this.Opacity = 0.9999999999999999D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FX64 LambdaSpect Select Stored Rays";
            this.ResumeLayout(false);
        }
    }
}
