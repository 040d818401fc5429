/*
 * Edits a heliostat field definition in tabbed input controls and keeps a live layout beside them.
 * Numeric boxes are bound to FieldDefinition properties through Input getter/setter pairs, so Fill
 * and Current convert between controls and definition. Each edit discards the finished design and
 * redraws a quick preview. It then restarts a 600 ms timer, whose tick runs FieldDesigner.Design
 * on a background task. Results are posted back to the UI thread only while that run is still the
 * current one, in _running. A finished design can be created in an Inventor assembly. Simulation
 * instead reads the plant back from the active assembly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ralneDex.FX64_Controls;

namespace ralneDex.SolarField {

    /// <summary>Eingabefenster für das Heliostatfeld: Eingaben in Tabs, daneben Vorschau,
    /// Ergebnis und Aktionen.</summary>
    internal sealed class frmSolarField : FX64_WindowsForm
    {
        /// <summary>
        /// Target for Row and Head; Build reassigns it to each new tab page, so every Number, Row
        /// and Head call lands on the page most recently added.
        /// </summary>
        private TableLayoutPanel table;
        /// <summary>
        /// Result text from the last finished design, kept so ShowSummary can rebuild the display
        /// line without running the design again.
        /// </summary>
        private string _summary;
        private NumericUpDown numTime;
        private NumericUpDown numCount;
        private NumericUpDown numPower;
        /// <summary>
        /// Token source of the current background design; Post compares against it, so results of
        /// any replaced run are dropped.
        /// </summary>
        private CancellationTokenSource _running;
        /// <summary>
        /// Definition including its heliostats from the last finished design; reset to null on
        /// every input change, so CreateInInventor never builds a layout that no longer matches the
        /// inputs.
        /// </summary>
        private FieldDefinition _designed;
        /// <summary>
        /// True from the start of a valid design run until its result is handled on the UI thread;
        /// RequestBuild uses it to decide whether a new run is needed.
        /// </summary>
        private bool _designing;
        /// <summary>
        /// Set when the user asked to build before a design existed; the finishing run then queues
        /// CreateInInventor, and any input change or failure clears it.
        /// </summary>
        private bool _buildRequested;
        /// <summary>
        /// One binding per numeric box in creation order; Fill and Current walk this list, so a box
        /// added through Number needs no further wiring.
        /// </summary>
        private readonly List<Input> _inputs = new List<Input>();

        private readonly SolarPreview preview = new SolarPreview { Name = "preview", Dock = DockStyle.Fill };
        private readonly TextBox txtResult = new TextBox {
            Name = "txtResult", Dock = DockStyle.Bottom, Height = 168, Multiline = true, ReadOnly = true,
            ScrollBars = ScrollBars.Vertical, BackColor = SolarColors.Box, ForeColor = SolarColors.Text, BorderStyle = BorderStyle.None
        };
        private readonly TextBox txtName = new TextBox { Name = "txtName", Width = 150 };
        private readonly DateTimePicker dtpDate = new DateTimePicker { Name = "dtpDate", Format = DateTimePickerFormat.Short, Width = 150 };
        private readonly CheckBox chkNoon = new CheckBox { Name = "chkNoon", AutoSize = true };
        private readonly CheckBox chkSpacing = new CheckBox { Name = "chkSpacing", AutoSize = true };
        private readonly ComboBox cmbArrangement = new ComboBox
        {
            Name = "cmbArrangement", DropDownStyle = ComboBoxStyle.DropDownList, Width = 150, DropDownWidth = 260
        };
        private readonly ComboBox cmbSizing = new ComboBox { Name = "cmbSizing", DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        private readonly ComboBox cmbDisplay = new ComboBox { Name = "cmbDisplay", DropDownStyle = ComboBoxStyle.DropDownList, Width = 150, DropDownWidth = 300 };
        private readonly Button cmdBuild = Command("cmdBuild");
        private readonly Button cmdSimulate = Command("cmdSimulate");
        private readonly Button cmdClose = Command("cmdClose");
        /// <summary>
        /// Debounce timer: each change restarts it, so e.g. three keystrokes within 600 ms trigger
        /// a single design 600 ms after the last one.
        /// </summary>
        private readonly System.Windows.Forms.Timer delay = new System.Windows.Forms.Timer { Interval = 600 };
        /// <summary>
        /// Mutes Changed and DisplayMode while controls are being set from code, which would
        /// otherwise start designs during construction.
        /// </summary>
        private bool _loading = true;

        internal frmSolarField()
        {
            // Must come before any SolarText.T call, including the window title below and all
            // labels created in Build.
            SolarText.German = FX64_Utility.Language == "Deutsch";
            Name = "frmSolarField";
            Text = SolarText.T("Solarturm: Heliostatfeld", Lang.Tr("Solar tower: heliostat field"));
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            AutoScaleMode = AutoScaleMode.Dpi;
            Font = new Font("Segoe UI", 9f);
            ClientSize = new Size(1240, 800);
            MinimumSize = new Size(960, 600);
            BackColor = SolarColors.Back;
            ForeColor = SolarColors.Text;
            Padding = new Padding(8);

            // Controls and the _inputs bindings must exist before Fill sets their values.
            Build();

            FieldDefinition start = null;
            // A failed read of the active assembly is only logged; the form then opens with
            // default values.
            try { start = SolarFieldBuilder.Read(SolarFieldBuilder.ActiveAssembly()); }
            catch (Exception ex) { FX64_Utility.LogException(ex); }
            Fill(start ?? new FieldDefinition());
            // Fill leaves _loading set, so it is cleared here once all values are in place.
            _loading = false;

            // Stopping first makes the timer fire once per burst of changes instead of repeatedly.
            delay.Tick += (s, e) => { delay.Stop(); StartDesign(); };
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The first design starts only once the window is shown, when the handle exists that
            // Post needs for BeginInvoke.
            StartDesign();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Cancelling makes a late result from the background task skip its UI update after the
            // form has closed.
            _running?.Cancel();
            delay.Dispose();
            base.OnClosed(e);
        }

        /// <summary>
        /// Static because it is called from field initializers, which cannot use instance members.
        /// </summary>
        private static Button Command(string name)
        {
            return new Button
            {
                Name = name,
                AutoSize = true,
                MinimumSize = new Size(110, 30),
                FlatStyle = FlatStyle.Flat,
                Margin = new Padding(3, 6, 6, 3)
            };
        }

        private void Build()
        {
            // ---------------------------------------------------------------- Eingabefelder

            SolarTabs tabs = new SolarTabs("tabs", 215, 165);
            // Short alias: first argument is the German text, second the translated English one.
            Func<string, string, string> t = SolarText.T;

            // Every Row, Number and Head call after this line lands on the Site page until table
            // is reassigned.
            table = tabs.AddPage("tabSite", t("Standort", Lang.Tr("Site")));
            Row(t("Name", Lang.Tr("Name")), txtName);
            Number("numLatitude", t("Breite (°, Nord +)", Lang.Tr("Latitude (°, north +)")), -89, 89, 4, f => f.Latitude, (f, v) => f.Latitude = v);
            Number("numLongitude", t("Länge (°, Ost +)", Lang.Tr("Longitude (°, east +)")), -180, 180, 4, f => f.Longitude, (f, v) => f.Longitude = v);
            Number("numAltitude", t("Geländehöhe (m)", Lang.Tr("Altitude (m)")), -400, 6000, 0, f => f.Altitude, (f, v) => f.Altitude = v);
            Number("numUtc", t("Uhrzeit = UTC + (h)", Lang.Tr("Clock = UTC + (h)")), -12, 14, 2, f => f.UtcOffset, (f, v) => f.UtcOffset = v);

            Row(t("Auslegungstag", Lang.Tr("Design day")), dtpDate);
            chkNoon.Text = t("zum wahren Mittag", Lang.Tr("at solar noon"));
            Row("", chkNoon);
            // Kept in a field because Enable switches it off when solar noon is checked.
            numTime = Number("numTime", t("sonst Uhrzeit (h)", Lang.Tr("otherwise time (h)")), 0, 23.99M, 2, f => f.TimeOfDay, (f, v) => f.TimeOfDay = v);
            Number("numIrradiance", t("Einstrahlung W/m² (0 = berechnet)", Lang.Tr("Irradiance W/m² (0 = computed)")), 0, 1400, 0, f => f.Irradiance, (f, v) => f.Irradiance = v);

            table = tabs.AddPage("tabField", t("Feld", Lang.Tr("Field")));
            Head(t("Vorgabe zum Auslegungszeitpunkt", Lang.Tr("Target at the design time")));
            // Der Index entspricht unmittelbar FieldSizing.
            cmbSizing.Items.AddRange(new object[] { t("Anzahl", Lang.Tr("Number")), t("Leistung", Lang.Tr("Power")) });
            Row(t("Vorgabe", Lang.Tr("Given")), cmbSizing);
            // DecimalPlaces 0 keeps the value whole, so the int cast drops nothing.
            numCount = Number("numCount", t("Anzahl Heliostaten", Lang.Tr("Number of heliostats")), 1, 5000, 0, f => f.Count, (f, v) => f.Count = (int)v);
            // Kept in a field so Enable can switch between count and power depending on the sizing
            // choice.
            numPower = Number("numPower", t("Leistung am Empfänger (MW)", Lang.Tr("Power on receiver (MW)")), 0.001M, 1000, 3, f => f.TargetPowerMW, (f, v) => f.TargetPowerMW = v);

            Head(t("Feld (Nullpunkt = GPS, X Ost, Y Nord)", Lang.Tr("Field (origin = GPS, X east, Y north)")));
            Number("numWidth", t("Breite Ost-West (m)", Lang.Tr("Width east-west (m)")), 20, 5000, 0, f => f.Width, (f, v) => f.Width = v);
            Number("numLength", t("Länge Nord-Süd (m)", Lang.Tr("Length north-south (m)")), 20, 5000, 0, f => f.Length, (f, v) => f.Length = v);
            Number("numTowerX", t("Turm X (m, Ost)", Lang.Tr("Tower X (m, east)")), -2500, 2500, 1, f => f.TowerX, (f, v) => f.TowerX = v);
            Number("numTowerY", t("Turm Y (m, Nord)", Lang.Tr("Tower Y (m, north)")), -2500, 2500, 1, f => f.TowerY, (f, v) => f.TowerY = v);
            Number("numMinRadius", t("Erster Ring (m, 0 = auto)", Lang.Tr("First ring (m, 0 = auto)")), 0, 2000, 1, f => f.MinRadius, (f, v) => f.MinRadius = v);
            Number("numSeparation", t("Freier Abstand (m)", Lang.Tr("Clearance (m)")), 0, 50, 2, f => f.Separation, (f, v) => f.Separation = v);
            chkSpacing.Text = t("nach Tagesertrag", Lang.Tr("by daily yield"));
            Row(t("Abstände wählen", Lang.Tr("Choose spacing")), chkSpacing);
            // Item order must match FieldArrangement, since Fill and Current cast the selected
            // index directly.
            cmbArrangement.Items.AddRange(new object[] { t("Rundum (ringweise)", Lang.Tr("Surround (by rings)")), t("Beste Wirkungsgrade", Lang.Tr("Best efficiencies")) });
            Row(t("Anordnung", Lang.Tr("Arrangement")), cmbArrangement);

            Head(t("Darstellung in Inventor", Lang.Tr("Display in Inventor")));
            // Item order must match HeliostatDisplay; the 500 appears only in the caption text.
            cmbDisplay.Items.AddRange(new object[] {
                t("Auto (> " + 500 + ": Grafik)", Lang.Tr("Auto (> ") + 500 + Lang.Tr(": graphics)")),
                t("Bauteile", Lang.Tr("Parts")), t("Grafik (keine Bauteile)", Lang.Tr("Graphics (no parts)")) });
            Row(t("Heliostaten als", Lang.Tr("Heliostats as")), cmbDisplay);
            // Not routed through Changed, so a different display choice keeps the finished design
            // and only updates its summary.
            cmbDisplay.SelectedIndexChanged += (s, e) => DisplayMode();

            table = tabs.AddPage("tabTower", t("Turm und Empfänger", Lang.Tr("Tower and receiver")));
            Number("numReceiverHeight", t("Höhe Empfängermitte (m)", Lang.Tr("Receiver centre height (m)")), 5, 400, 1, f => f.ReceiverHeightAboveGround, (f, v) => f.ReceiverHeightAboveGround = v);
            Number("numReceiverDiameter", t("Empfänger Durchmesser (m)", Lang.Tr("Receiver diameter (m)")), 0.3M, 60, 2, f => f.ReceiverDiameter, (f, v) => f.ReceiverDiameter = v);
            Number("numReceiverLength", t("Empfänger Länge (m)", Lang.Tr("Receiver length (m)")), 0.3M, 60, 2, f => f.ReceiverLength, (f, v) => f.ReceiverLength = v);
            Number("numTowerDiameter", t("Turm Durchmesser (m)", Lang.Tr("Tower diameter (m)")), 0, 100, 1, f => f.TowerDiameter, (f, v) => f.TowerDiameter = v);
            Number("numPixel", t("Ergebnisraster (m)", Lang.Tr("Result cell (m)")), 0.02M, 2, 2, f => f.PixelSize, (f, v) => f.PixelSize = v);

            table = tabs.AddPage("tabHeliostat", t("Heliostat", Lang.Tr("Heliostat")));
            Number("numMirrorWidth", t("Spiegelbreite (m)", Lang.Tr("Mirror width (m)")), 0.2M, 30, 2, f => f.MirrorWidth, (f, v) => f.MirrorWidth = v);
            Number("numMirrorHeight", t("Spiegelhöhe (m)", Lang.Tr("Mirror height (m)")), 0.2M, 30, 2, f => f.MirrorHeight, (f, v) => f.MirrorHeight = v);
            Number("numPivot", t("Höhe Drehpunkt (m)", Lang.Tr("Pivot height (m)")), 0.2M, 40, 2, f => f.PivotHeight, (f, v) => f.PivotHeight = v);
            Number("numAzimuthRange", t("Drehung Hochachse ± (°)", Lang.Tr("Azimuth range ± (°)")), 1, 360, 0, f => f.AzimuthRange, (f, v) => f.AzimuthRange = v);
            Number("numElevationMin", t("Spiegelnormale Höhe min (°)", Lang.Tr("Mirror normal elevation min (°)")), 0, 89, 0, f => f.ElevationMin, (f, v) => f.ElevationMin = v);
            Number("numElevationMax", t("Spiegelnormale Höhe max (°)", Lang.Tr("Mirror normal elevation max (°)")), 1, 90, 0, f => f.ElevationMax, (f, v) => f.ElevationMax = v);
            // Stored as a fraction, shown as percent: 0.88 appears as 88.0, and 88.0 entered is
            // written back as 0.88.
            Number("numReflectivity", t("Reflexion (%)", Lang.Tr("Reflectivity (%)")), 1, 100, 1, f => f.Reflectivity * 100, (f, v) => f.Reflectivity = v / 100);
            Number("numSlope", t("Formfehler Spiegel (mrad)", Lang.Tr("Slope error (mrad)")), 0, 20, 2, f => f.SlopeError, (f, v) => f.SlopeError = v);
            Number("numTracking", t("Nachführfehler (mrad)", Lang.Tr("Tracking error (mrad)")), 0, 20, 2, f => f.TrackingError, (f, v) => f.TrackingError = v);

            // ---------------------------------------------------------------- Aktionen

            cmdBuild.Text = SolarText.T("In Inventor erzeugen", Lang.Tr("Create in Inventor"));
            cmdSimulate.Text = SolarText.T("Ausrichten und simulieren", Lang.Tr("Align and simulate"));
            cmdClose.Text = SolarText.T("Schließen", Lang.Tr("Close"));
            // Right-to-left flow puts Close at the far right, then Simulate, with Build leftmost.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 46, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cmdClose, cmdSimulate, cmdBuild });

            // Vorschau, Ergebnis und Aktionen im rechten Bereich.
            Panel right = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8, 0, 0, 0) };
            // Docking is laid out from the last added control backwards: buttons take the bottom
            // edge, the result box sits above them, and the preview fills the rest.
            right.Controls.Add(preview);
            right.Controls.Add(txtResult);
            right.Controls.Add(buttons);

            // Added before tabs, so the tabs are laid out first and the right panel fills the
            // remaining space.
            Controls.Add(right);
            Controls.Add(tabs);

            // ---------------------------------------------------------------- Ereignisse

            foreach (Control oInput in new Control[] { dtpDate, chkNoon, chkSpacing, cmbArrangement, cmbSizing, txtName })
            {
                switch (oInput)
                {
                    case DateTimePicker o: o.ValueChanged += (s, e) => Changed(); break;
                    case CheckBox o: o.CheckedChanged += (s, e) => Changed(); break;
                    case ComboBox o: o.SelectedIndexChanged += (s, e) => Changed(); break;
                    // Only txtName reaches this branch.
                    default: oInput.TextChanged += (s, e) => Changed(); break;
                }
            }
            cmdBuild.Click += (s, e) => RequestBuild();
            cmdSimulate.Click += (s, e) => Simulate();
            cmdClose.Click += (s, e) => Close();
        }

        // ------------------------------------------------------------------------ Helfer

        private void Head(string text)
        {
            Label label = new Label
            {
                Text = text, AutoSize = true, Font = new Font(Font, FontStyle.Bold),
                Margin = new Padding(3, 10, 3, 3), ForeColor = Color.Orange
            };
            table.Controls.Add(label);
            // Spans both columns so the heading stands above the label and input column of the
            // rows that follow.
            table.SetColumnSpan(label, 2);
        }

        /// <summary>Beschreibung und Eingabefeld gehören in dieselbe Zeile.</summary>
        private void Row(string text, Control control)
        {
            table.Controls.Add(new Label { Text = text, AutoSize = true, Margin = new Padding(3, 6, 3, 3) });
            // Gives check boxes the same top margin as their labels so both line up in the row.
            if (control is CheckBox) control.Margin = new Padding(3, 6, 3, 3);
            if (control is TextBox || control is ComboBox)
            {
                control.BackColor = SolarColors.Box;
                control.ForeColor = SolarColors.Text;
            }
            table.Controls.Add(control);
        }

        /// <summary>
        /// Creates a labelled numeric box and registers its binding; get and set convert between
        /// the definition and the displayed value.
        /// </summary>
        private NumericUpDown Number(string name, string label,
            decimal minimum, decimal maximum, int decimals,
            Func<FieldDefinition, double> get, Action<FieldDefinition, double> set)
        {
            NumericUpDown number = new NumericUpDown
            {
                Name = name, Minimum = minimum, Maximum = maximum, DecimalPlaces = decimals, Width = 150,
                Increment = decimals >= 4 ? 0.1M : decimals >= 2 ? 0.1M : 1M,
                BackColor = SolarColors.Box, ForeColor = SolarColors.Text
            };
            number.ValueChanged += (s, e) => Changed();
            Row(label, number);
            _inputs.Add(new Input { Box = number, Get = get, Set = set });
            return number;
        }

        // ------------------------------------------------------------------------ Auslegung

        /// <summary>Eingabefelder aus der Definition, ohne Auslegungslauf.</summary>
        private void Fill(FieldDefinition f)
        {
            _loading = true;
            txtName.Text = f.Name;
            foreach (Input oInput in _inputs)
            {
                // Values outside the box range are clamped: a stored latitude of 95 shows as 89
                // and is written back as 89 only when Current next reads the boxes.
                oInput.Box.Value = Math.Max(oInput.Box.Minimum, Math.Min(oInput.Box.Maximum, (decimal)oInput.Get(f)));
            }
            dtpDate.Value = f.Date;
            chkNoon.Checked = f.AtSolarNoon;
            chkSpacing.Checked = f.OptimizeSpacing;
            // Setting the indexes raises SelectedIndexChanged, but _loading keeps Changed and
            // DisplayMode from acting.
            cmbArrangement.SelectedIndex = (int)f.Arrangement;
            cmbSizing.SelectedIndex = (int)f.Sizing;
            cmbDisplay.SelectedIndex = (int)f.Display;
            // Called directly because Changed, which normally runs it, is muted here.
            Enable();
        }

        /// <summary>Aktuelle Definition aus den Eingabefeldern geholt.</summary>
        private FieldDefinition Current()
        {
            // A new definition on every call, so later changes to it, such as adding heliostats,
            // never touch the controls or an earlier result.
            FieldDefinition f = new FieldDefinition();
            f.Name = txtName.Text.Trim();
            foreach (Input oInput in _inputs)
            {
                oInput.Set(f, (double)oInput.Box.Value);
            }
            // Only the date part is kept; the time of day comes from chkNoon and numTime.
            f.Date = dtpDate.Value.Date;
            f.AtSolarNoon = chkNoon.Checked;
            f.OptimizeSpacing = chkSpacing.Checked;
            // SelectedIndex kann nach dem Leeren der Liste vorübergehend -1 melden.
            f.Arrangement = (FieldArrangement)Math.Max(0, cmbArrangement.SelectedIndex);
            f.Sizing = (FieldSizing)Math.Max(0, cmbSizing.SelectedIndex);
            f.Display = (HeliostatDisplay)Math.Max(0, cmbDisplay.SelectedIndex);
            return f;
        }

        /// <summary>Felder je nach Vorgabe passend zugeschaltet.</summary>
        private void Enable()
        {
            numTime.Enabled = !chkNoon.Checked;
            // Index 1 is the power sizing; count stays enabled for index 0 and for -1 with nothing
            // selected.
            numCount.Enabled = cmbSizing.SelectedIndex != 1;
            numPower.Enabled = cmbSizing.SelectedIndex == 1;
        }

        /// <summary>Nach jeder Änderung der Eingabefelder wird die bisherige Auslegung verworfen
        /// und kurz nach der letzten Änderung neu ausgelegt.</summary>
        private void Changed()
        {
            if (_loading) return;
            Enable();
            // The old run is cancelled, but _running is not replaced, so Post still drops its
            // result through IsCancellationRequested.
            _running?.Cancel();
            _designed = null; _buildRequested = false;
            FieldDefinition f = Current();
            // Check returns null for valid input and otherwise the message that StartDesign shows.
            if (f.Check() == null)
            {
                // Quick preview of candidate positions without a result, so the picture follows
                // edits before the full design has run.
                preview.Show(f, FieldDesigner.Positions(f, 1.0, 1.0), null);
            }
            delay.Stop();
            delay.Start();
        }

        /// <summary>
        /// Runs a full design for the current inputs; invalid input only shows the Check message
        /// and clears any pending build.
        /// </summary>
        private void StartDesign()
        {
            _running?.Cancel();
            FieldDefinition f = Current();
            _designed = null;
            _designing = false;
            string invalid = f.Check();
            if (invalid != null)
            {
                _buildRequested = false;
                txtResult.Text = invalid;
                return;
            }

            preview.Show(f, FieldDesigner.Positions(f, 1.0, 1.0), null);
            ShowProgress("");
            _designing = true;

            // The new source is stored before the task starts, so the first progress step already
            // passes the run == _running test in Post.
            CancellationTokenSource run = _running = new CancellationTokenSource();
            // Auslegung ausschließlich im Hintergrund; die Anzeige folgt erst nach Abbruch
            // oder Abschluss.
            Task.Run(() => FieldDesigner.Design(f, run.Token,
                    step => Post(run, () => ShowProgress(step))), run.Token).
                ContinueWith(task =>
                {
                    // GetBaseException unwraps the AggregateException to the original error; a
                    // task cancelled through its token has no exception and takes the IsCanceled
                    // path.
                    System.Exception failure = task.Exception?.GetBaseException();
                    Post(run, () =>
                    {
                        // Reached only for the current, uncancelled run; a replaced run leaves the
                        // flags to its successor.
                        _designing = false;
                        if (failure != null)
                        {
                            _buildRequested = false;
                            // ArgumentException is shown as an input message without logging; any
                            // other failure is also logged.
                            if (!(failure is ArgumentException)) FX64_Utility.LogException(failure);
                            txtResult.Text = failure.Message;
                            return;
                        }
                        if (task.IsCanceled) return;

                        FieldDesign design = task.Result;
                        // The heliostats go onto the definition captured at start; the display
                        // mode is read now, since it may have changed during the run without
                        // cancelling it.
                        f.Heliostats = design.Heliostats;
                        f.Display = (HeliostatDisplay)cmbDisplay.SelectedIndex;
                        _designed = f;

                        preview.Show(f, design.Heliostats, design.Result);

                        StringBuilder text = new StringBuilder(SolarPictures.Summary(f, design.Result));
                        // Power values of the design day are summed and divided by 1e6: a sum of
                        // 2.5e7 is shown as 25.0 MWh.
                        double dayMWh = design.Day.Sum(d => d.Power) / 1e6;
                        text.AppendLine(SolarText.T("Tagesertrag am Auslegungstag ", Lang.Tr("Yield on the design day "))
                            + dayMWh.ToString("0.0") + " MWh, " + design.Heliostats.Count.ToString()
                            + SolarText.T(" von ", Lang.Tr(" of ")) + design.Candidates.ToString()
                            + SolarText.T(" möglichen Plätzen", Lang.Tr(" possible positions")));
                        foreach (string note in design.Notes)
                            text.AppendLine(SolarText.T("Hinweis: ", Lang.Tr("Note: ")) + note);
                        // Spacing trials are listed only when more than one was computed.
                        if (design.Trials.Count > 1)
                        {
                            text.AppendLine(SolarText.T("Durchgerechnete Abstände (gewählt × ", Lang.Tr("Spacings computed (chosen × "))
                                + design.Widening.ToString("0.##") + "):");
                            foreach (string line in design.Trials) text.AppendLine("  " + line);
                        }
                        _summary = text.ToString();
                        ShowSummary();

                        if (!_buildRequested) return;
                        _buildRequested = false;
                        // Queued as a separate UI message so the build, with its dialogs, runs
                        // after this callback has returned.
                        BeginInvoke(new Action(CreateInInventor));
                    });
                });
        }

        private void ShowProgress(string step)
        {
            // A pending build request adds a second line saying creation in Inventor follows.
            txtResult.Text = SolarText.T("Das Feld wird ausgelegt ... ", Lang.Tr("Laying out the field ... ")) + step
                + (_buildRequested ? "\r\n" + SolarText.T("Danach wird es in Inventor erzeugt.", Lang.Tr("It is then created in Inventor.")) : "");
        }

        /// <summary>Erstellen: eine vorhandene Auslegung wird sofort in Inventor erzeugt;
        /// sonst wird sie für die aktuelle Eingabe ausgeführt und danach erzeugt.</summary>
        private void RequestBuild()
        {
            // A finished design is built at once; otherwise the request is remembered for the end
            // of a design run.
            if (_designed != null)
            {
                CreateInInventor();
                return;
            }
            _buildRequested = true;
            // A running timer means inputs changed after the current run, and no run may be active
            // at all; either way a fresh run starts now. Otherwise the active run builds when it
            // finishes.
            if (delay.Enabled || !_designing)
            {
                delay.Stop();
                StartDesign();
                return;
            }
            ShowProgress("");
        }

        private void ShowSummary()
        {
            // Requires _designed; both callers set or check it first.
            string mode = _designed.AsGraphics
                ? SolarText.T("In Inventor: als Grafik, in wenigen Sekunden (keine Bauteile, kein FenvoZa-Strahlengang).",
                    Lang.Tr("In Inventor: as graphics, within seconds (no parts, no FenvoZa ray tracing)."))
                : SolarText.T("In Inventor: als Bauteile, Aufbau etwa ", Lang.Tr("In Inventor: as parts, building takes about "))
                    + Duration(SolarFieldBuilder.PartsSeconds(_designed.Heliostats.Count)) + ".";
            txtResult.Text = mode + "\r\n" + _summary;
        }

        private static string Duration(double seconds)
        {
            // 90 s and more are shown in whole minutes, shorter times in seconds with at least 1:
            // 200 gives "3 min", 89.6 gives "90 s", 0.2 gives "1 s".
            return seconds >= 90 ? (seconds / 60).ToString("0") + " min" : Math.Max(1, Math.Round(seconds)).ToString("0") + " s";
        }

        /// <summary>Führt die Aktion im UI-Thread aus, solange der Lauf noch der aktuelle ist.</summary>
        private void Post(CancellationTokenSource run, Action action)
        {
            // Checked before BeginInvoke, which needs a live handle; the inner test repeats the
            // checks on the UI thread because a newer run may have replaced this one meanwhile.
            if (IsDisposed || !IsHandleCreated) return;
            BeginInvoke(new Action(() =>
            {
                if (run == _running && !run.IsCancellationRequested && !IsDisposed) action();
            }));
        }

        /// <summary>Die fertige Auslegung in Inventor erstellen.</summary>
        private void CreateInInventor()
        {
            // Guards the queued call from StartDesign in case the design was discarded before it
            // ran.
            if (_designed == null) return;
            try
            {
                double partsTime = _designed.AsGraphics ? 0 : SolarFieldBuilder.PartsSeconds(_designed.Heliostats.Count);
                // Above an estimated 60 s as parts the user must confirm; No is the default
                // button, and any answer other than Yes stops here.
                if (partsTime > 60 && MessageBox.Show(this,
                        SolarText.T(_designed.Heliostats.Count.ToString() + " Heliostaten als Bauteile: Der Aufbau dauert etwa " + Duration(partsTime)
                            + ", Inventor reagiert so lange nicht. Als Grafik dauert er nur Sekunden.\r\n\r\nTrotzdem als Bauteile erzeugen?",
                            _designed.Heliostats.Count.ToString() + Lang.Tr(" heliostats as parts: building takes about ") + Duration(partsTime)
                            + Lang.Tr(" and Inventor does not respond meanwhile. As graphics it takes seconds.\r\n\r\nCreate as parts anyway?")),
                        Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;

                Inventor.AssemblyDocument active = SolarFieldBuilder.ActiveAssembly();
                // The active assembly is used only if it has been saved and is either empty or
                // already holds a field that Read recognises; otherwise a new assembly file is
                // asked for.
                bool usable = active != null
                    && active.FullFileName != ""
                    && (active.ComponentDefinition.Occurrences.Count == 0 || SolarFieldBuilder.Read(active) != null);
                if (!usable)
                {
                    using (SaveFileDialog save = new SaveFileDialog())
                    {
                        save.Title = SolarText.T("Neue Baugruppe für das Solarfeld speichern", Lang.Tr("Save a new assembly for the solar field"));
                        save.Filter = "Inventor (*.iam)|*.iam";
                        save.FileName = Safe(_designed.Name) + ".iam";
                        save.OverwritePrompt = true;
                        if (save.ShowDialog(this) != DialogResult.OK) return;
                        NewAssembly(save.FileName);
                    }
                }

                Cursor = Cursors.WaitCursor;
                Stopwatch clock = Stopwatch.StartNew();
                // The build runs on the UI thread and blocks message handling, so Refresh forces
                // each progress step to paint.
                SolarFieldBuilder.Build(_designed, step => { txtResult.Text = step + " ..."; txtResult.Refresh(); });
                txtResult.Text = SolarText.T("Das Feld ist erzeugt (", Lang.Tr("The field has been created ("))
                    + clock.Elapsed.TotalSeconds.ToString("0") + " s).\r\n"
                    + SolarText.T("Weiter mit „Ausrichten und simulieren“.", Lang.Tr("Continue with \"Align and simulate\"."));
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                txtResult.Text = ex.Message;
            }
            finally
            {
                // Restores the cursor after success, failure or an early return.
                Cursor = Cursors.Default;
            }
        }

        internal static string Safe(string name)
        {
            // Each run of invalid file name characters becomes one underscore: "North/South"
            // becomes "North_South"; an empty or null name falls back to a localised default.
            string oValue = string.Join("_", (name ?? "").Split(Path.GetInvalidFileNameChars())).Trim();
            return oValue == "" ? FX64_Utility.T("Solarfeld", Lang.Tr("Solar field")) : oValue;
        }

        /// <summary>Legt eine neue Baugruppe an und speichert sie ohne Rückfragen unter dem Dateinamen.</summary>
        internal static void NewAssembly(string file)
        {
            Inventor.Application oApp = FX64_Utility.InvApp;
            string template = oApp.FileManager.GetTemplateFile(Inventor.DocumentTypeEnum.kAssemblyDocumentObject,
                Inventor.SystemOfMeasureEnum.kDefaultSystemOfMeasure, Inventor.DraftingStandardEnum.kDefault_DraftingStandard, Type.Missing);
            // The third argument creates the document visibly; the template is the default
            // assembly template for the default units and standard.
            Inventor._Document working = oApp.Documents.Add(Inventor.DocumentTypeEnum.kAssemblyDocumentObject, template, true);
            bool silent = oApp.SilentOperation;
            try
            {
                // SilentOperation suppresses Inventor prompts during the save and is restored in
                // finally even if SaveAs throws.
                oApp.SilentOperation = true;
                ((Inventor.Document)working).SaveAs(file, false);
            }
            finally
            {
                oApp.SilentOperation = silent;
            }
        }

        /// <summary>Simulation der erstellten Anlage in einem eigenen Fenster.</summary>
        private void Simulate()
        {
            try
            {
                // Reads the plant from the active assembly rather than from the input controls.
                FieldDefinition field = SolarFieldBuilder.Read(SolarFieldBuilder.ActiveAssembly());
                if (field == null)
                {
                    txtResult.Text = SolarText.T("Die aktive Baugruppe enthält noch kein Solarfeld. Bitte zuerst „In Inventor erzeugen“.",
                        Lang.Tr("The active assembly has no solar field yet. Use \"Create in Inventor\" first."));
                    return;
                }
                // Inputs that differ from the created plant are reported by comparing XML, but the
                // simulation still opens.
                if (_designed != null && _designed.ToXml() != field.ToXml())
                {
                    txtResult.Text = SolarText.T("Hinweis: Simuliert wird die erzeugte Anlage; die Eingaben weichen davon ab.",
                        Lang.Tr("Note: the created plant is simulated; the inputs differ from it."));
                }
                // Für die Simulation wird die erstellte Anlage verwendet, nicht die noch
                // offenen Eingabefelder.
                frmSolarResult.Open(field);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                txtResult.Text = ex.Message;
            }
        }

        /// <summary>
        /// Applies the display choice to the finished design and refreshes the summary without a
        /// new design run.
        /// </summary>
        private void DisplayMode()
        {
            if (_loading || _designed == null) return;
            _designed.Display = (HeliostatDisplay)cmbDisplay.SelectedIndex;
            ShowSummary();
        }

        /// <summary>
        /// Binding between one numeric box and a definition property; values pass through double in
        /// both directions.
        /// </summary>
        private sealed class Input
        {
            internal NumericUpDown Box;
            internal Func<FieldDefinition, double> Get;
            internal Action<FieldDefinition, double> Set;
        }
    }
}
