/*
 * Shows one component's position in a WPF control and lets the user either dock it to a reference
 * at a gap, optionally turned, or set a free translation and rotation. It moves nothing itself.
 * The host fills it through Show and supplies PickReference. The user's choices go out as
 * DockRequested, ReleaseRequested, PlaceRequested and CloseRequested, and errors come back through
 * Message. Labels are chosen once in the constructor, German or the Lang.Tr English text, from the
 * flag passed in. A box that does not parse stops the action and takes the focus.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ralneDex.Optics
{
    internal sealed partial class PositionView : UserControl
    {
        private readonly bool _german;

        internal event Action<string, double, bool> DockRequested;

        internal event Action ReleaseRequested;

        /// <summary>
        /// The first array carries the translation X, Y, Z and the second the three rotation angles
        /// in degrees, in the order of the boxes.
        /// </summary>
        internal event Action<double[], double[]> PlaceRequested;

        internal event Action CloseRequested;

        /// <summary>
        /// Set by the host to let the user pick in the model; a null result leaves the current
        /// reference selection unchanged.
        /// </summary>
        internal Func<string> PickReference;

        internal PositionView(bool german)
        {
            _german = german;
            InitializeComponent();

            tabDock.Header = T("Ankoppeln", Lang.Tr("Dock"));
            tabFree.Header = T("Frei", Lang.Tr("Free"));

            lblReference.Text = T("Bezug", Lang.Tr("Reference"));
            cmdPick.Content = T("Im Modell wählen …", Lang.Tr("Pick in model …"));
            cmdPick.ToolTip = T("Eine Fläche des Bezugsbauteils anklicken", Lang.Tr("Click a face of the reference component"));
            lblGap.Text = T("Abstand [mm]", Lang.Tr("Distance [mm]"));
            lblGapNote.Text = T("Von Scheitel zu Scheitel; bei einer Achse vom Anfang der Achse bis zum Eintrittsscheitel.",
                Lang.Tr("Vertex to vertex; for an axis from its origin to the entrance vertex."));
            chkReversed.Content = T("umdrehen (Eintritt auf +X)", Lang.Tr("turn around (light enters on +X)"));
            cmdRelease.Content = T("Lösen", Lang.Tr("Release"));

            lblShift.Text = T("Verschiebung [mm]", Lang.Tr("Translation [mm]"));
            lblTurn.Text = T("Drehung [°]", Lang.Tr("Rotation [°]"));

            cmdPlace.Content = T("Übernehmen", Lang.Tr("Apply"));
            cmdClose.Content = T("Schließen", Lang.Tr("Close"));

            cmdPick.Click += delegate
            {
                var picked = PickReference?.Invoke();
                if (picked != null) cmbReference.SelectedValue = picked;
            };
            cmdDock.Click += delegate { Dock(); };
            cmdRelease.Click += delegate { ReleaseRequested?.Invoke(); };
            cmdPlace.Click += delegate { Place(); };
            cmdClose.Click += delegate { CloseRequested?.Invoke(); };

            // Items must expose Key and Value: the list shows Value, while SelectedValue, and so
            // the reference sent by Dock, is the Key.
            cmbReference.DisplayMemberPath = "Value";
            cmbReference.SelectedValuePath = "Key";

            PreviewKeyDown += OnKey;
            // SelectionChanged also bubbles up from nested selectors such as the reference combo
            // box; the source check keeps those from re-running ShowButtons.
            tabs.SelectionChanged += delegate (object s, SelectionChangedEventArgs e) { if (ReferenceEquals(e.Source, tabs)) ShowButtons(); };
            ShowButtons();
        }

        /// <summary>"Übernehmen" acts on the page that is shown.</summary>
        private void ShowButtons()
        {
            bool dock = tabs.SelectedItem == tabDock;
            cmdPlace.Visibility = dock ? Visibility.Collapsed : Visibility.Visible;
            cmdDock.Visibility = cmdRelease.Visibility = dock ? Visibility.Visible : Visibility.Collapsed;
        }

        private string T(string german, string english)
        {
            return _german ? german : english;
        }

        /// <summary>Fill the dialog with the component's present position.</summary>
        internal void Show(PositionModel model, bool chooseTab)
        {
            lblName.Text = model.Name;
            lblState.Text = T("Lage: ", Lang.Tr("Position: ")) + model.State;

            // Without a reference in the model, the key chosen before is carried over; if it is
            // not in the new list, the first entry is taken instead.
            string reference = model.Reference != "" ? model.Reference : cmbReference.SelectedValue as string;
            cmbReference.ItemsSource = model.References;
            cmbReference.SelectedValue = reference;
            if (cmbReference.SelectedIndex < 0 && model.References.Count > 0) cmbReference.SelectedIndex = 0;

            txtGap.Text = Number(model.Gap);
            chkReversed.IsChecked = model.Reversed;
            // For a component already docked, the dock button re-applies with the edited gap and
            // direction.
            cmdDock.Content = model.Docked ? T("Übernehmen", Lang.Tr("Apply")) : T("Ankoppeln", Lang.Tr("Dock"));
            cmdRelease.IsEnabled = model.Docked;

            TextBox[] boxes = { txtX, txtY, txtZ, txtRx, txtRy, txtRz };
            // The first three boxes take Position[0..2] and the last three Angles[0..2], so both
            // arrays need at least three values.
            for (int i = 0; i < 6; i++)
                boxes[i].Text = Number(i < 3 ? model.Position[i] : model.Angles[i - 3]);
            lblFreeNote.Text = model.Docked
                ? T("„Übernehmen“ löst die Ankopplung.", Lang.Tr("\"Apply\" releases the docking."))
                : "";
            lblFreeNote.Visibility = model.Docked ? Visibility.Visible : Visibility.Collapsed;

            // With chooseTab false the user's current page stays shown.
            if (chooseTab) tabs.SelectedItem = model.Docked ? tabDock : tabFree;
            ShowButtons();
        }

        internal void Message(string text)
        {
            lblMessage.Text = text;
            lblMessage.Visibility = string.IsNullOrEmpty(text) ? Visibility.Collapsed : Visibility.Visible;
        }

        private static string Number(double value)
        {
            // Values within 1e-9 of zero show as 0. Formatting keeps at most four decimals and
            // uses the current culture, e.g. 12.34567 becomes "12.3457", or "12,3457" under a
            // comma culture, which Read accepts back.
            if (Math.Abs(value) < 1e-9) value = 0;
            return value.ToString("0.####");
        }

        private bool Read(TextBox box, out double value)
        {
            // Commas become dots, so "12,5" and "12.5" both read as 12.5; thousands separators are
            // not accepted.
            if (double.TryParse(box.Text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return true;
            Message(T("Bitte eine Zahl eingeben.", Lang.Tr("Please enter a number.")));
            box.Focus();
            box.SelectAll();
            return false;
        }

        private void Dock()
        {
            var reference = cmbReference.SelectedValue as string;
            if (reference == null)
            {
                Message(T("Bitte einen Bezug wählen.", Lang.Tr("Please choose a reference.")));
                return;
            }
            double gap;
            // Only a checked box counts as reversed; an indeterminate (null) state counts as not
            // reversed.
            if (Read(txtGap, out gap)) DockRequested?.Invoke(reference, gap, chkReversed.IsChecked == true);
        }

        private void Place()
        {
            var values = new double[6];
            TextBox[] boxes = { txtX, txtY, txtZ, txtRx, txtRy, txtRz };
            // Reading stops at the first bad box, which keeps the focus, and no event is raised.
            for (int i = 0; i < 6; i++)
                if (!Read(boxes[i], out values[i])) return;
            PlaceRequested?.Invoke(values.Take(3).ToArray(), values.Skip(3).ToArray());
        }

        private void OnKey(object sender, KeyEventArgs e)
        {
            // While the reference dropdown is open, Enter and Escape are left to it.
            if (cmbReference.IsDropDownOpen) return;
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                CloseRequested?.Invoke();
            }
            else if (e.Key == Key.Enter && !(Keyboard.FocusedElement is Button))
            {
                // Enter runs the shown page's action; on a focused button it is left alone, so
                // only that button's own click runs.
                e.Handled = true;
                if (tabs.SelectedItem == tabDock) Dock(); else Place();
            }
        }
    }
}
