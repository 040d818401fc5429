// Stands in for the CAD system's work surfaces (namespace Inventor) as the main add-in's export
// (009 InventorGeometry/ExportModel) reads them: a part's work surface with its surface bodies;
// and the part file's section for sketches with images (SketchFile).
using System.Linq;
using System.Runtime.CompilerServices;

namespace Inventor
{
    public partial class WorkSurface : InventorObject
    {
        public SurfaceBodies SurfaceBodies { get; } = new SurfaceBodies();
        public string Name { get; set; } = "";
        public bool Visible { get; set; } = true;
    }

    public partial class WorkSurfaces
    {
        [IndexerName("ItemOf")]
        public new WorkSurface this[object Index] { get { return (WorkSurface)Lookup(Index); } }
    }
}

namespace Inventor
{
    /// <summary>
    /// A part file's sketches on work planes with their images (name, plane, image file, position
    /// and size as expressions of the part's parameters), as the detector template keeps its
    /// "Detector" sketch whose image outline gives the detector's extents.
    /// </summary>
    internal static class SketchFile
    {
        static string N(double v) { return v.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }

        internal static void Write(Document doc, System.Xml.Linq.XElement root)
        {
            var def = (doc as PartDocument)?.ComponentDefinition;
            if (def == null) return;
            foreach (PlanarSketch s in def.sketches.OfType<PlanarSketch>().Where(s => s.PlanarEntity is WorkPlane && s.SketchImages.Count > 0))
                root.Add(new System.Xml.Linq.XElement("Sketch", new System.Xml.Linq.XAttribute("Name", s.Name), new System.Xml.Linq.XAttribute("Plane", ((WorkPlane)s.PlanarEntity).Name),
                    s.SketchImages.Cast<SketchImage>().Select(i => new System.Xml.Linq.XElement("Image", new System.Xml.Linq.XAttribute("File", i.ReferencedFileDescriptor.FullFileName ?? ""),
                        new System.Xml.Linq.XAttribute("X", i.expressions?[0] ?? N(i.Position.X)), new System.Xml.Linq.XAttribute("Y", i.expressions?[1] ?? N(i.Position.Y)),
                        new System.Xml.Linq.XAttribute("Width", i.expressions?[2] ?? N(i.Width)), new System.Xml.Linq.XAttribute("Height", i.expressions?[3] ?? N(i.Height))))));
        }

        internal static void Read(Document doc, System.Xml.Linq.XElement root)
        {
            var def = (doc as PartDocument)?.ComponentDefinition;
            if (def == null) return;
            foreach (System.Xml.Linq.XElement e in root.Elements("Sketch"))
            {
                PlanarSketch sketch = def.Sketches.Add(def.WorkPlanes[(string)e.Attribute("Plane") ?? "XY Plane"]);
                sketch.Name = (string)e.Attribute("Name");
                foreach (System.Xml.Linq.XElement i in e.Elements("Image"))
                {
                    SketchImage image = sketch.SketchImages.Add((string)i.Attribute("File"), new Point2d(0, 0));
                    image.expressions = new[] { "X", "Y", "Width", "Height" }.Select(n => (string)i.Attribute(n)).ToArray();
                }
            }
        }
    }
}
