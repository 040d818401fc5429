/*
 * Names how point values are combined: summed, counted, first, last, min, max, ignored.
 */
namespace RayTracerData
{
    public enum PointPropertyOutputFunctionType
    {
        Sum,
        Count,
        NotEmpty,
        OnlyFirst,
        OnlyLast,
        Min,
        Max,
        Ignore
    }
}
