using System;
using RTMath;
using RTOptics;

namespace RayTracerData
{
  #region Asphere Class
  /// <summary>
  /// Even asphere: a conicoid of radius r_curv and conic constant kappa, plus even polynomial terms
  /// A_even in r^4, r^6 and so on, clipped in x and y by the aperture.
  /// </summary>
  public class Asphere : SurfaceGeometry
  {
    #region Internal Objects
    private double r_curv;
    private double kappa;
    private double[] A_even;
    private Aperture aperture;
    #endregion

    #region Constructors
    public Asphere(double asph_radius, double conic_const, double[] even_corr_coeff, Aperture _aperture)
    {
      r_curv = asph_radius;
      kappa = conic_const;
      A_even = even_corr_coeff;
      aperture = _aperture;
      localBox = GetLocalBox();
    }
    #endregion

    #region Properties
    #endregion

    #region Functions that need to be overridden
    /// <summary>
    /// At most three sorted roots are kept, which matches the limit enforced by InsertSolution.
    /// </summary>
    public override int MaxHits { get { return 3; } }

    //IntersectWithTransformedRay
    // - Finds Intersection points between the transformed ray and an Even Asphere
    // - The Condition for this must not be on the quadratic's discriminant, as this is strictly
    //    speaking not a quadratic equation, but a quartic equation!!
    // - We must therefore solve for all 4 (complex) solutions to the quartic
    //    (Which may not correspond to any real world solutions)
    public override int IntersectWithTransformedRay(Ray transformedRay, ref double[] results, ref double[] us, ref double[] vs)
    {
      //Find ray-Asphere Intersections
      int hits = SurfaceIntersection.AsphereIntersection(transformedRay.Position, transformedRay.Direction,
          r_curv, kappa, A_even, ref results);

      // No surface coordinates are computed, so u and v are reported as 0.
      for (int i = 0; i < hits; i++)
      {
        us[i] = 0; vs[i] = 0;
      }

      return hits;
    }

    //GetNormalLocal
    // Return normals to the asphere
    public override Vector GetNormalLocal(Vector position)
    {
      return SurfaceIntersection.AsphereNormalLocal(r_curv, kappa, A_even, position);
    }
    //EvaluateFunctionLocal
    // Evaluates the conicoid function with coefficient correction terms in r^4
    public override double EvaluateFunctionLocal(Vector position)
    {
      //Note that r^2 = x^2 + y^2, and we have defined the function accordingly
      return SurfaceIntersection.AsphereFunction(r_curv, kappa, A_even, position);
    }

    public override Box GetLocalExtents()
    {
      // The z range found below is padded on each side by 10% of its span.
      double rScale = 0.1;	//Increase box by 10%
      double z;
      double r, x, y;
      double minZ = 1e20, maxZ = -1e20;
      Box localAper = aperture.GetLocalExtents();
      double xmin = localAper.MinExtents.X;
      double xmax = localAper.MaxExtents.X;
      double ymin = localAper.MinExtents.Y;
      double ymax = localAper.MaxExtents.Y;
      // Sixty samples step along the diagonal from the aperture's min corner towards its max
      // corner. The off-diagonal corners are not sampled.
      double dx = Math.Abs(xmax - xmin) / 60;
      double dy = Math.Abs(ymax - ymin) / 60;
      for (int i = 0; i < 60; i++)
      {
        x = xmin + i * dx;
        y = ymin + i * dy;
        // r here is already the squared radius, matching the r2 argument of GetZComponent.
        r = x * x + y * y;
        // This overload takes no A_even, so the even correction terms in r^4, r^6 and so on are
        // added to the plain conicoid height here.
        z = SurfaceIntersection.GetZComponent(r_curv, kappa, r);
        if (A_even != null)
        {
          double rPow = r * r;
          for (int k = 0; k < A_even.Length; k++)
          {
            z += A_even[k] * rPow;
            rPow *= r;
          }
        }
        if (z < minZ)
        {
          minZ = z;
        }
        if (z > maxZ)
        {
          maxZ = z;
        }
      }
      double rgap = rScale * Math.Abs(maxZ - minZ);
      // x and y extents come from the aperture; only z is replaced by the sampled range plus
      // padding.
      localAper.MinExtents.Z = minZ - rgap;
      localAper.MaxExtents.Z = maxZ + rgap;
      return localAper;
    }

    //Area
    // - This might be computable in some easy terms other than a brute force numerical integration
    public override double Area
    {
      get { throw new NotImplementedException(); }
    }
    #endregion

    #region I/O Methods
    public override string ASAPString()
    {
      return "ASAP";
    }
    #endregion

    #region Functions that need to be overridden to do Differential Raytracing
    public override double EvaluateFunctionLocal(DifVector position)
    {
      throw new NotImplementedException("Asphere for Differential Raytracing not yet implemented");
    }

    public override int IntersectWithTransformedRay(DifRay transformedRay, ref Difvar[] results)
    {
      throw new NotImplementedException("Asphere for Differential Raytracing not yet implemented");
    }

    public override DifVector GetGradientLocal(DifVector position)
    {
      return SurfaceIntersectionDif.AsphereNormalLocal(r_curv, kappa, A_even, position);
    }
    #endregion
  }
  #endregion

}
