using System;
using System.Drawing;
using System.Runtime.InteropServices;

using Inventor;

namespace ralneDex.Browser.Hosting
{
	/// <summary>
	/// Sees every click the graphics window receives.
	/// </summary>
	/// <remarks>
	/// The hook sits at the thread's message loop: Inventor's graphics window processes the
	/// mouse there, so all of its clicks pass through it.
	/// </remarks>
	internal sealed class GraphicsClickWatcher : IDisposable
	{
		private const int WH_MOUSE = 7;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONUP = 0x0202;

		/// <summary>
		/// Bounds a click in screen pixels: a drag over this far is not one.
		/// </summary>
		private const int Tolerance = 4;

		/// <summary>
		/// Held in a field because the native hook calls through this delegate; a collected
		/// delegate would leave it calling freed code.
		/// </summary>
		private readonly HookProc _proc;
		private IntPtr _hook = IntPtr.Zero;
		private IntPtr _view;
		private Action _clicked;
		private Point? _down;

		/// <summary>
		/// Constructor.
		/// </summary>
		internal GraphicsClickWatcher()
		{
			_proc = OnMouse;
		}

		/// <summary>
		/// Watches for clicks in a graphics window and everything beneath it.
		/// </summary>
		/// <param name="view">The window's hwnd.</param>
		/// <param name="clicked">Called once per click that lands there.</param>
		internal void Start(IntPtr view, Action clicked)
		{
			// Only one hook is ever installed, and a pending press from an earlier view is
			// dropped.
			Stop();

			_view = view;
			_clicked = clicked;
			// A thread hook on the calling thread, so Start must run on Inventor's UI thread.
			_hook = SetWindowsHookEx(WH_MOUSE, _proc, IntPtr.Zero, GetCurrentThreadId());
			// On failure _hook stays zero, no clicks are reported and Stop has nothing to remove.
			if (_hook == IntPtr.Zero)
				FX64_Utility.Log("GraphicsClickWatcher: hook failed, error " + Marshal.GetLastWin32Error());
		}

		/// <summary>
		/// Stops watching.
		/// </summary>
		internal void Stop()
		{
			if (_hook != IntPtr.Zero) UnhookWindowsHookEx(_hook);

			_hook = IntPtr.Zero;
			_down = null;
			_clicked = null;
		}

		/// <summary>
		/// The hook itself; runs on every mouse message reaching this thread.
		/// </summary>
		/// <param name="code">Whether the message should be handled at all.</param>
		/// <param name="wParam">The message.</param>
		/// <param name="lParam">What it was sent to, and where.</param>
		/// <returns>Passed on, whatever was decided.</returns>
		private IntPtr OnMouse(int code, IntPtr wParam, IntPtr lParam)
		{
			// Captured first, because the callback may call Stop and zero _hook before the message
			// is passed on.
			IntPtr next = _hook;
			try
			{
				var message = (int)wParam;
				// Only code 0 carries a message to act on; any other code is passed straight on.
				if (code == 0 && (message == WM_LBUTTONDOWN || message == WM_LBUTTONUP))
				{
					var data = Marshal.PtrToStructure<MouseHookData>(lParam);
					// Clicks on child windows of the view count as well.
					bool inView = data.Window == _view || IsChild(_view, data.Window);

					if (message == WM_LBUTTONDOWN)
						_down = inView && !FX64_InventorObjectSelection.IsSelecting ? data.Position : null;
					else if (_down is { } down)
					{
						// Cleared before the callback, so one press yields at most one click.
						_down = null;
						// Both axes must stay within 4 px: a press at (100,100) released at
						// (104,97) counts, but one released at (105,100) does not.
						if (inView && Math.Abs(data.Position.X - down.X) <= Tolerance
							&& Math.Abs(data.Position.Y - down.Y) <= Tolerance)
							_clicked?.Invoke();
					}
				}
			}
			catch (Exception exception)
			{
				// A hook function that throws takes the message loop down with it.
				FX64_Utility.LogException(exception);
			}

			// Every message is passed on, whether or not it was counted as a click.
			return CallNextHookEx(next, code, wParam, lParam);
		}

		public void Dispose()
		{
			Stop();
		}

		private delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr SetWindowsHookEx(int type, HookProc proc, IntPtr module, uint threadId);

		[DllImport("user32.dll")]
		private static extern bool UnhookWindowsHookEx(IntPtr hook);

		[DllImport("user32.dll")]
		private static extern IntPtr CallNextHookEx(IntPtr hook, int code, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		private static extern bool IsChild(IntPtr parent, IntPtr window);

		[DllImport("kernel32.dll")]
		private static extern uint GetCurrentThreadId();

		/// <summary>
		/// MOUSEHOOKSTRUCT, which the hook hands over with each message.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct MouseHookData
		{
			/// <summary>
			/// The field order follows MOUSEHOOKSTRUCT: point, window handle, hit-test code, extra
			/// info.
			/// </summary>
			public Point Position;
			public IntPtr Window;
			public uint HitTest;
			public IntPtr ExtraInfo;
		}

		/// <summary>
		/// A structure for passing a point.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct Point
		{
			public int X;
			public int Y;
		}
	}
}
