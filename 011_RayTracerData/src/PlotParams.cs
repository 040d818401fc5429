/*
 * Bundles plotting options: the colour scale, two oblique angles, and an Affine built from a fixed
 * sequence of rotations chosen by the 2D window. ZSign is set true only for the XZ window. The
 * oblique angles are passed to RotateX and RotateZ unconverted, so they must be in the same unit
 * that Radians produces for the fixed rotations.
 */
using System;
using RTMath;

namespace RayTracerData
{
    public class PlotParams
    {
        public PlotColorScale Scale;
        public double ObliqueTheta;
        public double ObliquePhi;
        public Affine Af;
        public bool ZSign;

        /// <summary>
        /// Chains to the main constructor with both oblique angles set to 0.
        /// </summary>
        public PlotParams(Window2D window = Window2D.D2,
            PlotColorScale scale = PlotColorScale.ColorScale_Matlab)
            : this(window, 0.0, 0.0, scale)
        {
            ;
        }

        public PlotParams(Window2D window,
            double _obliqueTheta, double _obliquePhi,
            PlotColorScale scale = PlotColorScale.ColorScale_Matlab)
        {
            Scale = scale;
            ObliqueTheta = _obliqueTheta;
            ObliquePhi = _obliquePhi;
            Af = new Affine();

            // For the D2 window only the oblique rotations apply. A window value with no case adds
            // no rotations to Af and leaves ZSign false.
            switch (window)
            {
                case Window2D.D2:
                    ZSign = false;
                    Af.RotateX(ObliqueTheta);
                    Af.RotateZ(ObliquePhi);
                    break;
                case Window2D.XZ:
                    ZSign = true;
                    Af.RotateX(Radians(-90.0));
                    Af.RotateY(Radians(180.0));
                    Af.RotateZ(Radians(180.0));
                    Af.RotateX(ObliqueTheta);
                    Af.RotateZ(ObliquePhi);
                    break;
                case Window2D.YZ:
                    ZSign = false;
                    Af.RotateX(Radians(-90.0));
                    Af.RotateZ(Radians(90.0));
                    Af.RotateX(Radians(180.0));
                    Af.RotateZ(Radians(180.0));
                    Af.RotateX(ObliqueTheta);
                    Af.RotateZ(ObliquePhi);
                    break;
            }
        }

        /// <summary>
        /// Returns a new instance on each read, so changes made to one do not carry over to the
        /// next.
        /// </summary>
        public static PlotParams Default
        {
            get
            {
                return new PlotParams(Window2D.D2, PlotColorScale.ColorScale_Matlab);
            }
        }

        /// <summary>
        /// Example: Degrees(Math.PI) gives 180, and Radians(180) gives Math.PI.
        /// </summary>
        public static double Degrees(double rad)
        {
            // 180 / Pi
            return rad / Math.PI * 180.0;
        }

        public static double Radians(double deg)
        {
            // Pi / 180
            return deg * Math.PI / 180.0;
        }
    }
}
