/*
 * Holds the closed-form geometry for each surface type, always in the surface's local frame. Each
 * shape has an intersection routine, an implicit function and a normal. The intersection routine
 * writes positive ray parameters into a caller array and returns how many it wrote. The implicit
 * function is zero on the surface, and the normal is usually an unnormalised gradient. Plane,
 * sphere, conicoid and truncated cone are solved directly from linear or quadratic equations. The
 * asphere and torus build higher-degree polynomials in t and pass them to Sturm-sequence root
 * finders. The asphere roots are then checked against the sag equation. A second class wraps an
 * emitted DifRay with a selection flag and threshold predicates for filtering detector hits.
 */
using System;
using System.Linq;
using RTMath;
using RTOptics;

namespace RayTracerData
{
  public static class SurfaceIntersection
  //Implements mathematical knowledge of the shapes of shapes, used by any object of the given type
  {
    #region Plane
    #region Intersection
    /// <summary>
    /// Solves position.Z + t·direction.Z = zpos. For example, position z = -5, direction z = 1 and
    /// zpos = 0 give ap = -5 and t = 5.
    /// </summary>
    public static int PlaneIntersection(Vector position, Vector direction, double zpos, ref double[] results)
    {
      double dz, ap;
      double t;

      //dz is coefficient of t
      //ap is the intersection of the plane zpos with the ray projected to zpos = 0
      dz = direction.Z;
      ap = position.Z - zpos;

      //Make sure that there are intersections only if the ray angles are not parallel to the plane
      if (Math.Abs(dz) < 1.0e-10)
      {
        return 0;
      }

      t = -ap / dz;

      //Make sure ray is propagating towards the plane
      if (t < 1e-10)
      {
        return 0;
      }

      results[0] = t;
      return 1;
    }
    #endregion
    #region Function
    public static double PlaneFunction(double zpos, double z)
    {
      return z - zpos;
    }
    #endregion
    #region Normal Vector
    public static Vector PlaneNormalLocal()
    {
      return new Vector(0, 0, 1);
    }
    #endregion
    #region UV Coordinates
    public static void PlaneUV(Vector transformedPosition, ref double u, ref double v)
    {
      Vector loc = PositionToUV(transformedPosition);
      // Atan2 spans -π to π, so dividing by 2π and adding 0.5 maps the azimuth to u in 0..1. A
      // plane has no second angle, so v stays 0.
      u = 0.5 + Math.Atan2(loc.Y, loc.X) / 2 / Math.PI;
      v = 0;
    }
    #endregion
    #endregion

    #region Sphere
    #region Intersection
    /// <summary>
    /// Sphere centred at the origin. Substituting p + t·d into |x|² = R² gives a·t² + 2b·t + c = 0,
    /// so the half-b discriminant b² - ac is used. Example: p = (0,0,-5), d = (0,0,1), R = 1 gives
    /// a = 1, b = -5, c = 24, discriminant 1, and hits t = 4 and t = 6.
    /// </summary>
    public static int SphereIntersection(Vector position, Vector direction, double radius, ref double[] results)
    {
      double a = Vector.Dot(direction, direction);
      double b = Vector.Dot(position, direction);
      double c = Vector.Dot(position, position) - radius * radius;

      double t, sqdis;

      int val = 0;
      sqdis = b * b - a * c;

      // When the discriminant is near zero the ray is treated as tangent and one hit is reported
      // if it lies ahead of the origin.
      if (Math.Abs(sqdis) < 1.0E-14)
      {
        t = -b / a;
        if (t > 1.0E-10)
        {
          results[0] = t; // Tangent
          return 1;
        }
        return 0;
      }
      else if (sqdis < 0.0)
      {
        return 0; // No sol
      }
      sqdis = Math.Sqrt(sqdis);

      // i = 0 takes the minus root. Since a = |d|² is positive for any nonzero direction, results
      // come out in ascending order. A ray starting inside keeps only the far root.
      for (int i = 0; i < 2; i++)
      {
        t = (-b + (i == 0 ? -1 : 1) * sqdis) / a;
        if (t > 1.0E-10)
        { 
          results[val] = t;		/* t > 0 */
          val++;
        }
      }
      return val;
    }
    #endregion
    #region Function
    public static double SphereFunction(double r, Vector position)
    {
      return Vector.Dot(position, position) - r * r;
    }
    #endregion
    #region Normal Vector
    public static Vector SphereNormalLocal(Vector position)
    {
      // Gradient of |x|² - R², so its length is 2R on the surface rather than 1.
      return position * 2;
    }
    #endregion
    #region UV Coordinates
    public static void SphereUV(Vector transformedPosition, ref double u, ref double v)
    {
      Vector loc = PositionToUV(transformedPosition);
      u = 0.5 + Math.Atan2(loc.Y, loc.X) / 2 / Math.PI;
      // loc is a unit vector, so loc.Z lies in -1..1, and Asin/π shifted by 0.5 maps it to v in
      // 0..1.
      v = 0.5 - Math.Asin(loc.Z) / Math.PI;
    }
    #endregion
    #endregion

    #region Asphere
    #region Intersection
    /// <summary>
    /// A_even must be non-null because its Length is read. The coefficient builder returns the
    /// polynomial in t, and the second step finds its real roots and keeps those that lie on the
    /// actual surface.
    /// </summary>
    public static int AsphereIntersection(Vector position, Vector direction, double r_curv, double kappa, double[] A_even, ref double[] soln)
    {
      double[] coeff = new double[4 * (A_even.Length + 1) + 1];
      coeff = Compute_Asphere_Coeffs(position, direction, r_curv, kappa, A_even);
      return Compute_Asphere_IntersctionPoints(position, direction, r_curv, kappa, A_even, coeff, ref soln);
    }

    /// <summary>
    /// The polynomial comes from squaring the sag equation, so some of its real roots belong to the
    /// mirror branch z - c - corr = +c·sqrt(...). Each root is turned into a point, the unsquared
    /// surface function is evaluated there, and only near-zero results are kept in ascending order.
    /// The roots are read from resultants after Solve_Sturm fills it.
    /// </summary>
    private static int Compute_Asphere_IntersctionPoints(
      Vector position, Vector direction,
      double R, double kappa, double[] A_even, double[] coeff, ref double[] soln)
    {
      //Startup
      int num_sols = 0;
      int num_maxes = 0;
      int coeff_size = coeff.Length - 1;
      double Zz = 0.0;
      double Zp = 0.0;
      double exnyk = 0.0;
      double side = 0.0;
      double rsq, pk, pw, ux;
      int num_evens = A_even.Length;
      double p = 1.0;

      //Remove leading zero's from the polynomial
      double[] _result = new double[1];
      PolynomialSolver.RemoveLeadingZeros(coeff, ref coeff_size, ref _result);


      // corr is a polynomial of degree 2(n+1) in t, and it is squared. For example, n = 1 (only an
      // r⁴ term) gives degree 8, so 4(n+1) bounds the degree and sizes the scratch arrays.
      int fmax = 4 * (num_evens + 1);
      // structures
      int[] flags = new int[fmax]; // set for each valid polynomial in sequence
      double[] resultants = new double[fmax]; // store the resultants between adjacent non-eliminated polys


      PolynomialSolver.Solve_Sturm(_result, ref num_sols, ref resultants, ref flags);

      double k1 = 1.0 + kappa;
      double R1 = R / k1;

      for (int nsol = 0; nsol < num_sols; nsol++)
      {
        exnyk = 0;
        Zz = resultants[nsol];
        Zp = position.Z + Zz * direction.Z;
        ux = position.Y + Zz * direction.Y;
        pk = position.X + Zz * direction.X;
        pw = pk * pk + ux * ux;

        for (int ncoeff = 0; ncoeff < num_evens; ncoeff++)
        {
          p = Math.Pow(pw, ncoeff + 2);
          exnyk += A_even[ncoeff] * p;
        }

        // v is (1+kappa)·r²/R², the square-root argument's subtracted term. At or beyond 1 the
        // conic has no real sag there, so the candidate is dropped rather than producing NaN.
        double v = k1 * pw / (R * R);
        // Outside the conic's domain the square root would be imaginary. That candidate is then
        // skipped.
        if (1 - v < 1e-10)
        {
          continue;
        }
        rsq = Math.Sqrt(1 - k1 * pw / (R * R));

        // Same expression as AsphereFunction: z - c - corr + c·sqrt. It is zero only on the true
        // surface branch.
        side = Zp - R1 - exnyk + R1 * rsq;

        if (Math.Abs(side) < 1e-7)
        {
          // InsertSolution keeps soln sorted, so the caller receives hits nearest first.
          InsertSolution(Zz, num_maxes, ref soln); // New Solution
          num_maxes++;
        }
      }
      return num_maxes;
    }
    #endregion

    #region Solving Methods
    /// <summary>
    /// Insertion sort into the first sol_num filled slots. Example: [2, 5] with sol_num 2 and
    /// solution 3 finds i = 1, shifts 5 up, and gives [2, 3, 5]. sol_array needs at least sol_num +
    /// 1 slots. The exception fires only for sol_num above 3.
    /// </summary>
    public static void InsertSolution(double solution, int sol_num, ref double[] sol_array)
    {
      const int MAX_NUM_SOLUTIONS = 3;
      double[] temp_storage = new double[MAX_NUM_SOLUTIONS];
      int i, j, k = 0;
      bool found = false;

      if (sol_num > MAX_NUM_SOLUTIONS)
      {
        throw new Exception("Asphere Insert Solution: Solution Index > Maximum Number of Hits");
      }

      if (sol_num == 0)
      {
        sol_array[0] = solution;
      }
      else
      {
        for (i = 0; i < sol_num; i++)
        {
          if (solution < sol_array[i])
          { //Insert new solution and reorder old solutions
            k = sol_num - i;
            //Store old solutions
            for (j = 0; j < k; j++)
            {
              temp_storage[j] = sol_array[i + j];
            }
            //Insert new solution
            sol_array[i] = solution;
            //Restore old solutions
            for (j = 0; j < k; j++)
            {
              sol_array[i + j + 1] = temp_storage[j];
            }
            found = true;
            break;
          }
        }
        if (found == false)
        {//new solution is larger than all old ones
          sol_array[sol_num] = solution;
        }
      }
    }

    /// <summary>
    /// Builds the coefficients of the squared sag equation in t. With c = R/(1+kappa), z - c - corr
    /// = -c·sqrt(1 - (1+kappa)r²/R²) squares to z² - 2c·z + r²/(1+kappa) - 2z·corr + 2c·corr +
    /// corr² = 0, because the c² terms cancel. Each term below adds one piece of that sum into
    /// poly.
    /// </summary>
    public static double[] Compute_Asphere_Coeffs(Vector position, Vector direction, double r_curv, double kappa, double[] A_even)
    {
      double k1 = 1.0 + kappa;
      int num_evens = A_even.Length;
      int fmax = 4 * (num_evens + 1);
      Polynomial poly = new Polynomial(fmax);

      Polynomial zpoly = new Polynomial(new double[] { direction.Z, position.Z });

      Polynomial pz = RTMath.Polynomial.Pow(zpoly, 2);

      RTMath.Polynomial.AddCoefficients(pz, ref poly);

      // Linear term -2c·z of the expanded equation.
      double k2 = -2.0 * r_curv / k1;

      Polynomial zz = RTMath.Polynomial.Smult(k2, zpoly);

      RTMath.Polynomial.AddCoefficients(zz, ref poly);

      Polynomial xpoly = new Polynomial(new double[] { direction.X, position.X });
      Polynomial ypoly = new Polynomial(new double[] { direction.Y, position.Y });

      Polynomial xx = RTMath.Polynomial.Pow(xpoly, 2);
      Polynomial yy = RTMath.Polynomial.Pow(ypoly, 2);

      Polynomial ps = RTMath.Polynomial.Add(xx, yy);

      // Adds the r² term, which the expansion needs as r²/(1+kappa).
      Polynomial pws = RTMath.Polynomial.Div(k1, ps);

      RTMath.Polynomial.AddCoefficients(pws, ref poly);

      int total_degree = (num_evens + 1) * 2;
      Polynomial op = new Polynomial(0);
      Polynomial runpoly = new Polynomial(total_degree); // running sum of polys

      // runpoly becomes corr as a polynomial in t: the sum of A_i·(r²)^(i+2), where r² = x² + y²
      // along the ray is quadratic in t.
      for (int count = 0; count < num_evens; count++)
      {
        op = RTMath.Polynomial.Pow(ps, count + 2);
        op = RTMath.Polynomial.Smult(A_even[count], op);
        RTMath.Polynomial.AddCoefficients(op, ref runpoly);
      }

      // The factor (-2z + 2c) multiplies corr to give the cross terms -2z·corr + 2c·corr.
      double[] coeff_z = new double[2] { -2.0 * direction.Z, -2.0 * position.Z + 2.0 * r_curv / k1 };

      Polynomial zq = new Polynomial(coeff_z);
      Polynomial zrunpoly = new Polynomial(0);

      zrunpoly = RTMath.Polynomial.Mult(zq, runpoly);

      RTMath.Polynomial.AddCoefficients(zrunpoly, ref poly);

      // corr² is the highest-degree part, 4(n+1) in t.
      Polynomial r4 = RTMath.Polynomial.Pow(runpoly, 2);

      RTMath.Polynomial.AddCoefficients(r4, ref poly);

      return poly.c;
    }
    #endregion

    #region Function (x correspondence y)
    /// <summary>
    /// Returns z minus the sag, zero on the surface and equal to z - GetZComponent. Outside the
    /// region where 1 - (1+kappa)r²/R² ≥ 0, Math.Sqrt yields NaN.
    /// </summary>
    public static double AsphereFunction(double r_curv, double kappa, double[] A_even, Vector position)
    {
      //Conicoid function + r^4 term
      double f;
      double z = position.Z;
      double x = position.X;
      double y = position.Y;
      double r2 = x * x + y * y;
      double r_v2 = r2 / (r_curv * r_curv);
      double k = 1 + kappa;
      double c = r_curv / k;
      double sqrt = Math.Sqrt(1 - k * r_v2);

      double corr = 0;
      for (int i = 0; i < A_even.Length; i++)
      {
        corr += A_even[i] * Math.Pow(r2, i + 2);
      }

      f = z - c - corr + c * sqrt;
      return f;
    }

    public static double GetZComponent(double r_curv, double kappa, double[] A_even,
        double x, double y)
    {
      double r2 = x * x + y * y;
      return GetZComponent(r_curv, kappa, A_even, r2);
    }
    /// <summary>
    /// Sag z(r²) = c + corr - c·sqrt(1 - (1+kappa)r²/R²). Example: R = 10, kappa = 0, no
    /// coefficients, r² = 36 gives c = 10, sqrt(0.64) = 0.8, and z = 2, matching a radius-10
    /// sphere. kappa = -1 makes c divide by zero in this form.
    /// </summary>
    public static double GetZComponent(double r_curv, double kappa, double[] A_even,
        double r2)
    {
      //Conicoid with r^4 correction function
      double r_v2 = r2 / (r_curv * r_curv);
      double k = 1 + kappa;
      double c = r_curv / k;
      double sqrt = Math.Sqrt(1 - k * r_v2);

      double corr = 0;
      for (int i = 0; i < A_even.Length; i++)
      {
        corr += A_even[i] * Math.Pow(r2, i + 2);
      }

      return c + corr - c * sqrt;
    }
    #endregion

    #region Normal Vector
    /// <summary>
    /// Returns (∂sag/∂x, ∂sag/∂y, -1), which is opposite in sign to the gradient of
    /// AsphereFunction. The conic part uses the quotient-rule derivative of r²/(R(1+B)) with B =
    /// sqrt(1 - k·r²/R²). topLambda is the derivative of corr with respect to r², so multiplying by
    /// 2x or 2y gives the x or y slope.
    /// </summary>
    public static Vector AsphereNormalLocal(double r_curv, double kappa, double[] A_even, Vector position)
    {
      Vector normal;
      double x = position.X;
      double y = position.Y;
      double z = position.Z;
      double k = 1.0 + kappa;
      double r_v = r_curv;
      double r_v2 = k / (r_v * r_v); //k/(r^2)
      double r_v3 = k / r_v;//k/r
      double r = x * x + y * y;
      //Higher Order Correction
      double topLambda = 0; //4*A_(2-s)*r^(1-s) + total_sum 4*A_(1-s)*r^(1-s)
      for (int s = 0; s < A_even.Length; s++)
      {
        topLambda += (s + 2) * A_even[s] * Math.Pow(r, s + 1);
      }
      double topX = 2 * x * topLambda;
      double topY = 2 * y * topLambda;
      double bottom = 1 - r_v2 * r;
      bottom = Math.Sqrt(bottom);
      double xnum = 2 * x * r_v * (1 + bottom);
      double powerTerm = Math.Pow(bottom, -1);
      double xden = r * r_v3 * x * powerTerm;
      double xz = 1 + bottom;
      xz = Math.Pow(xz, 2);
      double denom = r_v * r_v * xz;
      double numX = (xnum + xden) / denom;
      numX += topX;
      double ynum = 2 * y * r_v * (1 + bottom);
      double yden = r * r_v3 * y * powerTerm;
      double numY = (ynum + yden) / denom;
      numY += topY;
      double numZ = -1;

      normal = new Vector(numX, numY, numZ); //Normal vector to the Aspheric Surface

      return normal;
    }
    #endregion

    #region Extra Methods
    /// <summary>
    /// Tests 1 - (1+kappa)r²/R² ≥ 0 with r as a radial distance. Any kappa ≤ -1 always passes
    /// because that term can't go negative. Example: R = 10, kappa = 0 passes for r ≤ 10.
    /// </summary>
    public static bool AsphereCheckSqrt(double rcurv, double kappa, double r)
    {
      //check to make sure that the square root will be non-negative
      if (kappa <= -1 || r <= Math.Abs(rcurv) / Math.Sqrt(1.0 + kappa))
        return true;
      else
        return false;
    }
    #endregion
    #endregion

    #region Conicoid
    #region Intersection
    /// <summary>
    /// Uses the implicit form x² + y² + (1+kappa)z² - 2Rz = 0. Along the ray this is c·t² + 2b·t +
    /// a = 0, so a here is the constant term and c the quadratic one. A tangent ray (zero
    /// discriminant) gives no hit. Results are ascending only while c &gt; 0.
    /// </summary>
    public static int ConicoidIntersection(Vector position, Vector direction, double rcurv, double kappa, ref double[] results)
    {
      double k1 = 1.0 + kappa;
      double a = (position.Z * k1 - 2 * rcurv) * position.Z
          + position.Y * position.Y
          + position.X * position.X;
      double b = (position.Z * k1 - rcurv) * direction.Z
          + position.Y * direction.Y
          + position.X * direction.X;

      double c = direction.X * direction.X
          + direction.Y * direction.Y
          + (k1) * direction.Z * direction.Z;


      double rt;
      double foo = b * b - c * a;
      if (foo <= 0.0)  //Metallic: Ray only on surface/Surface never intersects ray
      {
        return 0;
      }
      else  //Metallic: Line intersects twice
      {
        int hits = 0;
        foo = Math.Sqrt(foo);
        for (int i = 0; i < 2; i++)
        {
          rt = (-b + (i == 0 ? -1 : 1) * foo) / c;
          if (rt > 1.0E-10)
          {
            results[hits] = rt;
            hits++;
          }
        }
        return hits;
      }
    }
    #endregion

    #region Function
    public static double ConicoidFunction(double rcurv, double kappa, Vector position)
    {
      double z = position.Z;
      double r2 = position.X * position.X + position.Y * position.Y;
      double r_v2 = r2 / (rcurv * rcurv);
      double k = 1 + kappa;
      // Rationalised sag r²/(R(1 + sqrt(...))), equal to the asphere's c(1 - sqrt) form but still
      // finite at kappa = -1, where it is r²/(2R). Example: R = 10, kappa = 0, r² = 36 gives
      // 3.6/1.8 = 2.
      double res = z - r_v2 * rcurv / (1 + Math.Sqrt(1 - k * r_v2));

      return res;
    }
    /// <summary>
    /// Returns only the sag at r2, the same value as GetZComponent(rcurv, kappa, r2).
    /// </summary>
    public static double ConicoidFunction2(double rcurv, double kappa, double r2, double z)
    {

      double r_v2 = r2 / (rcurv * rcurv);
      double k = 1 + kappa;
      return r_v2 * rcurv / (1 + Math.Sqrt(1 - k * r_v2));
    }
    public static double GetZComponent(double rcurv, double kappa, double x, double y)
    {
      double r2 = x * x + y * y;
      return GetZComponent(rcurv, kappa, r2);
    }
    public static double GetZComponent(double rcurv, double kappa, double r2)
    {
      double r_v2 = r2 / (rcurv * rcurv);
      double k = 1 + kappa;
      return r_v2 * rcurv / (1 + Math.Sqrt(1 - k * r_v2));
    }
    #endregion
    #region Normal Vector
    public static Vector ConicoidNormalLocal(double rcurv, double kappa, Vector position)
    {
      // Half the gradient of x² + y² + (1+kappa)z² - 2Rz, so it has the same direction as the full
      // gradient.
      return new Vector(position.X, position.Y, position.Z * (1 + kappa) - rcurv);
    }
    #endregion

    public static bool ConicoidCheckSqrt(double rcurv, double kappa, double r)
    {
      if (kappa <= -1 || r <= Math.Abs(rcurv) / Math.Sqrt(1.0 + kappa))
        return true;
      else
        return false;
    }
    #endregion

    #region TruncatedCone
    #region Intersection
    //The conic must either be the outer or the inner part of the truncated cone
    //  ie:   |x| =  parallel to neither wall of the truncated cone and not perp.
    //        |				 _va--|
    //        |				 |	 /\  |<-- ra
    //        |				 |	 |		|
    //        |				 |	 |		|
    //        |			 	 \   /
    //        |               \_/--
    //        |                |
    //        |                | <-- rb
    //        |                |
    //        ---------------------------------> z axis
    //        |--zb

    public static int TruncatedConeIntersection(Vector position, Vector direction, double za, double ra, double zb, double rb, ref double[] results)
    {
      // Radius grows linearly from ra at za to rb at zb. f and g express the ray's z as a fraction
      // of that span, so the radius along the ray is zwid + ww·t. Solving x² + y² = radius² gives
      // a quadratic in half-b form. Up to two roots at or above 1e-10 are stored in mu before the
      // z-span check.
      double[] mu = new double[2];
      int[] l = new int[2];
      int num_sols = 0;
      int hits = 0;
      double	z;	//z-component of the intersection point/
      double		disc;

      double	w,			//Abbreviations for the quadratic equation to be solved
          f,
          g,
          zwid,
          rwid,
          ww,
          wa,
          aa;
      Vector incident;

      f = (position.Z - za) / (zb - za);	//Translation z <-> za
      g = direction.Z / (zb - za);

      rwid = rb - ra;						//Radii of cone
      zwid = ra + rwid * f;
      ww = rwid * g;
      incident = new Vector(position.X, position.Y, position.Z);

      w = incident.X * incident.X + incident.Y * incident.Y - zwid * zwid;

      aa = incident.X * direction.X + incident.Y * direction.Y - zwid * ww;
      wa = direction.X * direction.X + direction.Y * direction.Y - ww * ww;

      disc = aa * aa - wa * w;			//discriminant of RQE
      if (disc <= 0)
        num_sols = 0;	//no hit
      else
      {
        int i = 0, j = 0;
        for (j = 0; j < 2; j++)
        {
          // Math.Pow(-1, j) flips the sign: j = 0 takes the minus root, j = 1 the plus root.
          mu[i] = (-aa - Math.Pow(-1.0, j) * Math.Sqrt(disc)) / wa;
          if (mu[i] >= 1.0e-10)
          {
            i++;
          }
        }
        num_sols = i;
      }
      //Check to see whether hits are within part of the cone, or outside of it
      int jj = 0;
      while (jj < num_sols)
      {
        z = position.Z + mu[jj] * direction.Z;
        // The quadratic describes an infinite cone, so roots whose z falls outside the span
        // between za and zb, give or take 1e-10, are skipped.
        if (z > Math.Max(zb + (-1.0e-10), za) || z < Math.Min(zb, (za - 1.0e-10)))
        {
          jj++;
          continue;
        }
        results[hits++] = mu[jj];
        jj++;
      }

      return hits;			//the # of hits
    }
    #endregion

    #region Function
    /// <summary>
    /// Example: za = 0, ra = 1, zb = 2, rb = 3. At z = 1 the interpolated radius is (3·1 + 1·1)/2 =
    /// 2, so any point with x² + y² = 4 gives zero.
    /// </summary>
    public static double TruncatedConeFunction(double za, double ra, double zb, double rb, Vector position)
    {
      //This function needs to be ZERO on the surface of the truncated cone
      double r2 = position.X * position.X + position.Y * position.Y;
      double z = position.Z;

      //Determine radius of truncated cone at Z point:
      double foo = ((rb * (z - za) + ra * (zb - z)));
      double bar = (zb - za);
      double rzz = foo / (bar);
      return r2 - (rzz) * (rzz);
    }
    #endregion

    #region Normal Vector
    public static Vector TruncatedConeNormalLocal(double za, double ra, double zb, double rb, Vector position)
    {
      double z = position.Z;
      double rz = (rb * (z - za) + ra * (zb - z)) / (zb - za);
      // drz is radius·dradius/dz. The returned vector is half the gradient of
      // TruncatedConeFunction.
      double drz = rz * (rb - ra) / (zb - za);
      return new Vector(position.X, position.Y, -drz);
    }
    #endregion

    #endregion

    #region Torus
    #region Intersection
    /// <summary>
    /// Torus around the local z axis: (|p|² + a² - r²)² = 4a²(x² + y²). Substituting p + t·d gives
    /// (A4e·t² + A3e·t + A2e)² - 4a²(A1e·t² + A0e·t + x² + y²). Expanding gives the five
    /// coefficients from t⁴ down to the constant term. Up to four roots land in results, and fmax
    /// is solver scratch.
    /// </summary>
    public static int TorusIntersection(Vector position, Vector direction, double a, double r, ref double[] results)
    {
      //Get Solutions to Quartic Polynomial
      int[] fmax = new int[4];
      int num_sols = 0;
      double a2 = a * a - r * r; //a^2-b^2

      double tdirx2 = direction.X * direction.X; //tx^2
      double tdiry2 = direction.Y * direction.Y; //ty^2
      double tdirz2 = direction.Z * direction.Z;  //tz^2
      double x2 = position.X * position.X;  //x^2
      double y2 = position.Y * position.Y; //y^2
      double z2 = position.Z * position.Z;  //z^2
      double A4e = tdiry2 + tdirz2 + tdirx2;
      double A3e = 2 * (position.Y * direction.Y + position.Z * direction.Z + position.X * direction.X);
      double A2e = y2 + z2 + x2 + a2;
      double A1e = tdirx2 + tdiry2;
      double A0e = 2.0 * (position.X * direction.X + position.Y * direction.Y);

      double w2 = a * a;
      double we = A4e * A4e; //C4^2
      double Ce = 2 * A4e * A3e; //2C4C3
      double Be = 2 * A4e * A2e + A3e * A3e - 4.0 * w2 * A1e; //2C4C2 + C3^2 - 4*r^2*A1
      double Ae = -2.0 * (2.0 * w2 * A0e - A3e * A2e); //2*(2r^2A0-C3C2)
      double Ke = -(4.0 * w2 * (x2 + y2) - A2e * A2e); //(2r)^2A0 - C2^2

      PolynomialSolver.SolveQuartic_Sturm(we, Ce, Be, Ae, Ke, ref num_sols, ref results, ref fmax);

      return num_sols;
    }
    #endregion

    #region Function
    public static double TorusFunction(double a, double r, Vector position)
    {
      double x = position.X;
      double y = position.Y;
      double foo = x * x + y * y;
      double res = foo + position.Z * position.Z + a * a - r * r;
      // Example: a = 2, r = 1 at (3,0,0): foo = 9, res = 12, and 144 - 4·4·9 = 0, so the outer
      // equator lies on the surface.
      return res * res - 4.0 * a * a * foo;
    }
    #endregion

    #region Normal Vector
    public static Vector TorusNormalLocal(double a, double r, Vector position)
    {
      double a2 = a * a;
      double r2 = r * r;
      double a2_r2 = a2 - r2;
      double x2, y2, z2;
      double commonS, commonN;
      x2 = position.X * position.X;
      y2 = position.Y * position.Y;
      z2 = position.Z * position.Z;
      commonS = x2 + y2 + z2;
      commonN = -2.0 * a2 + a2_r2;
      // Exact gradient of TorusFunction. The x term is 4x(|p|² + a² - r² - 2a²), and commonN folds
      // in the -2a².
      return new Vector(4.0 * position.X * (commonS + commonN),
          4.0 * position.Y * (commonS + commonN), 4.0 * position.Z * (commonS + a2_r2));
    }
    #endregion
    #endregion

    #region Helper/Common Methods

    /// <summary>
    /// Returns the unit vector from the local point toward the origin. The plane and sphere UV
    /// mappings read their angles from it.
    /// </summary>
    private static Vector PositionToUV(Vector transformedPosition)
    {
      //Demand functions defined for all surfaces in their local coordinates
      //Convert unit normal to u, v coordinates
      // u from 0 to 1, corresponding to along plane, as a function of angle relative to X-Axis
      // v from 0 to 1, corresponding to normal to X-Axis direction

      return (-transformedPosition).Unit;
    }
    #endregion
  }

  /// <summary>
  /// Filters detector rays by their emitted state. SelectIf only turns Selected on, DeselectIf only
  /// turns it off, and SelectOnlyIf overwrites it. Chained calls therefore combine as OR, AND-NOT
  /// and reset. Example: starting false, SelectIf(true) then DeselectIf(true) leaves false.
  /// </summary>
  public class DetectorEntity
  {
    public DifRay EmittedRay;
    public DifVector IncidentDirection; //IP_x, IP_y, IP_z
    public bool Selected; //True/False

    public void SelectIf(bool condition)
    {
      Selected |= condition;
    }

    public void SelectOnlyIf(bool condition)
    {
      Selected = condition;
    }

    public void DeselectIf(bool condition)
    {
      Selected &= (!condition);
    }

    /// <summary>
    /// All threshold tests are strict, so a value exactly equal to x is neither greater nor lower.
    /// </summary>
    public bool IsXGreater(double x)
    {
      return EmittedRay.Position.X > x;
    }
    public bool IsXLower(double x)
    {
      return EmittedRay.Position.X < x;
    }
    public bool IsYGreater(double x)
    {
      return EmittedRay.Position.Y > x;
    }
    public bool IsYLower(double x)
    {
      return EmittedRay.Position.Y < x;
    }
    public bool IsZGreater(double x)
    {
      return EmittedRay.Position.Z > x;
    }
    public bool IsZLower(double x)
    {
      return EmittedRay.Position.Z < x;
    }

    /// <summary>
    /// A, B and C test the ray's direction components X, Y and Z.
    /// </summary>
    public bool IsAGreater(double x)
    {
      return EmittedRay.Direction.X > x;
    }
    public bool IsALower(double x)
    {
      return EmittedRay.Direction.X < x;
    }
    public bool IsBGreater(double x)
    {
      return EmittedRay.Direction.Y > x;
    }
    public bool IsBLower(double x)
    {
      return EmittedRay.Direction.Y < x;
    }
    public bool IsCGreater(double x)
    {
      return EmittedRay.Direction.Z > x;
    }
    public bool IsCLower(double x)
    {
      return EmittedRay.Direction.Z < x;
    }

    public bool IsJacobianGreater(double x)
    {
      return EmittedRay.Position.Jacobian_XY > x;
    }
    public bool IsJacobianLower(double x)
    {
      return EmittedRay.Position.Jacobian_XY < x;
    }

    //Real world units
    public bool IsFluxGreater(double x)
    {
      return EmittedRay.Flux > x;
    }   //Joules/Meter^2 or Watt/Meter^2 or Joules or Watts
    public bool IsFluxLower(double x)
    {
      return EmittedRay.Flux < x;
    }    //Joules/Meter^2 or Watt/Meter^2 or Joules or Watts
    public bool IsWavelengthGreater(double x)
    {
      return EmittedRay.Wavelength > x;
    }//Meters
    public bool IsWavelengthLower(double x)
    {
      return EmittedRay.Wavelength < x;
    }

    //Checking status, source and object
    public bool IsPropagated(int n)
    {
      // Exact equality, so each call selects one propagation count.
      return EmittedRay.PropagatedTimes == n;
    }          //Works for n=0
    public bool IsInMedium(int n)
    {
      return EmittedRay.MediumId == n;
    }        //Different mediums n=-1 is air
    public bool ComesFromObject(int n)
    {
      return EmittedRay.ObjectId == n;
    }       //Different objects n=-1 is start
    public bool ComesFromSource(int n)
    {
      return EmittedRay.SourceId == n;
    }     //Different sources, n=-1 is start

    public bool IsAlive()
    {
      // Any Status of zero or above counts as alive.
      return EmittedRay.Status >= 0; //Live and Absorbed means that the ray is showing up somewhere
    }
  }
}
