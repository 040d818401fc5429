using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ralneDex.Wpf;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;

namespace ralneDex.Browser.Views
{
	/// <summary>
	/// The optical browser page. Shows the optical document as a tree, offers the header commands
	/// and the row menus, and reports user selections through events.
	/// </summary>
	public partial class OpticalBrowserView : UserControl
	{
		/// <summary>
		/// Set while the view itself changes selection or expansion. It suppresses NodeChosen and
		/// per-row ShowExpand calls until the batch is done.
		/// </summary>
		private bool _applying;

		/// <summary>
		/// The row the view selected itself. Its next SelectedItemChanged is not reported as a user
		/// choice, even if it arrives after _applying is cleared.
		/// </summary>
		private OpticalNodeViewModel _markedByProgram;

		private bool _commandsEnabled;

		internal Func<OpticalNode, IList<OpticalMenuEntry>> MenuFor;

		internal Func<OpticalNode, string> SwitchHint;

		private ResourceDictionary _scrollBars;

		private readonly List<OpticalNodeViewModel> _all = new List<OpticalNodeViewModel>();

		/// <summary>
		/// Expansion state by node key. It outlives rebuilds of the tree, so a replaced tree
		/// reopens the rows the user had open.
		/// </summary>
		private readonly Dictionary<string, bool> _expanded = new Dictionary<string, bool>();

		/// <summary>
		/// Until ApplyTheme supplies a renderer, icon rows get no icon.
		/// </summary>
		private Func<OpticalNode, ImageSource> _icons = delegate(OpticalNode node) { return null; };

		public OpticalBrowserView()
		{
			InitializeComponent();
		}

		// The page reports no automation children.
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new QuietPeer(this);
		}

		/// <summary>Reports a node chosen in the browser.</summary>
		internal event Action<OpticalNode> NodeChosen;

		/// <summary>Reports the clean button.</summary>
		internal event Action CleanRequested;

		/// <summary>Reports that a component should be switched on or off.</summary>
		internal event Action<OpticalNode, bool> SwitchRequested;

		/// <summary>The panel with the simulation parameters and the start button.</summary>
		internal SimulationPanel SimulationSettings
		{
			get
			{
				return Simulation;
			}
		}

		/// <summary>Caption of the automatic expand/collapse button: one caption per direction of the toggle.</summary>
		private string _collapseText = "";

		private string _expandText = "";

		/// <summary>Whether any collapsible row is open.</summary>
		private bool AnyExpanded
		{
			get
			{
				return Collapsible.Any(delegate(OpticalNodeViewModel row) { return row.IsExpanded; });
			}
		}

		/// <summary>Sets the title and the tool tips of the header.</summary>
		internal void SetCaptions(string title, string assign, string clean, string collapse, string expand)
		{
			Title.Text = title;
			AssignButton.ToolTip = assign;
			CleanButton.ToolTip = clean;
			_collapseText = collapse;
			_expandText = expand;
			ShowExpand();
		}

		/// <summary>Grey out the commands that would change the document while it is busy.</summary>
		internal void SetCommandsEnabled(bool enabled)
		{
			AssignButton.IsEnabled = enabled;
			CleanButton.IsEnabled = enabled;
			_commandsEnabled = enabled;
			ShowSwitch();
		}

		/// <summary>
		/// Switches the modern scroll bars between the light and the dark theme and re-reads every node
		/// icon for it. <paramref name="icons"/> renders a node's icon in the current theme, or
		/// <c>null</c> where the node has none of its own.
		/// </summary>
		internal void ApplyTheme(bool dark, Func<OpticalNode, ImageSource> icons)
		{
			// The previous scroll bar dictionary is removed so that repeated theme switches do not
			// stack dictionaries.
			if (_scrollBars != null)
			{
				Resources.MergedDictionaries.Remove(_scrollBars);
			}

			_scrollBars = new LsScrollBars(dark);
			Resources.MergedDictionaries.Add(_scrollBars);

			Brush("Opt.Window", dark ? "#3B4453" : "#FFFFFF");
			Brush("Opt.Toolbar", dark ? "#323A48" : "#F1F2F4");
			Brush("Opt.Line", dark ? "#4D576A" : "#D3D6DB");
			Brush("Opt.Text", dark ? "#F2F4F7" : "#1F2226");
			Brush("Opt.TextDim", dark ? "#B8C0CD" : "#5F646C");
			Brush("Opt.Hover", dark ? "#465165" : "#E9EEF5");
			Brush("Opt.Selected", dark ? "#4B71A8" : "#BBD6F4");
			Brush("Opt.SelectedText", dark ? "#FFFFFF" : "#10253F");
			Brush("Opt.Hit", dark ? "#8FCB8F" : "#2F7D3A");

			// The inputs, the pill buttons and the start button.
			Brush("Opt.Input", dark ? "#2C3441" : "#FFFFFF");
			Brush("Opt.InputBorder", dark ? "#5C677B" : "#B9BDC4");
			Brush("Opt.Button", dark ? "#465165" : "#E6E8EB");
			Brush("Opt.ButtonHover", dark ? "#536078" : "#D9DDE2");
			Brush("Opt.Accent", dark ? "#6CB4FF" : "#0B6FD6");
			Brush("Opt.Start", dark ? "#3E7352" : "#CBE8D2");
			Brush("Opt.StartHover", dark ? "#4A8862" : "#B7DFC1");
			Brush("Opt.StartPressed", dark ? "#35634A" : "#A3D2AF");
			Brush("Opt.StartBorder", dark ? "#66A87F" : "#6FAE80");
			Brush("Opt.StartText", dark ? "#FFFFFF" : "#143D1F");

			// Every existing row is re-rendered, because icons and gray copies depend on the
			// theme.
			_icons = icons;
			foreach (OpticalNodeViewModel row in _all)
			{
				SetPicture(row);
			}
		}

		private void Brush(string key, string color)
		{
			SolidColorBrush brush =
				new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
			// Frozen brushes cannot be changed and can be shared across the resource lookups.
			brush.Freeze();
			Resources[key] = brush;
		}

		/// <summary>
		/// Replaces the tree. When the new document has the same shape only the changed nodes are
		/// updated, so expanded rows stay expanded. An empty tree shows the message instead.
		/// </summary>
		internal void Show(IReadOnlyList<OpticalNode> roots, string message)
		{
			List<OpticalNode> flat = OpticalTree.All(roots).ToList();

			// The comparison is positional: _all is in creation order, parent before children. An
			// empty new tree never takes this path, so the message is always shown through the
			// rebuild below.
			if (flat.Count > 0 && _all.Select(delegate(OpticalNodeViewModel row) { return Signature(row.Node); })
				.SequenceEqual(flat.Select(Signature)))
			{
				for (int i = 0; i < flat.Count; i++)
				{
					// The old node is read before Update, which may replace it with flat[i].
					OpticalNode node = _all[i].Node;

					bool visual = node.IsDimmed != flat[i].IsDimmed
						|| node.ComponentType != flat[i].ComponentType
						|| node.Role != flat[i].Role;

					_all[i].Update(flat[i]);

					if (visual)
					{
						SetPicture(_all[i]); // rendering a node icon on every refresh is wasted work
					}
				}

				ShowSwitch();
				return;
			}

			// The selection is carried across the rebuild by key, because the row objects are all
			// new.
			string selected = _all.FirstOrDefault(delegate(OpticalNodeViewModel row) { return row.IsSelected; })?.Node.Key;

			// Rebuilding and restoring the selection must not be reported as a user choice.
			_applying = true;
			try
			{
				// _all is refilled by Create in the same order the shape comparison expects.
				_all.Clear();
				Tree.ItemsSource = roots.Select(delegate(OpticalNode node) { return Create(node, null); }).ToList();
				Message.Text = roots.Count == 0 ? message : "";
				Message.Visibility = roots.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

				OpticalNodeViewModel current = _all.FirstOrDefault(delegate(OpticalNodeViewModel row) { return row.Node.Key == selected; });
				if (current != null)
				{
					// The mark is set before IsSelected, because the selection event may be raised
					// later than this block.
					_markedByProgram = current;
					current.IsSelected = true;
				}
			}
			finally
			{
				_applying = false;
			}

			ShowSwitch();
			ShowExpand();
		}

		/// <summary>The shape of a node; the tree is updated in place only while these match.</summary>
		private static string Signature(OpticalNode node)
		{
			// For example, a key "L1" that is not an assembly and has 3 children gives
			// "L1|False|3". Any change in keys, kind or child counts forces a full rebuild.
			return node.Key + "|" + node.IsAssembly + "|" + node.Children.Count;
		}

		/// <summary>Selects and reveals a node.</summary>
		internal void Select(OpticalNode node)
		{
			_applying = true;
			try
			{
				OpticalNodeViewModel row = node == null
					? null
					: _all.FirstOrDefault(delegate(OpticalNodeViewModel r) { return r.Node.Key == node.Key; });

				foreach (OpticalNodeViewModel item in _all)
				{
					// With a null or unknown node, this leaves nothing selected.
					if (!ReferenceEquals(item, row))
					{
						item.IsSelected = false;
					}
				}

				if (row == null)
				{
					return;
				}

				// Ancestors are opened so the row is realised and visible before it is selected.
				for (OpticalNodeViewModel up = row.Parent; up != null; up = up.Parent)
				{
					up.IsExpanded = true;
				}

				_markedByProgram = row;
				row.IsSelected = true;
			}
			finally
			{
				_applying = false;
			}
		}

		/// <summary>Expands the row of a node.</summary>
		internal void Expand(OpticalNode node)
		{
			OpticalNodeViewModel row = _all.FirstOrDefault(delegate(OpticalNodeViewModel r) { return r.Node.Key == node.Key; });
			if (row != null)
			{
				row.IsExpanded = true;
			}
		}

		/// <summary>The node of the selected row.</summary>
		internal OpticalNode SelectedNode
		{
			get
			{
				return _all.FirstOrDefault(delegate(OpticalNodeViewModel row) { return row.IsSelected; })?.Node;
			}
		}

		/// <summary>
		/// Writes a hit count under every detector after the latest analysis and highlights the
		/// detectors that met rays. <paramref name="hits"/> answers with <c>null</c> for a detector
		/// that then carries no count. Other rows never show one.
		/// </summary>
		internal void ShowHits(Func<OpticalNode, long?> hits, string format, Func<OpticalNode, string> detail = null)
		{
			foreach (OpticalNodeViewModel row in _all)
			{
				if (row.Node.Type != OpticalNodeType.Entry || row.Node.Kind != OpticalKind.Detector)
				{
					continue;
				}

				long? count = hits(row.Node);
				// For example, the format "{0} hits" with count 42 gives "42 hits", followed by
				// the detail text if there is one. A null count clears the text.
				row.Hits = count.HasValue ? string.Format(format, count.Value) + (detail == null ? null : detail(row.Node)) : "";
				// The lifted comparison is false for null, so a detector without a count is never
				// highlighted.
				row.IsHit = count > 0;
			}
		}

		private OpticalNodeViewModel Create(OpticalNode node, OpticalNodeViewModel parent)
		{
			bool expanded;
			// IsExpanded is set before the handler below is attached, so creation does not write
			// back into _expanded or call ShowExpand.
			OpticalNodeViewModel row = new OpticalNodeViewModel
			{
				Node = node,
				Parent = parent,
				IsExpanded = _expanded.TryGetValue(node.Key, out expanded) ? expanded : node.DefaultExpanded
			};

			SetPicture(row);
			_all.Add(row);

			foreach (OpticalNode child in node.Children)
			{
				row.Children.Add(Create(child, row));
			}

			row.PropertyChanged += delegate(object sender, System.ComponentModel.PropertyChangedEventArgs args)
			{
				if (args.PropertyName != "IsExpanded")
				{
					return;
				}

				// This is recorded even while _applying, so bulk expand and collapse also survive
				// a rebuild.
				_expanded[node.Key] = row.IsExpanded;

				if (!_applying)
				{
					ShowExpand(); // the button bar must know when every row has been collapsed by hand
				}
			};

			return row;
		}

		private static bool HasIcon(OpticalNode node)
		{
			return node.Type == OpticalNodeType.Entry || node.Type == OpticalNodeType.Component;
		}

		/// <summary>
		/// Entry and component rows show the icon of their node, grayed when the node is dimmed; all
		/// other rows show the marker of their kind, kept neutral when dimmed.
		/// </summary>
		private void SetPicture(OpticalNodeViewModel row)
		{
			if (!HasIcon(row.Node))
			{
				SetMarker(row, row.Node);
				return;
			}

			ImageSource icon = _icons(row.Node);
			// Gray is only applied to a real icon; dimmed rows without an icon stay empty.
			row.Icon = row.Node.IsDimmed && icon != null ? Gray(icon) : icon;
		}

		/// <summary>
		/// The icon as a monochrome copy — used for components that are switched off, so a dimmed row
		/// stays recognisable without reading as taken into account. Vector icons are rendered first
		/// so that every icon, whatever its origin, can be desaturated the same way.
		/// </summary>
		private static ImageSource Gray(ImageSource source)
		{
			BitmapSource bitmap = source as BitmapSource;
			if (bitmap == null)
			{
				DrawingVisual visual = new DrawingVisual();
				using (DrawingContext context = visual.RenderOpen())
				{
					// Non-bitmap sources are drawn at 16×16 in device-independent units. At 96 dpi
					// this gives a 16×16 pixel bitmap.
					context.DrawImage(source, new System.Windows.Rect(0, 0, 16, 16));
				}

				RenderTargetBitmap rendered = new RenderTargetBitmap(16, 16, 96, 96, PixelFormats.Pbgra32);
				rendered.Render(visual);
				bitmap = rendered;
			}

			// Bgra32 is non-premultiplied with byte order B, G, R, A. The loop below relies on
			// that order and scales alpha on its own.
			FormatConvertedBitmap converted = new FormatConvertedBitmap(bitmap, PixelFormats.Bgra32, null, 0);
			int width = converted.PixelWidth;
			int height = converted.PixelHeight;

			byte[] pixels = new byte[width * 4 * height];
			converted.CopyPixels(pixels, width * 4, 0);

			for (int i = 0; i < pixels.Length; i += 4)
			{
				// These are luminance weights for B, G and R in that byte order. Pure red (0, 0,
				// 255) becomes 76.
				byte luminance = (byte)(0.114 * pixels[i] + 0.587 * pixels[i + 1] + 0.299 * pixels[i + 2]);
				pixels[i] = pixels[i + 1] = pixels[i + 2] = luminance;
				// Alpha is scaled to 65 %, so 255 becomes 165.
				pixels[i + 3] = (byte)(pixels[i + 3] * 0.65);
			}

			BitmapSource result = BitmapSource.Create(width, height, bitmap.DpiX, bitmap.DpiY,
				PixelFormats.Bgra32, null, pixels, width * 4);
			result.Freeze();
			return result;
		}

		private static void SetMarker(OpticalNodeViewModel row, OpticalNode node)
		{
			Geometry geometry;
			string color;
			Marker(node.Kind, out geometry, out color);

			row.Marker = geometry;
			// Dimmed markers lose their kind colour and share one neutral gray.
			row.MarkerBrush = (Brush)new BrushConverter().ConvertFromString(node.IsDimmed ? "#8A8F98" : color);
		}

		private static void Marker(OpticalKind kind, out Geometry geometry, out string color)
		{
			string data;
			switch (kind)
			{
				case OpticalKind.Detector:
					data = "M0,0 H10 V10 H0 Z M3,3 V7 H7 V3 Z"; color = "#5CB86A"; break;
				case OpticalKind.Material:
					data = "M5,0 L10,5 L5,10 L0,5 Z"; color = "#6CB4FF"; break;
				case OpticalKind.Coating:
					data = "M0,2 H10 V4 H0 Z M0,6 H10 V9 H0 Z"; color = "#C58BE0"; break;
				case OpticalKind.Grating:
					data = "M0,0 H2 V10 H0 Z M4,0 H6 V10 H4 Z M8,0 H10 V10 H8 Z"; color = "#4FD0C8"; break;
				case OpticalKind.Scattering:
					data = "M0,0 H3 V3 H0 Z M7,1 H10 V4 H7 Z M3,6 H6 V9 H3 Z"; color = "#C0C6CF"; break;
				case OpticalKind.Position:
					data = "M4,0 H6 V4 H10 V6 H6 V10 H4 V6 H0 V4 H4 Z"; color = "#E8E8E8"; break;
				case OpticalKind.Axis:
					data = "M0,4 H3 V6 H0 Z M4,4 H5 V6 H4 Z M6,1 L10,5 L6,9 Z"; color = "#FFA05A"; break;
				default:
					data = "M5,0 L6.5,3.5 L10,5 L6.5,6.5 L5,10 L3.5,6.5 L0,5 L3.5,3.5 Z"; color = "#F2C744"; break;
			}

			geometry = Geometry.Parse(data);
		}

		/// <summary>
		/// A menu icon: the eye of the mode entries, the copy symbol or the red cross,
		/// or the marker of a kind.
		/// </summary>
		private static FrameworkElement MenuIcon(OpticalMenuEntry entry)
		{
			if (entry.Eye != null)
			{
				const string eye = "M1,5.5 C3,2.2 5,1 7.5,1 C10,1 12,2.2 14,5.5 C12,8.8 10,10 7.5,10 C5,10 3,8.8 1,5.5 Z M7.5,3.5 A2,2 0 1 1 7.49,3.5 Z";

				Path eyeIcon = new Path
				{
					Data = Geometry.Parse(entry.Eye.Value ? eye : eye + " M2.5,10.5 L12.5,0.5"),
					StrokeThickness = 1.2,
					StrokeLineJoin = PenLineJoin.Round,
					Width = 15,
					Height = 11,
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center
				};
				eyeIcon.SetResourceReference(Shape.StrokeProperty, "Opt.Text");
				return eyeIcon;
			}

			if (entry.Symbol != null)
			{
				bool copy = entry.Symbol.Value == OpticalMenuSymbol.Copy;

				Path symbol = new Path
				{
					Data = Geometry.Parse(copy
						? "M0.5,3.5 H7.5 V11.5 H0.5 Z M3.5,3.5 V0.5 H10.5 V8.5 H7.5"
						: "M1,1 L10,10 M10,1 L1,10"),
					StrokeThickness = copy ? 1.2 : 1.8,
					StrokeLineJoin = PenLineJoin.Round,
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center
				};

				if (copy)
				{
					symbol.SetResourceReference(Shape.StrokeProperty, "Opt.Text");
				}
				else
				{
					symbol.Stroke = (Brush)new BrushConverter().ConvertFromString("#E0655F");
				}

				return symbol;
			}

			if (entry.Icon == null)
			{
				return null;
			}

			Geometry geometry;
			string color;
			Marker(entry.Icon.Value, out geometry, out color);

			Path icon = new Path { Data = geometry };
			icon.Fill = (Brush)new BrushConverter().ConvertFromString(color);
			icon.HorizontalAlignment = HorizontalAlignment.Center;
			icon.VerticalAlignment = VerticalAlignment.Center;
			return icon;
		}

		/// <summary>The component node on or above the current selection — the switch button acts on it.</summary>
		private OpticalNode SwitchTarget()
		{
			OpticalNodeViewModel row = _all.FirstOrDefault(delegate(OpticalNodeViewModel r) { return r.IsSelected; });
			// The button acts on the nearest switchable row at or above the selection.
			while (row != null && !row.Node.CanSwitch)
			{
				row = row.Parent;
			}

			return row == null ? null : row.Node;
		}

		private void ShowSwitch()
		{
			OpticalNode target = SwitchTarget();
			SwitchButton.IsEnabled = _commandsEnabled && target != null;
			// SwitchHint is also called with a null target, so it must accept null.
			SwitchButton.ToolTip = SwitchHint == null ? null : SwitchHint(target);
		}

		private void Switch_Click(object sender, RoutedEventArgs e)
		{
			OpticalNode target = SwitchTarget();
			if (target != null)
			{
				Action<OpticalNode, bool> switched = SwitchRequested;
				if (switched != null)
				{
					// A node whose state is unknown (null) is treated as off, so the request
					// switches it on.
					switched(target, !target.On.GetValueOrDefault());
				}
			}
		}

		/// <summary>The rows that have children to open or close from the header of the tree.</summary>
		private IEnumerable<OpticalNodeViewModel> Collapsible
		{
			get
			{
				// Entry rows are excluded even when they have children, so bulk expand and
				// collapse never touches them.
				return _all.Where(delegate(OpticalNodeViewModel row) { return row.Node.Type != OpticalNodeType.Entry && row.Children.Count > 0; });
			}
		}

		/// <summary>
		/// Writes the icon and the caption of the automatic expand/collapse button: its action depends
		/// on whether something is open.
		/// </summary>
		private void ShowExpand()
		{
			bool expanded = AnyExpanded;

			ExpandButton.IsEnabled = Collapsible.Any();
			ExpandButton.ToolTip = expanded ? _collapseText : _expandText;

			// one icon per direction
			ExpandIcon.Data = Geometry.Parse(expanded
				? "M1.5,1 L6,4.8 L10.5,1 M1.5,12 L6,8.2 L10.5,12"
				: "M1.5,4.8 L6,1 L10.5,4.8 M1.5,8.2 L6,12 L10.5,8.2");
		}

		/// <summary>Opens every branch or closes them all; opening the tree also unfolds every folder.</summary>
		private void Expand_Click(object sender, RoutedEventArgs e)
		{
			// Something open means the click collapses; nothing open means it expands.
			bool open = !AnyExpanded;

			_applying = true;
			try
			{
				// A snapshot is taken because setting IsExpanded raises events that read
				// Collapsible.
				foreach (OpticalNodeViewModel row in Collapsible.ToList())
				{
					row.IsExpanded = open;
				}

				if (open)
				{
					// Folders open even without children, so an opened tree shows every folder
					// unfolded.
					foreach (OpticalNodeViewModel folder in _all.Where(delegate(OpticalNodeViewModel row) { return row.Node.Type == OpticalNodeType.Folder; }))
					{
						folder.IsExpanded = true;
					}
				}
			}
			finally
			{
				_applying = false;
			}

			ShowExpand();
		}

		/// <summary>
		/// Presses a header button by name if it is enabled; "closemenus" closes both menus.
		/// </summary>
		internal bool PressHeader(string name)
		{
			switch (name)
			{
				case "expand":
					if (!ExpandButton.IsEnabled)
					{
						return false;
					}

					// The click handlers never read sender or the event arguments, so nulls are
					// passed.
					Expand_Click(null, null);
					return true;

				case "assign":
					if (!AssignButton.IsEnabled)
					{
						return false;
					}

					Assign_Click(null, null);
					return true;

				case "switch":
					if (!SwitchButton.IsEnabled)
					{
						return false;
					}

					Switch_Click(null, null);
					return true;

				case "clean":
					if (!CleanButton.IsEnabled)
					{
						return false;
					}

					Clean_Click(null, null);
					return true;

				case "closemenus":
					RowMenu.IsOpen = false;
					AssignMenu.IsOpen = false;
					return true;
			}

			return false;
		}

		private void Assign_Click(object sender, RoutedEventArgs e)
		{
			if (!Fill(AssignMenu, null))
			{
				return;
			}

			AssignMenu.PlacementTarget = AssignButton;
			AssignMenu.Placement = PlacementMode.Bottom;
			AssignMenu.IsOpen = true;
		}

		/// <summary>
		/// Fills the row menu from the row under the pointer; a row that offers nothing opens no menu.
		/// </summary>
		private void Tree_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			DependencyObject origin = e.OriginalSource as DependencyObject;

			while (origin != null && !(origin is TreeViewItem))
			{
				// Text elements such as Run are not Visuals and have only a logical parent.
				// Visuals are walked through the visual tree.
				origin = origin is Visual visual
					? System.Windows.Media.VisualTreeHelper.GetParent(origin)
					: System.Windows.LogicalTreeHelper.GetParent(origin);
			}

			OpticalNodeViewModel row = (origin as TreeViewItem)?.DataContext as OpticalNodeViewModel;

			// A click outside any row passes a null node. Handling the event cancels the menu when
			// nothing is offered.
			if (!Fill(RowMenu, row?.Node))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Opens the row menu for a node, centred on the page.
		/// </summary>
		internal void ShowRowMenu(OpticalNode node)
		{
			if (!Fill(RowMenu, node))
			{
				return;
			}

			// The menu is closed first so that an already open menu is repositioned to the centre.
			RowMenu.IsOpen = false;
			RowMenu.PlacementTarget = this;
			RowMenu.Placement = PlacementMode.Center;
			RowMenu.IsOpen = true;
		}

		internal bool Fill(ContextMenu menu, OpticalNode node)
		{
			// Old entries are dropped even when the new list is empty, so no stale items remain.
			menu.Items.Clear();

			IList<OpticalMenuEntry> entries = MenuFor == null ? null : MenuFor(node);
			if (entries == null || entries.Count == 0)
			{
				return false;
			}

			foreach (OpticalMenuEntry entry in entries)
			{
				// An entry without an action is drawn as a separator. The action is copied to a
				// local so the click handler calls this entry's action.
				Action run = entry.Run;

				if (run == null)
				{
					menu.Items.Add(new Separator { Style = (Style)Resources["MenuLine"] });
					continue;
				}

				MenuItem item = new MenuItem();
				item.Header = entry.Text;
				item.IsEnabled = entry.IsEnabled;
				item.Style = (Style)Resources["MenuEntry"];
				item.Icon = MenuIcon(entry);
				item.Click += delegate { run(); };
				menu.Items.Add(item);
			}

			return true;
		}

		private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			ShowSwitch();

			OpticalNodeViewModel row = e.NewValue as OpticalNodeViewModel;
			if (row == null)
			{
				return;
			}

			// The mark is consumed by the first selection event, whether or not it belongs to the
			// marked row.
			bool markedByProgram = ReferenceEquals(row, _markedByProgram);
			_markedByProgram = null; // a click may sit between a program mark and the resulting event

			if (!_applying && !markedByProgram)
			{
				Action<OpticalNode> chosen = NodeChosen;
				if (chosen != null)
				{
					chosen(row.Node);
				}
			}
		}

		private void Row_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Double clicks are ignored here; only the first click of a sequence selects or
			// reports.
			if (e.ClickCount != 1)
			{
				return;
			}

			FrameworkElement element = sender as FrameworkElement;
			OpticalNodeViewModel row = element == null ? null : element.DataContext as OpticalNodeViewModel;
			if (row == null)
			{
				return;
			}

			_markedByProgram = null; // a click may sit between a program mark and the resulting event

			if (row.IsSelected)
			{
				// The tree raises no selection change for a click on the row that is already
				// selected, so the choice is reported from here.
				Action<OpticalNode> chosen = NodeChosen;
				if (chosen != null)
				{
					chosen(row.Node);
				}
				return;
			}

			// This raises SelectedItemChanged with no program mark, so the choice is reported
			// there.
			row.IsSelected = true; // translate the click into a selection
		}

		private void Node_Selected(object sender, RoutedEventArgs e)
		{
			// Selected bubbles up from nested items; only the item's own selection scrolls it into
			// view.
			if (sender != e.OriginalSource)
			{
				return;
			}

			TreeViewItem item = sender as TreeViewItem;
			if (item != null)
			{
				item.BringIntoView(); // keeps the selected row visible
			}
		}

		private void Clean_Click(object sender, RoutedEventArgs e)
		{
			Action cleanup = CleanRequested;
			if (cleanup != null)
			{
				cleanup();
			}
		}

		// An automation peer that reports no children.
		private sealed class QuietPeer : UserControlAutomationPeer
		{
			internal QuietPeer(UserControl owner) : base(owner) { }

			/// <summary>
			/// An empty list hides the page's content from automation clients.
			/// </summary>
			protected override System.Collections.Generic.List<AutomationPeer> GetChildrenCore()
			{
				return new System.Collections.Generic.List<AutomationPeer>();
			}
		}
	}
}
