/*
 * Checks the folder browser control against temporary directory trees. The tests cover which
 * subfolders and files it lists for a selected folder under an ignore list and a search pattern.
 * They also check that selecting a folder expands the tree down to it, and that a folder inside an
 * ignored one is still reported as selected. Each test deletes its tree in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvlaLin;
using Xunit;

namespace Tests.SmallPrograms
{
    public class EvlaLinTests
    {
        [Fact]
        public void SelectedFolder_ListsSubfoldersAndMatchingFiles_WithoutIgnored()
        {
            string dir = Path.Combine(Path.GetTempPath(), "evlalin-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            Directory.CreateDirectory(Path.Combine(dir, "skipme"));
            foreach (string name in new[] { "a.txt", "b.dwg", "c.log", "skipme.txt" })
                File.WriteAllText(Path.Combine(dir, name), "x");
            try
            {
                // The upper-case entry still hides skipme and skipme.txt, so ignoring here is
                // case-blind and covers names beginning with it; the pattern keeps .txt and .dwg
                // and drops c.log.
                using (var browser = new EvlaLincontrol { IgnoreList = new List<string> { "SKIP" }, FileSearchPattern = "*.txt|*.dwg" })
                {
                    browser.SetSelelectedPath(dir);

                    Assert.Equal(dir, browser.SelectedPath);
                    // Sorted first, so only the set of names is checked, not the listing order.
                    Assert.Equal(new[] { "a.txt", "b.dwg", "sub" }, browser.lvwFiles.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(n => n));
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        // A folder inside an ignored one is not in the tree: selecting it expands the tree as far
        // as it goes and stops there.
        [Fact]
        public void SelectedFolder_InsideIgnoredFolder_StopsAtIt()
        {
            string root = Path.Combine(Path.GetTempPath(), "evlalin-" + Path.GetRandomFileName());
            string dir = Path.Combine(root, "skipme", "inner");
            Directory.CreateDirectory(dir);
            try
            {
                using (var browser = new EvlaLincontrol { IgnoreList = new List<string> { "SKIP" } })
                {
                    browser.SetSelelectedPath(dir);

                    // SelectedPath keeps the full path even though the tree cannot reach the inner
                    // folder.
                    Assert.Equal(dir, browser.SelectedPath);
                }
            }
            finally { Directory.Delete(root, true); }
        }

        [Fact]
        public void SelectedFolder_ExpandsTreeDownToIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "evlalin-" + Path.GetRandomFileName(), "a", "b");
            Directory.CreateDirectory(dir);
            try
            {
                using (var browser = new EvlaLincontrol())
                {
                    browser.SetSelelectedPath(dir);

                    // Walks from the root node named "/" along '/'-separated path parts, so this
                    // test assumes a Unix-style path.
                    TreeNode node = ((TreeView)browser.Controls.Find("trvFolders", true)[0]).Nodes[0];
                    foreach (string name in new[] { "/" }.Concat(dir.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries)))
                    {
                        Assert.True(node.IsExpanded, node.Text);
                        // Single fails if the next part is missing from the node's children or
                        // appears twice.
                        node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
                    }
                    // The final node's Tag is the DirectoryInfo of the selected folder.
                    Assert.Equal(dir, ((DirectoryInfo)node.Tag).FullName);
                }
            }
            finally { Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(dir)), true); }
        }
    }
}
