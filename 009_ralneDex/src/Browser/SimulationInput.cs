using System;

namespace ralneDex.Browser
{
    // The editable parts of the simulation input. They apply to the next simulation.
    internal sealed class SimulationInput
    {
        // The upper limit of a count field.
        internal const long Maximum = 100000;

        internal double Seconds;

        internal bool ShowPreview = false;

        // a hundred rays to start with
        internal long PreviewRays = SuggestedPreviewRays;

        internal bool Live = false;
        internal double LiveSeconds = SuggestedLiveSeconds;

        internal string Engine = "";

        /// <summary>
        /// !(Seconds &gt; 0) is also true for NaN, not only for zero or less.
        /// </summary>
        internal bool UsesSourceRays { get { return !Plant && (!Gpu || !(Seconds > 0)); } }

        internal bool SameAs(SimulationInput other)
        {
            // Engine and GpuDebugAvailable are not compared.
            return other != null && Seconds == other.Seconds && ShowPreview == other.ShowPreview
                   && PreviewRays == other.PreviewRays && Live == other.Live
                   && LiveSeconds == other.LiveSeconds && Gpu == other.Gpu
                   && GpuDebug == other.GpuDebug && Plant == other.Plant;
        }

        internal const long SuggestedPreviewRays = 100;
        internal bool Gpu;
        internal bool GpuDebug;
        internal bool GpuDebugAvailable;
        internal bool Plant;

        internal bool LivePossible { get { return (Gpu || Plant) && Seconds > 0; } }

        // The continuous capture runs for a chosen time.
        internal const double SuggestedLiveSeconds = 2;

        internal const double MinimumLiveSeconds = 0.5;

        internal const double MaximumLiveSeconds = 60;

        internal static double ParseLiveSeconds(string text, double fallback)
        {
            double number;
            // A comma counts as the decimal point. Signs are not allowed, so "-1" gives the
            // fallback.
            if (!double.TryParse((text ?? "").Trim().Replace(',', '.'),
                                 System.Globalization.NumberStyles.AllowDecimalPoint,
                                 System.Globalization.CultureInfo.InvariantCulture, out number))
                return fallback;
            // Clamped to 0.5..60 and rounded to one decimal with midpoints to even: "1,25" gives
            // 1.2, "100" gives 60 and "0.1" gives 0.5.
            return Math.Round(Math.Max(MinimumLiveSeconds, Math.Min(MaximumLiveSeconds, number)), 1);
        }

        // The largest unit (second, minute, hour) in which the seconds are a whole number.
        internal static void Split(double seconds, out long value, out int unit)
        {
            // 7200 gives 2 in unit 2, 120 gives 2 in unit 1, and 90 gives 90 in unit 0. The value
            // is clamped to 0..Maximum.
            unit = seconds >= 3600 && seconds % 3600 == 0 ? 2
                 : seconds >= 60 && seconds % 60 == 0 ? 1
                 : 0;
            value = Math.Max(0L, Math.Min(Maximum, (long)Math.Round(seconds / UnitSeconds[unit])));
        }

        // The value and the unit of a count field together.
        internal static double ToSeconds(long value, int unit)
        {
            // unit must be 0, 1 or 2.
            return value * UnitSeconds[unit];
        }

        internal static long Parse(string text, long fallback)
        {
            long value;
            // Text that is not a whole number gives the fallback; "-5" gives 0 and "250000" gives
            // Maximum.
            return !long.TryParse((text ?? "").Trim(), out value) ? fallback : Math.Max(0L, Math.Min(Maximum, value));
        }

        private static readonly double[] UnitSeconds = { 1, 60, 3600 };
    }
}
