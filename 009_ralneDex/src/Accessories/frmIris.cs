/*
 * A dialog for inserting a new iris or editing an existing one. A null occurrence means insert
 * mode, which adds position fields and an Insert button. The article list shows each catalog entry
 * at its catalog index, followed by one own-dimensions item. ArticleChanged keeps the size fields,
 * source label, aperture, post height and suggested name in step with the selection. In edit mode
 * Load fills the fields from the part, and Apply validates with IrisSpec.Check before calling
 * IrisPart.Insert or IrisPart.Update.
 */
using ComponentOccurrence = Inventor.ComponentOccurrence;
using ralneDex.FX64_Controls;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.Accessories
{
    internal sealed class frmIris : FX64_WindowsForm
    {
        private readonly ComponentOccurrence _occurrence;
        /// <summary>
        /// True while Load fills controls, so ArticleChanged only updates which fields are enabled
        /// and the source label.
        /// </summary>
        private bool _filling;
        private readonly bool _german = FX64_Utility.Language == "Deutsch";
        private readonly ComboBox cmbArticle = new() { Name = "cmbArticle", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox txtName = new() { Name = "txtName" };
        private readonly NumericUpDown numAperture = Number("numAperture", 0, 1000, 10);
        private readonly NumericUpDown numMin = Number("numMin", 0, 1000, 1);
        private readonly NumericUpDown numMax = Number("numMax", 0, 1000, 25);
        private readonly NumericUpDown numOuter = Number("numOuter", 0, 1000, 43.69);
        private readonly NumericUpDown numThickness = Number("numThickness", 0, 200, 6.604);
        private readonly CheckBox chkPost = new() { Name = "chkPost", AutoSize = true };
        private readonly NumericUpDown numPost = Number("numPost", 0, 2000, 70);
        private readonly NumericUpDown numX = Number("numX", -100000, 100000, 0);
        private readonly NumericUpDown numY = Number("numY", -100000, 100000, 0);
        private readonly NumericUpDown numZ = Number("numZ", -100000, 100000, 0);
        private readonly Label lblSource = new() { Name = "lblSource", AutoSize = true, MaximumSize = new Size(330, 0) };
        private readonly Button cmdApply = new() { Name = "cmdApply", Width = 130, Height = 28, FlatStyle = FlatStyle.Flat };
        private readonly Button cmdCancel = new() { Name = "cmdCancel", Width = 100, Height = 28, FlatStyle = FlatStyle.Flat };
        private readonly TableLayoutPanel table = new() { ColumnCount = 2, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Location = new Point(10, 10) };
        /// <summary>
        /// Last name the dialog proposed. The name box is replaced only while it still shows this
        /// text, so a name the user typed survives article changes.
        /// </summary>
        private string _suggestedName = "";

        internal frmIris() : this(null) { }

        internal frmIris(ComponentOccurrence occurrence)
        {
            _occurrence = occurrence;
            Text = T("Irisblende", Lang.Tr("Iris diaphragm"));
            Name = "frmIris";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false; MinimizeBox = false; ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(0, 0, 10, 10);
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 190));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            Row(T("Artikel", Lang.Tr("Article")), cmbArticle);
            Row(T("Name", Lang.Tr("Name")), txtName);
            Row(T("Öffnung [mm]", Lang.Tr("Aperture [mm]")), numAperture);
            Row(T("kleinste Öffnung [mm]", Lang.Tr("Minimum aperture [mm]")), numMin);
            Row(T("größte Öffnung [mm]", Lang.Tr("Maximum aperture [mm]")), numMax);
            Row(T("Außendurchmesser [mm]", Lang.Tr("Outer diameter [mm]")), numOuter);
            Row(T("Dicke [mm]", Lang.Tr("Thickness [mm]")), numThickness);
            chkPost.Text = T("Pfosten, Höhe [mm]", Lang.Tr("Post, height [mm]"));
            // The check box acts as the label of the post row, and its handler enables the height
            // field.
            Row(chkPost, numPost);
            if (_occurrence == null)
            {
                Row(T("Position X (optische Achse) [mm]", Lang.Tr("Position X (optical axis) [mm]")), numX);
                Row(T("Position Y [mm]", Lang.Tr("Position Y [mm]")), numY);
                Row(T("Position Z [mm]", Lang.Tr("Position Z [mm]")), numZ);
            }
            table.Controls.Add(lblSource);
            table.SetColumnSpan(lblSource, 2);
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Anchor = AnchorStyles.Right, Margin = new Padding(0, 10, 0, 0) };
            cmdApply.Text = _occurrence == null ? T("Einfügen", Lang.Tr("Insert")) : T("Übernehmen", Lang.Tr("Apply"));
            cmdCancel.Text = T("Schließen", Lang.Tr("Close"));
            buttons.Controls.Add(cmdCancel);
            buttons.Controls.Add(cmdApply);
            table.Controls.Add(buttons);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);
            foreach (var spec in IrisCatalog.Entries)
                cmbArticle.Items.Add(spec.Title);
            cmbArticle.Items.Add(T("Eigene Maße", Lang.Tr("Own dimensions")));
            // Handlers are attached before the first selection below, so selecting an article
            // already runs ArticleChanged.
            cmbArticle.SelectedIndexChanged += (s, e) => ArticleChanged();
            chkPost.CheckedChanged += (s, e) => numPost.Enabled = chkPost.Checked;
            cmdApply.Click += (s, e) => Apply();
            cmdCancel.Click += (s, e) => Close();
            KeyPreview = true; CancelButton = cmdCancel;
            numPost.Enabled = false;
            if (_occurrence == null)
            {
                // Starts with ID25, and ArticleChanged then fills its sizes and the name
                // Iris_ID25.
                cmbArticle.SelectedIndex = IndexOf("ID25");
                return;
            }
            Load(_occurrence);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // KeyPreview routes Enter to the form first. Enter applies unless Close has focus, in
            // which case the key passes on to the button.
            if (e.KeyCode == Keys.Enter && !cmdCancel.Focused)
            {
                e.Handled = true; e.SuppressKeyPress = true; Apply();
                return;
            }
            base.OnKeyDown(e);
        }

        private string T(string german, string english) => _german ? german : english;

        /// <summary>
        /// Three decimals; the initial value must lie between minimum and maximum.
        /// </summary>
        private static NumericUpDown Number(string name, double minimum, double maximum, double value) => new()
        {
            Name = name, DecimalPlaces = 3, Minimum = (decimal)minimum, Maximum = (decimal)maximum,
            Value = (decimal)value, TextAlign = HorizontalAlignment.Right, Width = 144
        };

        private void Row(string label, Control control)
            => Row(new Label { Text = label, AutoSize = true }, control);

        private void Row(Control label, Control control)
        {
            label.Anchor = AnchorStyles.Left;
            control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            table.Controls.Add(label);
            table.Controls.Add(control);
        }

        /// <summary>
        /// Returns Entries.Count, the index of the own-dimensions item, when the article is not
        /// listed. The comparison is case-sensitive, unlike IrisCatalog.Find.
        /// </summary>
        private int IndexOf(string article)
        {
            for (var i = 0; i < IrisCatalog.Entries.Count; i++)
                if (IrisCatalog.Entries[i].Article == article) return i;
            return IrisCatalog.Entries.Count; // own dimensions
        }

        private IrisSpec Selected => cmbArticle.SelectedIndex < 0 || cmbArticle.SelectedIndex >= IrisCatalog.Entries.Count
            ? null : IrisCatalog.Entries[cmbArticle.SelectedIndex];

        /// <summary>
        /// For a catalog entry the size fields are filled and locked. The aperture is clamped first
        /// down to the maximum and then up to the minimum. A post below the outer radius plus 1 mm
        /// is raised to the outer radius plus 20, rounded up: ID50/M with 30 mm becomes 60 mm. The
        /// suggested name turns '/' into '-', so ID50/M gives Iris_ID50-M.
        /// </summary>
        private void ArticleChanged()
        {
            var spec = Selected;
            foreach (var control in new[] { numMin, numMax, numOuter, numThickness })
                control.Enabled = spec == null;
            lblSource.Text = spec == null ? "" : T("Maße: ", Lang.Tr("Dimensions: ")) + spec.Source;
            if (_filling) return;
            if (spec != null)
            {
                Show(spec);
                numAperture.Value = Math.Min(numAperture.Value, (decimal)spec.MaxAperture);
                numAperture.Value = Math.Max(numAperture.Value, (decimal)spec.MinAperture);
                if (numPost.Value < (decimal)(spec.OuterDiameter / 2 + 1))
                    numPost.Value = Math.Ceiling((decimal)(spec.OuterDiameter / 2 + 20));
            }
            if (_occurrence == null && txtName.Text == _suggestedName)
            {
                _suggestedName = "Iris" + (spec == null ? "" : "_" + spec.Article.Replace("/", "-"));
                txtName.Text = _suggestedName;
            }
        }

        private void Show(IrisSpec spec)
        {
            numMin.Value = (decimal)spec.MinAperture;
            numMax.Value = (decimal)spec.MaxAperture;
            numOuter.Value = (decimal)spec.OuterDiameter;
            numThickness.Value = (decimal)spec.Thickness;
        }

        /// <summary>
        /// The catalog entry is selected only when the stored article is known and all four sizes
        /// match it within 1e-4 mm; otherwise own dimensions are shown. An aperture at or below
        /// 0.01 mm on a part whose minimum is below 0.01 is shown as 0. The name is read-only in
        /// edit mode.
        /// </summary>
        private void Load(ComponentOccurrence occurrence)
        {
            var spec = IrisPart.Read(occurrence, out var aperture, out var postHeight);
            _filling = true;
            var catalog = IrisCatalog.Find(spec.Article);
            var predefined = catalog != null && Math.Abs(catalog.MaxAperture - spec.MaxAperture) < 1e-4 &&
                Math.Abs(catalog.MinAperture - spec.MinAperture) < 1e-4 && Math.Abs(catalog.OuterDiameter - spec.OuterDiameter) < 1e-4 &&
                Math.Abs(catalog.Thickness - spec.Thickness) < 1e-4;
            cmbArticle.SelectedIndex = predefined ? IndexOf(catalog.Article) : IrisCatalog.Entries.Count;
            ArticleChanged();
            Show(spec);
            numAperture.Value = (decimal)(spec.MinAperture < 0.01 && aperture <= 0.01 ? 0 : aperture);
            chkPost.Checked = postHeight != 0;
            numPost.Value = (decimal)(postHeight != 0 ? postHeight : Math.Ceiling(spec.OuterDiameter / 2 + 20));
            txtName.Text = occurrence.Name;
            txtName.ReadOnly = true;
            _filling = false;
        }

        /// <summary>
        /// Own dimensions give an empty article. Position is converted from millimetres to
        /// centimetres. Insert closes the dialog, while an edit leaves it open. Errors are logged
        /// and shown, and the cursor is always reset.
        /// </summary>
        private void Apply()
        {
            var catalog = Selected;
            var spec = new IrisSpec
            {
                Manufacturer = catalog?.Manufacturer ?? "",
                Article = catalog?.Article ?? "",
                Source = catalog?.Source ?? "",
                MinAperture = (double)numMin.Value,
                MaxAperture = (double)numMax.Value,
                OuterDiameter = (double)numOuter.Value,
                Thickness = (double)numThickness.Value
            };
            var aperture = (double)numAperture.Value;
            var postHeight = chkPost.Checked ? (double)numPost.Value : 0;
            if (spec.Check(aperture, postHeight, _german) is { } message)
            {
                MessageBox.Show(this, message, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                if (_occurrence == null)
                {
                    var position = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
                    position.SetTranslation(FX64_Utility.InvApp.TransientGeometry.CreateVector((double)numX.Value / 10, (double)numY.Value / 10, (double)numZ.Value / 10), false);
                    IrisPart.Insert(spec, aperture, postHeight, txtName.Text, position);
                    Close();
                }
                else
                    IrisPart.Update(_occurrence, spec, aperture, postHeight);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                MessageBox.Show(this, ex.Message, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally { Cursor = Cursors.Default; }
        }
    }
}
