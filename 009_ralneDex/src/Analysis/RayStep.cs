/*
 * Records one traced ray step as position, direction, flux and surface index, with RayEnd naming
 * how a trace ended.
 */
namespace ralneDex.Analysis
{
    internal enum RayEnd
    {
        Detector = 0,
        Left = 1,
        Absorbed = 2,
        Limit = 3,
        Other = 4
    }

    internal struct RayStep
    {
        public double X;
        public double Y;
        public double Z;
        public double Dx;
        public double Dy;
        public double Dz;
        public double Flux;
        public int Surface;
    }
}
