namespace RayTracerDataModel {
    /// <summary>
    /// A surface defined implicitly in local coordinates; callers work in global coordinates and
    /// this class maps rays and points through the inverse transformation.
    /// </summary>
    public abstract class SurfaceGeometry : Geometry {
        public SurfaceGeometry() : base() { }
        // The surface of an given geometry unit speaking
        public abstract DifVector GetGradientLocal(DifVector position);
        public DifVector GetSurfaceNormal(Ray originalRay, Difvar result) {
            // Position is taken on the inverse-transformed ray so the parameter returned by the
            // local intersector applies to it.
            Ray inTransform = originalRay.TransformInverse(Transformation);
            DifVector pos = inTransform.GetPositionAt(result);
            // The local gradient is mapped back to the global frame by the transposed inverse
            // before normalising, so it stays perpendicular under scaling and shear.
            DifVector LocalGrad = GetGradientLocal(pos);
            // Rotate into the right system
            LocalGrad = LocalGrad * Transformation.MatrixInverse;
            // return normalized result
            return LocalGrad.Unit;
        }

        // Returns the amount of roots found
        // result[i] contains the value of t for which the ray `result' is at rayTransformed.GetPositionAt(result) )
        // Has to be overriden for specialised solvers
        public abstract int IntersectWithTransformedRay(Ray transformedRay, ref Difvar[] results);
        // Overrides the default version and calls its own with the original ray
        // The object knows himself if the task inversedDirection is needed or not
        // This improves speed as we normally check dozents of rays for an intersection with a small localbox
        public int IntersectWithRay(Ray originalRay, Vector inversedDirection, ref Difvar[] results, bool checkLocalbox = true) {
            // With checkLocalbox false the box test is skipped and the intersector always runs;
            // otherwise a box miss returns 0 hits and leaves results untouched.
            if (!checkLocalbox || IsLocalboxHit(originalRay, inversedDirection)) {
                // Rotate into local system
                Ray inTransform = originalRay.TransformInverse(Transformation);
                // Run intersector
                return IntersectWithTransformedRay(inTransform, ref results);
            }
            return 0;
        }

        public double EvaluateFunction(DifVector position) {
            // The function is evaluated in the local frame, so its value is that of the
            // untransformed surface at the mapped point.
            DifVector ret = Transformation.ApplyTransformationInverse(position);
            return EvaluateFunctionLocal(ret);
        }
        public abstract double EvaluateFunctionLocal(DifVector position);
        public abstract double Area { get; }
    }
}
