/*
 * Sets up the active Inventor view for rendering solar field images and puts it back afterwards.
 * The constructor records the active view's display settings, the camera and any assembly lighting
 * style; Style turns off ground and shadow effects, and Frame or Aim places an orthographic camera
 * around the field's points. Capture renders the view to a per-instance temporary PNG with a sky
 * gradient tied to sun elevation. Dispose restores the recorded settings, reapplies _original only
 * if the camera was moved and Keep was not called since, and deletes the temporary file.
 */
using System;
using System.Drawing;
using System.IO;
using Inventor;
using Path = System.IO.Path;
using File = System.IO.File;
using Color = System.Drawing.Color;

namespace ralneDex.SolarField
{
    internal sealed class SolarCamera : IDisposable
    {
        private readonly View _view;
        private readonly Camera _camera;
        private readonly Camera _original;
        private bool _moved;

        private readonly DisplayModeEnum _mode;
        private readonly bool _objectShadows, _groundShadows, _ambientShadows, _groundPlane, _reflections;

        private static Inventor.Application App => FX64_Utility.InvApp;
        /// <summary>
        /// The GUID gives each instance its own file, and every Capture call overwrites it.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "fx64_solar_view_" + Guid.NewGuid().ToString("N") + ".png");

        private readonly AssemblyDocument _assembly;
        private readonly LightingStyle _lighting;

        internal SolarCamera()
        {
            _assembly = App.ActiveDocument as AssemblyDocument;
            if (_assembly != null)
                _lighting = _assembly.ActiveLightingStyle;
            // Throws when no view is active, so an instance always holds a view.
            _view = App.ActiveView ?? throw new InvalidOperationException(SolarText.T("Keine Ansicht aktiv.", Lang.Tr("No active view.")));
            _camera = _view.Camera;
            _original = _view.Camera;
            _mode = _view.DisplayMode;
            _objectShadows = _view.ShowObjectShadows;
            _groundShadows = _view.ShowGroundShadows;
            _ambientShadows = _view.ShowAmbientShadows;
            _groundPlane = _view.ShowGroundPlane;
            _reflections = _view.ShowGroundReflections;
        }

        internal void Style()
        {
            // Each setting is wrapped separately, so a setting the view rejects is logged and the
            // rest are still applied.
            Try(() => _view.DisplayMode = DisplayModeEnum.kShadedWithEdgesDisplay);
            Try(() => _view.ShowGroundPlane = false);
            Try(() => _view.ShowGroundReflections = false);
            Try(() => _view.ShowGroundShadows = false);
            Try(() => _view.ShowAmbientShadows = false);
            Try(() => _view.ShowObjectShadows = false);
        }

        /// <summary>
        /// Logs and swallows any exception, so styling and restoring go on step by step.
        /// </summary>
        private static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        internal void Frame(FieldDefinition f, SolarViewpoint viewpoint, double aspect, System.Collections.Generic.IEnumerable<SunState> path)
        {
            // Current means the user's camera is left as it is, and Aim makes the same check.
            if (viewpoint == SolarViewpoint.Current)
                return;
            var points = new System.Collections.Generic.List<Vec3>();
            var half = f.SweepDiameter / 2.0;
            foreach (var h in f.Heliostats)
            {
                // Each heliostat adds four points: the sweep circle's x and y extremes, with the
                // +y point raised to pivot height plus half the mirror height.
                points.Add(new Vec3(h.X - half, h.Y, 0));
                points.Add(new Vec3(h.X + half, h.Y, 0));
                points.Add(new Vec3(h.X, h.Y - half, 0));
                points.Add(new Vec3(h.X, h.Y + half, f.PivotHeight + f.MirrorHeight / 2.0));
            }

            points.Add(new Vec3(f.TowerX, f.TowerY, f.ReceiverHeightAboveGround + f.ReceiverLength));
            if (viewpoint != SolarViewpoint.Top && path != null)
            {
                // Sun path points are padded by 10% of the dome radius and are only added for sun
                // states that are up, and never for the Top view.
                var dome = SolarScene.DomeRadius(f) * 0.1;
                foreach (var state in path)
                {
                    if (!state.Up)
                        continue;
                    var p = SolarScene.SunPoint(f, state);
                    points.Add(p + new Vec3(0, 0, dome));
                    points.Add(p + new Vec3(dome, 0, 0));
                    points.Add(p - new Vec3(dome, 0, 0));
                }
            }

            var center = new Vec3(f.TowerX, f.TowerY, 0);
            // The eye distance is three times the larger field dimension plus three dome radii.
            Aim(points, viewpoint, aspect, center, f.Latitude < 0, 3 * Math.Max(f.Width, f.Length) + 3 * SolarScene.DomeRadius(f));
        }

        internal void Aim(System.Collections.Generic.List<Vec3> points, SolarViewpoint viewpoint, double aspect, Vec3 center, bool southern, double distance, Vec3? direction = null)
        {
            if (viewpoint == SolarViewpoint.Current)
                return;
            // The view direction has 24 degrees of elevation. For 152 degrees, d is about (0.43,
            // -0.81, 0.41), and the southern hemisphere mirrors this to 28 degrees, giving about
            // (0.43, 0.81, 0.41).
            var lat = viewpoint == SolarViewpoint.SouthWest ? 208.0 : 152.0;
            var alt = 24.0;
            if (southern)
                lat = 180.0 - lat;
            var latitude = lat * Math.PI / 180.0;
            var altitude = alt * Math.PI / 180.0;
            var d = direction ?? (viewpoint == SolarViewpoint.Top
                ? new Vec3(0, 0, 1)
                : new Vec3(Math.Cos(altitude) * Math.Sin(latitude), Math.Cos(altitude) * Math.Cos(latitude), Math.Sin(altitude)));
            // Right is horizontal (world Z crossed with d), and up is perpendicular to both, so
            // the three form a camera basis.
            Vec3 right = viewpoint == SolarViewpoint.Top
                ? new Vec3(1, 0, 0)
                : new Vec3(0, 0, 1).Cross(d).Unit();
            Vec3 up = viewpoint == SolarViewpoint.Top
                ? new Vec3(0, 1, 0)
                : d.Cross(right).Unit();
            var target = center;
            double width = 0;
            double height = 0;
            // Infinite depth makes the first pass a plain orthographic projection.
            double depth = double.PositiveInfinity;
            // Four passes refine the target and extents. After each pass, Apply reports the camera
            // distance, which scales the next pass's projection.
            for (var pass = 0; pass < 4; pass++)
            {
                double left = double.MaxValue;
                double rightExtent = double.MinValue;
                double low = double.MaxValue;
                double high = double.MinValue;
                foreach (var point in points)
                {
                    var v = point - target;
                    // A point nearer the eye by v·d gets scaled up by depth/(depth − v·d), and the
                    // 0.2·depth floor caps the factor at 5.
                    var depthFactor = double.IsInfinity(depth)
                        ? 1.0
                        : depth / Math.Max(depth * 0.2, depth - v.Dot(d));
                    left = Math.Min(left, v.Dot(right) * depthFactor);
                    rightExtent = Math.Max(rightExtent, v.Dot(right) * depthFactor);
                    low = Math.Min(low, v.Dot(up) * depthFactor);
                    high = Math.Max(high, v.Dot(up) * depthFactor);
                }

                // The target moves to the middle of the projected box, so the next pass measures
                // around the new center.
                target = target + right * ((left + rightExtent) / 2.0) + up * ((low + high) / 2.0);
                // Pads width by 4% and height by 8%, then widens one side to match aspect. For
                // example, 100×80 at aspect 1.5 becomes 120×80.
                width = (rightExtent - left) * 1.04;
                height = (high - low) * 1.08;
                if (width / height < aspect)
                    width = height * aspect;
                else
                    height = width / aspect;
                depth = Apply(target, d * distance, up, width, height);
            }
        }

        private double Apply(Vec3 target, Vec3 offset, Vec3 up, double width, double height)
        {
            var tg = App.TransientGeometry;
            // Coordinates and extents are scaled by 100 for the camera, and the returned distance
            // is divided by 100.
            _camera.Perspective = false;
            var eye = target + offset;
            _camera.Eye = tg.CreatePoint(eye.X * 100, eye.Y * 100, eye.Z * 100);
            _camera.Target = tg.CreatePoint(target.X * 100, target.Y * 100, target.Z * 100);
            _camera.UpVector = tg.CreateUnitVector(up.X, up.Y, up.Z);
            _camera.SetExtents(width * 100, height * 100);
            _camera.ApplyWithoutTransition();
            _moved = true;
            var applied = _view.Camera;
            // Infinity is returned unless the applied camera reports perspective, which keeps
            // later passes orthographic.
            return applied.Perspective ? applied.Eye.DistanceTo(applied.Target) / 100.0 : double.PositiveInfinity;
        }

        /// <summary>
        /// Clears the moved flag, so Dispose leaves the framed camera in place instead of
        /// reapplying _original.
        /// </summary>
        internal void Keep() => _moved = false;

        internal Bitmap Capture(int width, int height, double sunElevation)
        {
            // Elevation is mapped onto 0..1 over 0 to 22 degrees. At 11 degrees, fade is 0.5,
            // halfway between the dusk and day colors.
            var fade = Math.Max(0.0, Math.Min(1.0, sunElevation / 22.0));
            var top = Mix(Color.FromArgb(40, 52, 92), Color.FromArgb(74, 124, 188), fade);
            var bottom = Mix(Color.FromArgb(232, 142, 92), Color.FromArgb(190, 214, 236), fade);
            _view.Update();
            _camera.SaveAsBitmap(_file, width, height, top, bottom);
            // The file is read into memory, and the bitmap is copied, so the returned image does
            // not depend on the stream or file.
            using var stream = new MemoryStream(File.ReadAllBytes(_file));
            using var source = new Bitmap(stream);
            return new Bitmap(source);
        }

        /// <summary>
        /// Interpolates each channel linearly. Since t is clamped to 0..1, the results stay within
        /// the byte range.
        /// </summary>
        private static Inventor.Color Mix(Color a, Color b, double t) =>
            App.TransientObjects.CreateColor(
                (byte)(a.R + (b.R - a.R) * t),
                (byte)(a.G + (b.G - a.G) * t),
                (byte)(a.B + (b.B - a.B) * t), 1);

        public void Dispose()
        {
            if (_lighting != null)
                Try(() =>
                {
                    // The lighting style is reassigned only when its name has changed.
                    if (_assembly.ActiveLightingStyle.Name != _lighting.Name)
                        _assembly.ActiveLightingStyle = _lighting;
                });
            if (_moved)
                Try(() => _original.ApplyWithoutTransition());
            Try(() => _view.DisplayMode = _mode);
            Try(() => _view.ShowObjectShadows = _objectShadows);
            Try(() => _view.ShowGroundShadows = _groundShadows);
            Try(() => _view.ShowAmbientShadows = _ambientShadows);
            Try(() => _view.ShowGroundPlane = _groundPlane);
            Try(() => _view.ShowGroundReflections = _reflections);
            // The temporary file is deleted and the view updated last, after all settings are
            // restored.
            Try(() => File.Delete(_file));
            Try(() => _view.Update());
        }
    }
}
