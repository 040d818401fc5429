/*
 * Names sixteen palette colours for CGA-style plots, numbered from BLACK at 0 to WHITE at 15.
 */
namespace RayTracerData
{
    public enum PlotColorCGA
    {
        BLACK,
        NAVY,
        GREEN,
        TEAL,
        MAROON,
        PURPLE,
        OLIVE,
        SILVER,
        GRAY,
        BLUE,
        LIME,
        AQUA,
        RED,
        FUCHSIA,
        YELLOW,
        WHITE
    }
}
