/*
 * Lets the user pick one iProperty, either from a built-in list of standard property placeholders
 * or from the property sets of an Inventor file read through the Apprentice server. When the form
 * is shown, the list is filled from the file if "from file" is checked and the path exists, and
 * from the built-in set otherwise; browsing or switching to "from file" reads the file again.
 * fillListView groups the rows by set name and stores each FX64iProperty in its row's Tag.
 * cmdAccept_Click reads that Tag back into selectedProp, sets ModelProperty from the checkbox and
 * closes the form with OK, so the caller reads selectedProp only after an OK result.
 */
using System;
using System.Windows.Forms;
using Inventor;

namespace RalmeNo
{
    /// <summary>
    /// Summary description for frmSelectProperty.
    /// </summary>
    public class frmSelectProperty : System.Windows.Forms.Form
    {
        /// <summary>
        /// Apprentice server used to open files. It may be null when passed to the constructor;
        /// getPropsFromFile then creates one on the first read and keeps it for later reads.
        /// </summary>
        private Inventor.ApprenticeServerComponent _apprentice;
        /// <summary>
        /// Backing field for selectedProp. It stays null until cmdAccept_Click assigns it from the
        /// selected row's Tag.
        /// </summary>
        private FX64iProperty _selectedProp;
        private System.Windows.Forms.ColumnHeader clmName;
        private System.Windows.Forms.ColumnHeader clmValue;
        private System.Windows.Forms.Button cmdAccept;
        private System.Windows.Forms.ListView lvwProperties;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.GroupBox grpSelectSource;
        private System.Windows.Forms.Button cmdOpenFile;
        private System.Windows.Forms.TextBox txtFilePath;
        private System.Windows.Forms.RadioButton radFromFile;
        private System.Windows.Forms.RadioButton radDefault;
        private System.Windows.Forms.OpenFileDialog ofdFileSelection;
        private System.Windows.Forms.CheckBox chkModelProperties;

        public FX64iProperty selectedProp { get { return _selectedProp; } set { _selectedProp = value; } }

        /// <summary>
        /// Message texts shown in message boxes. They are empty until InitializeLanguage fills them
        /// in the constructor.
        /// </summary>
        private string msgSpecialChars = "";
        private string msgNoProp = "";
        private string msgReadFail = "";
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// InitializeComponent must run before InitializeLanguage, because the latter writes texts
        /// onto controls that the former creates.
        /// </summary>
        public frmSelectProperty(Inventor.ApprenticeServerComponent apprentice, string language)
        {
            InitializeComponent();
            InitializeLanguage(language);
            _apprentice = apprentice;
        }

        /// <summary>
        /// Only the exact, case-sensitive string "Deutsch" selects German; any other value, null
        /// included, selects English. Besides captions, this also sets the file dialog filter and
        /// the three message texts, and any exception is swallowed.
        /// </summary>
        private void InitializeLanguage(string Language) {
            try {
                if (Language == "Deutsch") {
                    this.clmName.Text = "Name";
                    this.clmValue.Text = "Beispiel / Wert";
                    this.cmdAccept.Text = "selektierte Property übernehmen";
                    this.cmdCancel.Text = "Abbruch";
                    this.grpSelectSource.Text = "iProperties";
                    this.radFromFile.Text = "aus Vorlagedatei:";
                    this.radDefault.Text = "Standard";
                    this.ofdFileSelection.Filter = @"Inventordateien |*.ipt;*.idw;*.dwg;*.iam;*.ipn";
                    this.Text = "FX64 Select Property";
                    this.msgSpecialChars = "Der Wert des ausgewählte iProperties enthält Sonderzeichen die in Windows Dateinamen nicht verwendet werden dürfen! Dennoch übernehmen?";
                    this.msgNoProp = "Kein Property ausgewählt!";
                    this.msgReadFail = "Einlesen der Datei fehlgeschlagen!";
                    this.chkModelProperties.Text = "Wert aus 3D Modell";
                }
                else {
                    this.clmName.Text = "Name";
                    this.clmValue.Text = "Example / Value";
                    this.cmdAccept.Text = "accept selected iProperty";
                    this.cmdCancel.Text = "Cancel";
                    this.grpSelectSource.Text = "iProperties";
                    this.radFromFile.Text = "from File:";
                    this.radDefault.Text = "Default";
                    this.ofdFileSelection.Filter = @"Inventor Files |*.ipt;*.idw;*.dwg;*.iam;*.ipn";
                    this.Text = "FX64 Select Property";
                    this.msgSpecialChars = "The selected iProperties value contains special reserved characters that may not be used in Windows filenames! Accept anyway?";
                    this.msgNoProp = "No iProperty selected!";
                    this.msgReadFail = "Could not read the specified file!";
                    this.chkModelProperties.Text = "value from 3D model";
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Clears the list and rebuilds it in two passes. The first pass creates one group per
        /// property set, using PropSetName as both key and header. The second adds a row per
        /// property, with name and value columns, and finds its group again through the Groups
        /// indexer by that name. BeginUpdate suspends redrawing, and the finally block makes
        /// EndUpdate run even after an error. An error is shown as a message box and leaves
        /// whatever rows were already added.
        /// </summary>
        private void fillListView(FX64docProperties propsToDisplay)
        {
            lvwProperties.BeginUpdate();
            lvwProperties.Items.Clear();
            lvwProperties.Groups.Clear();
            
            try
            {
                System.Windows.Forms.ListViewGroup lvg = new System.Windows.Forms.ListViewGroup();
                
                foreach (FX64iPropertySet ps in propsToDisplay.PropertySets)
                {
                    lvg = new System.Windows.Forms.ListViewGroup();
                    lvg.Name = ps.PropSetName;
                    lvg.Header = ps.PropSetName;
                    lvwProperties.Groups.Add(lvg);
                }

                System.Windows.Forms.ListViewItem lvi;

                foreach (FX64iPropertySet ps in propsToDisplay.PropertySets)
                {
                    foreach (FX64iProperty prop in ps.SetProperties)
                    {
                        lvi = new System.Windows.Forms.ListViewItem();
                        lvi.Text = prop.PropName;
                        lvi.SubItems.Add(prop.PropValue);

                        // The Tag carries the property object; cmdAccept_Click casts it back to
                        // FX64iProperty.
                        lvi.Tag = prop;

                        lvwProperties.Items.Add(lvi).Group = lvwProperties.Groups[ps.PropSetName];
                    }
                }
            }
            catch (Exception ex) { System.Windows.Forms.MessageBox.Show(ex.ToString()); }
            finally {lvwProperties.EndUpdate();}
        }

        /// <summary>
        /// Builds the built-in list without opening any file. It has three sets; each property's
        /// value is a "{Name}" placeholder, followed by a property id and a set number of 1, 2 or
        /// 3. For example, ("Part Number", "{Part Number}", 5, 3) is id 5 in set 3, "Design
        /// Tracking Properties".
        /// </summary>
        private FX64docProperties initializeDefaultPropertySet()
        {   

            FX64docProperties initializedPropSet = new FX64docProperties("DefaultProperties");

            FX64iPropertySet inventorSummaryInformation = new FX64iPropertySet("Inventor Summary Information");
            
                inventorSummaryInformation.addProp(new FX64iProperty("Title","{Title}",2,1));
                inventorSummaryInformation.addProp(new FX64iProperty("Subject","{Subject}",3,1));
                inventorSummaryInformation.addProp(new FX64iProperty("Author","{Author}",4,1));
                inventorSummaryInformation.addProp(new FX64iProperty("Keywords","{Keywords}",5,1));
                inventorSummaryInformation.addProp(new FX64iProperty("Comments","{Comments}",6,1));
                inventorSummaryInformation.addProp(new FX64iProperty("Last Saved By","{Last Saved By}",8,1));
                inventorSummaryInformation.addProp(new FX64iProperty("Revision Number","{Revision Number}",9,1));
                inventorSummaryInformation.addProp(new FX64iProperty("Thumbnail","{Thumbnail}",17,1));

            initializedPropSet.addPropSet(inventorSummaryInformation);

            FX64iPropertySet inventorDocumentSummaryInformation = new FX64iPropertySet("Inventor Document Summary Information");
                inventorDocumentSummaryInformation.addProp(new FX64iProperty("Category","{Category}",2,2));
                inventorDocumentSummaryInformation.addProp(new FX64iProperty("Manager","{Manager}",14,2));
                inventorDocumentSummaryInformation.addProp(new FX64iProperty("Company","{Company}",15,2));

            initializedPropSet.addPropSet(inventorDocumentSummaryInformation);

            FX64iPropertySet designTrackingPropertieSet = new FX64iPropertySet("Design Tracking Properties");

                designTrackingPropertieSet.addProp(new FX64iProperty("Date Created","{Date Created}",4,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Part Number","{Part Number}",5,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Project","{Project}",7,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Cost Center","{Cost Center}",9,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Checked by","{Checked by}",10,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Date Checked","{Date Checked}",11,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Engr Approved by","{Engr Approved by}",12,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Date Eng Approved","{Date Eng Approved}",13,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("User Status","{User Status}",17,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Material","{Material}",20,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Part Revision","{Part Revision}",21,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Catalog web link","{Catalog web link}",23,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Part Icon","{Part Icon}",28,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Description","{Description}",29,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Vendor","{Vendor}",30,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Part Type","{Part Type}",31,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Part Type name","{Part Type name}",32,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Date proxy refreshed","{Date proxy refreshed}",33,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Mfg Approved by","{Mfg Approved by}",34,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Date Mfg Approved","{Date Mfg Approved}",35,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Cost","{Cost}",36,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Standard","{Standard}",37,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Design Status","{Design Status}",40,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Designer","{Designer}",41,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Engineer","{Engineer}",42,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Authority","{Authority}",43,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Parameterized Template","{Parameterized Template}",44,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Template Row","{Template Row}",45,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("External Part Revision","{External Part Revision}",46,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Standard Revision","{Standard Revision}",47,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Manufacturer","{Manufacturer}",48,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Standards Organization","{Standards Organization}",49,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Language","{Language}",50,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Defer Updates","{Defer Updates}",51,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Size Designation","{Size Designation}",52,3));
                // Rows are listed in insertion order, so Categories (id 56) appears before Stock
                // Number (id 55).
                designTrackingPropertieSet.addProp(new FX64iProperty("Categories","{Categories}",56,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Stock Number","{Stock Number}",55,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Weld Material","{Weld Material}",57,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Mass","{Mass}",58,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("SurfaceArea","{SurfaceArea}",59,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Volume","{Volume}",60,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Density","{Density}",61,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("Valid MassProps","{Valid MassProps}",62,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("FlatPatternExtentsWidth","{FlatPatternExtentsWidth}",63,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("FlatPatternExtentsArea","{FlatPatternExtentsArea}",65,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("SheetMetalRule","{SheetMetalRule}",66,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("LastUpdatedWith","{LastUpdatedWith}",67,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("SheetMetalWidth","{SheetMetalWidth}",68,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("SheetMetalLength","{SheetMetalLength}",69,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("SheetMetalArea","{SheetMetalArea}",70,3));
                designTrackingPropertieSet.addProp(new FX64iProperty("MaterialIdentifier","{MaterialIdentifier}",71,3));



            initializedPropSet.addPropSet(designTrackingPropertieSet);

            return initializedPropSet;
        }

        /// <summary>
        /// Runs on Shown, after the form is visible. If "from file" is checked but the path does
        /// not exist, the built-in list is used instead.
        /// </summary>
        private void frmSelectProperty_Shown(object sender, System.EventArgs e)
        {
            if(this.radFromFile.Checked && System.IO.File.Exists(this.txtFilePath.Text))
            {
                getPropsFromFile(this.txtFilePath.Text);
            }
            else
            {
                fillListView(initializeDefaultPropertySet());
            }
        }

        /// <summary>
        /// Needs a selected row; otherwise it only shows the "no property" message. The first
        /// selected item is used. The designer sets MultiSelect to false, so at most one row is
        /// selected.
        /// </summary>
        private void cmdAccept_Click(object sender, System.EventArgs e)
        {
            if(this.lvwProperties.SelectedItems.Count > 0)
            {
                selectedProp = (FX64iProperty) this.lvwProperties.SelectedItems[0].Tag;
                // ModelProperty is written on the selected object before the filename check, so it
                // is already changed even if the user then declines.
                if (this.chkModelProperties.Checked) selectedProp.ModelProperty = true; else selectedProp.ModelProperty = false;
                // IndexOfAny returns -1 when none of the characters occur, so this branch runs
                // when the value holds any character invalid in a Windows file name. For example,
                // "A/B" contains '/' and triggers the warning, and answering No returns with the
                // dialog still open.
                if(!(selectedProp.PropValue.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) == -1)) 
                {
                    if(System.Windows.Forms.MessageBox.Show(this.msgSpecialChars,
                                                             System.Windows.Forms.Application.ProductName, 
                                                             System.Windows.Forms.MessageBoxButtons.YesNo, 
                                                             System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No) {return;}
                }

                // Setting DialogResult is what gives the caller an OK result; Close then ends the
                // form.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(this.msgNoProp,
                    System.Windows.Forms.Application.ProductName );
            }
        }

        /// <summary>
        /// Starts the open-file dialog at the current path. Cancelling throws a marker exception
        /// that the empty catch absorbs, so the path and the list stay unchanged. A chosen file
        /// that exists is written to the text box and read; read failures are handled inside
        /// getPropsFromFile.
        /// </summary>
        private void cmdOpenFile_Click(object sender, System.EventArgs e)
        {
            string showFilePath = this.txtFilePath.Text;
            try
            {
                this.ofdFileSelection.FileName = showFilePath;
                
                if(this.ofdFileSelection.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    showFilePath = this.ofdFileSelection.FileName;
                }
                else
                {
                    throw new Exception("noFileSelected");
                }
                
                if(System.IO.File.Exists(showFilePath))
                {                    
                    this.txtFilePath.Text = showFilePath;
                    getPropsFromFile(showFilePath);
                }
            }
            catch{}
        }

        /// <summary>
        /// Creates the Apprentice server on first use and fills the list from the file. If reading
        /// fails, it shows the read-failure message and switches the source back to the built-in
        /// list, clearing and disabling the path controls. The list itself is not refilled there,
        /// so it keeps its previous rows.
        /// </summary>
        private void getPropsFromFile(string FilePath)
        {
            if(_apprentice == null)
            {
                _apprentice = new Inventor.ApprenticeServerComponentClass();
            }

            try
            {
                fillListView(readFile(_apprentice, FilePath));
            }
            catch(Exception)
            {
                System.Windows.Forms.MessageBox.Show(this.msgReadFail,
                                                     System.Windows.Forms.Application.ProductName );
                // Checking radDefault fires radDefault_CheckedChanged, which also disables the
                // path controls. Unchecking radFromFile fires its own handler, which does nothing
                // while unchecked.
                this.radDefault.Checked = true;
                this.radFromFile.Checked = false;
                this.cmdOpenFile.Enabled = false;
                this.txtFilePath.Enabled = false;
                this.txtFilePath.Text = "";
            }
        }

        /// <summary>
        /// Opens the file and copies each Inventor property set into an FX64iPropertySet, numbering
        /// the sets 1, 2, 3 and so on in the order they are enumerated. For example, the second set
        /// read gets set number 2. Any failure outside the per-property loop is shown in full and
        /// then rethrown, so getPropsFromFile also shows its own read-failure message.
        /// </summary>
        private FX64docProperties readFile(Inventor.ApprenticeServerComponent _apprentice, string FilePath)
        {
            try
            {
                Inventor.ApprenticeServerDocument appServerDoc = _apprentice.Open(FilePath);
                
                
                FX64docProperties readFiPropSet = new FX64docProperties(FilePath);
                int propSetNum = 1;

                foreach(Inventor.PropertySet ps in appServerDoc.PropertySets)
                {
                    FX64iPropertySet readIPropSet = new FX64iPropertySet(ps.Name); 
                    
                    // A property whose Value is null throws on ToString; the empty catch skips
                    // that property and keeps the rest of the set.
                    foreach(Inventor.Property p in ps)
                    {
                        try
                        {
                            readIPropSet.addProp(new FX64iProperty(p.Name, p.Value.ToString(), p.PropId, propSetNum));
                        }
                        catch{}                        
                    }
                    readFiPropSet.addPropSet(readIPropSet);
                    propSetNum++;
                }
                return readFiPropSet;
            }
            catch(Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                throw;
            }
        }

        
        /// <summary>
        /// Only disables the path controls. The list is not reloaded, so it keeps the rows last
        /// shown until the next fill.
        /// </summary>
        private void radDefault_CheckedChanged(object sender, System.EventArgs e)
        {
            if(this.radDefault.Checked)
            {
                this.txtFilePath.Enabled = false;
                this.cmdOpenFile.Enabled = false;
            }
        }

        /// <summary>
        /// Enables the path controls and reads the file right away if the current path exists. With
        /// an empty path nothing is read until the user browses.
        /// </summary>
        private void radFromFile_CheckedChanged(object sender, System.EventArgs e)
        {
            if(this.radFromFile.Checked)
            {
                this.txtFilePath.Enabled = true;
                this.cmdOpenFile.Enabled = true;

                if(System.IO.File.Exists(this.txtFilePath.Text))
                {
                    getPropsFromFile(this.txtFilePath.Text);
                }
            }
        }

        /// <summary>
        /// Double-clicking a row goes through the same accept path, with all its checks; the
        /// handler does not use its arguments.
        /// </summary>
        private void lvwProperties_DoubleClick(object sender, System.EventArgs e)
        {
            cmdAccept_Click(null,null);
        }

        private void frmSelectProperty_Load(object sender, System.EventArgs e)
        {
            this.Invalidate();
        }

        #region Vom Designer generierter Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes the designer's component container only when called from Dispose(), not
            // from the finalizer.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }		
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvwProperties = new System.Windows.Forms.ListView();
            this.clmName = new System.Windows.Forms.ColumnHeader();
            this.clmValue = new System.Windows.Forms.ColumnHeader();
            this.cmdAccept = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.grpSelectSource = new System.Windows.Forms.GroupBox();
            this.cmdOpenFile = new System.Windows.Forms.Button();
            this.txtFilePath = new System.Windows.Forms.TextBox();
            this.radFromFile = new System.Windows.Forms.RadioButton();
            this.radDefault = new System.Windows.Forms.RadioButton();
            this.ofdFileSelection = new System.Windows.Forms.OpenFileDialog();
            this.chkModelProperties = new System.Windows.Forms.CheckBox();
            this.grpSelectSource.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvwProperties
            // 
            this.lvwProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwProperties.BackColor = System.Drawing.Color.White;
            this.lvwProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmName,
            this.clmValue});
            this.lvwProperties.ForeColor = System.Drawing.Color.DimGray;
            this.lvwProperties.FullRowSelect = true;
            this.lvwProperties.Location = new System.Drawing.Point(16, 184);
            this.lvwProperties.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lvwProperties.MultiSelect = false;
            this.lvwProperties.Name = "lvwProperties";
            this.lvwProperties.Size = new System.Drawing.Size(615, 424);
            this.lvwProperties.TabIndex = 1;
            this.lvwProperties.UseCompatibleStateImageBehavior = false;
            this.lvwProperties.View = System.Windows.Forms.View.Details;
            this.lvwProperties.DoubleClick += new System.EventHandler(this.lvwProperties_DoubleClick);
            // 
            // clmName
            // 
            this.clmName.Text = "Name";
            this.clmName.Width = 182;
            // 
            // clmValue
            // 
            this.clmValue.Text = "Beispiel / Wert";
            this.clmValue.Width = 208;
            // 
            // cmdAccept
            // 
            this.cmdAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAccept.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdAccept.Location = new System.Drawing.Point(227, 641);
            this.cmdAccept.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmdAccept.Name = "cmdAccept";
            this.cmdAccept.Size = new System.Drawing.Size(200, 32);
            this.cmdAccept.TabIndex = 2;
            this.cmdAccept.Text = "Übernehmen";
            this.cmdAccept.UseVisualStyleBackColor = true;
            this.cmdAccept.Click += new System.EventHandler(this.cmdAccept_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Location = new System.Drawing.Point(435, 640);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(200, 32);
            this.cmdCancel.TabIndex = 8;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // grpSelectSource
            // 
            this.grpSelectSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSelectSource.Controls.Add(this.cmdOpenFile);
            this.grpSelectSource.Controls.Add(this.txtFilePath);
            this.grpSelectSource.Controls.Add(this.radFromFile);
            this.grpSelectSource.Controls.Add(this.radDefault);
            this.grpSelectSource.Location = new System.Drawing.Point(16, 19);
            this.grpSelectSource.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpSelectSource.Name = "grpSelectSource";
            this.grpSelectSource.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpSelectSource.Size = new System.Drawing.Size(616, 149);
            this.grpSelectSource.TabIndex = 9;
            this.grpSelectSource.TabStop = false;
            this.grpSelectSource.Text = "iProperties";
            // 
            // cmdOpenFile
            // 
            this.cmdOpenFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOpenFile.Enabled = false;
            this.cmdOpenFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOpenFile.Location = new System.Drawing.Point(576, 98);
            this.cmdOpenFile.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmdOpenFile.Name = "cmdOpenFile";
            this.cmdOpenFile.Size = new System.Drawing.Size(30, 30);
            this.cmdOpenFile.TabIndex = 3;
            this.cmdOpenFile.Text = "...";
            this.cmdOpenFile.UseVisualStyleBackColor = true;
            this.cmdOpenFile.Click += new System.EventHandler(this.cmdOpenFile_Click);
            // 
            // txtFilePath
            // 
            this.txtFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFilePath.BackColor = System.Drawing.Color.White;
            this.txtFilePath.Enabled = false;
            this.txtFilePath.ForeColor = System.Drawing.Color.DimGray;
            this.txtFilePath.Location = new System.Drawing.Point(21, 100);
            this.txtFilePath.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.ReadOnly = true;
            this.txtFilePath.Size = new System.Drawing.Size(546, 27);
            this.txtFilePath.TabIndex = 2;
            // 
            // radFromFile
            // 
            this.radFromFile.AutoSize = true;
            this.radFromFile.Location = new System.Drawing.Point(21, 65);
            this.radFromFile.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radFromFile.Name = "radFromFile";
            this.radFromFile.Size = new System.Drawing.Size(144, 24);
            this.radFromFile.TabIndex = 1;
            this.radFromFile.Text = "aus Vorlagedatei:";
            this.radFromFile.UseVisualStyleBackColor = true;
            this.radFromFile.CheckedChanged += new System.EventHandler(this.radFromFile_CheckedChanged);
            // 
            // radDefault
            // 
            this.radDefault.AutoSize = true;
            this.radDefault.Checked = true;
            this.radDefault.Location = new System.Drawing.Point(21, 29);
            this.radDefault.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radDefault.Name = "radDefault";
            this.radDefault.Size = new System.Drawing.Size(79, 24);
            this.radDefault.TabIndex = 0;
            this.radDefault.TabStop = true;
            this.radDefault.Text = "Default";
            this.radDefault.UseVisualStyleBackColor = true;
            this.radDefault.CheckedChanged += new System.EventHandler(this.radDefault_CheckedChanged);
            // 
            // ofdFileSelection
            // 
            this.ofdFileSelection.FileName = "Inventor";
            this.ofdFileSelection.Filter = ".Inventordateien |*.ipt;*.idw;*.dwg;*.iam;*.ipn";
            // 
            // chkModelProperties
            // 
            this.chkModelProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkModelProperties.AutoSize = true;
            this.chkModelProperties.Location = new System.Drawing.Point(16, 646);
            this.chkModelProperties.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkModelProperties.Name = "chkModelProperties";
            this.chkModelProperties.Size = new System.Drawing.Size(162, 24);
            this.chkModelProperties.TabIndex = 10;
            this.chkModelProperties.Text = "Wert aus 3D Modell";
            this.chkModelProperties.UseVisualStyleBackColor = true;
            // 
            // frmSelectProperty
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(648, 686);
            this.Controls.Add(this.chkModelProperties);
            this.Controls.Add(this.grpSelectSource);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdAccept);
            this.Controls.Add(this.lvwProperties);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.DimGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MinimumSize = new System.Drawing.Size(666, 733);
            this.Name = "frmSelectProperty";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Property";
            this.Load += new System.EventHandler(this.frmSelectProperty_Load);
            this.Shown += new System.EventHandler(this.frmSelectProperty_Shown);
            this.grpSelectSource.ResumeLayout(false);
            this.grpSelectSource.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
