using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ralneDex.Optics;
using ralneDex.Wpf;
using Inventor;

namespace ralneDex.Analysis
{
    // The form that pairs with 3D ray tracer.
    internal sealed class frmAnalysis : WpfDialog
    {
        private readonly AssemblyDocument _assembly;
        private readonly List<string> _axes;
        private readonly AnalysisView _view;
        private readonly bool _german = FX64_Utility.Language == "Deutsch";

        internal frmAnalysis()
        {
            // The direct cast throws if the active document is not an assembly.
            _assembly = (AssemblyDocument)FX64_Utility.InvApp.ActiveDocument;

            Name = "frmAnalysis";
            Text = _german ? "Strahlanalyse" : Lang.Tr("Ray analysis");
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(1100, 640);
            MinimumSize = new Size(820, 460);

            var axes = OpticalAxis.All(_assembly, _german);
            // The ids are kept in the same order as the names given to the view, so the view's box
            // index maps back to them.
            _axes = axes.Select(a => a.Id).ToList();

            _view = new AnalysisView(axes.Select(a => a.Name), _german);
            _view.RunRequested += Run;
            _view.ShowRequested += (result, path) => Safely(() => RayGraphics.Show(_assembly, result, path));
            _view.HideRequested += () => Safely(() => RayGraphics.Remove(_assembly));
            _view.CloseRequested += Close;
            SetView(_view);

            // The ray graphics leave the model together with the dialog.
            FormClosed += (s, e) => RayGraphics.Remove(_assembly);
        }

        private void Run(int rays, int axis)
        {
            Safely(() =>
            {
                // The assembly that was active when the dialog opened; if somebody switches
                // documents meanwhile, or none is open at all, that is worth saying.
                if (FX64_Utility.InvApp.ActiveDocument != _assembly)
                    throw new InvalidOperationException(_german ? "Eine andere Baugruppe ist aktiv." : Lang.Tr("Another assembly is active."));
                // Graphics of a previous run are removed first so they never stand next to a new
                // result.
                RayGraphics.Remove(_assembly);
                // On success Show replaces this message; on failure Safely replaces it with the
                // exception text.
                _view.Message(_german ? "Strahlen werden verfolgt …" : Lang.Tr("Tracing rays …"));
                // An index of -1 (nothing chosen) falls back to the first axis.
                RayAnalysis result = AnalysisRunner.Run(_assembly, rays, _axes[Math.Max(0, axis)]);
                _view.Show(result);
            });
        }

        // An exception goes to the log and the message line; the wait cursor never stays.
        private void Safely(Action action)
        {
            // The cursor is set inside try so that finally resets it even if setting it fails
            // partway.
            try { Cursor = Cursors.WaitCursor; action(); }
            catch (Exception exception)
            { FX64_Utility.LogException(exception); _view.Message(exception.Message); }
            finally { Cursor = Cursors.Default; }
        }
    }
}
