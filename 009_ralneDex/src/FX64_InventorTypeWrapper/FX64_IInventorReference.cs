/*
 * Exposes a read-only InventorObject typed as plain object, so callers must cast it.
 */
namespace ralneDex.FX64_InventorTypeWrapper;

public interface FX64_IInventorReference
{
   object InventorObject { get; }
}
