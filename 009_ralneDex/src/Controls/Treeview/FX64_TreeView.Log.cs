using System;

namespace ralneDex.Controls.Treeview
{
    public partial class FX64_TreeView
    {
        /// <summary>
        /// This fills the partial hook, so tree view errors go to the add-in's log.
        /// </summary>
        static partial void LogException(Exception ex)
        {
            FX64_Utility.LogException(ex);
        }
    }
}
