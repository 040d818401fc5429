/*
 * Runs the main window of a drawing-translation tool inside a live Inventor session: it lists
 * drawings in a tree, shows each drawing's translatable texts next to their translations from the
 * database, and writes translated copies. BuildTree collects drawing files and turns each into a
 * DrawingNode subtree; selecting a node runs LoadDataBase, which fills the lists per category
 * through TranslationObject. GetTranslatedDrawingFromNode copies a drawing to a language-suffixed
 * file and passes it to TranslateDrawing, which rewrites matching texts sheet by sheet;
 * BatchTranslate repeats this for every node through LoopAllFiles. The static bStop property,
 * backed by a helper process, signals a stop to long loops.
 */
using CalteNix.Classes;
using CalteNix.Custom_Controls;
using CalteNix.Dialogs;
using CalteNix.Properties;
using RalmeNo;
using CalculationStopper;
using Inventor;
using iPropertySettings;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Path = System.IO.Path;
using File = System.IO.File;
using Environment = System.Environment;

namespace CalteNix
{
    /// <summary>
    /// Main form. Its public UpdateUI, LoadDataBase and InitializeLanguage can be called from other
    /// code. The work started from its handlers runs on the UI thread and reports progress through
    /// lblStatus and prgLoadProgress, while the Inventor application object passed to the
    /// constructor is used for every document operation.
    /// </summary>
    public class frmMain : TORDARIX_FormWithAntiAlias, TalvaVio.IMain, TORDARIX_ILocalizable
    {
        /// <summary>
        /// Translation database shared by every list and every translation step. It supplies the
        /// language list for both combos, looks up translated strings and database entities, and is
        /// saved after each context menu action that adds or changes entries.
        /// </summary>
        private Trans TranslationObject;

        #region "Form Internals"

        /// <summary>
        /// The Windows function of this name (which Mono does not have), for the vertical bar of a
        /// list view: rgstate[0] is 0 while the rows are higher than the list, else invisible.
        /// </summary>
        private static int GetScrollBarInfo(IntPtr hWnd, OBJID idObject, ref SCROLLBARINFO sbi)
        {
            ListView list = Control.FromHandle(hWnd) as ListView;
            if (list == null) return 0;
            // The bar counts as visible when the last row's rectangle ends below the client area.
            // For example, a last row ending at 360 in a list 300 high reports visible; an empty
            // list never does, because the Count check fails before GetItemRect is called.
            bool visible = list.Items.Count > 0 && list.GetItemRect(list.Items.Count - 1).Bottom > list.ClientSize.Height;
            sbi.rgstate = new int[6];
            sbi.rgstate[0] = visible ? 0 : 0x8000;
            return 1;
        }

        /// <summary>
        /// The Windows function of this name (which Mono does not have): Mono's list view shows and
        /// hides its scroll bars itself, so there is nothing to switch.
        /// </summary>
        public static int ShowScrollBar(IntPtr handle, int wBar, int bShow)
        {
            return 1;
        }

        /// <summary>
        /// Guard flag shared by several handlers. While it is true, the language combo handlers
        /// store the chosen language but skip reloading the lists, and ListView_Resize returns at
        /// once. It is raised while the combos are filled and while column widths are being
        /// changed.
        /// </summary>
        private bool bInit = false;
        /// <summary>
        /// Folder used when no explicit files are given. BuildFullTree scans it recursively and
        /// names the root node after its last path segment; RefreshSearchFiles keeps it in step
        /// with the path box.
        /// </summary>
        private string _searchFolder = "";
        /// <summary>
        /// Either empty, one drawing path, or several quoted paths each followed by a tab, which is
        /// the form cmdFileDialog_Click writes and RefreshSearchFiles accepts. BuildFullTree
        /// prefers it over a folder scan whenever it is not empty.
        /// </summary>
        private string _searchFile = "";
        private Inventor.Application invApp = null;
        /// <summary>
        /// Tree node whose content the lists show. It is kept apart from trvBrowser.SelectedNode so
        /// LoadDataBase and UpdateUI can work on it while selection events are detached.
        /// </summary>
        private TreeNode selectedNode = null;
        private List<string> sRelColumns = new List<string>();
        /// <summary>
        /// Plot executable path. It is loaded from settings here, resolved by BatchTranslate when
        /// empty, and written back to settings when the form closes.
        /// </summary>
        private string _peldaRixExe = "";
        private int count = 0;

        /// <summary>
        /// Restores the last folder or file, fills the language combos and loads the active drawing
        /// when Inventor has a saved drawing open. Any exception is shown in a message box and
        /// logged, which leaves the form only partly set up but still usable.
        /// </summary>
        public frmMain(Inventor.Application invApp, Trans TranslationObject)
        {
            this.invApp = invApp;
            this.TranslationObject = TranslationObject;
            try
            {
                InitializeComponent();
                _searchFolder = TORDARIX_TMM_Inventor.LastSelectedFolder;
                // Setting the text raises TextChanged, so RefreshSearchFiles runs here and may
                // reset _searchFile and _searchFolder from what the box now holds; the following
                // lines then overwrite those fields again.
                this.txtDrawingPaths.Text = _searchFolder;
                if (TORDARIX_Utility.bIsTrial)
                {
                    this.txtDrawingPaths.Text = "";
                    _searchFolder = "";
                }
                lblTrial.Visible = TORDARIX_Utility.bIsTrial;
                _searchFile = TORDARIX_TMM_Inventor.LastSelectedFile;
                // A remembered file takes precedence over the folder in the text box. The
                // assignment raises RefreshSearchFiles again, which derives _searchFolder from the
                // file's directory when the file exists.
                if (_searchFile != "") this.txtDrawingPaths.Text = _searchFile;

                // Add available languages to the selection comboboxes
                foreach (string sLang in TranslationObject.Languages)
                {
                    cmbSource.Items.Add(sLang);
                    cmbTarget.Items.Add(sLang);
                }

                // Select the currently used languages in the comboboxes and assign the column titles
                bInit = true;

                if (cmbSource.Items.Count > 0)
                {
                    // When the stored language is no longer in the database, the index ends up -1,
                    // and the next two lines fall back to the first language in that case.
                    cmbSource.SelectedIndex = TranslationObject.GetLanguageIndex(TORDARIX_Utility.SourceLanguage);
                    cmbTarget.SelectedIndex = TranslationObject.GetLanguageIndex(TORDARIX_Utility.TargetLanguage);
                    if (cmbSource.SelectedIndex == -1) cmbSource.SelectedIndex = 0;
                    if (cmbTarget.SelectedIndex == -1) cmbTarget.SelectedIndex = 0;
                }

                // The headers show the chosen language names. Columns 0 and 1 hold source and
                // target text; the third column holds the status text added by SetItemStatusIcon.
                lvwData.Columns[0].Text = cmbSource.Text;
                lvwData.Columns[1].Text = cmbTarget.Text;
                bInit = false;
                _peldaRixExe = TORDARIX_TMM_Inventor.PeldaRixExe;

                // An open drawing with a file name wins over the remembered path: it is put in the
                // text box and loaded at once. A new, never saved drawing has an empty
                // FullFileName and is ignored here.
                if ((invApp.ActiveDocumentType == DocumentTypeEnum.kDrawingDocumentObject) && (((Document)invApp.ActiveDocument).FullFileName != ""))
                {
                    this.txtDrawingPaths.Text = ((Document)invApp.ActiveDocument).FullFileName;
                    UpdateDrawings(null);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                TORDARIX_Utility.Log(ex.ToString());
            }
        }

        /// <summary>
        /// Sets German captions when the UI language is German. For any other language the captions
        /// loaded from the designer resources stay as they are.
        /// </summary>
        public void InitializeLanguage()
        {
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                this.Text = "Übersetzungen überwachen";
                addAllUntranslatedToDatabaseToolStripMenuItem.Text = "Alle noch nicht übersetzten zur Datenbank hinzufügen";
                tspAddAllUntranslatedToDatabase.Text = "Alle noch nicht übersetzten zur Datenbank hinzufügen";
                tspMakeNeutral.Text = "Zu Neutraltexten hinzufügen";
                addToTranslationsToolStripMenuItem.Text = "Zu Übersetzungen hinzufügen";
                clmDisplayName.Text = "Anzeigename";
                clmValue.Text = "Wert";
                columnHeader10.Text = "Ziel";
                columnHeader9.Text = "Quelle";
                createNewTranslatedDrawingoverwriteExistingToolStripMenuItem.Text = "Neue übersetzte Zeichnung erzeugen (Vorhandene überschreiben)";
                deleteSelectedToolStripMenuItem.Text = "Ausgewählte löschen";
                findInTranslationsToolStripMenuItem.Text = "In Übersetzungen finden";
                labSource.Text = "Quelle";
                labTarget.Text = "Ziel";
                openFileInInventorToolStripMenuItem.Text = "Datei in Inventor öffnen";
                openTranslatedDrawingToolStripMenuItem.Text = "Übersetzte Zeichnung öffnen";
                translateActiveDrawingToolStripMenuItem.Text = "Original Zeichnung übersetzen";
                tspClose.Text = "Schließen";
                tspGetTranslationData.Text = "Daten einlesen";
                tspLanguages.Text = "Sprachen";
                tspPublishProject.Text = "Projekt ausgeben";
                tspSettings.Text = "Einstellungen";
                tspTranslationsDatabase.Text = "Datenbank";
                tspTranslateAllDocuments.Text = "Alle Dokumente übersetzen";
                lblStatus.Text = "Bereit ";
            }
        }

        #endregion

        #region "Main Logic"

        /// <summary>
        /// Reloads the lists for the remembered node by calling the selection handler directly.
        /// With no node remembered, the handler returns without doing anything.
        /// </summary>
        public void UpdateUI()
        {
            trvBrowser_AfterSelect(null, new TreeViewEventArgs(selectedNode));
        }

        /// <summary>
        /// Fills the right pane for selectedNode. A drawing node shows its property groups in
        /// lvwProperties; a category node under a drawing fills lvwData with that category's texts,
        /// each with its translation and a status. Texts are filtered per category, so only strings
        /// that pass the same checks the translation step relies on are listed.
        /// </summary>
        public void LoadDataBase()
        {
            // Receives the status of each GetTranslatedString call. The lists use only the
            // returned text, so this value is overwritten on every call and not read in this
            // method.
            TalvaVio.LogTranslationItem.LogTranslationStatus logTranslationStatus = new TalvaVio.LogTranslationItem.LogTranslationStatus();

            try
            {
                // AfterSelect is detached for the whole method and reattached in finally, which
                // also runs for the early returns. No selection event can then call back into this
                // method while the lists are being rebuilt.
                trvBrowser.AfterSelect -= trvBrowser_AfterSelect;

                DrawingNode oDrawingNode = null;
                ListViewItem oItem = null;

                // Node clicked can be null in case there are no drawings in the loaded folder
                if ((selectedNode == null)) return;

                // Tree shape: root (Tag is the folder string), then drawing nodes (Tag is a
                // DrawingNode), then category nodes such as Notes. A leaf under a drawing takes
                // its parent's DrawingNode. Otherwise the node's own Tag is tried, so a drawing
                // node gets its own DrawingNode and the root gets null.
                if ((selectedNode.Nodes.Count == 0 && (selectedNode.Parent != null && selectedNode.Parent.Tag != null)))
                    oDrawingNode = selectedNode.Parent.Tag as DrawingNode;
                if ((oDrawingNode == null)) oDrawingNode = selectedNode.Tag as DrawingNode;

                if ((oDrawingNode == null))
                {
                    try
                    {
                        // The root has no parent and shows the error image. For any other node,
                        // reaching here means neither it nor its parent carries a DrawingNode, so
                        // the Thumbnail access throws and the catch empties all three lists.
                        if ((selectedNode.Parent == null))
                        {
                            picPreview.Image = picPreview.ErrorImage;
                        }
                        else
                        {
                            picPreview.Image = (selectedNode.Tag as DrawingNode).Thumbnail;
                        }
                    }
                    catch
                    {
                        lvwData.Items.Clear();
                        lvwProperties.Items.Clear();
                        lvwProperties.Groups.Clear();
                    }
                    return;
                }

                // A drawing node with a thumbnail shows its parts list columns, custom table
                // columns and iProperty sets in lvwProperties, which is brought in front of
                // lvwData. The method then returns without touching lvwData.
                if (selectedNode.Tag is DrawingNode && (selectedNode.Tag as DrawingNode).Thumbnail != null)
                {
                    picPreview.Image = (selectedNode.Tag as DrawingNode).Thumbnail;
                    lvwProperties.Visible = true;
                    lvwProperties.BeginUpdate();
                    lvwProperties.Items.Clear();
                    lvwProperties.Groups.Clear();

                    try
                    {
                        ListViewGroup lvgDrawingProperies = null;

                        if (TORDARIX_Utility.Language == "Deutsch")
                        {
                            lvgDrawingProperies = lvwProperties.Groups.Add("PartsListsColumns", "Teileliste Spalten");
                        }
                        else
                        {
                            lvgDrawingProperies = lvwProperties.Groups.Add("PartsListsColumns", "Parts Lists Columns");
                        }

                        // Empty column titles are dropped. The other two cells stay blank because
                        // these rows are names only, without display name or value.
                        foreach (string sPartsListColumnTitle in oDrawingNode.AllPartsListsColumns)
                        {
                            if (sPartsListColumnTitle != "")
                            {
                                lvwProperties.Items.Add(new ListViewItem(new string[] {
                                    sPartsListColumnTitle,
                                    "",
                                    ""
                                }, lvgDrawingProperies));
                            }
                        }

                        if (TORDARIX_Utility.Language == "Deutsch")
                        {
                            lvgDrawingProperies = lvwProperties.Groups.Add("CustomTableColumns", "Benutzerdefinierte Tabellen Spalten");
                        }
                        else
                        {
                            lvgDrawingProperies = lvwProperties.Groups.Add("CustomTableColumns", "Custom Table Columns");
                        }

                        foreach (string sCustomTableColumnsTitle in oDrawingNode.AllCustomColumns)
                        {
                            if (sCustomTableColumnsTitle != "")
                            {
                                lvwProperties.Items.Add(new ListViewItem(new string[] {
                                    sCustomTableColumnsTitle,
                                    "",
                                    ""
                                }, lvgDrawingProperies));
                            }
                        }

                        // One group per property set, keyed by its internal name and captioned
                        // with its display name. A null property value is shown as an empty
                        // string.
                        foreach (FX64PropertySet oPS in oDrawingNode.InventorPropertySets.PropertySets)
                        {
                            lvgDrawingProperies = lvwProperties.Groups.Add(oPS.SetName, oPS.SetDisplayName);
                            foreach (FX64Property oProp in oPS.Properties)
                            {
                                lvwProperties.Items.Add(new ListViewItem(new string[] {
                                    oProp.Name,
                                    oProp.DisplayName,
                                    oProp.Value != null ? oProp.Value.ToString() : ""
                                }, lvgDrawingProperies));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace);
                    }

                    // EndUpdate runs after the catch, so the list repaints even when adding a
                    // group failed partway.
                    lvwProperties.EndUpdate();

                    lvwProperties.BringToFront();
                    return;
                }

                // From here on the node is a category under a drawing: the preview shows the
                // parent drawing's thumbnail, and the property list is hidden behind lvwData.
                if (selectedNode.Parent.Tag is DrawingNode && (selectedNode.Parent.Tag as DrawingNode).Thumbnail != null)
                {
                    picPreview.Image = (selectedNode.Parent.Tag as DrawingNode).Thumbnail;
                }

                lvwProperties.SendToBack();
                lvwProperties.Visible = false;

                // Re-read from the parent, so the switch below works on the drawing that owns the
                // selected category. The empty catch keeps a drawing without a thumbnail from
                // stopping the load.
                oDrawingNode = selectedNode.Parent.Tag as DrawingNode;
                try
                {
                    picPreview.Image = oDrawingNode.Thumbnail;
                }
                catch
                {
                }

                // The headers follow the stored language settings here, while the translations
                // below are looked up with the combo texts. The combo handlers write the combo
                // text into those settings on every selection change.
                lvwData.Columns[0].Text = TORDARIX_Utility.SourceLanguage;
                lvwData.Columns[1].Text = TORDARIX_Utility.TargetLanguage;

                string sText = "";

                // The category node's text selects the branch; a text that matches no case leaves
                // lvwData as it was. Every branch clears lvwData, adds one row per text (source,
                // translation, status) and tags the row with its database entity when one exists,
                // which SetItemStatusIcon reads for the neutral state.
                switch (selectedNode.Text)
                {
                    case "Notes":
                        {
                            lvwData.Items.Clear();
                            for (int x = 0; x < oDrawingNode.Notes.Count; x++)
                            {
                                foreach (TORDARIX_TextPart oNote in oDrawingNode.Notes[x])
                                {
                                    // A note is listed only when the filters do not exclude it, it
                                    // is marked for display, it is not blank, any linked property
                                    // is in RelevantProperties, it has no derived formatted string
                                    // and its formatted text contains no <Parameter field.
                                    if (DrawingNode.ApplyFilters(oNote.Text, "")) continue;
                                    if ((oNote.DisplayInList == false)) continue;
                                    if (oNote.Text.Trim() == "") continue;
                                    if (((oNote.PropertyDefinition != null) && !TORDARIX_TMM_Inventor.RelevantProperties.Contains(oNote.PropertyDefinition._property))) continue;
                                    if (oNote.DerivedFormattedString != "") continue;
                                    if (oNote.FormattedText.Contains("<Parameter")) continue;
                                    // With TrimWhiteSpace on, both the row and the lookup use the
                                    // text without leading and trailing whitespace; for example "
                                    // Steel " is listed and looked up as "Steel".
                                    sText = (TORDARIX_TMM_Inventor.TrimWhiteSpace ? oNote.Text.TrimEnd().TrimStart() : oNote.Text);
                                    oItem = new ListViewItem(sText);
                                    // Only the returned string is used. It can be "NOT TRANSLATED"
                                    // or empty, which SetItemStatusIcon turns into status image 1
                                    // or 2; any other text counts as translated.
                                    oItem.SubItems.Add(TranslationObject.GetTranslatedString(sText, cmbSource.Text, cmbTarget.Text, true, ref logTranslationStatus));
                                    // The entity lookup uses the stored source language rather
                                    // than the combo text. A row without an entity keeps a null
                                    // Tag and so never shows as neutral.
                                    if (TranslationObject.EntityExists(sText, TORDARIX_Utility.SourceLanguage)) oItem.Tag = TranslationObject.GetEntity(sText);
                                    SetItemStatusIcon(ref oItem);
                                    lvwData.Items.Add(oItem);
                                }
                            }
                            break;
                        }

                    case "Sketched Symbols":
                        {
                            lvwData.BeginUpdate();
                            lvwData.Items.Clear();
                            for (int x = 0; x < oDrawingNode.SketchedSymbols.Count; x++)
                            {
                                foreach (TORDARIX_TextPart oSymb in oDrawingNode.SketchedSymbols[x])
                                {
                                    if (DrawingNode.ApplyFilters(oSymb.Text, "")) continue;
                                    if ((oSymb.DisplayInList == false)) continue;
                                    if (oSymb.Text.Trim() == "") continue;
                                    // Unlike the Notes case, the linked property name is compared
                                    // in upper case here.
                                    if (((oSymb.PropertyDefinition != null) && !TORDARIX_TMM_Inventor.RelevantProperties.Contains(oSymb.PropertyDefinition._property.ToUpper()))) continue;
                                    if (oSymb.DerivedFormattedString != "") continue;
                                    sText = (TORDARIX_TMM_Inventor.TrimWhiteSpace ? oSymb.Text.TrimEnd().TrimStart() : oSymb.Text);
                                    oItem = new ListViewItem(sText);
                                    oItem.SubItems.Add(TranslationObject.GetTranslatedString(sText, cmbSource.Text, cmbTarget.Text, true, ref logTranslationStatus));
                                    if (TranslationObject.EntityExists(sText, TORDARIX_Utility.SourceLanguage)) oItem.Tag = TranslationObject.GetEntity(sText);
                                    SetItemStatusIcon(ref oItem);
                                    lvwData.Items.Add(oItem);
                                }
                            }
                            lvwData.EndUpdate();
                            break;
                        }

                    case "Surface Texture Symbols":
                        {
                            lvwData.BeginUpdate();
                            lvwData.Items.Clear();
                            for (int x = 0; x < oDrawingNode.SurfaceTextureSymbols.Count; x++)
                            {
                                foreach (TORDARIX_TextPart oSymb in oDrawingNode.SurfaceTextureSymbols[x])
                                {
                                    // Surface texture texts pass only the filter and blank checks;
                                    // they have no display flag, property or derived-text check.
                                    if (DrawingNode.ApplyFilters(oSymb.Text, "")) continue;
                                    if (oSymb.Text.Trim() == "") continue;
                                    sText = (TORDARIX_TMM_Inventor.TrimWhiteSpace ? oSymb.Text.TrimEnd().TrimStart() : oSymb.Text);
                                    oItem = new ListViewItem(sText);
                                    oItem.SubItems.Add(TranslationObject.GetTranslatedString(sText, cmbSource.Text, cmbTarget.Text, true, ref logTranslationStatus));
                                    if (TranslationObject.EntityExists(sText, TORDARIX_Utility.SourceLanguage)) oItem.Tag = TranslationObject.GetEntity(sText.TrimStart());
                                    SetItemStatusIcon(ref oItem);
                                    lvwData.Items.Add(oItem);
                                }
                            }
                            lvwData.EndUpdate();
                            break;
                        }

                    // Parts lists add their title, then every distinct cell, then the column
                    // titles. Because lvwData is cleared only once, ListViewItemExists suppresses
                    // cells and column titles whose text is already listed, across all parts lists
                    // of the drawing; it compares the row text exactly.
                    case "Parts Lists":
                        {
                            lvwData.Items.Clear();
                            foreach (TORDARIX_PartsList oPartsList in oDrawingNode.PartsLists)
                            {
                                if (oPartsList.Title != null && oPartsList.Title.Trim() != "")
                                {
                                    oItem = new ListViewItem(oPartsList.Title);
                                    oItem.SubItems.Add(TranslationObject.GetTranslatedString(oPartsList.Title, cmbSource.Text, cmbTarget.Text, true, ref logTranslationStatus));
                                    if (TranslationObject.EntityExists(oPartsList.Title, TORDARIX_Utility.SourceLanguage)) oItem.Tag = TranslationObject.GetEntity(oPartsList.Title);
                                    SetItemStatusIcon(ref oItem);
                                    lvwData.Items.Add(oItem);
                                }

                                foreach (TORDARIX_PartsListRow oRow in oPartsList.Rows)
                                {
                                    foreach (string sCell in oRow.Cells)
                                    {
                                        if (sCell == "") continue;
                                        if (DrawingNode.ApplyFilters(sCell, "")) continue;
                                        if (!(ListViewItemExists(lvwData, sCell)))
                                        {
                                            sText = (TORDARIX_TMM_Inventor.TrimWhiteSpace ? sCell.TrimEnd().TrimStart() : sCell);
                                            oItem = new ListViewItem(sText);
                                            oItem.SubItems.Add(TranslationObject.GetTranslatedString(sText, cmbSource.Text, cmbTarget.Text, true, ref logTranslationStatus));
                                            if (TranslationObject.EntityExists(sText, TORDARIX_Utility.SourceLanguage)) oItem.Tag = TranslationObject.GetEntity(sText);
                                            SetItemStatusIcon(ref oItem);
                                            lvwData.Items.Add(oItem);
                                        }
                                    }
                                }

                                // Column titles are added only for a parts list with at least one
                                // row; custom tables below need more than one row.
                                if (oPartsList.Rows.Count > 0)
                                {
                                    foreach (string sColumnTitle in oPartsList.ColumnTitles)
                                    {
                                        if (!(ListViewItemExists(lvwData, sColumnTitle)))
                                        {
                                            sText = (TORDARIX_TMM_Inventor.TrimWhiteSpace ? sColumnTitle.TrimEnd().TrimStart() : sColumnTitle);
                                            oItem = new ListViewItem(sText);
                                            oItem.SubItems.Add(TranslationObject.GetTranslatedString(sText, cmbSource.Text, cmbTarget.Text, true, ref logTranslationStatus));
                                            if (TranslationObject.EntityExists(sText, TORDARIX_Utility.SourceLanguage)) oItem.Tag = TranslationObject.GetEntity(sText);
                                            SetItemStatusIcon(ref oItem);
                                            lvwData.Items.Add(oItem);
                                        }
                                    }
                                }
                            }

                            break;
                        }

                    // Title block texts are skipped when they are a bare line break, hold a
                    // derived, physical, prompt or sheet field, are excluded by the filters, or
                    // trim down to nothing or to a single '.', ',', ';' or ':'.
                    case "Title Blocks":
                        {
                            lvwData.Items.Clear();
                            for (int x = 0; x < oDrawingNode.TitleBlocks.Count; x++)
                            {
                                foreach (TORDARIX_TextPart oTB in oDrawingNode.TitleBlocks[x])
                                {
                                    if (oTB.FormattedText == "<Br/>") continue;
                                    if (oTB.FormattedText.Contains("<Derived")) continue;
                                    if (oTB.FormattedText.Contains("<Physical")) continue;
                                    if (oTB.FormattedText.Contains("<Prompt")) continue;
                                    if (oTB.FormattedText.Contains("<Sheet")) continue;
                                    if (DrawingNode.ApplyFilters(oTB.Text, "")) continue;
                                    if (oTB.Text.Trim() == "" || oTB.Text.Trim() == "." || oTB.Text.Trim() == "," || oTB.Text.Trim() == ";" || oTB.Text.Trim() == ":") continue;
                                    if (((oTB.PropertyDefinition != null)))
                                    {
                                        // A linked property counts as relevant when
                                        // RelevantProperties contains its name either as it is or
                                        // in upper case.
                                        if ((!TORDARIX_TMM_Inventor.RelevantProperties.Contains(oTB.PropertyDefinition._property) && !TORDARIX_TMM_Inventor.RelevantProperties.Contains(oTB.PropertyDefinition._property.ToUpper()))) continue;
                                    }

                                    if (oTB.DerivedFormattedString != "") continue;
                                    sText = (TORDARIX_TMM_Inventor.TrimWhiteSpace ? oTB.Text.TrimEnd().TrimStart() : oTB.Text);
                                    oItem = new ListViewItem(sText);
                                    oItem.SubItems.Add(TranslationObject.GetTranslatedString(sText, cmbSource.Text, cmbTarget.Text, true, ref logTranslationStatus));
                                    if (TranslationObject.EntityExists(sText, TORDARIX_Utility.SourceLanguage)) oItem.Tag = TranslationObject.GetEntity(sText);
                                    SetItemStatusIcon(ref oItem);
                                    lvwData.Items.Add(oItem);
                                }
                            }
                            break;
                        }

                    // Same layout as parts lists: title, distinct cells, then column titles. Cells
                    // go straight to ApplyFilters here, without the separate empty-cell check of
                    // the parts list branch.
                    case "Custom Tables":
                        {
                            lvwData.Items.Clear();
                            foreach (TORDARIX_CustomTable oTable in oDrawingNode.CustomTables)
                            {
                                if (oTable.Title != null && oTable.Title.Trim() != "")
                                {
                                    oItem = new ListViewItem(oTable.Title);
                                    oItem.SubItems.Add(TranslationObject.GetTranslatedString(oTable.Title, cmbSource.Text, cmbTarget.Text, true, ref logTranslationStatus));
                                    if (TranslationObject.EntityExists(oTable.Title, TORDARIX_Utility.SourceLanguage)) oItem.Tag = TranslationObject.GetEntity(oTable.Title);
                                    SetItemStatusIcon(ref oItem);
                                    lvwData.Items.Add(oItem);
                                }

                                foreach (TORDARIX_CustomTableRow oRow in oTable.Rows)
                                {
                                    foreach (string sCell in oRow.Cells)
                                    {
                                        if (DrawingNode.ApplyFilters(sCell, "")) continue;
                                        if (!ListViewItemExists(lvwData, sCell))
                                        {
                                            sText = (TORDARIX_TMM_Inventor.TrimWhiteSpace ? sCell.TrimEnd().TrimStart() : sCell);
                                            oItem = new ListViewItem(sText);
                                            oItem.SubItems.Add(TranslationObject.GetTranslatedString(sText, cmbSource.Text, cmbTarget.Text, true, ref logTranslationStatus));
                                            if (TranslationObject.EntityExists(sText, TORDARIX_Utility.SourceLanguage)) oItem.Tag = TranslationObject.GetEntity(sText);
                                            SetItemStatusIcon(ref oItem);
                                            lvwData.Items.Add(oItem);
                                        }
                                    }
                                }

                                // Column titles are listed only when the table has two or more
                                // rows.
                                if (oTable.Rows.Count > 1)
                                {
                                    foreach (string sColumnTitle in oTable.ColumnTitles)
                                    {
                                        if (!(ListViewItemExists(lvwData, sColumnTitle)))
                                        {
                                            sText = (TORDARIX_TMM_Inventor.TrimWhiteSpace ? sColumnTitle.TrimEnd().TrimStart() : sColumnTitle);
                                            oItem = new ListViewItem(sText);
                                            oItem.SubItems.Add(TranslationObject.GetTranslatedString(sText, cmbSource.Text, cmbTarget.Text, true, ref logTranslationStatus));
                                            if (TranslationObject.EntityExists(sText, TORDARIX_Utility.SourceLanguage)) oItem.Tag = TranslationObject.GetEntity(sText);
                                            SetItemStatusIcon(ref oItem);
                                            lvwData.Items.Add(oItem);
                                        }
                                    }
                                }
                            }

                            break;
                        }

                    // Model iProperties come from the property table rather than from text parts:
                    // each entry groups one property per language. Entries are reduced to one per
                    // source and target name and VAR string pair, then each kept entry is listed
                    // with the translation of its source VAR string.
                    case "Model iProperties":
                        {
                            lvwData.Items.Clear();
                            // This list keeps the first entry of each distinct pair; later entries
                            // with the same source and target name and VAR string are dropped by
                            // the comparison loop below.
                            var notUniqueList = new List<List<iPropertySettings.iPropertySettings.LanguageProperty>>();
                            var notunique = false;
                            // For each triple source/columns
                            foreach (var lp in oDrawingNode.ModeliProperties)
                            {
                                notunique = false;

                                var LProp_Dst = iPropertySettings.iPropertySettings.GetPropertyByLanguage(lp, cmbTarget.Text);
                                var LProp_Src = iPropertySettings.iPropertySettings.GetPropertyByLanguage(lp, cmbSource.Text);

                                // Skip if there isn't a source or a destination column to translate from.
                                if (LProp_Src == null || LProp_Dst == null || (LProp_Src.PropertyValue == "" && LProp_Dst.PropertyValue == ""))
                                {
                                    continue;
                                }

                                // Compare with existing lists
                                foreach (var p in notUniqueList)
                                {
                                    var pSrc = iPropertySettings.iPropertySettings.GetPropertyByLanguage(p, cmbSource.Text);
                                    var pTrg = iPropertySettings.iPropertySettings.GetPropertyByLanguage(p, cmbTarget.Text);

                                    // If VARstringProperty and language of properties are the same then skip.
                                    if (pSrc.PropertyName == LProp_Src.PropertyName && pSrc.PropertyVARstring == LProp_Src.PropertyVARstring
                                        && pTrg.PropertyName == LProp_Dst.PropertyName && pTrg.PropertyVARstring == LProp_Dst.PropertyVARstring)
                                    {
                                        notunique = true;
                                        break;
                                    }
                                }

                                // add new and unique
                                if (!notunique)
                                {
                                    notUniqueList.Add(lp);
                                }
                            }
                            // The status is set inline here, not by SetItemStatusIcon. Empty
                            // translation and no target text give image 2 and "Not available";
                            // "NOT TRANSLATED" shows the target text with image 1; any other
                            // translation gives image 0 and "Translated"; no translation but a
                            // target text gives image 1 and "Not in DB".
                            foreach (var lp in notUniqueList)
                            {
                                var sourceProp = lp.FirstOrDefault(item => item.Language == cmbSource.Text);
                                var destinationProp = lp.FirstOrDefault(item => item.Language == cmbTarget.Text);

                                oItem = new ListViewItem(sourceProp.PropertyVARstring); // Name

                                string translation = TranslationObject.GetTranslatedString(sourceProp.PropertyVARstring, cmbSource.Text, cmbTarget.Text, true, ref logTranslationStatus);

                                string destinationPropPropertyExpression;
                                // The target text is the target property's VAR string, taken only
                                // when that property has an expression; otherwise it is empty.
                                // Example: empty translation and a target VAR string with an
                                // expression make the row show that VAR string marked "Not in DB".
                                if (destinationProp != null && destinationProp.PropertyExpression != null)
                                {
                                    destinationPropPropertyExpression = destinationProp.PropertyVARstring;
                                }
                                else
                                {
                                    destinationPropPropertyExpression = "";
                                }

                                if ((translation == null || translation == "") && (destinationPropPropertyExpression == null || destinationPropPropertyExpression == ""))
                                {
                                    // No translation at all
                                    oItem.SubItems.Add(new ListViewItem.ListViewSubItem(oItem, ""));
                                    oItem.ImageIndex = 2;
                                    oItem.BackColor = Color.FromArgb(255, 237, 237);
                                    oItem.SubItems.Add("Not available");
                                }
                                else if (translation != null && translation != "")
                                {
                                    if (translation == "NOT TRANSLATED")
                                    {
                                        oItem.SubItems.Add(new ListViewItem.ListViewSubItem(oItem, destinationPropPropertyExpression));
                                        oItem.ImageIndex = 1;
                                        oItem.BackColor = Color.FromArgb(255, 255, 237);
                                        oItem.SubItems.Add("Not Translated");
                                    }
                                    else
                                    {
                                        oItem.SubItems.Add(new ListViewItem.ListViewSubItem(oItem, translation));
                                        oItem.ImageIndex = 0;
                                        oItem.BackColor = Color.FromArgb(237, 255, 237);
                                        oItem.SubItems.Add("Translated");
                                    }
                                }
                                else if (destinationPropPropertyExpression != null && destinationPropPropertyExpression != "")
                                {
                                    // Translation not found in database, but there is an expression.
                                    oItem.SubItems.Add(new ListViewItem.ListViewSubItem(oItem, destinationPropPropertyExpression));
                                    oItem.ImageIndex = 1;
                                    oItem.BackColor = Color.FromArgb(255, 255, 237);
                                    oItem.SubItems.Add("Not in DB");
                                }
                                else
                                {
                                    // Translation failed!!
                                    oItem.SubItems.Add(new ListViewItem.ListViewSubItem(oItem, ""));
                                    oItem.ImageIndex = 2;
                                    oItem.BackColor = Color.FromArgb(255, 237, 237);
                                    oItem.SubItems.Add("Error");
                                }

                                // Tag is set after the status, so the neutral state of
                                // SetItemStatusIcon never applies to these rows.
                                if (TranslationObject.EntityExists(sourceProp.PropertyVARstring, TORDARIX_Utility.SourceLanguage))
                                    oItem.Tag = TranslationObject.GetEntity(sourceProp.PropertyVARstring);

                                lvwData.Items.Add(oItem);
                            }
                            break;
                        }

                    // Drawing iProperty texts pass only the filter and blank checks before being
                    // listed.
                    case "Drawing iProperties":
                        {
                            lvwData.BeginUpdate();
                            lvwData.Items.Clear();
                            for (int x = 0; x < oDrawingNode.DrawingiProperties.Count; x++)
                            {
                                // For each property
                                foreach (TORDARIX_TextPart oPropText in oDrawingNode.DrawingiProperties[x])
                                {
                                    if (DrawingNode.ApplyFilters(oPropText.Text, "")) continue;
                                    if (oPropText.Text.Trim() == "") continue;
                                    sText = (TORDARIX_TMM_Inventor.TrimWhiteSpace ? oPropText.Text.TrimEnd().TrimStart() : oPropText.Text);
                                    oItem = new ListViewItem(sText);
                                    oItem.SubItems.Add(TranslationObject.GetTranslatedString(sText, cmbSource.Text, cmbTarget.Text, true, ref logTranslationStatus));
                                    if (TranslationObject.EntityExists(sText, TORDARIX_Utility.SourceLanguage)) oItem.Tag = TranslationObject.GetEntity(sText);
                                    SetItemStatusIcon(ref oItem);
                                    lvwData.Items.Add(oItem);
                                }
                            }
                            lvwData.EndUpdate();
                            break;
                        }

                    // Dimension texts use the same six checks as notes, including the <Parameter
                    // exclusion.
                    case "Dimension Texts":
                        {
                            lvwData.Items.Clear();
                            for (int x = 0; x < oDrawingNode.DimensionTexts.Count; x++)
                            {
                                foreach (TORDARIX_TextPart oNote in oDrawingNode.DimensionTexts[x])
                                {
                                    if (DrawingNode.ApplyFilters(oNote.Text, "")) continue;
                                    if ((oNote.DisplayInList == false)) continue;
                                    if (oNote.Text.Trim() == "") continue;
                                    if (((oNote.PropertyDefinition != null) && !TORDARIX_TMM_Inventor.RelevantProperties.Contains(oNote.PropertyDefinition._property))) continue;
                                    if (oNote.DerivedFormattedString != "") continue;
                                    if (oNote.FormattedText.Contains("<Parameter")) continue;
                                    sText = (TORDARIX_TMM_Inventor.TrimWhiteSpace ? oNote.Text.TrimEnd().TrimStart() : oNote.Text);
                                    oItem = new ListViewItem(sText);
                                    oItem.SubItems.Add(TranslationObject.GetTranslatedString(sText, cmbSource.Text, cmbTarget.Text, true, ref logTranslationStatus));
                                    if (TranslationObject.EntityExists(sText, TORDARIX_Utility.SourceLanguage)) oItem.Tag = TranslationObject.GetEntity(sText);
                                    SetItemStatusIcon(ref oItem);
                                    lvwData.Items.Add(oItem);
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Errors in any branch are shown in a message box; rows added before the error
                // stay in the list, and AfterSelect is still reattached in finally.
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                trvBrowser.AfterSelect += trvBrowser_AfterSelect;
            }
        }

        /// <summary>
        /// Rebuilds either one drawing node in place or the whole tree. SilentOperation is on while
        /// drawings are opened, and finally switches it off, hides the progress bar and resets the
        /// status text, also after an error.
        /// </summary>
        private void BuildTree(TreeNode oNode = null)
        {
            try
            {
                TORDARIX_Utility.Log("*** BuildTree");

                invApp.SilentOperation = true;
                prgLoadProgress.Visible = true;

                if ((oNode != null))
                {
                    // Update a single node
                    int nIndex = trvBrowser.Nodes[0].Nodes.IndexOf(oNode);
                    // The node is rebuilt from its drawing file and reinserted at the index it had
                    // under the root, so its position in the tree is kept, and it is expanded
                    // again.
                    DrawingNode oNodeTag = CreateDrawingNode(((DrawingNode)oNode.Tag).DrawingFile);
                    trvBrowser.Nodes[0].Nodes.RemoveAt(nIndex);
                    trvBrowser.Nodes[0].Nodes.Insert(nIndex, oNodeTag.GetTreeNode());
                    trvBrowser.Nodes[0].Nodes[nIndex].Expand();
                }
                else
                {
                    // Update the whole tree (selected folder / file selection have changed)
                    BuildFullTree();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                invApp.SilentOperation = false;
                prgLoadProgress.Visible = false;
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    lblStatus.Text = "Bereit";
                }
                else
                {
                    lblStatus.Text = "Ready";
                }
            }
        }

        /// <summary>
        /// Clears the tree and fills it from the drawing source chosen below, creating one
        /// DrawingNode subtree per accepted file, then selects and loads the first category of the
        /// first drawing. The root node is named after the last folder segment and tagged with the
        /// folder path string.
        /// </summary>
        private void BuildFullTree()
        {
            DrawingNode oDrawingNode = null;
            TreeNode parentNode;
            parentNode = null;

            trvBrowser.Nodes.Clear();
            parentNode = trvBrowser.Nodes.Add(GetLastFolderName(_searchFolder), GetLastFolderName(_searchFolder), 0);
            parentNode.Tag = _searchFolder;
            parentNode.Expand();

            sDrawings = new List<string>();

            // Source priority: files picked in cmdFileDialog_Click, then tab-separated paths in
            // _searchFile, then a single _searchFile, and only then a recursive scan of
            // _searchFolder. sFileNames stays set once the file dialog has been used, so it keeps
            // precedence over later edits of the path box.
            if (sFileNames != null && sFileNames.Length > 0)
            {
                sDrawings = sFileNames.ToList();
            }
            else if ((_searchFile.Contains("\t")))
            {
                // Splitting on both tab and quote with empty entries removed turns
                // "a.idw"<tab>"b.idw"<tab> into the two paths a.idw and b.idw.
                sDrawings.AddRange(_searchFile.Split(new string[] { "\t", "\"" }, StringSplitOptions.RemoveEmptyEntries));
            }
            else if ((_searchFile != ""))
            {
                sDrawings.Add(_searchFile);
            }
            else
            {
                // IDW and DWG scans each follow their own setting; with both off the list stays
                // empty and only the root node appears.
                if (TORDARIX_TMM_Inventor.SearchIDW)
                {
                    sDrawings.AddRange(Directory.GetFiles(_searchFolder, "*.idw", SearchOption.AllDirectories));
                }

                if (TORDARIX_TMM_Inventor.SearchDWG)
                {
                    sDrawings.AddRange(Directory.GetFiles(_searchFolder, "*.dwg", SearchOption.AllDirectories));
                }
            }

            prgLoadProgress.Maximum = sDrawings.Count;
            prgLoadProgress.Value = 0;
            // With more than one file the stop helper is started through bStop; a single file
            // loads without it.
            if (sDrawings.Count > 1) bStop = false;
            bool bIsTranslation = false;

            foreach (string sDrawing in sDrawings)
            {
                bIsTranslation = false;
                // Files named like translated copies, for example Plate_Deutsch.idw when Deutsch
                // is a database language, are skipped. These are the names GetTranslatedPath
                // builds, so copies are not loaded as originals. The comparison ignores case.
                foreach (string sLanguage in TranslationObject.Languages)
                {
                    if (sDrawing.ToLower().EndsWith("_" + sLanguage.ToLower() + ".idw"))
                    {
                        bIsTranslation = true;
                        break;
                    }
                    if (sDrawing.ToLower().EndsWith("_" + sLanguage.ToLower() + ".dwg"))
                    {
                        bIsTranslation = true;
                        break;
                    }
                }

                if (bIsTranslation)
                {
                    // Skipped files still advance the progress bar so it reaches its Maximum;
                    // errors from the bar are swallowed.
                    try
                    {
                        Invoke(new MethodInvoker(() => prgLoadProgress.Value += 1));
                        Invoke(new MethodInvoker(() => prgLoadProgress.Invalidate()));
                    }
                    catch
                    {
                    }
                    continue;
                }

                // A DWG that Inventor's FileManager does not report as an Inventor DWG is skipped.
                if (sDrawing.ToLower().EndsWith("dwg"))
                {
                    if (!(TORDARIX_TMM_Inventor.InvApp.FileManager.IsInventorDWG(sDrawing)))
                    {
                        try
                        {
                            Invoke(new MethodInvoker(() => prgLoadProgress.Value += 1));
                            Invoke(new MethodInvoker(() => prgLoadProgress.Invalidate()));
                        }
                        catch
                        {
                        }
                        continue;
                    }
                }

                // Any path containing "OldVersions", in a folder name or in the file name, is
                // skipped.
                if (sDrawing.Contains("OldVersions"))
                {
                    try
                    {
                        Invoke(new MethodInvoker(() => prgLoadProgress.Value += 1));
                        Invoke(new MethodInvoker(() => prgLoadProgress.Invalidate()));
                    }
                    catch
                    {
                    }
                    continue;
                }

                // The stop check comes after the skip checks, so a stop request takes effect at
                // the next file that would actually be loaded.
                if (bStop) break;

                // A null node, from a drawing that failed to open or had no views while those are
                // ignored, is left out of the tree; progress still advances.
                oDrawingNode = CreateDrawingNode(sDrawing);
                if ((oDrawingNode != null)) parentNode.Nodes.Add(oDrawingNode.GetTreeNode());
                
                try
                {
                    Invoke(new MethodInvoker(() => prgLoadProgress.Value += 1));
                    Invoke(new MethodInvoker(() => prgLoadProgress.Invalidate()));
                }
                catch
                {
                }
            }

            // Ensure the process stops running when all files have been loaded
            bStop = true;

            try
            {
                // The first category of the first drawing is selected; with no drawing or no
                // category an indexer throws and the empty catch leaves nothing selected. Setting
                // SelectedNode raises AfterSelect, which loads the lists through
                // trvBrowser_AfterSelect, and LoadDataBase is then called once more for the same
                // node.
                trvBrowser.ExpandAll();
                if (trvBrowser.Nodes[0].Nodes[0].Nodes[0] != null)
                {
                    selectedNode = trvBrowser.Nodes[0].Nodes[0].Nodes[0];
                    trvBrowser.SelectedNode = trvBrowser.Nodes[0].Nodes[0].Nodes[0];
                    trvBrowser.Select();
                    LoadDataBase();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns a DrawingNode for one drawing file, opening it in Inventor when it is not open
        /// yet. The fourth constructor argument is false for a drawing that was already open and
        /// true for one this method opened. Returns null when the drawing cannot be obtained, has
        /// no views on its active sheet while IgnoreDrawingsWithoutViews is set, or the node cannot
        /// be built.
        /// </summary>
        private DrawingNode CreateDrawingNode(string sDrawing)
        {
            DrawingNode oDrawingNode = null;

            lblStatus.Text = sDrawing;
            List<string> oOpenDrawings = new List<string>();
            DrawingDocument oDrawingDoc = null;

            try
            {
                // Make sure the drawing is open
                foreach (Document oDoc in TORDARIX_TMM_Inventor.InvApp.Documents)
                {
                    // Matching is by exact full file name, so a path differing only in case or
                    // separator form is not seen as open.
                    if (oDoc.FullFileName == sDrawing)
                    {
                        oDrawingDoc = oDoc as DrawingDocument;
                        oOpenDrawings.Add(sDrawing);
                    }
                }

                if (oDrawingDoc == null)
                {
                    try
                    {
                        // The second argument opens the document visibly. If Open throws, the open
                        // drawing documents are searched for the same name as a fallback; with
                        // none found the document stays null.
                        oDrawingDoc = invApp.Documents.Open(sDrawing, true) as DrawingDocument;
                    }
                    catch
                    {
                        oDrawingDoc = TORDARIX_TMM_Inventor.InvApp.Documents.OfType<DrawingDocument>().FirstOrDefault(doc => doc.FullFileName == sDrawing);
                    }
                }
            }
            catch
            {
                oDrawingNode = null;
            }
            
            try
            {
                // Only the active sheet's views are counted. A null document makes this line
                // throw, which the catch below logs and turns into a null result.
                if ((oDrawingDoc.ActiveSheet.DrawingViews.Count == 0) && TORDARIX_TMM_Inventor.IgnoreDrawingsWithoutViews) return null;


                if (oOpenDrawings.Contains(oDrawingDoc.FullFileName))
                {
                    oDrawingNode = new DrawingNode(oDrawingDoc, cmbSource.Text, TORDARIX_TMM_Inventor.RelevantColumns.ToArray(), false, this.TranslationObject);
                }
                else
                {
                    oDrawingNode = new DrawingNode(oDrawingDoc, cmbSource.Text, TORDARIX_TMM_Inventor.RelevantColumns.ToArray(), true, this.TranslationObject);
                }
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.Log("Create Drawing Node ! ! ! " + ex.Message);
                oDrawingNode = null;
            }
            return oDrawingNode;
        }

        /// <summary>
        /// Returns the first-column text of every item in list order; for example items "Steel" and
        /// "Bolt" give ["Steel", "Bolt"].
        /// </summary>
        private string[] GetListViewItemsAsStrings(ListView listview)
        {
            return listview.Items.OfType<ListViewItem>().Select(lvi => lvi.Text).ToArray();
        }

        /// <summary>
        /// Adds the status column and sets image and background tint from the translation column. A
        /// neutral database entity wins with image 0 and "Neutral". Otherwise "NOT TRANSLATED"
        /// gives image 1 and "Not translated", an empty translation image 2 and "Not available",
        /// anything else image 0 and "Translated". It must run after the translation subitem
        /// exists, since it reads SubItems[1].
        /// </summary>
        private void SetItemStatusIcon(ref ListViewItem argItem)
        {
            if (argItem.Tag != null && argItem.Tag is FX64Entity)
                if ((argItem.Tag as FX64Entity).IsNeutral)
                {
                    argItem.ImageIndex = 0;
                    argItem.BackColor = Color.FromArgb(237, 237, 255);
                    argItem.SubItems.Add("Neutral");
                    return;
                }

            switch (argItem.SubItems[1].Text ?? "")
            {
                case "NOT TRANSLATED":
                    {
                        argItem.ImageIndex = 1;
                        argItem.BackColor = Color.FromArgb(255, 255, 237);
                        argItem.SubItems.Add("Not translated");
                        return;
                    }

                case "":
                    {
                        argItem.ImageIndex = 2;
                        argItem.BackColor = Color.FromArgb(255, 237, 237);
                        argItem.SubItems.Add("Not available");
                        return;
                    }
            }

            argItem.ImageIndex = 0;
            argItem.BackColor = Color.FromArgb(237, 255, 237);
            argItem.SubItems.Add("Translated");
        }

        /// <summary>
        /// Splits on both separator characters and returns the last piece: C:\Work\Dwg gives "Dwg",
        /// C:\Work\Dwg\ gives an empty string because the last piece is empty, and a path with no
        /// separator also gives an empty string.
        /// </summary>
        private string GetLastFolderName(string FullPath)
        {
            string[] arrFolders = FullPath.Split(new char[] { Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar });
            if (arrFolders.Length > 1)
                return arrFolders[arrFolders.Length - 1];
            else
                return "";
        }

        /// <summary>
        /// Writes translations into an open drawing, sheet by sheet, in place. Each Inventor object
        /// is matched against the texts collected in argNode, usually by formatted string, and the
        /// matching entry supplies the translated formatted string; each attempt adds an entry to
        /// logDrawingItem. Each category follows its Translate setting, and the trial version
        /// handles only notes, title blocks and iProperties. A stop request returns at the next
        /// check, keeping the changes made so far.
        /// </summary>
        private void TranslateDrawing(DrawingDocument oDrawing, DrawingNode argNode, ref TalvaVio.LogDrawingItem logDrawingItem)
        {
            TalvaVio.LogTranslationItem.LogTranslationStatus logTranslationStatus = new TalvaVio.LogTranslationItem.LogTranslationStatus();

            TORDARIX_Utility.Log("TranslateDrawing(Inventor.DrawingDocument oDrawing, DrawingNode argNode)");
            string sText;
            sText = "";
            // Published through TORDARIX_TMM_Inventor.CurrentDrawing while the translation runs;
            // this method does not reset it afterwards.
            TORDARIX_TMM_Inventor.CurrentDrawing = oDrawing;

            try
            {
                foreach (Sheet oSheet in oDrawing.Sheets)
                {
                    if (bStop) return;

                    TORDARIX_Utility.Log("oSheet.Activate(): " + oSheet.Name);
                    // Each sheet is activated before its objects are edited.
                    oSheet.Activate();

                    TORDARIX_Utility.Log("Inventor.DrawingNote");
                    if (TORDARIX_TMM_Inventor.TranslateNotes)
                    {
                        // For each general note, the first node entry with an identical formatted
                        // string supplies the translation and the inner loop breaks. A failed
                        // write is logged as TranslationImpossible and the search goes on with the
                        // next entry. Notes or entries without formatted text are passed over.
                        foreach (DrawingNote oNote in oSheet.DrawingNotes.GeneralNotes)
                        {
                            if (bStop) return;
                            foreach (TORDARIX_Note dn in argNode.Notes)
                            {
                                if ((oNote.FormattedText == null) || (dn.FormattedString == null))
                                {
                                }
                                else
                                {
                                    if (oNote.FormattedText.Equals(dn.FormattedString))
                                    {
                                        sText = oNote.Text;
                                        try
                                        {
                                            var translationStatus = new TalvaVio.LogTranslationItem.LogTranslationStatus();
                                            oNote.FormattedText = dn.GetTranslatedFormattedString(out translationStatus);
                                            logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(translationStatus, "Inventor.DrawingNote", sText));
                                            break;
                                        }
                                        catch (Exception ex)
                                        {
                                            logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(TalvaVio.LogTranslationItem.LogTranslationStatus.TranslationImpossible, "Inventor.DrawingNote", sText));
                                            TORDARIX_Utility.Log("dn.FormattedText = oNote.TranslatedFormattedString - FAILS: " + ex.ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        TORDARIX_Utility.Log("_settings.TranslateNotes == false");
                    }

                    // ******************** Drawing Views ********************* //

                    TORDARIX_Utility.Log("Inventor.DrawingView");
                    if (TORDARIX_TMM_Inventor.TranslateViewIdentifiers)
                    {
                        if (!bIsTrial)
                        {
                            foreach (DrawingView oView in oSheet.DrawingViews)
                            {
                                if (bStop) return;
                                // Only views whose label is shown are handled. The view name and
                                // the label's formatted text are each compared against every note
                                // entry, with no break, so every matching entry writes and later
                                // matches compare against the already translated text.
                                if (!oView.ShowLabel) continue;
                                try
                                {
                                    foreach (TORDARIX_Note dn in argNode.Notes)
                                    {
                                        if ((oView.Name.Equals(dn.FormattedString)))
                                        {
                                            sText = oView.Name;
                                            try
                                            {
                                                var translationStatus = new TalvaVio.LogTranslationItem.LogTranslationStatus();
                                                oView.Name = dn.GetTranslatedFormattedString(out translationStatus);
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(translationStatus, "Inventor.DrawingView", sText));
                                            }
                                            catch (Exception ex)
                                            {
                                                TORDARIX_Utility.Log("dv.Name = oNote.TranslatedFormattedString - FAILS: " + ex.ToString());
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(TalvaVio.LogTranslationItem.LogTranslationStatus.TranslationImpossible, "Inventor.DrawingView", sText));
                                            }
                                        }

                                        if (oView.Label != null && oView.Label.FormattedText != null && (oView.Label.FormattedText.Equals(dn.FormattedString)))
                                        {
                                            sText = oView.Label.Text;
                                            try
                                            {
                                                var translationStatus = new TalvaVio.LogTranslationItem.LogTranslationStatus();
                                                oView.Label.FormattedText = dn.GetTranslatedFormattedString(out translationStatus);
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(translationStatus, "Inventor.DrawingView", sText));
                                            }
                                            catch (Exception ex)
                                            {
                                                TORDARIX_Utility.Log("dv.Name = oNote.TranslatedFormattedString - FAILS: " + ex.ToString());
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(TalvaVio.LogTranslationItem.LogTranslationStatus.TranslationImpossible, "Inventor.DrawingView", sText));
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    TORDARIX_Utility.Log(ex.ToString());
                                    logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(TalvaVio.LogTranslationItem.LogTranslationStatus.TranslationImpossible, "Inventor.DrawingView", oView.Name));
                                }
                            }
                        }
                        else
                        {
                            TORDARIX_Utility.Log("Trial Version - skipped TranslateViewIdentifiers ");
                        }
                    }
                    else
                    {
                        TORDARIX_Utility.Log("_settings.TranslateViewIdentifiers == false");
                    }

                    // ******************** Leader notes ********************* //

                    TORDARIX_Utility.Log("Inventor.LeaderNote");
                    if (TORDARIX_TMM_Inventor.TranslateLeaderNotes)
                    {
                        if (!bIsTrial)
                        {
                            if (bStop) return;
                            // Each leader note is wrapped in a TORDARIX_Note to get its plain
                            // text; a node entry must match both the formatted string and the
                            // plain text before the formatted text is replaced, and the first such
                            // entry wins.
                            foreach (LeaderNote oOrgNote in oSheet.DrawingNotes.LeaderNotes)
                            {
                                TORDARIX_Note oFX64Note = new TORDARIX_Note(oOrgNote, TranslationObject);
                                foreach (TORDARIX_Note oNote in argNode.Notes)
                                {
                                    sText = oFX64Note.GetText();
                                    try
                                    {
                                        // continue here moves to the next node entry, not to the
                                        // next leader note.
                                        if (oOrgNote.FormattedText == null)
                                            continue;

                                        if (oOrgNote.FormattedText.Equals(oNote.FormattedString) && oFX64Note.GetText().Equals(oNote.GetText()))
                                        {
                                            try
                                            {
                                                var translationStatus = new TalvaVio.LogTranslationItem.LogTranslationStatus();
                                                oOrgNote.FormattedText = oNote.GetTranslatedFormattedString(out translationStatus);
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(translationStatus, "Inventor.LeaderNote", sText));
                                                break;
                                            }
                                            catch (Exception ex)
                                            {
                                                TORDARIX_Utility.Log("oNote.FormattedText = oFX64Note.TranslatedFormattedString - FAILS: " + ex.ToString());
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(TalvaVio.LogTranslationItem.LogTranslationStatus.TranslationImpossible, "Inventor.LeaderNote", sText));
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        TORDARIX_Utility.Log(ex.ToString());
                                        logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(TalvaVio.LogTranslationItem.LogTranslationStatus.TranslationImpossible, "Inventor.LeaderNote", sText));
                                    }
                                }
                            }
                        }
                        else
                        {
                            TORDARIX_Utility.Log("Trial Version - skipped TranslateLeaderNotes ");
                        }
                    }
                    else
                    {
                        TORDARIX_Utility.Log("_settings.TranslateLeaderNotes == false");
                    }
                    
                    // ******************** Update the drawing for views ********************* //

                    TORDARIX_Utility.Log("oDrawing.Update");
                    // Updates the drawing after notes, views and leader notes and before the table
                    // edits; it is updated again after the parts lists and after the custom
                    // tables.
                    oDrawing.Update();
                    string sRelevantColumnTranslation = "";

                    // ******************** Parts Lists ********************* //
                    // For each parts list
                    TORDARIX_Utility.Log("Inventor.PartsList");
                    if (TORDARIX_TMM_Inventor.TranslatePartsLists)
                    {
                        if (!bIsTrial)
                        {
                            foreach (PartsList oPartsList in oSheet.PartsLists)
                            {
                                if (bStop) return;
                                // Titles and relevant cells are translated with the combo-box
                                // languages, while the model iProperty step below uses the stored
                                // language settings.
                                if (oPartsList.Title != null && oPartsList.Title != "")
                                {
                                    TORDARIX_Utility.Log(" oPartsList.Title: " + oPartsList.Title);
                                    sText = oPartsList.Title;
                                    oPartsList.Title = TranslationObject.GetTranslatedString(oPartsList.Title, cmbSource.Text, cmbTarget.Text, false, ref logTranslationStatus);
                                    logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.PartsList", sText));
                                }

                                // For each parts list row
                                TORDARIX_Utility.Log("foreach Inventor.PartsListRow");
                                foreach (PartsListRow oRow in oPartsList.PartsListRows)
                                {
                                    // Rows and columns are 1-based: i runs from 1 to the row's
                                    // cell count, and PartsListColumns[i] names the column of cell
                                    // i.
                                    for (int i = 1; i <= oRow.Count; i++)
                                    {
                                        if (TORDARIX_TMM_Inventor.RelevantColumns.Contains(oPartsList.PartsListColumns[i].Title))
                                        {
                                            // For each cell
                                            if (TORDARIX_Utility.Language == "Deutsch")
                                            {
                                                lblStatus.Text = "Übersetze Teileliste Zelle: " + oRow[i].Value;
                                            }
                                            else
                                            {
                                                lblStatus.Text = "Translating parts list cell: " + oRow[i].Value;
                                            }
                                            Invalidate();

                                            // Without StoreRelevantColumnsInIProperties the cell
                                            // is overwritten with its translation. With it, the
                                            // cell stays and the translation goes into a property
                                            // named "<column title>_<target language>" in property
                                            // set 4 of every referenced document, created when
                                            // missing; column DESCRIPTION with target Deutsch
                                            // gives DESCRIPTION_Deutsch.
                                            if (!TORDARIX_TMM_Inventor.StoreRelevantColumnsInIProperties)
                                            {
                                                sText = oRow[i].Value;
                                                oRow[i].Value = TranslationObject.GetTranslatedString(oRow[i].Value, cmbSource.Text, cmbTarget.Text, false, ref logTranslationStatus);
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.PartsList", sText));
                                            }
                                            else
                                            {
                                                // Add iProperty to model of title block
                                                string newPropName = oPartsList.PartsListColumns[i].Title + "_" + TORDARIX_Utility.TargetLanguage;
                                                sRelevantColumnTranslation = TranslationObject.GetTranslatedString(oRow[i].Value, cmbSource.Text, cmbTarget.Text, false, ref logTranslationStatus);
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.PartsList.Properties", sRelevantColumnTranslation));

                                                foreach (ReferencedFileDescriptor oReferencedFile in oRow.ReferencedFiles)
                                                {
                                                    if (oReferencedFile.ReferencedDocument is Inventor._Document)
                                                    {
                                                        Inventor.PropertySet oPropSet = ((oReferencedFile.ReferencedDocument as Inventor._Document).PropertySets)[4];
                                                        var _Property = oPropSet.OfType<Inventor.Property>().FirstOrDefault(pr => pr.Name == newPropName);
                                                        if (_Property == null)
                                                        {
                                                            // Doesn't exist yet, create
                                                            oPropSet.Add(sRelevantColumnTranslation, newPropName);
                                                        }
                                                        else
                                                        {
                                                            // Exists, change value
                                                            _Property.Value = sRelevantColumnTranslation;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // **************** Parts List Column Titles ******************* //

                                TORDARIX_Utility.Log("foreach Inventor.PartsListColumn");
                                // Titles are changed only after the rows, because the row loop
                                // finds relevant columns by their untranslated titles.
                                for (int i = 1; i <= oPartsList.PartsListColumns.Count; i++)
                                {
                                    if (bStop) return;
                                    if (TORDARIX_Utility.Language == "Deutsch")
                                    {
                                        lblStatus.Text = "Übersetze Teileliste Spalte: " + oPartsList.PartsListColumns[i].Title;
                                    }
                                    else
                                    {
                                        lblStatus.Text = "Translating parts list column: " + oPartsList.PartsListColumns[i].Title;
                                    }
                                    Invalidate();

                                    // In property mode a relevant column is removed and re-added
                                    // as a custom-property column bound to the stored property,
                                    // for example DESCRIPTION_Deutsch. The next line addresses it
                                    // as index i and gives it the translated title, and continue
                                    // skips the plain title branch.
                                    if (TORDARIX_TMM_Inventor.StoreRelevantColumnsInIProperties)
                                    {
                                        if ((TORDARIX_TMM_Inventor.RelevantColumns.Contains(oPartsList.PartsListColumns[i].Title)))
                                        {
                                            string sPropName = oPartsList.PartsListColumns[i].Title + "_" + TORDARIX_Utility.TargetLanguage;
                                            sText = TranslationObject.GetTranslatedString(oPartsList.PartsListColumns[i].Title, cmbSource.Text, cmbTarget.Text, false, ref logTranslationStatus);
                                            logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.PartsList", oPartsList.PartsListColumns[i].Title));

                                            oPartsList.PartsListColumns[i].Remove();
                                            oPartsList.PartsListColumns.Add(PropertyTypeEnum.kCustomProperty, "", sPropName, i - 1, false);
                                            oPartsList.PartsListColumns[i].Title = sText;
                                            continue;
                                        }
                                    }

                                    // Otherwise a column is relevant when its title, or its title
                                    // followed by "*", is in RelevantColumns. An empty translation
                                    // leaves the title unchanged.
                                    if ((TORDARIX_TMM_Inventor.RelevantColumns.Contains(oPartsList.PartsListColumns[i].Title)) || (TORDARIX_TMM_Inventor.RelevantColumns.Contains(oPartsList.PartsListColumns[i].Title + "*")))
                                    {
                                        sText = TranslationObject.GetTranslatedString(oPartsList.PartsListColumns[i].Title, cmbSource.Text, cmbTarget.Text, false, ref logTranslationStatus);
                                        logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.PartsList", oPartsList.PartsListColumns[i].Title));
                                        if (sText != "") oPartsList.PartsListColumns[i].Title = sText;
                                    }
                                }
                            }
                        }
                        else
                        {
                            TORDARIX_Utility.Log("Trial Version - skipped TranslatePartsLists ");
                        }
                    }
                    else
                    {
                        TORDARIX_Utility.Log("_settings.TranslatePartsLists == false");
                    }

                    // ******************** Update the drawing for parts lists ********************* //
                    TORDARIX_Utility.Log("oDrawing.Update");
                    oDrawing.Update();

                    // ******************** Custom Tables ********************* //
                    // For each custom table

                    TORDARIX_Utility.Log("Inventor.CustomTable");
                    if (TORDARIX_TMM_Inventor.TranslateCustomTables)
                    {
                        if (!bIsTrial)
                        {
                            // Custom tables: the title and relevant cells are handled as for parts
                            // lists, always written in place; then every column title is
                            // translated, relevant or not.
                            foreach (CustomTable oTable in oSheet.CustomTables)
                            {
                                if (bStop) return;
                                if (oTable.Title != null && oTable.Title != "")
                                {
                                    sText = oTable.Title;
                                    oTable.Title = TranslationObject.GetTranslatedString(oTable.Title, cmbSource.Text, cmbTarget.Text, false, ref logTranslationStatus);
                                    logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.CustomTable", sText));
                                    TORDARIX_Utility.Log("oTable.Title: " + oTable.Title);
                                }

                                // For Each custom table row
                                TORDARIX_Utility.Log("foreach oTable.Rows");
                                foreach (Row oRow in oTable.Rows)
                                {
                                    for (int i = 1; i <= oRow.Count; i++)
                                    {
                                        if (TORDARIX_TMM_Inventor.RelevantColumns.Contains(oTable.Columns[i].Title))
                                        {
                                            // For Each Cell
                                            if (TORDARIX_Utility.Language == "Deutsch")
                                            {
                                                lblStatus.Text = "Übersetze Benutzertabelle Zelle: " + oRow[i].Value;
                                            }
                                            else
                                            {
                                                lblStatus.Text = "Translating custom table cell: " + oRow[i].Value;
                                            }
                                            Invalidate();
                                            sText = oRow[i].Value;
                                            oRow[i].Value = TranslationObject.GetTranslatedString(oRow[i].Value, cmbSource.Text, cmbTarget.Text, false, ref logTranslationStatus);
                                            logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.CustomTable", sText));
                                        }
                                    }
                                }

                                // ********************** Custom Table Columns ***************** //
                                // For each custom table column title
                                TORDARIX_Utility.Log("foreach oTable.Columns");
                                foreach (Column oCol in oTable.Columns)
                                {
                                    if (TORDARIX_Utility.Language == "Deutsch")
                                    {
                                        lblStatus.Text = "Übersetze Benutzertabelle Spalte: " + oCol.Title;
                                    }
                                    else
                                    {
                                        lblStatus.Text = "Translating custom table column: " + oCol.Title;
                                    }
                                    Invalidate();
                                    sText = oCol.Title;
                                    sRelevantColumnTranslation = TranslationObject.GetTranslatedString(oCol.Title, cmbSource.Text, cmbTarget.Text, false, ref logTranslationStatus);
                                    logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.CustomTable", sText));
                                    // An empty translation leaves the column title as it was.
                                    if (sRelevantColumnTranslation != "") oCol.Title = sRelevantColumnTranslation;
                                }
                            }
                        }
                        else
                        {
                            TORDARIX_Utility.Log("Trial Version - skipped TranslateCustomTables ");
                        }
                    }
                    else
                    {
                        TORDARIX_Utility.Log("_settings.TranslateCustomTables == false");
                    }

                    // ******************** Update the drawing for custom tables ********************* //
                    TORDARIX_Utility.Log("oDrawing.Update");
                    oDrawing.Update();

                    // ******************** Titleblock ********************* //
                    TORDARIX_Utility.Log("oSheet.TitleBlock");
                    // Title block texts live in the definition, so its sketch is opened for edit,
                    // matching text boxes are replaced and ExitEdit(true) closes the edit. There
                    // is no trial check in this step.
                    if (TORDARIX_TMM_Inventor.TranslateTitleBlocks)
                    {
                        if ((oSheet.TitleBlock != null))
                        {
                            if (bStop) return;
                            TitleBlockDefinition oTBDef = oSheet.TitleBlock.Definition;
                            TORDARIX_Utility.Log("TitleBlockDefinition: " + oTBDef.Name);
                            DrawingSketch oTBSketch = oTBDef.Sketch;
                            TORDARIX_Utility.Log("MyTitleBlockDefinition.Edit");
                            // Edit hands back the sketch to change; it replaces the sketch read on
                            // the previous line.
                            oTBDef.Edit(out oTBSketch);
                            foreach (Inventor.TextBox oText in oTBSketch.TextBoxes)
                            {
                                foreach (TORDARIX_Note dn in argNode.TitleBlocks)
                                {
                                    try
                                    {
                                        sText = oText.Text;
                                        if (oText.FormattedText == dn.FormattedString)
                                        {
                                            // An empty translation is not written, so the text box
                                            // keeps its original content.
                                            string sTranslation = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                            if (sTranslation != "")
                                            {
                                                oText.FormattedText = sTranslation;
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.Sheet.TitleBlock", sText));
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(TalvaVio.LogTranslationItem.LogTranslationStatus.TranslationImpossible, "Inventor.Sheet.TitleBlock", sText));
                                        TORDARIX_Utility.Log(ex.ToString());
                                    }
                                }
                            }
                            TORDARIX_Utility.Log("MyTitleBlockDefinition.ExitEdit");
                            oTBDef.ExitEdit(true);
                        }
                    }
                    else
                    {
                        TORDARIX_Utility.Log("_settings.TranslateCustomTables == false");
                    }

                    // ******************** Sketched Symbols ********************** //

                    TORDARIX_Utility.Log("Inventor.SketchedSymbol");
                    // Sketched symbols are handled in two passes: first the prompted text boxes of
                    // each placed symbol get their result text replaced, then each distinct
                    // definition is edited for its fixed text boxes. Before matching, each node
                    // entry's formatted string is passed through HandleDecimalDelimiter, and the
                    // node entry itself is changed when the result differs.
                    if (TORDARIX_TMM_Inventor.TranslateSketchedSymbols)
                    {
                        if (!bIsTrial)
                        {
                            if (bStop) return;
                            foreach (Inventor.SketchedSymbol oSymb in oSheet.SketchedSymbols)
                            {
                                TORDARIX_Utility.Log("oSymb: " + oSymb.Name);
                                SketchedSymbolDefinition oSymbDef = oSymb.Definition;
                                DrawingSketch oSymbSketch = oSymbDef.Sketch;
                                foreach (Inventor.TextBox oText in oSymbSketch.TextBoxes)
                                {
                                    // Only text boxes whose formatted text starts with a prompt
                                    // field are handled here; their shown value comes from
                                    // GetResultText for this placed symbol.
                                    if (oText.FormattedText.StartsWith("<Prompt"))
                                    {
                                        string sPropText = oSymb.GetResultText(oText);
                                        foreach (TORDARIX_Note dn in argNode.SketchedSymbols)
                                        {
                                            string sHandledDecimal = HandleDecimalDelimiter(sPropText, dn.FormattedString);
                                            if ((dn.FormattedString != sHandledDecimal))
                                                dn.FormattedString = sHandledDecimal;

                                            string sTranslation = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                            // A prompt is replaced when its result text equals the
                                            // entry's plain text, the translation is not empty and
                                            // it differs from the entry's formatted string; the
                                            // first such entry wins.
                                            if (sPropText == dn.GetText() && sTranslation != "")
                                            {
                                                if (dn.FormattedString.Equals(sTranslation) == false)
                                                {
                                                    sText = sPropText;
                                                    oSymb.SetPromptResultText(oText, sTranslation);
                                                    logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.SketchedSymbol", sText));
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Distinct definitions, so a definition used by several placed symbols
                            // on this sheet is edited once.
                            foreach (SketchedSymbolDefinition oSymbDef in oSheet.SketchedSymbols.OfType<SketchedSymbol>().Select(s => s.Definition).Distinct())
                            {
                                bool bEdited = false;
                                try
                                {
                                    TORDARIX_Utility.Log("oSymbDef: " + oSymbDef.Name);
                                    TORDARIX_Utility.Log("oSymbDef.Edit");
                                    oSymbDef.Edit(out DrawingSketch oSymbEditSketch);

                                    foreach (Inventor.TextBox oText in oSymbEditSketch.TextBoxes)
                                    {
                                        foreach (TORDARIX_Note dn in argNode.SketchedSymbols)
                                        {
                                            string sHandledDecimal = HandleDecimalDelimiter(oText.FormattedText, dn.FormattedString);
                                            if ((dn.FormattedString != sHandledDecimal))
                                                dn.FormattedString = sHandledDecimal;

                                            string sTranslation = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                            if (oText.FormattedText == dn.FormattedString && sTranslation != "")
                                            {
                                                if (dn.FormattedString.Equals(sTranslation) == false)
                                                {
                                                    sText = oText.Text;
                                                    oText.FormattedText = sTranslation;
                                                    logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.SketchedSymbolDefinition", sText));
                                                    bEdited = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    TORDARIX_Utility.Log("oSymbDef.ExitEdit");
                                    // bEdited is the first ExitEdit argument; it is true only when
                                    // at least one text box of this definition was rewritten.
                                    oSymbDef.ExitEdit(bEdited, System.Reflection.Missing.Value);
                                }
                                catch (Exception ex)
                                {
                                    logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(TalvaVio.LogTranslationItem.LogTranslationStatus.TranslationImpossible, "Inventor.SketchedSymbolDefinition", oSymbDef.Name));
                                    TORDARIX_Utility.Log(ex.ToString());
                                }
                            }
                        }
                        else
                        {
                            TORDARIX_Utility.Log("Trial Version - skipped TranslateSketchedSymbols ");
                        }
                    }
                    else
                    {
                        TORDARIX_Utility.Log("_settings.TranslateSketchedSymbols == false");
                    }

                    // ******************** Surface texture symbols ****************** //
                    TORDARIX_Utility.Log("Inventor.SurfaceTextureSymbol");
                    if (TORDARIX_TMM_Inventor.TranslateSurfaceTextures)
                    {
                        if (!bIsTrial)
                        {
                            if (bStop) return;
                            string strTranslation = "";

                            // Each of the nine text fields of a surface texture symbol is compared
                            // separately against the node's surface texture entries, and the first
                            // exact match is replaced by its translation. Empty fields are
                            // skipped. The translation is written even when it is empty.
                            foreach (SurfaceTextureSymbol oSymbol in oSheet.SurfaceTextureSymbols.OfType<SurfaceTextureSymbol>())
                            {
                                try
                                {
                                    TORDARIX_Utility.Log("Surface Texture Symbol @ X: " + oSymbol.Position.X + " - Y: " + oSymbol.Position.Y);

                                    if (oSymbol.AdditionalProductionMethod != "")
                                    {
                                        foreach (TORDARIX_Note dn in argNode.SurfaceTextureSymbols)
                                        {
                                            if (dn.FormattedString == oSymbol.AdditionalProductionMethod)
                                            {
                                                sText = oSymbol.AdditionalProductionMethod;
                                                strTranslation = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                                oSymbol.AdditionalProductionMethod = strTranslation;
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.SurfaceTextureSymbol - AdditionalProductionMethod", sText));
                                                break;
                                            }
                                        }
                                    }

                                    if (oSymbol.AdditionalRoughness != "")
                                    {
                                        foreach (TORDARIX_Note dn in argNode.SurfaceTextureSymbols)
                                        {
                                            if (dn.FormattedString == oSymbol.AdditionalRoughness)
                                            {
                                                sText = oSymbol.AdditionalRoughness;
                                                strTranslation = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                                oSymbol.AdditionalRoughness = strTranslation;
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.SurfaceTextureSymbol - AdditionalRoughness", sText));
                                                break;
                                            }
                                        }
                                    }

                                    if (oSymbol.AdditionalSamplingLength != "")
                                    {
                                        foreach (TORDARIX_Note dn in argNode.SurfaceTextureSymbols)
                                        {
                                            if (dn.FormattedString == oSymbol.AdditionalSamplingLength)
                                            {
                                                sText = oSymbol.AdditionalSamplingLength;
                                                strTranslation = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                                oSymbol.AdditionalSamplingLength = strTranslation;
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.SurfaceTextureSymbol - AdditionalSamplingLength", sText));
                                                break;
                                            }
                                        }
                                    }

                                    if (oSymbol.MachiningAllowance != "")
                                    {
                                        foreach (TORDARIX_Note dn in argNode.SurfaceTextureSymbols)
                                        {
                                            if (dn.FormattedString == oSymbol.MachiningAllowance)
                                            {
                                                sText = oSymbol.MachiningAllowance;
                                                strTranslation = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                                oSymbol.MachiningAllowance = strTranslation;
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.SurfaceTextureSymbol - MachiningAllowance", sText));
                                                break;
                                            }
                                        }
                                    }

                                    if (oSymbol.MaximumRoughness != "")
                                    {
                                        foreach (TORDARIX_Note dn in argNode.SurfaceTextureSymbols)
                                        {
                                            if (dn.FormattedString == oSymbol.MaximumRoughness)
                                            {
                                                sText = oSymbol.MaximumRoughness;
                                                strTranslation = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                                oSymbol.MaximumRoughness = strTranslation;
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.SurfaceTextureSymbol - MaximumRoughness", sText));
                                                break;
                                            }
                                        }
                                    }

                                    if (oSymbol.MinimumRoughness != "")
                                    {
                                        foreach (TORDARIX_Note dn in argNode.SurfaceTextureSymbols)
                                        {
                                            if (dn.FormattedString == oSymbol.MinimumRoughness)
                                            {
                                                sText = oSymbol.MinimumRoughness;
                                                strTranslation = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                                oSymbol.MinimumRoughness = strTranslation;
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.SurfaceTextureSymbol - MinimumRoughness", sText));
                                                break;
                                            }
                                        }
                                    }

                                    if (oSymbol.ProductionMethod != "")
                                    {
                                        foreach (TORDARIX_Note dn in argNode.SurfaceTextureSymbols)
                                        {
                                            if (dn.FormattedString == oSymbol.ProductionMethod)
                                            {
                                                sText = oSymbol.ProductionMethod;
                                                strTranslation = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                                oSymbol.ProductionMethod = strTranslation;
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.SurfaceTextureSymbol - ProductionMethod", sText));
                                                break;
                                            }
                                        }
                                    }

                                    if (oSymbol.SamplingLength != "")
                                    {
                                        foreach (TORDARIX_Note dn in argNode.SurfaceTextureSymbols)
                                        {
                                            if (dn.FormattedString == oSymbol.SamplingLength)
                                            {
                                                sText = oSymbol.SamplingLength;
                                                strTranslation = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                                oSymbol.SamplingLength = strTranslation;
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.SurfaceTextureSymbol - SamplingLength", sText));
                                                break;
                                            }
                                        }
                                    }

                                    if (oSymbol.SurfaceWaviness != "")
                                    {
                                        foreach (TORDARIX_Note dn in argNode.SurfaceTextureSymbols)
                                        {
                                            if (dn.FormattedString == oSymbol.SurfaceWaviness)
                                            {
                                                sText = oSymbol.SurfaceWaviness;
                                                strTranslation = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                                oSymbol.SurfaceWaviness = strTranslation;
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.SurfaceTextureSymbol - SurfaceWaviness", sText));
                                                break;
                                            }
                                        }
                                    }

                                }
                                catch (Exception ex)
                                {
                                    logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(TalvaVio.LogTranslationItem.LogTranslationStatus.TranslationImpossible, "Inventor.SketchedSymbolDefinition", "Surface Texture Symbol @ X: " + oSymbol.Position.X + " - Y: " + oSymbol.Position.Y));
                                    TORDARIX_Utility.Log(ex.ToString());
                                }
                            }
                        }
                        else
                        {
                            TORDARIX_Utility.Log("Trial Version - skipped TranslateSketchedSymbols ");
                        }
                    }
                    else
                    {
                        TORDARIX_Utility.Log("_settings.SurfaceTextureSymbol == false");
                    }

                    // ******************** Drawing iProperty Translation ******************* //
                    TORDARIX_Utility.Log("Drawing iProperty Translation");
                     if (TORDARIX_TMM_Inventor.TranslateDrawingIProperties)
                     { 
                         if (bStop) return;
                         // Drawing iProperties belong to the document rather than the sheet, so
                         // they are translated only while the first sheet is processed.
                         if ((oDrawing.Sheets.OfType<Sheet>().ToList()).IndexOf(oSheet) == 0)
                         {
                             Inventor.Property _Property = null;
                             string sTranslation = "";

                             // Each name in RelevantProperties is looked up on the drawing; a
                             // missing property or an empty value is logged as PropertyNotFound.
                             // Every node entry equal to the value writes its translation, with no
                             // break, so with several equal entries the last one sets the value.
                             foreach (string prop in TORDARIX_TMM_Inventor.RelevantProperties)
                             {
                                 try
                                 {
                                     TORDARIX_Utility.Log("propName: " + prop);
                                     _Property = iPropertySettings.iPropertySettings.GetPropertyByName(oDrawing as Document, prop);
                                     if (_Property == null)
                                     {
                                         logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(TalvaVio.LogTranslationItem.LogTranslationStatus.PropertyNotFound, "Drawing iProperty Translation", prop));
                                         continue;
                                     }

                                     sText = _Property.Value.ToString();
                                     TORDARIX_Utility.Log("prop src value: " + sText);

                                     if ((sText == ""))
                                     {
                                         logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(TalvaVio.LogTranslationItem.LogTranslationStatus.PropertyNotFound, "Drawing iProperty Translation", prop));
                                         continue;
                                     }

                                     foreach (TORDARIX_Note dn in argNode.DrawingiProperties)
                                     {
                                         if ((dn.FormattedString == sText))
                                         {
                                             sTranslation = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                             _Property.Value = sTranslation;
                                             logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Drawing iProperty Translation", sText));
                                         }
                                     }
                                 }
                                 catch (Exception ex)
                                 {
                                     logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(TalvaVio.LogTranslationItem.LogTranslationStatus.TranslationImpossible, "Drawing iProperty Translation", prop));
                                     TORDARIX_Utility.Log(ex.ToString());
                                 }
                             }
                         }
                     }
                     else
                     {
                         TORDARIX_Utility.Log("_settings.TranslateDrawingIProperties == false");
                     }

                    // ******************** Model iProperty Translation ******************* //
                    TORDARIX_Utility.Log("Model iProperty Translation");
                    if (TORDARIX_TMM_Inventor.TranslateModeliProperties)
                    {
                        if (bStop) return;

                        string newPropName = "";
                        string docName = "";

                        // This step requires the referenced documents to be loaded and a drawing object opened.
                        // Only run on the first sheet
                        if ((oDrawing.Sheets.OfType<Sheet>().ToList()).IndexOf(oSheet) == 0)
                        {
                            // Models referenced by the drawing are collected into docs. Each
                            // property table row pairs a source-language property name with a
                            // target-language one, and every row is applied to every model.
                            var docs = new List<Document>();
                            TORDARIX_TMM_Inventor.GetAllReferencedModels(oDrawing as Document, ref docs);

                            foreach (var t in TORDARIX_TMM_Inventor.ModeliPropertyDefinition.PropertyTable)
                            {
                                var sourceProp = iPropertySettings.iPropertySettings.GetPropertyByLanguage(t, TORDARIX_Utility.SourceLanguage);
                                var destinationProp = iPropertySettings.iPropertySettings.GetPropertyByLanguage(t, TORDARIX_Utility.TargetLanguage);
                                foreach (var d in docs)
                                {
                                    Inventor.Property _sourceProperty = iPropertySettings.iPropertySettings.GetPropertyByName(d, sourceProp.PropertyName);
                                    Inventor.Property _destinationProperty = iPropertySettings.iPropertySettings.GetPropertyByName(d, destinationProp.PropertyName);
                                    // If the source is not empty
                                    if (_sourceProperty != null && _sourceProperty.Expression != "")
                                    {
                                        // A missing target property is created empty in property
                                        // set 4 of the model; if that fails the model is skipped
                                        // for this row. newPropName and docName are set first only
                                        // so the catch can name them in the log.
                                        if (_destinationProperty == null)
                                        {
                                            try
                                            {
                                                newPropName = destinationProp.PropertyName; // For the error handler.
                                                docName = d.DisplayName;
                                                _destinationProperty = d.PropertySets[4].Add(string.Empty, destinationProp.PropertyName);
                                            }
                                            catch
                                            {
                                                TORDARIX_Utility.Log("Failed to add property " + newPropName + " to document " + docName);
                                                _destinationProperty = null;
                                            }
                                        }
                                        if (_destinationProperty != null)
                                        {
                                            // The model's source expression is written into the
                                            // shared table entry, then the source VAR string is
                                            // translated and substituted into that expression by
                                            // GetTranslatedExpression. The target expression is
                                            // written only when the result is not empty and
                                            // differs from the current one.
                                            sourceProp.PropertyExpression = _sourceProperty.Expression;
                                            sText = TranslationObject.GetTranslatedString(sourceProp.PropertyVARstring, TORDARIX_Utility.SourceLanguage, TORDARIX_Utility.TargetLanguage, true, ref logTranslationStatus);
                                            logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Model iProperty Translation", sourceProp.PropertyVARstring));
                                            var translatedExpression = iPropertySettings.iPropertySettings.LanguageProperty.GetTranslatedExpression(sourceProp.PropertyExpression, sourceProp.PropertyVARstring, sText);
                                            if (translatedExpression != null && translatedExpression != "")
                                            {
                                                try
                                                {
                                                    newPropName = _destinationProperty.Name;
                                                    if (_destinationProperty.Expression != translatedExpression)
                                                    {
                                                        _destinationProperty.Expression = translatedExpression;
                                                    }
                                                }
                                                catch
                                                {
                                                    TORDARIX_Utility.Log("Failed to set Expression " + translatedExpression + " in property " + _destinationProperty.Name);
                                                    _destinationProperty = null;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        TORDARIX_Utility.Log("_settings.TranslateModeliProperties == false");
                    }

                    // ******************** General Dimensions ********************* //
                    // For each general dimension

                    TORDARIX_Utility.Log("Inventor.GeneralDimension");
                    if (TORDARIX_TMM_Inventor.TranslateDimensionTexts)
                    {
                        if (!bIsTrial)
                        {
                            // General dimensions follow the note pattern: the first entry whose
                            // formatted string equals the dimension text's formatted text supplies
                            // the translation, then the search stops.
                            foreach (GeneralDimension oNote in oSheet.DrawingDimensions.GeneralDimensions)
                            {
                                if (bStop) return;
                                foreach (TORDARIX_Note dn in argNode.DimensionTexts)
                                {
                                    if ((oNote.Text.FormattedText == null) || (dn.FormattedString == null))
                                    {
                                    }
                                    else
                                    {
                                        if (oNote.Text.FormattedText.Equals(dn.FormattedString))
                                        {
                                            sText = oNote.Text.Text;
                                            try
                                            {
                                                oNote.Text.FormattedText = dn.GetTranslatedFormattedString(out logTranslationStatus);
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(logTranslationStatus, "Inventor.GeneralDimension", sText));
                                                break;
                                            }
                                            catch (Exception ex)
                                            {
                                                logDrawingItem.Translations.Add(new TalvaVio.LogTranslationItem(TalvaVio.LogTranslationItem.LogTranslationStatus.TranslationImpossible, "Inventor.GeneralDimension", sText));
                                                TORDARIX_Utility.Log("gd.Text.FormattedText = oNote.TranslatedFormattedString - FAILS: " + ex.ToString());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            TORDARIX_Utility.Log("Trial Version - skipped TranslateSketchedSymbols ");
                        }
                    }
                    else
                    {
                        TORDARIX_Utility.Log("_settings.TranslateNotes == false");
                    }
                }


                // ******************** Update the drawing ********************* //

                TORDARIX_Utility.Log("oDrawing.Activate()");
                // After all sheets the drawing is activated and updated once more; base.Invalidate
                // only requests a repaint of the form.
                oDrawing.Activate();
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    lblStatus.Text = "Aktualisiere Zeichnung...";
                }
                else
                {
                    lblStatus.Text = "Updating drawing...";
                }
                TORDARIX_Utility.Log("oDrawing.Update");
                oDrawing.Update();
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    lblStatus.Text = "Bereit";

                }
                else
                {
                    lblStatus.Text = "Ready";

                }
                
                base.Invalidate();
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.Log(ex.ToString());
            }
        }
    

        /// <summary>
        /// Aligns the decimal separator inside FontSize attributes of oNote with the one used in
        /// formattedText. Every FontSize='…' value in formattedText is collected; if any uses a
        /// point, the comma form of each collected value in oNote is replaced by it, and the
        /// reverse for commas. Example: formattedText has FontSize='0.35', so FontSize='0,35' in
        /// oNote becomes FontSize='0.35'. Without values, or with values like '2', oNote comes back
        /// unchanged.
        /// </summary>
        private string HandleDecimalDelimiter(string formattedText, string oNote)
        {
            string sPromptXML = formattedText;
            string[] sDelims = sPromptXML.Split(new string[] { "FontSize='" }, StringSplitOptions.None);
            if (sDelims.Length == 1) return oNote;

            var sFontList = new List<string>();
            bool bIsCommaDelimiter = false;
            bool bIsPointDelimiter = false;

            // Piece 0 is the text before the first FontSize attribute, so the loop starts at 1;
            // splitting on the closing quote leaves the number in temp[0].
            for (int nPos = 1; nPos < sDelims.Length; nPos++)
            {
                string sNumber = sDelims[nPos];
                string[] temp = sNumber.Split(new string[] { "'" }, StringSplitOptions.None);
                if (temp[0].Contains(".")) bIsPointDelimiter = true;
                if (temp[0].Contains(",")) bIsCommaDelimiter = true;
                if (!sFontList.Contains("FontSize='" + temp[0] + "'"))  sFontList.Add("FontSize='" + temp[0] + "'");
            }

            if (bIsPointDelimiter == false && bIsCommaDelimiter == false) return oNote;
            string sReturningString = oNote;
            foreach (string s in sFontList)
            {
                if (bIsPointDelimiter) {
                    sReturningString = sReturningString.Replace(s.Replace(".", ","), s);
                }
                if (bIsCommaDelimiter) {
                    sReturningString = sReturningString.Replace(s.Replace(",", "."), s);
                }
            }
            return sReturningString;
        }

        /// <summary>
        /// Produces the translated copy of the node's drawing and hands it back through oDrawing.
        /// Returns false when an existing copy is handed back untranslated because overwriting is
        /// off, and true when a copy was made and translated or when an error occurred, in which
        /// case oDrawing is null. The callers write a translation log only on true. SilentOperation
        /// is reset in finally on every path.
        /// </summary>
        private bool GetTranslatedDrawingFromNode(TreeNode oNode, bool OverwriteExisting, ref TalvaVio.LogDrawingItem logDrawingItem, out DrawingDocument oDrawing)
        {
            try
            {
                TORDARIX_Utility.Log("IN GetTranslatedDrawingFromNode");

                oDrawing = null;

                DrawingNode oDrawingNode = (DrawingNode)oNode.Tag;
                TORDARIX_Utility.Log("((DrawingNode)oNode.Tag).DrawingFile [=> original file] : " + ((DrawingNode)oNode.Tag).DrawingFile);


                invApp.SilentOperation = true;

                // Both possible copy paths are built up front because the open-document check
                // below looks for either; Plate.idw with target Deutsch gives Plate_Deutsch.idw
                // and Plate_Deutsch.dwg in the same folder or in the custom save path.
                string sTranslatedFilePathIDW = GetTranslatedPath(oDrawingNode.DrawingFile, TORDARIX_Utility.TargetLanguage, ".idw");
                TORDARIX_Utility.Log("sTranslatedFilePathIDW:" + sTranslatedFilePathIDW);

                string sTranslatedFilePathDWG = GetTranslatedPath(oDrawingNode.DrawingFile, TORDARIX_Utility.TargetLanguage, ".dwg");
                TORDARIX_Utility.Log("sTranslatedFilePathDWG:" + sTranslatedFilePathDWG);

                //check to see if selected file is already a translated file:
                if (oDrawingNode.DrawingFile == sTranslatedFilePathIDW)
                {
                    sTranslatedFilePathIDW = ""; //we are currently opened Document, so no need to add another Document to the Inventor.Documents collection
                }

                if (oDrawingNode.DrawingFile == sTranslatedFilePathDWG)
                {
                    sTranslatedFilePathDWG = ""; //we are currently opened Document, so no need to add another Document to the Inventor.Documents collection
                }

                // Trial users are told which categories get translated before any file work
                // starts.
                if (bIsTrial)
                {
                    if (TORDARIX_Utility.Language == "Deutsch")
                    {
                        MessageBox.Show(this, "In der Demo Version werden nur Textboxen, Schriftkopf und iProperties übersetzt", "Demo Version", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this, "In the Trial version only text boxes, tileblocks and iProperties are translated", "Trial Version", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                //check is document is already opened
                foreach (Inventor.Document doc in TORDARIX_TMM_Inventor.InvApp.Documents)
                {
                    // When overwriting, an open copy is closed without saving if bCloseAfterJob is
                    // set and its file deleted, and break leaves the document loop. Without
                    // overwriting, the open copy is returned as it is.
                    if (doc.FullFileName == sTranslatedFilePathIDW)
                    {
                        oDrawing = doc as Inventor.DrawingDocument;
                        if (oDrawing != null)
                        {
                            if (OverwriteExisting)
                            {
                                TORDARIX_Utility.Log("OverwriteExisting [idw]");
                                if (bCloseAfterJob) doc.Close(false);

                                System.IO.File.Delete(sTranslatedFilePathIDW);

                                break; // create new translation document below, allow overwrite
                            }
                            else
                            {
                                TORDARIX_Utility.Log("return oOpenDrawing [idw]");
                                return false;
                                // return previously opened translation document, no overwrite allowed
                            }
                        }
                    }

                    if (doc.FullFileName == sTranslatedFilePathDWG)
                    {
                        oDrawing = doc as Inventor.DrawingDocument;
                        if (oDrawing != null)
                        {
                            if (OverwriteExisting)
                            {
                                TORDARIX_Utility.Log("OverwriteExisting [dwg]");
                                if (bCloseAfterJob) doc.Close(false);

                                System.IO.File.Delete(sTranslatedFilePathDWG);

                                break;
                                // create new translation document below, allow overwrite
                            }
                            else
                            {
                                TORDARIX_Utility.Log("return oOpenDrawing [idw]");
                                return false;
                                // return previously opened translation document, no overwrite allowed
                            }
                        }
                    }
                }


                //Translated file is not already opened, or should be overwritten        
                oDrawingNode = (DrawingNode)oNode.Tag;

                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    lblStatus.Text = "Öffne Zeichnung: " + oDrawingNode.DrawingFile;
                }
                else
                {
                    lblStatus.Text = "Opening drawing: " + oDrawingNode.DrawingFile;
                }

                // IDW and DWG follow the same steps: reuse or delete an existing copy file, open
                // the original, copy it, clear read-only, close the original if this call opened
                // it, open the copy and translate it. The extension test ignores case.
                if (oDrawingNode.DrawingFile.ToLower().EndsWith("idw"))
                {
                    TORDARIX_Utility.Log("drawing is IDW");

                    // A copy file on disk that was not open is deleted when overwriting; otherwise
                    // it is opened and returned untranslated.
                    if ((File.Exists(sTranslatedFilePathIDW)))
                    {
                        if (OverwriteExisting) File.Delete(sTranslatedFilePathIDW);
                        else
                        {
                            oDrawing = invApp.Documents.Open(sTranslatedFilePathIDW, true) as DrawingDocument;
                            return false;
                            //return previously existing translated file
                        }
                    }

                    //open original drawing
                    bool bOriginalWasOpen = invApp.Documents.OfType<Document>().Any(d => d.FullFileName == oDrawingNode.DrawingFile);
                    // The original's open state was taken just before this Open, because after a
                    // successful Open it is always among the documents; it decides below whether
                    // the original may be closed again.
                    oDrawing = invApp.Documents.Open(oDrawingNode.DrawingFile, true) as DrawingDocument;

                    // The original is copied byte for byte, or saved as a copy when it has
                    // unsaved edits, so the copy's formatted texts match the strings collected in
                    // the node. The read-only flag is then cleared, so the copy can be saved.
                    if (oDrawing.Dirty) oDrawing.SaveAs(sTranslatedFilePathIDW, true);
                    else File.Copy(oDrawing.FullFileName, sTranslatedFilePathIDW, true);
                    RemoveWriteProtection(oDrawing, sTranslatedFilePathIDW);

                    // Close(true) closes the original without saving it, unless the user already
                    // had it open. The translation edits below go to the copy and never to the source.
                    if (bCloseAfterJob && !bOriginalWasOpen)
                    {
                        oDrawing.Close(true);
                        TORDARIX_Utility.Log("bCloseAfterJob - oDrawing.Close(true);");
                    }
                    oDrawing = invApp.Documents.Open(sTranslatedFilePathIDW, true) as Inventor.DrawingDocument;

                    // Errors escaping TranslateDrawing are only logged; the method still returns
                    // true with the copy open and possibly partly translated.
                    try
                    {
                        TORDARIX_Utility.Log("before TranslateDrawing");
                        TranslateDrawing(oDrawing, oDrawingNode, ref logDrawingItem);
                        TORDARIX_Utility.Log("after TranslateDrawing");
                    }
                    catch (Exception ex)
                    {
                        TORDARIX_Utility.Log("Exception in TranslateDrawing: " + ex.ToString());
                    }

                    TORDARIX_Utility.Log("return oDrawing");
                    return true;
                }
                else if (oDrawingNode.DrawingFile.ToLower().EndsWith("dwg"))
                {
                    TORDARIX_Utility.Log("drawing is DWG");
                    if ((File.Exists(sTranslatedFilePathDWG)))
                    {
                        if (OverwriteExisting) File.Delete(sTranslatedFilePathDWG);
                        else
                        {
                            oDrawing = invApp.Documents.Open(sTranslatedFilePathDWG, true) as DrawingDocument;
                            return false; //return previously existing translated file
                        }
                    }
                    
                    bool bOriginalWasOpen = invApp.Documents.OfType<Document>().Any(d => d.FullFileName == oDrawingNode.DrawingFile);
                    oDrawing = invApp.Documents.Open(oDrawingNode.DrawingFile, true) as DrawingDocument;
                    
                    if (oDrawing.Dirty) oDrawing.SaveAs(sTranslatedFilePathDWG, true);
                    else File.Copy(oDrawing.FullFileName, sTranslatedFilePathDWG, true);
                    RemoveWriteProtection(oDrawing, sTranslatedFilePathDWG);

                    if (bCloseAfterJob && !bOriginalWasOpen)
                    {
                        oDrawing.Close(true);
                        TORDARIX_Utility.Log("bCloseAfterJob - oDrawing.Close(true);");
                    }
                    TORDARIX_Utility.Log("open translation copy of drawing [oDrawing = invApp.Documents.Open(sTranslatedFilePathDWG, true) as Inventor.DrawingDocument]");
                    //open translated drawing
                    oDrawing = invApp.Documents.Open(sTranslatedFilePathDWG, true) as DrawingDocument;

                    
                    if (bIsTrial)
                    {
                        if (TORDARIX_Utility.Language == "Deutsch")
                        {
                            MessageBox.Show(this, "In der Demo Version werden nur Textboxen, Schriftkopf und iProperties übersetzt", "Demo Version", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            MessageBox.Show(this, "In the Trial version only text boxes, tileblocks and iProperties are translated", "Trial Version", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }

                    try
                    {
                        TORDARIX_Utility.Log("before TranslateDrawing");
                        TranslateDrawing(oDrawing, oDrawingNode, ref logDrawingItem);
                        TORDARIX_Utility.Log("after TranslateDrawing");
                        
                    }
                    catch (Exception ex)
                    {
                        TORDARIX_Utility.Log("Exception in TranslateDrawing: " + ex.ToString());
                    }

                    TORDARIX_Utility.Log("return oDrawing");
                    return true;
                }
                // Reached only for a file ending in neither idw nor dwg; the status is reset and
                // true returned without making a copy.
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    lblStatus.Text = "Bereit";
                }
                else
                {
                    lblStatus.Text = "Ready";
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure shows its message in the status label and is logged, then true is
                // returned with oDrawing null, so callers still write a log for the attempt.
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    lblStatus.Text = "Unerwartete Ausnahme: " + ex.Message;
                }
                else
                {
                    lblStatus.Text = "Unexpected Exception: " + ex.Message;
                }
                
                TORDARIX_Utility.Log("GetTranslatedDrawingFromNode: " + ex.ToString());
                oDrawing = null;
                return true;
            }
            finally
            {
                invApp.SilentOperation = false;
            }
        }

        /// <summary>
        /// Builds the copy path as &lt;name&gt;_&lt;language&gt;&lt;extension&gt;, in
        /// sCustomSavePath when custom saving is enabled and that path is set, else beside the
        /// original. Example: C:\Work\Plate.idw with Deutsch and ".dwg" gives
        /// C:\Work\Plate_Deutsch.dwg. The extension argument replaces the original one, so both
        /// copy names can be built from one drawing.
        /// </summary>
        private string GetTranslatedPath(string DrawingFile, string TargetLanguage, string DrawingExtension)
        {
            if (TORDARIX_TMM_Inventor.bSaveInCustomPath && TORDARIX_TMM_Inventor.sCustomSavePath != "")
            {
                return Path.Combine(TORDARIX_TMM_Inventor.sCustomSavePath,
                                    Path.GetFileNameWithoutExtension(DrawingFile) + "_" + TargetLanguage + DrawingExtension);
            }
            else
            {
                return Path.Combine(Path.GetDirectoryName(DrawingFile),
                                    Path.GetFileNameWithoutExtension(DrawingFile) + "_" + TargetLanguage + DrawingExtension);
            }
        }

        /// <summary>
        /// Clears the read-only attribute of every document the drawing references, logging files
        /// that stay read-only or cannot be checked, so model property changes can later be saved.
        /// </summary>
        private void RemoveWriteProtectionFromReferencedFiles(DrawingDocument oDrawing)
        {
            TORDARIX_Utility.Log("Try to remove the write protection of referenced model files");

            foreach (Inventor.Document document in oDrawing.ReferencedDocuments)
            {
                try
                {
                    FileInfo info = new FileInfo(document.FullFileName);
                    if (info.IsReadOnly) info.IsReadOnly = false;
                    if (info.IsReadOnly) TORDARIX_Utility.Log("failed to remove write protection of " + document.FullFileName);
                }
                catch (Exception ex)
                {
                    TORDARIX_Utility.Log("failed to query/remove write protection of " + document.FullFileName + Environment.NewLine + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Returns the node's original drawing, reusing it when it is already open in Inventor and
        /// opening it visibly otherwise. Any error sets the status text, is logged and yields null.
        /// SilentOperation is on for the open and switched off in finally.
        /// </summary>
        private DrawingDocument GetDrawingFromNode(TreeNode oNode)
        {
            try
            {
                TORDARIX_Utility.Log("GetDrawingFromNode");
                DrawingNode oDrawingNode = (DrawingNode)oNode.Tag;
                TORDARIX_Utility.Log("oDrawing: " + ((DrawingNode)oNode.Tag).DrawingFile);
                DrawingDocument oDrawing = null;
                invApp.SilentOperation = true;

                foreach (Inventor.Document doc in TORDARIX_TMM_Inventor.InvApp.Documents)
                {
                    if (doc.FullFileName == oDrawingNode.DrawingFile)
                    {
                        oDrawing = doc as Inventor.DrawingDocument;
                        if (oDrawing != null)
                        {
                            TORDARIX_Utility.Log("return oOpenDrawing");
                            return doc as Inventor.DrawingDocument;
                        }
                    }
                }

                TORDARIX_Utility.Log("roDrawingNode = (DrawingNode)oNode.Tag;");
                oDrawingNode = (DrawingNode)oNode.Tag;

                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    lblStatus.Text = "Öffne Zeichnung: " + oDrawingNode.DrawingFile;
                }
                else
                {
                    lblStatus.Text = "Opening drawing: " + oDrawingNode.DrawingFile;
                }
                TORDARIX_Utility.Log("oDrawing = (Inventor.DrawingDocument)TORDARIX_TMM_Inventor.InvApp.Documents.Open(oDrawingNode.DrawingFile, true);");
                oDrawing = (Inventor.DrawingDocument)TORDARIX_TMM_Inventor.InvApp.Documents.Open(oDrawingNode.DrawingFile, true);

                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    lblStatus.Text = "Bereit";
                }
                else
                {
                    lblStatus.Text = "Ready";
                }
                TORDARIX_Utility.Log("return oDrawing;");
                return oDrawing;
            }
            catch (Exception ex)
            {
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    lblStatus.Text = "Unerwartete Ausnahme: " + ex.Message;
                }
                else
                {
                    lblStatus.Text = "Unexpected Exception: " + ex.Message;
                }
                TORDARIX_Utility.Log("GetDrawingFromNode: " + ex.Message);
                return null;
            }
            finally
            {
                invApp.SilentOperation = false;
            }
        }

        /// <summary>
        /// Adds every row of the given list whose translation column is empty to the database, as a
        /// new source-language string without translation. Rows showing "NOT TRANSLATED" are left
        /// out, and the caller saves the database.
        /// </summary>
        private void ExportNotTranslated(ListView CurrentList)
        {
            foreach (ListViewItem oItem in CurrentList.Items)
            {
                if (oItem.SubItems[1].Text == "")
                {
                    TranslationObject.AddNewString(oItem.Text, TORDARIX_Utility.SourceLanguage, false, "", "");
                }
            }
        }

        /// <summary>
        /// Linear, exact, case-sensitive search of first-column texts; the table branches of
        /// LoadDataBase use it to avoid listing a cell twice.
        /// </summary>
        private bool ListViewItemExists(ListView argList, string SearchText)
        {
            foreach (ListViewItem oLVI in argList.Items)
            {
                if (oLVI.Text == SearchText)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Asks GetScrollBarInfo about the list and reads state 0, where zero means visible. A zero
        /// return, which GetScrollBarInfo gives for a handle that is not a ListView, raises a
        /// Win32Exception.
        /// </summary>
        private bool IsScrollBarVisible(IntPtr handle, OBJID scrollBar)
        {
            SCROLLBARINFO sbInfo;
            sbInfo = default(SCROLLBARINFO);
            sbInfo.cbSize = Marshal.SizeOf(sbInfo);
            int bSuccess = GetScrollBarInfo(handle, scrollBar, ref sbInfo);
            if (bSuccess == 0)
                throw new System.ComponentModel.Win32Exception();
            return sbInfo.rgstate[0] == 0;
        }
        #endregion

        #region "Form Controls"

        /// <summary>
        /// In trial, folder loading is refused with a message. Otherwise a chosen folder goes into
        /// the path box, is stored as the last folder, settings are saved and the tree is rebuilt.
        /// </summary>
        private void cmdFolderDialog_Click(System.Object sender, System.EventArgs e)
        {
            if ((TORDARIX_Utility.bIsTrial))
            {
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    MessageBox.Show("Diese Funktion ist in der Demoversion nicht verfügbar.", "TORDARIX TMM Demo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("This function is not available in the TRIAL Version of the product.", "TORDARIX TMM TRIAL", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                var oFolderDialog = new FolderBrowserDialog();
                oFolderDialog.SelectedPath = TORDARIX_TMM_Inventor.LastSelectedFolder;
                if (oFolderDialog.ShowDialog() == DialogResult.OK)
                {
                    // This text change runs RefreshSearchFiles, which clears _searchFile when the
                    // folder exists, so BuildFullTree scans the folder instead of a previous
                    // single file.
                    txtDrawingPaths.Text = oFolderDialog.SelectedPath;
                    _searchFolder = oFolderDialog.SelectedPath;
                    TORDARIX_TMM_Inventor.LastSelectedFolder = _searchFolder;
                    TORDARIX_TMM_Inventor.Save();
                    BuildTree();
                }
            }
        }

        /// <summary>
        /// Remembers the selected node, shows a drawing node's file path in the status label and
        /// reloads the lists. UpdateUI and cmdShowDatabase_Click also call it directly; the sender
        /// is not used.
        /// </summary>
        private void trvBrowser_AfterSelect(object sender, TreeViewEventArgs e)
        {
            selectedNode = e.Node;

            //Node clicked can be null in case there are no drawings in the loaded folder
            if (selectedNode == null) return;

            try
            {
                var oDrawing = selectedNode.Tag as DrawingNode;
                if (oDrawing != null) lblStatus.Text = oDrawing.DrawingFile;
            }
            catch
            {
            }
            LoadDataBase();
        }

        /// <summary>
        /// Column index under the last right-click on lvwData, or -1 when the hit test found no
        /// subitem.
        /// </summary>
        private int subItemIndex = 0;

        /// <summary>
        /// On a right-click over a row, records the clicked column and shows ctxData with "add to
        /// translations" for rows with status image 2 (not available) and "find in translations"
        /// for all others. A click on empty space returns without change.
        /// </summary>
        private void ListView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                //Select the subItem whose context menu is being requested
                if (lvwData.HitTest(e.X, e.Y).Item == null)
                    return;

                subItemIndex = -1;
                try
                {
                    subItemIndex = lvwData.HitTest(e.X, e.Y).Item.SubItems.IndexOf(lvwData.HitTest(e.X, e.Y).SubItem);

                }
                catch
                {
                    subItemIndex = -1;
                }

                //Set options in the context menu
                if (lvwData.HitTest(e.X, e.Y).Item.ImageIndex == 2)
                {
                    addToTranslationsToolStripMenuItem.Visible = true;
                    findInTranslationsToolStripMenuItem.Visible = false;
                }
                else
                {
                    addToTranslationsToolStripMenuItem.Visible = false;
                    findInTranslationsToolStripMenuItem.Visible = true;
                }

                ctxData.Show(lvwData, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Splits the width between the source and target columns, subtracting 50 and a margin of
        /// 12 when the vertical bar shows or 2 otherwise. Example: width 600 gives 600/2 - 12 - 50
        /// = 238 per column with the bar and 248 without. bInit is raised around the width changes
        /// so a Resize they cause returns at once.
        /// </summary>
        private void ListView_Resize(object sender, EventArgs e)
        {

            if (bInit) return;
            var oList = (ListView)sender;
            ShowScrollBar(oList.Handle, 0, 0);

            bInit = true;
            if (IsScrollBarVisible(oList.Handle, OBJID.VSCROLL))
            {
                oList.Columns[0].Width = (oList.Width / 2) - 12 - 50;
                oList.Columns[1].Width = (oList.Width / 2) - 12 - 50;
            }
            else
            {
                oList.Columns[0].Width = (oList.Width / 2) - 2 - 50;
                oList.Columns[1].Width = (oList.Width / 2) - 2 - 50;
            }

            bInit = false;
        }

        /// <summary>
        /// Opens the translation database dialog modally, then refills both language combos from
        /// the possibly changed language list. The selection handlers are detached meanwhile, so
        /// the refill neither writes languages nor reloads. Finally the lists are reloaded for the
        /// selected node.
        /// </summary>
        private void cmdShowDatabase_Click(System.Object sender, System.EventArgs e)
        {
            frmTranslations oTrans = new frmTranslations(TranslationObject, "");
            oTrans.myParent = this; // Passing a reference to self for disabling SilentMode in case there are no languages installed.
            oTrans.ShowDialog(this);

            // Redo the language comboboxes
            try
            {
                cmbSource.SelectedIndexChanged -= cmbSource_SelectedIndexChanged;
                cmbTarget.SelectedIndexChanged -= cmbTarget_SelectedIndexChanged;
                var sourceselectedIndex = cmbSource.SelectedIndex;
                var targetselectedIndex = cmbTarget.SelectedIndex;

                cmbSource.Items.Clear();
                cmbTarget.Items.Clear();

                foreach (string sLang in TranslationObject.Languages)
                {
                    cmbSource.Items.Add(sLang);
                    cmbTarget.Items.Add(sLang);
                }

                // If both stored languages still exist they are selected again; otherwise the
                // first two languages are chosen and written to the settings directly, since the
                // detached handlers would not do it.
                if (TranslationObject.Languages.Contains(TORDARIX_Utility.SourceLanguage) && TranslationObject.Languages.Contains(TORDARIX_Utility.TargetLanguage))
                {
                    cmbSource.SelectedIndex = TranslationObject.GetLanguageIndex(TORDARIX_Utility.SourceLanguage);
                    cmbTarget.SelectedIndex = TranslationObject.GetLanguageIndex(TORDARIX_Utility.TargetLanguage);
                }
                else
                {
                    cmbSource.SelectedIndex = 0;
                    cmbTarget.SelectedIndex = 1;
                    // Write this to revoke previously selected languages.
                    TORDARIX_Utility.SourceLanguage = cmbSource.Text;
                    TORDARIX_Utility.TargetLanguage = cmbTarget.Text;
                }

                cmbSource.SelectedIndexChanged += cmbSource_SelectedIndexChanged;
                cmbTarget.SelectedIndexChanged += cmbTarget_SelectedIndexChanged;

                try
                {
                    // The selected node is passed as sender too; the handler ignores it and only
                    // reads the node from the event arguments.
                    trvBrowser_AfterSelect(trvBrowser.SelectedNode, new TreeViewEventArgs(trvBrowser.SelectedNode));
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Publishes: translates all drawings without overwriting existing copies, then passes the
        /// saved list to the plot executable.
        /// </summary>
        private void cmdPublish_Click(object sender, EventArgs e)
        {
            BatchTranslate(true, false);
        }

        /// <summary>
        /// When true, originals opened only for copying are closed without saving and open copies
        /// are closed before being overwritten; originals the user already had open stay open.
        /// </summary>
        private bool bCloseAfterJob = true;
        /// <summary>
        /// Creates translated copies of every drawing in the tree, with or without overwriting. It
        /// writes each saved copy to BatchPlot.txt, writes the batch log and opens it in the log
        /// viewer. When bPublish is set, it passes the list to PeldaRix. The plotter path is
        /// resolved in this order: the stored path, the default install path, then a file dialog.
        /// Publishing is abandoned without a usable executable.
        /// </summary>
        private void BatchTranslate(bool bPublish, bool Overwrite)
        {
            string strDefaultPeldaRixPath;

            // If we should auto publish and we're unsure of the PeldaRix executable's path
            if (bPublish)
            {
                // An empty path first tries the fixed default install location, then asks the
                // user. Cancelling frmPlot ends the batch before any file work; cancelling the
                // file dialog leaves the path empty, which the next check reports.
                if (_peldaRixExe == "")
                {
                    strDefaultPeldaRixPath = @"C:\ProgramData\TORDARIX Software Solutions\TORDARIX Plot\System\PeldaRix.exe";

                    if (File.Exists(strDefaultPeldaRixPath))
                    {
                        _peldaRixExe = strDefaultPeldaRixPath;
                    }
                    else
                    {
                        // Inform the user that PeldaRix has to be present in order to automatically publish the files
                        frmPlot oPlot = new frmPlot();
                        if (oPlot.ShowDialog(this) == DialogResult.Cancel)
                        {
                            // User has cancelled, do nothing. PeldaRix is not installed.
                            return;
                        }

                        OpenFileDialog dlg = new OpenFileDialog();

                        if (TORDARIX_Utility.Language == "Deutsch")
                        {
                            dlg.Title = "Bitte geben Sie die Position der PeldaRix.exe an";
                            dlg.Filter = "PeldaRix (PeldaRix.exe)|PeldaRix.exe";
                        }
                        else
                        {
                            dlg.Title = "Please select PeldaRix.exe";
                            dlg.Filter = "PeldaRix (PeldaRix.exe)|PeldaRix.exe";
                        }

                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            _peldaRixExe = dlg.FileName;
                        }
                    }
                }

                if (_peldaRixExe == "")
                {
                    if (TORDARIX_Utility.Language == "Deutsch")
                    {
                        MessageBox.Show("TORDARIX Plot ist nicht installiert", "PeldaRix.exe");
                    }
                    else
                    {
                        MessageBox.Show("TORDARIX Plot is not installed", "PeldaRix.exe");
                    }
                    return;
                }

                // A stored or picked path that no longer exists also ends the batch here, before
                // the plot list is written.
                if (!(File.Exists(_peldaRixExe)))
                {
                    if (TORDARIX_Utility.Language == "Deutsch")
                    {
                        MessageBox.Show("PeldaRix.exe nicht verfügbar", "PeldaRix.exe");
                    }
                    else
                    {
                        MessageBox.Show("PeldaRix.exe not available", "PeldaRix.exe");
                    }
                    return;
                }
            }

            // The plot list lives beside the licence folder: the licence file's folder path with
            // "Licencing" replaced by "BatchPlot.txt", so X\Licencing\lic.dat gives
            // X\BatchPlot.txt.
            StreamWriter myWriter = null;
            // Assign the path where the file with the drawings that need to be automatically Published will be created
            string BatchPlotFile = Path.GetDirectoryName(TORDARIX_Utility.LicencePath).Replace("Licencing", "BatchPlot.txt");

            try
            {
                // Ensure the Directory Exists
                if (!Directory.Exists(Path.GetDirectoryName(BatchPlotFile)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(BatchPlotFile));
                }

                // Creating the writer truncates a list left from an earlier run, even when the
                // method returns just below because no tree is loaded.
                myWriter = new StreamWriter(BatchPlotFile);

                if (trvBrowser.Nodes.Count == 0)
                {
                    if (TORDARIX_Utility.Language == "Deutsch")
                    {
                        MessageBox.Show("Kein Übersetzungsprojekt geöffnet!", "TORDARIX Drawing Translator");
                    }
                    else
                    {
                        MessageBox.Show("No open translation project!", "TORDARIX Drawing Translator");
                    }
                    return;
                }

                // Setting false starts the stop helper for the whole batch; LoopAllFiles and
                // TranslateDrawing return early once it has exited.
                bStop = false;

                prgLoadProgress.Maximum = trvBrowser.Nodes[0].Nodes.Count;
                prgLoadProgress.Value = 0;
                prgLoadProgress.Visible = true;

                // One batch log collects a drawing entry per tree node. It is written as XML under
                // TranslationLogs beside the assembly and opened in the log viewer, also when the
                // batch was stopped.
                TalvaVio.LogBatchItem logBatchItem = new TalvaVio.LogBatchItem(GetTimeStampString());

                LoopAllFiles(myWriter, ref logBatchItem, Overwrite);

                //Write logs
                string strFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\TranslationLogs\\" + GetTimeStampString() + ".xml";
                TalvaVio.TORDARIX_Serialization.writeXML<TalvaVio.LogBatchItem>(logBatchItem, strFileName);
                System.Diagnostics.Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "GalneTra.exe"), '"' + strFileName + '"');

                prgLoadProgress.Visible = false;

                // A stopped batch drops its ended helper and returns before publishing, and the
                // writer is closed in the finally block. Otherwise the list is closed first, so
                // the plotter reads a complete file.
                if (bStop == true) { bStop = true; return; }
                bStop = true;

                myWriter.Close();

                if (bPublish == true)
                {
                    // The plot list path is quoted so folders with spaces reach PeldaRix as one
                    // argument, followed by the "append" switch.
                    System.Diagnostics.Process.Start(new ProcessStartInfo(_peldaRixExe, '"' + BatchPlotFile + '"' + " append") { UseShellExecute = false, });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                //Catching open FileStream error
                if (myWriter != null)
                {
                    myWriter.Close();
                }
            }
        }

        /// <summary>
        /// Builds a file-name-safe stamp from the current short date and short time joined by "_",
        /// removing dots, slashes, backslashes, colons, commas and semicolons; the time 14:30
        /// becomes 1430. The format follows the current culture, and the stamp has minute
        /// resolution.
        /// </summary>
        private string GetTimeStampString()
        {
            return (DateTime.Now.ToShortDateString() + "_" + DateTime.Now.ToShortTimeString()).Replace(".", "").Replace("\\", "").Replace("/", "").Replace(":", "").Replace(",", "").Replace(";", "");
        }

        /// <summary>
        /// Helper process whose exit signals a stop request; it is static, so one helper serves
        /// every loop and form instance.
        /// </summary>
        private static Process Stopper = null;
        /// <summary>
        /// Reads true only when a helper was started and has since exited, that is after the user
        /// ended it. With no helper started, or after true has been set, which drops the reference,
        /// it reads false.
        /// </summary>
        internal static bool bStop
        {
            get
            {
                if (Stopper != null && Stopper.HasExited)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // Setting false starts the stop helper, unless one is already running. It is placed
            // 150 pixels in from the bottom-right corner of the Inventor window. Setting true
            // kills a helper that is still running and drops the reference to the helper, ended
            // or not.
            set
            {
                if (!value)
                {
                    if (Stopper == null || Stopper.HasExited)
                    {
                        // Example: an Inventor window at left 0, top 0, 1920 wide and 1080 high
                        // gives the arguments "1770 930", left first, then top.
                        int top = TORDARIX_TMM_Inventor.InvApp.Top + TORDARIX_TMM_Inventor.InvApp.Height - 150;
                        int left = TORDARIX_TMM_Inventor.InvApp.Left + TORDARIX_TMM_Inventor.InvApp.Width - 150;
                        Stopper = System.Diagnostics.Process.Start(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\TORDARIX_TMM_Stop.exe", left + " " + top);
                    }
                }
                else
                {
                    if (Stopper != null)
                    {
                        if (!Stopper.HasExited)
                        {
                            Stopper.Kill();
                        }
                        Stopper = null;
                    }
                }
            }
        }

        /// <summary>
        /// Drawing paths gathered by the last BuildFullTree run, including the ones it then
        /// skipped.
        /// </summary>
        private List<string> sDrawings = new List<String>();
        /// <summary>
        /// Translates each drawing node under the root in tree order. A resulting drawing is
        /// activated with its first sheet active, updated, saved silently, written to the plot list
        /// and closed. The return value of GetTranslatedDrawingFromNode is not used, so an existing
        /// copy that was only opened is saved, listed and closed too. Any failure marks the node
        /// with image 6 and the loop goes on.
        /// </summary>
        private void LoopAllFiles(StreamWriter myWriter, ref TalvaVio.LogBatchItem logBatchItem, bool OverwriteExisting)
        {
            TalvaVio.LogDrawingItem logDrawingItem;
            foreach (TreeNode oNode in trvBrowser.Nodes[0].Nodes)
            {
                if (bStop == true) return;
                DrawingDocument oDrawing = null;

                try
                {
                    logDrawingItem = new TalvaVio.LogDrawingItem((oNode.Tag as DrawingNode).DrawingFile);

                    GetTranslatedDrawingFromNode(oNode, OverwriteExisting, ref logDrawingItem, out oDrawing);

                    //Add item to file log
                    logBatchItem.Drawings.Add(logDrawingItem);

                    // Checked again after translating, so a copy left partly done by a stop is
                    // neither saved nor listed.
                    if (bStop == true) return;

                    if (oDrawing == null) {continue;}
                    else
                    {
                        oDrawing.Activate();
                        // Sheets are 1-based in Inventor, so this activates the first sheet before
                        // the update and save.
                        oDrawing.Sheets[1].Activate();
                        oDrawing.Update();

                        TORDARIX_TMM_Inventor.InvApp.SilentOperation = true;
                        oDrawing.Save();
                        myWriter.WriteLine(oDrawing.FullFileName);
                        oDrawing.Close(true);
                    }
                }
                catch
                {
                    oNode.ImageIndex = 6; // CorruptedError
                }
                finally
                {
                    TORDARIX_TMM_Inventor.InvApp.SilentOperation = false;
                }

                Invoke(new MethodInvoker(() => prgLoadProgress.Value += 1));
                Invoke(new MethodInvoker(() => prgLoadProgress.Invalidate()));
            }
        }

        /// <summary>
        /// Adds each selected row to the database: rows with an empty or "NOT TRANSLATED"
        /// translation as source text only, others together with the shown translation in the
        /// target language. The database is saved once, then the lists reload to show the new
        /// status.
        /// </summary>
        private void addToTranslationsToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            foreach (ListViewItem lItem in lvwData.SelectedItems)
            {
                if (lItem.SubItems[1].Text == "" || lItem.SubItems[1].Text == "NOT TRANSLATED")
                {
                    TranslationObject.AddNewString(lItem.Text, TORDARIX_Utility.SourceLanguage, false, "", "");
                }
                else
                {
                    TranslationObject.AddNewString(lItem.Text, TORDARIX_Utility.SourceLanguage, false, lItem.SubItems[1].Text, TORDARIX_Utility.TargetLanguage);
                }
            }
            TranslationObject.Save();
            LoadDataBase();
        }

        private void cmbPartsLists_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cmbRelevantColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                cmbPartsLists_SelectedIndexChanged(null, null);
            }
            catch
            {
            }
        }

        private void cmbCustomTables_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cmbRelevantColumnsCustom_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                cmbCustomTables_SelectedIndexChanged(null, null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the selected node's original drawing visibly in Inventor; open errors are ignored.
        /// The menu holding this item is shown only when the selected node carries a DrawingNode,
        /// as trvBrowser_MouseDown decides.
        /// </summary>
        private void openFileInInventorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DrawingNode oNodeTag = (DrawingNode)trvBrowser.SelectedNode.Tag;
            if (oNodeTag != null)
            {
                try
                {
                    invApp.Documents.Open(oNodeTag.DrawingFile, true);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Right-click menus follow the currently selected node rather than the node under the
        /// pointer: a drawing node gets ctxDrawingFile, the root gets ctxRoot. Activate brings the
        /// form forward first, and an exception with no selection is swallowed.
        /// </summary>
        private void trvBrowser_MouseDown(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Right))
                try
                {
                    DrawingNode oDown = trvBrowser.SelectedNode.Tag as DrawingNode;
                    if (oDown != null)
                    {
                        Activate();
                        ctxDrawingFile.Show(trvBrowser, e.X, e.Y);
                    }

                    if (trvBrowser.SelectedNode.Parent == null)
                    {
                        Activate();
                        ctxRoot.Show(trvBrowser, e.X, e.Y);
                    }
                }
                catch
                {
                }
        }

        private void txtPartsListsSettings_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The designer starts the form fully transparent. The restored location, size and splitter
        /// distance are applied first and the form is made opaque in finally, so it appears in
        /// place even when restoring fails.
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e)
        {
            try
            {
                Location = TORDARIX_TMM_Inventor.frmMainLocation;
                Size = TORDARIX_TMM_Inventor.frmMainSize;
                splitContainer1.SplitterDistance = TORDARIX_TMM_Inventor.SplitterDistance;
            }
            catch
            {
            }
            finally
            {
                Opacity = 1.0;
            }
        }

        /// <summary>
        /// Replaces a list's items with one item per string, between BeginUpdate and EndUpdate so
        /// it redraws once.
        /// </summary>
        private void SetListViewItems(TORDARIX_ListView listView, string[] p)
        {
            listView.BeginUpdate();
            listView.Items.Clear();
            foreach (string itemText in p)
            {
                listView.Items.Add(new ListViewItem(itemText));
            }
            listView.EndUpdate();
        }

        /// <summary>
        /// Stores window placement, splitter distance, plot path and the current folder and file
        /// selection, then saves the settings; the constructor and frmMain_Shown read them back
        /// next time.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            TORDARIX_TMM_Inventor.frmMainLocation = this.Location;
            TORDARIX_TMM_Inventor.frmMainSize = this.Size;
            TORDARIX_TMM_Inventor.PeldaRixExe = _peldaRixExe;
            TORDARIX_TMM_Inventor.SplitterDistance = this.splitContainer1.SplitterDistance;
            TORDARIX_TMM_Inventor.LastSelectedFile = _searchFile;
            TORDARIX_TMM_Inventor.LastSelectedFolder = _searchFolder;
            TORDARIX_TMM_Inventor.Save();
        }

        /// <summary>
        /// Joins item texts with a colon after each one, so "A" and "B" give "A:B:"; an empty list
        /// gives an empty string.
        /// </summary>
        private string WriteListItemsToString(TORDARIX_ListView listView)
        {
            string sReturningString = "";
            foreach (ListViewItem oLVI in listView.Items)
            {
                sReturningString = sReturningString + oLVI.Text + ":";
            }
            return sReturningString;
        }

        /// <summary>
        /// Copies the item texts into a new list in display order.
        /// </summary>
        private List<string> WriteListItemsToStringList(TORDARIX_ListView listView)
        {
            List<string> oReturning = new List<string>();
            for (int i = 0; i < listView.Items.Count; i++)
            {
                oReturning.Add(listView.Items[i].Text);
            }
            return oReturning;
        }

        /// <summary>
        /// Opens the translated copy without overwriting: an existing copy is shown as it is,
        /// otherwise one is created and translated, and only then is a log written and shown. The
        /// returned drawing is activated in either case.
        /// </summary>
        private void openTranslatedDrawingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TalvaVio.LogDrawingItem logDrawingItem = new TalvaVio.LogDrawingItem((trvBrowser.SelectedNode.Tag as DrawingNode).DrawingFile);
            DrawingDocument oDrawing;
            if (GetTranslatedDrawingFromNode(trvBrowser.SelectedNode, false, ref logDrawingItem, out oDrawing))
            {
                string strLogFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\TranslationLogs\\" + GetTimeStampString() + ".xml";
                TalvaVio.TORDARIX_Serialization.writeXML<TalvaVio.LogDrawingItem>(logDrawingItem, strLogFileName);
                System.Diagnostics.Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "GalneTra.exe"), '"' + strLogFileName + '"');
            }

            if ((oDrawing != null)) oDrawing.Activate();
        }

        private void cmdRefresh_Click(object sender, EventArgs e)
        {
            UpdateDrawings(null);
        }

        /// <summary>
        /// Re-reads the path box and rebuilds the tree when a folder or file is set. Otherwise it
        /// writes a hint into the path box; that text change runs RefreshSearchFiles again, which
        /// marks the box red and disables the load button because the hint is no existing path.
        /// </summary>
        private void UpdateDrawings(TreeNode treeNode)
        {
            RefreshSearchFiles();
            if (_searchFolder != "" || _searchFile != "")
            {
                try
                {
                    lvwData.Items.Clear();
                }
                catch
                {
                }
                // Every call in this class passes null, so BuildTree rebuilds the full tree.
                BuildTree(treeNode);
            }
            else
            {
                if (TORDARIX_Utility.bIsTrial)
                {
                    if (TORDARIX_Utility.Language == "Deutsch")
                    {
                        txtDrawingPaths.Text = "In der Demo Version des Programms können Sie nur einzelne Dateien einlesen!";
                    }
                    else
                    {
                        txtDrawingPaths.Text = "The Trial Version of this Program covers only single files!";
                    }
                }
                else
                {
                    if (TORDARIX_Utility.Language == "Deutsch")
                    {
                        txtDrawingPaths.Text = "Bitte zuerst den Suchordner auswählen";
                    }
                    else
                    {
                        txtDrawingPaths.Text = "Please select the search folder first";
                    }
                }
            }
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Every edit of the path box re-validates it and updates the search fields.
        /// </summary>
        private void txtSourceFolder_TextChanged(object sender, EventArgs e)
        {
            RefreshSearchFiles();
        }

        /// <summary>
        /// Classifies the path box text and sets _searchFile, _searchFolder, the text colour and
        /// whether the load button is enabled. Text with a tab is a file list, valid only when
        /// every quoted path exists; an existing file sets both the file and its folder; anything
        /// else is taken as a folder and is valid only if it exists.
        /// </summary>
        private void RefreshSearchFiles()
        {
            if ((txtDrawingPaths.Text.Contains("\t") == true))
            {
                _searchFile = "";
                string[] files = txtDrawingPaths.Text.Split(new string[] { "\t", "\"" }, StringSplitOptions.RemoveEmptyEntries);
                // A valid list keeps its raw text, quotes and tabs included, in _searchFile for
                // BuildFullTree to split again; _searchFolder is left unchanged.
                if (files.FirstOrDefault(f => !File.Exists(f)) == null)
                {
                    txtDrawingPaths.ForeColor = System.Drawing.Color.SteelBlue;
                    tspGetTranslationData.Enabled = true;
                    _searchFile = txtDrawingPaths.Text;
                }
                else
                {
                    txtDrawingPaths.ForeColor = System.Drawing.Color.Red;
                    tspGetTranslationData.Enabled = false;
                    _searchFile = "";
                }
            }
            else if ((System.IO.File.Exists(txtDrawingPaths.Text) == true))
            {
                _searchFile = txtDrawingPaths.Text;
                _searchFolder = Path.GetDirectoryName(_searchFile);
                txtDrawingPaths.ForeColor = System.Drawing.Color.SteelBlue;
                tspGetTranslationData.Enabled = true;
            }
            else
            {
                _searchFolder = txtDrawingPaths.Text;
                if (System.IO.Directory.Exists(_searchFolder))
                {
                    txtDrawingPaths.ForeColor = System.Drawing.Color.SteelBlue;
                    _searchFile = "";
                    tspGetTranslationData.Enabled = true;
                }
                else
                {
                    _searchFile = "";
                    txtDrawingPaths.ForeColor = System.Drawing.Color.Red;
                    tspGetTranslationData.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Opens the database dialog with the first selected row's text passed in, then reloads the
        /// lists to show edits made there.
        /// </summary>
        private void findInTranslationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmTranslations oTrans = new frmTranslations(TranslationObject, lvwData.SelectedItems[0].Text);
            oTrans.myParent = this; // Passing a reference to self for disabling SilentMode in case there are no languages installed.
            oTrans.ShowDialog(this);
            LoadDataBase();
        }

        /// <summary>
        /// Marks each selected text as neutral in the database, creating it first when it does not
        /// exist, then saves once and reloads, where SetItemStatusIcon shows these rows as Neutral.
        /// </summary>
        private void tspMakeNeutral_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem lItem in lvwData.SelectedItems)
            {
                if (TranslationObject.EntityExists(lItem.Text, TORDARIX_Utility.SourceLanguage) == false)
                {
                    TranslationObject.AddNewString(lItem.Text, TORDARIX_Utility.SourceLanguage, true, "", "");
                }
                TranslationObject.GetEntity(lItem.Text).SetNeutral(TranslationObject, true);
            }

            TranslationObject.Save();
            LoadDataBase();
        }

        /// <summary>
        /// For the selected drawing node, selects each category in turn so lvwData holds its texts,
        /// and adds that list's untranslated rows to the database. Setting SelectedNode raises
        /// AfterSelect, which already loads the list; the explicit call loads it again. The
        /// database is saved once at the end, and the last category stays selected.
        /// </summary>
        private void addAllUntranslatedToDatabaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (TreeNode oNode in trvBrowser.SelectedNode.Nodes)
            {
                selectedNode = oNode;
                trvBrowser.SelectedNode = oNode;
                trvBrowser.Select();
                LoadDataBase();
                ExportNotTranslated(lvwData);
            }
            selectedNode = trvBrowser.SelectedNode;
            TranslationObject.Save();
            LoadDataBase();
        }

        /// <summary>
        /// Same as the drawing menu item, but over every category of every drawing under the root.
        /// </summary>
        private void addAllUntranslatedToDatabaseToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            foreach (TreeNode oNode in trvBrowser.Nodes[0].Nodes)
            {
                foreach (TreeNode oNode1 in oNode.Nodes)
                {
                    selectedNode = oNode1;
                    trvBrowser.SelectedNode = oNode1;
                    trvBrowser.Select();
                    LoadDataBase();
                    ExportNotTranslated(lvwData);
                }
            }
            selectedNode = trvBrowser.SelectedNode;
            TranslationObject.Save();
            LoadDataBase();
        }

        /// <summary>
        /// Like openTranslatedDrawing, but any existing copy, open or on disk, is deleted and a
        /// fresh translated copy is made.
        /// </summary>
        private void createNewTranslatedDrawingoverwriteExistingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TORDARIX_Utility.Log("createNewTranslatedDrawingoverwriteExisting");
            TORDARIX_Utility.Log("before GetTranslatedDrawingFromNode");
            TalvaVio.LogDrawingItem logDrawingItem = new TalvaVio.LogDrawingItem((trvBrowser.SelectedNode.Tag as DrawingNode).DrawingFile);
            DrawingDocument oDrawing;
            if (GetTranslatedDrawingFromNode(trvBrowser.SelectedNode, true, ref logDrawingItem, out oDrawing))
            {
                TORDARIX_Utility.Log("after GetTranslatedDrawingFromNode: (oDrawing==null) :" + (oDrawing == null).ToString());

                string strLogFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\TranslationLogs\\" + GetTimeStampString() + ".xml";
                TalvaVio.TORDARIX_Serialization.writeXML<TalvaVio.LogDrawingItem>(logDrawingItem, strLogFileName);
                System.Diagnostics.Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "GalneTra.exe"), '"' + strLogFileName + '"');
            }

            if ((oDrawing != null)) oDrawing.Activate();
        }

        private void Translations_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Files from the last file dialog; once set, they take precedence in BuildFullTree over
        /// the path box.
        /// </summary>
        private string[] sFileNames = null;
        /// <summary>
        /// Lets the user pick drawings, only one in trial, warns about DWG files that are not
        /// Inventor DWGs (BuildFullTree later skips them), writes the picks into the path box and
        /// rebuilds the tree. Several files are written as quoted paths each followed by a tab, the
        /// format RefreshSearchFiles and BuildFullTree split on, e.g.
        /// "a.idw"&lt;tab&gt;"b.idw"&lt;tab&gt;.
        /// </summary>
        private void cmdFileDialog_Click(object sender, EventArgs e)
        {
            OpenFileDialog oOpenDialog = new OpenFileDialog();

            if (TORDARIX_Utility.Language == "Deutsch")
            {
                oOpenDialog.Title = "Bitte wählen Sie die Zeichnung(en) zum Übersetzen aus";
                oOpenDialog.Filter = "Inventor Zeichnungen (*.idw;*.dwg)|*.idw;*.dwg|Inventor IDW (*.idw)|*.idw|Inventor DWG (*.dwg)|*.dwg";
            }
            else
            {
                oOpenDialog.Title = "Please select the drawing(s) for translation";
                oOpenDialog.Filter = "Inventor Drawings (*.idw;*.dwg)|*.idw;*.dwg|Inventor IDW (*.idw)|*.idw|Inventor DWG (*.dwg)|*.dwg";
            }

            oOpenDialog.InitialDirectory = TORDARIX_TMM_Inventor.LastSelectedFolder;
            oOpenDialog.Multiselect = (!TORDARIX_Utility.bIsTrial);

            if (oOpenDialog.ShowDialog() == DialogResult.OK)
            {
                sFileNames = oOpenDialog.FileNames;

                if (sFileNames.FirstOrDefault(fn => System.IO.Path.GetExtension(fn).ToLower().Equals(".dwg") && !(TORDARIX_TMM_Inventor.InvApp.FileManager.IsInventorDWG(fn))) != null)
                {
                    if (TORDARIX_Utility.Language == "Deutsch")
                    {
                        System.Windows.Forms.MessageBox.Show("Eine oder mehrere der ausgewählten DWG Dateien sind keine Inventor DWG! TORDARIX TMM kann nur Inventor Zeichnungen verarbeiten.", "TORDARIX TMM", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("At least one of the selected DWG files is not an Inventor DWG file! TORDARIX TMM can only handle Inventor drawings.", "TORDARIX TMM", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                if (sFileNames.Length > 1)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (var fn in sFileNames)
                    {
                        sb.Append("\"");
                        sb.Append(fn);
                        sb.Append("\"");
                        sb.Append("\t");
                    }
                    txtDrawingPaths.Text = sb.ToString();
                }
                else
                {
                    txtDrawingPaths.Text = sFileNames[0];
                }

                BuildTree();
            }
        }

        /// <summary>
        /// Opens the database dialog with the first selected row's text, or with an empty string
        /// when nothing is selected; the lists are not reloaded afterwards.
        /// </summary>
        private void lvwData_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            frmTranslations oTrans = null;
            if ((lvwData.SelectedItems.Count >= 1))
            {
                oTrans = new frmTranslations(TranslationObject, lvwData.SelectedItems[0].Text);
            }
            else
            {
                oTrans = new frmTranslations(TranslationObject, "");
            }

            oTrans.myParent = this; // Passing a reference to self for disabling SilentMode in case there are no languages installed.
            oTrans.ShowDialog();
        }

        private void lvwPartsListsSettings_DragDrop(object sender, DragEventArgs e)
        {
        }

        private void lvwPropertiesSettings_DragDrop(object sender, DragEventArgs e)
        {
        }

        private void lvwPartsListsSettings_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void lvwPropertiesSettings_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// The language is stored before the bInit check, so the settings follow the combo even
        /// during a refill; only the reload is suppressed.
        /// </summary>
        private void cmbSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            TORDARIX_Utility.SourceLanguage = cmbSource.Text;
            if (bInit) return;
            LoadDataBase();
        }

        private void cmbTarget_SelectedIndexChanged(object sender, EventArgs e)
        {
            TORDARIX_Utility.TargetLanguage = cmbTarget.Text;

            if (bInit) return;
            LoadDataBase();
        }

        private void deleteSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the settings dialog without blocking this form.
        /// </summary>
        private void tspSettings_Click(object sender, EventArgs e)
        {
            frmTranlsationSettings oTrans = new frmTranlsationSettings();
            oTrans.Show(this);
        }

        /// <summary>
        /// After the languages dialog closes, both combos are refilled with bInit set, so restoring
        /// a language that still exists only writes it to the settings. When a stored language is
        /// gone, bInit is cleared before index 0 is chosen, so the handler stores the new language
        /// and reloads the lists.
        /// </summary>
        private void tspLanguages_Click(object sender, EventArgs e)
        {
            frmLanguages oTrans = new frmLanguages(TranslationObject);
            oTrans.ShowDialog();
            try
            {
                int sourceselectedIndex = cmbSource.SelectedIndex;
                int targetselectedIndex = cmbTarget.SelectedIndex;
                bInit = true;

                cmbSource.Items.Clear();
                cmbTarget.Items.Clear();

                foreach (string sLang in TranslationObject.Languages)
                {
                    cmbSource.Items.Add(sLang);
                    cmbTarget.Items.Add(sLang);
                }

                sourceselectedIndex = TranslationObject.GetLanguageIndex(TORDARIX_Utility.SourceLanguage);
                targetselectedIndex = TranslationObject.GetLanguageIndex(TORDARIX_Utility.TargetLanguage);

                if(sourceselectedIndex != -1)
                {
                    cmbSource.SelectedIndex = TranslationObject.GetLanguageIndex(TORDARIX_Utility.SourceLanguage);
                }
                else
                {
                    bInit = false;
                    cmbSource.SelectedIndex = 0;
                }

                if (targetselectedIndex != -1)
                {
                    cmbTarget.SelectedIndex = TranslationObject.GetLanguageIndex(TORDARIX_Utility.TargetLanguage);
                }
                else
                {
                    bInit = false;
                    cmbTarget.SelectedIndex = 0;
                }

                bInit = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ctrl+A selects every property row; A with any other modifier combination does nothing.
        /// </summary>
        private void lvwProperties_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A)
            {
                if (e.Modifiers == Keys.Control)
                {
                    foreach (ListViewItem oLVI in lvwProperties.Items)
                    {
                        oLVI.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Translates the node's original drawing in place, without making a copy: the drawing is
        /// fetched or opened, made writable, activated and translated, then the log is written and
        /// shown. RemoveWriteProtection runs before the null check; with a null drawing it fails
        /// inside its own try and only logs.
        /// </summary>
        private void translateActiveDrawingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TORDARIX_Utility.Log("translateActiveDrawing");

            TORDARIX_Utility.Log("before GetDrawingFromNode");
            var oDrawing = GetDrawingFromNode(trvBrowser.SelectedNode);
            TORDARIX_Utility.Log("after GetDrawingFromNode: (oDrawing == null) :" + (oDrawing == null).ToString());

            RemoveWriteProtection(oDrawing);

            if ((oDrawing == null))
                return;
            oDrawing.Activate();

            DrawingNode oDrawingNode = trvBrowser.SelectedNode.Tag as DrawingNode;
            TalvaVio.LogDrawingItem logDrawingItem = new TalvaVio.LogDrawingItem(oDrawingNode.DrawingFile);
            if (bIsTrial)
            {
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    MessageBox.Show(this, "In der Demo Version werden nur Textboxen, Schriftkopf und iProperties übersetzt", "Demo Version", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(this, "In the Trial version only text boxes, tileblocks and iProperties are translated", "Trial Version", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            TORDARIX_Utility.Log("before TranslateDrawing (translateActiveDrawing)");

            TranslateDrawing(oDrawing, oDrawingNode, ref logDrawingItem);

            TORDARIX_Utility.Log("after TranslateDrawing (translateActiveDrawing)");

            string strLogFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\TranslationLogs\\" + GetTimeStampString() + ".xml";
            TalvaVio.TORDARIX_Serialization.writeXML<TalvaVio.LogDrawingItem>(logDrawingItem, strLogFileName);
            System.Diagnostics.Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "GalneTra.exe"), '"' + strLogFileName + '"');
        }

        /// <summary>
        /// Clears read-only on the drawing file, or on sDrawingPath when given, so the copy or
        /// original can be saved. Referenced models are cleared too when model iProperty
        /// translation is on and its property table has rows, because that step writes into the
        /// models. Errors are only logged.
        /// </summary>
        private void RemoveWriteProtection(DrawingDocument oDrawing, string sDrawingPath = "")
        {
            try
            {
                TORDARIX_Utility.Log("Check/Remove write protection (translateActiveDrawing)");
                FileInfo info = new FileInfo(sDrawingPath == "" ? oDrawing.FullFileName : sDrawingPath);
                if (info.IsReadOnly) info.IsReadOnly = false;
                if (TORDARIX_TMM_Inventor.TranslateModeliProperties && TORDARIX_TMM_Inventor.ModeliPropertyDefinition.PropertyTable != null && TORDARIX_TMM_Inventor.ModeliPropertyDefinition.PropertyTable.Count > 0)
                {
                    RemoveWriteProtectionFromReferencedFiles(oDrawing);
                }
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.Log("Check/Remove write protection (translateActiveDrawing) failed: " + ex.ToString());
            }
        }

        /// <summary>
        /// Instance view of the global trial flag, read by the translation code to skip categories.
        /// </summary>
        public bool bIsTrial
        {
            get { return TORDARIX_Utility.bIsTrial; }
        }

        /// <summary>
        /// Opens a fixed web address through the shell.
        /// </summary>
        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"http:\\www.vendor.example");
        }

        // Translate everything at once.
        private void translateAllDocumentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var overwrite = "";
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                overwrite = "Bereits vorhandene übersetzte Dateien überschreiben? (Bei 'Nein' werden nur Zeichnungen übersetzt für die es noch keine übersetzte Kopie gibt)";
            }
            else
            {
                overwrite = "Overwrite existing translated files? (select 'no' to translate only the files that don't have a translated copy yet)";
            }
            // Yes overwrites all copies, No leaves existing copies untranslated and translates
            // only drawings without one, Cancel aborts; nothing is published in any case.
            var answer = MessageBox.Show(overwrite, "CalteNix", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Cancel)
            {
                return;
            }
            BatchTranslate(false, answer == DialogResult.Yes);
        }

        /// <summary>
        /// Return in the path box reloads the tree from the typed path.
        /// </summary>
        private void txtDrawingPaths_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Return))
            {
                UpdateDrawings(null);
            }
        }

        private void txtNewText_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Return))
            {
            }
        }
        #endregion

        /// <summary>
        /// Disposes the designer components container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region "Designer"

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtDrawingPaths;
        private System.Windows.Forms.TreeView trvBrowser;
        private System.Windows.Forms.Button cmdFolderDialog;
        private System.Windows.Forms.Button cmdShowDatabase;
        private System.Windows.Forms.ContextMenuStrip ctxData;
        private System.Windows.Forms.ToolStripMenuItem addToTranslationsToolStripMenuItem;
        private System.Windows.Forms.ImageList imlStatus;
        private System.Windows.Forms.ImageList imlDrawing;
        private System.Windows.Forms.Button cmdPublish;
        private System.Windows.Forms.ContextMenuStrip ctxDrawingFile;
        private System.Windows.Forms.ToolStripMenuItem openFileInInventorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openTranslatedDrawingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem findInTranslationsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tspMakeNeutral;
        private System.Windows.Forms.ToolStripMenuItem addAllUntranslatedToDatabaseToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.PictureBox picPreview;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ContextMenuStrip ctxRoot;
        private System.Windows.Forms.ToolStripMenuItem tspAddAllUntranslatedToDatabase;
        private System.Windows.Forms.ToolStripMenuItem createNewTranslatedDrawingoverwriteExistingToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ColumnHeader chdDocProps;
        private System.Windows.Forms.ColumnHeader clmName;
        private System.Windows.Forms.ColumnHeader clmValue;
        private System.Windows.Forms.ColumnHeader clmDisplayName;
        private System.Windows.Forms.GroupBox grpPropertiesSettings;
        private System.Windows.Forms.ContextMenuStrip ctxDeleteListViewItems;
        private System.Windows.Forms.ToolStripMenuItem deleteSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStrip tspMain;
        private System.Windows.Forms.ToolStripLabel labSource;
        private System.Windows.Forms.ToolStripComboBox cmbSource;
        private System.Windows.Forms.ToolStripLabel labTarget;
        private System.Windows.Forms.ToolStripComboBox cmbTarget;
        private System.Windows.Forms.ToolStripButton tspGetTranslationData;
        private System.Windows.Forms.ToolStripButton tspTranslationsDatabase;
        private System.Windows.Forms.ToolStripButton tspPublishProject;
        private System.Windows.Forms.ToolStripButton tspSettings;
        private System.Windows.Forms.ToolStripButton tspClose;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tspLanguages;
        private System.Windows.Forms.Button cmdFileDialog;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ToolStripMenuItem translateActiveDrawingToolStripMenuItem;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.LinkLabel lblLink;
        /// <summary>
        /// Internal, so it is reachable from anywhere in the assembly, unlike most other controls
        /// of this form.
        /// </summary>
        internal TORDARIX_ListView lvwData;
        internal TORDARIX_ListView lvwProperties;
        private TORDARIX_SmoothProgressBar prgLoadProgress;
        private System.Windows.Forms.ToolStripMenuItem tspTranslateAllDocuments;
        private System.Windows.Forms.Label lblTrial;

        /// <summary>
        /// Builds and wires the controls. Texts, sizes and positions come from the form's
        /// resources; lvwData shows status images from imlStatus (0 Translated, 1 NotTranslated, 2
        /// NotAvailable), and the form starts at Opacity 0, which frmMain_Shown lifts. Both
        /// language combos are drop-down lists, so their text is a listed language or empty. The
        /// load button runs cmdRefresh_Click, and the root menu runs the add-all and translate-all
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.picPreview = new System.Windows.Forms.PictureBox();
            this.trvBrowser = new System.Windows.Forms.TreeView();
            this.imlDrawing = new System.Windows.Forms.ImageList(this.components);
            this.lvwData = new TORDARIX_ListView();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.ctxData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToTranslationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findInTranslationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tspMakeNeutral = new System.Windows.Forms.ToolStripMenuItem();
            this.imlStatus = new System.Windows.Forms.ImageList(this.components);
            this.lvwProperties = new TORDARIX_ListView();
            this.clmName = new System.Windows.Forms.ColumnHeader();
            this.clmDisplayName = new System.Windows.Forms.ColumnHeader();
            this.clmValue = new System.Windows.Forms.ColumnHeader();
            this.txtDrawingPaths = new System.Windows.Forms.TextBox();
            this.ctxDrawingFile = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openFileInInventorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openTranslatedDrawingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createNewTranslatedDrawingoverwriteExistingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addAllUntranslatedToDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.translateActiveDrawingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxRoot = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tspAddAllUntranslatedToDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.tspTranslateAllDocuments = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpPropertiesSettings = new System.Windows.Forms.GroupBox();
            this.ctxDeleteListViewItems = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tspMain = new System.Windows.Forms.ToolStrip();
            this.labSource = new System.Windows.Forms.ToolStripLabel();
            this.cmbSource = new System.Windows.Forms.ToolStripComboBox();
            this.labTarget = new System.Windows.Forms.ToolStripLabel();
            this.cmbTarget = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tspLanguages = new System.Windows.Forms.ToolStripButton();
            this.tspGetTranslationData = new System.Windows.Forms.ToolStripButton();
            this.tspTranslationsDatabase = new System.Windows.Forms.ToolStripButton();
            this.tspPublishProject = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tspSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tspClose = new System.Windows.Forms.ToolStripButton();
            this.chdDocProps = new System.Windows.Forms.ColumnHeader();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblLink = new System.Windows.Forms.LinkLabel();
            this.lblTrial = new System.Windows.Forms.Label();
            this.cmdFolderDialog = new System.Windows.Forms.Button();
            this.cmdPublish = new System.Windows.Forms.Button();
            this.cmdShowDatabase = new System.Windows.Forms.Button();
            this.cmdFileDialog = new System.Windows.Forms.Button();
            this.prgLoadProgress = new TORDARIX_SmoothProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).BeginInit();
            this.ctxData.SuspendLayout();
            this.ctxDrawingFile.SuspendLayout();
            this.ctxRoot.SuspendLayout();
            this.ctxDeleteListViewItems.SuspendLayout();
            this.tspMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.picPreview);
            this.splitContainer1.Panel1.Controls.Add(this.trvBrowser);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lvwData);
            this.splitContainer1.Panel2.Controls.Add(this.lvwProperties);
            // 
            // picPreview
            // 
            resources.ApplyResources(this.picPreview, "picPreview");
            this.picPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picPreview.Image = Properties.Resources.exec;
            this.picPreview.Name = "picPreview";
            this.picPreview.TabStop = false;
            // 
            // trvBrowser
            // 
            resources.ApplyResources(this.trvBrowser, "trvBrowser");
            this.trvBrowser.ForeColor = System.Drawing.Color.FromArgb(44, 108, 152);
            this.trvBrowser.HideSelection = false;
            this.trvBrowser.ImageList = this.imlDrawing;
            this.trvBrowser.Name = "trvBrowser";
            this.trvBrowser.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvBrowser_AfterSelect);
            this.trvBrowser.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trvBrowser_MouseDown);
            // 
            // imlDrawing
            // 
            this.imlDrawing.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlDrawing.ImageStream")));
            this.imlDrawing.TransparentColor = System.Drawing.Color.Transparent;
            this.imlDrawing.Images.SetKeyName(0, "fileopen.png");
            this.imlDrawing.Images.SetKeyName(1, "Drawing.png");
            this.imlDrawing.Images.SetKeyName(2, "Notes.png");
            this.imlDrawing.Images.SetKeyName(3, "SketchedSymbols.png");
            this.imlDrawing.Images.SetKeyName(4, "PartsLists.png");
            this.imlDrawing.Images.SetKeyName(5, "TitleBlocks.png");
            this.imlDrawing.Images.SetKeyName(6, "NotTranslated.png");
            this.imlDrawing.Images.SetKeyName(7, "DWG.png");
            this.imlDrawing.Images.SetKeyName(8, "CustomTable.png");
            this.imlDrawing.Images.SetKeyName(9, "Translated.png");
            this.imlDrawing.Images.SetKeyName(10, "iProperties.png");
            this.imlDrawing.Images.SetKeyName(11, "surfacetexture_icon.png");
            this.imlDrawing.Images.SetKeyName(12, "dimension_16x16.png");
            // 
            // lvwData
            // 
            this.lvwData.AllowColumnSorting = true;
            this.lvwData.AllowReorder = true;
            this.lvwData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader9,
            this.columnHeader10,
            this.columnHeader1});
            this.lvwData.ContextMenuStrip = this.ctxData;
            resources.ApplyResources(this.lvwData, "lvwData");
            this.lvwData.FullRowSelect = true;
            this.lvwData.LineColor = System.Drawing.Color.Orange;
            this.lvwData.Name = "lvwData";
            this.lvwData.SmallImageList = this.imlStatus;
            this.lvwData.UseCompatibleStateImageBehavior = false;
            this.lvwData.View = System.Windows.Forms.View.Details;
            this.lvwData.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvwData_MouseDoubleClick);
            this.lvwData.Resize += new System.EventHandler(this.ListView_Resize);
            // 
            // columnHeader9
            // 
            resources.ApplyResources(this.columnHeader9, "columnHeader9");
            // 
            // columnHeader10
            // 
            resources.ApplyResources(this.columnHeader10, "columnHeader10");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // ctxData
            // 
            resources.ApplyResources(this.ctxData, "ctxData");
            this.ctxData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToTranslationsToolStripMenuItem,
            this.findInTranslationsToolStripMenuItem,
            this.tspMakeNeutral});
            this.ctxData.Name = "ctxData";
            // 
            // addToTranslationsToolStripMenuItem
            // 
            this.addToTranslationsToolStripMenuItem.Name = "addToTranslationsToolStripMenuItem";
            resources.ApplyResources(this.addToTranslationsToolStripMenuItem, "addToTranslationsToolStripMenuItem");
            this.addToTranslationsToolStripMenuItem.Click += new System.EventHandler(this.addToTranslationsToolStripMenuItem_Click);
            // 
            // findInTranslationsToolStripMenuItem
            // 
            this.findInTranslationsToolStripMenuItem.Name = "findInTranslationsToolStripMenuItem";
            resources.ApplyResources(this.findInTranslationsToolStripMenuItem, "findInTranslationsToolStripMenuItem");
            this.findInTranslationsToolStripMenuItem.Click += new System.EventHandler(this.findInTranslationsToolStripMenuItem_Click);
            // 
            // tspMakeNeutral
            // 
            this.tspMakeNeutral.Name = "tspMakeNeutral";
            resources.ApplyResources(this.tspMakeNeutral, "tspMakeNeutral");
            this.tspMakeNeutral.Click += new System.EventHandler(this.tspMakeNeutral_Click);
            // 
            // imlStatus
            // 
            this.imlStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlStatus.ImageStream")));
            this.imlStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imlStatus.Images.SetKeyName(0, "Translated.png");
            this.imlStatus.Images.SetKeyName(1, "NotTranslated.png");
            this.imlStatus.Images.SetKeyName(2, "NotAvailable.png");
            // 
            // lvwProperties
            // 
            this.lvwProperties.AllowColumnSorting = true;
            this.lvwProperties.AllowReorder = true;
            this.lvwProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmName,
            this.clmDisplayName,
            this.clmValue});
            resources.ApplyResources(this.lvwProperties, "lvwProperties");
            this.lvwProperties.FullRowSelect = true;
            this.lvwProperties.LineColor = System.Drawing.Color.Orange;
            this.lvwProperties.Name = "lvwProperties";
            this.lvwProperties.SmallImageList = this.imlStatus;
            this.lvwProperties.UseCompatibleStateImageBehavior = false;
            this.lvwProperties.View = System.Windows.Forms.View.Details;
            this.lvwProperties.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvwProperties_KeyDown);
            // 
            // clmName
            // 
            resources.ApplyResources(this.clmName, "clmName");
            // 
            // clmDisplayName
            // 
            resources.ApplyResources(this.clmDisplayName, "clmDisplayName");
            // 
            // clmValue
            // 
            resources.ApplyResources(this.clmValue, "clmValue");
            // 
            // txtDrawingPaths
            // 
            resources.ApplyResources(this.txtDrawingPaths, "txtDrawingPaths");
            this.txtDrawingPaths.ForeColor = System.Drawing.Color.SteelBlue;
            this.txtDrawingPaths.Name = "txtDrawingPaths";
            this.txtDrawingPaths.TextChanged += new System.EventHandler(this.txtSourceFolder_TextChanged);
            this.txtDrawingPaths.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDrawingPaths_KeyDown);
            // 
            // ctxDrawingFile
            // 
            resources.ApplyResources(this.ctxDrawingFile, "ctxDrawingFile");
            this.ctxDrawingFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openFileInInventorToolStripMenuItem,
            this.openTranslatedDrawingToolStripMenuItem,
            this.createNewTranslatedDrawingoverwriteExistingToolStripMenuItem,
            this.addAllUntranslatedToDatabaseToolStripMenuItem,
            this.translateActiveDrawingToolStripMenuItem});
            this.ctxDrawingFile.Name = "ctxDrawingFile";
            // 
            // openFileInInventorToolStripMenuItem
            // 
            this.openFileInInventorToolStripMenuItem.Name = "openFileInInventorToolStripMenuItem";
            resources.ApplyResources(this.openFileInInventorToolStripMenuItem, "openFileInInventorToolStripMenuItem");
            this.openFileInInventorToolStripMenuItem.Click += new System.EventHandler(this.openFileInInventorToolStripMenuItem_Click);
            // 
            // openTranslatedDrawingToolStripMenuItem
            // 
            this.openTranslatedDrawingToolStripMenuItem.Name = "openTranslatedDrawingToolStripMenuItem";
            resources.ApplyResources(this.openTranslatedDrawingToolStripMenuItem, "openTranslatedDrawingToolStripMenuItem");
            this.openTranslatedDrawingToolStripMenuItem.Click += new System.EventHandler(this.openTranslatedDrawingToolStripMenuItem_Click);
            // 
            // createNewTranslatedDrawingoverwriteExistingToolStripMenuItem
            // 
            this.createNewTranslatedDrawingoverwriteExistingToolStripMenuItem.Name = "createNewTranslatedDrawingoverwriteExistingToolStripMenuItem";
            resources.ApplyResources(this.createNewTranslatedDrawingoverwriteExistingToolStripMenuItem, "createNewTranslatedDrawingoverwriteExistingToolStripMenuItem");
            this.createNewTranslatedDrawingoverwriteExistingToolStripMenuItem.Click += new System.EventHandler(this.createNewTranslatedDrawingoverwriteExistingToolStripMenuItem_Click);
            // 
            // addAllUntranslatedToDatabaseToolStripMenuItem
            // 
            this.addAllUntranslatedToDatabaseToolStripMenuItem.Name = "addAllUntranslatedToDatabaseToolStripMenuItem";
            resources.ApplyResources(this.addAllUntranslatedToDatabaseToolStripMenuItem, "addAllUntranslatedToDatabaseToolStripMenuItem");
            this.addAllUntranslatedToDatabaseToolStripMenuItem.Click += new System.EventHandler(this.addAllUntranslatedToDatabaseToolStripMenuItem_Click);
            // 
            // translateActiveDrawingToolStripMenuItem
            // 
            this.translateActiveDrawingToolStripMenuItem.Name = "translateActiveDrawingToolStripMenuItem";
            resources.ApplyResources(this.translateActiveDrawingToolStripMenuItem, "translateActiveDrawingToolStripMenuItem");
            this.translateActiveDrawingToolStripMenuItem.Click += new System.EventHandler(this.translateActiveDrawingToolStripMenuItem_Click);
            // 
            // ctxRoot
            // 
            resources.ApplyResources(this.ctxRoot, "ctxRoot");
            this.ctxRoot.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tspAddAllUntranslatedToDatabase,
            this.tspTranslateAllDocuments});
            this.ctxRoot.Name = "ctxRoot";
            // 
            // tspAddAllUntranslatedToDatabase
            // 
            this.tspAddAllUntranslatedToDatabase.Name = "tspAddAllUntranslatedToDatabase";
            resources.ApplyResources(this.tspAddAllUntranslatedToDatabase, "tspAddAllUntranslatedToDatabase");
            this.tspAddAllUntranslatedToDatabase.Click += new System.EventHandler(this.addAllUntranslatedToDatabaseToolStripMenuItem1_Click);
            // 
            // tspTranslateAllDocuments
            // 
            this.tspTranslateAllDocuments.Name = "tspTranslateAllDocuments";
            resources.ApplyResources(this.tspTranslateAllDocuments, "tspTranslateAllDocuments");
            this.tspTranslateAllDocuments.Click += new System.EventHandler(this.translateAllDocumentsToolStripMenuItem_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 200;
            this.toolTip1.ReshowDelay = 100;
            // 
            // grpPropertiesSettings
            // 
            resources.ApplyResources(this.grpPropertiesSettings, "grpPropertiesSettings");
            this.grpPropertiesSettings.Name = "grpPropertiesSettings";
            this.grpPropertiesSettings.TabStop = false;
            // 
            // ctxDeleteListViewItems
            // 
            resources.ApplyResources(this.ctxDeleteListViewItems, "ctxDeleteListViewItems");
            this.ctxDeleteListViewItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteSelectedToolStripMenuItem});
            this.ctxDeleteListViewItems.Name = "ctxDeleteListViewItems";
            // 
            // deleteSelectedToolStripMenuItem
            // 
            this.deleteSelectedToolStripMenuItem.Name = "deleteSelectedToolStripMenuItem";
            resources.ApplyResources(this.deleteSelectedToolStripMenuItem, "deleteSelectedToolStripMenuItem");
            this.deleteSelectedToolStripMenuItem.Click += new System.EventHandler(this.deleteSelectedToolStripMenuItem_Click);
            // 
            // tspMain
            // 
            resources.ApplyResources(this.tspMain, "tspMain");
            this.tspMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labSource,
            this.cmbSource,
            this.labTarget,
            this.cmbTarget,
            this.toolStripSeparator1,
            this.tspLanguages,
            this.tspGetTranslationData,
            this.tspTranslationsDatabase,
            this.tspPublishProject,
            this.toolStripSeparator2,
            this.tspSettings,
            this.toolStripSeparator3,
            this.tspClose});
            this.tspMain.Name = "tspMain";
            // 
            // labSource
            // 
            this.labSource.Name = "labSource";
            resources.ApplyResources(this.labSource, "labSource");
            // 
            // cmbSource
            // 
            this.cmbSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbSource, "cmbSource");
            this.cmbSource.Name = "cmbSource";
            this.cmbSource.SelectedIndexChanged += new System.EventHandler(this.cmbSource_SelectedIndexChanged);
            // 
            // labTarget
            // 
            this.labTarget.Name = "labTarget";
            resources.ApplyResources(this.labTarget, "labTarget");
            // 
            // cmbTarget
            // 
            this.cmbTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbTarget, "cmbTarget");
            this.cmbTarget.Name = "cmbTarget";
            this.cmbTarget.SelectedIndexChanged += new System.EventHandler(this.cmbTarget_SelectedIndexChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tspLanguages
            // 
            resources.ApplyResources(this.tspLanguages, "tspLanguages");
            this.tspLanguages.Name = "tspLanguages";
            this.tspLanguages.Click += new System.EventHandler(this.tspLanguages_Click);
            // 
            // tspGetTranslationData
            // 
            resources.ApplyResources(this.tspGetTranslationData, "tspGetTranslationData");
            this.tspGetTranslationData.Name = "tspGetTranslationData";
            this.tspGetTranslationData.Click += new System.EventHandler(this.cmdRefresh_Click);
            // 
            // tspTranslationsDatabase
            // 
            resources.ApplyResources(this.tspTranslationsDatabase, "tspTranslationsDatabase");
            this.tspTranslationsDatabase.Name = "tspTranslationsDatabase";
            this.tspTranslationsDatabase.Click += new System.EventHandler(this.cmdShowDatabase_Click);
            // 
            // tspPublishProject
            // 
            resources.ApplyResources(this.tspPublishProject, "tspPublishProject");
            this.tspPublishProject.Name = "tspPublishProject";
            this.tspPublishProject.Click += new System.EventHandler(this.cmdPublish_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tspSettings
            // 
            resources.ApplyResources(this.tspSettings, "tspSettings");
            this.tspSettings.Name = "tspSettings";
            this.tspSettings.Click += new System.EventHandler(this.tspSettings_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // tspClose
            // 
            resources.ApplyResources(this.tspClose, "tspClose");
            this.tspClose.Name = "tspClose";
            this.tspClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // chdDocProps
            // 
            resources.ApplyResources(this.chdDocProps, "chdDocProps");
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.ForeColor = System.Drawing.Color.Black;
            this.lblStatus.Name = "lblStatus";
            // 
            // lblLink
            // 
            resources.ApplyResources(this.lblLink, "lblLink");
            this.lblLink.Name = "lblLink";
            this.lblLink.TabStop = true;
            this.lblLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
            // 
            // lblTrial
            // 
            resources.ApplyResources(this.lblTrial, "lblTrial");
            this.lblTrial.ForeColor = System.Drawing.Color.Red;
            this.lblTrial.Name = "lblTrial";
            // 
            // cmdFolderDialog
            // 
            resources.ApplyResources(this.cmdFolderDialog, "cmdFolderDialog");
            this.cmdFolderDialog.Image = Properties.Resources.fileopen;
            this.cmdFolderDialog.Name = "cmdFolderDialog";
            this.cmdFolderDialog.UseVisualStyleBackColor = true;
            this.cmdFolderDialog.Click += new System.EventHandler(this.cmdFolderDialog_Click);
            // 
            // cmdPublish
            // 
            resources.ApplyResources(this.cmdPublish, "cmdPublish");
            this.cmdPublish.ForeColor = System.Drawing.Color.FromArgb(44, 108, 152);
            this.cmdPublish.Image = Properties.Resources.pdf;
            this.cmdPublish.Name = "cmdPublish";
            this.cmdPublish.UseVisualStyleBackColor = true;
            this.cmdPublish.Click += new System.EventHandler(this.cmdPublish_Click);
            // 
            // cmdShowDatabase
            // 
            resources.ApplyResources(this.cmdShowDatabase, "cmdShowDatabase");
            this.cmdShowDatabase.ForeColor = System.Drawing.Color.FromArgb(44, 108, 152);
            this.cmdShowDatabase.Image = Properties.Resources.db;
            this.cmdShowDatabase.Name = "cmdShowDatabase";
            this.cmdShowDatabase.UseVisualStyleBackColor = true;
            this.cmdShowDatabase.Click += new System.EventHandler(this.cmdShowDatabase_Click);
            // 
            // cmdFileDialog
            // 
            resources.ApplyResources(this.cmdFileDialog, "cmdFileDialog");
            this.cmdFileDialog.Image = Properties.Resources.Drawing1;
            this.cmdFileDialog.Name = "cmdFileDialog";
            this.cmdFileDialog.UseVisualStyleBackColor = true;
            this.cmdFileDialog.Click += new System.EventHandler(this.cmdFileDialog_Click);
            // 
            // prgLoadProgress
            // 
            resources.ApplyResources(this.prgLoadProgress, "prgLoadProgress");
            this.prgLoadProgress.Maximum = 100;
            this.prgLoadProgress.Minimum = 0;
            this.prgLoadProgress.Name = "prgLoadProgress";
            this.prgLoadProgress.Value = 0;
            // 
            // frmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblTrial);
            this.Controls.Add(this.lblLink);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.tspMain);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.cmdFileDialog);
            this.Controls.Add(this.txtDrawingPaths);
            this.Controls.Add(this.cmdFolderDialog);
            this.Controls.Add(this.cmdPublish);
            this.Controls.Add(this.cmdShowDatabase);
            this.Controls.Add(this.prgLoadProgress);
            this.DoubleBuffered = true;
            this.Name = "frmMain";
            this.Opacity = 0D;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
            this.ctxData.ResumeLayout(false);
            this.ctxDrawingFile.ResumeLayout(false);
            this.ctxRoot.ResumeLayout(false);
            this.ctxDeleteListViewItems.ResumeLayout(false);
            this.tspMain.ResumeLayout(false);
            this.tspMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Scroll bar identifiers passed to IsScrollBarVisible; the GetScrollBarInfo in this class
        /// does not read them.
        /// </summary>
        private enum OBJID : uint
        {
            HSCROLL = 0xFFFFFFFA,
            VSCROLL = 0xFFFFFFFB
        }

        /// <summary>
        /// Edge coordinates in the field order of the Windows RECT structure.
        /// </summary>
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Scroll bar state record in the Windows layout; cbSize is set to its marshalled size
        /// before use, and only rgstate is read.
        /// </summary>
        public struct SCROLLBARINFO
        {
            public int cbSize;
            public RECT rcScrollBar;
            public int dxyLineButton;
            public int xyThumbTop;
            public int xyThumbBottom;
            public int reserved;
            /// <summary>
            /// Marshalled as a fixed array of six ints, the same length GetScrollBarInfo allocates.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public int[] rgstate;
        }
    }
}
