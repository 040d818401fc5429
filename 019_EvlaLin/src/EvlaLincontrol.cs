/*
 * A WinForms user control for browsing the file system, with a folder tree on the left, a file
 * list on the right and an editable path box above. At construction the tree gets a computer root
 * node, desktop and documents nodes, and a node for each logical disk that WMI reports. Folder
 * nodes get a placeholder child so they show an expand arrow before their contents are read.
 * Explore is the central routine: it rebuilds a node's subfolders in the tree and, unless told not
 * to, lists those folders and the matching files and writes the folder path to the path box.
 * Clicks, expansion, the path box, the up button and SetSelelectedPath all lead to Explore, the
 * last three through FindAndExpandNode and ExpandRecursive, which walk the tree one path segment
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;
 
namespace EvlaLin
{
public class EvlaLincontrol : UserControl
{

    // dynamical language
    public enum DisplayLanguageEnum
    {
        English,
        Deutsch
    }
    /// <summary>
    /// Holds the chosen language; the setter below is the only place the display strings are
    /// switched.
    /// </summary>
    private DisplayLanguageEnum oDisplayLanguage;

    // language-specific standard names
    private string sDir = "Directory";
    /// <summary>
    /// English defaults. sComp and sDocuments become node text when the constructor builds the
    /// tree, while sDir is read each time Explore adds a folder row.
    /// </summary>
    private string sComp = "This Computer";
    private string sType = "Type";
    private string sLastMod = "Last Modified";
    private string sDocuments = "Documents";
    private string sSize = "Size";


    /// <summary>
    /// Keywords matched case-insensitively as substrings of folder names; null or empty turns the
    /// filtering off. Explore also passes the list on to the file search.
    /// </summary>
    private List<string> ignoreList = null;

    public EvlaLincontrol()
    {
        // The child controls must exist before the tree is filled, so this runs first. The drive
        // list is therefore built with the English names, because DisplayLanguage can only be set
        // after construction.
        InitializeComponent();
        lvwFiles.Sorting = SortOrder.Ascending;
        // add drive nodes
        FillStaticNodesAndDriveList();
    }

    public List<string> IgnoreList
    {
        get
        {
            return ignoreList;
        }
        set
        {
            ignoreList = value;
        }
    }

    public DisplayLanguageEnum DisplayLanguage
    {
        get
        {
            return oDisplayLanguage;
        }
        set
        {
            oDisplayLanguage = value;

            // Only Deutsch replaces the strings. Nodes and headers already on screen are renamed
            // below, each in its own try, so one missing column or node doesn't stop the others.
            if (value == DisplayLanguageEnum.Deutsch)
            {
                sComp = "Dieser PC";
                sDir = "Ordner";
                sType = "Typ";
                sLastMod = "Geändert";
                sDocuments = "Dokumente";
                sSize = "Größe";
            }

            // to be carful if a standalone version is being used
            try
            {
                lvwFiles.Columns[1].Text = sType;
            } catch { }
            try
            {
                lvwFiles.Columns[2].Text = sLastMod;
            } catch { }
            try
            {
                lvwFiles.Columns[3].Text = sSize;
            }
            catch { }
            try
            {
                trvFolders.Nodes[0].Text = sComp;
            }
            catch { }
            try
            {
                // The documents node is found by its image index 10, not by its text, since its
                // text depends on the language. First throws when no such node exists, for example
                // when the personal folder was missing at startup, and the catch absorbs that.
                trvFolders.Nodes[0].Nodes.OfType<TreeNode>().First(tn => tn.ImageIndex == 10).Text = sDocuments;
            }
            catch { }
        }
    }

    public List<string> SelectedFiles
    {
        get
        {
            // if Checkboxes are enabled, the return all checked items
            if (ShowCheckboxesInListview)
            {
                // In checkbox mode only checked rows count, whatever is highlighted. Folder rows
                // drop out because their Tag is a TreeNode, not a FileInfo.
                return lvwFiles.Items
                    .OfType<ListViewItem>()
                    .Where(item => item.Checked && item.Tag is FileInfo)
                    .Select(item => (item.Tag as FileInfo).FullName)
                    .ToList();
            }
            // check in file list is in multi select mode
            else if (lvwFiles.SelectedItems != null)
            {
                // Otherwise the highlighted rows are used, again keeping only file rows; with
                // nothing highlighted the result is an empty list.
                return lvwFiles.SelectedItems
                    .OfType<ListViewItem>()
                    .Where(item => item.Tag is FileInfo)
                    .Select(item => (item.Tag as FileInfo).FullName)
                    .ToList();
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Empty means all files. A value with "|" such as "*.dwg|*.idw" is split into separate
    /// patterns by Explore. Setting it does not refresh the list; it is read on the next Explore.
    /// </summary>
    private string sFileSearchPattern = "";
    public string FileSearchPattern
    {
        get { return sFileSearchPattern; }
        set { sFileSearchPattern = value; }
    }

    private bool bRecursiveFileSearch = false;
    public bool RecursiveFileSearch
    {
        get { return bRecursiveFileSearch; }
        set
        {
            bRecursiveFileSearch = value;
            // Unlike the pattern, changing recursion rebuilds the current folder's list at once
            // and expands its node.
            if (trvFolders.SelectedNode != null) Explore(trvFolders.SelectedNode, false, false);
        }
    }

    public bool MultiSelect
    {
        get
        {
            return lvwFiles.MultiSelect;
        }
        set
        {
            lvwFiles.MultiSelect = value;
            // The select/unselect menu stays attached while either multi-select or checkboxes are
            // on. ShowCheckboxesInListview applies the same rule, so switching one off keeps the
            // menu if the other is still on.
            if (value || ShowCheckboxesInListview)
            {
                lvwFiles.ContextMenuStrip = ctxSelectionAssist;
            }
            else
            {
                lvwFiles.ContextMenuStrip = null;
            }
        }
    }

    /// <summary>
    /// When false, Explore still adds subfolders to the tree but not to the list.
    /// </summary>
    private bool bShowFoldersInListview = true;
    public bool ShowFoldersInListview
    {
        get { return bShowFoldersInListview; }
        set { bShowFoldersInListview = value; }
    }

    public bool ShowCheckboxesInListview
    {
        get
        {
            return lvwFiles.CheckBoxes;
        }
        set
        {
            lvwFiles.CheckBoxes = value;
            if (value || MultiSelect)
            {
                lvwFiles.ContextMenuStrip = ctxSelectionAssist;
            }
            else
            {
                lvwFiles.ContextMenuStrip = null;
            }
        }
    }

    public string SelectedPath
    {
        get
        {
            // Returns the raw box text, which may be a file, a folder or whatever the user typed.
            return txtPath.Text;
        }
    }

    public void SetSelelectedPath(string sPath)
    {
        // The text is shown even for a path that doesn't exist; navigation only happens for an
        // existing file (its folder is opened) or an existing directory. When the walk reaches
        // that folder, Explore replaces the text with the folder's full path.
        txtPath.Text = sPath;
        string sDirectoryToFind = "";

        if (System.IO.File.Exists(sPath))
        {
            sDirectoryToFind = System.IO.Path.GetDirectoryName(sPath);
        }
        else if (System.IO.Directory.Exists(sPath))
        {
            sDirectoryToFind = sPath;
        }

        if (sDirectoryToFind == "")
            return;

        FindAndExpandNode(sDirectoryToFind);
    }

    private void FillFolders(string sPath, TreeNode driveNode)
    {
        // A bare WMI drive name such as "C:" gets separator characters appended so DirectoryInfo
        // addresses the drive root. A drive that doesn't exist as a directory keeps no Tag and
        // gets no children.
        if (sPath.EndsWith(":")) sPath += "\\\\";
        DirectoryInfo rootDir = new DirectoryInfo(sPath);

        if (rootDir.Exists)
        {
            driveNode.Tag = rootDir;
            GetDirectories(rootDir.GetDirectories(), driveNode);
        }
    }

    /// <summary>
    /// Explore sets this around its own Expand call so that trvFolders_BeforeExpand doesn't run
    /// Explore again for the same node.
    /// </summary>
    private bool bIgnoreExpandEvent = false;

    #region Functions
    /// <summary>
    /// Populated the trvfolders TreeView control with sub-directory treenodes.
    /// </summary>
    /// <param name="subDirs"></param>
    /// <param name="nodeToAddTo"></param>
    private void GetDirectories(DirectoryInfo[] subDirs, TreeNode nodeToAddTo)
    {
        TreeNode aNode;

        foreach (var item in subDirs)
        {

            // Example: the keyword "temp" hides both "MyTemplates" and "TEMP", because both sides
            // are lowercased and matched as substrings.
            if(ignoreList != null && ignoreList.Count > 0)
            {
                bool bIgnore = false;

                foreach (string sIgnoreKeyword in ignoreList)
                {
                    if (item.Name.ToLower().Contains(sIgnoreKeyword.ToLower()))
                    {
                        bIgnore = true;
                        break;
                    }
                }

                if (bIgnore)
                {
                    continue;
                }
            }

            aNode = new TreeNode(item.Name, 0, 0);
            aNode.Tag = item;
            aNode.ImageKey = "folder";
            nodeToAddTo.Nodes.Add(aNode);
            try
            {
                // A placeholder is added only when the folder has subfolders, which gives the node
                // an arrow without reading deeper. A folder that can't be read gets no arrow.
                if (item.GetDirectories().Length > 0)
                    aNode.Nodes.Add(new TreeNode("dummy"));
            }
            catch
            {
                // Security / other access errors.
            }
        }
    }

    private void Explore(TreeNode newSelected, bool bSkipListViewUpdate = false, bool bSkipExpand = false)
    {

        // Folder, drive, desktop and documents nodes carry their DirectoryInfo in Tag; the
        // computer root and not-yet-loaded network drives have none.
        DirectoryInfo nodeDirInfo = (DirectoryInfo)newSelected.Tag;

        if (nodeDirInfo == null)
        {
            // Network drives start without a Tag. The first visit tries to load them, and on
            // success explores again with the default flags, so the list is updated and the node
            // expanded.
            if (newSelected.ImageIndex == 3)
            {
                // we reached a disconnected network share -> reload and Explore again
                FillFolders(newSelected.Text, newSelected);
                if (newSelected.Tag != null) Explore(newSelected);
            }
            else
            {
                lvwFiles.Items.Clear();
            }
            return;
        }

        // Children, placeholder included, are dropped and rebuilt on every visit. This happens
        // before the read below, so an unreadable folder ends up with no children while the list
        // keeps its old contents.
        newSelected.Nodes.Clear();

        DirectoryInfo[] subDirectories = null;

        try
        {
            subDirectories = nodeDirInfo.GetDirectories();
        }
        catch
        {
            // Error accessing the folder.
            return;
        }

        lvwFiles.Items.Clear();
        ListViewItem item = null;

        
        foreach (DirectoryInfo subDir in subDirectories)
        {
            // Same case-insensitive substring rule as GetDirectories.
            if (ignoreList != null && ignoreList.Count > 0)
            {
                bool bIgnore = false;

                foreach (string sIgnoreKeyword in ignoreList)
                {
                    if (subDir.Name.ToLower().Contains(sIgnoreKeyword.ToLower()))
                    {
                        bIgnore = true;
                        break;
                    }
                }

                if (bIgnore)
                {
                    continue;
                }
            }

            TreeNode aNode = new TreeNode(subDir.Name, 0, 0);
            aNode.Tag = subDir;
            aNode.ImageKey = "folder";
            newSelected.Nodes.Add(aNode);
            try
            {
                // Same placeholder rule as GetDirectories, so deeper levels are read only when
                // expanded.
                if (subDir.GetDirectories().Length > 0) aNode.Nodes.Add(new TreeNode("dummy"));
            }
            catch
            {
            }


            // Tree nodes are built even when the list is skipped, which is all that
            // ExpandRecursive's intermediate steps and BeforeExpand need.
            if (bSkipListViewUpdate || !bShowFoldersInListview) continue;

            // Folder rows use image 0 and hold their tree node in Tag. The double-click and click
            // handlers rely on both to tell folders from files. Folder rows have no size cell.
            item = new ListViewItem(subDir.Name, 0);
            ListViewItem.ListViewSubItem[] subItems = new ListViewItem.ListViewSubItem[]{ 
                new ListViewItem.ListViewSubItem(item, sDir), 
                new ListViewItem.ListViewSubItem(item,
                    subDir.LastWriteTime.ToShortDateString()) };

            item.SubItems.AddRange(subItems);
            lvwFiles.Items.Add(item);
            item.Tag = aNode;
        }

        //ignore files which match the ignore list
        if (!bSkipListViewUpdate)
        {
            FileInfo[] files = null;
            // The wait cursor covers the file search, which can take long when recursive.
            Cursor = Cursors.WaitCursor;
            if (FileSearchPattern == "")
            {
                // An empty pattern lists every file.
                files = nodeDirInfo.GetAccessibleFiles("*", RecursiveFileSearch, IgnoreList);
            }
            else
            {
                if (FileSearchPattern.Contains("|"))
                {
                    // Each pattern is searched separately and the results are concatenated, e.g.
                    // "*.dwg|*.idw" gives the .dwg files followed by the .idw files. Empty
                    // segments such as those in "*.dwg||" are dropped.
                    string[] sSearchPatterns = FileSearchPattern.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    files = sSearchPatterns
                        .SelectMany(extension => nodeDirInfo.GetAccessibleFiles(extension, RecursiveFileSearch, IgnoreList))
                        .ToArray();
                }
                else
                {
                    files = nodeDirInfo.GetAccessibleFiles(FileSearchPattern, RecursiveFileSearch, IgnoreList);
                }
            }
            Cursor = Cursors.Default;
            foreach (FileInfo file in files)
            {
                // Size is whole kilobytes by integer division: 1500 bytes shows "1 KB", and
                // anything under 1024 bytes shows "0 KB".
                item = new ListViewItem(file.Name, GetFileImageIndex(file));
                ListViewItem.ListViewSubItem[] subItems = new ListViewItem.ListViewSubItem[]{ 
                new ListViewItem.ListViewSubItem(item, file.Extension), 
                new ListViewItem.ListViewSubItem(item,
                    file.LastWriteTime.ToShortDateString()),
                    new ListViewItem.ListViewSubItem(item,(file.Length/1024).ToString()+" "+"KB")};

                item.SubItems.AddRange(subItems);
                lvwFiles.Items.Add(item);
                item.Tag = file;
            }

            // Columns are fitted to their content, then all but the size column are widened by 50
            // pixels.
            lvwFiles.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            lvwFiles.Columns[0].Width = lvwFiles.Columns[0].Width + 50;
            lvwFiles.Columns[1].Width = lvwFiles.Columns[1].Width + 50;
            lvwFiles.Columns[2].Width = lvwFiles.Columns[2].Width + 50;
            
            // add path info to textbox
            txtPath.Text = nodeDirInfo.FullName;
        }


        if (bSkipExpand) return;
        // Without this flag, Expand would raise BeforeExpand and run Explore a second time on the
        // node.
        bIgnoreExpandEvent = true;
        newSelected.Expand();
        bIgnoreExpandEvent = false;
    }

    private int GetFileImageIndex(FileInfo file)
    {
        // The extension is lowercased, so ".DWG" and ".dwg" both get image 5. The numbers index
        // imlIcons, and unknown types fall back to the generic document image 1.
        string sExt = file.Extension.ToLower();
        switch (sExt)
        {
            case ".iam":
                return 6;
            case ".idw":
                return 7;
            case ".dwg":
                return 5;
            case ".txt":
                return 8;
            default:
                return 1;
        }
    }

    /// <summary>
    /// A utility function that will fill the trvfolders TreeView with the 
    /// drive list.
    /// </summary>
    private void FillStaticNodesAndDriveList()
    {
        // Clearing first means a repeated call rebuilds the tree rather than duplicating it.
        trvFolders.Nodes.Clear(); // Clear any in preparation of filling
        TreeNode rootNode = new TreeNode(sComp , 4, 4);
        trvFolders.Nodes.Add(rootNode);
        // Desktop and documents are added only if the folder exists. Each gets its Tag and a
        // placeholder at once, so it is read lazily on expand.
        string sDekstopFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        if (System.IO.Directory.Exists(sDekstopFolder))
        {
            TreeNode desktopNode = new TreeNode("Desktop", 9, 9);
            desktopNode.Tag = new DirectoryInfo(sDekstopFolder);
            desktopNode.Nodes.Add("dummy");
            rootNode.Nodes.Add(desktopNode);
        }
        string sPersonalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        if (System.IO.Directory.Exists(sPersonalFolder))
        {
            TreeNode documentsNode = new TreeNode(sDocuments, 10, 10);
            documentsNode.Tag = new DirectoryInfo(sPersonalFolder);
            documentsNode.Nodes.Add("dummy");
            rootNode.Nodes.Add(documentsNode);
        }

        // Each logical disk row gives a node named by its Name column.
        ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * From Win32_LogicalDisk ");

        int imgIndex = 0;
        foreach (var localDrive in searcher.Get())
        {
            
            switch (Convert.ToInt32(localDrive["DriveType"].ToString()))
            {
                case 2:// Remoteable drive
                    // Removable, fixed and CD drives share the drive image 2. Only network drives
                    // get 3, which Explore later uses to recognise a share that is not loaded yet.
                    imgIndex = 2;
                    break;
                case 3:// Fixed drive
                    imgIndex = 2;
                    break;
                case 4:// Network drive
                    imgIndex = 3;
                    break;
                case 5: // Compact disc
                    imgIndex = 2;
                    break;
                default://unknown
                    imgIndex = 0;
                    break;
            }
            
            TreeNode driveNode = new TreeNode(localDrive["Name"].ToString(), imgIndex, imgIndex);

            rootNode.Nodes.Add(driveNode);

            if (driveNode.ImageIndex == 3) //if network drive
            {
                // Network drives are not read at startup; they only get a placeholder and are
                // loaded by Explore on first visit.
                driveNode.Nodes.Add(new TreeNode("dummy"));
            }
            else //non-network drive
            {
                // Other drives are read one level deep straight away.
                FillFolders(localDrive["Name"].ToString(), driveNode);
            }

        }

        rootNode.Expand();
    }

    private void FindAndExpandNode(string sFolderPath)
    {
        // recursively expand and select nodes
        string[] foldernames = null;
        
        // handle UNC paths in \\\\server format
        if (sFolderPath.StartsWith("\\\\"))
        {
            // Example: for \\server\share\a, GetPathRoot gives \\server\share, which stays one
            // segment so it can match a network node. The remainder is split into "a".
            List<string> foldernamesList = new List<string>() { System.IO.Path.GetPathRoot(sFolderPath) };
            if (sFolderPath.Length > foldernamesList.First().Length)
            {
                foldernames = sFolderPath.Split(new string[2] { foldernamesList[0], "\\" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (foldernames != null && foldernames.Length > 0) foldernamesList.AddRange(foldernames);
            foldernames = foldernamesList.ToArray();
        }
        // handle other paths
        else
        {
            // Example: C:\Data\x gives "C:", "Data", "x"; "C:" matches a drive node named from
            // WMI.
            foldernames = sFolderPath.Split(new string[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries);
            // "/tmp/a" gives the root drive node "/", then "tmp", "a"
            if (sFolderPath.StartsWith("/")) foldernames = new string[] { "/" }.Concat(foldernames).ToArray();
        }

        if (foldernames != null && foldernames.Length > 0)
        {
            // The list is reversed so the first segment sits at the end, where ExpandRecursive
            // reads it.
            List<string> foldernamesList = foldernames.Reverse().ToList();

            // The walk starts at the computer root node.
            trvFolders.Nodes[0].Expand();
            ExpandRecursive(foldernamesList, trvFolders.Nodes[0]);
        }        
            
    }

    private void ExpandRecursive(List<string> sFolders, TreeNode parentNode)
    {
        // Only the final call, with no segments left, updates the list view; intermediate calls
        // just rebuild tree children. Explore also expands each node along the way.
        Explore(parentNode, sFolders.Count > 0); // populates nodes at listview

        if (sFolders.Count == 0)
        {
            // end of recursion
            return;
        }

        string sCurrentFolder = sFolders.Last();

        // Segments match node text case-insensitively, so "data" finds "Data".
        TreeNode targetFolder = parentNode.Nodes.OfType<TreeNode>().FirstOrDefault(node => node.Text.ToLower() == sCurrentFolder.ToLower());

        // if there is no network folder node then it must be the drive node
        if(parentNode.Tag == null && targetFolder == null)
        {
            targetFolder = parentNode.Nodes.Add(sFolders.Last());
            targetFolder.Tag = new DirectoryInfo(sFolders.Last());
            targetFolder.ImageIndex = targetFolder.SelectedImageIndex = 3;
        }

        sFolders.Remove(sCurrentFolder);

        // The walk stops at the first segment with no matching node.
        if (sFolders.Count < 0 || targetFolder == null) return;

        ExpandRecursive(sFolders, targetFolder);
    }

    #endregion

    #region Event Handling Functions
    
    private void lvFiles_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        ListViewHitTestInfo info = lvwFiles.HitTest(e.Location);
        if (info.Item != null)
        {
            // Only folder rows, which have image 0, navigate; double-clicking a file row does
            // nothing here.
            if (info.Item.ImageIndex == 0)
            {
                TreeNode tmpNode = (TreeNode)info.Item.Tag;
                if (tmpNode != null)
                {
                    Explore(tmpNode);
                }
            }

        }
    }

    private void trvFolders_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
        // A double-click explores fully: the list is updated and the node expanded.
        TreeNode newSelected = e.Node;
        Explore(newSelected);
    }
    
    private void trvFolders_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
        TreeNode newSelected = e.Node;
        // A single click refreshes the list and path box but leaves the node collapsed.
        Explore(newSelected, false, true);
    }

    private void trvFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
    {
        // for performance reasons we do not do this when expanding folders
        // the treeview only populated when the folder is clicked!
        if (bIgnoreExpandEvent) return;
        TreeNode newSelected = e.Node;
        // Expanding by the arrow only rebuilds the node's children, so the list keeps showing the
        // previous folder.
        Explore(newSelected, true);
    }

    private void txtPath_KeyDown(object sender, KeyEventArgs e)
    {
        // Enter navigates the same way as SetSelelectedPath; an empty box or a path that doesn't
        // exist is ignored.
        if(txtPath.Text != "" && (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return))
        {
            string sDirectoryToFind = "";

            if (System.IO.File.Exists(txtPath.Text))
            {
                sDirectoryToFind = System.IO.Path.GetDirectoryName(txtPath.Text);
            }
            else if (System.IO.Directory.Exists(txtPath.Text))
            {
                sDirectoryToFind = txtPath.Text;
            }

            if (sDirectoryToFind == "")
                return;

            FindAndExpandNode(sDirectoryToFind);
        }
    }
    private void lvFiles_MouseClick(object sender, MouseEventArgs e)
    {
        ListViewHitTestInfo info = lvwFiles.HitTest(e.Location);
        if (info.Item != null)
        {
            // Folder rows carry a TreeNode whose Tag is a DirectoryInfo, while file rows carry a
            // FileInfo directly, so the two are tested in turn.
            TreeNode tmpNode = info.Item.Tag as TreeNode;
            
            //set path info according to selection
            if (tmpNode != null)
            {
                DirectoryInfo dInfo = tmpNode.Tag as DirectoryInfo;
                if (dInfo != null)
                {
                    txtPath.Text = dInfo.FullName;
                    return;
                }
            }

            FileInfo fInfo = info.Item.Tag as FileInfo;
            if (fInfo != null)
            {
                txtPath.Text = fInfo.FullName;
            }
        }
    }

    private void cmdFolderUp_Click(object sender, EventArgs e)
    {
        if (txtPath.Text != "")
        {
            string sDirectoryToFind = "";

            if (System.IO.File.Exists(txtPath.Text))
            {
                sDirectoryToFind = System.IO.Path.GetDirectoryName(txtPath.Text);
            }
            else if (System.IO.Directory.Exists(txtPath.Text))
            {
                sDirectoryToFind = txtPath.Text;
            }

            if (sDirectoryToFind == "")
                return;

            // Example: C:\Data\a.txt resolves to C:\Data and goes up to C:\. At a drive root
            // GetDirectoryName yields null, which fails Directory.Exists, so nothing happens.
            sDirectoryToFind = System.IO.Path.GetDirectoryName(sDirectoryToFind);
            if (sDirectoryToFind != "" && System.IO.Directory.Exists(sDirectoryToFind))
            {
                FindAndExpandNode(sDirectoryToFind);
            }
            
        }
    }

    private void cmdSelectAllFiles_Click(object sender, EventArgs e)
    {
        // Checkbox mode wins over multi-select. Only file rows are affected; folder rows keep
        // their state.
        if (ShowCheckboxesInListview)
        {
            foreach (var item in lvwFiles.Items)
            {
                ListViewItem lvwItem = (ListViewItem)item;
                if (lvwItem.Tag is FileInfo)
                {
                    lvwItem.Checked = true;
                }
            }
        }
        else if (MultiSelect)
        {
            foreach (var item in lvwFiles.Items)
            {
                ListViewItem lvwItem = (ListViewItem)item;
                if (lvwItem.Tag is FileInfo)
                {
                    lvwItem.Selected = true;
                }
            }
        }
    }

    private void cmdUnselectAllFiles_Click(object sender, EventArgs e)
    {
        // Mirrors cmdSelectAllFiles_Click: checkbox mode first, and only file rows change.
        if (ShowCheckboxesInListview)
        {
            foreach (var item in lvwFiles.Items)
            {
                ListViewItem lvwItem = (ListViewItem)item;
                if (lvwItem.Tag is FileInfo)
                {
                    lvwItem.Checked = false;
                }
            }
        }
        else if (MultiSelect)
        {
            foreach (var item in lvwFiles.Items)
            {
                ListViewItem lvwItem = (ListViewItem)item;
                if (lvwItem.Tag is FileInfo)
                {
                    lvwItem.Selected = false;
                }
            }
        }
    }

    private void lvFiles_SelectedIndexChanged(object sender, EventArgs e)
    {
        if(lvwFiles.SelectedItems != null && lvwFiles.SelectedItems.Count > 0)
        {
          // For a file row, the first selected row's full path goes into the box;
          // lvFiles_MouseClick covers clicks on folder rows.
          FileInfo fInfo  = lvwFiles.SelectedItems[0].Tag as FileInfo;
          if (fInfo != null)
          {
                txtPath.Text = fInfo.FullName;
          }

          DirectoryInfo dInfo = lvwFiles.SelectedItems[0].Tag as DirectoryInfo;
          if (dInfo != null)
          {
              txtPath.Text = dInfo.Name;
          }
        }
    }

    // Sort Listview on column header click
    private SortOrder lvwSortOrder = SortOrder.Descending;
    /// <summary>
    /// The order field starts at Descending, so the first header click sorts descending. It then
    /// flips on every click, whichever column is clicked, and ListViewComparer gets the column
    /// index together with that order.
    /// </summary>
    private void lvFiles_ColumnClick(object sender, ColumnClickEventArgs e)
    {
        // Set the ListViewItemSorter property to a new ListViewItemComparer
        // object. Setting this property immediately sorts the
        // ListView using the ListViewItemComparer object.
        lvwFiles.ListViewItemSorter = new ListViewComparer(e.Column, lvwSortOrder);
        // switch sort order
        lvwSortOrder = lvwSortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
    }
    #endregion

    #region GUI Definition

    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.SplitContainer ctlSplitter;
    private System.Windows.Forms.TreeView trvFolders;
    private System.Windows.Forms.Button cmdFolderUp;
    private System.Windows.Forms.TextBox txtPath;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private System.Windows.Forms.ColumnHeader columnHeader3;
    private System.Windows.Forms.ImageList imlIcons;
    private System.Windows.Forms.ContextMenuStrip ctxSelectionAssist;
    private System.Windows.Forms.ToolStripMenuItem cmdSelectAllFiles;
    private System.Windows.Forms.ToolStripMenuItem cmdUnselectAllFiles;
    /// <summary>
    /// Public, unlike the other child controls, so hosting code can reach the list view itself.
    /// </summary>
    public System.Windows.Forms.ListView lvwFiles;
    private System.Windows.Forms.ColumnHeader columnHeader4;
    private System.Windows.Forms.SplitContainer splitContainer1;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // components holds the image list and the context menu, which were created with it in
        // InitializeComponent.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// The image list's order fixes the indices used in code: 0 folder, 1 generic file, 2 drive, 3
    /// network drive, 4 computer, 5 to 8 file types, 9 desktop, 10 documents. Column order sets the
    /// indices the language setter renames.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EvlaLincontrol));
            this.ctlSplitter = new System.Windows.Forms.SplitContainer();
            this.trvFolders = new System.Windows.Forms.TreeView();
            this.imlIcons = new System.Windows.Forms.ImageList(this.components);
            this.lvwFiles = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.cmdFolderUp = new System.Windows.Forms.Button();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.ctxSelectionAssist = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmdSelectAllFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.cmdUnselectAllFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.ctlSplitter)).BeginInit();
            this.ctlSplitter.Panel1.SuspendLayout();
            this.ctlSplitter.Panel2.SuspendLayout();
            this.ctlSplitter.SuspendLayout();
            this.ctxSelectionAssist.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlSplitter
            // 
            this.ctlSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlSplitter.Location = new System.Drawing.Point(0, 0);
            this.ctlSplitter.Name = "ctlSplitter";
            // 
            // ctlSplitter.Panel1
            // 
            this.ctlSplitter.Panel1.Controls.Add(this.trvFolders);
            // 
            // ctlSplitter.Panel2
            // 
            this.ctlSplitter.Panel2.Controls.Add(this.lvwFiles);
            this.ctlSplitter.Size = new System.Drawing.Size(1062, 521);
            this.ctlSplitter.SplitterDistance = 353;
            this.ctlSplitter.SplitterWidth = 6;
            this.ctlSplitter.TabIndex = 1;
            // 
            // trvFolders
            // 
            this.trvFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvFolders.ForeColor = System.Drawing.Color.DimGray;
            this.trvFolders.ImageIndex = 0;
            this.trvFolders.ImageList = this.imlIcons;
            this.trvFolders.LineColor = System.Drawing.Color.DimGray;
            this.trvFolders.Location = new System.Drawing.Point(0, 0);
            this.trvFolders.Name = "trvFolders";
            this.trvFolders.SelectedImageIndex = 0;
            this.trvFolders.Size = new System.Drawing.Size(353, 521);
            this.trvFolders.TabIndex = 0;
            this.trvFolders.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvFolders_BeforeExpand);
            this.trvFolders.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.trvFolders_NodeMouseClick);
            this.trvFolders.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.trvFolders_NodeMouseDoubleClick);
            // 
            // imlIcons
            // 
            this.imlIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlIcons.ImageStream")));
            this.imlIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imlIcons.Images.SetKeyName(0, "Folder.png");
            this.imlIcons.Images.SetKeyName(1, "generic_doc.png");
            this.imlIcons.Images.SetKeyName(2, "drive.png");
            this.imlIcons.Images.SetKeyName(3, "networkdrive.png");
            this.imlIcons.Images.SetKeyName(4, "ThisPC.png");
            this.imlIcons.Images.SetKeyName(5, "dwg.png");
            this.imlIcons.Images.SetKeyName(6, "iam.png");
            this.imlIcons.Images.SetKeyName(7, "idw.png");
            this.imlIcons.Images.SetKeyName(8, "txt.png");
            this.imlIcons.Images.SetKeyName(9, "Desktop.png");
            this.imlIcons.Images.SetKeyName(10, "Docs.png");
            // 
            // lvwFiles
            // 
            this.lvwFiles.BackColor = System.Drawing.Color.White;
            this.lvwFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.lvwFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwFiles.ForeColor = System.Drawing.Color.DimGray;
            this.lvwFiles.FullRowSelect = true;
            this.lvwFiles.GridLines = true;
            this.lvwFiles.Location = new System.Drawing.Point(0, 0);
            this.lvwFiles.Name = "lvwFiles";
            this.lvwFiles.Size = new System.Drawing.Size(703, 521);
            this.lvwFiles.SmallImageList = this.imlIcons;
            this.lvwFiles.TabIndex = 0;
            this.lvwFiles.UseCompatibleStateImageBehavior = false;
            this.lvwFiles.View = System.Windows.Forms.View.Details;
            this.lvwFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvFiles_ColumnClick);
            this.lvwFiles.SelectedIndexChanged += new System.EventHandler(this.lvFiles_SelectedIndexChanged);
            this.lvwFiles.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvFiles_MouseClick);
            this.lvwFiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvFiles_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 150;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Type";
            this.columnHeader2.Width = 100;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Last Modified";
            this.columnHeader3.Width = 150;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Size";
            this.columnHeader4.Width = 100;
            // 
            // cmdFolderUp
            // 
            this.cmdFolderUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdFolderUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdFolderUp.Image = global::EvlaLin.Properties.Resources.folderup;
            this.cmdFolderUp.Location = new System.Drawing.Point(1038, 2);
            this.cmdFolderUp.Name = "cmdFolderUp";
            this.cmdFolderUp.Size = new System.Drawing.Size(22, 22);
            this.cmdFolderUp.TabIndex = 8;
            this.cmdFolderUp.UseVisualStyleBackColor = true;
            this.cmdFolderUp.Click += new System.EventHandler(this.cmdFolderUp_Click);
            // 
            // txtPath
            // 
            this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPath.BackColor = System.Drawing.Color.White;
            this.txtPath.ForeColor = System.Drawing.Color.DimGray;
            this.txtPath.Location = new System.Drawing.Point(0, 2);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(1030, 23);
            this.txtPath.TabIndex = 1;
            this.txtPath.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPath_KeyDown);
            // 
            // ctxSelectionAssist
            // 
            this.ctxSelectionAssist.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxSelectionAssist.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmdSelectAllFiles,
            this.cmdUnselectAllFiles});
            this.ctxSelectionAssist.Name = "ctxSelectionAssist";
            this.ctxSelectionAssist.Size = new System.Drawing.Size(163, 48);
            // 
            // cmdSelectAllFiles
            // 
            this.cmdSelectAllFiles.Name = "cmdSelectAllFiles";
            this.cmdSelectAllFiles.Size = new System.Drawing.Size(162, 22);
            this.cmdSelectAllFiles.Text = "Select All Files";
            this.cmdSelectAllFiles.Click += new System.EventHandler(this.cmdSelectAllFiles_Click);
            // 
            // cmdUnselectAllFiles
            // 
            this.cmdUnselectAllFiles.Name = "cmdUnselectAllFiles";
            this.cmdUnselectAllFiles.Size = new System.Drawing.Size(162, 22);
            this.cmdUnselectAllFiles.Text = "Unselect All Files";
            this.cmdUnselectAllFiles.Click += new System.EventHandler(this.cmdUnselectAllFiles_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.cmdFolderUp);
            this.splitContainer1.Panel1.Controls.Add(this.txtPath);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.ctlSplitter);
            this.splitContainer1.Size = new System.Drawing.Size(1062, 558);
            this.splitContainer1.SplitterDistance = 34;
            this.splitContainer1.SplitterWidth = 3;
            this.splitContainer1.TabIndex = 1;
            // 
            // EvlaLincontrol
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.DimGray;
            this.Name = "EvlaLincontrol";
            this.Size = new System.Drawing.Size(1062, 558);
            this.ctlSplitter.Panel1.ResumeLayout(false);
            this.ctlSplitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ctlSplitter)).EndInit();
            this.ctlSplitter.ResumeLayout(false);
            this.ctxSelectionAssist.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

    }
    #endregion
    #endregion
}
 
}
