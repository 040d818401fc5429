/*
 * A dialog for picking a laser from the catalogue, or typing its values, then inserting it as a
 * new part or applying it to an existing occurrence. Search words filter the catalogue into a
 * sorted list that a virtual-mode grid reads by row index. Selecting a row copies the laser into
 * the text fields, and each edit rebuilds a laser from the fields, checks it and shows its
 * diffraction limit and M². The _filling flag mutes validation and selection handling from
 * construction until OnShown. _template carries the manufacturer, description, source and notes
 * that the fields do not show.
 */
using ralneDex.FX64_Controls;
using ralneDex.Classes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ComponentOccurrence = Inventor.ComponentOccurrence;
using AssemblyDocument = Inventor.AssemblyDocument;
using Button = System.Windows.Forms.Button;

namespace ralneDex.Catalog;

internal sealed class frmLaserCatalog : FX64_WindowsForm
{
    /// <summary>
    /// The language is read once; T picks the German or English text from it.
    /// </summary>
    private readonly bool _german = FX64_Utility.Language == "Deutsch";
    private readonly ComponentOccurrence _occurrence;
    /// <summary>
    /// _all is the store's list; _shown is the filtered, sorted view whose indexes are the grid's
    /// row indexes.
    /// </summary>
    private readonly List<CatalogLaser> _all = LaserCatalogStore.Lasers;
    private List<CatalogLaser> _shown = [];
    /// <summary>
    /// While set, ShowInfo and TakeSelected return at once and ApplyFilter leaves the selection
    /// alone.
    /// </summary>
    private bool _filling = true;
    private readonly TextBox txtSearch = new() { Name = "txtSearch", Width = 250, BorderStyle = BorderStyle.FixedSingle };
    /// <summary>
    /// In virtual mode the grid stores no values and pulls them through CellValueNeeded, so
    /// RowCount must match _shown.Count.
    /// </summary>
    private readonly DataGridView grid = new() { Name = "grid", Dock = DockStyle.Fill, VirtualMode = true, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
        AllowUserToResizeRows = false, RowHeadersVisible = false, MultiSelect = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, BorderStyle = BorderStyle.FixedSingle };
    private readonly Label lblCount = new() { Name = "lblCount", AutoSize = true, MaximumSize = new Size(900, 0), Margin = new Padding(3, 4, 3, 6) };
    private readonly TextBox txtName = Field("txtName", 180), txtWavelength = Field("txtWavelength", 90), txtPower = Field("txtPower", 90),
        txtBeamX = Field("txtBeamX", 90), txtBeamY = Field("txtBeamY", 90), txtDivergenceX = Field("txtDivergenceX", 90), txtDivergenceY = Field("txtDivergenceY", 90),
        txtHousingDiameter = Field("txtHousingDiameter", 90), txtHousingLength = Field("txtHousingLength", 90), txtPolarizationAngle = Field("txtPolarizationAngle", 90);
    private readonly ComboBox cmbPolarization = new() { Name = "cmbPolarization", DropDownStyle = ComboBoxStyle.DropDownList, Width = 170 };
    private readonly Label lblInfo = new() { Name = "lblInfo", AutoSize = true, MaximumSize = new Size(900, 0), Margin = new Padding(3, 8, 3, 3) };
    private readonly Button cmdDiffraction = new() { Name = "cmdDiffraction", Width = 220, Height = 30, FlatStyle = FlatStyle.Standard };
    private readonly Button cmdInsert = new() { Name = "cmdInsert", Width = 140, Height = 30, FlatStyle = FlatStyle.Standard };
    private readonly Button cmdCancel = new() { Name = "cmdCancel", Width = 110, Height = 30, FlatStyle = FlatStyle.Standard };
    /// <summary>
    /// Starts as the example laser and is replaced by the occurrence's values in edit mode or by
    /// each selected laser; Entered takes the fields that cannot be edited from it.
    /// </summary>
    private CatalogLaser _template = CatalogLaser.Example();

    internal frmLaserCatalog() : this(null)
    {
    }

    /// <summary>
    /// A null occurrence means insert mode; otherwise the dialog edits that occurrence and the main
    /// button reads Apply.
    /// </summary>
    internal frmLaserCatalog(ComponentOccurrence occurrence)
    {
        _occurrence = occurrence;
        Text = T("Laserkatalog", Lang.Tr("Laser catalogue"));
        Name = nameof(frmLaserCatalog);
        MinimizeBox = false; ShowInTaskbar = false; StartPosition = FormStartPosition.CenterParent;
        AutoScaleMode = AutoScaleMode.Dpi; Font = new Font("Segoe UI", 9F); ClientSize = new Size(960, 600); MinimumSize = new Size(840, 520);

        var searchRow = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
        searchRow.Controls.Add(new Label { Text = T("Artikel / Hersteller / Text", Lang.Tr("Article / manufacturer / text")), AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
        searchRow.Controls.Add(txtSearch);
        Column(T("Artikel", Lang.Tr("Article")), 120, false);
        Column(T("Hersteller", Lang.Tr("Manufacturer")), 110, false);
        Column("λ [nm]", 70, true); Column("P [mW]", 70, true); Column(T("Strahl [mm]", Lang.Tr("Beam [mm]")), 110, true); Column(T("Divergenz [mrad]", Lang.Tr("Divergence [mrad]")), 135, true); Column(T("Beschreibung", Lang.Tr("Description")), 250, false);
        grid.Columns[grid.Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

        var values = new TableLayoutPanel { AutoSize = true, ColumnCount = 4, Margin = new Padding(0) };
        var row = 0;
        // Adds a label and control to the next table row, with an optional second pair in columns
        // 2 and 3, and advances the shared row counter.
        void Pair(string first, Control a, string second, Control b)
        {
            values.Controls.Add(new Label { Text = first, AutoSize = true, Margin = new Padding(3, 6, 3, 0) }, 0, row); values.Controls.Add(a, 1, row);
            if (b != null) { values.Controls.Add(new Label { Text = second, AutoSize = true, Margin = new Padding(24, 6, 3, 0) }, 2, row); values.Controls.Add(b, 3, row); }
            row++;
        }
        Pair(T("Bezeichnung", Lang.Tr("Name")), txtName, null, null);
        Pair(T("Wellenlänge [nm]", Lang.Tr("Wavelength [nm]")), txtWavelength, T("Leistung [mW]", Lang.Tr("Power [mW]")), txtPower);
        Pair(T("Strahl 1/e² X [mm]", Lang.Tr("Beam 1/e² X [mm]")), txtBeamX, T("Strahl 1/e² Y [mm]", Lang.Tr("Beam 1/e² Y [mm]")), txtBeamY);
        Pair(T("Divergenz X, voll [mrad]", Lang.Tr("Divergence X, full [mrad]")), txtDivergenceX, T("Divergenz Y, voll [mrad]", Lang.Tr("Divergence Y, full [mrad]")), txtDivergenceY);
        Pair(T("Gehäuse Ø [mm]", Lang.Tr("Housing Ø [mm]")), txtHousingDiameter, T("Gehäuselänge [mm]", Lang.Tr("Housing length [mm]")), txtHousingLength);
        // Show and Entered map the selected index straight into FX64_Polarization.SourceTypes, so
        // the name lists must keep that order.
        cmbPolarization.Items.AddRange(_german ? FX64_Polarization.SourceNamesGerman : FX64_Polarization.SourceNamesEnglish);
        Pair(T("Polarisation", Lang.Tr("Polarisation")), cmbPolarization, T("Winkel linear [Grad]", Lang.Tr("Angle, linear [degrees]")), txtPolarizationAngle);

        var buttons = new FlowLayoutPanel
            { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false, Anchor = AnchorStyles.Top | AnchorStyles.Right, Margin = new Padding(0) };
        cmdInsert.Text = _occurrence == null ? T("Einfügen", Lang.Tr("Insert")) : T("Übernehmen", Lang.Tr("Apply"));
        cmdCancel.Text = T("Schließen", Lang.Tr("Close"));
        cmdDiffraction.Text = T("Divergenz = Beugungsgrenze", Lang.Tr("Divergence = diffraction limit"));
        buttons.Controls.Add(cmdDiffraction); buttons.Controls.Add(cmdInsert); buttons.Controls.Add(cmdCancel);
        // All three buttons take the diffraction button's width of 220.
        cmdInsert.Width = cmdCancel.Width = cmdDiffraction.Width;
        var valueRow = new TableLayoutPanel
            { Dock = DockStyle.Fill, AutoSize = true, ColumnCount = 2, RowCount = 1, Margin = new Padding(0) };
        valueRow.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F)); valueRow.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        valueRow.Controls.Add(values, 0, 0); valueRow.Controls.Add(buttons, 1, 0);

        // Five rows from top to bottom: search, grid (which takes all spare height), count, value
        // fields and info text.
        var panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 5, Padding = new Padding(8) };
        panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        panel.RowStyles.Add(new RowStyle(SizeType.AutoSize)); panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        panel.RowStyles.Add(new RowStyle(SizeType.AutoSize)); panel.RowStyles.Add(new RowStyle(SizeType.AutoSize)); panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        panel.Controls.Add(searchRow, 0, 0); panel.Controls.Add(grid, 0, 1); panel.Controls.Add(lblCount, 0, 2); panel.Controls.Add(valueRow, 0, 3); panel.Controls.Add(lblInfo, 0, 4);
        Controls.Add(panel);

        txtSearch.TextChanged += (s, e) => ApplyFilter();
        // Rows outside _shown get no value.
        grid.CellValueNeeded += (s, e) => { if (e.RowIndex < _shown.Count) e.Value = Cell(_shown[e.RowIndex], e.ColumnIndex); };
        grid.SelectionChanged += (s, e) => TakeSelected();
        grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Insert(); };
        // Every edit re-runs validation and the info text; this does nothing while _filling is
        // set.
        foreach (var box in new[] { txtName, txtWavelength, txtBeamX, txtBeamY, txtDivergenceX, txtDivergenceY, txtPower, txtHousingDiameter, txtHousingLength, txtPolarizationAngle }) box.TextChanged += (s, e) => ShowInfo();
        // The angle field is enabled only for the second polarization entry; Show applies the same
        // rule.
        cmbPolarization.SelectedIndexChanged += (s, e) => txtPolarizationAngle.Enabled = cmbPolarization.SelectedIndex == 1;
        cmdDiffraction.Click += (s, e) => SetDiffractionLimit();
        cmdInsert.Click += (s, e) => Insert(); cmdCancel.Click += (s, e) => Close();
        KeyPreview = true; CancelButton = cmdCancel;

        if (_occurrence != null)
        {
            // In edit mode the name, beam sizes and housing sizes come from the existing part and
            // cannot be typed over.
            foreach (var box in new[] { txtName, txtBeamX, txtBeamY, txtHousingDiameter, txtHousingLength }) box.ReadOnly = true;
            _template = CatalogLaserPart.Read(_occurrence);
        }
        // This order matters. Show fills the fields while _filling is set, so TextChanged does not
        // validate half-filled values, and grid selection is ignored. _filling stays set until the
        // form is shown; one ShowInfo then checks the finished form.
        Show(_template); ApplyFilter();
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        // The selection is cleared before _filling drops, so no row is taken on opening, and the
        // one ShowInfo call then validates the finished fields.
        grid.ClearSelection(); _filling = false; ShowInfo();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // KeyPreview lets the form see Enter first, so Enter inserts from any field; with Cancel
        // or the diffraction button focused, Enter goes to that button instead. SuppressKeyPress
        // keeps the key from reaching the focused control.
        if (e.KeyCode == Keys.Enter && !cmdCancel.Focused && !cmdDiffraction.Focused) { e.Handled = e.SuppressKeyPress = true; Insert(); return; }
        base.OnKeyDown(e);
    }

    private string T(string german, string english) => _german ? german : english;
    private static TextBox Field(string name, int width) => new() { Name = name, Width = width, BorderStyle = BorderStyle.FixedSingle };
    private void Column(string title, int width, bool number)
    {
        var column = new DataGridViewTextBoxColumn { HeaderText = title, Width = width, SortMode = DataGridViewColumnSortMode.NotSortable };
        if (number) column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        grid.Columns.Add(column);
    }
    /// <summary>
    /// Uses the current culture; equal values show once, so 1.2 and 1.2 give "1.2", while 1.2 and
    /// 0.8 give "1.2 x 0.8".
    /// </summary>
    private static string Pair(double x, double y) => x == y ? x.ToString("0.####") : x.ToString("0.####") + " x " + y.ToString("0.####");
    /// <summary>
    /// Indexes follow the order in which the columns were added; index 6, and any other, shows the
    /// description.
    /// </summary>
    private object Cell(CatalogLaser laser, int column) => column switch
    {
        0 => laser.PartNumber, 1 => laser.Manufacturer, 2 => laser.Wavelength.ToString("0.##"), 3 => laser.Power.ToString("0.###"),
        4 => Pair(laser.BeamX, laser.BeamY), 5 => Pair(laser.DivergenceX, laser.DivergenceY), _ => laser.Description
    };
    /// <summary>
    /// A laser stays only if every space-separated word occurs, ignoring case, in its part number,
    /// manufacturer, description or wavelength text. An empty search therefore keeps all lasers,
    /// and "532 green" needs both words. The result is ordered by wavelength, then power.
    /// </summary>
    private void ApplyFilter()
    {
        var words = txtSearch.Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        _shown = _all
            .Where(l => words.All(w => (l.PartNumber + " " + l.Manufacturer + " " + l.Description + " " + l.Wavelength).IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0))
            .OrderBy(l => l.Wavelength).ThenBy(l => l.Power).ToList();
        // Dropping to zero rows before setting the new count leaves none of the old rows behind.
        grid.RowCount = 0; grid.RowCount = _shown.Count;
        // During construction the selection is left for OnShown to clear.
        if (!_filling) grid.ClearSelection();
        // With an empty catalogue the label names the folder that was searched, instead of showing
        // the count.
        lblCount.Text = _all.Count == 0
            ? T("Keine Katalogdatei in ", Lang.Tr("No catalogue file in ")) + LaserCatalogStore.Folder + T(" – Werte unten eingeben.", Lang.Tr(" – enter the values below."))
            : string.Format(T("{0} von {1} Lasern", Lang.Tr("{0} of {1} lasers")), _shown.Count, _all.Count);
    }
    private void TakeSelected()
    {
        // Ignores selection changes made by the grid while filling, and the empty selection after
        // a filter.
        if (_filling || grid.SelectedRows.Count == 0) return;
        var index = grid.SelectedRows[0].Index;
        if (index < 0 || index >= _shown.Count) return;
        var laser = _shown[index];
        // In edit mode the part keeps its own name, manufacturer, beam sizes and housing. Only the
        // optical values, notes, source and polarization come from the catalogue row, and the
        // description is left unset.
        if (_occurrence != null)
            laser = new CatalogLaser
            {
                Manufacturer = _template.Manufacturer,
                PartNumber = _template.PartNumber,
                Wavelength = laser.Wavelength,
                Power = laser.Power,
                DivergenceX = laser.DivergenceX,
                DivergenceY = laser.DivergenceY,
                BeamX = _template.BeamX,
                BeamY = _template.BeamY,
                HousingDiameter = _template.HousingDiameter,
                HousingLength = _template.HousingLength,
                Notes = laser.Notes,
                Source = laser.Source,
                Polarization = laser.Polarization,
                PolarizationAngle = laser.PolarizationAngle
            };
        // Show fires one ShowInfo per changed field, each with partly updated values; the final
        // ShowInfo checks the complete set.
        _template = laser; Show(laser); ShowInfo();
    }
    private void Show(CatalogLaser laser)
    {
        txtName.Text = laser.PartNumber;
        txtWavelength.Text = laser.Wavelength.ToString("0.###"); txtPower.Text = laser.Power.ToString("0.######");
        txtBeamX.Text = laser.BeamX.ToString("0.####"); txtBeamY.Text = laser.BeamY.ToString("0.####");
        txtDivergenceX.Text = laser.DivergenceX.ToString("0.####"); txtDivergenceY.Text = laser.DivergenceY.ToString("0.####");
        txtHousingDiameter.Text = laser.HousingDiameter.ToString("0.###"); txtHousingLength.Text = laser.HousingLength.ToString("0.###");
        // A polarization not found in SourceTypes falls back to the first entry.
        cmbPolarization.SelectedIndex = Math.Max(0, Array.IndexOf(FX64_Polarization.SourceTypes, laser.Polarization));
        txtPolarizationAngle.Text = laser.PolarizationAngle.ToString("0.##");
        txtPolarizationAngle.Enabled = cmbPolarization.SelectedIndex == 1;
    }
    /// <summary>
    /// Commas are read as decimal points, so "1,5" gives 1.5; anything unreadable becomes NaN and
    /// is passed on to Check.
    /// </summary>
    private static double Value(TextBox box) => double.TryParse(box.Text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : double.NaN;
    /// <summary>
    /// Joins the typed values with the template's manufacturer, description and source; an
    /// unreadable angle becomes 0 here instead of NaN.
    /// </summary>
    private CatalogLaser Entered() => new()
    {
        Manufacturer = _template.Manufacturer, PartNumber = txtName.Text.Trim(), Description = _template.Description, Source = _template.Source,
        Wavelength = Value(txtWavelength), Power = Value(txtPower), BeamX = Value(txtBeamX), BeamY = Value(txtBeamY),
        DivergenceX = Value(txtDivergenceX), DivergenceY = Value(txtDivergenceY), HousingDiameter = Value(txtHousingDiameter), HousingLength = Value(txtHousingLength),
        Polarization = FX64_Polarization.SourceTypes[Math.Max(0, cmbPolarization.SelectedIndex)], PolarizationAngle = double.IsNaN(Value(txtPolarizationAngle)) ? 0 : Value(txtPolarizationAngle)
    };
    private void SetDiffractionLimit()
    {
        double wavelength = Value(txtWavelength), beamX = Value(txtBeamX), beamY = Value(txtBeamY);
        // !(x > 0) is also true for NaN, so empty or unreadable fields leave the divergences
        // unchanged.
        if (!(wavelength > 0) || !(beamX > 0) || !(beamY > 0)) return;
        // Setting these fields fires TextChanged, which re-runs ShowInfo with the new values.
        txtDivergenceX.Text = CatalogLaser.DiffractionDivergence(wavelength, beamX).ToString("0.####");
        txtDivergenceY.Text = CatalogLaser.DiffractionDivergence(wavelength, beamY).ToString("0.####");
    }
    private void ShowInfo()
    {
        if (_filling) return;
        // Check returns null for a valid laser and a message otherwise; Insert, Enter and
        // double-click are all blocked while a message stands.
        var laser = Entered(); var conflict = laser.Check(_german); cmdInsert.Enabled = conflict == null;
        if (conflict != null) { lblInfo.Text = conflict; return; }
        double qualityX = CatalogLaser.BeamQuality(laser.Wavelength, laser.BeamX, laser.DivergenceX), qualityY = CatalogLaser.BeamQuality(laser.Wavelength, laser.BeamY, laser.DivergenceY);
        var text = T("Beugungsgrenze: ", Lang.Tr("Diffraction limit: "))
                   + Pair(Math.Round(CatalogLaser.DiffractionDivergence(laser.Wavelength, laser.BeamX), 4), Math.Round(CatalogLaser.DiffractionDivergence(laser.Wavelength, laser.BeamY), 4))
                   + " mrad,  M² = " + Pair(Math.Round(qualityX, 2), Math.Round(qualityY, 2)) + ".";
        // Warns when either axis has M² under 0.98, that is, when the divergence is less than the
        // diffraction limit for that beam size.
        if (qualityX < 0.98 || qualityY < 0.98) text += Environment.NewLine + T("Die Divergenz liegt unter der Beugungsgrenze: so einen Gaußstrahl gibt es nicht, Fokusflecke würden zu klein.", Lang.Tr("The divergence is below the diffraction limit: no such Gaussian beam exists, focal spots would be too small."));
        // Only elliptical beams get the note on how the beam axes map onto the part's axes.
        if (laser.BeamX != laser.BeamY) text += Environment.NewLine + T("Strahlachse X ist die Y-Achse, Strahlachse Y die Z-Achse des Bauteils.", Lang.Tr("Beam axis X is the part's Y axis, beam axis Y its Z axis."));
        if (_template.Notes != "") text += Environment.NewLine + _template.Notes;
        if (_template.Source != "") text += Environment.NewLine + T("Quelle: ", Lang.Tr("Source: ")) + _template.Source;
        lblInfo.Text = text;
    }
    private void Insert()
    {
        // Enter and double-click reach this directly, so the validation result is checked again
        // here.
        if (!cmdInsert.Enabled) return;
        try
        {
            Cursor = Cursors.WaitCursor;
            var laser = Entered();
            // The cast fails when the active document is not an assembly; the catch below logs
            // that and shows it as a warning.
            var document = (AssemblyDocument)FX64_Utility.InvApp.ActiveDocument;
            var dialog = FX64_Utility.LambdaSpectApplication.BrowserDialog;
            // The browser dialog, when present, saves its data before the part changes and reloads
            // it afterwards.
            dialog?.SaveDocumentData();
            if (_occurrence == null)
            {
                // The new part is placed with a fresh matrix from CreateMatrix and then selected
                // in the assembly.
                var occurrence = CatalogLaserPart.Insert(laser, FX64_Utility.InvApp.TransientGeometry.CreateMatrix());
                document.SelectSet.Select(occurrence);
            }
            else
                CatalogLaserPart.Update(_occurrence, laser);
            dialog?.LoadDocumentData();
        }
        catch (Exception exception)
        {
            FX64_Utility.LogException(exception);
            MessageBox.Show(this, exception.Message, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        finally { Cursor = Cursors.Default; }
    }
}
