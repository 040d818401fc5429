/*
 * Rescales each ray's flux as a blend of its old flux, its share of the total flux and a constant.
 * With the default coefficients (0, 0, 1) each flux becomes its share, so rays of flux 2 and 6
 * become 0.25 and 0.75.
 */
namespace RayTracerData
{
    public class LightNormalisation
    {
        private double oldFluxCoeffSingle;
        private double newFluxCoeffSingle;
        private double newFluxCoeffAll;
        
        public LightNormalisation(double _oldFluxCoeffSingle = 0.0, double _newFluxCoeffSingle = 0.0, double _newFluxCoeffAll = 1.0)
        {
            oldFluxCoeffSingle = _oldFluxCoeffSingle;
            newFluxCoeffSingle = _newFluxCoeffSingle;
            newFluxCoeffAll = _newFluxCoeffAll;
        }

        public void Normalise (RayList rays)
        {
            // The total is read once before the loop, so the fluxes rewritten inside the loop do
            // not change the divisor.
            double _sum = rays.TotalFlux;

            for(int i=0;i<rays.Count;i++)
            {
                double _oldFlux = oldFluxCoeffSingle * rays[i].Flux;
                double _oldFluxAv = newFluxCoeffAll * rays[i].Flux / _sum;
                rays.SetFlux(i, _oldFlux + _oldFluxAv + newFluxCoeffSingle);
            }
        }
    }
}
