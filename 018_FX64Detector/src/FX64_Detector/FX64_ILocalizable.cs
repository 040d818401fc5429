/*
 * Contract with a single InitializeLanguage method for types that localize their text.
 */
namespace FX64_Detector
{
    public interface FX64_ILocalizable
    {
        void InitializeLanguage();
    }
}
