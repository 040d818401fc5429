namespace ralneDex.Classes.Interfaces
{
    /// <summary>
    /// Interface providing an FX64_ILightSource via generic getter - valid for all controls providing a light source.
    /// </summary>
    public interface FX64_ILightSourceControl
    {
        /// <summary>
        /// Ensure to provide an instance of a light source
        /// </summary>
        FX64_ILightSource LightSource { get; }
    }
}
