using System;
using RTMath;
using RayTracerOpenCL.OCLDouble;

namespace RayTracerOpenCL
{
    /// <summary>
    /// Conversions between the RTMath types and the device structs, and the host-side transform of
    /// device vectors.
    /// </summary>
    internal static class Extentions
    {
        public static oclMatrix ToOCL(this Matrix matrix)
        {
            oclMatrix m = new oclMatrix();
            for (int row = 0; row < 4; row++)
                for (int col = 0; col < 4; col++)
                    m[row, col] = matrix[row, col];
            return m;
        }

        public static oclAffine ToOCL(this Affine affine)
        {
            oclAffine a = new oclAffine();
            a.m = affine.MatrixForward.ToOCL();
            a.mi = affine.MatrixInverse.ToOCL();
            a.rotated = (short)(affine.Rotated ? 1 : 0);
            a.transformed = (short)(affine.Transformed ? 1 : 0);
            return a;
        }

        /// <summary>
        /// m applied to a point (w = 1, the translation applies) or a direction (w = 0), with the
        /// flags as Affine uses them: rotated means the full matrix, transformed alone a
        /// translation, neither the identity.
        /// </summary>
        public static oclVector ApplyTransformation(oclAffine by, oclVector original, bool isPoint)
        {
            oclVector v = new oclVector(original.x, original.y, original.z, isPoint ? 1 : 0);
            if (by.rotated != 0)
                return by.m * v;
            if (by.transformed != 0)
                return new oclVector(v.x + by.m.m3 * v.w, v.y + by.m.m7 * v.w, v.z + by.m.m11 * v.w, v.w);
            return v;
        }

        public static bool WithinTolerance(this double value1, double value2, double tolerance)
        {
            return Math.Abs(value1 - value2) <= tolerance;
        }
    }
}
