using RTMath;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RayTracerData
{
    /// <summary>
    /// Contains an edge spline containing information about points and segmenttypes. 
    /// Allows the evaluation of intersections of rays and edges
    /// </summary>
    public class EdgeSpline : Transformation
    {
        private int numberSegments;
        private int maxHits;
        protected Qbit isClosed;
        protected Qbit isPolygon;
        protected Qbit isFlat;
        protected bool isAligned;
        protected Affine transformation;
        protected List<EdgePoint> ePoints;
        protected int id;
        protected int groupId;

        #region Transformation Edge Splines (revolve)
        /// <summary>
        /// Same segment walk as the double overload below, using Difvar values. A Bezier segment
        /// throws here instead of being intersected, so only line and polygon outlines can be
        /// traced this way.
        /// </summary>
        public int RayIntersectionTransformed4Revolved(DifRay transformedRay, ref Difvar[] sol_t, ref Difvar[] sol_phi, ref Difvar[] sol_tau, ref int[] noBezier, double restZ = 0)
        {
            if (isFlat.False)
                throw new NotImplementedException("Edge must be flat");

            // currentSegment counts segments and becomes the noBezier tag of each hit.
            // currentEdgePointIndex counts points, and a Bezier segment uses two of them.
            int currentSegment = 0;
            int currentEdgePointIndex = 0;
            int count = 0;
            int totalcount = 0;

            // Per-segment scratch buffers of four entries. HitRevolvedLine must report no more
            // than four hits for one segment.
            Difvar[] sol_t_tmp = new Difvar[4];
            Difvar[] sol_phi_tmp = new Difvar[4];
            Difvar[] sol_tau_tmp = new Difvar[4];

            Difvar x1, y1, z1, a1, b1, c1;

            x1 = transformedRay.Position.X;
            y1 = transformedRay.Position.Y;
            z1 = transformedRay.Position.Z;
            a1 = transformedRay.Direction.X;
            b1 = transformedRay.Direction.Y;
            c1 = transformedRay.Direction.Z;

            do
            {
                // Only X and Z of each point are used. Align4Revolved leaves the outline in the XZ
                // plane with the rotation axis along Z.
                if (IsPolygon.True || ePoints[currentEdgePointIndex].ConnectionType == EdgeSegmentType.esLine)
                {
                    var currentEdgePoint = ePoints[currentEdgePointIndex].Point;
                    // The modulo wraps the last point back to point 0, so a closed outline also
                    // gets its closing segment.
                    var nextEdgePoint = ePoints[(currentEdgePointIndex + 1) % ePoints.Count].Point;
                    SweepAxis.HitRevolvedLine(x1, a1, y1, b1, z1, c1, (Difvar)currentEdgePoint.X, (Difvar)currentEdgePoint.Z, (Difvar)nextEdgePoint.X, (Difvar)nextEdgePoint.Z, ref count, ref sol_t_tmp, ref sol_phi_tmp, ref sol_tau_tmp);
                    currentEdgePointIndex++;

                    // Hits are inserted one by one with a growing count, so the output arrays stay
                    // sorted by tau across all segments. The caller's arrays must hold at least
                    // MaxHits entries.
                    for (int j = 0; j < count; j++)
                        Insert1Solution(sol_tau_tmp[j], sol_t_tmp[j], sol_phi_tmp[j], totalcount + j, currentSegment, ref sol_tau, ref sol_t, ref sol_phi, ref noBezier);
                    totalcount += count;

                }
                else if (ePoints[currentEdgePointIndex].ConnectionType == EdgeSegmentType.esBezier2)
                {
                    throw new Exception("Case not yet implemented");
                }
                else
                    currentEdgePointIndex++;

                currentSegment++;

            } while (currentEdgePointIndex < ePoints.Count && currentSegment < NumberSegments);
            //return number of hit points
            return totalcount;

        }

        /// <summary>
        /// Writes the solution list "in order" to sol_tau, sol_t and noBezier
        /// </summary>
        /// <param name="xx">Tau value</param>
        /// <param name="tcurv">t value</param>
        /// <param name="phi">last axis value</param>
        /// <param name="count">number of hit points in solution list</param>
        /// <param name="currentSegment">index of the hit point</param>
        /// <param name="tau">solution list of taus  (in host coordinate)</param>
        /// <param name="tcurve">solution list of curve parameters</param>
        /// <param name="sol_phi">solution list of last axis (in our case phi)</param>
        /// <param name="noBezier">solution list of hit indices</param>
        private void Insert1Solution(Difvar xx, Difvar tcurv, Difvar phi, int count, int currentSegment, ref Difvar[] tau, ref Difvar[] tcurve, ref Difvar[] sol_phi, ref int[] noBezier)
        {
            // Keeps the first count entries sorted ascending by tau. The new hit goes before the
            // first entry with a strictly larger tau, so equal taus keep their arrival order.
            // Every array must hold at least count + 1 entries, or the shift and the append index
            // past the end.
            bool found = false;

            for (int j = 0; j < count; j++)
            {
                if (xx < tau[j] && !found)
                {
                    // Shifts from the back so that each entry is read before it is overwritten.
                    // Starting at count moves the last valid entry into the free slot at index
                    // count.
                    for (int k = count; k > j; k--)
                    {
                        tau[k] = tau[k - 1];
                        tcurve[k] = tcurve[k - 1];
                        noBezier[k] = noBezier[k - 1];
                        sol_phi[k] = sol_phi[k - 1];
                    }
                    tau[j] = xx;
                    tcurve[j] = tcurv;
                    noBezier[j] = currentSegment;
                    sol_phi[j] = phi;
                    found = true;
                    break;
                }
            }

            // A tau not smaller than any stored value, or count == 0, is appended at index count.
            if (!found)
            {
                tau[count] = xx;
                tcurve[count] = tcurv;
                noBezier[count] = currentSegment;
                sol_phi[count] = phi;
                found = true;
            }
        }
        #endregion

        /// <summary>
        /// Constructor with default values
        /// </summary>
        public EdgeSpline()
        {
            // A new spline is empty and not aligned. Its id and groupId are -1, which AddReference
            // treats as unassigned.
            numberSegments = 0;
            maxHits = 0;
            isClosed = new Qbit(0);
            isFlat = new Qbit(0);
            isPolygon = new Qbit(0);
            isAligned = false;
            transformation = new Affine();
            ePoints = new List<EdgePoint>();
            id = -1;
            groupId = -1;
        }

        /// <summary>
        /// Copy constructor with deep copy
        /// </summary>
        /// <param name="originalSpline"></param>
        public EdgeSpline(EdgeSpline originalSpline)
        {
            numberSegments = originalSpline.numberSegments;
            maxHits = originalSpline.maxHits;
            // Qbit and Affine values are taken as they are, and only the point list is rebuilt.
            // AndE later changes these flags, so whether the two splines share them depends on
            // whether Qbit is a value type.
            isClosed = originalSpline.isClosed;
            isFlat = originalSpline.isFlat;
            isPolygon = originalSpline.isPolygon;
            isAligned = originalSpline.isAligned;
            transformation = originalSpline.transformation;
            // The list is first filled with the original's entries and then each entry is replaced
            // with a fresh EdgePoint copy. Moving a point of the copy then does not move the
            // original.
            ePoints = new List<EdgePoint>(originalSpline.ePoints);
            for (int i = 0; i < originalSpline.ePoints.Count; ++i)
                ePoints[i] = new EdgePoint(originalSpline.ePoints[i]);
            // The copy gets an id and groupId one higher than the original's. A copy of an
            // unassigned spline (-1) therefore ends up with 0 and no longer counts as unassigned.
            id = originalSpline.id + 1;
            groupId = originalSpline.groupId + 1;
        }

        /// <summary>
        /// Add a segment to the edge spline and computes new attributes
        /// </summary>
        ///<param name="edgeSegment">EdgeSegment</param>
        public void AddSegment(EdgeSegment edgeSegment)
        {
            // The first segment adds its start point, carrying the segment type as its connection
            // factor. Later segments start at the previous end point, so they only set how that
            // point connects onward.
            if (ePoints.Count == 0)
                ePoints.Add(new EdgePoint(edgeSegment.FirstPoint, (double)edgeSegment.Type));
            else
            {
                // Once the outline is closed, further segments are silently ignored.
                if (isClosed.StrictTrue)
                    return;

                // Consecutive segments must share their end point within 1e-10. A larger gap
                // throws before any state changes.
                if (((edgeSegment.FirstPoint) - (ePoints[ePoints.Count - 1].Point)).Length >= 1e-10)
                {
                    throw new Exception("last segments enpoint and new segements first point do not fit");
                }
                if (edgeSegment.Type == EdgeSegmentType.esOpen)
                    throw new Exception("open segments not implemented correctly, do not use!");
                ePoints[ePoints.Count - 1].ConnectToNext(edgeSegment.Type);
            }

            // A quadratic Bezier stores its weight point as an extra EdgePoint whose
            // ConnectionFactor is the weight. Every later walk steps over it with index += 2. Such
            // a segment counts two possible hits, one here and one below.
            if (edgeSegment.Type == EdgeSegmentType.esBezier2)
            {
                ePoints.Add(new EdgePoint(((BezierSegment)edgeSegment).WeightPoint, ((BezierSegment)edgeSegment).Weight));
                maxHits++;
                isPolygon.AndE(false);
            }

            if (edgeSegment.Type == EdgeSegmentType.esBezier2 || edgeSegment.Type == EdgeSegmentType.esLine)
            {

                // An end point that lands back on point 0 is not stored a second time, so a closed
                // outline with n segments holds n points.
                if (((edgeSegment.LastPoint) - (ePoints[0].Point)).Length < 1e-10)
                    isPolygon.AndE(true);
                else
                    ePoints.Add(new EdgePoint(edgeSegment.LastPoint, 0.0));

                maxHits++;

                numberSegments++;

                // Repeats the closing test from above. Closing the outline also marks it closed,
                // and AddSegment then stops accepting segments.
                if (((edgeSegment.LastPoint) - (ePoints[0].Point)).Length < 1e-10)
                    isClosed.AndE(true);

            }
        }

        /// <summary>
        /// Add a point to the edge spline and computes new attributes
        /// </summary>
        /// <param name="ep">EdgePoint</param>
        public void AddPoint(EdgePoint ep)
        {
            // The point is copied, so later changes to ep do not reach the spline.
            ePoints.Add(new EdgePoint(ep));
            // A point that follows a Bezier start (factor 2) is that Bezier's weight point. It
            // adds no segment and no hit count.
            if (ePoints.Count <= 1 || !(Math.Abs(ePoints[ePoints.Count - 2].ConnectionFactor - 2) < 1e-14))
            {
                // Factor 1 is a line, factor 2 starts a Bezier and adds one more possible hit, and
                // factor 0 opens the outline. With AndE each flag can only stay or become false
                // once a point disagrees.
                numberSegments++;
                maxHits++;
                if (Math.Abs(ep.ConnectionFactor - 1) < 1e-14)  // cF = 1 -> Polygon Close 
                    isPolygon.AndE(true);
                else if (Math.Abs(ep.ConnectionFactor - 2) < 1e-14) // cF = 2 -> Bezier
                {
                    isPolygon.AndE(false);
                    maxHits++;
                }
                else if (Math.Abs(ep.ConnectionFactor - 0) < 1e-14)  // cF = 0 -> Open Segment
                    isClosed.AndE(false);
            }
        }

        /// <summary>
        /// Add the last point to the edge spline and computes new attributes
        /// </summary>
        /// <param name="ep">EdgePoint</param>
        public void LastPoint(EdgePoint ep)
        {
            AddPoint(ep);
            // Only a closing factor of 1 or an open factor of 0 may end the outline. Any other
            // factor throws after the point has already been added.
            if (Math.Abs(ep.ConnectionFactor - 1) < 1e-14)
                isClosed.AndE(true);
            else if (Math.Abs(ep.ConnectionFactor - 0) >= 1e-14)
                throw new ArgumentException("This point cannot be the last point");

        }

        /// <summary>
        /// Number of segments
        /// </summary>
        public int NumberSegments
        {
            get { return numberSegments; }
        }

        /// <summary>
        /// Number of points
        /// </summary>
        public int NumberPoints
        {
            get { return ePoints.Count; }
        }

        /// <summary>
        /// Maximum number of possible hit points
        /// </summary>
        public int MaxHits
        {
            get { return maxHits; }
        }

        /// <summary>
        /// Is the edge spline closed
        /// </summary>
        public Qbit IsClosed
        {
            get { return isClosed; }
        }

        /// <summary>
        /// Is the edge spline a polygon
        /// </summary>
        public Qbit IsPolygon
        {
            get { return isPolygon; }
        }

        /// <summary>
        /// Is the edge spline aligned
        /// </summary>
        public bool IsAligned
        {
            get { return isAligned; }
        }

        /// <summary>
        /// Get points of the edge spline as vector array
        /// </summary>
        public RTMath.Vector[] Points
        {
            get
            {
                RTMath.Vector[] res = new Vector[ePoints.Count];
                for (int i = 0; i < ePoints.Count; ++i)
                    res[i] = new Vector(ePoints[i].Point);
                return res;
            }
        }

        /// <summary>
        /// Get points of the edge spline as 2D point array
        /// </summary>
        public RTMath.Point[] Points2D
        {
            get
            {
                RTMath.Point[] res = new Point[ePoints.Count];
                for (int i = 0; i < ePoints.Count; ++i)
                    res[i] = new Point(ePoints[i].Point.X, ePoints[i].Point.Y);
                return res;
            }
        }

        /// <summary>
        /// Connection factors
        /// </summary>
        public Double[] Weights
        {
            get
            {
                double[] res = new Double[ePoints.Count];
                for (int i = 0; i < ePoints.Count; ++i)
                    res[i] = ePoints[i].ConnectionFactor;
                return res;
            }
        }

        /// <summary>
        /// Get i-th Segment
        /// </summary>
        /// <param name="i">Index of demanded Segment</param>
        public EdgeSegment GetSegment(int i)
        {
            // Segment indices run from 0 to NumberSegments - 1.
            if (i < 0 || i >= numberSegments)
                throw new ArgumentOutOfRangeException("Incorrect number of segment");
            int cntSegment = 0;
            int currentEdgePointIndex = 0;
            do
            {
                if (i == cntSegment)
                    switch (ePoints[currentEdgePointIndex].ConnectionType)
                    {
                        case EdgeSegmentType.esLine:
                            return new LineSegment(ePoints[currentEdgePointIndex].Point, ePoints[(currentEdgePointIndex + 1) % ePoints.Count].Point);
                        case EdgeSegmentType.esBezier2:
                            // The middle point is the Bezier weight point and its ConnectionFactor
                            // is the weight. Only the end point wraps, because a Bezier that
                            // starts at the last point would have no weight point.
                            return new BezierSegment(ePoints[currentEdgePointIndex].Point, ePoints[currentEdgePointIndex + 1].Point, ePoints[(currentEdgePointIndex + 2) % ePoints.Count].Point, ePoints[currentEdgePointIndex + 1].ConnectionFactor);
                        case EdgeSegmentType.esOpen:
                            return new OpenSegment(ePoints[currentEdgePointIndex].Point, ePoints[(currentEdgePointIndex + 1) % ePoints.Count].Point);
                        default: throw new ArgumentException("Unsupported segment type");
                    }

                // With StrictTrue polygons every point starts one segment. Otherwise a Bezier
                // takes two points, as AddSegment lays them out.
                if (IsPolygon.StrictTrue || ePoints[currentEdgePointIndex].ConnectionType == EdgeSegmentType.esLine)
                    currentEdgePointIndex++; 
                else if (ePoints[currentEdgePointIndex].ConnectionType == EdgeSegmentType.esBezier2)
                    currentEdgePointIndex += 2;
                else
                    currentEdgePointIndex++;
                cntSegment++;
            } while (currentEdgePointIndex < ePoints.Count);
            // Reached only when the point list ends before segment i, for example when the stored
            // counts do not match the points.
            throw new ArgumentOutOfRangeException("Incorrect number of segment");
        }

        /// <summary>
        /// Align the edge spline at the z axis and compute a transformation for the alignment. Polygon needs at least three edge points.
        /// </summary>
        /// <returns>Transformation used for alignment</returns>
        public Affine AlignZ()
        {
            // A second call returns an identity transform and keeps the stored one. Repeated calls
            // do not realign points that were already moved.
            if (isAligned)
                return new Affine();

            // Needs at least three points, otherwise indexing throws. Points are taken before
            // alignment, in the original frame.
            Vector[] points = Points;
            Vector p1 = points[0];
            Vector p2 = points[1];
            Vector p3 = points[2];

            // The plane normal comes from the first three points. When they are collinear (|n| <
            // 1e-14) the world Z axis is used instead.
            Vector n_vec = Vector.Cross(p1 - p2, p3 - p2);

            if (n_vec.Length < 1e-14)
                n_vec = Vector.Ez;
            else
                n_vec = n_vec.Unit;

            // p1 and p2 must differ, or Unit divides by a zero length.
            Vector v_vec = (p2 - p1).Unit;

            // u, v and n form a right-handed orthonormal frame. The forward matrix carries p1 as
            // its origin.
            Vector u_vec = Vector.Cross(v_vec, n_vec).Unit;

            Matrix forwardMatrix = new Matrix(u_vec, v_vec, n_vec, p1);
            // The transpose is used as the inverse. That is only valid for the rotation part of an
            // orthonormal basis with its origin handled as Matrix defines it.
            Matrix inverseMatrix = forwardMatrix.Transpose();

            transformation = new Affine(forwardMatrix, inverseMatrix, true, true);

            // The points are rewritten in the local frame. isFlat stays true only if every point
            // ends up within 1e-10 of z = 0.
            for (int i = 0; i < points.Length; ++i)
            {
                double z = ePoints[i].ApplyTransformationInverse(transformation);
                if (Math.Abs(z) > 1e-10)
                    isFlat.AndE(false);
                else
                    isFlat.AndE(true);
            }

            isAligned = true;

            return transformation;
        }

        /// <summary>
        /// Align the edge spline at a plane and compute a transformation for the alignment. Polygon needs at least three edge points.
        /// </summary>
        /// <returns>Transformation used for alignment</returns>
        public Affine Align(Plane_Specs plane_spec, Vector rotationDirection, RTMath.Vector positionVector, bool revolve = false)
        {
            // Same guard as in AlignZ: an already aligned spline returns identity and keeps its
            // state.
            if (isAligned)
                return new Affine();

            Vector[] points;

            int pointNumber;
            Vector p1, p2, p3 = null;

            points = Points;
            pointNumber = points.Length;

            // Get first two points of EdgeSpline
            p1 = points[0];
            p2 = points[1];

            transformation = new Affine();

            // With three or more points the plane is defined by the outline itself. With two
            // points, as for an ellipse, the rotation axis has to supply the third direction.
            if (pointNumber > 2)
            {
                p3 = points[2];
                transformation.Align_Object(plane_spec, p1, p2, p3);
            }
            else // Example: Ellipse
            {
                Vector positionHilf1, positionHilf2;
                positionHilf1 = positionVector;
                // The axis is given as two points: its position and that position shifted by
                // rotationDirection.
                positionHilf2 = positionVector + rotationDirection;

                Vector intersectionVec = null;
                // Get intersection point of lines p1-p2 and positionHilf1-positionHilf2
                try
                {
                    intersectionVec = ComputeIntersectionPt(p1, p2, positionHilf1, positionHilf2);
                }
                catch (Exception e)
                {
                    // Parallel lines are recognised by their exception message text. That text
                    // must match the one thrown in ComputeIntersectionPt exactly, or parallel
                    // input falls through to the rethrow.
                    if (e.Message == "No Intersection Point for parallel lines: Wrong specification of objects!")
                    {
                        // If no intersection point exists, set intersectionVec to positionHilf1
                        intersectionVec = positionHilf1;
                    }
                    else
                        throw e;
                }

                // Define coordinate system
                if (intersectionVec != points[0])
                {
                    p1 = points[0];
                    p2 = intersectionVec;
                    if (intersectionVec != positionHilf2)
                        p3 = positionHilf2;
                    else
                        p3 = positionHilf1;
                }
                else
                {
                    p1 = points[1];
                    p2 = intersectionVec;
                    if (intersectionVec != positionHilf2)
                        p3 = positionHilf2;
                    else
                        p3 = positionHilf1;
                }

                transformation.Align_Object(plane_spec, p1, p2, p3);
            }
            // For revolve, the outline must lie in the plane that contains the axis. Any point off
            // it by more than 1e-10 throws.
            if (revolve == true)
            {
                //check if object and rotation axis (up vector of object position and up vector of rotation axis position) are in the same plane!
                for (int i = 0; i < pointNumber; ++i)
                {
                    double x_comp = ePoints[i].ApplyTransformationInverse4Revolved(transformation);
                    if (Math.Abs(x_comp) > 1e-10)
                    {
                        isFlat.AndE(false);
                        throw new Exception("Rotation Axis and Object must be in the same plane!");
                    }
                    else
                        isFlat.AndE(true);
                }

                // The axis is moved into the new local frame before Align4Revolved. The false
                // argument transforms the direction without translation.
                positionVector = transformation.ApplyTransformationInverse(positionVector);
                rotationDirection = transformation.ApplyTransformationInverse(rotationDirection, false);

                Align4Revolved(rotationDirection, positionVector);
            }
            else
            {
                // Without revolve the flatness check uses z, as in AlignZ.
                for (int i = 0; i < pointNumber; ++i)
                {
                    double z = ePoints[i].ApplyTransformationInverse(transformation);
                    if (Math.Abs(z) > 1e-10)
                        isFlat.AndE(false);
                    else
                        isFlat.AndE(true);
                }

            }


            isAligned = true;

            return transformation;
        }

        /// <summary>
        /// Computes the intersection point of two Vectors spanned by 4 points given and returns it as a Vector
        /// </summary>
        /// <param name="p1, p2">Define first spanned vector -> vector1</param>
        /// <param name="p3, p4">Define second spanned vector -> vector2</param> 
        /// <returns>Intersection point of vector1 and vector2</returns>
        private Vector ComputeIntersectionPt(Vector p1, Vector p2, Vector p3, Vector p4)
        {
            // Defines vector: p1 + s * (p2 - p1) =: g1
            // Defines vector: p3 + t * (p4 - p3) =: g2
            double formel1_x, formel1_y, formel2_x, formel2_y, t_Vorbereitung1, t_Vorbereitung2, t_Vorbereitung3, t, x, y, z;
            // This solves p1 + s(p2 - p1) = p3 + t(p4 - p3) in two coordinates only. It assumes
            // the two lines are coplanar, and the third coordinate is never checked.
            formel1_x = p2.X - p1.X; // = (s * formel1_x) 
            formel1_y = p2.Y - p1.Y; // = (s * formel1_y)
            formel2_x = p4.X - p3.X; // = (t * formel2_x)
            formel2_y = p4.Y - p3.Y; // = (t * formel2_y)
            t_Vorbereitung1 = p3.Y - p1.Y; // = (s * formel1_y) + t_Vorbereitung1 = t * formel2_y; name of vector: t-Vorbereitung
            t_Vorbereitung2 = p3.X - p1.X; // = (s * formel1_x) + t_Vorbereitung2 = t * formel2_x

            double formel1_z, formel2_z;
            formel1_z = p2.Z - p1.Z;
            formel2_z = p4.Z - p3.Z;

            // When the first line has no X extent, the pair of axes is swapped so that the
            // division by formel1_x stays away from zero. ZY is used if the line has a Z extent,
            // and YZ if it has only a Y extent.
            if (Math.Abs(formel1_x) <= 1e-10 && Math.Abs(formel1_z) > 1e-10)
            {
                // Defines vector: p1 + s * (p2 - p1) =: g1
                // Defines vector: p3 + t * (p4 - p3) =: g2
                formel1_x = p2.Z - p1.Z; // = (s * formel1_x) 
                formel1_y = p2.Y - p1.Y; // = (s * formel1_y) 
                formel2_x = p4.Z - p3.Z; // = (t * formel2_x)
                formel2_y = p4.Y - p3.Y; // = (t * formel2_y)
                t_Vorbereitung1 = p3.Y - p1.Y; // = (s * formel1_y) + t_Vorbereitung1 = t * formel2_y; name of vector: t-Vorbereitung
                t_Vorbereitung2 = p3.Z - p1.Z; // = (s * formel1_x) + t_Vorbereitung2 = t * formel2_x
            }
            else if (Math.Abs(formel1_x) <= 1e-10 && Math.Abs(formel1_y) > 1e-10)
            {
                // Defines vector: p1 + s * (p2 - p1) =: g1
                // Defines vector: p3 + t * (p4 - p3) =: g2
                formel1_x = p2.Y - p1.Y; // = (s * formel1_x) 
                formel1_y = p2.Z - p1.Z; // = (s * formel1_y) 
                formel2_x = p4.Y - p3.Y; // = (t * formel2_x)
                formel2_y = p4.Z - p3.Z; // = (t * formel2_y)
                t_Vorbereitung1 = p3.Z - p1.Z; // = (s * formel1_y) + t_Vorbereitung1 = t * formel2_y; name of vector: t-Vorbereitung
                t_Vorbereitung2 = p3.Y - p1.Y; // = (s * formel1_x) + t_Vorbereitung2 = t * formel2_x
            }

            // Check if lines g1 and g2 are parallel
            if (Math.Abs(formel1_x) < 1e-10)
            {
                throw new Exception("No Intersection Point for parallel lines: Wrong specification of objects!");
            }

            // The 2x2 determinant divided by formel1_x. Zero means the directions are parallel in
            // the chosen plane.
            t_Vorbereitung3 = formel2_x / formel1_x * formel1_y - formel2_y; // Zwischenlösung 1

            // Check if lines g1 and g2 are parallel
            if (Math.Abs(t_Vorbereitung3) < 1e-10)
            {
                throw new Exception("No Intersection Point for parallel lines: Wrong specification of objects!");
            }

            // Compute value t
            t = (t_Vorbereitung1 - t_Vorbereitung2 / formel1_x * formel1_y) / t_Vorbereitung3;

            // Compute intersection point
            double hilf1;
            // hilf1 is the parameter s on the first line. It is applied to all three coordinates
            // of p1 and p2.
            hilf1 = t_Vorbereitung2 / formel1_x + t * (formel2_x / formel1_x);
            x = p1.X + hilf1 * (p2.X - p1.X);
            y = p1.Y + hilf1 * (p2.Y - p1.Y);
            z = p1.Z + hilf1 * (p2.Z - p1.Z);

            Vector intersectionPt = new Vector(x, y, z);

            return intersectionPt;
        }

        /// <summary>
        /// Three steps on the points and on the axis: shift the axis position to the origin, turn
        /// the axis onto Z, and if needed flip X to non-negative. Each step is also appended to the
        /// stored transformation, so inverse queries keep matching the moved points.
        /// </summary>
        public void Align4Revolved(Vector rotationDirection, Vector positionVector)
        {
            int n;

            n = ePoints.Count;

            Affine revolveTransformation = new Affine();
            revolveTransformation.ShiftInverse(-positionVector);

            double temp = 0;
            for (int i = 0; i < n; ++i)
            {
                // Each call moves the point in place. The returned value is only needed in Align,
                // for the plane check.
                temp = ePoints[i].ApplyTransformationInverse4Revolved(revolveTransformation);
            }

            positionVector = revolveTransformation.ApplyTransformationInverse(positionVector);
            rotationDirection = revolveTransformation.ApplyTransformationInverse(rotationDirection, false);
            transformation.TransformInverse(revolveTransformation.MatrixForward, revolveTransformation.MatrixInverse);

            Matrix MTrans1 = new Matrix(), InvMTrans1 = new Matrix();
            Affine trans2 = new Affine();
            Matrix MXTrans = new Matrix(), InvMXTrans = new Matrix();

            // SetZAxis fills the rotation matrices that carry rotationDirection onto Z.
            trans2.SetZAxis(rotationDirection, ref MTrans1, ref InvMTrans1);
            trans2.TransformInverse(MTrans1, InvMTrans1);

            for (int i = 0; i < n; ++i)
            {
                temp = ePoints[i].ApplyTransformationInverse4Revolved(trans2);
            }

            positionVector = trans2.ApplyTransformationInverse(positionVector);
            rotationDirection = trans2.ApplyTransformationInverse(rotationDirection, false);
            transformation.TransformInverse(trans2.MatrixForward, trans2.MatrixInverse);

            Vector erg = trans2.ApplyTransformationInverse(Vector.Ex, false);
            // When the rotated X axis points to negative X, a further turn is applied. It keeps
            // the orientation in the XZ plane consistent for the revolved hit routines.
            if (erg.X < -1e-10)
            {
                Affine rotateX = new Affine();
                rotateX.SetXAxis(erg, ref MXTrans, ref InvMXTrans);
                rotateX.TransformInverse(MXTrans, InvMXTrans);

                for (int i = 0; i < n; ++i)
                {
                    temp = ePoints[i].ApplyTransformationInverse4Revolved(rotateX);
                }

                positionVector = rotateX.ApplyTransformationInverse(positionVector);
                rotationDirection = rotateX.ApplyTransformationInverse(rotationDirection, false);
                transformation.TransformInverse(rotateX.MatrixForward, rotateX.MatrixInverse);
            }

        }
        #region Transformation Edge Splines (revolve)
        /// <summary>
        /// Hits of a ray with the surface made by revolving the outline about Z. The ray must
        /// already be in this local frame. Hits are returned sorted by tau, and each is tagged with
        /// its segment index in noBezier.
        /// </summary>
        public int RayIntersectionTransformed4Revolved(Ray transformedRay, ref double[] sol_t, ref double[] sol_phi, ref double[] sol_tau, ref int[] noBezier, double restZ = 0)
        {
            if (isFlat.False)
                throw new NotImplementedException("Edge must be flat");

            int currentSegment = 0;
            int currentEdgePointIndex = 0;
            int count = 0;
            int totalcount = 0;

            // Four scratch entries per segment, which assumes HitRevolvedBezier2 yields no more
            // than four roots.
            double[] sol_tau_tmp = new double[4];
            double[] sol_phi_tmp = new double[4];
            double[] sol_t_tmp = new double[4];

            double x1, y1, z1, a1, b1, c1;

            x1 = transformedRay.Position.X;
            y1 = transformedRay.Position.Y;
            z1 = transformedRay.Position.Z;
            a1 = transformedRay.Direction.X;
            b1 = transformedRay.Direction.Y;
            c1 = transformedRay.Direction.Z;

            do
            {
                double x, y, z1s, z2s, somega, wt1, wt2;
                int i;

                if (IsPolygon.True || ePoints[currentEdgePointIndex].ConnectionType == EdgeSegmentType.esLine)
                {
                    // In the XZ frame, X is the radius and Z the height along the axis. The names
                    // x and y hold the start and end radii.
                    x = ePoints[currentEdgePointIndex].Point.X;
                    z1s = ePoints[currentEdgePointIndex].Point.Z;
                    y = ePoints[(currentEdgePointIndex + 1) % ePoints.Count].Point.X;
                    z2s = ePoints[(currentEdgePointIndex + 1) % ePoints.Count].Point.Z;
                    SweepAxis.HitRevolvedLine(x1, a1, y1, b1, z1, c1, x, z1s, y, z2s, ref count, ref sol_t_tmp, ref sol_phi_tmp, ref sol_tau_tmp);

                    currentEdgePointIndex++;

                    for (i = 0; i < count; ++i)
                        Insert1Solution(sol_tau_tmp[i], sol_t_tmp[i], sol_phi_tmp[i], totalcount + i, currentSegment, ref sol_tau, ref sol_t, ref sol_phi, ref noBezier);
                    totalcount += count;
                }
                else if (ePoints[currentEdgePointIndex].ConnectionType == EdgeSegmentType.esBezier2)
                {
                    // For a Bezier segment, the first two variable pairs hold start and weight
                    // point as radius and height. somega/wt1 hold the end point, and wt2 holds the
                    // weight.
                    x = ePoints[currentEdgePointIndex].Point.X;
                    z1s = ePoints[currentEdgePointIndex].Point.Z;
                    y = ePoints[currentEdgePointIndex + 1].Point.X;
                    z2s = ePoints[currentEdgePointIndex + 1].Point.Z;
                    somega = ePoints[(currentEdgePointIndex + 2) % ePoints.Count].Point.X;
                    wt1 = ePoints[(currentEdgePointIndex + 2) % ePoints.Count].Point.Z;
                    wt2 = ePoints[currentEdgePointIndex + 1].ConnectionFactor;

                    SweepAxis.HitRevolvedBezier2(x1, a1, y1, b1, z1, c1, x, z1s, y, z2s, somega, wt1, wt2, ref count, ref sol_t_tmp, ref sol_phi_tmp, ref sol_tau_tmp);

                    currentEdgePointIndex += 2;
                    for (i = 0; i < count; ++i)
                        Insert1Solution(sol_tau_tmp[i], sol_t_tmp[i], sol_phi_tmp[i], totalcount + i, currentSegment, ref sol_tau, ref sol_t, ref sol_phi, ref noBezier);
                    totalcount += count;
                }
                else
                    currentEdgePointIndex++;

                currentSegment++;

            } while (currentEdgePointIndex < ePoints.Count && currentSegment < NumberSegments);
            //return number of hit points
            return totalcount;

        }

        #endregion

        /// <summary>
        /// Transforms the edge spline into an edge spline of projections of the points onto the ray, does not use stored transformation.
        /// </summary>
        ///<param name="transformedRay">transformed ray which is projected on</param>
        ///<param name="projSpline">empty edge spline in which the projected edge spline is stored</param> 
        public void GetProjectedEdgeSpline(Ray transformedRay, ref EdgeSpline projSpline)
        {
            // Points are projected in their stored local coordinates, with no transformation
            // applied. projSpline receives new points, so it should start out empty.
            var edgspPts = Points;
            Vector edgspPtHelper = new Vector();
            EdgePoint edgespEdgePt;
            for (int i = 0; i < edgspPts.Length; ++i)
            {
                edgspPtHelper = ProjectPoint(transformedRay, edgspPts[i]);
                // Keeping each connection factor lets AddPoint rebuild the same segment layout in
                // the projected spline.
                edgespEdgePt = new EdgePoint(edgspPtHelper, ePoints[i].ConnectionFactor);
                projSpline.AddPoint(edgespEdgePt);
            }
        }
        /// <summary>
        /// Projects a pt. onto a given ray.
        /// </summary>
        ///<param name="transformedRay">transformed ray which is projected on</param>
        ///<param name="originalPoint">original point which is projected into the new spline</param> 
        public static Vector ProjectPoint(Ray transformedRay, Vector originalPoint)
        {
            var rayStPoint = transformedRay.Position;
            var rayUnitvecDir = transformedRay.Direction.Unit;

            // The dot products use the unit direction. The unit direction
            // dotted with itself is about 1 in the denominator.
            double dotRayDir_rayStPt = Vector.Dot(rayUnitvecDir, rayStPoint);  //dot = dot product
            double dotPt_rayUnitvecDir = Vector.Dot(originalPoint, rayUnitvecDir);
            double dotDirUnitvec = Vector.Dot(rayUnitvecDir, rayUnitvecDir);


            double lambda = (dotRayDir_rayStPt - dotPt_rayUnitvecDir) / dotDirUnitvec;


            Vector projPt = originalPoint + lambda * rayUnitvecDir;

            return projPt;
        }

        /// <summary>
        /// Check if a point is inside the edge spline. 
        /// </summary>
        /// <param name="p">Point</param>
        /// <returns>Point is inside (1) or outside (0) of edge spline</returns>
        /// <remarks>Transformation stored in edge spline gets rebuilt, and points of edgespline are transformed</remarks>
        public int PointIsInside(Vector p)
        {
            // The point is brought into the local frame. Only X and Y are tested, and Z is passed
            // along without being used.
            var tp = transformation.ApplyTransformationInverse(p);
            return PointIsInsideTransformed(new Point(tp.X, tp.Y), tp.Z);
        }
        /// <summary>
        /// Check if a point is inside another edge spline. If edge spline has a minimum or maximum z-comp. less or higher than the z-comp. of the original spline, the pt. is outside the edge spline.
        /// </summary>
        /// <param name="p">Point</param>
        /// <param name="originalSpline">original edge spline in which p is probably inside of.</param> 
        /// <returns>Point is inside (1) or outside (0) of edge spline</returns>
        /// <remarks> This method handles the inclusion problem of an edge spline inside another edge spline (face algorithm for BRepData), in case that all points of
        /// the spline can be projected on the original edge spline via its transformation.
        /// </remarks>
        public int PointIsInside(Vector p, EdgeSpline originalSpline)
        {
            var tpLocal = transformation.ApplyTransformationInverse(p);
            var tpGlobal = originalSpline.transformation.ApplyTransformationInverse(p);

            double minOrgZComp = originalSpline.GetMinimumZComponent();
            double maxOrgZComp = originalSpline.GetMaximumZComponent();

            // Points outside the Z range of the other spline's points, in that spline's frame,
            // count as outside before any crossing test.
            if (minOrgZComp > tpGlobal.Z || maxOrgZComp < tpGlobal.Z)
            {
                return 0;
            }
            else
            {
                return PointIsInsideTransformed(new Point(tpLocal.X, tpLocal.Y), tpLocal.Z);
            }
        }

        /// <summary>
        /// Check if a point is inside the edge spline
        /// </summary>
        /// <param name="transformedP">2D Point p transformed into local coordinate system of the edge spline</param>
        /// <returns>Point is inside (1) or outside (0) of edge spline</returns>
        /// This method is faster as long as the transformation is not required. 
        public int PointIsInsideTransformed(Point transformedP, double restZ = 0)
        {
            if (isFlat.False)
                throw new NotImplementedException("Edge must be flat");
            if (!isAligned)
                throw new Exception("Edge must be aligned");

            // Even-odd rule: each segment adds its crossings with a ray from the point, and an odd
            // total means inside. Example: 3 crossings give 1, 2 give 0.
            int p = 0;
            int cntHits = 0;
            int currentEdgePointIndex = 0;
            do
            {
                if (IsPolygon.StrictTrue || ePoints[currentEdgePointIndex].ConnectionType == EdgeSegmentType.esLine)
                {
                    // Coordinates are moved so that the test point becomes the origin, as the
                    // checks expect.
                    p += LineBezier2.CheckLine(ePoints[currentEdgePointIndex].Point.X - transformedP.X, ePoints[currentEdgePointIndex].Point.Y - transformedP.Y, ePoints[(currentEdgePointIndex + 1) % ePoints.Count].Point.X - transformedP.X, ePoints[(currentEdgePointIndex + 1) % ePoints.Count].Point.Y - transformedP.Y);
                    currentEdgePointIndex++;
                }
                else if (ePoints[currentEdgePointIndex].ConnectionType == EdgeSegmentType.esBezier2)
                {
                    p += LineBezier2.CheckBezier(ePoints[currentEdgePointIndex].Point.X - transformedP.X, ePoints[currentEdgePointIndex].Point.Y - transformedP.Y, ePoints[currentEdgePointIndex + 1].Point.X - transformedP.X, ePoints[currentEdgePointIndex + 1].Point.Y - transformedP.Y, ePoints[(currentEdgePointIndex + 2) % ePoints.Count].Point.X - transformedP.X, ePoints[(currentEdgePointIndex + 2) % ePoints.Count].Point.Y - transformedP.Y, ePoints[currentEdgePointIndex + 1].ConnectionFactor);
                    currentEdgePointIndex += 2;
                }
                else
                    currentEdgePointIndex++;

                cntHits++;
            } while (currentEdgePointIndex < ePoints.Count);

            return p % 2;
        }

        /// <summary>
        /// Gets the minimum component (z-coord.) of whole edge spline point set.
        /// </summary>
        /// <returns>Double value z-component.</returns>
        private double GetMinimumZComponent()
        {
            // A ±1e20 start value means an empty spline returns 1e20 as its minimum and -1e20 as
            // its maximum. Both are used as range limits in PointIsInside.
            double res = 1e20;

            for(int i = 0; i < ePoints.Count;++i)
            {
                if(ePoints[i].Point.Z < res)
                {
                    res = ePoints[i].Point.Z;
                }
            }

            return res;
        }

        /// <summary>
        /// Gets the maximum component (z-coord.) of whole edge spline point set.
        /// </summary>
        /// <returns>Double value z-component.</returns>
        private double GetMaximumZComponent()
        {
            double res = -1e20;

            for (int i = 0; i < ePoints.Count; ++i)
            {
                if (ePoints[i].Point.Z > res)
                {
                    res = ePoints[i].Point.Z;
                }
            }

            return res;
        }

        /// <summary>
        /// Writes the solution list "in order" to sol_tau, sol_t and noBezier
        /// </summary>
        /// <param name="xx">Tau value</param>
        /// <param name="tcurv">t value</param>
        /// <param name="phi">last axis value</param>
        /// <param name="count">number of hit points in solution list</param>
        /// <param name="currentSegment">index of the hit point</param>
        /// <param name="tau">solution list of taus  (in host coordinate)</param>
        /// <param name="tcurve">solution list of curve parameters</param>
        /// <param name="sol_phi">solution list of last axis (in our case phi)</param>
        /// <param name="noBezier">solution list of hit indices</param>
        private void Insert1Solution(double xx, double tcurv, double phi, int count, int currentSegment, ref double[] tau, ref double[] tcurve, ref double[] sol_phi, ref int[] noBezier)
        {
            bool found = false;

            for (int j = 0; j < count; j++)
            {
                if (xx < tau[j] && !found)
                {
                    for (int k = count; k > j; k--)
                    {
                        tau[k] = tau[k - 1];
                        tcurve[k] = tcurve[k - 1];
                        noBezier[k] = noBezier[k - 1];
                        sol_phi[k] = sol_phi[k - 1];
                    }
                    tau[j] = xx;
                    tcurve[j] = tcurv;
                    noBezier[j] = currentSegment;
                    sol_phi[j] = phi;
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                tau[count] = xx;
                tcurve[count] = tcurv;
                noBezier[count] = currentSegment;
                sol_phi[count] = phi;
                found = true;
            }
        }


        /// <summary>
        /// Intersection of a ray in the local frame with the flat, aligned edge spline, in Difvar
        /// values: tau is the distance along the xy-part of the unit direction, tcurve the curve
        /// parameter. As in the revolve variant, a Bezier segment is not traced this way.
        /// </summary>
        public int RayIntersectionTransformed(DifRay transformedRay, ref Difvar[] tau, ref Difvar[] tcurve, ref Difvar[] sol_phi, ref int[] noBezier)
        {
            if (isFlat.False)
                throw new NotImplementedException("Edge must be flat");
            if (!isAligned)
                throw new Exception("Edge must be aligned");

            DifVector dir = transformedRay.Direction.Unit, pos = transformedRay.Position;
            Difvar dl = Difvar.Sqrt(dir.X * dir.X + dir.Y * dir.Y);
            Difvar ux = dir.X / dl, uy = dir.Y / dl;
            int cntSols = 0, cntHits = 0, currentEdgePointIndex = 0;

            do
            {
                if (IsPolygon.StrictTrue || ePoints[currentEdgePointIndex].ConnectionType == EdgeSegmentType.esLine)
                {
                    Vector p0 = ePoints[currentEdgePointIndex].Point, p1 = ePoints[(currentEdgePointIndex + 1) % ePoints.Count].Point;
                    // the ray turned onto the positive x-axis
                    DifPoint s0 = new DifPoint(ux * (p0.X - pos.X) + uy * (p0.Y - pos.Y), ux * (p0.Y - pos.Y) - uy * (p0.X - pos.X));
                    DifPoint s1 = new DifPoint(ux * (p1.X - pos.X) + uy * (p1.Y - pos.Y), ux * (p1.Y - pos.Y) - uy * (p1.X - pos.X));
                    Difvar tauH = new Difvar(-1);
                    if (LineBezier2.TraceLine(s0, s1, ref tauH))
                    {
                        Difvar t = s0.Y / (s0.Y - s1.Y);
                        Insert1Solution(tauH, t, (pos + dir * (tauH / dl)).Z, cntSols, cntHits, ref tau, ref tcurve, ref sol_phi, ref noBezier);
                        cntSols++;
                    }
                    currentEdgePointIndex++;
                }
                else if (ePoints[currentEdgePointIndex].ConnectionType == EdgeSegmentType.esBezier2)
                {
                    throw new Exception("Case not yet implemented");
                }
                else
                    currentEdgePointIndex++;

                cntHits++;

            } while (currentEdgePointIndex < ePoints.Count);

            return cntSols;
        }

        #region Transformation Edge Splines (old)
        /// <summary>
        /// Intersection of an untransformed ray with the edge spline.
        /// </summary>
        /// <param name="transformedRay">Ray</param>
        /// <param name="tau">solution list of taus</param>
        /// <param name="tcurve">solution list of curve parameters</param>
        /// <param name="sol_phi">solution list of last axis (in our case phi)</param>
        /// <param name="noBezier">solution list of hit indices</param>
        /// <param name="boundsPhi">lower bounds for phi necessary for trustregion approach in object constructor</param>
        /// <returns>count of hit points</returns>
        /// <remarks>Untransformed means that the ray was not transformed into the edge splines local coordinate system. No transposed 
        /// transformation will be computed (inverse of local to world coordinate system.
        /// Usefull for intersection with swept spheres.</remarks>
        public int RayIntersectionTransformed(Ray transformedRay, ref double[] tau, ref double[] tcurve, ref double[] sol_phi, ref int[] noBezier, ref double[] boundsPhi)
        {
            // Works in the XY plane of the local frame. The ray data must already be in this
            // frame.
            if (isFlat.False)
                throw new NotImplementedException("Edge must be flat");
            if (!isAligned)
                throw new Exception("Edge must be aligned");

            int cntSols = 0;
            int cntHits = 0;
            int currentEdgePointIndex = 0;

            do
            {
                if (IsPolygon.StrictTrue || ePoints[currentEdgePointIndex].ConnectionType == EdgeSegmentType.esLine)
                {
                    double tauH = -1;

                    double phi_tmp;
                    int nextIndex = (currentEdgePointIndex + 1) % ePoints.Count;

                    // Each point is moved so the ray starts at the origin, then rotated by the XY
                    // direction (d.x, d.y). The ray then lies along +X, scaled by the length of
                    // the XY direction, and a crossing is where the Y value changes sign.
                    Point startPtHelp_2D = new Point((transformedRay.Direction.X * (ePoints[currentEdgePointIndex].Point.X - transformedRay.Position.X)) + (transformedRay.Direction.Y * (ePoints[currentEdgePointIndex].Point.Y - transformedRay.Position.Y)),
                                                    (-transformedRay.Direction.Y * (ePoints[currentEdgePointIndex].Point.X - transformedRay.Position.X)) + (transformedRay.Direction.X * (ePoints[currentEdgePointIndex].Point.Y - transformedRay.Position.Y)));
                    Point endPtHelp_2D = new Point((transformedRay.Direction.X * (ePoints[nextIndex].Point.X - transformedRay.Position.X)) + (transformedRay.Direction.Y * (ePoints[nextIndex].Point.Y - transformedRay.Position.Y)),
                                                    (-transformedRay.Direction.Y * (ePoints[nextIndex].Point.X - transformedRay.Position.X)) + (transformedRay.Direction.X * (ePoints[nextIndex].Point.Y - transformedRay.Position.Y)));
                    if (LineBezier2.TraceLine(startPtHelp_2D, endPtHelp_2D, ref tauH))
                    {
                        double tauGlobal = GetLocalTau(transformedRay, tauH);

                        phi_tmp = (transformedRay.Position + transformedRay.Direction.Unit * tauGlobal).Z; // getting z-coordinate ("phi")

                        // t = y0 / (y0 - y1) is where the segment crosses the ray line. Example:
                        // y0 = 2, y1 = -2 gives t = 0.5. Both lines are undefined when y0 == y1.
                        GetLowerBoundsForPhi(ePoints[currentEdgePointIndex].Point, ePoints[nextIndex].Point, startPtHelp_2D.Y / (startPtHelp_2D.Y - endPtHelp_2D.Y), 
                                                ref boundsPhi, ref cntSols);

                        Insert1Solution(tauGlobal, startPtHelp_2D.Y / (startPtHelp_2D.Y - endPtHelp_2D.Y), phi_tmp,
                                                cntSols, cntHits, ref tau, ref tcurve, ref sol_phi, ref noBezier);
                        cntSols++;
                    }
                    currentEdgePointIndex++;
                    
                }
                else if (ePoints[currentEdgePointIndex].ConnectionType == EdgeSegmentType.esBezier2)
                {
                    var tt = new double[] { -1, -1 };
                    var tp = new double[] { -1, -1 };

                    int nextIndex = (currentEdgePointIndex + 2) % ePoints.Count;
                    
                    
                    Point startPtHelp_2D = new Point((transformedRay.Direction.X * (ePoints[currentEdgePointIndex].Point.X - transformedRay.Position.X)) + (transformedRay.Direction.Y * (ePoints[currentEdgePointIndex].Point.Y - transformedRay.Position.Y)),
                                                    (-transformedRay.Direction.Y * (ePoints[currentEdgePointIndex].Point.X - transformedRay.Position.X)) + (transformedRay.Direction.X * (ePoints[currentEdgePointIndex].Point.Y - transformedRay.Position.Y)));
                    Point midPtHelp_2D = new Point((transformedRay.Direction.X * (ePoints[currentEdgePointIndex + 1].Point.X - transformedRay.Position.X)) + (transformedRay.Direction.Y * (ePoints[currentEdgePointIndex + 1].Point.Y - transformedRay.Position.Y)),
                                                    (-transformedRay.Direction.Y * (ePoints[currentEdgePointIndex + 1].Point.X - transformedRay.Position.X)) + (transformedRay.Direction.X * (ePoints[currentEdgePointIndex + 1].Point.Y - transformedRay.Position.Y)));
                    Point endPtHelp_2D = new Point((transformedRay.Direction.X * (ePoints[nextIndex].Point.X - transformedRay.Position.X)) + (transformedRay.Direction.Y * (ePoints[nextIndex].Point.Y - transformedRay.Position.Y)),
                                                    (-transformedRay.Direction.Y * (ePoints[nextIndex].Point.X - transformedRay.Position.X)) + (transformedRay.Direction.X * (ePoints[nextIndex].Point.Y - transformedRay.Position.Y)));

                    int retValue = LineBezier2.TraceBezier(startPtHelp_2D, midPtHelp_2D, endPtHelp_2D, ePoints[currentEdgePointIndex + 1].ConnectionFactor, ref tt, ref tp);
                    // TraceBezier reports 1 or 2 crossings in tt/tp. Any other return value adds
                    // no hits for this segment.
                    if (retValue == 1)
                    {
                        double tauGlobal = GetLocalTau(transformedRay, tt[0]);

                        double phi_tmp = (transformedRay.Position + transformedRay.Direction.Unit * tauGlobal).Z; // getting z-coordinate ("phi")

                        Insert1Solution(tauGlobal, tp[0], phi_tmp, cntSols, cntHits, ref tau, ref tcurve, ref sol_phi, ref noBezier);

                        GetLowerBoundsForPhi(ePoints[currentEdgePointIndex].Point, ePoints[currentEdgePointIndex + 1].Point, ePoints[nextIndex].Point, tp, ePoints[currentEdgePointIndex + 1].ConnectionFactor,
                                                ref boundsPhi, ref cntSols);

                        cntSols++;
                    }
                    else if (retValue == 2)
                    {
                        double tauGlobal = GetLocalTau(transformedRay, tt[0]);
                        double tauGlobal2 = GetLocalTau(transformedRay, tt[1]);

                        double phi_tmp = (transformedRay.Position + transformedRay.Direction.Unit * tauGlobal).Z; // getting z-coordinate ("phi")
                        double phi_tmp2 = (transformedRay.Position + transformedRay.Direction.Unit * tauGlobal2).Z;

                        Insert1Solution(tauGlobal, tp[0], phi_tmp, cntSols, cntHits, ref tau, ref tcurve, ref sol_phi, ref noBezier);
                        // The second insert sees one more stored entry, so it adds a new slot.
                        Insert1Solution(tauGlobal2, tp[1], phi_tmp2, cntSols + 1, cntHits, ref tau, ref tcurve, ref sol_phi, ref noBezier);

                        GetLowerBoundsForPhi(ePoints[currentEdgePointIndex].Point, ePoints[currentEdgePointIndex + 1].Point, ePoints[nextIndex].Point, tp, ePoints[currentEdgePointIndex + 1].ConnectionFactor,
                                                ref boundsPhi, ref cntSols, true);

                        cntSols += 2;
                    }
                    currentEdgePointIndex += 2;

                }
                else
                    currentEdgePointIndex++;

                cntHits++;

            } while (currentEdgePointIndex < ePoints.Count);

            return cntSols;
        }

        /// <summary>
        /// Compute local tau values for hitpoints
        /// </summary>
        ///<param name="transformedRay">transformed Ray</param>
        ///<param name="tau_tmp">the tau parameter</param>
        /// <returns>Local Tau Value</returns>
        /// <remarks>Transformed marked Bezier curve in 2D in order to compute new tau parameter due to edge spline aligmnent into a plane.</remarks>
        private double GetLocalTau(Ray transformedRay, double tau_tmp)
        {
            // last multiplication is to get the original tau value from the ray direction vector in world coordinates
            Point normDirVec_2D = new Point(transformedRay.Direction.X, transformedRay.Direction.Y);
            // Dividing by the XY length of the direction undoes the scaling from the rotation step
            // above.
            tau_tmp = tau_tmp / Math.Sqrt(Point.Dot(normDirVec_2D, normDirVec_2D));

            double directionVec_Z = transformedRay.Direction.Unit.Z;
            double directionVec_Length = transformedRay.Direction.Unit.Length;

            // Changes the in-plane distance to distance along the 3D unit direction by dividing by
            // sqrt(1 - dz²). A ray parallel to Z gives a division by zero.
            return tau_tmp / Math.Sqrt(directionVec_Length - (directionVec_Z * directionVec_Z));
        }

        /// <summary>
        /// Computes the z-component of the hitpoint and sets it as tangential bound for phi.
        /// </summary>
        /// <param name="ptStart">start point of polygon</param>
        /// <param name="ptEnd">end point of polygon</param>
        /// <param name="t_param">param t of the hit point</param>
        /// <param name="boundsPhi">lower bounds for phi necessary for trustregion approach in object constructor</param>
        /// <param name="hitPtIdx">current index of number of bounds</param>
        private void GetLowerBoundsForPhi(Vector ptStart, Vector ptEnd, double t_param, ref double[] boundsPhi, ref int hitPtIdx)
        {
            // Linear interpolation along the segment. The Z value of the hit point is written at
            // index hitPtIdx.
            Vector t_point = (ptEnd - ptStart) * t_param + ptStart;
            boundsPhi[hitPtIdx] = t_point.Z; // z component of hitpt is set as new bound for phi
        }

        /// <summary>
        /// Computes the z-component of all hitpoints and sets it as tangential bound for phi.
        /// </summary>
        /// <param name="ptStart">start point of bezier</param>
        /// <param name="ptMid">mid point of bezier (control pt.)</param>
        /// <param name="ptEnd">end point of bezier</param>
        /// <param name="tangCurv">tangent curvature of point description</param>
        /// <param name="weight">weight of middle point</param>
        /// <param name="boundsPhi">lower bounds for phi necessary for trustregion approach in object constructor</param>
        /// <param name="hitPtIdx">current index of number of bounds</param>
        /// <param name="doubleHitPt">indicator if its a single or double hit bezier curve</param>
        private void GetLowerBoundsForPhi(Vector ptStart, Vector ptMid, Vector ptEnd, double[] t_bezier, double weight,
                                            ref double[] boundsPhi, ref int hitPtIdx, bool doubleHitPt = false)
        {
            // The rational quadratic is evaluated in Z only, at the curve parameter of each hit.
            double t_point = LineBezier2.BezierCurve2_Component(ptStart.Z, ptMid.Z, ptEnd.Z, weight, t_bezier[0]);
            boundsPhi[hitPtIdx] = t_point;

            if (doubleHitPt)
            {
                t_point = LineBezier2.BezierCurve2_Component(ptStart.Z, ptMid.Z, ptEnd.Z, weight, t_bezier[1]);
                boundsPhi[hitPtIdx + 1] = t_point;
            }
        }
        #endregion


        #region Reference Methods

        /// <summary>The Id property represents the ID for an edge spline.</summary>
        /// <value>The int value.</value>
        public int Id { get { return id; } }
        /// <summary>The GroupId property represents the group ID for an edge spline.</summary>
        /// <value>The int value.</value>
        public int GroupId { get { return groupId; } set { groupId = value; } }
        /// <summary>The AddReference method represents the method which adds a reference for an edge spline.</summary>
        /// <value>The int value.</value>
        public int AddReference(int _id = -1)
        {
            // Check if 'id' is uninitialized but '_id' is a valid one
            if (id < 0 && _id < 0)
                return -1;
            else if (id < 0)
            {
                // Set valid '_id'
                this.id = _id;
                return id;
            }
            else
                return id;
        }

        /// <summary>The RemoveReference method represents the method which resets an ID for an edge spline.</summary>
        /// <value>The int value.</value>
        public int RemoveReference(int _id)
        {
            // Reset id if it refferd to the desired
            if (this.id == _id)
                this.id = -1;
            return id;
        }

        /// <summary>The SizeOf method represents the method which holds information of the size for an edge spline.</summary>
        /// <value>The int value.</value>
        public int SizeOf()
        {
            // Example: four points give 12 + 4 * EdgePoint.SizeOf().
            return 4 * 3 + ePoints.Count * EdgePoint.SizeOf();
        }

        /// <summary>The Copy method represents the method which copies an edge spline.</summary>
        /// <value>The int value.</value>
        public int Copy(ref EdgeSpline to)
        {
            to.numberSegments = numberSegments;
            to.maxHits = maxHits;
            to.isClosed = isClosed;
            to.isPolygon = isPolygon;
            to.isFlat = isFlat;
            to.isAligned = isAligned;
            // Each EdgePoint is copied, so the two splines do not share points. The
            // transformation, id and groupId are left as they are in the target.
            to.ePoints.Clear();
            for (int i = 0; i < ePoints.Count; ++i)
                to.ePoints.Add(new EdgePoint(ePoints[i]));
            return SizeOf();
        }
        #endregion
        /// <summary>The Transform method represents the method which holds information of a transformation of an edge spline.</summary>
        /// <value>An affine transformation.</value>
        public void Transform(Affine by)
        {
            // Only the stored transformation changes and the points stay put. That is why the
            // spline must already be aligned.
            if (!isAligned)
                throw new Exception("Edge must be aligned");
            transformation.Transform(by);
        }

        /// <summary>The Transform method represents the method which holds information of a transformation of an edge spline.</summary>
        /// <remarks>Concatenation: transformation.Transform(by, ext) equals transformation.Transform(by.Transform(ext))</remarks>
        /// <value>An affine transformation.</value>
        public void Transform(Affine by, Affine ext)
        {
            if (!isAligned)
                throw new Exception("Edge must be aligned");
            transformation.Transform(by, ext);
        }

        /// <summary>The Transform method represents the method which holds information of a transformation of an edge spline.</summary>
        /// <value>Forward and inverse transformation matrix.</value>
        public void Transform(Matrix _m, Matrix _mi)
        {
            // The two matrices must be inverses of each other, since Affine receives both as
            // given.
            var by = new Affine(_m, _mi, true, true);
            Transform(by);
        }

        /// <summary>The Transform method represents the method which holds information of a transformation of an edge spline.</summary>
        /// <value>Forward and inverse transformation matrix.</value>
        public void Transform(Matrix _m, Matrix _mi, Affine ext)
        {
            var by = new Affine();
            by.Transform(new Affine(_m, _mi, true, true), ext);
            Transform(by);
        }

        /// <summary>The Shift method represents the method which holds information of a shifting transformation of an edge spline.</summary>
        /// <value>A 3D vector with the shifting relating to the respective axis.</value>
        public void Shift(Vector by)
        {
            Affine m = new Affine();
            m.Shift(by);
            Transform(m);
        }

        /// <summary>The Shift method represents the method which holds information of a shifting transformation of an edge spline.</summary>
        /// <remarks>Concatenation: transformation.Transform(by, ext) equals transformation.Transform(by.Shift(ext))</remarks>
        /// <value>A 3D vector with the shifting relating to the respective axis.</value>
        public void Shift(Vector by, Affine ext)
        {
            Affine m = new Affine();
            m.Shift(by, ext);
            Transform(m);
        }

        /// <summary>The Shift method represents the method which holds information of a shifting transformation of an edge spline.</summary>
        /// <value>A 3D vector with the position vector to which the shifting is related to.</value>
        public void ShiftTo(Vector to)
        {
            Affine m = new Affine();
            m.ShiftTo(to);
            Transform(m);
        }

        /// <summary>The Shift method represents the method which holds information of a shifting transformation of an edge spline.</summary>
        /// <remarks>Concatenation: transformation.Transform(by, ext) equals transformation.ShiftTo(by).Transform(ext)</remarks>
        /// <value>A 3D vector with the position vector to which the shifting is related to.</value>
        public void ShiftTo(Vector to, Affine ext)
        {
            Affine m = new Affine();
            m.ShiftTo(to, ext);
            Transform(m);
        }

        /// <summary>The Rotate method represents the method which holds information of a rotation transformation of an edge spline (by x-axis).</summary>
        /// <value>Angle in degrees.</value>
        public void RotateX(double angle)
        {
            Affine m = new Affine();
            m.RotateX(angle);
            Transform(m);
        }

        /// <summary>The Rotate method represents the method which holds information of a rotation transformation of an edge spline (by x-axis).</summary>
        /// <remarks>Concatenation: transformation.Transform(by, ext) equals transformation.RotateX(by).Transform(ext)</remarks>
        /// <value>Angle in degrees.</value>
        public void RotateX(double angle, Affine ext)
        {
            Affine m = new Affine();
            m.RotateX(angle, ext);
            Transform(m);
        }

        /// <summary>The Rotate method represents the method which holds information of a rotation transformation of an edge spline (by x-axis).</summary>
        /// <value>
        ///	<param name="angle"> Angle in degrees.</param>
        ///	<param name="pointAbout"> A 3D position vector which is the point from which the rotation occurs.</param>
        /// </value>
        public void RotateX(double angle, Vector pointAbout)
        {
            Affine m = new Affine();
            m.RotateX(angle, pointAbout);
            Transform(m);
        }

        /// <summary>The Rotate method represents the method which holds information of a rotation transformation of an edge spline (by y-axis).</summary>
        /// <value>Angle in degrees.</value>
        public void RotateY(double angle)
        {
            Affine m = new Affine();
            m.RotateY(angle);
            Transform(m);
        }

        /// <summary>The Rotate method represents the method which holds information of a rotation transformation of an edge spline (by y-axis).</summary>
        /// <remarks>Concatenation: transformation.Transform(by, ext) equals transformation.RotateY(by).Transform(ext)</remarks>
        /// <value>Angle in degrees.</value>
        public void RotateY(double angle, Affine ext)
        {
            Affine m = new Affine();
            m.RotateY(angle, ext);
            Transform(m);
        }

        /// <summary>The Rotate method represents the method which holds information of a rotation transformation of an edge spline (by y-axis).</summary>
        /// <value>
        ///	<param name="angle"> Angle in degrees.</param> 
        ///	<param name="pointAbout"> A 3D position vector which is the point from which the rotation occurs.</param>
        /// </value>
        public void RotateY(double angle, Vector pointAbout)
        {
            Affine m = new Affine();
            m.RotateY(angle, pointAbout);
            Transform(m);
        }

        /// <summary>The Rotate method represents the method which holds information of a rotation transformation of an edge spline (by z-axis).</summary>
        /// <value>Angle in degrees.</value>
        public void RotateZ(double angle)
        {
            Affine m = new Affine();
            m.RotateZ(angle);
            Transform(m);
        }

        /// <summary>The Rotate method represents the method which holds information of a rotation transformation of an edge spline (by z-axis).</summary>
        /// <remarks>Concatenation: transformation.Transform(by, ext) equals transformation.RotateZ(by).Transform(ext)</remarks>
        /// <value>Angle in degrees.</value>
        public void RotateZ(double angle, Affine ext)
        {
            Affine m = new Affine();
            m.RotateZ(angle, ext);
            Transform(m);
        }

        /// <summary>The Rotate method represents the method which holds information of a rotation transformation of an edge spline (by z-axis).</summary>
        /// <value>
        ///	<param name="angle"> Angle in degrees.</param>
        ///	<param name="pointAbout"> A 3D position vector which is the point from which the rotation occurs.</param> 
        /// </value>
        public void RotateZ(double angle, Vector pointAbout)
        {
            Affine m = new Affine();
            m.RotateZ(angle, pointAbout);
            Transform(m);
        }

        /// <summary>The Rotate method represents the method which holds information of a rotation transformation of an edge spline (by vector).</summary>
        /// <value>
        ///	<param name="angle"> Angle in degrees.</param>
        ///	<param name="vectorAbout"> A 3D position vector which is the vector about which the rotation occurs.</param> 
        /// </value>
        public void RotateVector(double angle, Vector vectorAbout)
        {
            Affine m = new Affine();
            m.RotateVector(angle, vectorAbout);
            Transform(m);
        }

        /// <summary>The Rotate method represents the method which holds information of a rotation transformation of an edge spline (by vector).</summary>
        /// <value>
        ///	<param name="angle"> Angle in degrees.</param>
        ///	<param name="vectorAbout"> A 3D position vector which is the vector about which the rotation occurs.</param> 
        /// </value>
        public void RotateVector(double angle, Vector vectorAbout, Affine ext)
        {
            Affine m = new Affine();
            m.RotateVector(angle, vectorAbout, ext);
            Transform(m);
        }

        /// <summary>The Rotate method represents the method which holds information of a rotation transformation of an edge spline (by vector).</summary>
        /// <value>
        ///	<param name="angle"> Angle in degrees.</param>
        ///	<param name="vectorAbout"> A 3D position vector which is the vector about which the rotation occurs.</param>
        ///	<param name="pointAbout"> A 3D position vector which is the point from which the rotation occurs.</param>
        /// </value>
        public void RotateVector(double angle, Vector vectorAbout, Vector pointAbout)
        {
            Affine m = new Affine();
            m.RotateVector(angle, vectorAbout, pointAbout);
            Transform(m);
        }

        /// <summary>The Scale method represents the method which holds information of a scaling transformation of an edge spline.</summary>
        /// <value>A single double value which applies to all axis.</value>
        public void Scale(double by)
        {
            Scale(new Vector(by, by, by));
        }

        /// <summary>The Scale method represents the method which holds information of a scaling transformation of an edge spline.</summary>
        /// <remarks>Concatenation: transformation.Transform(by, ext) equals transformation.Scale(by).Transform(ext)</remarks>
        /// <value>A single double value which applies to all axis.</value>
        public void Scale(double by, Affine ext)
        {
            Scale(new Vector(by, by, by), ext);
        }

        /// <summary>The Scale method represents the method which holds information of a scaling transformation of an edge spline.</summary>
        /// <value>A 3D vector with scaling values relating to the respective axis.</value>
        public void Scale(Vector by)
        {
            Affine m = new Affine();
            m.Scale(by);
            Transform(m);
        }

        /// <summary>The Scale method represents the method which holds information of a scaling transformation of an edge spline.</summary>
        /// <remarks>Concatenation: transformation.Transform(by, ext) equals transformation.Scale(by).Transform(ext)</remarks>
        /// <value>A 3D vector with scaling values relating to the respective axis.</value>
        public void Scale(Vector by, Affine ext)
        {
            Affine m = new Affine();
            m.Scale(by, ext);
            Transform(m);
        }

        /// <summary>The Skew method represents the method which holds information of a skew transformation of an edge spline.</summary>
        /// <value>A 3D vector with skewing values relating to the respective axis.</value>
        public void Skew(Vector by)
        {
            Affine m = new Affine();
            m.Skew(by);
            Transform(m);
        }

        /// <summary>The Skew method represents the method which holds information of a skew transformation of an edge spline.</summary>
        /// <remarks>Concatenation: transformation.Transform(by, ext) equals transformation.Skew(by).Transform(ext)</remarks>
        /// <value>A 3D vector with skewing values relating to the respective axis.</value>
        public void Skew(Vector by, Affine ext)
        {
            Affine m = new Affine();
            m.Skew(by, ext);
            Transform(m);
        }

        /// <summary>The SkewInverse method represents the method which holds information of a skew transformation of an edge spline.</summary>
        /// <value>A 3D vector with skewing values relating to the respective axis.</value>
        public void SkewInverse(Vector by)
        {
            Affine m = new Affine();
            m.SkewInverse(by);
            Transform(m);
        }

        public void SkewSpline(Vector sweep_dir, Vector sweep_dir_start)
        {
            Affine tmpAffine = new Affine();
            tmpAffine.SkewSpline(sweep_dir, sweep_dir_start);

            // Unlike Transform, this moves the points themselves and adds the inverse skew to the
            // stored transformation.
            for (int i = 0; i < ePoints.Count; ++i)
            {
                ePoints[i].ApplyTransformationInverse(tmpAffine);
            }
            transformation.TransformInverse(tmpAffine);
        }

        public void SkewInverseLine(Vector by)
        {
            Affine m = new Affine();
            m.SkewInverse(by);
            Transform(m);
        }

        /// <summary>
        /// {0} takes the point list and {4} takes the transformation text. Placeholders 1 to 3 are
        /// not used in this format.
        /// </summary>
        public static string GetASAPFormat()
        {
            return "EDGES\n" +
                   "  POINTS,\n" + "{0}" +
                   "{4}";
        }
        public string ASAPString(bool withTransformation = false)
        {
            if (withTransformation)
                return Format(GetASAPFormat(), EdgePoint.GetASAPFormat(), "    {0} {1} {2}", "\n" + Affine.GetASAPFormat(), Matrix.GetASAPFormat(), ",\n");
            else
                return Format(GetASAPFormat(), EdgePoint.GetASAPFormat(), "    {0} {1} {2}", "", "", ",\n");
        }


        public static string GetPythonFormat()
        {
            // Doubled braces are literal braces for string.Format.
            return "{{\"epoints\" : [{0}], \"isclosed\" : {1}, \"isflat\" : {2}, \"isaligned\" : {3}, \"transformation\" : {{{4}}}}}";
        }

        public static string GetPythonSeparator()
        {
            return ", ";
        }
        public string PythonString(string varname = "")
        {
            if (varname == null || varname == "")
                return Format(GetPythonFormat(), EdgePoint.GetPythonFormat(), Vector.GetPythonFormat(),
                              Affine.GetPythonFormat(), Matrix.GetPythonFormat(), GetPythonSeparator());
            else
                return Format(varname + " = " + GetPythonFormat(), EdgePoint.GetPythonFormat(), Vector.GetPythonFormat(),
                              Affine.GetPythonFormat(), Matrix.GetPythonFormat(), GetPythonSeparator());
        }

        public static string GetDefaultFormat()
        {
            return "EdgeSpline: [\n{0}\n]\n" +
                    "IsClosed: {1}, IsFlat: {2}, IsAligned: {3}\n" +
                    "Transformation: {4}";
        }
        public string Format()
        {
            return Format(GetDefaultFormat(), EdgePoint.GetDefaultFormat(), "{0}, {1}, {2}", Affine.GetDefaultFormat(), Matrix.GetDefaultFormat(), ",\n");
        }
        public string Format(string format, string epFormat, string vecFormat, string affineFormat, string matrixFormat, string separator)
        {
            var epsString = "";
            // Every point except the last is followed by the separator, so there is no trailing
            // separator. An empty spline gives an empty list.
            for (int i = 0; i < ePoints.Count - 1; i++)
                epsString += ePoints[i].Format(epFormat, vecFormat) + separator;
            if (ePoints.Count > 0)
                epsString += ePoints[ePoints.Count - 1].Format(epFormat, vecFormat);
            return string.Format(format, epsString, isClosed, isFlat, isAligned, transformation.Format(affineFormat, matrixFormat));
        }
        public override string ToString()
        {
            return Format(GetDefaultFormat(), EdgePoint.GetDefaultFormat(), "{0}, {1}, {2}", Affine.GetDefaultFormat(), Matrix.GetDefaultFormat(), ",\n");
        }
    }
}
