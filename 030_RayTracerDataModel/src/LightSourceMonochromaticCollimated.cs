/*
 * Emits monochromatic rays whose start points are drawn at random between x_min and x_max and
 * between y_min and y_max at z = 0, each starting along (0, 0, 1) before ModifyRay transforms it.
 * RaysDirection can override that direction for all later rays, scaling flux by its dot product
 * with the transformed direction. RayFirst/RayNext and both GenerateRays overloads all call
 * GenerateOneRay, which makes a fresh random draw on every call.
 */
using System;

namespace RayTracerDataModel
{
    public class LightSourceMonochromaticCollimated : LightSourceMonochromatic
    {
        double x_min;
        double x_max;
        double y_min;
        double y_max;
        DifVector direction;
        int nrays;
        RandomNumberGenerator rand;

        public LightSourceMonochromaticCollimated(Affine _transformation, double _wavelength,
                        int _nrays, double _x_min = 0.0, double _x_max = 1.0, double _y_min = 0.0, double _y_max = 1.0,
                        bool _directionSign = true)
                                : base(_transformation, _wavelength, _directionSign)
        {
            x_min = _x_min;
            x_max = _x_max;
            y_min = _y_min;
            y_max = _y_max;
            // Reversed bounds are swapped so GetRandomDouble receives the smaller value first.
            if (x_max < x_min)
            {
                double z = x_max;
                x_max = x_min;
                x_min = z;
            }
            if (y_max < y_min)
            {
                double z = y_max;
                y_max = y_min;
                y_min = z;
            }
            direction = null;

            nrays = _nrays;
            rand = new RandomNumberGenerator(RandomGeneratorType.MATHLIBRARY); ;
        }

        /// <summary>
        /// Kept as a vector copy without normalising, so the flux scale in GenerateOneRay is a
        /// cosine only when _direction has unit length.
        /// </summary>
        public void RaysDirection(DifVector _direction) { direction = new DifVector(VectorType.VECTOR, _direction); }

        public override int NRays { get { return nrays; } }
        private Ray GenerateOneRay()
        {
            Ray ray_;
            ray_ = new Ray(new DifVector(VectorType.POINT), new DifVector(0.0, 0.0, 1.0, 0.0), 1.0, wavelength, true);
            Difvar x0; Difvar y0;
            // How the start coordinates carry derivatives depends on Difvar.Nv: with 0 they are
            // built with the true flag, with 2 x and y become the first and second independent
            // variables (Dv seed 1), and with any other count both stay at 0 and no random value
            // is drawn.
            if (Difvar.Nv == 0)
            {
                x0 = new Difvar(rand.GetRandomDouble(x_min, x_max), true);
                y0 = new Difvar(rand.GetRandomDouble(y_min, y_max), true);
            }
            else if (Difvar.Nv == 2)
            {
                x0 = new Difvar(0.0, false);
                y0 = new Difvar(0.0, false);
                x0.V = rand.GetRandomDouble(x_min, x_max);
                x0.Dv[0] = 1;
                y0.V = rand.GetRandomDouble(y_min, y_max);
                y0.Dv[1] = 1;
            }
            else
            {
                x0 = new Difvar(0.0, false);
                y0 = new Difvar(0.0, false);
            }
            Difvar z0 = new Difvar(0.0, false);
            ray_.Position = new DifVector(VectorType.POINT, x0, y0, z0);
            Ray ret = ModifyRay(ray_);
            if (direction == null)
            {
                ret.Startdirection = (Vector)ret.Direction;
                ret.Startposition = (Vector)ret.Position;
                return ret;
            }
            // Flux is multiplied by the dot product of the transformed direction and the override,
            // then recorded as Startflux; start position and direction are recorded after the
            // override is applied.
            double cosangle = Vector.Dot((Vector)ret.Direction, (Vector)direction);
            ret.Direction = direction;
            ret.Flux *= cosangle;
            ret.Startflux = ret.Flux;
            ret.Startposition = (Vector)ret.Position;
            ret.Startdirection = (Vector)ret.Direction;
            return ret;
        }
        public override Ray RayFirst()
        {
            Ray ret = GenerateOneRay();
            generatedRays = 1;
            return ret;
        }
        public override Ray RayNext()
        {
            if (generatedRays >= nrays) throw (new System.IndexOutOfRangeException("too many rays"));
            Ray ret = GenerateOneRay();
            generatedRays++;
            return ret;
        }
        public override bool RayIsLast() { return (generatedRays >= nrays); }
        /// <summary>
        /// Appends min(nrays, maxCount) fresh rays, or nrays when maxCount &lt;= 0, and returns the
        /// list's total Count including earlier entries.
        /// </summary>
        public override int GenerateRays(ref System.Collections.Generic.List<Ray> outputRays, int maxCount = 0)
        {
            for (int i = 0; ((i < nrays) && ((maxCount <= 0) || (i < Math.Min(nrays, maxCount)))); i++)
            {
                outputRays.Add(GenerateOneRay());
            }
            return outputRays.Count;
        }
        /// <summary>
        /// Appends min(n, nrays - start) rays; start only shortens the count, and since each ray is
        /// a fresh random draw, the rays do not repeat those an earlier call made for the same
        /// indices.
        /// </summary>
        public override int GenerateRays(ref System.Collections.Generic.List<Ray> outputRays, int start, int n)
        {
            for (int i = start; ((i < nrays) && ((i - start) < n)); i++)
            {
                outputRays.Add(GenerateOneRay());
            }
            return outputRays.Count;
        }
    }
}
