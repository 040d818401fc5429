namespace CalteNix
{
    partial class frmTranlsationSettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "BAUTEILNUMMER"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "DESCRIPTION"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
            "BEZEICHNUNG"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new string[] {
            ""}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));

            this.ctxListView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxDeleteSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.grpFileFilter = new System.Windows.Forms.GroupBox();
            this.chkEmptyDrawings = new System.Windows.Forms.CheckBox();
            this.chkIDW = new System.Windows.Forms.CheckBox();
            this.chkDWG = new System.Windows.Forms.CheckBox();
            this.chkTrimWhiteSpace = new System.Windows.Forms.CheckBox();
            this.grpRelevantInventorObjects = new System.Windows.Forms.GroupBox();
            this.chkDimensionText = new System.Windows.Forms.CheckBox();
            this.chkDrawingIProperties = new System.Windows.Forms.CheckBox();
            this.chkSurfaceTextureSymbols = new System.Windows.Forms.CheckBox();
            this.cmdConfigModelProperties = new System.Windows.Forms.Button();
            this.chkModelProperties = new System.Windows.Forms.CheckBox();
            this.chkNotes = new System.Windows.Forms.CheckBox();
            this.chkLeaderNotes = new System.Windows.Forms.CheckBox();
            this.chkViewIdentifier = new System.Windows.Forms.CheckBox();
            this.chkSketchedSymbols = new System.Windows.Forms.CheckBox();
            this.chkCustomTables = new System.Windows.Forms.CheckBox();
            this.chkTitleBlocks = new System.Windows.Forms.CheckBox();
            this.chkPartsLists = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpRelevantColumns = new System.Windows.Forms.GroupBox();
            this.chkIProperties = new System.Windows.Forms.CheckBox();
            this.txtRelevantColumns = new System.Windows.Forms.TextBox();
            this.grpRelevantProperties = new System.Windows.Forms.GroupBox();
            this.txtRelevantIProperties = new System.Windows.Forms.TextBox();
            this.grpSavePathDWG = new System.Windows.Forms.GroupBox();
            this.radDrawingSavePath = new System.Windows.Forms.RadioButton();
            this.cmdCustomSavePath = new System.Windows.Forms.Button();
            this.txtCustomSavePath = new System.Windows.Forms.TextBox();
            this.radCustomSavePath = new System.Windows.Forms.RadioButton();
            this.grpGlobalSettingsPath = new System.Windows.Forms.GroupBox();
            this.cmdGlobalSettingsFile = new System.Windows.Forms.Button();
            this.txtGlobalPath = new System.Windows.Forms.TextBox();
            this.cmdLayers = new System.Windows.Forms.Button();
            this.grpRelevantLayers = new System.Windows.Forms.GroupBox();
            this.chkLayerFilter = new System.Windows.Forms.CheckBox();
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmdSave = new System.Windows.Forms.Button();
            this.lvwPropertiesSettings = new RalmeNo.TORDARIX_ListView();
            this.clmSelectedProperties = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.lvwPartsListsSettings = new RalmeNo.TORDARIX_ListView();
            this.clmPartListColums = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkSkipIsolatedNumbers = new System.Windows.Forms.CheckBox();
            this.chkSkipSingleCharacters = new System.Windows.Forms.CheckBox();
            this.ctxListView.SuspendLayout();
            this.grpFileFilter.SuspendLayout();
            this.grpRelevantInventorObjects.SuspendLayout();
            this.grpRelevantColumns.SuspendLayout();
            this.grpRelevantProperties.SuspendLayout();
            this.grpSavePathDWG.SuspendLayout();
            this.grpGlobalSettingsPath.SuspendLayout();
            this.grpRelevantLayers.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctxListView
            // 
            this.ctxListView.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctxListView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxDeleteSelected});
            this.ctxListView.Name = "ctxListView";
            this.ctxListView.Size = new System.Drawing.Size(150, 26);
            // 
            // ctxDeleteSelected
            // 
            this.ctxDeleteSelected.Name = "ctxDeleteSelected";
            this.ctxDeleteSelected.Size = new System.Drawing.Size(149, 22);
            this.ctxDeleteSelected.Text = "Delete selected";
            this.ctxDeleteSelected.Click += new System.EventHandler(this.ctxDeleteSelected_Click);
            // 
            // grpFileFilter
            // 
            this.grpFileFilter.Controls.Add(this.chkEmptyDrawings);
            this.grpFileFilter.Controls.Add(this.chkIDW);
            this.grpFileFilter.Controls.Add(this.chkDWG);
            this.grpFileFilter.Location = new System.Drawing.Point(12, 75);
            this.grpFileFilter.Name = "grpFileFilter";
            this.grpFileFilter.Size = new System.Drawing.Size(524, 87);
            this.grpFileFilter.TabIndex = 43;
            this.grpFileFilter.TabStop = false;
            this.grpFileFilter.Text = "File filter";
            // 
            // chkEmptyDrawings
            // 
            this.chkEmptyDrawings.Checked = true;
            this.chkEmptyDrawings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEmptyDrawings.Image = global::CalteNix.Properties.Resources.NotTranslated;
            this.chkEmptyDrawings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkEmptyDrawings.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkEmptyDrawings.Location = new System.Drawing.Point(20, 55);
            this.chkEmptyDrawings.Name = "chkEmptyDrawings";
            this.chkEmptyDrawings.Size = new System.Drawing.Size(430, 26);
            this.chkEmptyDrawings.TabIndex = 43;
            this.chkEmptyDrawings.Text = "Ignore drawings without views";
            this.chkEmptyDrawings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkEmptyDrawings.UseVisualStyleBackColor = true;
            // 
            // chkIDW
            // 
            this.chkIDW.Checked = true;
            this.chkIDW.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIDW.Image = global::CalteNix.Properties.Resources.Drawing;
            this.chkIDW.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkIDW.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkIDW.Location = new System.Drawing.Point(20, 25);
            this.chkIDW.Name = "chkIDW";
            this.chkIDW.Size = new System.Drawing.Size(180, 26);
            this.chkIDW.TabIndex = 42;
            this.chkIDW.Text = "Inventor IDW";
            this.chkIDW.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkIDW.UseVisualStyleBackColor = true;
            // 
            // chkDWG
            // 
            this.chkDWG.Checked = true;
            this.chkDWG.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDWG.Image = global::CalteNix.Properties.Resources.DWG;
            this.chkDWG.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkDWG.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkDWG.Location = new System.Drawing.Point(270, 23);
            this.chkDWG.Name = "chkDWG";
            this.chkDWG.Size = new System.Drawing.Size(180, 26);
            this.chkDWG.TabIndex = 41;
            this.chkDWG.Text = "Inventor DWG";
            this.chkDWG.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkDWG.UseVisualStyleBackColor = true;
            // 
            // chkTrimWhiteSpace
            // 
            this.chkTrimWhiteSpace.Checked = true;
            this.chkTrimWhiteSpace.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTrimWhiteSpace.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkTrimWhiteSpace.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkTrimWhiteSpace.Location = new System.Drawing.Point(20, 22);
            this.chkTrimWhiteSpace.Name = "chkTrimWhiteSpace";
            this.chkTrimWhiteSpace.Size = new System.Drawing.Size(305, 26);
            this.chkTrimWhiteSpace.TabIndex = 44;
            this.chkTrimWhiteSpace.Text = "Remove leading/trailing whitespace ";
            this.chkTrimWhiteSpace.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkTrimWhiteSpace.UseVisualStyleBackColor = true;
            // 
            // grpRelevantInventorObjects
            // 
            this.grpRelevantInventorObjects.Controls.Add(this.chkDimensionText);
            this.grpRelevantInventorObjects.Controls.Add(this.chkDrawingIProperties);
            this.grpRelevantInventorObjects.Controls.Add(this.chkSurfaceTextureSymbols);
            this.grpRelevantInventorObjects.Controls.Add(this.cmdConfigModelProperties);
            this.grpRelevantInventorObjects.Controls.Add(this.chkModelProperties);
            this.grpRelevantInventorObjects.Controls.Add(this.chkNotes);
            this.grpRelevantInventorObjects.Controls.Add(this.chkLeaderNotes);
            this.grpRelevantInventorObjects.Controls.Add(this.chkViewIdentifier);
            this.grpRelevantInventorObjects.Controls.Add(this.chkSketchedSymbols);
            this.grpRelevantInventorObjects.Controls.Add(this.chkCustomTables);
            this.grpRelevantInventorObjects.Controls.Add(this.chkTitleBlocks);
            this.grpRelevantInventorObjects.Controls.Add(this.chkPartsLists);
            this.grpRelevantInventorObjects.Location = new System.Drawing.Point(12, 263);
            this.grpRelevantInventorObjects.Name = "grpRelevantInventorObjects";
            this.grpRelevantInventorObjects.Size = new System.Drawing.Size(524, 216);
            this.grpRelevantInventorObjects.TabIndex = 44;
            this.grpRelevantInventorObjects.TabStop = false;
            this.grpRelevantInventorObjects.Text = "Relevant Inventor objects";
            // 
            // chkDimensionText
            // 
            this.chkDimensionText.Checked = true;
            this.chkDimensionText.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDimensionText.Image = global::CalteNix.Properties.Resources.dimension_16x16;
            this.chkDimensionText.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkDimensionText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkDimensionText.Location = new System.Drawing.Point(20, 187);
            this.chkDimensionText.Name = "chkDimensionText";
            this.chkDimensionText.Size = new System.Drawing.Size(230, 26);
            this.chkDimensionText.TabIndex = 47;
            this.chkDimensionText.Text = "Dimension Text";
            this.chkDimensionText.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkDimensionText.UseVisualStyleBackColor = true;
            // 
            // chkDrawingIProperties
            // 
            this.chkDrawingIProperties.Checked = true;
            this.chkDrawingIProperties.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDrawingIProperties.Image = global::CalteNix.Properties.Resources.Drawing;
            this.chkDrawingIProperties.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkDrawingIProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkDrawingIProperties.Location = new System.Drawing.Point(270, 123);
            this.chkDrawingIProperties.Name = "chkDrawingIProperties";
            this.chkDrawingIProperties.Size = new System.Drawing.Size(235, 26);
            this.chkDrawingIProperties.TabIndex = 46;
            this.chkDrawingIProperties.Text = "Drawing iProperties";
            this.chkDrawingIProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkDrawingIProperties.UseVisualStyleBackColor = true;
            // 
            // chkSurfaceTextureSymbols
            // 
            this.chkSurfaceTextureSymbols.Checked = true;
            this.chkSurfaceTextureSymbols.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSurfaceTextureSymbols.Image = global::CalteNix.Properties.Resources.surfacetexture_icon;
            this.chkSurfaceTextureSymbols.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkSurfaceTextureSymbols.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkSurfaceTextureSymbols.Location = new System.Drawing.Point(20, 155);
            this.chkSurfaceTextureSymbols.Name = "chkSurfaceTextureSymbols";
            this.chkSurfaceTextureSymbols.Size = new System.Drawing.Size(230, 26);
            this.chkSurfaceTextureSymbols.TabIndex = 45;
            this.chkSurfaceTextureSymbols.Text = "Surface Texture";
            this.chkSurfaceTextureSymbols.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkSurfaceTextureSymbols.UseVisualStyleBackColor = true;
            // 
            // cmdConfigModelProperties
            // 
            this.cmdConfigModelProperties.AutoSize = true;
            this.cmdConfigModelProperties.Location = new System.Drawing.Point(297, 152);
            this.cmdConfigModelProperties.Name = "cmdConfigModelProperties";
            this.cmdConfigModelProperties.Size = new System.Drawing.Size(144, 31);
            this.cmdConfigModelProperties.TabIndex = 44;
            this.cmdConfigModelProperties.Text = "Model iProperties";
            this.cmdConfigModelProperties.UseVisualStyleBackColor = true;
            this.cmdConfigModelProperties.Click += new System.EventHandler(this.cmdConfigModelProperties_Click);
            // 
            // chkModelProperties
            // 
            this.chkModelProperties.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkModelProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkModelProperties.Location = new System.Drawing.Point(270, 155);
            this.chkModelProperties.Name = "chkModelProperties";
            this.chkModelProperties.Size = new System.Drawing.Size(154, 26);
            this.chkModelProperties.TabIndex = 43;
            this.chkModelProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkModelProperties.UseVisualStyleBackColor = true;
            // 
            // chkNotes
            // 
            this.chkNotes.Checked = true;
            this.chkNotes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkNotes.Image = global::CalteNix.Properties.Resources.Notes;
            this.chkNotes.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkNotes.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkNotes.Location = new System.Drawing.Point(20, 28);
            this.chkNotes.Name = "chkNotes";
            this.chkNotes.Size = new System.Drawing.Size(230, 26);
            this.chkNotes.TabIndex = 36;
            this.chkNotes.Text = "Drawing notes";
            this.chkNotes.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkNotes.UseVisualStyleBackColor = true;
            // 
            // chkLeaderNotes
            // 
            this.chkLeaderNotes.Checked = true;
            this.chkLeaderNotes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLeaderNotes.Image = global::CalteNix.Properties.Resources.LeaderNote;
            this.chkLeaderNotes.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkLeaderNotes.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkLeaderNotes.Location = new System.Drawing.Point(270, 28);
            this.chkLeaderNotes.Name = "chkLeaderNotes";
            this.chkLeaderNotes.Size = new System.Drawing.Size(235, 26);
            this.chkLeaderNotes.TabIndex = 41;
            this.chkLeaderNotes.Text = "Leader notes";
            this.chkLeaderNotes.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkLeaderNotes.UseVisualStyleBackColor = true;
            // 
            // chkViewIdentifier
            // 
            this.chkViewIdentifier.Checked = true;
            this.chkViewIdentifier.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkViewIdentifier.Image = global::CalteNix.Properties.Resources.ViewIdentifier;
            this.chkViewIdentifier.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkViewIdentifier.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkViewIdentifier.Location = new System.Drawing.Point(270, 92);
            this.chkViewIdentifier.Name = "chkViewIdentifier";
            this.chkViewIdentifier.Size = new System.Drawing.Size(235, 26);
            this.chkViewIdentifier.TabIndex = 42;
            this.chkViewIdentifier.Text = "View identifiers";
            this.chkViewIdentifier.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkViewIdentifier.UseVisualStyleBackColor = true;
            // 
            // chkSketchedSymbols
            // 
            this.chkSketchedSymbols.Checked = true;
            this.chkSketchedSymbols.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSketchedSymbols.Image = global::CalteNix.Properties.Resources.SketchedSymbol;
            this.chkSketchedSymbols.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkSketchedSymbols.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkSketchedSymbols.Location = new System.Drawing.Point(20, 123);
            this.chkSketchedSymbols.Name = "chkSketchedSymbols";
            this.chkSketchedSymbols.Size = new System.Drawing.Size(230, 26);
            this.chkSketchedSymbols.TabIndex = 40;
            this.chkSketchedSymbols.Text = "Sketched symbols";
            this.chkSketchedSymbols.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkSketchedSymbols.UseVisualStyleBackColor = true;
            // 
            // chkCustomTables
            // 
            this.chkCustomTables.Checked = true;
            this.chkCustomTables.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCustomTables.Image = global::CalteNix.Properties.Resources.CustomTable;
            this.chkCustomTables.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkCustomTables.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkCustomTables.Location = new System.Drawing.Point(270, 60);
            this.chkCustomTables.Name = "chkCustomTables";
            this.chkCustomTables.Size = new System.Drawing.Size(235, 26);
            this.chkCustomTables.TabIndex = 39;
            this.chkCustomTables.Text = "Custom tables";
            this.chkCustomTables.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkCustomTables.UseVisualStyleBackColor = true;
            // 
            // chkTitleBlocks
            // 
            this.chkTitleBlocks.Checked = true;
            this.chkTitleBlocks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTitleBlocks.Image = global::CalteNix.Properties.Resources.TitleBlocks;
            this.chkTitleBlocks.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkTitleBlocks.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkTitleBlocks.Location = new System.Drawing.Point(20, 92);
            this.chkTitleBlocks.Name = "chkTitleBlocks";
            this.chkTitleBlocks.Size = new System.Drawing.Size(230, 26);
            this.chkTitleBlocks.TabIndex = 38;
            this.chkTitleBlocks.Text = "Title blocks";
            this.chkTitleBlocks.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkTitleBlocks.UseVisualStyleBackColor = true;
            // 
            // chkPartsLists
            // 
            this.chkPartsLists.Checked = true;
            this.chkPartsLists.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPartsLists.Image = global::CalteNix.Properties.Resources.PartsLists;
            this.chkPartsLists.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkPartsLists.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkPartsLists.Location = new System.Drawing.Point(20, 60);
            this.chkPartsLists.Name = "chkPartsLists";
            this.chkPartsLists.Size = new System.Drawing.Size(230, 26);
            this.chkPartsLists.TabIndex = 37;
            this.chkPartsLists.Text = "Parts lists";
            this.chkPartsLists.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkPartsLists.UseVisualStyleBackColor = true;
            // 
            // grpRelevantColumns
            // 
            this.grpRelevantColumns.Controls.Add(this.chkIProperties);
            this.grpRelevantColumns.Controls.Add(this.txtRelevantColumns);
            this.grpRelevantColumns.Location = new System.Drawing.Point(542, 269);
            this.grpRelevantColumns.Name = "grpRelevantColumns";
            this.grpRelevantColumns.Size = new System.Drawing.Size(309, 154);
            this.grpRelevantColumns.TabIndex = 46;
            this.grpRelevantColumns.TabStop = false;
            this.grpRelevantColumns.Text = "Relevant columns";
            // 
            // chkIProperties
            // 
            this.chkIProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkIProperties.Location = new System.Drawing.Point(8, 123);
            this.chkIProperties.Name = "chkIProperties";
            this.chkIProperties.Size = new System.Drawing.Size(265, 24);
            this.chkIProperties.TabIndex = 37;
            this.chkIProperties.Text = "Store column translations in iProperties";
            this.chkIProperties.UseVisualStyleBackColor = true;
            // 
            // txtRelevantColumns
            // 
            this.txtRelevantColumns.AllowDrop = true;
            this.txtRelevantColumns.Location = new System.Drawing.Point(7, 19);
            this.txtRelevantColumns.Multiline = true;
            this.txtRelevantColumns.Name = "txtRelevantColumns";
            this.txtRelevantColumns.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtRelevantColumns.Size = new System.Drawing.Size(288, 99);
            this.txtRelevantColumns.TabIndex = 0;
            this.txtRelevantColumns.DragEnter += new System.Windows.Forms.DragEventHandler(this.RelevantColumns_DragEnter);
            this.txtRelevantColumns.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtRelevantColumns_KeyDown);
            // 
            // grpRelevantProperties
            // 
            this.grpRelevantProperties.Controls.Add(this.txtRelevantIProperties);
            this.grpRelevantProperties.Location = new System.Drawing.Point(542, 75);
            this.grpRelevantProperties.Name = "grpRelevantProperties";
            this.grpRelevantProperties.Size = new System.Drawing.Size(309, 188);
            this.grpRelevantProperties.TabIndex = 45;
            this.grpRelevantProperties.TabStop = false;
            this.grpRelevantProperties.Text = "Relevant iProperties";
            // 
            // txtRelevantIProperties
            // 
            this.txtRelevantIProperties.AllowDrop = true;
            this.txtRelevantIProperties.Location = new System.Drawing.Point(8, 19);
            this.txtRelevantIProperties.Multiline = true;
            this.txtRelevantIProperties.Name = "txtRelevantIProperties";
            this.txtRelevantIProperties.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtRelevantIProperties.Size = new System.Drawing.Size(287, 163);
            this.txtRelevantIProperties.TabIndex = 1;
            this.txtRelevantIProperties.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtRelevantIProperties_DragEnter);
            this.txtRelevantIProperties.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtRelevantIProperties_KeyDown);
            // 
            // grpSavePathDWG
            // 
            this.grpSavePathDWG.Controls.Add(this.radDrawingSavePath);
            this.grpSavePathDWG.Controls.Add(this.cmdCustomSavePath);
            this.grpSavePathDWG.Controls.Add(this.txtCustomSavePath);
            this.grpSavePathDWG.Controls.Add(this.radCustomSavePath);
            this.grpSavePathDWG.Location = new System.Drawing.Point(12, 485);
            this.grpSavePathDWG.Name = "grpSavePathDWG";
            this.grpSavePathDWG.Size = new System.Drawing.Size(839, 91);
            this.grpSavePathDWG.TabIndex = 54;
            this.grpSavePathDWG.TabStop = false;
            this.grpSavePathDWG.Text = "Save Translated Files ";
            // 
            // radDrawingSavePath
            // 
            this.radDrawingSavePath.AutoSize = true;
            this.radDrawingSavePath.Checked = true;
            this.radDrawingSavePath.Location = new System.Drawing.Point(14, 22);
            this.radDrawingSavePath.Name = "radDrawingSavePath";
            this.radDrawingSavePath.Size = new System.Drawing.Size(116, 17);
            this.radDrawingSavePath.TabIndex = 18;
            this.radDrawingSavePath.TabStop = true;
            this.radDrawingSavePath.Text = "Path of the drawing";
            this.radDrawingSavePath.UseVisualStyleBackColor = true;
            // 
            // cmdCustomSavePath
            // 
            this.cmdCustomSavePath.AutoSize = true;
            this.cmdCustomSavePath.Location = new System.Drawing.Point(799, 51);
            this.cmdCustomSavePath.Name = "cmdCustomSavePath";
            this.cmdCustomSavePath.Size = new System.Drawing.Size(32, 31);
            this.cmdCustomSavePath.TabIndex = 11;
            this.cmdCustomSavePath.Text = "...";
            this.cmdCustomSavePath.UseVisualStyleBackColor = true;
            this.cmdCustomSavePath.Click += new System.EventHandler(this.cmdCustomSavePath_Click);
            // 
            // txtCustomSavePath
            // 
            this.txtCustomSavePath.Location = new System.Drawing.Point(6, 53);
            this.txtCustomSavePath.Name = "txtCustomSavePath";
            this.txtCustomSavePath.ReadOnly = true;
            this.txtCustomSavePath.Size = new System.Drawing.Size(789, 21);
            this.txtCustomSavePath.TabIndex = 10;
            // 
            // radCustomSavePath
            // 
            this.radCustomSavePath.AutoSize = true;
            this.radCustomSavePath.Location = new System.Drawing.Point(270, 22);
            this.radCustomSavePath.Name = "radCustomSavePath";
            this.radCustomSavePath.Size = new System.Drawing.Size(131, 17);
            this.radCustomSavePath.TabIndex = 9;
            this.radCustomSavePath.Text = "Custom Save Directory";
            this.radCustomSavePath.UseVisualStyleBackColor = true;
            // 
            // grpGlobalSettingsPath
            // 
            this.grpGlobalSettingsPath.Controls.Add(this.cmdGlobalSettingsFile);
            this.grpGlobalSettingsPath.Controls.Add(this.txtGlobalPath);
            this.grpGlobalSettingsPath.Location = new System.Drawing.Point(12, 12);
            this.grpGlobalSettingsPath.Name = "grpGlobalSettingsPath";
            this.grpGlobalSettingsPath.Size = new System.Drawing.Size(839, 57);
            this.grpGlobalSettingsPath.TabIndex = 55;
            this.grpGlobalSettingsPath.TabStop = false;
            this.grpGlobalSettingsPath.Text = "Global Settings File";
            // 
            // cmdGlobalSettingsFile
            // 
            this.cmdGlobalSettingsFile.AutoSize = true;
            this.cmdGlobalSettingsFile.Location = new System.Drawing.Point(799, 21);
            this.cmdGlobalSettingsFile.Name = "cmdGlobalSettingsFile";
            this.cmdGlobalSettingsFile.Size = new System.Drawing.Size(32, 31);
            this.cmdGlobalSettingsFile.TabIndex = 11;
            this.cmdGlobalSettingsFile.Text = "...";
            this.cmdGlobalSettingsFile.UseVisualStyleBackColor = true;
            this.cmdGlobalSettingsFile.Click += new System.EventHandler(this.cmdGlobalSettingsFile_Click);
            // 
            // txtGlobalPath
            // 
            this.txtGlobalPath.Location = new System.Drawing.Point(11, 23);
            this.txtGlobalPath.Name = "txtGlobalPath";
            this.txtGlobalPath.ReadOnly = true;
            this.txtGlobalPath.Size = new System.Drawing.Size(784, 21);
            this.txtGlobalPath.TabIndex = 10;
            // 
            // cmdLayers
            // 
            this.cmdLayers.AutoSize = true;
            this.cmdLayers.Location = new System.Drawing.Point(143, 17);
            this.cmdLayers.Name = "cmdLayers";
            this.cmdLayers.Size = new System.Drawing.Size(152, 31);
            this.cmdLayers.TabIndex = 56;
            this.cmdLayers.Text = "Layer Definition";
            this.cmdLayers.UseVisualStyleBackColor = true;
            this.cmdLayers.Click += new System.EventHandler(this.cmdLayers_Click);
            // 
            // grpRelevantLayers
            // 
            this.grpRelevantLayers.Controls.Add(this.chkLayerFilter);
            this.grpRelevantLayers.Controls.Add(this.cmdLayers);
            this.grpRelevantLayers.Location = new System.Drawing.Point(542, 429);
            this.grpRelevantLayers.Name = "grpRelevantLayers";
            this.grpRelevantLayers.Size = new System.Drawing.Size(309, 55);
            this.grpRelevantLayers.TabIndex = 47;
            this.grpRelevantLayers.TabStop = false;
            this.grpRelevantLayers.Text = "Relevant Layers";
            // 
            // chkLayerFilter
            // 
            this.chkLayerFilter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkLayerFilter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkLayerFilter.Location = new System.Drawing.Point(8, 20);
            this.chkLayerFilter.Name = "chkLayerFilter";
            this.chkLayerFilter.Size = new System.Drawing.Size(109, 26);
            this.chkLayerFilter.TabIndex = 57;
            this.chkLayerFilter.Text = "Filter Layers";
            this.chkLayerFilter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkLayerFilter.UseVisualStyleBackColor = true;
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.AutoSize = true;
            this.cmdClose.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdClose.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(108)))), ((int)(((byte)(152)))));
            this.cmdClose.Image = global::CalteNix.Properties.Resources.exit;
            this.cmdClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdClose.Location = new System.Drawing.Point(694, 585);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(160, 39);
            this.cmdClose.TabIndex = 47;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // cmdSave
            // 
            this.cmdSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSave.AutoSize = true;
            this.cmdSave.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdSave.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(108)))), ((int)(((byte)(152)))));
            this.cmdSave.Image = global::CalteNix.Properties.Resources.save;
            this.cmdSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdSave.Location = new System.Drawing.Point(528, 585);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(160, 39);
            this.cmdSave.TabIndex = 48;
            this.cmdSave.Text = "Save";
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // lvwPropertiesSettings
            // 
            this.lvwPropertiesSettings.AllowColumnSorting = true;
            this.lvwPropertiesSettings.AllowDrop = true;
            this.lvwPropertiesSettings.AllowReorder = true;
            this.lvwPropertiesSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmSelectedProperties});
            this.lvwPropertiesSettings.ContextMenuStrip = this.ctxListView;
            this.lvwPropertiesSettings.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1});
            this.lvwPropertiesSettings.LineColor = System.Drawing.Color.Orange;
            this.lvwPropertiesSettings.Location = new System.Drawing.Point(951, 211);
            this.lvwPropertiesSettings.Name = "lvwPropertiesSettings";
            this.lvwPropertiesSettings.Size = new System.Drawing.Size(239, 143);
            this.lvwPropertiesSettings.TabIndex = 34;
            this.lvwPropertiesSettings.UseCompatibleStateImageBehavior = false;
            this.lvwPropertiesSettings.View = System.Windows.Forms.View.Details;
            this.lvwPropertiesSettings.Visible = false;
            this.lvwPropertiesSettings.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvwPropertiesSettings_KeyDown);
            // 
            // clmSelectedProperties
            // 
            this.clmSelectedProperties.Text = "Selected iProperties";
            this.clmSelectedProperties.Width = 199;
            // 
            // lvwPartsListsSettings
            // 
            this.lvwPartsListsSettings.AllowColumnSorting = true;
            this.lvwPartsListsSettings.AllowDrop = true;
            this.lvwPartsListsSettings.AllowReorder = true;
            this.lvwPartsListsSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmPartListColums});
            this.lvwPartsListsSettings.ContextMenuStrip = this.ctxListView;
            this.lvwPartsListsSettings.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem2,
            listViewItem3,
            listViewItem4});
            this.lvwPartsListsSettings.LineColor = System.Drawing.Color.Orange;
            this.lvwPartsListsSettings.Location = new System.Drawing.Point(951, 75);
            this.lvwPartsListsSettings.Name = "lvwPartsListsSettings";
            this.lvwPartsListsSettings.Size = new System.Drawing.Size(239, 123);
            this.lvwPartsListsSettings.TabIndex = 35;
            this.lvwPartsListsSettings.UseCompatibleStateImageBehavior = false;
            this.lvwPartsListsSettings.View = System.Windows.Forms.View.Details;
            this.lvwPartsListsSettings.Visible = false;
            this.lvwPartsListsSettings.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvwPartsListsSettings_KeyDown);
            // 
            // clmPartListColums
            // 
            this.clmPartListColums.Text = "Part List Columns";
            this.clmPartListColums.Width = 195;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkSkipIsolatedNumbers);
            this.groupBox1.Controls.Add(this.chkSkipSingleCharacters);
            this.groupBox1.Controls.Add(this.chkTrimWhiteSpace);
            this.groupBox1.Location = new System.Drawing.Point(12, 168);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(524, 89);
            this.groupBox1.TabIndex = 56;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Text filter";
            // 
            // chkSkipIsolatedNumbers
            // 
            this.chkSkipIsolatedNumbers.Checked = true;
            this.chkSkipIsolatedNumbers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSkipIsolatedNumbers.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkSkipIsolatedNumbers.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkSkipIsolatedNumbers.Location = new System.Drawing.Point(270, 54);
            this.chkSkipIsolatedNumbers.Name = "chkSkipIsolatedNumbers";
            this.chkSkipIsolatedNumbers.Size = new System.Drawing.Size(197, 26);
            this.chkSkipIsolatedNumbers.TabIndex = 46;
            this.chkSkipIsolatedNumbers.Text = "Ignore isolated numeric texts";
            this.chkSkipIsolatedNumbers.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkSkipIsolatedNumbers.UseVisualStyleBackColor = true;
            // 
            // chkSkipSingleCharacters
            // 
            this.chkSkipSingleCharacters.Checked = true;
            this.chkSkipSingleCharacters.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSkipSingleCharacters.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkSkipSingleCharacters.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkSkipSingleCharacters.Location = new System.Drawing.Point(20, 54);
            this.chkSkipSingleCharacters.Name = "chkSkipSingleCharacters";
            this.chkSkipSingleCharacters.Size = new System.Drawing.Size(188, 26);
            this.chkSkipSingleCharacters.TabIndex = 45;
            this.chkSkipSingleCharacters.Text = "Ignore single character texts";
            this.chkSkipSingleCharacters.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkSkipSingleCharacters.UseVisualStyleBackColor = true;
            // 
            // frmTranlsationSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(866, 630);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpRelevantLayers);
            this.Controls.Add(this.grpGlobalSettingsPath);
            this.Controls.Add(this.grpSavePathDWG);
            this.Controls.Add(this.lvwPropertiesSettings);
            this.Controls.Add(this.lvwPartsListsSettings);
            this.Controls.Add(this.grpFileFilter);
            this.Controls.Add(this.grpRelevantColumns);
            this.Controls.Add(this.grpRelevantInventorObjects);
            this.Controls.Add(this.grpRelevantProperties);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.cmdSave);
            this.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmTranlsationSettings";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Translation settings";
            this.Shown += new System.EventHandler(this.frmTranslationSettings_Shown);
            this.ctxListView.ResumeLayout(false);
            this.grpFileFilter.ResumeLayout(false);
            this.grpRelevantInventorObjects.ResumeLayout(false);
            this.grpRelevantInventorObjects.PerformLayout();
            this.grpRelevantColumns.ResumeLayout(false);
            this.grpRelevantColumns.PerformLayout();
            this.grpRelevantProperties.ResumeLayout(false);
            this.grpRelevantProperties.PerformLayout();
            this.grpSavePathDWG.ResumeLayout(false);
            this.grpSavePathDWG.PerformLayout();
            this.grpGlobalSettingsPath.ResumeLayout(false);
            this.grpGlobalSettingsPath.PerformLayout();
            this.grpRelevantLayers.ResumeLayout(false);
            this.grpRelevantLayers.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
