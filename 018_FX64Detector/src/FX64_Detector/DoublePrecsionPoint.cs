/*
 * Mutable three-component point of doubles, with a helper that copies X, Y and Z, in that order,
 * into a new array.
 */
namespace FX64_Detector
{
    public struct DoublePrecsionPoint
    {
        public double X;
        public double Y;
        public double Z;

        public DoublePrecsionPoint(double X, double Y, double Z)
        {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
        }

        public double[] ToArray()
        {
            return new double[] { this.X, this.Y, this.Z };
        }
    }
}
