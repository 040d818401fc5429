using System;

namespace GeometryDefinitions
{
    [Serializable]
    public class OpticalProperties
    {
        /// <summary>
        /// LightSource, Detector and Coating start null, so a face has none of them until they are
        /// assigned. MaterialID is -1 until a material is chosen.
        /// </summary>
        private LightSource _lightSource = null;
        private Detector _detector = null;
        private int _materialID = -1;
        private Coating _coating = null;
        private double _scattering = 100.0;

        public OpticalProperties()
        {

        }

        public LightSource LightSource { get { return _lightSource; } set { _lightSource = value; } }
        public Detector Detector { get { return _detector; } set { _detector = value; } }
        public int MaterialID { get { return _materialID; } set { _materialID = value; } }
        public Coating Coating { get { return _coating; } set { _coating = value; } }
        public double Scattering { get { return _scattering; } set { _scattering = value; } }
        /// <summary>A polarizing element on the face; null for none.</summary>
        public PolarizationElement Polarization { get; set; }
    }

    /// <summary>
    /// Kind: index of the element type (-1 unknown); Axis: normalized transmission axis in the
    /// face's xy plane; Retardance in radians.
    /// </summary>
    [Serializable]
    public class PolarizationElement
    {
        /// <summary>
        /// The default -1 marks an unknown type. Axis stays null until set.
        /// </summary>
        public int Kind { get; set; } = -1;
        public double[] Axis { get; set; }
        public double Retardance { get; set; }
    }
}
