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
    /// One folder of the classic optical browser: a header row with the folder name and, below
    /// it while expanded, one FX64_TreeViewItem per optical element of its data type. The items
    /// are the folder's child controls.
    /// </summary>
    public partial class FX64_TreeViewFolder : Control
    {
        /// <summary>
        /// The kinds of optical data the browser lists, one folder each. LightSourceFace marks a
        /// light emitting face and has no folder of its own.
        /// </summary>
        public enum OpticDataTypesEnum
        {
            ContentCenter,
            LightSource,
            LightSourceImage,
            LightSourceIES,
            LightSourcePoint,
            LightSourceSun,
            LightSourceRay,
            LightSourceFace,
            Detector,
            Detector_OCL,
            Material,
            Coating,
            Grating,
            Scattering
        }

        internal const int RowHeight = 22;
        internal const int Indent = 16;

        private bool _expanded = false;
        private Font _boldFont;

        public FX64_TreeViewFolder(OpticDataTypesEnum contentType, string folderName)
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            ContentType = contentType;
            FolderName = folderName;
            Height = RowHeight;
        }

        /// <summary>The data type whose elements this folder lists.</summary>
        public OpticDataTypesEnum ContentType { get; private set; }

        /// <summary>The name the folder shows; the browser state and the simulation find folders by it.</summary>
        public string FolderName { get; private set; }

        /// <summary>The top-level items of the folder, in the order they were added.</summary>
        public List<FX64_TreeViewItem> Items
        {
            get { return Controls.OfType<FX64_TreeViewItem>().ToList(); }
        }

        /// <summary>Whether the items are shown below the header.</summary>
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

        /// <summary>
        /// Lays out the items below the header (each with its sub-items) and sizes the folder to
        /// hold them; the items are hidden while the folder is collapsed.
        /// </summary>
        public void DrawItems()
        {
            int width = Parent is FX64_TreeView tree ? tree.FolderWidth : Parent != null ? Parent.ClientSize.Width : Width;
            int y = RowHeight;
            foreach (FX64_TreeViewItem item in Items)
            {
                item.Visible = _expanded;
                if (!_expanded) continue;
                item.Location = new Point(Indent, y);
                y += item.LayoutItem(width - Indent);
            }
            Size = new Size(width, y);
            Invalidate();
        }

        /// <summary>
        /// Makes a picked face a light emitting face (and its part a light source when it is not
        /// one yet) and lists it below its occurrence; with expand the folder and the occurrence
        /// open and the face is marked.
        /// </summary>
        public void AddLightSourceToFace(FaceProxy face, bool expand)
        {
            if (face == null) return;
            InitializeLightSource(face);

            ComponentOccurrence occurrence = face.ContainingOccurrence;
            FX64_TreeViewItem design = Items.FirstOrDefault(item => Equals((item.Tag as FX64_OpticalBrowserItem)?.InventorObject, occurrence));
            if (design == null)
            {
                design = new FX64_TreeViewItem(occurrence.Name, new FX64_OpticalBrowserItem(occurrence), true);
                Controls.Add(design);
            }
            else if ((design.Tag as FX64_OpticalBrowserItem)?.AssociatedForm is Form form && !form.Visible)
            {
                // The editor of the source counts its faces when it is made: it is made again.
                form.Dispose();
                (design.Tag as FX64_OpticalBrowserItem).AssociatedForm = null;
            }
            FX64_TreeViewItem faceItem = design.SubItems.FirstOrDefault(item => Equals((item.Tag as FX64_OpticalBrowserItem)?.InventorObject, face));
            if (faceItem == null)
            {
                faceItem = new FX64_TreeViewItem(FX64_TreeView.TextOf(face), new FX64_OpticalBrowserItem(face), true);
                design.Controls.Add(faceItem);
            }
            if (expand)
            {
                Expanded = true;
                design.Expanded = true;
                faceItem.PreSelected = true;
            }
            FX64_TreeView.RefreshOwner(this);
        }

        /// <summary>Writes the light source attributes to the face and, when it is no source yet, to its part.</summary>
        partial void InitializeLightSource(FaceProxy face);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle glyph = new Rectangle(4, (RowHeight - 9) / 2, 9, 9);
            FX64_TreeViewItem.DrawExpander(e.Graphics, glyph, ForeColor, _expanded);
            string text = string.Format("{0} ({1})", FolderName, Items.Count);
            if (_boldFont == null || _boldFont.Size != Font.Size) _boldFont = new Font(Font, FontStyle.Bold);
            TextRenderer.DrawText(e.Graphics, text, _boldFont, new Rectangle(18, 0, Width - 18, RowHeight), ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // A click on the header row opens or closes the folder.
            if (e.Button == MouseButtons.Left && e.Y < RowHeight)
                Expanded = !Expanded;
        }
    }
}
