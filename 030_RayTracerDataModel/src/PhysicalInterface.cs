/*
 * Models the boundary between two media, stored by id, with a coating and a propagation mechanism,
 * and turns an incident ray's decomposition into a new direction, status and flux. The inputs are
 * the ray's normal part (npar), its tangential part (nperp), the sine of incidence and the two
 * indices. GetFresnelCoefficientsAve yields reflectance r and transmittance t, fixed by the
 * coating or from polarization-averaged Fresnel terms. The ComputeRayDir methods pick the outgoing
 * branch by mechanism: randomly against r and t, by splitting into a base and a child ray, or by
 * forcing reflection or transmission. The static GetDirectionRay methods give the geometry and the
 * status for the chosen branch.
 */
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
    /// <summary>
    /// This class represents a physical interface between two media, that
    /// has some physical properties like a transmition and reflection
    /// coefficients. At the moment, the complex part are not considered.
    /// </summary>
    public class PhysicalInterface
    {
        /// <summary>
        /// Media are kept by id only; ToASAP looks the ids up in a list to get names.
        /// </summary>
        private int medium1Id;
        private int medium2Id;
        /// <summary>
        /// A coating whose R or T is negative makes GetFresnelCoefficientsAve compute Fresnel
        /// values instead of using fixed ones.
        /// </summary>
        private Coating coat;
        private PropagationMechanism propagationMechanism;

        /// <summary>
        /// The cast selects the Coating overload, which stores ids and mechanism; coat is then
        /// replaced by cType. Both media are dereferenced, so neither may be null.
        /// </summary>
        public PhysicalInterface(CoatingType cType, Medium medium1, Medium medium2, double r = 0, double t = 0, PropagationMechanism mechanism = PropagationMechanism.UNDEFINED) : this((Coating)null, medium1, medium2, mechanism)
        {

            switch (cType)
            {
                case CoatingType.cConstant:
                    coat = new Coating(r, t, "");
                    break;
                // Bare and any other type get R = −1, which sends r and t to the Fresnel path; the
                // r and t arguments are then ignored.
                case CoatingType.cBare:
                default:
                    coat = new Coating(-1, 0, "");
                    break;
            }
        }

        public PhysicalInterface(Coating _coat, Medium medium1, Medium medium2, PropagationMechanism mechanism = PropagationMechanism.UNDEFINED)
        {
            coat = _coat;
            medium1Id = medium1.Id;
            medium2Id = medium2.Id;
            propagationMechanism = mechanism;
        }

        public PhysicalInterface()
        {
            coat = new Coating(-1, 0, "");
            // −1 stands for no medium here.
            medium1Id = -1;
            medium2Id = -1;
            propagationMechanism = PropagationMechanism.UNDEFINED;
        }

        public int Medium1Id { get { return medium1Id; } }
        public int Medium2Id { get { return medium2Id; } }
        public Coating Coat { get { return coat; } }

        public PropagationMechanism PropMechanism
        {
            get { return propagationMechanism; }
            set { propagationMechanism = value; }
        }


        #region Coating coatings
        public void GetFresnelCoefficientsAve(Difvar sina, double n1, double n2, ref Difvar _r, ref Difvar _t)
        {
            // Fixed values are used only when both are nonnegative.
            if (coat.R >= 0 && coat.T >= 0)
            {
                _r = coat.R;
                _t = coat.T;
            }
            else
            {
                Difvar rp, rs, tp, ts, cosinc, sinr, cosr;
                _r = 0; _t = 0; rp = 0; rs = 0; tp = 0; ts = 0;

                // Snell's law gives the sine of the refraction angle.
                sinr = n1 / n2 * sina;
                // At or beyond 1 there is no refracted ray, so everything is reflected.
                if (sinr >= 1) // total internal reflection
                {
                    _r = 1; _t = 0;
                    return;
                }

                // (1 − s)(1 + s) is 1 − s², so this is the cosine of incidence.
                cosinc = Difvar.Sqrt((1 - sina) * (1 + sina));
                cosr = Difvar.Sqrt((1 - sinr) * (1 + sinr));

                Coating.GetFresnelCoefficients(cosinc, cosr, n1, n2, ref ts, ref rs, ref tp, ref rp);

                // Averages the s and p terms for unpolarized light; transmittance also gets
                // n2·cosr/(n1·cosinc). With ts = tp = 0.8, n1 = 1, n2 = 1.5 at normal incidence, t
                // = 0.64 × 1.5 = 0.96.
                _t = 0.5 * (tp * tp + ts * ts) * n2 / n1 * cosr / cosinc;
                _r = 0.5 * (rp * rp + rs * rs);
            }
        }
        #endregion

        #region Montecarlo coatings
        public void ComputeRayDirMontecarlo(double rand, DifVector npar, DifVector nperp, Difvar sina, Difvar r, Difvar t, double n1,
                                            double n2, ref Ray ray)
        {
            switch (PropMechanism)
            {
                case PropagationMechanism.MONTECARLO_WITH_ABSORPTION:
                    ComputeRayDirMontecarloWithAbsorption(rand, npar, nperp, sina, r, t, n1, n2, ref ray);
                    break;
                case PropagationMechanism.MONTECARLO_NO_ABSORPTION:
                case PropagationMechanism.UNDEFINED:
                    ComputeRayDirMontecarloNoAbsorption(rand, npar, nperp, sina, r, t, n1, n2, ref ray);
                    break;
                case PropagationMechanism.REFLECTION:
                    // −0.1 lies below r/(r + t) for nonnegative r and t with a positive sum,
                    // forcing reflection; 1.1 on the transmission case lies above it, forcing
                    // transmission.
                    ComputeRayDirMontecarloNoAbsorption(-0.1, npar, nperp, sina, r, t, n1, n2, ref ray);
                    break;
                case PropagationMechanism.TRANSMISSION:
                    ComputeRayDirMontecarloNoAbsorption(1.1, npar, nperp, sina, r, t, n1, n2, ref ray);
                    break;
                default:
                    ray.Status = RayStatus.RAY_ERROR;
                    break;
            }
        }

        public static void ComputeRayDirMontecarloWithAbsorption(double rand, DifVector npar, DifVector nperp, Difvar sina, 
            Difvar r, Difvar t, double n1,
                                                                 double n2, ref Ray ray)
        {
            // rand picks reflection in [0, r), transmission in [r, r + t), absorption above. With
            // r = 0.2 and t = 0.7, 0.1 reflects, 0.5 transmits and 0.95 is absorbed. Flux is left
            // unchanged.
            if (rand < r)
            {
                // Direction is copied out and written back because a property can't be passed by
                // ref.
                DifVector dir = ray.Direction;
                ray.Status = GetDirectionRayReflected(npar, nperp, sina, n1,
                                                      n2, ref dir);
                ray.Direction = dir;
            }
            else if (rand < r + t)
            {
                DifVector dir = ray.Direction;
                ray.Status = GetDirectionRayTransmitted(npar, nperp, sina, n1,
                                                        n2, ref dir);
                ray.Direction = dir;
            }
            else
            {
                ray.Status = RayStatus.RAY_ABSORPTION;
            }
        }
        public static void ComputeRayDirMontecarloNoAbsorption(double rand, DifVector npar, DifVector nperp, Difvar sina, Difvar r, Difvar t, double n1,
                                                               double n2, ref Ray ray)
        {
            DifVector dir = ray.Direction;

            // The choice is renormalized so the ray always goes on, and the lost share is taken
            // from the flux instead: r = 0.2, t = 0.7 reflects when rand < 0.222 and scales the
            // flux by 0.9.
            if (rand < (r / (r + t)))
            {
                ray.Status = GetDirectionRayReflected(npar, nperp, sina, n1,
                                                      n2, ref dir);
            }
            else
            {
                ray.Status = GetDirectionRayTransmitted(npar, nperp, sina, n1,
                                                        n2, ref dir);
            }
            ray.Direction = dir;
            ray.ChangeFlux(r+t);
        }
        #endregion

        #region Split rays coatings
        public void ComputeRayDirSplit(DifVector npar, DifVector nperp, Difvar sina, Difvar r, Difvar t,
                                       double n1, double n2, ref Ray ray_base, ref Ray ray_child)
        {
            // Both working directions start as copies of the incoming one; a failed transmission
            // returns before writing, leaving its copy unchanged.
            DifVector baseReflected = new DifVector(ray_base.Direction);
            DifVector baseTransmitted;

            switch (PropMechanism)
            {
                case PropagationMechanism.SPLITTING:
                    // In this approach, we split the ray in a refracted one, which goes the same way as the incoming one
                    // but may have a different amplitude, and a reflected one whose direction is determined by the angle
                    // of incidence and the properties of the two media.
                    baseTransmitted = new DifVector(ray_base.Direction);
                    // In this case baseReflected receives the transmitted direction and
                    // baseTransmitted the reflected one, so the base goes on transmitted with flux
                    // t and the child reflected with flux r.
                    ray_base.Status = GetDirectionRayTransmitted(npar, nperp, sina, n1,
                                                                 n2, ref baseReflected);
                    ray_base.ChangeFlux(t);
                    ray_child.Status = GetDirectionRayReflected(npar, nperp, sina, n1,
                                                                n2, ref baseTransmitted);
                    ray_child.ChangeFlux(r);
                    // If the base is not alive after its step, it takes the direction held in
                    // baseTransmitted, and the child is marked as having a dead parent.
                    if (ray_base.IsAlive)
                    {
                        ray_base.Direction = baseReflected; // For the base ray we take the transmitted status.
                        ray_child.Direction = baseTransmitted;
                    } else {
                        ray_base.Direction = baseTransmitted;
                        ray_child.Status = RayStatus.RAY_PARENT_DEAD;
                    }
                    break;
                case PropagationMechanism.SPLITTING_TRANS:
                    baseTransmitted = new DifVector(ray_base.Direction);
                    // Here the base reflects with flux r and the child transmits with flux t; a
                    // base that is not alive takes baseTransmitted, which stays the incoming
                    // direction if transmission failed.
                    ray_base.Status = GetDirectionRayReflected(npar, nperp, sina,
                                                               n1, n2, ref baseReflected);
                    ray_base.ChangeFlux(r);
                    ray_child.Status = GetDirectionRayTransmitted(npar, nperp, sina, n1,
                                                                  n2, ref baseTransmitted);
                    ray_child.ChangeFlux(t);
                    if (ray_base.IsAlive)
                    {
                        ray_base.Direction = baseReflected;
                        ray_child.Direction = baseTransmitted;
                    } else {
                        ray_base.Direction = baseTransmitted;
                        ray_child.Status = RayStatus.RAY_PARENT_DEAD;
                    }
                    break;
                case PropagationMechanism.REFLECTION:
                    ray_base.Status = GetDirectionRayReflected(npar, nperp, sina,
                                                               n1, n2, ref baseReflected);
                    ray_base.ChangeFlux(r);
                    ray_base.Direction = baseReflected;
                    // Only the base goes on; the child gets RAY_WRONG_IFACE.
                    ray_child.Status = RayStatus.RAY_WRONG_IFACE;
                    break;
                case PropagationMechanism.TRANSMISSION:
                    ray_base.Status = GetDirectionRayTransmitted(npar, nperp, sina, n1,
                                                                 n2, ref baseReflected);
                    ray_base.ChangeFlux(t);
                    ray_base.Direction = baseReflected;
                    ray_child.Status = RayStatus.RAY_WRONG_IFACE;
                    break;
                default:
                    
                    ray_base.Status = RayStatus.RAY_ERROR;
                    break;
            }
        }

        public void ComputeRayDirReflection(DifVector npar, DifVector nperp, Difvar sina, Difvar r, Difvar t, double n1,
                                            double n2, ref Ray ray)
        {
            DifVector reflecteddir = new DifVector(ray.Direction);
            switch (PropMechanism)
            {
                case PropagationMechanism.MONTECARLO_WITH_ABSORPTION:
                case PropagationMechanism.SPLITTING:
                case PropagationMechanism.SPLITTING_TRANS:
                case PropagationMechanism.REFLECTION:
                    ray.Status = GetDirectionRayReflected(npar, nperp, sina, n1,
                                                          n2, ref reflecteddir);
                    // Flux is scaled by r because the ray is reflected here.
                    ray.ChangeFlux(r);
                    ray.Direction = reflecteddir;
                    break;
                case PropagationMechanism.MONTECARLO_NO_ABSORPTION:
                case PropagationMechanism.UNDEFINED:
                    // −0.1 forces the reflected branch, but the flux is then scaled by r + t, not
                    // r.
                    ComputeRayDirMontecarloNoAbsorption(-0.1, npar, nperp, sina, r, t, n1, n2, ref ray);
                    break;
                case PropagationMechanism.TRANSMISSION:
                    ray.Status = RayStatus.RAY_WRONG_IFACE;
                    break;
                default:
                    ray.Status = RayStatus.RAY_ERROR;
                    break;
            }
        }

        public void ComputeRayDirTransmission(DifVector npar, DifVector nperp, Difvar sina, Difvar r, Difvar t, double n1, double n2, ref Ray ray)
        {
            DifVector transmitteddir = new DifVector(ray.Direction);
            switch (PropMechanism)
            {
                case PropagationMechanism.MONTECARLO_WITH_ABSORPTION:
                case PropagationMechanism.SPLITTING:
                case PropagationMechanism.SPLITTING_TRANS:
                case PropagationMechanism.TRANSMISSION:
                    // Deterministic transmission: direction from Snell's law and flux scaled by t.
                    ray.Status = GetDirectionRayTransmitted(npar, nperp, sina, n1, n2,
                                                            ref transmitteddir);
                    ray.ChangeFlux(t);
                    ray.Direction = transmitteddir;
                    break;
                case PropagationMechanism.MONTECARLO_NO_ABSORPTION:
                case PropagationMechanism.UNDEFINED:
                    // 1.1 forces the transmitted branch, with the flux scaled by r + t.
                    ComputeRayDirMontecarloNoAbsorption(1.1, npar, nperp, sina, r, t, n1, n2, ref ray);
                    break;
                case PropagationMechanism.REFLECTION:
                    ray.Status = RayStatus.RAY_WRONG_IFACE;
                    break;
                default:
                    ray.Status = RayStatus.RAY_ERROR;
                    break;
            }
        }

        public static RayStatus GetDirectionRayTransmitted(DifVector npar, DifVector nperp, Difvar sina, double n1, double n2, ref DifVector direction)
        {
            Difvar cosr, sinr;
            DifVector parpart = new DifVector();
            DifVector perppart = new DifVector();
            sinr = n1 / n2 * sina;
            // On total internal reflection the direction is left as it was.
            if (sinr > 1)
            {
                return RayStatus.RAY_TIR_ABSORPTION;
            }
            cosr = Difvar.Sqrt((1 - sinr) * (1 + sinr));
            // sinr is reused to hold the cosine of incidence.
            sinr = Difvar.Sqrt((1 - sina) * (1 + sina));
            // The normal part is rescaled from cos i to cos r and the tangential part from sin i
            // to sin r, so a unit input stays unit. With sina = 0.5, n1 = 1, n2 = 1.5: sinr = 1/3,
            // cosr ≈ 0.943, cos i ≈ 0.866. sina = 1 makes the divisor zero.
            parpart = npar * (cosr / sinr);
            perppart = nperp * (n1 / n2);
            direction = parpart + perppart;

            return RayStatus.RAY_TRANSMISSION;
        }

        public static RayStatus GetDirectionRayReflected(Ray ray, DifVector normal, double n1, double n2,
    ref DifVector direction)
        {
            DifVector perp = new DifVector();
            DifVector par = new DifVector();
            // The decomposition's perp goes into the npar slot and par into nperp, so the result
            // is par − perp.
            Difvar sina = DifVector.DecomposePerpPar(ray.Direction, normal,
                                                     ref perp, ref par);
            return GetDirectionRayReflected(perp, par, sina, n1, n2, ref direction);
        }

        /// <summary>
        /// Computes the direction of a reflected ray using the perpendicular and parallel components of the an incominng
        /// ray and the refractive index of both media.
        /// </summary>
        /// <param name="npar">Parallel component of the incoming ray. It is assumed to be normalized.</param>
        /// <param name="nperp">Perp component of the incoming ray. It is assumed to be normalized.</param>
        /// <param name="sina">Sine of the incident angle (cosine of the angle between ray and interface normal).</param>
        /// <param name="n1">Refractive index of origin medium.</param>
        /// <param name="n2">Refractive index of target medium.</param>
        /// <param name="direction">The variable that receives the new direction.</param>
        /// <returns>Success of the operation or TIR if the refraction is total.</returns>
        public static RayStatus GetDirectionRayReflected(DifVector npar, DifVector nperp, Difvar sina, double n1, double n2,
                                                         ref DifVector direction)
        {
            Difvar sinr;
            sinr = n1 / n2 * sina;
            // The normal part is flipped and the tangential part kept; the direction is always
            // written, and the index check only picks the status.
            direction = nperp - npar;
            if (sinr > 1)
                return RayStatus.RAY_TIR;
            return RayStatus.RAY_REFLECTION;
        }
        #endregion

        public string ToASAP(List<Medium> lm, bool coatingInPlace = true)
        {
            string m1 = "", m2 = "";
            // Linear scan: if several media share an id the last one wins, and an id with no match
            // leaves its name empty.
            for (int i = 0; i < lm.Count; i++) {
                if (lm[i].Id == medium1Id)
                    m1 = lm[i].ShortName;
                if (lm[i].Id == medium2Id)
                    m2 = lm[i].ShortName;
            }
            // ToUpper applies to the whole line, medium names included.
            return (string.Format("INTERFACE COATING {0} {1} {2}", coat.ToASAP(coatingInPlace), m1, m2)).ToUpper();
        }

        public override string ToString()
        {
            return string.Format("m1ID = {0}, m2ID = {1}\n Coating: {2}", medium1Id, medium2Id, coat);
        }
    }
}
