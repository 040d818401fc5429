/*
 * Tests that the log viewer GalneTra.frmLogViewer turns a serialized batch log into a tree and a
 * filtered detail list. The test builds a batch with one drawing and four translation entries,
 * writes it to a temporary XML file and opens the viewer on it. It then reads the viewer's private
 * controls by reflection to check the tree. It also drives the four status check boxes and checks
 * which entries the details list keeps.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalvaVio;
using Xunit;
using Status = TalvaVio.LogTranslationItem.LogTranslationStatus;

namespace Tests.CalteNix
{
    /// <summary>GalneTra reads a translation log as the add-in writes it.</summary>
    [Collection("CalteNix")]
    public class LogViewerTests : IDisposable
    {
        /// <summary>
        /// A new file name for each test instance, so parallel or repeated runs never share a log;
        /// Dispose removes it.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "caltenix-log-" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            File.Delete(file);
        }

        /// <summary>
        /// Reads a private instance field by name. A wrong name makes GetField return null, so the
        /// test fails with a NullReferenceException rather than an assertion.
        /// </summary>
        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void BatchLogIsShownByDrawingObjectTypeAndStatusAndFiltered()
        {
            var batch = new LogBatchItem("Batch 1");
            var drawing = new LogDrawingItem(@"C:\Drawings\Plate.idw");
            drawing.Translations.Add(new LogTranslationItem(Status.TranslationFound, "Inventor.DrawingNote", "Screw"));
            drawing.Translations.Add(new LogTranslationItem(Status.TranslationMissing, "Inventor.DrawingNote", "Washer"));
            drawing.Translations.Add(new LogTranslationItem(Status.MissingTranslation, "Inventor.PartsList", "Nut"));
            drawing.Translations.Add(new LogTranslationItem(Status.TranslationImpossible, "Inventor.SketchedSymbol", "Symbol"));
            batch.Drawings.Add(drawing);
            TORDARIX_Serialization.writeXML(batch, file);

            var viewer = new GalneTra.frmLogViewer(file);
            viewer.Show();
            TreeView tree = Get<TreeView>(viewer, "trvDisplay");
            ListView details = Get<ListView>(viewer, "lvwDetails");

            TreeNode root = tree.Nodes[0];
            Assert.Equal("Batch 1", root.Text);
            TreeNode drawingNode = root.Nodes[0];
            Assert.Equal("Plate.idw", drawingNode.Text);
            // Object-type nodes carry their entry count: two DrawingNote entries give "(2)".
            Assert.Equal(new[] { "Inventor.DrawingNote (2)", "Inventor.PartsList (1)", "Inventor.SketchedSymbol (1)" },
                         drawingNode.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
            // Under the DrawingNote node, each status gets its own node, counted the same way.
            Assert.Equal(new[] { "TranslationFound (1)", "TranslationMissing (1)" },
                         drawingNode.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());

            string[] filters = { "chkSuccessful", "chkNeutral", "chkFailed", "chkMissing" };
            foreach (string box in filters) Get<CheckBox>(viewer, box).Checked = true;
            // Selecting the drawing node first makes the selection change when root is then
            // selected, so the list is refilled for the whole batch: 4 entries.
            tree.SelectedNode = drawingNode;
            tree.SelectedNode = root;
            Assert.Equal(4, details.Items.Count);
            // Only chkMissing stays checked. Both TranslationMissing (Washer) and
            // MissingTranslation (Nut) are expected under it, while Found and Impossible drop out.
            foreach (string box in filters.Take(3)) Get<CheckBox>(viewer, box).Checked = false;
            Assert.Equal(new[] { "Washer", "Nut" }, details.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
            foreach (string box in filters) Get<CheckBox>(viewer, box).Checked = true;
            viewer.Close();
        }
    }
}
