using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Inventor;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using ralneDex.Dialogs;

namespace ralneDex.Controls.Treeview
{
    /// <summary>
    /// One row of the classic optical browser: an optical element (occurrence, face, edge or a
    /// group name) with its check box. Its Tag holds the FX64_OpticalBrowserItem; its sub-items
    /// (the faces of an occurrence, the occurrences of a group) are its child controls.
    /// </summary>
    public partial class FX64_TreeViewItem : Control
    {
        private const string OpticAttributes = "FX64_Optic_Attributes";
        private const string LightFaceChecked = "FX64_LightSource_Checked";

        private static readonly Color PreSelectedColor = Color.FromArgb(86, 104, 132);
        private static readonly Color HitsColor = Color.FromArgb(255, 196, 64);

        private bool _checked;
        private bool _preSelected;
        private bool _expanded;
        private bool _hasHits;
        private string _suffix = "";

        public FX64_TreeViewItem(string text, FX64_OpticalBrowserItem data, bool isChecked)
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            Text = text;
            Tag = data;
            _checked = isChecked;
            Height = FX64_TreeViewFolder.RowHeight;
            EnableVisibilityCallback = true;
        }

        /// <summary>The sub-items below this item, in the order they were added.</summary>
        public List<FX64_TreeViewItem> SubItems
        {
            get { return Controls.OfType<FX64_TreeViewItem>().ToList(); }
        }

        /// <summary>
        /// While true, checking an item whose box mirrors the visibility of its occurrence (the
        /// component folders) shows or hides that occurrence.
        /// </summary>
        public bool EnableVisibilityCallback { get; set; }

        /// <summary>
        /// Whether the element takes part: a light face emits, a component is visible, a
        /// material, coating, grating or scattering entry is used by the simulation.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value) return;
                _checked = value;
                WriteBack();
                Invalidate();
            }
        }

        /// <summary>Marks the item that matches the selection in the CAD window.</summary>
        public bool PreSelected
        {
            get { return _preSelected; }
            set
            {
                if (_preSelected == value) return;
                _preSelected = value;
                Invalidate();
            }
        }

        /// <summary>Whether the sub-items are shown.</summary>
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                if (_expanded == value) return;
                _expanded = value;
                FX64_TreeView.RefreshOwner(this);
            }
        }

        /// <summary>Text shown after the name (the hits of a detector).</summary>
        public string Suffix
        {
            get { return _suffix; }
            set
            {
                _suffix = value ?? "";
                Invalidate();
            }
        }

        /// <summary>Highlights the name (a detector that was hit).</summary>
        public bool HasHits
        {
            get { return _hasHits; }
            set
            {
                _hasHits = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The editor window of the element. The editor of a light source item is made when first
        /// asked for: the simulation takes the light sources from these editors.
        /// </summary>
        public Form TaggedForm
        {
            get
            {
                FX64_OpticalBrowserItem data = Tag as FX64_OpticalBrowserItem;
                FX64_TreeViewFolder folder = OwnerFolder;
                if (data == null) return null;
                if ((data.AssociatedForm == null || data.AssociatedForm.IsDisposed)
                    && folder != null && folder.ContentType == FX64_TreeViewFolder.OpticDataTypesEnum.LightSource)
                    data.AssociatedForm = FX64_OpticalBrowserItem.CreateForm(folder.ContentType, data);
                return data.AssociatedForm;
            }
        }

        /// <summary>The folder the item (or its parent item) belongs to.</summary>
        internal FX64_TreeViewFolder OwnerFolder
        {
            get
            {
                Control parent = Parent;
                while (parent != null && !(parent is FX64_TreeViewFolder)) parent = parent.Parent;
                return parent as FX64_TreeViewFolder;
            }
        }

        /// <summary>
        /// Copies the light source settings of a pattern element to the other elements of its
        /// pattern: to every element, or (onlyLightSources) only to those that are light sources
        /// already. Each target keeps its own light source GUID.
        /// </summary>
        public static void CopyLightsourceAttributesToPattern(ComponentOccurrence occ, bool onlyLightSources)
        {
            List<ComponentOccurrence> siblings = PatternSiblings(occ);
            if (!occ.AttributeSets.get_NameIsUsed(OpticAttributes)) return;
            AttributeSet source = occ.AttributeSets[OpticAttributes];

            foreach (ComponentOccurrence target in siblings)
            {
                if (target == null || target == occ) continue;
                bool isLightSource = target.AttributeSets.get_NameIsUsed(OpticAttributes)
                    && target.AttributeSets[OpticAttributes].get_NameIsUsed("FX64_LightSource_GUID");
                if (onlyLightSources && !isLightSource) continue;

                AttributeSet set = SetOf(target.AttributeSets);
                foreach (Inventor.Attribute attribute in source)
                {
                    if (!attribute.Name.StartsWith("FX64_LightSource_") || attribute.Name == "FX64_LightSource_GUID") continue;
                    Store(set, attribute.Name, attribute.ValueType, attribute.Value);
                }
                if (!isLightSource)
                    Store(set, "FX64_LightSource_GUID", ValueTypeEnum.kStringType, Guid.NewGuid().ToString());

                // The emitting faces are marked on the same faces of the target.
                foreach (Face face in occ.SurfaceBodies.OfType<SurfaceBody>().SelectMany(body => body.Faces.OfType<Face>()))
                {
                    FaceProxy proxy = face as FaceProxy;
                    if (proxy == null || !proxy.AttributeSets.get_NameIsUsed(OpticAttributes)) continue;
                    AttributeSet faceSet = proxy.AttributeSets[OpticAttributes];
                    if (!faceSet.get_NameIsUsed("FX64_LightSource_LightFace")) continue;

                    object targetFace;
                    target.CreateGeometryProxy(proxy.NativeObject, out targetFace);
                    if (!(targetFace is FaceProxy)) continue;
                    AttributeSet targetSet = SetOf((targetFace as FaceProxy).AttributeSets);
                    foreach (Inventor.Attribute attribute in faceSet)
                        if (attribute.Name.StartsWith("FX64_LightSource_"))
                            Store(targetSet, attribute.Name, attribute.ValueType, attribute.Value);
                }
            }
        }

        /// <summary>The occurrences of the pattern the occurrence is an element of (none when it is not).</summary>
        private static List<ComponentOccurrence> PatternSiblings(ComponentOccurrence occ)
        {
            if (occ.Parent == null) return new List<ComponentOccurrence>();
            foreach (OccurrencePattern pattern in occ.Parent.OccurrencePatterns)
            {
                List<ComponentOccurrence> members = pattern.OccurrencePatternElements.OfType<OccurrencePatternElement>()
                    .SelectMany(element => element.Occurrences.OfType<ComponentOccurrence>()).ToList();
                if (members.Contains(occ)) return members;
            }
            return new List<ComponentOccurrence>();
        }

        private static AttributeSet SetOf(AttributeSets sets)
        {
            return sets.get_NameIsUsed(OpticAttributes) ? sets[OpticAttributes] : sets.Add(OpticAttributes);
        }

        private static void Store(AttributeSet set, string name, ValueTypeEnum type, object value)
        {
            if (set.get_NameIsUsed(name)) set[name].Delete();
            set.Add(name, type, value);
        }

        /// <summary>
        /// Whether the check box shows a state that the model holds (the visibility of a
        /// component, the switch of a light face) rather than the browser's own choice.
        /// </summary>
        internal bool MirrorsModel
        {
            get
            {
                FX64_TreeViewFolder folder = OwnerFolder;
                object target = (Tag as FX64_OpticalBrowserItem)?.InventorObject;
                if (folder == null) return false;
                if (target is ComponentOccurrence)
                    return folder.ContentType == FX64_TreeViewFolder.OpticDataTypesEnum.ContentCenter
                        || folder.ContentType == FX64_TreeViewFolder.OpticDataTypesEnum.Detector_OCL;
                return target is FaceProxy && IsLightSourceFolder(folder.ContentType);
            }
        }

        private static bool IsLightSourceFolder(FX64_TreeViewFolder.OpticDataTypesEnum type)
        {
            return type == FX64_TreeViewFolder.OpticDataTypesEnum.LightSource
                || type == FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceImage;
        }

        /// <summary>Writes a changed check state back to the model where the box mirrors it.</summary>
        private void WriteBack()
        {
            if (!EnableVisibilityCallback || !MirrorsModel) return;
            object target = (Tag as FX64_OpticalBrowserItem)?.InventorObject;
            try
            {
                if (target is ComponentOccurrence occurrence)
                {
                    if (occurrence.Visible != _checked) occurrence.Visible = _checked;
                }
                else if (target is FaceProxy face)
                {
                    Store(SetOf(face.AttributeSets), LightFaceChecked, ValueTypeEnum.kStringType, _checked.ToString());
                }
            }
            catch (Exception ex)
            {
                FX64_TreeView.Report(ex);
            }
        }

        /// <summary>Places the sub-items below the row and sizes the item; returns its height.</summary>
        internal int LayoutItem(int width)
        {
            int y = FX64_TreeViewFolder.RowHeight;
            foreach (FX64_TreeViewItem item in SubItems)
            {
                item.Visible = _expanded;
                if (!_expanded) continue;
                item.Location = new Point(FX64_TreeViewFolder.Indent, y);
                y += item.LayoutItem(width - FX64_TreeViewFolder.Indent);
            }
            Size = new Size(Math.Max(width, 40), y);
            return y;
        }

        private bool HasSubItems
        {
            get { return Controls.OfType<FX64_TreeViewItem>().Any(); }
        }

        private static Rectangle ExpanderBox
        {
            get { return new Rectangle(2, (FX64_TreeViewFolder.RowHeight - 9) / 2, 9, 9); }
        }

        private static Rectangle CheckBox
        {
            get { return new Rectangle(15, (FX64_TreeViewFolder.RowHeight - 13) / 2, 13, 13); }
        }

        internal static void DrawExpander(Graphics g, Rectangle box, Color color, bool expanded)
        {
            using (Pen pen = new Pen(color))
            {
                g.DrawRectangle(pen, box);
                int my = box.Top + box.Height / 2, mx = box.Left + box.Width / 2;
                g.DrawLine(pen, box.Left + 2, my, box.Right - 2, my);
                if (!expanded) g.DrawLine(pen, mx, box.Top + 2, mx, box.Bottom - 2);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle row = new Rectangle(0, 0, Width, FX64_TreeViewFolder.RowHeight);
            if (_preSelected)
                using (SolidBrush brush = new SolidBrush(PreSelectedColor))
                    e.Graphics.FillRectangle(brush, row);
            if (HasSubItems)
                DrawExpander(e.Graphics, ExpanderBox, ForeColor, _expanded);
            ControlPaint.DrawCheckBox(e.Graphics, CheckBox, (_checked ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
            int left = CheckBox.Right + 4;
            TextRenderer.DrawText(e.Graphics, Text + _suffix, Font, new Rectangle(left, 0, Width - left, row.Height),
                _hasHits ? HitsColor : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left || e.Y >= FX64_TreeViewFolder.RowHeight) return;
            if (e.X < CheckBox.Left)
            {
                if (HasSubItems) Expanded = !Expanded;
            }
            else if (e.X <= CheckBox.Right)
            {
                // The box switches the element and what lies below it.
                bool value = !_checked;
                Checked = value;
                foreach (FX64_TreeViewItem item in SubItems)
                    item.Checked = value;
                OnUserChecked();
            }
            else
            {
                OnItemClicked();
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.Button == MouseButtons.Left && e.Y < FX64_TreeViewFolder.RowHeight && e.X > CheckBox.Right)
                OnOpenEditor();
        }

        /// <summary>The user switched the item on or off.</summary>
        partial void OnUserChecked();

        /// <summary>The user clicked the name: the element is selected in the CAD window.</summary>
        partial void OnItemClicked();

        /// <summary>The user double-clicked the name: the editor of the element opens.</summary>
        partial void OnOpenEditor();
    }
}
