using System;

namespace OpticData
{
    /// <summary>
    /// One entry of a spectrum: a wavelength in nm and its intensity.
    /// </summary>
    [Serializable()]
    public class Wave
    {
        public double Length { get; set; }
        public double Intensity { get; set; }

        public Wave()
        {
        }

        public Wave(double length, double intensity)
        {
            Length = length;
            Intensity = intensity;
        }
    }
}
