/*
 * Holds three serializable animation settings behind plain get/set properties, defaulting to
 * unflipped, an ImpulsLength of 1 and a FrameCount of 1000.
 */
using System;

namespace ralneDex.Controls
{
    [Serializable]
    public class FX64_AnimationSettings
    {
        /// <summary>
        /// The setters below store any value as given, with no range check, so zero or negative
        /// lengths and counts are kept.
        /// </summary>
        private int _impulsLength = 1;
        private int _frameCount = 1000;
        private bool bFlipped = false;

        public bool BFlipped
        {
            get { return bFlipped; }
            set { bFlipped = value; }
        }
        public int ImpulsLength
        {
            get { return _impulsLength; }
            set { _impulsLength = value; }
        }
        public int FrameCount
        {
            get { return _frameCount; }
            set { _frameCount = value; }
        }
    }
}
