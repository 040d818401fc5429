/*
 * Emits monochromatic rays sharing one start point, with directions drawn at random inside a
 * polar-angle band using either a Lambertian or an isotropic distribution. The constructor clamps
 * and orders the angle limits and keeps only their cosines; GenerateOneRay asks the random
 * generator for a direction, passes the ray through ModifyRay and records its start position and
 * direction. RayFirst/RayNext and both GenerateRays overloads all draw fresh rays, bounded by
 * nrays.
 */
using System;

namespace RayTracerDataModel
{
    public class LightSourceMonochromaticPoint : LightSourceMonochromatic
    {
        double cos_theta_min;
        double cos_theta_max;
        LightDistributionType distribution;
        Parametrisation parametrisation;
        int nrays;
        RandomNumberGenerator rand;

        public LightSourceMonochromaticPoint(Affine _transformation, double _wavelength,
                        int _nrays, LightDistributionType _distribution = LightDistributionType.kIsotropic, 
                        double _theta_min = 0.0, double _theta_max = Math.PI/2.0,
                        bool _directionSign = true, Parametrisation _parametrisation = Parametrisation.DirectionCosines)
                            : base(_transformation, _wavelength, _directionSign)

        {
            // Lambertian limits are clamped to [0, π/2] and isotropic ones to [0, π], and a
            // reversed pair is swapped; an isotropic pair of 2.0 and 0.5 becomes 0.5 and 2.0.
            switch (_distribution)
            {
                case LightDistributionType.kLambertian:
                    if (_theta_min < 0.0) _theta_min = 0.0;
                    if (_theta_max > Math.PI / 2.0) _theta_max = Math.PI / 2.0;
                    if (_theta_max < _theta_min)
                    {
                        double z = _theta_max;
                        _theta_max = _theta_min;
                        _theta_min = z;
                    }
                    if (_theta_min < 0.0) _theta_min = 0.0;
                    if (_theta_max > Math.PI/2.0) _theta_max = Math.PI/2.0;
                    break;
                default: // DistributionType.kIsotropic
                    if (_theta_min < 0.0) _theta_min = 0.0;
                    if (_theta_max > Math.PI) _theta_max = Math.PI;
                    if (_theta_max < _theta_min) {
                        double z = _theta_max;
                        _theta_max = _theta_min;
                        _theta_min = z;
                    }
                    if (_theta_min < 0.0) _theta_min = 0.0;
                    if (_theta_max > Math.PI) _theta_max = Math.PI;
                    break;
            }
            // Cos falls across [0, π], so cos_theta_min >= cos_theta_max; the defaults 0 and π/2
            // give 1 and 0.
            cos_theta_min = Math.Cos(_theta_min);
            cos_theta_max = Math.Cos(_theta_max);

            nrays = _nrays;
            distribution = _distribution;
            parametrisation = _parametrisation;
            rand = new RandomNumberGenerator(RandomGeneratorType.MATHLIBRARY); ;
        }
        public override int NRays { get { return nrays; } }
        private Ray GenerateOneRay()
        {
            Ray ray_;            
            // The placeholder direction is replaced by the random draw below; flux starts at 1.0.
            ray_ = new Ray(new DifVector(VectorType.POINT), new DifVector(VectorType.VECTOR), 1.0, wavelength, true);
            switch (distribution)
            {
                case LightDistributionType.kLambertian:
                    // Both draws receive the cosines rather than the angles, along with the
                    // parametrisation chosen in the constructor.
                    ray_.Direction = rand.GetVectorLambertian(cos_theta_min, cos_theta_max, parametrisation);
                    break;
                default:
                    ray_.Direction = rand.GetVectorIsotropic(cos_theta_min, cos_theta_max, parametrisation);
                    break;
            }
            Ray ret = ModifyRay(ray_);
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
            // The limit counts the ray from RayFirst, so RayFirst plus RayNext yield exactly nrays
            // rays.
            if (generatedRays >= nrays) throw (new System.IndexOutOfRangeException("too many rays"));
            Ray ret = GenerateOneRay();
            generatedRays++;
            return ret; 
        }
        public override bool RayIsLast() { return (generatedRays >= nrays); }
        /// <summary>
        /// Appends min(nrays, maxCount) rays, or nrays when maxCount &lt;= 0, and returns the
        /// list's total Count including earlier entries.
        /// </summary>
        public override int GenerateRays(ref System.Collections.Generic.List<Ray> outputRays, int maxCount=0)
        {
            for (int i = 0; ((i < nrays) && ((maxCount <= 0) || (i < Math.Min(nrays, maxCount)))); i++)
            {
                outputRays.Add(GenerateOneRay());
            }
            return outputRays.Count;
        }
        /// <summary>
        /// Appends min(n, nrays - start) fresh random rays, none when start &gt;= nrays; start only
        /// limits how many, it does not pick out particular rays.
        /// </summary>
        public override int GenerateRays(ref System.Collections.Generic.List<Ray> outputRays, int start, int n)
        {
            for (int i = start; ((i < nrays) && ((i-start) < n)); i++)
            {
                outputRays.Add(GenerateOneRay());
            }
            return outputRays.Count;
        }
    }
}
