/*
 * Shows where simulated rays hit one detector face as an image, and reports light totals for that
 * face. The constructor fills the light-source list from the rays' source GUIDs, matched against
 * attributed objects in the active assembly, then calls ShowDetectorData. That call computes watt
 * and lumen sums, candela and lux, and the largest relative power. IntensityMap then projects each
 * sub-ray end point into the face's parameter space to make pixel-space display points, and
 * DrawHeatMap hands those points to a bitmap builder for the image control. Changing the gradient
 * or light source rebuilds the points and the image; changing the point size only redraws.
 * MaxIntensity, HeatPoints and the selected simulation step of the active document are shared by
 * these paths, and bInitializing keeps handlers quiet while the constructor fills controls.
 * CreateHeatMap separately paints colored triangles over the detector body's facets inside a
 * transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ralneDex.Classes;
using ralneDex.FX64_Controls;
using Inventor;
using Color = System.Drawing.Color;

namespace ralneDex.Dialogs
{
    public partial class frmDetectorMap : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        #region Private Class variables

        /// <summary>
        /// Backing field of DetectorData; ShowDetectorData also writes it directly.
        /// </summary>
        private FX64_DetectorData _DetectorData;
        /// <summary>
        /// Display points in image pixel coordinates, rebuilt from scratch by every IntensityMap
        /// call and set to null when that call fails, which DrawHeatMap checks.
        /// </summary>
        private List<FX64_DetectorDisplayPoint> HeatPoints = new List<FX64_DetectorDisplayPoint>();
        /// <summary>
        /// Largest relative power among sub-rays ending on this detector, used as the 255 point of
        /// the byte scale; ShowDetectorData may enlarge it so that summed pixels fit in 255, and
        /// falls back to 255 if it cannot be computed.
        /// </summary>
        private double MaxIntensity;
        /// <summary>
        /// Sum of relative powers on the detector, passed to the bitmap builders as their total.
        /// </summary>
        private double SumIntensity;
        /// <summary>
        /// Rounded copies of the pixel-per-unit ratios set by IntensityMap; the mapping itself uses
        /// the unrounded local values of the same names.
        /// </summary>
        private int HorPixelPerCentimeter;
        private int VerPixelPerCentimeter;
        /// <summary>
        /// True while the constructor runs, so that cmbGradients_SelectedIndexChanged and
        /// txtPointSize_TextChanged ignore the events fired while the controls are filled.
        /// </summary>
        private bool bInitializing;
        /// <summary>
        /// Rays shown for the current light-source choice: all detected rays, or only those whose
        /// parent has the selected GUID.
        /// </summary>
        private List<FX64_LightRay> DisplayData;
        private Bitmap bMap;
        /// <summary>
        /// Static, so one drawing surface and one drawing thread are shared by every open map form;
        /// the handlers test the thread to skip redraws while it runs.
        /// </summary>
        private volatile static Graphics DrawSurface;
        private volatile static Thread tDrawHeatPoints;
        /// <summary>
        /// Scratch GDI+ objects that DrawHeatPoints and Colorize overwrite for each point or call.
        /// </summary>
        private GraphicsPath gp;
        private PathGradientBrush GradientShaper;
        private ColorBlend GradientSpecifications;
        /// <summary>
        /// Points grouped by their intensity byte, so DrawHeatPoints builds one blend per distinct
        /// value.
        /// </summary>
        private Lookup<byte, FX64_DetectorDisplayPoint> orderedPoints;
        private IEnumerable<byte> intensities;
        private Graphics Surface;
        /// <summary>
        /// Remap table of 256 gray levels to gradient colors, filled by CreatePaletteIndex.
        /// </summary>
        private ColorMap[] Colors;
        private ImageAttributes Remapper;
        private Inventor.Point p;
        /// <summary>
        /// Pairs a light-source GUID with a display name; ToString returns the name, so the combo
        /// box lists names while code reads the GUID.
        /// </summary>
        internal class LightSourceIDAndName
        {
            internal string GUID { get; set; }
            internal string Name { get; set; }

            internal LightSourceIDAndName(string GUID, string Name) { this.GUID = GUID; this.Name = Name; }
            public override string ToString() { return Name; }
        }

        #endregion

        /// <summary>
        /// Results window opened and closed by cmdResults_Click and closed with this form in
        /// OnClosing.
        /// </summary>
        public frmDetectorResults ResultsDialog;

        #region Properties

        public FX64_DetectorData DetectorData
        {
            get
            {
                return _DetectorData;
            }
            set
            {
                _DetectorData = value;
            }
        }

        /// <summary>
        /// Only the German setting replaces texts; any other language keeps the texts loaded from
        /// the designer resources.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                cmdResults.Text = "Ergebnisse";
                label1.Text = "Gesamtintensität";
                label3.Text = "Beleuchtungsstärke";
                label6.Text = "Lichtstrom";
                label8.Text = "Lichtquellen:";
                label9.Text = "Lichtstärke";
                labNoData.Text = "SIMULATIONSDATEN NICHT VERFÜGBAR";
                lblIntensities.Text = "Verlauf";
                labHaloScale.Text = "Schein:";
            }
        }

        private ralneDex.Properties.Settings _formSettings = new ralneDex.Properties.Settings();

        #endregion

        #region public functions

        /// <summary>
        /// The order of steps matters: the data must be stored and the controls created before the
        /// lists are filled, and bInitializing stays set until the first drawing is done. Any
        /// exception is logged and shown in a message box, and the form object is still
        /// constructed.
        /// </summary>
        public frmDetectorMap(FX64_DetectorData argDetectorData)
        {
            try
            {
                bInitializing = true;
                DetectorData = argDetectorData;
                InitializeComponent();
                // The form starts fully transparent, which overrides the near-1 opacity set in
                // InitializeComponent.
                this.Opacity = 0;
                FillLightSourceList(argDetectorData);
                ShowDetectorData(argDetectorData);
                bInitializing = false;
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                MessageBox.Show(ex.ToString());
            }
        }

        #endregion


        /// <summary>
        /// Lists "All" first, then one entry for each distinct light-source GUID found among the
        /// detected rays, using the first matching entry from GetLightSources. A GUID with no
        /// matching attributed object gets no entry.
        /// </summary>
        private void FillLightSourceList(FX64_DetectorData argDetectorData)
        {
            cmbLightSources.BeginUpdate();
            cmbLightSources.Items.Clear();
            cmbLightSources.Items.Add("All");
            // Distinct keeps the first-seen order, so the list follows the order of the rays.
            List<string> LightSourceIDs = argDetectorData.DetectedRays.Select(ray => ray.Parent.LightSourceGUID).Distinct().ToList();
            List<LightSourceIDAndName> AllLightSources = null;
            GetLightSources(out AllLightSources);
            foreach (string LightSourceID in LightSourceIDs)
            {
                foreach (LightSourceIDAndName lsi in AllLightSources)
                {
                    if (lsi.GUID == LightSourceID)
                    {
                        cmbLightSources.Items.Add(lsi);
                        break;
                    }
                }
            }
            cmbLightSources.EndUpdate();
            // The handler is attached only after index 0 is selected, so filling the list does not
            // trigger a redraw before any points exist.
            cmbLightSources.SelectedIndex = 0;
            cmbLightSources.SelectedIndexChanged += new System.EventHandler(cmbLightSources_SelectedIndexChanged);

        }

        /// <summary>
        /// Collects every object in the active document that carries the light-source GUID
        /// attribute. A face takes its name from the occurrence two parents above it, an occurrence
        /// uses its own name, and any other object type is skipped. The active document must be an
        /// assembly, or the cast yields null and the call throws.
        /// </summary>
        internal static void GetLightSources(out List<LightSourceIDAndName> lightSources)
        {
            List<object> AllLightSourceFaces = (FX64_Utility.InvApp.ActiveDocument as AssemblyDocument).AttributeManager.FindObjects("FX64_Optic_Attributes",
                "FX64_LightSource_GUID").OfType<object>().ToList();

            lightSources = new List<LightSourceIDAndName>();
            foreach (object obj in AllLightSourceFaces)
            {
                if (obj is Face)
                { lightSources.Add(new LightSourceIDAndName(((obj as Face).AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_GUID"]).Value.ToString(), ((obj as Face).Parent.Parent as ComponentOccurrence).Name)); }
                else if (obj is ComponentOccurrence)
                { lightSources.Add(new LightSourceIDAndName(((obj as ComponentOccurrence).AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_GUID"]).Value.ToString(), (obj as ComponentOccurrence).Name)); }
            }
        }

        /// <summary>
        /// Rebuilds the points for the new source with the current MaxIntensity, which is not
        /// recomputed, so a single source is shown on the same scale as "All". While a drawing
        /// thread is alive, the change is ignored.
        /// </summary>
        private void cmbLightSources_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tDrawHeatPoints == null || !tDrawHeatPoints.IsAlive)
            {
                IntensityMap(_DetectorData, MaxIntensity, ref HeatPoints);
                DrawHeatMap(ictDetectorImage.ImageContainerWidth, ictDetectorImage.ImageContainerHeight, ((FX64_Gradient)cmbGradients.SelectedItem).GradientIndex == 3);
            }
        }

        #region Data handling

        /// <summary>
        /// The light values are computed in their own try block, so a failure there leaves those
        /// labels unchanged but still lets the map be drawn.
        /// </summary>
        public void ShowDetectorData(FX64_DetectorData argDetectorData)
        {
            try
            {
                _DetectorData = argDetectorData;
                double SumIntensityLumen;


                //calculate lighting values
                try
                {
                    SumIntensity = getIntensitySumWatt(_DetectorData);
                    lblTotalIntensityWatt.Text = Math.Round(SumIntensity, 2).ToString();
                    SumIntensityLumen = getIntensitySumLumen(_DetectorData);
                    lblTotalIntensityLumen.Text = Math.Round(SumIntensityLumen, 2).ToString();
                    double luxValue = 0;
                    double candelaValue = 0;
                    GetLightValues(_DetectorData, SumIntensityLumen, ref candelaValue, ref luxValue);
                    lblCandela.Text = Math.Round(candelaValue, 2).ToString();
                    lblTotalIlluminance.Text = Math.Round(luxValue, 2).ToString();
                }
                catch (Exception ex1)
                {
                    FX64_Utility.LogException(ex1);
                    FX64_Utility.Log("Failed to calculate Light Values [Detector Maps]");
                }
                this.Text = string.Format(FX64_Utility.LambdaSpectApplication.rm.GetString("strDetectorMapTitle"), argDetectorData.DetectorObject.DetectorName);

                try
                {
                    // Computing the maximum can throw, for example when no sub-ray ends on this
                    // face and Max gets an empty sequence; 255 is then used so the byte scale
                    // stays finite.
                    getMaxIntensity(argDetectorData, ref MaxIntensity);
                }
                catch (Exception ex1)
                {
                    FX64_Utility.LogException(ex1);
                    MaxIntensity = 255;
                }
                txtUpperBound.Text = MaxIntensity.ToString();
                // First pass: points are scaled so that a single hit at MaxIntensity becomes 255.
                IntensityMap(argDetectorData, MaxIntensity, ref HeatPoints);

                // Adds the bytes of all points that fall on the same pixel. Several hits on one
                // pixel can sum past 255 even though each point fits in a byte.
                double[] accumulateIntensity = new double[ictDetectorImage.ImageContainerWidth * ictDetectorImage.ImageContainerHeight];
                foreach (FX64_DetectorDisplayPoint ddp in HeatPoints)
                {
                    // A hit on the face's maximum edge maps to the last pixel of that row or column.
                    accumulateIntensity[Math.Min((int)ddp.X, ictDetectorImage.ImageContainerWidth - 1) + ictDetectorImage.ImageContainerWidth *
                        Math.Min((int)ddp.Y, ictDetectorImage.ImageContainerHeight - 1)] += ddp.Intensity;
                }
                // Enlarges MaxIntensity by the overflow ratio and rebuilds the points. Example:
                // three points of 200 on one pixel give 600, so MaxIntensity grows by 600/255 ≈
                // 2.35 and each point becomes about 85, summing to about 255.
                if (accumulateIntensity.Max() > 255)
                {
                    txtUpperBound.Text = (MaxIntensity *= (accumulateIntensity.Max() / 255)).ToString();
                    IntensityMap(argDetectorData, MaxIntensity, ref HeatPoints);
                }
                txtUpperBound.Text = MaxIntensity.ToString();
                // FillGradients selects index 0; while bInitializing is set, the gradient handler
                // ignores that selection.
                FillGradients();
                // Gradient index 3 is the ray-color mode, which draws in each ray's spectral color
                // instead of a gradient.
                bool InRayColor = ((FX64_Gradient)cmbGradients.SelectedItem).GradientIndex == 3 ? true : false;
                DrawHeatMap(ictDetectorImage.ImageContainerWidth, ictDetectorImage.ImageContainerHeight, InRayColor);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception: FX64_DetectorMap > ShowDetectorData");
            }
        }

        /// <summary>
        /// Builds the display points for the current light-source choice. Each point's byte
        /// intensity comes from its sub-ray's relative power, and its pixel position comes from the
        /// face's parameter coordinates. On any exception the list is set to null.
        /// </summary>
        private void IntensityMap(FX64_DetectorData argDetectorData, double argMaxIntensity, ref List<FX64_DetectorDisplayPoint> HeatPoints)
        {
            try
            {
                HeatPoints = new List<FX64_DetectorDisplayPoint>();
                FX64_DetectorDisplayPoint DetPoint = null;
                SolutionNatureEnum[] intersect = new SolutionNatureEnum[3];
                double[] parami = new double[1];
                double[] P3d = new double[3];

                double RangeWidth = argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MaxPoint.X -
                    argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.X;
                double RangeHeight = argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MaxPoint.Y -
                    argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.Y;

                // One scale is used for both axes, the smaller of the two ratios, so the face
                // keeps its aspect ratio. Example: a parameter range of 10 by 5 in a 400 by 300
                // container gives ratios 40 and 60, so the scale is 40 and the point (10, 5) lands
                // at pixel (400, 200).
                double HorPixelPerCentimeter = ictDetectorImage.ImageContainerWidth / RangeWidth;
                double VerPixelPerCentimeter = ictDetectorImage.ImageContainerHeight / RangeHeight;
                this.HorPixelPerCentimeter = Convert.ToInt32(HorPixelPerCentimeter);
                this.VerPixelPerCentimeter = Convert.ToInt32(VerPixelPerCentimeter);
                double Scale = (HorPixelPerCentimeter < VerPixelPerCentimeter) ? HorPixelPerCentimeter : VerPixelPerCentimeter;
                double TranslateX = 0, TranslateY = 0;

                // The translation moves the minimum parameter corner to pixel (0, 0).
                TranslateX = argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.X * Scale * -1;
                TranslateY = argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.Y * Scale * -1;

                // Example: with a maximum of 0.5, a relative power of 0.25 gives 127.5, which the
                // byte cast truncates to 127.
                double ScaleIntensity = (double)255 / argMaxIntensity;

                if (cmbLightSources.SelectedItem.ToString() == "All")
                { DisplayData = argDetectorData.DetectedRays; }
                else
                {
                    string GUID = (cmbLightSources.SelectedItem as LightSourceIDAndName).GUID;
                    DisplayData = argDetectorData.DetectedRays.Where(ray => ray.Parent.LightSourceGUID == GUID).ToList();
                }

                // Only sub-rays that end on this detector are kept, flattened from all displayed
                // rays; Distinct drops repeated entries.
                FX64_SubRay[] subrays = DisplayData.SelectMany(lr => lr.SubRays.Where(sr => sr.DetectorFaceGUID == argDetectorData.DetectorObject.DetectorID)).Distinct().ToArray();
                // End points are packed as x, y, z triples so that the evaluator converts them all
                // in one call.
                double[] CoordList3D = new double[subrays.Length * 3];
                for (int i = 0; i < subrays.Length; i++)
                {
                    CoordList3D[i * 3] = subrays[i].EndVertex[0];
                    CoordList3D[i * 3 + 1] = subrays[i].EndVertex[1];
                    CoordList3D[i * 3 + 2] = subrays[i].EndVertex[2];
                }

                double[] CoordList2D = new double[subrays.Length * 2];

                // The evaluator writes one (u, v) pair per point into CoordList2D, in the same
                // order as subrays. The loop below relies on that shared index.
                argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.GetParamAtPoint(ref CoordList3D, ref CoordList2D, ref parami, ref CoordList2D, ref intersect);

                // Uses the simulation step currently selected for the active assembly;
                // getMaxIntensity may have set it to the first step.
                FX64_SimulationResultData CurrStepData = FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as AssemblyDocument]
                    [FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(FX64_Utility.InvApp.ActiveDocument as AssemblyDocument)];
                for (int i = 0; i < subrays.Length; i++)
                {
                    DetPoint = new FX64_DetectorDisplayPoint();
                    // Intensity is read through SubRaySpectrumID, while the display color is read
                    // through SubRayColorID.
                    DetPoint.Intensity = (byte)(ScaleIntensity * CurrStepData.RaytracingData[
                        subrays[i].ParentRay.Parent.LightSourceGUID].SubRaySpectrums[subrays[i].SubRaySpectrumID].RelativePower);
                    DetPoint.X = CoordList2D[i * 2] * Scale + TranslateX;
                    DetPoint.Y = CoordList2D[i * 2 + 1] * Scale + TranslateY;
                    // The raw parameter coordinates are stored on the sub-ray object itself, so
                    // other holders of that sub-ray see them.
                    subrays[i].DetectorPointCoords = new double[] { CoordList2D[i * 2], CoordList2D[i * 2 + 1] };
                    DetPoint.DisplayColor = FX64_SpectralColor.GetColorFromSpectrum(CurrStepData.RaytracingData[
                        subrays[i].ParentRay.Parent.LightSourceGUID].SubRaySpectrums[subrays[i].SubRayColorID]);
                    HeatPoints.Add(DetPoint);
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("caught Exception in Detector Map > IntensityMap");
                // A null list makes DrawHeatMap show an empty bitmap; the foreach in
                // ShowDetectorData then throws and is caught by its outer handler.
                HeatPoints = null;
            }
        }

        /// <summary>
        /// Side effect: if no step is selected (-1) and at least one step exists, step 0 is
        /// selected for the active assembly. Max throws when no sub-ray ends on the detector, which
        /// the caller turns into 255.
        /// </summary>
        private static void getMaxIntensity(FX64_DetectorData argDetectorData, ref double argMaxIntensity)
        {
            //Simulation Step not yet set?
            if (FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(FX64_Utility.InvApp.ActiveDocument as AssemblyDocument) == -1 &&
                FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as AssemblyDocument].Count > 0)
            {
                FX64_Utility.LambdaSpectApplication.SetSelectedSimulationStepIndex(FX64_Utility.InvApp.ActiveDocument as AssemblyDocument, 0);
            }

            argMaxIntensity = argDetectorData.DetectedRays.SelectMany(dr => dr.SubRays.Where(sr => sr.DetectorFaceGUID == argDetectorData.DetectorObject.DetectorID).Select(sr =>
                FX64_Utility.LambdaSpectApplication.SimulationStepData
                [FX64_Utility.InvApp.ActiveDocument as AssemblyDocument]
                [FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(FX64_Utility.InvApp.ActiveDocument as AssemblyDocument)]
                .RaytracingData[dr.Parent.LightSourceGUID].SubRaySpectrums[sr.SubRaySpectrumID].RelativePower)).Max();
        }

        /// <summary>
        /// Same lookup of relative power as getMaxIntensity, summed over the sub-rays ending on the
        /// detector; the result is 0 when there are none.
        /// </summary>
        private static double getIntensitySumWatt(FX64_DetectorData argDetectorData)
        {
            double SumIntensity = 0;
            foreach (FX64_LightRay dr in argDetectorData.DetectedRays)
            {
                foreach (FX64_SubRay sr in dr.SubRays)
                {
                    if (sr.DetectorFaceGUID == argDetectorData.DetectorObject.DetectorID)
                    {
                        SumIntensity += FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as AssemblyDocument]
                            [FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(FX64_Utility.InvApp.ActiveDocument as AssemblyDocument)].
                            RaytracingData[dr.Parent.LightSourceGUID].
                            SubRaySpectrums[sr.SubRaySpectrumID].RelativePower;
                    }
                }
            }
            return SumIntensity;
        }

        /// <summary>
        /// Sums relative power times luminous efficacy for each sub-ray on the detector. Example:
        /// 0.2 at efficacy 300 plus 0.1 at efficacy 100 gives 70.
        /// </summary>
        private static double getIntensitySumLumen(FX64_DetectorData argDetectorData)
        {
            return argDetectorData.DetectedRays.SelectMany(dr => dr.SubRays.Where(sr => sr.DetectorFaceGUID == argDetectorData.DetectorObject.DetectorID).Select(sr =>
                FX64_Utility.LambdaSpectApplication.SimulationStepData
                [FX64_Utility.InvApp.ActiveDocument as AssemblyDocument]
                [FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(FX64_Utility.InvApp.ActiveDocument as AssemblyDocument)]
                .RaytracingData[dr.Parent.LightSourceGUID].SubRaySpectrums[sr.SubRaySpectrumID].RelativePower
                *
                FX64_Utility.LambdaSpectApplication.SimulationStepData
                [FX64_Utility.InvApp.ActiveDocument as AssemblyDocument]
                [FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(FX64_Utility.InvApp.ActiveDocument as AssemblyDocument)]
                .RaytracingData[dr.Parent.LightSourceGUID].SubRaySpectrums[sr.SubRaySpectrumID].LuminousEfficacy)).Sum();
        }

        #endregion

        #region Heat Map

        /// <summary>
        /// The blank bitmap is created before the null check, so a failed point build still
        /// replaces the old image with an empty one. The builder reads the upper bound back from
        /// txtUpperBound. Modes 0 to 2 render a mask from the grayscale gradient at item 2, and the
        /// control colors it with the selected gradient, or with none in mode 2. Mode 3 renders
        /// true ray colors.
        /// </summary>
        private void DrawHeatMap(int w, int h, bool bRayColor)
        {
            // With no gradients listed, both SelectedItem and Items[2] below are unavailable, so
            // nothing is drawn.
            if (cmbGradients.Items.Count == 0)
            { return; }
            bMap = new Bitmap(w, h);
            if (HeatPoints == null)
            { return; }
            var Mapper = new Classes.FX64_Bitmap(DetectorData, new Size(w, h), this, Convert.ToDouble(txtUpperBound.Text));

            switch (((FX64_Gradient)cmbGradients.SelectedItem).GradientIndex)
            {
                case 0:
                case 1:

                    Mapper.CreateIntensityBitmap(txtPointSize.Value, ((FX64_Gradient)cmbGradients.Items[2]).GradientImage, ref bMap, SumIntensity);
                    ictDetectorImage.SetImage(bMap, Mapper.Extents, Mapper.Maxvalue, true,
                        ((FX64_Gradient)cmbGradients.SelectedItem).GradientImage, true);
                    break;
                case 2:
                    Mapper.CreateIntensityBitmap(txtPointSize.Value, ((FX64_Gradient)cmbGradients.Items[2]).GradientImage, ref bMap, SumIntensity);
                    ictDetectorImage.SetImage(bMap, Mapper.Extents, Mapper.Maxvalue, true, null, true);
                    break;
                case 3:
                    Mapper.CreateTrueColorBitmap(txtPointSize.Value, ref bMap, SumIntensity);
                    ictDetectorImage.SetImage(bMap, Mapper.Extents, Mapper.Maxvalue, false, null, false);
                    break;
            }
            // The builder's maximum becomes the displayed upper bound, and later redraws read it
            // back from this label.
            txtUpperBound.Text = Mapper.Maxvalue.ToString();
            labNoData.Visible = false;
        }

        //Simulate Gaussian distribution
        private void CreateIntensityMask(Bitmap bSurface, List<FX64_DetectorDisplayPoint> aHeatPoints, bool bRayColor)
        {

            // Draws the points on a background thread into the shared static surface, then pumps
            // host UI events until that thread ends, so the call returns only after drawing is
            // finished. Ray-color mode starts from black, the gradient modes from white.
            DrawSurface = Graphics.FromImage(bSurface);


            double intensityCorrectionFactor = 1;
            try
            {

                double intendedMaxIntensity = Convert.ToDouble(txtUpperBound.Text);
                // Example: an upper bound of 510 with MaxIntensity 255 gives a factor of 2, so a
                // point byte of 200 is drawn with alpha 100. A parse failure leaves the factor at
                // 1.
                intensityCorrectionFactor = (intendedMaxIntensity / MaxIntensity);

            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                intensityCorrectionFactor = 1;
            }
            if (bRayColor)
            { DrawSurface.Clear(Color.Black); }
            else
            { DrawSurface.Clear(Color.White); }

            //Fastest setting
            DrawSurface.CompositingMode = CompositingMode.SourceOver;
            DrawSurface.SmoothingMode = SmoothingMode.HighSpeed;
            DrawSurface.InterpolationMode = InterpolationMode.Low;

            // Any earlier drawing thread is aborted before the new one starts, so the two threads
            // never paint the shared surface at once.
            if (tDrawHeatPoints != null)
            {
                tDrawHeatPoints.Abort();
            }
            tDrawHeatPoints = new Thread(new ThreadStart(delegate { DrawHeatPoints(DrawSurface, aHeatPoints, Convert.ToInt32(txtPointSize.Text), intensityCorrectionFactor, bRayColor); }));
            tDrawHeatPoints.SetApartmentState(ApartmentState.MTA);
            tDrawHeatPoints.Start();

            while (tDrawHeatPoints.IsAlive)
            {
                FX64_Utility.InvApp.UserInterfaceManager.DoEvents();
            }
        }

        private delegate void DelegateCrossThreadUI();

        /// <summary>
        /// Locks the form so that only one drawing pass runs at a time. Each point is filled as a
        /// radial gradient from the rim, at blend position 0, to the center, at position 1. In
        /// ray-color mode each point is blended on its own. In the other modes the points are
        /// grouped by intensity, so one blend serves each group.
        /// </summary>
        private void DrawHeatPoints(Graphics GraphicsSurface, List<FX64_DetectorDisplayPoint> aHeatPoints, int Radius, double intensityCorrectionFactor, bool bInRayColor)
        {

            lock (this)
            {
                int i = 0;

                try
                {
                    if (bInRayColor)
                    {
                        foreach (FX64_DetectorDisplayPoint ddp in aHeatPoints)
                        {
                            gp = new GraphicsPath();
                            gp.AddEllipse((int)ddp.X - Radius, (int)ddp.Y - Radius, Radius * 2, Radius * 2);
                            GradientShaper = new PathGradientBrush(gp);
                            // The center takes the ray color with alpha equal to the corrected
                            // intensity, and the rim is fully transparent.
                            GradientSpecifications = new ColorBlend() { Positions = new float[] { 0, 1 }, Colors = new Color[] { Color.FromArgb(0, Color.Black), Color.FromArgb((byte)(ddp.Intensity / intensityCorrectionFactor), ddp.DisplayColor) } };
                            // When the corrected value passes 255, the blend reaches full color at
                            // 255/value of the way in and stays solid to the center. Example: 200
                            // with factor 0.5 gives 400, so the color is solid from 0.6375 inward.
                            if ((ddp.Intensity / intensityCorrectionFactor) > 255)
                            { GradientSpecifications = new ColorBlend() { Positions = new float[] { 0, (float)((double)255 / (double)(ddp.Intensity / intensityCorrectionFactor)),
                                1 }, Colors = new Color[] { Color.FromArgb(0, Color.Black), ddp.DisplayColor, ddp.DisplayColor } }; }
                            GradientShaper.InterpolationColors = GradientSpecifications;
                            GraphicsSurface.FillEllipse(GradientShaper, (int)ddp.X - Radius, (int)ddp.Y - Radius, Radius * 2, Radius * 2);
                            i++;
                        }
                        return;
                    }
                    // Grouping by byte means at most 256 blends are built, however many points
                    // there are.
                    orderedPoints = (Lookup<byte, FX64_DetectorDisplayPoint>)aHeatPoints.ToLookup(point => point.Intensity);
                    intensities = aHeatPoints.Select(p => p.Intensity).Distinct();

                    foreach (byte intensity in intensities)
                    {
                        GradientSpecifications = new ColorBlend() { Positions = new float[] { 0, 1 }, Colors = new Color[] { Color.FromArgb(1, Color.White), Color.FromArgb(255, Color.Black) } };
                        if ((intensity / intensityCorrectionFactor) > 255)
                        {
                            GradientSpecifications = new ColorBlend()
                            {
                                Positions = new float[] { 0, (float)((double)255 / (double)(intensity / intensityCorrectionFactor)), 1 },
                                Colors = new Color[] { Color.FromArgb(1, Color.White), Color.FromArgb(255, Color.Black), Color.FromArgb(255, Color.Black) }
                            };
                        }
                        else
                        {
                            byte NewIntensity = (byte)(intensity / (intensityCorrectionFactor));
                            // A floor of 10 keeps faint points visible. Example: intensity 12 with
                            // factor 2 gives 6, which is raised to 10.
                            if (NewIntensity < 10) NewIntensity = 10;
                            GradientSpecifications = new ColorBlend() { Positions = new float[] { 0, 1 }, Colors = new Color[] { Color.FromArgb(1, Color.White), Color.FromArgb(NewIntensity, Color.Black) } };
                        }

                        foreach (FX64_DetectorDisplayPoint ddp in orderedPoints[intensity])
                        {
                            gp = new GraphicsPath();
                            gp.AddEllipse((int)ddp.X - Radius, (int)ddp.Y - Radius, Radius * 2, Radius * 2);
                            GradientShaper = new PathGradientBrush(gp);
                            GradientShaper.InterpolationColors = GradientSpecifications;
                            GraphicsSurface.FillEllipse(GradientShaper, (int)ddp.X - Radius, (int)ddp.Y - Radius, Radius * 2, Radius * 2);
                            i++;
                        }
                    }

                }
                catch (ThreadAbortException)
                {
                    // When the thread is aborted, the surface is cleared to black so that no
                    // half-drawn map remains.
                    GraphicsSurface.Clear(Color.Black);
                }
            }
        }

        /// <summary>
        /// Turns a grayscale mask into a colored ARGB bitmap by remapping each gray level through
        /// the palette while drawing.
        /// </summary>
        private void Colorize(Bitmap Mask, byte Alpha, FX64_Gradient DisplayStyle, ref Bitmap Output)
        {
            Output = new Bitmap(Mask.Width, Mask.Height, PixelFormat.Format32bppArgb);
            Surface = Graphics.FromImage(Output);
            Surface.Clear(Color.Transparent);
            CreatePaletteIndex(Alpha, DisplayStyle, Color.Black, ref Colors);
            Remapper = new ImageAttributes();
            Remapper.SetRemapTable(Colors);
            Surface.DrawImage(Mask, new Rectangle(0, 0, Mask.Width, Mask.Height), 0, 0, Mask.Width, Mask.Height, GraphicsUnit.Pixel, Remapper);
        }

        /// <summary>
        /// Maps gray level i to the gradient pixel in row i with the given alpha, and maps pure
        /// white (255) to Backcolor. The gradient image needs at least 256 rows; any failure leaves
        /// PaletteIndex null.
        /// </summary>
        private static void CreatePaletteIndex(byte Alpha, FX64_Gradient DisplayStyle, Color Backcolor, ref ColorMap[] PaletteIndex)
        {
            try
            {
                PaletteIndex = new ColorMap[256];
                for (int i = 0; i <= 255; i++)
                {
                    PaletteIndex[i] = new ColorMap();
                    PaletteIndex[i].OldColor = Color.FromArgb(i, i, i);
                    PaletteIndex[i].NewColor = Color.FromArgb(Alpha, DisplayStyle.GradientImage.GetPixel(0, i));
                }

                PaletteIndex[255].NewColor = Backcolor;
            }
            catch (System.Exception ex)
            {
                FX64_Utility.LogException(ex);
                PaletteIndex = null;
                FX64_Utility.Log("Exception in CreatePaletteIndex");
            }
        }

        #endregion

        #region Gradient Management

        /// <summary>
        /// The four entries carry indices 0 to 3, which the switch in DrawHeatMap and the ray-color
        /// checks rely on. Index 3 reuses the grayscale image, and DrawHeatMap always reads item 2
        /// as the grayscale mask gradient, so the order must stay as it is.
        /// </summary>
        private void FillGradients()
        {
            try
            {
                cmbGradients.BeginUpdate();
                cmbGradients.Items.Clear();
                cmbGradients.Items.Add(new FX64_Gradient(FX64_Utility.LambdaSpectApplication.rm.GetString("strColorGradient"), 0, Properties.Resources.HeatSpectrum));
                cmbGradients.Items.Add(new FX64_Gradient(FX64_Utility.LambdaSpectApplication.rm.GetString("strIntensityGradient"), 1, Properties.Resources.HeatColorScale));
                cmbGradients.Items.Add(new FX64_Gradient(FX64_Utility.LambdaSpectApplication.rm.GetString("strGrayscaleGradient"), 2, Properties.Resources.WhiteToBlackScale));
                cmbGradients.Items.Add(new FX64_Gradient(FX64_Utility.LambdaSpectApplication.rm.GetString("strRayColorGradient"), 3, Properties.Resources.WhiteToBlackScale));
                cmbGradients.SelectedIndex = 0;
                cmbGradients.EndUpdate();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in FillGradients");
            }
        }
        /// <summary>
        /// Updates the scale panel, then rebuilds the points and redraws. Unlike the other
        /// handlers, it does not check whether the drawing thread is alive.
        /// </summary>
        private void cmbGradients_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bInitializing)
            { return; }
            pnlScale.BackgroundImage = ((FX64_Gradient)cmbGradients.SelectedItem).GradientImage;
            bool InRayColor = ((FX64_Gradient)cmbGradients.SelectedItem).GradientIndex == 3 ? true : false;
            IntensityMap(DetectorData, MaxIntensity, ref HeatPoints);
            DrawHeatMap(ictDetectorImage.ImageContainerWidth, ictDetectorImage.ImageContainerHeight, InRayColor);
        }

        #endregion

        /// <summary>
        /// Point size only affects how points are drawn, so the map is redrawn without rebuilding
        /// the points, and only while no drawing thread runs.
        /// </summary>
        private void txtPointSize_TextChanged(object sender, EventArgs e)
        {
            if (bInitializing)
            { return; }

            if (tDrawHeatPoints == null || !tDrawHeatPoints.IsAlive)
            {
                bool InRayColor = ((FX64_Gradient)cmbGradients.SelectedItem).GradientIndex == 3 ? true : false;
                DrawHeatMap(ictDetectorImage.ImageContainerWidth, ictDetectorImage.ImageContainerHeight, InRayColor);
            }
        }

        /// <summary>
        /// Closes the results window with this form and removes it from the application's open-form
        /// list.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (ResultsDialog != null && !(ResultsDialog.IsDisposed))
            {
                if (FX64_Utility.LambdaSpectApplication.OpenForms.Contains(ResultsDialog))
                {
                    FX64_Utility.LambdaSpectApplication.OpenForms.Remove(ResultsDialog);
                }
                ResultsDialog.Close();
            }
        }

        #region Result Dialog

        /// <summary>
        /// Toggles the results window: opens it when none exists or the old one is disposed,
        /// otherwise closes it. Nothing happens when there is no data or no detected ray.
        /// </summary>
        private void cmdResults_Click(object sender, EventArgs e)
        {
            if (_DetectorData == null)
            {
                return;
            }
            if (_DetectorData.DetectedRays.Count == 0)
            { return; }

            if (ResultsDialog == null || ResultsDialog.IsDisposed)
            {
                // The owner argument is this.Parent cast to a form, which is null when the parent
                // is not a form; the window is shown over the host's main frame.
                ResultsDialog = new frmDetectorResults(_DetectorData, this.Parent as System.Windows.Forms.Form);
                ResultsDialog.Show(FX64_Utility.InvMainFrame);
                if (!FX64_Utility.LambdaSpectApplication.OpenForms.Contains(ResultsDialog))
                {
                    FX64_Utility.LambdaSpectApplication.OpenForms.Add(ResultsDialog);
                }
            }
            else
            {
                if (FX64_Utility.LambdaSpectApplication.OpenForms.Contains(ResultsDialog))
                {
                    FX64_Utility.LambdaSpectApplication.OpenForms.Remove(ResultsDialog);
                }
                ResultsDialog.Close();
            }
        }

        /// <summary>
        /// Treats the first vertex of the first detected ray as the light source.
        /// Area·cos(angle)/distance² gives a solid-angle estimate from the face, and candela is the
        /// lumens divided by it. Example: area 100, angle 0 and distance 10 give 1, so candela
        /// equals lumens, and lux is candela divided by (10/100)², that is 100 times the lumens.
        /// With no rays, the indexing throws and both results become 0.
        /// </summary>
        private void GetLightValues(FX64_DetectorData DetectorData, double Lumens, ref double Candelas, ref double Lux)
        {
            double[] DetectorFaceNormal = new double[0];
            double[] Parameters = new double[0];
            double DirectionalAngle = 0;
            double[] DistanceToSource = new double[0];
            double[] RayDirection = new double[0];
            double DetectorArea = DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.Area;
            double CurrentIlluminanceCandela = 0;
            try
            {
                //derive ray normal
                double[] parameter = new double[2];
                double[] test_p = new double[2];
                double[] w = new double[1];
                SolutionNatureEnum[] sNat = new SolutionNatureEnum[0];
                double[] P3d = new double[3];
                // The face normal is taken at the face's own reference point, which is first
                // converted to parameters because the evaluator needs parameters to return the
                // normal.
                DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.PointOnFace.GetPointData(ref P3d);
                DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.GetParamAtPoint(ref P3d, ref test_p, ref w, ref parameter, ref sNat);
                DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.GetNormal(ref parameter, ref DetectorFaceNormal);

                //derive ray direction
                double[] RayCoord = new double[3];
                DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.PointOnFace.GetPointData(ref RayCoord);

                RayDirection = FX64_Math.VectorTo(RayCoord, DetectorData.DetectedRays[0].Vertices[0]);
                DirectionalAngle = FX64_Math.AngleTo(DetectorFaceNormal, RayDirection);
                // The angle is in radians. It is folded to at most π/2 so that
                // either face side counts as facing the source.
                if (DirectionalAngle > Math.PI / 2)
                {
                    DirectionalAngle = Math.PI - DirectionalAngle;
                }
                double DistanceToLightsource = FX64_Math.PointDistance(RayCoord, DetectorData.DetectedRays[0].Vertices[0]);
                CurrentIlluminanceCandela = DetectorArea * Math.Cos(DirectionalAngle) / Math.Pow(DistanceToLightsource, 2);
                // A zero estimate, for example with the face edge-on to the source, yields 0 for
                // both values instead of a division by zero.
                if (CurrentIlluminanceCandela != 0)
                {
                    Candelas = Lumens / CurrentIlluminanceCandela;
                    Lux = Candelas / Math.Pow(DistanceToLightsource / 100, 2);
                }
                else
                { Candelas = Lux = 0; }
            }
            catch (System.Exception ex)
            {
                FX64_Utility.LogException(ex);
                Candelas = Lux = 0;
                FX64_Utility.Log("Exception in GetLightValues");
            }
        }

        /// <summary>
        /// Walks up the ray tree. At each level it adds the lengths of sub-rays 0 to
        /// parentSubRayIndex and sets StartVertex to that ray's first start point. It ends with the
        /// full path length from the root ray's origin and that origin. Example: sub-rays of
        /// lengths 3 and 4 with index 1 add 7.
        /// </summary>
        void RecurseParents(ref double overallLength, ref double[] StartVertex, FX64_LightRay parentRay, int parentSubRayIndex)
        {
            for (int i = parentSubRayIndex; i >= 0; i--)
            {
                overallLength += FX64_Math.PointDistance(parentRay.SubRays[i].EndVertex, parentRay.SubRays[i].StartVertex);
            }
            StartVertex = parentRay.SubRays[0].StartVertex;
            if (parentRay.ParentRay != null)
            {
                RecurseParents(ref overallLength, ref StartVertex, parentRay.ParentRay, parentRay.ParentSubRayIndex);
            }
        }

        #endregion

        private void FX64_DetectorMap_Load(object sender, EventArgs e)
        {
            if (_DetectorData == null)
            { return; }
            int Count = _DetectorData.DetectedRays.Count;
        }

        /// <summary>
        /// Stores the window position and the extended state. LoadSettings passes the stored
        /// position through AppSettings.ValidateLocation, and assigning Extended there runs the
        /// resizing setter.
        /// </summary>
        public void SaveSettings()
        {
            AppSettings _formSettings = new AppSettings();
            _formSettings.Settings.frmDetectorMap = Location;
            _formSettings.Settings.frmDetectorMapExtended = Extended;
            _formSettings.Save();
        }

        public void LoadSettings()
        {
            AppSettings _formSettings = new AppSettings();
            Location = AppSettings.ValidateLocation(_formSettings.Settings.frmDetectorMap);
            Extended = _formSettings.Settings.frmDetectorMapExtended;
        }

        private void cmdDown_Click(object sender, EventArgs e)
        {
            Extended = true;
        }

        private void cmdUp_Click(object sender, EventArgs e)
        {
            Extended = false;
        }

        bool extended;

        /// <summary>
        /// The setter resizes the form to a font-fitted base height of 685 when extended or 490
        /// when collapsed, 21 pixels less when the transparent-background setting is on. It then
        /// shows only the arrow button that reverses the state.
        /// </summary>
        public bool Extended
        {
            get
            {
                return extended;
            }
            set
            {
                extended = value;
                int toppad = 0;
                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
                {
                    toppad = -21;
                }
                if (extended)
                {
                    this.Height = ralneDex.FX64_Controls.FX64_Fonts.Fit(this,685) + toppad;
                    cmdUp.Visible = true;
                    cmdDown.Visible = false;
                }
                else
                {
                    this.Height = ralneDex.FX64_Controls.FX64_Fonts.Fit(this,490)  + toppad;
                    cmdUp.Visible = false;
                    cmdDown.Visible = true;
                }
            }
        }

        /// <summary>
        /// Puts colored triangle graphics on the detector's first surface body (the collection
        /// index starts at 1), using its existing facets at the finest stored tolerance. Min throws
        /// when the body has no stored facets. All document changes run in one transaction, which
        /// is aborted on any exception.
        /// </summary>
        public void CreateHeatMap()
        {
            Transaction createHeatMap = null;
            try
            {
                SurfaceBody body = DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.ContainingOccurrence.SurfaceBodies[1];
                AssemblyDocument activeDoc = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;
                int ptCount;
                double[] temptols = new double[0];
                body.GetExistingFacetTolerances(out ptCount, out temptols);
                double mintol = temptols.Min();
                int vc, ic;
                double[] verticeCoords = new double[0], normalCoords = new double[0];
                int[] index = new int[0];

                body.GetExistingFacets(mintol, out vc, out ic, out verticeCoords, out normalCoords, out index);

                createHeatMap = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "LambdaSpect Heat Map");
                // The feature name joins the detector name with the current date and time, down to
                // the second.
                ClientFeatureDefinition feature = activeDoc.ComponentDefinition.Features.ClientFeatures.CreateDefinition
                    ("LambdaSpect_" + DetectorData.DetectorObject.DetectorName + "_" + DateTime.Now.ToShortDateString() + "_" + DateTime.Now.ToShortTimeString() + ":" + DateTime.Now.Second.ToString());
                feature = activeDoc.ComponentDefinition.Features.ClientFeatures.Add(feature, AddInServer.AddInGUID).Definition;
                // Coordinates, indices, normals and colors are registered as sets 1 to 4 of one
                // data set. The triangle graphics below reuse the index set for normals and
                // colors.
                GraphicsDataSets dataset = feature.GraphicsDataSetsCollection.Add("HeatMap");
                GraphicsCoordinateSet coords = dataset.CreateCoordinateSet(1);
                coords.PutCoordinates(ref verticeCoords);

                GraphicsIndexSet indexSet = dataset.CreateIndexSet(2);
                indexSet.PutIndices(ref index);

                GraphicsNormalSet normals;
                normals = dataset.CreateNormalSet(3);
                normals.PutNormals(ref normalCoords);

                List<Byte> colours = new List<byte>();

                //Determine Irradiance these are my triangle nodes
                double[] TriangleCoord = new double[3];
                double[] T_Coord = new double[3];
                double[] T_Nirr = new double[vc];
                double dist = 0;

                for (int i = 0; i < vc; i++)
                {
                    TriangleCoord[0] = verticeCoords[(i) * 3];
                    TriangleCoord[1] = verticeCoords[(i) * 3 + 1];
                    TriangleCoord[2] = verticeCoords[(i) * 3 + 2];
                    //Light Calculation
                    foreach (DetectorHit hit in DetectorData.DetectorHits.Hits)
                    {
                        dist = Math.Sqrt(Math.Pow(verticeCoords[(i) * 3] - hit.x, 2) + Math.Pow(verticeCoords[(i) * 3 + 1] - hit.y, 2) + Math.Pow(verticeCoords[(i) * 3 + 2] - hit.z, 2));
                        // Each hit adds its weight divided by (distance + 1)², so a hit exactly on
                        // a vertex adds its full weight instead of an infinite value. Example:
                        // weight 2 at distance 1 adds 0.5.
                        T_Nirr[i] += hit.w * (1 / (Math.Pow((dist + 1), 2)));
                    }
                }
                //node coordinates have been filled.
                //Now for the colors based on irradiance.
                Bitmap bmp = null;

                bmp = Properties.Resources.HeatColorScale;

                List<byte[]> colors = new List<byte[]>();

                //Create my scale this is to convert my irradiance to colors
                for (int i = 255; i >= 0; i--)
                {
                    colors.Add(new byte[] { bmp.GetPixel(0, i).R, bmp.GetPixel(0, i).G, bmp.GetPixel(0, i).B });
                }

                //Determine the scale number.
                double realScale = 255 / T_Nirr.Max();

                for (int i = 0; i < (vc); i++)
                {
                    //Convert T_Irradiance to scale number.
                    byte temp = Convert.ToByte((T_Nirr[i] * realScale));
                    colours.Add(colors[temp][0]);
                    colours.Add(colors[temp][1]);
                    colours.Add(colors[temp][2]);
                }

                GraphicsColorSet Colorset;
                //Convert colours list into bytes for inventor to read
                Colorset = dataset.CreateColorSet(4);
                byte[] colourBytes = colours.ToArray();
                Colorset.PutColors(ref colourBytes);


                ClientGraphics client = feature.ClientGraphicsCollection.Add("HeatMap");
                GraphicsNode graphicsNode;

                TriangleGraphics tri_graphics;
                graphicsNode = client.AddNode(1);
                tri_graphics = graphicsNode.AddTriangleGraphics();


                tri_graphics.CoordinateSet = coords;
                tri_graphics.CoordinateIndexSet = indexSet;
                tri_graphics.NormalSet = normals;
                tri_graphics.NormalBinding = NormalBindingEnum.kPerItemNormals;
                tri_graphics.NormalIndexSet = indexSet;
                tri_graphics.ColorSet = Colorset;
                tri_graphics.ColorBinding = ColorBindingEnum.kPerItemColors;
                tri_graphics.ColorIndexSet = indexSet;
                // The detector's occurrence is hidden, so the colored mesh shows in its place.
                DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.ContainingOccurrence.Visible = false;
                createHeatMap.End();
                FX64_Utility.InvApp.ActiveView.Update();

            }
            catch (System.Exception ex)
            {
                FX64_Utility.LogException(ex); ;
                if (createHeatMap != null)
                { createHeatMap.Abort(); }
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
        }

        private void cmdClientGraphics_Click(object sender, EventArgs e)
        {
            CreateHeatMap();
        }

        private void cmdIES_Sampling_Click(object sender, EventArgs e)
        {
        }   

        /// <summary>
        /// Clears the coordinates held by the image control when the form closes; a failure is only
        /// logged.
        /// </summary>
        private void frmDetectorMap_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                ictDetectorImage.ClearInventorCoords();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                return;
            }
        }

#pragma warning disable
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        // Required by the Windows Form Designer
        private IContainer components;

        private Label lblIntensities;
        private FX64_ComboBox cmbGradients;
        private Panel pnlScale;
        private Label labNoData;
        private Label label1;
        private Label lblTotalIntensityWatt;
        private FX64_ButtonMiddle cmdResults;
        private Label lblTotalIlluminance;
        private Label label3;
        private Label lblTotalIntensityLumen;
        private Label label4;
        private Label label2;
        private Label label5;
        private Label label6;
        private Label lblCandelaDescription;
        private Label lblCandela;
        private Label label9;
        private Label label7;
        private Label label8;
        private FX64_ComboBox cmbLightSources;
        private Panel panel1;
        private Panel panel2;
        /// <summary>
        /// Radius and point size passed to the bitmap builder and to DrawHeatPoints; the designer
        /// sets it to 1.
        /// </summary>
        private FX64_NumericBox txtPointSize;
        private System.Windows.Forms.Label labHaloScale;
        private FX64_ButtonSmall cmdDown;
        private FX64_ButtonSmall cmdUp;
        private FX64_ButtonMiddle cmdClientGraphics;
        private FX64_ButtonMiddle cmdIES_Sampling;
        private System.Windows.Forms.Label label10;
        /// <summary>
        /// A label, not an input: it holds the upper bound as text, which DrawHeatMap and
        /// CreateIntensityMask parse back into a number.
        /// </summary>
        private Label txtUpperBound;
        /// <summary>
        /// Its container width and height set the pixel grid that IntensityMap maps the face onto.
        /// </summary>
        private ralneDex.Controls.DetectorControls.DetectorImageContainer ictDetectorImage;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmDetectorMap));
            this.panel2 = new Panel();
            this.txtPointSize = new FX64_NumericBox();
            this.labHaloScale = new Label();
            this.lblIntensities = new Label();
            this.cmbGradients = new FX64_ComboBox(components);
            this.label8 = new Label();
            this.cmbLightSources = new FX64_ComboBox(components);
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.label5 = new Label();
            this.lblTotalIntensityWatt = new Label();
            this.label6 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label9 = new Label();
            this.label4 = new Label();
            this.label7 = new Label();
            this.lblCandela = new Label();
            this.lblTotalIntensityLumen = new Label();
            this.lblTotalIlluminance = new Label();
            this.lblCandelaDescription = new Label();
            this.cmdResults = new FX64_ButtonMiddle();
            this.labNoData = new Label();
            this.pnlScale = new Panel();
            this.cmdDown = new FX64_ButtonSmall();
            this.cmdUp = new FX64_ButtonSmall();
            this.cmdClientGraphics = new FX64_ButtonMiddle();
            this.cmdIES_Sampling = new FX64_ButtonMiddle();
            this.label10 = new System.Windows.Forms.Label();
            this.txtUpperBound = new System.Windows.Forms.Label();
            this.ictDetectorImage = new ralneDex.Controls.DetectorControls.DetectorImageContainer();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txtPointSize);
            this.panel2.Controls.Add(this.labHaloScale);
            this.panel2.Controls.Add(this.lblIntensities);
            this.panel2.Controls.Add(this.cmbGradients);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.cmbLightSources);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // txtPointSize
            // 
            this.txtPointSize.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.txtPointSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtPointSize, "txtPointSize");
            this.txtPointSize.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.txtPointSize.IsInteger = false;
            this.txtPointSize.MaxValue = 50;
            this.txtPointSize.MinValue = 1;
            this.txtPointSize.Name = "txtPointSize";
            this.txtPointSize.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtPointSize.Precision = 12;
            this.txtPointSize.StaticColor = false;
            this.txtPointSize.UseMinMaxValue = false;
            this.txtPointSize.Value = 1;
            this.txtPointSize.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtPointSize.TextChanged += new System.EventHandler(this.txtPointSize_TextChanged);
            // 
            // labHaloScale
            // 
            resources.ApplyResources(this.labHaloScale, "labHaloScale");
            this.labHaloScale.ForeColor = System.Drawing.SystemColors.Control;
            this.labHaloScale.Name = "labHaloScale";
            // 
            // lblIntensities
            // 
            resources.ApplyResources(this.lblIntensities, "lblIntensities");
            this.lblIntensities.ForeColor = System.Drawing.SystemColors.Control;
            this.lblIntensities.Name = "lblIntensities";
            // 
            // cmbGradients
            // 
            this.cmbGradients.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.cmbGradients.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbGradients, "cmbGradients");
            this.cmbGradients.ForeColor = System.Drawing.SystemColors.Control;
            this.cmbGradients.FormattingEnabled = true;
            this.cmbGradients.Name = "cmbGradients";
            this.cmbGradients.SelectedIndexChanged += new System.EventHandler(this.cmbGradients_SelectedIndexChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.SystemColors.Control;
            this.label8.Name = "label8";
            // 
            // cmbLightSources
            // 
            this.cmbLightSources.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.cmbLightSources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbLightSources, "cmbLightSources");
            this.cmbLightSources.ForeColor = System.Drawing.SystemColors.Control;
            this.cmbLightSources.FormattingEnabled = true;
            this.cmbLightSources.Name = "cmbLightSources";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.lblTotalIntensityWatt);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.lblCandela);
            this.panel1.Controls.Add(this.lblTotalIntensityLumen);
            this.panel1.Controls.Add(this.lblTotalIlluminance);
            this.panel1.Controls.Add(this.lblCandelaDescription);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.SystemColors.Control;
            this.label1.Name = "label1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.SystemColors.Control;
            this.label5.Name = "label5";
            // 
            // lblTotalIntensityWatt
            // 
            resources.ApplyResources(this.lblTotalIntensityWatt, "lblTotalIntensityWatt");
            this.lblTotalIntensityWatt.ForeColor = System.Drawing.SystemColors.Control;
            this.lblTotalIntensityWatt.Name = "lblTotalIntensityWatt";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.SystemColors.Control;
            this.label6.Name = "label6";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.SystemColors.Control;
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.SystemColors.Control;
            this.label3.Name = "label3";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.SystemColors.Control;
            this.label9.Name = "label9";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.SystemColors.Control;
            this.label4.Name = "label4";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.SystemColors.Control;
            this.label7.Name = "label7";
            // 
            // lblCandela
            // 
            resources.ApplyResources(this.lblCandela, "lblCandela");
            this.lblCandela.ForeColor = System.Drawing.SystemColors.Control;
            this.lblCandela.Name = "lblCandela";
            // 
            // lblTotalIntensityLumen
            // 
            resources.ApplyResources(this.lblTotalIntensityLumen, "lblTotalIntensityLumen");
            this.lblTotalIntensityLumen.ForeColor = System.Drawing.SystemColors.Control;
            this.lblTotalIntensityLumen.Name = "lblTotalIntensityLumen";
            // 
            // lblTotalIlluminance
            // 
            resources.ApplyResources(this.lblTotalIlluminance, "lblTotalRalnedexnce");
            this.lblTotalIlluminance.ForeColor = System.Drawing.SystemColors.Control;
            this.lblTotalIlluminance.Name = "lblTotalRalnedexnce";
            // 
            // lblCandelaDescription
            // 
            resources.ApplyResources(this.lblCandelaDescription, "lblCandelaDescription");
            this.lblCandelaDescription.ForeColor = System.Drawing.SystemColors.Control;
            this.lblCandelaDescription.Name = "lblCandelaDescription";
            // 
            // cmdResults
            // 
            resources.ApplyResources(this.cmdResults, "cmdResults");
            this.cmdResults.FlatStyle = FlatStyle.Flat;
            this.cmdResults.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdResults.Name = "cmdResults";
            this.cmdResults.Selected = false;
            this.cmdResults.SuppressInventorSelectSetChanges = true;
            this.cmdResults.Click += new System.EventHandler(this.cmdResults_Click);
            // 
            // labNoData
            // 
            this.labNoData.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.labNoData, "labNoData");
            this.labNoData.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.labNoData.Name = "labNoData";
            // 
            // pnlScale
            // 
            this.pnlScale.BackgroundImage = global::ralneDex.Properties.Resources.HeatSpectrum;
            resources.ApplyResources(this.pnlScale, "pnlScale");
            this.pnlScale.Name = "pnlScale";
            // 
            // cmdDown
            // 
            resources.ApplyResources(this.cmdDown, "cmdDown");
            this.cmdDown.FlatStyle = FlatStyle.Flat;
            this.cmdDown.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdDown.HoverImage_Dark = global::ralneDex.Properties.Resources.DarkOverDown;
            this.cmdDown.HoverImage_Light = global::ralneDex.Properties.Resources.LightOverDown;
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.Selected = false;
            this.cmdDown.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalDown;
            this.cmdDown.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalDown;
            this.cmdDown.SuppressInventorSelectSetChanges = true;
            this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
            // 
            // cmdUp
            // 
            resources.ApplyResources(this.cmdUp, "cmdUp");
            this.cmdUp.FlatStyle = FlatStyle.Flat;
            this.cmdUp.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdUp.HoverImage_Dark = global::ralneDex.Properties.Resources.DarkOverUp;
            this.cmdUp.HoverImage_Light = global::ralneDex.Properties.Resources.LightOverUp;
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.Selected = false;
            this.cmdUp.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalUp;
            this.cmdUp.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalUp;
            this.cmdUp.SuppressInventorSelectSetChanges = true;
            this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
            // 
            // cmdClientGraphics
            // 
            resources.ApplyResources(this.cmdClientGraphics, "cmdClientGraphics");
            this.cmdClientGraphics.FlatStyle = FlatStyle.Flat;
            this.cmdClientGraphics.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdClientGraphics.Name = "cmdClientGraphics";
            this.cmdClientGraphics.Selected = false;
            this.cmdClientGraphics.SuppressInventorSelectSetChanges = true;
            this.cmdClientGraphics.Click += new System.EventHandler(this.cmdClientGraphics_Click);
            // 
            // cmdIES_Sampling
            // 
            resources.ApplyResources(this.cmdIES_Sampling, "cmdIES_Sampling");
            this.cmdIES_Sampling.FlatStyle = FlatStyle.Flat;
            this.cmdIES_Sampling.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdIES_Sampling.Name = "cmdIES_Sampling";
            this.cmdIES_Sampling.Selected = false;
            this.cmdIES_Sampling.SuppressInventorSelectSetChanges = true;
            this.cmdIES_Sampling.Click += new System.EventHandler(this.cmdIES_Sampling_Click);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.SystemColors.Control;
            this.label10.Name = "label10";
            // 
            // txtUpperBound
            // 
            resources.ApplyResources(this.txtUpperBound, "txtUpperBound");
            this.txtUpperBound.ForeColor = System.Drawing.SystemColors.Control;
            this.txtUpperBound.Name = "txtUpperBound";
            // 
            // ictDetectorImage
            // 
            this.ictDetectorImage.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.ictDetectorImage, "ictDetectorImage");
            this.ictDetectorImage.MaxFlux = 0;
            this.ictDetectorImage.MinFlux = 0;
            this.ictDetectorImage.Name = "ictDetectorImage";
            this.ictDetectorImage.TotalFlux = 0D;
            // 
            // frmDetectorMap
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.Controls.Add(this.ictDetectorImage);
            this.Controls.Add(this.txtUpperBound);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.cmdIES_Sampling);
            this.Controls.Add(this.cmdClientGraphics);
            this.Controls.Add(this.cmdDown);
            this.Controls.Add(this.cmdUp);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.cmdResults);
            this.Controls.Add(this.labNoData);
            this.Controls.Add(this.pnlScale);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Name = "frmDetectorMap";
            this.Opacity = 0.9999999999999999;
            this.FormClosing += new FormClosingEventHandler(this.frmDetectorMap_FormClosing);
            this.Load += new EventHandler(this.FX64_DetectorMap_Load);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
#pragma warning restore

    }
}
