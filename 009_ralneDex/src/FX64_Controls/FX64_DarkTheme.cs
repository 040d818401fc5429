/*
 * Restyles stock Windows Forms controls for a dark background in three ways: a fixed palette,
 * colors set directly on control properties, and native-window painters that take over drawing the
 * system would otherwise do in light colors. Callers use Style for grids and list views,
 * StyleStates for buttons and labels, ApplyWindow for a form's title bar and input controls, and
 * BarsInDialogsOf or ami for the scrollbars of other forms. Most of these paths end in
 * DarkScrollbars and PaintBars. Colors are reassigned on every call, but handlers and painters are
 * attached only once per control, tracked in the weak tables Hooked and OwnBars. The painters
 * subclass a control's window through NativeWindow, follow its handle when it is recreated, and
 * either replace WM_PAINT or WM_NCPAINT or draw over the result. Several of them read IsDark at
 * paint time and leave drawing to the system in light mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ralneDex.Classes.Interfaces;


namespace ralneDex.FX64_Controls;


/// <summary>
/// Colors and restyling of otherwise fixed-color Forms-Designer controls for dark mode.
/// </summary>
internal static class FX64_DarkTheme {
    /// <summary>
    /// Fixed palette shared by every painter below; the values never change, so styling a control
    /// again reapplies the same colors.
    /// </summary>
    internal static readonly Color Text = Color.FromArgb(220, 220, 220);
    internal static readonly Color TextDisabled = Color.FromArgb(128, 138, 155);
    internal static readonly Color Window = Color.FromArgb(44, 52, 65);
    internal static readonly Color InputText = Color.FromArgb(201, 209, 222);
    internal static readonly Color Border = Color.FromArgb(92, 103, 123);
    internal static readonly Color Separator = Color.FromArgb(77, 87, 106);
    internal static readonly Color Accent = Color.FromArgb(6, 150, 215);
    internal static readonly Color SelectionBack = Color.FromArgb(75, 113, 168);
    internal static readonly Color SelectionBackInactive = Color.FromArgb(67, 93, 126);
    internal static readonly Color SelectionText = Color.White;
    internal static readonly Color HeaderBack = Color.FromArgb(50, 58, 72);
    internal static readonly Color HeaderText = Color.FromArgb(184, 192, 205);
    internal static readonly Color ButtonBack = Color.FromArgb(70, 81, 101);
    internal static readonly Color ButtonHover = Color.FromArgb(83, 96, 120);
    internal static readonly Color ButtonPressed = Color.FromArgb(97, 112, 137);

    /// <summary>
    /// Read at paint time by PaintDisabled, PaintCorner, NonClientPainter and BarPainter, so these
    /// fall back to system painting or skip drawing once the utility's back color style is no
    /// longer dark, without being unhooked.
    /// </summary>
    internal static bool IsDark
        => FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor;

    /// <summary>True only the first time a control is hooked, so event handlers and painters are attached once.</summary>
    static bool FirstTime(Control c) {
        // The table holds its keys weakly, so a collected control drops its entry; the stored
        // object is only a placeholder.
        if (Hooked.TryGetValue(c, out _)) return false;
        Hooked.Add(c, new object());
        return true;
    }

    /// <summary>Header, selection and cell colors for a Forms DataGridView, with dark scrollbars.</summary>
    internal static void Style(DataGridView grid) {
        // Colors are set on every call, so calling Style again after the dark background changes
        // refreshes them; only the event hooks further down are guarded by FirstTime.
        Color back = FX64_Utility.DarkBackground;
        // With header visual styles enabled, the header cell colors below would be ignored in
        // favor of the visual style renderer.
        grid.EnableHeadersVisualStyles = false;
        grid.BackgroundColor = back;
        grid.GridColor = Separator;
        grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
        grid.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;

        // Column and row headers get the same colors for the normal and the selected state, so
        // selecting a row does not highlight its header.
        foreach (DataGridViewCellStyle style in (DataGridViewCellStyle[])[grid.ColumnHeadersDefaultCellStyle, grid.RowHeadersDefaultCellStyle]) {
            style.BackColor = style.SelectionBackColor = HeaderBack;
            style.ForeColor = style.SelectionForeColor = HeaderText;
        }
        grid.DefaultCellStyle.BackColor = back;
        grid.DefaultCellStyle.ForeColor = Text;
        grid.DefaultCellStyle.SelectionForeColor = SelectionText;
        // The starting selection color depends on the current focus; the Enter and Leave handlers
        // below keep it in step afterwards.
        grid.DefaultCellStyle.SelectionBackColor = grid.ContainsFocus ? SelectionBack : SelectionBackInactive;

        // Everything after this line attaches handlers, which must happen only once per grid even
        // if Style is called again.
        if (!FirstTime(grid)) return;
        grid.Enter += (_, _) => grid.DefaultCellStyle.SelectionBackColor = SelectionBack;
        grid.Leave += (_, _) => grid.DefaultCellStyle.SelectionBackColor = SelectionBackInactive;

        // The scrollbars are child controls of the grid and appear with its data
        grid.ControlAdded += (_, e) => DarkScrollbars(e.Control);
        // Children that already exist when Style runs are covered here, later ones by
        // ControlAdded; the grid's scrollbar children pass PaintBars as ScrollBar controls and get
        // a BarPainter.
        foreach (Control child in grid.Controls) DarkScrollbars(child);

        // Fill the corner between both scrollbars.
        grid.Paint += PaintCorner;
    }

    /// <summary>Dark theme for a control's scrollbars, applied as soon as its handle exists.</summary>
    static void DarkScrollbars(Control c) {
        // SetWindowTheme needs a native handle; if there is none yet, the theme is set from
        // HandleCreated instead.
        if (c.IsHandleCreated) NativeMethods.SetWindowTheme(c.Handle, "DarkMode_Explorer", null);
        else c.HandleCreated += (s, e) => NativeMethods.SetWindowTheme(((Control)s).Handle, "DarkMode_Explorer", null);
        // PaintBars runs whether or not a handle exists: it filters the control types itself, and
        // its Follower painters attach once a handle appears.
        PaintBars(c);
    }

    /// <summary>Dark colors, selection, header and scrollbars for a ListView.</summary>
    internal static void Style(ListView list) {
        // These colors are set on every call; the ListPainter and the scrollbar painting below are
        // attached only on the first call.
        list.BackColor = FX64_Utility.DarkBackground;
        list.ForeColor = Text;
        list.GridLines = false;

        // FX64_ListViewWithSelection paints the background of selected items itself.
        if (list is FX64_ListViewWithSelection own) {
            // Set before the FirstTime check, so a repeated call updates the selection colors as
            // well.
            own.SelectionBackColor = SelectionBack;
            own.SelectionForeColor = SelectionText;
        }
        if (!FirstTime(list)) return;
        // The painter subclasses the list's window and reattaches when the handle is recreated;
        // Release on Disposed detaches both the list window and the header window.
        ListPainter painter = new(list);
        list.Disposed += (s, e) => painter.Release();
        // A ListView always qualifies in PaintBars, so its frame and scrollbars get a
        // NonClientPainter.
        PaintBars(list);
    }

    /// <summary>
    /// Flat dark plain buttons, and a readable disabled state for buttons, check boxes,
    /// radio buttons and labels. Image buttons only get the dark border.
    /// </summary>
    internal static void StyleStates(Control c) {
        // Exact type test: classes derived from Button skip this block, and the needsPaint test
        // below also fails for them, so they are not restyled at all.
        if (c.GetType() == typeof(Button)) {
            Button button = (Button)c;
            // A button with a background image, or with an image and no text, keeps its look; only
            // the flat border color is set, which shows only if its FlatStyle is already Flat.
            if (button.BackgroundImage != null || (button.Image != null && string.IsNullOrEmpty(button.Text))) {
                button.FlatAppearance.BorderColor = Border;
                return;
            }
            // UseVisualStyleBackColor has to be false, or the visual style would override the dark
            // BackColor.
            button.UseVisualStyleBackColor = false;
            button.FlatStyle = FlatStyle.Flat;
            button.BackColor = ButtonBack;
            button.ForeColor = Text;
            button.FlatAppearance.BorderColor = Border;
            button.FlatAppearance.MouseOverBackColor = ButtonHover;
            button.FlatAppearance.MouseDownBackColor = ButtonPressed;
            // A button with both an image and text keeps the flat dark look but returns before
            // PaintDisabled is attached; that painter fills the inset client area and would cover
            // the image.
            if (button.Image != null) return;
        }
        // Only exact Button and Label types, plus check boxes, radio buttons and other ButtonBase
        // kinds without an image, get the disabled painter. A Label with an image is excluded, and
        // so is any class derived from Label, because of the exact type test.
        bool needsPaint = (c is Button && c.GetType() == typeof(Button))
            || (c is Label && c.GetType() == typeof(Label) && ((Label)c).Image == null)
            || (c is ButtonBase && c is not Button && ((ButtonBase)c).Image == null);
        // FirstTime is checked last, so a control that needs no painter is never recorded in
        // Hooked.
        if (!needsPaint || !FirstTime(c)) return;
        c.Paint += PaintDisabled;
        // Repainting on every Enabled change makes the grey text appear or disappear at once.
        c.EnabledChanged += (s, e) => ((Control)s).Invalidate();
    }

    /// <summary>Paints the text of a disabled control in a readable grey in dark mode.</summary>
    static void PaintDisabled(object sender, PaintEventArgs e) {
        Control c = (Control)sender;
        // Returns for enabled controls, empty text or light mode, leaving the control's own
        // rendering as it is; otherwise the handler paints over it.
        if (c.Enabled || string.IsNullOrEmpty(c.Text) || !IsDark) return;

        Rectangle rect = c.ClientRectangle;
        Color back = c.BackColor;
        // Default flags; buttons add centering below, while check boxes and radio buttons keep
        // these flags with a narrower rectangle.
        TextFormatFlags flags = TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl | TextFormatFlags.SingleLine;

        // Buttons render their text centered
        if (c is Button) {
            // The two-pixel inset leaves the flat border of the button uncovered.
            rect.Inflate(-2, -2);
            // ButtonBack instead of BackColor; StyleStates makes the two equal for plain buttons.
            back = ButtonBack;
            flags |= TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
        } else if (c is CheckBox || c is RadioButton) {
            bool plainButton = (c is CheckBox check && check.Appearance == Appearance.Button) || (c is RadioButton radio && radio.Appearance == Appearance.Button);
            ContentAlignment align = (c as CheckBox)?.CheckAlign ?? ((RadioButton)c).CheckAlign;
            if (plainButton || align != ContentAlignment.MiddleLeft) return; //the text sits elsewhere, Forms paints it
            // Example: at 96 dpi the indent is 16 + 3 = 19 pixels; at 144 dpi it is 24 + 3 = 27.
            int indent = (int)(16 * c.DeviceDpi / 96f) + 3; //the check square, dpi dependent; text paints to the right of it
            // Math.Max keeps the width at zero for a control narrower than the indent.
            rect = new Rectangle(indent, 0, Math.Max(0, c.Width - indent), c.Height);
        } else if (c is Label label) {
            // Labels replace the default flags entirely, dropping WordBreak and SingleLine. Only
            // TopCenter and MiddleCenter center horizontally, only MiddleLeft and MiddleCenter
            // center vertically; right and bottom alignments are drawn at the left and top.
            bool horizontalCenter = label.TextAlign == ContentAlignment.TopCenter || label.TextAlign == ContentAlignment.MiddleCenter;
            bool vertical = label.TextAlign == ContentAlignment.MiddleLeft || label.TextAlign == ContentAlignment.MiddleCenter;
            flags = (horizontalCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Default)
                | (vertical ? TextFormatFlags.VerticalCenter : TextFormatFlags.Default);
        }

        // The fill hides the disabled text the control has already drawn, and the grey text then
        // goes on top.
        using (SolidBrush brush = new(back)) e.Graphics.FillRectangle(brush, rect);
        TextRenderer.DrawText(e.Graphics, c.Text, c.Font, rect, TextDisabled, flags);
    }

    /// <summary>
    /// Dark title bar for a form, and dark colors, frames and scrollbars for its input controls.
    /// </summary>
    internal static void ApplyWindow(Form form) {
        // DarkTitle does nothing before the form has a handle; the input controls are styled
        // either way.
        DarkTitle(form);
        // Only the form's children are walked, and Inputs recurses from there, so the form itself
        // gets no colors here.
        foreach (Control child in form.Controls) Inputs(child);
    }

    /// <summary>Dark colors, frames and scrollbars for the input controls of a control tree.</summary>
    static void Inputs(Control c) {
    	// Returns before the recursion as well, so controls hosted inside a grid are not touched
    	// either.
    	if (c is DataGridView) return; //grids are styled by Style(DataGridView)

    	// Scrollbar theming comes before the StaticColor exit, so controls that keep their own
    	// colors still get dark scrollbars.
    	if (c is TreeView || c is ListBox || c is ScrollBar) DarkScrollbars(c);
    	// Controls marked FX64_IStaticColor keep their colors, and their children are not visited,
    	// because this returns before the recursion.
    	if (c is FX64_IStaticColor stat && stat.StaticColor) return;

    	if (c is TextBoxBase box) {
    		box.BackColor = Window;
    		// Read-only boxes get the dimmer header text color, which sets them apart from
    		// editable ones.
    		box.ForeColor = box.ReadOnly ? HeaderText : InputText;
    		if (box.Multiline) DarkScrollbars(box);
    		// The thin windows frame never follows BackColor. A standalone box gets one to match;
    		// inside an UpDownBase the base paints its own frame.
    		if (box.Parent is not UpDownBase && FirstTime(box)) new BorderPainter(box);
    	} else if (c is UpDownBase number) {
            // The spin buttons are a child control next to the text box; both get their own painting.
            number.BackColor = Window;
            // Painters created with a bare new stay alive through the handlers their Follower
            // constructor attaches to the control, so nothing else needs to hold them.
            number.ForeColor = InputText;
            // The frame painter draws on the UpDownBase itself; every child that is not the edit
            // box gets a SpinPainter, and the children are only enumerated on the first call.
            if (FirstTime(number)) {
                new FramePainter(number);
                foreach (Control part in number.Controls) if (part is not TextBoxBase) new SpinPainter(part);
            }
        } else if (c is TabControl tabs) {
            // Only tab controls left to system drawing get a TabPainter; an owner-drawn one keeps
            // its own painting. Its pages are still visited by the recursion below.
            if (tabs.DrawMode == TabDrawMode.Normal && FirstTime(tabs)) new TabPainter(tabs);
        } else if (c is not CheckBox && c is not RadioButton && (c is not ScrollableControl scroll || c is Form || !scroll.AutoScroll)) {
            // A ComboPainter is attached only to a combo that Forms draws itself and that has a
            // dropdown; owner-drawn combos and the Simple style get the two colors only.
            if (c is ComboBox combo) {
                combo.BackColor = Window;
                combo.ForeColor = InputText;
                // Forms takes text and the dropdown of a fixed-color combo from the
                // theme, this is where the dark BackColor above never gets through.
                if (combo.DrawMode == DrawMode.Normal && combo.DropDownStyle != ComboBoxStyle.Simple && FirstTime(combo)) new ComboPainter(combo);
            }
        } else DarkScrollbars(c); //check boxes, radio buttons and auto-scrolling containers
        // The recursion runs after every branch except the grid and StaticColor exits, so nested
        // panels, group boxes and tab pages are styled as well.
        foreach (Control child in c.Controls) Inputs(child);
    }

    /// <summary>Title bar and caption buttons via the documented Desktop Window Manager attribute, with a fallback for older Windows 10 builds.</summary>
    static void DarkTitle(Form form) {
        // Without a handle nothing is sent, and the title bar stays light until a later call.
        if (!form.IsHandleCreated) return;
        // Passed by reference as a four-byte BOOL set to true.
        int enabled = 1;
        // Attribute 20 is the documented one; older Windows 10 builds only know 19.
        if (NativeMethods.DwmSetWindowAttribute(form.Handle, 20, ref enabled, sizeof(int)) != 0) {
            // Tried only when attribute 20 returns a failure HRESULT; the result of this second
            // call is not checked.
            NativeMethods.DwmSetWindowAttribute(form.Handle, 19, ref enabled, sizeof(int));
        }
        // A frame change has the system paint the non-client area again.
        NativeMethods.SetWindowPos(form.Handle, IntPtr.Zero, 0, 0, 0, 0, 0x0001 | 0x0002 | 0x0004 | 0x0010 | 0x0020);
    }

    /// <summary>Own painting of the scrollbars of a list, multiline text box, auto-scrolling container or scrollbar control, once per control.</summary>
    static void PaintBars(Control c) {
        // Only controls that scroll through their own non-client area qualify. A Form is excluded
        // even with AutoScroll, so its title bar and frame stay under system painting.
        bool scrolls = c is ListView || c is TreeView || c is ListBox || (c is TextBoxBase box && box.Multiline)
            || (c is ScrollableControl scroll && c is not Form && scroll.AutoScroll);
        // ScrollBar controls pass as well and take the separate branch below.
        if (!scrolls && c is not ScrollBar) return;
        // OwnBars stores the painter as its value, at most one per control, so repeated calls from
        // Style, DarkScrollbars and ami never attach a second one.
        if (OwnBars.TryGetValue(c, out _)) return;
        if (c is ScrollBar bar) {
            // A standalone scrollbar is entirely client area, so BarPainter paints the whole
            // control instead of a non-client strip.
            OwnBars.Add(c, new BarPainter(bar));
            return;
        }
        OwnBars.Add(c, new NonClientPainter(c));
    }

    /// <summary>Fills the corner between the visible horizontal and vertical scrollbar child controls.</summary>
    static void PaintCorner(object? sender, PaintEventArgs e) {
        // The handler stays attached in light mode and simply skips drawing.
        if (!IsDark) return;
        ScrollBar? horizontal = null;
        ScrollBar? vertical = null;
        // If a grid had several visible bars of one orientation, the last one found would be used.
        foreach (Control child in ((Control)sender!).Controls) {
            if (child is HScrollBar h && h.Visible) horizontal = h;
            else if (child is VScrollBar v && v.Visible) vertical = v;
        }
        // Both bars must be visible; with only one there is no corner to fill.
        if (horizontal == null || vertical == null) return;
        // Example: a vertical bar at Left 383, Width 17 and a horizontal bar at Top 283, Height 17
        // give a 17 by 17 square at (383, 283).
        using (SolidBrush brush = new(HeaderBack))
            e.Graphics.FillRectangle(brush, vertical.Left, horizontal.Top, vertical.Width, horizontal.Height);
    }

    /// <summary>
    /// Dark scrollbars for every dark form of the given assembly, checked whenever the application is idle. Disposing the result stops it.
    /// </summary>
    internal static IDisposable BarsInDialogsOf(string assemblyName) {
        // The handler runs on every idle pass, so forms opened later are covered as soon as the
        // message loop goes idle; ami skips controls that already have an entry in OwnBars.
        EventHandler idle = (sender, e) => {
            // Exceptions are logged and swallowed, so one failing pass does not stop the later
            // ones.
            try {
                // Forms are matched by the simple name of the assembly that defines their type and
                // by a BackColor brightness below 0.5. Example: RGB 44, 52, 65 has brightness (65
                // + 44) / 2 / 255, about 0.21, and qualifies.
                foreach (Form open in Application.OpenForms) if (open.GetType().Assembly.GetName().Name == assemblyName && open.BackColor.GetBrightness() < 0.5f) ami(open);
            } catch (Exception ex) { FX64_Utility.LogException(ex, "BarsInDialogsOf"); }
        };
        // The handler stays subscribed until the returned object is disposed; Release runs the
        // removal once, so a second Dispose does nothing.
        Application.Idle += idle;
        return new Release(() => Application.Idle -= idle);
    }

    /// <summary>Dark scrollbars for every list and multiline text box below a control, recursively.</summary>
    internal static void ami(Control parent) {
        // Every child is descended into, but only the four kinds named below are themed.
        foreach (Control child in parent.Controls) {
            if (child is ListView || child is TreeView || child is ListBox || (child is TextBoxBase multiline && multiline.Multiline)) {
                // ListView, TreeView, ListBox and multiline text boxes always get a painter in
                // PaintBars, so OwnBars keeps later idle passes from theming them again.
                if (!OwnBars.TryGetValue(child, out _)) DarkScrollbars(child);
            }
            ami(child);
        }
    }

    /// <summary>
    /// Controls whose handlers and painters have been attached, keyed weakly so collected controls
    /// drop out.
    /// </summary>
    static readonly ConditionalWeakTable<Control, object> Hooked = new();

    /// <summary>
    /// Scrollbar painter per control; the table keeps the painter referenced for as long as its
    /// control is alive.
    /// </summary>
    static readonly ConditionalWeakTable<Control, object> OwnBars = new();

    /// <summary>
    /// Draws one scrollbar into bar, given in g's coordinates: track fill, a chevron at each arrow
    /// button, then the thumb. The thumb offsets in info are relative to the start of the bar.
    /// </summary>
    static void DrawBar(Graphics g, Rectangle bar, bool horizontal, ref SCROLLBARINFO info) {
        // Length of each arrow button along the bar, clamped to 1 when the system reports none.
        int arrow = Math.Max(1, info.dxyLineButton);
        float thickness = horizontal ? bar.Height : bar.Width;

        using (SolidBrush back = new(HeaderBack))
            g.FillRectangle(back, bar);

        // Pen width and chevron size grow with the bar's thickness and have minimums for thin
        // bars. Example: a 17-pixel bar gives a pen of 1.7 and a reach of about 2.83; a 12-pixel
        // bar stays at 1.5 and 2.5.
        using (Pen pen = new(TextDisabled, Math.Max(1.5f, thickness / 10f))) {
            pen.StartCap = pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
            pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            float reach = Math.Max(2.5f, thickness / 6f);
            if (horizontal) {
                float y = bar.Top + bar.Height / 2f;
                // Each chevron is centered in its arrow button, half an arrow length in from each
                // end of the bar.
                float left = bar.Left + arrow / 2f;
                float right = bar.Right - arrow / 2f;
                // The left chevron points left, with its tip at left - reach / 2 and its arms at
                // left + reach / 2 above and below; the right one mirrors it.
                g.DrawLines(pen, new PointF[] { new(left + reach / 2f, y - reach), new(left - reach / 2f, y), new(left + reach / 2f, y + reach) });
                g.DrawLines(pen, new PointF[] { new(right - reach / 2f, y - reach), new(right + reach / 2f, y), new(right - reach / 2f, y + reach) });
            } else {
                float x = bar.Left + bar.Width / 2f;
                float top = bar.Top + arrow / 2f;
                float bottom = bar.Bottom - arrow / 2f;
                // Up chevron at the top, down chevron at the bottom, mirroring the horizontal case
                // on the other axis.
                g.DrawLines(pen, new PointF[] { new(x - reach, top + reach / 2f), new(x, top - reach / 2f), new(x + reach, top + reach / 2f) });
                g.DrawLines(pen, new PointF[] { new(x - reach, bottom - reach / 2f), new(x, bottom + reach / 2f), new(x + reach, bottom - reach / 2f) });
            }
            // Restored because NonClientPainter draws both bars and the corner with the same
            // Graphics.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
        }

        //Thumb stays unpainted if the unavailable state flag is set, e.g. nothing to scroll.
        if ((info.rgstate[0] & 1) != 0 || info.xyThumbBottom <= info.xyThumbTop) return;

        // The thumb runs from xyThumbTop to xyThumbBottom along the bar and is inset by 2 pixels
        // across it. Example: a vertical bar 17 wide at Left 0 with offsets 40 and 90 gives a
        // rectangle at (2, 40), 13 wide and 50 high.
        Rectangle thumb = horizontal
            ? new(bar.Left + info.xyThumbTop, bar.Top + 2, info.xyThumbBottom - info.xyThumbTop, bar.Height - 4)
            : new(bar.Left + 2, bar.Top + info.xyThumbTop, bar.Width - 4, info.xyThumbBottom - info.xyThumbTop);
        using (SolidBrush brush = new(Border))
            g.FillRectangle(brush, thumb);
    }

    /// <summary>
    /// Fills info for one scrollbar object of a window and reports whether it can be drawn: the
    /// call must succeed and the bar must not be flagged invisible.
    /// </summary>
    static bool BarInfo(nint window, int idObject, out SCROLLBARINFO info) {
        // cbSize must hold the structure size for the call to accept it, and rgstate is allocated
        // with the six entries the marshaler copies.
        info = new() { cbSize = Marshal.SizeOf(typeof(SCROLLBARINFO)), rgstate = new int[6] };
        // rgstate[0] describes the scrollbar as a whole; the later entries belong to its parts.
        return GetScrollBarInfo(window, idObject, ref info) && (info.rgstate[0] & /*STATE_SYSTEM_INVISIBLE*/ 0x8000) == 0;
    }

    [DllImport("user32.dll")]
    static extern bool GetScrollBarInfo(nint window, int idObject, ref SCROLLBARINFO info);

    [StructLayout(LayoutKind.Sequential)]
    struct SCROLLBARINFO {
        public int cbSize;
        public NativeMethods.RECT rcScrollBar;
        public int dxyLineButton;
        public int xyThumbTop;
        public int xyThumbBottom;
        public int reserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public int[] rgstate;
    }

    /// <summary>
    /// Dark theme, dark header and dark selection for a ListView, through its window messages.
    /// </summary>
    sealed class ListPainter : NativeWindow {
        /// <summary>
        /// The list whose window is subclassed; _header is the painter of the list's header child
        /// window and is set once that window exists.
        /// </summary>
        readonly ListView _list;
        HeaderPainter? _header;

        /// <summary>
        /// Attaches now if the handle exists, otherwise on HandleCreated; HandleDestroyed releases
        /// both windows, so a recreated handle is picked up fresh.
        /// </summary>
        internal ListPainter(ListView list) {
            _list = list;
            list.HandleCreated += (s, e) => Assign();
            list.HandleDestroyed += (s, e) => Release();
            Assign();
        }

        void Assign() {
            if (!_list.IsHandleCreated) return;
            // Reassigning only for a new handle lets Assign run repeatedly, and the dark Explorer
            // theme is set once per handle.
            if (Handle != _list.Handle) {
                Release();
                AssignHandle(_list.Handle);
                NativeMethods.SetWindowTheme(_list.Handle, "DarkMode_Explorer", null);
            }
            // The header is looked up on every Assign because it may not exist yet the first time.
            AssignHeader();
        }

        void AssignHeader() {
            // A zero result means there is no header yet; WndProc then retries after each paint.
            nint header = NativeMethods.SendMessage(_list.Handle, /*LVM_GETHEADER*/ 0x1000 + 31, 0, 0);
            // Already subclassing this same header, so there is nothing to do.
            if (header == IntPtr.Zero || (_header != null && _header.Handle == header)) return;
            // A different header handle replaces the old painter, which is released first.
            _header?.Release();
            _header = new HeaderPainter(_list);
            _header.AssignHandle(header);
        }

        internal void Release() {
            _header?.Release();
            _header = null;
            // Release runs on HandleDestroyed and on Disposed, so it only detaches when a handle
            // is actually held.
            if (Handle != IntPtr.Zero) ReleaseHandle();
        }

        protected override void WndProc(ref Message m) {
            // Forms sends a control's own notifications back to its window with WM_REFLECT added,
            // which is the value tested here. CustomDraw filters by code and stage, and
            // owner-drawn lists are left to their own drawing.
            if (m.Msg == /*WM_NOTIFY*/ 0x204E && !_list.OwnerDraw && CustomDraw(ref m)) return;
            base.WndProc(ref m);
            // The header window may only exist after the first paint.
            if (_header == null && m.Msg == /*WM_PAINT*/ 0x000F) AssignHeader();
        }

        bool CustomDraw(ref Message m) {
            // The common header is read first; any code other than NM_CUSTOMDRAW goes on to the
            // list's default handling.
            NativeMethods.NMHDR hdr = (NativeMethods.NMHDR)Marshal.PtrToStructure(m.LParam, typeof(NativeMethods.NMHDR));
            if (hdr.code != /*NM_CUSTOMDRAW*/ -12) return false;

            NativeMethods.NMLVCUSTOMDRAW cd = (NativeMethods.NMLVCUSTOMDRAW)Marshal.PtrToStructure(m.LParam, typeof(NativeMethods.NMLVCUSTOMDRAW));
            // Only the per-item prepaint stage is changed; every other stage takes the list's own
            // handling.
            if (cd.nmcd.dwDrawStage != /*CDDS_ITEMPREPAINT*/ 0x10001) return false;
            int item = (int)cd.nmcd.dwItemSpec;
            // Negative indices, indices past the item list in non-virtual mode, and unselected
            // items keep the default drawing.
            if (item < 0 || (!_list.VirtualMode && item >= _list.Items.Count) || !_list.SelectedIndices.Contains(item)) return false;

            // Focus chooses between the bright and the dimmed selection color, as in the
            // DataGridView styling.
            Color back = _list.Focused ? SelectionBack : SelectionBackInactive;
            using (Graphics g = Graphics.FromHdc(cd.nmcd.hdc))
            using (SolidBrush brush = new(back))
                g.FillRectangle(brush, Rectangle.FromLTRB(cd.nmcd.rc.Left, cd.nmcd.rc.Top, cd.nmcd.rc.Right, cd.nmcd.rc.Bottom));
            // Text color and text background are written back so the list draws the item text in
            // white on the same color as the filled rectangle.
            cd.clrText = ColorTranslator.ToWin32(SelectionText);
            cd.clrTextBk = ColorTranslator.ToWin32(back);
            // Clearing the selected and focus state bits keeps the list from painting its light
            // selection over the dark fill.
            cd.nmcd.uItemState &= ~/*CDIS_SELECTED*/ 0x0001 & ~/*CDIS_FOCUS*/ 0x0010;
            // false, because the old contents hold no allocated memory to free before being
            // overwritten.
            Marshal.StructureToPtr(cd, m.LParam, false);
            m.Result = (IntPtr)2; //CDRF_NEWFONT
            return true;
        }
    }

    /// <summary>Dark header of a ListView: background, column dividers and column texts.</summary>
    sealed class HeaderPainter : NativeWindow {
        /// <summary>
        /// Column texts, alignments and the font come from the ListView, not from the header
        /// window.
        /// </summary>
        readonly ListView _list;

        internal HeaderPainter(ListView list) => _list = list;

        internal void Release() {
            if (Handle != IntPtr.Zero) ReleaseHandle();
        }

        protected override void WndProc(ref Message m) {
            if (m.Msg == /*WM_ERASEBKGND*/ 0x0014) { m.Result = (IntPtr)1; return; } //everything is filled with PAINT
            if (m.Msg != /*WM_PAINT*/ 0x000F) { base.WndProc(ref m); return; }

            // EndPaint sits in finally so the paint cycle started by BeginPaint is always closed,
            // even if drawing throws.
            IntPtr hdc = NativeMethods.BeginPaint(Handle, out NativeMethods.PAINTSTRUCT paint);
            try {
                using (Graphics g = Graphics.FromHdc(hdc)) Paint(g);
            } finally {
                NativeMethods.EndPaint(Handle, ref paint);
            }
            // Zero marks the paint as handled; the header's default painting never runs.
            m.Result = IntPtr.Zero;
        }

        void Paint(Graphics g) {
            // The fill covers the whole client area, including the empty space right of the last
            // column.
            NativeMethods.GetClientRect(Handle, out NativeMethods.RECT client);
            using (SolidBrush brush = new(HeaderBack))
                g.FillRectangle(brush, 0, 0, client.Right, client.Bottom);

            using (Pen divider = new(Separator)) {
                for (int i = 0; i < _list.Columns.Count; i++) {
                    NativeMethods.RECT item = new();
                    // HDM_GETITEMRECT fills item by reference; a zero result means no rectangle
                    // for that index, and the column is skipped.
                    if (NativeMethods.SendMessage(Handle, /*HDM_GETITEMRECT*/ 0x1200 + 7, i, ref item) == IntPtr.Zero) continue;
                    // Divider one pixel inside the item's right edge, shortened by 2 pixels at the
                    // top and 3 at the bottom.
                    g.DrawLine(divider, item.Right - 1, item.Top + 2, item.Right - 1, item.Bottom - 3);

                    ColumnHeader column = _list.Columns[i];
                    TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
                    if (column.TextAlign == HorizontalAlignment.Right) flags |= TextFormatFlags.Right;
                    else if (column.TextAlign == HorizontalAlignment.Center) flags |= TextFormatFlags.HorizontalCenter;
                    // The text is inset 6 pixels on each side. Example: a column from 0 to 100
                    // gives a text area starting at 6 and 88 wide; a column narrower than 12
                    // pixels gets width 0.
                    Rectangle text = new(item.Left + 6, item.Top, Math.Max(0, item.Right - item.Left - 12), item.Bottom - item.Top);
                    TextRenderer.DrawText(g, column.Text, _list.Font, text, HeaderText, flags);
                }
                // The bottom line separates the header from the rows.
                g.DrawLine(divider, 0, client.Bottom - 1, client.Right, client.Bottom - 1);
            }
        }
    }

    /// <summary>Base of the painters that subclass a control's window and follow its handle.</summary>
    abstract class Follower : NativeWindow {
        /// <summary>
        /// The control whose window is subclassed; derived painters read its properties while
        /// painting.
        /// </summary>
        protected readonly Control Target;

        /// <summary>
        /// These handlers keep the subclass on the current handle, and they also keep the painter
        /// referenced from the control, so callers may discard the new object.
        /// </summary>
        protected Follower(Control target) {
            Target = target;
            target.HandleCreated += (s, e) => Assign();
            target.HandleDestroyed += (s, e) => Release();
            target.Disposed += (s, e) => Release();
            Assign();
        }

        void Assign() {
            // Returns when there is no handle or the current one is already subclassed, so
            // repeated HandleCreated events do not reattach.
            if (!Target.IsHandleCreated || Handle == Target.Handle) return;
            // A NativeWindow holds one handle at a time, so any earlier one is released first.
            Release();
            AssignHandle(Target.Handle);
            // Have the frame recalculated and painted anew.
            NativeMethods.SetWindowPos(Handle, IntPtr.Zero, 0, 0, 0, 0,
                /*SWP_NOSIZE|SWP_NOMOVE|SWP_NOZORDER|SWP_NOACTIVATE|SWP_FRAMECHANGED*/ 0x0001 | 0x0002 | 0x0004 | 0x0010 | 0x0020);
            // SetWindowPos above has the frame redrawn; Invalidate repaints the client area.
            Target.Invalidate();
        }

        void Release() {
            if (Handle != IntPtr.Zero) ReleaseHandle();
        }
    }

    /// <summary>Dark tab strip and frame of a TabControl, painted in place of the stock white one.</summary>
    sealed class TabPainter : Follower {
        /// <summary>
        /// Repaints on every selection change so the accent moves to the new tab.
        /// </summary>
        internal TabPainter(TabControl tabs) : base(tabs) => tabs.SelectedIndexChanged += (s, e) => tabs.Invalidate();

        protected override void WndProc(ref Message m) {
            // Background erasing is skipped because WM_PAINT fills the whole client area itself.
            if (m.Msg == /*WM_ERASEBKGND*/ 0x0014) { m.Result = (IntPtr)1; return; }
            if (m.Msg != /*WM_PAINT*/ 0x000F) { base.WndProc(ref m); return; }

            IntPtr hdc = NativeMethods.BeginPaint(Handle, out NativeMethods.PAINTSTRUCT paint);
            try {
                using (Graphics g = Graphics.FromHdc(hdc)) Paint(g, (TabControl)Target);
            } finally {
                NativeMethods.EndPaint(Handle, ref paint);
            }
            m.Result = IntPtr.Zero;
        }

        static void Paint(Graphics g, TabControl tabs) {
            Color back = FX64_Utility.DarkBackground;
            // Everything is drawn from scratch: background, the page frame, then each tab on top.
            using (SolidBrush brush = new(back)) g.FillRectangle(brush, tabs.ClientRectangle);
            // The frame sits 2 pixels outside DisplayRectangle, the area used by the pages.
            // Example: a display area at (4, 24), 192 by 72, gives a frame drawn from (2, 22), 195
            // by 75.
            Rectangle area = Rectangle.Inflate(tabs.DisplayRectangle, 2, 2);
            using (Pen frame = new(Separator)) g.DrawRectangle(frame, area.X, area.Y, area.Width - 1, area.Height - 1);

            for (int i = 0; i < tabs.TabCount; i++) {
                Rectangle tab = tabs.GetTabRect(i);
                bool selected = i == tabs.SelectedIndex;
                using (SolidBrush brush = new(selected ? back : HeaderBack))
                    g.FillRectangle(brush, tab);
                using (Pen frame = new(Separator))
                    g.DrawRectangle(frame, tab.X, tab.Y, tab.Width - 1, tab.Height - 1);
                // The selected tab gets a 3-pixel accent line along its top, and its bottom edge
                // is erased in the page color so the tab joins the page.
                if (selected) {
                    using (SolidBrush accent = new(Accent))
                        g.FillRectangle(accent, tab.X, tab.Y, tab.Width, 3);
                    using (SolidBrush erase = new(back))
                        g.FillRectangle(erase, tab.X + 1, tab.Bottom - 1, tab.Width - 2, 3);
                }
                // The selected tab's text uses the brighter Text color, the others the header
                // color.
                TextRenderer.DrawText(g, tabs.TabPages[i].Text, tabs.Font, tab, selected ? Text : HeaderText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis);
            }
        }
    }

    /// <summary>Dark frame of a text box with BorderStyle FixedSingle (1 Px) or Fixed3D (2 Px), Accent colored while focused.</summary>
    sealed class BorderPainter : Follower {
        internal BorderPainter(TextBoxBase box) : base(box) { }

        /// <summary>
        /// The system paints first, then the frame is drawn over its result on the messages listed
        /// below.
        /// </summary>
        protected override void WndProc(ref Message m) {
            base.WndProc(ref m);
            // Only non-client paint, focus changes and size changes redraw the frame; a focus
            // change swaps Accent and Separator.
            if (m.Msg != /*WM_NCPAINT*/ 0x0085 && m.Msg != /*WM_SETFOCUS*/ 0x0007
                && m.Msg != /*WM_KILLFOCUS*/ 0x0008 && m.Msg != /*WM_SIZE*/ 0x0005) return;

            TextBoxBase box = (TextBoxBase)Target;
            // Thickness by BorderStyle; a box with BorderStyle None gets no frame.
            int thickness = box.BorderStyle == BorderStyle.Fixed3D ? 2 : box.BorderStyle == BorderStyle.FixedSingle ? 1 : 0;
            if (thickness == 0 || Handle == IntPtr.Zero) return;

            // A window DC reaches the non-client area where the frame lies, which a client DC does
            // not.
            IntPtr hdc = NativeMethods.GetWindowDC(Handle);
            if (hdc == IntPtr.Zero) return;
            try {
                NativeMethods.GetWindowRect(Handle, out NativeMethods.RECT window);
                using Graphics g = Graphics.FromHdc(hdc);
                using Pen accent = new(box.Focused ? Accent : Separator);
                using Pen erase = new(box.BackColor);
                // Outer ring in Accent or Separator, and for Fixed3D a second ring in the box's
                // BackColor. Example: a 100 by 23 box draws a 99 by 22 rectangle at 0, then a 97
                // by 20 rectangle at 1.
                for (int i = 0; i < thickness; i++)
                    g.DrawRectangle(i == 0 ? accent : erase, i, i,
                        window.Right - window.Left - 1 - 2 * i, window.Bottom - window.Top - 1 - 2 * i);
            } finally {
                // The DC from GetWindowDC is released in finally, even when drawing throws.
                NativeMethods.ReleaseDC(Handle, hdc);
            }
        }
    }

    /// <summary>Own dark frame of an <see cref="UpDownBase"/>, drawn over its 3D system frame.</summary>
    sealed class FramePainter : Follower {
        internal FramePainter(UpDownBase number) : base(number) { }

        protected override void WndProc(ref Message m) {
            // Drawing after the system's WM_PAINT puts this frame on top of the 3D one.
            base.WndProc(ref m);
            if (m.Msg != /*WM_PAINT*/ 0x000F || Handle == IntPtr.Zero) return;
            using Graphics g = Graphics.FromHwnd(Handle);
            using Pen outer = new(Separator);
            using Pen inner = new(Window); //covers the inner line of the 3D frame
            // Outer ring in Separator, second ring in Window to blend with the input background.
            g.DrawRectangle(outer, 0, 0, Target.Width - 1, Target.Height - 1);
            g.DrawRectangle(inner, 1, 1, Target.Width - 3, Target.Height - 3);
        }
    }

    /// <summary>
    /// Dark up/down spin buttons of an <see cref="UpDownBase"/> in place of the white 3D buttons painted by Forms.
    /// </summary>
    sealed class SpinPainter : Follower {
        internal SpinPainter(Control buttons) : base(buttons) { }

        protected override void WndProc(ref Message m) {
            // Erasing is skipped because the whole client area is filled in WM_PAINT.
            if (m.Msg == /*WM_ERASEBKGND*/ 0x0014) { m.Result = (IntPtr)1; return; }
            if (m.Msg != /*WM_PAINT*/ 0x000F) { base.WndProc(ref m); return; }

            IntPtr hdc = NativeMethods.BeginPaint(Handle, out NativeMethods.PAINTSTRUCT paint);
            try {
                using Graphics g = Graphics.FromHdc(hdc);
                Rectangle area = Target.ClientRectangle;
                using (SolidBrush brush = new(ButtonBack))
                    g.FillRectangle(brush, area);
                // A line at half height separates the up and down halves.
                using (Pen divider = new(Separator))
                    g.DrawLine(divider, 0, area.Height / 2, area.Width, area.Height / 2);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // The arrows follow the enabled state of the UpDownBase parent, not the spin
                // control's own state.
                bool enabled = Target.Parent == null || Target.Parent.Enabled;
                float center = area.Width / 2f;
                // Each arrow is centered in its half, at a quarter and three quarters of the
                // height. Example: a control 20 pixels tall puts the up chevron at 5 and the down
                // chevron at 15, each 6 pixels wide and 3 tall.
                float up = area.Height / 4f;
                float down = area.Height * 3 / 4f;
                using (Pen arrow = new(enabled ? Text : TextDisabled, 1.4f)) {
                    g.DrawLines(arrow, new PointF[] { new(center - 3, up + 1.5f), new(center, up - 1.5f), new(center + 3, up + 1.5f) });
                    g.DrawLines(arrow, new PointF[] { new(center - 3, down - 1.5f), new(center, down + 1.5f), new(center + 3, down - 1.5f) });
                }
            } finally {
                NativeMethods.EndPaint(Handle, ref paint);
            }
            m.Result = IntPtr.Zero;
        }
    }

    /// <summary>
    /// Recolors a <see cref="ComboBox"/> from the inside: edit colors, dark dropdown list, own painting of text, arrow button and frame.
    /// </summary>
    sealed class ComboPainter : NativeWindow {
        /// <summary>
        /// One GDI brush in the Window color, created when first needed and shared by every combo
        /// box, returned for the color messages.
        /// </summary>
        static nint _brush;

        readonly ComboBox _combo;

        /// <summary>
        /// Follows the handle lifecycle the same way Follower does, and repaints on focus and
        /// enabled changes.
        /// </summary>
        internal ComboPainter(ComboBox combo) {
            _combo = combo;
            combo.HandleCreated += (s, e) => Assign();
            combo.HandleDestroyed += (s, e) => Release();
            // Focus and enabled state change the frame and text colors.
            combo.GotFocus += (s, e) => combo.Invalidate();
            combo.LostFocus += (s, e) => combo.Invalidate();
            combo.EnabledChanged += (s, e) => combo.Invalidate();
            Assign();
            combo.Disposed += (s, e) => Release();
        }

        void Assign() {
            // The combo's window is subclassed once per handle.
            if (!_combo.IsHandleCreated || Handle == _combo.Handle) return;
            Release();
            AssignHandle(_combo.Handle);
            NativeMethods.COMBOBOXINFO info = new() { cbSize = Marshal.SizeOf(typeof(NativeMethods.COMBOBOXINFO)) };
            // GetComboBoxInfo relies on cbSize being set above; if it fails, the dropdown list
            // keeps its theme but the combo is still painted.
            if (NativeMethods.GetComboBoxInfo(_combo.Handle, ref info)) {
                //The dropdown list is a window of its own and needs the dark theme itself
                NativeMethods.SetWindowTheme(info.hwndList, "DarkMode_Explorer", null);
            }
            // Invalidate makes the new painting show at once.
            _combo.Invalidate();
        }

        void Release() {
            if (Handle != IntPtr.Zero) ReleaseHandle();
        }

        protected override void WndProc(ref Message m) {
            const int WM_CTLCOLOREDIT = 0x0133, WM_CTLCOLORLISTBOX = 0x0134, WM_CTLCOLORSTATIC = 0x0138;
            // Edit part and dropdown list take their colors from these messages, not from BackColor.
            if (m.Msg == WM_CTLCOLOREDIT || m.Msg == WM_CTLCOLORLISTBOX || m.Msg == WM_CTLCOLORSTATIC) {
                // WParam carries the DC of the edit or list part being painted; text and text
                // background are set on it directly.
                NativeMethods.SetTextColor(m.WParam, ColorTranslator.ToWin32(_combo.Enabled ? InputText : TextDisabled));
                NativeMethods.SetBkColor(m.WParam, ColorTranslator.ToWin32(Window));
                // The returned brush handle gives the system the fill for the rest of that part.
                if (_brush == IntPtr.Zero) _brush = NativeMethods.CreateSolidBrush(ColorTranslator.ToWin32(Window));
                m.Result = _brush;
                return;
            }
            // Erasing is skipped because Paint fills the client area itself.
            if (m.Msg == /*WM_ERASEBKGND*/ 0x0014) { m.Result = (IntPtr)1; return; }
            if (m.Msg != /*WM_PAINT*/ 0x000F) { base.WndProc(ref m); return; }

            IntPtr hdc = NativeMethods.BeginPaint(Handle, out NativeMethods.PAINTSTRUCT paint);
            try {
                using (Graphics g = Graphics.FromHdc(hdc)) Paint(g);
            } finally {
                NativeMethods.EndPaint(Handle, ref paint);
            }
            m.Result = IntPtr.Zero;
        }

        void Paint(Graphics g) {
            // Drawn in order: Window background, the selected text for DropDownList only, the
            // arrow button, the chevron, and last the frame, so nothing covers it.
            Rectangle client = _combo.ClientRectangle;
            // The button is as wide as the system vertical scrollbar. Example: with a width of 17
            // and a 121 by 21 client area, the button is at (103, 1), 17 by 19.
            int arrow = SystemInformation.VerticalScrollBarWidth;
            Rectangle button = new(client.Right - arrow - 1, 1, arrow, client.Height - 2);
            using (SolidBrush brush = new(Window))
                g.FillRectangle(brush, client);
            // Only DropDownList draws its text here; with DropDown the edit child window shows the
            // text in the colors set through WM_CTLCOLOREDIT.
            if (_combo.DropDownStyle == ComboBoxStyle.DropDownList)
                TextRenderer.DrawText(g, _combo.Text, _combo.Font, new Rectangle(3, 1, Math.Max(0, client.Width - arrow - 6), client.Height - 2),
                    _combo.Enabled ? InputText : TextDisabled, TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
            using (SolidBrush brush = new(ButtonBack))
                g.FillRectangle(brush, button);
            float cx = button.Left + button.Width / 2f, cy = button.Top + button.Height / 2f;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (Pen arrow2 = new(_combo.Enabled ? Text : TextDisabled, 1.5f))
                g.DrawLines(arrow2, new PointF[] { new(cx - 3.5f, cy - 1.5f), new(cx, cy + 2), new(cx + 3.5f, cy - 1.5f) });
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            // Accent while focused; the GotFocus and LostFocus handlers trigger the repaint.
            using (Pen frame = new(_combo.Focused ? Accent : Separator))
                g.DrawRectangle(frame, 0, 0, client.Width - 1, client.Height - 1);
        }
    }

    /// <summary>Runs an action once when disposed.</summary>
    sealed class Release : IDisposable {
        /// <summary>
        /// Cleared after the first call, so Dispose runs the action at most once.
        /// </summary>
        Action? _action;
        internal Release(Action action) => _action = action;
        public void Dispose() { _action?.Invoke(); _action = null; }
    }

    /// <summary>Own non-client painting of a control: its frame and its scrollbars.</summary>
    sealed class NonClientPainter : Follower {
        internal NonClientPainter(Control target) : base(target) { }

        protected override void WndProc(ref Message m) {
            //Light mode keeps the system painting.
            if (!IsDark) { base.WndProc(ref m); return; }

            // Non-client painting is replaced entirely, and a zero result marks it as handled.
            switch (m.Msg) {
                case /*WM_NCPAINT*/ 0x0085:
                    Paint();
                    m.Result = IntPtr.Zero;
                    return;
                case /*WM_NCMOUSEMOVE*/ 0x00A0: //swallowed, so the system does not hot-track
                case /*WM_NCMOUSELEAVE*/ 0x02A2: //its light scrollbars over the dark ones
                    m.Result = IntPtr.Zero;
                    return;
            }

            // Messages not handled above always reach the control first; Paint then runs only for
            // the listed ones.
            base.WndProc(ref m);
            // The system may have painted its scrollbars again on these
            switch (m.Msg) {
                case /*WM_SIZE*/ 0x0005:
                case /*WM_SETFOCUS*/ 0x0007:
                case /*WM_KILLFOCUS*/ 0x0008:
                case /*WM_ENABLE*/ 0x000A:
                case /*WM_PAINT*/ 0x000F:
                case /*WM_WINDOWPOSCHANGED*/ 0x0047:
                case /*WM_NCACTIVATE*/ 0x0086:
                case /*WM_NCLBUTTONDOWN*/ 0x00A1:
                case /*WM_NCLBUTTONUP*/ 0x00A2:
                case /*WM_TIMER*/ 0x0113:
                case /*WM_HSCROLL*/ 0x0114:
                case /*WM_VSCROLL*/ 0x0115:
                case /*WM_MOUSEMOVE*/ 0x0200:
                case /*WM_MOUSEWHEEL*/ 0x020A:
                    Paint();
                    return;
            }
        }

        /// <summary>
        /// Draws the frame, both scrollbars and their corner into the window DC in window
        /// coordinates, where (0, 0) is the control's outer top left.
        /// </summary>
        void Paint() {
            if (Handle == IntPtr.Zero) return;
            IntPtr hdc = NativeMethods.GetWindowDC(Handle);
            if (hdc == IntPtr.Zero) return;
            try {
                NativeMethods.GetWindowRect(Handle, out NativeMethods.RECT window);
                int width = window.Right - window.Left, height = window.Bottom - window.Top;
                using Graphics g = Graphics.FromHdc(hdc);

                // Frame by the control's BorderStyle; a 3D frame is two pixels wide.
                BorderStyle border = Target is TextBoxBase box ? box.BorderStyle
                    : Target is ListView list ? list.BorderStyle
                    : Target is TreeView tree ? tree.BorderStyle
                    : Target is ListBox listbox ? listbox.BorderStyle
                    : Target is Panel panel ? panel.BorderStyle : BorderStyle.None;
                int thickness = border == BorderStyle.Fixed3D ? 2 : border == BorderStyle.FixedSingle ? 1 : 0;
                if (thickness > 0) {
                    // Text boxes get a focus-dependent outer ring with their BackColor inside;
                    // other controls get HeaderBack for both rings.
                    bool editable = Target is TextBoxBase;
                    using Pen accent = new(editable ? (Target.Focused ? Accent : Separator) : HeaderBack);
                    using Pen erase = new(editable ? Target.BackColor : HeaderBack); //interior matches the painted control
                    for (int i = 0; i < thickness; i++)
                        g.DrawRectangle(i == 0 ? accent : erase, i, i, width - 1 - 2 * i, height - 1 - 2 * i);
                }

                // Bar returns null for a missing or invisible bar, so the corner is filled only
                // when both bars are present.
                Rectangle? horizontal = Bar(g, window, /*OBJID_HSCROLL*/ -6, true);
                Rectangle? vertical = Bar(g, window, /*OBJID_VSCROLL*/ -5, false);
                if (horizontal != null && vertical != null) { //corner
                    using SolidBrush brush = new(HeaderBack);
                    g.FillRectangle(brush, vertical.Value.Left, horizontal.Value.Top, vertical.Value.Width, horizontal.Value.Height);
                }
            } finally {
                NativeMethods.ReleaseDC(Handle, hdc);
            }
        }

        /// <summary>
        /// Converts the screen rectangle in SCROLLBARINFO to window coordinates by subtracting the
        /// window's top left. Example: a bar at screen left 500 in a window at screen left 300
        /// starts at 200.
        /// </summary>
        Rectangle? Bar(Graphics g, NativeMethods.RECT window, int idObject, bool horizontal) {
            if (!BarInfo(Handle, idObject, out SCROLLBARINFO info)) return null;
            Rectangle bar = Rectangle.FromLTRB(info.rcScrollBar.Left - window.Left, info.rcScrollBar.Top - window.Top,
                info.rcScrollBar.Right - window.Left, info.rcScrollBar.Bottom - window.Top);
            // Empty rectangles, such as a bar of zero size, are not drawn.
            if (bar.Width <= 0 || bar.Height <= 0) return null;
            DrawBar(g, bar, horizontal, ref info);
            return bar;
        }
    }

    /// <summary>Dark painting of a standalone ScrollBar control.</summary>
    sealed class BarPainter : Follower {
        internal BarPainter(ScrollBar bar) : base(bar) { }

        protected override void WndProc(ref Message m) {
            // In light mode every message goes to the system unchanged.
            if (!IsDark) { base.WndProc(ref m); return; }
            if (m.Msg == /*WM_ERASEBKGND*/ 0x0014) { m.Result = (IntPtr)1; return; }
            // WM_PAINT is fully replaced, because the whole client area is the bar.
            if (m.Msg == /*WM_PAINT*/ 0x000F) {
                IntPtr hdc = NativeMethods.BeginPaint(Handle, out NativeMethods.PAINTSTRUCT paint);
                try {
                    using Graphics g = Graphics.FromHdc(hdc);
                    Paint(g);
                } finally {
                    NativeMethods.EndPaint(Handle, ref paint);
                }
                m.Result = IntPtr.Zero;
                return;
            }

            // After these messages the system may paint its own bar outside WM_PAINT, so the dark
            // bar is drawn over it through a window Graphics.
            base.WndProc(ref m);
            switch (m.Msg) {
                case /*WM_SIZE*/ 0x0005:
                case /*WM_SETFOCUS*/ 0x0007:
                case /*WM_KILLFOCUS*/ 0x0008:
                case /*WM_ENABLE*/ 0x000A:
                case /*SBM_SETPOS*/ 0x00E0:
                case /*SBM_SETRANGE*/ 0x00E2:
                case /*SBM_SETRANGEREDRAW*/ 0x00E6:
                case /*SBM_SETSCROLLINFO*/ 0x00E9:
                case /*WM_TIMER*/ 0x0113:
                case /*WM_MOUSEMOVE*/ 0x0200:
                case /*WM_LBUTTONDOWN*/ 0x0201:
                case /*WM_LBUTTONUP*/ 0x0202:
                case /*WM_MOUSELEAVE*/ 0x02A3:
                    if (Handle != IntPtr.Zero) using (Graphics g = Graphics.FromHwnd(Handle)) Paint(g);
                    return;
            }
        }

        void Paint(Graphics g) {
            // OBJID_CLIENT asks for the scrollbar control itself; its thumb offsets match the
            // client area drawn here.
            if (!BarInfo(Handle, /*OBJID_CLIENT*/ -4, out SCROLLBARINFO info)) return;
            DrawBar(g, Target.ClientRectangle, Target is HScrollBar, ref info);
        }
    }

    /// <summary>
    /// Platform calls and structures for user32, gdi32, uxtheme and dwmapi used by the painters.
    /// </summary>
    static class NativeMethods {
        [DllImport("user32.dll")]
        internal static extern nint SendMessage(nint window, int message, nint w, nint l);

        /// <summary>
        /// Overload for messages that fill a RECT, as HDM_GETITEMRECT does.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern nint SendMessage(nint window, int message, nint w, ref RECT l);

        [DllImport("user32.dll")]
        internal static extern nint BeginPaint(nint window, out PAINTSTRUCT paint);

        [DllImport("user32.dll")]
        internal static extern bool EndPaint(nint window, ref PAINTSTRUCT paint);

        [DllImport("user32.dll")]
        internal static extern bool GetClientRect(nint window, out RECT rect);

        [DllImport("user32.dll")]
        internal static extern bool GetWindowRect(nint window, out RECT rect);

        [DllImport("user32.dll")]
        internal static extern nint GetWindowDC(nint window);

        [DllImport("user32.dll")]
        internal static extern int ReleaseDC(nint window, nint hdc);

        [DllImport("user32.dll")]
        internal static extern bool GetComboBoxInfo(nint combo, ref COMBOBOXINFO info);

        [DllImport("user32.dll")]
        internal static extern bool SetWindowPos(nint window, nint after, int x, int y, int cx, int cy, uint flags);

        [DllImport("gdi32.dll")]
        internal static extern int SetTextColor(nint hdc, int color);

        [DllImport("gdi32.dll")]
        internal static extern int SetBkColor(nint hdc, int color);

        [DllImport("gdi32.dll")]
        internal static extern nint CreateSolidBrush(int color);

        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        internal static extern int SetWindowTheme(nint window, string application, string? idList);

        [DllImport("dwmapi.dll")]
        internal static extern int DwmSetWindowAttribute(nint window, int attribute, ref int value, int size);

        /// <summary>
        /// Field order follows the native structures; C# structs default to sequential layout,
        /// which the marshaler relies on.
        /// </summary>
        internal struct COMBOBOXINFO {
            public int cbSize;
            public RECT rcItem;
            public RECT rcButton;
            public int stateButton;
            public nint hwndCombo;
            public nint hwndItem;
            public nint hwndList;
        }

        /// <summary>
        /// NMLVCUSTOMDRAW begins with NMCUSTOMDRAW, which begins with NMHDR, so CustomDraw can read
        /// one LParam as any of the three.
        /// </summary>
        internal struct NMCUSTOMDRAW {
            public NMHDR hdr;
            public int dwDrawStage;
            public nint hdc;
            public RECT rc;
            public nint dwItemSpec;
            public int uItemState;
            public nint lItemlParam;
        }

        internal struct NMHDR {
            public nint hwndFrom;
            public nint idFrom;
            public int code;
        }

        internal struct NMLVCUSTOMDRAW {
            public NMCUSTOMDRAW nmcd;
            public int clrText;
            public int clrTextBk;
        }

        /// <summary>
        /// rgbReserved is a fixed 32-byte array, matching the native PAINTSTRUCT.
        /// </summary>
        internal struct PAINTSTRUCT {
            public nint hdc;
            public int fErase;
            public RECT rcPaint;
            public int fRestore;
            public int fIncUpdate;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)] public byte[] rgbReserved;
        }

        internal struct RECT {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }
    }
}
