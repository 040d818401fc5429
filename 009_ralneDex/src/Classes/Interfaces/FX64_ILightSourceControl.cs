/*
 * Lets an implementer expose its FX64_ILightSource through a read-only property.
 */
namespace ralneDex.Classes.Interfaces;

public interface FX64_ILightSourceControl
{
   FX64_ILightSource LightSource { get; }
}
