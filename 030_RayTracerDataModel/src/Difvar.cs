/*
 * Implements forward-mode automatic differentiation: each Difvar carries a value plus a gradient
 * of up to three partial derivatives with respect to independent variables. Constructing one with
 * flag set makes it the next independent variable: its own slot is seeded with 1 and the static
 * counter nv, shared by all instances, advances. Operators and elementary functions build new
 * Difvars whose gradients follow the sum, product, quotient and chain rules over only the first nv
 * slots. Callers create their flagged variables first, compute, then call reset before starting a
 * new set.
 */
using System;

namespace RayTracerDataModel
{
    public class Difvar
    {
        /// <summary>
        /// Gradient length; at most this many flagged variables can exist between calls to reset,
        /// since a fourth would index past the end of dv.
        /// </summary>
        private const int MAXVAR = 3;
        /// <summary>
        /// Count of independent variables registered so far; operators, functions and ToString
        /// process only dv[0..nv-1], and any slots beyond stay zero.
        /// </summary>
        private static int nv = 0;

        private double v;
        /// <summary>
        /// Partial derivatives of v, with dv[j] taken against the j-th flagged variable.
        /// </summary>
        private double[] dv;

        public double V
        {
            get { return v; }
            set { v = value; }
        }
        public double[] Dv
        {
            get { return dv; }
            set { dv = value; }
        }

        public static double Nv
        {
            get { return nv; }
        }

        /// <summary>
        /// Without the flag the result is a constant with an all-zero gradient. With it, for
        /// example, the first flagged variable gets dv = [1,0,0] and the second gets [0,1,0].
        /// </summary>
        public Difvar(double x = 0.0, bool flag = false)
        {
            v = x;
            dv = new double[MAXVAR];
            for (int j = 0; j < MAXVAR; j++)
                dv[j] = 0.0;
            if (flag)
            {
                dv[nv] = 1.0;
                nv++;
            }
        }
        /// <summary>
        /// Copies all MAXVAR slots, not only the first nv, and never registers a new variable.
        /// </summary>
        public Difvar(Difvar x)
        {
            v = x.v;
            dv = new double[MAXVAR];
            for (int j = 0; j < MAXVAR; j++)
                dv[j] = x.dv[j];
        }
        /// <summary>
        /// Only rewinds the counter; existing Difvars keep their gradients, and the next flagged
        /// variable reuses slot 0.
        /// </summary>
        public static void reset()
        {
            nv = 0;
        }

        public override string ToString()
        {
            string st = "\nValue = " + v + " ";
            // Prints only the slots that are currently registered.
            for (int j = 0; j < nv; j++)
                st += "dv[" +  j  + "] = " + dv[j] + " ";
            return st;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            Difvar difVar = obj as Difvar;
            // Equality ignores the gradient, so two Difvars with equal values but different
            // derivatives are Equal, which is consistent with GetHashCode using v alone.
            return this.v.Equals(difVar.v);
        }

        public override int GetHashCode()
        {
            return v.GetHashCode();
        }

        // ===== Implicit Conversion ======================================
        public static implicit operator Difvar(double value)
        {
            // A plain double becomes a constant with zero gradient and is not counted as a
            // variable.
            return new Difvar(value);
        }

        // ===== Unary Operations =========================================
        public static Difvar operator +(Difvar a)
        {
            // Returns a new instance, so the result shares no array with a.
            Difvar ans = new Difvar();
            ans.v = a.v;
            for (int j = 0; j < nv; j++)
                ans.dv[j] = a.dv[j];
            return ans;
        }

        // ==== Arithmetic Operations to Compute the First Derivatives ======
        public static Difvar operator +(Difvar a, Difvar b)
        {
            Difvar ans = new Difvar();
            ans.v = a.v + b.v;
            // Sum rule: d(a+b) = da + db, added slot by slot.
            for (int j = 0; j < nv; j++)
                ans.dv[j] = a.dv[j] + b.dv[j];
            return ans;
        }
        public static Difvar operator +(double a, Difvar b)
        {
            Difvar ans = new Difvar();
            ans.v = a + b.v;
            // Adding a constant shifts the value and leaves the gradient unchanged.
            for (int j = 0; j < nv; j++)
                ans.dv[j] = b.dv[j];
            return ans;
        }
        public static Difvar operator +(Difvar a, double b)
        {
            Difvar ans = new Difvar();
            ans.v = a.v + b;
            for (int j = 0; j < nv; j++)
                ans.dv[j] = a.dv[j];
            return ans;
        }

        public static Difvar operator -(Difvar a)
        {
            Difvar ans = new Difvar();
            ans.v = -a.v;
            for (int j = 0; j < nv; j++)
            {
                ans.dv[j] = -a.dv[j];
            }
            return ans;
        }
        public static Difvar operator -(Difvar a, Difvar b)
        {
            Difvar ans = new Difvar();
            ans.v = a.v - b.v;
            for (int j = 0; j < nv; j++)
            {
                ans.dv[j] = a.dv[j] - b.dv[j];
            }
            return ans;
        }
        public static Difvar operator -(double a, Difvar b)
        {
            Difvar ans = new Difvar();
            ans.v = a - b.v;
            for (int j = 0; j < nv; j++)
            {
                // Subtracting from a constant flips the gradient's sign, because the constant's
                // own derivative is zero.
                ans.dv[j] = -b.dv[j];
            }
            return ans;
        }
        public static Difvar operator -(Difvar a, double b)
        {
            Difvar ans = new Difvar();
            ans.v = a.v - b;
            for (int j = 0; j < nv; j++)
            {
                ans.dv[j] = a.dv[j];
            }
            return ans;
        }

        public static Difvar operator *(Difvar a, Difvar b)
        {
            Difvar ans = new Difvar();
            ans.v = a.v * b.v;
            for (int j = 0; j < nv; j++)
            {
                // Product rule. With x = 2 flagged first ([1,0,0]) and y = 3 flagged second
                // ([0,1,0]), x*y gives v = 6 and dv = [3,2,0].
                ans.dv[j] = a.v * b.dv[j] + a.dv[j] * b.v;
            }
            return ans;
        }
        public static Difvar operator *(double a, Difvar b)
        {
            Difvar ans = new Difvar();
            ans.v = a * b.v;
            for (int j = 0; j < nv; j++)
            {
                ans.dv[j] = a * b.dv[j];
            }
            return ans;
        }
        public static Difvar operator *(Difvar a, double b)
        {
            Difvar ans = new Difvar();
            ans.v = a.v * b;
            for (int j = 0; j < nv; j++)
            {
                ans.dv[j] = a.dv[j] * b;
            }
            return ans;
        }
        public static DifVector operator *(Vector a, Difvar b)
        {
            // Scales the X, Y and Z components by b, making each a Difvar, and passes W through
            // unchanged.
            return (new DifVector(a.X * b, a.Y * b, a.Z * b, a.W));
        }
        public static DifVector operator *(Difvar a, Vector b)
        {
            return (new DifVector(a * b.X, a * b.Y, a * b.Z, b.W));
        }

        public static Difvar operator /(Difvar a, Difvar b)
        {
            Difvar ans = new Difvar();
            ans.v = a.v / b.v;
            for (int j = 0; j < nv; j++)
            {
                // Quotient rule (b·da − a·db)/b². For x = 2 and y = 4 with gradients [1,0,0] and
                // [0,1,0], x/y gives v = 0.5 and dv = [0.25, −0.125, 0].
                ans.dv[j] = (b.v * a.dv[j] - a.v * b.dv[j]) / (b.v * b.v);
            }
            return ans;
        }
        public static Difvar operator /(double a, Difvar b)
        {
            Difvar ans = new Difvar();
            ans.v = a / b.v;
            for (int j = 0; j < nv; j++)
            {
                // Derivative of a/b with a constant numerator is −a·db/b².
                ans.dv[j] = -a * b.dv[j] / (b.v * b.v);
            }
            return ans;
        }
        public static Difvar operator /(Difvar a, double b)
        {
            Difvar ans = new Difvar();
            ans.v = a.v / b;
            for (int j = 0; j < nv; j++)
            {
                ans.dv[j] = a.dv[j] / b;
            }
            return ans;
        }
        // ==== Arithmetic Operations to Compute the First Derivatives ======

        // ===============  Here the boolean equalities etc ===============
        public static bool operator >(Difvar a, Difvar b)
        {
            // All comparison operators look only at v, so branches taken on them carry no
            // derivative information.
            if (a.v > b.v)
                return true;
            return false;
        }
        public static bool operator >(Difvar a, double b)
        {
            if (a.v > b)
                return true;
            return false;
        }
        public static bool operator >(double a, Difvar b)
        {
            if (a > b.v)
                return true;
            return false;
        }
        public static bool operator <(Difvar a, Difvar b)
        {
            if (a.v < b.v)
                return true;
            return false;
        }
        public static bool operator <(Difvar a, double b)
        {
            if (a.v < b)
                return true;
            return false;
        }
        public static bool operator <(double a, Difvar b)
        {
            if (a < b.v)
                return true;
            return false;
        }
        public static bool operator >=(Difvar a, Difvar b)
        {
            if (a.v >= b.v)
                return true;
            return false;
        }
        public static bool operator >=(Difvar a, double b)
        {
            if (a.v >= b)
                return true;
            return false;
        }
        public static bool operator >=(double a, Difvar b)
        {
            if (a >= b.v)
                return true;
            return false;
        }
        public static bool operator <=(Difvar a, Difvar b)
        {
            if (a.v <= b.v)
                return true;
            return false;
        }
        public static bool operator <=(Difvar a, double b)
        {
            if (a.v <= b)
                return true;
            return false;
        }
        public static bool operator <=(double a, Difvar b)
        {
            if (a <= b.v)
                return true;
            return false;
        }
        public static bool operator ==(Difvar a, Difvar b)
        {
            if (a.v == b.v)
                return true;
            return false;
        }
        public static bool operator ==(Difvar a, double b)
        {
            if (a.v == b)
                return true;
            return false;
        }
        public static bool operator ==(double a, Difvar b)
        {
            if (a == b.v)
                return true;
            return false;
        }
        public static bool operator !=(Difvar a, Difvar b)
        {
            if (a.v != b.v)
                return true;
            return false;
        }
        public static bool operator !=(Difvar a, double b)
        {
            if (a.v != b)
                return true;
            return false;
        }
        public static bool operator !=(double a, Difvar b)
        {
            if (a != b.v)
                return true;
            return false;
        }
        // ===============  Here the boolean equalities etc ===============

        // ========  elementary functions -------------------------------
        protected static Difvar Chain(double f, double df, Difvar g)
        {
            // Chain rule step: f is the outer function's value at g.v and df is its slope there,
            // so every gradient slot of g is scaled by df.
            Difvar ans = new Difvar();
            ans.v = f;
            for (int j = 0; j < nv; j++)
                ans.dv[j] = df * g.dv[j];
            return ans;
        }
        public static Difvar Sqrt(Difvar x)
        {
            double sqrt = System.Math.Sqrt(x.v);
            // At x.v = 0 the value becomes 1e-16 instead of 0 and the slope 0.5/1e-16 = 5e15
            // instead of infinite.
            if (sqrt == 0)
                sqrt = 1e-16;
            return Chain(sqrt, (0.5 / sqrt), x);
        }
        public static Difvar Sin(Difvar x)
        {
            return Chain(System.Math.Sin(x.v), System.Math.Cos(x.v), x);
        }
        public static Difvar Cos(Difvar x)
        {
            return Chain(System.Math.Cos(x.v), -System.Math.Sin(x.v), x);
        }
        public static Difvar Tan(Difvar x)
        {
            // The derivative of tan is sec², formed here as the square of 1/cos.
            double t = 1.0 / System.Math.Cos(x.v);
            return Chain(System.Math.Tan(x.v), t * t, x);
        }
        public static Difvar Exp(Difvar x)
        {
            double ex = System.Math.Exp(x.v);
            return Chain(ex, ex, x);
        }
        public static Difvar Atan(Difvar x)
        {
            // d/dx atan(x) = 1/(1+x²); at x.v = 1 the slope is 0.5.
            double t = 1.0 / (1.0 + x.v * x.v);
            return Chain(System.Math.Atan(x.v), t, x);
        }
        public static Difvar Asin(Difvar x)
        {
            // d/dx asin(x) = 1/√(1−x²), with 1−x² written as (1+x)(1−x); for |x.v| ≥ 1 the slope
            // is infinite or NaN.
            double t = 1.0 / System.Math.Sqrt((1.0 + x.v) * (1.0 - x.v));
            return Chain(System.Math.Asin(x.v), t, x);
        }
        public static Difvar Acos(Difvar x)
        {
            double t = -1.0 / System.Math.Sqrt((1.0 + x.v) * (1.0 - x.v));
            return Chain(System.Math.Acos(x.v), t, x);
        }
        public static Difvar Log(Difvar x)
        {
            // d/dx ln(x) = 1/x; at x.v = 0 the slope is infinite.
            double t = 1.0 / x.v;
            return Chain(System.Math.Log(x.v), t, x);
        }
        public static Difvar Abs(Difvar x)
        {
            double d;
            // At exactly zero the slope is taken as +1.
            if (x.v >= 0)
                d = 1.0;
            else
                d = -1.0;
            return Chain(System.Math.Abs(x.v), d, x);
        }
        public static Difvar Pow(Difvar a, Difvar b)
        {
            // Computed as exp(b·ln a), so the value is NaN whenever a.v is negative, and for a.v =
            // 0 the logarithm is −∞.
            return (Exp(b * Log(a)));
        }
        public static Difvar Pow(double a, Difvar b)
        {
            // ln a is a constant here, so the result's gradient is a^b·ln(a)·db.
            return (Exp(b * System.Math.Log(a)));
        }
        public static Difvar Pow(Difvar a, double b)
        {
            Difvar ans = new Difvar();
            ans.v = System.Math.Pow(a.v, b);
            // Power rule with a constant exponent: for a.v = 2 and b = 3, the value is 8 and each
            // slot is multiplied by 3·2² = 12.
            double t = b * System.Math.Pow(a.v, b-1);
            for (int j = 0; j < nv; j++)
                ans.dv[j] = a.dv[j] * t;
            return ans;
        }
        public static Difvar Pow(Difvar a, int b)
        {
            Difvar ans = new Difvar();
            ans.v = System.Math.Pow(a.v, b);
            // Same power rule for an integer exponent; b is widened to double before Math.Pow is
            // called.
            double t = b * System.Math.Pow(a.v, b - 1);
            for (int j = 0; j < nv; j++)
                ans.dv[j] = a.dv[j] * t;
            return ans;
        }
        public static Difvar Radians(Difvar a)
        {
            // Evaluated left to right as (a/180)·π, so each gradient slot is scaled by π/180 as
            // well.
            return a / 180.0 * System.Math.PI;
        }
        public static Difvar Min(Difvar a, Difvar b)
        {
            // Compares values only; on a tie it returns a, and the same instance is returned
            // rather than a copy, which also holds for Max.
            if (a <= b) return a; else return b;
        }
        public static Difvar Max(Difvar a, Difvar b)
        {
            if (a >= b) return a; else return b;
        }
    }
}
