/*
 * Declares a save operation and a load operation for forms that keep settings.
 */
namespace ralneDex
{
    public interface FX64_IFormWithSettings
    {
        void SaveSettings();
        void LoadSettings();
    }
}
