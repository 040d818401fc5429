/*
 * Tells a seed ray apart from a varied ray.
 */
namespace RayTracerData
{
    public enum RayType
    {
        seedRay,
        variedRay
    }
}
