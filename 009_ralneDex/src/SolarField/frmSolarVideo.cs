/*
 * A dialog that gathers video settings into a VideoOptions and previews frame count and spacing
 * from SolarSeries.Plan whenever an input changes. On Record it passes the options and a progress
 * callback to the injected recording delegate. The recording runs on the UI thread. The callback
 * updates the progress bar and status and pumps window messages, so Close and closing the form
 * still respond, and it returns false once a cancel is asked for. The day constructor runs the
 * main constructor first and then locks the series, and if asked the view, to a single day.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.FX64_Controls;

namespace ralneDex.SolarField
{
    /// <summary>Records a sun series or a sun day as a video from the current field.</summary>
    internal sealed class frmSolarVideo : FX64_WindowsForm
    {
        /// <summary>
        /// The order matches the items of cmbSize, whose selected index picks the entry.
        /// </summary>
        private static readonly Size[] Sizes =
        [
            new Size(1920, 1080), new Size(1280, 720)
        ];

        private readonly FieldDefinition _field;
        /// <summary>
        /// Takes the options and a progress callback (status text, fraction done, returns whether
        /// to go on) and returns the saved file; the form treats null as cancelled.
        /// </summary>
        private readonly Func<VideoOptions, Func<string, double, bool>, string> _record;
        /// <summary>
        /// _dayOnly and _fixedView remember the locks set by the day constructor, so Record can
        /// keep them when it restores the controls.
        /// </summary>
        private bool _recording, _cancel, _dayOnly, _fixedView;
        /// <summary>
        /// Last saved video, played by cmdOpen.
        /// </summary>
        private string? _file;
        private readonly TableLayoutPanel table = new() { ColumnCount = 2, Dock = DockStyle.Top, AutoSize = true };
        private readonly ComboBox cmbSeries = Combo("cmbSeries"), cmbSize = Combo("cmbSize"), cmbView = Combo("cmbView");
        private readonly DateTimePicker dtpDate = new() { Name = "dtpDate", Format = DateTimePickerFormat.Short, Width = 260 };
        private readonly NumericUpDown numSeconds = new() { Name = "numSeconds", Minimum = 1, Maximum = 600, DecimalPlaces = 1, Value = 10, Width = 100 };
        private readonly NumericUpDown numFps = new() { Name = "numFps", Minimum = 1, Maximum = 60, Value = 30, Width = 100 };
        private readonly CheckBox chkLight = new() { Name = "chkLight", AutoSize = true, Checked = true };
        private readonly CheckBox chkFrames = new() { Name = "chkFrames", AutoSize = true };
        private readonly Label lblInfo = new() { Name = "lblInfo", AutoSize = true, ForeColor = SolarColors.Dim, MaximumSize = new(450, 0), Margin = new(3, 8, 3, 8) };
        private readonly ProgressBar prgVideo = new() { Name = "prgVideo", Dock = DockStyle.Bottom, Height = 16, Maximum = 1000 };
        private readonly Label lblStatus = new() { Name = "lblStatus", Dock = DockStyle.Bottom, Height = 40 };
        private readonly Button cmdStart = Command("cmdStart"), cmdOpen = Command("cmdOpen"), cmdClose = Command("cmdClose");

        private static ComboBox Combo(string name) => new() { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 260, BackColor = SolarColors.Box, ForeColor = SolarColors.Text };
        private static Button Command(string name) => new()
        {
            Name = name, AutoSize = true, MinimumSize = new(120, 30), FlatStyle = FlatStyle.Flat, Margin = new(3, 6, 6, 3)
        };

        /// <summary>
        /// By default the dialog records through SolarOutput.RecordVideo.
        /// </summary>
        internal frmSolarVideo(FieldDefinition field) : this(field, SolarOutput.RecordVideo)
        {
        }

        /// <summary>Day video for a chosen date, optionally close-up and locked to the current view.</summary>
        internal frmSolarVideo(FieldDefinition field, Func<VideoOptions, Func<string, double, bool>, string> record,
            DateTime date, bool closeUp, bool currentOnly) : this(field, record)
        {
            _dayOnly = true;
            Text = SolarText.T("Photovoltaik: Tagesvideo aufnehmen", Lang.Tr("Photovoltaics: record a day video"));
            // The third control is the label of the date row, which the main constructor adds
            // second (label and field per row; Mono places the cells only at layout).
            table.Controls[2].Text = SolarText.T("Tag", Lang.Tr("Day"));
            // Removes the year series, leaving only the day entry, which the main constructor
            // already selected.
            cmbSeries.Items.RemoveAt(1);
            cmbSeries.Enabled = false;   // a day, whatever was chosen for the series
            if (closeUp)
            {
                // Added as the fifth item, index 4, which Options casts straight to
                // SolarViewpoint.
                cmbView.Items.Add(SolarText.T("Nahansicht einiger Reihen", Lang.Tr("Close-up of some rows")));
                cmbView.SelectedIndex = 4;
            }

            if (currentOnly)
            {
                // This is applied after the close-up choice, so when both flags are set the
                // current view wins.
                _fixedView = true;
                cmbView.SelectedIndex = 3;   // the current view
                cmbView.Enabled = false;
            }

            // Info is also called directly because ValueChanged only fires when the date differs
            // from the field's date, and the other changes above need not raise any event.
            dtpDate.Value = date;
            Info();
        }

        internal frmSolarVideo(FieldDefinition field, Func<VideoOptions, Func<string, double, bool>, string> record)
        {
            _field = field;
            _record = record;
            Name = "frmSolarVideo";
            Text = SolarText.T("Solarfeld: Video aufnehmen", Lang.Tr("Solar field: record a video"));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new(490, 440);
            BackColor = SolarColors.Back;
            ForeColor = SolarColors.Text;
            Padding = new(10);

            // The item order matters: index 1 means the year series both in Options and in the
            // series handler.
            cmbSeries.Items.AddRange([SolarText.T("Ein Tag (Aufgang bis Untergang)", Lang.Tr("One day (sunrise to sunset)")),
                SolarText.T("Ein Jahr (täglich zum Mittag)", Lang.Tr("One year (daily at noon)"))]);
            cmbSize.Items.AddRange(["1920 × 1080", "1280 × 720"]);
            // Indices 0 to 3 are cast directly to SolarViewpoint, and the day constructor relies
            // on 3 being the current view.
            cmbView.Items.AddRange([SolarText.T("Übersicht von Südost", Lang.Tr("Overview from south-east")),
                SolarText.T("Übersicht von Südwest", Lang.Tr("Overview from south-west")),
                SolarText.T("Draufsicht", Lang.Tr("Top view")),
                SolarText.T("Aktuelle Ansicht", Lang.Tr("Current view"))]);
            numSeconds.BackColor = numFps.BackColor = SolarColors.Box;
            numSeconds.ForeColor = numFps.ForeColor = SolarColors.Text;
            chkLight.Text = SolarText.T("Licht und Schatten von der Sonne", Lang.Tr("Light and shadows from the sun"));
            chkFrames.Text = SolarText.T("Einzelbilder behalten (FX64 Animation)", Lang.Tr("Keep single frames (FX64 Animation)"));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 180));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Each Row adds a label and then its control, so the label of row k is control 2k; the
            // day constructor relies on this to rename the date row.
            Row(SolarText.T("Bildreihe", Lang.Tr("Series")), cmbSeries);
            Row(SolarText.T("Tag bzw. Jahr", Lang.Tr("Day or year")), dtpDate);
            Row(SolarText.T("Dauer (s)", Lang.Tr("Duration (s)")), numSeconds);
            Row(SolarText.T("Bilder je Sekunde", Lang.Tr("Frames per second")), numFps);
            Row(SolarText.T("Größe", Lang.Tr("Size")), cmbSize);
            Row(SolarText.T("Ansicht", Lang.Tr("View")), cmbView);
            Row("", chkLight);
            Row("", chkFrames);
            table.Controls.Add(lblInfo);
            table.SetColumnSpan(lblInfo, 2);
            cmdStart.Text = SolarText.T("Aufnehmen", Lang.Tr("Record"));
            cmdOpen.Text = SolarText.T("Video abspielen", Lang.Tr("Play the video"));
            cmdClose.Text = SolarText.T("Schließen", Lang.Tr("Close"));
            cmdOpen.Enabled = false;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 46, FlowDirection = FlowDirection.RightToLeft };
            // With right-to-left flow, cmdClose, added first, sits at the right edge.
            buttons.Controls.AddRange([cmdClose, cmdOpen, cmdStart]);
            Controls.Add(table);
            Controls.Add(lblStatus);
            Controls.Add(prgVideo);
            Controls.Add(buttons);
            CancelButton = cmdClose;
            // Resetting to None after making it the cancel button keeps a click or Esc from
            // closing a modal dialog by itself; the Click handler chooses between cancelling a
            // recording and closing.
            cmdClose.DialogResult = DialogResult.None;

            // Starting values are set before the handlers are attached, so they neither reset the
            // duration through the series handler nor refresh the preview again and again.
            dtpDate.Value = field.Date;
            cmbSize.SelectedIndex = 0;
            cmbView.SelectedIndex = 0;
            cmbSeries.SelectedIndex = 0;
            cmbSeries.SelectedIndexChanged += (_, _) =>
            {
                // For a year the duration gives about one frame per day: at 30 fps, 365 / 30
                // rounds to 12.2 s, while the day series goes back to 10 s. A later change of fps
                // does not redo this.
                numSeconds.Value = cmbSeries.SelectedIndex == 1 ? Math.Round(365m / numFps.Value, 1) : 10;
                Info();
            };
            dtpDate.ValueChanged += (_, _) => Info();
            numSeconds.ValueChanged += (_, _) => Info();
            numFps.ValueChanged += (_, _) => Info();
            cmdStart.Click += (_, _) => Record();
            cmdOpen.Click += (_, _) => Open(_file);
            // While recording, Close only raises the cancel flag, which the progress callback
            // reports on its next call.
            cmdClose.Click += (_, _) => { if (_recording) _cancel = true; else Close(); };
            Info();
        }

        private void Row(string text, Control control)
        {
            table.Controls.Add(new Label { Text = text, AutoSize = true, Margin = new(3, 6, 3, 3) });
            table.Controls.Add(control);
        }

        /// <summary>
        /// Reads the controls afresh on every call; cmbSize must have a selection, which Info
        /// checks first.
        /// </summary>
        private VideoOptions Options() => new()
        {
            Kind = cmbSeries.SelectedIndex == 1 ? SeriesKind.Year : SeriesKind.Day,
            Date = dtpDate.Value.Date,
            Seconds = (double)numSeconds.Value,
            Fps = (int)numFps.Value,
            Width = Sizes[cmbSize.SelectedIndex].Width,
            Height = Sizes[cmbSize.SelectedIndex].Height,
            View = (SolarViewpoint)cmbView.SelectedIndex,
            SunLight = chkLight.Checked,
            KeepFrames = chkFrames.Checked
        };

        private void Info()
        {
            // Without a selected size, Options would index Sizes with -1.
            if (cmbSize.SelectedIndex < 0)
                return;

            VideoOptions o = Options();
            try
            {
                SolarSeries s = SolarSeries.Plan(_field, o.Kind, o.Date, o.FrameCount);
                int n = s.Frames.Count;
                // Average minutes between frames: a plan of 301 frames spanning 720 minutes gives
                // 720 / 300 = 2.4 minutes. For a year the same value divided by 1440 is shown in
                // days.
                double minutes = (s.Frames[n - 1].Utc - s.Frames[0].Utc).TotalMinutes / (n - 1);
                lblInfo.Text = n + SolarText.T(" Bilder = ", Lang.Tr(" frames = ")) + (n / (double)o.Fps).ToString("0.0") + " s, " +
                    (o.Kind == SeriesKind.Day ? SolarText.T("ein Bild alle ", Lang.Tr("one frame every ")) + minutes.ToString("0.0") + SolarText.T(" Minuten", Lang.Tr(" minutes"))
                                              : SolarText.T("ein Bild alle ", Lang.Tr("one frame every ")) + (minutes / 1440.0).ToString("0.0") + SolarText.T(" Tage", Lang.Tr(" days")));
                // Keeps Start disabled if the preview is refreshed while a recording runs.
                cmdStart.Enabled = !_recording;
            }
            catch (ArgumentException e)
            {
                lblInfo.Text = e.Message;
                // A plan that throws ArgumentException shows its message in place of the preview
                // and blocks Start until an input changes.
                cmdStart.Enabled = false;
            }
        }

        private void Record()
        {
            _recording = true;
            _cancel = false;
            // Disabling the table disables its input controls; cmdClose stays enabled so it can
            // cancel.
            table.Enabled = cmdStart.Enabled = cmdOpen.Enabled = false;
            cmdClose.Text = SolarText.T("Abbrechen", Lang.Tr("Cancel"));
            try
            {
                var timer = Stopwatch.StartNew();
                string? file = _record(Options(), (text, done) =>
                {
                    // done is clamped to 0..1 and scaled to the bar's maximum of 1000, so 0.25
                    // shows as 250.
                    prgVideo.Value = (int)(1000 * Math.Max(0, Math.Min(1, done)));
                    lblStatus.Text = text;
                    // DoEvents lets Cancel clicks and close requests run during the synchronous
                    // recording, which is the only way _cancel can become true.
                    Application.DoEvents();
                    return !_cancel;
                });
                // Null after a cancel, which leaves cmdOpen disabled below; after an exception
                // this line is skipped and _file keeps the previous recording's path.
                _file = file;
                lblStatus.Text = file is null ? SolarText.T("Abgebrochen.", Lang.Tr("Cancelled.")) :
                    SolarText.T("Gespeichert (", Lang.Tr("Saved (")) + timer.Elapsed.ToString("m\\:ss") + " min): " + file;
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e);
                lblStatus.Text = e.Message;
            }
            finally
            {
                _recording = false;
                table.Enabled = true;
                // Keeps the series and view boxes locked when the day constructor locked them.
                cmbSeries.Enabled = !_dayOnly;
                cmbView.Enabled = !_fixedView;
                cmdOpen.Enabled = _file is not null;
                cmdClose.Text = SolarText.T("Schließen", Lang.Tr("Close"));
                // Refreshes the preview and enables Start again when the plan is valid.
                Info();
            }
        }

        /// <summary>Plays the video with the Windows file association.</summary>
        internal static void Open(string? file)
        {
            if (file is null)
                return;
            try
            {
                // UseShellExecute opens the file in the program associated with its type instead
                // of starting it as an executable.
                Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                // Failures are only logged; the user sees no message.
                FX64_Utility.LogException(e);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing during a recording is refused and turned into a cancel request; the user has
            // to close again once Record's finally has cleared _recording.
            if (_recording)
            {
                _cancel = true;   // let the recording finish cleanly first
                e.Cancel = true;
            }

            base.OnFormClosing(e);
        }
    }
}
