using System;
using System.Xml.Serialization;

namespace GeometryDefinitions
{
    [Serializable]
    [XmlInclude(typeof(LightSourceIES))]
    [XmlInclude(typeof(LightSourceCustom))]
    [XmlInclude(typeof(LightSourceImage))]
    public abstract class LightSource
    {
        public LightSource() { }
        public abstract LightSourceEnums.LightSourceTypesEnum LightSourceType { get; }
    }

    public class LightSourceEnums
    {
        public LightSourceEnums() { }

        public enum LightSourceTypesEnum
        {
            Custom,
            Image,
            IES
        }

        public enum LightPositionType
        {
            POINT,
            GRID,
            GRIDNOTNEIGHBOR,
            GRIDCENTERED,
            RANDOM,
            GRIDRANDOM
        }

        public enum LightDistributionType
        {
            CONST,
            ISOTROPIC,
            LAMBERTIAN,
            IES,
            GAUSSIAN,
        }

        public enum LightDeviationType
        {
            RECTANGULAR,
            RADIAL
        }
    }
}
