/*
 * Holds a vector in spherical form as a four-element array (rho, theta, phi, w) and converts it to
 * and from the Cartesian Vector. The implicit conversions both ways go through the Vector
 * constructor and ToCarthesianVector, so the Unit and axis properties build spherical values and
 * return them as Cartesian vectors.
 */
using System;

namespace RayTracerDataModel {
  /// <summary>
  /// Spherical vector class defined by (rho, theta, phi, w)
  /// </summary>
  public class SphericalVector {
    // Attributes ------
    // (rho, theta, phi, w)
    private double[] s;
    // Properties ------
    public double Rho {
      get { return s[0]; }
      set { s[0] = value; }
    }
    public double Theta {
      get { return s[1]; }
      set { s[1] = value; }
    }
    public double Phi {
      get { return s[2]; }
      set { s[2] = value; }
    }
    public double W {
      get { return s[3]; }
      set { s[3] = value; }
    }
    public double Length {
      get { return Rho; }
      set { Rho = value; }
    }
    /// <summary>
    /// The setter stores the given array itself, so this vector then shares it with the caller; the
    /// array needs four elements.
    /// </summary>
    public double[] S {
      get {
        return s;
      }
      set {
        s = value;
      }
    }
    public Vector Unit {
      get {
        return (Vector)new SphericalVector(1, s[1], s[2], 0);
      }
      // The setter ignores the assigned value and only sets rho to 1 and w to 0, keeping both
      // angles.
      set {
        Rho = 1;
        W = 0;
      }
    }
    public static Vector Ex {
      get {
        return (Vector)new SphericalVector(Vector.Ex);
      }
    }
    public static Vector Ey {
      get {
        return (Vector)new SphericalVector(Vector.Ey);
      }
    }
    public static Vector Ez {
      get {
        return (Vector)new SphericalVector(Vector.Ez);
      }
    }

    // ------ Constructors
    public SphericalVector() {
      s = new double[4];
      s[0] = 0;
      s[1] = 0;
      s[2] = 0;
      s[3] = 0;
    }
    public SphericalVector(double _x1, double _x2, double _x3, double _x4) {
      s = new double[4];
      s[0] = _x1;
      s[1] = _x2;
      s[2] = _x3;
      s[3] = _x4;
    }
    public SphericalVector(double[] from) {
      s = new double[4];
      for(int i = 0; i < 4; i++) {
        s[i] = from[i];
      }
    }
    public SphericalVector(SphericalVector v) {
      s = new double[4];
      for(int i = 0; i < 4; i++) {
        s[i] = v.s[i];
      }
    }
    // --------type conversions (Carthesian to spherical & viceversa) ------------
    public SphericalVector(Vector v) {
      s = new double[4];
      s[0] = Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z);
      // Theta is the polar angle from +z; for the zero vector rho is 0, and 0/0 makes theta NaN.
      s[1] = Math.Acos(v.Z / s[0]);
      // Atan2(y, x) keeps the quadrant; for example (-1,-1) gives -3pi/4. For x=0 and y!=0
      // the angle is ±pi/2, and on the z axis it is 0.
      s[2] = Math.Atan2(v.Y, v.X);
      s[3] = v.S[3];
    }

    public Vector ToCarthesianVector() {
      // Uses x = rho sin theta cos phi, y = rho sin theta sin phi and z = rho cos theta; w is
      // copied unchanged.
      return new Vector(s[0] * Math.Sin(s[1]) * Math.Cos(s[2]),
                        s[0] * Math.Sin(s[1]) * Math.Sin(s[2]),
                        s[0] * Math.Cos(s[1]),
                              s[3]);
    }
    public static implicit operator SphericalVector(Vector v) {
      return new SphericalVector(v);
    }
    public static implicit operator Vector(SphericalVector v) {
      return v.ToCarthesianVector();
    }
  }
}
