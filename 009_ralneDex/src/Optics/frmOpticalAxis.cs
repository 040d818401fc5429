/*
 * Hosts an AxisView in a form and connects it to one optical axis of the assembly that was active
 * when the form opened. The axis is tracked by its id, or by a null id while a new one is being
 * prepared. Refresh_ copies the axis into the view. Save and Delete write back through Change,
 * which wraps each edit in one undoable transaction and then refreshes. The view works in mm and
 * the model in cm, so values are multiplied or divided by 10 at each crossing, and the form closes
 * itself when its axis can no longer be found.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ralneDex.Wpf;
using Inventor;

namespace ralneDex.Optics
{
    /// <summary>
    /// A window of its own for one optical axis: name, origin in mm, direction, picking from the
    /// model, and whether the axis is shown and with a scale. Closes itself when its axis is gone.
    /// </summary>
    sealed class frmOpticalAxis : WpfDialog
    {
        private readonly AssemblyDocument _assembly;
        private readonly AxisView _view;
        /// <summary>
        /// Null until a new axis has been created. Save sets it, and Change restores the earlier
        /// value if that creation fails.
        /// </summary>
        private string _id;
        private readonly bool _german = TORDARIX_Utility.Language == "Deutsch";

        internal frmOpticalAxis(string id)
        {
            // The assembly is fixed here; later edits are refused while another document is
            // active.
            _assembly = (AssemblyDocument)TORDARIX_Utility.InvApp.ActiveDocument;
            _id = id;
            Name = "frmOpticalAxis";
            Text = _german ? "Optische Achse" : Lang.Tr("Optical axis");
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(470, 330);
            MinimumSize = new Size(450, 360);

            _view = new AxisView(_german);
            _view.SaveRequested += Save;
            _view.DeleteRequested += Delete;
            _view.CloseRequested += Close;
            _view.PickGeometry = Pick;
            SetView(_view);
            Refresh_();
        }

        /// <summary>What is on screen, as it is in the assembly — or where a new axis starts.</summary>
        private void Refresh_()
        {
            if (_id == null)
            {
                // New axes get the next number. With two axes present, the default name is Axis 3
                // (Achse 3 in German), starting at the origin and pointing along +X.
                int n = OpticalAxis.All(_assembly, _german).Count + 1;
                _view.Show((_german ? "Achse " : Lang.Tr("Axis ")) + n,
                           new double[3], new[] { 1.0, 0, 0 }, false, true, new AxisDisplay { Visible = true });
                return;
            }
            var axis = OpticalAxis.Find(_assembly, _id, _german);
            if (axis == null) { Close(); return; }
            // The stored origin is in cm, so 1.5 cm is shown as 15 mm. The display options are
            // read back from the axis graphics.
            _view.Show(axis.Name, axis.Origin.Select(v => v * 10).ToArray(), axis.Direction,
                       axis.IsMain, false, OpticalAxisGraphics.Read(axis));
        }

        /// <summary>Creates the axis (none open) or brings the open one in line.</summary>
        private void Save(string name, double[] originMm, double[] direction, AxisDisplay display)
        {
            double[] origin = originMm.Select(v => v / 10).ToArray();   // mm into Inventor cm
            Change(TORDARIX_Utility.T("Achse", Lang.Tr("Axis")), () =>
            {
                if (_id == null)
                {
                    // Keeping the new id makes later saves edit this axis instead of creating
                    // another one.
                    var created = OpticalAxis.Create(_assembly, name, origin, direction, _german, null);
                    OpticalAxisGraphics.Write(created, display);
                    _id = created.Id;
                    return;
                }
                var axis = OpticalAxis.Find(_assembly, _id, _german);
                // For the main axis only the display is written; its name and geometry are left as
                // they are.
                if (!axis.IsMain)
                {
                    if (axis.Name != name) axis.Rename(name);
                    // The entered direction is scaled to unit length before comparing, so typing
                    // 2, 0, 0 for an axis stored as 1, 0, 0 does not move it. Move returns the
                    // axis object to use from then on.
                    if (!Same(axis.Origin, origin) || !Same(axis.Direction, Unit(direction)))
                        axis = axis.Move(_assembly, origin, direction, _german);
                }
                OpticalAxisGraphics.Write(axis, display);
                _assembly.Update2(true);
            });
        }

        private void Delete()
        {
            OpticalAxis axis = _id == null ? null : OpticalAxis.Find(_assembly, _id, _german);
            if (axis == null) return;
            // Docked components are found by the reference key axis:<id>, the same key form the
            // position window builds.
            var docked = OpticalPlacement.Followers(_assembly, "axis:" + axis.Id);
            if (docked.Count > 0)
            {
                DialogResult ok = MessageBox.Show(this, _german
                    ? $"Auf dieser Achse sitzen {docked.Count} Bauteile. Sie bleiben an ihrem Ort und "
                      + "werden gelöst. Achse löschen?"
                    : docked.Count +
                      Lang.Tr(" components sit on this axis. They stay where they are and are released. Delete the axis?"),
                    "TORDARIX LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ok != DialogResult.Yes) return;
            }
            Change(TORDARIX_Utility.T("Achse löschen", Lang.Tr("Delete axis")), () =>
            {
                // Docked components are released inside the same transaction as the deletion, so a
                // single Undo restores both.
                foreach (var (component, _, _) in docked)
                    OpticalPlacement.Release(_assembly, OpticalPlacement.Find(_assembly, component));
                axis.Delete();
            });
            Close();
        }

        private void Change(string name, Action change)
        {
            _view.Message("");
            // The previous flag value is restored in finally instead of false, so a caller that
            // had already set it keeps it set.
            bool was = TORDARIX_Utility.IgnoreSelectSetEvents;
            TORDARIX_Utility.IgnoreSelectSetEvents = true;   // our own doing, not the user's
            Transaction transaction = null;
            string id = _id;
            try
            {
                // Returns without starting a transaction when another document is active; the
                // finally block still resets the cursor and the flag.
                if (TORDARIX_Utility.InvApp.ActiveDocument != _assembly) return;
                Cursor = Cursors.WaitCursor;
                transaction = TORDARIX_Utility.InvApp.TransactionManager.StartTransaction(_assembly,
                    "LambdaSpect " + name);
                change();
                transaction.End();
                transaction = null;
                OpticalAxisGraphics.Refresh(_assembly);
                // Shows the saved state, for example the new axis with Delete now enabled. After a
                // deletion, Refresh_ finds nothing and closes the form.
                if (!IsDisposed) Refresh_();
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.LogException(ex, nameof(Change));
                // Abort runs only when the transaction was started but not ended, because
                // transaction is set to null right after End.
                transaction?.Abort();
                _id = id;   // a new axis was not made
                _view.Message(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
                TORDARIX_Utility.IgnoreSelectSetEvents = was;
            }
        }

        /// <summary>A face, a circular edge or a work axis of the assembly picks the axis.</summary>
        private bool Pick(out double[] origin, out double[] direction)
        {
            origin = direction = null;
            var sel = new TORDARIX_InventorObjectSelection
            {
                Prompt = _german
                    ? "Fläche, Kreiskante oder Arbeitsachse für die optische Achse wählen (Esc bricht ab)"
                    : Lang.Tr("Select a face, circular edge or work axis for the optical axis (Esc cancels)")
            };
            // Any entity type is accepted here; FromSelection decides whether an axis can be
            // derived from it.
            object picked = sel.SelectInventorEntity<object>(
                SelectionFilterEnum.kAllEntitiesFilter,
                TORDARIX_InventorObjectSelection.EdgeEnum.Any);
            // Null means the selection was cancelled, so no message is shown.
            if (picked == null) return false;
            if (!OpticalAxis.FromSelection(picked, out double[] originCm, out direction))
            {
                _view.Message(_german ? "Daraus lässt sich keine Achse bestimmen."
                                      : Lang.Tr("No axis can be derived from this."));
                return false;
            }
            origin = originCm.Select(v => v * 10).ToArray();   // Inventor cm into the window's mm
            return true;
        }

        /// <summary>
        /// Compares pairwise with a tolerance of 1e-7. Zip stops at the shorter array.
        /// </summary>
        private static bool Same(double[] a, double[] b) =>
            a.Zip(b, (x, y) => Math.Abs(x - y)).All(d => d < 1e-7);

        /// <summary>
        /// A zero vector is returned unchanged rather than divided by zero; 3, 4, 0 becomes 0.6,
        /// 0.8, 0.
        /// </summary>
        private static double[] Unit(double[] v)
        {
            double length = Math.Sqrt(v.Sum(x => x * x));
            return length > 0 ? v.Select(x => x / length).ToArray() : v;
        }
    }
}
