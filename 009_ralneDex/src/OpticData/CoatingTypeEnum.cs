/*
 * Distinguishes simple from advanced coating definitions.
 */
namespace OpticData
{
    public enum CoatingTypeEnum
    {
        SimpleCoating = 0,
        AdvancedCoating = 1
    }
}
