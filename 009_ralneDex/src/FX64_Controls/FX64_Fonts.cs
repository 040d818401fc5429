using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
    // Replaces classic GDI faces on forms with Segoe UI and, on request, enlarges the
    // form's layout so the wider face does not clip.
    internal static class FX64_Fonts
    {
        internal const string Family = "Segoe UI";

        // Layout factor for dialogs that are supposed to grow. Segoe UI is wider and taller
        // than the classic faces (Calibri, Tahoma, Arial), so the layout is scaled uniformly
        // by this factor.
        private const float Scale = 1.15f;

        // Font growth for small fonts in resized dialogs, in addition to the fixed Scale.
        private const float Growth = 1.0909091f;

        // Scales a pixel value for a form that was resized by Apply.
        internal static int Fit(this Form form, int value)
        {
            // Only forms that Apply enlarged are in Resized; any other form gets the value
            // unchanged. Example: 100 becomes 115 after Apply(form, true).
            if (!Resized.TryGetValue(form, out _))
            {
                return value;
            }
            return (int)Math.Round((double)(value * Scale));
        }

        /// <summary>
        /// These are the faces that count as classic, matched ignoring case. Fonts in any other
        /// face, Segoe UI included, are never converted.
        /// </summary>
        private static readonly HashSet<string> Old = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "Calibri", "Microsoft Sans Serif", "Tahoma", "Arial", "Verdana", "Trebuchet MS" };
        /// <summary>
        /// Weak tables do not keep their keys alive, so disposed controls drop out. Done marks
        /// controls already watched, Resized marks forms whose layout was scaled, and Crisp marks
        /// controls already switched.
        /// </summary>
        private static readonly ConditionalWeakTable<Control, object> Done = new ConditionalWeakTable<Control, object>();
        private static readonly ConditionalWeakTable<Form, object> Resized = new ConditionalWeakTable<Form, object>();
        private static readonly ConditionalWeakTable<Control, object> Crisp = new ConditionalWeakTable<Control, object>();

        // Switches text controls to GDI text rendering, also for controls added later.
        internal static void CrispText(Control control)
        {
            if (control == null || Crisp.TryGetValue(control, out _))
            {
                return;
            }
            // The control is marked before recursing, so it gets one ControlAdded handler however
            // often CrispText reaches it.
            Crisp.Add(control, new object());
            switch (control)
            {
                case Label label:
                    label.UseCompatibleTextRendering = false;
                    break;
                case ButtonBase button:
                    button.UseCompatibleTextRendering = false;
                    break;
                case GroupBox group:
                    group.UseCompatibleTextRendering = false;
                    break;
                case CheckedListBox check:
                    check.UseCompatibleTextRendering = false;
                    break;
                case PropertyGrid grid:
                    grid.UseCompatibleTextRendering = false;
                    break;
            }
            // This runs inside whatever code adds the control, so errors are logged rather than
            // thrown there.
            control.ControlAdded += (sender, e) => { try { CrispText(e.Control); } catch (Exception ex) { FX64_Utility.LogException(ex); } };
            foreach (Control child in control.Controls)
            {
                CrispText(child);
            }
        }

        // Applies CrispText to the open forms of the given assembly whenever the application
        // is idle. Disposing the result stops it.
        internal static IDisposable CrispTextInDialogsOf(string assemblyName)
        {
            // Idle fires often. Forms already in Crisp return at once, so only a new form costs a
            // full walk.
            EventHandler idle = (sender, e) =>
            {
                try
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        // Compares the simple assembly name with ordinal, case-sensitive equality.
                        if (open.GetType().Assembly.GetName().Name == assemblyName)
                        {
                            CrispText(open);
                        }
                    }
                }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            };
            Application.Idle += idle;
            // Removes the same delegate instance that was added.
            return new Release(() => Application.Idle -= idle);
        }

        // Replaces the classic faces of a form and, with resize, enlarges its layout.
        internal static void Apply(Form form, bool resize)
        {
            // Only the form's own font decides. A form in another face is left alone even if its
            // children use classic faces.
            if (!Old.Contains(form.Font.FontFamily.Name))
            {
                return;
            }
            // Each form is handled once.
            if (Done.TryGetValue(form, out _))
            {
                return;
            }
            // Kept so the window can be re-centered after the size change.
            Size original = form.Size;
            form.SuspendLayout();
            // Fonts are swapped first, and Replace switches font autoscaling off, so the explicit
            // Scale below is the only enlargement.
            Replace(form, resize ? Growth : 1.0f);
            if (resize)
            {
                form.Scale(new SizeF(Scale, Scale));
                // Control.Scale does not widen list and grid columns, so they are scaled after it.
                Columns(form);
                Resized.Add(form, new object());
            }
            form.ResumeLayout(true);
            // A centered window was centered against the old size.
            if (form.StartPosition == FormStartPosition.CenterScreen || form.StartPosition == FormStartPosition.CenterParent)
            {
                // Shifts the window by half the growth. Example: a width going from 400 to 460
                // moves the left edge 30 pixels left.
                form.Location = new Point(form.Left - (form.Width - original.Width) / 2, form.Top - (form.Height - original.Height) / 2);
            }
            // This also marks the form in Done, so a second Apply returns early.
            Watch(form, form, resize);
        }

        /// <summary>
        /// Returns null for a null font or any face outside Old, so a converted font is never grown
        /// twice. Example with growth 1.0909091: 9 pt gives 9.818, times 4 is 39.27, rounded to 39,
        /// which gives 9.75 pt. A 12 pt font exceeds 10.5 and stays 12.
        /// </summary>
        private static Font Converted(Font font, float growth)
        {
            if (font == null || !Old.Contains(font.FontFamily.Name))
            {
                return null;
            }
            // Only small fonts are raised (9 -> 9.75).
            float size = font.SizeInPoints <= 10.5f ? font.SizeInPoints * growth : font.SizeInPoints;
            // Quarter-point precision preserves that 9.75 instead of rounding it to 10.
            return new Font(Family, (float)Math.Round(size * 4) / 4, font.Style, GraphicsUnit.Point);
        }

        private static void Replace(Control control, float growth)
        {
            // The fonts are replaced here, so the font based autoscaling is switched off.
            if (control is ContainerControl container && container.AutoScaleMode == AutoScaleMode.Font)
            {
                container.AutoScaleMode = AutoScaleMode.None;
            }
            foreach (Control child in control.Controls)
            {
                // Children go first. A child that only inherits the old face receives its own
                // converted font.
                Replace(child, growth);
            }
            Font converted = Converted(control.Font, growth);
            if (converted != null) control.Font = converted;

            // The spreadsheet draws its own fonts, one per region.
            if (control is DataGridView grid)
            {
                foreach (DataGridViewCellStyle style in new[] { grid.DefaultCellStyle, grid.ColumnHeadersDefaultCellStyle, grid.RowHeadersDefaultCellStyle, grid.RowsDefaultCellStyle, grid.AlternatingRowsDefaultCellStyle })
                {
                    // A region style without its own font returns null here and keeps inheriting.
                    Font f = Converted(style.Font, growth);
                    if (f != null) style.Font = f;
                }
                foreach (DataGridViewColumn column in grid.Columns)
                {
                    Font f = Converted(column.DefaultCellStyle.Font, growth);
                    if (f != null) column.DefaultCellStyle.Font = f;
                }
            }

            // The menu fonts, including every child menu.
            if (control is ToolStrip strip) { Items(strip.Items, growth); }
            if (control.ContextMenuStrip != null)
            {
                Font f = Converted(control.ContextMenuStrip.Font, growth);
                if (f != null) control.ContextMenuStrip.Font = f;
                Items(control.ContextMenuStrip.Items, growth);
            }
        }

        private static void Items(ToolStripItemCollection items, float growth)
        {
            foreach (ToolStripItem item in items)
            {
                Font f = Converted(item.Font, growth);
                if (f != null) item.Font = f;
                if (item is ToolStripDropDownItem drop) Items(drop.DropDownItems, growth);
            }
        }

        // Explicit design widths do not follow a font change on their own.
        private static void Columns(Control control)
        {
            if (control is ListView list)
            {
                foreach (ColumnHeader column in list.Columns)
                {
                    // Zero and negative widths are skipped, because negative values are ListView
                    // auto-size requests.
                    if (column.Width > 0)
                    {
                        column.Width = (int)Math.Round(column.Width * Scale);
                    }
                }
            }
            else if (control is DataGridView grid)
            {
                // An auto-sized header height is left to the grid.
                if (grid.ColumnHeadersHeightSizeMode != DataGridViewColumnHeadersHeightSizeMode.AutoSize)
                {
                    grid.ColumnHeadersHeight = (int)Math.Round(grid.ColumnHeadersHeight * Scale);
                }
                if (grid.RowHeadersVisible)
                {
                    grid.RowHeadersWidth = (int)Math.Round(grid.RowHeadersWidth * Scale);
                }
                foreach (DataGridViewColumn column in grid.Columns)
                {
                    // Only columns without auto sizing keep a design width.
                    if (column.InheritedAutoSizeMode == DataGridViewAutoSizeColumnMode.None)
                    {
                        column.Width = (int)Math.Round(column.Width * Scale);
                    }
                }
            }
            foreach (Control child in control.Controls)
            {
                Columns(child);
            }
        }

        // Controls added after Apply are converted too.
        private static void Watch(Form form, Control control, bool resize)
        {
            if (Done.TryGetValue(control, out _))
            {
                return;
            }
            Done.Add(control, new object());
            control.ControlAdded += (sender, e) =>
            {
                Control added = e.Control;
                // BeginInvoke needs the form's handle. Controls added before it exists are neither
                // converted nor watched by this handler.
                if (!form.IsHandleCreated)
                {
                    return;
                }
                // Deferred to the form's next message so the current layout has finished.
                form.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The control may be disposed, or already handled, by the time the message
                        // runs.
                        if (added.IsDisposed || Done.TryGetValue(added, out _))
                        {
                            return;
                        }
                        // A subtree with no classic face is neither re-fonted nor scaled, but it
                        // is still watched below.
                        if (HasOldFont(added))
                        {
                            Replace(added, resize ? Growth : 1.0f);
                            if (resize)
                            {
                                added.Scale(new SizeF(Scale, Scale));
                                Columns(added);
                            }
                        }
                        Watch(form, added, resize);
                    }
                    catch (Exception ex)
                    {
                        FX64_Utility.LogException(ex);
                    }
                }));
            };
            foreach (Control child in control.Controls)
            {
                Watch(form, child, resize);
            }
        }

        // True if the control or one of its children uses a classic face.
        private static bool HasOldFont(Control control)
        {
            if (Old.Contains(control.Font.FontFamily.Name))
            {
                return true;
            }
            foreach (Control child in control.Controls)
            {
                if (HasOldFont(child))
                {
                    return true;
                }
            }
            return false;
        }

        // Runs an action once when disposed.
        private sealed class Release : IDisposable
        {
            private Action _action;
            internal Release(Action action)
            {
                _action = action;
            }
            public void Dispose()
            {
                // The action is cleared after the first call, so repeated Dispose calls do
                // nothing.
                _action?.Invoke();
                _action = null;
            }
        }
    }
}
