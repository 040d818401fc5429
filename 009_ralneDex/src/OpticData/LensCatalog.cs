using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace OpticData
{
    /// <summary>
    /// The catalogue of standard lens groups (achromats): each file in the folder (Data\Lens) is
    /// one manufacturer, named after the file, holding its lens groups as an XML list of Lens.
    /// </summary>
    public class LensCatalog
    {
        public List<LensManufacturer> Manufacturers { get; } = new List<LensManufacturer>();

        public LensCatalog(string folder)
        {
            foreach (string file in Directory.GetFiles(folder).OrderBy(f => f))
            {
                List<Lens> lenses = ralneDex.FX64_Serialization.readXML<List<Lens>>(file);
                if (lenses != null && lenses.Count > 0)
                    Manufacturers.Add(new LensManufacturer(Path.GetFileNameWithoutExtension(file), lenses));
            }
        }
    }
}
