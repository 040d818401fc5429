/*
 * Loads a translation log, given as an XML path, the newest file in the TranslationLogs folder, or
 * an in-memory batch or single-drawing log, into a tree of batch, drawing, object type and status
 * nodes. Each node carries the translation items beneath it in its Tag. Selecting a node or
 * toggling one of the four status checkboxes lists those items in the list view, filtered by the
 * checked statuses, and relabels the checkboxes with counts. The Expand button cycles how many
 * tree levels are open. Window layout and checkbox states are restored on Load and saved on
 * closing, with bInit stopping list refreshes while they are restored.
 */
using TalvaVio;
using CalteNix.Custom_Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GalneTra
{
    public partial class frmLogViewer : TORDARIX_FormWithAntiAlias
    {

        /// <summary>
        /// Maps known object types to an image in the imagelist
        /// </summary>
        internal Dictionary<string, int> objectTypeImageKeyMap = new Dictionary<string, int>();
        /// <summary>
        /// Number of tree levels opened below the first root node; every load resets it to 1, and
        /// cmdExpand_Click cycles it between 0 and treeviewDepth.
        /// </summary>
        private int expandLevel = 1;
        /// <summary>
        /// True only while LoadSettings assigns the checkbox states, so each CheckedChanged event
        /// it raises returns early instead of rebuilding the list.
        /// </summary>
        private bool bInit;
        /// <summary>
        /// Deepest useful expand level for the loaded tree: 2 for a single drawing (drawing, type,
        /// status) and 3 for a batch (batch, drawing, type, status); 0 until a log is loaded.
        /// </summary>
        private int treeviewDepth = 0;

        public frmLogViewer()
        {
            InitializeComponent();
            // InitializeComponent must run first because loading fills trvDisplay. The AfterSelect
            // raised here fills the list with all boxes checked; the Load event later applies the
            // saved checkbox states and refreshes again.
            OpenMostRecentLog();
        }

        public frmLogViewer(string XMLPath)
        {
            InitializeComponent();
            // If the file is not a readable log, ReadXML shows a warning and the form opens with
            // an empty tree.
            ReadXML(XMLPath);
        }

        public frmLogViewer(LogBatchItem batchLog)
        {
            InitializeComponent();
            loadBatchLog(batchLog);
        }

        public frmLogViewer(LogDrawingItem singleDrawingLog)
        {
            InitializeComponent();
            loadSingleDrawingLog(singleDrawingLog);
        }
        /// <summary>
        /// Searches the TranslationLogs folder next to the executable, including subfolders; if the
        /// folder is missing or holds no .xml files, nothing is loaded.
        /// </summary>
        private void OpenMostRecentLog()
        {
            string logFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\TranslationLogs";
            if (Directory.Exists(logFolder))
            {
                string[] files = Directory.GetFiles(logFolder, "*.xml", SearchOption.AllDirectories);
                if (files.Length > 0)
                {
                    // Sorting by LastWriteTime descending and taking the first entry picks the
                    // most recently written log, e.g. a file written today over one written
                    // yesterday.
                    ReadXML(files.OrderByDescending(file => new FileInfo(file).LastWriteTime).First());
                }
            }
        }

        /// <summary>
        /// The drawing node becomes a top-level node, so no batch root exists in this layout.
        /// </summary>
        internal void loadSingleDrawingLog(LogDrawingItem singleDrawingLog)
        {
            this.trvDisplay.BeginUpdate();
            this.trvDisplay.Nodes.Clear();

            AddDrawingItemNode(singleDrawingLog, this.trvDisplay.Nodes);
            this.trvDisplay.EndUpdate();
            treeviewDepth = 2;
            expandLevel = 1;
            // Setting SelectedNode raises AfterSelect, which fills the list with this node's
            // items.
            if (this.trvDisplay.Nodes.Count > 0) this.trvDisplay.SelectedNode = this.trvDisplay.Nodes[0];
            // Level 1 opens only the first top-level node, showing its object-type children.
            Expand(expandLevel);
        }

        internal void loadBatchLog(LogBatchItem batchLog)
        {
            this.trvDisplay.BeginUpdate();
            this.trvDisplay.Nodes.Clear();
            // The root's Tag flattens every drawing's translations into one list, so selecting the
            // batch node lists all items of all drawings.
            TreeNode root = this.trvDisplay.Nodes.Add(batchLog.BatchName);
            root.Tag = batchLog.Drawings.SelectMany(drw => drw.Translations).ToList();
            foreach (LogDrawingItem drawingItem in batchLog.Drawings)
            {
                AddDrawingItemNode(drawingItem, root.Nodes);
            }
            this.trvDisplay.EndUpdate();
            treeviewDepth = 3;
            expandLevel = 1;
            if (this.trvDisplay.Nodes.Count > 0) this.trvDisplay.SelectedNode = this.trvDisplay.Nodes[0];

            Expand(expandLevel);
        }

        /// <summary>
        /// Adds a drawing node under the given collection, then one child per distinct object type
        /// and one grandchild per distinct status inside that type, each tagged with the matching
        /// subset of translations.
        /// </summary>
        private void AddDrawingItemNode(LogDrawingItem drawingItem, TreeNodeCollection treeNodeCollection)
        {
            // this will populate the object type icon serving as index for the image list
            // if not already populated to avoid duplicates 
            if (objectTypeImageKeyMap.Count == 0)
            {
                // The icon map is filled lazily on first use; the Count check keeps later calls
                // from rebuilding it.
                InitializeObjectTypeImageKeyMap();
            }

            // The node shows only the file name, while the tooltip keeps the full DrawingName.
            TreeNode newDrawingNode = treeNodeCollection.Add(Path.GetFileName(drawingItem.DrawingName));
            newDrawingNode.ToolTipText = drawingItem.DrawingName;
            newDrawingNode.Tag = drawingItem.Translations;

            // ToLower makes the check case-insensitive, so ".IDW" also gets image 1; a name with
            // any other extension or none gets image 7.
            if (Path.GetExtension(drawingItem.DrawingName).ToLower() == ".idw")
            {
                newDrawingNode.ImageIndex = newDrawingNode.SelectedImageIndex = 1;
            }
            else
            {
                newDrawingNode.ImageIndex = newDrawingNode.SelectedImageIndex = 7;
            }

            // Add subnodes for each distinct objecttype
            foreach (string objectType in drawingItem.Translations.Select(trans => trans.objectType).Distinct())
            {
                {
                    var transOfThisType = drawingItem.Translations.Where(trans => trans.objectType == objectType).ToList();
                    // The label carries the count of that type, e.g. four parts-list entries give
                    // "Inventor.PartsList (4)".
                    TreeNode newObjectTypeNode = newDrawingNode.Nodes.Add(objectType + " (" + transOfThisType.Count + ")");

                    // Any type string containing this text gets image 12 without a map lookup;
                    // every other type must be an exact key in objectTypeImageKeyMap, or the
                    // indexer throws KeyNotFoundException.
                    if (objectType.Contains("Inventor.SurfaceTextureSymbol"))
                    {
                        newObjectTypeNode.ImageIndex = newObjectTypeNode.SelectedImageIndex = 12;
                    }

                    else
                    {
                        newObjectTypeNode.ImageIndex = newObjectTypeNode.SelectedImageIndex = objectTypeImageKeyMap[objectType];
                    }


                    newObjectTypeNode.Tag = transOfThisType;

                    // Add status nodes each distinct translation status
                    foreach (LogTranslationItem.LogTranslationStatus status in transOfThisType.Select(trans => trans.translationStatus).Distinct())
                    {
                        var transOfThisStatus = transOfThisType.Where(trans => trans.translationStatus == status).ToList();
                        TreeNode newStatusNode = newObjectTypeNode.Nodes.Add(status.ToString() + " (" + transOfThisStatus.Count + ")");
                        // The status's ToString() is the lookup key, so every status that occurs
                        // must have an entry in the map.
                        newStatusNode.ImageIndex = newStatusNode.SelectedImageIndex = objectTypeImageKeyMap[status.ToString()];
                        newStatusNode.Tag = transOfThisStatus;
                    }
                }
            }
        }

        // Index order is important because it sets ImageIndex of pre-existing Icons referenced by
        // objectTypeImageKeyMap dictionary above. The order should match the order in the imageList
        private void InitializeObjectTypeImageKeyMap()
        {
            // A fresh dictionary is assigned before the Add calls, so they never meet an existing
            // key and throw.
            objectTypeImageKeyMap = new Dictionary<string, int>();
            objectTypeImageKeyMap.Add("Inventor.DrawingNote", 2);
            objectTypeImageKeyMap.Add("Inventor.DrawingView", 2);
            objectTypeImageKeyMap.Add("Inventor.LeaderNote", 2);
            objectTypeImageKeyMap.Add("Inventor.SketchedSymbolDefinition", 3);
            objectTypeImageKeyMap.Add("Inventor.PartsList", 4);
            objectTypeImageKeyMap.Add("Inventor.Sheet.TitleBlock", 5);
            objectTypeImageKeyMap.Add("Inventor.CustomTable", 6);
            objectTypeImageKeyMap.Add("Model iProperty Translation", 11);
            objectTypeImageKeyMap.Add("Inventor.SurfaceTextureSymbol", 12);
            objectTypeImageKeyMap.Add("Drawing iProperty Translation", 11);
            objectTypeImageKeyMap.Add("Inventor.GeneralDimension", 13);
            objectTypeImageKeyMap.Add("Inventor.SketchedSymbol", 3);
            objectTypeImageKeyMap.Add("Inventor.PartsList.Properties", 4);

            // Status icons: 8, 9 and 10 are the same indices the list view rows and the checkboxes
            // use for success, missing and error.
            objectTypeImageKeyMap.Add("SuccessfulTranslation", 8);
            objectTypeImageKeyMap.Add("NeutralText", 8);
            objectTypeImageKeyMap.Add("MissingTranslation", 9);
            objectTypeImageKeyMap.Add("TranslationError", 10);
            objectTypeImageKeyMap.Add("EmptyObject", 8);
            objectTypeImageKeyMap.Add("TranslationFound", 8);
            objectTypeImageKeyMap.Add("IgnoreEmpty", 8);
            objectTypeImageKeyMap.Add("IgnoreTCh", 8);
            objectTypeImageKeyMap.Add("TranslationMissing", 9);
            objectTypeImageKeyMap.Add("Untested", 9);
            objectTypeImageKeyMap.Add("TranslationImpossible", 10);
            objectTypeImageKeyMap.Add("PropertyNotFound", 10);
        }

        private void cmdLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog();
        }

        private void OpenFileDialog()
        {
            // The file is read only when the dialog returns OK with a non-empty file name.
            if (ofdLoadXML.ShowDialog(this) == DialogResult.OK
                && ofdLoadXML.FileName != null
                && ofdLoadXML.FileName != "")
            {
                ReadXML(ofdLoadXML.FileName);
            }
        }
        
     
        /// <summary>
        /// Tries to read the file as a batch log first and falls back to a single-drawing log; a
        /// null result from either read means the file is not that kind of log.
        /// </summary>
        private void ReadXML(string path)
        {
            LogBatchItem readinglogBatchItem = TORDARIX_Serialization.readXML<LogBatchItem>(path);
            if (readinglogBatchItem != null)
            {
                // txtPath changes only after a successful read, so on failure it still shows the
                // last loaded path.
                txtPath.Text = path;
                loadBatchLog(readinglogBatchItem);
            }
            else
            {
                LogDrawingItem readLogDrawingItem = TORDARIX_Serialization.readXML<LogDrawingItem>(path);
                if (readLogDrawingItem != null)
                {
                    txtPath.Text = path;
                    loadSingleDrawingLog(readLogDrawingItem);
                }
                else
                    MessageBox.Show("Invalid XML file!", "TORDARIX TMM Log Viewer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void trvDisplay_AfterSelect(object sender, TreeViewEventArgs e)
        {
            DisplayCurrentSelection();
        }

        /// <summary>
        /// All four status checkboxes share this handler.
        /// </summary>
        private void chkSuccessful_CheckedChanged(object sender, EventArgs e)
        {
            DisplayCurrentSelection();
        }

        private void DisplayCurrentSelection()
        {
            // Skipped while settings are restored or before any node is selected, leaving the list
            // as it is.
            if (bInit || this.trvDisplay.SelectedNode == null)
            {
                return;
            }

            lvwDetails.Items.Clear();
            this.lvwDetails.BeginUpdate();

            List<LogTranslationItem> displayItems = this.trvDisplay.SelectedNode.Tag as List<LogTranslationItem>;
            if (null != displayItems)
            {
                // Counts are taken before filtering, so the checkbox labels show totals for the
                // whole selection even when some boxes are unchecked.
                UpdateNumbers(displayItems);

                // Filtering runs only when a box is unchecked; with all four checked, items of
                // every status are shown, including statuses no checkbox covers, but once one is
                // unchecked those items disappear too.
                if (!chkNeutral.Checked || !chkSuccessful.Checked || !chkFailed.Checked || !chkMissing.Checked)
                {
                    List<LogTranslationItem.LogTranslationStatus> checkedItems = new List<LogTranslationItem.LogTranslationStatus>();

                    if (chkNeutral.Checked) { checkedItems.Add(LogTranslationItem.LogTranslationStatus.NeutralText); }
                    if (chkSuccessful.Checked) { checkedItems.Add(LogTranslationItem.LogTranslationStatus.SuccessfulTranslation); }
                    if (chkFailed.Checked) { checkedItems.Add(LogTranslationItem.LogTranslationStatus.TranslationError); }
                    // The Missing checkbox covers both MissingTranslation and TranslationMissing.
                    if (chkMissing.Checked) { checkedItems.Add(LogTranslationItem.LogTranslationStatus.MissingTranslation); checkedItems.Add(LogTranslationItem.LogTranslationStatus.TranslationMissing); }

                    displayItems = displayItems.Where(item => checkedItems.Contains(item.translationStatus)).ToList();
                }

                foreach (LogTranslationItem logTransDisplayItem in displayItems)
                {
                    ListViewItem newLVWitem = new ListViewItem(new string[] { logTransDisplayItem.sourceText, logTransDisplayItem.translationStatus.ToString(), logTransDisplayItem.objectType });
                    newLVWitem.UseItemStyleForSubItems = false;
                    // Rows whose status matches none of these checks keep the ListViewItem default
                    // image index of -1 and show no icon.
                    if (logTransDisplayItem.translationStatus == LogTranslationItem.LogTranslationStatus.SuccessfulTranslation || logTransDisplayItem.translationStatus == LogTranslationItem.LogTranslationStatus.NeutralText)
                    {
                        newLVWitem.ImageIndex = 8;
                    }
                    if (logTransDisplayItem.translationStatus == LogTranslationItem.LogTranslationStatus.MissingTranslation || logTransDisplayItem.translationStatus == LogTranslationItem.LogTranslationStatus.TranslationMissing)
                    {
                        newLVWitem.ImageIndex = 9;
                    }
                    if (logTransDisplayItem.translationStatus == LogTranslationItem.LogTranslationStatus.TranslationError)
                    {
                        newLVWitem.ImageIndex = 10;
                    }

                    lvwDetails.Items.Add(newLVWitem);
                }
            }
            this.lvwDetails.EndUpdate();
        }

        /// <summary>
        /// Relabels the checkboxes with status counts; for example 2 MissingTranslation and 1
        /// TranslationMissing items give "Translation Missing (3)".
        /// </summary>
        private void UpdateNumbers(List<LogTranslationItem> displayItems)
        {
            chkSuccessful.Text = "Successful (" + displayItems.Count(itm => itm.translationStatus == LogTranslationItem.LogTranslationStatus.SuccessfulTranslation).ToString() + ")";
            chkNeutral.Text = "Neutral (" + displayItems.Count(itm => itm.translationStatus == LogTranslationItem.LogTranslationStatus.NeutralText).ToString() + ")";
            chkMissing.Text = "Translation Missing (" + displayItems.Count(itm => itm.translationStatus == LogTranslationItem.LogTranslationStatus.MissingTranslation || itm.translationStatus == LogTranslationItem.LogTranslationStatus.TranslationMissing).ToString() + ")";
            chkFailed.Text = "Translation Failed (" + displayItems.Count(itm => itm.translationStatus == LogTranslationItem.LogTranslationStatus.TranslationError).ToString() + ")";
        }

        private void frmLogViewer_Load(object sender, EventArgs e)
        {
            LoadSettings();
        }

        private void frmLogViewer_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();
        }

        private void LoadSettings()
        {
            // Assigning the checkboxes below raises CheckedChanged; bInit makes those calls return
            // early.
            bInit = true;

            var settings = new GalneTra.Properties.Settings();

            //check if the saved location is on-screen before placing the form there
            Point pnt = settings.Location;
            // Each coordinate is checked against the primary screen only; a saved X of -1600 or
            // one wider than that screen is reset to 100, and Y is handled the same way.
            if (pnt.X < 0 || pnt.X > Screen.PrimaryScreen.Bounds.Width)
            {
                pnt.X = 100;
            }
            if (pnt.Y < 0 || pnt.Y > Screen.PrimaryScreen.Bounds.Height)
            {
                pnt.Y = 100;
            }
            Location = pnt;
            Size = settings.Size;
            splitContainer1.SplitterDistance = settings.SplitterPos;
            // Column indices 0 to 2 are Source Text, Status and Object Type, in the order the
            // designer adds them.
            lvwDetails.Columns[0].Width = settings.Column0;
            lvwDetails.Columns[1].Width = settings.Column1;
            lvwDetails.Columns[2].Width = settings.Column2;

            //if an OFD start folder is saved use it, otherwise use the default log folder
            if (settings.OfdStartFolder != "")
            {
                ofdLoadXML.InitialDirectory = settings.OfdStartFolder;
            }
            else
            {
                ofdLoadXML.InitialDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\TranslationLogs";
            }

            chkFailed.Checked = settings.ChkFailed;
            chkMissing.Checked = settings.ChkMissing;
            chkNeutral.Checked = settings.ChkNeutral;
            chkSuccessful.Checked = settings.ChkSuccess;

            bInit = false;
            // One refresh after bInit is cleared shows the selection with the restored filters.
            DisplayCurrentSelection();
        }

        private void SaveSettings()
        {
            var settings = new GalneTra.Properties.Settings();
            settings.Location = Location;
            settings.Size = Size;
            settings.SplitterPos = splitContainer1.SplitterDistance;
            settings.Column0 = lvwDetails.Columns[0].Width;
            settings.Column1 = lvwDetails.Columns[1].Width;
            settings.Column2 = lvwDetails.Columns[2].Width;
            // The start folder is updated only when the dialog has a file name, so closing without
            // using it keeps the previously saved folder.
            if (ofdLoadXML.FileName != "")
            {
                settings.OfdStartFolder = Path.GetDirectoryName(ofdLoadXML.FileName);
            }

            settings.ChkFailed = chkFailed.Checked;
            settings.ChkMissing = chkMissing.Checked;
            settings.ChkNeutral = chkNeutral.Checked;
            settings.ChkSuccess = chkSuccessful.Checked;

            // Save() persists the new values; without it the assignments above are lost when the
            // form closes.
            settings.Save();
        }
        private void cmdExpand_Click(object sender, EventArgs e)
        {
            // Cycles the level 1, 2, … up to treeviewDepth and then 0; for a batch that is 1, 2,
            // 3, 0, 1, and level 0 leaves everything collapsed.
            if (expandLevel < treeviewDepth)
            {
                expandLevel++;
            }
            else
            {
                expandLevel = 0;
            }
            Expand(expandLevel);
        }
        /// <summary>
        /// Collapses the whole tree, then reopens it from the first top-level node down to the
        /// given level; other top-level nodes stay collapsed.
        /// </summary>
        private void Expand(int level)
        {
            trvDisplay.BeginUpdate();
            trvDisplay.CollapseAll();
            if ((trvDisplay.Nodes.Count > 0))
            {
                RecurseNodes(trvDisplay.Nodes[0], 0, level);
            }
            trvDisplay.EndUpdate();
        }

        /// <summary>
        /// Expands the node when currentLevel is below MaxLevel and recurses into its children one
        /// level deeper; with MaxLevel 2, the root (0) and its children (1) open, while
        /// grandchildren (2) stay closed.
        /// </summary>
        private void RecurseNodes(TreeNode parent, int currentLevel, int MaxLevel)
        {
            if (currentLevel < MaxLevel)
            {
                parent.Expand();
                currentLevel += 1;
                foreach (TreeNode child in parent.Nodes)
                {
                    RecurseNodes(child, currentLevel, MaxLevel);
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            // components holds the container the designer creates, into which the image list is
            // added.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
