/*
 * Runs a report job from a small window without blocking the window's thread. Open reactivates a
 * window that is still computing, or closes idle ones and shows a new one. Start runs the prepare
 * delegate and the capture callback on the window's thread, then runs the job on a thread pool
 * task. Progress is throttled and handed back through Post, which stops delivering once the window
 * is disposed. _running is set from the start of a job until the continuation clears it, and
 * Finished puts the buttons back and records the written file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ralneDex.FX64_Controls;

namespace ralneDex.SolarField
{
    /// <summary>A window built for a long computation: nothing in it waits.
    /// <para>The button clicks return at once, the computation runs on a thread
    /// pool thread, Inventor keeps answering, and a stop button cancels the
    /// computation.</para></summary>
    internal sealed class frmSolarReport : FX64_WindowsForm
    {
        private readonly Label lblInfo = new Label
        { Name = "lblInfo", Dock = DockStyle.Top, Height = 62 };
        private readonly CheckBox chkList = new CheckBox
        { Name = "chkList", Dock = DockStyle.Top, Height = 28 };
        /// <summary>
        /// Maximum 1000 lets the progress callback scale its 0..1 fraction by 1000, so the bar
        /// moves in tenths of a percent.
        /// </summary>
        private readonly ProgressBar prgReport = new ProgressBar
        { Name = "prgReport", Dock = DockStyle.Bottom, Height = 16, Maximum = 1000 };
        private readonly Label lblStatus = new Label
        { Name = "lblStatus", Dock = DockStyle.Bottom, Height = 58 };
        private readonly Button cmdStart = Command("cmdStart");
        private readonly Button cmdOpen = Command("cmdOpen");
        private readonly Button cmdClose = Command("cmdClose");

        /// <summary>
        /// May be null; it is called only after _prepare returned without throwing, and before the
        /// background job starts.
        /// </summary>
        private readonly Action _captured;
        private readonly Func<IReportJob> _prepare;
        /// <summary>
        /// Non-null from the moment a job is handed to the thread pool until its posted
        /// continuation clears it; Open, Start, the Close button and OnClosed all test it.
        /// </summary>
        private CancellationTokenSource _running;
        /// <summary>
        /// Path returned by the last successful job, or null after a failure or cancellation; the
        /// open button passes it on.
        /// </summary>
        private string _file;

        /// <summary>Open the window for a field report.</summary>
        /// <param name="field">The field, for the title line.</param>
        /// <param name="captured">Called after capturing, to
        /// restore the camera and the display.</param>
        internal static void Open(FieldDefinition field, Action captured)
        {
            int heliostats = field.Heliostats.Count;
            // ListPages is asked twice with the same count, once for the number and once to choose
            // the singular wording when it is 1.
            Open(
                SolarText.T("Solarfeld: Bericht (PDF)", Lang.Tr("Solar field: report (PDF)")),
                field.Name + ": " + heliostats + SolarText.T(" Heliostaten.", Lang.Tr(" heliostats.")),
                SolarText.T("Liste der einzelnen Heliostaten anhängen (etwa ",
                            Lang.Tr("Append the list of single heliostats (about "))
                    + SolarReport.ListPages(heliostats)
                    + (SolarReport.ListPages(heliostats) == 1
                        ? SolarText.T(" Seite)", Lang.Tr(" page)"))
                        : SolarText.T(" Seiten)", Lang.Tr(" pages)"))),
                () => SolarOutput.PrepareReport(null), captured);
        }

        /// <summary>Open the window for any report job.</summary>
        /// <param name="prepare">Runs on the Inventor thread,
        /// after the capture, and returns what to write.</param>
        /// <param name="captured">Called when the capture is done.</param>
        internal static void Open(string title, string info, string listText,
            Func<IReportJob> prepare, Action captured)
        {
            // ToList copies the forms first, so closing one does not change the collection being
            // enumerated.
            foreach (frmSolarReport open in System.Windows.Forms.Application
                .OpenForms.OfType<frmSolarReport>().ToList())
            {
                // A window that is still computing is brought to the front, and no second window
                // or job is started beside it.
                if (open._running != null) { open.Activate(); return; }
                open.Close();
            }
            new frmSolarReport(title, info, listText, prepare, captured)
                .Show(FX64_Utility.InvMainFrame);
        }

        private frmSolarReport(string title, string info, string listText,
            Func<IReportJob> prepare, Action captured)
        {
            _captured = captured;
            _prepare = prepare;
            Name = "frmSolarReport";
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(520, 230);
            BackColor = SolarColors.Back;
            ForeColor = SolarColors.Text;
            Padding = new Padding(10);

            lblInfo.Text = info + SolarText.T(
                "\r\nInventor bleibt während der Rechnung bedienbar.",
                Lang.Tr("\r\nInventor stays usable while the report is computed."));
            chkList.Text = listText;
            cmdStart.Text = SolarText.T("Erstellen", Lang.Tr("Create"));
            cmdOpen.Text = SolarText.T("PDF öffnen", Lang.Tr("Open the PDF"));
            cmdClose.Text = SolarText.T("Schließen", Lang.Tr("Close"));
            cmdOpen.Enabled = false;

            // With right-to-left flow the first control added, cmdClose, sits at the right edge
            // and cmdStart at the left.
            FlowLayoutPanel buttons = new FlowLayoutPanel
            { Dock = DockStyle.Bottom, Height = 46, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cmdClose, cmdOpen, cmdStart });
            Controls.Add(chkList);
            Controls.Add(lblInfo);
            Controls.Add(lblStatus);
            Controls.Add(prgReport);
            Controls.Add(buttons);
            // Escape now clicks cmdClose; resetting its DialogResult to None leaves that click to
            // the handler below, which chooses between cancelling and closing.
            CancelButton = cmdClose;
            cmdClose.DialogResult = DialogResult.None;

            cmdStart.Click += delegate { Start(); };
            cmdOpen.Click += delegate { frmSolarVideo.Open(_file); };
            cmdClose.Click += delegate
            {
                // During a run the button only requests cancellation; the window stays open until
                // the job's continuation has reported.
                if (_running != null) { _running.Cancel(); return; }
                Close();
            };
        }

        /// <summary>Closing the window cancels a running computation.</summary>
        protected override void OnClosed(EventArgs e)
        {
            // The continuation of a cancelled job still runs, but Post finds the window disposed
            // and drops its update.
            if (_running != null) _running.Cancel();
            base.OnClosed(e);
        }

        private void Start()
        {
            // Guards against a second start while a job runs.
            if (_running != null) return;
            // Read here on the window's thread; the background task only sees this copy.
            bool list = chkList.Checked;
            cmdStart.Enabled = chkList.Enabled = cmdOpen.Enabled = false;
            prgReport.Value = 0;
            lblStatus.Text = SolarText.T("Ansicht aufnehmen ...",
                                         Lang.Tr("Capturing the view ..."));
            // Paints the status now, because the capture below keeps the thread busy.
            lblStatus.Refresh();

            IReportJob job;
            try
            {
                // Capturing touches the document, and nothing else may: the rest
                // is drawing a picture, so the job is made here, on the thread
                // that owns the assembly.
                Cursor = Cursors.WaitCursor;
                job = _prepare();
                if (_captured != null) _captured();
            }
            catch (Exception error)
            {
                // A failure here ends before _running is set, so Finished alone restores the
                // buttons.
                FX64_Utility.LogException(error);
                Finished(error.Message, null);
                return;
            }
            finally { Cursor = Cursors.Default; }

            cmdClose.Text = SolarText.T("Abbrechen", Lang.Tr("Cancel"));
            // The local copy lets the callbacks tell whether they still belong to this run after
            // _running has been cleared or replaced.
            CancellationTokenSource running = _running = new CancellationTokenSource();
            Stopwatch watch = Stopwatch.StartNew();
            // Time of the last shown update, in milliseconds since the start; read and written
            // only by the progress callback.
            long shown = 0;
            Action<string, double> progress = delegate(string text, double done)
            {
                // Do not flood the UI thread: 5 updates a second
                // are enough for a counter to be readable.
                if (done < 1 && watch.ElapsedMilliseconds - shown < 200) return;
                shown = watch.ElapsedMilliseconds;
                // Remaining time is elapsed × (1 − done) / done: 30 s elapsed at done = 0.25 gives
                // 30 × 0.75 / 0.25 = 90 s left.
                double remaining = done > 0
                    ? watch.Elapsed.TotalSeconds * (1 - done) / done : 0;
                Post(delegate
                {
                    // Drops updates posted by a run that is no longer the current one.
                    if (!ReferenceEquals(running, _running)) return;
                    // Clamping keeps an out-of-range fraction from throwing on ProgressBar.Value.
                    prgReport.Value = (int)(1000 * Math.Max(0, Math.Min(1, done)));
                    // The time left is shown only for fractions between 0.05 and 0.98.
                    lblStatus.Text = text + " ...  " + (100 * done).ToString("0") + " %"
                        + (done > 0.05 && done < 0.98
                            ? SolarText.T(", noch etwa ", Lang.Tr(", about "))
                                + TimeSpan.FromSeconds(remaining).ToString(@"m\:ss")
                                + SolarText.T(" min", Lang.Tr(" min left"))
                            : "");
                });
            };

            Task.Run(delegate
            {
                // The using disposes the job after Run, whether Run returns or throws.
                using (job) return job.Run(list, progress, running.Token);
            }).ContinueWith(delegate(Task<string> task)
            {
                // GetBaseException unwraps the AggregateException that a faulted task carries.
                Exception error = task.Exception == null
                    ? null : task.Exception.GetBaseException();
                Post(delegate
                {
                    // Cleared first, so Start and Close behave as idle again whatever path
                    // follows.
                    _running = null;
                    // Any error after a cancel request counts as a cancellation, not only
                    // OperationCanceledException.
                    if (error is OperationCanceledException
                        || (running.IsCancellationRequested && error != null)) { Finished(
                        SolarText.T("Abgebrochen.", Lang.Tr("Cancelled.")), null); return; }
                    if (error != null) { FX64_Utility.LogException(error); Finished(error.Message, null); return; }
                    prgReport.Value = 1000;
                    FX64_Utility.Log("Solar field: report written " + task.Result
                        + " after " + watch.Elapsed.TotalSeconds.ToString("0") + " s");
                    Finished(SolarText.T("Gespeichert (", Lang.Tr("Saved ("))
                        + watch.Elapsed.ToString(@"m\:ss")
                        + " min): " + task.Result, task.Result);
                    // On success the written file is opened at once, in addition to enabling the
                    // open button.
                    frmSolarVideo.Open(task.Result);
                });
            });
        }

        /// <summary>
        /// A null file means failure or cancellation: the bar goes back to zero and the open button
        /// stays disabled.
        /// </summary>
        private void Finished(string status, string file)
        {
            _file = file;
            lblStatus.Text = status;
            if (file == null) prgReport.Value = 0;
            cmdStart.Enabled = chkList.Enabled = true;
            cmdOpen.Enabled = file != null;
            cmdClose.Text = SolarText.T("Schließen", Lang.Tr("Close"));
        }

        private void Post(Action action)
        {
            try
            {
                // BeginInvoke needs a window handle, so updates are dropped before the handle
                // exists or after disposal.
                if (IsDisposed || !IsHandleCreated) return;
                BeginInvoke(new Action(delegate
                {
                    // Checked again because the window can close between posting and running.
                    if (IsDisposed) return;
                    action();
                }));
            }
            catch (InvalidOperationException error) { FX64_Utility.LogException(error); }
        }

        private static Button Command(string name)
        {
            return new Button
            {
                Name = name,
                AutoSize = true,
                MinimumSize = new Size(120, 30),
                FlatStyle = FlatStyle.Flat,
                Margin = new Padding(3, 6, 6, 3)
            };
        }
    }
}
