using System.Collections.Generic;

namespace ralneDex
{
    internal class RefindexInputList
    {
        #region Properties

        /// <summary>
        /// Not initialised, so it stays null until a list is assigned; check for null before
        /// iterating or adding.
        /// </summary>
        public List<RefindexInput> data { get; set; }
        #endregion
    }

    /// <summary>
    /// The parameterless constructor leaves Description null and both numbers 0.
    /// </summary>
    internal class RefindexInput
    {
        #region Properties

        /// <summary>
        /// An arbitrary description of the data point.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Wavelength of the data point
        /// </summary>
        public double Wavelength { get; set; }

        /// <summary>
        /// The refractive index.
        /// </summary>
        public double RefractiveIndex { get; set; }
        #endregion
        #region Methods

        /// <summary>
        /// Initialises a new instance of the <see cref="RefindexInput"/> class.
        /// </summary>
        public RefindexInput()
        {
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="RefindexInput"/> class.
        /// </summary>
        /// <param name="Description">An arbitrary description of the data point.</param>
        /// <param name="Wavelength">Wavelength of the data point</param>
        /// <param name="RefractiveIndex">The refractive index.</param>
        public RefindexInput(string Description, double Wavelength, double RefractiveIndex = 0)
        {
            // An omitted RefractiveIndex arrives as 0, so a point built from description and
            // wavelength alone carries index 0, not an unset marker.
            this.Description = Description;
            this.Wavelength = Wavelength;
            this.RefractiveIndex = RefractiveIndex;
        }
        #endregion
    }
}
