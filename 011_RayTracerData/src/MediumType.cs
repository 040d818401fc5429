/*
 * Chooses whether a medium is monochromatic or dispersive, numbered 0 and 1.
 */
namespace RayTracerData
{
    public enum MediumType
    {
        mMonochromatic,
        mDispersive
    }
}
