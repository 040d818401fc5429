/*
 * An image light source holding a distribution type, an image object, a spectrum id, two cosine
 * limits, power, a ray multiplier and a ray count, with LightSourceType fixed to Image.
 */
using System;

namespace GeometryDefinitions
{
    [Serializable]
    public class LightSourceImage : LightSource
    {
        public LightSourceImage()
        {

        }

        public override LightSourceEnums.LightSourceTypesEnum LightSourceType { get { return LightSourceEnums.LightSourceTypesEnum.Image; } }

        private LightSourceEnums.LightDistributionType _distributionType = LightSourceEnums.LightDistributionType.Constant;
        /// <summary>
        /// Typed as object and null by default, so nothing here fixes what an image is; readers
        /// must check for null and cast.
        /// </summary>
        private object _image = null;

        private int _spectrumID = -1;        
        private double _cosThetaMaxX = 1.0;
        private double _cosThetaMaxY = 1.0;
        private double _power = 100.0;
        /// <summary>
        /// RayMultiplier starts at 1 and RayCount at zero. The property is named RayCount here,
        /// unlike RaysCount in the other two source types.
        /// </summary>
        private int _rayMultiplier = 1;
        private long _rayCount = 0;

        public LightSourceEnums.LightDistributionType DistributionType { get { return _distributionType; } set { _distributionType = value; } }        
        public object Image { get { return _image; } set { _image = value; } }        
        public int SpectrumID { get { return _spectrumID; } set { _spectrumID = value; } }        
        public double CosThetaMaxX { get { return _cosThetaMaxX; } set { _cosThetaMaxX = value; } }        
        public double CosThetaMaxY { get { return _cosThetaMaxY; } set { _cosThetaMaxY = value; } }        
        public double Power { get { return _power; } set { _power = value; } }
        public int RayMultiplier { get { return _rayMultiplier; } set { _rayMultiplier = value; } }
        public long RayCount { get { return _rayCount; } set { _rayCount = value; } }

    }
}
