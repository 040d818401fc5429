namespace ralneDex.FX64_InventorTypeWrapper
{
    /// <summary>
    /// Read-only version of the Inventor object link; the reference cannot be replaced through this
    /// interface.
    /// </summary>
    public interface FX64_IInventorReference
    {
        /// <summary>
        /// Reference to an InventorAPI Object
        /// </summary>
        object InventorObject { get; }

    }
}
