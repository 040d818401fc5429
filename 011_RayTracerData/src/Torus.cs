/*
 * Models a torus around the local z axis, where a is the distance from the axis to the tube centre
 * and r is the tube radius. Intersection, normal and function calls forward to the shared torus
 * formulas with these two fields. Hits get zero u and v. The class also writes a and r, together
 * with the transformation, as ASAP, dictionary-style and plain text. For differential ray tracing
 * only the gradient is available.
 */
using System;
using RTMath;
using RTOptics;

namespace RayTracerData
{
  #region Torus Class
  public class Torus : SurfaceGeometry
  {
    #region Internal Objects
    private double a;
    private double r;
    #endregion

    #region Constructors
    public Torus(double _a, double _r)
    {
      this.a = _a;
      this.r = _r;
      this.localBox = GetLocalBox();
    }
    #endregion

    #region Properties
    /// <summary>
    /// The setters only assign, so localBox keeps the value computed in the constructor.
    /// </summary>
    public double A { get { return a; } set { a = value; } }
    public double R { get { return r; } set { r = value; } }
    public override int MaxHits { get { return 4; } }
    #endregion

    #region Functions that need to be overridden
    public override Box GetLocalExtents()
    {
      // Example: a = 2, r = 1 gives x and y in -3..3 and z in -1..1, enclosing the whole tube.
      return new Box(new Vector(-a - r, -a - r, -r), new Vector(a + r, a + r, r), true);
    }
    public override double Area
    {
      get { throw new NotImplementedException(); }
    }
    public override int IntersectWithTransformedRay(Ray transformedRay, ref double[] results, ref double[] us, ref double[] vs)
    {
      int hits = SurfaceIntersection.TorusIntersection(transformedRay.Position, transformedRay.Direction, a, r, ref results);
      // The torus has no surface parameterisation here, so every hit gets u = v = 0.
      for (int i = 0; i < hits; i++)
      {
        us[i] = 0; vs[i] = 0;
      }
      return hits;
    }

    //GetNormalLocal
    // Return normals to the torus
    public override Vector GetNormalLocal(Vector position)
    {
      return SurfaceIntersection.TorusNormalLocal(a, r, position);
    }
    //EvaluateFunctionLocal
    // Evaluates the torus function as a quartic polynomial
    public override double EvaluateFunctionLocal(Vector position)
    {
      return SurfaceIntersection.TorusFunction(a, r, position);
    }
    #endregion

    #region Overridden Binary IO Operations
    public static new int SizeOf()
    {
      return Geometry.SizeOf() + 16; //2 doubles
    }
    public int Copy(ref Torus to)
    {
      // A ref argument must match the parameter type exactly, so the Torus is first held in a
      // Geometry variable.
      Geometry Gto = to;
      int ret = base.Copy(ref Gto);

      to.r = this.r;
      to.a = this.a;

      return Torus.SizeOf() - 8; //-8 Bytes to account for padding memory
    }
    #endregion

    #region Functions that need to be overridden to do Differential Raytracing
    public override double EvaluateFunctionLocal(DifVector position)
    {
      throw new NotImplementedException("Torus for Differential Raytracing not yet implemented");
    }

    public override int IntersectWithTransformedRay(DifRay transformedRay, ref Difvar[] results)
    {
      throw new NotImplementedException("Torus for Differential Raytracing not yet implemented");
    }

    public override DifVector GetGradientLocal(DifVector position)
    {
      return SurfaceIntersectionDif.TorusNormalLocal(a, r, position);
    }
    #endregion

    #region I/O Methods
    public static string GetASAPFormat()
    {
      return "  TORUS Z 0 {0} {1}\n  {2}";
    }
    public override string ASAPString()
    {
      // {0} and {1} take a and r to six decimals, and {2} takes the transformation's own ASAP
      // text.
      return ASAPBaseString() + String.Format(GetASAPFormat(),
        RTMath.SFormat.Format(a, "0.000000"), RTMath.SFormat.Format(r, "0.000000"),
        transformation.ASAPString());
    }

    public static string GetPythonFormat()
    {
      // Doubled braces are escapes in String.Format, so the output is a literal dictionary with a,
      // r and the transformation filled in.
      return "{{\"type\": \"torus\", \"a\": {0}, \"r\": {1}, \"transformation\": {2}}}";
    }
    public string PythonString(string varname = "")
    {
      // A null or empty varname gives the bare dictionary text; otherwise it is prefixed with
      // "varname = ".
      if (varname == null || varname == "") return String.Format(GetPythonFormat(),
        RTMath.SFormat.Format(a, "0.000000"), RTMath.SFormat.Format(r, "0.000000"),
        transformation.PythonString());
      else return String.Format(varname + " = " + GetPythonFormat(),
          RTMath.SFormat.Format(a, "0.000000"), RTMath.SFormat.Format(r, "0.000000"),
          transformation.PythonString());
    }

    public string Format(string format, string affineFormat, string matrixFormat)
    {
      return String.Format(format, RTMath.SFormat.Format(a, "0.000000"), RTMath.SFormat.Format(r, "0.000000"),
        transformation.Format(affineFormat, matrixFormat));
    }
    public static string GetDefaultFormat()
    {
      return "Torus:\n a = {0}, r = {1}\n Affine:\n{2}";
    }
    public override string ToString()
    {
      return this.Format(GetDefaultFormat(), Affine.GetDefaultFormat(), Matrix.GetDefaultFormat());
    }
    #endregion
  }
  #endregion
}
