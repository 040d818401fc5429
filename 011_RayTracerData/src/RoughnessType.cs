/*
 * Chooses no surface roughness or the HARVEY roughness model.
 */
namespace RayTracerData
{
    public enum RoughnessType
    {
        NO_ROUGHNESS,
        HARVEY
    }
}
