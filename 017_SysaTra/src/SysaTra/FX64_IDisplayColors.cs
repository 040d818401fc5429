namespace SysaTra
{
    /// <summary>
    /// A control or window (also named TORDARIX_IDisplayColors) that takes the shared display
    /// colours again when SetColors runs; the parents call it on each such child.
    /// </summary>
    public interface FX64_IDisplayColors
    {
        void SetColors();
    }
}
