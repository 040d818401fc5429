/*
 * Holds a B-spline curve as plain serializable data: pole coordinates, knots, weights, order,
 * counts and shape flags, each behind a get/set property with no checks between them. Only
 * Vertices computes anything, turning the flat Poles array into points.
 */
using System;
using System.Collections.Generic;

namespace GeometryDefinitions
{
    [Serializable]
    public class BSplineCurve : CurveGeometry
    {
        /// <summary>
        /// Starts as BSpline but is writable through GeometryType, so the tag can disagree with
        /// this class.
        /// </summary>
        private Geometry.CurveTypesEnum _geometryType = Geometry.CurveTypesEnum.BSpline;
        private double[] _poles = new double[] { };
        private double[] _knots = new double[] { };
        private double[] _weights = new double[] { };

        private int _order;
        private int _numPoles;
        private int _numKnots;
        private bool _isRational;
        private bool _isPeriodic;
        private bool _isClosed;
        private bool _isPlanar;
        private double[] _planeVector = new double[] { };

        public BSplineCurve() { }

        public override Geometry.CurveTypesEnum GeometryType { get { return _geometryType; } set { _geometryType = value; } }
        public double[] Poles { get { return _poles; } set { _poles = value; } }
        public double[] Knots { get { return _knots; } set { _knots = value; } }
        public double[] Weights { get { return _weights; } set { _weights = value; } }
        public int Order { get { return _order; } set { _order = value; } }
        public int NumPoles { get { return _numPoles; } set { _numPoles = value; } }
        public int NumKnots { get { return _numKnots; } set { _numKnots = value; } }
        public bool IsRational { get { return _isRational; } set { _isRational = value; } }
        public bool IsPeriodic { get { return _isPeriodic; } set { _isPeriodic = value; } }
        public bool IsClosed { get { return _isClosed; } set { _isClosed = value; } }
        public bool IsPlanar { get { return _isPlanar; } set { _isPlanar = value; } }
        public double[] PlaneVector { get { return _planeVector; } set { _planeVector = value; } }

        /// <summary>
        /// Reads Poles as consecutive three-value groups, and NumPoles and Weights play no part.
        /// For example, Poles of {0,0,0,1,2,3} gives [0,0,0] and [1,2,3], and the default empty
        /// array gives an empty list. A length not divisible by three throws
        /// IndexOutOfRangeException on the last group.
        /// </summary>
        public override List<double[]> Vertices
        {
            get
            {
                List<double[]> ret = new List<double[]>();
                for (int i = 0; i < Poles.Length; i += 3)
                {
                    ret.Add(new double[] { Poles[i], Poles[i + 1], Poles[i + 2] });
                }

                return ret;
            }
        }
    }
}
