/*
 * Lists the faces in the active Inventor assembly that match a given compare face, and lets the
 * user pick some of them. When the form is shown, a search runs in up to two passes. The reference
 * pass maps the compare face into every unsuppressed occurrence of the same component definition.
 * The geometry pass keeps each face whose rounded area equals the compare face's and whose normal
 * lies within a maximum angle of it. Both passes fill one dictionary keyed by face proxy, so a
 * face found twice is listed once. Row tags carry the proxies that the selection handlers and the
 * OK button read back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Inventor;

namespace ralneDex.Dialogs
{
    public class frmSearchResults : FX64_Controls.FX64_WindowsForm, FX64_IFormWithSettings, FX64_ILocalizable
    {
        #region Properties

        private FaceProxy _compareFace = null;
        /// <summary>
        /// Cached normal of the compare face; a zero-length vector means it has not been computed
        /// yet.
        /// </summary>
        private double[] _compareFaceNormal = new double[3];

        public List<FaceProxy> SelectedFaces { get => selectedFaces; }

        /// <summary>
        /// Computes the normal on first read and reuses it afterwards, so each search reads it from
        /// the cache instead of from Inventor.
        /// </summary>
        public double[] CompareFaceNormal
        {
            get
            {
                if (FX64_Math.GetVectorLength(_compareFaceNormal) == 0) _compareFaceNormal = GetNormal(_compareFace);
                return _compareFaceNormal;
            }
        }

        public FaceProxy CompareFace
        {
            get
            {
                return _compareFace;
            }
            set
            {
                _compareFace = value;
            }
        }
        private List<FaceProxy> selectedFaces = null;

        #endregion Properties

        /// <summary>
        /// InitializeComponent sets Opacity to almost 1, so the form is made invisible only after
        /// it runs; setting Opacity first would be overwritten.
        /// </summary>
        public frmSearchResults(FaceProxy compareFace)
        {
            CompareFace = compareFace;
            InitializeComponent();
            Opacity = 0;
        }

        /// <summary>
        /// The search waits until the form is shown, so the checkboxes and text boxes already hold
        /// their values (3 digits and 45 degrees by default).
        /// </summary>
        private void frmSearchResults_Shown(object sender, EventArgs e)
        {
            FindFaces();
        }

        /// <summary>
        /// Rebuilds the result list from scratch. If the digit or angle input is invalid, it
        /// returns before the list is touched, so the previous rows stay and any reference matches
        /// from this run are discarded.
        /// </summary>
        private void FindFaces()
        {
            Dictionary<FaceProxy, SearchFace> results = new Dictionary<FaceProxy, SearchFace>();

            AssemblyComponentDefinition asmDef = (FX64_Utility.InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition;

            if (chkReferences.Checked)
            {
                try
                {
                    Face referenceFaceOriginal = CompareFace.NativeObject;
                    ComponentDefinition referenceFaceOriginalComponentDefinition = CompareFace.ContainingOccurrence.Definition;

                    // Only top-level occurrences are visited, and suppressed ones are skipped.
                    foreach (ComponentOccurrence occ in asmDef.Occurrences.OfType<ComponentOccurrence>().Where(occ => occ.Suppressed == false))
                    {
                        if (occ.Definition == referenceFaceOriginalComponentDefinition)
                        {
                            // Maps the original face into the context of this occurrence, giving
                            // one proxy per placement of the same part.
                            occ.CreateGeometryProxy(referenceFaceOriginal, out object FaceProxy);
                            FaceProxy faceProxy = FaceProxy as FaceProxy;
                            if (!results.ContainsKey(faceProxy)) results.Add(faceProxy, new SearchFace(faceProxy.Evaluator.Area, GetNormal(faceProxy), faceProxy, faceProxy.NativeObject));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure here is reported, but the geometry pass still runs.
                    MessageBox.Show(ex.ToString());
                }
            }

            if (chkGeometry.Checked)
            {
                // Math.Round accepts 0 to 15 digits for a double and throws outside that range,
                // hence the check.
                if (!int.TryParse(txtDigits.Text, out int round) || round < 0 || round > 15)
                {
                    MessageBox.Show(lblDigits.Text + ": " + txtDigits.Text);
                    return;
                }
                // Parsed with the current culture; no range is enforced, so a negative value
                // matches nothing.
                if (!double.TryParse(txtAngle.Text, out double maxdegDiff))
                {
                    MessageBox.Show(lblAngle.Text + " " + txtAngle.Text);
                    return;
                }
                double[] normal = new double[3];

                // Unlike the reference pass, this loop does not filter out suppressed occurrences.
                foreach (ComponentOccurrence Occ in asmDef.Occurrences)
                {
                    foreach (SurfaceBody SurfBody in Occ.SurfaceBodies)
                    {
                        foreach (FaceProxy face in SurfBody.Faces)
                        {
                            // Rounding acts as the area tolerance. With 3 digits, 12.34549 and
                            // 12.3452 both become 12.345 and match, while 12.3456 becomes 12.346
                            // and does not.
                            if (Math.Round(face.Evaluator.Area, round) == Math.Round(CompareFace.Evaluator.Area, round))
                            {
                                // A face already added by the reference pass is skipped before its
                                // normal is computed.
                                if (!results.ContainsKey(face))
                                {
                                    normal = GetNormal(face);
                                    // The angle is converted from radians to degrees and compared
                                    // inclusively. A result of π/4 gives 45, which passes the
                                    // default limit of 45.
                                    if ((FX64_Math.AngleTo(normal, CompareFaceNormal) * 180 / Math.PI) <= maxdegDiff)
                                    {
                                        results.Add(face, new SearchFace(face.Evaluator.Area, normal, face, face.NativeObject));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Columns are area, angle to the compare normal in degrees, and the normal's three
            // components separated by spaces. The tag holds the face proxy.
            lvwResults.BeginUpdate();
            lvwResults.Items.Clear();
            ListViewItem item = null;
            foreach (var value in results.Values)
            {
                item = new ListViewItem(value.Area.ToString());
                item.SubItems.Add(value.AngleTo(CompareFaceNormal).ToString());
                item.SubItems.Add(value.Normal[0] + " " + value.Normal[1] + " " + value.Normal[2]);
                item.Tag = value.Item;
                lvwResults.Items.Add(item);
            }
            lvwResults.EndUpdate();
        }
        /// <summary>
        /// Scratch buffers reused by GetNormal across calls.
        /// </summary>
        private double[] parameters = new double[2];
        private double[] point = new double[3];
        private double[] MaxDeviation = new double[0];
        private SolutionNatureEnum[] sn = new SolutionNatureEnum[0];
        private double[] normal = new double[3];

        /// <summary>
        /// Takes Inventor's sample point on the face, converts it to surface parameters, and
        /// evaluates the normal there. For a curved face, the result is the normal at that one
        /// point only.
        /// </summary>
        private double[] GetNormal(FaceProxy FaceProxy)
        {
            FaceProxy.PointOnFace.GetPointData(ref point);
            // The same parameters array serves as the starting guess and receives the solved
            // parameters.
            FaceProxy.Evaluator.GetParamAtPoint(ref point, ref parameters, ref MaxDeviation, ref parameters, ref sn);
            // A fresh array is created on each call, so a normal stored in a SearchFace or the
            // cache is never overwritten by a later call.
            normal = new double[3];
            FaceProxy.Evaluator.GetNormal(ref parameters, ref normal);

            return normal;
        }

        /// <summary>
        /// SelectedFaces stays null until OK is pressed; it then holds the proxies of the
        /// highlighted rows in list order.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            selectedFaces = lvwResults.SelectedItems.OfType<ListViewItem>().Select(item => item.Tag as FaceProxy).ToList();
            FX64_Utility.InvApp.ActiveDocument.SelectSet.Clear();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            FX64_Utility.InvApp.ActiveDocument.SelectSet.Clear();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Re-reads the checkboxes and text boxes, so edited tolerances take effect.
        /// </summary>
        private void cmdRepeatSearch_Click(object sender, EventArgs e)
        {
            FX64_Utility.InvApp.ActiveDocument.SelectSet.Clear();
            FindFaces();
        }

        /// <summary>
        /// Pushes every highlighted row into Inventor's selection in one call, whether or not
        /// mirroring is enabled.
        /// </summary>
        private void cmdShowInModel_Click(object sender, EventArgs e)
        {
            FX64_Utility.InvApp.ActiveDocument.SelectSet.Clear();
            ObjectCollection objColl = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
            foreach (object o in lvwResults.SelectedItems.OfType<ListViewItem>().Select(lvi => lvi.Tag))
            {
                objColl.Add(o);
            }
            FX64_Utility.InvApp.ActiveDocument.SelectSet.SelectMultiple(objColl);
        }

        #region LoadSave
        /// <summary>
        /// Only the window location is persisted.
        /// </summary>
        public void SaveSettings()
        {
            AppSettings settings = new AppSettings { Settings = { frmSearchResults = Location } };
            settings.Save();
        }

        public void LoadSettings()
        {
            AppSettings settings = new AppSettings();
            Location = AppSettings.ValidateLocation(settings.Settings.frmSearchResults);
        }
        #endregion LoadSave

        /// <summary>
        /// Only German is handled; for any other language, the English texts from
        /// InitializeComponent remain.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                chkReferences.Text = "Dateireferenzen vergleichen";
                chkGeometry.Text = "Geometrie vergleichen";
                lblAngle.Text = "max. Winkel:";
                lblArea.Text = "Flächentoleranz:";
                lblDeg.Text = "Grad";
                lblDigits.Text = "Dezimalstellen";
                cmdRepeatSearch.Text = "erneut suchen";
                cmdCancel.Text = "Abbruch";
                clmAngle.Text = "Winkel";
                clmArea.Text = "Fläche";
                clmNormal.Text = "Normalvektor";
            }
        }

        /// <summary>
        /// When mirroring is on, each row selection change is copied to Inventor's selection one
        /// item at a time.
        /// </summary>
        private void lvwResults_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (chkSelectinInventor.Checked)
            {
                if (e.IsSelected)
                {
                    FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(e.Item.Tag);
                }
                else
                {
                    // Inventor's SelectSet is indexed from 1, while IndexOf on the list is
                    // 0-based, hence the +1.
                    int index = FX64_Utility.InvApp.ActiveDocument.SelectSet.OfType<object>().ToList().IndexOf(e.Item.Tag);
                    FX64_Utility.InvApp.ActiveDocument.SelectSet.Remove(index + 1);
                }
                // Returns keyboard focus to the list after the Inventor selection changes.
                lvwResults.Focus();
            }
        }

        /// <summary>
        /// Turning mirroring off clears the Inventor selection. Turning it on clears it and
        /// reselects all highlighted rows.
        /// </summary>
        private void chkSelectinInventor_CheckedChanged(object sender, EventArgs e)
        {
            FX64_Utility.InvApp.ActiveDocument.SelectSet.Clear();
            if (chkSelectinInventor.Checked)
            {
                ObjectCollection objColl = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                foreach (object o in lvwResults.SelectedItems.OfType<ListViewItem>().Select(lvi => lvi.Tag))
                {
                    objColl.Add(o);
                }
                FX64_Utility.InvApp.ActiveDocument.SelectSet.SelectMultiple(objColl);
            }
        }

        /// <summary>
        /// Ctrl+A selects every row. Each row fires ItemSelectionChanged, so with mirroring on,
        /// each face is added to Inventor individually.
        /// </summary>
        private void lvwResults_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                lvwResults.BeginUpdate();
                foreach (ListViewItem item in lvwResults.Items)
                {
                    item.Selected = true;
                }
                lvwResults.EndUpdate();
            }
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSearchResults));
            this.lvwResults = new System.Windows.Forms.ListView();
            this.clmArea = new System.Windows.Forms.ColumnHeader();
            this.clmAngle = new System.Windows.Forms.ColumnHeader();
            this.clmNormal = new System.Windows.Forms.ColumnHeader();
            this.chkReferences = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.chkGeometry = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.cmdRepeatSearch = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdCancel = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdOK = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.lblDigits = new System.Windows.Forms.Label();
            this.txtDigits = new ralneDex.FX64_Controls.FX64_TextBox();
            this.txtAngle = new ralneDex.FX64_Controls.FX64_TextBox();
            this.lblDeg = new System.Windows.Forms.Label();
            this.lblAngle = new System.Windows.Forms.Label();
            this.lblArea = new System.Windows.Forms.Label();
            this.chkSelectinInventor = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.SuspendLayout();
            // 
            // lvwResults
            // 
            this.lvwResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwResults.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.lvwResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmArea,
            this.clmAngle,
            this.clmNormal});
            this.lvwResults.FullRowSelect = true;
            this.lvwResults.GridLines = true;
            this.lvwResults.HideSelection = false;
            this.lvwResults.Location = new System.Drawing.Point(14, 15);
            this.lvwResults.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lvwResults.Name = "lvwResults";
            this.lvwResults.Size = new System.Drawing.Size(477, 501);
            this.lvwResults.TabIndex = 0;
            this.lvwResults.UseCompatibleStateImageBehavior = false;
            this.lvwResults.View = System.Windows.Forms.View.Details;
            this.lvwResults.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvwResults_ItemSelectionChanged);
            this.lvwResults.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvwResults_KeyDown);
            // 
            // clmArea
            // 
            this.clmArea.Text = "Area";
            this.clmArea.Width = 80;
            // 
            // clmAngle
            // 
            this.clmAngle.Text = "Angle";
            this.clmAngle.Width = 80;
            // 
            // clmNormal
            // 
            this.clmNormal.Text = "Normal";
            this.clmNormal.Width = 240;
            // 
            // chkReferences
            // 
            this.chkReferences.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkReferences.AutoSize = true;
            this.chkReferences.Checked = true;
            this.chkReferences.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkReferences.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkReferences.ForeColor = System.Drawing.SystemColors.Control;
            this.chkReferences.Location = new System.Drawing.Point(14, 525);
            this.chkReferences.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkReferences.Name = "chkReferences";
            this.chkReferences.Size = new System.Drawing.Size(169, 21);
            this.chkReferences.TabIndex = 1;
            this.chkReferences.Text = "Compare File References";
            this.chkReferences.UseVisualStyleBackColor = true;
            // 
            // chkGeometry
            // 
            this.chkGeometry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkGeometry.AutoSize = true;
            this.chkGeometry.Checked = true;
            this.chkGeometry.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGeometry.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkGeometry.ForeColor = System.Drawing.SystemColors.Control;
            this.chkGeometry.Location = new System.Drawing.Point(14, 554);
            this.chkGeometry.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkGeometry.Name = "chkGeometry";
            this.chkGeometry.Size = new System.Drawing.Size(141, 21);
            this.chkGeometry.TabIndex = 2;
            this.chkGeometry.Text = "Compare Geometry";
            this.chkGeometry.UseVisualStyleBackColor = true;
            // 
            // cmdRepeatSearch
            // 
            this.cmdRepeatSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRepeatSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdRepeatSearch.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdRepeatSearch.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdRepeatSearch.Image = ((System.Drawing.Image)(resources.GetObject("cmdRepeatSearch.Image")));
            this.cmdRepeatSearch.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdRepeatSearch.Location = new System.Drawing.Point(11, 584);
            this.cmdRepeatSearch.MaximumSize = new System.Drawing.Size(62, 19);
            this.cmdRepeatSearch.MinimumSize = new System.Drawing.Size(62, 19);
            this.cmdRepeatSearch.Name = "cmdRepeatSearch";
            this.cmdRepeatSearch.Selected = false;
            this.cmdRepeatSearch.Size = new System.Drawing.Size(62, 19);
            this.cmdRepeatSearch.SuppressInventorSelectSetChanges = true;
            this.cmdRepeatSearch.TabIndex = 142;
            this.cmdRepeatSearch.Text = "Search";
            this.cmdRepeatSearch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdRepeatSearch.Click += new System.EventHandler(this.cmdRepeatSearch_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdCancel.Location = new System.Drawing.Point(414, 584);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new System.Drawing.Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 141;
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
            this.cmdOK.Location = new System.Drawing.Point(328, 584);
            this.cmdOK.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Selected = false;
            this.cmdOK.Size = new System.Drawing.Size(80, 24);
            this.cmdOK.SuppressInventorSelectSetChanges = true;
            this.cmdOK.TabIndex = 140;
            this.cmdOK.Text = "OK";
            this.cmdOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // lblDigits
            // 
            this.lblDigits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDigits.AutoSize = true;
            this.lblDigits.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDigits.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDigits.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDigits.Location = new System.Drawing.Point(446, 553);
            this.lblDigits.Name = "lblDigits";
            this.lblDigits.Size = new System.Drawing.Size(36, 22);
            this.lblDigits.TabIndex = 197;
            this.lblDigits.Text = "digits";
            this.lblDigits.UseCompatibleTextRendering = true;
            // 
            // txtDigits
            // 
            this.txtDigits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtDigits.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtDigits.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDigits.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDigits.ForeColor = System.Drawing.SystemColors.Control;
            this.txtDigits.Location = new System.Drawing.Point(375, 553);
            this.txtDigits.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDigits.Name = "txtDigits";
            this.txtDigits.Size = new System.Drawing.Size(65, 24);
            this.txtDigits.TabIndex = 196;
            this.txtDigits.Text = "3";
            this.txtDigits.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtAngle
            // 
            this.txtAngle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtAngle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAngle.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAngle.ForeColor = System.Drawing.SystemColors.Control;
            this.txtAngle.Location = new System.Drawing.Point(375, 524);
            this.txtAngle.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtAngle.Name = "txtAngle";
            this.txtAngle.Size = new System.Drawing.Size(65, 24);
            this.txtAngle.TabIndex = 194;
            this.txtAngle.Text = "45";
            this.txtAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblDeg
            // 
            this.lblDeg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDeg.AutoSize = true;
            this.lblDeg.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDeg.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDeg.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDeg.Location = new System.Drawing.Point(446, 526);
            this.lblDeg.Name = "lblDeg";
            this.lblDeg.Size = new System.Drawing.Size(45, 22);
            this.lblDeg.TabIndex = 195;
            this.lblDeg.Text = "degree";
            this.lblDeg.UseCompatibleTextRendering = true;
            // 
            // lblAngle
            // 
            this.lblAngle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblAngle.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAngle.ForeColor = System.Drawing.SystemColors.Control;
            this.lblAngle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAngle.Location = new System.Drawing.Point(264, 526);
            this.lblAngle.Name = "lblAngle";
            this.lblAngle.Size = new System.Drawing.Size(104, 23);
            this.lblAngle.TabIndex = 198;
            this.lblAngle.Text = "max Angle:";
            this.lblAngle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblAngle.UseCompatibleTextRendering = true;
            // 
            // lblArea
            // 
            this.lblArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblArea.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArea.ForeColor = System.Drawing.SystemColors.Control;
            this.lblArea.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblArea.Location = new System.Drawing.Point(264, 555);
            this.lblArea.Name = "lblArea";
            this.lblArea.Size = new System.Drawing.Size(104, 23);
            this.lblArea.TabIndex = 199;
            this.lblArea.Text = "Area Tolerance:";
            this.lblArea.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblArea.UseCompatibleTextRendering = true;
            // 
            // chkSelectinInventor
            // 
            this.chkSelectinInventor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkSelectinInventor.AutoSize = true;
            this.chkSelectinInventor.Checked = true;
            this.chkSelectinInventor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSelectinInventor.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSelectinInventor.ForeColor = System.Drawing.SystemColors.Control;
            this.chkSelectinInventor.Location = new System.Drawing.Point(103, 582);
            this.chkSelectinInventor.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkSelectinInventor.Name = "chkSelectinInventor";
            this.chkSelectinInventor.Size = new System.Drawing.Size(128, 21);
            this.chkSelectinInventor.TabIndex = 200;
            this.chkSelectinInventor.Text = "Select in Inventor";
            this.chkSelectinInventor.UseVisualStyleBackColor = true;
            this.chkSelectinInventor.CheckedChanged += new System.EventHandler(this.chkSelectinInventor_CheckedChanged);
            // 
            // frmSearchResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.ClientSize = new System.Drawing.Size(506, 615);
            this.Controls.Add(this.chkSelectinInventor);
            this.Controls.Add(this.lblArea);
            this.Controls.Add(this.lblAngle);
            this.Controls.Add(this.lblDigits);
            this.Controls.Add(this.txtDigits);
            this.Controls.Add(this.txtAngle);
            this.Controls.Add(this.lblDeg);
            this.Controls.Add(this.cmdRepeatSearch);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.chkGeometry);
            this.Controls.Add(this.chkReferences);
            this.Controls.Add(this.lvwResults);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(519, 585);
            this.Name = "frmSearchResults";
            this.Opacity = 0.9999999999999999D;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FX64 Search Results";
            this.Shown += new System.EventHandler(this.frmSearchResults_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private ListView lvwResults;
        private FX64_Controls.FX64_CheckBox chkReferences;
        private FX64_Controls.FX64_CheckBox chkGeometry;
        private ColumnHeader clmArea;
        private ColumnHeader clmAngle;
        private ColumnHeader clmNormal;
        private FX64_Controls.FX64_ButtonMiddle cmdOK;
        private FX64_Controls.FX64_ButtonMiddle cmdCancel;
        private FX64_Controls.FX64_ButtonMiddle cmdRepeatSearch;
        private Label lblDigits;
        public FX64_Controls.FX64_TextBox txtDigits;
        public FX64_Controls.FX64_TextBox txtAngle;
        private Label lblDeg;
        private Label lblAngle;
        private Label lblArea;
        private FX64_Controls.FX64_CheckBox chkSelectinInventor;
    }

    /// <summary>
    /// One search hit: the face proxy, its native face, its area and its normal.
    /// </summary>
    public class SearchFace
    {
        private FaceProxy _item = null;
        public FaceProxy Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
            }
        }

        private Face _nativeObject = null;
        public Face NativeObject
        {
            get
            {
                return _nativeObject;
            }
            set
            {
                _nativeObject = value;
            }
        }
        private double _area = 0;
        public double Area
        {
            get
            {
                return _area;
            }
            set
            {
                _area = value;
            }
        }
        /// <summary>
        /// Starts as a zero vector; the constructor replaces it with the normal computed for the
        /// face.
        /// </summary>
        private double[] _normal = new double[3];
        public double[] Normal
        {
            get
            {
                return _normal;
            }
            set
            {
                _normal = value;
            }
        }

        public SearchFace(double area, double[] normal, FaceProxy item, Face nativeObject)
        {
            Item = item;
            NativeObject = nativeObject;
            Normal = normal;
            Area = area;
        }

        /// <summary>
        /// Angle between this face's normal and the given vector, converted from radians to
        /// degrees.
        /// </summary>
        public double AngleTo(double[] otherVector)
        {
            return FX64_Math.AngleTo(Normal, otherVector) / Math.PI * 180;
        }
    }

}
