/*
 * Runs the translation settings dialog. It fills its controls from two stores: the application's
 * user settings, which hold the file types, the empty-drawing filter and the save location, and a
 * TmmInventorSettings XML file whose path is kept under the config key Settings/Path. The
 * constructor loads once, and picking another XML file reloads the controls from it. On save,
 * SaveSettings writes both stores and the config key, then TORDARIX_TMM_Inventor.ReloadSettings
 * refreshes the shared static values. Every way of closing passes through OnClosing, which uses
 * HasChanged to compare the controls with those static values and offers to save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RalmeNo;

namespace CalteNix
{
    using CalteNix.Custom_Controls;

    public partial class frmTranlsationSettings : TORDARIX_FormWithAntiAlias
    {
        /// <summary>
        /// Controls created and laid out by InitializeComponent in the designer half of this
        /// partial class; the two list views start hidden, and the two text boxes are what
        /// SaveSettings and HasChanged read for relevant columns and iProperties.
        /// </summary>
        private System.Windows.Forms.CheckBox chkTitleBlocks;
        private System.Windows.Forms.CheckBox chkCustomTables;
        private System.Windows.Forms.CheckBox chkSketchedSymbols;
        private TORDARIX_ListView lvwPartsListsSettings;
        private System.Windows.Forms.ColumnHeader clmPartListColums;
        private System.Windows.Forms.CheckBox chkPartsLists;
        private TORDARIX_ListView lvwPropertiesSettings;
        private System.Windows.Forms.ColumnHeader clmSelectedProperties;
        private System.Windows.Forms.CheckBox chkNotes;
        private System.Windows.Forms.CheckBox chkDWG;
        private System.Windows.Forms.CheckBox chkIDW;
        private System.Windows.Forms.GroupBox grpFileFilter;
        private System.Windows.Forms.GroupBox grpRelevantInventorObjects;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Button cmdSave;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox grpRelevantColumns;
        private System.Windows.Forms.GroupBox grpRelevantProperties;
        private System.Windows.Forms.ContextMenuStrip ctxListView;
        private System.Windows.Forms.ToolStripMenuItem ctxDeleteSelected;
        private System.Windows.Forms.CheckBox chkEmptyDrawings;
        private System.Windows.Forms.CheckBox chkLeaderNotes;
        private System.Windows.Forms.CheckBox chkViewIdentifier;
        private System.Windows.Forms.CheckBox chkIProperties;
        /// <summary>
        /// Internal rather than private, so these two boxes can be reached from elsewhere in the
        /// assembly; each non-blank line is one entry.
        /// </summary>
        internal System.Windows.Forms.TextBox txtRelevantColumns;
        internal System.Windows.Forms.TextBox txtRelevantIProperties;
        private System.Windows.Forms.GroupBox grpSavePathDWG;
        private System.Windows.Forms.RadioButton radDrawingSavePath;
        private System.Windows.Forms.Button cmdCustomSavePath;
        private System.Windows.Forms.TextBox txtCustomSavePath;
        private System.Windows.Forms.RadioButton radCustomSavePath;

        /// <summary>
        /// Working copy of the model iProperty definition; LoadSettings replaces this initial
        /// object with the one from the settings file, and cmdConfigModelProperties_Click swaps in
        /// the child dialog's result.
        /// </summary>
        private iPropertySettings.iPropertySettings _modeliPropertyDefinition = new iPropertySettings.iPropertySettings();
        private System.Windows.Forms.Button cmdConfigModelProperties;
        private System.Windows.Forms.CheckBox chkModelProperties;
        private System.Windows.Forms.CheckBox chkSurfaceTextureSymbols;
        private System.Windows.Forms.GroupBox grpGlobalSettingsPath;
        private System.Windows.Forms.Button cmdGlobalSettingsFile;
        private System.Windows.Forms.TextBox txtGlobalPath;
        private System.Windows.Forms.Button cmdLayers;
        private System.Windows.Forms.GroupBox grpRelevantLayers;
        private CheckBox chkLayerFilter;
        /// <summary>
        /// Ignored layer names held between LoadSettings and SaveSettings; only cmdLayers_Click
        /// replaces it, and HasChanged treats null as matching an empty shared list.
        /// </summary>
        private List<string> _ignoreLayers = new List<string>();
        private CheckBox chkDrawingIProperties;
        private CheckBox chkTrimWhiteSpace;
        private CheckBox chkDimensionText;
        private GroupBox groupBox1;
        private CheckBox chkSkipIsolatedNumbers;
        private CheckBox chkSkipSingleCharacters;

        /// <summary>
        /// InitializeComponent must run first because it creates every control that InitLanguage
        /// relabels and LoadSettings fills.
        /// </summary>
        public frmTranlsationSettings()
        {
            InitializeComponent();
            InitLanguage();
            LoadSettings();
        }

        /// <summary>
        /// Only a German language setting changes anything; otherwise the English texts set in the
        /// designer stay as they are.
        /// </summary>
        private void InitLanguage()
        {
            if (TORDARIX_Utility.Language != "Deutsch")
                return;

            this.Text = "Übersetzungseinstellungen";
            chkCustomTables.Text = "Benutzerdef. Tabellen";
            chkEmptyDrawings.Text = "Zeichnungen ohne Ansichten ignorieren";
            chkIProperties.Text = "übersetzte Spalten als Properties anlegen";
            chkLeaderNotes.Text = "Führungslinientext";
            chkPartsLists.Text = "Stücklisten";
            chkSketchedSymbols.Text = "Skizzierte Symbole";
            chkSurfaceTextureSymbols.Text = "Oberflächensymbole";
            chkTitleBlocks.Text = "Schriftfeld";
            chkViewIdentifier.Text = "Ansichten Bezeichner";

            chkDrawingIProperties.Text = "Zeichnung iProperties";
            chkDimensionText.Text = "Bemaßungen";

            clmPartListColums.Text = "Stücklisten Spalten";
            clmSelectedProperties.Text = "Selektierte iProperties";
            cmdClose.Text = "Schließen";
            cmdSave.Text = "Speichern";
            ctxDeleteSelected.Text = "Ausgewählten löschen";
            grpFileFilter.Text = "Dateifilter";
            grpRelevantColumns.Text = "Relevante Spalten";
            grpRelevantInventorObjects.Text = "Relevante Inventor Objekte";
            grpRelevantProperties.Text = "Relevante iProperties";
            grpRelevantLayers.Text = "Relevante Layer";
            chkLayerFilter.Text = "Layer Filter";
            grpSavePathDWG.Text = "Speicherort der übersetzten Zeichnungen";
            radCustomSavePath.Text = "Benutzerdefinierter Zielordner";
            radDrawingSavePath.Text = "Pfad der Zeichnung";
            grpGlobalSettingsPath.Text = "Globale Einstellungen Datei";

            chkTrimWhiteSpace.Text = "Führende/abschließende Leerzeichen entfernen";
            chkSkipSingleCharacters.Text = "Einzelne Zeichen ignorieren";
            chkSkipIsolatedNumbers.Text = "Isolierte Zahlen ignorieren";
        }

        /// <summary>
        /// An empty argument means the path stored under Settings/Path in the config file. The path
        /// is made absolute before it is shown, so txtGlobalPath holds the full path that
        /// SaveSettings later writes back. If no file exists there, a default TmmInventorSettings
        /// supplies the values, so the dialog still opens.
        /// </summary>
        private void LoadSettings(string sGlobalSettingFile = "")
        {
            // Tooltips are set here rather than in InitLanguage, so they are set again each time a
            // settings file is loaded.
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                toolTip1.SetToolTip(chkIDW, "Verarbeitung von IDW Dateien");
                toolTip1.SetToolTip(chkDWG, "Verarbeitung von DWG Dateien");
                toolTip1.SetToolTip(chkNotes, "Textfelder übersetzen");
                toolTip1.SetToolTip(chkPartsLists, "Stücklisten übersetzen");
                toolTip1.SetToolTip(chkTitleBlocks, "Schriftköpfe übersetzen");
                toolTip1.SetToolTip(chkCustomTables, "Tabellen übersetzen");
            }
            else
            {
                toolTip1.SetToolTip(chkIDW, "Enables processing of IDW files");
                toolTip1.SetToolTip(chkDWG, "Enables processing of Inventor DWG files");
                toolTip1.SetToolTip(chkNotes, "Translate drawing notes");
                toolTip1.SetToolTip(chkPartsLists, "Translate drawing parts lists");
                toolTip1.SetToolTip(chkTitleBlocks, "Translate drawing title blocks");
                toolTip1.SetToolTip(chkCustomTables, "Translate drawing custom tables");
            }

            // A new Settings instance reads the persisted user values: file types, the
            // empty-drawing filter and the save location, none of which come from the XML file.
            CalteNix.Properties.Settings defSet = new CalteNix.Properties.Settings();

            if (sGlobalSettingFile == "")
                sGlobalSettingFile = TORDARIX_TMM_Inventor.getConfigKey("Settings", "Path", TORDARIX_TMM_Inventor.sConfigFilePath);

            sGlobalSettingFile = TORDARIX_TMM_Inventor.GetFullPath(sGlobalSettingFile);
            txtGlobalPath.Text = sGlobalSettingFile;
            TmmInventorSettings inventorSettings = null;

            if (System.IO.File.Exists(sGlobalSettingFile))
            {
                inventorSettings = TmmInventorSettings.LoadSettings(sGlobalSettingFile);
            }
            else
            {
                inventorSettings = new TmmInventorSettings();
            }

            _ignoreLayers = inventorSettings.IgnoreLayers;
            chkLayerFilter.Checked = inventorSettings.FilterLayers;

            //Dateien
            chkDWG.Checked = defSet.SearchDWG;
            chkIDW.Checked = defSet.SearchIDW;

            //Translate
            chkNotes.Checked = inventorSettings.TranslateNotes;
            chkPartsLists.Checked = inventorSettings.TranslatePartsLists;
            chkTitleBlocks.Checked = inventorSettings.TranslateTitleBlocks;
            chkSketchedSymbols.Checked = inventorSettings.TranslateSketchedSymbols;
            chkSurfaceTextureSymbols.Checked = inventorSettings.TranslateSurfaceTextures;
            chkCustomTables.Checked = inventorSettings.TranslateCustomTables;
            chkEmptyDrawings.Checked = defSet.IgnoreDrawingsWithoutViews;
            chkLeaderNotes.Checked = inventorSettings.TranslateLeaderNotes;
            chkViewIdentifier.Checked = inventorSettings.TranslateViewIdentifiers;
            chkIProperties.Checked = inventorSettings.StoreRelevantColumnsInIProperties;
            chkDimensionText.Checked = inventorSettings.TranslateDimensionTexts;

            _modeliPropertyDefinition = inventorSettings.ModeliPropertyDefinition;

            //Speicherort
            radDrawingSavePath.Checked = defSet.bSaveInDrawingPath;
            radCustomSavePath.Checked = defSet.bSaveInCustomPath;
            txtCustomSavePath.Text = defSet.sCustomSavePath;

            chkDrawingIProperties.Checked = inventorSettings.TranslateDrawingIProperties;

            chkModelProperties.Checked = inventorSettings.TranslateModeliProperties;

            // Filled from TORDARIX_TMM_Inventor rather than from inventorSettings, so loading
            // another settings file leaves these two boxes unchanged.
            txtRelevantColumns.Lines = TORDARIX_TMM_Inventor.RelevantColumns.ToArray();
            txtRelevantIProperties.Lines = TORDARIX_TMM_Inventor.RelevantProperties.ToArray();

            chkTrimWhiteSpace.Checked = inventorSettings.TrimWhiteSpace;
            chkSkipIsolatedNumbers.Checked = inventorSettings.FilterIsolatedNumbers;
            chkSkipSingleCharacters.Checked = inventorSettings.FilterSingleCharacters;
        }

        /// <summary>
        /// Builds a fresh TmmInventorSettings from the controls instead of editing the loaded one,
        /// so the written file holds what is assigned here plus that type's own defaults.
        /// </summary>
        private void SaveSettings()
        {
            CalteNix.Properties.Settings defSet = new CalteNix.Properties.Settings();

            TmmInventorSettings inventorSettings = new TmmInventorSettings();

            inventorSettings.TranslateNotes = chkNotes.Checked;
            inventorSettings.TranslatePartsLists = chkPartsLists.Checked;
            inventorSettings.TranslateTitleBlocks = chkTitleBlocks.Checked;
            inventorSettings.TranslateSketchedSymbols = chkSketchedSymbols.Checked;
            inventorSettings.TranslateCustomTables = chkCustomTables.Checked;
            inventorSettings.TranslateLeaderNotes = chkLeaderNotes.Checked;
            inventorSettings.TranslateDrawingIProperties = chkDrawingIProperties.Checked;

            inventorSettings.TranslateModeliProperties = chkModelProperties.Checked;
            inventorSettings.ModeliPropertyDefinition = _modeliPropertyDefinition;

            inventorSettings.TranslateSurfaceTextures = chkSurfaceTextureSymbols.Checked;
            inventorSettings.TranslateViewIdentifiers = chkViewIdentifier.Checked;
            inventorSettings.TranslateDimensionTexts = chkDimensionText.Checked;

            inventorSettings.IgnoreLayers = _ignoreLayers;
            inventorSettings.FilterLayers = chkLayerFilter.Checked;

            // This flag goes to the user settings, not to the XML file, although it is collected
            // among the XML options.
            defSet.IgnoreDrawingsWithoutViews = chkEmptyDrawings.Checked;

            inventorSettings.TrimWhiteSpace = chkTrimWhiteSpace.Checked;
            inventorSettings.FilterIsolatedNumbers = chkSkipIsolatedNumbers.Checked;
            inventorSettings.FilterSingleCharacters = chkSkipSingleCharacters.Checked;

            // Each non-blank line is appended with a trailing colon, so lines "Pos", "" and " Qty"
            // give "Pos: Qty:". Lines are kept untrimmed, and a colon inside a line splits it into
            // two entries when the string is split below.
            String Spalten = "";

            foreach (String line in txtRelevantColumns.Lines)
            {
                if (line.Trim() == String.Empty)
                    continue;

                Spalten += line + ":";
            }

            inventorSettings.RelevantColumns = Spalten;
            // The shared list is rebuilt from the same string right away. RemoveEmptyEntries drops
            // the empty piece after the last colon, so "Pos: Qty:" gives "Pos" and " Qty".
            TORDARIX_TMM_Inventor.RelevantColumns = new List<string>();
            TORDARIX_TMM_Inventor.RelevantColumns.AddRange(Spalten.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries));

            inventorSettings.StoreRelevantColumnsInIProperties = chkIProperties.Checked;

            // Same colon joining and list rebuild as for the columns above.
            String Properties = "";

            foreach (String line in txtRelevantIProperties.Lines)
            {
                if (line.Trim() == String.Empty)
                    continue;

                Properties += line + ":";
            }

            inventorSettings.RelevantProperties = Properties;
            TORDARIX_TMM_Inventor.RelevantProperties = new List<string>();
            TORDARIX_TMM_Inventor.RelevantProperties.AddRange(Properties.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries));

            //Dateien
            defSet.SearchIDW = chkIDW.Checked;
            defSet.SearchDWG = chkDWG.Checked;

            //Speicherort
            defSet.bSaveInDrawingPath = radDrawingSavePath.Checked;
            defSet.bSaveInCustomPath = radCustomSavePath.Checked;
            defSet.sCustomSavePath = txtCustomSavePath.Text;

            // The chosen XML path goes into the config file first, so the next LoadSettings
            // without an argument finds this file; the XML itself is written last, to the absolute
            // form of the path.
            TORDARIX_TMM_Inventor.writeConfigKey("Settings", "Path", txtGlobalPath.Text, TORDARIX_TMM_Inventor.sConfigFilePath);
            defSet.Save();

            TmmInventorSettings.SaveSettings(inventorSettings, TORDARIX_TMM_Inventor.GetFullPath(txtGlobalPath.Text));
        }

        /// <summary>
        /// Close runs OnClosing, whose HasChanged compares the controls with TORDARIX_TMM_Inventor.
        /// The reload therefore has to come before Close, or the values just saved could still be
        /// reported as unsaved.
        /// </summary>
        private void cmdSave_Click(object sender, EventArgs e)
        {
            SaveSettings();

            TORDARIX_TMM_Inventor.ReloadSettings();

            this.Close();
        }

        /// <summary>
        /// Compares the controls with the values held by TORDARIX_TMM_Inventor, not with what
        /// LoadSettings read. Only the settings checked here can trigger the prompt in OnClosing,
        /// so a new setting needs its own check here.
        /// </summary>
        private bool HasChanged()
        {
            // Returns at the first difference found; the order of the checks changes only how many
            // comparisons run, not the result.
            if (TORDARIX_TMM_Inventor.SearchIDW != chkIDW.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.SearchDWG != chkDWG.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.TranslateCustomTables != chkCustomTables.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.TranslateNotes != chkNotes.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.TranslatePartsLists != chkPartsLists.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.TranslateSketchedSymbols != chkSketchedSymbols.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.TranslateTitleBlocks != chkTitleBlocks.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.IgnoreDrawingsWithoutViews != chkEmptyDrawings.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.StoreRelevantColumnsInIProperties != chkIProperties.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.sCustomSavePath != txtCustomSavePath.Text)
                return true;

            if (TORDARIX_TMM_Inventor.bSaveInCustomPath != radCustomSavePath.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.bSaveInDrawingPath != radDrawingSavePath.Checked)
                return true;


            if (TORDARIX_TMM_Inventor.TranslateModeliProperties != chkModelProperties.Checked)
                return true;

            // Relies on the definition type's own Equals, so whether an edit in frmModelProperties
            // counts as a change depends on how that type compares.
            if (!TORDARIX_TMM_Inventor.ModeliPropertyDefinition.Equals(_modeliPropertyDefinition))
                return true;

            if (TORDARIX_TMM_Inventor.TranslateSurfaceTextures != chkSurfaceTextureSymbols.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.FilterLayers != chkLayerFilter.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.TranslateDrawingIProperties != chkDrawingIProperties.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.TranslateDimensionTexts != chkDimensionText.Checked)
                return true;

            // Null on this side is treated as no layers: against an empty shared list it is no
            // change, and against a list with one name it is a change.
            if (_ignoreLayers == null)
            {
                if (TORDARIX_TMM_Inventor.IgnoreLayers.Count > 0)
                    return true;
            }
            else
            {
                if (!TORDARIX_TMM_Inventor.IgnoreLayers.SequenceEqual(_ignoreLayers))
                    return true;
            }

            // Blank lines are skipped but the rest are compared untrimmed and in order, so adding
            // an empty line is not a change while swapping two columns is.
            if (!TORDARIX_TMM_Inventor.RelevantColumns.SequenceEqual(txtRelevantColumns.Lines.Where(line => line.Trim() != String.Empty)))
                return true;

            if (!TORDARIX_TMM_Inventor.RelevantProperties.SequenceEqual(txtRelevantIProperties.Lines.Where(line => line.Trim() != String.Empty)))
                return true;

            // Choosing another settings file counts as a change even before anything is saved.
            if (TORDARIX_TMM_Inventor.sGlobalSettingsPath != txtGlobalPath.Text)
                return true;

            if (TORDARIX_TMM_Inventor.TranslateLeaderNotes != chkLeaderNotes.Checked || TORDARIX_TMM_Inventor.TranslateViewIdentifiers != chkViewIdentifier.Checked)
                return true;

            if (TORDARIX_TMM_Inventor.TrimWhiteSpace != chkTrimWhiteSpace.Checked || TORDARIX_TMM_Inventor.FilterIsolatedNumbers != chkSkipIsolatedNumbers.Checked || TORDARIX_TMM_Inventor.FilterSingleCharacters != chkSkipSingleCharacters.Checked)
                return true;

            return false;
        }

        /// <summary>
        /// Saves nothing itself; OnClosing decides whether to prompt.
        /// </summary>
        private void cmdClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Works on the parts-list view when it has focus, otherwise on the iProperty view.
        /// Selected items are copied out first because removing an item also drops it from
        /// SelectedItems, which would upset a loop over that collection.
        /// </summary>
        private void ctxDeleteSelected_Click(object sender, EventArgs e)
        {
            ListView lvw = lvwPartsListsSettings.Focused ? lvwPartsListsSettings : lvwPropertiesSettings;

            if (lvw != null)
            {
                List<ListViewItem> toDel = new List<ListViewItem>();

                foreach (ListViewItem itm in lvw.SelectedItems)
                {
                    toDel.Add(itm);
                }

                foreach (ListViewItem itm in toDel)
                {
                    itm.Remove();
                }
            }
        }

        /// <summary>
        /// Runs for the Close button, for Save and for the window's own close box alike.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (HasChanged())
            {
                DialogResult result = MessageBox.Show(TORDARIX_Utility.Language == "Deutsch" ?
                                           "Die geänderten Einstellungen wurden noch nicht gespeichert! Einstellungen speichern bevor der Dialog geschlossen wird?"
                                           : "Changes to the settings have not been saved yet. Save changes before dialog is closed?",
                                        "TORDARIX TMM", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                // Yes saves and reloads the shared values, then lets the close go on; No falls
                // through and closes without saving.
                if (result == DialogResult.Yes)
                {
                    SaveSettings();
                    TORDARIX_TMM_Inventor.ReloadSettings();
                }

                // Cancel stops the close and returns before base.OnClosing, so the dialog stays
                // open with the edits in place.
                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // The base call raises the Closing event for other listeners, and is reached only when
            // the close was not cancelled above.
            base.OnClosing(e);
        }

        private void frmTranslationSettings_Shown(object sender, EventArgs e)
        {
            // The designer starts the form at Opacity 0, so it is moved to the stored position
            // before it becomes visible and never shows at its centered start position.
            this.Location = new Point(TORDARIX_TMM_Inventor.frmSettingsLocation.X, TORDARIX_TMM_Inventor.frmSettingsLocation.Y);
            this.Opacity = 1;
            // When Settings/Enabled is "false" in any letter case, the global path, columns,
            // objects, iProperties and layer groups are locked; the file filter, text filter and
            // save location stay editable.
            if (TORDARIX_TMM_Inventor.getConfigKey("Settings", "Enabled", TORDARIX_TMM_Inventor.sConfigFilePath).ToLower() == "false")
            {
                grpGlobalSettingsPath.Enabled = false;
                grpRelevantColumns.Enabled = false;
                grpRelevantInventorObjects.Enabled = false;
                grpRelevantProperties.Enabled = false;
                grpRelevantLayers.Enabled = false;
            }

        }

        /// <summary>
        /// Delete removes the selected items, collected first as in ctxDeleteSelected_Click, with
        /// BeginUpdate/EndUpdate so the view redraws once instead of once per removal. Ctrl+A
        /// selects every item, but only with Control alone, because Modifiers must equal
        /// Keys.Control exactly. Any exception is swallowed, so a failed key action leaves the view
        /// as far as it got.
        /// </summary>
        private void lvwPropertiesSettings_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    lvwPropertiesSettings.BeginUpdate();
                    System.Collections.Generic.List<ListViewItem> toRemove = new System.Collections.Generic.List<ListViewItem>();
                    foreach (Object obj in lvwPropertiesSettings.SelectedItems)
                    {
                        ListViewItem itm = (ListViewItem)obj;
                        toRemove.Add(itm);
                    }
                    foreach (ListViewItem itm in toRemove)
                    {
                        lvwPropertiesSettings.Items.Remove(itm);
                    }
                    lvwPropertiesSettings.EndUpdate();
                }

                if (e.KeyCode == Keys.A)
                {
                    if (e.Modifiers == Keys.Control)
                    {
                        foreach (ListViewItem itm in lvwPropertiesSettings.Items)
                        {
                            itm.Selected = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same Delete and Ctrl+A handling as lvwPropertiesSettings_KeyDown, for the parts-list
        /// view.
        /// </summary>
        private void lvwPartsListsSettings_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    lvwPartsListsSettings.BeginUpdate();
                    System.Collections.Generic.List<ListViewItem> toRemove = new System.Collections.Generic.List<ListViewItem>();
                    foreach (Object obj in lvwPartsListsSettings.SelectedItems)
                    {
                        ListViewItem itm = (ListViewItem)obj;
                        toRemove.Add(itm);
                    }
                    foreach (ListViewItem itm in toRemove)
                    {
                        lvwPartsListsSettings.Items.Remove(itm);
                    }
                    lvwPartsListsSettings.EndUpdate();
                }

                if (e.KeyCode == Keys.A)
                {
                    if (e.Modifiers == Keys.Control)
                    {
                        foreach (ListViewItem itm in lvwPartsListsSettings.Items)
                        {
                            itm.Selected = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the texts of list items dragged from a TORDARIX_ListView into the box, one per
        /// line, as soon as the drag enters, without waiting for a drop. A drag carrying other data
        /// finds no payload and changes nothing.
        /// </summary>
        private void RelevantColumns_DragEnter(object sender, DragEventArgs e)
        {
            DataObject dataObj = (DataObject)e.Data;
            // The list's drag payload (TORDARIX_ListView.DragItemData) is private to the list class.
            object dragData = dataObj.GetData(typeof(TORDARIX_ListView).FullName + "+DragItemData");
            // DragItems is read by reflection because the payload type cannot be named from here.
            System.Collections.ArrayList dragItems = dragData == null ? null : dragData.GetType().GetProperty("DragItems").GetValue(dragData, null) as System.Collections.ArrayList;

            if (dragItems != null && dragItems.Count > 0)
            {
                foreach (Object item in dragItems)
                {
                    // Matches whole lines exactly and with case, so an item already listed is not
                    // added twice, but a line with extra spaces counts as different.
                    if (!txtRelevantColumns.Lines.Contains(((ListViewItem)item).Text))
                    {
                        // Avoids a leading newline when the box is empty, so the first entry does
                        // not leave a blank first line.
                        if (txtRelevantColumns.Text == "")
                            txtRelevantColumns.Text = ((ListViewItem)item).Text;
                        else
                            txtRelevantColumns.Text += Environment.NewLine + ((ListViewItem)item).Text;
                    }
                }
            }
        }

        /// <summary>
        /// Selects all text on Ctrl+A, again only with Control alone.
        /// </summary>
        private void txtRelevantColumns_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A)
            {
                if (e.Modifiers == Keys.Control)
                {
                    txtRelevantColumns.SelectAll();
                }
            }
        }

        /// <summary>
        /// Same handling as RelevantColumns_DragEnter, for the iProperty box.
        /// </summary>
        private void txtRelevantIProperties_DragEnter(object sender, DragEventArgs e)
        {
            DataObject dataObj = (DataObject)e.Data;
            // The list's drag payload (TORDARIX_ListView.DragItemData) is private to the list class.
            object dragData = dataObj.GetData(typeof(TORDARIX_ListView).FullName + "+DragItemData");
            System.Collections.ArrayList dragItems = dragData == null ? null : dragData.GetType().GetProperty("DragItems").GetValue(dragData, null) as System.Collections.ArrayList;

            if (dragItems != null && dragItems.Count > 0)
            {
                foreach (Object item in dragItems)
                {
                    if (!txtRelevantIProperties.Lines.Contains(((ListViewItem)item).Text))
                    {
                        if (txtRelevantIProperties.Text == "")
                            txtRelevantIProperties.Text = ((ListViewItem)item).Text;
                        else
                            txtRelevantIProperties.Text += Environment.NewLine + ((ListViewItem)item).Text;
                    }
                }
            }
        }

        private void txtRelevantIProperties_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A)
            {
                if (e.Modifiers == Keys.Control)
                {
                    txtRelevantIProperties.SelectAll();
                }
            }
        }

        /// <summary>
        /// The browser opens at the current folder only if it still exists, and Cancel keeps the
        /// old path. Picking a folder does not select radCustomSavePath, so the save-location
        /// choice is made separately.
        /// </summary>
        private void cmdCustomSavePath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = TORDARIX_Utility.Language == "Deutsch" ? "Zielordner für übersetzte Dateien" : "Select location for translated files";

            if (txtCustomSavePath.Text != "" && System.IO.Directory.Exists(txtCustomSavePath.Text))
            {
                dlg.SelectedPath = txtCustomSavePath.Text;
            }

            if (dlg.ShowDialog() == DialogResult.OK)
                txtCustomSavePath.Text = dlg.SelectedPath;
        }

        /// <summary>
        /// The child dialog gets the current definition, or a new empty one if none was loaded, and
        /// its result replaces the field only on OK; nothing is stored until SaveSettings.
        /// </summary>
        private void cmdConfigModelProperties_Click(object sender, EventArgs e)
        {
            if (this._modeliPropertyDefinition == null)
            {
                _modeliPropertyDefinition = new iPropertySettings.iPropertySettings();
            }

            frmModelProperties frm = new frmModelProperties(_modeliPropertyDefinition);

            if (frm.ShowDialog() == DialogResult.OK)
            {
                _modeliPropertyDefinition = frm.ModeliPropertyDefinition;
            }
        }

        /// <summary>
        /// CheckFileExists is off so a name that does not exist yet can be entered; SaveSettings
        /// then creates the file at that path.
        /// </summary>
        private void cmdGlobalSettingsFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = TORDARIX_Utility.Language == "Deutsch" ? "Globale Einstellungen Datei" : "Global Settings File";
            dialog.Filter = ".XML|*.xml";
            dialog.DefaultExt = ".xml";
            dialog.CheckFileExists = false;
            dialog.Multiselect = false;
            dialog.ValidateNames = true;

            // Starts the dialog at the current file only when its folder still exists.
            if (txtGlobalPath.Text != "" && System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(txtGlobalPath.Text)))
            {
                dialog.FileName = txtGlobalPath.Text;
            }

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                txtGlobalPath.Text = dialog.FileName;

                // Only an existing file is loaded. LoadSettings then resets every control,
                // including the user-setting ones, from stored values, so unsaved edits are
                // replaced. For a new name the current values stay and are written there on save.
                if (System.IO.File.Exists(txtGlobalPath.Text))
                {
                    LoadSettings(txtGlobalPath.Text);
                }
            }
        }

        /// <summary>
        /// The layer dialog starts from the current list, and its result replaces the field only on
        /// OK; nothing is stored until SaveSettings.
        /// </summary>
        private void cmdLayers_Click(object sender, EventArgs e)
        {
            frmLayerSelection frm = new frmLayerSelection(_ignoreLayers);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                _ignoreLayers = frm.ignoreLayers;
            }
        }
    }
}
