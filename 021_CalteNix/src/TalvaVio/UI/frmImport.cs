/*
 * Loads a tab-, comma- or semicolon-delimited text file of translations into an editable preview
 * and passes it to the translation object on OK. cmdFile_Click picks the file and calls ReadFile.
 * ReadFile splits the lines into rows and treats the first line as language headers when any cell
 * names a database language. It then drops empty rows and columns if the user asks, settles
 * unknown languages with the user, and ends in FillList, which rebuilds the list view. The user
 * can reassign column languages through the context menu and delete rows; each list item carries
 * its importData row in its Tag. cmdOK_Click sends the column header texts, importData and the
 * chosen overwrite rule to ImportMultipleStrings, while changing the delimiter rereads the
 * selected file.
 */
using CalteNix;
using CalteNix.Custom_Controls;
using TalvaVio.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace TalvaVio.UI
{
    public partial class frmImport : TORDARIX_FormWithAntiAlias, TORDARIX_IFormWithSettings, TORDARIX_ILocalizable
    {
        /// <summary>
        /// Limits an import to the first six lines of the file when set; the constructor replaces
        /// this default.
        /// </summary>
        private bool bIsTrial = true;


        // Database connection
        private Trans TranslationObject = null;

        /// <summary>
        /// Empty until a file is chosen, and ReadFile does nothing while it is empty.
        /// </summary>
        private string sFileName = "";
        /// <summary>
        /// Tab matches radTab, which the designer checks by default; delimiter_CheckedChanged swaps
        /// this array.
        /// </summary>
        private char[] cDelimiter = new char[] { '\t' };


        // Logs all languages in this import
        private List<string> languages = new List<string>();
        // logs all data in the import
        private List<List<string>> importData = new List<List<string>>();


        // logs if there is an (empty) languages row in the import
        private bool bHasLangauageRow = true;


        /// <summary>
        /// Constructor
        /// </summary>
        public frmImport(bool bIsTrial, Trans TranslationObject)
        {
            InitializeComponent();

            // The trial flag and translation object must be set before FillLanguageMenu, which
            // reads the database languages.
            this.bIsTrial = bIsTrial;
            this.TranslationObject = TranslationObject;

            FillLanguageMenu();
        }


        /// <summary>
        /// Rebuilds the context menu with one checkable item per database language, removing every
        /// other item, including the delete entry.
        /// </summary>
        private void FillLanguageMenu()
        {
            ctxColumnLanguage.Items.Clear();

            // Fill in all languages
            foreach (string lang in TranslationObject.Languages)
            {
                ToolStripMenuItem tsp = new ToolStripMenuItem(lang);
                tsp.CheckOnClick = true;
                ctxColumnLanguage.Items.Add(tsp);
            }
        }


        #region Buttons

        /// <summary>
        /// Try to open the file with the translated expressions
        /// </summary>
        private void cmdFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            Settings s = new Settings();
            // Path of the previously imported file, used to reopen the dialog in the same place.
            string lastImported = s.frmImportLastSelected;

            ofd.Title = "Please select the translated file...";
            ofd.Filter = "Translated Files (*.txt,*.csv)|*.txt; *.csv";
            // Only the German UI language gets translated dialog texts; any other language keeps
            // the English ones.
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                ofd.Title = "Bitte übersetzte Datei auswählen...";
                ofd.Filter = "Übersetzte Dateien (*.txt,*.csv)|*.txt; *.csv";
            }

            // Reuses the last folder and preselects the last file name only while that folder
            // still exists; otherwise the dialog opens in a shared Translations folder under the
            // common application data folder.
            if (lastImported != "" && Directory.Exists(Path.GetDirectoryName(lastImported)))
            {
                ofd.InitialDirectory = Path.GetDirectoryName(lastImported);
                ofd.FileName = Path.GetFileName(lastImported);
            }
            else
            {
                string exportpath = "";
                exportpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                "TORDARIX Software Solutions\\TORDARIX Translation Memory Manager\\Translations");

                // Creates the folder on first use so that the dialog has an existing folder to
                // start in.
                if (!Directory.Exists(exportpath)) Directory.CreateDirectory(exportpath);
                ofd.InitialDirectory = exportpath;
            }

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // The chosen path is saved to the settings and kept in sFileName before reading,
                // so later delimiter changes reread the same file.
                s.frmImportLastSelected = sFileName = ofd.FileName;
                s.Save();

                ReadFile();
            }
        }
        #endregion


        /// <summary>
        /// Reads the import file
        /// </summary>
        private void ReadFile()
        {
            // Guards against no selection and against a file deleted since it was chosen.
            if (sFileName == "" || !File.Exists(sFileName)) return;


            List<string> data = new List<string>();

            // FileShare.ReadWrite lets the file be read while another program has it open. A byte
            // order mark in the file (UTF-16 "Unicode text" carries one) sets the encoding; a file
            // without one is read as UTF-8.
            using (FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
            {
                // ReadLine strips the line endings, so each entry is one raw line still holding
                // its delimiters.
                while (!sr.EndOfStream)
                {
                    data.Add(sr.ReadLine());
                }

                sr.Close();
                fs.Close();
            }


            string[] dataArray = data.ToArray();

            if (bIsTrial)
            {
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    MessageBox.Show("In der Demoversion werden nur jeweils die ersten 5 übersetzten Ausdrücke importiert!", "TORDARIX TMM Demo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("This function only imports the first 5 translated expressions in the TRIAL version.", "TORDARIX TMM TRIAL", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // Six lines are the header line plus five expressions; a file without a header row
                // keeps six data rows.
                dataArray = dataArray.Take(6).ToArray();
            }

            // An empty file returns here, leaving importData and the preview from any earlier read
            // untouched.
            if (dataArray.Length == 0) return;


            // First Line has to be the languages!
            languages = dataArray[0].Split(cDelimiter).ToList();
            bHasLangauageRow = true;
            int StartIndex = 1;

            // Missing languages - start in column A and assign the database languages
            if (languages.FirstOrDefault(lang => TranslationObject.Languages.Contains(lang)) == null)
            {
                // When no cell of the first line names a database language, the first line is kept
                // as data and the database languages stand in as the list, but FillList then shows
                // every column as not assigned. For example, "Hello\tHallo" with the database
                // languages English and Deutsch gives two unassigned columns.
                bHasLangauageRow = false;
                StartIndex = 0;
                languages = TranslationObject.Languages;
            }

            // Refreshes the menu so that it shows the current database languages.
            FillLanguageMenu();


            importData = new List<List<string>>();

            List<string> dataRow = new List<string>();
            for (int row = StartIndex; row < dataArray.Length; row++)
            {
                dataRow = dataArray[row].Split(cDelimiter).ToList();

                // A row is skipped only when every cell is empty and the checkbox is set. For
                // example, ",," with the comma delimiter splits into three empty cells, and a
                // blank line splits into one empty cell.
                if (dataRow.FirstOrDefault(cell => cell != "") == null && chkRemoveEmptyRows.Checked) continue;

                importData.Add(dataRow);
            }

            // With no rows left, the method returns before FillList, so the list view is not
            // refreshed.
            if (importData.Count == 0) return;


            // check which columns are completely empty
            List<int> emptyColumns = new List<int>();
            // fill with all columns
            for (int col = 0; col < importData[0].Count; col++)
            {
                // Candidate columns come from the first row's width only; cells beyond it in
                // longer rows are never tested for emptiness.
                emptyColumns.Add(col);
            }

            // Check if some columns are empty
            for (int row = 0; row < importData.Count; row++)
            {
                for (int col = 0; col < importData[row].Count; col++)
                {
                    if (emptyColumns.Contains(col))
                    {
                        if (importData[row][col] != "")
                        {
                            // A column stays a candidate only while every row holds an empty
                            // string there; one non-empty cell removes it.
                            emptyColumns.Remove(col);
                        }
                    }
                }
            }

            // Remove completely empty columns!
            if (emptyColumns.Count > 0)
            {
                string str1 = "The following imported columns are empty: ";
                string str2 = "Skip the empty columns? ";
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    str1 = $"Folgende importierte Spalten sind leer: ";
                    str2 = $"Sollen diese Spalten weggelassen werden? ";
                }

                StringBuilder sb = new StringBuilder();
                sb.Append(str1);
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                for (int col = 0; col < emptyColumns.Count; col++)
                {
                    // Columns are shown 1-based. For example, empty indexes 0 and 2 appear as "1,
                    // 3".
                    sb.Append((emptyColumns[col] + 1).ToString());

                    if (col + 1 < emptyColumns.Count) sb.Append(", ");
                }
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append(str2);

                if(MessageBox.Show(sb.ToString(), "TORDARIX TMM",MessageBoxButtons.YesNo,MessageBoxIcon.Question)== DialogResult.Yes)
                {

                    // Remove empty columns - from back - otherwise the indexes fail!
                    for (int col = emptyColumns.Count - 1; col >= 0; col--)
                    {
                        // A language entry is removed only when it came from the header row and
                        // the index lies inside that list.
                        if (bHasLangauageRow && emptyColumns[col] < languages.Count) languages.RemoveAt(emptyColumns[col]);
                        foreach (var value in importData)
                        {
                            try
                            {
                                // Rows shorter than the column index throw here; the exception is
                                // swallowed, so those rows stay unchanged.
                                value.RemoveAt(emptyColumns[col]);
                            }
                            catch { }
                        }
                    }
                }
            }
            










            // Check if every language exists in the database

            // Try to use the smalles count
            int CheckCount = new int[] { importData.Max(row => row.Count), languages.Count }.Min();
            // The loop runs up to the smaller of the widest row's cell count and the number of
            // languages. For example, rows of up to 4 cells and 3 languages check 3 names, and
            // languages beyond the widest row are never checked.
            for (int i = 0; i < CheckCount; i++)
            {
                // Names are compared with Contains, so a spelling that differs from the database
                // entry counts as a new language.
                if (!TranslationObject.Languages.Contains(languages[i]))
                {
                    string msg = "";

                    if (languages[i] != "")
                    {
                        if (TORDARIX_Utility.Language == "Deutsch")
                        {
                            msg = $"Die Sprache {languages[i]} ist nicht in der Datenbank enthalten!" +
                                $"{Environment.NewLine}{Environment.NewLine}Soll die Sprache in der Datenbank angelegt und die Ausdrücke importiert werden?" +
                                $"{Environment.NewLine}{Environment.NewLine}HINWEIS: Falls die Sprache bereits in der Datenbank existiert aber anders geschrieben ist wählen Sie 'Abbruch', passen Sie den Namen der Sprache in der Import Datei an und versuchen Sie es erneut!";
                        }
                        else
                        {
                            msg = $"The Database doesn't contain the Language {languages[i]}{Environment.NewLine}{Environment.NewLine}" +
                                $"Create a new language in the database and import the expressions?{Environment.NewLine}{Environment.NewLine}" +
                                $"NOTE: If the language already exists but the name is written differently, select 'Cancel', adjust the language name in the import file and try again!";
                        }

                        // Yes creates the language, No drops the column, and Cancel aborts the
                        // whole read.
                        DialogResult dr = MessageBox.Show(msg, "TORDARIX TMM", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                        // Cancel clears the preview and the import data and leaves the method
                        // before FillList.
                        if (dr == DialogResult.Cancel)
                        {
                            importData = new List<List<string>>();
                            lvwImportPreview.Clear();
                            return;
                        }

                        if (dr == DialogResult.Yes)
                        {
                            // The language is added to the database right away, before the user
                            // confirms the import with OK.
                            TranslationObject.AddLanguage(languages[i]);
                        }
                        else
                        {
                            // Removes the language and its column
                            languages.RemoveAt(i);

                            // Only rows with at least i cells are visited; a row with exactly i
                            // cells throws in RemoveAt, and the exception is swallowed.
                            foreach (List<string> dataset in importData.Where(dataset => dataset.Count >= i))
                            {
                                try
                                {
                                    dataset.RemoveAt(i);
                                }
                                catch { }
                            }


                            // The next language has moved into index i, so i steps back to check
                            // it, and CheckCount shrinks to keep the bound matching the shortened
                            // list.
                            i--;
                            CheckCount--;

                        }

                    }
                    else
                    {
                        // Removes the language and its column
                        languages.RemoveAt(i);

                        // A header cell with an empty name is dropped along with its column
                        // without asking, in the same way as the No answer.
                        foreach (List<string> dataset in importData.Where(dataset => dataset.Count >= i))
                        {
                            try
                            {
                                dataset.RemoveAt(i);
                            }
                            catch { }
                        }


                        i--;
                        CheckCount--;
                    }




                }
            }



            FillList();
        }

        /// <summary>
        /// Builds the preview from importData: one column per cell of the widest row, one item per
        /// row, and equal column widths.
        /// </summary>
        private void FillList()
        {
            // Clear removes both the columns and the items, so every call starts from an empty
            // view.
            lvwImportPreview.Clear();

            // Add the columns
            for (int col = 0; col < importData.Max(row => row.Count); col++)
            {
                // Headers come from the language list by position; without a header row every
                // column starts unassigned and must be set through the menu before OK accepts the
                // import.
                if (bHasLangauageRow)
                {
                    // Headers come from the language list by column position. Columns beyond the
                    // list are shown as not assigned.
                    lvwImportPreview.Columns.Add(col < languages.Count ? languages[col] : (TORDARIX_Utility.Language == "Deutsch" ? "nicht zugewiesen" : "not assigned"));
                }
                else
                {
                    lvwImportPreview.Columns.Add(TORDARIX_Utility.Language=="Deutsch"?"nicht zugewiesen" : "not assigned");
                }
            }

            List<ListViewItem> list = new List<ListViewItem>();
            // Items are collected first and added in a single AddRange call.
            list.Capacity = importData.Capacity;

            foreach (List<string> item in importData)
            {
                list.Add(new ListViewItem(item.ToArray()));
                // A light green background marks the rows that are waiting to be imported.
                list[list.Count - 1].BackColor = Color.FromArgb(237, 255, 237);
                // The Tag holds the row list itself, which lets DeleteSelectedItems remove the
                // same row from importData.
                list[list.Count - 1].Tag = item;
            }

            lvwImportPreview.Items.AddRange(list.ToArray());

            // The list width is split evenly among the columns. For example, 729 pixels across 3
            // columns gives each column 243 pixels.
            int colWidth = lvwImportPreview.Width / importData.Max(row => row.Count);

            try
            {
                for (int i = 0; i < lvwImportPreview.Columns.Count; i++)
                {
                    lvwImportPreview.Columns[i].Width = colWidth;
                }
            }
            catch { }
        }







        /// <summary>
        /// Change Delimiter in CSV
        /// </summary>
        private void delimiter_CheckedChanged(object sender, EventArgs e)
        {
            // The event fires for the button being unchecked as well as the one being checked;
            // acting only on the checked one rereads the file once per change.
            if (((RadioButton)sender).Checked)
            {
                switch (((RadioButton)sender).Name)
                {
                    case "radTab":
                        cDelimiter = new char[] { '\t' };
                        break;
                    case "radComma":
                        cDelimiter = new char[] { ',' };
                        break;
                    case "radSemicolon":
                        cDelimiter = new char[] { ';' };
                        break;
                }

                // Rereads the current file with the new delimiter, which rebuilds rows and headers
                // and drops earlier column assignments and deletions.
                ReadFile();
            }
        }








        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Header texts in column order serve as the languages; ImportMultipleStrings receives
            // them next to importData, whose cells follow the same column positions.
            List<string> listColLang = lvwImportPreview.Columns.OfType<ColumnHeader>().Select(col => col.Text).ToList();

            // Either wording of the unassigned marker blocks the import, since the header text
            // depends on the UI language at the time the list was filled.
            if (listColLang.Contains("nicht zugewiesen") || listColLang.Contains("not assigned"))
            {
                MessageBox.Show(TORDARIX_Utility.Language == "Deutsch" ? "Sie müssen allen importierten Spalten eine Sprache zuweisen!" : "You must assign a language to each of the imported columns!", "TORDARIX TMM Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                Trans.OverwriteRulesEnum overwriteRule;
                // The radio buttons map to NeverOverwrite, OverwriteEmpty, or OverwriteAll as the
                // fallback.
                overwriteRule = radNoOverwrite.Checked ? Trans.OverwriteRulesEnum.NeverOverwrite : radOverwriteEmpty.Checked ? Trans.OverwriteRulesEnum.OverwriteEmpty : Trans.OverwriteRulesEnum.OverwriteAll;
                TranslationObject.ImportMultipleStrings(listColLang, importData, "Import", overwriteRule);
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Closes with Cancel, and nothing is imported.
            DialogResult = DialogResult.Cancel;
            Close();
        }



        /// <summary>
        /// Opens the language editor modally, then rebuilds the menu so that it picks up any
        /// languages added there.
        /// </summary>
        private void cmdAddLang_Click(object sender, EventArgs e)
        {
            frmLanguages frm = new frmLanguages(TranslationObject);
            frm.ShowDialog();
            FillLanguageMenu();
        }


        private void lvwImportPreview_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // Division runs before the subtraction. For example, 729 / 3 - 2 gives 241; with
                // no columns the division throws and the catch skips the resize.
                int colwidth = lvwImportPreview.Width / lvwImportPreview.Columns.Count - 2;
                for (int i = 0; i < lvwImportPreview.Columns.Count; i++)
                {
                    lvwImportPreview.Columns[i].Width = colwidth;
                }
            }
            catch (Exception) { }
        }











        #region Language Column Selection
        /// <summary>
        /// Index of the column under the mouse when the menu opened; tsp_CheckedChanged renames the
        /// header at this index.
        /// </summary>
        private int columnIndex = -1;


        /// <summary>
        /// Decides the menu contents from the click position: language items for the top band, the
        /// delete item for rows below it.
        /// </summary>
        private void ctxColumnLanguage_Opening(object sender, CancelEventArgs e)
        {
            // No items - no menu
            if (lvwImportPreview.Items.Count == 0)
            {
                // With no rows there is nothing to assign or delete, so the menu stays closed.
                e.Cancel = true;
                return;
            }

            // Hit testing needs client coordinates, so the screen mouse position is converted.
            Point pt = lvwImportPreview.PointToClient(Control.MousePosition);

            ListViewHitTestInfo hit = lvwImportPreview.HitTest(pt);

            // With no item under the mouse the menu opens with its current items, and columnIndex
            // keeps its last value.
            if (hit.Item == null) return;

            

            // The position of the clicked sub-item within its item is taken as the column index.
            columnIndex = hit.Item.SubItems.IndexOf(hit.SubItem);


            // The top 24 client pixels are treated as the header band for assigning languages.
            if (pt.Y < 24)
            {


                #region Fill Menu with Items
                // Recreates the items, so the handlers attached below belong only to these new
                // items.
                FillLanguageMenu();

                // Set Checkmarks
                ToolStripMenuItem tspSelected = ctxColumnLanguage.Items.OfType<ToolStripMenuItem>().
                    FirstOrDefault(item => item.Text == lvwImportPreview.Columns[columnIndex].Text);

                // Pre-checks the language that the column already shows, if it is a database
                // language.
                if (tspSelected != null) tspSelected.Checked = true;

                foreach (ToolStripMenuItem item in ctxColumnLanguage.Items)
                {
                    if (item != tspSelected) item.Checked = false;

                    item.CheckedChanged += new EventHandler(tsp_CheckedChanged);
                }
                #endregion
            }
            else
            {
                // Below the band the menu holds only the delete entry, which the next header click
                // replaces with languages again.
                ctxColumnLanguage.Items.Clear();
                ctxColumnLanguage.Items.Add(tspDeleteItems);
            }
        }




        /// <summary>
        /// Assigns the chosen language to the clicked column and keeps every language on at most
        /// one column by swapping headers.
        /// </summary>
        private void tsp_CheckedChanged(object sender, EventArgs e)
        {
            string newLanguage = "";

            // Unchecking an item does nothing; only a newly checked item causes a reassignment.
            if ((sender as ToolStripMenuItem).Checked)
            {
                // Uncheck all items
                foreach (ToolStripMenuItem item in ctxColumnLanguage.Items)
                {
                    // The handler is detached before unchecking, so these changes and the later
                    // re-check of the sender do not call this method again.
                    item.CheckedChanged -= tsp_CheckedChanged;
                    item.Checked = false;
                }

                // save new language and check only the selected item
                newLanguage = (sender as ToolStripMenuItem).Text;
                (sender as ToolStripMenuItem).Checked = true;



                // looks if any column within the listview already has the language
                ColumnHeader colex = lvwImportPreview.Columns.OfType<ColumnHeader>().FirstOrDefault(col => col.Text == newLanguage);
                // Swap example: with headers [English, Deutsch], picking Deutsch for column 0
                // gives column 1 the text English and column 0 the text Deutsch. Only header texts
                // change, which is what cmdOK_Click reads.
                if (colex != null)
                {
                    colex.Text = lvwImportPreview.Columns[columnIndex].Text;
                }

                // Assign new language to column
                lvwImportPreview.Columns[columnIndex].Text = newLanguage;
            }
        }








        #endregion


        /// <summary>
        /// Stores window placement, overwrite rule and delimiter for LoadSettings to restore.
        /// </summary>
        public void SaveSettings()
        {
            Settings s = new Settings();

            // Placement is stored only in the normal state, so maximized or minimized bounds are
            // not saved.
            if (WindowState == FormWindowState.Normal)
            {
                s.frmImportLocation = Location;
                s.frmImportSize = Size;
            }

            // Both options are stored as 0, 1 or 2 in radio button order, which LoadSettings
            // decodes.
            s.frmImportOverwrite = radNoOverwrite.Checked ? 0 : radOverwriteEmpty.Checked ? 1 : 2;
            s.frmImportDelimiter = radTab.Checked ? 0 : radComma.Checked ? 1 : 2;

            s.Save();
        }

        /// <summary>
        /// Restores window placement, overwrite rule and delimiter from the stored settings.
        /// </summary>
        public void LoadSettings()
        {
            Settings s = new Settings();

            // The saved position is used only if it lies strictly inside the primary screen's
            // bounds.
            if (s.frmImportLocation.X > 0 && s.frmImportLocation.Y > 0 &&
                s.frmImportLocation.X < Screen.PrimaryScreen.Bounds.Width && s.frmImportLocation.Y < Screen.PrimaryScreen.Bounds.Height)
            {
                Location = s.frmImportLocation;
            }

            // The saved size is used only when both dimensions exceed MinimumSize.
            if (s.frmImportSize.Height > MinimumSize.Height && s.frmImportSize.Width > MinimumSize.Width)
            {
                Size = s.frmImportSize;
            }

            // Any value other than 1 or 2 falls back to never overwriting.
            switch (s.frmImportOverwrite)
            {
                case 1:
                    radOverwriteEmpty.Checked = true;
                    break;
                case 2:
                    radOverwrite.Checked = true;
                    break;
                default:
                    radNoOverwrite.Checked = true;
                    break;
            }

            // Checking a delimiter button fires delimiter_CheckedChanged, which does nothing until
            // a file has been chosen.
            switch (s.frmImportDelimiter)
            {
                case 1:
                    radComma.Checked = true;
                    break;
                case 2:
                    radSemicolon.Checked = true;
                    break;
                default:
                    radTab.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Replaces the designer's English texts only for German; the OK button text stays
        /// unchanged.
        /// </summary>
        public void InitializeLanguage()
        {
            if(TORDARIX_Utility.Language == "Deutsch")
            {
                groupBox1.Text = "Trennzeichen der CSV / TXT Datei";
                chkRemoveEmptyRows.Text = "Leerzeilen überspringen";
                cmdFile.Text = "Öffnen";
                radSemicolon.Text = "Strichpunkt";
                radTab.Text = "Tabulator";
                radComma.Text = "Komma";
                groupBox2.Text = "Rechtsklick in Spalten zum zuweisen der Sprache";
                cmdCancel.Text = "Abbruch";

                groupBox3.Text = "Regeln für bereits vorhandenen Einträge";

                radNoOverwrite.Text = "Nichts überschreiben";
                radOverwriteEmpty.Text = "Nur leere Felder befüllen";
                radOverwrite.Text = "Immer überschreiben";

            }
        }

        private void tspDeleteItems_Click(object sender, EventArgs e)
        {
            DeleteSelectedItems();
        }

        private void lvwImportPreview_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteSelectedItems();
            }
        }

        /// <summary>
        /// Removes the selected rows from both the list view and importData.
        /// </summary>
        private void DeleteSelectedItems()
        {
            if (lvwImportPreview.SelectedIndices.Count > 0)
            {
                List<int> indexes = lvwImportPreview.SelectedIndices.OfType<int>().ToList();

                // Removing in descending order keeps the remaining lower indexes valid while items
                // are taken out.
                indexes.Sort();
                indexes.Reverse();

                lvwImportPreview.BeginUpdate();

                List<int> itemsToRemove = new List<int>();
                for (int i = 0; i < indexes.Count; i++)
                {
                    try
                    {
                        // The row is found by the list stored in the item's Tag, so the matching
                        // importData entry is removed.
                        importData.Remove(lvwImportPreview.Items[indexes[i]].Tag as List<string>);
                        lvwImportPreview.Items.RemoveAt(indexes[i]);
                    }
                    catch(Exception ex)
                    {
                        // Any failure for one item is shown to the user and the loop goes on with
                        // the rest.
                        MessageBox.Show(ex.ToString());
                    }
                }

                lvwImportPreview.EndUpdate();
            }
        }
    }
}
