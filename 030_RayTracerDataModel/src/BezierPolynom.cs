using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RayTracerDataModel {
    /// <summary>
    /// a bezierpolynom with two endpoints and one center point, which influences the arc by a weight factor>1
    /// </summary>
    [Serializable]
    public class BezierPolynom : EdgeSegment {
        private Vector p0;
        private Vector p1;
        private Vector p2;
        private double w;

        /// <summary>
        /// creates an empty bezierpolynom
        /// </summary>
        public BezierPolynom() { }

        /// <summary>
        /// creates a bezierpolynom using the specified parameters
        /// a bezierpolynom has two endpoints and one point in between which influences the arc by a weight
        /// </summary>
        /// <param name="_p0">start point, i.e. point of 0% t-parameter</param>
        /// <param name="_p1">the influencing point</param>
        /// <param name="_p2">end point, i.e. point of 100% t-parameter</param>
        /// <param name="_w">absolut value is taken, defines the weight by which the influencing point pulls the t=50% point from center towards it</param>
        public BezierPolynom(Vector _p0, Vector _p1, Vector _p2, double _w) {
            p0 = new Vector(_p0);
            p1 = new Vector(_p1);
            p2 = new Vector(_p2);
            // Only the size of the weight is kept, so a negative input acts the same as a positive
            // one.
            w = Math.Abs(_w);
        }

        /// <summary>
        /// The order is start, weight point, end, which is the same order the constructor takes.
        /// </summary>
        public override List<Point2d> Get2dPoints() {
            //points in correct order
            return new List<Point2d> { new Point2d(p0), new Point2d(p1), new Point2d(p2) };
        }

        public override Vector GetFirstPoint() {
            return p0;
        }
        public override Vector GetLastPoint() {
            return p2;
        }

        public override Vector GetWeightPoint() {
            return p1;
        }
        public override double GetWeight() {
            return w;
        }


        public override int MaxHits { get { return 2; } }

        public override int CheckHit(Point2d pointToCheck) {
            Point2d p0B = new Point2d(p0);
            Point2d p1B = new Point2d(p1);
            Point2d p2B = new Point2d(p2);

            return CheckHit_impl(p0B, p1B, p2B, w, pointToCheck);
        }
        /// <summary>
        /// Reads 7 values from offset in the same layout GetData writes: p0, p1, p2 (x then y) and
        /// then the weight.
        /// </summary>
        public static int CheckHit(double[] data, int offset, Point2d pointToCheck) {

            Point2d p0B = new Point2d(data[offset], data[offset + 1]);
            Point2d p1B = new Point2d(data[offset + 2], data[offset + 3]);
            Point2d p2B = new Point2d(data[offset + 4], data[offset + 5]);
            double curWeight = data[offset + 6];
            return CheckHit_impl(p0B, p1B, p2B, curWeight, pointToCheck);
        }
        /// <summary>
        /// Moves the points so the tested point is at the origin, which lets the test count
        /// crossings along a ray from (0, 0).
        /// </summary>
        public static int CheckHit_impl(Point2d orig_p0, Point2d orig_p1, Point2d orig_p2, double weight, Point2d pointToCheck) {
            Point2d p0B = new Point2d(orig_p0.X - pointToCheck.X, orig_p0.Y - pointToCheck.Y);
            Point2d p1B = new Point2d(orig_p1.X - pointToCheck.X, orig_p1.Y - pointToCheck.Y);
            Point2d p2B = new Point2d(orig_p2.X - pointToCheck.X, orig_p2.Y - pointToCheck.Y);

            return LineBezier2.CheckBezier(p0B.X, p0B.Y, p1B.X, p1B.Y, p2B.X, p2B.Y, weight);
        }

        public override EdgeSegmentTypesEnum SegmentType {
            get { return EdgeSegmentTypesEnum.BezierPolynom; }
        }

        public override EdgeSegment CreateTransformedCopy(Affine transformation) {
            return new BezierPolynom(transformation.ApplyTransformationInverse(p0, VectorType.POINT),
                transformation.ApplyTransformationInverse(p1, VectorType.POINT),
                transformation.ApplyTransformationInverse(p2, VectorType.POINT),
                w);
        }

        public override bool IsOnPlane(Vector normal) {
            // Both differences are taken against p2, so all three points lie on a plane at right
            // angles to the normal to within 1e-10.
            return (Math.Abs(Vector.Dot(p0 - p2, normal)) <= 1e-10)
                && (Math.Abs(Vector.Dot(p1 - p2, normal)) <= 1e-10);
        }

        public override double[] GetData() {
            // Only x and y are stored, so z is lost; this layout has to match the static CheckHit.
            List<double> erg = new List<double> { p0.X, p0.Y, p1.X, p1.Y, p2.X, p2.Y, w };
            return erg.ToArray();
        }

        public override bool Is2D() {
            return (Math.Abs(p0.Z) < 1e-10) && (Math.Abs(p1.Z) < 1e-10) && (Math.Abs(p2.Z) < 1e-10);
        }
    }
}
