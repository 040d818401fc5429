/*
 * Holds a straight segment as two stored points, serializable and settable without checks.
 */
using System;
using System.Collections.Generic;

namespace GeometryDefinitions
{
    [Serializable]
    public class LineSegment : CurveGeometry
    {
        private Geometry.CurveTypesEnum _geometryType = Geometry.CurveTypesEnum.LineSegment;
        private double[] _startPoint = new double[] { };
        private double[] _endPoint = new double[] { };

        public LineSegment() { }
        public override Geometry.CurveTypesEnum GeometryType { get { return _geometryType; } set { _geometryType = value; } }
        public double[] StartPoint { get { return _startPoint; } set { _startPoint = value; } }
        public double[] EndPoint { get { return _endPoint; } set { _endPoint = value; } }

        /// <summary>
        /// Returns StartPoint then EndPoint as the stored arrays. With default values both are
        /// empty, and nothing ensures they have three components or differ from each other.
        /// </summary>
        public override List<double[]> Vertices
        {
            get
            {
                return new List<double[]>()
                {
                    StartPoint,
                    EndPoint
                };
            }
        }
    }
}
