/*
 * Shows a dialog listing exported objects that failed, so the user can inspect them and choose how
 * to continue. The constructor stores the list, and OnShown fills the top list view with one row
 * per Face, RevolveFeature or ExtrudeFeature, keeping the object in the row's Tag. Selecting a row
 * puts its parameters in the upper property grid and its boundary curves in the lower list, whose
 * own selection feeds the lower grid. With the highlight box checked, the selection is mirrored
 * into the active Inventor document by matching each face's FX64_FaceID attribute against the
 * selected items' IdAttribute. The three buttons close the form with OK, Ignore or Cancel as its
 * DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GeometryDefinitions;
using ralneDex.FX64_Controls;
using Attribute = Inventor.Attribute;

namespace ralneDex.OCL_Raytracer_Connection;

public class frmFailedList : FX64_WindowsForm
{
    /// <summary>
    /// The caller's list, kept as given and read when the form is first shown.
    /// </summary>
    private readonly List<IExportedObject> failedItems;
    private IContainer components;
    private BindingSource faceBindingSource;
    private FX64_ListView lvwFailed;
    private ColumnHeader clmFaceType;
    private FX64_ButtonMiddle cmdOK;
    private CheckBox chkHighlight;
    private PropertyGrid pgParams;
    private FX64_ListView lvwBoundaries;
    private ColumnHeader clmBoundary;
    private PropertyGrid pgBoundaryParams;
    private SplitContainer splSeparator;
    private FX64_ButtonMiddle cmdCancel;
    private ToolTip ctlTooltip;
    private FX64_ButtonMiddle cmdIgnore;

    public frmFailedList(List<IExportedObject> failedItems, string sFailedPercentage = "")
    {
        InitializeComponent();
        this.failedItems = failedItems;
        // An empty string keeps the designer title; for example, "12%" gives "Unsupported/Invalid
        // Faces - 12%".
        if (sFailedPercentage != "") Text = $"Unsupported/Invalid Faces - {sFailedPercentage}";
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        try
        {
            // The list is filled once the window is shown, and any error is logged and displayed
            // instead of leaving the event.
            FillList();
        }
        catch (Exception ex)
        {
            FX64_Utility.LogException(ex);
            MessageBox.Show(ex.ToString());
        }
    }

    private void FillList()
    {
        lvwFailed.BeginUpdate();
        lvwFailed.Items.Clear();
        // Objects of any other type get no row and cannot be inspected here.
        foreach (var item in failedItems)
            if (item is Face)
            {
                // Faces are labelled by their geometry type name and features by a fixed label;
                // the Tag holds the object for the selection handlers.
                lvwFailed.Items.Add(
                    new ListViewItem(new[] { (item as Face).Geometry.GeometryType.ToString() })).Tag = item;
            }
            else if (item is RevolveFeature)
            {
                lvwFailed.Items.Add(new ListViewItem(new[] { "RevolveFeature" })).Tag = item;
            }
            else if (item is ExtrudeFeature)
            {
                lvwFailed.Items.Add(new ListViewItem(new[] { "ExtrudeFeature" })).Tag = item;
            }

        lvwFailed.EndUpdate();
    }

    private void lvwFailed_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // Only the first selected row drives the property grids, while the highlight step
            // below uses every selected row.
            if (lvwFailed.SelectedItems.Count > 0)
            {
                if (lvwFailed.SelectedItems[0].Tag is Face)
                {
                    var face = lvwFailed.SelectedItems[0].Tag as Face;
                    FillBoundaryList(face!.Boundaries);
                    // Each case casts Geometry to the class matching its type tag so the grid
                    // lists that class's properties; a type with no case leaves the grid on its
                    // previous object.
                    switch (face.Geometry.GeometryType)
                    {
                        case Geometry.FaceTypesEnum.Nurbs: pgParams.SelectedObject = face.Geometry as BSplineFace; break;
                        case Geometry.FaceTypesEnum.Cone: pgParams.SelectedObject = face.Geometry as Cone; break;
                        case Geometry.FaceTypesEnum.Cylinder: pgParams.SelectedObject = face.Geometry as Cylinder; break;
                        case Geometry.FaceTypesEnum.EllipticalCone:
                            pgParams.SelectedObject = face.Geometry as EllipticalCone;
                            break;
                        case Geometry.FaceTypesEnum.EllipticalCylinder:
                            pgParams.SelectedObject = face.Geometry as EllipticalCylinder;
                            break;
                        case Geometry.FaceTypesEnum.Plane: pgParams.SelectedObject = face.Geometry as Plane; break;
                        case Geometry.FaceTypesEnum.Sphere: pgParams.SelectedObject = face.Geometry as Sphere; break;
                        case Geometry.FaceTypesEnum.Torus: pgParams.SelectedObject = face.Geometry as Torus; break;
                    }
                }
                else if (lvwFailed.SelectedItems[0].Tag is RevolveFeature)
                {
                    var feature = lvwFailed.SelectedItems[0].Tag as RevolveFeature;
                    // Features show their optical properties rather than geometry, and their
                    // Profile curves serve as the boundary list.
                    pgParams.SelectedObject = feature!.OpticalProperties;
                    FillBoundaryList(feature.Profile);
                }
                else if (lvwFailed.SelectedItems[0].Tag is ExtrudeFeature)
                {
                    var feature = lvwFailed.SelectedItems[0].Tag as ExtrudeFeature;
                    pgParams.SelectedObject = feature!.OpticalProperties;
                    FillBoundaryList(feature.Profile);
                }
            }

            if (chkHighlight.Checked)
            {
                // The Inventor selection is cleared whenever highlighting is on, so an empty list
                // selection leaves nothing selected in the document.
                FX64_Utility.InvApp.ActiveDocument.SelectSet.Clear();
                if (lvwFailed.SelectedItems.Count > 0)
                {
                    var ids = lvwFailed.SelectedItems.OfType<ListViewItem>()
                        .Select(item => (item.Tag as IExportedObject).IdAttribute).ToList();
                    var objColl = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                    // Only objects carrying the FX64_Export/FX64_FaceID attribute are candidates,
                    // and each face is compared against every selected ID, so the work grows with
                    // faces times selected rows.
                    foreach (var item1 in FX64_Utility.InvApp.ActiveDocument.AttributeManager.FindObjects(
                                 "FX64_Export", "FX64_FaceID"))
                        if (item1 is Inventor.Face)
                            foreach (var s in ids)
                            {
                                Attribute att;
                                // Reading the attribute is guarded so that one unreadable face is
                                // logged and skipped instead of aborting the whole highlight.
                                try
                                {
                                    if (item1 is Inventor.Face)
                                    {
                                        if ((item1 as Inventor.Face).AttributeSets.NameIsUsed["FX64_Export"])
                                        {
                                            var set =
                                                (item1 as Inventor.Face).AttributeSets["FX64_Export"];
                                            if (set.NameIsUsed["FX64_FaceID"])
                                                att = set["FX64_FaceID"];
                                            else
                                                att = null;
                                        }
                                        else
                                        {
                                            att = null;
                                        }
                                    }
                                    else
                                    {
                                        att = null;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    FX64_Utility.LogException(ex);
                                    att = null;
                                }

                                // Matching uses the attribute value's string form, so it must
                                // equal IdAttribute exactly.
                                if ((att != null) && (att.Value.ToString() == s)) objColl.Add(item1);
                            }

                    // All matching faces are selected in one call.
                    FX64_Utility.InvApp.ActiveDocument.SelectSet.SelectMultiple(objColl);
                }
            }
        }
        catch (Exception ex)
        {
            FX64_Utility.LogException(ex);
            MessageBox.Show(ex.ToString());
        }
    }

    private void FillBoundaryList(List<CurveGeometry> edges)
    {
        lvwBoundaries.BeginUpdate();
        lvwBoundaries.Items.Clear();
        ListViewItem newItem;
        foreach (var edge in edges)
        {
            newItem = lvwBoundaries.Items.Add(new ListViewItem(new[] { edge.GeometryType.ToString() }));
            // The Tag gets the edge cast to the class for its curve type; for a type with no case,
            // or a runtime class that differs, the Tag stays null and the lower grid shows nothing
            // for that row.
            switch (edge.GeometryType)
            {
                case Geometry.CurveTypesEnum.Nurbs:
                    newItem.Tag = edge as BSplineCurve;
                    break;
                case Geometry.CurveTypesEnum.Circle:
                    newItem.Tag = edge as Circle;
                    break;
                case Geometry.CurveTypesEnum.CircleArc:
                    newItem.Tag = edge as CircularArc;
                    break;
                case Geometry.CurveTypesEnum.Ellipse:
                    newItem.Tag = edge as EllipseFull;
                    break;
                case Geometry.CurveTypesEnum.EllipseArc:
                    newItem.Tag = edge as EllipticalArc;
                    break;
                case Geometry.CurveTypesEnum.Line:
                    newItem.Tag = edge as Line;
                    break;
                case Geometry.CurveTypesEnum.LineSegment:
                    newItem.Tag = edge as LineSegment;
                    break;
                case Geometry.CurveTypesEnum.Polyline:
                    newItem.Tag = edge as Polyline;
                    break;
            }
        }

        lvwBoundaries.EndUpdate();
    }

    private void lvwBoundaries_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // An empty selection, as when the clicked row is deselected, keeps the last object in
            // the grid.
            if (lvwBoundaries.SelectedItems.Count > 0) pgBoundaryParams.SelectedObject = lvwBoundaries.SelectedItems[0].Tag;
        }
        catch (Exception ex)
        {
            FX64_Utility.LogException(ex);
            MessageBox.Show(ex.ToString());
        }
    }

    private void cmdCancel_Click(object sender, EventArgs e)
    {
        // Each button closes the dialog with its own DialogResult: Cancel here, OK for the button
        // labelled Approximate, and Ignore for the Ignore button.
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
        Close();
    }

    private void cmdIgnore_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Ignore;
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        // components owns the binding source and tooltip created in InitializeComponent.
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the horizontal split container holds the failed list and its grid on top
    /// and the boundaries with their grid below, and the highlight box starts checked.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        var resources = new ComponentResourceManager(typeof(frmFailedList));
        faceBindingSource = new BindingSource(components);
        lvwFailed = new FX64_ListView();
        clmFaceType = new ColumnHeader();
        cmdOK = new FX64_ButtonMiddle();
        chkHighlight = new CheckBox();
        pgParams = new PropertyGrid();
        lvwBoundaries = new FX64_ListView();
        clmBoundary = new ColumnHeader();
        pgBoundaryParams = new PropertyGrid();
        splSeparator = new SplitContainer();
        cmdCancel = new FX64_ButtonMiddle();
        ctlTooltip = new ToolTip(components);
        cmdIgnore = new FX64_ButtonMiddle();
        ((ISupportInitialize)faceBindingSource).BeginInit();
        ((ISupportInitialize)splSeparator).BeginInit();
        splSeparator.Panel1.SuspendLayout();
        splSeparator.Panel2.SuspendLayout();
        splSeparator.SuspendLayout();
        SuspendLayout();
        // faceBindingSource
        faceBindingSource.DataSource = typeof(Face);
        // lvwFailed
        lvwFailed.AllowColumnSorting = true;
        lvwFailed.AllowReorder = true;
        lvwFailed.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        lvwFailed.Columns.AddRange(new[] { clmFaceType });
        lvwFailed.Font = new System.Drawing.Font("Calibri", 8.25f);
        lvwFailed.FullRowSelect = true;
        lvwFailed.HideSelection = false;
        lvwFailed.LineColor = System.Drawing.Color.Orange;
        lvwFailed.Location = new System.Drawing.Point(3, 3);
        lvwFailed.Name = "lvwFailed";
        lvwFailed.Size = new System.Drawing.Size(462, 241);
        lvwFailed.TabIndex = 2;
        lvwFailed.UseCompatibleStateImageBehavior = false;
        lvwFailed.View = View.Details;
        lvwFailed.SelectedIndexChanged += lvwFailed_SelectedIndexChanged;
        // clmFaceType
        clmFaceType.Text = "Face Type";
        clmFaceType.Width = 332;
        // cmdOK
        cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cmdOK.FlatStyle = FlatStyle.Flat;
        cmdOK.Font = new System.Drawing.Font("Calibri", 7.2f);
        cmdOK.ForeColor = System.Drawing.SystemColors.Control;
        cmdOK.Image = (System.Drawing.Image)resources.GetObject("cmdOK.Image");
        cmdOK.ImeMode = ImeMode.NoControl;
        cmdOK.Location = new System.Drawing.Point(592, 519);
        cmdOK.MaximumSize = new System.Drawing.Size(80, 24);
        cmdOK.MinimumSize = new System.Drawing.Size(80, 24);
        cmdOK.Name = "cmdOK";
        cmdOK.Selected = false;
        cmdOK.Size = new System.Drawing.Size(80, 24);
        cmdOK.SuppressInventorSelectSetChanges = true;
        cmdOK.TabIndex = 228;
        cmdOK.Text = "Approximate";
        cmdOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        ctlTooltip.SetToolTip(cmdOK,
            "Calculate a facet model (triangle mesh) based on all unsupported geometries and run the simulation using the polygon approximation instead of the analytic geometry");
        cmdOK.Click += cmdOK_Click;
        // chkHighlight
        chkHighlight.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        chkHighlight.AutoSize = true;
        chkHighlight.BackColor = System.Drawing.SystemColors.Control;
        chkHighlight.Checked = true;
        chkHighlight.CheckState = CheckState.Checked;
        chkHighlight.ForeColor = System.Drawing.Color.Black;
        chkHighlight.Location = new System.Drawing.Point(15, 524);
        chkHighlight.Name = "chkHighlight";
        chkHighlight.Size = new System.Drawing.Size(199, 17);
        chkHighlight.TabIndex = 229;
        chkHighlight.Text = "Highlight Selected Item(s) in Inventor";
        chkHighlight.UseVisualStyleBackColor = false;
        // pgParams
        pgParams.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
        pgParams.Location = new System.Drawing.Point(471, 3);
        pgParams.Name = "pgParams";
        pgParams.PropertySort = PropertySort.Alphabetical;
        pgParams.Size = new System.Drawing.Size(272, 241);
        pgParams.TabIndex = 230;
        // lvwBoundaries
        lvwBoundaries.AllowColumnSorting = true;
        lvwBoundaries.AllowReorder = true;
        lvwBoundaries.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        lvwBoundaries.Columns.AddRange(new[] { clmBoundary });
        lvwBoundaries.Font = new System.Drawing.Font("Calibri", 8.25f);
        lvwBoundaries.FullRowSelect = true;
        lvwBoundaries.HideSelection = false;
        lvwBoundaries.LineColor = System.Drawing.Color.Orange;
        lvwBoundaries.Location = new System.Drawing.Point(3, 3);
        lvwBoundaries.Name = "lvwBoundaries";
        lvwBoundaries.Size = new System.Drawing.Size(462, 241);
        lvwBoundaries.TabIndex = 231;
        lvwBoundaries.UseCompatibleStateImageBehavior = false;
        lvwBoundaries.View = View.Details;
        lvwBoundaries.SelectedIndexChanged += lvwBoundaries_SelectedIndexChanged;
        // clmBoundary
        clmBoundary.Text = "Boundary Type";
        clmBoundary.Width = 337;
        // pgBoundaryParams
        pgBoundaryParams.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
        pgBoundaryParams.Location = new System.Drawing.Point(471, 3);
        pgBoundaryParams.Name = "pgBoundaryParams";
        pgBoundaryParams.PropertySort = PropertySort.Alphabetical;
        pgBoundaryParams.Size = new System.Drawing.Size(272, 241);
        pgBoundaryParams.TabIndex = 232;
        // splSeparator
        splSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        splSeparator.Location = new System.Drawing.Point(12, 12);
        splSeparator.Name = "splSeparator";
        splSeparator.Orientation = Orientation.Horizontal;
        splSeparator.Panel1.Controls.Add(lvwFailed);
        splSeparator.Panel1.Controls.Add(pgParams);
        splSeparator.Panel2.Controls.Add(lvwBoundaries);
        splSeparator.Panel2.Controls.Add(pgBoundaryParams);
        splSeparator.Size = new System.Drawing.Size(746, 499);
        splSeparator.SplitterDistance = 247;
        splSeparator.TabIndex = 233;
        // cmdCancel
        cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cmdCancel.FlatStyle = FlatStyle.Flat;
        cmdCancel.Font = new System.Drawing.Font("Calibri", 7.2f);
        cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
        cmdCancel.Image = (System.Drawing.Image)resources.GetObject("cmdCancel.Image");
        cmdCancel.ImeMode = ImeMode.NoControl;
        cmdCancel.Location = new System.Drawing.Point(678, 519);
        cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
        cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
        cmdCancel.Name = "cmdCancel";
        cmdCancel.Selected = false;
        cmdCancel.Size = new System.Drawing.Size(80, 24);
        cmdCancel.SuppressInventorSelectSetChanges = true;
        cmdCancel.TabIndex = 234;
        cmdCancel.Text = "Cancel";
        cmdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        cmdCancel.Click += cmdCancel_Click;
        // cmdIgnore
        cmdIgnore.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cmdIgnore.FlatStyle = FlatStyle.Flat;
        cmdIgnore.Font = new System.Drawing.Font("Calibri", 7.2f);
        cmdIgnore.ForeColor = System.Drawing.SystemColors.Control;
        cmdIgnore.Image = (System.Drawing.Image)resources.GetObject("cmdIgnore.Image");
        cmdIgnore.ImeMode = ImeMode.NoControl;
        cmdIgnore.Location = new System.Drawing.Point(506, 519);
        cmdIgnore.MaximumSize = new System.Drawing.Size(80, 24);
        cmdIgnore.MinimumSize = new System.Drawing.Size(80, 24);
        cmdIgnore.Name = "cmdIgnore";
        cmdIgnore.Selected = false;
        cmdIgnore.Size = new System.Drawing.Size(80, 24);
        cmdIgnore.SuppressInventorSelectSetChanges = true;
        cmdIgnore.TabIndex = 235;
        cmdIgnore.Text = "Ignore";
        cmdIgnore.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        ctlTooltip.SetToolTip(cmdIgnore,
            "Ignore the failed/unsupported faces. Should only be used if the faces in the list are not relevant for the simulation.");
        cmdIgnore.Click += cmdIgnore_Click;
        // frmFailedList
        AutoScaleMode = AutoScaleMode.Inherit;
        ClientSize = new System.Drawing.Size(770, 556);
        Controls.Add(cmdIgnore);
        Controls.Add(cmdCancel);
        Controls.Add(splSeparator);
        Controls.Add(chkHighlight);
        Controls.Add(cmdOK);
        ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
        FormBorderStyle = FormBorderStyle.SizableToolWindow;
        Name = "frmFailedList";
        Opacity = 0.9999999999999999;
        Text = "Invalid Faces";
        ((ISupportInitialize)faceBindingSource).EndInit();
        splSeparator.Panel1.ResumeLayout(false);
        splSeparator.Panel2.ResumeLayout(false);
        ((ISupportInitialize)splSeparator).EndInit();
        splSeparator.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
