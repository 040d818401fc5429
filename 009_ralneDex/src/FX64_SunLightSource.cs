/*
 * Holds the edit panel for a sun light source, with seven text boxes and a time-zone list kept in
 * step with one FX64_LightSourceSun. The constructor lays out eight labels and seven boxes in rows
 * 25 px apart and fills the list with the system time zones. It then shows the sun's values while
 * bSettingValues is set, so no change events fire. FillControls loads LightSourceSun from
 * Occurrence and shows it; UpdateLightSource parses the boxes back and saves them to Occurrence,
 * so Occurrence must be set before either call. Box edits raise ParamsChangedEventHandler, but a
 * time-zone change does not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentOccurrence = Inventor.ComponentOccurrence;
using ralneDex.Classes;
using ralneDex.FX64_Controls;
using ralneDex.Templates;

namespace ralneDex
{
    /// <summary>
    /// Parameter panel of the sun light source ("SunLightSource"): place (latitude, longitude),
    /// day, time of day and time zone, and the ray interval. The content center reads the boxes
    /// and writes them with LightSourceSun.SaveDataToOccurrence; opened on an existing sun,
    /// FillControls shows what the occurrence holds, UpdateLightSource writes the boxes back.
    /// </summary>
    [Serializable()]
    public class FX64_SunLightSource : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
    {
        public TextBox txtInterval, txtLatitude, txtLongitude, txtHourOfDay, txtMinute, txtSecond, txtDayOfYear;
        public ComboBox cmbTimeZone;
        /// <summary>
        /// Eight labels for seven boxes: the eighth labels the time-zone list.
        /// </summary>
        private readonly Label[] labels;
        public FX64_LightSourceSun LightSourceSun { get; } = new FX64_LightSourceSun();
        public ComponentOccurrence Occurrence { get; set; }
        List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();
        public bool bSettingValues { get; set; }
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        public FX64_SunLightSource()
        {
            bSettingValues = true;
            TextBox[] boxes = new TextBox[7];
            labels = new Label[8];
            // Row i puts its label at y = 13 + 25·i and its box at y = 10 + 25·i. The break at i =
            // 7 adds the eighth label (y = 188) without a box, beside the list at y = 185.
            for (int i = 0; i < 8; i++)
            {
                labels[i] = new Label { AutoSize = true, BackColor = Color.Transparent, Location = new Point(10, 13 + i * 25) };
                Controls.Add(labels[i]);
                if (i == 7) break;
                boxes[i] = new TextBox { Location = new Point(150, 10 + i * 25), Size = new Size(100, 21), BorderStyle = BorderStyle.FixedSingle };
                boxes[i].TextChanged += (s, e) => { if (!bSettingValues) ParamsChangedEventHandler?.Invoke((Control)s); };
                Controls.Add(boxes[i]);
            }
            // This order must match the label texts in InitializeLanguage: boxes[0] is latitude
            // and boxes[6] is the interval.
            txtLatitude = boxes[0]; txtLongitude = boxes[1]; txtDayOfYear = boxes[2];
            txtHourOfDay = boxes[3]; txtMinute = boxes[4]; txtSecond = boxes[5]; txtInterval = boxes[6];
            cmbTimeZone = new ComboBox { Location = new Point(150, 185), Size = new Size(230, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            // The items are TimeZoneInfo objects; ShowData and UpdateLightSource rely on that when
            // they cast and compare by Id.
            foreach (TimeZoneInfo tz in TimeZoneInfo.GetSystemTimeZones()) cmbTimeZone.Items.Add(tz);
            Controls.Add(cmbTimeZone);
            Size = MaximumSize = new Size(396, 220);
            Font = new Font("Calibri", 8.25F);
            ShowData();
            InitializeLanguage();
            SetStyleToControl();
            bSettingValues = false;
        }

        private void ShowData()
        {
            FX64_LightSourceSun sun = LightSourceSun;
            txtLatitude.Text = sun.Latitude.ToString();
            txtLongitude.Text = sun.Longitude.ToString();
            // The day appears as a short date in the current culture, and UpdateLightSource reads
            // it back with DateTime.Parse in that same culture; the time of day goes into the
            // three boxes below.
            txtDayOfYear.Text = sun.Date.Date.ToShortDateString();
            txtHourOfDay.Text = sun.Date.Hour.ToString();
            txtMinute.Text = sun.Date.Minute.ToString();
            txtSecond.Text = sun.Date.Second.ToString();
            txtInterval.Text = sun.Interval.ToString();
            // Clears the selection, then selects the zone whose Id matches the sun; if none
            // matches, the first zone is chosen whenever the list is not empty.
            cmbTimeZone.SelectedItem = null;
            foreach (TimeZoneInfo tz in cmbTimeZone.Items) if (tz.Id == sun.TimeZone.Id) cmbTimeZone.SelectedItem = tz;
            if (cmbTimeZone.SelectedItem == null && cmbTimeZone.Items.Count > 0) cmbTimeZone.SelectedIndex = 0;
        }

        /// <summary>Shows the data of the sun occurrence the dialog was opened on.</summary>
        public void FillControls()
        {
            // Suppresses change events while the loaded values are written into the boxes.
            bSettingValues = true;
            LightSourceSun.LightSourceOccurrence = Occurrence;
            LightSourceSun.LoadDataFromOccurrence();
            ShowData();
            bSettingValues = false;
        }

        /// <summary>Writes the boxes to the sun occurrence.</summary>
        public void UpdateLightSource()
        {
            FX64_LightSourceSun sun = LightSourceSun;
            sun.LightSourceOccurrence = Occurrence;
            sun.Latitude = Convert.ToDouble(txtLatitude.Text);
            sun.Longitude = Convert.ToDouble(txtLongitude.Text);
            sun.Interval = Convert.ToDouble(txtInterval.Text);
            // The parts add as spans, so fractions and overflow carry over: hour 25 with minute 0
            // gives 01:00 on the next day, and hour 14.5 gives 14:30.
            sun.Date = DateTime.Parse(txtDayOfYear.Text) + TimeSpan.FromHours(Convert.ToDouble(txtHourOfDay.Text))
                       + TimeSpan.FromMinutes(Convert.ToDouble(txtMinute.Text)) + TimeSpan.FromSeconds(Convert.ToDouble(txtSecond.Text));
            // With nothing selected, the sun keeps its previous time zone.
            if (cmbTimeZone.SelectedItem != null) sun.TimeZone = (TimeZoneInfo)cmbTimeZone.SelectedItem;
            sun.SaveDataToOccurrence();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters { get { return _controlParameters; } set { _controlParameters = value; } }

        public void ResetToDefault()
        {
            // Changes only LightSourceSun, not the occurrence, and leaves the time zone as it is.
            // Because bSettingValues is false after construction, each box that ShowData changes
            // raises ParamsChangedEventHandler.
            LightSourceSun.Latitude = LightSourceSun.Longitude = 0;
            LightSourceSun.Interval = 60;
            // Today's date at 12:00 local time.
            LightSourceSun.Date = DateTime.Today.AddHours(12);
            ShowData();
        }

        public void SetStyleToControl()
        {
            ForeColor = FX64_Utility.ForeColor;
            BackColor = FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground;
            foreach (Control c in Controls) { c.ForeColor = ForeColor; if (!(c is Label)) c.BackColor = BackColor; }
            Invalidate();
        }

        public void InitializeLanguage()
        {
            string[] de = { "Breitengrad [°]", "Längengrad [°]", "Tag", "Stunde", "Minute", "Sekunde", "Intervall [min]", "Zeitzone" };
            string[] en = { "Latitude [°]", "Longitude [°]", "Day", "Hour", "Minute", "Second", "Interval [min]", "Time zone" };
            string[] texts = FX64_Utility.Language == "Deutsch" ? de : en;
            // Texts are taken by label index, so both arrays need eight entries in the row order
            // of the boxes.
            for (int i = 0; i < labels.Length; i++) labels[i].Text = texts[i];
        }
    }
}
