/*
 * Gives world-space operations to surfaces that are defined only in their own local frame. Each
 * subclass supplies the local implicit function, normal and ray intersection. The methods here map
 * world rays and points into that frame with the inverse of the inherited transformation before
 * calling them. A ray intersection can first be rejected by the local bounding-box test. Local
 * normals are mapped back with the inverse-transpose matrix and normalised. The DifRay/DifVector
 * overloads follow the same steps for differential ray tracing.
 */
using RTMath;
using RTOptics;

namespace RayTracerData
{
  public abstract class SurfaceGeometry : Geometry
  {
    #region SurfaceGeometry Methods that need to be implemented in child classes
    public abstract double EvaluateFunctionLocal(Vector position);
    public abstract double Area { get; }
    public abstract Vector GetNormalLocal(Vector position);
    /// <summary>
    /// Writes ray parameters into results and per-hit surface coordinates into us and vs, and
    /// returns the hit count. The arrays must have room for as many hits as the subclass reports
    /// through MaxHits.
    /// </summary>
    public abstract int IntersectWithTransformedRay(Ray transformedRay, ref double[] results, ref double[] us, ref double[] vs);
    public abstract DifVector GetGradientLocal(DifVector position);
    public abstract int IntersectWithTransformedRay(DifRay transformedRay, ref Difvar[] results);
    public abstract double EvaluateFunctionLocal(DifVector position);
    #endregion

    #region Additional methods using child-class functions
    public SurfaceGeometry()
    {
    }
    public double EvaluateFunction(Vector position)
    {
      // Brings the world point into the surface's local frame so the subclass function, which
      // assumes local coordinates, can be evaluated there.
      Vector result = transformation.ApplyTransformationInverse(position, true);
      return EvaluateFunctionLocal(result);
    }
    public Vector GetSurfaceNormal(Ray originalRay, double result)
    {
      // result is a ray parameter from IntersectWithRay on this same ray. Transforming the ray the
      // same way again makes that parameter land on the same local point.
      Ray transformedRay = originalRay.TransformInverse(transformation);
      Vector localPosition = transformedRay.GetPositionAt(result);

      Vector transformedNormal = GetNormalLocal(localPosition);
      //return the transformed normalized normal
      transformedNormal = transformation.MatrixInverse.Transpose().MultiplyDirection(transformedNormal);
      return transformedNormal.Unit;
    }
    public int IntersectWithRay
      (Ray originalRay, Vector inversedDirection, ref double[] results, ref double[] us, ref double[] vs, bool checkLocalbox = true)
    {
      if (checkLocalbox)
      {
        if (IsLocalboxHit(originalRay, inversedDirection) == false)
        {
          // A miss on the box means the exact surface test is skipped, so 0 here means no hit was
          // searched for, not that one was proven impossible.
          return 0; //Insufficient condition to detect the intersection
        }
      }
      // inversedDirection is used only by the box test; the exact intersection works on the
      // transformed ray alone.
      Ray transformedRay = originalRay.TransformInverse(transformation);
      return IntersectWithTransformedRay(transformedRay, ref results, ref us, ref vs);
    }

    //DIFFERENTIAL code
    public DifVector GetSurfaceNormal(DifRay originalRay, Difvar result)
    {
      // This is the differential counterpart of the double-precision normal and uses the same
      // order of steps: inverse ray, local gradient, transposed inverse transform, normalise.
      DifRay transformedRay = originalRay.TransformInverse(Transformation);
      DifVector localPosition = transformedRay.GetPositionAt(result);

      DifVector transformedNormal = GetGradientLocal(localPosition);
      //return the transformed normalized normal
      transformedNormal = transformedNormal * Transformation.MatrixInverse;
      return transformedNormal.Unit;
    }
    public int IntersectWithRay
      (DifRay originalRay, Vector inversedDirection, ref Difvar[] results, bool checkLocalbox = true)
    {
      if (checkLocalbox)
      {
        if (IsLocalboxHit(originalRay, inversedDirection) == false)
        {
          return 0; //Insufficient condition to detect the intersection
        }
      }
      DifRay transformedRay = originalRay.TransformInverse(Transformation);
      return IntersectWithTransformedRay(transformedRay, ref results);
    }
    public double EvaluateFunction(DifVector position)
    {
      // Like the double overload, this passes true as the second argument to the inverse
      // transformation.
      DifVector result = Transformation.ApplyTransformationInverse(position, true);
      return EvaluateFunctionLocal(result);
    }

    public string ASAPBaseString()
    {
      // Common prefix that subclasses such as Torus put in front of their own ASAP text.
      return "SURFACE\n";
    }
    #endregion
  }

}
