/*
 * Shows in a list the rays that a detector received and keeps the window's size and column widths
 * in AppSettings between openings. The constructor builds the columns and fills the list once from
 * the detector data. InitializeLanguage sets the title and the localized column headers.
 * SaveSettings and LoadSettings store and restore the size and widths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex
{
    /// <summary>
    /// What the detector results window keeps between openings: the widths of its columns.
    /// </summary>
    public class DetectorResultsDialogSettings
    {
        public List<int> ColumnWidths { get; set; } = new List<int>();
    }

    /// <summary>
    /// The rays a detector received, one row each: the ray, where it hit (its last vertex), its
    /// direction, its length and how often it was reflected inside a part. Opened from the
    /// detector window (Results) or FX64_ShowDetectorResults.
    /// </summary>
    public class frmDetectorResults : FX64_Controls.FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        /// <summary>
        /// A single details list fills the whole window; each row is one ray.
        /// </summary>
        private readonly ListView lvwRays = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true };
        private readonly FX64_DetectorData _detectorData;

        public frmDetectorResults(FX64_DetectorData detectorData, Form parent)
        {
            _detectorData = detectorData;
            Controls.Add(lvwRays);
            ClientSize = new Size(640, 400);
            ShowInTaskbar = false;
            BackColor = FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground;
            lvwRays.BackColor = BackColor;
            lvwRays.ForeColor = FX64_Utility.ForeColor;
            // Ten columns, each 60 px wide. InitializeLanguage renames only Ray and Length, and
            // the other headers stay as written here.
            foreach (string column in new[] { "#", "Ray", "X", "Y", "Z", "dX", "dY", "dZ", "Length", "TIR" })
                lvwRays.Columns.Add(column, 60);
            FillList();
        }

        private void FillList()
        {
            lvwRays.BeginUpdate();
            try
            {
                int index = 0;
                // With no data or no rays, the list stays empty.
                foreach (FX64_LightRay ray in _detectorData?.DetectedRays ?? new List<FX64_LightRay>())
                {
                    // The hit point is the last vertex. A ray without vertices shows 0, 0, 0, and
                    // a missing direction shows zeros as well.
                    double[] hit = ray.Vertices != null && ray.Vertices.Count > 0 ? ray.Vertices[ray.Vertices.Count - 1] : new double[3];
                    double[] direction = ray.Direction ?? new double[3];
                    // The first column numbers the rows from 1 and is independent of RayId.
                    lvwRays.Items.Add(new ListViewItem(new[] { (++index).ToString(), ray.RayId.ToString(),
                        hit[0].ToString("0.####"), hit[1].ToString("0.####"), hit[2].ToString("0.####"),
                        direction[0].ToString("0.####"), direction[1].ToString("0.####"), direction[2].ToString("0.####"),
                        ray.OverallLength.ToString("0.####"), ray.InternalReflectionCount.ToString() }));
                }
            }
            finally
            {
                lvwRays.EndUpdate();
            }
        }

        public void InitializeLanguage()
        {
            Text = (FX64_Utility.Language == "Deutsch" ? "Detektorergebnisse" : "Detector results")
                + (_detectorData?.DetectorObject != null ? " - " + _detectorData.DetectorObject.ToString() : "");
            lvwRays.Columns[1].Text = FX64_Utility.Language == "Deutsch" ? "Strahl" : "Ray";
            lvwRays.Columns[8].Text = FX64_Utility.Language == "Deutsch" ? "Länge" : "Length";
        }

        public void SaveSettings()
        {
            AppSettings _set = new AppSettings();
            _set.Settings.frmDetectorResultsSize = Size;
            // Widths are saved in column order, which is how LoadSettings applies them.
            _set.Settings.frmDetectorResultsSettings = new DetectorResultsDialogSettings { ColumnWidths = lvwRays.Columns.Cast<ColumnHeader>().Select(c => c.Width).ToList() };
            _set.Save();
        }

        public void LoadSettings()
        {
            AppSettings _set = new AppSettings();
            // A saved width of 0 means nothing was stored, so the first opening keeps the 640 ×
            // 400 client size.
            if (_set.Settings.frmDetectorResultsSize.Width > 0) Size = _set.Settings.frmDetectorResultsSize;
            List<int> widths = _set.Settings.frmDetectorResultsSettings?.ColumnWidths;
            // Only as many widths as both lists hold are applied, so a saved list of another
            // length does not index past either one.
            if (widths != null)
                for (int i = 0; i < Math.Min(widths.Count, lvwRays.Columns.Count); i++) lvwRays.Columns[i].Width = widths[i];
        }
    }
}
