using System.Collections.Generic;
using System.Linq;

namespace OpticData
{
    /// <summary>
    /// One glass catalogue: the manufacturer's name (the file name in Data\Glass) and its glasses.
    /// </summary>
    public class FX64_Manufacturer
    {
        public string Name { get; set; } = "";
        public List<Glass> Glasses { get; set; } = new List<Glass>();

        public FX64_Manufacturer()
        {
        }

        public FX64_Manufacturer(string name, List<Glass> glasses)
        {
            Name = name;
            Glasses = glasses;
        }

        /// <summary>The glass of that name in this catalogue, else null.</summary>
        public Glass GetGlass(string name)
        {
            return Glasses.FirstOrDefault(g => g.Name == name);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
