/*
 * Shows a dialog that creates or edits a light guide running along a curve of a 3D sketch. The
 * constructor reads any existing spec and curve from the given occurrence and builds the view with
 * glass names and coatings. Pick lets the user choose a curve and remembers its owning occurrence
 * and the curve in _part and _curve. Create then hands those fields and the view's spec to
 * LightGuidePart.Apply, and reloads the browser's document data.
 */
using Inventor;
using ralneDex.Controls;
using ralneDex.Dialogs;
using ralneDex.Generators;
using OpticData;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.LightGuide
{
    internal sealed class frmLightGuide : RevolvedOpticDialog
    {
        private readonly LightGuideView _view;
        /// <summary>
        /// Starts as the occurrence passed in, and is replaced by the owner of each curve picked
        /// successfully.
        /// </summary>
        private ComponentOccurrence _part;
        /// <summary>
        /// Set only by Pick and cleared after each Apply, so an edit without a new pick passes
        /// null.
        /// </summary>
        private object _curve;

        internal frmLightGuide() : this(null) { }

        internal frmLightGuide(ComponentOccurrence occurrence) : base(occurrence)
        {
            Name = nameof(frmLightGuide);
            Text = German ? "Lichtleiter" : Lang.Tr("Light guide");
            ClientSize = new Size(480, 350);
            MinimumSize = new Size(460, 385);
            _part = occurrence;
            var current = occurrence != null ? LightGuidePart.Read(occurrence) : null;
            object curve = occurrence != null ? LightGuidePart.CurrentCurve(occurrence) : null;
            _view = new LightGuideView(current ?? new LightGuideSpec(), GlassNames(), RevolvedOpticPart.RefractiveIndex, Coatings(),
                curve != null ? Description(occurrence, curve) : null, German);
            _view.PickPath = Pick;
            _view.ApplyRequested += Create;
            _view.CloseRequested += Close;
            SetView(_view);
        }

        /// <summary>
        /// Coatings of type 0 are encoded from the reflection, transmission and absorption of their
        /// first data entry. All other coatings are referred to by their internal name. The list is
        /// sorted case-insensitively by display name, and a null coating list yields nothing.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> Coatings() =>
            (FX64_Utility.Coatings ?? new List<FX64_Coating>())
                .Select(c => new KeyValuePair<string, string>(c.CoatingName, c.CoatingType == 0
                    ? frmOpticCoating.EncodeSimpleCoating(new[] { c.CoatingData[0].Reflection, c.CoatingData[0].Transmission, c.CoatingData[0].Absorption })
                    : c.InternalName))
                .OrderBy(c => c.Key, StringComparer.CurrentCultureIgnoreCase);

        private string Description(ComponentOccurrence occurrence, object curve)
        {
            var length = LightGuidePart.PathLength(occurrence, curve);
            // The "0.#" format rounds to one decimal and drops a trailing zero. For example,
            // 123.456 becomes "123.5" and 120.0 becomes "120".
            return German
                ? $"Pfad in {occurrence.Name}, {length:0.#} mm lang"
                : Lang.Trf($"Path in {occurrence.Name}, {length:0.#} mm long");
        }

        private string Pick()
        {
            var picked = new FX64_InventorObjectSelection
            {
                Prompt = German ? "Kurve der 3D-Skizze wählen (Esc bricht ab)" : Lang.Tr("Select a curve of the 3D sketch (Esc cancels)"),
            }.SelectInventorEntity<object>(SelectionFilterEnum.kSketch3DCurveFilter, FX64_InventorObjectSelection.EdgeEnum.Any);
            // A cancelled selection returns null and keeps any earlier pick.
            if (picked == null) return null;
            try
            {
                LightGuidePart.FromSelection(picked, out var owner, out var curve);
                var description = Description(owner, curve);
                // The fields change only after FromSelection and Description succeed, so a failed
                // pick leaves the previous selection in place.
                _part = owner;
                _curve = curve;
                _view.Message("");
                return description;
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                _view.Message(ex.Message);
                return null;
            }
        }

        private void Create(LightGuideSpec spec)
        {
            // Select-set events are ignored while the part is changed. The earlier flag value is
            // restored in finally, even when Apply throws.
            var wasIgnoring = FX64_Utility.IgnoreSelectSetEvents;
            FX64_Utility.IgnoreSelectSetEvents = true;
            try
            {
                Cursor = Cursors.WaitCursor;
                _view.Message("");
                // This is worked out before Apply, so the message tells whether the part already
                // had a guide curve.
                var changed = _part != null && LightGuidePart.CurrentCurve(_part) != null;
                LightGuidePart.Apply(_part, _curve, spec);
                _curve = null;
                frmBrowserDialog br = FX64_Utility.LambdaSpectApplication.BrowserDialog;
                if (br != null)
                {
                    // Saving and then loading refreshes the browser with the changed document
                    // data.
                    br.SaveDocumentData();
                    br.LoadDocumentData();
                }
                _view.Message((changed ? (German ? "Geändert: " : Lang.Tr("Changed: ")) : (German ? "Lichtleiter erzeugt: " : Lang.Tr("Light guide created: "))) + _part.Name);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                _view.Message(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
                FX64_Utility.IgnoreSelectSetEvents = wasIgnoring;
            }
        }
    }
}
