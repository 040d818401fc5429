/*
 * Builds a surface swept from a planar profile of line and weighted quadratic Bézier segments
 * along a direction, and intersects rays with it. The constructor checks that the profile is
 * planar, sets up a local frame with the profile plane at z = 0, lets Sweep add a skew based on
 * the sweep direction, and then stores the profile as 2D control points with weights. Intersection
 * hands the ray's xy part to a LineBezier2 routine and keeps hits whose local z lies in [0, 1];
 * GetGradientLocal later takes the segment index and parameter stored with such a hit to build the
 * normal.
 */
using System;
using System.Linq;

namespace RayTracerDataModel
{
    public class EdgeSweepDir : EdgeGeometry
    {
        /// <summary>
        /// Sum of the profile's segment MaxHits; it sizes the arrays that collect roots during
        /// intersection.
        /// </summary>
        public int maxHits;
        /// <summary>
        /// Length of bezierpoints and weights: one entry per non-Bézier segment and two per Bézier
        /// segment.
        /// </summary>
        public int numberOfPoints;
        /// <summary>
        /// Control points in local 2D coordinates: each segment's start point, followed for a
        /// Bézier segment by its weight point. A segment ends at the next entry, and the last one
        /// wraps to index 0.
        /// </summary>
        public Point2d[] bezierpoints;  //u_
        /// <summary>
        /// Parallel to bezierpoints and also marks the kind: 1.0 starts a straight segment, 2.0
        /// starts a Bézier segment, and the entry after a 2.0 holds that Bézier's weight.
        /// </summary>
        public double[] weights;       //w_
        /// <summary>
        /// True only when no Bézier segment is present, which selects the polygon routine during
        /// intersection.
        /// </summary>
        public bool isPolygon;
        /// <summary>
        /// Sweep vector in world coordinates once Sweep has run.
        /// </summary>
        public Vector sweepDir;

        public EdgeSweepDir(EdgeProfile edgeSpline, Vector dir, double length = 1.0, bool absolute = true)
        {
            this.maxHits = edgeSpline.MaxHits;
            Vector firstPoint = edgeSpline.EdgeSegments[0].GetFirstPoint();
            Vector lastPoint = edgeSpline.EdgeSegments[0].GetLastPoint();
            Vector helpPoint;
            // The first plane normal needs three points: a Bézier supplies its weight point,
            // otherwise the end of the second segment is used, so a profile starting with a
            // non-Bézier needs at least two segments.
            if (edgeSpline.EdgeSegments[0].GetType() == typeof(BezierPolynom))
            {
                helpPoint = edgeSpline.EdgeSegments[0].GetWeightPoint();
                this.numberOfPoints = 2;
            }
            else
            {
                helpPoint = edgeSpline.EdgeSegments[1].GetLastPoint();
                this.numberOfPoints = 1;
            }
            // Cross product of two edges from the help point; e.g. first (0,0,0), last (1,0,0) and
            // help (0,1,0) give (0,-1,0) × (1,-1,0) = (0,0,1).
            Vector normal = Vector.Cross((firstPoint - helpPoint), (lastPoint - helpPoint)).Unit;
            for (int i = 1; i < edgeSpline.NumberSegments; i++)
            {
                //Prepare check for coincindence with plane of Bezier profile
                if (edgeSpline.EdgeSegments[i].GetType() == typeof(BezierPolynom))
                {
                    firstPoint = edgeSpline.EdgeSegments[i].GetFirstPoint();
                    lastPoint = edgeSpline.EdgeSegments[i].GetLastPoint();
                    helpPoint = edgeSpline.EdgeSegments[i].GetWeightPoint();

                    // Both endpoints must lie, within 1e-10, in the plane through the weight point
                    // with this normal.
                    if (Math.Abs(Vector.Dot((firstPoint - helpPoint), normal)) > 1.0E-10 || Math.Abs(Vector.Dot((lastPoint - helpPoint), normal)) > 1.0E-10)
                    {
                        throw new Exception("edge fill cannot be transformed to a plane");
                    }
                    this.numberOfPoints = this.numberOfPoints + 2;
                }
                else
                {
                    firstPoint = edgeSpline.EdgeSegments[i].GetFirstPoint();
                    lastPoint = edgeSpline.EdgeSegments[i].GetLastPoint();
                    // For a non-Bézier segment only its chord is checked: it has to be
                    // perpendicular to the normal within 1e-10.
                    if (Math.Abs(Vector.Dot((firstPoint - lastPoint), normal)) > 1.0E-10) //fails aswell for 2nd/3rd point collinear aswell
                    {
                        throw new Exception("edge fill cannot be transformed to a plane");
                    }

                    this.numberOfPoints++;
                }
            }

            // now compute transformation from local to global coordinates
            // origin of this system coincides with the first point of the first segment
            // first x-axis points in the direction of the main-axis of the first segment
            // then z-axis, i.e., the normal direction of the plane belonging to the edge profile ,
            // which was already calculated, and finally the y-axis
            firstPoint = edgeSpline.EdgeSegments[0].GetFirstPoint();
            Vector resultXdir = (edgeSpline.EdgeSegments[0].GetLastPoint() - edgeSpline.EdgeSegments[0].GetFirstPoint()).Unit;
            Vector resultYdir = Vector.Cross(resultXdir, normal).Unit;
            //For performance improvement
            Matrix sys1 = new Matrix(resultYdir, resultXdir, normal, firstPoint);
            Matrix sys2 = new Matrix(sys1, true);
            // Sweep below changes this transformation, and the profile points are mapped with it
            // afterwards, so the order of these steps matters.
            this.transformation = new Affine(sys1, sys2);

            //End Matrix trafo
            this.Sweep(dir, length, absolute);

            this.bezierpoints = new Point2d[this.numberOfPoints];
            this.weights = new double[this.numberOfPoints];

            // k walks bezierpoints and weights, advancing two places for a Bézier segment and one
            // otherwise, which matches the count kept in numberOfPoints.
            int k = 0;
            this.isPolygon = true;
            for (int i = 0; i < edgeSpline.NumberSegments; i++)
            {
                if (edgeSpline.EdgeSegments[i].GetType() == typeof(BezierPolynom))
                {
                    firstPoint = this.transformation.ApplyTransformationInverse(edgeSpline.EdgeSegments[i].GetFirstPoint(), VectorType.POINT);
                    Vector p2 = this.transformation.ApplyTransformationInverse(edgeSpline.EdgeSegments[i].GetWeightPoint(), VectorType.POINT);

                    this.bezierpoints[k] = new Point2d(firstPoint);
                    this.bezierpoints[k + 1] = new Point2d(p2);
                    // 2.0 marks a Bézier start rather than acting as a weight; the real weight
                    // goes in the next slot.
                    this.weights[k] = 2.0;
                    this.weights[k + 1] = edgeSpline.EdgeSegments[i].GetWeight();
                    k = k + 2;
                    this.isPolygon = false;
                }
                else
                {
                    firstPoint = this.transformation.ApplyTransformationInverse(edgeSpline.EdgeSegments[i].GetFirstPoint(), VectorType.POINT);
                    this.bezierpoints[k] = new Point2d(firstPoint);
                    this.weights[k] = 1.0;
                    k = k + 1;
                }
            }
        }

        /// <summary>
        /// dir is copied as a vector; a positive length rescales it, otherwise its own length is
        /// kept. With absolute set, dir is taken in world coordinates and mapped into the local
        /// frame for the skew; without it, dir is taken as local and sweepDir is mapped out to
        /// world coordinates.
        /// </summary>
        public void Sweep(Vector dir, double length, bool absolute)
        {
            this.sweepDir = new Vector(VectorType.VECTOR, dir);
            if (length > 0)
            {
                this.sweepDir.Length = length;
            }
            Vector invSkewDir = new Vector(this.sweepDir);
            if (this.transformation.Transformed && !absolute)
            {
                this.sweepDir = this.transformation.ApplyTransformation(this.sweepDir);
            }
            if (this.transformation.Transformed && absolute)
            {
                invSkewDir = this.transformation.ApplyTransformationInverse(this.sweepDir);
            }
            // A local direction with no z part would move the profile along its own plane and
            // enclose no volume, so it is rejected.
            if (Math.Abs(invSkewDir.Z) < 1.0e-10)
            {
                throw new Exception("sweep direction lies in Bezier plane");
            }
            // Ez needs no skew; any other direction is passed to SkewInverse on the transformation
            // this object holds.
            if (invSkewDir != Vector.Ez)
            {
                this.transformation.SkewInverse(invSkewDir);
            }
        }

        #region size and position of the surface

        public override int MaxHits
        {
            get { return maxHits; }
        }

        /// <summary>
        /// Bounds cover every control point, weight points included; with positive weights a
        /// rational quadratic Bézier stays inside the hull of its control points, so the curve is
        /// covered. z runs from 0 to 1, the local span of the sweep.
        /// </summary>
        public override Box GetLocalExtents()
        {
            double xmin = double.PositiveInfinity;
            double ymin = double.PositiveInfinity;
            double xmax = double.NegativeInfinity;
            double ymax = double.NegativeInfinity;

            double x = 0;
            double y = 0;

            for (int i = 0; i < this.numberOfPoints; ++i)
            {
                Point2d p = this.bezierpoints[i];
                x = p.X;
                y = p.Y;

                xmin = Math.Min(xmin, x);
                xmax = Math.Max(xmax, x);
                ymin = Math.Min(ymin, y);
                ymax = Math.Max(ymax, y);
            }
            return new Box(xmin, xmax, ymin, ymax, 0.0, 1.0);
        }

        #endregion size

        #region ray intersection

        /// <summary>
        /// noBezier is the starting entry of a segment in bezierpoints, as stored by intersection;
        /// weights[noBezier] then chooses the line or the Bézier formula.
        /// </summary>
        public override DifVector GetGradientLocal(DifVector position, Difvar u, Difvar v, int noBezier)
        {
            // test parameters
            if (noBezier < 0 || noBezier >= this.numberOfPoints)
            {
                throw new Exception("Number of Bezier point noBezier has to be an integer in the interval [0," + (this.numberOfPoints - 1) + "]");
            }

            if (u < 0.0 || u > 1.0)
            {
                throw new Exception("Curve parameter u has to be in the interval [0,1]");
            }

            // Clamping keeps u strictly between 0 and 1, so the gradient is never taken exactly at
            // a segment end.
            if (u > 0.9999999999)
            {
                u = (Difvar)0.9999999999;
            }
            else if (u < 1.0e-10)
            {
                u = (Difvar)1.0e-10;
            }

            // calculate normal
            double gradientX = 0;
            double gradientY = 0;
            if (this.weights[noBezier] == 1.0)
            {
                // The segment ends at the next point, or at point 0 for the last segment, which
                // closes the loop.
                if (noBezier < this.numberOfPoints - 1)
                {
                    LineBezier2.LineGradient(this.bezierpoints[noBezier].X, this.bezierpoints[noBezier + 1].X, this.bezierpoints[noBezier].Y, this.bezierpoints[noBezier + 1].Y, u.V, ref gradientX, ref gradientY);
                }
                else if (noBezier == this.numberOfPoints - 1)
                {
                    LineBezier2.LineGradient(this.bezierpoints[noBezier].X, this.bezierpoints[0].X, this.bezierpoints[noBezier].Y, this.bezierpoints[0].Y, u.V, ref gradientX, ref gradientY);
                }
                else
                {
                    throw new Exception("Bezier number is not valid");
                }
            }
            else if (this.weights[noBezier] == 2.0)
            {
                // A Bézier uses three points: its start, its weight point and the next segment's
                // start, wrapping to point 0 when it is last.
                if (noBezier < this.numberOfPoints - 2)
                {
                    LineBezier2.BezierCurve2Gradient(bezierpoints[noBezier].X, bezierpoints[noBezier + 1].X, bezierpoints[noBezier + 2].X, bezierpoints[noBezier].Y, bezierpoints[noBezier + 1].Y, bezierpoints[noBezier + 2].Y, weights[noBezier + 1], u.V, ref gradientX, ref gradientY);
                }
                else if (noBezier == this.numberOfPoints - 2)
                {
                    LineBezier2.BezierCurve2Gradient(bezierpoints[noBezier].X, bezierpoints[noBezier + 1].X, bezierpoints[0].X, bezierpoints[noBezier].Y, bezierpoints[noBezier + 1].Y, bezierpoints[0].Y, weights[noBezier + 1], u.V, ref gradientX, ref gradientY);
                }
                else
                {
                    throw new Exception("Bezier number is not valid");
                }
            }
            else
            {
                throw new Exception("Bezier weight is not valid");
            }

            // The 2D result (gx, gy) is turned by 90 degrees to (gy, -gx) and normalized; e.g. (3,
            // 4) gives (0.8, -0.6, 0). The z part is 0 because the surface runs straight along the
            // local z axis.
            double length = Math.Sqrt(gradientX * gradientX + gradientY * gradientY);
            return new DifVector(gradientY / length, -gradientX / length, 0, 0);
        }

        public override int IntersectWithTransformedRay(Ray transformedRay, ref Difvar[] result, ref Difvar[] u, ref Difvar[] v, ref int[] noBezier)
        {
            // check rayDirection.Z throw out trivial solutions and saves some calculation time
            Difvar rayDirection = transformedRay.Direction.Z;
            // A direction almost entirely along local z runs parallel to the swept walls, and it
            // would also bring 1 − dz² below close to zero.
            if (Difvar.Abs(rayDirection) > 0.9999999999)
            {
                return 0;
            }

            double[] roots = new double[MaxHits];
            double[] crossingCoordinates = new double[MaxHits];
            int[] bezierNumbers = new int[MaxHits];

            for (int i = 0; i < MaxHits; i++)
            {
                roots[i] = new double();
                crossingCoordinates[i] = new double();
                bezierNumbers[i] = new int();
            }

            // Calculate intersection points with polygon- or BezierCurve segments
            int rootCount; //number of calculated roots
            // Passed by ref to the Bézier routine, which may update it; the polygon routine does
            // not take it.
            int beginning = 0; //index of last segment, which was tested successfully

            //call the corresponding library function get intersection points roots and crossing coordinates, which are the Bezierparameter
            Point2d starting = new Point2d((Vector)transformedRay.Position);
            Point2d direction = new Point2d((Vector)transformedRay.Direction);
            if (this.isPolygon)
            {
                rootCount = LineBezier2.RayIntersectsPolygon(this.bezierpoints, this.numberOfPoints, starting, direction, ref roots, ref crossingCoordinates, ref bezierNumbers);
            }
            else
            {
                rootCount = LineBezier2.RayIntersectsBezierCurve(this.bezierpoints, this.weights, this.numberOfPoints, starting, direction, ref roots, ref crossingCoordinates, ref bezierNumbers, ref beginning);
            }
            // If no intersection points found, return 0
            if (rootCount == 0)
            {
                return 0;
            }

            // Correct all found solutions
            int usedHit = 0;
            // Each root is divided by sqrt(1 − dz²), the length of the direction's xy part when
            // the direction has unit length, to give the ray parameter; e.g. dz = 0.6 gives 0.8,
            // so a root of 4 becomes t = 5. The hit's z must lie in [0, 1], the swept span, and t
            // must be ahead of the start.
            for (int i = 0; i < rootCount; ++i)
            {
                // Calculate ray parameter in the coordinate system of this
                Difvar t = roots[i] / Difvar.Sqrt(1 - rayDirection * rayDirection);

                // Calculate the z-component of the point of intersection
                double z = transformedRay.Position.Z.V + t.V * rayDirection.V;

                // Write down the result if it makes sense
                if (t > 1.0e-10 && z >= 0.0 && z <= 1.0)
                {
                    // Accepted hits are packed at the front of the output arrays, so usedHit can
                    // end up smaller than rootCount.
                    result[usedHit] = t;
                    u[usedHit] = (Difvar)crossingCoordinates[i];
                    v[usedHit] = (Difvar)z;
                    noBezier[usedHit] = bezierNumbers[i];
                    usedHit++;
                }
            }
            // Return the number of usable solutions
            return usedHit;
        }

        #endregion ray intersection
    }
}
