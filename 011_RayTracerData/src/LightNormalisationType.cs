/*
 * Chooses whether light is normalised to total flux or to irradiance.
 */
namespace RayTracerData
{
    public enum LightNormalisationType
    {
        normaliseFlux,
        normaliseIrradiance
    }
}
