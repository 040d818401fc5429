/*
 * Builds the ray-analysis panel: the user enters a ray count and an axis, and the panel raises
 * RunRequested so the host can trace. The host then calls Show with the result, which fills the
 * path grid. Picking a row in the grid narrows the chosen rays to that path, or to all rays for
 * the summary row, and rebuilds one footprint tile per surface the path hits. A plane view shows
 * where the chosen rays cross a plane at an entered distance along the axis; the text box, the
 * arrow buttons and the mouse wheel move that plane. Show must run before the path, plane and
 * shift handlers do anything, since they all return early while _result is null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ralneDex.Analysis
{
    // The dialog's content. The controls are normal WPF.
    internal sealed partial class AnalysisView : System.Windows.Controls.UserControl
    {
        private readonly bool _german;
        private RayAnalysis _result;
        private readonly PointPlot _plane = new PointPlot();

        /// <summary>
        /// Index 0 colours the source tile; surface tiles cycle through indices 1 to 8.
        /// </summary>
        static readonly Color[] Colors_ = {
            Color.FromRgb(0xBE, 0xBE, 0xBE), Color.FromRgb(0xBE, 0x50, 0xDC),
            Color.FromRgb(0xF0, 0x46, 0x96), Color.FromRgb(0x46, 0x82, 0xFF),
            Color.FromRgb(0x8C, 0xE6, 0x46), Color.FromRgb(0xF0, 0xE6, 0x3C),
            Color.FromRgb(0xFA, 0xA0, 0x28), Color.FromRgb(0x3C, 0xDC, 0xDC),
            Color.FromRgb(0xF0, 0x50, 0x46) };

        internal AnalysisView(IEnumerable<string> axes, bool german)
        {
            _german = german;
            InitializeComponent();

            // Every visible label picks German or the translated English through T.
            lblRays.Text = T("Strahlen", Lang.Tr("Rays"));
            txtRays.Text = "20000";
            lblAxis.Text = T("Achse", Lang.Tr("Axis"));
            foreach (string axis in axes) cmbAxis.Items.Add(axis);
            cmbAxis.SelectedIndex = 0;
            cmdRun.Content = T("Strahlen verfolgen", Lang.Tr("Trace rays"));
            cmdClose.Content = T("Schließen", Lang.Tr("Close"));
            cmdShow.Content = T("Im Modell zeigen", Lang.Tr("Show in model"));
            cmdHide.Content = T("Ausblenden", Lang.Tr("Hide"));
            colShare.Header = "%";
            colEnd.Header = T("Ende", Lang.Tr("End"));
            colPath.Header = T("Weg (Flächenfolge)", Lang.Tr("Path (surfaces)"));
            lblSurfaces.Text = T("Auftreffpunkte entlang des Wegs", Lang.Tr("Hit points along the path"));
            lblPlane.Text = T("Ebene bei", Lang.Tr("Plane at"));
            planeArea.ToolTip = T("Mausrad verschiebt die Ebene", Lang.Tr("the mouse wheel moves the plane"));

            planeHost.Content = _plane;
            // Both stay disabled until Show has a result to draw.
            cmdShow.IsEnabled = cmdHide.IsEnabled = false;

            cmdRun.Click += (s, e) => Run();
            cmdClose.Click += (s, e) => CloseRequested?.Invoke();
            cmdShow.Click += (s, e) => { if (_result != null) ShowRequested?.Invoke(_result, Selected); };
            cmdHide.Click += (s, e) => HideRequested?.Invoke();
            grid.SelectionChanged += (s, e) => ShowPath();
            txtPlane.TextChanged += (s, e) => ShowPlane();
            cmdBack.Click += (s, e) => Shift(-1);
            cmdForward.Click += (s, e) => Shift(+1);
            planeArea.MouseWheel += (s, e) => { Shift(e.Delta > 0 ? +1 : -1); e.Handled = true; };
            PreviewKeyDown += OnKey;
        }

        private string T(string german, string english) { return _german ? german : english; }

        internal void Message(string text)
        {
            lblMessage.Text = text;
            // An empty message also removes the tooltip instead of leaving an empty one.
            lblMessage.ToolTip = text == "" ? null : text;
        }

        // ------------------------------------------------------------ the paths

        internal sealed class PathRow
        {
            /// <summary>
            /// Selected reads this field, so the summary row (Path null) means all rays.
            /// </summary>
            internal RayPath Path;          // null for the summary line
            public string Share { get; set; }
            public string End { get; set; }
            public string Text { get; set; }
        }

        private RayPath Selected { get { return (grid.SelectedItem as PathRow)?.Path; } }
        /// <summary>
        /// Falls back to every ray when the summary row is selected; callers check _result for null
        /// first.
        /// </summary>
        private IEnumerable<RayRecord> Chosen { get { return Selected?.Rays ?? _result.Rays; } }
        private string End(RayEnd end)
        {
            switch (end)
            {
                case RayEnd.Detector: return T("Detektor", Lang.Tr("detector"));
                case RayEnd.Left: return T("hinaus", Lang.Tr("left"));
                case RayEnd.Absorbed: return T("absorbiert", Lang.Tr("absorbed"));
                case RayEnd.Limit: return T("Grenze", Lang.Tr("limit"));
                default: return T("sonst", Lang.Tr("other"));
            }
        }

        internal void Show(RayAnalysis result)
        {
            _result = result;

            // The summary row always comes first and stays at index 0, which Show selects later.
            var rows = new List<PathRow> { new PathRow { Share = "100", End = "",
                Text = T("alle Strahlen", Lang.Tr("all rays")) } };
            // Enough lines to be worth reading.
            foreach (RayPath path in result.Paths.Take(200))
                rows.Add(new PathRow { Share = (path.Share * 100).ToString(path.Share < 0.001 ? "0.###" : "0.##"), End = End(path.End),
                    Text = path.Surfaces.Count == 0 ? T("trifft nichts", Lang.Tr("hits nothing")) : string.Join(" › ", path.Surfaces), Path = path });
            // Faces of the same part in a row name the part only once.
            foreach (var row in rows) if (row.Path != null) row.Text = Shorten(row.Text);
            // Replacing the item source clears the old selection, so the selection set further
            // down rebuilds the tiles.
            grid.ItemsSource = rows;
            // Counts are of all traced rays and all paths, even when the grid lists only the first
            // 200.
            Message(T($"{result.Rays.Count} Strahlen, {result.Paths.Count} Wege", Lang.Trf($"{result.Rays.Count} rays, {result.Paths.Count} paths")));
            cmdShow.IsEnabled = cmdHide.IsEnabled = true;

            // The plane starts at the last hit of the first ray of the first path, or else
            // at the far end of the extent.
            double low, high;
            // Extent's high value is the fallback for the plane when no ray has a step.
            result.Extent(out low, out high);
            var typical = result.Paths.FirstOrDefault()?.Rays.FirstOrDefault();
            double centre = high;
            if (typical != null && typical.Steps.Count > 0)
            {
                RayStep last = typical.Steps[typical.Steps.Count - 1];
                // The plane distance is the last hit point's offset from the origin, projected
                // onto the axis direction.
                centre = (last.X - result.Origin[0]) * result.Axis[0] + (last.Y - result.Origin[1]) * result.Axis[1]
                    + (last.Z - result.Origin[2]) * result.Axis[2];
            }
            // Selecting the summary row raises SelectionChanged, which runs ShowPath, and ShowPath
            // draws the tiles for all rays.
            grid.SelectedIndex = 0;
            // Setting the text raises TextChanged, which redraws the plane. The explicit ShowPlane
            // call below also covers the case where the text has not changed and no event fires.
            txtPlane.Text = Math.Round(centre, 2).ToString("0.##");
            ShowPlane();
        }

        // Hit faces are named part · face, so a part in an assembly is named several
        // times while the paths run between its faces. Once is enough.
        private static string Shorten(string path)
        {
            // For example, "Lens · Front › Lens · Back › Mirror · Face" becomes "Lens · Front ›
            // Back › Mirror · Face".
            string[] faces = path.Split(new string[] { " › " }, StringSplitOptions.None);
            string previous = null;
            for (int i = 0; i < faces.Length; i++)
            {
                int split = faces[i].IndexOf(" · ", StringComparison.Ordinal);
                // A name without a part separator breaks the run, so the next face shows its part
                // name again.
                if (split < 0) { previous = null; continue; }
                string part = faces[i].Substring(0, split);
                // The + 3 skips the three characters " · ".
                if (part == previous) faces[i] = faces[i].Substring(split + 3);
                previous = part;
            }
            return string.Join(" › ", faces);
        }

        // ------------------------------------------------------------ the footprints

        private void ShowPath()
        {
            // Old tiles are removed first, so an empty or missing selection leaves the panel
            // blank.
            tiles.Children.Clear();
            if (_result == null || grid.SelectedItem == null) return;

            var chosen = Chosen;
            // On the summary row, the tiles follow the surfaces of the first path. Each surface
            // gets one tile, even if the path hits it more than once.
            List<string> assigned = Selected != null
                ? Selected.Surfaces.Distinct().ToList()
                : _result.Paths.FirstOrDefault()?.Surfaces.Distinct().ToList() ?? new List<string>();
            AddTile(T("Quelle", Lang.Tr("Source")), _result.AtSource(chosen), Colors_[0]);
            // At most 24 surface tiles are drawn; i = 8 wraps back to colour index 1.
            for (int i = 0; i < Math.Min(assigned.Count, 24); i++)
                AddTile(assigned[i], _result.OnSurface(assigned[i], chosen), Colors_[1 + i % (Colors_.Length - 1)]);
            // The plane view follows the new set of chosen rays.
            ShowPlane();
        }

        private void AddTile(string title, Footprint print, Color color)
        {
            var plot = new PointPlot { Width = 150, Height = 150 };
            plot.Show(print, color);
            var wrap = new StackPanel { Width = 150, Margin = new Thickness(0, 0, 8, 8) };
            wrap.Children.Add(new TextBlock { Text = title, ToolTip = title, TextTrimming = TextTrimming.CharacterEllipsis });
            wrap.Children.Add(plot);
            wrap.Children.Add(new TextBlock
            {
                Text = $"RMS {print.RmsRadius:0.###} mm · {print.Share * 100:0.#} %",
                Opacity = 0.8, FontSize = 11
            });
            tiles.Children.Add(wrap);
        }

        private bool Plane(out double distance)
        {
            // "20,789" is how this is usually typed; Invariant would reject it.
            return double.TryParse(txtPlane.Text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out distance);
        }

        private void ShowPlane()
        {
            double distance;
            // An unparseable distance leaves the last plane plot in place.
            if (_result == null || grid.SelectedItem == null || !Plane(out distance)) return;
            var chosen = Chosen;
            var print = _result.OnPlane(distance, chosen);
            _plane.Show(print, Color.FromRgb(0x00, 0xAA, 0xF0));
            // An empty point list means no chosen ray crosses the plane at this distance.
            lblPlaneInfo.Text = print.Points.Count == 0
                ? T("hier kommt kein Strahl vorbei", Lang.Tr("no ray passes here"))
                : T($"RMS {print.RmsRadius:0.####} mm · {print.Share * 100:0.##} % · Mitte {print.CentreU:0.###} / {print.CentreV:0.###} mm", Lang.Trf($"RMS {print.RmsRadius:0.####} mm · {print.Share * 100:0.##} % · centre {print.CentreU:0.###} / {print.CentreV:0.###} mm"));
        }

        // Moves the plane by a hundredth of the extent, at least 0.01.
        private void Shift(int direction)
        {
            double distance;
            if (_result == null || !Plane(out distance)) return;
            double low, high;
            _result.Extent(out low, out high);
            // For example, an extent of 0 to 37 gives a step of 0.37. An extent of 0.5 rounds its
            // hundredth, 0.005, to 0, so the 0.01 floor applies.
            double step = Math.Max(0.01, Math.Round((high - low) / 100.0, 2));
            // Writing the text raises TextChanged, so the plane is redrawn without a direct call.
            txtPlane.Text = Math.Round(distance + direction * step, 4).ToString("0.####");
        }

        // ------------------------------------------------------------ events out

        internal event Action<int, int> RunRequested;       // rays, index of the axis in the box
        internal event Action<RayAnalysis, RayPath> ShowRequested;
        internal event Action HideRequested;
        internal event Action CloseRequested;

        // Escape closes, as in a dialog, unless the dropdown is open; Enter in the ray count traces.
        private void OnKey(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown is a tunnelling event, so this runs before the focused control
            // handles the key. An open dropdown keeps Escape, so the key closes the list instead
            // of the panel.
            if (e.Key == Key.Escape && !cmbAxis.IsDropDownOpen)
            {
                e.Handled = true;
                CloseRequested?.Invoke();
            }
            else if (e.Key == Key.Return && txtRays.IsKeyboardFocused)
            {
                e.Handled = true;
                Run();
            }
        }

        private void Run()
        {
            int rays;
            // Zero, negative and non-numeric counts only set a message and raise nothing.
            if (!int.TryParse(txtRays.Text.Trim(), out rays) || rays <= 0)
            {
                Message(T("Bitte die Anzahl der Strahlen eingeben.", Lang.Tr("Please enter the number of rays.")));
                return;
            }
            RunRequested?.Invoke(rays, cmbAxis.SelectedIndex);
        }
    }
}
