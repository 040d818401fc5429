/*
 * Holds a circle as serializable data: center, axis vector and radius, all freely settable with no
 * validation.
 */
using System;
using System.Collections.Generic;

namespace GeometryDefinitions
{
    [Serializable]
    public class Circle : CurveGeometry
    {
        private Geometry.CurveTypesEnum _geometryType = Geometry.CurveTypesEnum.Circle;
        private double[] _center = new double[] { };
        private double[] _axisVector = new double[] { };
        private double _radius = 0.0;

        public Circle() { }
        public override Geometry.CurveTypesEnum GeometryType { get { return _geometryType; } set { _geometryType = value; } }
        public double[] Center { get { return _center; } set { _center = value; } }
        public double[] AxisVector { get { return _axisVector; } set { _axisVector = value; } }
        public double Radius { get { return _radius; } set { _radius = value; } }

        /// <summary>
        /// Reports only Center as a vertex and puts the stored array itself into the list, so
        /// changing an element of the returned point changes the circle's center.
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
