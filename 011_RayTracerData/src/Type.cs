/*
 * Chooses drawing with a line (0) or a symbol (1).
 */
namespace RayTracerData
{
    public enum Type
    {
        LINE,
        SYMBOL
    }
}
