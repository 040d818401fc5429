/*
 * Hosts a PositionView for one component of the active assembly and turns its requests into
 * docking, releasing or manual placement. The component is remembered by name and looked up again
 * on every refresh and change, so the form closes once it is gone. Refresh builds a PositionModel
 * from the current docking state, the list of possible references and the current position. Every
 * change runs inside one transaction through Change, whose finally block always refreshes the
 * view.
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
    /// A window of its own for the position of one component: dock it on an optical axis or
    /// behind another component (with gap and reversed option), release it, or place it by hand.
    /// </summary>
    sealed class frmPosition : WpfDialog
    {
        private readonly AssemblyDocument _assembly;
        /// <summary>
        /// Looked up anew through Occurrence each time instead of holding on to the occurrence
        /// object.
        /// </summary>
        private readonly string _component;     // by name
        private readonly PositionView _view;
        private readonly bool _german = TORDARIX_Utility.Language == "Deutsch";

        internal frmPosition(ComponentOccurrence occurrence)
        {
            _assembly = (AssemblyDocument)TORDARIX_Utility.InvApp.ActiveDocument;
            _component = occurrence.Name;
            Name = "frmPosition";
            Text = _german ? "Position" : Lang.Tr("Position");
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(470, 282);
            MinimumSize = new Size(450, 315);

            _view = new PositionView(_german);
            _view.DockRequested += (reference, gap, reversed) => Change(
                TORDARIX_Utility.T("Ankoppeln", Lang.Tr("Dock")), part =>
                {
                    // Reference keys carry a five-character prefix: axis:A1 yields axis id A1, and
                    // part:Lens yields component Lens. At most one of axis and back is set, and a
                    // key with neither prefix passes both as null.
                    OpticalAxis axis = reference.StartsWith("axis:")
                        ? OpticalAxis.Find(_assembly, reference.Substring(5), _german) : null;
                    ComponentOccurrence back = reference.StartsWith("part:")
                        ? OpticalPlacement.Find(_assembly, reference.Substring(5)) : null;
                    OpticalPlacement.Dock(_assembly, part, axis, back, gap, reversed, _german);
                });
            _view.ReleaseRequested += () => Change(
                TORDARIX_Utility.T("Lösen", Lang.Tr("Release")),
                part => OpticalPlacement.Release(_assembly, part));
            _view.PlaceRequested += (position, angles) => Change(
                TORDARIX_Utility.T("Setzen", Lang.Tr("Place")),
                part => OpticalPlacement.Place(_assembly, part, position, angles));
            _view.CloseRequested += Close;
            _view.PickReference = Pick;
            SetView(_view);
            // Passing true lets the view choose its tab from the loaded state; refreshes after
            // changes pass false and keep the current tab.
            Refresh(true);
        }

        private ComponentOccurrence Occurrence =>
            OpticalPlacement.Find(_assembly, _component);

        private void Refresh(bool chooseTab)
        {
            try
            {
                ComponentOccurrence occurrence = Occurrence;
                // The component was renamed or removed, so there is nothing left to show.
                if (occurrence == null) { Close(); return; }
                DockState dock = OpticalPlacement.State(_assembly, occurrence);
                var model = new PositionModel
                {
                    Name = occurrence.Name,
                    State = OpticalPlacement.Describe(_assembly, occurrence, _german),
                    Docked = dock.Docked,
                    Gap = dock.Gap,
                    Reversed = dock.Reversed,
                    Reference = !dock.Docked ? ""
                        : dock.AxisId != null ? "axis:" + dock.AxisId : "part:" + dock.Component
                };
                // Every axis is offered first, then every other occurrence in the assembly's
                // occurrence collection. The component itself and suppressed occurrences are
                // skipped.
                foreach (var axis in OpticalAxis.All(_assembly, _german))
                    model.References.Add(new("axis:" + axis.Id,
                        (_german ? "Achse: " : Lang.Tr("Axis: ")) + axis.Name));
                foreach (var part in _assembly.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>())
                    if (part.Name != occurrence.Name && !part.Suppressed)
                        model.References.Add(new("part:" + part.Name,
                            (_german ? "hinter " : Lang.Tr("behind ")) + part.Name));
                OpticalPlacement.Read(occurrence, out double[] position, out double[] angles);
                model.Position = position;
                model.Angles = angles;
                _view.Show(model, chooseTab);
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.LogException(ex, nameof(Refresh));
                _view.Message(ex.Message);
            }
        }

        /// <summary>One transaction per change, so that Undo takes it back in one step; the
        /// window is refreshed afterwards in any case.</summary>
        private void Change(string name, Action<ComponentOccurrence> change)
        {
            _view.Message("");
            bool was = TORDARIX_Utility.IgnoreSelectSetEvents;
            TORDARIX_Utility.IgnoreSelectSetEvents = true;
            Transaction transaction = null;
            try
            {
                Cursor = Cursors.WaitCursor;
                ComponentOccurrence occurrence = Occurrence;
                // Returns without starting a transaction when the component is gone or another
                // document is active. The finally block still refreshes, which closes the form in
                // the first case.
                if (occurrence == null || TORDARIX_Utility.InvApp.ActiveDocument != _assembly) return;
                transaction = TORDARIX_Utility.InvApp.TransactionManager.StartTransaction(_assembly,
                    "LambdaSpect " + name);
                change(occurrence);
                transaction.End();
                transaction = null;
                OpticalAxisGraphics.Refresh(_assembly);
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.LogException(ex, nameof(Change));
                transaction?.Abort();
                _view.Message(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
                TORDARIX_Utility.IgnoreSelectSetEvents = was;
                // Runs after success, failure and early return alike, so the fields always match
                // the assembly.
                Refresh(false);
            }
        }

        /// <summary>Pick a face in the 3D; the top-level component holding it is the new reference.</summary>
        private string Pick()
        {
            var sel = new TORDARIX_InventorObjectSelection
            {
                Prompt = _german
                    ? "Fläche des Bezugsbauteils wählen (Esc bricht ab)"
                    : Lang.Tr("Select a face of the reference component (Esc cancels)")
            };
            FaceProxy face = sel.SelectInventorEntity<FaceProxy>(
                SelectionFilterEnum.kPartFaceFilter,
                TORDARIX_InventorObjectSelection.EdgeEnum.Any);
            if (face == null) return null;
            // The picked face may belong to a part nested in subassemblies. Climbing
            // ParentOccurrence reaches the top-level component, whose name matches the part: keys
            // in the reference list.
            ComponentOccurrence part = face.ContainingOccurrence;
            while (part.ParentOccurrence != null) part = part.ParentOccurrence;
            // A component cannot be docked behind itself.
            if (part.Name == _component)
            {
                _view.Message(_german ? "Das ist das Bauteil selbst." : Lang.Tr("That is the component itself."));
                return null;
            }
            return "part:" + part.Name;
        }
    }
}
