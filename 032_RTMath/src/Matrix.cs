using System;

namespace RTMath
{
    /// <summary>
    /// 4x4 homogeneous matrix of an affine map: the upper 3x3 block turns and scales, the fourth
    /// column (T) translates. A new matrix is the identity.
    /// </summary>
    public class Matrix
    {
        private double[,] m;

        public Matrix()
        {
            m = new double[4, 4];
            for (int i = 0; i < 4; i++) m[i, i] = 1;
        }

        public Matrix(double[,] from)
        {
            m = (double[,])from.Clone();
        }

        public Matrix(Matrix from) : this(from.m) { }

        /// <summary>
        /// Translation by the given vector.
        /// </summary>
        public Matrix(Vector translation) : this()
        {
            T = translation;
        }

        /// <summary>
        /// Matrix of the given columns: the axes v1, v2, v3 and the origin v4.
        /// </summary>
        public Matrix(Vector v1, Vector v2, Vector v3, Vector v4) : this()
        {
            Vector[] v = { v1, v2, v3, v4 };
            for (int j = 0; j < 4; j++)
            {
                m[0, j] = v[j].X; m[1, j] = v[j].Y; m[2, j] = v[j].Z;
            }
        }

        public double[,] M
        {
            get { return m; }
            set { m = value; }
        }

        public double this[int i, int j]
        {
            get { return m[i, j]; }
            set { m[i, j] = value; }
        }

        /// <summary>Columns of the matrix; V4 is the translation.</summary>
        public Vector V1 { get { return Column(0); } }
        public Vector V2 { get { return Column(1); } }
        public Vector V3 { get { return Column(2); } }
        public Vector V4 { get { return Column(3); } }

        private Vector Column(int j)
        {
            return new Vector(m[0, j], m[1, j], m[2, j]);
        }

        /// <summary>Translation part.</summary>
        public Vector T
        {
            get { return Column(3); }
            set { m[0, 3] = value.X; m[1, 3] = value.Y; m[2, 3] = value.Z; }
        }

        /// <summary>The first three diagonal entries (the homogeneous entry stays 1).</summary>
        public Vector Diagonal
        {
            get { return new Vector(m[0, 0], m[1, 1], m[2, 2]); }
            set { m[0, 0] = value.X; m[1, 1] = value.Y; m[2, 2] = value.Z; }
        }

        public void Set(Matrix from)
        {
            m = (double[,])from.m.Clone();
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            double[,] r = new double[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += a.m[i, k] * b.m[k, j];
                    r[i, j] = s;
                }
            return new Matrix(r);
        }

        /// <summary>
        /// Maps a point: the translation applies.
        /// </summary>
        public static Vector operator *(Matrix a, Vector v)
        {
            double[,] m = a.m;
            return new Vector(
                m[0, 0] * v.X + m[0, 1] * v.Y + m[0, 2] * v.Z + m[0, 3],
                m[1, 0] * v.X + m[1, 1] * v.Y + m[1, 2] * v.Z + m[1, 3],
                m[2, 0] * v.X + m[2, 1] * v.Y + m[2, 2] * v.Z + m[2, 3]);
        }

        public static Matrix operator *(double d, Matrix a)
        {
            Matrix r = new Matrix(a);
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++) r.m[i, j] *= d;
            return r;
        }

        public static Matrix operator *(Matrix a, double d) { return d * a; }

        /// <summary>
        /// Maps a direction: the upper 3x3 block only.
        /// </summary>
        public Vector MultiplyDirection(Vector v)
        {
            return new Vector(
                m[0, 0] * v.X + m[0, 1] * v.Y + m[0, 2] * v.Z,
                m[1, 0] * v.X + m[1, 1] * v.Y + m[1, 2] * v.Z,
                m[2, 0] * v.X + m[2, 1] * v.Y + m[2, 2] * v.Z);
        }

        /// <summary>
        /// Transposes the turning part; the origin goes along, so that for an orthonormal frame
        /// (a turn and a shift) the result is the inverse map.
        /// </summary>
        public Matrix Transpose()
        {
            Matrix r = new Matrix();
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++) r.m[i, j] = m[j, i];
            r.T = -r.MultiplyDirection(T);
            return r;
        }

        public static int SizeOf() { return 16 * sizeof(double); }

        /// <summary>
        /// Formats fill {0}..{15} with the entries row by row.
        /// </summary>
        public static string GetDefaultFormat()
        {
            return "  {0} {1} {2} {3}\n  {4} {5} {6} {7}\n  {8} {9} {10} {11}\n  {12} {13} {14} {15}";
        }

        public static string GetPythonFormat()
        {
            return "[[{0}, {1}, {2}, {3}], [{4}, {5}, {6}, {7}], [{8}, {9}, {10}, {11}], [{12}, {13}, {14}, {15}]]";
        }

        /// <summary>
        /// ASAP lists the translation before the three terms of each row; the last row is left out.
        /// </summary>
        public static string GetASAPFormat()
        {
            return "    {3} {0} {1} {2}\n    {7} {4} {5} {6}\n    {11} {8} {9} {10}";
        }

        public string Format(string format)
        {
            object[] e = new object[16];
            for (int i = 0; i < 16; i++) e[i] = SFormat.Format(m[i / 4, i % 4]);
            return string.Format(format, e);
        }

        public override string ToString()
        {
            return Format(GetDefaultFormat());
        }
    }
}
