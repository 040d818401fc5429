/*
 * Lays out the lens inputs in German or English, fills them from a spec, and recalculates on every
 * text or selection change. Calculate reads the boxes into a FresnelSpec and looks up the
 * refractive index through the passed delegate. It keeps the profile only when
 * FresnelProfile.TryBuild succeeds, shows either a summary or the error, and redraws the preview.
 * Apply is enabled only while a profile exists. Apply and Close are passed on as events to the
 * hosting window, which can also report back through Message.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ralneDex.Generators;

namespace ralneDex.Fresnel;

/// <summary>
/// Panel for the dimensions of a Fresnel lens, with a live check and preview of the groove profile.
/// </summary>
internal sealed partial class FresnelView : UserControl
{
    readonly bool _german;
    readonly Func<string, double, double> _refractiveIndex;
    /// <summary>
    /// Set by the latest successful Calculate, null otherwise; the Apply button and Apply both
    /// depend on it.
    /// </summary>
    FresnelProfile? _profile;
    /// <summary>
    /// Calculate returns at once while this is true; the constructor clears it once the boxes are
    /// filled.
    /// </summary>
    private bool _filling = true;

    /// <summary>
    /// Creates the panel for inserting a lens into an assembly, or for changing an existing one; the
    /// given parameters fill the boxes.
    /// </summary>
    /// <param name="existing">True: the shown values are of an inserted part and are applied again.</param>
    /// <param name="glasses">Materials the lens can be made of.</param>
    /// <param name="refractiveIndex">Refractive index from a material name and a wavelength in nanometres.</param>
    internal FresnelView(FresnelSpec spec, IEnumerable<string> glasses, Func<string, double, double> refractiveIndex, bool existing, bool german)
    {
        _german = german;
        _refractiveIndex = refractiveIndex;

        InitializeComponent();

        // Texts in the chosen language
        lblFocal.Text = T("Brennweite [mm]", Lang.Tr("Focal length [mm]"));
        txtFocal.ToolTip = T("ab der Seite, die dem Brennpunkt zugewandt ist", Lang.Tr("from the side facing the focus"));
        lblDiameter.Text = T("Durchmesser [mm]", Lang.Tr("Diameter [mm]"));
        lblThickness.Text = T("Dicke [mm]", Lang.Tr("Thickness [mm]"));
        cmbMode.Items.Add(T("Rillenbreite [mm]", Lang.Tr("Groove width [mm]")));
        cmbMode.Items.Add(T("Rillenhöhe [mm]", Lang.Tr("Groove depth [mm]")));
        lblDraft.Text = T("Flankenwinkel [°]", Lang.Tr("Draft angle [°]"));
        txtDraft.ToolTip = T("Neigung der Störflanken gegen die optische Achse", Lang.Tr("tilt of the inactive walls against the optical axis"));
        lblSide.Text = T("Rillen", Lang.Tr("Grooves"));
        cmbSide.Items.Add(T("zum Brennpunkt", Lang.Tr("towards the focus")));
        cmbSide.Items.Add(T("zum parallelen Licht", Lang.Tr("towards the parallel light")));
        lblGlass.Text = T("Material", Lang.Tr("Material"));
        lblWavelength.Text = T("Wellenlänge [nm]", Lang.Tr("Wavelength [nm]"));
        cmdApply.Content = existing ? T("Übernehmen", Lang.Tr("Apply")) : T("Einfügen", Lang.Tr("Insert"));
        cmdClose.Content = T("Schließen", Lang.Tr("Close"));

        foreach (string glass in glasses)
            cmbGlass.Items.Add(glass);
        // A material missing from the list is put first, so that selecting it below finds it.
        if (!cmbGlass.Items.Contains(spec.Glass))
            cmbGlass.Items.Insert(0, spec.Glass);

        // The format 0.###### shows up to six decimals without trailing zeros.
        txtFocal.Text = spec.FocalLength.ToString("0.######");
        txtDiameter.Text = spec.Diameter.ToString("0.######");
        txtThickness.Text = spec.Thickness.ToString("0.######");
        cmbMode.SelectedIndex = spec.ByWidth ? 0 : 1;
        txtGroove.Text = spec.Groove.ToString("0.######");
        txtDraft.Text = spec.Draft.ToString("0.######");
        cmbSide.SelectedIndex = spec.GroovesToFocus ? 0 : 1;
        cmbGlass.SelectedItem = spec.Glass;
        txtWavelength.Text = spec.Wavelength.ToString("0.######");

        if (existing)
            Message(T("Übernehmen baut die Flächen neu auf; Beschichtungen danach neu zuweisen.",
                      Lang.Tr("Applying rebuilds the faces; assign coatings again afterwards.")));

        // Handlers are attached only after the boxes hold the spec's values.
        foreach (TextBox box in new[] { txtFocal, txtDiameter, txtThickness, txtGroove, txtDraft, txtWavelength })
            box.TextChanged += (_, _) => Calculate();
        foreach (ComboBox box in new[] { cmbMode, cmbSide, cmbGlass })
            box.SelectionChanged += (_, _) => Calculate();

        canvas.SizeChanged += (_, _) => Draw();
        cmdApply.Click += (_, _) => Apply();
        cmdClose.Click += (_, _) => CloseRequested?.Invoke();

        PreviewKeyDown += OnKey;

        _filling = false;
        // One calculation with the complete values gives the first info text and preview.
        Calculate();
    }

    string T(string german, string english) => _german ? german : english;

    internal event Action<FresnelSpec>? ApplyRequested;
    internal event Action? CloseRequested;

    internal void Message(string text) => lblMessage.Text = text;

    /// <summary>
    /// Accepts a comma or a dot as the decimal mark by turning commas into dots under the invariant
    /// culture, e.g. " 12,5 " reads as 12.5; "1,000.5" becomes "1.000.5" and fails.
    /// </summary>
    static bool Number(TextBox box, out double value) =>
        double.TryParse(box.Text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    FresnelSpec? ReadSpec()
    {
        // If any box does not parse, the result is null, which Calculate shows as a request for
        // numbers.
        if (!Number(txtFocal, out double focal) || !Number(txtDiameter, out double diameter) ||
            !Number(txtThickness, out double thickness) || !Number(txtGroove, out double groove) ||
            !Number(txtDraft, out double draft) || !Number(txtWavelength, out double wavelength))
            return null;

        // Glass is null when no material is selected.
        return new FresnelSpec
        {
            FocalLength = focal,
            Diameter = diameter,
            Thickness = thickness,
            ByWidth = cmbMode.SelectedIndex == 0,
            Groove = groove,
            Draft = draft,
            GroovesToFocus = cmbSide.SelectedIndex == 0,
            Glass = cmbGlass.SelectedItem as string,
            Wavelength = wavelength
        };
    }

    void Calculate()
    {
        if (_filling)
            return;

        // Cleared first, so a failed or throwing build leaves Apply disabled.
        _profile = null;
        string? text;
        try
        {
            FresnelSpec? spec = ReadSpec();
            if (spec is null)
                text = T("Bitte Zahlen eingeben.", Lang.Tr("Please enter numbers."));
            else
            {
                // An exception from the index lookup or the build lands in the catch below, and
                // its message becomes the info text.
                double n = _refractiveIndex(spec.Glass, spec.Wavelength);
                if (FresnelProfile.TryBuild(spec, n, _german, out _profile, out string? error))
                    text = T($"{_profile.Grooves} Rillen, bis {_profile.MaximumDepth:0.###} mm tief, Flanken bis {_profile.MaximumSlope:0.#}°\n",
                               Lang.Trf($"{_profile.Grooves} grooves, up to {_profile.MaximumDepth:0.###} mm deep, facets up to {_profile.MaximumSlope:0.#}°\n")) +
                           T($"Breite {_profile.MinimumGrooveWidth:0.###} bis {_profile.MaximumGrooveWidth:0.###} mm, n = {n:0.####}, f/D = {spec.FocalLength / spec.Diameter:0.##}",
                               Lang.Trf($"width {_profile.MinimumGrooveWidth:0.###} to {_profile.MaximumGrooveWidth:0.###} mm, n = {n:0.####}, f/D = {spec.FocalLength / spec.Diameter:0.##}"));
                else
                    text = error;
            }
        }
        catch (Exception ex)
        {
            text = ex.Message;
        }

        lblInfo.Text = text;
        cmdApply.IsEnabled = _profile is not null;
        Draw();
    }

    void Draw()
    {
        // ProfilePreview.Draw returns the factor by which the thickness is stretched; above 1, a
        // note about it goes to the canvas's lower left.
        double exaggeration = ProfilePreview.Draw(canvas, _profile?.Segments, 8, null);
        if (exaggeration > 1)
        {
            var note = new TextBlock
            {
                Text = T($"Dicke {exaggeration:0}-fach überhöht", Lang.Trf($"thickness exaggerated {exaggeration:0} times")),
                Opacity = 0.7
            };
            Canvas.SetLeft(note, 8);
            Canvas.SetBottom(note, 4);
            canvas.Children.Add(note);
        }
    }

    void Apply()
    {
        // Every box and selection change reruns Calculate, so a non-null profile means the boxes
        // parsed on the last read, and ReadSpec gives a spec here.
        if (_profile is not null)
            ApplyRequested?.Invoke(ReadSpec()!);
    }

    // Escape closes unless a dropdown is open; Enter applies unless a button or list item has the focus
    void OnKey(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape && !cmbGlass.IsDropDownOpen && !cmbMode.IsDropDownOpen && !cmbSide.IsDropDownOpen)
        {
            // Marked handled so the key goes no further once the panel has acted on it.
            e.Handled = true;
            CloseRequested?.Invoke();
        }
        else if (e.Key == Key.Enter && Keyboard.FocusedElement is not Button and not ComboBoxItem)
        {
            e.Handled = true;
            Apply();
        }
    }
}
