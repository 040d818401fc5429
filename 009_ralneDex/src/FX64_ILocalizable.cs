/*
 * Declares a single parameterless method that implementers use to initialize their
 * language-dependent content.
 */
namespace ralneDex
{
    public interface FX64_ILocalizable
    {
        void InitializeLanguage();
    }
}
