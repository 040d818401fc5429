/*
 * Models the flat filled interior of a closed edge spline as a plane in local space with normal
 * Ez. A ray is moved into local space and cut with the plane at 0.0. The hit point is then passed
 * to the spline whose index is stored in slot 0, which decides whether it lies inside, and that
 * answer becomes the hit count. There are two parallel paths, one with differentiable Difvar
 * values and one with plain doubles. Both report u and v as 0 and the patch index as -1.
 */
using System;
using System.Collections.Generic;
using RTMath;

namespace RayTracerData
{
    public class EdgeFill : EdgeGeometry
    {
        Box staticLocalBox;

        public override void GetDerivativesLocal(double u, double v, int noBezier, List<EdgeSpline> ess, ref Vector du, ref Vector dv)
        {
            // Only du is set; dv is left as the caller passed it.
            du = Vector.Ex;
        }

        public override DifVector GetNormalLocal(DifVector position, Difvar u, Difvar v, int noBezier, List<EdgeSpline> ess)
        {
            return new DifVector(Vector.Ez);
        }

        public override int IntersectWithTransformedRay(DifRay transformedRay, List<EdgeSpline> ess, ref Difvar[] results, ref Difvar[] u, ref Difvar[] v, ref int[] noBezier)
        {
            DifVector position = transformedRay.Position;
            DifVector direction = transformedRay.Direction;

            int hits = SurfaceIntersectionDif.PlaneIntersection(position, direction, 0.0, ref results);

            // Return before results[0] is read, since there is no plane hit to test.
            if (hits <= 0) return 0;

            // Slot 0 starts at -1 from the base constructor, so SetEdgeSplineId(0, ...) must be
            // called before intersecting, or the list lookup fails.
            hits = ess[GetEdgeSplineId(0)].PointIsInsideTransformed(new Point(transformedRay.Position.Vector.X + results[0].V * transformedRay.Direction.Vector.X, transformedRay.Position.Vector.Y + results[0].V * transformedRay.Direction.Vector.Y), transformedRay.Position.Vector.Z + results[0].V * transformedRay.Direction.Vector.Z);

            for (int i = 0; i < hits; i++)
            {
                u[i] = (Difvar)0.0;
                v[i] = (Difvar)0.0;
                noBezier[i] = -1;
            }
            return hits;
        }

        public EdgeFill(EdgeSpline edgeSpline)
            : base(1)
        {
            
            // Without an affine, the spline is aligned to z here, and this refuses to do that a
            // second time for the same spline.
            if (edgeSpline.IsAligned) throw new Exception("Edge is used by another object");
            Affine af = edgeSpline.AlignZ();
            InitEdgeFill(edgeSpline, af);
        }

        public EdgeFill(EdgeSpline edgeSpline, Affine af)
            : base(1)
        {
            InitEdgeFill(edgeSpline, af);
        }

        void InitEdgeFill(EdgeSpline edgeSpline, Affine af)
        {
            if (edgeSpline.IsClosed.False) throw new Exception("cannot fill not closed edge spline");
            transformation.Set(af);
            // Bounds start at plus and minus 1e20 so that the first point sets them; with no
            // points the box stays inverted.
            double minx = 1e20, miny = 1e20, minz = 1e20, maxx = -1e20, maxy = -1e20, maxz = -1e20;
            Vector[] pts = edgeSpline.Points;
            for (int i = 0; i < pts.Length; i++)
            {
                minx = Math.Min(minx, pts[i].X);
                maxx = Math.Max(maxx, pts[i].X);
                miny = Math.Min(miny, pts[i].Y);
                maxy = Math.Max(maxy, pts[i].Y);
                minz = Math.Min(minz, pts[i].Z);
                maxz = Math.Max(maxz, pts[i].Z);
            }
           
            staticLocalBox = new Box(minx, maxx, miny, maxy, minz, maxz);
            // The cached world box has to be rebuilt once the transformation is set. Otherwise the
            // box test in IntersectWithRay would use the default Box.
            localBox = GetLocalBox();
        }
         

        public override Int32 MaxHits
        {
            get { return 1; }
        }

        public override Box GetLocalExtents()
        {
            return staticLocalBox;
        }


        public override Vector GetNormalLocal(Vector position, double u, double v, int noBezier, List<EdgeSpline> ess)
        {
            return Vector.Ez;
        }

        public override int IntersectWithTransformedRay(Ray transformedRay, List<EdgeSpline> ess, ref double[] results, ref double[] u, ref double[] v, ref int[] noBezier)
        {
            int hits = SurfaceIntersection.PlaneIntersection(transformedRay.Position, transformedRay.Direction,0.0, ref results);

            if (hits <= 0) return 0;

            hits = ess[GetEdgeSplineId(0)].PointIsInsideTransformed(new Point(transformedRay.Position.X + results[0] * transformedRay.Direction.X, transformedRay.Position.Y + results[0] * transformedRay.Direction.Y),transformedRay.Position.Z + results[0]*transformedRay.Direction.Z);
            for (int i = 0; i < hits; i++)
            {
                u[i] = 0.0;
                v[i] = 0.0;
                noBezier[i] = -1;
            }
            return hits;
        }


        public override string ASAPString()
        {
            return ASAPTransformation();
        }
    }
}
