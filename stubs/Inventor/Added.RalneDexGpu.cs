// Stands in for the CAD system's work surfaces (namespace Inventor) as the main add-in's export
// (009 InventorGeometry/ExportModel) reads them: a part's work surface with its surface bodies.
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
