/*
 * Three detection modes, doNothing, doAbsorbed and doAll, numbered 0 to 2.
 */
namespace RayTracerData
{
    public enum DetectOnly
    {
        doNothing,
        doAbsorbed,
        doAll
    }
}
