/*
 * Shows one detector result in a window. ShowData rebuilds the picture from source on each change:
 * it turns and mirrors the grid, cuts out the zoom window, adds images at the brightness gamma,
 * then picks the image and value grid for the plot type and passes them to the image control with
 * the scale and info text. Most handlers change one field (plot type, degrees, mirrored, gamma,
 * gradient, zoom) and call ShowData. Turning, mirroring or a new grid size resets the zoom,
 * because its window is counted in cells of the turned grid. The constructor sets german and
 * gradient before InitializeComponent, which uses both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IxmeTro;
using RayTracerOpenCL;

namespace FX64_Detector
{
    /// <summary>
    /// Detector window of the GPU simulation: one detector's result as colour, irradiance,
    /// illuminance or polarization image with scales, hover read-outs, heat map colours, zoom,
    /// rotation and brightness. The add-in keeps the open window up to date through
    /// UpdateDetector and SetAutoView and stores the results with SaveDetectorData.
    /// </summary>
    public class frmDetectorOCL : Form, FX64_ILocalizable
    {
        public enum PlotType { Colorimetry, Irradiance, Illuminance, Polarization }

        /// <summary>The CAD object (detector occurrence) the shown data belongs to.</summary>
        public object cadObject;

        /// <summary>Area of one shown cell in cm² (the detector sizes are in cm).</summary>
        public double pixelsize;

        /// <summary>Decimals of the read-outs.</summary>
        public int Tolerance = 4;

        public string IrradianceUOM = "W";
        public string IlluminanceUOM = "lm";
        public string AreaUOM = "cm²";

        /// <summary>
        /// Set only by PlotType_CheckedChanged; ShowData falls back to Irradiance when the data has
        /// no Stokes maps.
        /// </summary>
        public PlotType SelectedPlotType { get; private set; } = PlotType.Colorimetry;

        /// <summary>
        /// The unturned, unzoomed data last given; every shown view is derived from it again.
        /// </summary>
        private DetectorData source;
        private readonly FX64_DetectorZoom zoom = new FX64_DetectorZoom();
        /// <summary>
        /// Quarter turn of the view; cmdRotate steps it by 90 modulo 360, SetAutoView takes the
        /// computed value.
        /// </summary>
        private int degrees;
        private bool mirrored;
        /// <summary>
        /// Brightness from the track bar, 0.1 to 1, passed to AddImages or Apply.
        /// </summary>
        private double gamma = 1;
        private bool german;
        private GradientProperties gradient;
        /// <summary>
        /// Mouse position over the image control, (-1, -1) until the mouse has been over it; ZoomBy
        /// zooms around it.
        /// </summary>
        private Point lastHover = new Point(-1, -1);
        /// <summary>
        /// Cells of the turned grid now shown; ZoomBy maps a hover position to cells through it.
        /// </summary>
        private Rectangle shownWindow;
        private Size shownImageSize;

        private OCLDetectorImageContainer ctlImage;
        private FX64_RadioButton optColor, optIrradiance, optIlluminance, optPolarization, optDegree, optAngle;
        private FX64_GroupBox grpView, grpDetector;
        private CheckBox chkHeatmap, chkMirror, chk3D, chkCrossHairs;
        private ComboBox cmbGradient;
        private Button cmdRotate, cmdZoomIn, cmdZoomOut, cmdZoomReset;
        private Label lblBrightness, lblInfo;
        private TrackBar trkBrightness;
        private FX64_PolarizationScale ctlPolarizationScale;

        public frmDetectorOCL(DetectorData data, object cadObject, string caption, GradientProperties scaleColors, int left, int top, string language, bool lightStyle)
        {
            // Writes the static colours before InitializeComponent reads them for the form's back
            // and fore colour.
            if (lightStyle)
            {
                FX64_Colors.BackColor = Color.FromArgb(240, 240, 240);
                FX64_Colors.ForeColor = Color.FromArgb(40, 40, 40);
            }
            this.cadObject = cadObject;
            // Language names starting with "de" or "ger", e.g. "Deutsch" or "German", give German
            // texts; null gives English.
            german = language != null && (language.StartsWith("de", StringComparison.OrdinalIgnoreCase) || language.StartsWith("ger", StringComparison.OrdinalIgnoreCase));
            // Needed before InitializeComponent, which adds it as the first choice of the gradient
            // list.
            gradient = scaleColors ?? new GradientProperties("Spectrum (16)", new List<Color> { Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Orange, Color.Red }, 16);

            InitializeComponent();
            InitializeLanguage();
            Text = caption ?? "FX64 Detector";
            // A negative left or top keeps the centred start position set in InitializeComponent.
            if (left >= 0 && top >= 0)
            {
                StartPosition = FormStartPosition.Manual;
                Location = new Point(left, top);
            }
            ctlImage.SetColors(FX64_Colors.ForeColor, FX64_Colors.BackColor);
            ctlImage.MouseOverImageHandler += (x, y) => lastHover = new Point(x, y);
            source = data;
            ShowData();
        }

        public void InitializeLanguage()
        {
            optColor.Text = german ? "Farbe" : "Colorimetry";
            optIrradiance.Text = german ? "Bestrahlungsstärke" : "Irradiance";
            optIlluminance.Text = german ? "Beleuchtungsstärke" : "Illuminance";
            optPolarization.Text = german ? "Polarisation" : "Polarization";
            optDegree.Text = german ? "Grad" : "Degree";
            optAngle.Text = german ? "Winkel" : "Angle";
            grpView.CaptionText = german ? "Ansicht" : "View";
            grpDetector.CaptionText = "Detector";
            chkHeatmap.Text = german ? "Falschfarben" : "Heat map";
            chkMirror.Text = german ? "Spiegeln" : "Mirror";
            chk3D.Text = "3D";
            chkCrossHairs.Text = german ? "Fadenkreuz" : "Cross hairs";
            cmdRotate.Text = german ? "Drehen 90°" : "Rotate 90°";
            cmdZoomReset.Text = german ? "Alles" : "All";
            lblBrightness.Text = german ? "Helligkeit" : "Brightness";
            ctlPolarizationScale.German = german;
        }

        #region data exchange with the add-in

        /// <summary>Writes the detector result to its folder (see DetectorIO).</summary>
        public static void SaveDetectorData(DetectorData data, string path)
        {
            new DetectorIO(path).Save(data);
        }

        /// <summary>
        /// Reads a detector result from its folder; null when the folder holds none. bSilent
        /// suppresses the error box; bRender gives the images display size.
        /// </summary>
        public static DetectorData LoadDetectorData(string path, bool bSilent, bool bRender)
        {
            try
            {
                // A folder without detector.xml takes the same path as a failed load: an error box
                // unless bSilent, then null.
                if (!File.Exists(Path.Combine(path, "detector.xml")))
                    throw new FileNotFoundException("No detector data in " + path);
                DetectorData data = new DetectorIO(path).Load();
                return bRender ? FX64_DetectorZoom.AddImages(data, 1) : data;
            }
            catch (Exception ex)
            {
                if (!bSilent)
                    MessageBox.Show(ex.Message, "FX64 Detector", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>Shows new data of the same detector, keeping the view settings.</summary>
        public void UpdateDetector(DetectorData data)
        {
            // The zoom window is kept only when the grid size stays the same, since its cells
            // would not fit another grid.
            if (source == null || data == null || data.GridWidth != source.GridWidth || data.GridHeight != source.GridHeight)
                zoom.Reset();
            source = data;
            ShowData();
        }

        /// <summary>Takes over the view (turn and mirroring) computed for the detector, when known.</summary>
        public void SetAutoView(bool known, int viewDegrees, bool viewMirrored)
        {
            // Unknown or unchanged views return early, so repeated calls do not reset a zoom the
            // user chose.
            if (!known || (viewDegrees == degrees && viewMirrored == mirrored))
                return;
            degrees = viewDegrees;
            mirrored = viewMirrored;
            // The box's CheckedChanged handler finds mirrored already equal and returns, so the
            // reset and redraw run only once, here.
            chkMirror.Checked = mirrored;
            zoom.Reset();
            ShowData();
        }

        #endregion

        #region values for the read-outs

        /// <summary>
        /// Null or empty data gives 0 for both; otherwise one pass, e.g. {{2, -1}, {5, 0}} gives
        /// min -1 and max 5.
        /// </summary>
        public static void GetMinMax(ref double[,] data, out double min, out double max)
        {
            min = 0;
            max = 0;
            if (data == null || data.Length == 0)
                return;
            min = double.MaxValue;
            max = double.MinValue;
            foreach (double value in data)
            {
                if (value < min) min = value;
                if (value > max) max = value;
            }
        }

        /// <summary>Lumen of a cell value of the illuminance map.</summary>
        public double GetLumen(double value) => value;

        /// <summary>Watt of a cell value of the flux map.</summary>
        public double GetWatt(double value) => value;

        /// <summary>An area in cm² in AreaUOM (cm²).</summary>
        public double GetArea(double areaCm2) => areaCm2;

        #endregion

        #region display

        private void ShowData()
        {
            if (source == null)
                return;
            // Checking optIrradiance fires PlotType_CheckedChanged, whose nested ShowData runs
            // first; this call then goes on with Irradiance selected.
            bool polarization = source.Stokes != null;
            optPolarization.Enabled = polarization;
            if (!polarization && SelectedPlotType == PlotType.Polarization)
                optIrradiance.Checked = true;

            // Turned before zooming, because the zoom window is in cells of the turned grid.
            DetectorData view = FX64_DetectorRotation.Rotate(source, degrees, mirrored);
            DetectorData shown;
            // Data without Flux has no values to build images from, so only the brightness is
            // applied to its existing images.
            if (zoom.IsNeeded(view.GridWidth, view.GridHeight))
            {
                shownWindow = zoom.Window(view.GridWidth, view.GridHeight);
                shown = FX64_DetectorZoom.AddImages(FX64_DetectorZoom.Extract(view, shownWindow, out _), gamma);
            }
            else
            {
                shownWindow = new Rectangle(0, 0, view.GridWidth, view.GridHeight);
                shown = view.Flux != null ? FX64_DetectorZoom.AddImages(view, gamma) : FX64_DetectorBrightness.Apply(view, gamma);
            }

            Bitmap image;
            // Grid behind the hover read-outs and the scale: lumens for illuminance, flux for the
            // other types.
            double[,] values = SelectedPlotType == PlotType.Illuminance ? shown.Lumens : shown.Flux;
            // Polarization ignores zoom and brightness: its maps come from source and are turned
            // the same way as the view.
            if (SelectedPlotType == PlotType.Polarization)
            {
                // the polarization maps turn with the view; they are shown for the whole detector
                shown = view;
                shownWindow = new Rectangle(0, 0, view.GridWidth, view.GridHeight);
                values = view.Flux;
                image = FX64_DetectorRotation.Rotate(optDegree.Checked ? PolarizationImages.Degree(source) : PolarizationImages.Angle(source), degrees, mirrored);
            }
            else if (SelectedPlotType == PlotType.Colorimetry)
                image = shown.ColorfulImage ?? shown.GrayscaleImage;
            else
            {
                Bitmap gray = SelectedPlotType == PlotType.Illuminance ? shown.LumenGrayImage : shown.GrayscaleImage;
                image = chkHeatmap.Checked && gray != null ? Heatmap(gray, gradient) : gray;
            }
            // Without an image or values the previous picture stays.
            if (image == null || values == null)
                return;

            // Cell area: a 2 × 1 cm detector on a 100 × 50 grid gives 2 / 100 × 1 / 50 = 0.0004
            // cm².
            pixelsize = shown.DetectorSizeX / shown.GridWidth * shown.DetectorSizeY / shown.GridHeight;
            shownImageSize = image.Size;
            ctlImage.SetImage(image, shown.GridWidth, shown.GridHeight, shown.DetectorSizeX, shown.DetectorSizeY, values, shown.Hits);

            double min, max;
            GetMinMax(ref values, out min, out max);
            // The scale shows only for irradiance and illuminance heat maps and runs from 0, not
            // from the minimum, to the maximum.
            bool heatmap = chkHeatmap.Checked && (SelectedPlotType == PlotType.Irradiance || SelectedPlotType == PlotType.Illuminance);
            ctlImage.ctlScale.Visible = heatmap;
            if (heatmap)
            {
                ctlImage.ctlScale.ScaleColors = gradient;
                ctlImage.ctlScale.MinValue = 0;
                ctlImage.ctlScale.MaxValue = max;
            }
            ctlPolarizationScale.Visible = optDegree.Visible = optAngle.Visible = SelectedPlotType == PlotType.Polarization;
            ctlPolarizationScale.ShowsDegree = optDegree.Checked;
            lblInfo.Text = Describe(view, shown);
        }

        private string Describe(DetectorData view, DetectorData shown)
        {
            // Totals are over the whole turned view, not the zoomed window; sizes are cm times 10,
            // so 2.5 cm reads 25 mm.
            double flux = view.Flux?.Cast<double>().Sum() ?? 0;
            double lumen = view.Lumens?.Cast<double>().Sum() ?? 0;
            double hits = view.Hits?.Cast<double>().Sum() ?? 0;
            string text = string.Format("{0}: {1:0.###} × {2:0.###} mm\n{3}: {4} × {5}\n{6}: {7:0.#####e+0} W\n{8}: {9:0.#####e+0} lm\n{10}: {11:0}",
                german ? "Größe" : "Size", view.DetectorSizeX * 10, view.DetectorSizeY * 10,
                german ? "Zellen" : "Cells", view.GridWidth, view.GridHeight,
                german ? "Fluss" : "Flux", flux, german ? "Lichtstrom" : "Luminous flux", lumen,
                german ? "Treffer" : "Hits", hits);
            // The zoom line appears only while zoomed in, with the shown window's size in cells.
            if (zoom.Factor > 1)
                text += string.Format("\nZoom: {0:0.##} ({1} × {2})", zoom.Factor, shownWindow.Width, shownWindow.Height);
            PolarizationSummary polarization = PolarizationSummary.Of(source);
            if (polarization != null)
                text += "\n" + polarization.Describe(german);
            return text;
        }

        /// <summary>The grey image coloured with the gradient: black is its first colour, white its last.</summary>
        private static Bitmap Heatmap(Bitmap gray, GradientProperties colors)
        {
            // Grey level i takes strip row (Height − 1) × (255 − i) / 255: with 16 rows, i = 255
            // reads row 0, i = 128 row 7, i = 0 row 15.
            Bitmap strip = colors.GetBitmap(false);
            int[] palette = new int[256];
            for (int i = 0; i < 256; i++)
                palette[i] = strip.GetPixel(0, (strip.Height - 1) * (255 - i) / 255).ToArgb();
            int width = gray.Width, height = gray.Height;
            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            // Locking both as 32-bit ARGB lets each row be copied as ints; rows are addressed by
            // Stride, which can exceed width × 4.
            BitmapData src = gray.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData dst = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            int[] row = new int[width];
            for (int y = 0; y < height; y++)
            {
                Marshal.Copy(IntPtr.Add(src.Scan0, y * src.Stride), row, 0, width);
                for (int x = 0; x < width; x++)
                    row[x] = palette[(row[x] >> 8) & 0xFF];
                Marshal.Copy(row, 0, IntPtr.Add(dst.Scan0, y * dst.Stride), width);
            }
            gray.UnlockBits(src);
            result.UnlockBits(dst);
            return result;
        }

        /// <summary>Zooms around the cell last hovered, or around the centre.</summary>
        private void ZoomBy(double steps)
        {
            if (source == null)
                return;
            // A quarter turn swaps the grid's sides, so the zoom works on the turned grid as
            // shown.
            bool quarter = degrees == 90 || degrees == 270;
            int gridWidth = quarter ? source.GridHeight : source.GridWidth;
            int gridHeight = quarter ? source.GridWidth : source.GridHeight;
            // Without a usable hover position the zoom centres on the middle of the shown window.
            double cellX = shownWindow.X + shownWindow.Width / 2.0, cellY = shownWindow.Y + shownWindow.Height / 2.0;
            if (lastHover.X >= 0 && shownImageSize.Width > 0)
            {
                // the picture box shows the image zoomed to fit and centred
                double scale = Math.Min((double)ctlImage.ImageContainerWidth / shownImageSize.Width, (double)ctlImage.ImageContainerHeight / shownImageSize.Height);
                double x = (lastHover.X - (ctlImage.ImageContainerWidth - shownImageSize.Width * scale) / 2) / scale;
                double y = (lastHover.Y - (ctlImage.ImageContainerHeight - shownImageSize.Height * scale) / 2) / scale;
                if (x >= 0 && y >= 0 && x < shownImageSize.Width && y < shownImageSize.Height)
                {
                    cellX = shownWindow.X + x / shownImageSize.Width * shownWindow.Width;
                    cellY = shownWindow.Y + y / shownImageSize.Height * shownWindow.Height;
                }
            }
            // One wheel notch (delta 120) or one button press is one step; zoom in is +1, zoom out
            // −1.
            zoom.ZoomAt(cellX, cellY, steps, gridWidth, gridHeight);
            ShowData();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // The polarization view is always shown unzoomed, so the wheel does nothing there.
            if (SelectedPlotType != PlotType.Polarization)
                ZoomBy(e.Delta / 120.0);
        }

        private void PlotType_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for the option turned off as well; only the newly checked one
            // acts.
            RadioButton option = sender as RadioButton;
            if (option == null || !option.Checked)
                return;
            // Any option other than the first three selects Polarization.
            SelectedPlotType = option == optColor ? PlotType.Colorimetry : option == optIrradiance ? PlotType.Irradiance
                : option == optIlluminance ? PlotType.Illuminance : PlotType.Polarization;
            ShowData();
        }

        private void View_Changed(object sender, EventArgs e)
        {
            if (sender == cmbGradient && cmbGradient.SelectedItem is GradientProperties selected)
                gradient = selected;
            // optDegree and optAngle fire twice per switch; only the checked one redraws.
            if (sender is RadioButton option && !option.Checked)
                return;
            ShowData();
        }

        private void cmdRotate_Click(object sender, EventArgs e)
        {
            // 270 steps back to 0; the zoom window no longer fits the turned grid, so it resets.
            degrees = (degrees + 90) % 360;
            zoom.Reset();
            ShowData();
        }

        private void chkMirror_CheckedChanged(object sender, EventArgs e)
        {
            // Equal values mean SetAutoView already set the box and redrew.
            if (mirrored == chkMirror.Checked)
                return;
            mirrored = chkMirror.Checked;
            zoom.Reset();
            ShowData();
        }

        private void trkBrightness_Scroll(object sender, EventArgs e)
        {
            // the track bar runs from 1 to 10: gamma 0.1 to 1
            gamma = trkBrightness.Value / 10.0;
            ShowData();
        }

        private void chk3D_CheckedChanged(object sender, EventArgs e)
        {
            // 3D and cross hairs only change the image control, so no ShowData is needed.
            ctlImage.DisplayedChartType = chk3D.Checked ? OCLDetectorImageContainer.ChartType.chart_3D : OCLDetectorImageContainer.ChartType.chart_2D;
        }

        private void chkCrossHairs_CheckedChanged(object sender, EventArgs e)
        {
            ctlImage.bShowCrossHairs = chkCrossHairs.Checked;
        }

        #endregion

        /// <summary>
        /// optColor is checked after its handler is attached, so PlotType_CheckedChanged runs
        /// during construction; ShowData returns at once there because source is still null.
        /// cmbGradient and optDegree get their values before their handlers are attached, so they
        /// fire nothing.
        /// </summary>
        private void InitializeComponent()
        {
            ctlImage = new OCLDetectorImageContainer();
            optColor = new FX64_RadioButton();
            optIrradiance = new FX64_RadioButton();
            optIlluminance = new FX64_RadioButton();
            optPolarization = new FX64_RadioButton();
            optDegree = new FX64_RadioButton();
            optAngle = new FX64_RadioButton();
            grpView = new FX64_GroupBox();
            grpDetector = new FX64_GroupBox();
            chkHeatmap = new CheckBox();
            chkMirror = new CheckBox();
            chk3D = new CheckBox();
            chkCrossHairs = new CheckBox();
            cmbGradient = new ComboBox();
            cmdRotate = new Button();
            cmdZoomIn = new Button();
            cmdZoomOut = new Button();
            cmdZoomReset = new Button();
            lblBrightness = new Label();
            lblInfo = new Label();
            trkBrightness = new TrackBar();
            ctlPolarizationScale = new FX64_PolarizationScale();
            SuspendLayout();

            int x = 8;
            foreach (RadioButton option in new RadioButton[] { optColor, optIrradiance, optIlluminance, optPolarization })
            {
                option.Location = new Point(x, 6);
                option.Size = new Size(150, 22);
                option.CheckedChanged += PlotType_CheckedChanged;
                Controls.Add(option);
                x += 160;
            }
            optColor.Checked = true;

            ctlImage.Location = new Point(0, 32);
            ctlImage.Size = new Size(746, 651);
            ctlImage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            grpView.Location = new Point(754, 32);
            grpView.Size = new Size(200, 300);
            grpView.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkHeatmap.Location = new Point(10, 22);
            chkHeatmap.Size = new Size(180, 22);
            chkHeatmap.CheckedChanged += View_Changed;
            cmbGradient.Location = new Point(10, 46);
            cmbGradient.Size = new Size(180, 22);
            cmbGradient.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbGradient.Items.Add(gradient);
            cmbGradient.Items.Add(new GradientProperties("Spectrum (256)", new List<Color> { Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Orange, Color.Red }, 256));
            cmbGradient.Items.Add(new GradientProperties("greyscale", new List<Color> { Color.Black, Color.White }, 16));
            cmbGradient.SelectedIndex = 0;
            cmbGradient.SelectedIndexChanged += View_Changed;
            cmdRotate.Location = new Point(10, 76);
            cmdRotate.Size = new Size(100, 24);
            cmdRotate.Click += cmdRotate_Click;
            chkMirror.Location = new Point(116, 78);
            chkMirror.Size = new Size(80, 22);
            chkMirror.CheckedChanged += chkMirror_CheckedChanged;
            lblBrightness.Location = new Point(10, 108);
            lblBrightness.Size = new Size(180, 18);
            trkBrightness.Location = new Point(10, 126);
            trkBrightness.Size = new Size(180, 40);
            trkBrightness.Minimum = 1;
            trkBrightness.Maximum = 10;
            trkBrightness.Value = 10;
            trkBrightness.Scroll += trkBrightness_Scroll;
            cmdZoomIn.Location = new Point(10, 172);
            cmdZoomIn.Size = new Size(40, 24);
            cmdZoomIn.Text = "+";
            cmdZoomIn.Click += (s, e) => ZoomBy(1);
            cmdZoomOut.Location = new Point(54, 172);
            cmdZoomOut.Size = new Size(40, 24);
            cmdZoomOut.Text = "−";
            cmdZoomOut.Click += (s, e) => ZoomBy(-1);
            cmdZoomReset.Location = new Point(98, 172);
            cmdZoomReset.Size = new Size(60, 24);
            cmdZoomReset.Click += (s, e) => { zoom.Reset(); ShowData(); };
            chkCrossHairs.Location = new Point(10, 204);
            chkCrossHairs.Size = new Size(180, 22);
            chkCrossHairs.CheckedChanged += chkCrossHairs_CheckedChanged;
            chk3D.Location = new Point(10, 228);
            chk3D.Size = new Size(180, 22);
            chk3D.CheckedChanged += chk3D_CheckedChanged;
            optDegree.Location = new Point(10, 254);
            optDegree.Size = new Size(85, 22);
            optDegree.Checked = true;
            optDegree.CheckedChanged += View_Changed;
            optAngle.Location = new Point(100, 254);
            optAngle.Size = new Size(85, 22);
            optAngle.CheckedChanged += View_Changed;
            grpView.Controls.AddRange(new Control[] { chkHeatmap, cmbGradient, cmdRotate, chkMirror, lblBrightness, trkBrightness, cmdZoomIn, cmdZoomOut, cmdZoomReset, chkCrossHairs, chk3D, optDegree, optAngle });

            grpDetector.Location = new Point(754, 340);
            grpDetector.Size = new Size(200, 150);
            grpDetector.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblInfo.Location = new Point(10, 22);
            lblInfo.Size = new Size(185, 124);
            grpDetector.Controls.Add(lblInfo);

            ctlPolarizationScale.Location = new Point(764, 496);
            ctlPolarizationScale.Size = new Size(120, 380);
            ctlPolarizationScale.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            ctlPolarizationScale.Visible = false;

            AutoScaleMode = AutoScaleMode.None;
            BackColor = FX64_Colors.BackColor;
            ForeColor = FX64_Colors.ForeColor;
            Font = new Font("Calibri", 8.25F);
            ClientSize = new Size(962, 690);
            MinimumSize = new Size(980, 730);
            Controls.Add(ctlImage);
            Controls.Add(grpView);
            Controls.Add(grpDetector);
            Controls.Add(ctlPolarizationScale);
            Name = "frmDetectorOCL";
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
        }
    }
}
