/*
 * Names line drawing styles, ending with NOLINE for no drawn line.
 */
namespace RayTracerData
{
    public enum LineStyle
    {
        SOLID,
        DOTTED,
        DASHED,
        DASHDOTTED,
        DASHTRIPLEDOTTED,
        NOLINE
    }
}
