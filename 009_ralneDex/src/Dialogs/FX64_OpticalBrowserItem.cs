using System.Collections.Generic;
using System.Windows.Forms;
using ralneDex.Controls.Treeview;

namespace ralneDex.Dialogs
{
    /// <summary>
    /// The data behind one row of the classic optical browser: the element of the assembly it
    /// stands for (an occurrence, a face, an edge or a group name), whether it is switched on,
    /// its rows below it and the editor window opened for it.
    /// </summary>
    public partial class FX64_OpticalBrowserItem
    {
        public FX64_OpticalBrowserItem(object inventorObject, Form associatedForm = null, bool isChecked = true)
        {
            InventorObject = inventorObject;
            AssociatedForm = associatedForm;
            Checked = isChecked;
        }

        /// <summary>The element of the assembly the row stands for.</summary>
        public object InventorObject { get; set; }

        /// <summary>The editor window of the element, once one was made.</summary>
        public Form AssociatedForm { get; set; }

        /// <summary>Whether the element is switched on when the row is made.</summary>
        public bool Checked { get; set; }

        /// <summary>The rows below this one (the faces of an occurrence, the occurrences of a group).</summary>
        public List<FX64_OpticalBrowserItem> SubItems { get; set; }

        /// <summary>
        /// Makes (does not show) the editor of an element of the given type: the light source,
        /// material, coating, scattering, grating or detector window, or the content center for a
        /// component. Null when the element has no editor.
        /// </summary>
        public static Form CreateForm(FX64_TreeViewFolder.OpticDataTypesEnum type, FX64_OpticalBrowserItem data)
        {
            Form form = null;
            if (data != null)
                CreateEditor(type, data, ref form);
            return form;
        }

        static partial void CreateEditor(FX64_TreeViewFolder.OpticDataTypesEnum type, FX64_OpticalBrowserItem data, ref Form form);
    }
}
