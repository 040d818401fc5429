using System;
using System.Drawing;
using System.Globalization;

// Where the detected light of a render is polarised, as a Stokes parameter vector averaged
// over a region and normalised to the flux over the same region.
namespace RayTracerOpenCL
{
    /// <summary>Average Stokes vector over a region, and what it means for a beam.</summary>
    public sealed class PolarizationSummary
    {
        /// <summary>Summed flux over the region.</summary>
        public double Flux;

        /// <summary>Linear (0/90 deg) and diagonal (45/135 deg) polarisation, normalised to Flux.</summary>
        public double S1, S2;

        /// <summary>Circular polarisation (right positive), normalised to Flux.</summary>
        public double S3;

        /// <summary>
        /// Length of the normalised vector, capped at 1.
        /// </summary>
        public double Degree => Math.Min(1, Math.Sqrt(S1 * S1 + S2 * S2 + S3 * S3));

        /// <summary>Linear polarisation direction in degrees: 0.5 * atan2(S2, S1).</summary>
        public double Angle => 0.5 * Math.Atan2(S2, S1) * 180.0 / Math.PI;

        /// <summary>Ellipticity in degrees (right positive), 45 = circular:
        /// 0.5 * asin(S3 / P).</summary>
        public double Ellipticity
        {
            get
            {
                double p = Math.Sqrt(S1 * S1 + S2 * S2 + S3 * S3);
                // A zero vector gives 0 instead of dividing by zero. The clamp keeps Asin defined
                // when rounding pushes S3/p past ±1, and the result lies within ±45.
                return p <= 0 ? 0 : 0.5 * Math.Asin(Math.Max(-1, Math.Min(1, S3 / p))) * 180.0 / Math.PI;
            }
        }

        /// <summary>Degrees below which the polarisation is called unpolarised: anything smaller is render
        /// noise, not a property of the medium.</summary>
        private const double UnpolarizedBelow = 0.02;

        /// <summary>Ellipticity (degrees) below which the result is called linear and names its direction.</summary>
        private const double LinearBelow = 5;

        /// <summary>Ellipticity above which it is called circular rather than elliptical.</summary>
        private const double CircularAbove = 40;

        public static PolarizationSummary Of(DetectorData data, Rectangle? window = null)
        {
            // Stokes must hold three planes with the same dimensions as Flux.
            if (data?.Stokes is null || data.Flux is null) return null;

            // The window is clipped to the array bounds. A window entirely outside gives zero flux
            // and therefore null.
            Rectangle r = window ?? new Rectangle(0, 0, data.Flux.GetLength(0), data.Flux.GetLength(1));
            double flux = 0, s1 = 0, s2 = 0, s3 = 0;
            for (int x = Math.Max(0, r.Left); x < Math.Min(data.Flux.GetLength(0), r.Right); x++)
                for (int y = Math.Max(0, r.Top); y < Math.Min(data.Flux.GetLength(1), r.Bottom); y++)
                {
                    flux += data.Flux[x, y];
                    s1 += data.Stokes[0][x, y];
                    s2 += data.Stokes[1][x, y];
                    s3 += data.Stokes[2][x, y];
                }

            // Written as !(flux > 0) so that NaN flux also returns null.
            return !(flux > 0) ? null : new PolarizationSummary { Flux = flux, S1 = s1 / flux, S2 = s2 / flux, S3 = s3 / flux };
        }

        /// <summary>Flux-weighted combination of two separately computed summaries.</summary>
        public static PolarizationSummary Combine(PolarizationSummary a, PolarizationSummary b)
        {
            // A null summary counts as empty, so combining with it returns the other one
            // unchanged.
            if (a is null) return b;
            if (b is null) return a;
            double flux = a.Flux + b.Flux;
            return new PolarizationSummary
            {
                Flux = flux,
                S1 = (a.S1 * a.Flux + b.S1 * b.Flux) / flux,
                S2 = (a.S2 * a.Flux + b.S2 * b.Flux) / flux,
                S3 = (a.S3 * a.Flux + b.S3 * b.Flux) / flux
            };
        }

        /// <summary>One-line summary - degree and the state it classifies as, not the raw vector.</summary>
        public string Describe(bool german)
        {
            string deg = (german ? "Grad " : "degree ") + (Degree * 100).ToString("0") + " %";
            if (Degree < UnpolarizedBelow) return (german ? "unpolarisiert, " : "unpolarised, ") + deg;
            double e = Ellipticity;
            string sense = e > 0
                ? (german ? "rechts" : "right")
                : (german ? "links" : "left");
            // Axes of -90 and 90 degrees are the same, so both read as 90. A small negative angle
            // can format as "-0" and reads as 0.
            string axis = Math.Round(Angle).ToString("0") == "-90" ? "90" : Math.Round(Angle).ToString("0");
            if (axis == "-0") axis = "0";
            // |e| below 5 is linear, above 40 is circular, and anything in between is elliptical.
            // Zero ellipticity counts as left, but that sense is only shown once |e| is at least
            // 5.
            if (Math.Abs(e) < LinearBelow) return "linear " + axis + "°, " + deg;
            if (Math.Abs(e) > CircularAbove) return (german ? "zirkular " : "circular ") + sense + ", " + deg;
            return (german ? "elliptisch " : "elliptical ") + sense + (german ? ", Achse " : ", axis ") + axis + "°, " + deg;
        }

        /// <summary>The three Stokes parameters as S_i/S_0.</summary>
        public string Parameters() => string.Format(CultureInfo.CurrentCulture,
            "{0:0.000} / {1:0.000} / {2:0.000}", Zero(S1), Zero(S2), Zero(S3));

        // A component that rounds to zero should read as "0.000", not as the minus signed noise
        // the sign of the accumulation happened to leave behind.
        private static double Zero(double v) => Math.Abs(v) < 5e-4 ? 0 : v;
    }
}
