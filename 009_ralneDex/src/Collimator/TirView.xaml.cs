/*
 * Shows a dialog for the parameters of a TIR lens, rebuilds the lens profile after every edit and
 * previews it on a canvas. The constructor sets the labels in German or English, loads the given
 * spec into the fields, and then wires every change event to Calculate. Calculate reads the fields
 * into a TirSpec, looks up the refractive index through the supplied function and asks
 * TirProfile.TryBuild for a profile. Its result sets the info text, enables Apply only when a
 * profile exists, and redraws the preview. Apply and Close are not acted on here; they are passed
 * to the host through the two events.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ralneDex.Generators;
using Point = System.Windows.Point;

namespace ralneDex.Collimator {
    /// <summary>TIR lens generator: dialog and preview.</summary>
    internal sealed partial class TirView : System.Windows.Controls.UserControl {
        /// <summary>
        /// Picks the German argument in T; it is fixed at construction.
        /// </summary>
        private readonly bool _german;
        /// <summary>
        /// Maps a glass name and a wavelength in nanometres to a refractive index; it is called on
        /// each recalculation.
        /// </summary>
        private readonly Func<string, double, double> _refractiveIndex;
        /// <summary>
        /// Holds the last profile that built successfully, or null after a failed build; Apply and
        /// the preview both depend on it.
        /// </summary>
        private TirProfile _profile;

        internal TirView(TirSpec spec, IEnumerable<string> glasses, Func<string, double, double> refractiveIndex, bool existing, bool german) {
            _german = german;
            _refractiveIndex = refractiveIndex;
            InitializeComponent();
            lblDiameter.Text = T("Durchmesser [mm]", Lang.Tr("Diameter [mm]"));
            lblCavity.Text = T("Mulde, Ø [mm]", Lang.Tr("Cavity, Ø [mm]"));
            txtCavity.ToolTip = T("Durchmesser der Mulde um die Leuchtdiode am Fuß",
                Lang.Tr("diameter of the cavity around the LED at the foot"));
            lblSplit.Text = T("Teilwinkel [°]", Lang.Tr("Split angle [°]"));
            txtSplit.ToolTip = T("Bis zu diesem Winkel zur Achse sammelt die mittlere Linse, darüber der Mantel. " +
                "Kleiner = LED weiter von der Linse, engeres Bündel.",
                Lang.Tr("Up to this angle to the axis the centre lens collects, beyond it the side. " +
                "Smaller = LED farther from the lens, narrower beam."));
            lblDraft.Text = T("Wandneigung [°]", Lang.Tr("Wall draft [°]"));
            lblRim.Text = T("Randhöhe [mm]", Lang.Tr("Rim height [mm]"));
            lblGlass.Text = T("Material", Lang.Tr("Material"));
            lblWavelength.Text = T("Wellenlänge [nm]", Lang.Tr("Wavelength [nm]"));
            // The button label tells whether the host will replace an existing lens or insert a
            // new one.
            cmdApply.Content = existing ? T("Übernehmen", Lang.Tr("Apply")) : T("Einfügen", Lang.Tr("Insert"));
            cmdClose.Content = T("Schließen", Lang.Tr("Close"));
            foreach (string name in glasses) cmbGlass.Items.Add(name);
            // A glass named in the spec but absent from the list is put first, so that selecting
            // it below succeeds.
            if (!cmbGlass.Items.Contains(spec.Glass)) cmbGlass.Items.Insert(0, spec.Glass);
            // The format prints up to six decimals without trailing zeros, so 12.5 shows as "12.5"
            // and 3 as "3"; the decimal separator follows the current culture, and Number accepts
            // either a comma or a dot.
            txtDiameter.Text = spec.Diameter.ToString("0.######");
            txtCavity.Text = spec.CavityDiameter.ToString("0.######");
            txtSplit.Text = spec.SplitAngle.ToString("0.######");
            txtDraft.Text = spec.Draft.ToString("0.######");
            txtRim.Text = spec.Rim.ToString("0.######");
            cmbGlass.SelectedItem = spec.Glass;
            txtWavelength.Text = spec.Wavelength.ToString("0.######");
            if (existing) Message(T("Übernehmen baut die Flächen neu auf; Beschichtungen danach neu zuweisen.",
                Lang.Tr("Applying rebuilds the faces; assign coatings again afterwards.")));

            // Handlers are attached only after the fields are filled, and every edit rebuilds the
            // profile.
            foreach (TextBox box in new[] { txtDiameter, txtCavity, txtSplit, txtDraft, txtRim, txtWavelength })
                box.TextChanged += (s, e) => Calculate();
            cmbGlass.SelectionChanged += (s, e) => Calculate();
            canvas.SizeChanged += (s, e) => Draw();
            cmdApply.Click += (s, e) => Apply();
            cmdClose.Click += (s, e) => CloseRequested?.Invoke();
            PreviewKeyDown += OnKey;
            // Calculate does nothing while _filling is true; clearing it here and calling once
            // produces the first profile and message.
            _filling = false;
            Calculate();
        }

        internal event Action<TirSpec> ApplyRequested;
        internal event Action CloseRequested;

        /// <summary>
        /// Starts as true through the field initializer, which runs before the constructor body.
        /// </summary>
        private bool _filling = true;
        private string T(string german, string english) { return _german ? german : english; }

        internal void Message(string text) { lblMessage.Text = text; }

        /// <summary>
        /// Trims the text, turns commas into dots and parses under the invariant culture, so "12,5"
        /// and "12.5" both give 12.5; a text such as "1,234.5" becomes "1.234.5" and fails.
        /// </summary>
        private static bool Number(TextBox box, out double value) {
            return double.TryParse(box.Text.Trim().Replace(',', '.'), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Returns null if any numeric field fails to parse; the glass is null when nothing is
        /// selected, and no ranges are checked here.
        /// </summary>
        private TirSpec ReadSpec() {
            double diameter, cavity, split, draft, rim, wavelength;
            if (!Number(txtDiameter, out diameter) || !Number(txtCavity, out cavity) || !Number(txtSplit, out split)
                || !Number(txtDraft, out draft) || !Number(txtRim, out rim) || !Number(txtWavelength, out wavelength))
                return null;
            return new TirSpec {
                Diameter = diameter, CavityDiameter = cavity, SplitAngle = split, Draft = draft, Rim = rim,
                Glass = cmbGlass.SelectedItem as string, Wavelength = wavelength
            };
        }

        private void Calculate() {
            if (_filling) return;
            // Cleared first, so that any failure below leaves Apply disabled and the preview
            // empty.
            _profile = null;
            string message;
            try {
                TirSpec spec = ReadSpec();
                if (spec == null) message = T("Bitte Zahlen eingeben.", Lang.Tr("Please enter numbers."));
                else {
                    // The index depends on both glass and wavelength, so a change to either one
                    // leads to a new build.
                    double n = _refractiveIndex(spec.Glass, spec.Wavelength);
                    string why;
                    // When the build fails, TryBuild supplies the reason, which is shown in place
                    // of the height summary.
                    if (TirProfile.TryBuild(spec, n, _german, out _profile, out why)) {
                        message = T($"Höhe {_profile.Height:0.##} mm, innere Linse {_profile.VertexDistance:0.##} mm über der LED, n = {n:0.####}\n" +
                            "LED in den Ursprung des Teils, Abstrahlung entlang +X",
                            Lang.Trf($"Height {_profile.Height:0.##} mm, centre lens {_profile.VertexDistance:0.##} mm above the LED, n = {n:0.####}\nLED at the part origin, emitting along +X"));
                    } else message = why;
                }
            } catch (Exception ex) { message = ex.Message; }
            // Shows the summary, the failure reason or the text of an exception from the index
            // lookup or the build, so no exception escapes the change handler.
            lblInfo.Text = message;
            cmdApply.IsEnabled = _profile != null;
            Draw();
        }

        private void Draw() {
            // Passes the current profile's segments, or null when no profile was built; it runs
            // after each recalculation and each canvas resize.
            ProfilePreview.Draw(canvas, _profile?.Segments, 1.0, 0.0);
        }

        private void Apply() {
            // Reads the fields again instead of reusing the profile; they match it because every
            // edit rebuilds the profile.
            if (_profile != null) ApplyRequested?.Invoke(ReadSpec());
        }

        private void OnKey(object sender, KeyEventArgs e) {
            // Escape closes the view unless the glass list is open, which leaves Escape to the
            // list. Enter applies unless a button or a list item has focus, so those keep their
            // own Enter handling.
            if (e.Key == Key.Escape && !cmbGlass.IsDropDownOpen) { e.Handled = true; CloseRequested?.Invoke(); }
            else if (e.Key == Key.Enter && !(Keyboard.FocusedElement is Button) && !(Keyboard.FocusedElement is ComboBoxItem)) { e.Handled = true; Apply(); }
        }
    }
}
