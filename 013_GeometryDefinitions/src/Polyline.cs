/*
 * Holds a polyline as one flat array of coordinates, which Vertices splits into points.
 */
using System;
using System.Collections.Generic;

namespace GeometryDefinitions
{
    [Serializable]
    public class Polyline : CurveGeometry
    {
        private Geometry.CurveTypesEnum _geometryType = Geometry.CurveTypesEnum.Polyline;
        private double[] _points = new double[] { };

        public Polyline() { }

        public override Geometry.CurveTypesEnum GeometryType { get { return _geometryType; } set { _geometryType = value; } }
        public double[] Points { get { return _points; } set { _points = value; } }

        /// <summary>
        /// Groups Points by threes: {1,2,3,4,5,6} yields [1,2,3] and [4,5,6]. A length not
        /// divisible by three throws IndexOutOfRangeException.
        /// </summary>
        public override List<double[]> Vertices
        {
            get
            {
                List<double[]> ret = new List<double[]>();
                for (int i = 0; i < Points.Length; i += 3)
                {
                    ret.Add(new double[] { Points[i], Points[i + 1], Points[i + 2] });
                }

                return ret;
            }
        }
    }
}
