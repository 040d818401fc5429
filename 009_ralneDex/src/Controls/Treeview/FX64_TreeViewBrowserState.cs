// The browser state under the names the older browser dialog gives it.
global using TORDARIX_TreeViewBrowserState = ralneDex.Controls.Treeview.FX64_TreeViewBrowserState;
global using BrowserState = ralneDex.Controls.Treeview.FX64_TreeViewBrowserState;

using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using ralneDex.Dialogs;
using ralneDex.FX64_InventorTypeWrapper;

namespace ralneDex.Controls.Treeview
{
    /// <summary>
    /// What the user set in the classic optical browser: per folder whether it is open and per
    /// item (by the element it stands for) whether it is open and switched on. It is stored with
    /// the assembly, so a source switched off stays off when the assembly is opened again.
    /// </summary>
    [Serializable]
    public partial class FX64_TreeViewBrowserState
    {
        /// <summary>The state of one folder, found again by its name.</summary>
        [Serializable]
        public class FolderState
        {
            public string FolderName { get; set; }
            public bool Expanded { get; set; }
            public List<ItemState> ItemStates { get; set; } = new List<ItemState>();
        }

        /// <summary>The state of one item, found again by the element it stands for.</summary>
        [Serializable]
        public class ItemState
        {
            public FX64_IInventorReference InventorReference { get; set; }
            public bool Checked { get; set; }
            public bool Expanded { get; set; }
            public List<ItemState> SubItemStates { get; set; } = new List<ItemState>();
        }

        public List<FolderState> FolderStates { get; set; } = new List<FolderState>();

        public FX64_TreeViewBrowserState() { }

        /// <summary>Takes the state of the folders and items of a tree.</summary>
        public FX64_TreeViewBrowserState(FX64_TreeView tree)
        {
            foreach (FX64_TreeViewFolder folder in tree.Folders.Values)
            {
                FolderStates.Add(new FolderState
                {
                    FolderName = folder.FolderName,
                    Expanded = folder.Expanded,
                    ItemStates = folder.Items.Select(StateOf).ToList()
                });
            }
        }

        private static ItemState StateOf(FX64_TreeViewItem item)
        {
            return new ItemState
            {
                InventorReference = ReferenceOf((item.Tag as FX64_OpticalBrowserItem)?.InventorObject),
                Checked = item.Checked,
                Expanded = item.Expanded,
                SubItemStates = item.SubItems.Select(StateOf).ToList()
            };
        }

        /// <summary>A reference to the element that can be stored and found again (occurrences, faces and names).</summary>
        private static FX64_IInventorReference ReferenceOf(object inventorObject)
        {
            FX64_IInventorReference reference = null;
            try
            {
                if (inventorObject is string name)
                    reference = new FX64_String(name);
                else
                    ReferenceOfModelObject(inventorObject, ref reference);
            }
            catch (Exception ex)
            {
                FX64_TreeView.Report(ex);
            }
            return reference;
        }

        /// <summary>The stored reference of an occurrence or a face.</summary>
        static partial void ReferenceOfModelObject(object inventorObject, ref FX64_IInventorReference reference);

        /// <summary>
        /// Sets the folders and items of a tree as the state has them. Items the state does not
        /// know keep their state, and check boxes that show the model (component visibility,
        /// light face switch) keep what the model says.
        /// </summary>
        public static void restoreStateToTreeView(FX64_TreeView tree, FX64_TreeViewBrowserState state)
        {
            if (tree == null || state?.FolderStates == null) return;
            foreach (FX64_TreeViewFolder folder in tree.Folders.Values)
            {
                FolderState folderState = state.FolderStates.FirstOrDefault(f => f.FolderName == folder.FolderName);
                if (folderState == null) continue;
                Restore(folder.Items, folderState.ItemStates);
                folder.Expanded = folderState.Expanded;
            }
            tree.RefreshTreeView();
        }

        private static void Restore(List<FX64_TreeViewItem> items, List<ItemState> states)
        {
            if (states == null) return;
            foreach (FX64_TreeViewItem item in items)
            {
                object target = (item.Tag as FX64_OpticalBrowserItem)?.InventorObject;
                if (target == null) continue;
                ItemState itemState = states.FirstOrDefault(s => Same(s, target));
                if (itemState == null) continue;
                if (!item.MirrorsModel) item.Checked = itemState.Checked;
                Restore(item.SubItems, itemState.SubItemStates);
                item.Expanded = itemState.Expanded;
            }
        }

        private static bool Same(ItemState state, object target)
        {
            try
            {
                object stored = state.InventorReference?.InventorObject;
                return stored != null && (ReferenceEquals(stored, target) || stored.Equals(target));
            }
            catch (Exception ex)
            {
                FX64_TreeView.Report(ex);
                return false;
            }
        }

        /// <summary>Takes the state of a tree, before it is filled again.</summary>
        public static void GetCurrentBrowserState(FX64_TreeView tree, out FX64_TreeViewBrowserState state)
        {
            state = new FX64_TreeViewBrowserState(tree);
        }

        /// <summary>Gives a tree that was filled again the state taken before.</summary>
        public static void RestoreBrowser(ref FX64_TreeView tree, FX64_TreeViewBrowserState state)
        {
            restoreStateToTreeView(tree, state);
        }
    }
}
