/*
 * Produces the solar field's two outputs from the active assembly: an MP4 video and a PDF report
 * job. Each entry point first reads the field definition through Assembly, which throws when the
 * assembly holds none. Rendering stages mirrors, sun, flux and lighting inside an Inventor
 * transaction that a finally block aborts, so the model reverts after capture. For the report,
 * PrepareReport renders a still through PlantPicture first. It then hands field, file and picture
 * to a ReportJob, whose Run computes the data and writes the PDF, and whose Dispose releases the
 * picture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using Inventor;
using File = System.IO.File;
using Path = System.IO.Path;

namespace ralneDex.SolarField
{
    /// <summary>
    /// The two deliverables: the video of the field and the report.
    /// </summary>
    internal static class SolarOutput
    {
        /// <summary>
        /// Inventor application handle used for the active view check and for starting the
        /// transactions.
        /// </summary>
        static Application App { get { return FX64_Utility.InvApp; } }

        /// <summary>
        /// Returns the active assembly and, through the out parameter, the field read from it.
        /// Callers may use only the field, as PrepareReport does, and still get the check for a
        /// missing field.
        /// </summary>
        static AssemblyDocument Assembly(out FieldDefinition field)
        {
            var asm = SolarFieldBuilder.ActiveAssembly();
            field = SolarFieldBuilder.Read(asm);
            // A null field means the assembly holds no solar field. SolarText.T picks the wording
            // from its German flag.
            if (field == null)
                throw new InvalidOperationException(
                    SolarText.T("Die Baugruppe enthält kein Solarfeld.",
                                Lang.Tr("The assembly has no solar field.")));
            return asm;
        }

        /// <summary>
        /// Local time in a form that sorts chronologically and contains no colons, so it can be
        /// used inside a file name.
        /// </summary>
        static string Stamp() { return DateTime.Now.ToString("yyyy-MM-dd_HHmmss"); }

        #region video
        /// <summary>
        /// Renders the configured day or year and writes the MP4. The path is taken
        /// from <paramref name="options"/> and defaults to the field's video folder.
        /// Returns null when the user cancels; a half-written file is removed.
        /// </summary>
        internal static string RecordVideo(VideoOptions options, Func<string, double, bool> progress = null)
        {
            AssemblyDocument asm; FieldDefinition f;
            asm = Assembly(out f);
            // Frames are captured from the active view, so the method fails before any flux is
            // computed.
            if (App.ActiveView == null)
                throw new InvalidOperationException(
                    SolarText.T("Keine Ansicht aktiv.", Lang.Tr("No active view.")));

            // The series is planned before anything is computed; its frames are computed next and
            // rendered in order below.
            SolarSeries series = SolarSeries.Plan(f, options.Kind, options.Date, options.FrameCount);
            using (var cancel = new CancellationTokenSource())
            {
                // True means carry on; the first negative answer cancels everything.
                Func<string, double, bool> report = (text, done) =>
                {
                    // Once cancelled, the token stays cancelled, so every later report call
                    // returns false even if the caller's callback would carry on.
                    if (progress != null && !progress(text, done))
                        cancel.Cancel();
                    return !cancel.IsCancellationRequested;
                };

                // The flux computation owns the first fraction of the bar.
                try
                {
                    // Flux progress maps frame i of n onto 0 to 0.15 of the bar, e.g. frame 30 of
                    // 60 reports 0.075. A cancel here is caught below and returns null before any
                    // file exists.
                    series.Compute(f, (i, n) => report(SolarText.T(
                        "Fluss berechnen ", Lang.Tr("Computing flux ")) + i + " / " + n,
                        0.15 * i / n), cancel.Token);
                }
                catch (OperationCanceledException) { return null; }

                string path = options.File;
                // The default name joins the safe field name, a day or year tag and the time of
                // day, so two recordings of the same field and date differ by their HHmmss suffix.
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(SolarFieldBuilder.OutputFolder("Videos"),
                        frmSolarField.Safe(f.Name) + "_" +
                        (options.Kind == SeriesKind.Day
                            ? SolarText.T("Tag_", Lang.Tr("day_")) + options.Date.ToString("yyyy-MM-dd")
                            : SolarText.T("Jahr_", Lang.Tr("year_")) + options.Date.Year) + "_" +
                        DateTime.Now.ToString("HHmmss") + ".mp4");
                // Makes sure the folder exists for a caller-given path as well as for the default
                // one.
                Directory.CreateDirectory(Path.GetDirectoryName(path));

                // The kept frames go into the folder the animation tools already know.
                string framesDir = null;
                // Numbered PNG frames are written only when KeepFrames is set; otherwise framesDir
                // stays null and the save step is skipped.
                if (options.KeepFrames)
                {
                    framesDir = Path.Combine(ralneDex.Classes.FX64_AnimationClass.InitAnimationFolder(), "View0");
                    Directory.CreateDirectory(framesDir);
                }

                // Becomes true only after Mp4Writer.Complete returns; the finally block relies on
                // it to delete an unfinished file.
                bool complete = false;
                var clock = System.Diagnostics.Stopwatch.StartNew();
                using (SolarFieldBuilder.Quiet())
                using (var frames = new SolarFrameComposer(f, series, options.Width, options.Height))
                using (var camera = new SolarCamera())
                {
                    // All scene changes of the recording happen inside this transaction, which the
                    // finally block aborts whether rendering succeeds, is cancelled or throws.
                    Transaction trans = App.TransactionManager.StartTransaction((_Document)asm, "LS Solar Video");
                    try
                    {
                        camera.Style();
                        // A day video uses that date's sun path and a year video uses the noon
                        // path of the year. The same list is drawn into the scene and handed to
                        // camera.Frame.
                        List<SunState> path_ = (options.Kind == SeriesKind.Day
                            ? SolarScene.DayPath(f, options.Date)
                            : SolarScene.NoonPath(f, options.Date.Year)).ToList();
                        SolarScene.ShowSunPath(asm, f, path_);
                        // The aspect ratio uses ViewHeight because the plant capture below is
                        // ViewHeight tall, while the MP4 takes the composed frame of Width by
                        // Height.
                        camera.Frame(f, options.View, (double)frames.Width / frames.ViewHeight, path_);

                        SolarFieldBuilder.MirrorSet heliostats =
                            new SolarFieldBuilder.MirrorSet(asm, f);

                        using (var mp4 = new Mp4Writer(path, frames.Width, frames.Height, options.Fps))
                        {
                            int n = series.Frames.Count;
                            for (int i = 0; i < n; i++)
                            {
                                // For each frame the mirrors follow that frame's sun, and flux
                                // colours use series.PeakFlux as a common scale for every frame.
                                // Update2 refreshes the model before the capture.
                                SolarResult r = series.Frames[i].Result;
                                heliostats.Align(f, r.Sun);
                                SolarScene.ShowSun(asm, f, r.Sun);
                                SolarScene.ShowFlux(asm, r, series.PeakFlux);
                                if (options.SunLight) SolarScene.SunLight(asm, f, r.Sun);
                                asm.Update2(true);

                                Bitmap plant;
                                using (plant = camera.Capture(frames.Width, frames.ViewHeight,
                                                              r.Sun.Elevation))
                                using (Bitmap frame = frames.Compose(i, plant))
                                {
                                    mp4.Add(frame);
                                    if (framesDir != null)
                                        frame.Save(Path.Combine(framesDir, i.ToString("000000") + ".png"),
                                                   ImageFormat.Png);
                                }

                                // Remaining time extrapolates the mean time per frame since the
                                // flux stage ended, e.g. 40 s after 10 of 50 frames gives 4 s × 40
                                // = 160 s, shown as 2:40.
                                double eta = clock.Elapsed.TotalSeconds / (i + 1) * (n - i - 1);
                                // The frame stage fills 0.15 to 1.0 of the bar. A false answer
                                // breaks the loop, and the cancellation check after it then skips
                                // Complete.
                                if (!report(SolarText.T("Bild ", Lang.Tr("Frame ")) + (i + 1) + " / " + n +
                                            SolarText.T(", noch etwa ", Lang.Tr(", about ")) +
                                            TimeSpan.FromSeconds(eta).ToString(@"m\:ss") +
                                            SolarText.T(" min", Lang.Tr(" min left")),
                                            0.15 + 0.85 * (i + 1) / n))
                                    break;
                            }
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
                        // Removes a partial MP4 after a cancel or an exception. A failed delete is
                        // only logged, so any exception already under way still propagates.
                        if (!complete && File.Exists(path))
                            try { File.Delete(path); }
                            catch (IOException e) { FX64_Utility.LogException(e); }
                    }
                }

                FX64_Utility.Log("Solar field: video " + (complete ? "written " + path : "cancelled") +
                                 " after " + clock.Elapsed.TotalSeconds.ToString("0") + " s");
                // A cancel during the frame loop also returns null, just as a cancel in the flux
                // stage does.
                return complete ? path : null;
            }
        }
        #endregion

        #region picture
        /// <summary>
        /// A still of the plant at the design time, staged with the video camera.
        /// </summary>
        internal static Bitmap PlantPicture(int width, int height)
        {
            AssemblyDocument asm; FieldDefinition f;
            asm = Assembly(out f);
            // Unlike RecordVideo, a missing view gives null instead of an exception, and
            // PrepareReport then builds a job without a picture.
            if (App.ActiveView == null) return null;

            DateTime utc = f.DesignTimeUtc();
            // A single flux solve at the field's design time. Its own peak flux sets the colour
            // scale, not a series peak as in the video.
            SolarResult sample = new FluxSolver(f).Solve(f.Heliostats, utc, f.PixelSize);

            using (SolarFieldBuilder.Quiet())
            using (var camera = new SolarCamera())
            {
                Transaction trans = App.TransactionManager.StartTransaction((_Document)asm, "LS Solar Picture");
                try
                {
                    camera.Style();
                    List<SunState> path = SolarScene.DayPath(f, f.Date).ToList();
                    new SolarFieldBuilder.MirrorSet(asm, f).Align(f, sample.Sun);
                    SolarScene.ShowSunPath(asm, f, path);
                    SolarScene.ShowSun(asm, f, sample.Sun);
                    SolarScene.ShowFlux(asm, sample, sample.PeakFlux);
                    SolarScene.SunLight(asm, f, sample.Sun);
                    // The viewpoint is fixed to south-east, and the aspect ratio matches the
                    // requested capture size.
                    camera.Frame(f, SolarViewpoint.SouthEast, (double)width / height, path);
                    asm.Update2(true);
                    // The bitmap is returned before the finally block aborts the transaction, so
                    // the caller keeps a capture of the staged scene while the model reverts.
                    return camera.Capture(width, height, sample.Sun.Elevation);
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
        /// <summary>
        /// Computes the report data and writes the PDF together with the prepared
        /// picture of the plant.
        /// </summary>
        internal sealed class ReportJob : IReportJob, IDisposable
        {
            readonly FieldDefinition _field;
            readonly Bitmap _picture;
            /// <summary>
            /// Target path of the PDF, which Run also returns.
            /// </summary>
            internal readonly string File;

            internal ReportJob(FieldDefinition field, string file, Bitmap picture)
            { _field = field; File = file; _picture = picture; }

            /// <summary>
            /// Data computation reports its own 0 to 1 scaled to 0 to 0.98 of the bar. Writing the
            /// PDF is announced at 0.98, and 1.0 follows it. heliostatList is passed straight on to
            /// SolarReport.Write.
            /// </summary>
            public string Run(bool heliostatList,
                              Action<string, double> progress = null,
                              CancellationToken cancel = default(CancellationToken))
            {
                ReportData d = ReportData.Compute(_field,
                    (text, done) => { if (progress != null) progress(text, 0.98 * done); },
                    cancel);
                cancel.ThrowIfCancellationRequested();               // no PDF after a cancel
                if (progress != null) progress(SolarText.T("PDF schreiben", Lang.Tr("Writing the PDF")), 0.98);
                SolarReport.Write(File, d, _picture, heliostatList);
                if (progress != null) progress(SolarText.T("Fertig", Lang.Tr("Done")), 1.0);
                return File;
            }

            /// <summary>
            /// The job owns the picture it was given, which is null when rendering the still
            /// failed.
            /// </summary>
            public void Dispose() { if (_picture != null) _picture.Dispose(); }
        }

        /// <summary>
        /// Renders the still of the plant and returns the job that computes and writes
        /// the report. Without a file name the report goes to the field's report folder.
        /// </summary>
        internal static ReportJob PrepareReport(string file)
        {
            FieldDefinition f;
            // Only the field is used here, but the call still throws when the assembly has no
            // solar field, before any rendering or file name is made.
            Assembly(out f);
            if (string.IsNullOrEmpty(file))
                file = Path.Combine(SolarFieldBuilder.OutputFolder(
                           SolarText.T("Berichte", Lang.Tr("Reports"))),
                           frmSolarField.Safe(f.Name) + "_" + Stamp() + ".pdf");
            Bitmap picture = null;
            // A 1600 × 900 still. Any exception is logged and the job gets a null picture.
            try { picture = PlantPicture(1600, 900); }
            catch (Exception e) { FX64_Utility.LogException(e); }     // a report without picture still works
            return new ReportJob(f, file, picture);
        }
        #endregion
    }
}
