/*
 * Lets the user build a file-naming scheme as an ordered list of name elements (drawing filename,
 * iProperty, literal string, timestamp) and hands it back as an FX64ConvertedFileName. Each add
 * handler creates an FX64NameElement, stores it in the Tag of a new two-column ListView row (name,
 * value) and then calls fillResultText to rebuild the schema and example previews. The ListView
 * rows are the working state. ReturnName is rewritten from the row tags, in display order, only
 * when OK is accepted. The property, string and timestamp sub-dialogs are created on first use and
 * kept for later clicks. Both constructors must run InitializeComponent before InitializeLanguage
 * and setClassToList, because both of those touch the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Inventor;

namespace PeldaRix.NameGenerator
{
    public class frmNameGenerator : Form
    {
        #region public
        /// <summary>
        /// Created on first click if still null, then reused, so the dialog keeps its state between
        /// additions.
        /// </summary>
        public frmSelectProperty selectProp = null;
        public frmStringInput selectString = null;
        public frmTimeStamp timeStamp = null;
        /// <summary>
        /// Result object; it is only overwritten by cmdOK_Click, so Cancel leaves it as it was.
        /// </summary>
        private FX64ConvertedFileName returnName = new FX64ConvertedFileName();
        
        public FX64ConvertedFileName ReturnName
        {
            get
            {
                return returnName;
            }
            set
            {
                returnName = value;
            }
        }

        private ApprenticeServerComponent _apprentice;

        public ApprenticeServerComponent Apprentice
        {
            get
            {
                return _apprentice;
            }
            set
            {
                _apprentice = value;
            }
        }
        #endregion

        /// <summary>
        /// Text of the OK warning; it is filled by InitializeLanguage and stays empty if that
        /// method fails before assigning it.
        /// </summary>
        private string msgOkElements = "";

        /// <summary>
        /// Starts from an empty FX64ConvertedFileName, so setClassToList adds no rows here, but it
        /// still initializes the checkbox and the preview.
        /// </summary>
        public frmNameGenerator(string language, System.Drawing.Font displayFont)
        {
            InitializeComponent();
            _language = language;
            InitializeLanguage();
            // The shared display font is stored now and applied to the form later, in
            // frmNameGenerator_Load.
            TORDARIX_Utility.DisplayFont = displayFont;
            setClassToList(ReturnName);
        }

        /// <summary>
        /// ReturnName is set before setClassToList so the list shows the existing scheme; OK later
        /// writes into that same ReturnName object.
        /// </summary>
        public frmNameGenerator(FX64ConvertedFileName oldString, string language, System.Drawing.Font displayFont)
        {
            InitializeComponent();
            _language = language;
            InitializeLanguage();
            ReturnName = oldString;
            TORDARIX_Utility.DisplayFont = displayFont;
            setClassToList(ReturnName);
        }
        #region languages
        /// <summary>
        /// Only the exact value "Deutsch" selects German; any other value, including null, gives
        /// English.
        /// </summary>
        private string _language;
        /// <summary>
        /// Overwrites the German default texts set by InitializeComponent; any exception is
        /// swallowed, leaving the texts it had not reached yet unchanged.
        /// </summary>
        private void InitializeLanguage()
        {
            // default is english, else "Deutsch" => German
            try
            {
                if (_language == "Deutsch")
                {
                    this.Text = "TORDARIX Filename Generator";
                    groupBox1.Text = "Dateinamen definieren";
                    lblScheme.Text = "Schema:";
                    cmdClearList.Text = "Liste leeren";
                    cmdDeleteSelected.Text = "Ausgewählten löschen";
                    columnHeader1.Text = "Name";
                    columnHeader2.Text = "Wert/Beispiel";
                    lblExample.Text = "Beispiel:";
                    groupBox2.Text = "Element hinzufügen";
                    cmdTimeStamp.Text = "Zeitstempel";
                    cmdAddString.Text = "Zeichen /-kette";
                    cmdSelectIProp.Text = "iProperty";
                    cmdAddFilename.Text = "Dateiname der Zeichnung";
                    chkFilenameWithExtension.Text = "mit Dateiendung (.idw/.dwg)";
                    cmdCancel.Text = "Abbruch";
                    cmdOK.Text = "OK";
                    chkIgnoreOrphanStrings.Text = "Zeichenketten vor leeren iProperties weglassen";
                    
                    //dialogs
                    msgOkElements = "Es muss mindestens ein Namenselement zur Generierung der Dateinamen ausgewählt werden!";
                }
                else
                {
                    this.Text = "TORDARIX Filename Generator";
                    groupBox1.Text = "Define Filename";
                    lblScheme.Text = "Schema:";
                    cmdClearList.Text = "Clear List";
                    cmdDeleteSelected.Text = "Delete Selected";
                    columnHeader1.Text = "Name";
                    columnHeader2.Text = "Value/Example";
                    lblExample.Text = "Example:";
                    groupBox2.Text = "Add Element";
                    cmdTimeStamp.Text = "Timestamp";
                    cmdAddString.Text = "Character / String";
                    cmdSelectIProp.Text = "iProperty";
                    cmdAddFilename.Text = "Drawing Filename";
                    chkFilenameWithExtension.Text = "with Extension (.idw/.dwg)";
                    cmdCancel.Text = "Cancel";
                    cmdOK.Text = "OK";
                    chkIgnoreOrphanStrings.Text = "omit Strings ahead of empty iProperties";

                    //dialogs
                    msgOkElements = "You need to select at least one name element to generate the file names";
                }
            }
            catch (System.Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Each row's Tag keeps the original element, so cmdOK_Click can rebuild the result from
        /// the tags rather than from the displayed text.
        /// </summary>
        private void setClassToList(FX64ConvertedFileName oldString)
        {
            // fill ListView with existing class
            foreach(FX64NameElement element in oldString.NameElements)
            {
                System.Windows.Forms.ListViewItem litem = new System.Windows.Forms.ListViewItem(new string[] {element.Name, element.Value});
                litem.Tag = element;
                lvwElements.Items.Add(litem);
            }
            chkIgnoreOrphanStrings.Checked = oldString.IgnoreOrphanStrings;
            fillResultText();
        }
        /// <summary>
        /// The row shows the property's name and value as they are when it is chosen; the iProperty
        /// element keeps the FX64iProperty object itself as well.
        /// </summary>
        private void cmdSelectIProp_Click(object sender, EventArgs e)
        {
            FX64iProperty prop = null;
            // open frmSelectProperty-Dialog
            if (selectProp == null)
            {
                // Apprentice must be set before the first click, because it is handed to the
                // selection dialog only when that dialog is created.
                selectProp = new frmSelectProperty(Apprentice, _language);
            }
            if (selectProp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                prop = selectProp.selectedProp;
                // Element for ListView
                FX64NameElement newElement = new FX64NameElement(prop.PropName, prop.PropValue, NameElementType.iProperty, prop);
                System.Windows.Forms.ListViewItem newItem = new System.Windows.Forms.ListViewItem(new string[] {prop.PropName, prop.PropValue});
                newItem.Tag = newElement;
                lvwElements.Items.Add(newItem);
                fillResultText();
            }
        }

        private void cmdAddString_Click(object sender, EventArgs e)
        {
            string selectedString = "";

            if (selectString == null)
            {
                selectString = new frmStringInput(_language);
            }
            if (selectString.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                selectedString = selectString.selectedString;
                // Element for ListView
                int i = getNewStringIndex();
                FX64NameElement newElement = new FX64NameElement("String" + i.ToString(), selectedString, NameElementType.String);
                System.Windows.Forms.ListViewItem newItem = new System.Windows.Forms.ListViewItem(new string[] { "String" + i.ToString(), selectedString });
                newItem.Tag = newElement;
                lvwElements.Items.Add(newItem);
                fillResultText();
            }
        }

        /// <summary>
        /// Finds the highest number N among first-column names containing "String" and returns N+1,
        /// or 0 when none exist. With String0 and String2 present, maxIndex becomes 2 and 3 is
        /// returned. Any first-column name containing "String" is expected to be "String" plus an
        /// integer, because Convert.ToInt32 throws on any other remainder.
        /// </summary>
        private int getNewStringIndex()
        {
            // index for naming dubble names like String1, String2, ...
            int maxIndex = -1;
            int currentIndex = -1;
            foreach (System.Windows.Forms.ListViewItem item in lvwElements.Items)
            {
                if (item.SubItems[0].Text.Contains("String"))
                {
                    currentIndex = Convert.ToInt32(item.SubItems[0].Text.Replace("String", ""));
                    if (currentIndex > maxIndex)
                    {
                        maxIndex = currentIndex;
                    }
                }
            }
            return maxIndex + 1;
        }

        /// <summary>
        /// Builds the preview from the rows in display order. Values are joined with no separator,
        /// followed by ".pdf", and names are joined with " - ", followed by
        /// "ConvertedFileExtension". Rows Filename/"Drawing1" and String0/"_A" give
        /// "Drawing1_A.pdf" and "Filename - String0 - ConvertedFileExtension". An empty list gives
        /// ".pdf" and "ConvertedFileExtension".
        /// </summary>
        private void fillResultText()
        {
            // generate example string
            txtExample.Clear();
            txtSchema.Clear();
            System.Text.StringBuilder example = new StringBuilder();
            System.Text.StringBuilder schema = new StringBuilder();

            foreach (System.Windows.Forms.ListViewItem item in lvwElements.Items)
            {
                example.Append(item.SubItems[1].Text);
                schema.Append(item.SubItems[0].Text);
                schema.Append(" - ");
            }
            example.Append(".pdf");
            schema.Append("ConvertedFileExtension");
            txtExample.Text = example.ToString();
            txtSchema.Text = schema.ToString();
        }

        /// <summary>
        /// The list allows reordering, and the preview depends on row order, so it is rebuilt after
        /// a drop.
        /// </summary>
        private void lvwElements_DragDrop(object sender, DragEventArgs e)
        {
            fillResultText();
        }
        /// <summary>
        /// Adds a placeholder example value ("Drawing1" or "Drawing1.idw"); the checkbox state is
        /// read at click time and fixed into the element's name.
        /// </summary>
        private void cmdAddFilename_Click(object sender, EventArgs e)
        {
            FX64NameElement newElement = null;
            System.Windows.Forms.ListViewItem newItem = null;
            if(chkFilenameWithExtension.Checked)
            {
                newElement = new FX64NameElement("FilenameAndExtension", "Drawing1.idw", NameElementType.Filename);
                newItem = new System.Windows.Forms.ListViewItem(new string[] {"FilenameAndExtension", "Drawing1.idw"});
            }
            else
            {
                newElement = new FX64NameElement("Filename", "Drawing1", NameElementType.Filename);
                newItem = new System.Windows.Forms.ListViewItem(new string[] {"Filename", "Drawing1"});
            }
            newItem.Tag = newElement;
            lvwElements.Items.Add(newItem);
            fillResultText();
        }

        /// <summary>
        /// Keeps Delete Selected enabled only while a row is selected, which lets
        /// cmdDeleteSelected_Click index SelectedIndices[0] directly.
        /// </summary>
        private void lvwElements_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(lvwElements.SelectedIndices.Count > 0)
                cmdDeleteSelected.Enabled = true;
            else
                cmdDeleteSelected.Enabled = false;
        }

        private void cmdDeleteSelected_Click(object sender, EventArgs e)
        {
            // delete selected items
            lvwElements.BeginUpdate();
            // MultiSelect is false, so at most one row is selected and index 0 is that row.
            lvwElements.Items.RemoveAt(lvwElements.SelectedIndices[0]);
            lvwElements.EndUpdate();
            fillResultText();
        }

        private void cmdClearList_Click(object sender, EventArgs e)
        {
            // clear all items in list
            lvwElements.BeginUpdate();
            lvwElements.Items.Clear();
            lvwElements.EndUpdate();
            fillResultText();
        }

        private void cmdTimeStamp_Click(object sender, EventArgs e)
        {
            string selectedFormatString = "";

            if (timeStamp == null)
            {
                timeStamp = new frmTimeStamp(_language);
            }
            if (timeStamp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The element name is the two format parts joined with "/"; its value is the
                // current time formatted at the moment of adding, so the preview shows that moment
                // and not the time of conversion.
                selectedFormatString = timeStamp.TSC + "/" + timeStamp.TSS;
                // Element for ListView
                FX64NameElement newElement = new FX64NameElement(selectedFormatString, FX64TimeStamp.getFormattedCurrentDateTime(selectedFormatString), NameElementType.Timestamp);
                System.Windows.Forms.ListViewItem newItem = new System.Windows.Forms.ListViewItem(new string[] { selectedFormatString, FX64TimeStamp.getFormattedCurrentDateTime(selectedFormatString) });
                newItem.Tag = newElement;
                lvwElements.Items.Add(newItem);
                fillResultText();
            }
        }

        /// <summary>
        /// Refuses to close with an empty list and shows msgOkElements instead. Otherwise it
        /// replaces all elements of returnName with the row tags, in display order, and copies the
        /// orphan-string flag.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // fill classes with values of listView
            if (lvwElements.Items.Count > 0)
            {
                returnName.NameElements.Clear();
                foreach(System.Windows.Forms.ListViewItem item in lvwElements.Items)
                {
                    // Every Tag is set by this form to an FX64NameElement, so the "as" cast
                    // matches each row.
                    returnName.addElement(item.Tag as FX64NameElement);
                }
                returnName.IgnoreOrphanStrings = chkIgnoreOrphanStrings.Checked;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(msgOkElements, System.Windows.Forms.Application.ProductName);
            }

        }

        /// <summary>
        /// The result object is left untouched; the designer also gives this button a DialogResult
        /// of Cancel.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Same single-row removal as cmdDeleteSelected_Click, but it checks for a selection itself
        /// because no button state guards this path.
        /// </summary>
        private void lvwElements_KeyDown(object sender, KeyEventArgs e)
        {
            // delete element with "Delete"-Button
            if (e.KeyData == System.Windows.Forms.Keys.Delete)
            {
                if (lvwElements.SelectedIndices.Count > 0)
                {
                    lvwElements.BeginUpdate();
                    lvwElements.Items.RemoveAt(lvwElements.SelectedIndices[0]);
                    lvwElements.EndUpdate();
                    fillResultText();
                }
            }
        }

        /// <summary>
        /// Applies the font passed to the constructor once the form loads, replacing the Segoe UI
        /// default from InitializeComponent.
        /// </summary>
        private void frmNameGenerator_Load(object sender, EventArgs e)
        {
            this.Font = TORDARIX_Utility.DisplayFont;
            this.Invalidate();
        }

        /// <summary>
        /// Disposes the designer component container when disposing is true, then lets the base
        /// Form release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: creates the controls, sets German default texts that InitializeLanguage
        /// replaces, and wires every event handler used above. The element list uses
        /// TORDARIX_ListView with drag-drop reordering and single selection, and Delete Selected
        /// starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkIgnoreOrphanStrings = new System.Windows.Forms.CheckBox();
            this.lblScheme = new System.Windows.Forms.Label();
            this.txtSchema = new System.Windows.Forms.TextBox();
            this.cmdClearList = new System.Windows.Forms.Button();
            this.cmdDeleteSelected = new System.Windows.Forms.Button();
            this.lvwElements = new PeldaRix.NameGenerator.TORDARIX_ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.lblExample = new System.Windows.Forms.Label();
            this.txtExample = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdTimeStamp = new System.Windows.Forms.Button();
            this.cmdAddString = new System.Windows.Forms.Button();
            this.cmdSelectIProp = new System.Windows.Forms.Button();
            this.cmdAddFilename = new System.Windows.Forms.Button();
            this.chkFilenameWithExtension = new System.Windows.Forms.CheckBox();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.chkIgnoreOrphanStrings);
            this.groupBox1.Controls.Add(this.lblScheme);
            this.groupBox1.Controls.Add(this.txtSchema);
            this.groupBox1.Controls.Add(this.cmdClearList);
            this.groupBox1.Controls.Add(this.cmdDeleteSelected);
            this.groupBox1.Controls.Add(this.lvwElements);
            this.groupBox1.Controls.Add(this.lblExample);
            this.groupBox1.Controls.Add(this.txtExample);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Location = new System.Drawing.Point(16, 15);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(583, 660);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Dateinamen definieren";
            // 
            // chkIgnoreOrphanStrings
            // 
            this.chkIgnoreOrphanStrings.AutoSize = true;
            this.chkIgnoreOrphanStrings.Location = new System.Drawing.Point(23, 267);
            this.chkIgnoreOrphanStrings.Margin = new System.Windows.Forms.Padding(4);
            this.chkIgnoreOrphanStrings.Name = "chkIgnoreOrphanStrings";
            this.chkIgnoreOrphanStrings.Size = new System.Drawing.Size(341, 24);
            this.chkIgnoreOrphanStrings.TabIndex = 58;
            this.chkIgnoreOrphanStrings.Text = "Zeichenketten vor leeren iProperties weglassen";
            this.chkIgnoreOrphanStrings.UseVisualStyleBackColor = true;
            // 
            // lblScheme
            // 
            this.lblScheme.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblScheme.AutoSize = true;
            this.lblScheme.Location = new System.Drawing.Point(19, 576);
            this.lblScheme.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblScheme.Name = "lblScheme";
            this.lblScheme.Size = new System.Drawing.Size(64, 20);
            this.lblScheme.TabIndex = 57;
            this.lblScheme.Text = "Schema:";
            // 
            // txtSchema
            // 
            this.txtSchema.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSchema.BackColor = System.Drawing.Color.White;
            this.txtSchema.ForeColor = System.Drawing.Color.DimGray;
            this.txtSchema.Location = new System.Drawing.Point(112, 573);
            this.txtSchema.Margin = new System.Windows.Forms.Padding(4);
            this.txtSchema.Name = "txtSchema";
            this.txtSchema.ReadOnly = true;
            this.txtSchema.Size = new System.Drawing.Size(448, 27);
            this.txtSchema.TabIndex = 56;
            // 
            // cmdClearList
            // 
            this.cmdClearList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClearList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdClearList.Location = new System.Drawing.Point(112, 525);
            this.cmdClearList.Margin = new System.Windows.Forms.Padding(4);
            this.cmdClearList.Name = "cmdClearList";
            this.cmdClearList.Size = new System.Drawing.Size(220, 32);
            this.cmdClearList.TabIndex = 55;
            this.cmdClearList.Text = "Liste leeren";
            this.cmdClearList.UseVisualStyleBackColor = true;
            this.cmdClearList.Click += new System.EventHandler(this.cmdClearList_Click);
            // 
            // cmdDeleteSelected
            // 
            this.cmdDeleteSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDeleteSelected.Enabled = false;
            this.cmdDeleteSelected.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDeleteSelected.Location = new System.Drawing.Point(340, 525);
            this.cmdDeleteSelected.Margin = new System.Windows.Forms.Padding(4);
            this.cmdDeleteSelected.Name = "cmdDeleteSelected";
            this.cmdDeleteSelected.Size = new System.Drawing.Size(220, 32);
            this.cmdDeleteSelected.TabIndex = 54;
            this.cmdDeleteSelected.Text = "Ausgewählten löschen";
            this.cmdDeleteSelected.UseVisualStyleBackColor = true;
            this.cmdDeleteSelected.Click += new System.EventHandler(this.cmdDeleteSelected_Click);
            // 
            // lvwElements
            // 
            this.lvwElements.AllowColumnSorting = false;
            this.lvwElements.AllowDrop = true;
            this.lvwElements.AllowReorder = true;
            this.lvwElements.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwElements.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvwElements.ForeColor = System.Drawing.Color.DimGray;
            this.lvwElements.FullRowSelect = true;
            this.lvwElements.GridLines = true;
            this.lvwElements.LineColor = System.Drawing.Color.Orange;
            this.lvwElements.Location = new System.Drawing.Point(23, 310);
            this.lvwElements.Margin = new System.Windows.Forms.Padding(4);
            this.lvwElements.MultiSelect = false;
            this.lvwElements.Name = "lvwElements";
            this.lvwElements.Size = new System.Drawing.Size(537, 189);
            this.lvwElements.TabIndex = 53;
            this.lvwElements.UseCompatibleStateImageBehavior = false;
            this.lvwElements.View = System.Windows.Forms.View.Details;
            this.lvwElements.SelectedIndexChanged += new System.EventHandler(this.lvwElements_SelectedIndexChanged);
            this.lvwElements.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvwElements_DragDrop);
            this.lvwElements.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvwElements_KeyDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 215;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value/Example";
            this.columnHeader2.Width = 251;
            // 
            // lblExample
            // 
            this.lblExample.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblExample.AutoSize = true;
            this.lblExample.Location = new System.Drawing.Point(19, 618);
            this.lblExample.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblExample.Name = "lblExample";
            this.lblExample.Size = new System.Drawing.Size(64, 20);
            this.lblExample.TabIndex = 52;
            this.lblExample.Text = "Beispiel:";
            // 
            // txtExample
            // 
            this.txtExample.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExample.BackColor = System.Drawing.Color.White;
            this.txtExample.ForeColor = System.Drawing.Color.DimGray;
            this.txtExample.Location = new System.Drawing.Point(112, 615);
            this.txtExample.Margin = new System.Windows.Forms.Padding(4);
            this.txtExample.Name = "txtExample";
            this.txtExample.ReadOnly = true;
            this.txtExample.Size = new System.Drawing.Size(448, 27);
            this.txtExample.TabIndex = 51;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.cmdTimeStamp);
            this.groupBox2.Controls.Add(this.cmdAddString);
            this.groupBox2.Controls.Add(this.cmdSelectIProp);
            this.groupBox2.Controls.Add(this.cmdAddFilename);
            this.groupBox2.Controls.Add(this.chkFilenameWithExtension);
            this.groupBox2.Location = new System.Drawing.Point(23, 35);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(537, 214);
            this.groupBox2.TabIndex = 50;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Element hinzufügen";
            // 
            // cmdTimeStamp
            // 
            this.cmdTimeStamp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdTimeStamp.Location = new System.Drawing.Point(21, 163);
            this.cmdTimeStamp.Margin = new System.Windows.Forms.Padding(4);
            this.cmdTimeStamp.Name = "cmdTimeStamp";
            this.cmdTimeStamp.Size = new System.Drawing.Size(240, 30);
            this.cmdTimeStamp.TabIndex = 54;
            this.cmdTimeStamp.Text = "Zeitstempel";
            this.cmdTimeStamp.UseVisualStyleBackColor = true;
            this.cmdTimeStamp.Click += new System.EventHandler(this.cmdTimeStamp_Click);
            // 
            // cmdAddString
            // 
            this.cmdAddString.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdAddString.Location = new System.Drawing.Point(21, 121);
            this.cmdAddString.Margin = new System.Windows.Forms.Padding(4);
            this.cmdAddString.Name = "cmdAddString";
            this.cmdAddString.Size = new System.Drawing.Size(240, 30);
            this.cmdAddString.TabIndex = 53;
            this.cmdAddString.Text = "Zeichen /-kette";
            this.cmdAddString.UseVisualStyleBackColor = true;
            this.cmdAddString.Click += new System.EventHandler(this.cmdAddString_Click);
            // 
            // cmdSelectIProp
            // 
            this.cmdSelectIProp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSelectIProp.Location = new System.Drawing.Point(21, 79);
            this.cmdSelectIProp.Margin = new System.Windows.Forms.Padding(4);
            this.cmdSelectIProp.Name = "cmdSelectIProp";
            this.cmdSelectIProp.Size = new System.Drawing.Size(240, 30);
            this.cmdSelectIProp.TabIndex = 52;
            this.cmdSelectIProp.Text = "iProperty\r\n";
            this.cmdSelectIProp.UseVisualStyleBackColor = true;
            this.cmdSelectIProp.Click += new System.EventHandler(this.cmdSelectIProp_Click);
            // 
            // cmdAddFilename
            // 
            this.cmdAddFilename.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdAddFilename.Location = new System.Drawing.Point(21, 39);
            this.cmdAddFilename.Margin = new System.Windows.Forms.Padding(4);
            this.cmdAddFilename.Name = "cmdAddFilename";
            this.cmdAddFilename.Size = new System.Drawing.Size(240, 30);
            this.cmdAddFilename.TabIndex = 51;
            this.cmdAddFilename.Text = "Dateiname der Zeichnung";
            this.cmdAddFilename.UseVisualStyleBackColor = true;
            this.cmdAddFilename.Click += new System.EventHandler(this.cmdAddFilename_Click);
            // 
            // chkFilenameWithExtension
            // 
            this.chkFilenameWithExtension.AutoSize = true;
            this.chkFilenameWithExtension.Location = new System.Drawing.Point(286, 43);
            this.chkFilenameWithExtension.Margin = new System.Windows.Forms.Padding(4);
            this.chkFilenameWithExtension.Name = "chkFilenameWithExtension";
            this.chkFilenameWithExtension.Size = new System.Drawing.Size(222, 24);
            this.chkFilenameWithExtension.TabIndex = 50;
            this.chkFilenameWithExtension.Text = "mit Dateiendung (.idw/.dwg)";
            this.chkFilenameWithExtension.UseVisualStyleBackColor = true;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Location = new System.Drawing.Point(379, 698);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(4);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(220, 32);
            this.cmdCancel.TabIndex = 19;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Location = new System.Drawing.Point(151, 698);
            this.cmdOK.Margin = new System.Windows.Forms.Padding(4);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(220, 32);
            this.cmdOK.TabIndex = 20;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // frmNameGenerator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(615, 741);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.DimGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(507, 525);
            this.Name = "frmNameGenerator";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TORDARIX Filename Generator";
            this.Load += new System.EventHandler(this.frmNameGenerator_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cmdSelectIProp;
        private System.Windows.Forms.Button cmdAddFilename;
        private System.Windows.Forms.CheckBox chkFilenameWithExtension;
        private System.Windows.Forms.Label lblExample;
        private System.Windows.Forms.TextBox txtExample;
        private System.Windows.Forms.Button cmdAddString;
        /// <summary>
        /// Holds the scheme being edited; row order is element order, and each Tag is the
        /// FX64NameElement behind the row.
        /// </summary>
        private TORDARIX_ListView lvwElements;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button cmdClearList;
        private System.Windows.Forms.Button cmdDeleteSelected;
        private System.Windows.Forms.Label lblScheme;
        private System.Windows.Forms.TextBox txtSchema;
        private System.Windows.Forms.Button cmdTimeStamp;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.CheckBox chkIgnoreOrphanStrings;
        /// <summary>
        /// Designer container that Dispose releases when it is not null.
        /// </summary>
        private IContainer components = null;
    }
}
