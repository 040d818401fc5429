/*
 * Shows a dialog that lists exported objects that failed, lets the user inspect each one and its
 * boundary curves in property grids, and can select the matching faces in the active Inventor
 * document. The constructor stores the list, and OnShown fills the top list view. Selecting a row
 * fills the upper property grid and the boundary list, and selecting a boundary fills the lower
 * grid. The caller reads DialogResult to learn which button closed the dialog: OK (labelled
 * Approximate), Cancel or Ignore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ralneDex.FX64_Controls;
using GeometryDefinitions;

namespace ralneDex.OCL_Raytracer_Connection
{
    public partial class frmFailedList : FX64_WindowsForm
    {
        /// <summary>
        /// An empty sFailedPercentage keeps the designer title "Invalid Faces". Any other value
        /// replaces the title and is appended to it.
        /// </summary>
        public frmFailedList(List<IExportedObject> failedItems, String sFailedPercentage = "")
        {
            InitializeComponent();

            this.failedItems = failedItems;

            if (sFailedPercentage != "")
                Text = "Unsupported/Invalid Faces - " + sFailedPercentage;
        }

        /// <summary>
        /// Only FillList reads this list. The list view rows then keep references to its items
        /// through their Tag.
        /// </summary>
        private List<IExportedObject> failedItems = null;

        /// <summary>
        /// The list is filled only once the form is shown. Any exception from filling is displayed
        /// in a message box instead of propagating.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            try
            {
                FillList();
            }
            catch (Exception err)
            {
                System.Windows.Forms.MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// Builds one row per Face, RevolveFeature or ExtrudeFeature and stores the object in the
        /// row's Tag for the selection handlers. Items of any other type get no row.
        /// BeginUpdate/EndUpdate suppress redrawing while the rows are rebuilt.
        /// </summary>
        private void FillList()
        {
            this.lvwFailed.BeginUpdate();
            this.lvwFailed.Items.Clear();

            foreach (IExportedObject item in this.failedItems)
            {
                ListViewItem lvItem;

                if (item is Face)
                {
                    // A face row is labelled with its geometry type name. Feature rows get a fixed
                    // label.
                    lvItem = this.lvwFailed.Items.Add(new ListViewItem(new String[] { ((item as Face).Geometry.GeometryType).ToString() }));
                    lvItem.Tag = item;
                }
                else if (item is RevolveFeature)
                {
                    lvItem = this.lvwFailed.Items.Add(new ListViewItem(new String[] { "RevolveFeature" }));
                    lvItem.Tag = item;
                }
                else if (item is ExtrudeFeature)
                {
                    lvItem = this.lvwFailed.Items.Add(new ListViewItem(new String[] { "ExtrudeFeature" }));
                    lvItem.Tag = item;
                }
            }

            this.lvwFailed.EndUpdate();
        }

        /// <summary>
        /// The property grid and boundary list follow only the first selected row. Highlighting in
        /// Inventor uses every selected row.
        /// </summary>
        private void lvwFailed_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.lvwFailed.SelectedItems.Count > 0)
                {
                    if (this.lvwFailed.SelectedItems[0].Tag is Face)
                    {
                        Face item = this.lvwFailed.SelectedItems[0].Tag as Face;
                        FillBoundaryList(item.Boundaries);
                        // The grid receives the geometry cast to the class matching its type enum.
                        // A type not listed here leaves the grid showing whatever it showed
                        // before.
                        switch (item.Geometry.GeometryType)
                        {
                            case Geometry.FaceTypesEnum.BSpline:
                                this.pgParams.SelectedObject = item.Geometry as BSplineFace;
                                break;

                            case Geometry.FaceTypesEnum.Cone:
                                this.pgParams.SelectedObject = item.Geometry as Cone;
                                break;

                            case Geometry.FaceTypesEnum.Cylinder:
                                this.pgParams.SelectedObject = item.Geometry as Cylinder;
                                break;

                            case Geometry.FaceTypesEnum.EllipticalCone:
                                this.pgParams.SelectedObject = item.Geometry as EllipticalCone;
                                break;

                            case Geometry.FaceTypesEnum.EllipticalCylinder:
                                this.pgParams.SelectedObject = item.Geometry as EllipticalCylinder;
                                break;

                            case Geometry.FaceTypesEnum.Plane:
                                this.pgParams.SelectedObject = item.Geometry as Plane;
                                break;

                            case Geometry.FaceTypesEnum.Sphere:
                                this.pgParams.SelectedObject = item.Geometry as Sphere;
                                break;

                            case Geometry.FaceTypesEnum.Torus:
                                this.pgParams.SelectedObject = item.Geometry as Torus;
                                break;
                        }
                    }
                    else if (this.lvwFailed.SelectedItems[0].Tag is RevolveFeature)
                    {
                        RevolveFeature item = this.lvwFailed.SelectedItems[0].Tag as RevolveFeature;
                        // For features the grid shows optical properties instead of geometry, and
                        // the profile curves serve as the boundary list.
                        this.pgParams.SelectedObject = item.OpticalProperties;
                        FillBoundaryList(item.Profile);
                    }
                    else if (this.lvwFailed.SelectedItems[0].Tag is ExtrudeFeature)
                    {
                        ExtrudeFeature item = this.lvwFailed.SelectedItems[0].Tag as ExtrudeFeature;
                        this.pgParams.SelectedObject = item.OpticalProperties;
                        FillBoundaryList(item.Profile);
                    }
                }

                // When the box is checked, the Inventor selection is cleared on every change, even
                // if no row is selected afterwards.
                if (this.chkHighlight.Checked)
                {
                    FX64_Utility.InvApp.ActiveDocument.SelectSet.Clear();

                    if (this.lvwFailed.SelectedItems.Count > 0)
                    {
                        // Collects the IdAttribute of each selected row. These strings are matched
                        // against the face attributes below.
                        var selectedIdAttributes = this.lvwFailed.SelectedItems.OfType<ListViewItem>().Select(item => (item.Tag as IExportedObject).IdAttribute).ToList();

                        Inventor.ObjectCollection colFaces = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();

                        Inventor.AttributeManager oAttMgr = FX64_Utility.InvApp.ActiveDocument.AttributeManager;

                        // Scans every object carrying the FX64_Export/FX64_FaceID attribute. A
                        // face is kept when its attribute value, as a string, equals any selected
                        // id, so the work grows with faces times selected rows.
                        foreach (var obj in oAttMgr.FindObjects("FX64_Export", "FX64_FaceID"))
                        {
                            if (obj is Inventor.Face)
                            {
                                foreach (string selectedIdAttribute in selectedIdAttributes)
                                {
                                    if ((obj as Inventor.Face).AttributeSets["FX64_Export"]["FX64_FaceID"].Value.ToString() == selectedIdAttribute)
                                    {
                                        colFaces.Add(obj);
                                    }
                                }
                            }
                        }

                        // All matched faces are selected in one call. An empty collection leaves
                        // the selection cleared.
                        FX64_Utility.InvApp.ActiveDocument.SelectSet.SelectMultiple(colFaces);
                    }
                }
            }
            catch (Exception err)
            {
                System.Windows.Forms.MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the boundary list with one row per curve, labelled with its curve type. The
        /// switch stores the curve in Tag only for the listed types, so a row of any other type has
        /// a null Tag.
        /// </summary>
        private void FillBoundaryList(List<CurveGeometry> edges)
        {
            this.lvwBoundaries.BeginUpdate();
            this.lvwBoundaries.Items.Clear();

            foreach (CurveGeometry item in edges)
            {
                ListViewItem lvItem = this.lvwBoundaries.Items.Add(new ListViewItem(new String[] { ((item as CurveGeometry).GeometryType).ToString() }));

                switch (item.GeometryType)
                {
                    case Geometry.CurveTypesEnum.BSpline:
                        lvItem.Tag = item as BSplineCurve;
                        break;

                    case Geometry.CurveTypesEnum.Circle:
                        lvItem.Tag = item as Circle;
                        break;

                    case Geometry.CurveTypesEnum.CircularArc:
                        lvItem.Tag = item as CircularArc;
                        break;

                    case Geometry.CurveTypesEnum.EllipseFull:
                        lvItem.Tag = item as EllipseFull;
                        break;

                    case Geometry.CurveTypesEnum.EllipticalArc:
                        lvItem.Tag = item as EllipticalArc;
                        break;

                    case Geometry.CurveTypesEnum.Line:
                        lvItem.Tag = item as Line;
                        break;

                    case Geometry.CurveTypesEnum.LineSegment:
                        lvItem.Tag = item as LineSegment;
                        break;

                    case Geometry.CurveTypesEnum.Polyline:
                        lvItem.Tag = item as Polyline;
                        break;
                }
            }

            this.lvwBoundaries.EndUpdate();
        }

        /// <summary>
        /// Shows the first selected boundary's Tag in the lower grid. With no selection the grid
        /// keeps its previous object.
        /// </summary>
        private void lvwBoundaries_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.lvwBoundaries.SelectedItems.Count > 0)
                {
                    this.pgBoundaryParams.SelectedObject = this.lvwBoundaries.SelectedItems[0].Tag;
                }
            }
            catch (Exception err)
            {
                System.Windows.Forms.MessageBox.Show(err.ToString());
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so that the code that opened the dialog receives
            // Cancel.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Returns OK, which the button tooltip describes as approximating the unsupported
            // geometry with a triangle mesh.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void cmdIgnore_Click(object sender, EventArgs e)
        {
            // Returns Ignore, which the tooltip describes as skipping the failed faces.
            this.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            Close();
        }
    }
}
