using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RayTracerDataModel {
    /// <summary>
    /// arc of a circle, intersected with 3d plane
    /// </summary>
    [Serializable]
    public class CircleArc : EdgeSegment {
        /// <summary>
        /// The geometry is stored in global coordinates, and CheckHit uses only x and y together
        /// with the sign of axisVector.Z.
        /// </summary>
        private Vector startPoint;
        private Vector endPoint;
        private Vector center;
        private Vector axisVector;
        private double radius;

        /// <summary>
        /// creates an empty arc segment
        /// </summary>
        public CircleArc() { }

        /// <summary>
        /// creates an arc segment with the specified parameters
        /// arc will be measured in counter clockwise order from startpoint to endpoint, defined by the plane in which it will be put finally
        /// </summary>
        /// <param name="_startPoint">start point of the arc segment</param>
        /// <param name="_endPoint">end point of the arc segment</param>
        /// <param name="_center">center point of the arc segment</param>
        /// <param name="_axisVector">axis which will be perpendicular to the plane, in which the arc is to be placed</param>
        public CircleArc(Vector _startPoint, Vector _endPoint, Vector _center, Vector _axisVector) {
            startPoint = _startPoint;
            endPoint = _endPoint;
            axisVector = _axisVector;
            center = _center;

            Vector tempYa = startPoint - center;
            Vector tempYb = endPoint - center;

            double tempRa = tempYa.Length;
            double tempRb = tempYb.Length;

            // Start and end must both lie the same distance from the center, within 1e-10, or
            // construction throws.
            if (Math.Abs(tempRa - tempRb) > 1e-10) throw new Exception("wrong radius in CircleArc");
            radius = tempRa;
        }

        /// <summary>
        /// start point of the arc segment
        /// </summary>
        public Vector StartPoint { get { return startPoint; } set { startPoint = value; } }

        /// <summary>
        /// end point of the arc segment
        /// </summary>
        public Vector EndPoint { get { return endPoint; } set { endPoint = value; } }

        /// <summary>
        /// center point of the arc segment
        /// </summary>
        public Vector Center { get { return center; } set { center = value; } }

        /// <summary>
        /// radius of the arc segment
        /// </summary>
        public double Radius { get { return radius; } set { radius = value; } }

        /// <summary>
        /// see base class
        /// </summary>
        /// <returns>see base class</returns>
        public override List<Point2d> Get2dPoints() {
            //points in correct order
            return new List<Point2d> { new Point2d(startPoint), new Point2d(endPoint), new Point2d(center) };
        }

        public override Vector GetFirstPoint() {
            return startPoint;
        }
        public override Vector GetLastPoint() {
            return endPoint;
        }

        public override Vector GetWeightPoint() {
            // An arc has no weight point, so callers must handle a null result.
            return null;
        }
        public override double GetWeight() {
            return 0.0;
        }

        public override int MaxHits { get { return 2; } }

        public override int CheckHit(Point2d pointToCheck) {
            Point2d startPointB = new Point2d(startPoint);
            Point2d endPointB = new Point2d(endPoint);
            Point2d centerB = new Point2d(center);
            return CheckHit_impl(startPointB, endPointB, centerB, radius, axisVector.Z, pointToCheck);
        }

        /// <summary>
        /// double[] data must be of length 8
        /// index 0 to 1: startpoint
        /// index 2 to 3: endpoint
        /// index 4 to 5: center
        /// index 6: radius
        /// index 7: axis vector, z part
        /// </summary>
        /// <param name="data">the edge segment data</param>
        /// <param name="offset">offset in data array</param>
        /// <param name="pointToCheck">the point to check</param>
        /// <returns>see base class</returns>
        public static int CheckHit(double[] data, int offset, Point2d pointToCheck) {
            Point2d startPointB = new Point2d(data[offset], data[offset + 1]);
            Point2d endPointB = new Point2d(data[offset + 2], data[offset + 3]);
            Point2d centerB = new Point2d(data[offset + 4], data[offset + 5]);
            double Radius = data[offset + 6];
            double AxisVector_z = data[offset + 7];
            return CheckHit_impl(startPointB, endPointB, centerB, Radius, AxisVector_z, pointToCheck);
        }

        public static int CheckHit_impl(Point2d startPoint, Point2d endPoint, Point2d center, double radius, double AxisZ, Point2d pointToCheck) {
            Point2d startPointB = new Point2d(startPoint.X - pointToCheck.X, startPoint.Y - pointToCheck.Y);
            Point2d endPointB = new Point2d(endPoint.X - pointToCheck.X, endPoint.Y - pointToCheck.Y);
            Point2d centerB = new Point2d(center.X - pointToCheck.X, center.Y - pointToCheck.Y);

            // The ray runs along +x at y = 0, so if the circle's center is at least a radius away
            // in y, the ray cannot reach the arc.
            if (Math.Abs(centerB.Y) >= radius) return 0;
            // The whole circle and both end points lie at x ≤ 0, behind where the ray starts.
            if (centerB.X + radius <= 0 && startPointB.X <= 0 && endPointB.X <= 0) return 0;
            // When the whole circle lies ahead, the parity of crossings depends only on the end
            // points: one on each side of y = 0 gives 1, both on one side give 0.
            if (centerB.X - radius > 0 && startPointB.X > 0 && endPointB.X > 0) {
                if (startPointB.Y >= 0 && endPointB.Y >= 0 || startPointB.Y <= 0 && endPointB.Y <= 0) return 0;
                else return 1;
            }
            // Where the circle meets y = 0. For example, a center at (3, 0) with radius 2 gives x
            // values of 1 and 5.
            double hit1 = centerB.X - Math.Sqrt(Math.Pow(radius, 2) - Math.Pow(centerB.Y, 2));
            double hit2 = centerB.X + Math.Sqrt(Math.Pow(radius, 2) - Math.Pow(centerB.Y, 2));
            List<double> hits = new List<double>();
            // Only crossings strictly ahead of the tested point are counted, so a point on the
            // circle does not count as hitting itself.
            if (hit1 > 0) hits.Add(hit1);
            if (hit2 > 0) hits.Add(hit2);

            int retValue = 0;

            // These vectors point from the end points toward the center, and ihit below uses the
            // same direction, so the angles are measured the same way.
            Point2d vA = new Point2d(centerB.X - startPointB.X, centerB.Y - startPointB.Y);
            Point2d vB = new Point2d(centerB.X - endPointB.X, centerB.Y - endPointB.Y);
            double totalAngle = PlanarAngle(vA, vB, AxisZ); //angle of full arc
            foreach (double t in hits) {
                double xcoord = (double)t;
                Point2d ihit = new Point2d(centerB.X - xcoord, centerB.Y);
                double miA = PlanarAngle(vA, ihit, AxisZ);
                double miB = PlanarAngle(ihit, vB, AxisZ);
                double total = miA + miB;
                // A crossing lies on the arc when going start to hit to end adds up to the whole
                // arc angle. Outside the arc the sum is larger, up to 2π more.
                if (total - totalAngle <= 1e-10)    // test whether intersection is within arc
                {
                    //found a hit
                    retValue++;
                }
            }
            return retValue;
        }
        /// <summary>
        /// Gives the angle from startvector to endvector in [0, 2π], going the way set by the sign
        /// of the plane normal's z.
        /// </summary>
        internal static double PlanarAngle(Point2d startvector, Point2d endvector, double planeNormalZ) {
            bool isRightHanded = false;
            Vector endvector3d = new Vector(VectorType.VECTOR, endvector, 0.0);
            Vector startvector3d = new Vector(VectorType.VECTOR, startvector, 0.0);
            Vector cross = Vector.Cross(startvector3d, endvector3d);
            // For parallel vectors the cross product is near zero and gives no direction, so the
            // answer is π if they point opposite ways and 0 otherwise.
            if (cross.Length < 1e-10) {
                if (Math.Abs(startvector.X + endvector.X) < 1e-10 && Math.Abs(startvector.Y + endvector.Y) < 1e-10) return Math.PI;
                else return 0.0;
            }
            else {
                // A normal z of zero never counts as right-handed, so such arcs always use the
                // unsigned angle.
                if (cross.Z < 0 && planeNormalZ > 0) isRightHanded = true;
                else {
                    if (cross.Z > 0 && planeNormalZ < 0) isRightHanded = true;
                    else isRightHanded = false;
                }
            }
            double unsignedAngle = Point2d.Angle(startvector, endvector);
            if (isRightHanded) return 2 * Math.PI - unsignedAngle;
            else return unsignedAngle;
        }
        public override EdgeSegmentTypesEnum SegmentType {
            get { return EdgeSegmentTypesEnum.CircleArc; }
        }

        public override EdgeSegment CreateTransformedCopy(Affine transformation) {
            // The axis is transformed as a vector, not a point, so any translation in the
            // transformation is not applied to it.
            return new CircleArc(transformation.ApplyTransformationInverse(startPoint, VectorType.POINT),
                transformation.ApplyTransformationInverse(endPoint, VectorType.POINT),
                transformation.ApplyTransformationInverse(center, VectorType.POINT),
                transformation.ApplyTransformationInverse(axisVector, VectorType.VECTOR));
        }

        public override bool IsOnPlane(Vector normal) {
            return (Math.Abs(Vector.Dot(startPoint - endPoint, normal)) <= 1e-10)
                && (Math.Abs(Vector.Dot(startPoint - center, normal)) <= 1e-10);
        }

        public override double[] GetData() {
            // The layout is the 8 values read by the static CheckHit, and it stores only the axis
            // z, which sets the direction of the arc.
            List<double> erg = new List<double>() { startPoint.X, startPoint.Y, endPoint.X, endPoint.Y, center.X, center.Y, radius, axisVector.Z };
            return erg.ToArray();
        }

        public override bool Is2D() {
            return (Math.Abs(startPoint.Z) < 1e-10) && (Math.Abs(endPoint.Z) < 1e-10) && (Math.Abs(center.Z) < 1e-10);
        }
    }
}
