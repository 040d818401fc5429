/*
 * A named list that pairs integer wavelength indices with intensities, using this namespace's
 * serializable KeyValuePair struct.
 */
using System;
using System.Collections.Generic;

namespace GeometryDefinitions
{
    [Serializable]
    public class Spectrum
    {
        private string name = "";
        /// <summary>
        /// The lookup defaults to null, not an empty list, so callers must check it before
        /// iterating.
        /// </summary>
        private List<KeyValuePair<int, double>> wavelengthIndex_Intensity_Lookup = null;

        public Spectrum()
        {

        }

        public string Name { get { return name; } set { name = value; } }
        public List<KeyValuePair<int, double>> WavelengthIndex_Intensity_Lookup { get { return wavelengthIndex_Intensity_Lookup; } set { wavelengthIndex_Intensity_Lookup = value; } }

        public override string ToString()
        {
            return Name;
        }
    }
}
