/*
 * Shows the components on one optical axis as an editable table: order, gap and turned flag per
 * row, with buttons to move, remove and add components. The host fills it through Show with a
 * SystemModel. Edits then stay in the row objects and in the model's Others list until Apply
 * raises ApplyRequested with the axis id and the rows in table order. Picking another axis only
 * raises AxisChosen and leaves the table unchanged. Every edit first writes the text boxes back
 * into the rows through Read, then Build recreates the whole grid from the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ralneDex.Optics
{
    internal sealed partial class SystemView : UserControl
    {
        private readonly bool _german;

        /// <summary>
        /// Holds the model last given to Show; its Others list is changed in place as rows are
        /// removed and added.
        /// </summary>
        private SystemModel _model = new SystemModel();

        /// <summary>
        /// One entry per shown row, in table order, so entry i belongs to row i of the list last
        /// passed to Build.
        /// </summary>
        private readonly List<Line> _lines = new List<Line>();

        /// <summary>
        /// True while Show refills the axis list, so the selection changes it causes do not raise
        /// AxisChosen.
        /// </summary>
        private bool _filling;

        internal event Action<string> AxisChosen;

        internal event Action<string, List<SystemRow>> ApplyRequested;

        internal event Action CloseRequested;

        internal SystemView(bool german)
        {
            _german = german;
            InitializeComponent();

            lblAxis.Text = T("Achse", Lang.Tr("Axis"));
            cmdAdd.Content = T("Hinzufügen", Lang.Tr("Add"));
            cmdApply.Content = T("Übernehmen", Lang.Tr("Apply"));
            cmdClose.Content = T("Schließen", Lang.Tr("Close"));
            cmbOthers.ToolTip = T("Bauteile der Baugruppe, die noch nicht in der Tabelle stehen",
                Lang.Tr("components of the assembly that are not listed yet"));

            // The selected index maps straight into _model.Axes because Show fills the combo box
            // in that same order.
            cmbAxis.SelectionChanged += delegate { if (!_filling && cmbAxis.SelectedIndex >= 0) AxisChosen?.Invoke(_model.Axes[cmbAxis.SelectedIndex].Key); };
            cmdAdd.Click += delegate { Add(); };
            cmdApply.Click += delegate { Apply(); };
            cmdClose.Click += delegate { CloseRequested?.Invoke(); };
            PreviewKeyDown += OnKey;
        }

        private string T(string german, string english)
        {
            return _german ? german : english;
        }

        internal void Message(string text)
        {
            lblMessage.Text = text;
        }

        internal void Show(SystemModel model)
        {
            _model = model;
            _filling = true;
            cmbAxis.Items.Clear();
            foreach (var axis in model.Axes) cmbAxis.Items.Add(axis.Value);
            // FindIndex gives -1 when AxisId is not among the axes, which leaves no axis selected.
            cmbAxis.SelectedIndex = model.Axes.FindIndex(a => a.Key == model.AxisId);
            _filling = false;
            Build(model.Rows);
        }

        private void Build(List<SystemRow> rows)
        {
            table.Children.Clear();
            table.RowDefinitions.Clear();
            _lines.Clear();

            // Grid row 0 is the header; data rows start at row 1, or the empty-table note takes
            // row 1 when there are none.
            Header(rows.Count);
            for (int i = 0; i < rows.Count; i++) AddLine(rows, i);

            cmbOthers.Items.Clear();
            foreach (var other in _model.Others) cmbOthers.Items.Add(other.Name);
            if (cmbOthers.Items.Count > 0) cmbOthers.SelectedIndex = 0;
            cmdAdd.IsEnabled = cmbOthers.Items.Count > 0;
            // Apply stays enabled for an emptied table if the model had rows, so removing every
            // component can still be applied; Read hands out new lists, so _model.Rows keeps the
            // count Show was given.
            cmdApply.IsEnabled = rows.Count > 0 || _model.Rows.Count > 0;
        }

        private void Place(UIElement element, int row, int column)
        {
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            table.Children.Add(element);
        }

        private void Header(int count)
        {
            table.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
            // Five columns: number, name, gap, turned flag and row buttons; the last two have no
            // heading.
            string[] headers = { "#", T("Bauteil", Lang.Tr("Component")), T("Abstand [mm]", Lang.Tr("Distance [mm]")), "", "" };
            for (int i = 0; i < headers.Length; i++)
                Place(new TextBlock { Text = headers[i], FontWeight = FontWeights.SemiBold, VerticalAlignment = VerticalAlignment.Center }, 0, i);

            if (count > 0) return;
            table.RowDefinitions.Add(new RowDefinition { Height = new GridLength(44) });
            var empty = new TextBlock
            {
                Text = T("Noch nichts auf dieser Achse. Bauteile unten wählen und hinzufügen.",
                    Lang.Tr("Nothing on this axis yet. Choose components below and add them.")),
                VerticalAlignment = VerticalAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
            };
            Grid.SetColumnSpan(empty, 5);
            Place(empty, 1, 0);
        }

        private void AddLine(List<SystemRow> rows, int index)
        {
            var row = rows[index];
            // The header occupies grid row 0, so row index i lands in grid row i + 1.
            int r = table.RowDefinitions.Count;
            table.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });

            Place(new TextBlock { Text = (index + 1).ToString(), VerticalAlignment = VerticalAlignment.Center }, r, 0);
            Place(new TextBlock
            {
                Text = row.Name,
                VerticalAlignment = VerticalAlignment.Center,
                TextTrimming = TextTrimming.CharacterEllipsis,
                Margin = new Thickness(0, 0, 8, 0),
                ToolTip = (row.Type == "" ? "" : row.Type + "\n") + (row.Docked ? T("angekoppelt", Lang.Tr("docked")) : T("noch nicht so angekoppelt", Lang.Tr("not docked like this yet"))),
            }, r, 1);

            var gap = new TextBox
            {
                Text = row.Gap.ToString("0.####"),
                Margin = new Thickness(0, 0, 10, 0),
            };
            // The first gap is measured from the axis start and each later one from the exit
            // vertex of the row above.
            gap.ToolTip = index == 0
                ? T("vom Anfang der Achse bis zum Eintrittsscheitel", Lang.Tr("from the start of the axis to the entrance vertex"))
                : T("vom Austrittsscheitel darüber bis zum Eintrittsscheitel", Lang.Tr("from the exit vertex above to the entrance vertex"));
            Place(gap, r, 2);

            var reversed = new CheckBox { Content = T("umgedreht", Lang.Tr("turned")), IsChecked = row.Reversed, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 10, 0) };
            Place(reversed, r, 3);

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
            Button AddButton(string text, string tip, bool enabled, Action action)
            {
                var b = new Button { Content = text, ToolTip = tip, IsEnabled = enabled, MinWidth = 24, Width = 24, Height = 22, MinHeight = 22, Padding = new Thickness(0), Margin = new Thickness(2, 0, 0, 0) };
                b.Click += delegate { action(); };
                buttons.Children.Add(b);
                return b;
            }
            // The lambdas capture index; since every edit rebuilds all lines, the captured index
            // always matches the row. The top row cannot move up and the last cannot move down.
            AddButton("▲", T("nach vorn", Lang.Tr("earlier")), index > 0, () => Move(index, -1));
            AddButton("▼", T("nach hinten", Lang.Tr("later")), index < rows.Count - 1, () => Move(index, +1));
            AddButton("✕", T("aus der Tabelle nehmen (bleibt am Ort, wird gelöst)", Lang.Tr("remove from the table (stays in place, released)")), true, () => Remove(index));
            Place(buttons, r, 4);

            // The line holds the same SystemRow object that is shown, so Read writes the edits
            // straight into it.
            _lines.Add(new Line { Row = row, Gap = gap, Reversed = reversed });
        }

        /// <summary>
        /// Fails at the first gap that does not parse and leaves the focus there; rows before it
        /// already have their Gap and Reversed overwritten.
        /// </summary>
        private bool Read(out List<SystemRow> rows)
        {
            rows = new List<SystemRow>();
            foreach (var line in _lines)
            {
                double gap;
                if (!double.TryParse(line.Gap.Text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out gap))
                {
                    Message(T("Bitte eine Zahl eingeben.", Lang.Tr("Please enter a number.")));
                    line.Gap.Focus();
                    line.Gap.SelectAll();
                    return false;
                }
                line.Row.Gap = gap;
                line.Row.Reversed = line.Reversed.IsChecked == true;
                rows.Add(line.Row);
            }
            return true;
        }

        private void Move(int index, int step)
        {
            List<SystemRow> rows;
            if (!Read(out rows)) return;
            (rows[index], rows[index + step]) = (rows[index + step], rows[index]);
            Message("");
            Build(rows);
        }

        private void Remove(int index)
        {
            List<SystemRow> rows;
            if (!Read(out rows)) return;
            // The removed row goes to the end of Others, so it can be added back later.
            _model.Others.Add(rows[index]);
            rows.RemoveAt(index);
            Message("");
            Build(rows);
        }

        private void Add()
        {
            if (cmbOthers.SelectedIndex < 0) return;
            List<SystemRow> rows;
            if (!Read(out rows)) return;

            var added = _model.Others[cmbOthers.SelectedIndex];
            _model.Others.RemoveAt(cmbOthers.SelectedIndex);

            // Inserts before the first row whose Entry is larger. With entries 0, 50 and 120 and
            // an added Entry of 80, at is 2. If row 1 exits at 60 and the added part at 95, its
            // gap becomes 80 − 60 = 20 and the next row's gap becomes 120 − 95 = 25.
            int at = rows.TakeWhile(r => r.Entry <= added.Entry).Count();
            added.Gap = Math.Round(added.Entry - (at > 0 ? rows[at - 1].Exit : 0), 4);
            // Marked not docked, so its tooltip reads "not docked like this yet" until the host
            // applies it.
            added.Docked = false;
            if (at < rows.Count) rows[at].Gap = Math.Round(rows[at].Entry - added.Exit, 4);
            rows.Insert(at, added);

            Message("");
            Build(rows);
        }

        private void Apply()
        {
            // Enter also calls Apply, so the disabled state of the button is checked here as well.
            if (!cmdApply.IsEnabled) return;
            List<SystemRow> rows;
            if (!Read(out rows)) return;
            ApplyRequested?.Invoke(_model.AxisId, rows);
        }

        private void OnKey(object sender, KeyEventArgs e)
        {
            // Escape with a dropdown open is left to the dropdown.
            if (e.Key == Key.Escape && !cmbAxis.IsDropDownOpen && !cmbOthers.IsDropDownOpen)
            {
                e.Handled = true;
                CloseRequested?.Invoke();
            }
            else if (e.Key == Key.Enter && !(Keyboard.FocusedElement is Button) && !(Keyboard.FocusedElement is ComboBoxItem))
            {
                // Enter applies unless a button or dropdown item has the focus; those handle Enter
                // themselves.
                e.Handled = true;
                Apply();
            }
        }

        /// <summary>
        /// Links one SystemRow to the gap box and turned check box created for it.
        /// </summary>
        private sealed class Line
        {
            internal SystemRow Row;
            internal TextBox Gap;
            internal CheckBox Reversed;
        }
    }
}
