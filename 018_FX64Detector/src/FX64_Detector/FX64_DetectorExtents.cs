/*
 * Value type grouping a start point, an end point, two direction vectors and a scaling factor.
 */
namespace FX64_Detector
{
    public struct FX64_DetectorExtents
    {
        public DoublePrecsionPoint Start;
        public DoublePrecsionPoint End;
        public DoublePrecsionPoint VectorX;
        public DoublePrecsionPoint VectorY;
        public double scalingFactor;
    }
}
