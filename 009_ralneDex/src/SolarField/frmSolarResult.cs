/*
 * Shows a ray-traced result on a receiver and keeps it open for further work on the active
 * assembly. Open closes earlier windows of this kind, waits for their simulations to end, then
 * shows a new window and starts a simulation. SimulateCore aligns the field for _time, traces in
 * the background through PlantSimulation.Trace, then presents and saves the result and fills the
 * day chart once. Between runs the chart's slider sets _time and, after a 200 ms delay, triggers a
 * preview without rays. _stop marks a running simulation and blocks previews, restores and a
 * second start, while _closing cancels both the simulation and the day profile when the window
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ralneDex.Classes;
using ralneDex.FX64_Controls;

namespace ralneDex.SolarField
{
    /// <summary>The window on the receiver. It stays open, because the numbers
    /// serve further work: it moves the sun across the day, and while it is
    /// open the ray traced picture is on the receiver itself.</summary>
    internal sealed class frmSolarResult : FX64_WindowsForm
    {
        private readonly Label lblTime = new Label
        { Name = "lblTime", AutoSize = true, Margin = new Padding(6, 9, 16, 3) };
        private readonly CheckBox chkFollow = new CheckBox
        { Name = "chkFollow", AutoSize = true, Checked = true, Margin = new Padding(3, 12, 12, 3) };
        private readonly CheckBox chkLight = new CheckBox
        { Name = "chkLight", AutoSize = true, Checked = true, Margin = new Padding(3, 12, 20, 3) };
        private readonly Button cmdSimulate = Command("cmdSimulate");
        private readonly Button cmdSave = Command("cmdSave");
        private readonly Button cmdReport = Command("cmdReport");
        private readonly Button cmdVideo = Command("cmdVideo");
        private readonly Label lblStatus = new Label
        { Name = "lblStatus", Dock = DockStyle.Bottom, Height = 22, ForeColor = SolarColors.Dim, AutoEllipsis = true };
        private readonly ProgressBar prgRun = new ProgressBar
        { Name = "prgRun", Dock = DockStyle.Bottom, Height = 8, Maximum = 1000, Visible = false };
        /// <summary>
        /// Debounce timer for the slider: each pick restarts it, and only its tick starts a
        /// preview.
        /// </summary>
        private readonly System.Windows.Forms.Timer delay = new System.Windows.Forms.Timer { Interval = 200 };

        /// <summary>
        /// Cancelled in OnClosed; the simulation's stop token and the day profile both listen to
        /// it.
        /// </summary>
        private readonly CancellationTokenSource _closing = new CancellationTokenSource();
        private readonly SolarStripView strip = new SolarStripView
        { Name = "strip", Dock = DockStyle.Fill };
        private readonly SolarDayChart chart = new SolarDayChart
        { Name = "chart", Dock = DockStyle.Bottom, Height = 220 };
        private readonly TextBox txtSummary = new TextBox
        {
            Name = "txtSummary",
            Dock = DockStyle.Top,
            Height = 104,
            Multiline = true,
            ReadOnly = true,
            BorderStyle = BorderStyle.None,
            BackColor = SolarColors.Back,
            ForeColor = SolarColors.Text,
            TabStop = false
        };

        /// <summary>
        /// Replaced by the aligned field each time Align runs, so later saves and reports use the
        /// latest aiming.
        /// </summary>
        private FieldDefinition _field;
        /// <summary>
        /// The last presented result, preview or trace; null before the first one, which makes Save
        /// and Restore do nothing.
        /// </summary>
        private SolarResult _result;
        /// <summary>
        /// Non-null while the sunlight view style is applied; RestoreView disposes it and sets it
        /// back to null.
        /// </summary>
        private SolarCamera _view;
        /// <summary>
        /// Keeps Preview from re-entering while it still runs.
        /// </summary>
        private bool _busy;
        private bool _dayShown;
        private DateTime _time;
        private CancellationTokenSource _stop;
        /// <summary>
        /// Completed in SimulateCore's finally block; Open waits on it before starting the next
        /// window's simulation.
        /// </summary>
        private TaskCompletionSource<bool> _ended;

        private static Button Command(string name)
        {
            return new Button
            {
                Name = name,
                AutoSize = true,
                MinimumSize = new Size(100, 30),
                FlatStyle = FlatStyle.Flat,
                Margin = new Padding(3, 8, 3, 3)
            };
        }

        private static string StartText
        {
            get { return SolarText.T("Simulation starten", Lang.Tr("Start simulation")); }
        }

        private frmSolarResult(FieldDefinition field)
        {
            _field = field;
            Name = "frmSolarResult";
            Text = SolarText.T("Solarfeld: Ergebnis am Empfänger",
                               Lang.Tr("Solar field: result on the receiver"));
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(1060, 780);
            MinimumSize = new Size(900, 620);
            BackColor = SolarColors.Back;
            ForeColor = SolarColors.Text;
            Padding = new Padding(8);

            lblTime.Font = new Font(Font.FontFamily, Font.Size * 1.6f, FontStyle.Bold);
            cmdSimulate.Text = StartText;
            chkFollow.Text = SolarText.T("Inventor mitführen", Lang.Tr("Update Inventor"));
            chkLight.Text = SolarText.T("Sonnenlicht und Schatten", Lang.Tr("Sunlight and shadows"));
            cmdSave.Text = SolarText.T("Ergebnis speichern", Lang.Tr("Save result"));
            cmdReport.Text = SolarText.T("Bericht (PDF)", Lang.Tr("Report (PDF)"));
            cmdVideo.Text = SolarText.T("Video …", Lang.Tr("Video …"));

            FlowLayoutPanel buttons = new FlowLayoutPanel
            { Dock = DockStyle.Bottom, Height = 48, WrapContents = false };
            buttons.Controls.AddRange(new Control[]
            {
                lblTime, cmdSimulate, chkFollow, chkLight, cmdSave, cmdReport, cmdVideo
            });

            Controls.Add(strip);
            Controls.Add(chart);
            Controls.Add(buttons);
            Controls.Add(prgRun);
            Controls.Add(lblStatus);
            Controls.Add(txtSummary);

            double start, end;
            // The chart spans the daylight hours of the field's date.
            SolarSeries.DaylightHours(_field, _field.Date, out start, out end);
            chart.SetRange(start, end);
            _time = _field.DesignTimeUtc();
            // Local hour = UTC + offset: 10:00 UTC with an offset of 2 gives 12.0 on the chart.
            chart.Mark(_time.AddHours(_field.UtcOffset).TimeOfDay.TotalHours);
            ShowTime(_time.AddHours(_field.UtcOffset).TimeOfDay.TotalHours);

            // Moving the slider only shows the time and aligns. One change gets
            // one preview: restarting the delay lets a burst collapse into one.
            chart.HourPicked += delegate(double hour)
            {
                ShowTime(hour);
                // Converted back to UTC through the slider's hour.
                _time = SliderTimeUtc();
                delay.Stop();
                delay.Start();
            };
            delay.Tick += delegate
            {
                delay.Stop();
                // chkFollow decides whether the preview re-aims the mirrors in the model or only
                // updates this window.
                Preview(_time, chkFollow.Checked);
            };
            chkLight.CheckedChanged += delegate
            {
                Light();
                // Turning the light on re-lights the stored result's time without re-aiming the
                // mirrors.
                if (chkLight.Checked) Restore(false);
            };
            cmdSimulate.Click += delegate
            {
                // The same button stops a running simulation; the stop token is linked to
                // _closing.
                if (_stop != null) { _stop.Cancel(); return; }
                Simulate();
            };
            cmdSave.Click += delegate { Save(); };
            cmdReport.Click += delegate { Report(); };
            cmdVideo.Click += delegate { Video(); };
        }

        /// <summary>Open the window and run a simulation for the field's date
        /// and time. Earlier windows of this kind are closed first, so two
        /// results do not compete for the receiver.</summary>
        internal static async Task Open(FieldDefinition field)
        {
            List<Task> ending = new List<Task>();
            foreach (frmSolarResult open in System.Windows.Forms.Application.OpenForms
                .OfType<frmSolarResult>().ToList())
            {
                // Only windows with a running simulation have an _ended task to wait for.
                if (open._stop != null) ending.Add(open._ended.Task);
                // Closing cancels their simulation through _closing in OnClosed.
                open.Close();
            }
            frmSolarResult result = new frmSolarResult(field);
            result.Show(FX64_Utility.InvMainFrame);
            // Waiting keeps the new run from hitting the background simulation still held by an
            // old window, which SimulateCore would reject.
            await Task.WhenAll(ending);
            await result.Simulate();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // chkLight starts checked, so the first showing applies the sunlight view style.
            Light();
            chart.Focus();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Cancel first so a running trace stops, then RestoreView undoes the view style and
            // the sun light.
            _closing.Cancel();
            delay.Dispose();
            RestoreView();
            base.OnClosed(e);
        }

        /// <summary>Runs the simulation without blocking the Inventor thread.</summary>
        internal Task Simulate()
        {
            // A Windows Forms loop already brings the awaits back to this thread (Mono has no dispatcher context).
            return SynchronizationContext.Current is WindowsFormsSynchronizationContext ? SimulateCore() : FX64_BackgroundSimulation.OnUiThread(SimulateCore);
        }

        private async Task SimulateCore()
        {
            // No second run while one is active, and none once the window is gone.
            if (_stop != null || IsDisposed) return;
            Inventor.AssemblyDocument assembly = SolarFieldBuilder.ActiveAssembly();
            if (assembly == null) return;
            // A background simulation is global: one started elsewhere blocks this window, and the
            // message says so.
            if (FX64_BackgroundSimulation.IsRunning)
            {
                lblStatus.Text = FX64_BackgroundSimulation.AlreadyRunningMessage;
                return;
            }
            // Begin comes after the early returns, so the End in the finally block is reached only
            // after it.
            FX64_BackgroundSimulation.Begin(assembly);
            // Closing the window is a stop: the linked token fires on either.
            CancellationTokenSource stop = CancellationTokenSource.CreateLinkedTokenSource(_closing.Token);
            _stop = stop;
            // A fresh task per run; Open waits on whichever one is current.
            _ended = new TaskCompletionSource<bool>();
            string summary = "";
            try
            {
                double progressMinimum;
                double progressMaximum;
                // The progress range comes from the assembly's settings and is passed on to the
                // trace.
                PlantSimulation.Settings(assembly, out progressMinimum, out progressMaximum);
                Running(true);
                Light();
                // Clears the previous result and picture so they are not shown as current during
                // the run.
                _result = null;
                strip.Show(null);
                txtSummary.Text = "";
                lblStatus.Text = SolarText.T("Simulation läuft: Spiegel ausrichten ...",
                                             Lang.Tr("Simulating: aligning the mirrors ..."));
                SolarFieldBuilder.ClearReceiver();
                Refresh();
                // Align returns the field with the new aimings, which replaces _field.
                _field = SolarFieldBuilder.Align(_time);
                if (chkLight.Checked) SolarFieldBuilder.SunLight(_field, _time);

                HeliostatRayTracer tracer = new HeliostatRayTracer(_field, _time, _field.PixelSize);
                Stopwatch watch = Stopwatch.StartNew();
                // When CanTrace is false no rays are traced, and the summary later says that the
                // sun is below the horizon.
                if (tracer.CanTrace)
                {
                    // Each callback checks IsDisposed, because the window can close during the
                    // await; intermediate snapshots reach the receiver only while the assembly is
                    // active.
                    await PlantSimulation.Trace(tracer, progressMinimum, progressMaximum, stop,
                        text => { if (!IsDisposed) lblStatus.Text = text; },
                        (value, maximum) => { if (!IsDisposed) prgRun.Value = (int)(prgRun.Maximum * value / maximum); },
                        () => { if (!IsDisposed) Present(tracer.Snapshot(), FX64_BackgroundSimulation.AssemblyIsActive()); });
                }
                // Cancellation is read before anything else, so the summary can report a partial
                // trace.
                bool cancelled = stop.IsCancellationRequested;
                double traceSeconds = watch.Elapsed.TotalSeconds;
                // Returns if the window is gone or the assembly cannot be made active again; the
                // finally block still runs.
                if (IsDisposed || !FX64_BackgroundSimulation.ReturnToAssembly()) return;
                // The final snapshot is shown in the model even after a stop, so a partial trace
                // is kept and saved.
                Present(tracer.Snapshot(), true);
                Save();   // the result a later video and report will use
                summary = tracer.CanTrace
                    ? PlantSimulation.Summary(tracer, traceSeconds, cancelled)
                    : SolarText.T("Die Sonne steht unter dem Horizont; die Spiegel stehen waagrecht.",
                                  Lang.Tr("The sun is below the horizon; the mirrors are stowed."));
                // Save has just written "Saved: folder" into the status, so the summary is put in
                // front of it.
                lblStatus.Text = summary + " " + lblStatus.Text;
            }
            catch (Exception error)
            {
                FX64_Utility.LogException(error);
                if (!IsDisposed) lblStatus.Text = error.Message;
            }
            finally
            {
                // Always ends the background simulation and completes _ended, so windows waiting
                // in Open can continue.
                FX64_BackgroundSimulation.End();
                _ended.TrySetResult(true);
                _stop = null;
                stop.Dispose();
                FX64_SimulationStatus.Progress(0, 0);
                FX64_SimulationStatus.Summary(summary);
                if (!IsDisposed)
                {
                    Running(false);
                    // Runs only when the window is still open after the run.
                    ShowDay();
                }
            }
        }

        private void Running(bool running)
        {
            delay.Stop();
            cmdSimulate.Text = running ? SolarText.T("Stopp", Lang.Tr("Stop")) : StartText;
            // Everything that would touch the field is disabled during a run; cmdSimulate stays
            // enabled as the stop button.
            foreach (Control dependent in new Control[] { chart, chkFollow, chkLight, cmdSave, cmdReport, cmdVideo })
            {
                dependent.Enabled = !running;
            }
            prgRun.Value = 0;
            prgRun.Visible = running;
        }

        /// <summary>
        /// Updates the window always, and the receiver in the model only when inventor is true.
        /// </summary>
        private void Present(SolarResult result, bool inventor)
        {
            _result = result;
            strip.Show(result);
            txtSummary.Text = SolarPictures.Summary(_field, result);
            if (inventor) SolarFieldBuilder.ShowOnReceiver(result);
        }

        private void ShowDay()
        {
            // The day's curves are computed only once per window.
            if (_dayShown) return;
            _dayShown = true;
            // Inventor is idle now: fill the day's curves once.
            // A clone, because the preview writes aimings into _field and this
            // runs on a worker thread.
            FieldDefinition day = FieldDefinition.FromXml(_field.ToXml());
            Task.Run(delegate { return FieldDesigner.DayProfile(day, day.Heliostats, 0.25, _closing.Token); })
                .ContinueWith(delegate(Task<List<DaySample>> task)
                {
                    // Cancelled or faulted profiles are ignored, as is one that finishes after the
                    // window closed.
                    if (task.Status != TaskStatus.RanToCompletion || IsDisposed || !IsHandleCreated) return;
                    BeginInvoke(new Action(delegate { chart.Show(task.Result); }));
                });
        }

        private void Light()
        {
            try
            {
                // The camera style is created once and kept until the light is switched off or the
                // window closes.
                if (chkLight.Checked && _view == null)
                {
                    _view = new SolarCamera();
                    _view.Style();
                }
                else if (!chkLight.Checked)
                {
                    RestoreView();
                }
            }
            catch (Exception error)
            {
                FX64_Utility.LogException(error);
                lblStatus.Text = error.Message;
            }
        }

        private void RestoreView()
        {
            // Safe to call twice; _view is cleared even when turning the light off or disposing
            // throws.
            if (_view == null) return;
            try
            {
                SolarFieldBuilder.SunLightOff();
                _view.Dispose();
            }
            catch (Exception error) { FX64_Utility.LogException(error); }
            _view = null;
        }

        private DateTime SliderTimeUtc()
        {
            // Hour 12.5 with an offset of 2 gives the field's date plus 10.5 h in UTC.
            return _field.Date.Date.AddHours(chart.Hour - _field.UtcOffset);
        }

        private void ShowTime(double hour)
        {
            // The small epsilon keeps floating-point error from truncating 12.5 × 60 = 750 to 749;
            // 750 minutes shows as "12:30".
            int minute = (int)(hour * 60 + 1e-6);
            lblTime.Text = (minute / 60).ToString("00") + ":" + (minute % 60).ToString("00");
        }

        /// <summary>Aims (or only shows the sun's parallel beam) at the
        /// slider's time, without a single ray.</summary>
        private void Preview(DateTime utc, bool align)
        {
            // No preview while another one or a simulation runs.
            if (_busy || _stop != null) return;
            _busy = true;
            Cursor = Cursors.WaitCursor;
            try
            {
                if (align) _field = SolarFieldBuilder.Align(utc);
                // The preview replaces _result, so a later Save, Report or Restore works on the
                // preview, not on the last trace.
                Present(new FluxSolver(_field).Solve(_field.Heliostats, utc,
                                                     _field.PixelSize), align);
                if (align && chkLight.Checked) SolarFieldBuilder.SunLight(_field, utc);
                lblStatus.Text = !_result.Sun.Up
                    ? SolarText.T("Die Sonne steht unter dem Horizont; die Spiegel stehen waagrecht.",
                                  Lang.Tr("The sun is below the horizon; the mirrors are stowed."))
                    : SolarText.T("Vorschau ohne Strahlverfolgung. „Simulation starten“ verfolgt die Strahlen für diesen Zeitpunkt.",
                                  Lang.Tr("Preview without ray tracing. \"Start simulation\" traces the rays for this time."));
            }
            catch (Exception error)
            {
                FX64_Utility.LogException(error);
                lblStatus.Text = error.Message;
            }
            finally
            {
                _busy = false;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>Shows the current result again after another result was
        /// painted over it. There is nothing to show before the first trace.</summary>
        private void Restore(bool align)
        {
            // While a trace runs it owns the receiver on its own thread: showing
            // here would race it and leave it cancelled with nothing on screen.
            if (_result == null || _stop != null) return;
            try
            {
                // Re-aims the mirrors to the result's own time before showing it again.
                if (align) _field = SolarFieldBuilder.Align(_result.Utc);
                if (chkLight.Checked) SolarFieldBuilder.SunLight(_field, _result.Utc);
                if (align) SolarFieldBuilder.ShowOnReceiver(_result);
            }
            catch (Exception error)
            {
                FX64_Utility.LogException(error);
                lblStatus.Text = error.Message;
            }
        }

        private void Save()
        {
            if (_result == null) return;
            try
            {
                string folder = SolarFieldBuilder.ResultFolder(_field, _result.Utc);
                // A null folder ends the save without a message.
                if (folder == null) return;
                SolarPictures.Save(folder, _field, _result);
                lblStatus.Text = SolarText.T("Gespeichert: ", Lang.Tr("Saved: ")) + folder;
            }
            catch (Exception error)
            {
                FX64_Utility.LogException(error);
                lblStatus.Text = error.Message;
            }
        }

        private void Report()
        {
            // The report window calls this back after its capture, to put the result and the light
            // back.
            frmSolarReport.Open(_field, delegate { if (!IsDisposed) Restore(chkFollow.Checked); });
        }

        /// <summary>Starts the video dialog; it is modal and does its own work,
        /// so the report and the window stay untouched while it runs.</summary>
        private void Video()
        {
            // The view style is removed while the modal video dialog runs, then reapplied and the
            // result restored afterwards.
            RestoreView();
            using (frmSolarVideo dialog = new frmSolarVideo(_field))
            {
                dialog.ShowDialog(this);
            }
            Light();
            Restore(chkFollow.Checked);
        }
    }
}
