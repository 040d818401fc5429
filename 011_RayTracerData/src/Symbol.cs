/*
 * Names nine plot marker symbols, from CROSS at 0 to LTRIANGLE.
 */
namespace RayTracerData
{
    public enum Symbol
    {
        CROSS,
        DIAMOND,
        SQUARE,
        STAR,
        TRIANGLE,
        DOWNARROW,
        RIGHTARROW,
        X,
        LTRIANGLE
    }
}
