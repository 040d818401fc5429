using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;

using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = System.Windows.Controls.TextBox;

namespace ralneDex.Browser.Views
{
	/// <summary>
	/// The panel that fires the simulation off.
	/// </summary>
	/// <remarks>
	/// Commit happens when a field is left, on Enter, on a spin, or when the Start button is
	/// pressed, so a value is validated once, when it is complete, and never while half typed.
	/// </remarks>
	public partial class SimulationPanel : UserControl
	{
		/// <summary>
		/// Raised when any value changed, with the resulting form.
		/// </summary>
		internal event Action<SimulationInput> Edited;

		/// <summary>
		/// Raised when Start is pressed.
		/// </summary>
		internal event Action StartRequested;

		private SimulationInput _input = new SimulationInput();
		/// <summary>
		/// Set while Show writes the fields, so that Commit returns early and nothing shown from
		/// outside is reported back through Edited.
		/// </summary>
		private bool _applying;

		/// <summary>
		/// Constructor.
		/// </summary>
		public SimulationPanel()
		{
			InitializeComponent();

			// These are the three numeric fields; each takes the keyboard from Inventor while in
			// use and commits when left.
			foreach (TextBox box in new[] { Duration, Preview, LiveSeconds })
			{
				// Occupying the keyboard while a number is being typed, and releasing it
				// afterwards - even when the panel closes - is what keeps Inventor's
				// single-key object-selection shortcuts from firing in that window.
				box.GotKeyboardFocus += (sender, args) => Hosting.InventorInput.Begin((TextBox)sender);
				box.PreviewMouseDown += (sender, args) => Hosting.InventorInput.Begin((TextBox)sender);
				box.LostKeyboardFocus += Number_LostKeyboardFocus;
				box.PreviewKeyDown += Number_PreviewKeyDown;
				// A typed character is refused unless it is all digits; only LiveSeconds also
				// takes a comma or point, because its interval can be fractional such as 2.5.
				box.PreviewTextInput += (sender, args) => args.Handled = !IsDigits(args.Text)
					&& (ReferenceEquals(sender, LiveSeconds) == false || (args.Text != "," && args.Text != "."));
			}

			// Releases the keyboard even when the panel goes away with a field still focused.
			Unloaded += (sender, args) => Hosting.InventorInput.End();
		}

		/// <summary>
		/// Sets the captions, in German or translated.
		/// </summary>
		/// <param name="german">True for the German captions.</param>
		internal void SetCaptions(bool german)
		{
			DurationLabel.Text = german ? "Dauer in" : Lang.Tr("Duration in");
			ShowPreview.Content = german ? "Vorschaustrahlen zeigen" : Lang.Tr("Show preview rays");
			Live.Content = german ? "Live-Anzeige, alle [s]" : Lang.Tr("Live view, every [s]");
			Start.Content = german ? "Start" : Lang.Tr("Start");
		}

		/// <summary>
		/// Shows a form without raising Edited.
		/// </summary>
		/// <param name="input">The form.</param>
		internal void Show(SimulationInput input)
		{
			// The finally block clears the flag again even if showing throws, or every later
			// Commit would be ignored.
			_applying = true;
			try
			{
				_input = input;
				SimulationInput.Split(input.Seconds, out long value, out int unit);

				// A field being typed into is not overwritten, and the unit radios are left with
				// it because they belong to the number shown.
				if (!Duration.IsKeyboardFocused)
				{
					Duration.Text = value.ToString();
					UnitSeconds.IsChecked = unit == 0;
					UnitMinutes.IsChecked = unit == 1;
					UnitHours.IsChecked = unit == 2;
				}

				if (!Preview.IsKeyboardFocused) Preview.Text = input.PreviewRays.ToString();
				ShowPreview.IsChecked = input.ShowPreview;
				Live.IsChecked = input.Live;
				// "0.#" keeps at most one decimal, so 3 shows as "3" and 2.5 as "2.5".
				if (!LiveSeconds.IsKeyboardFocused) LiveSeconds.Text = input.LiveSeconds.ToString("0.#");
				Engine.Text = input.Engine;

				Debug.IsChecked = input.GpuDebug;
				// The debug switch appears only when it is available, the GPU engine is chosen and
				// Plant is off.
				Debug.Visibility = input.GpuDebugAvailable && input.Gpu && !input.Plant
					? Visibility.Visible : Visibility.Collapsed;
				EnableFields();
			}
			finally
			{
				_applying = false;
			}
		}

		/// <summary>
		/// Shows how many source rays a trace is built on, or hides the line when there is
		/// nothing to show.
		/// </summary>
		/// <param name="text">The line, or empty.</param>
		internal void ShowSourceRays(string text)
		{
			Rays.Text = text ?? "";
			Rays.Visibility = string.IsNullOrEmpty(text) ? Visibility.Collapsed : Visibility.Visible;
		}

		/// <summary>
		/// Shows what the run is reporting, or clears the line.
		/// </summary>
		/// <param name="text">The line, or empty.</param>
		internal void ShowStatus(string text)
		{
			Status.Text = text ?? "";
			Status.Visibility = Status.Text.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Shows the run's completion against what was asked for.
		/// </summary>
		/// <param name="value">The rays completed.</param>
		/// <param name="maximum">What was asked for, or 0 to hide the bar again.</param>
		internal void ShowProgress(long value, long maximum)
		{
			Progress.Visibility = maximum > 0 ? Visibility.Visible : Visibility.Collapsed;
			if (maximum <= 0) return;

			Progress.Maximum = maximum;
			// Clamped into the bar's range, so 120 of 100 shows as full and a negative count as
			// empty.
			Progress.Value = Math.Max(0, Math.Min(maximum, value));
		}

		/// <summary>
		/// Enables the whole panel for a document that can be simulated.
		/// </summary>
		/// <param name="assembly">True when there is an assembly to trace.</param>
		/// <param name="running">True while a run is going.</param>
		internal void SetEnabledState(bool assembly, bool running)
		{
			Inputs.IsEnabled = assembly && !running;
			Start.IsEnabled = assembly && !running;
		}

		/// <summary>
		/// Reads the fields and reports them when anything differs from the shown form.
		/// </summary>
		internal void Commit()
		{
			if (_applying) return;

			// Index 0 is seconds, 1 minutes and 2 hours; no radio checked counts as seconds.
			int unit = UnitHours.IsChecked == true ? 2 : UnitMinutes.IsChecked == true ? 1 : 0;
			// The number currently shown is the fallback when the text does not parse.
			SimulationInput.Split(_input.Seconds, out long current, out int _);

			// The number is kept and the unit applied to it, so switching from 2 min to h gives 2
			// h, which is 7200 s.
			long value = SimulationInput.Parse(Duration.Text, current);
			var next = new SimulationInput
			{
				Seconds = SimulationInput.ToSeconds(value, unit),
				ShowPreview = ShowPreview.IsChecked == true,
				PreviewRays = Math.Max(1, SimulationInput.Parse(Preview.Text, _input.PreviewRays)),
				Live = Live.IsChecked == true,
				LiveSeconds = SimulationInput.ParseLiveSeconds(LiveSeconds.Text, _input.LiveSeconds),

				// Engine choices are not ours to change here.
				Gpu = _input.Gpu,
				Engine = _input.Engine,
				GpuDebug = Debug.IsChecked == true && _input.GpuDebugAvailable,
				GpuDebugAvailable = _input.GpuDebugAvailable,
				Plant = _input.Plant,
			};

			// The normalised values are written back even when nothing changed, so the fields show
			// what was taken.
			Duration.Text = value.ToString();
			Preview.Text = next.PreviewRays.ToString();
			LiveSeconds.Text = next.LiveSeconds.ToString("0.#");

			if (next.SameAs(_input)) return;

			_input = next;
			// Fields are re-greyed before Edited, so handlers see the panel matching the new form.
			EnableFields();
			Edited?.Invoke(next);
		}

		/// <summary>
		/// Greys out what does not apply.
		/// </summary>
		private void EnableFields()
		{
			// Duration and its unit apply only to the GPU engine or Plant.
			DurationField.IsEnabled = Units.IsEnabled = _input.Gpu || _input.Plant;
			ShowPreview.IsEnabled = !_input.Plant;
			PreviewField.IsEnabled = !_input.Plant && ShowPreview.IsChecked == true;
			Live.IsEnabled = _input.LivePossible;
			LiveField.IsEnabled = _input.LivePossible && Live.IsChecked == true;
		}

		private static bool IsDigits(string text)
		{
			// Empty text passes.
			foreach (char c in text) if (!char.IsDigit(c)) return false;
			return true;
		}

		/// <summary>
		/// Steps a field by its increment and commits it - the spin buttons, and the arrow
		/// keys in a focused field.
		/// </summary>
		/// <param name="box">The field.</param>
		/// <param name="step">One for up, minus one for down.</param>
		private void Step(TextBox box, int step)
		{
			if (ReferenceEquals(box, LiveSeconds))
			{
				// The interval steps by half a second within 0.5 to 60, so 59.8 up gives 60.
				double value = SimulationInput.ParseLiveSeconds(box.Text, _input.LiveSeconds) + 0.5 * step;
				box.Text = Math.Max(0.5, Math.Min(60, value)).ToString("0.#");
			}
			else
			{
				// Other fields step by one within 0 to 100000, and unreadable text counts as 0;
				// Preview is raised to at least 1 on commit.
				long value = SimulationInput.Parse(box.Text, 0) + step;
				box.Text = Math.Max(0, Math.Min(100000, value)).ToString();
			}

			box.CaretIndex = box.Text.Length;
			Commit();
		}

		private void Spin_Click(object sender, RoutedEventArgs e)
		{
			var button = (RepeatButton)sender;
			// Any other button is one of the Live pair.
			TextBox box = ReferenceEquals(button, DurationUp) || ReferenceEquals(button, DurationDown) ? Duration
				: ReferenceEquals(button, PreviewUp) || ReferenceEquals(button, PreviewDown) ? Preview : LiveSeconds;
			Step(box, ReferenceEquals(button, DurationUp) || ReferenceEquals(button, PreviewUp) || ReferenceEquals(button, LiveUp) ? 1 : -1);
		}

		private void Option_Click(object sender, RoutedEventArgs e)
		{
			Commit();
		}

		/// <summary>
		/// Enter commits, and the arrow keys step the field.
		/// </summary>
		/// <param name="sender">The text box.</param>
		/// <param name="e">Data.</param>
		private void Number_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				Commit();
				// Marked handled so the key is not acted on a second time after the commit or
				// step.
				e.Handled = true;
			}
			else if (e.Key == Key.Up)
			{
				Step((TextBox)sender, +1);
				e.Handled = true;
			}
			else if (e.Key == Key.Down)
			{
				Step((TextBox)sender, -1);
				e.Handled = true;
			}
		}

		private void Number_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// The keyboard goes back to Inventor first, so a commit that throws cannot leave it
			// held.
			Hosting.InventorInput.End();
			Commit();
		}

		private void Start_Click(object sender, RoutedEventArgs e)
		{
			// Commit first so a value still being typed is part of the run that starts.
			Commit();
			StartRequested?.Invoke();
		}
	}
}
