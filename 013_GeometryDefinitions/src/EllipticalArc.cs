/*
 * Holds an elliptical arc as serializable data: center, major and minor axis vectors with their
 * radii, start and sweep angles, and explicit start and end points. Each property is set on its
 * own, so the radii need not match the axis vectors and the points need not match the angles.
 */
using System;
using System.Collections.Generic;

namespace GeometryDefinitions
{
    [Serializable]
    public class EllipticalArc : CurveGeometry
    {
        private Geometry.CurveTypesEnum _geometryType = Geometry.CurveTypesEnum.EllipticalArc;
        private double[] _center = new double[] { };
        private double[] _majorAxis = new double[] { };
        private double[] _minorAxis = new double[] { };
        private double _majorRadius = 0.0;
        private double _minorRadius = 0.0;
        private double _startAngle = 0.0;
        private double _sweepAngle = 0.0;
        private double[] _startPoint = new double[] { };
        private double[] _endPoint = new double[] { };


        public EllipticalArc() { }
        public override Geometry.CurveTypesEnum GeometryType { get { return _geometryType; } set { _geometryType = value; } }
        public double[] Center { get { return _center; } set { _center = value; } }
        public double[] MajorAxis { get { return _majorAxis; } set { _majorAxis = value; } }
        public double[] MinorAxis { get { return _minorAxis; } set { _minorAxis = value; } }
        public double MajorRadius { get { return _majorRadius; } set { _majorRadius = value; } }
        public double MinorRadius { get { return _minorRadius; } set { _minorRadius = value; } }
        public double StartAngle { get { return _startAngle; } set { _startAngle = value; } }
        public double SweepAngle { get { return _sweepAngle; } set { _sweepAngle = value; } }
        public double[] StartPoint { get { return _startPoint; } set { _startPoint = value; } }
        public double[] EndPoint { get { return _endPoint; } set { _endPoint = value; } }
        

        /// <summary>
        /// Lists StartPoint, EndPoint, then Center, the same order CircularArc uses, so code that
        /// indexes vertices can treat both arc kinds alike. The stored arrays themselves go into
        /// the list, and with default values all three entries are empty arrays.
        /// </summary>
        public override List<double[]> Vertices
        {
            get
            {
                return new List<double[]>()
                {
                    StartPoint,
                    EndPoint,
                    Center
                };
            }
        }
    }
}
