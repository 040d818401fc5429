/*
 * Designs a PV plant and draws frames of a film of it. PvDesigner.Design checks the input and
 * works on a copy rebuilt from its XML. It can first pick the tilt and the row pitch by simulating
 * a small model plant, then places tables with PvLayout.Positions, drops roof tables the building
 * mesh reaches into, and trims the rest with PvLayout.Select before simulating the design instant,
 * the year and the day, adding notes along the way. PvFrameComposer computes the smoothed AC
 * curve, its peak, the highest table irradiance and the fonts once in its constructor; Compose
 * then draws any frame by index, and Dispose frees the fonts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using ralneDex.SolarField;

namespace ralneDex.SolarPv
{
    /// <summary>
    /// Sizes, positions and simulates a PV plant.
    /// </summary>
    public static class PvDesigner
    {
        /// <summary>Lay out and simulate the plant.</summary>
        public static PvDesign Design(PvDefinition input, PvMesh mesh = null,
            CancellationToken cancel = default, Action<string> progress = null)
        {
            // Check returns a message or null, and any message stops the design before weather or
            // layout work begins.
            string fault = input.Check();
            if (fault != null) throw new ArgumentException(fault);

            // Tilt, pitch and tables are all written to work, which is rebuilt from the input's
            // XML rather than being the input object itself.
            PvDefinition work = PvDefinition.FromXml(input.ToXml());
            work.Tables = new List<PvTable>();
            PvDesign design = new PvDesign { Field = work };

            // The note needs measured weather with a known latitude, and it fires when latitude or
            // longitude differs by more than 0.5°; weather at 48.20° for a site at 48.90° differs
            // by 0.70° and is noted.
            PvWeather weather = PvWeather.For(work);
            if (weather.Measured && !double.IsNaN(weather.Latitude) &&
                (Math.Abs(weather.Latitude - work.Latitude) > 0.5 ||
                 Math.Abs(weather.Longitude - work.Longitude) > 0.5))
                design.Notes.Add(SolarText.T("Die Wetterdatei gilt für einen anderen Ort (",
                    Lang.Tr("The weather file is for another place (")) +
                    weather.Latitude.ToString("0.00") + "° / " + weather.Longitude.ToString("0.00") + "°).");

            // The tilt is chosen from simulated output, not from a tilt-only model: at tight row
            // spacing a shallow tilt roofs over the table above while tilting shades the row below
            // itself, and the optimum differs from the steepest-tilt rule.
            if (work.AutoTilt && work.Mount == PvMount.Fixed && work.Site == PvSite.Ground)
            {
                if (progress != null) progress(SolarText.T("Neigung wählen", Lang.Tr("Choosing the tilt")));
                // ChooseTilt writes its result into work.Fixed.Tilt, which the note below reads
                // back.
                ChooseTilt(work, weather, cancel);
                design.Notes.Add(SolarText.T("Neigung nach dem höchsten Jahresertrag je Modul gewählt: ",
                    Lang.Tr("Tilt chosen for the highest annual yield per module: ")) +
                    work.Fixed.Tilt.ToString("0") + "°.");
            }

            // Pitch search runs only for ground plants without dual-axis tracking, and only when a
            // positive loss target is set.
            if (work.AutoPitchLoss > 0 && work.Mount != PvMount.DualAxis && work.Site == PvSite.Ground)
            {
                if (progress != null) progress(SolarText.T("Reihenabstand wählen", Lang.Tr("Choosing the row pitch")));
                bool reached;
                // reached is false when even the widest pitch tried loses more than the target;
                // the pitch is then left at that widest value.
                ChoosePitch(work, weather, cancel, out reached);
                design.Notes.Add(reached
                    ? SolarText.T("Reihenabstand für höchstens ", Lang.Tr("Row pitch for at most ")) + work.AutoPitchLoss.ToString("0.#") + SolarText.T(" % Verschattungsverlust: ", Lang.Tr(" % shading loss: ")) + work.Mounting.Pitch.ToString("0.00") + " m."
                    : SolarText.T("Der verlangte Verschattungsverlust wird auch mit ", Lang.Tr("The required shading loss is not reached even with ")) + work.Mounting.Pitch.ToString("0.0") + SolarText.T(" m Reihenabstand nicht erreicht.", Lang.Tr(" m row pitch.")));
            }

            // Positions returns every table that fits; the wanted size is cut from this later by
            // Select.
            List<PvTable> all = PvLayout.Positions(work);

            // A roof plant keeps only the module positions the building model leaves free (a
            // chimney or a ventilation pipe is in them).
            if (work.Site == PvSite.Roof && mesh != null)
            {
                // Modules are counted, not tables, because one table holds several modules.
                int before = all.Sum(t => t.Modules);
                all = all.Where(t => !Obstructed(work, t, mesh)).ToList();
                int cut = before - all.Sum(t => t.Modules);
                if (cut > 0)
                    design.Notes.Add(cut + (cut == 1 ? SolarText.T(" Modulplatz ausgelassen:", Lang.Tr(" module position left out:"))
                        : SolarText.T(" Modulplätze ausgelassen:", Lang.Tr(" module positions left out:"))) + SolarText.T(" Dort ragt das Gebäudemodell hinein (z. B. Kamin).",
                        Lang.Tr(" The building model reaches into them (e.g. a chimney).")));
            }

            // The area can also end up empty after the mesh removed every roof table.
            if (all.Count == 0)
                throw new ArgumentException(SolarText.T("Auf der Fläche hat kein Modultisch Platz (Maße, Rand und Tischgröße prüfen).", Lang.Tr("No table fits on the area (check size, margin and table size).")));
            // Candidates keeps the module count that fits, before trimming to the wanted size.
            design.Candidates = all.Sum(t => t.Modules);

            work.Tables = PvLayout.Select(work, all);
            if (work.Sizing != PvSizing.Fill)
            {
                // Here the wanted count is not rounded up as in Select; 100 kWp of 400 W modules
                // wants 250, and if only 240 fit a note is added.
                double wanted = work.Sizing == PvSizing.Modules ? work.Modules
                    : work.PowerKwp * 1000 / work.Module.Power;
                if (design.Candidates < wanted - 1e-9)
                    design.Notes.Add(SolarText.T("Auf der Fläche haben nur ", Lang.Tr("Only ")) + design.Candidates + SolarText.T(" Module Platz.", Lang.Tr(" modules fit on the area.")));
            }
            // Ground checks the limit only before each row, so the count may pass it; >= catches
            // both cases.
            if (all.Count >= PvLayout.TableLimit)
                design.Notes.Add(SolarText.T("Höchstzahl an Tischen erreicht.", Lang.Tr("Largest number of tables reached.")));

            PvSimulator simulator = new PvSimulator(work, mesh, weather);
            if (progress != null) progress(SolarText.T("Auslegungszeitpunkt", Lang.Tr("Design time")));
            // The same simulator, with mesh and weather, serves the instant, the year and the day
            // run.
            design.Instant = simulator.At(work.DesignTimeUtc(), null, cancel);
            if (progress != null) progress(SolarText.T("Jahresertrag", Lang.Tr("Annual yield")));
            design.Year = simulator.Year(cancel, null);
            design.Day = simulator.Day(work.Date, 0.25, cancel);
            return design;
        }

        /// <summary>True when the building model stands over the table: rays are cast across the
        /// table's footprint, widened by the margin, and any hit counts (a chimney or a ventilation
        /// pipe protrudes over the deck at module height).</summary>
        internal static bool Obstructed(PvDefinition f, PvTable t, PvMesh mesh)
        {
            // With a default sun state the frame gives the table's resting centre, its axes U and
            // V, its normal N and its half sizes.
            PvFrame frame = PvTracking.Orient(f, t, default(SunState));
            // The margin widens the tested footprint, so a chimney just beside a table also
            // removes it.
            double halfAlong = frame.HalfAlong + f.Margin, halfAcross = frame.HalfAcross + f.Margin;
            const double step = 0.2;

            foreach (double side in PvTracking.Raised(f, t) ? new[] { 0d } : new[] { 0, -f.RoofGap / 2 })
            {
                Vec3 origin = frame.Center + frame.N * side;
                // Ray counts use a spacing of at most 0.2; a half width of 1.1 gives ceil(2.2 /
                // 0.2) = 11 intervals, so 12 rays from -1.1 to +1.1.
                int n = Math.Max(1, (int)Math.Ceiling(2 * halfAcross / step));
                int m = Math.Max(1, (int)Math.Ceiling(2 * halfAlong / step));
                // Rays run along U across each row of the grid and along V across each column, and
                // the first hit ends the test.
                for (int i = 0; i <= n; i++)
                    if (mesh.Hits(origin + frame.V * (-halfAcross + 2 * halfAcross * i / n) - frame.U * halfAlong, frame.U, 2 * halfAlong)) return true;
                for (int j = 0; j <= m; j++)
                    if (mesh.Hits(origin + frame.U * (-halfAlong + 2 * halfAlong * j / m) - frame.V * halfAcross, frame.V, 2 * halfAcross)) return true;
            }
            return false;
        }

        /// <summary>A simulator on a small one-tilt plant with the plant's mounting. Scaling the
        /// field keeps the height difference between tables and so the shading the pitch gives.
        /// The rows at the field's edge are left out of every figure, because they are shaded by
        /// the model's own boundary instead of by the neighbouring row; without that, no pitch
        /// looks better than an open one.</summary>
        private static PvSimulator Model(PvDefinition f, PvWeather weather)
        {
            // The cap of 12 limits how many modules along a table the model uses, keeping each
            // trial simulation small.
            const double scale = 12;
            PvDefinition small = PvDefinition.FromXml(f.ToXml());
            PvMounting m = small.Mounting;
            m.Along = Math.Min(m.Along, (int)scale);
            double along = m.Along * small.ModuleAlong;
            double across = m.Across * small.ModuleAcross * (small.Mount == PvMount.EastWest ? 2 : 1);
            // The model field holds three tables along a row and six pitches (or table depths, if
            // larger) across the rows.
            double fieldLength = 3 * (along + m.PitchAlong) + 2 * small.Margin;
            double fieldWidth = 6 * Math.Max(m.Pitch, across) + 2 * small.Margin;
            // Width and length are swapped for single-axis and east-west mounts; the extra 0.1
            // leaves slack so the last table still passes the fit test.
            bool flat = small.Mount == PvMount.SingleAxis || small.Mount == PvMount.EastWest;
            small.Width = (flat ? fieldWidth : fieldLength) + 0.1;
            small.Length = (flat ? fieldLength : fieldWidth) + 0.1;
            // Fill keeps every table, whatever sizing the plant itself uses.
            small.Sizing = PvSizing.Fill;
            small.Tables = PvLayout.Positions(small);
            // Callers take a null model as no result: ChooseTilt skips the tilt and ShadingLoss
            // reports 100 %.
            if (small.Tables.Count == 0) return null;

            int last = small.Tables.Max(t => t.Row);
            PvSimulator simulator = new PvSimulator(small, null, weather);
            // With fewer than three rows (last below 2) every table counts, since no row would be
            // left otherwise.
            simulator.Counted = t => last < 2 || (t.Row > 0 && t.Row < last);
            return simulator;
        }

        /// <summary>Keeps the tilt that gives the most energy per module on the example plant, then
        /// refines around it.</summary>
        private static void ChooseTilt(PvDefinition f, PvWeather weather, CancellationToken cancel)
        {
            double best = f.Fixed.Tilt;
            // A starting best of -1 lets the first valid tilt win; if none is valid, the plant
            // keeps its own tilt.
            double bestYield = -1;
            double depth = f.Fixed.Across * f.ModuleAcross;

            Action<double> consider = tilt =>
            {
                // The table's depth on the ground must fit within the row pitch.
                if (tilt < 0 || tilt > 75 || depth * Math.Cos(tilt * Math.PI / 180) > f.Fixed.Pitch) return;
                // Each trial tilt goes into its own copy, so f changes only once, at the end.
                PvDefinition f2 = PvDefinition.FromXml(f.ToXml());
                f2.Fixed.Tilt = tilt;
                PvSimulator simulator = Model(f2, weather);
                if (simulator == null) return;
                double perModule = simulator.Year(cancel, null).SpecificYield;
                if (perModule > bestYield)
                {
                    bestYield = perModule;
                    best = tilt;
                }
            };

            // Coarse steps of 5° over 0..60°, then 1° steps within 4° of the best, so the result
            // can reach 64°.
            for (int tilt = 0; tilt <= 60; tilt += 5) consider(tilt);
            double centre = best;
            for (int tilt = -4; tilt <= 4; tilt++)
                if (tilt != 0) consider(centre + tilt);
            f.Fixed.Tilt = best;
        }

        /// <summary>Share of the irradiance on the module plane lost to shading on a model at this
        /// pitch, in percent.</summary>
        private static double ShadingLoss(PvDefinition f, double pitch, PvWeather weather, CancellationToken cancel)
        {
            PvDefinition f2 = PvDefinition.FromXml(f.ToXml());
            f2.Mounting.Pitch = pitch;
            PvSimulator simulator = Model(f2, weather);
            // A missing model gives 100 %, which fails any target.
            if (simulator == null) return 100;
            PvYear year = simulator.Year(cancel, null);
            // The negated test also catches NaN; a plane sum of 1000 with 970 left after shading
            // gives 3 %.
            return !(year.Chain.Plane > 0) ? 100 : 100 * (1 - year.Chain.Shaded / year.Chain.Plane);
        }

        /// <summary>Finds the smallest row pitch whose shading loss is at most the requested share.</summary>
        private static void ChoosePitch(PvDefinition f, PvWeather weather, CancellationToken cancel, out bool reached)
        {
            PvMounting m = f.Mounting;
            double wide = m.Across * f.ModuleAcross;
            // fits is the narrowest pitch at which rows do not overlap, with small gaps added;
            // east-west counts both tilted halves.
            double fits = f.Mount == PvMount.SingleAxis ? wide + 0.05
                : f.Mount == PvMount.EastWest ? 2 * wide * Math.Cos(m.Tilt * Math.PI / 180) + 0.15
                : wide * Math.Cos(m.Tilt * Math.PI / 180) + 0.05;
            // A 2 m wide table at 30° gives fits = 2 × 0.866 + 0.05 = 1.78 m and open = max(2.67,
            // 16) = 16 m.
            double open = Math.Max(fits * 1.5, 8 * wide);

            // The wide pitch is tried first; if it misses the target, the search stops there with
            // the pitch rounded to centimetres.
            reached = ShadingLoss(f, open, weather, cancel) <= f.AutoPitchLoss;
            if (!reached)
            {
                m.Pitch = Math.Round(open, 2);
                return;
            }
            double low = fits, high = open;
            // Bisection keeps high at a pitch that meets the target and narrows until the bracket
            // is under 0.05 m wide.
            while (high - low > 0.05)
            {
                double middle = (low + high) / 2;
                if (ShadingLoss(f, middle, weather, cancel) <= f.AutoPitchLoss) high = middle;
                else low = middle;
            }
            // Rounds up to 0.05 m, with -1e-6 keeping exact multiples: 5.431 becomes ceil(108.62)
            // / 20 = 5.45.
            m.Pitch = Math.Ceiling(high * 20 - 1e-6) / 20;
        }
    }

    /// <summary>One frame of the plant movie.</summary>
    public sealed class PvVideoFrame
    {
        public PvInstant Instant;
        /// <summary>
        /// Position shares the scale of the composer's from and to, which the curve labels as
        /// hours.
        /// </summary>
        public double Position;
        /// <summary>Energy yielded since midnight in the site's clock, kWh.</summary>
        public double Energy;
    }

    /// <summary>
    /// Draws one movie frame with System.Drawing: the field view on top, the name, date and clock in a
    /// banner, and below a map of the irradiance per table, the figures of the moment and the curve of
    /// what the inverters give over the day.
    /// </summary>
    public sealed class PvFrameComposer : IDisposable
    {
        public readonly int Width, Height;

        private readonly PvDefinition _f;
        private readonly bool _closeUp;
        private readonly IList<PvVideoFrame> _frames;
        private readonly Font _title, _text, _small, _big;
        /// <summary>
        /// _from and _to set the curve's horizontal range, _peak its vertical scale and _irradiance
        /// the map's colour scale.
        /// </summary>
        private readonly double _from, _to, _peak, _irradiance;
        private readonly double[] _curve;

        public PvFrameComposer(PvDefinition f, IList<PvVideoFrame> frames, double from, double to, int width, int height,
            bool closeUp = false)
        {
            _f = f;
            _closeUp = closeUp;
            _frames = frames;
            _from = from;
            // The range is at least one unit wide, so the divisions by _to - _from stay finite.
            _to = Math.Max(from + 1, to);
            Width = width;
            Height = height;
            // The top two thirds of each frame hold the field view.
            ViewHeight = (int)(height * 0.66);

            // The curve is smoothed over half an hour so it does not follow every changing cloud.
            _curve = Smooth(frames, 0.5);
            // The floor of 1 keeps the scale finite on a dark day; Max needs at least one frame.
            _peak = Math.Max(1, _curve.Max());
            // DefaultIfEmpty lets a frame without tables count as 0.
            _irradiance = Math.Max(1, frames.Max(x => x.Instant.Irradiance.DefaultIfEmpty().Max()));

            // Layout sizes are designed for 1080 pixels of height and scaled by k to the actual
            // height.
            float k = height / 1080f;
            _title = new Font("Segoe UI", 30 * k, FontStyle.Bold, GraphicsUnit.Pixel);
            _text = new Font("Segoe UI", 21 * k, FontStyle.Regular, GraphicsUnit.Pixel);
            _small = new Font("Segoe UI", 17 * k, FontStyle.Regular, GraphicsUnit.Pixel);
            _big = new Font("Segoe UI", 34 * k, FontStyle.Bold, GraphicsUnit.Pixel);
        }

        public readonly int ViewHeight;

        /// <summary>One frame. The caller keeps it; its width and height are the two properties.</summary>
        public Bitmap Compose(int index, Bitmap view)
        {
            PvVideoFrame frame = _frames[index];
            PvInstant instant = frame.Instant;
            // The returned bitmap belongs to the caller, who disposes of it.
            Bitmap bitmap = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
            float k = Height / 1080f;

            using (Graphics g = Graphics.FromImage(bitmap))
            using (SolidBrush white = new SolidBrush(System.Drawing.Color.WhiteSmoke))
            using (SolidBrush mute = new SolidBrush(System.Drawing.Color.FromArgb(160, 165, 172)))
            {
                g.Clear(System.Drawing.Color.FromArgb(24, 27, 31));
                // The view is stretched into the top band; without one the dark background stays.
                if (view != null) g.DrawImage(view, new Rectangle(0, 0, Width, ViewHeight));
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                DateTime local = instant.Utc.AddHours(_f.UtcOffset);
                // The banner shows clock, the UTC time shifted by the offset
                // SolarSeries.ClockOffset gives for this date, not local.
                DateTime clock = instant.Utc.AddHours(SolarSeries.ClockOffset(
                    _f.Latitude, _f.Longitude, _f.UtcOffset, _f.Date, local.Date));
                using (SolidBrush banner = new SolidBrush(System.Drawing.Color.FromArgb(150, 0, 0, 0)))
                    g.FillRectangle(banner, 0, 0, Width, 62 * k);
                g.DrawString(_f.Name, _title, white, 20 * k, 10 * k);
                string when = clock.ToString("d") + "  " + clock.ToString("HH:mm");
                // The time is right-aligned by measuring its rendered width.
                g.DrawString(when, _title, white, Width - g.MeasureString(when, _title).Width - 20 * k, 10 * k);

                // Bottom band: irradiance per table.
                float bandTop = ViewHeight + 8 * k;
                float bandHeight = Height - bandTop - 10 * k;
                RectangleF map = new RectangleF(14 * k, bandTop + 24 * k, 420 * k, bandHeight - 24 * k);
                g.DrawString(SolarText.T("Einstrahlung je Tisch", Lang.Tr("Irradiance per table")), _small, mute, map.X, bandTop);
                // Irradiance is divided by the highest value over all frames, so colours compare
                // across the whole film.
                PvPictures.DrawMap(g, map, _f, instant.Frames,
                    instant.Irradiance.Select(v => v / _irradiance).ToArray(),
                    System.Drawing.Color.Gainsboro, out _, out _, out _, out _);

                float tx = map.Right + 30 * k;
                float ty = bandTop;
                g.DrawString(PvPictures.Power(instant.Chain.Ac), _big, Brushes.Orange, tx, ty);
                ty += 44 * k;
                string[] rows = new[]
                {
                    SolarText.T("Sonnenhöhe ", Lang.Tr("Sun elevation ")) + instant.Sun.Elevation.ToString("0.0") + "°",
                    SolarText.T("auf den Modulen ", Lang.Tr("on the modules ")) + instant.PlaneIrradiance.ToString("0") + " W/m²",
                    SolarText.T("Zelltemperatur ", Lang.Tr("cell temperature ")) + instant.CellTemperature.ToString("0") + " °C",
                    SolarText.T("verschattet ", Lang.Tr("shaded ")) + (100 * instant.ShadedArea).ToString("0.0") + " %",
                    SolarText.T("Ertrag bisher ", Lang.Tr("yield so far ")) + PvPictures.Energy(frame.Energy)
                };
                // Close-up frames add a legend for the red shaded cells in the view's lower right
                // corner.
                if (_closeUp)
                {
                    using (SolidBrush hold = new SolidBrush(System.Drawing.Color.FromArgb(190, 0, 0, 0)))
                        g.FillRectangle(hold, Width - 340 * k, ViewHeight - 46 * k, 328 * k, 36 * k);
                    using (SolidBrush cell = new SolidBrush(System.Drawing.Color.FromArgb(214, 66, 40)))
                        g.FillRectangle(cell, Width - 328 * k, ViewHeight - 39 * k, 22 * k, 22 * k);
                    g.DrawString(SolarText.T("verschattete Zellen", Lang.Tr("shaded cells")), _text, white, Width - 296 * k, ViewHeight - 43 * k);
                }
                foreach (string row in rows)
                {
                    g.DrawString(row, _text, white, tx, ty);
                    ty += 30 * k;
                }

                // Power curve with the current point.
                RectangleF area = new RectangleF(tx + 330 * k, bandTop + 28 * k, Width - tx - 350 * k, bandHeight - 56 * k);
                // When the frame is too narrow for the curve, the bitmap is returned without it.
                if (area.Width < 80) return bitmap;
                using (Pen axis = new Pen(System.Drawing.Color.FromArgb(110, 115, 122)))
                {
                    g.DrawLine(axis, area.X, area.Bottom, area.Right, area.Bottom);
                    g.DrawString(SolarText.T("Wechselstromleistung über den Tag, höchstens ", Lang.Tr("AC power over the day, at most ")) + PvPictures.Power(_peak) + SolarText.T(" (über 30 min gemittelt)", Lang.Tr(" (averaged over 30 min)")),
                        _small, mute, area.X, bandTop);

                    // which must be the frame's index in _frames, because _curve runs parallel to
                    // the frames.
                    Func<PvVideoFrame, int, PointF> point = (v, which) =>
                        new PointF(area.X + (float)(area.Width * (v.Position - _from) / (_to - _from)),
                            area.Bottom - (float)(area.Height * _curve[which] / _peak));

                    // DrawLines needs two points or more: the faint line is the whole day, the
                    // strong one runs up to this frame.
                    if (_frames.Count > 1)
                    {
                        using (Pen faint = new Pen(System.Drawing.Color.FromArgb(90, 255, 165, 0), 2 * k))
                            g.DrawLines(faint, _frames.Select((v, which) => point(v, which)).ToArray());
                        if (index > 0)
                            using (Pen drawn = new Pen(System.Drawing.Color.Orange, 3 * k))
                                g.DrawLines(drawn, _frames.Take(index + 1).Select((v, which) => point(v, which)).ToArray());
                    }
                    PointF now = point(frame, index);
                    g.FillEllipse(Brushes.White, now.X - 6 * k, now.Y - 6 * k, 12 * k, 12 * k);

                    // Hour labels start at the first whole hour and follow every two hours.
                    for (double h = Math.Ceiling(_from); h <= _to; h += 2)
                        g.DrawString(h.ToString("0") + ":00", _small, mute,
                            area.X + (float)(area.Width * (h - _from) / (_to - _from)) - 22 * k, area.Bottom + 4 * k);
                }
            }
            return bitmap;
        }

        /// <summary>Weighted average of the AC power within the half width on either side.</summary>
        internal static double[] Smooth(IList<PvVideoFrame> frames, double halfWidth)
        {
            // Triangular weights fall to zero at halfWidth; with 0.5 a frame 0.25 away weighs 0.5.
            // Frames must be in Position order, since each loop stops at its first frame out of
            // range.
            double[] smoothed = new double[frames.Count];
            for (int i = 0; i < frames.Count; i++)
            {
                double sum = 0, weight = 0;
                for (int j = i; j >= 0 && frames[i].Position - frames[j].Position < halfWidth; j--)
                {
                    double w = 1 - (frames[i].Position - frames[j].Position) / halfWidth;
                    sum += w * frames[j].Instant.Chain.Ac;
                    weight += w;
                }
                for (int j = i + 1; j < frames.Count && frames[j].Position - frames[i].Position < halfWidth; j++)
                {
                    double w = 1 - (frames[j].Position - frames[i].Position) / halfWidth;
                    sum += w * frames[j].Instant.Chain.Ac;
                    weight += w;
                }
                // For a positive halfWidth the frame itself adds weight 1; the fallback covers a
                // halfWidth of zero or less.
                smoothed[i] = weight > 0 ? sum / weight : frames[i].Instant.Chain.Ac;
            }
            return smoothed;
        }

        public void Dispose()
        {
            // Only the fonts are released; bitmaps from Compose remain the caller's.
            _title.Dispose();
            _text.Dispose();
            _small.Dispose();
            _big.Dispose();
        }
    }
}
