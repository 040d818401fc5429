// The classic browser's types under the names the older browser dialog gives them (TORDARIX_X): each points at the FX64_ class kept in the build.

global using TORDARIX_TreeView = ralneDex.Controls.Treeview.FX64_TreeView;
global using TORDARIX_TreeViewFolder = ralneDex.Controls.Treeview.FX64_TreeViewFolder;
global using TORDARIX_TreeViewItem = ralneDex.Controls.Treeview.FX64_TreeViewItem;
global using TORDARIX_OpticalBrowserItem = ralneDex.Dialogs.FX64_OpticalBrowserItem;
