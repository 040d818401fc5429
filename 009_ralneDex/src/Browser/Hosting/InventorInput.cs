using System.Windows.Controls;
using System.Windows.Input;

namespace ralneDex.Browser.Hosting
{
	/// <summary>
	/// Takes Inventor's keyboard while a WPF field of the add-in is being typed into: a running
	/// interaction receives the keys that Inventor would otherwise take as its one-key shortcuts,
	/// and they are typed into the field that asked for them.
	/// </summary>
	internal static class InventorInput
	{
		private static Inventor.InteractionEvents _interaction;
		private static System.Windows.UIElement _target;

		/// <summary>
		/// Starts forwarding to <paramref name="target"/>; a second call only moves the target.
		/// </summary>
		internal static void Begin(System.Windows.UIElement target)
		{
			_target = target;
			if (_interaction != null) return;
			Inventor.Application app = FX64_Utility.InvApp;
			if (app == null) return;
			_interaction = app.CommandManager.CreateInteractionEvents();
			_interaction.KeyboardEvents.OnKeyPress += OnKeyPress;
			_interaction.Start();
		}

		/// <summary>
		/// Gives the keyboard back to Inventor. Safe to call when nothing is held.
		/// </summary>
		internal static void End()
		{
			if (_interaction == null) return;
			_interaction.KeyboardEvents.OnKeyPress -= OnKeyPress;
			_interaction.Stop();
			_interaction = null;
			_target = null;
		}

		private static void OnKeyPress(int keyAscii)
		{
			// The field that asked, or else the one with WPF keyboard focus inside it.
			TextBox box = _target as TextBox ?? Keyboard.FocusedElement as TextBox;
			if (box == null || box.IsReadOnly) return;
			if (keyAscii == 8)
			{
				// Backspace removes the selection, or the character before the caret.
				if (box.SelectionLength == 0 && box.CaretIndex > 0)
					box.Select(box.CaretIndex - 1, 1);
				box.SelectedText = "";
			}
			else if (keyAscii >= 32)
			{
				box.SelectedText = ((char)keyAscii).ToString();
				box.CaretIndex = box.SelectionStart + box.SelectionLength;
				box.SelectionLength = 0;
			}
		}
	}
}
