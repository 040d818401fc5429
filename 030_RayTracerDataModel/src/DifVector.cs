using System;
using System.Linq;

namespace RayTracerDataModel {
    /// <summary>
    /// Four-component vector of Difvar values, so each component carries derivatives with respect
    /// to the active variables; W is 1 for points and 0 for directions.
    /// </summary>
    public class DifVector {


        // Part 1, class data

        private Difvar[] s;

        public Difvar X { get { return s[0]; } set { s[0] = value; } }
        public Difvar Y { get { return s[1]; } set { s[1] = value; } }
        public Difvar Z { get { return s[2]; } set { s[2] = value; } }
        public Difvar W { get { return s[3]; } set { s[3] = value; } }
        /// <summary>
        /// The setter stores the given array without copying, so later changes to that array show
        /// up in this vector.
        /// </summary>
        public Difvar[] S { get { return s; } set { s = value; } }
        // DifVector without parameters:  Default vector (0, 0, 0, 0)
        public DifVector() {
            s = new Difvar[4];
            for (int i = 0; i < 4; i++)
                s[i] = 0d;
        }

        // DifVector with x1, x2, x3, x4 constructor :
        // It implicitly converts from double to Difvar
        // and is defined as a non-variable vector
        public DifVector(double _x1, double _x2, double _x3, double _x4) {
            s = new Difvar[4];
            s[0] = _x1;
            s[1] = _x2;
            s[2] = _x3;
            s[3] = _x4;
        }

        // DifVector constructor from a double array of size 4
        // The elements are not variable by default.
        public DifVector(double[] from) {
            s = new Difvar[4];
            for (int i = 0; i < 4; i++)
                s[i] = from[i];
        }

        // DifVector constructor from a struct vector [4 doubles].
        // The elements are not variable by default.
        public DifVector(Vector v) {
            s = new Difvar[4];
            s[0] = v.X;
            s[1] = v.Y;
            s[2] = v.Z;
            s[3] = v.W;
        }

        // DifVector with x1, x2, x3, x4 constructor :
        // It is defined as a non-variable vector
        public DifVector(Difvar _x1, Difvar _x2, Difvar _x3, Difvar _x4) {
            s = new Difvar[4];
            s[0] = _x1;
            s[1] = _x2;
            s[2] = _x3;
            s[3] = _x4;
        }

        // DifVector constructor from a Difvar array of size 4:
        // It is defined as non-variable vector
        public DifVector(Difvar[] from) {
            s = new Difvar[4];
            for (int i = 0; i < 4; i++)
                s[i] = from[i];
        }

        // DifVector constructor from other DifVector:
        // The elements have the same properties (variability) as the ones in the other vector v
        public DifVector(DifVector v) {
            s = new Difvar[4];
            for (int i = 0; i < 4; i++)
                s[i] = v.s[i];
        }

        // DifVector with type constructor from other DifVector:
        // The types wo (with overwriting) are somewaht arbitrary. e.g. accelerating a 0det::normal by changing from determinant to normal
        // "VECTOR" or "POINT"
        // The elements have the same properties (variability) as the ones in the other vector v
        public DifVector(VectorType type, DifVector v) {
            s = new Difvar[4];
            for (int i = 0; i < 3; i++)
                s[i] = v.s[i];
            // Any type other than VECTOR and POINT keeps the source W.
            switch (type) {
                // VECTOR
                case VectorType.VECTOR:
                    s[3] = 0.0d;
                    break;
                // POINT
                case VectorType.POINT:
                    s[3] = 1.0d;
                    break;
                default:
                    s[3] = v.s[3];
                    break;
            }
        }

        // DifVector with type constructor:
        // The types wo (with overwriting) are somewaht arbitrary. e.g. accelerating a 0det::normal by changing from determinant to normal
        // "VECTOR" or "POINT"
        // The elements are nonvariable
        public DifVector(VectorType type) {
            s = new Difvar[4];
            for (int i = 0; i < 3; i++)
                s[i] = 0d;
            switch (type) {
                // VECTOR
                case VectorType.VECTOR:
                    s[3] = 0.0d;
                    break;
                // POINT
                case VectorType.POINT:
                    s[3] = 1.0d;
                    break;
                default:
                    s[3] = 0d;
                    break;
            }
        }
        // DifVector with type and x1, x2, x3 constructor :
        // The types wo (with overwriting) are somewaht arbitrary. e.g. accelerating a 0det::normal by changing from determinant to normal
        // "VECTOR" or "POINT"
        // It implicitly converts from double to Difvar
        // and is defined as a non-variable vector
        public DifVector(VectorType type, Difvar _x1, Difvar _x2, Difvar _x3) {
            s = new Difvar[4];
            s[0] = _x1;
            s[1] = _x2;
            s[2] = _x3;
            switch (type) {
                // VECTOR
                case VectorType.VECTOR:
                    s[3] = 0.0d;
                    break;
                // POINT
                case VectorType.POINT:
                    s[3] = 1.0d;
                    break;
                default:
                    s[3] = 0;
                    break;
            }
        }

        //DifVector dedicated constructors
        // DifVector with type and x1, x2, x3 constructor :
        // The types wo (with overwriting) are somewaht arbitrary. e.g. accelerating a 0det::normal by changing from determinant to normal
        // "VECTOR" or "POINT"
        // It implicitly converts from double to Difvar
        // and is defined as a non-variable vector
        public DifVector(VectorType type, double _x1, double _x2, double _x3) {
            s = new Difvar[4];
            s[0] = _x1;
            s[1] = _x2;
            s[2] = _x3;
            switch (type) {
                // VECTOR
                case VectorType.VECTOR:
                    s[3] = 0.0d;
                    break;
                // POINT
                case VectorType.POINT:
                    s[3] = 1.0d;
                    break;
                default:
                    s[3] = 0;
                    break;
            }
        }

        /* part 2, class methods */

        // 2.1, gets
        public Vector Vector {
            // Drops all derivatives and keeps only the values.
            get { return new Vector(X.V, Y.V, Z.V, W.V); }
            set {
                // Writes into the values of the existing components, leaving their derivatives
                // unchanged.
                X.V = value.X;
                Y.V = value.Y;
                Z.V = value.Z;
                W.V = value.W;
            }
        }
        // Returns the vector part of the DifVector only
        public DifVector Vec {
            get { return new DifVector(X, Y, Z, 0d); }
            set {
                X = value.X;
                Y = value.Y;
                Z = value.Z;
                W = 0d;
            }
        }
        // Returns the point part of the DifVector only
        public DifVector Point {
            get { return new DifVector(X, Y, Z, 1d); }
            set {
                X = value.X;
                Y = value.Y;
                Z = value.Z;
                W = 1d;
            }
        }
        public Difvar Length {
            get {
                Difvar a = X * X + Y * Y + Z * Z;
                // Sqrt is applied only to a positive sum, so a zero vector returns length 0
                // instead of taking the square root of 0.
                if (a.V > 0) { // Check for overflow
                    return Difvar.Sqrt(X * X + Y * Y + Z * Z);
                } else return a;
            }
            set {
                // Rescales x, y and z to the given length; a zero vector divides by zero here.
                Difvar l = Difvar.Sqrt(X * X + Y * Y + Z * Z);
                X *= value / l;
                Y *= value / l;
                Z *= value / l;
            }
        }
        public DifVector Unit {
            get {
                Difvar l = Length;
                // A zero-length vector is returned as a copy, unnormalised and with its original
                // W, instead of dividing by zero.
                if (l > 0.0d) {
                    // The result always has W = 0 even when this vector is a point.
                    return new DifVector(X / l, Y / l, Z / l, 0d);
                } else
                    return new DifVector(this);
            }
            set {
                Difvar l = value.Length;
                X = value.X / l;
                Y = value.Y / l;
                Z = value.Z / l;
                W = 0d;
            }
        }
        public double Jacobian_XY {
            get {
                // Only defined with exactly two active variables; any other count returns 0.
                if (Difvar.Nv == 2.0) {
                    return X.Dv[0] * Y.Dv[1] - X.Dv[1] * Y.Dv[0];
                }
                return 0;
            }
        }
        // 2.2, operators
        // The given operator act on the x, y, z, w  components of the DifVectors.
        // A variable value DifVector within variable [] of a bigger function
        // Finite differences would calculate wrong results.
        public static explicit operator Vector(DifVector v) {
            return new Vector(v.X.V, v.Y.V, v.Z.V, v.W.V);
        }
        public static explicit operator DifVector(Vector v) {
            return new DifVector(v);
        }
        public static DifVector operator +(DifVector a, DifVector b) {
            // Binary and unary operators keep the left operand's W, so point plus vector stays a
            // point and point minus point keeps W = 1.
            return new DifVector(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W);
        }
        public static DifVector operator -(DifVector a, DifVector b) {
            return new DifVector(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W);
        }
        public static DifVector operator -(DifVector a) {
            return new DifVector(-a.X, -a.Y, -a.Z, a.W);
        }
        public static DifVector operator +(DifVector a) {
            return new DifVector(a.X, a.Y, a.Z, a.W);
        }
        public static DifVector operator *(DifVector a, double b) {
            return new DifVector(a.X * b, a.Y * b, a.Z * b, a.W);
        }
        public static DifVector operator *(double a, DifVector b) {
            return new DifVector(a * b.X, a * b.Y, a * b.Z, b.W);
        }
        public static DifVector operator *(DifVector a, Difvar b) {
            return new DifVector(a.X * b, a.Y * b, a.Z * b, a.W);
        }
        public static DifVector operator *(Difvar a, DifVector b) {
            return new DifVector(a * b.X, a * b.Y, a * b.Z, b.W);
        }
        public static DifVector operator *(DifVector a, DifVector b) {
            // Component product including W, unlike the other operators.
            return new DifVector(a.X * b.X, a.Y * b.Y, a.Z * b.Z, a.W * b.W);
        }
        public static DifVector operator /(DifVector a, double b) {
            return new DifVector(a.X / b, a.Y / b, a.Z / b, a.W);
        }
        public static DifVector operator /(double a, DifVector b) {
            // Zero components of b divide by zero; W is taken from b.
            return new DifVector(a / b.X, a / b.Y, a / b.Z, b.W);
        }
        public static DifVector operator /(DifVector a, Difvar b) {
            return new DifVector(a.X / b, a.Y / b, a.Z / b, a.W);
        }
        public static DifVector operator /(Difvar a, DifVector b) {
            return new DifVector(a / b.X, a / b.Y, a / b.Z, b.W);
        }
        public static DifVector operator /(DifVector a, DifVector b) {
            return new DifVector(a.X / b.X, a.Y / b.Y, a.Z / b.Z, a.W);
        }

        // 2.3, DifVector methods:
        public static Difvar Dot(DifVector a, DifVector b) {
            // Uses x, y and z only; W is ignored, as in Cross and Length.
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }
        // Vector product
        public static DifVector Cross(DifVector a, DifVector b) {
            return new DifVector(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X, 0);
        }
        public Difvar DistanceTo(DifVector a) {
            return (this - a).Length;
        }
        // The function returns the lenght of the perpendicular vector and
        // also the (already twice allocated) parallel and perpendicular vectors.
        public static Difvar DecomposePerpPar(DifVector direction, DifVector normal, ref DifVector npar, ref DifVector nperp) {
            // normal is expected to be unit length; otherwise npar is scaled by its squared
            // length. Both ref outputs are replaced with new vectors.
            Difvar proj = Dot(normal, direction);
            npar = normal * proj;
            nperp = direction - npar;
            return nperp.Length;
        }

        // projects on to a hemisphere which was put into the directional cosines
        // Either normal or polar or stereographic projection can be used for cth, sph, cph, sph
        public static DifVector SetVectorDirection(double cth, double sth, double cph, double sph, Parametrisation parametrisation) {
            // With a variable count other than 0 or 2, the components stay constant and carry no
            // seeded derivatives.
            Difvar zz = new Difvar(0.0, false);
            Difvar yy = new Difvar(0.0, false);
            Difvar xx = new Difvar(0.0, false);
            switch (parametrisation) {
                // Setting the six X-Y vectorial components for stereographic projection of the sphere
                case Parametrisation.StereographicCoordinates:
                    Difvar eta = new Difvar(0.0, false);
                    Difvar xi = new Difvar(0.0, false);
                    // With no variables yet the components are created as variables; with two, the
                    // first seeds derivative slot 0 and the second slot 1.
                    if (Difvar.Nv == 0.0) {
                        // With cth = -1 the denominator 1 + cth is zero.
                        eta = new Difvar(2.0 * cph * sth / (1.0 + cth), true);
                        xi = new Difvar(2.0 * sph * sth / (1.0 + cth), true);
                    } else if (Difvar.Nv == 2.0) {
                        eta.V = 2.0 * cph * sth / (1.0 + cth);
                        eta.Dv[0] = 1.0;
                        xi.V = 2.0 * sph * sth / (1.0 + cth);
                        xi.Dv[1] = 1.0;
                    }
                    Difvar rad = eta * eta + xi * xi;    // x*x+y*y
                    // Inverse stereographic map: rad = 0 gives the pole (0, 0, 1), and rad = 4
                    // gives the equator.
                    Difvar den = 1.0 + 0.25 * rad;
                    xx = eta / den;
                    yy = xi / den;    // These are the metric X-Y
                    zz = (1.0 - 0.25 * rad) / den;    // This is metric z
                    break;

                // Setting the six X-Y vectorial components for AZ projection of the sphere
                case Parametrisation.PolarCoordinates:
                    Difvar Theta = new Difvar(0.0, false);
                    Difvar Phi = new Difvar(0.0, false);
                    if (Difvar.Nv == 0.0) {
                        Theta = new Difvar(Math.Asin(sth), true);
                        Phi = new Difvar(Math.Atan2(sph, cph), true);
                    } else if (Difvar.Nv == 2.0) {
                        Theta.V = Math.Asin(sth);
                        Theta.Dv[0] = 1.0;
                        Phi.V = Math.Atan2(sph, cph);
                        Phi.Dv[1] = 1.0;
                    }
                    Difvar cth_p = Difvar.Cos(Theta);
                    Difvar sth_p = Difvar.Sin(Theta);
                    Difvar cph_p = Difvar.Cos(Phi);
                    Difvar sph_p = Difvar.Sin(Phi);
                    xx = cph_p * sth_p;
                    yy = sph_p * sth_p;
                    zz = cth_p;
                    break;

                // Setting the six X-Y vectorial components for direction cosines projection of the sphere
                case Parametrisation.DirectionCosines:
                    if (Difvar.Nv == 0.0) {
                        xx = new Difvar(cph * sth, true);
                        yy = new Difvar(sph * sth, true);
                    } else if (Difvar.Nv == 2.0) {
                        xx.V = cph * sth;
                        xx.Dv[0] = 1.0;
                        yy.V = sph * sth;
                        yy.Dv[1] = 1.0;
                    }
                    // The square root requires xx^2 + yy^2 at most 1; the result is always the
                    // upper hemisphere, z at least 0.
                    zz = Difvar.Sqrt((1.0 - (xx * xx + yy * yy)));
                    break;
                default:
                    if (Difvar.Nv == 0.0) {
                        xx = new Difvar(cph * sth, true);
                        yy = new Difvar(sph * sth, true);
                    } else if (Difvar.Nv == 2.0) {
                        xx.V = cph * sth;
                        xx.Dv[0] = 1.0;
                        yy.V = sph * sth;
                        yy.Dv[1] = 1.0;
                    }
                    zz = Difvar.Sqrt((1.0 - (xx * xx + yy * yy)));
                    break;
            }
            DifVector vec = new DifVector(VectorType.VECTOR, xx, yy, zz);
            return vec;
        }
        public override string ToString() {
            // Components are joined with no separator.
            return "[" + s[0].ToString() + s[1].ToString() + s[2].ToString() + s[3].ToString() + "]";
        }
    }
}
