/*
 * Produces the day video and the PDF report for the PV plant of the active Inventor assembly.
 * Every entry point first reads the plant through Assembly, which throws when the assembly has
 * none. RecordVideo works in two passes. It first simulates all instants of the day, summing the
 * energy along the way. It then poses the scene, captures and composes each frame inside a
 * transaction, and aborts that transaction at the end so the document keeps none of the staging.
 * PlantPicture stages a single still the same way. PrepareReport renders that still and returns a
 * ReportJob, which computes the data and writes the PDF only when Run is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using Inventor;
using ralneDex.SolarField;
using File = System.IO.File;
using Path = System.IO.Path;

namespace ralneDex.SolarPv
{
    /// <summary>
    /// The two deliverables of the PV plant, after SolarField/SolarOutput: the day video and the
    /// report.
    /// </summary>
    internal static class PvOutput
    {
        /// <summary>
        /// The Inventor application; the methods below use its ActiveView and TransactionManager.
        /// </summary>
        static Application App { get { return FX64_Utility.InvApp; } }

        /// <summary>
        /// An assembly without a PV plant fails here, before any transaction or file exists.
        /// </summary>
        static AssemblyDocument Assembly(out PvDefinition field)
        {
            AssemblyDocument asm = PvBuilder.ActiveAssembly();
            // PvBuilder.Read returns null for an assembly without a plant, which is turned into
            // the exception below.
            field = PvBuilder.Read(asm);
            if (field == null)
                throw new InvalidOperationException(
                    SolarText.T("Die Baugruppe enthält keine PV-Anlage.", Lang.Tr("The assembly has no PV plant.")));
            return asm;
        }

        /// <summary>
        /// Local time in a sortable form without colons, so it can be used in a file name.
        /// </summary>
        static string Stamp() { return DateTime.Now.ToString("yyyy-MM-dd_HHmmss"); }

        /// <summary>The day a video shows unless another is chosen: the plant's design date.</summary>
        internal static DateTime VideoDate(PvDefinition f) { return f.Date.Date; }

        /// <summary>The clock and the site of the plant, as the day functions of the solar field take them.</summary>
        static FieldDefinition Site(PvDefinition f)
        {
            // Only the site and the clock are copied; the other FieldDefinition members keep their
            // defaults.
            return new FieldDefinition { Latitude = f.Latitude, Longitude = f.Longitude, UtcOffset = f.UtcOffset };
        }

        #region video
        /// <summary>
        /// Renders the day from sunrise to sunset and writes the MP4. The path is taken from
        /// <paramref name="options"/> and defaults to the plant's video folder. Returns null when
        /// the user cancels; a half-written file is removed.
        /// </summary>
        internal static string RecordVideo(VideoOptions options, Func<string, double, bool> progress = null)
        {
            PvDefinition f;
            AssemblyDocument asm = Assembly(out f);
            if (App.ActiveView == null)
                throw new InvalidOperationException(
                    SolarText.T("Keine Ansicht aktiv.", Lang.Tr("No active view.")));

            DateTime date = options.Date.Date;
            double from, to;
            // from and to are local clock hours of daylight; below, hour - UtcOffset turns them
            // into a UTC instant.
            SolarSeries.DaylightHours(Site(f), date, out from, out to);
            int n = options.FrameCount;
            using (var cancel = new CancellationTokenSource())
            {
                // Wraps the caller's callback. Once it returns false, the token is cancelled, and
                // this call and every later one return false. The same token also reaches the
                // simulator.
                Func<string, double, bool> report = (text, done) =>
                {
                    if (progress != null && !progress(text, done))
                        cancel.Cancel();
                    return !cancel.IsCancellationRequested;
                };

                // The instants fill 0 to 0.15 of the bar; the energy is summed from frame to frame.
                var frames = new List<PvVideoFrame>();
                PvSimulator sim = new PvSimulator(f, PvBuilder.Mesh(asm, f));
                double energy = 0;
                for (int i = 0; i < n; i++)
                {
                    // The frames are spread evenly over the day, so the spacing divides by n - 1.
                    // For example, from 6 to 18 with n = 121 gives a step of 0.1 h, and frame i
                    // falls at 6 + 0.1 i.
                    double hour = from + (to - from) * i / (n - 1);
                    PvInstant instant = sim.At(date.AddHours(hour - f.UtcOffset), null, cancel.Token);
                    // Energy is in kWh: frame 0 starts at 0, and each later frame adds its AC
                    // power in kW times the step in hours. For example, 2000 W over a 0.1 h step
                    // adds 0.2 kWh.
                    if (i > 0) energy += instant.Chain.Ac / 1000 * (to - from) / (n - 1);
                    frames.Add(new PvVideoFrame { Instant = instant, Position = hour, Energy = energy });
                    if (!report(SolarText.T("Ertrag berechnen ", Lang.Tr("Computing the yield ")) + (i + 1) + " / " + n,
                                0.15 * (i + 1) / n))
                        return null;
                }

                string path = options.File;
                // The default name combines the plant name, the video date and the current time of
                // day; CreateDirectory also covers a folder chosen by the caller.
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(PvBuilder.OutputFolder("Videos"),
                        frmSolarField.Safe(f.Name) + "_" + SolarText.T("Tag_", Lang.Tr("day_")) +
                        date.ToString("yyyy-MM-dd") + "_" + DateTime.Now.ToString("HHmmss") + ".mp4");
                Directory.CreateDirectory(Path.GetDirectoryName(path));

                string framesDir = null;
                if (options.KeepFrames)
                {
                    // Kept frames go to the View0 subfolder of the animation folder, numbered
                    // 000000.png, 000001.png and so on.
                    framesDir = Path.Combine(ralneDex.Classes.FX64_AnimationClass.InitAnimationFolder(), "View0");
                    Directory.CreateDirectory(framesDir);
                }

                bool complete = false;
                bool closeUp = options.View == SolarViewpoint.CloseUp;
                var clock = System.Diagnostics.Stopwatch.StartNew();
                using (SolarFieldBuilder.Quiet())
                using (var composer = new PvFrameComposer(f, frames, from, to, options.Width, options.Height, closeUp))
                using (var camera = new SolarCamera())
                {
                    // All scene changes below (alignment, shaded cells, light) happen inside this
                    // transaction, and the finally block aborts it.
                    Transaction trans = App.TransactionManager.StartTransaction((_Document)asm, "LS PV Video");
                    try
                    {
                        camera.Style();
                        // The camera frames only the plant view, which is ViewHeight tall. The
                        // writer gets the full composer Height, and the composer combines the
                        // captured view with the rest of the frame.
                        double aspect = (double)composer.Width / composer.ViewHeight;
                        // A close-up frames the tables chosen by PvCloseUp.Plan and marks their
                        // shaded cells; the other viewpoints fit the plant together with the sun's
                        // day path.
                        PvCloseUp shot = closeUp ? PvCloseUp.Plan(f) : null;
                        if (shot != null) PvBuilder.Frame(camera, f, shot, aspect);
                        else PvBuilder.Frame(camera, f, options.View, aspect,
                            SolarScene.DayPath(f.Latitude, f.Longitude, f.UtcOffset, date));
                        var scene = new PvBuilder.Scene(asm, f);

                        // If anything in the try block throws, including this constructor, the
                        // finally block still aborts the transaction and removes the file at path.
                        using (var mp4 = new Mp4Writer(path, composer.Width, composer.Height, options.Fps))
                        {
                            for (int i = 0; i < n; i++)
                            {
                                PvInstant instant = frames[i].Instant;
                                // Tables are coloured by relative irradiance only when the plant
                                // is shown as graphics; otherwise null is passed.
                                scene.Align(instant.Sun, f.AsGraphics ? PvPictures.Relative(instant.Irradiance) : null,
                                            f.Site == PvSite.Ground);
                                if (shot != null) scene.ShowShadedCells(instant.Sun, shot.Tables);
                                if (options.SunLight) scene.Light(instant.Sun);
                                // The assembly is updated before the capture so the view shows
                                // this frame's posture.
                                asm.Update2(true);

                                using (Bitmap plant = camera.Capture(composer.Width, composer.ViewHeight, instant.Sun.Elevation))
                                using (Bitmap frame = composer.Compose(i, plant))
                                {
                                    mp4.Add(frame);
                                    if (framesDir != null)
                                        frame.Save(Path.Combine(framesDir, i.ToString("000000") + ".png"), ImageFormat.Png);
                                }

                                // Remaining time is the average time per frame so far times the
                                // frames left. For example, 30 s after 10 of 100 frames gives 3 s
                                // × 90 = 270 s, shown as 4:30.
                                double eta = clock.Elapsed.TotalSeconds / (i + 1) * (n - i - 1);
                                if (!report(SolarText.T("Bild ", Lang.Tr("Frame ")) + (i + 1) + " / " + n +
                                            SolarText.T(", noch etwa ", Lang.Tr(", about ")) +
                                            TimeSpan.FromSeconds(eta).ToString(@"m\:ss") +
                                            SolarText.T(" min", Lang.Tr(" min left")),
                                            0.15 + 0.85 * (i + 1) / n))
                                    break;
                            }
                            // After a cancel the loop breaks out, Complete is skipped and complete
                            // stays false.
                            if (!cancel.IsCancellationRequested)
                            {
                                mp4.Complete();
                                complete = true;
                            }
                        }
                    }
                    finally
                    {
                        trans.Abort();                 // nothing of the rendering stays in the file
                        asm.Update2(true);
                        // A file left by a cancel or a failure is deleted. A delete error is only
                        // logged, so it does not hide the original exception.
                        if (!complete && File.Exists(path))
                            try { File.Delete(path); }
                            catch (IOException e) { FX64_Utility.LogException(e); }
                    }
                }

                FX64_Utility.Log("PV plant: video " + (complete ? "written " + path : "cancelled") +
                                 " after " + clock.Elapsed.TotalSeconds.ToString("0") + " s");
                // null means cancelled; a failure leaves this method as an exception instead.
                return complete ? path : null;
            }
        }
        #endregion

        #region picture
        /// <summary>A still of the plant at the design time, staged with the video camera.</summary>
        internal static Bitmap PlantPicture(int width, int height)
        {
            PvDefinition f;
            AssemblyDocument asm = Assembly(out f);
            // Unlike RecordVideo, a missing view yields null rather than an exception, and
            // PrepareReport then builds the report without a picture.
            if (App.ActiveView == null) return null;

            // The sun at the plant's design instant, which also sets the lighting.
            SunState sun = SunPosition.At(f.DesignTimeUtc(), f.Latitude, f.Longitude);
            using (SolarFieldBuilder.Quiet())
            using (var camera = new SolarCamera())
            {
                Transaction trans = App.TransactionManager.StartTransaction((_Document)asm, "LS PV Picture");
                try
                {
                    camera.Style();
                    var scene = new PvBuilder.Scene(asm, f);
                    scene.Align(sun, null, f.Site == PvSite.Ground);
                    scene.Light(sun);
                    PvBuilder.Frame(camera, f, SolarViewpoint.SouthEast, (double)width / height,
                        SolarScene.DayPath(f.Latitude, f.Longitude, f.UtcOffset, f.Date));
                    asm.Update2(true);
                    // The bitmap is captured before the finally block restores the document; the
                    // caller owns it and must dispose it.
                    return camera.Capture(width, height, sun.Elevation);
                }
                finally
                {
                    trans.Abort();
                    asm.Update2(true);
                }
            }
        }
        #endregion

        #region report
        /// <summary>Computes the report data and writes the PDF with the prepared picture of the plant.</summary>
        internal sealed class ReportJob : IReportJob, IDisposable
        {
            readonly PvDefinition _field;
            readonly PvMesh _mesh;
            /// <summary>
            /// The job owns the picture and releases it in Dispose; it may be null.
            /// </summary>
            readonly Bitmap _picture;
            internal readonly string File;

            internal ReportJob(PvDefinition field, PvMesh mesh, string file, Bitmap picture)
            { _field = field; _mesh = mesh; File = file; _picture = picture; }

            public string Run(bool tableList,
                              Action<string, double> progress = null,
                              CancellationToken cancel = default(CancellationToken))
            {
                // Computing the data fills 0 to 0.98 of the bar, and writing the PDF takes the
                // rest.
                PvReportData d = PvReportData.Compute(_field, _mesh,
                    (text, done) => { if (progress != null) progress(text, 0.98 * done); },
                    cancel);
                // A cancel during the computation stops here, before any PDF is written.
                cancel.ThrowIfCancellationRequested();
                if (progress != null) progress(SolarText.T("PDF schreiben", Lang.Tr("Writing the PDF")), 0.98);
                PvReport.Write(File, d, _picture, tableList);
                if (progress != null) progress(SolarText.T("Fertig", Lang.Tr("Done")), 1.0);
                return File;
            }

            public void Dispose() { if (_picture != null) _picture.Dispose(); }
        }

        /// <summary>
        /// Renders the still of the plant and returns the job that computes and writes the
        /// report. Without a file name the report goes to the plant's report folder.
        /// </summary>
        internal static ReportJob PrepareReport(string file = null)
        {
            PvDefinition f;
            AssemblyDocument asm = Assembly(out f);
            // The default name is the plant name plus a time stamp, placed in the plant's report
            // folder.
            if (string.IsNullOrEmpty(file))
                file = Path.Combine(PvBuilder.OutputFolder(SolarText.T("Berichte", Lang.Tr("Reports"))),
                                    frmSolarField.Safe(f.Name) + "_" + Stamp() + ".pdf");
            Bitmap picture = null;
            // Any failure while rendering the still is logged, and the job gets a null picture.
            try { picture = PlantPicture(1600, 900); }
            catch (Exception e) { FX64_Utility.LogException(e); }     // a report without picture still works
            // The mesh is built now, while the assembly is active, not later when Run is called.
            return new ReportJob(f, PvBuilder.Mesh(asm, f), file, picture);
        }
        #endregion
    }
}
