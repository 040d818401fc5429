/*
 * A light source with its own distribution, position and deviation modes, a wavelength or spectrum
 * reference, an IES reference, a ray count, angular limits, power, and optional laser beam and
 * polarization settings. LightSourceType always reports Custom, whatever values are set.
 */
using System;

namespace GeometryDefinitions
{
    [Serializable]
    public class LightSourceCustom : LightSource
    {
        public LightSourceCustom()
        {

        }

        /// <summary>
        /// Fixed to Custom with no setter, so serialization cannot change the kind; the base class
        /// names this type in an XmlInclude attribute so it can appear where a LightSource is
        /// expected.
        /// </summary>
        public override LightSourceEnums.LightSourceTypesEnum LightSourceType { get { return LightSourceEnums.LightSourceTypesEnum.Custom; } }

        private LightSourceEnums.LightDistributionType _distributionType = LightSourceEnums.LightDistributionType.Constant;
        private LightSourceEnums.LightPositionType _positionType = LightSourceEnums.LightPositionType.RANDOM;
        private LightSourceEnums.LightDeviationType _deviationType = LightSourceEnums.LightDeviationType.RADIAL;

        /// <summary>
        /// Both ids start at -1 rather than zero, matching LightSourceIES and LightSourceImage.
        /// </summary>
        private int _spectrumID = -1;
        private int _iesID = -1;

        /// <summary>
        /// Defaults: wavelength 555, zero rays, power 100, and both cosine limits at 1.0.
        /// </summary>
        private double _waveLength = 555;
        private long _raysCount = 0;
        private double _cosThetaMaxX = 1.0;
        private double _cosThetaMaxY = 1.0;
        private double _power = 100.0;

        public LightSourceEnums.LightDistributionType DistributionType { get { return _distributionType; } set { _distributionType = value; } }
        public LightSourceEnums.LightPositionType PositionType { get { return _positionType; } set { _positionType = value; } }
        public LightSourceEnums.LightDeviationType DeviationType { get { return _deviationType; } set { _deviationType = value; } }
        public double WaveLength { get { return _waveLength; } set { _waveLength = value; } }        
        public int SpectrumID { get { return _spectrumID; } set { _spectrumID = value; } }
        public int IesID { get { return _iesID; } set { _iesID = value; } }
        public long RaysCount { get { return _raysCount; } set { _raysCount = value; } }
        public double CosThetaMaxX { get { return _cosThetaMaxX; } set { _cosThetaMaxX = value; } }
        public double CosThetaMaxY { get { return _cosThetaMaxY; } set { _cosThetaMaxY = value; } }
        public double Power { get { return _power; } set { _power = value; } }
        /// <summary>Laser beam (Laser): beam diameters (cm) and half divergence angles (degrees) along the beam's x and y axis; BeamAxisX is the x axis in model coordinates.</summary>
        public double BeamDiameterX { get; set; }
        /// <summary>
        /// These beam values default to zero and BeamAxisX defaults to null, so a Laser source
        /// needs them set explicitly.
        /// </summary>
        public double BeamDiameterY { get; set; }
        public double BeamHalfAngleX { get; set; }
        public double BeamHalfAngleY { get; set; }
        public double[] BeamAxisX { get; set; }
        /// <summary>Polarization of the emitted light: -1 unpolarized, else the kind; axis in the face's xy plane; degree in percent.</summary>
        public int PolarizationType { get; set; } = -1;
        /// <summary>
        /// PolarizationAxis starts as null and PolarizationDegree at zero, alongside the -1 default
        /// of PolarizationType.
        /// </summary>
        public double[] PolarizationAxis { get; set; }
        public double PolarizationDegree { get; set; }
    }
}
