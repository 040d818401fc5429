/*
 * Builds the content of the optical-axis dialog: it labels every control in German or English,
 * fills the name, origin and direction boxes from the caller's values, and reads them back as
 * numbers. The hosting form supplies data through Show and the PickGeometry callback. It receives
 * the user's decisions through SaveRequested, DeleteRequested and CloseRequested, and the view
 * itself never touches the model. Numbers are written with the current culture and parsed after
 * commas are turned into points, so German and English decimal separators both round-trip.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ralneDex.Optics
{
    /// <summary>The dialog's content: editing one optical axis.</summary>
    sealed partial class AxisView : UserControl
    {
        /// <summary>
        /// Set once in the constructor and used by T for every text, including messages shown
        /// later.
        /// </summary>
        private readonly bool _german;

        /// <summary>Picks origin and direction from the model; false if nothing usable was picked.</summary>
        internal delegate bool PickHandler(out double[] origin, out double[] direction);
        /// <summary>
        /// Raised only after Save has accepted a name, a length of zero or more and all six
        /// coordinates. The origin is in mm, and the direction is passed as typed, not scaled to
        /// unit length.
        /// </summary>
        internal event Action<string, double[], double[], AxisDisplay> SaveRequested;
        internal event Action DeleteRequested;
        internal event Action CloseRequested;
        /// <summary>
        /// Optional; when it is null, the pick button does nothing.
        /// </summary>
        internal PickHandler PickGeometry;

        internal AxisView(bool german)
        {
            _german = german;
            InitializeComponent();
            lblName.Text = T("Name", Lang.Tr("Name"));
            lblOrigin.Text = T("Anfang [mm]", Lang.Tr("Origin [mm]"));
            lblDirection.Text = T("Richtung", Lang.Tr("Direction"));
            cmdPick.Content = T("Aus dem Modell wählen …", Lang.Tr("Pick from the model …"));
            cmdReverse.Content = T("Richtung umkehren", Lang.Tr("Reverse direction"));
            cmdDelete.Content = T("Löschen", Lang.Tr("Delete"));
            cmdClose.Content = T("Schließen", Lang.Tr("Close"));
            chkVisible.Content = T("sichtbar", Lang.Tr("visible"));
            chkScale.Content = T("Skala in mm", Lang.Tr("scale in mm"));
            lblLength.Text = T("Länge [mm]", Lang.Tr("Length [mm]"));
            txtLength.ToolTip = T("0 = nach den Bauteilen auf der Achse",
                                  Lang.Tr("0 = from the components on the axis"));

            cmdPick.Click += (s, e) =>
            {
                // When the pick is cancelled or yields nothing usable, the boxes keep what the
                // user had typed.
                if (PickGeometry == null || !PickGeometry(out double[] origin, out double[] dir)) return;
                Fill(Origins, origin);
                Fill(Directions, dir);
            };
            cmdReverse.Click += (s, e) =>
            {
                // Negates each component, so 0, 0, 1 becomes 0, 0, -1. If a box does not parse,
                // Read reports it and the direction stays unchanged.
                if (Read(Directions, out double[] v))
                    Fill(Directions, v.Select(a => -a).ToArray());
            };
            cmdSave.Click += (s, e) => Save();
            cmdDelete.Click += (s, e) => DeleteRequested?.Invoke();
            cmdClose.Click += (s, e) => CloseRequested?.Invoke();
            // Uses the preview (tunnelling) event so Enter and Escape are seen before the focused
            // text box or button handles them.
            PreviewKeyDown += OnKey;
        }

        private string T(string german, string english) => _german ? german : english;
        /// <summary>
        /// Built anew on each access, always in x, y, z order, which Fill and Read index as 0 to 2.
        /// </summary>
        private TextBox[] Origins => new[] { txtOx, txtOy, txtOz };
        private TextBox[] Directions => new[] { txtDx, txtDy, txtDz };

        internal void Show(string name, double[] origin, double[] direction,
                           bool main, bool isNew, AxisDisplay display)
        {
            txtName.Text = name;
            Fill(Origins, origin);
            Fill(Directions, direction);
            // For the main axis the name and all coordinates are locked, while the display options
            // stay editable.
            foreach (TextBox box in Origins.Concat(Directions).Append(txtName))
                box.IsEnabled = !main;
            cmdPick.IsEnabled = cmdReverse.IsEnabled = !main;
            chkVisible.IsChecked = display.Visible;
            chkScale.IsChecked = display.Scale;
            txtLength.Text = display.Length.ToString("0.###");
            // Only an existing axis that is not the main axis can be deleted.
            cmdDelete.IsEnabled = !main && !isNew;
            cmdSave.Content = isNew ? T("Anlegen", Lang.Tr("Create")) : T("Übernehmen", Lang.Tr("Apply"));
            lblNote.Text = main
                ? T("Die Hauptachse ist die X-Achse der Baugruppe: Das Licht läuft vom Ursprung in " +
                    "Richtung +X. Änderbar ist ihre Anzeige.",
                    Lang.Tr("The main axis is the assembly's X axis: light travels from the origin towards +X. " +
                    "Its display can be changed."))
                : T("Die Richtung ist die Lichtrichtung. Aus dem Modell: ebene Fläche (Mitte und " +
                    "Normale, z. B. eine Leuchtfläche), Bohrung, Kreiskante oder Arbeitsachse.",
                    Lang.Tr("The direction is the direction of light. From the model: planar face (centre and " +
                    "normal, e.g. an emitting face), bore, circular edge or work axis."));
        }

        internal void Message(string text) => lblMessage.Text = text;

        /// <summary>
        /// Writes the first three values. Magnitudes below 1e-9 become 0, so rounding noise such as
        /// 1e-17 or -0 shows as 0. The format keeps up to six decimals: 0.70710678 shows as
        /// 0.707107, with the current culture's decimal separator.
        /// </summary>
        private static void Fill(TextBox[] boxes, double[] values)
        {
            for (int i = 0; i < 3; i++)
            {
                double v = Math.Abs(values[i]) < 1e-9 ? 0 : values[i];
                boxes[i].Text = v.ToString("0.######");
            }
        }

        /// <summary>Three numbers; anything else is reported instead of guessed at.</summary>
        private bool Read(TextBox[] boxes, out double[] values)
        {
            values = new double[3];
            for (int i = 0; i < 3; i++)
            {
                // Commas become points before the invariant parse, so both 1,5 and 1.5 read as
                // 1.5.
                if (double.TryParse(boxes[i].Text.Trim().Replace(',', '.'),
                        NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])) continue;
                // Stops at the first bad box, focusing it and selecting its text. The remaining
                // entries of values stay 0 and must be ignored by the caller.
                Message(T("Bitte eine Zahl eingeben.", Lang.Tr("Please enter a number.")));
                boxes[i].Focus();
                boxes[i].SelectAll();
                return false;
            }
            return true;
        }

        private void Save()
        {
            // Enter reaches Save without going through the button, so the button's enabled state
            // is honoured here too.
            if (!cmdSave.IsEnabled) return;
            string name = txtName.Text.Trim();
            if (name == "")
            {
                Message(T("Bitte einen Namen eingeben.", Lang.Tr("Please enter a name.")));
                return;
            }
            double length;
            // Negative lengths are refused. Zero is allowed and means the length follows from the
            // components on the axis, as the tooltip says.
            if (!double.TryParse(txtLength.Text.Trim().Replace(',', '.'),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out length) || length < 0)
            {
                Message(T("Länge in mm eingeben, 0 = automatisch.",
                          Lang.Tr("Enter the length in mm, 0 = automatic.")));
                txtLength.Focus();
                txtLength.SelectAll();
                return;
            }
            var display = new AxisDisplay
            {
                Visible = chkVisible.IsChecked == true,
                Scale = chkScale.IsChecked == true,
                Length = length
            };
            // The origin is read before the direction, and && stops at the first failure. Only one
            // message is shown, and nothing is raised until all six numbers parse.
            if (Read(Origins, out double[] origin) && Read(Directions, out double[] dir))
                SaveRequested?.Invoke(name, origin, dir, display);
        }

        private void OnKey(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                CloseRequested?.Invoke();
            }
            else if (e.Key == Key.Enter && !(Keyboard.FocusedElement is Button))
            {
                e.Handled = true;
                Save();
            }
        }
    }
}
