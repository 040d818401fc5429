/*
 * A list view that draws selected rows in its own colors, dark gray with white text by default,
 * and uses the Explorer visual style where uxtheme is available. The constructor turns on owner
 * drawing, full-row selection and double buffering, and each item draw sets that item's colors
 * from the current selection before the default drawing runs. Changing either selection color
 * repaints the control only when the value actually differs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
    [
       System.ComponentModel.Description("ListViewWithSelection"),
       System.Drawing.ToolboxBitmap(typeof(ListView))
       ]
    public class FX64_ListViewWithSelection : ListView
    {
        public const Int32 WM_CREATE = 0x0001;

        [System.Runtime.InteropServices.DllImport("uxtheme.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_CREATE)
            {
                // Catching DllNotFoundException lets the control work where uxtheme.dll is
                // missing; the style is then simply not applied.
                try { SetWindowTheme(this.Handle, "Explorer", null); } catch (DllNotFoundException) { } // no uxtheme under Mono
            }
            base.WndProc(ref m);
        }

        #region Designer properties

        // Selection Backcolor
        private Color _SelectionBackColor;
        [
            System.ComponentModel.Category("Appearance"),
            System.ComponentModel.Description("The backcolor of the selected entry."),
            ]
        public Color SelectionBackColor
        {
            get { return _SelectionBackColor; }
            set
            {
                if (_SelectionBackColor != value)
                {
                    _SelectionBackColor = value;
                    this.Invalidate();
                }
            }
        }

        // Selection Forecolor
        private Color _SelectionForeColor;
        [
            System.ComponentModel.Category("Appearance"),
            System.ComponentModel.Description("The forecolor of the selected entry."),
            ]
        public Color SelectionForeColor
        {
            get { return _SelectionForeColor; }
            set
            {
                if (_SelectionForeColor != value)
                {
                    _SelectionForeColor = value;
                    this.Invalidate();
                }
            }
        }

        #endregion

        private Color DefaultSelectionBackColor = Color.FromArgb(53, 56, 57);
        private Color DefaultSelectionForeColor = Color.White;

        public FX64_ListViewWithSelection()
            : base()
        {
            // Writes both defaults straight into the fields, skipping the property setters and
            // their Invalidate call.
            ResetSelectionColors();

            this.FullRowSelect = true;
            this.HideSelection = true;
            this.OwnerDraw = true;

            // Prevent badly flickering list in Images mode
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Stops focus rectangle drawn around text. 
        /// </summary>
        /// <returns>True if focus should be shown; otherwise, false.</returns>
        protected override bool ShowFocusCues
        {
            // Always false, so no dotted focus rectangle is drawn around the focused item.
            get { return false; }
        }

        protected void ResetSelectionColors()
        {
            _SelectionForeColor = DefaultSelectionForeColor;
            _SelectionBackColor = DefaultSelectionBackColor;
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // DrawDefault asks the system to draw the item itself after this handler returns.
            e.DrawDefault = true;

            // Colors are stored on the item on every draw, so an item goes back to the control's
            // own colors once it is deselected and redrawn.
            if (this.SelectedItems.Contains(e.Item))
            {
                e.Item.BackColor = _SelectionBackColor;
                e.Item.ForeColor = _SelectionForeColor;
            }
            else
            {
                e.Item.BackColor = this.BackColor;
                e.Item.ForeColor = this.ForeColor;
            }
            e.DrawBackground();

            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            base.OnDrawSubItem(e);
        }
    }
}
