using System;

namespace ralneDex
{
    /// <summary>
    /// Vector and matrix helpers on plain arrays (also named TORDARIX_Math): points and vectors
    /// are double[3], matrices 4×4 either as 16 values row by row (double[]) or as double[4,4]
    /// (GetMatrixData). A matrix acts on column vectors as the CAD system's matrices do: the
    /// translation is the last column, M·p.
    /// </summary>
    public static class FX64_Math
    {
        /// <summary>The vector from p1 to p2.</summary>
        public static double[] VectorTo(double[] p1, double[] p2)
        {
            return new double[] { p2[0] - p1[0], p2[1] - p1[1], p2[2] - p1[2] };
        }

        /// <summary>The point p moved by the vector v.</summary>
        public static double[] TranslatePoint(double[] p, double[] v)
        {
            return new double[] { p[0] + v[0], p[1] + v[1], p[2] + v[2] };
        }

        public static double GetVectorLength(double[] v)
        {
            return Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
        }

        /// <summary>
        /// The vector in its direction with the given length; a negative length reverses it. A
        /// zero vector stays zero.
        /// </summary>
        public static double[] SetVectorLength(double[] v, double length)
        {
            double current = GetVectorLength(v);
            if (current == 0) return new double[] { 0, 0, 0 };
            double k = length / current;
            return new double[] { v[0] * k, v[1] * k, v[2] * k };
        }

        public static double PointDistance(double[] p1, double[] p2)
        {
            return GetVectorLength(VectorTo(p1, p2));
        }

        public static double[] CrossProduct(double[] a, double[] b)
        {
            return new double[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        }

        public static double DotProduct(double[] a, double[] b)
        {
            return a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
        }

        /// <summary>The angle between two vectors in radians, 0..π.</summary>
        public static double AngleTo(double[] a, double[] b)
        {
            double lengths = GetVectorLength(a) * GetVectorLength(b);
            if (lengths == 0) return 0;
            double cos = DotProduct(a, b) / lengths;
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos)));
        }

        /// <summary>True when the two vectors point along one line (either way), compared to the given decimals.</summary>
        public static bool VectorParallel(double[] a, double[] b, int decimals)
        {
            double[] cross = CrossProduct(SetVectorLength(a, 1), SetVectorLength(b, 1));
            return Math.Round(GetVectorLength(cross), decimals) == 0;
        }

        public static bool PointEqual(double[] p1, double[] p2, int decimals)
        {
            return Math.Round(p1[0] - p2[0], decimals) == 0 && Math.Round(p1[1] - p2[1], decimals) == 0 && Math.Round(p1[2] - p2[2], decimals) == 0;
        }

        /// <summary>
        /// The polar angle theta from +Z, the azimuth phi in the XY plane from +X, and the length
        /// (SphericalToCartesian the other way round).
        /// </summary>
        public static void CartesianToSpherical(double[] v, out double theta, out double phi, out double radius)
        {
            radius = GetVectorLength(v);
            theta = radius == 0 ? 0 : Math.Acos(Math.Max(-1.0, Math.Min(1.0, v[2] / radius)));
            phi = Math.Atan2(v[1], v[0]);
        }

        public static double[] SphericalToCartesian(double theta, double phi, double radius)
        {
            return new double[] { radius * Math.Sin(theta) * Math.Cos(phi), radius * Math.Sin(theta) * Math.Sin(phi), radius * Math.Cos(theta) };
        }

        /// <summary>Rotation about the Y axis by angle (radians), 16 values row by row.</summary>
        public static double[] RotateMatrixY(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new double[] { c, 0, s, 0, 0, 1, 0, 0, -s, 0, c, 0, 0, 0, 0, 1 };
        }

        /// <summary>Rotation about the Z axis by angle (radians), 16 values row by row.</summary>
        public static double[] RotateMatrixZ(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new double[] { c, -s, 0, 0, s, c, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        }

        /// <summary>The product a·b of two 4×4 matrices (16 values row by row).</summary>
        public static double[] MultiplyMatrix(double[] a, double[] b)
        {
            double[] result = new double[16];
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                {
                    double sum = 0;
                    for (int k = 0; k < 4; k++) sum += a[r * 4 + k] * b[k * 4 + c];
                    result[r * 4 + c] = sum;
                }
            return result;
        }

        /// <summary>The vector turned by the matrix (its translation is left out).</summary>
        public static double[] TransformVector(double[] v, double[] m)
        {
            return new double[] {
                m[0] * v[0] + m[1] * v[1] + m[2] * v[2],
                m[4] * v[0] + m[5] * v[1] + m[6] * v[2],
                m[8] * v[0] + m[9] * v[1] + m[10] * v[2] };
        }

        public static double[] TransformVector(double[] v, double[,] m)
        {
            return new double[] {
                m[0, 0] * v[0] + m[0, 1] * v[1] + m[0, 2] * v[2],
                m[1, 0] * v[0] + m[1, 1] * v[1] + m[1, 2] * v[2],
                m[2, 0] * v[0] + m[2, 1] * v[1] + m[2, 2] * v[2] };
        }

        /// <summary>The point moved by the matrix (turned, then translated).</summary>
        public static double[] TransformPoint(double[] p, double[] m)
        {
            double[] v = TransformVector(p, m);
            return new double[] { v[0] + m[3], v[1] + m[7], v[2] + m[11] };
        }

        public static double[] TransformPoint(double[] p, double[,] m)
        {
            double[] v = TransformVector(p, m);
            return new double[] { v[0] + m[0, 3], v[1] + m[1, 3], v[2] + m[2, 3] };
        }

        /// <summary>The cells of a CAD matrix as double[4,4], [row, column].</summary>
        public static double[,] GetMatrixData(Inventor.Matrix matrix)
        {
            double[,] data = new double[4, 4];
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    data[r, c] = matrix.get_Cell(r + 1, c + 1);
            return data;
        }
    }
}
