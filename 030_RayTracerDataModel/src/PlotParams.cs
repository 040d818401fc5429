/*
 * Bundles a color scale and oblique viewing angles with a rotation Af chosen by the 2D window;
 * Point3dContainer applies Af's inverse to bring data into window coordinates.
 */
using System.Linq;

namespace RayTracerDataModel
{
    public class PlotParams
    {
        public PlotColorScale Scale;
        public double ObliqueTheta;
        public double ObliquePhi;
        public Affine Af; // affine (which for now was only rotation) transformation for proper mapping

        public bool ZSign;

        // plot parameters which define plot output from given data 
        public PlotParams(Window2D window = Window2D.XY, PlotColorScale scale = PlotColorScale.ColorScale_Matlab) : this(window, 0, 0, scale) { }

        /// <summary>
        /// XZ and YZ first rotate by fixed quarter and half turns and then apply the same oblique
        /// rotations as XY, in the listed order, which matters because rotations do not commute.
        /// The oblique angles reach RotateX and RotateZ unconverted, unlike the fixed angles, which
        /// go through MathLib.Radians.
        /// </summary>
        public PlotParams(Window2D window, double _obliqueTheta , double _obliquePhi, PlotColorScale scale = PlotColorScale.ColorScale_Matlab)
        {
            Scale = scale;

            ObliqueTheta = _obliqueTheta;
            ObliquePhi = _obliquePhi;

            Af = new Affine();
            switch (window)
            {
                // An unlisted window leaves Af unrotated and ZSign false.
                default:
                    break;
                case Window2D.XY:
                    ZSign = false;
                    Af.RotateX(ObliqueTheta);
                    Af.RotateZ(ObliquePhi);
                    break;
                case Window2D.XZ:
                    ZSign = true;
                    Af.RotateX(MathLib.Radians(-90));
                    Af.RotateY(MathLib.Radians(180));
                    Af.RotateZ(MathLib.Radians(180));
                    Af.RotateX(ObliqueTheta);
                    Af.RotateZ(ObliquePhi);
                    break;
                case Window2D.YZ:
                    ZSign = false;
                    Af.RotateX(MathLib.Radians(-90));
                    Af.RotateZ(MathLib.Radians(90));
                    Af.RotateX(MathLib.Radians(180));
                    Af.RotateZ(MathLib.Radians(180));
                    Af.RotateX(ObliqueTheta);
                    Af.RotateZ(ObliquePhi);
                    break;
            }

        }


        public static PlotParams Default
        {
            get
            {
                return new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
            }
        }
    }
}
