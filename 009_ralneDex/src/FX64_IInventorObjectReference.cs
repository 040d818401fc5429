namespace ralneDex
{
    /// <summary>
    /// Interface for objects which are providing a reference to an Inventor object
    /// </summary>
    public interface FX64_IInventorObjectReference
    {
        /// <summary>
        /// Reference to an Inventor-Object, implemented in control classes (e.g. face reference)
        /// </summary>
        object InventorObject { get; set; }
    }
}
