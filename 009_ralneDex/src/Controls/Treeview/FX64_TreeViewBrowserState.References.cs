using Inventor;
using ralneDex.FX64_InventorTypeWrapper;

namespace ralneDex.Controls.Treeview
{
    public partial class FX64_TreeViewBrowserState
    {
        /// <summary>
        /// Only occurrences and face proxies get a wrapper. Any other object leaves the reference
        /// as it was passed in.
        /// </summary>
        static partial void ReferenceOfModelObject(object inventorObject, ref FX64_IInventorReference reference)
        {
            if (inventorObject is ComponentOccurrence occurrence)
                reference = new FX64_ComponentOccurrence(occurrence);
            else if (inventorObject is FaceProxy face)
                reference = new FX64_FaceProxy(face);
        }
    }
}
