using System;
using System.Xml.Serialization;

namespace GeometryDefinitions
{
    /// <summary>
    /// The XmlInclude attributes let XmlSerializer handle the three subclasses through a
    /// LightSource reference. A new subclass needs its own XmlInclude.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(LightSourceIES))]
    [XmlInclude(typeof(LightSourceCustom))]
    [XmlInclude(typeof(LightSourceImage))]
    public abstract class LightSource
    {
        public LightSource() { }
        /// <summary>
        /// This property is get-only, so XmlSerializer does not write it. The serialized subclass
        /// type determines it.
        /// </summary>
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

        /// <summary>
        /// PRect: random positions on the light face, PRectGrid: a grid over it, PRectBB: random
        /// positions over the face's bounding box.
        /// </summary>
        public enum LightPositionType
        {
            POINT,
            GRID,
            GRIDNOTNEIGHBOR,
            GRIDCENTERED,
            RANDOM,
            GRIDRANDOM,
            PRect,
            PRectBB,
            PRectGrid
        }

        /// <summary>
        /// Point: one direction (the face normal); Laser: a Gaussian beam (LightSourceCustom.Beam*).
        /// </summary>
        public enum LightDistributionType
        {
            Constant,
            Isotropic,
            Lambertian,
            IES,
            GAUSSIAN,
            Point,
            Laser
        }

        public enum LightDeviationType
        {
            RECTANGULAR,
            RADIAL
        }
    }
}
