using Inventor;
using ralneDex.Classes;
using System.Linq;

namespace ralneDex.Catalog
{
    /// <summary>Dimensions and glass of an optical element from the catalog.</summary>
    internal sealed class CatalogElement
    {
        public double Thickness, Radius1, Radius2, Diameter, Aperture1, Aperture2;
        /// <summary>
        /// Names start empty rather than null.
        /// </summary>
        public string Glass = "", CatalogGlass = "";
    }
}
