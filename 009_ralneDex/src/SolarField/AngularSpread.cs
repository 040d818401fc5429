using System;

namespace ralneDex.SolarField;

/// <summary>
/// The sun's disk convolved with the normally distributed reflection error
/// of a mirror, tabulated once over the angle between the ideal ray and a
/// candidate ray.
/// </summary>
public sealed class AngularSpread
{
    const int Steps = 600;

    readonly double[] _table = new double[Steps + 2];
    public readonly double Limit;                           // beyond it the spread contributes nothing
    public readonly double Width;                           // characteristic width, for sampling density

    public AngularSpread(double disk, double sigma)
    {
        // Beyond five σ past the disk edge the density is treated as zero.
        Limit = disk + 5 * sigma;
        Width = Math.Sqrt(disk * disk / 4 + sigma * sigma);
        const int n = 400;

        for (int i = 0; i <= Steps; ++ i)
        {
            double angle = Limit * i / Steps;
            double inner = 0;
            for (int j = 0; j < n; ++ j)
            {
                double rho = disk * (j + 0.5) / n;
                double gap = (angle - rho) / sigma;
                // Gaussian terms beyond 9σ are negligible.
                if (Math.Abs(gap) >= 9) continue;
                // The exponential factor of I₀ is folded into the gaussian, so
                // large arguments do not overflow.
                var z = angle * rho / (sigma * sigma);
                // Integrating the gaussian around the azimuth gives I₀, and its exponent splits
                // into e^(−gap²/2)·e^(−z)·I₀(z).
                inner += rho * Math.Exp(-0.5 * gap * gap) * ScaledBessel(z);
            }
            // The constant does not matter, since the table is normalized below.
            _table[i] = inner * (disk / n) / (Math.PI * disk * disk * sigma * sigma);
        }

        // Normalize by the integral over the cone.
        double total = 0, step = Limit / Steps;
        for (int i = 0; i < Steps; ++ i)
            total += Math.PI * step * (_table[i] * (i * step) + _table[i + 1] * ((i + 1) * step));
        for (int i = 0; i <= Steps; ++ i) _table[i] /= total;
    }

    /// <summary>Spread density at an angle from the ideal ray (1/sr).</summary>
    public double At(double angle)
    {
        // Angles must be non-negative. At the limit index i + 1 would pass the last tabulated
        // point.
        if (angle >= Limit) return 0;
        double scaled = angle / Limit * Steps;
        int i = (int)scaled;
        return _table[i] + (_table[i + 1] - _table[i]) * (scaled - i);
    }

    /// <summary>e^(-x)·I₀(x), finite for every x ≥ 0, so the integrand can be formed directly.</summary>
    static double ScaledBessel(double x)
    {
        if (x < 3.75)
        {
            double y = x * x / 14.0625;
            return Math.Exp(-x) * (1 + y * (3.5156229 + y * (3.0899424 + y * (1.2067492 +
                   y * (0.2659732 + y * (0.0360768 + y * 0.0045813))))));
        }
        // In this range the series already excludes the factor e^x, so only the division by √x
        // remains.
        double z = 3.75 / x;
        return (0.39894228 + z * (0.01328592 + z * (0.00225319 + z * (-0.00157565 + z * (0.00916281 +
               z * (-0.02057706 + z * (0.02635537 + z * (-0.01647633 + z * 0.00392377)))))))) / Math.Sqrt(x);
    }
}
