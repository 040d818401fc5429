/*
 * Names four ways to give detector input, from position to incidence angles.
 */
namespace RayTracerData
{
    public enum DetectorInput
    {
        diPosition,
        diIncidentDirection,
        diIncidentHVAngles,
        diIncidentSphericalAngles
    }
}
