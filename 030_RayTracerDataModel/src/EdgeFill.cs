/*
 * Fills a closed, planar edge profile with a flat surface for ray tracing. The constructor checks
 * the profile, moves it if needed into a local frame whose z = 0 plane holds it, and flattens the
 * segments into the data, indices and objectTypes arrays. Intersection works on a ray already
 * mapped into that frame: it meets the plane z = 0 and passes the hit point's x and y to an
 * even-odd crossing test that reads only those flattened arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RayTracerDataModel
{
    [Serializable]
    public class EdgeFill : EdgeGeometry
    {
        /// <summary>
        /// Profile in local coordinates; when every input segment is already 2D this is the
        /// caller's own profile object, not a copy.
        /// </summary>
        public EdgeProfile transformedProfile;

        /// <summary>
        /// Concatenated per-segment numbers from EdgeProfile.GetData; indices[i] is where segment i
        /// starts in it and objectTypes[i] is that segment's type as an int.
        /// </summary>
        public double[] data;
        public int[] indices;
        public int[] objectTypes;

        public EdgeFill() : base()
        {

        }

        public EdgeFill(EdgeProfile edgeSpline, Vector temp_normal_parameter)
        {
            // The even-odd test in IsInsideProfile only separates inside from outside for a
            // boundary without gaps, so open chains are rejected.
            if (!edgeSpline.IsClosed)
            {
                throw new Exception("cannot fill not closed edge spline");
            }

            // The second argument serves as the plane normal: every segment is checked against it
            // with IsOnPlane, and in the transformed case it becomes the third axis of the local
            // frame, the one the constant gradient (0, 0, 1) points along.
            Vector second = temp_normal_parameter;

            foreach (EdgeSegment edge in edgeSpline.EdgeSegments)
            {
                if (!edge.IsOnPlane(second))
                {
                    throw new Exception("edge fill cannot be transformed to a plane");
                }
            }

            //test if transformation is necessary
            if (edgeSpline.EdgeSegments.FirstOrDefault(edge => !edge.Is2D()) == null) //all edges are 2D
            {
                // No transformation is built here, so the base transformation stays as it is and
                // the 2D segments serve directly as local coordinates.
                this.transformedProfile = edgeSpline; //no transformation necessary
            }
            else //inizialize a new EdgeProfile in rotated coordinated system
            {
                // The local frame takes its origin at the start of the first segment and its
                // second axis along that segment's chord. A first segment with equal endpoints,
                // e.g. a full circle, has no chord, so any direction in the plane is taken instead.
                Vector first = edgeSpline.EdgeSegments[0].GetFirstPoint();
                Vector last = edgeSpline.EdgeSegments[0].GetLastPoint();

                // The fallback crosses the normal with X1, or with Y1 when the normal's x part is
                // 0.5 or more in size, so the two are never nearly parallel; e.g. a normal of (1,
                // 0, 0) uses Y1.
                Vector third = last - first;
                if (third.Length < 1e-10)
                    third = Vector.Cross(second, Math.Abs(second.Unit.X) < 0.5 ? Vector.X1 : Vector.Y1);
                third = third.Unit;
                // Perpendicular to both the chord and the normal, so the frame gets three mutually
                // perpendicular unit axes.
                Vector secondBase = Vector.Cross(third, second).Unit;

                Matrix sys1 = new Matrix(secondBase, third, second, first);
                Matrix sys2 = new Matrix(sys1, true);
                // Segments are copied through this transformation in the loop below, so it has to
                // exist first; it also stays on the object so EdgeGeometry can map rays into the
                // frame.
                this.transformation = new Affine(sys1, sys2);

                transformedProfile = new EdgeProfile(edgeSpline.NumberSegments);
                foreach (EdgeSegment es in edgeSpline.EdgeSegments)
                {
                    transformedProfile.AddSegment(es.CreateTransformedCopy(this.transformation));
                }
            }

            // Flattening happens once here so each intersection test reads plain arrays instead of
            // walking segment objects.
            transformedProfile.GetData(out this.data, out this.indices, out this.objectTypes);

            if (this.data == null || this.indices == null || this.objectTypes == null)
            {
                throw new Exception("edge fill initialization failed");
            }
        }

        #region size and position of the surface

        /// <summary>
        /// A ray meets the plane z = 0 at most once, so one result slot is enough.
        /// </summary>
        public override int MaxHits
        {
            get { return 1; }
        }

        /// <summary>
        /// Bounds in x and y come from each segment's Get2dPoints; z runs from 0 to 0 because the
        /// fill lies in the plane z = 0.
        /// </summary>
        public override Box GetLocalExtents()
        {
            double xMin = Double.PositiveInfinity;
            double yMin = Double.PositiveInfinity;
            double xMax = Double.NegativeInfinity;
            double yMax = Double.NegativeInfinity;

            foreach (EdgeSegment edge in transformedProfile.EdgeSegments)
            {
                List<Point2d> transEdge = edge.Get2dPoints();
                foreach (Point2d p in transEdge)
                {
                    xMin = Math.Min(xMin, p.X);
                    xMax = Math.Max(xMax, p.X);
                    yMin = Math.Min(yMin, p.Y);
                    yMax = Math.Max(yMax, p.Y);
                }
            }

            return new Box(xMin, xMax, yMin, yMax, 0.0, 0.0);
        }

        #endregion size

        #region ray intersection

        /// <summary>
        /// The local normal is the same everywhere on a plane; EdgeGeometry.GetSurfaceNormal maps
        /// it to world space.
        /// </summary>
        public override DifVector GetGradientLocal(DifVector position, Difvar u, Difvar v, int noBezier)
        {
            return new DifVector(VectorType.VECTOR, 0.0, 0.0, 1.0);
        }

        public override int IntersectWithTransformedRay(Ray transformedRay, ref Difvar[] result, ref Difvar[] u, ref Difvar[] v, ref int[] noBezier)
        {
            // check rayDirection.Z throw out trivial solutions and saves some calculation time
            Difvar rayDirection = transformedRay.Direction.Z;
            Difvar rayStart = transformedRay.Position.Z;
            // A direction with almost no z part runs parallel to the plane and never reaches it.
            if (Difvar.Abs(rayDirection) < 1.0e-10)
            {
                return 0;
            }

            // calculate the ray paramter for this line
            Difvar t = -rayStart / rayDirection;

            // neglect solutions at the ray start
            if (t < 1.0e-10)
            {
                return 0;
            }

            // Solving z0 + t·dz = 0 gives t = -z0/dz; e.g. a start at z = 2 with dz = -0.5 gives t
            // = 4, while dz = 0.5 gives t = -4, which the check above rejects as behind the start.
            // result[0] is written before the profile test, and a return of 0 tells the caller to
            // ignore it.
            result[0] = t; // ray parameter

            // calculate 2d point that may belong to the profile of this fill
            Point2d transformedPoint2D = new Point2d(
                (transformedRay.Position.X + t * transformedRay.Direction.X).V,
                (transformedRay.Position.Y + t * transformedRay.Direction.Y).V
                );

            // test if the point belongs to the profile
            if (!IsInsideProfile(this.objectTypes.Length, this.objectTypes, this.indices, this.data, transformedPoint2D))
            {
                return 0;
            }

            return 1; // one hit has been found
        }

        /// <summary>
        /// Even-odd rule: each segment's CheckHit reads its own slice of data starting at
        /// indices[i] and returns a crossing count that is summed; an odd total means inside, e.g.
        /// 1 or 3 is inside, 0 or 2 outside.
        /// </summary>
        static private bool IsInsideProfile(int numberOfSegments, int[] objectTypes, int[] indices, double[] data, Point2d pointToCheck)
        {
            int countIntersections = 0;
            for (int i = 0; i < numberOfSegments; i++)
            {
                int objectType = objectTypes[i];

                // objectTypes holds the enum values written by EdgeProfile.GetData, so the cast
                // restores each segment's type; a value outside the four handled cases throws.
                EdgeSegment.EdgeSegmentTypesEnum edgeSegmentType = (EdgeSegment.EdgeSegmentTypesEnum)objectType;

                switch (edgeSegmentType)
                {
                    case EdgeSegment.EdgeSegmentTypesEnum.Line3D:
                        countIntersections += Line3D.CheckHit(data, indices[i], pointToCheck);
                        break;
                    case EdgeSegment.EdgeSegmentTypesEnum.BezierPolynom:
                        countIntersections += BezierPolynom.CheckHit(data, indices[i], pointToCheck);
                        break;
                    case EdgeSegment.EdgeSegmentTypesEnum.CircleArc:
                        countIntersections += CircleArc.CheckHit(data, indices[i], pointToCheck);
                        break;
                    case EdgeSegment.EdgeSegmentTypesEnum.EllipseArc:
                        countIntersections += EllipseArc.CheckHit(data, indices[i], pointToCheck);
                        break;
                    default:
                        throw new Exception("EdgeFill.IsInsideProfile unexpected segment type");
                }
            }
            return countIntersections % 2 == 1;
        }

        #endregion ray intersection
    }
}
