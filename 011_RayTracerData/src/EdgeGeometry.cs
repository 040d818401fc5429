/*
 * Base for geometries that depend on edge splines. For each slot it keeps an index into a spline
 * list that is passed in on every call rather than stored. Intersection and normal queries take a
 * world-space ray, move it into local space with the inverse transformation and hand it to the
 * subclass. Every query exists twice, once for differentiable DifRay values and once for plain Ray
 * values.
 */
using System;
using System.Collections.Generic;
using RTMath;

namespace RayTracerData
{
    public abstract class EdgeGeometry : Geometry
    {
        protected int[] edgeSplineIds;

        public EdgeGeometry(int idsCount)
            : base()
        {
            // Every slot starts at -1, meaning no spline is assigned yet.
            edgeSplineIds = new int[idsCount];
            for (int i = 0; i < idsCount; i++)
                edgeSplineIds[i] = -1;
        }

        public int GetEdgeSplineId(int i)
        {
            return edgeSplineIds[i];
        }

        public void SetEdgeSplineId(int i, int id)
        {
            edgeSplineIds[i] = id;
        }

        public abstract DifVector GetNormalLocal(DifVector position, Difvar u, Difvar v, int noBezier, List<EdgeSpline> ess);

        public DifVector GetSurfaceNormal(DifRay originalRay, Difvar result, Difvar u, Difvar v, int noBezier, List<EdgeSpline> ess)
        {
            DifRay ray = originalRay.TransformInverse(Transformation);
            DifVector p = ray.GetPositionAt(result);
            DifVector norm = GetNormalLocal(p, u, v, noBezier, ess);
            // A row vector times the inverse equals the inverse transpose times a column vector,
            // which keeps the normal perpendicular under non-uniform scaling. Its length changes,
            // so it is made unit afterwards.
            norm = norm * Transformation.MatrixInverse; //Normal - by the transposed inverse, not translated;
            return norm.Unit;
        }


        public abstract int IntersectWithTransformedRay(DifRay transformedRay, List<EdgeSpline> ess, ref Difvar[] results, ref Difvar[] u, ref Difvar[] v, ref int[] noBezier);


        public int IntersectWithRay(DifRay originalRay, Vector inversedDirection, List<EdgeSpline> ess, ref Difvar[] results, ref Difvar[] us, ref Difvar[] vs, ref int[] noBezier, bool checkLocalbox = true)
        {
            // The box test runs on the conventional ray. It therefore uses the Ray overload of
            // IsLocalboxHit with the real box, not the DifRay overload, which accepts every ray.
            if (!checkLocalbox || IsLocalboxHit(originalRay.GetConventionalRay(), inversedDirection))
            {
                DifRay ray = originalRay.TransformInverse(transformation);
                int hits = IntersectWithTransformedRay(ray, ess, ref results, ref us, ref vs, ref noBezier);
                return hits;
            }
            return 0;
        }

        public abstract Vector GetNormalLocal(Vector position, Double u, Double v, int noBezier, List<EdgeSpline> ess);

        public Vector GetSurfaceNormal(Ray originalRay, Double result, Double u, Double v, int noBezier, List<EdgeSpline> ess)
        {
            Ray ray = originalRay.TransformInverse(transformation);
            Vector p = ray.GetPositionAt(result);
            Vector norm = GetNormalLocal(p, u, v, noBezier, ess);
            norm = transformation.MatrixInverse.Transpose().MultiplyDirection(norm); //Normal - by the transposed inverse, not translated;
            return norm.Unit;
        }


        public abstract void GetDerivativesLocal(Double u, Double v, int noBezier, List<EdgeSpline> ess, ref Vector du, ref Vector dv);

        public void GetPartialDerivatives(Double u, Double v, int noBezier, List<EdgeSpline> ess, ref Vector grad_t, ref Vector grad_phi)
        {
            // The grad_t and grad_phi arguments receive du and dv. They are then mapped with the
            // flag false, as Cuboid maps its edge vectors, not with the flag used for its origin
            // point.
            GetDerivativesLocal(u, v, noBezier, ess, ref grad_t,ref grad_phi);
            grad_t = transformation.ApplyTransformation(grad_t, false);
            grad_phi = transformation.ApplyTransformation(grad_phi, false);
        }

        public void GetLocalRay(DifRay originalRay, ref DifRay localRay)
        {
            localRay = originalRay.TransformInverse(transformation);
        }


        public abstract int IntersectWithTransformedRay(Ray transformedRay, List<EdgeSpline> ess, ref Double[] results, ref Double[] us, ref Double[] vs, ref int[] noBezier);

        /// <summary>
        /// The caller computes inversedDirection once per ray so the box test can reuse it. Pass
        /// checkLocalbox false to skip the test and intersect directly.
        /// </summary>
        public int IntersectWithRay(Ray originalRay, Vector inversedDirection, List<EdgeSpline> ess, ref Double[] results, ref Double[] us, ref Double[] vs, ref int[] noBezier, bool checkLocalbox = true)
        {
            if (!checkLocalbox || IsLocalboxHit(originalRay, inversedDirection))
            {
                Ray ray = originalRay.TransformInverse(transformation);
                int hits = IntersectWithTransformedRay(ray, ess, ref results, ref us, ref vs, ref noBezier);
                return hits;
            }
            return 0;

        }

        public string ASAPTransformation()
        {
            return transformation.ASAPString();
        }

        public override string ASAPString()
        {
            return ASAPTransformation();
        }
    }
}
