/*
 * Three difference kinds: none, in X and Y, or in A and B.
 */
namespace RayTracerData
{
    public enum DifType
    {
        difNone,
        difXY,
        difAB
    }
}
