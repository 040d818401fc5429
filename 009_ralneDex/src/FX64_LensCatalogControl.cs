/*
 * Shows a lens catalog grouped by manufacturer and inserts the chosen lens group into the active
 * Inventor assembly. On load the manufacturer combo box is filled, and selecting a manufacturer
 * refills the list view with that manufacturer's lenses, each row tagged with its lens object.
 * Selecting a row stores that lens, and the insert button then creates one part occurrence per
 * lens element from a template and chains each element to the one before it with an insert
 * constraint. Colours and button text are applied once, in the constructor. A small parameter
 * holder class carries the named dimensions handed to occurrence creation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Inventor;
using ralneDex.FX64_Controls;
using ralneDex.Properties;
using File = System.IO.File;
using Color = System.Drawing.Color;
using View = System.Windows.Forms.View;

namespace ralneDex
{
    [Serializable]
    public class FX64_LensCatalogControl : UserControl, FX64_IPresentationStyle, FX64_ILocalizable
    {
        /// <summary>
        /// Catalog taken from FX64_Utility.LensCatalog when the control loads; its manufacturers
        /// fill the combo box.
        /// </summary>
        private OpticData.LensCatalog _lensCatalog;
        /// <summary>
        /// Lens of the selected list row. It is null while no row is selected and is reset whenever
        /// the manufacturer changes, and InsertStandardLensGroup does nothing while it is null.
        /// </summary>
        private OpticData.Lens _selectedLens;
        private IContainer components;
        private Panel panel1;
        private FX64_ButtonMiddle cmdInsertNew;
        private ListView lvwLenses;
        private ColumnHeader clmName;
        private ColumnHeader clmEFL;
        private ColumnHeader clmEPD;
        private ComboBox cmbManufacturers;
        private Label lblEPD;
        private Label lblEFL;
        private Label labName;
        private FX64_ButtonMiddle fX64_ButtonMiddle1;

        private void FX64_LensCatalogControl_Load(object sender, EventArgs e)
        {
            try
            {
                _lensCatalog = FX64_Utility.LensCatalog;

                // Fill combobox with LensManufacturers
                cmbManufacturers.Items.Clear(); // clear combobox
                foreach (OpticData.LensManufacturer lensManufacturer in _lensCatalog.Manufacturers)
                {
                    cmbManufacturers.Items.Add(lensManufacturer);
                }
                // Setting index 0 raises cmbManufacturers_SelectedIndexChanged, which fills the
                // list for the first manufacturer. With no manufacturers this setter throws
                // ArgumentOutOfRangeException, which is logged below.
                cmbManufacturers.SelectedIndex = 0;
            }
            catch (Exception exception)
            {
                FX64_Utility.LogException(exception);
                FX64_Utility.Log("Exception in FX64_LensCatalogControl_Load");
            }
        }

        public FX64_LensCatalogControl()
        {
            // Controls must exist before the language text and colours are applied to them.
            InitializeComponent();
            InitializeLanguage();
            SetStyleToControl();
        }
        
        /// <summary>
        /// Creates one occurrence per LensData of the selected lens, in catalog order. Catalog
        /// values are divided by 10 before use, so a radius of 25 becomes 2.5. From the second
        /// element on, each new occurrence is constrained to the one created just before it.
        /// </summary>
        internal void InsertStandardLensGroup()
        {
            // Nothing happens until a list row is selected.
            if (_selectedLens != null)
            {
                var occurrenceList = new List<ComponentOccurrence>();
                foreach (OpticData.LensData lens in _selectedLens.Lenses)
                {
                    FX64_IControlParameters controlParameters = new FX64_ControlParameterClass
                    {
                        ControlParameters = new List<FX64_Parameter>()
                        {
                            new FX64_Parameter("radius1", lens.Radius1 / 10),
                            new FX64_Parameter("radius2", lens.Radius2 / 10),
                            new FX64_Parameter("distance", lens.Thickness / 10),
                            new FX64_Parameter("diameter", lens.Diameter / 10)
                        }
                    };

                    string templatePath = "";
                    ComponentOccurrence newOccurrence = null;
                    // A new matrix from TransientGeometry serves as the placement of every
                    // occurrence, so the final positions come from the constraints.
                    Matrix matrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();

                    // The lens type selects the template part file and the name passed for the new
                    // occurrence: biconcave, biconvex or meniscus.
                    switch (lens.LensType)
                    {
                        case OpticData.Lens.LensType.Concave:
                            templatePath = System.IO.Path.Combine(FX64_Utility.TemplateFolder, "bikonkav.ipt");
                            newOccurrence = FX64_Utility.CreateNewOccurrence(controlParameters, lens.GlassType,
                                templatePath, "Biconcave", "Biconcave", matrix);
                            break;

                        case OpticData.Lens.LensType.Convex:
                            templatePath = System.IO.Path.Combine(FX64_Utility.TemplateFolder, "bikonvex.ipt");
                            newOccurrence = FX64_Utility.CreateNewOccurrence(controlParameters, lens.GlassType,
                                templatePath, "Biconvex", "Biconvex", matrix);
                            break;

                        case OpticData.Lens.LensType.Meniscus:
                            templatePath = System.IO.Path.Combine(FX64_Utility.TemplateFolder, "meniskus.ipt");
                            newOccurrence = FX64_Utility.CreateNewOccurrence(controlParameters, lens.GlassType,
                                templatePath, "Meniscus", "Meniscus", matrix);
                            break;
                    }

                    newOccurrence.Grounded = false;
                    // The glass type is stored as a string attribute on the occurrence as well as
                    // being passed to CreateNewOccurrence.
                    newOccurrence.SetAttribute("FX64_Material", lens.GlassType, ValueTypeEnum.kStringType);

                    ComponentOccurrence previousOccurrence = null;
                    if (occurrenceList.Count > 0)
                    {
                        // The previous occurrence is read before the new one is added, so it is
                        // the element created one step earlier.
                        previousOccurrence = occurrenceList[occurrenceList.Count - 1];
                    }

                    occurrenceList.Add(newOccurrence);

                    if (previousOccurrence != null)
                    {
                        // Offset is the previous element's thickness minus this element's
                        // XPosition, scaled by 10. For example, a previous thickness of 5 and an
                        // XPosition of 2 give (5 - 2) / 10 = 0.3.
                        double distance = (_selectedLens.Lenses[_selectedLens.Lenses.IndexOf(lens) - 1].Thickness - lens.XPosition) / 10;
                        constrainOccurrences(previousOccurrence, newOccurrence, distance);
                    }
                }

                if (FX64_Utility.LambdaSpectApplication.BrowserDialog != null)
                {
                    // Saving and then reloading the browser dialog's document data lets it show
                    // the new occurrences. This runs only when that dialog exists.
                    FX64_Utility.LambdaSpectApplication.BrowserDialog.SaveDocumentData();
                    FX64_Utility.LambdaSpectApplication.BrowserDialog.LoadDocumentData();
                }
            }
        }

        /// <summary>
        /// Links two occurrences with an insert constraint between the first edge (Inventor
        /// collections start at 1) of the face tagged "Front" on the previous part and of the face
        /// tagged "Back" on the current one, at offset argDistance with AxesOpposed false. Nothing
        /// happens unless the active document is an assembly. Only the constraint creation is
        /// inside the try, so if it fails the failure is logged and the parts stay unconstrained.
        /// </summary>
        private void constrainOccurrences(ComponentOccurrence previousOccurrence, ComponentOccurrence curOccurrence,
            double argDistance)
        {
            AssemblyDocument invAssDoc = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;

            if (invAssDoc != null)
            {
                object PrevOccu_LineBack =
                    FX64_Utility.GetFaceByAttribute(previousOccurrence, "FX64_FaceName", "Front", true).Edges[1];
                object Newoccu_LineFront =
                    FX64_Utility.GetFaceByAttribute(curOccurrence, "FX64_FaceName", "Back", true).Edges[1];

                try
                {
                    invAssDoc.ComponentDefinition.Constraints.AddInsertConstraint(PrevOccu_LineBack, Newoccu_LineFront, false, argDistance);
                }
                catch (Exception exception)
                {
                    FX64_Utility.LogException(exception);
                    FX64_Utility.Log("Exception in FX64_LensCatalogControl_Load > constrainOccurrences");
                }
            }
        }

        private void cmbManufacturers_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Clearing the rows also drops the stored lens, because a lens from the old
                // manufacturer no longer has a row.
                lvwLenses.Items.Clear();
                _selectedLens = null;
                lvwLenses.BeginUpdate();

                // Combo items are the LensManufacturer objects added at load, so the cast holds
                // for every item.
                foreach (OpticData.Lens lens in ((OpticData.LensManufacturer)cmbManufacturers.SelectedItem).Lenses)
                {
                    // The three cells match the Name, EFL and EPD columns.
                    var newItem = new ListViewItem(new string[] { lens.LensModelName,
                        lens.EffectiveFocusLength.ToString(), lens.EffectivePupilDiameter.ToString() });

                    // The Tag holds the lens object, which lvwLenses_SelectedIndexChanged reads
                    // back.
                    newItem.Tag = lens;
                    lvwLenses.Items.Add(newItem);
                }
            }
            catch (Exception exception)
            {
                FX64_Utility.LogException(exception);
                FX64_Utility.Log("Exception in FX64_LensCatalogControl_Load > cmbManufacturers_SelectedIndexChanged");
            }
            finally
            {
                // EndUpdate sits in finally so the list repaints again even when filling fails.
                lvwLenses.EndUpdate();
            }
        }

        private void lvwLenses_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // This handler is wired to the list's SelectedIndexChanged event. When no row is
                // selected the stored lens is cleared.
                _selectedLens = lvwLenses.SelectedItems.Count > 0 ? lvwLenses.SelectedItems[0].Tag as OpticData.Lens : null;
            }
            catch (Exception exception)
            {
                FX64_Utility.LogException(exception);
                FX64_Utility.Log("Exception in FX64_LensCatalogControl_Load > lvwLenses_SelectedIndexChanged");
            }
        }

        private void cmdInsertNew_Click(object sender, EventArgs e)
        {
            InsertStandardLensGroup();
        }

        /// <summary>
        /// Applies the application's foreground colour and background style to this control and
        /// every descendant. Ebony style uses the dark background and any other style uses the
        /// light one.
        /// </summary>
        public void SetStyleToControl()
        {
            Color col = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle b = FX64_Utility.BackColorStyle;

            ForeColor = col;

            if (b == FX64_LambdaSpectApplication.eBackColorStyle.EbonyStyle)
                BackColor = FX64_Utility.DarkBackground;
            else
                BackColor = FX64_Utility.LightBackground;

            // The recursion overrides the colours set in the designer, such as the list and combo
            // background of 53, 56, 57.
            recursecontrols(this, col, b);

            Invalidate();
        }

        /// <summary>
        /// Walks the control tree depth first, giving each child the same colours before visiting
        /// that child's own children. The recursion stops at controls with no children.
        /// </summary>
        private void recursecontrols(Control parentControl, Color foreColor, FX64_LambdaSpectApplication.eBackColorStyle backStyle)
        {
            foreach (Control anyControl in parentControl.Controls)
            {
                #region forecolor

                anyControl.ForeColor = foreColor;

                #endregion

                #region backcolor

                if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.EbonyStyle)
                    anyControl.BackColor = FX64_Utility.DarkBackground;
                else
                    anyControl.BackColor = FX64_Utility.LightBackground;

                #endregion

                if (anyControl.Controls != null)
                    recursecontrols(anyControl, foreColor, backStyle);
            }
        }

        public void InitializeLanguage()
        {
            #region Deutsch

            // Only the value "Deutsch" changes text; any other language keeps the designer text
            // "Insert new".
            if (FX64_Utility.Language == "Deutsch")
            {
                cmdInsertNew.Text = "Einfügen";
            }

            #endregion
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
        /// Designer layout. Label, list and combo box sit in one panel that fills the control, and
        /// three event handlers are wired here: Load, the combo box selection and the list
        /// selection. The Close button is created hidden and has no click handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FX64_LensCatalogControl));
            this.panel1 = new Panel();
            this.lblEPD = new Label();
            this.lblEFL = new Label();
            this.labName = new Label();
            this.lvwLenses = new ListView();
            this.clmName = new ColumnHeader();
            this.clmEFL = new ColumnHeader();
            this.clmEPD = new ColumnHeader();
            this.cmbManufacturers = new ComboBox();
            this.cmdInsertNew = new FX64_ButtonMiddle();
            this.fX64_ButtonMiddle1 = new FX64_ButtonMiddle();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.fX64_ButtonMiddle1);
            this.panel1.Controls.Add(this.lblEPD);
            this.panel1.Controls.Add(this.lblEFL);
            this.panel1.Controls.Add(this.labName);
            this.panel1.Controls.Add(this.cmdInsertNew);
            this.panel1.Controls.Add(this.lvwLenses);
            this.panel1.Controls.Add(this.cmbManufacturers);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.ForeColor = SystemColors.Control;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(334, 309);
            this.panel1.TabIndex = 110;
            // 
            // lblEPD
            // 
            this.lblEPD.AutoSize = true;
            this.lblEPD.Font = new System.Drawing.Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblEPD.Location = new System.Drawing.Point(249, 42);
            this.lblEPD.Name = "lblEPD";
            this.lblEPD.Size = new Size(25, 13);
            this.lblEPD.TabIndex = 116;
            this.lblEPD.Text = "EPD";
            // 
            // lblEFL
            // 
            this.lblEFL.AutoSize = true;
            this.lblEFL.Font = new System.Drawing.Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblEFL.Location = new System.Drawing.Point(165, 42);
            this.lblEFL.Name = "lblEFL";
            this.lblEFL.Size = new Size(22, 13);
            this.lblEFL.TabIndex = 115;
            this.lblEFL.Text = "EFL";
            // 
            // labName
            // 
            this.labName.AutoSize = true;
            this.labName.Font = new System.Drawing.Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labName.Location = new System.Drawing.Point(13, 42);
            this.labName.Name = "labName";
            this.labName.Size = new Size(35, 13);
            this.labName.TabIndex = 114;
            this.labName.Text = "Name";
            // 
            // lvwLenses
            // 
            this.lvwLenses.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.lvwLenses.AutoArrange = false;
            this.lvwLenses.BackColor = Color.FromArgb(53, 56, 57);
            this.lvwLenses.BorderStyle = BorderStyle.FixedSingle;
            this.lvwLenses.Columns.AddRange(new ColumnHeader[] {
            this.clmName,
            this.clmEFL,
            this.clmEPD});
            this.lvwLenses.Font = new System.Drawing.Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lvwLenses.FullRowSelect = true;
            this.lvwLenses.HeaderStyle = ColumnHeaderStyle.None;
            this.lvwLenses.Location = new System.Drawing.Point(16, 63);
            this.lvwLenses.MultiSelect = false;
            this.lvwLenses.Name = "lvwLenses";
            this.lvwLenses.Size = new Size(302, 210);
            this.lvwLenses.TabIndex = 112;
            this.lvwLenses.UseCompatibleStateImageBehavior = false;
            this.lvwLenses.View = View.Details;
            this.lvwLenses.SelectedIndexChanged += new EventHandler(this.lvwLenses_SelectedIndexChanged);
            // 
            // clmName
            // 
            this.clmName.Text = "Name";
            this.clmName.Width = 134;
            // 
            // clmEFL
            // 
            this.clmEFL.Text = "EFL";
            this.clmEFL.Width = 84;
            // 
            // clmEPD
            // 
            this.clmEPD.Text = "EPD";
            this.clmEPD.Width = 70;
            // 
            // cmbManufacturers
            // 
            this.cmbManufacturers.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.cmbManufacturers.BackColor = Color.FromArgb(53, 56, 57);
            this.cmbManufacturers.DropDownHeight = 200;
            this.cmbManufacturers.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbManufacturers.FlatStyle = FlatStyle.Flat;
            this.cmbManufacturers.Font = new System.Drawing.Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbManufacturers.ForeColor = SystemColors.Control;
            this.cmbManufacturers.FormattingEnabled = true;
            this.cmbManufacturers.IntegralHeight = false;
            this.cmbManufacturers.Location = new System.Drawing.Point(14, 17);
            this.cmbManufacturers.MaxDropDownItems = 30;
            this.cmbManufacturers.Name = "cmbManufacturers";
            this.cmbManufacturers.Size = new Size(304, 21);
            this.cmbManufacturers.TabIndex = 111;
            this.cmbManufacturers.SelectedIndexChanged += new EventHandler(this.cmbManufacturers_SelectedIndexChanged);
            // 
            // cmdInsertNew
            // 
            this.cmdInsertNew.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cmdInsertNew.AutoSize = true;
            this.cmdInsertNew.FlatStyle = FlatStyle.Flat;
            this.cmdInsertNew.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdInsertNew.ForeColor = SystemColors.Control;
            this.cmdInsertNew.Image = ((System.Drawing.Image)(resources.GetObject("cmdInsertNew.Image")));
            this.cmdInsertNew.Location = new System.Drawing.Point(152, 276);
            this.cmdInsertNew.MaximumSize = new Size(80, 24);
            this.cmdInsertNew.MinimumSize = new Size(80, 24);
            this.cmdInsertNew.Name = "cmdInsertNew";
            this.cmdInsertNew.Selected = false;
            this.cmdInsertNew.Size = new Size(80, 24);
            this.cmdInsertNew.SuppressInventorSelectSetChanges = true;
            this.cmdInsertNew.TabIndex = 113;
            this.cmdInsertNew.Text = "Insert new";
            this.cmdInsertNew.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdInsertNew.Click += new EventHandler(this.cmdInsertNew_Click);
            // 
            // fX64_ButtonMiddle1
            // 
            this.fX64_ButtonMiddle1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.fX64_ButtonMiddle1.AutoSize = true;
            this.fX64_ButtonMiddle1.FlatStyle = FlatStyle.Flat;
            this.fX64_ButtonMiddle1.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.fX64_ButtonMiddle1.ForeColor = SystemColors.Control;
            this.fX64_ButtonMiddle1.Image = ((System.Drawing.Image)(resources.GetObject("fX64_ButtonMiddle1.Image")));
            this.fX64_ButtonMiddle1.Location = new System.Drawing.Point(238, 276);
            this.fX64_ButtonMiddle1.MaximumSize = new Size(80, 24);
            this.fX64_ButtonMiddle1.MinimumSize = new Size(80, 24);
            this.fX64_ButtonMiddle1.Name = "fX64_ButtonMiddle1";
            this.fX64_ButtonMiddle1.Selected = false;
            this.fX64_ButtonMiddle1.Size = new Size(80, 24);
            this.fX64_ButtonMiddle1.SuppressInventorSelectSetChanges = true;
            this.fX64_ButtonMiddle1.TabIndex = 117;
            this.fX64_ButtonMiddle1.Text = "Close";
            this.fX64_ButtonMiddle1.TextAlign = ContentAlignment.MiddleCenter;
            this.fX64_ButtonMiddle1.Visible = false;
            // 
            // FX64_LensCatalogControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(53, 56, 57);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Name = "FX64_LensCatalogControl";
            this.Size = new Size(334, 309);
            this.Load += new EventHandler(this.FX64_LensCatalogControl_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Holds the named parameters passed to FX64_Utility.CreateNewOccurrence, which
    /// InsertStandardLensGroup builds from each lens element.
    /// </summary>
    public class FX64_ControlParameterClass : FX64_IControlParameters
    {
        bool _bSettingValues = false;
        List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        public FX64_ControlParameterClass()
        {

        }

        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }

        public List<FX64_Parameter> ControlParameters
        {
            get { return _controlParameters; }
            set { _controlParameters = value; }
        }

        public void setValues(FX64_IControlParameters source)
        {
            // Takes the source's list reference rather than copying its items, so both objects
            // then share one list.
            _controlParameters = source.ControlParameters;
        }

        public event Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;
        public void ResetToDefault() { }
    }
}
