/*
 * Contract for forms that can save and load their own settings.
 */
namespace FX64_Detector
{
    public interface FX64_IFormWithSettings
    {
        void SaveSettings();

        void LoadSettings();
    }
}
