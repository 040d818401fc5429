// Stands in for picking in the CAD system's graphics window: while an add-in's interaction runs (or
// CommandManager.Pick waits), a list offers the objects of the active document that the selection
// filters allow (occurrences, their faces); choosing one raises the select events, Cancel ends the
// interaction.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Inv = Inventor;

namespace InventorHost
{
    internal sealed class PickDialog : Form
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill };
        private readonly List<object> objects;

        public object Picked { get; private set; }

        public event Action<object> ObjectPicked;

        public PickDialog(string prompt, List<object> objects)
        {
            this.objects = objects;
            Text = string.IsNullOrEmpty(prompt) ? "Pick an object" : prompt;
            Width = 420;
            Height = 360;
            TopMost = true;
            StartPosition = FormStartPosition.CenterParent;
            foreach (object o in objects) list.Items.Add(Describe(o));
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var select = new Button { Text = "Select" };
            select.Click += (s, e) => PickSelected();
            list.DoubleClick += (s, e) => PickSelected();
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(select);
            Controls.Add(list);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        private void PickSelected()
        {
            if (list.SelectedIndex < 0) return;
            Picked = objects[list.SelectedIndex];
            if (ObjectPicked != null) ObjectPicked(Picked);
            else DialogResult = DialogResult.OK;
        }

        internal static string Describe(object o)
        {
            switch (o)
            {
                case Inv.FaceProxy f: return f.ContainingOccurrence.Name + " / face " + f.TransientKey + " (" + f.SurfaceType + ")";
                case Inv.Face f: return "face " + f.TransientKey + " (" + f.SurfaceType + ")";
                case Inv.ComponentOccurrence c: return c.Name;
                default: return Convert.ToString(o);
            }
        }

        private static bool WantsFaces(IEnumerable<Inv.SelectionFilterEnum> filters)
        {
            // Filters are matched by their enum names, so any filter naming Face or Planar offers
            // every face of the document whatever its surface type, while in Inventor a
            // planar-face filter such as kPartFacePlanarFilter lets only planar faces be picked.
            return filters.Any(f => f.ToString().IndexOf("Face", StringComparison.OrdinalIgnoreCase) >= 0 || f.ToString().IndexOf("Planar", StringComparison.OrdinalIgnoreCase) >= 0 || f == Inv.SelectionFilterEnum.kAllEntitiesFilter);
        }

        private static bool WantsOccurrences(IEnumerable<Inv.SelectionFilterEnum> filters)
        {
            return filters.Any(f => f.ToString().IndexOf("Occurrence", StringComparison.OrdinalIgnoreCase) >= 0 || f == Inv.SelectionFilterEnum.kAllEntitiesFilter || f == Inv.SelectionFilterEnum.kPartOrAssemblyObjectFilter);
        }

        /// <summary>The objects of the active document the filters allow (all occurrences and faces when no filter is set).</summary>
        internal static List<object> Candidates(Inv.Application app, IEnumerable<Inv.SelectionFilterEnum> filters)
        {
            var list = filters.ToList();
            bool faces = list.Count == 0 || WantsFaces(list), occurrences = list.Count == 0 || WantsOccurrences(list);
            var result = new List<object>();
            Inv.Document doc = app.ActiveDocument;
            if (doc is Inv.AssemblyDocument asm)
            {
                foreach (Inv.ComponentOccurrence o in asm.ComponentDefinition.Occurrences)
                {
                    if (occurrences) result.Add(o);
                    if (list.Contains(Inv.SelectionFilterEnum.kSketch3DCurveFilter)) result.AddRange(Inv.SketchEntity3DProxy.Of(o));
                    if (faces)
                        foreach (Inv.SurfaceBody b in o.SurfaceBodies)
                            foreach (Inv.Face f in b.Faces) result.Add(f);
                }
            }
            else if (doc is Inv.PartDocument part && faces)
            {
                foreach (Inv.SurfaceBody b in part.ComponentDefinition.SurfaceBodies)
                    foreach (Inv.Face f in b.Faces) result.Add(f);
            }
            return result;
        }
    }
}
