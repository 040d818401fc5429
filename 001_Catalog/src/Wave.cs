namespace Catalog
{
    /// <summary>
    /// One wavelength of a spectrum with its intensity.
    /// </summary>
    public class Wave
    {
        /// <summary>
        /// The wavelength in nm.
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// The relative intensity at this wavelength.
        /// </summary>
        public double Intensity { get; set; }

        public Wave()
        {
        }

        public Wave(double Length, double Intensity)
        {
            this.Length = Length;
            this.Intensity = Intensity;
        }
    }
}
