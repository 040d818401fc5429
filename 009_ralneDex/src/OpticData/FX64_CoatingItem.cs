/*
 * One spectral sample of a coating: reflection and absorption stored at a wavelength, with
 * transmission derived as the remainder of 100.
 */
using System;

namespace OpticData
{
    public class FX64_CoatingItem
    {
        private double _wavelength;
        private double _reflection;
        private double _absorption;

        public double Wavelength
        {
            get { return _wavelength; }
            set { _wavelength = value; }
        }
        public double Reflection
        {
            get { return _reflection; }
            set { _reflection = value; }
        }
        public double Absorption
        {
            get { return _absorption; }
            set { _absorption = value; }
        }

        public double Transmission
        {
            get
            {
                // Example: R 4, A 1 gives 95. Rounding to 12 decimals strips floating-point
                // residue; R + A above 100 gives a negative result.
                return Math.Round(100 - (Reflection + Absorption),12);
            }
        }

        public FX64_CoatingItem()
        {            
            Wavelength = 0;
            Reflection = 0;
            Absorption = 0;
        }
        public FX64_CoatingItem(double argWavelength, double argReflection, double argAbsorption)
        {
            Wavelength = argWavelength;
            Reflection = argReflection;
            Absorption = argAbsorption;
        }
        
        /// <summary>
        /// Transmission needs no copy since it is computed from the other two.
        /// </summary>
        public FX64_CoatingItem clone() {
            return new FX64_CoatingItem() { 
                Absorption = this.Absorption,
                Reflection = this.Reflection,
                Wavelength = this.Wavelength
            }; 
        }

    }
}
