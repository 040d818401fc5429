/*
 * Holds a full ellipse as serializable data: center, axis vector, major axis vector and
 * MinorMajorRatio, with no validation of any value.
 */
using System;
using System.Collections.Generic;

namespace GeometryDefinitions
{
    [Serializable]
    public class EllipseFull : CurveGeometry
    {
        private Geometry.CurveTypesEnum _geometryType = Geometry.CurveTypesEnum.EllipseFull;
        private double[] _center = new double[] { };
        private double[] _axisVector = new double[] { };
        private double[] _majorAxis = new double[] { };
        private double _minorMajorRatio = 0.0;

        public EllipseFull() { }
        public override Geometry.CurveTypesEnum GeometryType { get { return _geometryType; } set { _geometryType = value; } }
        public double[] Center { get { return _center; } set { _center = value; } }
        public double[] AxisVector { get { return _axisVector; } set { _axisVector = value; } }
        public double[] MajorAxis { get { return _majorAxis; } set { _majorAxis = value; } }
        public double MinorMajorRatio { get { return _minorMajorRatio; } set { _minorMajorRatio = value; } }

        /// <summary>
        /// Reports only Center as a vertex, placing the stored array in the list. The major axis
        /// and the ratio are not used, so the ellipse's extent does not show up here.
        /// </summary>
        public override List<double[]> Vertices
        {
            get
            {
                return new List<double[]>()
                {
                    Center
                };
            }
        }
    }
}
