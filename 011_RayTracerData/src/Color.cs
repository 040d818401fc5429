/*
 * Names ten plain colours, from BLACK at 0 to WHITE at 9.
 */
namespace RayTracerData
{
    public enum Color
    {
        BLACK,
        BLUE,
        RED,
        GREEN,
        MAGENTA,
        GRAY,
        ORANGE,
        YELLOW,
        PINK,
        WHITE
    }
}
