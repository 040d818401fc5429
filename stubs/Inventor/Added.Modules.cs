// Stands in for the CAD system's keyboard events of an interaction (namespace Inventor), as the
// main add-in's WPF panels (009 ralneDex, Browser/Hosting/InventorInput) use them: while an
// interaction runs, the keys typed in the CAD window arrive here instead of as shortcuts.
namespace Inventor
{
    public delegate void KeyboardEventsSink_OnKeyPressEventHandler(int KeyASCII);

    public partial class KeyboardEvents
    {
        public event KeyboardEventsSink_OnKeyPressEventHandler OnKeyPress;

        /// <summary>Raised by the host for a key typed while the interaction runs.</summary>
        public void RaiseOnKeyPress(int KeyASCII) { OnKeyPress?.Invoke(KeyASCII); }
    }

    public partial class InteractionEvents
    {
        public KeyboardEvents KeyboardEvents { get; } = new KeyboardEvents();
    }
}
