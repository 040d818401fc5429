/*
 * Hosts a SystemView that shows and edits the components along one optical axis of the assembly
 * that was active when the form opened. Reload reads the system for the chosen axis and redraws
 * only when a text signature of the data differs from the last one shown, so activating the window
 * keeps unsaved edits unless the model changed. Apply writes all rows in one transaction and then
 * forces a redraw.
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
    /// The system table: for the chosen axis every component with the gap to the previous one and
    /// the reversed option, plus the other components. It is read again whenever the window is
    /// activated and only shown anew when something has changed.
    /// </summary>
    sealed class frmSystem : WpfDialog
    {
        private readonly AssemblyDocument _assembly;
        private readonly SystemView _view;
        /// <summary>
        /// True while Apply runs, so an Activated event in the meantime does not trigger a reload.
        /// </summary>
        private bool _busy;
        private readonly bool _german = TORDARIX_Utility.Language == "Deutsch";
        /// <summary>
        /// The axis key handed to OpticalSystem.Read; the table starts on main.
        /// </summary>
        private string _axis = "main";
        /// <summary>
        /// Signature of what the view currently shows; an empty value forces the next Reload to
        /// redraw.
        /// </summary>
        private string _shown = "";

        internal frmSystem()
        {
            _assembly = (AssemblyDocument)TORDARIX_Utility.InvApp.ActiveDocument;
            Name = "frmSystem";
            Text = _german ? "Systemtabelle" : Lang.Tr("System table");
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(640, 340);
            MinimumSize = new Size(560, 300);

            _view = new SystemView(_german);
            _view.AxisChosen += axis =>
            {
                _axis = axis;
                Reload();
            };
            _view.ApplyRequested += Apply;
            _view.CloseRequested += Close;
            SetView(_view);

            // Back from the 3D space: show what has changed there.
            Activated += (s, e) =>
            {
                if (!_busy) Reload();
            };
            Reload();
        }

        private void Reload()
        {
            try
            {
                if (TORDARIX_Utility.InvApp.ActiveDocument != _assembly) return;
                SystemModel model = OpticalSystem.Read(_assembly, _axis, _german);
                // Joins the axis id, each row's name, gap, reversed flag and entry, and each other
                // component's name and entry, as in
                // main|<name>;<gap>;<reversed>;<entry>||<name>;<entry>. A change to any of these
                // values changes the string.
                string shown = model.AxisId + "|" +
                    string.Join("|", model.Rows.ConvertAll(r => $"{r.Name};{r.Gap};{r.Reversed};{r.Entry}")) + "||" +
                    string.Join("|", model.Others.ConvertAll(r => r.Name + ";" + r.Entry));
                if (shown == _shown) return;   // nothing changed: keep the user's fields
                _shown = shown;
                _view.Show(model);
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.LogException(ex, nameof(Reload));
                _view.Message(ex.Message);
            }
        }

        /// <summary>
        /// The axis comes from the view's request, not from _axis.
        /// </summary>
        private void Apply(string axis, System.Collections.Generic.List<SystemRow> rows)
        {
            _view.Message("");
            bool was = TORDARIX_Utility.IgnoreSelectSetEvents;
            TORDARIX_Utility.IgnoreSelectSetEvents = true;
            Transaction transaction = null;
            _busy = true;
            try
            {
                if (TORDARIX_Utility.InvApp.ActiveDocument != _assembly) return;
                Cursor = Cursors.WaitCursor;
                transaction = TORDARIX_Utility.InvApp.TransactionManager.StartTransaction(_assembly,
                    "LambdaSpect " + TORDARIX_Utility.T("Systemtabelle", Lang.Tr("System table")));
                OpticalSystem.Apply(_assembly, axis, rows, _german);
                transaction.End();
                transaction = null;
                OpticalAxisGraphics.Refresh(_assembly);
                _view.Message(_german ? "Übernommen." : Lang.Tr("Applied."));
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.LogException(ex, nameof(Apply));
                transaction?.Abort();
                _view.Message(ex.Message);
            }
            finally
            {
                _busy = false;
                Cursor = Cursors.Default;
                TORDARIX_Utility.IgnoreSelectSetEvents = was;
                // Cleared even after a failure, so Reload redraws from the assembly and drops any
                // values that were not applied.
                _shown = "";      // whatever happened, show what is now in the assembly
                Reload();
            }
        }
    }
}
