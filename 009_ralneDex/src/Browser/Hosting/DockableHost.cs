using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

using Inventor;

using ralneDex.Browser.Views;

namespace ralneDex.Browser.Hosting
{
	/// <summary>
	/// The Inventor dockable pane that carries the browser.
	/// </summary>
	/// <remarks>
	/// The browser is WPF, Inventor's is Win32, so the panel's own hwnd is handed to
	/// <see cref="DockableWindow.AddChild" />.
	/// </remarks>
	internal sealed class DockableHost : IDisposable
	{
		/// <summary>
		/// Window styles of the panel's hwnd.
		/// </summary>
		private const int WS_CHILD = 0x40000000;
		private const int WS_VISIBLE = 0x10000000;
		private const int WS_CLIPSIBLINGS = 0x04000000;
		private const int WS_CLIPCHILDREN = 0x02000000;

		/// <summary>
		/// The dialog system's ask of a control under the cursor, and their flags.
		/// </summary>
		private const int WM_GETDLGCODE = 0x0087;
		private const int DLGC_WANTARROWS = 0x0001;
		private const int DLGC_WANTTAB = 0x0002;
		private const int DLGC_WANTALLKEYS = 0x0004;
		private const int DLGC_WANTCHARS = 0x0080;

		private readonly Application _app;
		private readonly string _internalName;
		private readonly HwndSource _source;
		/// <summary>
		/// Held in a field so the same delegate can be removed in Detach and Dispose, and lives as
		/// long as this host.
		/// </summary>
		private readonly HwndSourceHook _hook = KeyboardHook;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="app">The Inventor application.</param>
		/// <param name="clientId">Namespace for the dockable's identity.</param>
		/// <param name="internalName">The pane's stable name.</param>
		/// <param name="title">Shown on the pane.</param>
		/// <param name="view">The WPF content.</param>
		internal DockableHost(Application app, string clientId, string internalName, string title,
							  System.Windows.FrameworkElement view)
		{
			_app = app;
			_internalName = internalName;

			// The window is created under the desktop and becomes the pane's child through
			// AddChild.
			var parameters = new HwndSourceParameters("FenvoZaBrowserHost")
			{
				WindowStyle = WS_CHILD | WS_VISIBLE | WS_CLIPSIBLINGS | WS_CLIPCHILDREN,
				ParentWindow = GetDesktopWindow(),
				Width = 320,
				Height = 480,

				// Focus is not restored to the hwnd on activation.
				RestoreFocusMode = System.Windows.Input.RestoreFocusMode.None,
			};

			// Manual sizing lets the pane set the panel's size instead of its content.
			_source = new HwndSource(parameters)
			{
				SizeToContent = System.Windows.SizeToContent.Manual,
			};

			// The panel keeps the keyboard for itself, as Inventor's own panes do: a digit
			// typed into a text box must not arrive afterwards as a view key. Arrow keys are
			// included - Up and Down are the spin buttons' keys.
			_source.AddHook(_hook);

			// The hook is in place before any content can take focus.
			_source.RootVisual = view;

			Window = app.UserInterfaceManager.DockableWindows.Add(clientId, internalName, title);
			Window.ShowVisibilityCheckBox = true;
			// The hwnd exists once HwndSource is constructed, so it can be handed over here.
			Window.AddChild(_source.Handle.ToInt64());
			Window.SetMinimumSize(200, 300);

			// Where it docks the first time; Inventor remembers the rest.
			if (!Window.IsCustomized) Window.DockingState = DockingStateEnum.kDockBottom;
		}

		/// <summary>
		/// The pane itself.
		/// </summary>
		internal DockableWindow Window { get; }

		/// <summary>
		/// The panel's on-screen rectangle, or empty when there is no window behind it.
		/// </summary>
		internal System.Drawing.Rectangle ScreenBounds
		{
			get
			{
				// A failed lookup, such as a destroyed window, gives an empty rectangle.
				if (!GetWindowRect(_source.Handle, out Rect rect)) return System.Drawing.Rectangle.Empty;
				return System.Drawing.Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
			}
		}

		/// <summary>
		/// Un-hooks from the panel and closes its window, leaving the pane in place.
		/// </summary>
		internal void Detach()
		{
			_source.RemoveHook(_hook);
			_source.RootVisual = null;
			_source.Dispose();
		}

		/// <summary>
		/// Removes the pane and closes the panel's window.
		/// </summary>
		public void Dispose()
		{
			_source.RemoveHook(_hook);

			// The pane is found by its internal name, and only the first match is removed.
			foreach (DockableWindow pane in _app.UserInterfaceManager.DockableWindows)
			{
				if (pane.InternalName != _internalName) continue;

				// The child is cleared before the pane is deleted.
				pane.Clear();
				pane.Delete();
				break;
			}

			_source.RootVisual = null;
			_source.Dispose();
		}

		/// <summary>
		/// Keeps the keyboard for the panel's controls.
		/// </summary>
		/// <remarks>
		/// The ask is answered here directly: the text boxes must keep the up and down arrows
		/// for the spin keys to step a number, and the other keys stay away from the view too.
		/// </remarks>
		private static IntPtr KeyboardHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam,
										   ref bool handled)
		{
			// Every other message goes on unhandled.
			if (msg != WM_GETDLGCODE) return IntPtr.Zero;

			handled = true;
			// The returned 0x87 equals DLGC_WANTCHARS | DLGC_WANTALLKEYS | DLGC_WANTTAB |
			// DLGC_WANTARROWS (0x80 + 0x04 + 0x02 + 0x01).
			return (IntPtr)WM_GETDLGCODE;
		}

		[DllImport("user32.dll")] private static extern IntPtr GetDesktopWindow();
		[DllImport("user32.dll")] private static extern bool GetWindowRect(IntPtr window, out Rect rect);

		/// <summary>
		/// A window's bounds.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct Rect { public int Left, Top, Right, Bottom; }
	}
}
