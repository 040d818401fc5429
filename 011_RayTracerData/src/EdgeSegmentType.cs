/*
 * Names edge segment kinds; esUndef is fixed at -1, so esOpen is 0.
 */
namespace RayTracerData
{
    public enum EdgeSegmentType
    {
        esUndef = -1,
        esOpen,
        esLine,
        esBezier2,
        esBeziern
    }
}
