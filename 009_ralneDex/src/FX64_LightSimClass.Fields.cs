using System;
using System.Collections.Generic;

namespace ralneDex
{
    /// <summary>
    /// Members of the simulation that only the left-out copies hold (FX64_LightSimClass.7.2.cs,
    /// TORDARIX_LightSimClass.cs) and the files in the build use.
    /// </summary>
    public partial class FX64_LightSimClass
    {
        /// <summary>
        /// Volatile, so a stop or pause set on another thread is seen by the running loop.
        /// </summary>
        internal volatile bool bStopAnimation = false;

        internal volatile bool bPauseAnimation = false;

        private static Random rng = null;
        private static Classes.Gaussian gaussRng = null;

        private static bool invis = false;
        private static bool disabled = false;

        private long _lastHitUpdate = default(long);

        private double _growthStepTime;

        private List<GrowthLine> _growthLines = new List<GrowthLine>();

        private long _emittedRaysInResult;

        /// <summary>
        /// The frame time and the coordinates per colour that <see cref="GrowthAnimationState"/> works on.
        /// </summary>
        private sealed partial class GrowthAnimationState
        {
            internal double now;
            internal Dictionary<System.Drawing.Color, List<double>> result = new Dictionary<System.Drawing.Color, List<double>>();
        }

        /// <summary>
        /// Six values: the point at fraction from of the line, then the point at fraction to.
        /// </summary>
        private static List<double> GetCoordinatesOfPart(GrowthLine line, double from, double to)
        {
            var state = new GrowthAnimationState();
            state.AddSegment(System.Drawing.Color.Empty, line, from, to);
            return state.result[System.Drawing.Color.Empty];
        }
    }
}
