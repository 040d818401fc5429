/*
 * Names the aperture shapes, with NONE as the first value, 0.
 */
namespace RayTracerData
{
    public enum ApertureType
    {
        NONE,
        HEXAGON,
        RECTANGLE,
        ELLIPSE
    }
}
