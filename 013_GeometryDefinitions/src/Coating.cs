/*
 * Describes a surface coating: a type, a propagation mechanism tag, constant reflection and
 * transmission values R and T, a name and optional per-wavelength arrays. It stores values only;
 * nothing here checks R and T against any range or that the three spectral arrays match in length.
 */
using System;

namespace GeometryDefinitions
{
    [Serializable]
    public class Coating
    {
        /// <summary>
        /// Plain: constant R and T; Layered: R and T per wavelength (Wavelengths, SpectralReflection, SpectralTransmission).
        /// </summary>
        public enum CoatingTypeEnum
        {
            Plain,
            Bare,
            Layered
        }

        public enum PropagationMechanismEnum
        {
            MONTECARLO_NO_ABSORPTION,
            MONTECARLO_WITH_ABSORPTION,
            SPLITTING,
            SPLITTING_TRANS,
            REFLECTION,
            TRANSMISSION,
            UNDEFINED,
            TRANSPARENT,
            Absorption,
            DetectorInVacuum
        }


        /// <summary>
        /// A new Coating carries zero R and T, the Plain type and an UNDEFINED mechanism until
        /// these are set.
        /// </summary>
        private double _r = 0;
        private double _t = 0;
        private CoatingTypeEnum _type = CoatingTypeEnum.Plain;
        private PropagationMechanismEnum _propagationMechanism = PropagationMechanismEnum.UNDEFINED;

        public Coating()
        {

        }

        public double R { get { return _r; } set { _r = value; } }
        public double T { get { return _t; } set { _t = value; } }
        public CoatingTypeEnum Type { get { return _type; } set { _type = value; } }
        public PropagationMechanismEnum PropagationMechanism { get { return _propagationMechanism; } set { _propagationMechanism = value; } }
        public string Name { get; set; } = "";
        /// <summary>
        /// These arrays default to null, unlike Name, so readers must check them before use.
        /// </summary>
        public double[] Wavelengths { get; set; }
        public double[] SpectralReflection { get; set; }
        public double[] SpectralTransmission { get; set; }

    }
}
