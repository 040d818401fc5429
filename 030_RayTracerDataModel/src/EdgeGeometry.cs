namespace RayTracerDataModel
{
    /// <summary>
    /// Base for surfaces built from an edge profile: callers pass world rays, subclasses work only
    /// in local coordinates reached through the inverse of the transformation.
    /// </summary>
    public abstract class EdgeGeometry : Geometry
    {
        public DifVector GetSurfaceNormal(Ray originalRay, Difvar result, Difvar u, Difvar v, int noBezier)
        {
            Ray transformedRay = originalRay.TransformInverse(base.Transformation);
            DifVector localPosition = transformedRay.GetPositionAt(result);
            // The gradient is taken in local space, so it is mapped back to world space by the
            // transposed inverse (row vector times the inverse matrix) before being normalized; this
            // keeps it perpendicular to the surface under scaling and shear.
            DifVector normal = GetGradientLocal(localPosition, u, v, noBezier);
            normal = normal * base.Transformation.MatrixInverse;
            return normal.Unit;
        }

        public int IntersectWithRay(Ray originalRay, Vector inversedDirection, ref Difvar[] result, ref Difvar[] u, ref Difvar[] v, ref int[] noBezier, bool checkLocalbox = true)
        {
            // The local box test runs first so a miss skips the inverse transform; callers that
            // already tested the box pass false.
            if (checkLocalbox == false || IsLocalboxHit(originalRay, inversedDirection))
            {
                Ray transformedRay = originalRay.TransformInverse(base.Transformation);
                return IntersectWithTransformedRay(transformedRay, ref result, ref u, ref v, ref noBezier);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Fills the hit arrays from index 0 and returns how many entries are valid; the arrays
        /// must hold at least MaxHits entries.
        /// </summary>
        public abstract int IntersectWithTransformedRay(Ray transformedRay, ref Difvar[] result, ref Difvar[] u, ref Difvar[] v, ref int[] noBezier);
        public abstract DifVector GetGradientLocal(DifVector position, Difvar u, Difvar v, int noBezier);
    }
}
