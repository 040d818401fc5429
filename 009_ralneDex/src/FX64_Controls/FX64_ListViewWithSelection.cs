/*
 * A ListView that draws selected rows in its own back and fore colors. When the native window is
 * created it applies the "Explorer" theme through SetWindowTheme. The constructor turns on owner
 * drawing, and OnDrawItem sets each item's colors according to whether it is selected before the
 * default drawing runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
	[Description("ListViewWithSelection")]
	[ToolboxBitmap(typeof(ListView))]
	public class FX64_ListViewWithSelection : ListView
	{
		private Color _SelectionBackColor;

		private Color _SelectionForeColor;

		public const int WM_CREATE = 1;

		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode, EntryPoint = "SetWindowTheme")]
		public static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

		protected override void WndProc(ref Message m)
		{
			// WM_CREATE arrives when the native window is created, so the theme is applied once
			// for each window handle.
			if (m.Msg == WM_CREATE)
			{
				SetWindowTheme(base.Handle, "Explorer", null);
			}
			base.WndProc(ref m);
		}

        [Description("The backcolor of the selected entry.")]
        [Category("Appearance")]
        public Color SelectionBackColor
		{
			get
			{
				return _SelectionBackColor;
			}
			set
			{
				// Repaints only when the color actually changes.
				if (_SelectionBackColor != value)
				{
					_SelectionBackColor = value;
					Invalidate();
				}
			}
		}

        [Description("The forecolor of the selected entry.")]
        [Category("Appearance")]
        public Color SelectionForeColor
		{
			get
			{
				return _SelectionForeColor;
			}
			set
			{
				if (_SelectionForeColor != value)
				{
					_SelectionForeColor = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Field initializers run before the constructor body, so ResetSelectionColors already sees
		/// these defaults.
		/// </summary>
		private Color DefaultSelectionBackColor = Color.FromArgb(53, 56, 57);

		private Color DefaultSelectionForeColor = Color.White;

		protected override bool ShowFocusCues => false;

		public FX64_ListViewWithSelection()
		{
			ResetSelectionColors();
			base.FullRowSelect = true;
			base.HideSelection = true;
			// OwnerDraw is what makes the control raise OnDrawItem and OnDrawSubItem.
			base.OwnerDraw = true;
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

		protected void ResetSelectionColors()
		{
			_SelectionForeColor = DefaultSelectionForeColor;
			_SelectionBackColor = DefaultSelectionBackColor;
		}

		protected override void OnDrawItem(DrawListViewItemEventArgs e)
		{
			// The colors are written into the item itself, and DrawDefault then draws the item
			// with them. Unselected items are reset to the list's own colors, which replaces any
			// per-item colors.
			e.DrawDefault = true;
			if (base.SelectedItems.Contains(e.Item))
			{
				e.Item.BackColor = _SelectionBackColor;
				e.Item.ForeColor = _SelectionForeColor;
			}
			else
			{
				e.Item.BackColor = BackColor;
				e.Item.ForeColor = ForeColor;
			}
			e.DrawBackground();
			base.OnDrawItem(e);
		}

		/// <summary>
		/// Sub-items get no custom handling; only the base handler runs.
		/// </summary>
		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
		{
			base.OnDrawSubItem(e);
		}
	}
}
