/*
 * Mutable three-component vector of doubles that serves as both point and direction. Arithmetic
 * operators and the static unit vectors return new objects, while Set, the indexer, S and the
 * Length setter change a vector in place, so a Vector shared between owners changes for all of
 * them. Equality compares components exactly, and GetHashCode is built from the same components,
 * so equal vectors hash alike.
 */
using System;

namespace RTMath
{
    /// <summary>
    /// Three-component vector of doubles, used both for points and for directions.
    /// </summary>
    public class Vector
    {
        protected double x, y, z;

        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }
        public double Z { get { return z; } set { z = value; } }

        public Vector() { }

        public Vector(double _x, double _y, double _z)
        {
            x = _x; y = _y; z = _z;
        }

        public Vector(double[] from)
        {
            x = from[0]; y = from[1]; z = from[2];
        }

        public Vector(Vector v)
        {
            x = v.x; y = v.y; z = v.z;
        }

        public double[] S
        {
            // The getter returns a new array each time, so writing into that array leaves the
            // vector unchanged. The setter reads only the first three entries and needs at least
            // three.
            get { return new double[] { x, y, z }; }
            set { x = value[0]; y = value[1]; z = value[2]; }
        }

        public double this[int i]
        {
            // Any index other than 0 or 1 reaches z: v[2], v[5] and v[-1] all read and write the
            // third component.
            get { return i == 0 ? x : i == 1 ? y : z; }
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }

        /// <summary>
        /// Each read builds a new vector, so changing the result of X0 does not affect the next
        /// read.
        /// </summary>
        public static Vector X0 { get { return new Vector(0, 0, 0); } }
        public static Vector Ex { get { return new Vector(1, 0, 0); } }
        public static Vector Ey { get { return new Vector(0, 1, 0); } }
        public static Vector Ez { get { return new Vector(0, 0, 1); } }

        /// <summary>
        /// Setting the length scales the vector to it, keeping the direction.
        /// </summary>
        public double Length
        {
            get { return Math.Sqrt(x * x + y * y + z * z); }
            // Scales all three components by value divided by the current length, so the current
            // length must be nonzero. For example, (3, 4, 0) set to 10 gives a factor of 2 and
            // becomes (6, 8, 0). A negative value flips the direction.
            set { double l = Length; x *= value / l; y *= value / l; z *= value / l; }
        }

        /// <summary>
        /// Unit vector in the same direction; the zero vector stays as it is.
        /// </summary>
        public Vector Unit
        {
            get
            {
                double l = Length;
                return l > 0 ? new Vector(x / l, y / l, z / l) : new Vector(this);
            }
        }

        public void Set(double _x, double _y, double _z) { x = _x; y = _y; z = _z; }
        public void Set(Vector v) { Set(v.x, v.y, v.z); }

        public static Vector operator +(Vector a) { return new Vector(a); }
        public static Vector operator -(Vector a) { return new Vector(-a.x, -a.y, -a.z); }
        public static Vector operator +(Vector a, Vector b) { return new Vector(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector operator -(Vector a, Vector b) { return new Vector(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector operator *(Vector a, double b) { return new Vector(a.x * b, a.y * b, a.z * b); }
        public static Vector operator *(double a, Vector b) { return new Vector(a * b.x, a * b.y, a * b.z); }
        /// <summary>Element-wise product.</summary>
        public static Vector operator *(Vector a, Vector b) { return new Vector(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector operator /(Vector a, double b) { return new Vector(a.x / b, a.y / b, a.z / b); }
        /// <summary>
        /// Divides the scalar by each component: 6 / (1, 2, 3) gives (6, 3, 2).
        /// </summary>
        public static Vector operator /(double a, Vector b) { return new Vector(a / b.x, a / b.y, a / b.z); }
        public static Vector operator /(Vector a, Vector b) { return new Vector(a.x / b.x, a.y / b.y, a.z / b.z); }

        public static double Dot(Vector a, Vector b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static Vector Cross(Vector a, Vector b)
        {
            // Right-handed order: Cross(Ex, Ey) gives Ez, and swapping the arguments negates the
            // result.
            return new Vector(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public double DistanceTo(Vector a) { return (this - a).Length; }

        /// <summary>Vector that leads from a to b.</summary>
        public static Vector DistanceTo(Vector a, Vector b) { return b - a; }

        /// <summary>
        /// Splits direction into the part along normal (npar) and the rest (nperp); returns the
        /// length of the perpendicular part.
        /// </summary>
        public static double DecomposePerpPar(Vector direction, Vector normal, ref Vector npar, ref Vector nperp)
        {
            // npar is the projection only when normal has unit length; otherwise it comes out
            // scaled by the squared length of normal. For example, direction (1, 1, 0) and normal
            // (1, 0, 0) give npar (1, 0, 0) and nperp (0, 1, 0), and the method returns 1.
            npar = normal * Dot(normal, direction);
            nperp = direction - npar;
            return nperp.Length;
        }

        public static int SizeOf() { return 3 * sizeof(double); }

        public static string GetDefaultFormat() { return "{0}, {1}, {2}"; }
        public static string GetPythonFormat() { return "[{0}, {1}, {2}]"; }
        public static string GetASAPFormat() { return "{0} {1} {2}"; }

        /// <summary>
        /// Equal when all three components are equal.
        /// </summary>
        public static bool operator ==(Vector a, Vector b)
        {
            // The reference test also treats two nulls as equal before the null checks run.
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return a.x == b.x && a.y == b.y && a.z == b.z;
        }

        public static bool operator !=(Vector a, Vector b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is Vector && this == (Vector)obj; }

        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() * 397) ^ (z.GetHashCode() * 7919); }

        public string Format(string format)
        {
            return string.Format(format, SFormat.Format(x), SFormat.Format(y), SFormat.Format(z));
        }

        public override string ToString() { return Format("[{0}, {1}, {2}]"); }
    }
}
