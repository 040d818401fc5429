/*
 * Declares a readable and writable StaticColor flag for implementing types.
 */
namespace ralneDex.Classes.Interfaces;

public interface FX64_IStaticColor
{
   bool StaticColor { get; set; }
}
