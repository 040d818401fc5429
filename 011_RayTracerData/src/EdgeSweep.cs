using System;
using System.Collections.Generic;
using System.Linq;
using RTOptics;
using RTMath;
namespace RayTracerData
{
    /// <summary>
    /// Defines an Edge-Surface. The surfaces are circles which are a swept collection of points (spatial edges, such as Bezier curves)
    /// they can be swept normal to the original surface, in a given direction or around the z-axis
    /// The intersection has to be calculated by determining the intersection with the swept structure (linear or rotational) and the Bezier curve
    /// IntersectWithTransformedRay() — calculates the intersection with the surface defined by the Bezier-curve, along the swept direction
    /// </summary>
    public class EdgeSweepDir : EdgeGeometry
    {
        /// <summary>The edge splines with which the edge element is filled. 
        /// edge map internally contains all edge splines. This directs to which spline is used for this geometry
        /// </summary>
        int edgeSplineId;

        /// <summary>A cube that describes the rough extend of the object in local coordinates. It is the locally precomputed bounding box.</summary>
        Box staticLocalBox;

        /// <summary>The number of the maximum hits calculated from the Bezier-Spline</summary>
        int maxHits;
        public override void GetDerivativesLocal(double u, double v, int noBezier, List<EdgeSpline> ess, ref Vector grad_t, ref Vector grad_phi)
        {
            if (noBezier < 0 || noBezier >= ess[edgeSplineId].NumberSegments)
                throw new ArgumentOutOfRangeException("Number of Bezier point noBezier has to be an integer in the interval [0," + (ess[edgeSplineId].NumberSegments - 1) + "]");

            if (u < 0.0 || u > 1.0)
                throw new ArgumentOutOfRangeException("Curve parameter u has to be in the interval [0,1]");

            EdgeSegment es = ess[edgeSplineId].GetSegment(noBezier);
            switch (es.Type)
            {
                case EdgeSegmentType.esLine:
                    LocalDerivativeLine(es.FirstPoint.X, es.FirstPoint.Y, es.LastPoint.X, es.LastPoint.Y, u, v, ref grad_t, ref grad_phi);
                    break;
                case EdgeSegmentType.esBezier2:
                    BezierSegment be = (BezierSegment)es;
                    LocalDerivativesBezier2(es.FirstPoint.X, es.FirstPoint.Y, be.WeightPoint.X, be.WeightPoint.Y, es.LastPoint.X, es.LastPoint.Y, be.Weight, u, v, ref grad_t, ref grad_phi);
                    break;
                case EdgeSegmentType.esUndef:
                default:
                    throw new Exception("No gradient of this segment type");

            }
        }



        public override DifVector GetNormalLocal(DifVector position, Difvar u, Difvar v, int noBezier, List<EdgeSpline> ess)
        {
            Point[] points = ess[edgeSplineId].Points2D;
            double[] weights = ess[edgeSplineId].Weights;

            if (noBezier < 0 || noBezier >= ess[edgeSplineId].NumberSegments)
                throw new ArgumentOutOfRangeException("Number of Bezier point noBezier has to be an integer in the interval [0," + (ess[edgeSplineId].NumberSegments - 1) + "]");
            if (u < 0.0 || u > 1.0)
                throw new ArgumentOutOfRangeException("Curve parameter u has to be in the interval [0,1]");

            // The clamp keeps u away from the segment ends, where joint tangents can differ. It is
            // applied only after the [0,1] check, so end values remain legal inputs.
            if (u > 0.9999999999) u = new Difvar(0.9999999999);
            else if (u < 1e-10) u = new Difvar(1e-10);

            Difvar dt = new Difvar();
            Difvar dz = new Difvar();

            EdgeSegment es = ess[edgeSplineId].GetSegment(noBezier);
            switch (es.Type)
            {
                case EdgeSegmentType.esLine:
                    LineBezier2.LineGradient(es.FirstPoint.X, es.LastPoint.X, es.FirstPoint.Y, es.LastPoint.Y, u, ref dt, ref dz);
                    break;
                case EdgeSegmentType.esBezier2:
                    BezierSegment bez = (BezierSegment)es;
                    LineBezier2.BezierCurve2Gradient(es.FirstPoint.X, bez.WeightPoint.X, es.LastPoint.X, es.FirstPoint.Y, bez.WeightPoint.Y, es.LastPoint.Y, bez.Weight, u, ref dt, ref dz);
                    break;
                case EdgeSegmentType.esUndef:
                default:
                    throw new Exception("No gradient of this segment type");
            }

            // The in-plane normal is the curve tangent (dt, dz) turned by 90° and normalised. The
            // z component is 0 because the surface does not change along the sweep direction. A
            // degenerate segment with a zero tangent divides by zero.
            Difvar mag_grad = Difvar.Sqrt(dt * dt + dz * dz);
            return new DifVector(dz / mag_grad, -dt / mag_grad, new Difvar());
        }
        
        public override int IntersectWithTransformedRay(DifRay transformedRay, List<EdgeSpline> ess, ref Difvar[] results, ref Difvar[] u, ref Difvar[] v, ref int[] noBezier)
        {
            // A ray parallel to the sweep axis (local z) runs along the surface and can never
            // cross the swept curve, so no hits are reported.
            if (Math.Abs(transformedRay.Direction.Vector.X) < 1e-10 && Math.Abs(transformedRay.Direction.Vector.Y) < 1e-10)
                return 0;

            Difvar dz, dt, rs;
            Difvar[] tresults = new Difvar[MaxHits];
            Difvar[] tu = new Difvar[MaxHits];
            Difvar[] tv = new Difvar[MaxHits];
            int[] tNoBezier = new int[MaxHits];

            for (int i = 0; i < MaxHits; ++i)
            {
                tresults[i] = new Difvar();
                tu[i] = new Difvar();
                tv[i] = new Difvar();
                tNoBezier[i] = new int();
            }

            int intersections = ess[edgeSplineId].RayIntersectionTransformed(transformedRay, ref tresults, ref tu, ref tv, ref tNoBezier);
            int intersectionsInside = 0;

            DifVector unitrayDir = new DifVector();
            unitrayDir = transformedRay.Direction.Unit;
            dt = unitrayDir.Z;
           
            for (int i = 0; i < intersections; ++i)
            {
                // unitrayDir is a unit vector, so rs is always 1. The horizontal scale factor
                // sqrt(1 - dz^2) therefore turns the spline's 2D distance into a 3D ray distance.
                // For example, a ray at 60° to z has dt = 0.5, and a planar distance of 1 becomes
                // 1/sqrt(0.75), about 1.155.
                rs = unitrayDir.Length;
                dz = tresults[i] / Difvar.Sqrt(rs - dt * dt);
                tv[i] = (transformedRay.Position + unitrayDir * dz).Z;

                // A hit is kept only if it lies ahead of the ray and its height lies within [0,
                // 1], with a 1e-10 tolerance. tv is the local z at the hit.
                if (dz > -1e-10 && tv[i] >= -1e-10 && tv[i] <= rs + 1e-10)
                {
                    results[intersectionsInside] = dz;
                    u[intersectionsInside] = tu[i];
                    v[intersectionsInside] = tv[i];
                    noBezier[intersectionsInside] = tNoBezier[i];
                    intersectionsInside++;
                }
            }
            return intersectionsInside;
        }


        /// <summary>Constructor of edge sweep geometry.
        /// The Bezier curve in the EdgeSpline object is swept normal to its plane with a given length.
        /// The EdgeSpline object must not be aligned with any object in the RayTracer core and is then aligned with the EdgeSurface.
        /// </summary>
        /// <param name="edgeSpline">The edge spline to be swept</param>
        /// <param name="length">The extened length (1 default)</param>
        /// <param name="absolute">if the length is less than 1 the sweep can be then relative (1) or absolute(0)</param>
        public EdgeSweepDir(EdgeSpline edgeSpline, Vector dir, double length = 1, bool absolute = true)
            : base(1)
        {
            //Check
            if (edgeSpline.IsAligned) throw new Exception("Edge is used by another object");

            //default alignment
            Affine alignment = edgeSpline.Align(Plane_Specs.xy, new Vector(0, 0, 0), new Vector(0, 0, 0), false);

            InitEdgeFill(edgeSpline, alignment, dir, length, absolute);
        }

        /// <summary>Constructor of edge filled geometry.
        /// The surface is defined by the Bezier curve which is positioned in an arbitrary way in space, swept along the given direction (default z-direction).
        /// </summary>
        public EdgeSweepDir(EdgeSpline edgeSpline, Affine af, Vector dir, double length = 1, bool absolute = true)
            : base(1)
        {
            InitEdgeFill(edgeSpline, af, dir, length, absolute);
        }

        /// <summary>Initializes the sweeped surface.
        /// The bounding box is calculated from the Bezier points and the affine transformation.
        /// </summary>
        private void InitEdgeFill(EdgeSpline edgeSpline, Affine af, Vector dir, double length = 1, bool absolute = true)
        {
            this.maxHits = edgeSpline.MaxHits;
            // The transformation has to be set before Sweep, because an absolute sweep direction
            // is converted through its inverse.
            this.transformation.Set(af);
            this.Sweep(edgeSpline, dir, length, absolute);

            //Bestimme das statische Rechteck als lokalen Bounding box , Bezier curve hat nur 2 Dimenstionen !
            double minX = 1e20;
            double minY = 1e20;
            double maxX = -1e20;
            double maxY = -1e20;
            double minZ = 1e20;
            double maxZ = -1e20;

            Vector[] vecs = edgeSpline.Points;
            for (int i = 0; i < vecs.Length; i++)
            {
                minX = Math.Min(minX, vecs[i].X);
                maxX = Math.Max(maxX, vecs[i].X);
                minY = Math.Min(minY, vecs[i].Y);
                maxY = Math.Max(maxY, vecs[i].Y);
                minZ = Math.Min(minZ, vecs[i].Z);
                // After the skew the sweep covers local z from 0 to 1, so the box gets one extra
                // unit above each point.
                maxZ = Math.Max(maxZ, vecs[i].Z + 1.0);
            }
            this.staticLocalBox = new Box(minX, maxX, minY, maxY, minZ, maxZ);
            this.localBox = this.GetLocalBox();
        }

        /// <summary>This method calculates the sweep length (or depth) of an Edge Surface.
        /// The length of the direction Vector must be 1 and the depth parameter is set. If the sweep is absolute (default) it can directly be calculated
        /// If the sweep is relative the length can't be directly calculated but can be transformed with a translation in advanced</summary>
        /// <param name="dir">This direction Vector must define the normal direction of the the BezierPlane. The absolute direction Vector can be significantly different</param>
        /// <param name="length">The exteded length in the transformed local coordinate system</param>
        /// <param name="absolute">For an absolute sweep the transformed local value will be calculated, 
        /// for a relative sweep the local sweep length will be transformed, and the sweep length will be applied to the global coordinate vector</param>
        public void Sweep(EdgeSpline edgeSpline, Vector dir, double length, bool absolute)
        {

            Vector sweepVector = new Vector(dir);
            Vector translation = new Vector();

            if (absolute == true)
            {
                // An absolute direction is given in global coordinates and is mapped into the
                // local frame, so the skew happens in the spline's own coordinates.
                sweepVector = transformation.ApplyTransformationInverse(dir, false);
            }

            // A length of zero, or one that rounds to zero, leaves the direction vector at its own
            // length rather than collapsing the sweep.
            if (Math.Abs(length) > 1e-14) sweepVector.Length = length;

            //Need to skew to sweep
            //If not in z-direction shift relative to local center
            if ((sweepVector - Vector.Ez).Length >= 1e-14)
            {
                translation = edgeSpline.Points[0];
                this.transformation.Skew(sweepVector, translation);
                edgeSpline.SkewSpline(sweepVector, translation);
            }
        }

        /// <summary>The sweep vector of an edge filled geometry with respect to the global coordinate system</summary>
        public Vector SweepVector
        {
            get
            {
                return transformation.ApplyTransformation(Vector.Ez, false);
            }
        }

        /// <summary>The id of the edgeSpline object: edgeSplineId directs to the edge spline with which the edge element is filled.
        /// The edge map internally contains all edge splines. edgeSplineId selects the edge spline to be used for this geometry</summary>
        public int EdgeSplineId { get { return this.edgeSplineId; } }

        /// <summary>The maximum number of intersections for this element. This is defined by the number of laxer points times maximum power of bezier curve + 1 (for backside)</summary>
        public override int MaxHits
        {
            get { return this.maxHits; }
        }
        /// <summary>The static local bounding box for this geometry</summary>
        /// <returns>The bounding box</returns>
        public override Box GetLocalExtents()
        {
            return staticLocalBox;
        }

        /// <summary>Calulates the normal at the point of intersection for a given Bezier number noBezier and the parameter (u,v) where u describes the parameter on the plane of the EdgeSpline
        /// and v is the length of the swept direction. Where the Bezier plane is flat (z=0) the normal direction along v is then always perpendicular
        /// The normal for the local coordinate systems is then: n = (dz/du, -dz/dv, dx/dt*dz/dv-dz/dt*Dx/dv)
        /// In the local coordinate system the Bezier x axis and the sweep direction are perpendicular, so that the denominator (dx/du) equals zero</summary>
        /// <param name="position">The position in which thenormal should be calculated</param>
        /// <param name="u">The curve parameter</param>
        /// <param name="v">The z-position parameter 0<v>1</param>
        /// <param name="noBezier">Denotes which Bezier curve section is intersected</param>
        /// <param name="ess">The list of edge splines (it is held by the optical component</param>
        /// <returns></returns>
        public override Vector GetNormalLocal(Vector position, double u, double v, int noBezier, List<EdgeSpline> ess)
        {
            Point[] points = ess[edgeSplineId].Points2D;
            double[] weights = ess[edgeSplineId].Weights;

            if (noBezier < 0 || noBezier >= ess[edgeSplineId].NumberSegments)
                throw new ArgumentOutOfRangeException("Number of Bezier point noBezier has to be an integer in the interval [0," + (ess[edgeSplineId].NumberSegments - 1) + "]");

            if (u < 0.0 || u > 1.0)
                throw new ArgumentOutOfRangeException("Curve parameter u has to be in the interval [0,1]");

            // u is clamped to [1e-10, 1-1e-10] so the tangent is never evaluated exactly at a
            // segment joint.
            if (u > 0.9999999999)
                u = 0.9999999999;
            else if (u < 1e-10) u = 1e-10;

            double dt = 0;
            double dz = 0;

            EdgeSegment es = ess[edgeSplineId].GetSegment(noBezier);
            switch (es.Type)
            {
                case EdgeSegmentType.esLine:
                    LineBezier2.LineGradient(es.FirstPoint.X, es.LastPoint.X, es.FirstPoint.Y, es.LastPoint.Y, u, ref dt, ref dz);
                    break;
                case EdgeSegmentType.esBezier2:
                    BezierSegment bez = (BezierSegment)es;
                    LineBezier2.BezierCurve2Gradient(es.FirstPoint.X, bez.WeightPoint.X, es.LastPoint.X, es.FirstPoint.Y, bez.WeightPoint.Y, es.LastPoint.Y, bez.Weight, u, ref dt, ref dz);
                    break;
                case EdgeSegmentType.esUndef:
                default:
                    throw new Exception("No gradient of this segment type");
            }

            // Rotating the 2D tangent by 90° gives the in-plane unit normal. The sweep direction
            // adds no z component here.
            double mag_grad = Math.Sqrt(dt * dt + dz * dz);
            return new Vector(dz / mag_grad, -dt / mag_grad, 0);
        }

        /// <summary>Calculates the intersection of the EdgeSpline: Interesting for the transformed ray are only points, where 0<z<1 and ddx/dt=0.
        /// A ray parallel to the z-axis yields no intersection.</summary>
        /// <param name="transformedRay">A ray already transformed into local coordinates</param>
        /// <param name="ess">The list of edge splines (it is held by the optical component</param>
        /// <param name="results">The call by ref result list. The intersection points are wriitten here.</param>
        /// <param name="u">The intersection in surface coordinates</param>
        /// <param name="v">The intersection in third dimension</param>
        /// <param name="noBezier">Denotes which Bezier curve section is intersected</param>
        /// <returns>Returns the number of intersections</returns>
        public override int IntersectWithTransformedRay(Ray transformedRay, List<EdgeSpline> ess, ref double[] results, ref double[] u, ref double[] v, ref int[] noBezier)
        {
            // A ray parallel to local z, the sweep axis, cannot cross the swept wall.
            if (Math.Abs(transformedRay.Direction.X) < 1e-10 && Math.Abs(transformedRay.Direction.Y) < 1e-10)
                return 0;

            double[] tresults = new double[MaxHits];
            double[] tu = new double[MaxHits];
            double[] tv = new double[MaxHits];
            int[] tNoBezier = new int[MaxHits];
            double[] tinterfaceFraction = new double[MaxHits];

            for (int i = 0; i < MaxHits; ++i)
            {
                tresults[i] = 0;
                tu[i] = 0;
                tv[i] = 0;
                tNoBezier[i] = 0;
            }

            int intersections = ess[edgeSplineId].RayIntersectionTransformed(transformedRay, ref tresults, ref tu, ref tv, ref tNoBezier, ref tinterfaceFraction);
            int intersectionsInside = 0;

            Vector unitrayDir = transformedRay.Direction.Unit;

            for (int i = 0; i < intersections; ++i)
            {
                // The spline reports, for each hit, the local height where the wall starts. The
                // accepted band runs from that height to one unit above it, with a 1e-10
                // tolerance.
                double t_camber = tinterfaceFraction[i];
                double t_cyl = t_camber + 1 ;
                //if results are inside interval in z direction. t>0 is already prooved in EdgeSpline-Intersection method!
                if (tresults[i] > -0.0000000001 && tv[i] >= t_camber-1e-10 && tv[i] <= t_cyl + 1e-10)
               
                {
                    results[intersectionsInside] = tresults[i];
                    u[intersectionsInside] = tu[i];
                    v[intersectionsInside] = tv[i];
                    noBezier[intersectionsInside] = tNoBezier[i];
                    intersectionsInside++;
                }
                 
            }
            return intersectionsInside;
        }

        /// <summary>Acc. to Eq. (8) in 2014_10_07_Derivation of edge filled RT-Elements
        /// Derivatives of a line-defined curve parameter in local coordinates
        /// </summary>
        /// <param name="u0">x-value of the beginning of the line</param>
        /// <param name="v0">y-value of the beginning of the line</param>
        /// <param name="u1">x-value of the end of the line</param>
        /// <param name="v1">y-value of the end of the line</param>
        /// <param name="t">Parameter along the line.</param>
        /// <param name="phi">The sweep angle, zero for edge filled and XZTorus</param>
        /// <param name="grad_t">Returns the gradient in dt-direction</param>
        /// <param name="grad_phi">Return the gradient in dphi-direction</param>
        public static void LocalDerivativeLine(double u0, double v0, double u1, double v1, double t, double phi, ref Vector grad_t, ref Vector grad_phi)
        {
            double dt = 0.0;
            double dz = 0.0;

            LineBezier2.LineGradient(u0, u1, v0, v1, t, ref dt, ref dz);

            grad_t.X = dt;
            grad_t.Y = dz;
            grad_t.Z = 0.0;

            // The straight sweep along z makes the derivative along the sweep direction the
            // constant unit z, whatever phi is.
            grad_phi.X = 0.0;
            grad_phi.Y = 0.0;
            grad_phi.Z = 1.0;
        }

        /// <summary>Acc. to Eq. (9) in 2014_10_07_Derivation of edge filled RT-Elements
        /// Derivatives of a Bezier2-defined curve parameter in local coordinates
        /// </summary>
        /// <param name="u0">x-position of first point of the Bezier2 parabola</param>
        /// <param name="v0">z-position of first point of the Bezier2 parabola</param>
        /// <param name="u1">x-position of the weight point of the Bezier2 parabola</param>
        /// <param name="v1">z-position of the weight point of the Bezier2 parabola</param>
        /// <param name="u2">x-position of last point of the Bezier2 parabola</param>
        /// <param name="v2">z-position of last point of the Bezier2 parabola</param>
        /// <param name="w">Weight of the weight point of the Bezier2 parabola</param>
        /// <param name="t">Parameter on the Bezier parabola (between 0.0 and 1.0)</param>
        /// <param name="phi">The sweep angle, zero for edge filled and XZTorus</param>
        /// <param name="grad_t">Returns the gradient in dt-direction</param>
        /// <param name="grad_phi">Return the gradient in dphi-direction</param>
        public static void LocalDerivativesBezier2(double u0, double v0, double u1, double v1, double u2, double v2, double w, double t, double phi, ref Vector grad_t, ref Vector grad_phi)
        {
            double dt = 0.0;
            double dz = 0.0;

            LineBezier2.BezierCurve2Gradient(u0, u1, u2, v0, v1, v2, w, t, ref dt, ref dz);

            grad_t.X = dt;
            grad_t.Y = dz;
            grad_t.Z = 0.0;

            // As with a line, the sweep derivative is the unit z axis, independent of the curve.
            grad_phi.X = 0.0;
            grad_phi.Y = 0.0;
            grad_phi.Z = 1.0;
        }

        public override string ASAPString()
        {
            return "SWEEP DIR 1 0 0 1\n" + this.ASAPTransformation();
        }
    }

    public class EdgeSweepPoint : EdgeGeometry
    {
        /// <summary>The edge splines with which the edge element is filled. 
        /// edge map internally contains all edge splines. This directs to which spline is used for this geometry
        /// </summary>
        int edgeSplineId;

        /// <summary>A cube that describes the rough extend of the object in local coordinates. It is the locally precomputed bounding box.</summary>
        Box staticLocalBox;

        /// <summary>The length of the sweep (or depth) of the element in the local coordinate system. z-expansion in the untransformed object coordinate system</summary>
        double zFraction;

        /// <summary>The number of the maximum hits calculated from the Bezier-Spline</summary>
        int maxHits;

        public override void GetDerivativesLocal(double u, double v, int noBezier, List<EdgeSpline> ess, ref Vector du, ref Vector dv)
        {
            throw new NotImplementedException("EdgeSweepPoint for Differential Raytracing not yet implemented");
        }
        public override DifVector GetNormalLocal(DifVector position, Difvar u, Difvar v, int noBezier, List<EdgeSpline> ess)
        {
            throw new NotImplementedException("EdgeSweepPoint for Differential Raytracing not yet implemented");
        }
        public override int IntersectWithTransformedRay(DifRay transformedRay, List<EdgeSpline> ess, ref Difvar[] results, ref Difvar[] u, ref Difvar[] v, ref int[] noBezier)
        {
            throw new NotImplementedException("EdgeSweepPoint for Differential Raytracing not yet implemented");
        }

        /// <summary>Constructor of edge sweep geometry.
        /// The Bezier curve in the EdgeSpline object is swept normal to its plane with a given length.
        /// The EdgeSpline object must not be aligned with any object in the RayTracer core and is then aligned with the EdgeSurface.
        /// </summary>
        /// <param name="edgeSpline">The edge spline to be swept</param>
        /// <param name="length">The extened length (1 default)</param>
        /// <param name="absolute">if the length is less than 1 the sweep can be then relative (1) or absolute(0)</param>
        public EdgeSweepPoint(EdgeSpline edgeSpline, Vector point, double fraction = 1, bool absolute = true)
            : base(1)
        {
            //Check
            if (edgeSpline.IsAligned) throw new Exception("Edge is used by another object");

            //default alignment
            Vector trans = new Vector();
            Affine alignment = edgeSpline.Align(Plane_Specs.xy, trans, trans, false);

            InitEdgeFill(edgeSpline, alignment, point, fraction, absolute);
        }

        /// <summary>Constructor of edge filled geometry.
        /// The surface is defined by the Bezier curve which is positioned in an arbitrary way in space, swept towards the given point.
        /// The point has to be above the EdgeSpline.
        /// </summary>
        public EdgeSweepPoint(EdgeSpline edgeSpline, Affine af, Vector point, double fraction = 1, bool absolute = true)
            : base(1)
        {
            InitEdgeFill(edgeSpline, af, point, fraction, absolute);
        }

        /// <summary>Initializes the sweeped surface.
        /// The bounding box is calculated from the Bezier points and the affine transformation.
        /// </summary>
        private void InitEdgeFill(EdgeSpline edgeSpline, Affine af, Vector point, double fraction = 1, bool absolute = true)
        {
            this.maxHits = edgeSpline.MaxHits;
            this.transformation.Set(af);
            this.Sweep(point, fraction, absolute);

            //Bestimme das statische Rechteck als lokalen Bounding box , Bezier curve hat nur 2 Dimenstionen !
            double minX = 1e20;
            double minY = 1e20;
            double minZ = 1e20;
            double maxX = -1e20;
            double maxY = -1e20;
            double maxZ = -1e20;

            Vector[] vecs = edgeSpline.Points;
            for (int i = 0; i < vecs.Length; i++)
            {
                minX = Math.Min(minX, vecs[i].X);
                maxX = Math.Max(maxX, vecs[i].X);
                minY = Math.Min(minY, vecs[i].Y);
                maxY = Math.Max(maxY, vecs[i].Y);
                // A negative zFraction sweeps below the Bezier plane, so the box extends downward
                // instead of upward.
                minZ = (zFraction >= 0.0) ? Math.Min(minZ, vecs[i].Z) : Math.Min(minZ, vecs[i].Z + zFraction);
                maxZ = (zFraction >= 0.0) ? Math.Max(maxZ, vecs[i].Z + zFraction) : Math.Max(maxZ, vecs[i].Z);
            }
            this.staticLocalBox = new Box(minX, maxX, minY, maxY, minZ, maxZ);
            this.localBox = this.GetLocalBox();
        }

        /// <summary>This method calculates the point in local coordinate system which has to be transformed into 0.
        /// The transformation shifts the center to the middle of the Bezier curve and rotates the sweep vector to line up along the z-axis.
        /// To sweep towards a point it is plane vertically scaled be 1/Pz, so that the Bezier plane lies in the z=1 plane in local coodinates.
        /// The sweeping length now can be directly calculated</summary>
        public void Sweep(Vector point, double fraction, bool absolute)
        {
            Vector localPoint = new Vector(point);
            zFraction = fraction;

            // An absolute sweep point is given in global coordinates and is brought into the
            // current local frame first. A relative point is used as given.
            if (transformation.Transformed && absolute) localPoint = transformation.ApplyTransformationInverse(point, true);

            // The apex must lie off the Bezier plane. With z equal to 0 the scaling below would
            // divide by zero.
            if (Math.Abs(localPoint.Z) < 1e-10) throw new Exception("sweep point lies in Bezier plane");

            // Scaling by 1/z puts the apex at height 1. For example, an apex at local z=2 becomes
            // z=1, and any later height is measured in units of that distance.
            if (Math.Abs(localPoint.Z - 1.0) >= 1e-14)
            {
                transformation.ScaleInverse(1.0 / localPoint.Z);
                localPoint = transformation.ApplyTransformationInverse(localPoint, true);
            }

            // Shifting by the apex's x and y moves the apex onto the local z axis, at (0, 0, 1).
            // The intersection code assumes exactly this position.
            Vector trans = new Vector(-localPoint.X, -localPoint.Y, 0);
            transformation.ShiftInverse(trans);
        }


        /// <summary>Returns the maximum number of hits</summary>
        public override int MaxHits
        {
            get { return this.maxHits; }
        }

        /// <summary>The static local bounding box for this geometry</summary>
        /// <returns>The bounding box</returns>
        public override Box GetLocalExtents()
        {
            return staticLocalBox;
        }
        #region public override Vector GetNormalLocal(Vector position, double u, double v, int noBezier, List<EdgeSpline> ess)
        /// <summary>Calulates the normal at the point of intersection for a given Bezier number noBezier and the parameter (u,v) where u describes the parameter 
        /// on the plane of the EdgeSpline and v is the length of the swept direction. Where the Bezier plane is flat (z=0) the normal direction along v is then always perpendicular.
        /// For sweeped distance 0 to fraction: dphi = fraction*v ; du = (ur-u0) + fraction*v*(u1-ur) with ur=sqrt(u*u + v*v)
        /// The normal for the local coordinate systems is then: n = (dz/du*(ur/1+fr*ur), -dz/du*(fr*u/1+fr*ur), dx/du*dz/du*u/ur*fr/(1+fr*ur)+dz/du)
        /// </summary>
        /// <param name="position">The position in which thenormal should be calculated</param>
        /// <param name="u">The curve parameter</param>
        /// <param name="v">The z-position parameter 0<v>1</param>
        /// <param name="noBezier">Denotes which Bezier curve section is intersected</param>
        /// <param name="ess">The list of edge splines (it is held by the optical component</param>
        public override Vector GetNormalLocal(Vector position, double u, double v, int noBezier, List<EdgeSpline> ess)
        {
            if (noBezier < 0 || noBezier >= ess[edgeSplineId].Points2D.Length)
                throw new Exception("Number of Bezier point noBezier has to be an integer in the interval [0," + (ess[edgeSplineId].Points2D.Length - 1) + "]");

            if (u < 0.0 || u > 1.0 || v < 0.0 || v > 1.0)
                throw new Exception("Curve parameter u and v have to be in the interval [0,1]");

            // When v is at or next to 1 the point lies at the apex, where the swept surface meets
            // the z=1 plane. The tangent there is undefined, so the plane normal +z is returned.
            if (v > 0.9999999999) return new Vector(0, 0, 1.0);

            // u is pulled into [1e-10, 1-1e-10] so the curve gradient is never taken exactly at a
            // segment joint, where the tangent can jump. This happens after the range check, so
            // exact 0 and 1 are still accepted.
            if (u > 0.9999999999) u = 0.9999999999;
            else if (u < 1e-10) u = 1e-10;

            double xr = 0;
            double yr = 0;

            #region Getx-y"
            // noBezier is range-checked above against the number of spline points; the
            // Points2D/Weights arrays read here are indexed from it.
            Point[] points = ess[edgeSplineId].Points2D;
            double[] weights = ess[edgeSplineId].Weights;

            // The weight entry chooses the segment kind: 1 means a straight line to the next point
            // and 2 means a rational quadratic Bezier through the next two points. The last
            // segment wraps back to points[0], so the outline is treated as closed.
            if (weights[noBezier] == 1)
            {
                if (noBezier < points.Length - 1)
                    RTMath.LineBezier2.Line(points[noBezier].X, points[noBezier + 1].X, points[noBezier].Y, points[noBezier + 1].Y, u, ref xr, ref yr);
                else if (noBezier == points.Length - 1)
                    RTMath.LineBezier2.Line(points[noBezier].X, points[0].X, points[noBezier].Y, points[0].Y, u, ref xr, ref yr);
                else
                    throw new Exception("Bezier number is not valid");
            }
            else if (weights[noBezier] == 2)
            {
                if (noBezier < points.Length - 2)
                    RTMath.LineBezier2.BezierCurve2(points[noBezier].X, points[noBezier + 1].X, points[noBezier + 2].X, points[noBezier].Y, points[noBezier + 1].Y, points[noBezier + 2].Y, weights[noBezier + 1], u, ref xr, ref yr);
                else if (noBezier == points.Length - 2)
                    RTMath.LineBezier2.BezierCurve2(points[noBezier].X, points[noBezier + 1].X, points[0].X, points[noBezier].Y, points[noBezier + 1].Y, points[0].Y, weights[noBezier + 1], u, ref xr, ref yr);
                else
                    throw new Exception("Bezier number is not valid");
            }
            else
            {
                throw new Exception("Bezier weight is not valid");
            }

            double xs = 0;
            double ys = 0;

            if (weights[noBezier] == 1)
            {
                if (noBezier < points.Length - 1)
                    RTMath.LineBezier2.LineGradient(points[noBezier].X, points[noBezier + 1].X, points[noBezier].Y, points[noBezier + 1].Y, u, ref xs, ref ys);
                else if (noBezier == points.Length - 1)
                    RTMath.LineBezier2.LineGradient(points[noBezier].X, points[0].X, points[noBezier].Y, points[0].Y, u, ref xs, ref ys);
                else
                    throw new Exception("Bezier number is not valid");
            }
            else if (weights[noBezier] == 2)
            {
                if (noBezier < points.Length - 2)
                    RTMath.LineBezier2.BezierCurve2Gradient(points[noBezier].X, points[noBezier + 1].X, points[noBezier + 2].X, points[noBezier].Y, points[noBezier + 1].Y, points[noBezier + 2].Y, weights[noBezier + 1], u, ref xs, ref ys);
                else if (noBezier == points.Length - 2)
                    RTMath.LineBezier2.BezierCurve2Gradient(points[noBezier].X, points[noBezier + 1].X, points[0].X, points[noBezier].Y, points[noBezier + 1].Y, points[0].Y, weights[noBezier + 1], u, ref xs, ref ys);
                else
                    throw new Exception("Bezier number is not valid");
            }
            else
            {
                throw new Exception("Bezier weight is not valid");
            }

            #endregion

            // This is the component along the sweep axis. The sweep runs toward the apex, so the
            // surface tilts in z by the cross product of the curve tangent (xs, ys) and the
            // position (xr, yr). For example, tangent (0,1) at point (1,0) gives dh_dv = 1*1 - 0*0
            // = 1.
            double dh_dv = ys * xr - xs * yr; //Gleichung 11d
            // The vector is normalised by its full 3D length, so the returned normal has unit
            // length whenever the tangent is non-zero. A zero tangent makes every component divide
            // by zero.
            double mag_d = Math.Sqrt(xs * xs + ys * ys + dh_dv * dh_dv);

            return new Vector(ys / mag_d, -xs / mag_d, dh_dv / mag_d);

        }
        #endregion
        #region public override int IntersectWithTransformedRay(Ray transformedRayArg, List<EdgeSpline> ess, ref double[] results, ref double[] u, ref double[] v, ref int[] noBezier)

        /// <summary>Calculates the intersection of the EdgeFilled-Surface.
        /// If the ray is parallel to z-axis the intersection of the Bezier curve (noBezier) can be calculated directly. 
        /// Else the equations for the infinite plane has to be solved. 
        /// Interesting for the transformed ray are only points, where 0<=z<=zFraction</summary>
        /// <param name="transformedRay">A ray already transformed into local coordinates</param>
        /// <param name="ess">The list of edge splines (it is held by the optical component</param>
        /// <param name="results">The call by ref result list. The intersection points are wriitten here.</param>
        /// <param name="u">The intersection in surface coordinates</param>
        /// <param name="v">The intersection in third dimension</param>
        /// <param name="noBezier">Denotes which Bezier curve section is intersected</param>
        /// <returns>Returns the number of intersections</returns>
        public override int IntersectWithTransformedRay(Ray transformedRay, List<EdgeSpline> ess, ref double[] results, ref double[] u, ref double[] v, ref int[] noBezier)
        {
            double xs = transformedRay.Position.X;
            double ys = transformedRay.Position.Y;
            double zs = transformedRay.Position.Z;

            double qx = transformedRay.Direction.X;
            double qy = transformedRay.Direction.Y;
            double qz = transformedRay.Direction.Z;

            double[] tresults = new double[MaxHits];
            double[] tu = new double[MaxHits];
            double[] tv = new double[MaxHits];
            int[] tNoBezier = new int[MaxHits];

            for (int i = 0; i < MaxHits; ++i)
            {
                tresults[i] = 0;
                tu[i] = 0;
                tv[i] = 0;
                tNoBezier[i] = 0;
            }


            double xobar, yobar;
            double n1, n2;
            double point_s, point_q;
            double tz;

            Point pt_obar;
            Point pt_gradobar;

            // If the ray runs along the local z axis and starts on it, it can only pass through
            // the apex. A hit is reported only when the sweep reaches the apex (zFraction is 1)
            // and the ray parameter is positive. The parameter counts from the ray start to z=1,
            // so (1-zs)/qz is exact only when |qz| is 1.
            if (Math.Abs(qz) > 0.9999999999 && Math.Abs(xs) < 1e-10 && Math.Abs(ys) < 1e-10)
            {
                tz = (1.0 - zs) / qz;
                if (tz > 1e-10 && Math.Abs(zFraction - 1) < 1e-10)
                {
                    results[0] = tz;
                    u[0] = 0;
                    v[0] = 1;
                    return 1;
                }
                else
                    return 0;
            }

            // If the ray is parallel to the Bezier plane it is projected from the apex plane z=1.
            // A ray lying inside z=1 can only touch the apex.
            if (Math.Abs(qz) < 1e-10)
            {
                if (Math.Abs(1.0 - zs) < 1e-10)  //transformed ray lies in z=1 plane
                {
                    // The cross term ys*qx - xs*qy is zero when the ray line passes through the
                    // local z axis. tz is then the parameter at which x (or y, when qx is zero)
                    // reaches 0, that is, the apex.
                    if (Math.Abs(ys * qx - xs * qy) < 1e-10 && Math.Abs(zFraction - 1) < 1e-10)//transformed ray lies on local z axis
                    {
                        if (Math.Abs(qx) < 1e-10)
                            tz = -ys / qy;
                        else
                            tz = -xs / qx;

                        if (tz > 1e-10)
                        {
                            results[0] = tz;
                            u[0] = 0;
                            v[0] = 1;
                            return 1;
                        }
                        return 0;
                    }
                    return 0;
                }
                else
                {
                    point_q = qx / (1.0 - zs);
                    point_s = qy / (1.0 - zs);

                    n1 = xs / (1.0 - zs);
                    n2 = ys / (1.0 - zs);
                }
            }
            else
            {
                // point_q and point_s are the x and y parts of the ray direction as seen from the
                // apex: they are (1-z)*q + s*qz. If both are zero the ray line passes through the
                // apex itself.
                point_q = (1.0 - zs) * qx + xs * qz;
                point_s = (1.0 - zs) * qy + ys * qz;

                if (Math.Abs(point_s) < 1e-10 && Math.Abs(point_q) < 1e-10)
                {
                    // A ray that starts at z=1 and points at the apex does not count as hitting
                    // the surface.
                    if (Math.Abs(1.0 - zs) < 1e-10) return 0;
                    if (Math.Abs(ys * qx - xs * qy) < 1e-10 && Math.Abs(zFraction - 1) < 1e-10)//transformed ray lies on local z axis
                    {
                        if (Math.Abs(qx) < 1e-10)
                            tz = -ys / qy;
                        else
                            tz = -xs / qx;

                        if (tz > 1e-10)
                        {
                            results[0] = tz;
                            u[0] = 0;
                            v[0] = 1;
                            return 1;
                        }
                        return 0;
                    }
                    return 0;
                }

                // n1 and n2 describe the projected line in the base plane. When one component of
                // the projected direction is zero, the matching coordinate comes straight from the
                // start point. This avoids dividing by a value near zero.
                if (Math.Abs(point_s) < 1e-10)
                {
                    n1 = xs;
                    n2 = (ys * qx - xs * qy) / point_q;
                }
                else if (Math.Abs(point_q) < 1e-10)
                {
                    n1 = (xs * qy - ys * qx) / point_s;
                    n2 = ys;
                }
                else
                {
                    n1 = xs * qy / point_s;
                    n2 = ys * qx / point_q;
                }
            }

            // pt_obar and pt_gradobar are built here but are not passed to the spline intersection
            // below. The spline intersects with the transformed ray itself.
            pt_obar = new Point(n1, n2);
            pt_gradobar = new Point(point_q, point_s);

            Point[] points = ess[edgeSplineId].Points2D;
            double[] weights = ess[edgeSplineId].Weights;

            double[] tinterfaceFraction = new double[MaxHits];

            int intersections = ess[edgeSplineId].RayIntersectionTransformed(transformedRay, ref tresults, ref tu, ref tv, ref tNoBezier, ref tinterfaceFraction);

            for (int i = 0; i < intersections; i++)
            {
                xobar = 0;
                yobar = 0;
                if (weights[tNoBezier[i]] == 1)
                {
                    if (tNoBezier[i] < points.Length - 1)
                        RTMath.LineBezier2.Line(points[tNoBezier[i]].X, points[tNoBezier[i] + 1].X, points[tNoBezier[i]].Y, points[tNoBezier[i] + 1].Y, tu[i], ref xobar, ref yobar);
                    else if (tNoBezier[i] == points.Length - 1)
                        RTMath.LineBezier2.Line(points[tNoBezier[i]].X, points[0].X, points[tNoBezier[i]].Y, points[0].Y, tu[i], ref xobar, ref yobar);
                    else
                        throw new Exception("Bezier number is not valid");
                }
                else if (weights[tNoBezier[i]] == 2)
                {
                    if (tNoBezier[i] < points.Length - 2)
                        RTMath.LineBezier2.BezierCurve2(points[tNoBezier[i]].X, points[tNoBezier[i] + 1].X, points[tNoBezier[i] + 2].X, points[tNoBezier[i]].Y, points[tNoBezier[i] + 1].Y, points[tNoBezier[i] + 2].Y, weights[tNoBezier[i] + 1], tu[i], ref xobar, ref yobar);
                    else if (tNoBezier[i] == points.Length - 2)
                        RTMath.LineBezier2.BezierCurve2(points[tNoBezier[i]].X, points[tNoBezier[i] + 1].X, points[0].X, points[tNoBezier[i]].Y, points[tNoBezier[i] + 1].Y, points[0].Y, weights[tNoBezier[i] + 1], tu[i], ref xobar, ref yobar);
                    else
                        throw new Exception("Bezier number is not valid");
                }
                else
                {
                    throw new Exception("Bezier weight is not valid");
                }

                double currentT;
                // When the ray runs nearly along z, the hit height comes from the ratio of the
                // start position to the curve point, because the surface is a cone with its apex
                // at z=1. Otherwise the ray parameter is solved from the y equation, falling back
                // to x and then to the x/y cross form whichever denominator is not near zero.
                if (Math.Abs(qz) > 0.9999999999)
                {
                    if (Math.Abs(xobar) > 1e-10)
                        tz = 1.0 - xs / xobar;
                    else
                        tz = 1.0 - ys / yobar;

                    currentT = (tz - zs) / qz;
                }
                else
                {
                    if (Math.Abs(qy + yobar * qz) > 1e-10)
                        currentT = (yobar - yobar * zs - ys) / (qy + yobar * qz);
                    else if (Math.Abs((qx + xobar * qz)) > 1e-10)
                        currentT = (xobar - xobar * zs - xs) / (qx + xobar * qz);
                    else
                        currentT = (xobar * ys - yobar * xs) / (yobar * qx - xobar * qy);
                }
                
                bool added = false;
                double currentU = tu[i];
                int currentBez = tNoBezier[i];

                // Insertion sort by ray parameter. Entries 0..i-1 are already in order, and each
                // new hit is placed before the first larger entry. tv is not moved with the
                // others, but it is not read again afterwards.
                for (int j = 0; j < i; j++)
                {
                    if (currentT < tresults[j] && !added)
                    {
                        for (int k = i; k > j; k--)
                        {
                            tresults[k] = tresults[k - 1];
                            tu[k] = tu[k - 1];
                            tNoBezier[k] = tNoBezier[k - 1];
                        }
                        tresults[j] = currentT;
                        tu[j] = currentU;
                        tNoBezier[j] = currentBez;
                        added = true;
                        break;
                    }
                }
                if (!added)
                {
                    tresults[i] = currentT;
                    tu[i] = currentU;
                    tNoBezier[i] = currentBez;
                    added = true;
                }
           }

             

            int intersectionsInside = 0;
            for (int i = 0; i < intersections; i++)
            {
                tz = zs + tresults[i] * qz;
                // Only hits ahead of the ray whose height lies between 0 and zFraction are kept,
                // and v receives that height. The order from the sort is preserved, so results
                // come out nearest first.
                if (tresults[i] > 1e-10 && tz >= 0.0 && tz <= zFraction)
                {                    
                    results[intersectionsInside] = tresults[i];
                    u[intersectionsInside] = tu[i];
                    v[intersectionsInside] = tz;
                    noBezier[intersectionsInside] = tNoBezier[i];
                    intersectionsInside++;
                }
            }
            return intersectionsInside;
        }
        #endregion



    }

    #region Differential Ray Tracing

    /// <summary>
    /// Static Methods for the Intersection of Figures with a difray-object
    /// </summary>
    public static class SurfaceIntersectionDif
    {            //Intersection with plane
        public static int PlaneIntersection(DifVector position, DifVector direction, double zpos, ref Difvar[] results)
        {
            Difvar dx = direction.Z;
            Difvar zx = position.Z - zpos;

            // A ray parallel to the plane, with z direction near zero, gives no hit, and neither
            // does an intersection at or behind the start point.
            if (Math.Abs(dx.V) < 1e-10)
                return 0;

            Difvar t = -zx / dx;

            if (t < 1e-10)
                return 0;

            results[0] = t;
            return 1;
        }

        public static DifVector TorusNormalLocal(double a, double r, DifVector position)
        {
            Difvar x2py2pz2, px2p0z2;
            // These terms are the partial derivatives of the quartic torus equation
            // (x²+y²+z²+a²-r²)² = 4a²(x²+y²). The x and y parts carry the extra -4a² term.
            Difvar res_a_sq = a * a - r * r;

            x2py2pz2 = position.X * position.X + position.Y * position.Y + position.Z * position.Z;
            px2p0z2 = -2.0 * a * a + res_a_sq;

            return new DifVector(4.0 * position.X * (x2py2pz2 + px2p0z2), 4.0 * position.Y * (x2py2pz2 + px2p0z2), 4.0 * position.Z * (x2py2pz2 + res_a_sq));
        }

        /// <summary>
        /// Normal vector for a Asphere surface
        /// NOTE: normal of an asphere is for backside not equal to normal of frontside
        ///</summary>
        public static DifVector AsphereNormalLocal(double r_curv, double kappa, double[] A_even, DifVector position)
        {
            Difvar x = position.X;
            Difvar y = position.Y;
            Difvar z = position.Z;

            // c is (1+kappa)/r², taken from the conic term under the square root. The even
            // polynomial terms are added to the slope through their derivative with respect to
            // rho², multiplied by 2x or 2y.
            double c1 = 1 + kappa;
            double r = r_curv;

            double c = c1 / (r * r);
            double cr = c1 / r;

            Difvar rho_sq = x * x + y * y;

            Difvar df_drho = 0;

            for (int i = 0; i < A_even.Length; i++)
            {
                df_drho += ((i + 2) * (A_even[i] * Difvar.Pow(rho_sq, i + 1)));
            }


            Difvar dz_dx = 2.0 * x * df_drho;
            Difvar dz_dy = 2.0 * y * df_drho;

            // If c*rho² exceeds 1 the point lies outside the conic aperture, and the square root
            // has no real value.
            Difvar dz_dx_a0 = 1.0 - c * rho_sq;

            dz_dx_a0 = Difvar.Sqrt(dz_dx_a0);

            Difvar dz_dx_a1 = 2 * x * r * (1 + dz_dx_a0);
            Difvar dz_dx_a2 = Difvar.Pow(dz_dx_a0, -1);
            Difvar dz_dx_a3 = rho_sq * cr * x * dz_dx_a2;
            Difvar dz_dx_a4 = 1 + dz_dx_a0;
            dz_dx_a4 = Difvar.Pow(dz_dx_a4, 2);
            Difvar dz_dx_a5 = r * r * dz_dx_a4;
            Difvar dz_dx_a = (dz_dx_a1 + dz_dx_a3) / dz_dx_a5;

            dz_dx_a += dz_dx;

            Difvar dz_dy_a1 = 2 * y * r * (1 + dz_dx_a0);
            Difvar dz_dy_a3 = rho_sq * cr * y * dz_dx_a2;
            Difvar dz_dy_a = (dz_dy_a1 + dz_dy_a3) / dz_dx_a5;

            dz_dy_a += dz_dy;

            // The normal is (dz/dx, dz/dy, -1) and is not normalised. Its sign and length are left
            // to the caller.
            double nz = -1;

            DifVector dn = new DifVector(dz_dx_a, dz_dy_a, nz);
            return dn;
        }
        
        public static DifVector SphereNormalLocal(DifVector position)
        {
            // Doubling does not change the direction; only the unit vector is returned, so the
            // sphere is centred on the local origin.
            DifVector dn = position * 2;
            return dn.Unit;
        }

        public static DifVector ConicoidNormalLocal(DifVector position, double kappa, double rcurv)
        {
            // This is the unnormalised gradient of the conicoid x²+y²+(1+kappa)z² - 2*rcurv*z = 0,
            // up to a factor of 2.
            return new DifVector(position.X, position.Y, position.Z * (1 + kappa) - rcurv);
        }

        public static DifVector TruncatedConeNormalLocal(DifVector position, double ra, double rb, double za, double zb)
        {
            // phi is the cone radius interpolated linearly between ra at za and rb at zb. za must
            // differ from zb, otherwise the division fails.
            Difvar phi = ((rb * (position.Z - za) + ra * (zb - position.Z)) / (zb - za));
            Difvar temp1 = -phi * (rb - ra) / (zb - za);
            DifVector dn = new DifVector(position.X, position.Y, temp1);
            return dn;
        }

        public static DifVector PlaneNormalLocal()
        {
            return new DifVector(0.0, 0.0, 1.0);
        }        

    }
    #endregion
}
