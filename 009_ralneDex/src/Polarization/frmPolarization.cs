/*
 * Dialog that edits the polarization of a light source, edits the polarization element stored on a
 * face, or inserts a new polarization element part. FromSelection and the public constructors
 * choose one of three modes from the current selection; the private constructor builds a
 * two-column table whose rows depend on that mode. In face mode the type list starts with an extra
 * "no effect" entry, so every index is shifted by one. The same offset is subtracted in
 * EnableFields, in the quick buttons and in Entered. Apply either calls
 * PolarizationElementPart.Insert or writes attributes inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using ILP = ralneDex.Properties.Settings;

namespace ralneDex.Polarization
{
    /// <summary>Eingabemaske für die Polarisation einer Lichtquelle und für Polarisationsbauteile.</summary>
    internal sealed class frmPolarization : FX64_Controls.FX64_WindowsForm
    {
        /// <summary>
        /// Fixed by the constructor; in face mode without a face it has already fallen back to
        /// Insert.
        /// </summary>
        private readonly Mode _mode;
        /// <summary>
        /// Set only when the occurrence contains a light face; read only in source mode.
        /// </summary>
        private readonly ComponentOccurrence _source;
        /// <summary>
        /// The face whose element is read and written; read only in face mode.
        /// </summary>
        private readonly FaceProxy _face;
        private readonly bool _german = FX64_Utility.Language == "Deutsch";
        /// <summary>
        /// DropDownList allows only listed entries, so SelectedIndex always maps to an entry once
        /// one is selected.
        /// </summary>
        private readonly System.Windows.Forms.ComboBox cmbType = new System.Windows.Forms.ComboBox { Name = "cmbType", DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList, Width = 180 };
        private readonly System.Windows.Forms.NumericUpDown numAngle = Number("numAngle", -360, 360, 0);
        /// <summary>
        /// Degree of polarization in percent; the stored value is a fraction.
        /// </summary>
        private readonly System.Windows.Forms.NumericUpDown numDegree = Number("numDegree", 0, 100, 100);
        private readonly System.Windows.Forms.NumericUpDown numRetardance = Number("numRetardance", -360, 360, 90);
        /// <summary>
        /// The minimum matches the 0.1 mm that PolarizationElementPart.Insert requires.
        /// </summary>
        private readonly System.Windows.Forms.NumericUpDown numDiameter = Number("numDiameter", 0.1, 1000, 25);
        /// <summary>
        /// The minimum matches the 0.01 mm that Insert requires.
        /// </summary>
        private readonly System.Windows.Forms.NumericUpDown numThickness = Number("numThickness", 0.01, 100, 1);
        /// <summary>
        /// Position in millimeters; Apply divides by ten before building the matrix.
        /// </summary>
        private readonly System.Windows.Forms.NumericUpDown numX = Number("numX", -100000, 100000, 0);
        private readonly System.Windows.Forms.NumericUpDown numY = Number("numY", -100000, 100000, 0);
        private readonly System.Windows.Forms.NumericUpDown numZ = Number("numZ", -100000, 100000, 0);
        private readonly System.Windows.Forms.TextBox txtName = new System.Windows.Forms.TextBox { Name = "txtName", Width = 180 };
        /// <summary>
        /// A maximum width of 380 with height 0 makes the auto-sized label wrap instead of widening
        /// the form.
        /// </summary>
        private readonly System.Windows.Forms.Label lblInfo = new System.Windows.Forms.Label { Name = "lblInfo", AutoSize = true, MaximumSize = new System.Drawing.Size(380, 0), Margin = new System.Windows.Forms.Padding(3, 8, 3, 3) };
        private readonly System.Windows.Forms.Button cmdApply = new System.Windows.Forms.Button { Name = "cmdApply", Width = 130, Height = 28, FlatStyle = System.Windows.Forms.FlatStyle.Flat };
        private readonly System.Windows.Forms.Button cmdCancel = new System.Windows.Forms.Button { Name = "cmdCancel", Width = 100, Height = 28, FlatStyle = System.Windows.Forms.FlatStyle.Flat };
        private readonly System.Windows.Forms.TableLayoutPanel table = new System.Windows.Forms.TableLayoutPanel { ColumnCount = 2, AutoSize = true, AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink, Location = new System.Drawing.Point(10, 10) };

        /// <summary>Maske für die ausgewählte Fläche des aktiven Polarisationsbauteils, evtl. leer für den Einfügedialog</summary>
        internal static frmPolarization FromSelection()
        {
            var doc = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;
            // Inventor selection sets are indexed from 1, so this is the first selected object;
            // any further selection is ignored.
            var select = doc == null || doc.SelectSet.Count == 0 ? null : doc.SelectSet[1];
            // A light face opens the source dialog for its occurrence; any other face opens face
            // mode directly.
            if (select is FaceProxy face)
                return IsLightFace(face) ? new frmPolarization(face.ContainingOccurrence) : new frmPolarization(face);
            // A selection that is neither a face nor an occurrence becomes null and opens the
            // insert dialog.
            return new frmPolarization(select as ComponentOccurrence);
        }
        /// <summary>
        /// The type check comes before IsSource, so a polarization element part always goes to face
        /// mode. An occurrence of neither kind opens the insert dialog and passes no source or
        /// face.
        /// </summary>
        internal frmPolarization(ComponentOccurrence occurrence)
            : this(occurrence == null ? Mode.Insert
                 : FX64_Utility.CheckOccurenceType(occurrence) == PolarizationElementPart.Type ? Mode.Face
                 : IsSource(occurrence) ? Mode.Source : Mode.Insert,
                   occurrence is null || !IsSource(occurrence) ? null : occurrence,
                   occurrence is null || FX64_Utility.CheckOccurenceType(occurrence) != PolarizationElementPart.Type ? null : PolarizationElementPart.ActiveFace(occurrence))
        { }
        internal frmPolarization(FaceProxy face)
            : this(Mode.Face, null, face)
        { }
        private frmPolarization(Mode mode, ComponentOccurrence source, FaceProxy face)
        {
            // An element part whose faces carry no element has a null ActiveFace and falls back to
            // Insert.
            _mode = mode == Mode.Face && face is null ? Mode.Insert : mode;
            _source = source;
            _face = face;
            Text = T("Polarisation", Lang.Tr("Polarisation"));
            Name = nameof(frmPolarization);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;     // The form fits itself around its controls
            Padding = new System.Windows.Forms.Padding(0, 0, 10, 10);

            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200f));
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200f));

            // The name arrays are indexed in parallel with SourceTypes and Elements, so a list
            // index maps straight back to a type.
            var sourceNames = _german ? Classes.FX64_Polarization.SourceNamesGerman : Classes.FX64_Polarization.SourceNamesEnglish;
            var elementNames = _german ? Classes.FX64_Polarization.ElementNamesGerman : Classes.FX64_Polarization.ElementNamesEnglish;
            if (_mode == Mode.Source)
            {
                Heading(T("Lichtquelle ", Lang.Tr("Light source ")) + _source.Name);
                cmbType.Items.AddRange(sourceNames);
                var stored = Classes.FX64_Polarization.ReadSource(_source);
                // An unknown stored type gives IndexOf −1, and Math.Max turns that into the first
                // entry.
                cmbType.SelectedIndex = Math.Max(0, Array.IndexOf(Classes.FX64_Polarization.SourceTypes, stored.Type));
                // Clamp keeps stored values inside the box's range, because NumericUpDown rejects
                // a Value outside it.
                numAngle.Value = Clamp(numAngle, stored.Angle);
                // The stored fraction is shown as a percentage, so 0.5 appears as 50.
                numDegree.Value = Clamp(numDegree, stored.Degree * 100);
                Row(T("Polarisation", Lang.Tr("Polarisation")), cmbType);
                Row(T("Winkel [Grad]", Lang.Tr("Angle [degrees]")), numAngle);
                Row(T("Polarisationsgrad [%]", Lang.Tr("Degree of polarisation [%]")), numDegree);
            }
            else
            {
                // The extra entry at index 0 lets a face's element be removed, and it is why
                // offset is 1 in face mode.
                if (_mode == Mode.Face) { Heading(T("Fläche von ", Lang.Tr("Face of ")) + _face.ContainingOccurrence.Name); cmbType.Items.Add(T("keine Wirkung", Lang.Tr("no effect"))); }
                else                    Heading(T("Neues Polarisationsbauteil", Lang.Tr("New polarisation element")));
                cmbType.Items.AddRange(elementNames);
                var element = _mode == Mode.Face ? Classes.FX64_Polarization.ReadElement(_face) : null;
                int offset = _mode == Mode.Face ? 1 : 0;
                // Without a stored element, face mode selects "no effect" and insert mode selects
                // the first element.
                cmbType.SelectedIndex = element is null ? offset : offset + Array.IndexOf(Classes.FX64_Polarization.Elements, element.Type);
                numAngle.Value = Clamp(numAngle, element?.Angle ?? 0);
                // A new element starts at 90 degrees of retardance.
                numRetardance.Value = Clamp(numRetardance, element?.Retardance ?? 90);
                Row(T("Wirkung", Lang.Tr("Effect")), cmbType);
                Row(T("Winkel der Achse [Grad]", Lang.Tr("Angle of the axis [degrees]")), numAngle);
                Row(T("Gangunterschied [Grad]", Lang.Tr("Retardance [degrees]")), numRetardance);

                // λ/4 and λ/2 in one click
                var quick = new System.Windows.Forms.FlowLayoutPanel { AutoSize = true, Margin = new System.Windows.Forms.Padding(0) };
                // Each iteration's label and retardance are captured separately, so the two
                // buttons set 90 and 180.
                foreach (var (label, retardance) in new[] { ("λ/4", 90), ("λ/2", 180) })
                {
                    {var button = new System.Windows.Forms.Button { Name = "cmd" + retardance, Text = label, Width = 60, Height = 26, FlatStyle = System.Windows.Forms.FlatStyle.Flat } ; button.Click += (s, e) => { cmbType.SelectedIndex = offset + 1; numRetardance.Value = retardance; } ; quick.Controls.Add(button); }
                }
                // The empty label keeps the buttons in the right column.
                Row("", quick);
                // Size and position are asked only when inserting; existing faces only get their
                // element rewritten.
                if (_mode == Mode.Insert)
                {
                    Row(T("Name", Lang.Tr("Name")), txtName);
                    Row(T("Durchmesser [mm]", Lang.Tr("Diameter [mm]")), numDiameter);
                    Row(T("Dicke [mm]", Lang.Tr("Thickness [mm]")), numThickness);
                    Row(T("Position X (optische Achse) [mm]", Lang.Tr("Position X (optical axis) [mm]")), numX);
                    Row(T("Position Y [mm]", Lang.Tr("Position Y [mm]")), numY);
                    Row(T("Position Z [mm]", Lang.Tr("Position Z [mm]")), numZ);
                }
            }
            lblInfo.Text = _mode == Mode.Source
                ? T("Winkel: Schwingungsrichtung, von der Y-Achse zur Z-Achse des Bauteils. Mit jeder Einstellung außer „ohne“ rechnet die Simulation die Polarisation aller Strahlen. Nur GPU-Rechnung.",
                    Lang.Tr("Angle: direction of the field, from the part's Y axis towards its Z axis. Any setting but “off” makes the ") + Lang.Tr("simulation trace the polarisation of all rays. GPU calculation only."))
                : T("Ideales Bauteil. Winkel: Durchlassachse bzw. schnelle Achse, von der Y-Achse zur Z-Achse des Bauteils (Licht entlang X). Der Polarisationsteiler reflektiert s und lässt p durch. Nur GPU-Rechnung.",
                    Lang.Tr("Ideal element. Angle: transmission or fast axis, from the part's Y axis towards its Z axis (light along X). The ") + Lang.Tr("polarising splitter reflects s and transmits p. GPU calculation only."));
            // Spans both columns so the long text wraps across the whole table width.
            table.Controls.Add(lblInfo);
            table.SetColumnSpan(lblInfo, 2);

            // RightToLeft puts the first-added Close button at the far right and Apply to its
            // left.
            var buttons = new System.Windows.Forms.FlowLayoutPanel { FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft, AutoSize = true, Anchor = System.Windows.Forms.AnchorStyles.Right, Margin = new System.Windows.Forms.Padding(0, 10, 0, 0) };
            cmdApply.Text = _mode == Mode.Insert ? T("Einfügen", Lang.Tr("Insert")) : T("Übernehmen", Lang.Tr("Apply"));
            cmdCancel.Text = T("Schließen", Lang.Tr("Close"));
            buttons.Controls.Add(cmdCancel);
            buttons.Controls.Add(cmdApply);
            table.Controls.Add(buttons);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);
            // SelectedIndex was set before this handler was attached, so the explicit EnableFields
            // call below sets the initial state.
            cmbType.SelectedIndexChanged += (s, e) => EnableFields();
            cmdApply.Click += (s, e) => Apply();
            cmdCancel.Click += (s, e) => Close();
            // KeyPreview lets OnKeyDown see Enter before the focused control handles it.
            KeyPreview = true;
            CancelButton = cmdCancel;           // Esc closes, Return applies unless the Close button has the focus
            EnableFields();
        }
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            // Enter while the Close button has focus falls through to the base handling.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter && !cmdCancel.Focused)
            {
                e.Handled = true;
                // Suppressing the key press keeps it from also reaching the focused control.
                e.SuppressKeyPress = true;
                Apply();
                return;
            }
            base.OnKeyDown(e);
        }
        /// <summary>True if the face is the light face of an iLLumina light source</summary>
        private static bool IsLightFace(FaceProxy face)
            => face.AttributeSets.NameIsUsed["FX64_Optic_Attributes"]
                && face.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_LightFace"];
        /// <summary>True if the occurrence contains a light source</summary>
        internal static bool IsSource(ComponentOccurrence occurrence)
            => occurrence.SurfaceBodies.OfType<SurfaceBody>().SelectMany(body => body.Faces.OfType<FaceProxy>()).Any(IsLightFace);
        private string T(string german, string english) => _german ? german : english;
        private static System.Windows.Forms.NumericUpDown Number(string name, double minimum, double maximum, double value)
            => new System.Windows.Forms.NumericUpDown { Name = name, DecimalPlaces = 2, Minimum = (decimal)minimum, Maximum = (decimal)maximum, Value = (decimal)value, Width = 110 };
        /// <summary>The value, limited to the range of the box</summary>
        private static decimal Clamp(System.Windows.Forms.NumericUpDown box, double value) => Math.Max(box.Minimum, Math.Min(box.Maximum, (decimal)value));
        /// <summary>Writes a heading spanning both columns</summary>
        private void Heading(string text)
        {
            var label = new System.Windows.Forms.Label { Text = text, AutoSize = true, Margin = new System.Windows.Forms.Padding(3, 3, 3, 8) };
            table.Controls.Add(label);
            table.SetColumnSpan(label, 2);
        }
        /// <summary>Adds a row with a label and a control</summary>
        private void Row(string text, System.Windows.Forms.Control control)
        {
            table.Controls.Add(new System.Windows.Forms.Label { Text = text, AutoSize = true, Margin = new System.Windows.Forms.Padding(3, 6, 3, 0) });
            table.Controls.Add(control);
        }
        /// <summary>Enables exactly those parameters the chosen effect uses</summary>
        private void EnableFields()
        {
            if (_mode == Mode.Source)
            {
                // Math.Max guards against an index of −1 before anything is selected.
                string type = Classes.FX64_Polarization.SourceTypes[Math.Max(0, cmbType.SelectedIndex)];
                numAngle.Enabled = type == "Linear";
                // Degree applies to Linear and to every type whose name starts with Circular;
                // angle only to Linear.
                numDegree.Enabled = type == "Linear" || type.StartsWith("Circular");
            }
            else
            {
                // Removes the "no effect" offset; in face mode that entry gives −1, and both
                // fields are disabled.
                int index = cmbType.SelectedIndex - (_mode == Mode.Face ? 1 : 0);
                string type = index < 0 ? "" : Classes.FX64_Polarization.Elements[index];
                // A splitter uses neither angle nor retardance.
                numAngle.Enabled = type == "Polarizer" || type == "Retarder";
                numRetardance.Enabled = type == "Retarder";
            }
        }
        /// <summary>Writes the parameters or inserts the polarisation element</summary>
        private void Apply()
        {
            try
            {
                // The cursor is reset in finally, also after the early return of the insert path.
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
                var app = FX64_Utility.InvApp;
                var document = (AssemblyDocument)app.ActiveDocument;
                if (_mode == Mode.Insert)
                {
                    var element = Entered(0);
                    var position = app.TransientGeometry.CreateMatrix();
                    // The millimeter entries become centimeters, so X = 25 mm is translated by
                    // 2.5.
                    position.SetTranslation(app.TransientGeometry.CreateVector((double)numX.Value / 10, (double)numY.Value / 10, (double)numZ.Value / 10), false);
                    var inserted = PolarizationElementPart.Insert(element, (double)numDiameter.Value, (double)numThickness.Value, txtName.Text, position);
                    // Selecting the new occurrence lets the dialog be reopened on it with
                    // FromSelection.
                    document.SelectSet.Select(inserted);            // Selects the inserted element
                    return;
                }
                // Groups the attribute writes into one undoable step named FX64_Attribute.
                var transaction = app.TransactionManager.StartTransaction((_Document)document, "FX64_Attribute");
                try
                {
                    // The percentage is stored back as a fraction, so 50 becomes 0.5.
                    if (_mode == Mode.Source)
                        Classes.FX64_Polarization.WriteSource(_source, new Classes.FX64_Polarization.Source
                            { Type = Classes.FX64_Polarization.SourceTypes[cmbType.SelectedIndex], Angle = (double)numAngle.Value, Degree = (double)numDegree.Value / 100 });
                    else if (cmbType.SelectedIndex == 0)
                        Classes.FX64_Polarization.RemoveElement(_face);             // "no effect"
                    else
                        Classes.FX64_Polarization.WriteElement(_face, Entered(1));
                    // On any exception the transaction is aborted and the exception is rethrown,
                    // so the outer catch logs it and shows its message.
                    transaction.End();
                }
                catch
                { transaction.Abort(); throw; }
            }
            catch (Exception ex)
            { FX64_Utility.LogException(ex); System.Windows.Forms.MessageBox.Show(this, ex.Message, "FX64 FenvoZa", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning); }
            finally
            { Cursor = System.Windows.Forms.Cursors.Default; }
        }
        /// <summary>The entered polarisation element</summary>
        private Classes.FX64_Polarization.Element Entered(int offset) => new Classes.FX64_Polarization.Element
            { Type = Classes.FX64_Polarization.Elements[cmbType.SelectedIndex - offset], Angle = (double)numAngle.Value, Retardance = (double)numRetardance.Value };
        /// <summary>
        /// Chosen once by the constructors; it decides the rows, the button text and what Apply
        /// writes.
        /// </summary>
        private enum Mode
        {
            Source,
            Face,
            Insert,
        }
    }
}
