using System.Collections.Generic;
using System.Linq;
using Inventor;
using ralneDex.Dialogs;

namespace ralneDex.Classes
{
    /// <summary>
    /// The optical data of an assembly as the classic browser lists it: per data type the rows
    /// of the browser, read from the attributes of the assembly's occurrences, faces and edges.
    /// </summary>
    public class OpticalAssemblyAttributes
    {
        public List<FX64_OpticalBrowserItem> ContentCenter { get; set; } = new List<FX64_OpticalBrowserItem>();
        public List<FX64_OpticalBrowserItem> LightSources { get; set; } = new List<FX64_OpticalBrowserItem>();
        public List<FX64_OpticalBrowserItem> LightSourceImage { get; set; } = new List<FX64_OpticalBrowserItem>();
        public List<FX64_OpticalBrowserItem> LightSourceIES { get; set; } = new List<FX64_OpticalBrowserItem>();
        public List<FX64_OpticalBrowserItem> LightSourcePoint { get; set; } = new List<FX64_OpticalBrowserItem>();
        public List<FX64_OpticalBrowserItem> LightSourceSun { get; set; } = new List<FX64_OpticalBrowserItem>();
        public List<FX64_OpticalBrowserItem> Detectors { get; set; } = new List<FX64_OpticalBrowserItem>();
        public List<FX64_OpticalBrowserItem> Detector_OCL { get; set; } = new List<FX64_OpticalBrowserItem>();
        public List<FX64_OpticalBrowserItem> Material { get; set; } = new List<FX64_OpticalBrowserItem>();
        public List<FX64_OpticalBrowserItem> Coating { get; set; } = new List<FX64_OpticalBrowserItem>();
        public List<FX64_OpticalBrowserItem> Grating { get; set; } = new List<FX64_OpticalBrowserItem>();
        public List<FX64_OpticalBrowserItem> Scattering { get; set; } = new List<FX64_OpticalBrowserItem>();
        public List<FX64_OpticalBrowserItem> TargetGeometry { get; set; } = new List<FX64_OpticalBrowserItem>();

        /// <summary>One switched-on row per occurrence, leaving out suppressed ones.</summary>
        public static List<FX64_OpticalBrowserItem> InventorObjectList_To_OpticalBrowserItemList(IEnumerable<ComponentOccurrence> occurrences)
        {
            return occurrences.Where(occ => !occ.Suppressed)
                              .Select(occ => new FX64_OpticalBrowserItem(occ, null, true))
                              .ToList();
        }
    }
}
