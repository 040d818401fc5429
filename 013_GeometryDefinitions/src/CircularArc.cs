/*
 * Holds a circular arc as serializable data: center, axis and reference vectors, radius, start and
 * sweep angles, and explicit start and end points. Nothing ties the stored points to the angles,
 * because each property is set independently.
 */
using System;
using System.Collections.Generic;

namespace GeometryDefinitions
{
    [Serializable]
    public class CircularArc : CurveGeometry
    {
        private Geometry.CurveTypesEnum _geometryType = Geometry.CurveTypesEnum.CircularArc;
        private double[] _center = new double[] { };
        private double[] _axisVector = new double[] { };
        private double[] _refVector = new double[] { };
        private double _radius = 0.0;
        private double _startAngle = 0.0;
        private double _sweepAngle = 0.0;
        private double[] _startPoint = new double[] { };
        private double[] _endPoint = new double[] { };

        public CircularArc() { }
        public override Geometry.CurveTypesEnum GeometryType { get { return _geometryType; } set { _geometryType = value; } }
        public double[] Center { get { return _center; } set { _center = value; } }
        public double[] AxisVector { get { return _axisVector; } set { _axisVector = value; } }
        public double[] RefVector { get { return _refVector; } set { _refVector = value; } }
        public double Radius { get { return _radius; } set { _radius = value; } }
        public double StartAngle { get { return _startAngle; } set { _startAngle = value; } }
        public double SweepAngle { get { return _sweepAngle; } set { _sweepAngle = value; } }
        public double[] StartPoint { get { return _startPoint; } set { _startPoint = value; } }
        public double[] EndPoint { get { return _endPoint; } set { _endPoint = value; } }

        /// <summary>
        /// Lists StartPoint, EndPoint, then Center in that order, putting the stored arrays
        /// themselves in the list. The list always has three entries, even before the arc is filled
        /// in, when each is the default empty array. Callers reading index 2 get the center.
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
