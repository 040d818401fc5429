namespace ralneDex.Classes.Interfaces
{
    /// <summary>
    /// Add this interface to class elements (e.g. controls) which can be set to static color or calculation result such as a color value distribution.
    /// Implement according to purpose (e.g. <see cref="OpticPropertiesUserControl" />)
    /// </summary>
    public interface FX64_IStaticColor
    {
        /// <summary>
        /// Return the flag which sets the object to display static color instead of calculation results.
        /// </summary>
        bool StaticColor { get; set; }
    }

}
