/*
 * Handles what a click on an item leads to: switching a light source item flags the light sources
 * as changed, clicking the name marks this one item across the tree and selects its model object
 * in the active document, and double-clicking opens the element's editor through the browser
 * dialog. Each handler works from the item's Tag and the folder found above it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Inventor;
using ralneDex.Dialogs;

namespace ralneDex.Controls.Treeview
{
    public partial class FX64_TreeViewItem
    {
        partial void OnUserChecked()
        {
            // A source switched on or off is taken up by the next simulation.
            FX64_TreeViewFolder folder = OwnerFolder;
            // The test goes by the enum name, so LightSource, LightSourceImage, LightSourceIES and
            // the other LightSource types pass, while Detector or Material do not.
            if (folder != null && folder.ContentType.ToString().StartsWith("LightSource") && FX64_Utility.LambdaSpectApplication != null)
                FX64_Utility.LambdaSpectApplication.LightSourcesChanged = true;
        }

        partial void OnItemClicked()
        {
            FX64_TreeView tree = OwnerFolder?.Parent as FX64_TreeView;
            // Only this item keeps the mark; the walk covers each folder's items and their direct
            // sub-items.
            if (tree != null)
                foreach (FX64_TreeViewItem item in tree.Folders.Values.SelectMany(folder => folder.Items.Concat(folder.Items.SelectMany(i => i.SubItems))))
                    item.PreSelected = item == this;

            object target = (Tag as FX64_OpticalBrowserItem)?.InventorObject;
            // A string target, such as a group name, has no model object to select.
            if (target == null || target is string) return;
            try
            {
                Document document = FX64_Utility.InvApp.ActiveDocument as Document;
                // Clearing first leaves this object as the only selection; a failure, such as a
                // missing active document, is logged instead of raised.
                document.SelectSet.Clear();
                document.SelectSet.Select(target);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        partial void OnOpenEditor()
        {
            FX64_OpticalBrowserItem data = Tag as FX64_OpticalBrowserItem;
            FX64_TreeViewFolder folder = OwnerFolder;
            frmBrowserDialog dialog = FindForm() as frmBrowserDialog;
            if (data == null || folder == null || dialog == null) return;
            try
            {
                FX64_Utility.CloseCurrentDialog();
                // A window closed before is made again.
                if (data.AssociatedForm != null && data.AssociatedForm.IsDisposed) data.AssociatedForm = null;
                dialog.DisplayControl(folder.ContentType, data);
                Form form = data.AssociatedForm;
                // Nothing is shown when the dialog left no live form on the item.
                if (form == null || form.IsDisposed) return;
                FX64_Utility.LambdaSpectApplication.OpenForms.Add(form);
                form.Show(FX64_Utility.InvMainFrame);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }
    }
}
