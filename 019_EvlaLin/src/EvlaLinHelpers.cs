using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EvlaLin
{
/// <summary>
/// File lookup for the file list: the files of a folder that match a pattern, optionally with those
/// of its subfolders. Folders that cannot be read are skipped, and names that contain a keyword of
/// the ignore list (case-insensitive, as for the tree) are left out.
/// </summary>
public static class DirectoryInfoExtensions
{
    public static FileInfo[] GetAccessibleFiles(this DirectoryInfo dir, string searchPattern, bool recursive, List<string> ignoreList)
    {
        List<FileInfo> result = new List<FileInfo>();
        try
        {
            result.AddRange(dir.GetFiles(searchPattern).Where(f => !IsIgnored(f.Name, ignoreList)));
            if (recursive)
            {
                foreach (DirectoryInfo subDir in dir.GetDirectories())
                {
                    if (!IsIgnored(subDir.Name, ignoreList))
                        result.AddRange(subDir.GetAccessibleFiles(searchPattern, true, ignoreList));
                }
            }
        }
        catch (UnauthorizedAccessException) { }
        catch (IOException) { }
        return result.ToArray();
    }

    static bool IsIgnored(string name, List<string> ignoreList)
    {
        return ignoreList != null && ignoreList.Any(keyword => name.ToLower().Contains(keyword.ToLower()));
    }
}

/// <summary>
/// Sorts the file list by the text of one column. Folder rows have no size column and sort as empty.
/// </summary>
public class ListViewComparer : IComparer
{
    readonly int column;
    readonly SortOrder order;

    public ListViewComparer(int column, SortOrder order)
    {
        this.column = column;
        this.order = order;
    }

    public int Compare(object x, object y)
    {
        int result = string.Compare(Text(x), Text(y), StringComparison.CurrentCultureIgnoreCase);
        return order == SortOrder.Descending ? -result : result;
    }

    string Text(object item)
    {
        ListViewItem lvwItem = (ListViewItem)item;
        return column < lvwItem.SubItems.Count ? lvwItem.SubItems[column].Text : "";
    }
}
}
