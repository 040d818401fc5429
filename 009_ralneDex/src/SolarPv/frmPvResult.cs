/*
 * Shows the result of a photovoltaic plant simulation in a window with a top-view map, a day power
 * chart, an annual yield view and a text summary, and keeps the active Inventor assembly aligned
 * and lit to match. Open replaces any earlier window of this kind and starts a ray-traced run at
 * once; SimulateCore drives that run on the UI thread, shows snapshots while it goes, then saves
 * the result and starts a one-time background computation of the day curve and annual yield. The
 * hour picked on the chart is stored in _time and, after a short delay, produces a quick preview
 * without ray tracing. _stop marks a run in progress, and while it is set previews and
 * re-alignments are skipped. Closing the window cancels _closing, which stops both the run and the
 * background yield work.
 */
using ralneDex.Classes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ralneDex.FX64_Controls;
using ralneDex.SolarField;

namespace ralneDex.SolarPv
{
    internal sealed class frmPvResult : FX64_WindowsForm
    {
        /// <summary>
        /// Cancelled in OnClosed; the run token is linked to it and the background year work checks
        /// it, so closing the window stops both.
        /// </summary>
        private readonly CancellationTokenSource _closing = new CancellationTokenSource();
        private readonly PvMapView map = new PvMapView { Name = "map", Dock = DockStyle.Fill };
        private readonly PvYearView yearView = new PvYearView { Name = "yearView", Dock = DockStyle.Right, Width = 400 };
        private readonly SolarDayChart chart = new SolarDayChart { Name = "chart", Dock = DockStyle.Bottom, Height = 220 };
        private readonly TextBox txtSummary = new TextBox { Name = "txtSummary", Dock = DockStyle.Top, Height = 140, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, BorderStyle = BorderStyle.None, BackColor = SolarColors.Back, ForeColor = SolarColors.Text, TabStop = false };
        private readonly Label lblTime = new Label { Name = "lblTime", AutoSize = true, Margin = new Padding(6, 9, 16, 3) };
        private readonly CheckBox chkFollow = new CheckBox { Name = "chkFollow", AutoSize = true, Checked = true, Margin = new Padding(3, 12, 12, 3) };
        private readonly CheckBox chkLight = new CheckBox { Name = "chkLight", AutoSize = true, Checked = true, Margin = new Padding(3, 12, 12, 3) };
        private readonly CheckBox chkColor = new CheckBox { Name = "chkColor", AutoSize = true, Margin = new Padding(3, 12, 20, 3) };
        private readonly Button cmdSimulate = Command("cmdSimulate");
        private readonly Button cmdSave = Command("cmdSave");
        private readonly ProgressBar prgRun = new ProgressBar { Name = "prgRun", Dock = DockStyle.Bottom, Height = 8, Maximum = 1000, Visible = false };
        private readonly Button cmdReport = Command("cmdReport");
        private readonly Button cmdVideo = Command("cmdVideo");
        private readonly Label lblStatus = new Label { Name = "lblStatus", Dock = DockStyle.Bottom, Height = 22, ForeColor = SolarColors.Dim, AutoEllipsis = true };
        /// <summary>
        /// Debounces chart clicks: each pick restarts this 200 ms timer, so only the last pick
        /// within the interval triggers a preview.
        /// </summary>
        private readonly System.Windows.Forms.Timer delay = new System.Windows.Forms.Timer { Interval = 200 };
        private readonly PvDefinition _field;
        private readonly PvMesh _mesh;
        private readonly PvSimulator _simulator;
        /// <summary>
        /// Latest instant shown on the map, from a preview or a trace snapshot; null until the
        /// first one, and Restore, Save and ShowSummary do nothing until then.
        /// </summary>
        private PvInstant _result;
        private PvYear _year;
        /// <summary>
        /// Camera whose styling is applied while sunlight is on; null means no styled view is
        /// active.
        /// </summary>
        private SolarCamera _view;
        /// <summary>
        /// Ensures the day and annual yield are computed only once per window, after the first run
        /// ends.
        /// </summary>
        private bool _yearStarted;
        /// <summary>
        /// UTC moment to simulate, set from the design time and then from chart picks.
        /// </summary>
        private DateTime _time;
        /// <summary>
        /// Non-null exactly while a run is in progress; the simulate button cancels it instead of
        /// starting another run.
        /// </summary>
        private CancellationTokenSource _stop;

        private static Button Command(string name)
        {
            return new Button { Name = name, AutoSize = true, MinimumSize = new Size(100, 30), FlatStyle = FlatStyle.Flat, Margin = new Padding(3, 8, 3, 3), ForeColor = SolarColors.Text };
        }

        private frmPvResult(PvDefinition field, PvMesh mesh)
        {
            _field = field;
            _mesh = mesh;
            _simulator = new PvSimulator(field, mesh);

            Name = nameof(frmPvResult);
            Text = SolarText.T("Photovoltaik: Ergebnis", Lang.Tr("Photovoltaics: result"));
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(1260, 820);
            MinimumSize = new Size(1040, 660);
            BackColor = SolarColors.Back;
            ForeColor = SolarColors.Text;
            Padding = new Padding(8);

            lblTime.Font = new Font(Font.FontFamily, Font.Size * 1.6f, FontStyle.Bold);
            chkFollow.Text = SolarText.T("Inventor mitführen", Lang.Tr("Update Inventor"));
            chkLight.Text = SolarText.T("Sonnenlicht", Lang.Tr("Sunlight"));
            chkColor.Text = SolarText.T("Module nach Einstrahlung färben", Lang.Tr("Colour modules by irradiance"));
            chkColor.Enabled = field.AsGraphics;
            cmdSave.Text = SolarText.T("Ergebnis speichern", Lang.Tr("Save result"));
            cmdReport.Text = SolarText.T("Bericht (PDF)", Lang.Tr("Report (PDF)"));
            cmdVideo.Text = SolarText.T("Video …", Lang.Tr("Video …"));

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 48, WrapContents = false };
            cmdSimulate.Text = StartText;
            buttons.Controls.AddRange(new Control[] { lblTime, cmdSimulate, chkFollow, chkLight, chkColor, cmdSave, cmdReport, cmdVideo });

            Controls.Add(map);
            Controls.Add(yearView);
            Controls.Add(chart);
            Controls.Add(buttons);
            Controls.Add(lblStatus);
            Controls.Add(prgRun);
            Controls.Add(txtSummary);

            double lowest, highest;
            SolarSeries.DaylightHours(Site(), _field.Date, out lowest, out highest);
            chart.Title = SolarText.T("Wechselstromleistung über den Tag (Ortszeit)", Lang.Tr("AC power over the day (local time)"));
            chart.LossLabel = SolarText.T("Schatten\n(0–100 %)", Lang.Tr("Shading\n(0–100 %)"));
            // Plants with a peak power below 2,000,000 show the chart in kW, dividing values by
            // 1000; larger ones keep the chart's default unit.
            if (field.PeakPower < 2000000)
            {
                chart.Unit = "kW";
                chart.UnitFactor = 1000;
            }
            chart.SetRange(lowest, highest);
            _time = _field.DesignTimeUtc();
            // Converts the UTC design time to local hours for the chart marker, e.g. 10:30 UTC
            // with an offset of 2 marks 12.5.
            chart.Mark(_time.AddHours(_field.UtcOffset).TimeOfDay.TotalHours);
            ShowTime(_field.DesignTimeUtc().AddHours(_field.UtcOffset).TimeOfDay.TotalHours);

            // Records the picked hour as UTC at once but defers the costly preview until the
            // debounce timer fires.
            chart.HourPicked += hour => { ShowTime(hour); _time = SliderTimeUtc(); delay.Stop(); delay.Start(); };
            delay.Tick += (sender, e) => { delay.Stop(); Preview(_time, chkFollow.Checked); };
            // Turning sunlight back on re-applies alignment and lighting for the shown result,
            // since RestoreView removed the lighting.
            chkLight.CheckedChanged += (sender, e) => { Light(); if (chkLight.Checked) Restore(true); };
            chkColor.CheckedChanged += (sender, e) => { Restore(true); };
            cmdSimulate.Click += (sender, e) => { if (_stop != null) _stop.Cancel(); else Simulate(); };
            cmdSave.Click += (sender, e) => Save();
            cmdReport.Click += (sender, e) => Report();
            cmdVideo.Click += (sender, e) => Video();
        }

        private FieldDefinition Site()
        {
            return new FieldDefinition { Latitude = _field.Latitude, Longitude = _field.Longitude, UtcOffset = _field.UtcOffset };
        }

        internal static Task Open(PvDefinition field, PvMesh mesh)
        {
            // Copies the list first because closing a form changes Application.OpenForms while it
            // is being enumerated.
            foreach (frmPvResult old in Application.OpenForms.OfType<frmPvResult>().ToList()) old.Close();
            frmPvResult result = new frmPvResult(field, mesh);
            result.Show(FX64_Utility.InvMainFrame);
            // The returned task completes when the first simulation run ends.
            return result.Simulate();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Light();
            chart.Focus();
        }

        internal Task Simulate()
        {
            // A Windows Forms loop already brings the awaits back to this thread (Mono has no dispatcher context).
            return SynchronizationContext.Current is WindowsFormsSynchronizationContext ? SimulateCore() : FX64_BackgroundSimulation.OnUiThread(SimulateCore);
        }

        private async Task SimulateCore()
        {
            // Ignores the call if a run is already in progress or the window is gone.
            if (_stop != null || IsDisposed) return;
            Inventor.AssemblyDocument doc = PvBuilder.ActiveAssembly();
            if (doc == null) return;
            // Only one background simulation may run at a time, across windows; a second request
            // only reports a message.
            if (FX64_BackgroundSimulation.IsRunning)
            {
                lblStatus.Text = FX64_BackgroundSimulation.AlreadyRunningMessage;
                return;
            }
            FX64_BackgroundSimulation.Begin(doc);
            // Linked to _closing so closing the window also cancels the trace; the stop button
            // cancels only this source.
            CancellationTokenSource stop = CancellationTokenSource.CreateLinkedTokenSource(_closing.Token);
            _stop = stop;
            string summary = "";
            try
            {
                double start, finish;
                PlantSimulation.Settings(doc, out start, out finish);
                Running(true);
                Light();
                // Clears the previous result so previews and Restore do nothing until a new
                // snapshot arrives.
                _result = null;
                map.Show(null, null, null, new SunState(), "", "");
                txtSummary.Text = "";
                lblStatus.Text = SolarText.T("Simulation läuft: Anlage ausrichten ...", Lang.Tr("Simulating: aligning the plant ..."));
                // Forces a repaint so the cleared map and status text appear before the alignment
                // work blocks the UI.
                Refresh();
                PvBuilder.Align(_time);
                if (chkLight.Checked) PvBuilder.SunLight(_field, _time);

                PvRayTracer tracer = new PvRayTracer(_simulator, _time);
                Stopwatch watch = Stopwatch.StartNew();
                // Ray tracing only runs when the tracer can trace; otherwise the single snapshot
                // below is the whole result.
                if (tracer.CanTrace)
                    await PlantSimulation.Trace(tracer, start, finish, stop,
                        text => { if (!IsDisposed) lblStatus.Text = text; },
                        (value, maximum) => { if (!IsDisposed) prgRun.Value = (int)(prgRun.Maximum * value / maximum); },
                        () =>
                        {
                            // Snapshots during the trace are shown on the map; modules are
                            // coloured only while the assembly is still the active document.
                            if (IsDisposed) return;
                            Present(tracer.Snapshot());
                            if (chkColor.Checked && _field.AsGraphics && FX64_BackgroundSimulation.AssemblyIsActive()) Colour();
                        });
                bool cancelled = stop.IsCancellationRequested;
                double seconds = watch.Elapsed.TotalSeconds;
                // Stops here if the window closed or the assembly could not be made active again;
                // the finally block still releases the run.
                if (IsDisposed || !FX64_BackgroundSimulation.ReturnToAssembly()) return;
                Present(tracer.Snapshot());
                if (chkColor.Checked && _field.AsGraphics) Colour();
                Save();
                // Without tracing, the text explains why: the sun is down, or there is no
                // irradiance at this time.
                summary = tracer.CanTrace ? PlantSimulation.Summary(tracer, seconds, cancelled)
                    : !_result.Sun.Up ? SolarText.T("Die Sonne steht unter dem Horizont.", Lang.Tr("The sun is below the horizon."))
                    : SolarText.T("Keine Einstrahlung zu diesem Zeitpunkt.", Lang.Tr("No irradiance at this time."));
                // Puts the summary in front of the status text, which Save has just set to the
                // saved folder.
                lblStatus.Text = summary + " " + lblStatus.Text;
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                if (!IsDisposed) lblStatus.Text = ex.Message;
            }
            finally
            {
                // Always ends the shared background run and clears _stop, even after an error or
                // early return, so a new run can start.
                FX64_BackgroundSimulation.End();
                _stop = null;
                stop.Dispose();
                FX64_SimulationStatus.Progress(0, 0);
                FX64_SimulationStatus.Summary(summary);
                // The first finished run, even a cancelled one, starts the day and annual yield
                // computation.
                if (!IsDisposed) { Running(false); ShowYear(); }
            }
        }

        private void Running(bool running)
        {
            delay.Stop();
            cmdSimulate.Text = running ? SolarText.T("Stopp", Lang.Tr("Stop")) : StartText;
            // Locks the controls that could change the time, the view or the output while a run is
            // in progress.
            foreach (Control control in new Control[] { chart, chkFollow, chkLight, chkColor, cmdSave, cmdReport, cmdVideo })
            {
                control.Enabled = !running;
            }
            // Colouring stays disabled after a run unless the field uses graphics, matching the
            // constructor.
            if (!running) chkColor.Enabled = _field.AsGraphics;
            prgRun.Value = 0;
            prgRun.Visible = running;
        }

        private static string StartText
        {
            get { return SolarText.T("Simulation starten", Lang.Tr("Start simulation")); }
        }

        private void ShowYear()
        {
            if (_yearStarted) return;
            _yearStarted = true;
            ShowSummary();
            // The worker gets its own copy, made by writing the definition to XML and reading it
            // back, so it does not read the instance the UI thread uses.
            PvDefinition copy = FieldDefinitionCopy();
            Task.Run(() =>
            {
                PvSimulator server = new PvSimulator(copy, _mesh);
                // Computes the day curve for the field date with a step of 0.25 and hands it to
                // the UI thread before starting the longer annual run.
                List<DaySample> day = server.Day(copy.Date, 0.25, _closing.Token);
                Post(() => chart.Show(day));
                PvYear year = server.Year(_closing.Token);
                Post(() => { _year = year; yearView.Show(year); ShowSummary(); });
            }).ContinueWith(task =>
            {
                Exception error = task.Exception?.GetBaseException();
                if (error != null && !(error is OperationCanceledException)) FX64_Utility.LogException(error);
            });
        }

        private PvDefinition FieldDefinitionCopy()
        {
            return PvDefinition.FromXml(_field.ToXml());
        }

        /// <summary>
        /// Marshals work to the UI thread and checks disposal again when it runs, because the
        /// window may close between posting and running.
        /// </summary>
        private void Post(Action action)
        {
            try
            {
                if (!IsDisposed && IsHandleCreated) BeginInvoke((Action)(() => { if (!IsDisposed) action(); }));
            }
            catch (InvalidOperationException error)
            {
                FX64_Utility.LogException(error);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            _closing.Cancel();
            delay.Dispose();
            // Removes the sunlight and camera styling from the assembly when the window closes.
            RestoreView();
            base.OnClosed(e);
        }

        private void Light()
        {
            try
            {
                // Creates and styles the camera only once; unchecking sunlight removes it again.
                if (chkLight.Checked && _view == null)
                {
                    _view = new SolarCamera();
                    _view.Style();
                }
                else if (!chkLight.Checked) RestoreView();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                lblStatus.Text = ex.Message;
            }
        }

        private void RestoreView()
        {
            // Does nothing when no styled view is active.
            if (_view == null) return;
            try
            {
                PvBuilder.SunLightOff();
                _view.Dispose();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
            // Cleared even when switching off fails, so the next Light call creates a fresh
            // camera.
            _view = null;
        }

        private DateTime SliderTimeUtc()
        {
            // Turns the chart's local hour into UTC on the field date, e.g. hour 14 with an offset
            // of 2 gives 12:00 UTC.
            return _field.Date.Date.AddHours(chart.Hour - _field.UtcOffset);
        }

        private void ShowTime(double hour)
        {
            // The small epsilon keeps float error from dropping a minute; for example 13.75 gives
            // 825 minutes, shown as 13:45.
            int minute = (int)(hour * 60 + 1e-6);
            lblTime.Text = (minute / 60).ToString("00") + ":" + (minute % 60).ToString("00");
        }

        private void Present(PvInstant instant)
        {
            _result = instant;
            PvInstant i = instant;
            // The peak label uses 0 when there are no tables; the hover text numbers tables from 1
            // and shows shading as a percentage of the fraction.
            map.Show(_field, i.Frames, PvPictures.Relative(i.Irradiance), i.Sun,
                SolarText.T("Draufsicht (Norden oben); Farbe: wirksame Einstrahlung je Tisch", Lang.Tr("Top view (north up); colour: effective irradiance per table")),
                i.Irradiance.DefaultIfEmpty(0).Max().ToString("0") + " W/m²",
                n => SolarText.T("Tisch ", Lang.Tr("Table ")) + (n + 1) + ": " + i.Irradiance[n].ToString("0") + " W/m², " + SolarText.T("verschattet ", Lang.Tr("shaded ")) + (100d * i.Shading[n]).ToString("0") + " %, " + PvPictures.Power(i.Power[n]) + " DC");
            ShowSummary();
        }

        private void Colour()
        {
            // Re-aligns the plant at the result's time with each module coloured by its relative
            // irradiance.
            PvBuilder.Align(_result.Utc, PvPictures.Relative(_result.Irradiance));
        }

        private void Preview(DateTime utc, bool align)
        {
            // Skipped during a run so a debounced pick cannot replace trace snapshots.
            if (_stop != null) return;
            Cursor = Cursors.WaitCursor;
            try
            {
                // Fast calculation without ray tracing; the status text says so unless the sun is
                // below the horizon.
                Present(_simulator.At(utc));
                if (align) Restore(true);
                lblStatus.Text = !_result.Sun.Up ? SolarText.T("Die Sonne steht unter dem Horizont.", Lang.Tr("The sun is below the horizon."))
                    : SolarText.T("Vorschau ohne Strahlverfolgung. „Simulation starten“ verfolgt die Strahlen für diesen Zeitpunkt.", Lang.Tr("Preview without ray tracing. \"Start simulation\" traces the rays for this time."));
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                lblStatus.Text = ex.Message;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Applies the shown result to the assembly again: alignment, colours only if enabled and
        /// supported, then sunlight if checked; with align false it does nothing.
        /// </summary>
        private void Restore(bool align)
        {
            if (_result == null || _stop != null) return;
            try
            {
                if (align)
                {
                    PvBuilder.Align(_result.Utc, chkColor.Checked && _field.AsGraphics ? PvPictures.Relative(_result.Irradiance) : null);
                    if (chkLight.Checked) PvBuilder.SunLight(_field, _result.Utc);
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                lblStatus.Text = ex.Message;
            }
        }

        private void ShowSummary()
        {
            if (_result == null) return;
            // Until the annual run finishes, a placeholder stands in for the yield part of the
            // summary.
            txtSummary.Text = PvPictures.Summary(_field, _result) + (_year != null ? PvPictures.Summary(_field, _year) : SolarText.T("Jahresertrag wird gerechnet ...", Lang.Tr("Computing the annual yield ...")));
        }

        private void Save()
        {
            if (_result == null) return;
            try
            {
                string folder = PvBuilder.OutputFolder(FX64_Utility.T("Ergebnisse", Lang.Tr("Results")));
                // A null folder from PvBuilder means there is nowhere to save, and it returns
                // quietly.
                if (folder == null) return;
                // Each result goes into a subfolder named by its local time, so saves for
                // different times do not overwrite each other.
                folder = Path.Combine(folder, _result.Utc.AddHours(_field.UtcOffset).ToString("yyyy-MM-dd_HHmm"));
                PvPictures.Save(folder, _field, _result, _year);
                lblStatus.Text = SolarText.T("Gespeichert: ", Lang.Tr("Saved: ")) + folder;
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                lblStatus.Text = ex.Message;
            }
        }

        private void Report()
        {
            // Opens the PDF report dialog with an estimated page count for the table list;
            // afterwards the assembly is re-aligned if following is on.
            frmSolarReport.Open(SolarText.T("Photovoltaik: Bericht (PDF)", Lang.Tr("Photovoltaics: report (PDF)")), _field.Name + ": " + _field.ModuleCount + SolarText.T(" Module, ", Lang.Tr(" modules, ")) + PvPictures.Power(_field.PeakPower).Replace("W", "Wp") + ".",
                SolarText.T("Liste der einzelnen Tische anhängen (etwa ", Lang.Tr("Append the list of single tables (about ")) + PvReport.ListPages(_field.Tables.Count) + (PvReport.ListPages(_field.Tables.Count) == 1 ? SolarText.T(" Seite)", Lang.Tr(" page)")) : SolarText.T(" Seiten)", Lang.Tr(" pages)"))),
                () => PvOutput.PrepareReport(),
                () => { if (!IsDisposed) Restore(chkFollow.Checked); });
        }

        private void Video()
        {
            // Drops the sunlight view before the video dialog; the dialog gets two opposite flags
            // telling whether the field is on the ground.
            RestoreView();
            bool ground = _field.Site == PvSite.Ground;
            using (frmSolarVideo dialog = new frmSolarVideo(Site(), PvOutput.RecordVideo, PvOutput.VideoDate(_field), ground, !ground))
                dialog.ShowDialog(this);
            // After the dialog closes, sunlight and alignment for the shown result are applied
            // again.
            Light();
            Restore(chkFollow.Checked);
        }
    }
}
