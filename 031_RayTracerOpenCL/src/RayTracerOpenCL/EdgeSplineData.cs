using System.Collections.Generic;
using RayTracerData;
using Vector = RTMath.Vector;

namespace RayTracerOpenCL
{
    /// <summary>
    /// Segment kinds of an edge spline as the kernel reads them: a straight edge (ENDPOINT) or a
    /// rational quadratic Bezier arc (BEZIER).
    /// </summary>
    internal enum EdgeSegmentType
    {
        ENDPOINT = 0,
        BEZIER = 1
    }

    /// <summary>
    /// An edge spline flattened for the device: one type and one offset into args per segment.
    /// ENDPOINT: start x, y, end x, y. BEZIER: start x, y, control x, y, end x, y, weight.
    /// </summary>
    internal static class EdgeSplineData
    {
        public static void GetData(this EdgeSpline spline, out int[] types, out int[] indices, out double[] args)
        {
            Get(spline, false, out types, out indices, out args);
        }

        /// <summary>
        /// As GetData, with the x-z profile (z in place of y) that a revolved edge turns about.
        /// </summary>
        public static void GetDataXZ(this EdgeSpline spline, out int[] types, out int[] indices, out double[] args)
        {
            Get(spline, true, out types, out indices, out args);
        }

        private static void Get(EdgeSpline spline, bool xz, out int[] types, out int[] indices, out double[] args)
        {
            var t = new List<int>();
            var idx = new List<int>();
            var a = new List<double>();
            for (int i = 0; i < spline.NumberSegments; i++)
            {
                EdgeSegment segment = spline.GetSegment(i);
                idx.Add(a.Count);
                Add(a, segment.FirstPoint, xz);
                BezierSegment bezier = segment as BezierSegment;
                if (bezier != null)
                {
                    t.Add((int)EdgeSegmentType.BEZIER);
                    Add(a, bezier.WeightPoint, xz);
                    Add(a, bezier.LastPoint, xz);
                    a.Add(bezier.Weight);
                }
                else
                {
                    t.Add((int)EdgeSegmentType.ENDPOINT);
                    Add(a, segment.LastPoint, xz);
                }
            }
            types = t.ToArray();
            indices = idx.ToArray();
            args = a.ToArray();
        }

        private static void Add(List<double> args, Vector p, bool xz)
        {
            args.Add(p.X);
            args.Add(xz ? p.Z : p.Y);
        }
    }
}
