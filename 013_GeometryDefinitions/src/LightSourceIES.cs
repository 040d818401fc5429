/*
 * An IES light source carrying a spectrum id, an IES id, a ray count and a power value;
 * LightSourceType is fixed to IES.
 */
using System;

namespace GeometryDefinitions
{
    [Serializable]
    public class LightSourceIES : LightSource
    {
        public LightSourceIES()
        {

        }

        public override LightSourceEnums.LightSourceTypesEnum LightSourceType { get { return LightSourceEnums.LightSourceTypesEnum.IES; } }

        /// <summary>
        /// Defaults match LightSourceCustom: both ids at -1, zero rays and power 100.
        /// </summary>
        private int _spectrumID = -1;
        private int _iesID = -1;
        private long _raysCount = 0;        
        private double _power = 100.0;

        public int SpectrumID { get { return _spectrumID; } set { _spectrumID = value; } }
        public int IesID { get { return _iesID; } set { _iesID = value; } }
        public long RaysCount { get { return _raysCount; } set { _raysCount = value; } }        
        public double Power { get { return _power; } set { _power = value; } }
    }
}
