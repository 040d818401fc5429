/*
 * Edits a light guide specification in a WPF panel. The constructor sets every label in German or
 * English, fills the glass, mantle, cladding and coating lists, and selects the stored values.
 * Changes to the mantle, glass or cladding redraw the visible inputs and the numerical-aperture
 * line. Apply checks the diameter, reflectance and cladding index, then raises ApplyRequested with
 * a new LightGuideSpec; the owner does the actual work and reports back through Message. The
 * _coatings list and the two coating combo boxes share indices, and _hasPath gates applying.
 */
using ralneDex.Catalog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace ralneDex.LightGuide
{
    /// <summary>
    /// Panel for a light guide along a path of a 3D sketch: lossless with total internal
    /// reflection, with a cladding, or with a mirrored mantle with a reflectance.
    /// A glass can be chosen for the core and for the cladding.
    /// </summary>
    internal sealed partial class LightGuideView : UserControl
    {
        /// <summary>
        /// Decides which of the two texts T returns, for every label and message.
        /// </summary>
        private readonly bool _german;
        /// <summary>Refractive index of a glass at a wavelength in nm.</summary>
        private readonly Func<string, double, double> _index;
        /// <summary>Start/end coatings, the first entry is "none".</summary>
        private readonly List<KeyValuePair<string, string>> _coatings;
        /// <summary>
        /// Set only by ShowPath; while false the apply button is disabled and Apply returns without
        /// doing anything.
        /// </summary>
        private bool _hasPath;

        /// <summary>Asks the dialog owner to let the user pick a path, returns its name.</summary>
        internal Func<string> PickPath;

        /// <summary>
        /// Receives a freshly built spec from validated inputs; the view itself changes nothing in
        /// the model.
        /// </summary>
        internal event Action<LightGuideSpec> ApplyRequested;
        /// <summary>
        /// Raised by the close button and by Escape; closing the window is left to the subscriber.
        /// </summary>
        internal event Action CloseRequested;

        /// <summary>
        /// InitializeComponent must run before any control is touched. The event handlers are
        /// attached only at the end, so the initial selections trigger no handler and the view is
        /// refreshed once by explicit calls instead.
        /// </summary>
        internal LightGuideView(
            LightGuideSpec spec, IEnumerable<string> glasses,
            Func<string, double, double> index,
            IEnumerable<KeyValuePair<string, string>> coatings, string path, bool german)
        {
            _german = german;
            _index = index;

            InitializeComponent();

            lblPath.Text = T("Pfad", Lang.Tr("Path"));
            cmdPick.Content = T("3D-Skizze im Modell wählen …", Lang.Tr("Select 3D sketch in model …"));
            cmdPick.ToolTip = T("Eine Linie, einen Bogen oder einen Spline der 3D-Skizze anklicken; tangential anschließende Kurven gehören dazu.",
                Lang.Tr("Click a line, arc or spline of the 3D sketch; tangentially connected curves belong to the path."));
            lblDiameter.Text = T("Durchmesser [mm]", Lang.Tr("Diameter [mm]"));
            lblGlass.Text = T("Material (Kern)", Lang.Tr("Material (core)"));
            lblMantle.Text = T("Mantel", Lang.Tr("Mantle"));
            lblEntry.Text = T("Beschichtung Anfang", Lang.Tr("Coating at start"));
            lblExit.Text = T("Beschichtung Ende", Lang.Tr("Coating at end"));
            cmbEntry.ToolTip = T("Stirnfläche am Anfang der gewählten Skizzenkurve", Lang.Tr("end face at the start of the selected sketch curve"));
            cmbExit.ToolTip = T("die andere Stirnfläche", Lang.Tr("the other end face"));
            // A null path means a new guide, so the button reads Create; otherwise it reads Apply.
            cmdApply.Content = path == null ? T("Erzeugen", Lang.Tr("Create")) : T("Übernehmen", Lang.Tr("Apply"));
            cmdClose.Content = T("Schließen", Lang.Tr("Close"));

            // The stored glass is shown even if it is currently not listed
            var all = glasses.ToList();
            foreach (var name in all)
            {
                cmbGlass.Items.Add(name);
            }
            if (!cmbGlass.Items.Contains(spec.Glass))
            {
                cmbGlass.Items.Insert(0, spec.Glass);
            }
            txtDiameter.Text = spec.Diameter.ToString("0.######");
            cmbGlass.SelectedItem = spec.Glass;

            cmbMantle.Items.Add(T("ohne (Luft)", Lang.Tr("none (air)")));
            cmbMantle.Items.Add("Cladding");
            cmbMantle.Items.Add(T("verspiegelt", Lang.Tr("mirrored")));
            // The selection is the enum value cast to int, so these three items must stay in the
            // enum's order: none, cladding, mirror.
            cmbMantle.SelectedIndex = (int)spec.Mantle;

            // One entry for a typed refractive index first, then the glasses
            cmbCladding.Items.Add(T("Brechzahl →", Lang.Tr("index →")));
            foreach (var name in all)
            {
                cmbCladding.Items.Add(name);
            }
            // A numeric stored cladding selects the index entry 0 and shows the number. A glass
            // name is selected instead, and it is appended to the list first if it is not already
            // there.
            var claddingIsNumber = spec.CladdingIndex(out var claddingIndex);
            if (!claddingIsNumber && !cmbCladding.Items.Contains(spec.Cladding))
            {
                cmbCladding.Items.Add(spec.Cladding);
            }
            cmbCladding.SelectedIndex = claddingIsNumber ? 0 : cmbCladding.Items.IndexOf(spec.Cladding);
            // The default 1.40 is written with the current culture's separator, e.g. 1,40 under a
            // German culture; Number accepts either form.
            txtCladding.Text = claddingIsNumber ? claddingIndex.ToString("0.####") : "1.40".Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            cmbCladding.ToolTip = T("ein Glas wählen oder „Brechzahl“ und die Zahl rechts eingeben", Lang.Tr("choose a glass, or “index” and enter the number"));
            txtReflectance.Text = spec.Reflectance.ToString("0.###");

            // "none" first, then the catalogued coatings
            _coatings = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(T("keine (Fresnel)", Lang.Tr("none (Fresnel)")), "") };
            _coatings.AddRange(coatings);
            foreach (var stored in new[] { spec.EntryCoating, spec.ExitCoating })
            {
                // A layer that is no longer catalogued is kept in the list, so that an opened
                // dialog does not silently turn the face into an uncoated one on "Apply"
                if (_coatings.All(c => c.Value != stored))
                {
                    _coatings.Add(new KeyValuePair<string, string>(stored, stored));
                }
            }
            foreach (var coating in _coatings)
            {
                cmbEntry.Items.Add(coating.Key);
                cmbExit.Items.Add(coating.Key);
            }
            // The loop above added every stored value that was missing, so both searches find a
            // match; an empty stored value selects the none entry.
            cmbEntry.SelectedIndex = _coatings.FindIndex(c => c.Value == spec.EntryCoating);
            cmbExit.SelectedIndex = _coatings.FindIndex(c => c.Value == spec.ExitCoating);

            // These calls set the apply button and the visible mantle inputs once, because no
            // handler is attached yet.
            ShowPath(path);
            ShowMantle();

            cmdPick.Click += (s, e) =>
            {
                // PickPath may be unset or return null when nothing was picked; either way the
                // current path stays.
                var picked = PickPath?.Invoke();
                if (picked != null)
                {
                    ShowPath(picked);
                }
            };
            cmdApply.Click += (s, e) => Apply();
            cmdClose.Click += (s, e) => CloseRequested?.Invoke();
            cmbMantle.SelectionChanged += (s, e) => ShowMantle();
            cmbGlass.SelectionChanged += (s, e) => ShowAperture();
            cmbCladding.SelectionChanged += (s, e) => ShowMantle();
            txtCladding.TextChanged += (s, e) => ShowAperture();

            // PreviewKeyDown tunnels, so Enter and Escape reach OnKey before the focused child
            // control handles them.
            PreviewKeyDown += OnKey;
        }

        private string T(string german, string english) => _german ? german : english;

        private void ShowPath(string path)
        {
            _hasPath = path != null;
            lblInfo.Text = path ?? T("Noch kein Pfad gewählt. Der Lichtleiter entsteht im Bauteil der Skizze und folgt Änderungen an ihr.", Lang.Tr("No path selected yet. The light guide is created in the part of the sketch and follows changes to it."));
            cmdApply.IsEnabled = _hasPath;
        }

        /// <summary>
        /// No selection (-1) is clamped to 0, the first mantle kind.
        /// </summary>
        private LightGuideMantle Mantle => (LightGuideMantle)Math.Max(0, cmbMantle.SelectedIndex);

        private void ShowMantle()
        {
            lblValue.Text = Mantle == LightGuideMantle.Cladding ? T("Brechzahl / Glas", Lang.Tr("Index / glass"))
                : Mantle == LightGuideMantle.Mirror ? T("Reflexionsgrad [%]", Lang.Tr("Reflectance [%]")) : "";
            cmbCladding.Visibility = Mantle == LightGuideMantle.Cladding ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            // The typed index box shows only while the cladding list has the index entry 0
            // selected, or nothing selected.
            txtCladding.Visibility = Mantle == LightGuideMantle.Cladding && cmbCladding.SelectedIndex <= 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            txtReflectance.Visibility = Mantle == LightGuideMantle.Mirror ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            ShowAperture();
        }

        /// <summary>
        /// Computes NA = sqrt(n core² − n outside²) at 587.6 nm. With n = 1.5 in air this gives
        /// sqrt(1.25) = 1.118, so the angle is 90 and NA is capped at 1. With a 1.4 cladding it
        /// gives sqrt(0.29) = 0.539, and asin of that is 32.6°.
        /// </summary>
        private void ShowAperture()
        {
            if (Mantle == LightGuideMantle.Mirror)
            {
                lblAperture.Text = T("Jede Reflexion an der Mantelfläche behält nur diesen Anteil. Ohne Mantel ist die Totalreflexion verlustfrei.",
                    Lang.Tr("Every reflection at the side face keeps only this share. Without a mantle total internal reflection is lossless."));
                return;
            }
            try
            {
                var n = _index(cmbGlass.SelectedItem as string, 587.6);
                var outside = 1.0;
                if (Mantle == LightGuideMantle.Cladding)
                {
                    // The cladding value is tried as a number first. If that fails and the index
                    // entry is chosen, the user is asked for a number; otherwise it is a glass
                    // name and its index is looked up.
                    if (!new LightGuideSpec { Cladding = CladdingValue }.CladdingIndex(out outside))
                    {
                        if (cmbCladding.SelectedIndex <= 0)
                        {
                            lblAperture.Text = T("Bitte die Brechzahl des Mantels eingeben.", Lang.Tr("Please enter the index of the cladding."));
                            return;
                        }
                        outside = _index(CladdingValue, 587.6);
                    }
                    // Guiding needs an outer index of at least 1 and strictly below the core
                    // index; otherwise no aperture is shown.
                    if (outside < 1 || outside >= n)
                    {
                        lblAperture.Text = T($"Der Mantel (n = {outside:0.###}) muss niedriger brechen als der Kern (n = {n:0.###}).",
                            Lang.Trf($"The cladding (n = {outside:0.###}) must have a lower index than the core (n = {n:0.###})."));
                        return;
                    }
                }
                var sine = Math.Sqrt(n * n - outside * outside);
                var angle = sine >= 1 ? "90" : (Math.Asin(sine) * 180 / Math.PI).ToString("0.#");
                var text = T($"n Kern {n:0.###}, außen {outside:0.###} (587,6 nm) · NA {Math.Min(1, sine):0.##} · Akzeptanz in Luft bis ±{angle}°",
                    Lang.Trf($"n core {n:0.###}, outside {outside:0.###} (587.6 nm) · NA {Math.Min(1, sine):0.##} · acceptance in air up to ±{angle}°"));
                if (Mantle == LightGuideMantle.Cladding)
                {
                    text += T(". Licht, das in den Mantel gelangt, geht verloren.",
                        Lang.Tr(". Light entering the cladding is lost."));
                }
                lblAperture.Text = text;
            }
            catch (Exception)
            {
                // Any exception during the lookup or the computation ends up here, not only a
                // missing glass.
                lblAperture.Text = T("Glas nicht gefunden.", Lang.Tr("Glass not found."));
            }
        }

        /// <summary>
        /// Returns the chosen glass name when a glass entry is selected, otherwise the trimmed
        /// typed text, which may be a number or empty.
        /// </summary>
        private string CladdingValue => cmbCladding.SelectedIndex > 0 ? cmbCladding.SelectedItem as string : txtCladding.Text.Trim();

        internal void Message(string text) => lblMessage.Text = text;

        /// <summary>
        /// Commas become points and the invariant culture is used, so both "1,52" and "1.52" parse
        /// as 1.52.
        /// </summary>
        private static bool Number(string text, out double value)
        {
            return double.TryParse(text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private void Apply()
        {
            if (!_hasPath)
            {
                return;
            }
            if (!Number(txtDiameter.Text, out var diameter) || diameter <= 0)
            {
                Message(T("Bitte einen Durchmesser größer als null eingeben.", Lang.Tr("Please enter a diameter greater than zero.")));
                txtDiameter.Focus();
                txtDiameter.SelectAll();
                return;
            }
            // Stays at 90 unless the mantle is mirrored, so the spec always carries a reflectance,
            // even when it is unused.
            var reflectance = 90.0;
            if (Mantle == LightGuideMantle.Mirror && (!Number(txtReflectance.Text, out reflectance) || reflectance < 0 || reflectance > 100))
            {
                Message(T("Bitte einen Reflexionsgrad zwischen 0 und 100 % eingeben.", Lang.Tr("Please enter a reflectance between 0 and 100 %.")));
                txtReflectance.Focus();
                txtReflectance.SelectAll();
                return;
            }
            // Only the typed index is checked for a number; a selected glass name is passed on
            // unchecked.
            if (Mantle == LightGuideMantle.Cladding && cmbCladding.SelectedIndex <= 0 && !Number(txtCladding.Text, out var index))
            {
                Message(T("Bitte die Brechzahl des Mantels eingeben.", Lang.Tr("Please enter the index of the cladding.")));
                txtCladding.Focus();
                txtCladding.SelectAll();
                return;
            }
            // The coating indices are clamped, so a missing selection maps to entry 0, i.e. no
            // coating.
            ApplyRequested?.Invoke(new LightGuideSpec
            {
                Diameter = diameter,
                Glass = cmbGlass.SelectedItem as string,
                Mantle = Mantle,
                Cladding = CladdingValue,
                Reflectance = reflectance,
                EntryCoating = _coatings[Math.Max(0, cmbEntry.SelectedIndex)].Value,
                ExitCoating = _coatings[Math.Max(0, cmbExit.SelectedIndex)].Value
            });
        }

        /// <summary>
        /// Escape closes and Enter applies, but not while a dropdown is open. Enter is also left
        /// alone on a focused button or combo box item, where it already has its own meaning.
        /// </summary>
        private void OnKey(object sender, KeyEventArgs e)
        {
            var dropdownOpen = cmbGlass.IsDropDownOpen || cmbMantle.IsDropDownOpen || cmbCladding.IsDropDownOpen
                || cmbEntry.IsDropDownOpen || cmbExit.IsDropDownOpen;
            if (e.Key == Key.Escape && !dropdownOpen)
            {
                e.Handled = true;
                CloseRequested?.Invoke();
            }
            else if (e.Key == Key.Enter && !dropdownOpen && !(Keyboard.FocusedElement is Button) && !(Keyboard.FocusedElement is ComboBoxItem))
            {
                e.Handled = true;
                Apply();
            }
        }
    }
}
