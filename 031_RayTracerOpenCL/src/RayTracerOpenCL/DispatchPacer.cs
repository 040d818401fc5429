using System;
using System.Threading;

// Self-paced dispatch for the GPU render: each portion is sized from how long the previous
// one took, aiming at TargetMs per kernel run, with a short pause after a stretch of busy time.
namespace RayTracerOpenCL
{
    internal sealed class DispatchPacer
    {
        private const double TargetMs = 25;
        private const long   BusyBeforePauseMs = 100;
        private const int    PauseMs = 10;            // lets the display driver flip frames between slices
        private const long   FirstPortion = 4096; // small enough to measure a slow machine, big enough for a fast one

        private long _portion = FirstPortion;
        private long _unit = 1;
        private long _busyMs;

        internal void Reset() { _portion = FirstPortion; _busyMs = 0; }

        // Whole number of "units" (the caller's row length) nearest to what this device did in TargetMs.
        internal long Portion(long maximum, long unit)
        {
            _unit = unit;
            // Rounds down to whole units but never below one unit, or below the maximum when that
            // is smaller. Example: portion 10000, maximum 50000, unit 640 gives 15 × 640 = 9600.
            return Math.Max(Math.Min(_portion, maximum) / unit * unit, Math.Min(unit, maximum));
        }

        internal void Done(long rays, long milliseconds)
        {
            // Proportional controller: the next portion is scaled by TargetMs / milliseconds,
            // with growth capped at 2x per slice.
            double factor = TargetMs / Math.Max(1, milliseconds);
            // Example: 4096 rays in 50 ms give a factor of 0.5, so 2048. The same rays in 10 ms
            // give a factor of 2.5, capped to 2, so 8192.
            long grown = Math.Max(1, (long)(rays * Math.Min(2.0, factor)));
            // Between 25 and 37.5 ms the portion stays unchanged. Under target it never shrinks,
            // because it takes the larger of the old portion and the grown one.
            if (milliseconds <= TargetMs)
                _portion = Math.Max(_portion, Math.Max(grown, rays + _unit));  // always earn at least one unit more
            else if (milliseconds > TargetMs * 1.5)
                _portion = grown;  // way over, shrink hard

            _busyMs += milliseconds;
            // Busy time accumulates across slices, so the pause comes after about 100 ms of GPU
            // work, however that work was split.
            if (_busyMs >= BusyBeforePauseMs)
            {
                Thread.Sleep(PauseMs);
                _busyMs = 0;
            }
        }
    }
}
