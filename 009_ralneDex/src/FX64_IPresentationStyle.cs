namespace ralneDex
{
    /// <summary>
    /// Call SetStyleToControl once after initialization; later default changes should restyle the
    /// object themselves.
    /// </summary>
    public interface FX64_IPresentationStyle
    {
        /// <summary>
        /// Updates the visual style (Colors, fonts, etc.) of this object. This will usually not be called automatically, but after initialization it should be called as statement. After intialization, the class should implement a trigger at default value changes to update its visual style.
        /// </summary>
        void SetStyleToControl();
    }
}
