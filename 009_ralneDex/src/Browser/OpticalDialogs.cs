/*
 * Manages one non-modal editor dialog for optical browser nodes. Open closes the current dialog
 * and any other dialog, then builds a form from the node's type and kind. It registers the form in
 * the application's open forms, places it beside the browser and shows it owned by Inventor's main
 * window. A click watcher on the graphics view hands Close to the deferring callback. Close sets a
 * flag while closing the form, so the FormClosed handler raises Dismissed only for closes that did
 * not come from Close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ralneDex.Browser.Hosting;

using ralneDex.Classes;
using ralneDex.Controls.Treeview;
using ralneDex.Dialogs;
using ralneDex.FX64_Controls;
using ralneDex.Optics;

namespace ralneDex.Browser
{
    // Owns at most one optical dialog of the panel. The dialog is not modal, stays next to
    // its panel and is closed on a click in the graphics view.
    internal sealed class OpticalDialogs
    {
        /// <summary>
        /// view returns the graphics window handle on each Open. later receives the watcher's Close
        /// call instead of it being run directly.
        /// </summary>
        internal OpticalDialogs(Func<IntPtr> view, Action<Action> later)
        {
            _view = view;
            _later = later;
        }

        // The dialog was closed by the user, not by Close().
        internal event Action<OpticalNode> Dismissed;

        internal bool IsOpen(string key)
        {
            // True only for a live, visible dialog opened for the same node key.
            return _dialog != null && !_dialog.IsDisposed && _dialog.Visible && _key == key;
        }

        internal bool Open(OpticalNode node, Rectangle browser)
        {
            Close();

            // Any other open dialog is closed first.
            try { FX64_Utility.CloseCurrentDialog(); }
            catch (Exception exception) { FX64_Utility.LogException(exception); }

            var dialog = Create(node);
            if (dialog == null)
                // A selectable node without an editor (a detector) is not a refused double-click.
                return node.Type != OpticalNodeType.Component && node.Kind == OpticalKind.Detector;

            _dialog = dialog;
            _key = node.Key;

            // The form stays in the application's open forms until its FormClosed handler removes
            // it.
            var open = FX64_Utility.LambdaSpectApplication.OpenForms;
            open.Add(dialog);
            dialog.FormClosed += (sender, args) =>
            {
                open.Remove(dialog);
                // A form that closes after another dialog replaced it leaves the current dialog
                // and the watcher alone.
                if (!ReferenceEquals(_dialog, dialog))
                    return;

                _watcher.Stop();
                if (!_closing)
                    Dismissed?.Invoke(node);
            };

            // Only FX64_WindowsForm takes a forced start location; other forms open where they
            // place themselves.
            if (dialog is FX64_WindowsForm form)
                form.ForcedStartLocation = Beside(browser, dialog.Size);

            // Owned by Inventor's main window but not modal.
            dialog.Show(FX64_Utility.InvMainFrame);

            // A click in the graphics view closes the dialog.
            try { _watcher.Start(_view(), () => _later(Close)); }
            catch (Exception exception) { FX64_Utility.LogException(exception); }
            return true;
        }

        internal void Close()
        {
            _watcher.Stop();
            // The flag stays true only while the form closes, which keeps FormClosed from raising
            // Dismissed. finally resets it even if Close throws.
            _closing = true;
            try
            {
                if (_dialog != null && !_dialog.IsDisposed)
                    _dialog.Close();
            }
            catch (Exception exception)
            {
                FX64_Utility.LogException(exception);
            }
            finally
            {
                _closing = false;
            }
            _dialog = null;
            _key = null;
        }

        // Geometry whose editing dialog is ready.
        private static readonly HashSet<string> GeometryTypes = new HashSet<string>
        {
            "LS_DetectorPlanar", "LS_Template_rect", "LS_Template_round",
            "XCube", "Asphere_simple_convex", "Asphere_simple_biconvex", "Asphere_complex",
            "Biconcave", "Biconvex", "Meniscus", "Concave", "Convex",
            "Biconcave_Cylinder", "Biconvex_Cylinder", "Meniscus_Cylinder", "Concave_Cylinder", "Convex_Cylinder",
            "Plate", "Block", "LensArray_Rect", "Prism", "Pentaprism",
            "Parabola", "OffAxisParabola", "Ellipse", "IESLightSource",
            "ImageSource", "RayLightSource", "SunLightSource",
            "Grating", "Iris", "CatalogLens", "CatalogLaser", "PolarizationElement",
            "Fresnel", "TirCollimator", "LightGuide"
        };

        /// <summary>
        /// Returns null for any node that has no editor, and Open then shows nothing.
        /// </summary>
        private static Form Create(OpticalNode node)
        {
            // An optical axis entry opens the axis dialog.
            if (node.Type == OpticalNodeType.Entry && node.Kind == OpticalKind.Axis)
                return new frmOpticalAxis(node.Key.Substring(2));

            var occurrence = node.Occurrence as Inventor.ComponentOccurrence;
            // Every other editor needs a ComponentOccurrence behind the node.
            if (occurrence == null)
                return null;

            if (node.Type == OpticalNodeType.Component)
            {
                // Only the geometries with a known editor are editable; they open in the
                // Content Center form.
                if (!GeometryTypes.Contains(FX64_Utility.CheckOccurenceType(occurrence)))
                    return null;
                return Create(FX64_TreeViewFolder.OpticDataTypesEnum.ContentCenter, occurrence);
            }

            // Detector, coating, grating and scattering editors get the node's Target rather than
            // the occurrence.
            switch (node.Kind)
            {
                case OpticalKind.Position:
                    return new frmPosition(occurrence);
                case OpticalKind.LightSourceFace:
                    return Create(FX64_TreeViewFolder.OpticDataTypesEnum.LightSource, occurrence);
                case OpticalKind.LightSourceImage:
                    return Create(FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceImage, occurrence);
                case OpticalKind.LightSourceIes:
                case OpticalKind.LightSourcePoint:
                case OpticalKind.LightSourceSun:
                    return Create(FX64_TreeViewFolder.OpticDataTypesEnum.ContentCenter, occurrence);
                case OpticalKind.Detector:
                    return Create(FX64_TreeViewFolder.OpticDataTypesEnum.Detector, node.Target);
                case OpticalKind.Material:
                    return Create(FX64_TreeViewFolder.OpticDataTypesEnum.Material, occurrence);
                case OpticalKind.Coating:
                    return Create(FX64_TreeViewFolder.OpticDataTypesEnum.Coating, node.Target);
                case OpticalKind.Grating:
                    return Create(FX64_TreeViewFolder.OpticDataTypesEnum.Grating, node.Target);
                case OpticalKind.Scattering:
                    return Create(FX64_TreeViewFolder.OpticDataTypesEnum.Scattering, node.Target);
                default:
                    return null;
            }
        }

        private static Form Create(FX64_TreeViewFolder.OpticDataTypesEnum type, object inventorObject)
        {
            return FX64_OpticalBrowserItem.CreateForm(type, new FX64_OpticalBrowserItem(inventorObject, null, true));
        }

        private static Point Beside(Rectangle browser, Size size)
        {
            // Example: browser left 300, dialog width 400, working area left 0. Since 300 - 400 <
            // 0, the dialog goes right of the browser. left and top are then clamped so the dialog
            // stays inside the working area.
            var area = Screen.FromRectangle(browser).WorkingArea;
            int left = browser.Left - size.Width >= area.Left ? browser.Left - size.Width : browser.Right;
            left = Math.Max(area.Left, Math.Min(left, area.Right - size.Width));
            int top = Math.Max(area.Top, Math.Min(browser.Top, area.Bottom - size.Height));
            return new Point(left, top);
        }

        /// <summary>
        /// The current dialog and the node key it was opened for; Close resets both to null.
        /// </summary>
        private Form _dialog;
        private string _key;
        private bool _closing;
        private readonly Func<IntPtr> _view;
        private readonly Action<Action> _later;
        private readonly GraphicsClickWatcher _watcher = new GraphicsClickWatcher();
    }
}
