/*
 * Presents catalogue lenses in a sortable, filterable WPF grid, shows the selected lens's
 * construction in a detail label, and raises events when the user asks to insert a lens or to
 * close. The constructor sets the label texts, builds one Row per lens, and fills the four filter
 * combos from the rows. It then wires every text box and combo to ApplyFilter, and only at the end
 * attaches the view to the grid. ApplyFilter replaces the view's predicate and reselects a row,
 * and that selection drives ShowDetails and whether Insert is enabled. The host handles
 * InsertRequested and CloseRequested, and can report back through ShowInserted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace ralneDex.Catalog
{
    internal sealed partial class LensCatalogView : UserControl
    {
        /// <summary>
        /// Chooses the German texts everywhere; ShapeText and NotesText return the German shape and
        /// note strings unchanged when it is set.
        /// </summary>
        private readonly bool _german;

        /// <summary>
        /// One Row per lens, in input order; it is never filtered, so its count is the total shown
        /// by CountText.
        /// </summary>
        private readonly List<Row> _all;

        /// <summary>
        /// The grid's source, sorted by Article; ApplyFilter assigns a new Filter to it on every
        /// pass.
        /// </summary>
        private readonly ListCollectionView _view;

        /// <summary>
        /// Used only in the message shown when the catalogue is empty.
        /// </summary>
        private readonly string _folder;

        /// <summary>
        /// Keeps ApplyFilter from running until the constructor has created _view; it is cleared
        /// just before the first explicit filter pass.
        /// </summary>
        private bool _filling = true;

        /// <summary>
        /// Raised with the selected lens by a double click on a row, the Insert button or Return.
        /// </summary>
        internal event Action<CatalogLens> InsertRequested;

        /// <summary>
        /// Raised by the Close button or Escape; the control does not remove itself.
        /// </summary>
        internal event Action CloseRequested;

        internal LensCatalogView(IList<CatalogLens> lenses, CatalogLens selected, string folder, bool german)
        {
            _german = german;
            _folder = folder;
            InitializeComponent();

            lblSearch.Text = T("Artikel / Text", Lang.Tr("Article / text"));
            lblManufacturer.Text = T("Hersteller", Lang.Tr("Manufacturer"));
            lblShape.Text = T("Form", Lang.Tr("Shape"));
            lblGlass.Text = T("Glas", Lang.Tr("Glass"));
            lblCoating.Text = T("Beschichtung", Lang.Tr("Coating"));
            lblFocal.Text = T("Brennweite [mm] von", Lang.Tr("Focal length [mm] from"));
            lblDiameter.Text = T("Durchmesser [mm] von", Lang.Tr("Diameter [mm] from"));
            lblFocalTo.Text = lblDiameterTo.Text = T("bis", Lang.Tr("to"));
            colArticle.Header = T("Artikel", Lang.Tr("Article"));
            colManufacturer.Header = T("Hersteller", Lang.Tr("Manufacturer"));
            colShape.Header = T("Form", Lang.Tr("Shape"));
            colDiameter.Header = "Ø [mm]";
            colFocal.Header = "f [mm]";
            colThickness.Header = T("Dicke [mm]", Lang.Tr("Thickness [mm]"));
            colGlass.Header = T("Glas", Lang.Tr("Glass"));
            colCoating.Header = T("Beschichtung", Lang.Tr("Coating"));
            colDescription.Header = T("Beschreibung", Lang.Tr("Description"));
            // Right-aligns the three numeric columns, which must be DataGridTextColumns for this
            // cast.
            foreach (DataGridColumn c in new DataGridColumn[] { colDiameter, colFocal, colThickness })
            {
                ((DataGridTextColumn)c).ElementStyle = NumberStyle();
            }
            cmdInsert.Content = T("Einfügen", Lang.Tr("Insert"));
            cmdCancel.Content = T("Schließen", Lang.Tr("Close"));

            // Glass joins the trimmed glass names with " + ", so a lens with two glasses A and B
            // shows "A + B".
            _all = lenses.Select(l => new Row { Lens = l, Article = l.PartNumber, Manufacturer = l.Manufacturer, Shape = ShapeText(l.Shape), Diameter = l.MaxDiameter, Focal = l.FocalLength, Thickness = l.TotalThickness, Glass = string.Join(" + ", l.Glasses.Select(g => g.Trim())), Coating = CoatingText(l), Description = l.Description }).ToList();

            // The combos hold the same display strings the rows hold, so ApplyFilter can compare
            // by equality. The glass combo takes the individual names from each lens, so one entry
            // matches any lens that contains that glass.
            Fill(cmbManufacturer, _all.Select(r => r.Manufacturer));
            Fill(cmbShape, _all.Select(r => r.Shape));
            Fill(cmbGlass, lenses.SelectMany(l => l.Glasses));
            Fill(cmbCoating, _all.Select(r => r.Coating));

            // A preselected lens is found through the search text, and the first filter pass
            // narrows the grid to rows whose article or description contains its part number.
            if (selected != null)
            {
                txtSearch.Text = selected.PartNumber;
            }

            _view = new ListCollectionView(_all);
            // Sorts by the Row property name; setting the column's SortDirection makes the header
            // arrow match this initial sort.
            _view.SortDescriptions.Add(new SortDescription("Article", ListSortDirection.Ascending));
            colArticle.SortDirection = ListSortDirection.Ascending;

            foreach (TextBox t in new TextBox[] { txtSearch, txtFocalFrom, txtFocalTo, txtDiameterFrom, txtDiameterTo })
            {
                t.TextChanged += (s, e) => ApplyFilter();
            }
            foreach (ComboBox b in new ComboBox[] { cmbManufacturer, cmbShape, cmbGlass, cmbCoating })
            {
                b.SelectionChanged += (s, e) => ApplyFilter();
            }

            grid.SelectionChanged += (s, e) => ShowDetails();
            grid.MouseDoubleClick += (s, e) =>
            {
                // Inserts only when the click landed inside a data row, not on the header or on
                // empty grid space.
                if (ItemsControl.ContainerFromElement(grid, (DependencyObject)e.OriginalSource) is DataGridRow)
                {
                    Insert();
                }
            };
            cmdInsert.Click += (s, e) => Insert();
            cmdCancel.Click += (s, e) =>
            {
                CloseRequested?.Invoke();
            };
            PreviewKeyDown += OnKey;
            // Focus is queued on the dispatcher after Loaded; SelectAll lets typing replace a
            // preselected part number at once.
            Loaded += (s, e) => Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() =>
            {
                txtSearch.Focus();
                txtSearch.SelectAll();
            }));

            // The guard is cleared before filtering. ItemsSource is still null here, so
            // ApplyFilter skips SelectFirst, and it is called once after binding.
            _filling = false;
            ApplyFilter();
            grid.ItemsSource = _view;
            SelectFirst();
        }

        /// <summary>
        /// Flattened, display-ready copy of a lens. Its public properties serve the grid bindings
        /// and the "Article" sort, and Lens keeps the source object for details and insertion.
        /// </summary>
        public sealed class Row
        {
            internal CatalogLens Lens;

            public string Article { get; set; }

            public string Manufacturer { get; set; }

            public string Shape { get; set; }

            public double Diameter { get; set; }

            public double Focal { get; set; }

            public double Thickness { get; set; }

            public string Glass { get; set; }

            public string Coating { get; set; }

            public string Description { get; set; }
        }

        private string T(string german, string english)
        {
            return _german ? german : english;
        }

        /// <summary>
        /// Null or German input passes through. "verkittet (n)" becomes the translated cemented
        /// format with the same n, and the six known names are mapped. Any other shape is returned
        /// as it is.
        /// </summary>
        private string ShapeText(string shape)
        {
            if (_german || shape == null)
            {
                return shape;
            }
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(shape, "^verkittet \\((\\d+)\\)$");
            if (m.Success)
            {
                return string.Format(Lang.Tr("cemented ({0})"), m.Groups[1].Value);
            }
            switch (shape)
            {
                case "bikonvex":
                    return Lang.Tr("biconvex");
                case "bikonkav":
                    return Lang.Tr("biconcave");
                case "plankonvex":
                    return Lang.Tr("plano-convex");
                case "plankonkav":
                    return Lang.Tr("plano-concave");
                case "Meniskus":
                    return Lang.Tr("meniscus");
                case "Kugel":
                    return Lang.Tr("ball");
                default:
                    return shape;
            }
        }

        private string NotesText(string notes)
        {
            if (_german)
            {
                return notes;
            }
            // Splits on the exact separator "; ", translates each part and rejoins, so "A; B"
            // becomes "NoteText(A); NoteText(B)".
            return string.Join("; ", notes.Split(new string[] { "; " }, StringSplitOptions.None).Select(NoteText));
        }

        /// <summary>
        /// The fixed texts are checked first, then the patterns in order. The "Glas X als Y"
        /// pattern must come before the generic "X als Y", which would also match it and drop the
        /// word glass.
        /// </summary>
        private static string NoteText(string note)
        {
            if (note == "keine Angabe zur Beschichtung: unbeschichtet")
            {
                return Lang.Tr("no coating information: uncoated");
            }
            if (note == "laut Beschreibung beschichtet, Sorte unklar oder ohne Kurve: unbeschichtet")
            {
                return Lang.Tr("coated according to the description, type unclear or without curve: uncoated");
            }
            if (note == "Beschichtung der Austrittsfläche steht in der Tabelle an der Kittfläche (Annahme)")
            {
                return Lang.Tr("the table lists the coating of the exit face at the cemented face (assumption)");
            }
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(note, "^Glas (.+) als (.+) \\(Annahme\\)$");
            if (m.Success)
            {
                return string.Format(Lang.Tr("glass {0} treated as {1} (assumption)"), m.Groups[1].Value, m.Groups[2].Value);
            }
            m = System.Text.RegularExpressions.Regex.Match(note, "^(.+) als (.+) \\(Annahme\\)$");
            if (m.Success)
            {
                return string.Format(Lang.Tr("{0} treated as {1} (assumption)"), m.Groups[1].Value, m.Groups[2].Value);
            }
            m = System.Text.RegularExpressions.Regex.Match(note, "^keine Kurve für (.+): unbeschichtet$");
            if (m.Success)
            {
                return string.Format(Lang.Tr("no curve for {0}: uncoated"), m.Groups[1].Value);
            }
            m = System.Text.RegularExpressions.Regex.Match(note, "^Beschichtung (.+) aus der Beschreibung \\(Annahme\\)$");
            if (m.Success)
            {
                return string.Format(Lang.Tr("coating {0} taken from the description (assumption)"), m.Groups[1].Value);
            }
            return note;
        }

        private static Style NumberStyle()
        {
            Style s = new Style(typeof(TextBlock));
            s.Setters.Add(new Setter(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Right));
            return s;
        }

        /// <summary>
        /// Index 0 is always the "all" entry, which ApplyFilter reads as no filter. Duplicates are
        /// removed by exact string equality, while sorting ignores case in the current culture.
        /// </summary>
        private void Fill(ComboBox combo, IEnumerable<string> values)
        {
            combo.Items.Add(T("alle", Lang.Tr("all")));
            foreach (string v in values.Distinct().OrderBy(v => v, StringComparer.CurrentCultureIgnoreCase))
            {
                combo.Items.Add(v);
            }
            combo.SelectedIndex = 0;
        }

        /// <summary>
        /// Both empty gives "none", equal coatings give one name, and otherwise an empty side shows
        /// as "-": Coating1 "AR" with Coating2 "" gives "AR / -".
        /// </summary>
        private string CoatingText(CatalogLens lens)
        {
            if (lens.Coating1 == "" && lens.Coating2 == "")
            {
                return T("ohne", Lang.Tr("none"));
            }
            if (lens.Coating1 == lens.Coating2)
            {
                return lens.Coating1;
            }
            return (lens.Coating1 == "" ? "-" : lens.Coating1) + " / " + (lens.Coating2 == "" ? "-" : lens.Coating2);
        }

        /// <summary>
        /// Accepts a comma or a point as the decimal mark, parsed invariantly, so "12,5" gives
        /// 12.5. Empty or unparsable text gives null, meaning no bound.
        /// </summary>
        private static double? Limit(TextBox box)
        {
            double v;
            return double.TryParse(box.Text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : (double?)null;
        }

        private void ApplyFilter()
        {
            if (_filling)
            {
                return;
            }
            // Every space-separated word must appear, ignoring case, in the article or
            // description; an empty search matches all rows.
            string[] words = txtSearch.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // The current choices are read once into locals, so the predicate works on this
            // snapshot until the next pass.
            string manufacturer = cmbManufacturer.SelectedIndex > 0 ? (string)cmbManufacturer.SelectedItem : null;
            string shape = cmbShape.SelectedIndex > 0 ? (string)cmbShape.SelectedItem : null;
            string glass = cmbGlass.SelectedIndex > 0 ? (string)cmbGlass.SelectedItem : null;
            string coating = cmbCoating.SelectedIndex > 0 ? (string)cmbCoating.SelectedItem : null;
            double? focalFrom = Limit(txtFocalFrom);
            double? focalTo = Limit(txtFocalTo);
            double? diameterFrom = Limit(txtDiameterFrom);
            double? diameterTo = Limit(txtDiameterTo);
            // Assigning Filter refreshes the view. With a null bound, a comparison such as r.Focal
            // < null is false, so its negation lets the row pass. Diameter bounds allow 1e-6 of
            // slack: a stored 25.0000004 still passes "to 25". Focal bounds compare exactly.
            _view.Filter = delegate(object item)
            {
                Row r = (Row)item;
                return (manufacturer == null || r.Manufacturer == manufacturer) && (shape == null || r.Shape == shape) && (glass == null || r.Lens.Glasses.Contains(glass)) && (coating == null || r.Coating == coating) && !(r.Focal < focalFrom) && !(r.Focal > focalTo) && !(r.Diameter < diameterFrom - 1E-06) && !(r.Diameter > diameterTo + 1E-06) && words.All(w => (r.Article + " " + r.Description).IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0);
            };
            lblCount.Text = CountText();
            // During construction the grid is not yet bound, so selection is left to the
            // constructor.
            if (grid.ItemsSource != null)
            {
                SelectFirst();
            }
        }

        /// <summary>
        /// Picks the first row only when nothing is selected, so a selection that survives the
        /// filter is kept. ShowDetails runs every time, even when the selection did not change.
        /// </summary>
        private void SelectFirst()
        {
            if (grid.SelectedItem == null && _view.Count > 0)
            {
                grid.SelectedIndex = 0;
            }
            if (grid.SelectedItem != null)
            {
                grid.ScrollIntoView(grid.SelectedItem);
            }
            ShowDetails();
        }

        private CatalogLens Selected
        {
            get
            {
                Row r = grid.SelectedItem as Row;
                return r == null ? null : r.Lens;
            }
        }

        /// <summary>
        /// The note lasts only until the next filter pass rewrites the label through CountText.
        /// </summary>
        internal void ShowInserted(string name)
        {
            lblCount.Text = CountText() + "  ·  " + T("Eingesetzt: ", Lang.Tr("Inserted: ")) + name;
        }

        private string CountText()
        {
            // For example "12 of 340 lenses", the visible rows over all rows.
            return _all.Count == 0 ? (T("Kein Katalog gefunden in ", Lang.Tr("No catalogue found in ")) + _folder) : string.Format(T("{0} von {1} Linsen", Lang.Tr("{0} of {1} lenses")), _view.Count, _all.Count);
        }

        private void ShowDetails()
        {
            CatalogLens l = Selected;
            // Insert stays disabled while no row is selected, matching the null check in Insert.
            cmdInsert.IsEnabled = l != null;
            if (l == null)
            {
                lblDetails.Text = "";
                return;
            }
            // A radius of 0 is shown as flat; otherwise up to three decimals, e.g. 51.5 gives
            // "51.5 mm".
            Func<double, string> fmt = r => r == 0.0 ? T("eben", Lang.Tr("flat")) : (r.ToString("0.###") + " mm");
            // One line per element of the lens; the element number is prefixed only when there is
            // more than one.
            IEnumerable<string> parts = Enumerable.Range(0, l.ElementCount).Select(i =>
            {
                CatalogLens e = l.Element(i);
                // Apertures are left out when both are 0 or less, and the catalogue glass name is
                // added in parentheses only when it differs from the glass used.
                return (l.ElementCount > 1 ? (T("Glaskörper ", Lang.Tr("Element ")) + (i + 1) + ": ") : "") + T("Radius 1 ", Lang.Tr("Radius 1 ")) + fmt(e.Radius1) + ", " + T("Radius 2 ", Lang.Tr("radius 2 ")) + fmt(e.Radius2) + ", " + T("Dicke ", Lang.Tr("thickness ")) + e.Thickness.ToString("0.###") + " mm" + (e.Aperture1 <= 0.0 && e.Aperture2 <= 0.0 ? "" : (", " + T("freie Öffnung ", Lang.Tr("clear aperture ")) + e.Aperture1.ToString("0.###") + " / " + e.Aperture2.ToString("0.###") + " mm")) + ", " + T("Glas ", Lang.Tr("glass ")) + e.Glass + (e.Glass == e.CatalogGlass ? "" : (" (" + e.CatalogGlass + ")"));
            });
            // Shows the header line, the element lines, then the coating with its catalogue name
            // if one is present, and finally the notes when there are any.
            lblDetails.Text = l.Manufacturer + " " + l.PartNumber + ": " + l.Description + Environment.NewLine + string.Join(Environment.NewLine, parts) + Environment.NewLine + T("Beschichtung ", Lang.Tr("Coating ")) + CoatingText(l) + (l.CatalogCoating == "" ? "" : " (" + l.CatalogCoating + ")") + (l.Notes == "" ? "" : (Environment.NewLine + NotesText(l.Notes)));
        }

        private void Insert()
        {
            CatalogLens l = Selected;
            if (l != null)
            {
                InsertRequested?.Invoke(l);
            }
        }

        private void OnKey(object sender, KeyEventArgs e)
        {
            // Keys are left alone while any filter drop-down is open, so Escape and Return act on
            // the open list.
            if (new ComboBox[] { cmbManufacturer, cmbShape, cmbGlass, cmbCoating }.Any(c => c.IsDropDownOpen))
            {
                return;
            }
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                CloseRequested?.Invoke();
            }
            else if (e.Key == Key.Return && !cmdCancel.IsKeyboardFocused)
            {
                e.Handled = true;
                Insert();
            }
        }
    }
}
