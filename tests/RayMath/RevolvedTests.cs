using System;
using RTMath;
using Xunit;

namespace Tests.RayMath
{
    [Collection("RTMath static")]
    public class RevolvedTests
    {
        // The profile r(z) turned about z; a ray P0 + tau·P1 meets the surface at the expected taus.
        [Theory]
        [InlineData(-5, 0, 2, 1, 0, 0, new double[] { 3, 7 })]          // cone r = z, horizontal ray at z = 2
        [InlineData(0, -3, 4, 0, 1, -1, new double[] { 3.5 })]         // slanted ray: its second crossing lies on the mirrored cone below
        public void RayMeetsRevolvedLine(double x0, double y0, double z0, double x1, double y1, double z1, double[] taus)
        {
            int n = 0; double[] t = new double[2], phi = new double[2], tau = new double[2];
            SweepAxis.HitRevolvedLine(x0, x1, y0, y1, z0, z1, 0, 0, 4, 4, ref n, ref t, ref phi, ref tau);
            Assert.Equal(taus.Length, n);
            Array.Sort(tau, 0, n);
            for (int i = 0; i < n; i++)
            {
                Assert.Equal(taus[i], tau[i], 9);
                double x = x0 + tau[i] * x1, y = y0 + tau[i] * y1, z = z0 + tau[i] * z1;
                Assert.Equal(Math.Sqrt(x * x + y * y), z, 9);   // on the cone
            }
        }

        [Theory]
        [InlineData(-5, 0, 0.5, 1, 0, 0)]         // horizontal ray: the profile height is solved first
        [InlineData(-5, 0.2, -0.5, 1, 0, 0.25)]   // slanted ray: quartic in the curve parameter
        public void RayMeetsRevolvedQuarterCircle(double x0, double y0, double z0, double x1, double y1, double z1)
        {
            // quarter of the unit circle from (r,z) = (1,0) to (0,1): the upper half of the unit sphere
            int n = 0; double[] t = new double[4], phi = new double[4], tau = new double[4];
            SweepAxis.HitRevolvedBezier2(x0, x1, y0, y1, z0, z1, 1, 0, 1, 1, 0, 1, Math.Sqrt(0.5), ref n, ref t, ref phi, ref tau);
            // expected: roots of |P0 + tau P1|² = 1 with z >= 0
            double a = x1 * x1 + y1 * y1 + z1 * z1, b = 2 * (x0 * x1 + y0 * y1 + z0 * z1), c = x0 * x0 + y0 * y0 + z0 * z0 - 1;
            double sq = Math.Sqrt(b * b - 4 * a * c);
            int expected = 0;
            foreach (double s in new[] { (-b - sq) / (2 * a), (-b + sq) / (2 * a) })
                if (z0 + s * z1 >= 0) { Assert.Contains(tau, v => Math.Abs(v - s) < 1e-7); expected++; }
            Assert.Equal(expected, n);
        }
    }
}
