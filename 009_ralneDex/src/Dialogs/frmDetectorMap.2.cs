/*
 * Shows the results of one optical detector from the selected simulation step. It reports total
 * power, luminous flux, candela and lux, draws a 2D map of where rays hit the detector face, and
 * on request paints a colored heat-map mesh onto the detector body in the Inventor model. The
 * constructor fills the light-source filter, then ShowDetectorData computes the totals and the
 * maximum sub-ray power, turns every detector hit into a display point through IntensityMap, and
 * renders with DrawHeatMap through FX64_Bitmap into the image container. HeatPoints, MaxIntensity
 * and the text of txtUpperBound carry state between these steps: DrawHeatMap parses the upper
 * bound from that label and writes the generator's maximum back into it. Changing the light
 * source, gradient or point size reruns the mapping or only the drawing, and bInitializing keeps
 * those handlers idle while the constructor runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Inventor;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using ralneDex.FX64_Controls;
using System.Runtime.InteropServices;
using static ralneDex.FX64_Utility;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.CodeDom;
using Microsoft.Win32;
using static System.Net.Mime.MediaTypeNames;
using static ralneDex.AddInServer;
using System.Collections;
using Microsoft.VisualBasic;
using ralneDex.Controls.DetectorControls;
using Color = System.Drawing.Color;

namespace ralneDex.Dialogs
{
    /// <summary>
    /// Detector result window: holds the display points and scaling values of the current map, and
    /// implements localization and saved window settings.
    /// </summary>
    public class frmDetectorMap : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        /// <summary>
        /// Static and volatile, so every open detector map shares this drawing surface, which
        /// CreateIntensityMask hands to its background thread.
        /// </summary>
        static volatile Graphics DrawSurface = null;
        /// <summary>
        /// Static background drawing thread shared by all instances; the change handlers skip
        /// redrawing while it is alive, and CreateIntensityMask aborts it before starting a new
        /// one.
        /// </summary>
        static volatile Thread tDrawHeatPoints = null;
        /// <summary>
        /// Display points of the current map in container pixels; IntensityMap replaces the whole
        /// list through its ref parameter and sets it to null on failure.
        /// </summary>
        List<FX64_DetectorDisplayPoint> HeatPoints = new List<FX64_DetectorDisplayPoint>();

        ralneDex.Properties.Settings _formSettings = new ralneDex.Properties.Settings();
        FX64_DetectorData _DetectorData = null;

        /// <summary>
        /// Largest sub-ray relative power on this detector, later rescaled so that overlapping hits
        /// fit into a byte; IntensityMap divides 255 by it to scale point intensities.
        /// </summary>
        double MaxIntensity = 0;

        /// <summary>
        /// Sum of relative power of all hits on this detector, passed to the bitmap generator in
        /// DrawHeatMap.
        /// </summary>
        double SumIntensity = 0;
        
        /// <summary>
        /// Container pixels per face parameter unit, rounded to int; written by IntensityMap.
        /// </summary>
        int HorPixelPerCentimeter = 0;
        int VerPixelPerCentimeter = 0;

        /// <summary>
        /// True only while the constructor runs, so the gradient and point-size handlers return
        /// early instead of drawing half-initialized data.
        /// </summary>
        bool bInitializing = false;

        /// <summary>
        /// Rays used for the current map: all detected rays, or only those of the selected light
        /// source.
        /// </summary>
        List<FX64_LightRay> DisplayData = null;

        /// <summary>
        /// Bitmap last rendered by DrawHeatMap and handed to the image container.
        /// </summary>
        Bitmap bMap = null;
        /// <summary>
        /// Path, brush and blend reused for every ellipse drawn in DrawHeatPoints.
        /// </summary>
        GraphicsPath gp = null;
        PathGradientBrush GradientShaper = null;
        ColorBlend GradientSpecifications = null;

        /// <summary>
        /// Surface, remap table and attributes used by Colorize to recolor a gray mask.
        /// </summary>
        Graphics Surface = null;
        ColorMap[] Colors = null;
        ImageAttributes Remapper = null;
       
        Inventor.Point p = null;
        /// <summary>
        /// Results window opened by cmdResults_Click; OnClosing closes it together with this form.
        /// </summary>
        public frmDetectorResults ResultsDialog = null;

        #region Properties
        /// <summary>
        /// Detector data the form shows; ShowDetectorData also writes the backing field directly.
        /// </summary>
        public FX64_DetectorData DetectorData
        {
            get { return _DetectorData; }
            set { _DetectorData = value; }
        }
        #endregion

        #region Localization
        /// <summary>
        /// Only German replaces the label texts; any other language keeps the texts the resource
        /// file applied in InitializeComponent.
        /// </summary>
        public void InitializeLanguage()
        {
            if (Language == "Deutsch")
            {
                this.cmdResults.Text = "Ergebnisse";
                this.label1.Text = "Gesamtintensität";
                this.label3.Text = "Beleuchtungsstärke";
                this.label6.Text = "Lichtstrom";
                this.label8.Text = "Lichtquellen:";
                this.label9.Text = "Lichtstärke";
                this.labNoData.Text = "SIMULATIONSDATEN NICHT VERFÜGBAR";
                this.lblIntensities.Text = "Verlauf";
                this.labHaloScale.Text = "Schein:";
            }
        }
        #endregion

        /// <summary>
        /// Builds the form for one detector. The light-source list is filled before
        /// ShowDetectorData, because IntensityMap reads the selected item of that combo box. Any
        /// exception is shown in a message box instead of propagating to the caller.
        /// </summary>
        public frmDetectorMap(FX64_DetectorData argDetectorData)
        {
            try
            {
                this.bInitializing = true;
                this.DetectorData = argDetectorData;
                InitializeComponent();
                // Set after InitializeComponent, which assigns almost-full opacity, so the form
                // starts fully transparent.
                this.Opacity = 0;
                this.FillLightSourceList(argDetectorData);
                this.ShowDetectorData(argDetectorData);
                this.bInitializing = false;
            }
            catch (Exception mapException)
            {
                MessageBox.Show(mapException.ToString());
            }
        }

        /// <summary>
        /// Fills the light-source filter with an "All" entry followed by one entry for each
        /// distinct light source GUID found in the detected rays. IntensityMap relies on the text
        /// "All" to skip filtering.
        /// </summary>
        private void FillLightSourceList(FX64_DetectorData argDetectorData)
        {
            this.cmbLightSources.BeginUpdate();
            this.cmbLightSources.Items.Clear();
            this.cmbLightSources.Items.Add("All");

            // get all light sources from the detector data
            List<string> LightSourcesUsedInSimulation = argDetectorData.DetectedRays.Select(ray => ray.Parent.LightSourceGUID).Distinct().ToList();
            // this is needed to show the light sources guids in a readable form
            List<LightSourceIDAndName> AllLightSources = null;
            // Gives GUID-name pairs so the combo box can show occurrence names instead of GUIDs.
            GetLightSources(out AllLightSources);

            // GUIDs with no matching attributed object in the model get no entry; entries appear
            // in the order their GUIDs first occur among the rays.
            foreach (string LightSourceUsedInSimulation in LightSourcesUsedInSimulation)
            {
                // search the right guid between the data
                foreach (LightSourceIDAndName LightSource in AllLightSources)
                {
                    if (LightSource.GUID == LightSourceUsedInSimulation)
                    {
                        this.cmbLightSources.Items.Add(LightSource);
                        break;
                    }
                }
            }

            this.cmbLightSources.EndUpdate();
            // The handler is attached only after this selection, so selecting "All" here does not
            // trigger a second map computation.
            this.cmbLightSources.SelectedIndex = 0;
            this.cmbLightSources.SelectedIndexChanged += new EventHandler(cmbLightSources_SelectedIndexChanged);
        }

        /// <summary>
        /// Returns a list of GUID-Name Pairs
        /// </summary>
        /// <param name="lightSources"></param>
        internal static void GetLightSources(out List<LightSourceIDAndName> lightSources)
        {
            // Requires the active document to be an assembly; the attribute manager searches it
            // for every object carrying the light-source GUID attribute.
            Inventor.AttributeManager m_oAttMgr =
                (InvApp.ActiveDocument as AssemblyDocument).AttributeManager;
            List<object> results = m_oAttMgr.FindObjects(
                "FX64_Optic_Attributes",
                "FX64_LightSource_GUID",
                System.Reflection.Missing.Value).OfType<object>().ToList();

          

            lightSources = new List<LightSourceIDAndName>();

            foreach (object foundObject in results)
            {

                // if the light source consists of multiple occurrences, the adding point is only one face
                if (foundObject is Face)
                {
                 
                    
                    // A face takes its name from its body's parent occurrence; if that parent is
                    // not a ComponentOccurrence the name is null.
                    lightSources.Add(new LightSourceIDAndName(((foundObject as Face)?.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("FX64_LightSource_GUID").Value).ToString(), ((foundObject as Face)?.Parent.Parent as ComponentOccurrence)?.Name));
                                        
                }
                else if (foundObject is ComponentOccurrence)
                {

                    
                    // An attributed occurrence supplies both the GUID and its own name.
                    lightSources.Add(new LightSourceIDAndName(((foundObject as ComponentOccurrence)?.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("FX64_LightSource_GUID").Value).ToString(), (foundObject as ComponentOccurrence)?.Name));
                }
            }
        }

        /// <summary>
        /// GUID and display name of one light source, stored as combo box items.
        /// </summary>
        internal class LightSourceIDAndName
        {
            /// <summary>
            /// GUID of the light source
            /// </summary>

            string _GUID;

            internal string GUID { get => _GUID; set => _GUID = value; }
            /// <summary>
            /// componentOccurrence name of the light source 
            /// </summary>

            string _Name;
            internal string Name { get => _Name; set => _Name = value; }


            internal LightSourceIDAndName(string GUID, string Name)
            {
                this.GUID = GUID;
                this.Name = Name;
            }

            /// <summary>
            /// The combo box displays Name, so what the user sees is the occurrence name rather
            /// than the GUID.
            /// </summary>
            public override string ToString()
            {
                return Name;

            }
        }

        /// <summary>
        /// Grouping of points by intensity byte and the distinct intensities, both rebuilt by the
        /// non-ray-color branch of DrawHeatPoints.
        /// </summary>
        Lookup<byte, FX64_DetectorDisplayPoint> orderedPoints;
        IEnumerable<byte> intensities;
        /// <summary>
        /// Recomputes the display points for the new light-source filter and redraws, keeping the
        /// existing MaxIntensity.
        /// </summary>
        private void cmbLightSources_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While the background drawing thread is alive the selection change is ignored and no
            // redraw happens.
            if (tDrawHeatPoints == null || tDrawHeatPoints.IsAlive == false)
            {
                // update the heat map
                IntensityMap(_DetectorData, MaxIntensity, ref HeatPoints);
                // Gradient index 3 is the ray-color entry added by FillGradients.
                this.DrawHeatMap(this.ictDetectorImage.ImageContainerWidth, this.ictDetectorImage.ImageContainerHeight, ((FX64_Gradient)this.cmbGradients.SelectedItem).GradientIndex == 3);
            }
        }

        /// <summary>
        /// Visualization for the results of the illumina optics simulation
        /// </summary>
        /// <param name="argDetectorData"></param>
        public void ShowDetectorData(FX64_DetectorData argDetectorData)
        {
            try
            {
                // Totals are computed in a nested try so a failure there still lets the map be
                // drawn.
                _DetectorData = argDetectorData;

                #region Calculate Photometrical Values
                double iTotalFlux, iCandelas, iLux;
                try
                {
                    // Watts are the plain sum of relative power; lumens weight each sub-ray by its
                    // luminous efficacy.
                    SumIntensity = getIntensitySumWatt(_DetectorData);
                    lblTotalIntensityWatt.Text = Math.Round(SumIntensity, 2).ToString();
                    iTotalFlux = getIntensitySumLumen(_DetectorData);
                    lblTotalIntensityLumen.Text = Math.Round(iTotalFlux, 2).ToString();

                    iCandelas = 0;
                    iLux = 0;
                    // Candela and lux are derived from the lumen total and the detector geometry.
                    GetLightValues(_DetectorData, iTotalFlux, ref iCandelas, ref iLux);

                    lblCandela.Text = Math.Round(iCandelas, 2).ToString();

                    lblTotalIlluminance.Text = Math.Round(iLux, 2).ToString();
                }
                catch
                {
                    FX64_Utility.Log("Failed to calculate Light Values [Detector Maps]");
                }
                #endregion

                // The title comes from a resource format string with the detector name inserted.
                this.Text = String.Format(LambdaSpectApplication.rm.GetString("strDetectorMapTitle"), argDetectorData.DetectorObject.DetectorName);
                try
                {
                    // Max throws on an empty sequence, so a detector with no sub-ray hits falls
                    // back to 255.
                    getMaxIntensity(argDetectorData, ref this.MaxIntensity);
                }
                catch
                {
                    this.MaxIntensity = byte.MaxValue;
                }
                this.txtUpperBound.Text = this.MaxIntensity.ToString();
                // First pass with the raw maximum; the accumulation below checks whether
                // overlapping hits would exceed a byte.
                IntensityMap(argDetectorData, this.MaxIntensity, ref HeatPoints);
                // One double per container pixel, laid out row by row at index x + width * y.
                double[] heatMap = new double[this.ictDetectorImage.ImageContainerWidth * this.ictDetectorImage.ImageContainerHeight];
                foreach (FX64_DetectorDisplayPoint point in HeatPoints)
                {
                    // Each point adds its byte intensity into one cell per pixel; a cell that sums
                    // above 255 means overlapping hits would saturate, so the code rescales below.
                    // A hit on the face's maximum edge maps to the last pixel of that row or column.
                    int cellX = Math.Min((int)point.X, this.ictDetectorImage.ImageContainerWidth - 1);
                    int cellY = Math.Min((int)point.Y, this.ictDetectorImage.ImageContainerHeight - 1);
                    heatMap[cellX + this.ictDetectorImage.ImageContainerWidth * cellY] += point.Intensity;
                }
                // Scales MaxIntensity up by the overflow ratio and maps again. Example:
                // MaxIntensity 2.0 and a busiest cell summing to 510 give 2.0 * 510 / 255 = 4.0,
                // so each point's byte is about halved.
                if (heatMap.Max() > byte.MaxValue)
                {
                    this.txtUpperBound.Text = (this.MaxIntensity = this.MaxIntensity * (heatMap.Max() / byte.MaxValue)).ToString();
                    IntensityMap(argDetectorData, this.MaxIntensity, ref HeatPoints);
                }
                this.txtUpperBound.Text = this.MaxIntensity.ToString();
                // Runs after the maps because DrawHeatMap returns early while the gradient list is
                // empty.
                this.FillGradients();

                // Gradient 3 draws rays in their spectral color instead of through an intensity
                // scale.
                bool bUseRayColor = ((FX64_Gradient)this.cmbGradients.SelectedItem).GradientIndex == 3;
                this.DrawHeatMap(this.ictDetectorImage.ImageContainerWidth, this.ictDetectorImage.ImageContainerHeight, bUseRayColor);
            }
            catch
            {
                FX64_Utility.Log("Exception: FX64_DetectorMap > ShowDetectorData");
            }
        }

        /// <summary>
        /// Returns a list of Points with all information needed for the heatmap generation (e.g. coordinates, maximum intensities, ...)
        /// </summary>
        /// <param name="argDetectorData"></param>
        /// <returns></returns>
        private void IntensityMap(FX64_DetectorData argDetectorData, double argMaxIntensity, ref List<FX64_DetectorDisplayPoint> HeatPoints)
        {
            try
            {
                HeatPoints = new List<FX64_DetectorDisplayPoint>();

                FX64_DetectorDisplayPoint p = null;
                SolutionNatureEnum[] relation = new SolutionNatureEnum[3];
                double[] paramCoords = new double[1] { 0 };

                // The face's parameter range gives the extent that is mapped onto the image
                // container.
                double max_x = argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MaxPoint.X;
                double min_x = argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.X;
                double max_y = argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MaxPoint.Y;
                double min_y = argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.Y;
                double width = max_x - min_x;
                double height = max_y - min_y;
                // The smaller pixels-per-unit value is used for both axes so the face keeps its
                // aspect ratio. Example: a 400x300 container and a 10x5 range give 40 and 60, so
                // factor is 40 and the face fills 400x200 pixels.
                double WidthPixelPerCentimeter = (this.ictDetectorImage.ImageContainerWidth / width);
                double HeightPixelPerCentimeter = (this.ictDetectorImage.ImageContainerHeight / height);
                this.HorPixelPerCentimeter = Convert.ToInt32(WidthPixelPerCentimeter);
                this.VerPixelPerCentimeter = Convert.ToInt32(HeightPixelPerCentimeter);
                double factor = WidthPixelPerCentimeter < HeightPixelPerCentimeter ? WidthPixelPerCentimeter : HeightPixelPerCentimeter;
                // The offsets move the range minimum to pixel 0. Example: min_x = -5 with factor
                // 40 gives xOffset 200, so u = -5 maps to 0 and u = 5 to 400.
                double xOffset = 0.0f;
                double yOffset = 0.0f;
                // Calc the offset to erase negative values
                xOffset = argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.X * factor * -1.0;
                yOffset = argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.Y * factor * -1.0;


                // factor between rgb value and intensity value in ray
                double intensityFactor = byte.MaxValue / argMaxIntensity;

                // Items other than the "All" string are LightSourceIDAndName objects, filtered by
                // their GUID.
                if (this.cmbLightSources.SelectedItem.ToString() == "All")
                {
                    this.DisplayData = argDetectorData.DetectedRays;
                }
                else
                {
                    this.DisplayData = argDetectorData.DetectedRays.Where(ray => ray.Parent.LightSourceGUID == (this.cmbLightSources.SelectedItem as LightSourceIDAndName).GUID).ToList();
                }


                // preprocessing to avoid multiple slow calls to the face evaluator
                FX64_SubRay[] subRaysAtDetector = this.DisplayData.SelectMany(lr => lr.SubRays.Where(sr => sr.DetectorFaceGUID == argDetectorData.DetectorObject.DetectorID)).Distinct().ToArray();
                // The sub-ray end points, taken as the detector hits, are packed as flat x,y,z
                // triplets so one evaluator call handles every point; sub-ray i owns entries 3i to
                // 3i+2.
                double[] subRayStartPoints = new double[subRaysAtDetector.Length * 3];
                for (int iLoopSubRay = 0; iLoopSubRay < subRaysAtDetector.Length; iLoopSubRay++)
                {
                    subRayStartPoints[iLoopSubRay * 3] = subRaysAtDetector[iLoopSubRay].EndVertex[0];
                    subRayStartPoints[iLoopSubRay * 3 + 1] = subRaysAtDetector[iLoopSubRay].EndVertex[1];
                    subRayStartPoints[iLoopSubRay * 3 + 2] = subRaysAtDetector[iLoopSubRay].EndVertex[2];
                }
                // Two parameter values per point, read back as u at 2i and v at 2i + 1.
                double[] paramOutput = new double[subRaysAtDetector.Length * 2];
                // paramOutput is passed both as starting values and as the array the parameters
                // are read from.
                argDetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.GetParamAtPoint(ref subRayStartPoints, ref paramOutput, ref paramCoords,  ref paramOutput, ref relation);

                // Results of the simulation step currently selected for the active assembly; power
                // and color are looked up there by light-source GUID and sub-ray spectrum id.
                var lastSimulationResults = FX64_Utility.LambdaSpectApplication.SimulationStepData[InvApp.ActiveDocument as AssemblyDocument][FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(InvApp.ActiveDocument as AssemblyDocument)];
                for (int loopRay = 0; loopRay < subRaysAtDetector.Length; loopRay++)
                {
                    // Intensity = 255 / MaxIntensity * relative power, truncated to a byte.
                    // Example: MaxIntensity 2.0 and power 1.0 give 127; power equal to
                    // MaxIntensity gives 255.
                    p = new FX64_DetectorDisplayPoint();
                    
                    // Last simulation results -> map from light source guid to fx64_RaytracingData
                    p.Intensity = (byte)(intensityFactor * lastSimulationResults.RaytracingData[subRaysAtDetector[loopRay].ParentRay.Parent.LightSourceGUID].SubRaySpectrums[subRaysAtDetector[loopRay].SubRaySpectrumID].RelativePower);


                    // Use factor to move detector hit coordinates to the picture box which gets the image
                    // convert from center relative to corner relative
                    p.X = (paramOutput[loopRay * 2]) * factor + xOffset;
                    // Y uses the same factor as X so that both axes share one scale.
                    p.Y = (paramOutput[loopRay * 2 + 1]) * factor + yOffset;

                    // Writes the raw face parameters back onto the sub-ray object.
                    subRaysAtDetector[loopRay].DetectorPointCoords = new double[]{paramOutput[loopRay * 2],paramOutput[loopRay*2+1]};

                    // Display color comes from the spectrum referenced by the sub-ray's color id,
                    // not its power spectrum id.
                    p.DisplayColor = FX64_SpectralColor.GetColorFromSpectrum(lastSimulationResults.RaytracingData[subRaysAtDetector[loopRay].ParentRay.Parent.LightSourceGUID].SubRaySpectrums[subRaysAtDetector[loopRay].SubRayColorID]);

                    HeatPoints.Add(p);
                }
            }
            catch
            {
                FX64_Utility.Log("caught Exception in Detector Map > IntensityMap");
                HeatPoints = null;
            }
        }


        /// <summary>
        /// Takes the largest relative power among all sub-rays ending on this detector, read from
        /// the selected simulation step. Max throws when no sub-ray hits the detector, which
        /// ShowDetectorData catches.
        /// </summary>
        private static void getMaxIntensity(FX64_DetectorData argDetectorData, ref double argMaxIntensity)
        {
            // With no step selected but steps available, step 0 is selected first, so the index
            // lookups in this and the other methods get a valid step.
            if (FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(FX64_Utility.InvApp.ActiveDocument as AssemblyDocument) == -1 && FX64_Utility.LambdaSpectApplication.SimulationStepData[InvApp.ActiveDocument as AssemblyDocument].Count > 0)
            {
                FX64_Utility.LambdaSpectApplication.SetSelectedSimulationStepIndex(FX64_Utility.InvApp.ActiveDocument as AssemblyDocument, 0);
            }
            // Last simulation results -> map from light source guid to fx64_RaytracingData
            argMaxIntensity = argDetectorData.DetectedRays.SelectMany(dr => dr.SubRays.Where(sr => sr.DetectorFaceGUID == argDetectorData.DetectorObject.DetectorID).Select(sr => FX64_Utility.LambdaSpectApplication.SimulationStepData[InvApp.ActiveDocument as AssemblyDocument][FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(InvApp.ActiveDocument as AssemblyDocument)].RaytracingData[dr.Parent.LightSourceGUID].SubRaySpectrums[sr.SubRaySpectrumID].RelativePower)).Max();
        }



        /// <summary>
        /// Sums relative power of every sub-ray whose detector GUID matches this detector; a ray
        /// can add several sub-rays.
        /// </summary>
        private static double getIntensitySumWatt(FX64_DetectorData argDetectorData)
        {
            double dbSumPower = 0;

            foreach (FX64_LightRay ray in argDetectorData.DetectedRays)
            {
                foreach (FX64_SubRay subRay in ray.SubRays)
                {
                    if (subRay.DetectorFaceGUID == argDetectorData.DetectorObject.DetectorID)
                    {
                        dbSumPower += FX64_Utility.LambdaSpectApplication.SimulationStepData[InvApp.ActiveDocument as AssemblyDocument][FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(InvApp.ActiveDocument as AssemblyDocument)].RaytracingData[ray.Parent.LightSourceGUID].SubRaySpectrums[subRay.SubRaySpectrumID].RelativePower;
                    }
                }
            }

            return dbSumPower;
        }


        /// <summary>
        /// Same selection as the watt sum, but each power is multiplied by its luminous efficacy.
        /// Example: power 0.5 at efficacy 300 adds 150.
        /// </summary>
        private static double getIntensitySumLumen(FX64_DetectorData argDetectorData)
        {
            return argDetectorData.DetectedRays.SelectMany(dr => dr.SubRays.Where(sr => sr.DetectorFaceGUID == argDetectorData.DetectorObject.DetectorID).Select(sr => FX64_Utility.LambdaSpectApplication.SimulationStepData[InvApp.ActiveDocument as AssemblyDocument][FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(InvApp.ActiveDocument as AssemblyDocument)].RaytracingData[dr.Parent.LightSourceGUID].SubRaySpectrums[sr.SubRaySpectrumID].RelativePower * FX64_Utility.LambdaSpectApplication.SimulationStepData[InvApp.ActiveDocument as AssemblyDocument][FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(InvApp.ActiveDocument as AssemblyDocument)].RaytracingData[dr.Parent.LightSourceGUID].SubRaySpectrums[sr.SubRaySpectrumID].LuminousEfficacy)).Sum();
        }



        /// <summary>
        /// Draws Heat Map from the intensity data of all rays on the detector
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        private void DrawHeatMap(int w, int h, bool bRayColor)
        {
            // The gradient list is empty until FillGradients runs, so earlier calls draw nothing.
            if (this.cmbGradients.Items.Count == 0)
            {
                return;
            }
            // A fresh blank bitmap is created before the null check, so a failed mapping still
            // leaves bMap empty.
            this.bMap = new Bitmap(w, h);
            if (HeatPoints == null) return;

            Classes.FX64_Bitmap FX64BitmapGenerator;
            // The generator receives the detector data, this form and the upper bound parsed from
            // the label, so that label must hold a number.
            FX64BitmapGenerator = new Classes.FX64_Bitmap(_DetectorData, new Size(w, h), this, Convert.ToDouble(this.txtUpperBound.Text));
            switch (((FX64_Gradient)cmbGradients.SelectedItem).GradientIndex)
            {
                // Color and intensity gradients render a gray intensity image with the grayscale
                // entry's image, and the container gets the selected gradient to color it.
                case 0:
                case 1:
                    // generate intensityBitmap
                    FX64BitmapGenerator.CreateIntensityBitmap(this.txtPointSize.Value, ((FX64_Gradient)this.cmbGradients.Items[2]).GradientImage, ref this.bMap, this.SumIntensity);
                    // apply to control
                    this.ictDetectorImage.SetImage(this.bMap, FX64BitmapGenerator.Extents, FX64BitmapGenerator.Maxvalue, true, ((FX64_Gradient)this.cmbGradients.SelectedItem).GradientImage, true);
                    break;
                // Grayscale renders the same way but passes no gradient image to the container.
                case 2:
                    // generate intensityBitmap
                    FX64BitmapGenerator.CreateIntensityBitmap(this.txtPointSize.Value, ((FX64_Gradient)this.cmbGradients.Items[2]).GradientImage, ref this.bMap, this.SumIntensity);
                    // show image
                    this.ictDetectorImage.SetImage(this.bMap, FX64BitmapGenerator.Extents, FX64BitmapGenerator.Maxvalue, true, null, true);
                    break;
                // Ray color renders a true-color image, and the container's two flags are off.
                case 3:
                    // generate color bitmap
                    FX64BitmapGenerator.CreateTrueColorBitmap(this.txtPointSize.Value, ref this.bMap, this.SumIntensity);
                    // show image
                    this.ictDetectorImage.SetImage(this.bMap, FX64BitmapGenerator.Extents, FX64BitmapGenerator.Maxvalue,false,null,false);
                    break;
                    
            }
            // The label shows the generator's maximum, which the next DrawHeatMap parses back as
            // its upper bound.
            this.txtUpperBound.Text = FX64BitmapGenerator.Maxvalue.ToString();
            this.labNoData.Visible = false;

        }


        /// <summary>
        /// Clears the mask to black for ray colors or white for intensity, then draws the points on
        /// a new MTA thread while pumping Inventor UI events until it ends. The correction factor
        /// is upper bound / MaxIntensity; a label that is not a number gives factor 1.
        /// </summary>
        private void CreateIntensityMask(Bitmap bSurface, List<FX64_DetectorDisplayPoint> aHeatPoints, bool bRayColor)
        {
            DrawSurface = Graphics.FromImage(bSurface);

            double intensityCorrectionFactor = 1;
            try
            {
                double MaximumIntensity = Convert.ToDouble(this.txtUpperBound.Text);
                // to avoid over exposure, all intensities greater than whites value are reduced
                intensityCorrectionFactor = MaximumIntensity / this.MaxIntensity;
            }
            catch
            {
                intensityCorrectionFactor = 1;
            }

            if (bRayColor)
            {
                DrawSurface.Clear(Color.Black);
            }
            else
            {
                DrawSurface.Clear(Color.White);
            }
            DrawSurface.CompositingMode = CompositingMode.SourceOver;

            DrawSurface.SmoothingMode = SmoothingMode.HighSpeed;
            DrawSurface.InterpolationMode = InterpolationMode.Low;
            // Only one drawing thread runs at a time; a running one is aborted, and its handler
            // clears the surface.
            if (tDrawHeatPoints != null)
            {
                tDrawHeatPoints.Abort();
            }
            tDrawHeatPoints = new Thread(delegate () { DrawHeatPoints(DrawSurface, aHeatPoints, Convert.ToInt32(txtPointSize.Text), intensityCorrectionFactor, bRayColor); });
            tDrawHeatPoints.SetApartmentState(ApartmentState.MTA);
            tDrawHeatPoints.Start();
            while (tDrawHeatPoints.IsAlive)
            {
                InvApp.UserInterfaceManager.DoEvents();
            }
        }

        /// <summary>
        /// Draws each point as a radial gradient ellipse of radius Radius centered on the point.
        /// For a path gradient brush, blend position 0 is the outline and 1 the center. Intensities
        /// are divided by the correction factor before use. The lock keeps two drawing calls on
        /// this form from sharing the reused brush fields.
        /// </summary>
        private void DrawHeatPoints(Graphics GraphicsSurface, List<FX64_DetectorDisplayPoint> aHeatPoints, int Radius, double intensityCorrectionFactor,bool bInRayColor)
        {
            lock (this)
            {
                int iAmmountOfPoints = 0;
                try
                {
                    // Ray-color mode fades from transparent at the rim to the point's spectral
                    // color at the center.
                    if (bInRayColor)
                    {

                        foreach (FX64_DetectorDisplayPoint point in aHeatPoints)
                        {
                            FX64_DetectorDisplayPoint displayPoint = point;

                            gp = new GraphicsPath();
                            gp.AddEllipse((int)displayPoint.X - Radius, (int)displayPoint.Y - Radius, Radius * 2, Radius * 2);
                            GradientShaper = new PathGradientBrush(gp);
                            GradientSpecifications = new ColorBlend(2);
                            // A corrected intensity above 255 reaches full color before the
                            // center, at 255 / corrected. Example: intensity 200 with factor 0.5
                            // gives 400, so full color starts at position 0.6375.
                            if (displayPoint.Intensity / intensityCorrectionFactor > byte.MaxValue)
                            {
                                GradientSpecifications.Positions = new float[] { 0.0f, (float)(255.0 / (displayPoint.Intensity / intensityCorrectionFactor)), 1.0f };

                                GradientSpecifications.Colors = new Color[]
                                                {
                                Color.FromArgb(0,Color.Black),
                                                displayPoint.DisplayColor,
                                 displayPoint.DisplayColor
                                                };
                            }
                            else
                            {
                                // Otherwise the center alpha equals the corrected intensity, which
                                // stays at or below 255.
                                GradientSpecifications.Positions = new float[] { 0.0f, 1.0f };
                                //Alpha is given by the relative intensity
                                GradientSpecifications.Colors = new Color[]
                                                {
                                Color.FromArgb(0,Color.Black),
                                Color.FromArgb((int)(displayPoint.Intensity / intensityCorrectionFactor), displayPoint.DisplayColor)
                                                };
                            }
                            GradientShaper.InterpolationColors = GradientSpecifications;
                            GraphicsSurface.FillEllipse(GradientShaper, (int)displayPoint.X - Radius, (int)displayPoint.Y - Radius, Radius * 2, Radius * 2);
                            iAmmountOfPoints++;
                        }
                    }
                    else
                    {
                        // Ordering the points by Intensity reduces the amount of created gradient brushes from thousands to less than 200
                        orderedPoints = (Lookup<byte, FX64_DetectorDisplayPoint>)aHeatPoints.ToLookup(point => point.Intensity);
                        // One blend is built per distinct intensity byte, at most 256, and reused
                        // for every point in that group.
                        intensities = aHeatPoints.Select(p => p.Intensity).Distinct();
                        foreach (byte intensity in intensities)
                        {
                            GradientSpecifications = new ColorBlend(2);
                            // Over-range intensities reach opaque black before the center, in the
                            // same way as the ray-color branch.
                            if (intensity / intensityCorrectionFactor > Byte.MaxValue)
                            {
                                GradientSpecifications.Positions = new float[] { 0.0f, (float)(Byte.MaxValue / (intensity / intensityCorrectionFactor)), 1.0f };
                                GradientSpecifications.Colors = new Color[]
                                {
                                    Color.FromArgb(1,Color.White),
                                    Color.FromArgb(255,Color.Black),
                                Color.FromArgb(255,Color.Black)
                                };
                            }
                            else
                            {
                                GradientSpecifications.Positions = new float[] { 0.0f, 1.0f };

                      
                                // Faint hits get a center alpha of at least 10 so they stay
                                // visible on the white background.
                                byte corrIntensity = (byte)(intensity / intensityCorrectionFactor);
                                if (corrIntensity < 10) corrIntensity = (byte)10;

                                GradientSpecifications.Colors = new Color[]
                                {
                                    Color.FromArgb(1,Color.White),

                                 Color.FromArgb(corrIntensity, Color.Black)
                                };
                            }
                            // Every point sharing this intensity is drawn with the blend built
                            // above.
                            foreach (FX64_DetectorDisplayPoint displayPoint in orderedPoints[intensity])
                            {
                                gp = new GraphicsPath();
                                gp.AddEllipse((int)displayPoint.X - Radius, (int)displayPoint.Y - Radius, Radius * 2, Radius * 2);
                                GradientShaper = new PathGradientBrush(gp);
                                GradientShaper.InterpolationColors = GradientSpecifications;
                                GraphicsSurface.FillEllipse(GradientShaper, (int)displayPoint.X - Radius, (int)displayPoint.Y - Radius, Radius * 2, Radius * 2);
                                iAmmountOfPoints++;
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // An abort from CreateIntensityMask leaves the surface black.
                    GraphicsSurface.Clear(Color.Black);
                }
            }
        }

       

        /// <summary>
        /// Recolors a gray mask into a new 32-bit ARGB bitmap: each gray level is mapped through
        /// the remap table to the gradient color at that level.
        /// </summary>
        private void Colorize(Bitmap Mask, byte Alpha, FX64_Gradient DisplayStyle, ref Bitmap Output)
        {
            Output = new Bitmap(Mask.Width , Mask.Height , PixelFormat.Format32bppArgb);
            Surface = Graphics.FromImage(Output);
            Surface.Clear(Color.Transparent);

            // The table is stored in the Colors field and reused by the attributes below.
            CreatePaletteIndex(Alpha, DisplayStyle, Color.Black, ref Colors);
            Remapper = new ImageAttributes();
            Remapper.SetRemapTable(Colors);
            Surface.DrawImage(Mask, new Rectangle(0, 0, Mask.Width, Mask.Height), 0, 0, Mask.Width, Mask.Height, GraphicsUnit.Pixel, Remapper);
        }

        /// <summary>
        /// Builds 256 entries mapping gray (n, n, n) to the gradient image's pixel in column 0, row
        /// n, with the given alpha. The gradient image must be at least 256 pixels tall; otherwise
        /// GetPixel throws and the table becomes null.
        /// </summary>
        private static void CreatePaletteIndex(byte Alpha, FX64_Gradient DisplayStyle, Color Backcolor, ref ColorMap[] PaletteIndex)
        {
            try
            {
                PaletteIndex = new ColorMap[256];
                for (int loop = 0; loop <= 255; loop++)
                {
                    PaletteIndex[loop] = new ColorMap();
                    PaletteIndex[loop].OldColor = Color.FromArgb(loop, loop, loop);
                    // get color dependent on gray value
                    PaletteIndex[loop].NewColor = Color.FromArgb(Alpha, DisplayStyle.GradientImage.GetPixel(0, loop));
                }

                // Pure white, the unhit background, maps to the back color instead of the
                // gradient's last row.
                PaletteIndex[255].NewColor = Backcolor;
            }
            catch
            {
                PaletteIndex = null;
                FX64_Utility.Log("Exception in CreatePaletteIndex");
            }
        }

        /// <summary>
        /// The item order fixes GradientIndex 0 to 3; DrawHeatMap, the handlers and
        /// ShowDetectorData test index 3 for ray color, and DrawHeatMap reads item 2 for the
        /// grayscale image.
        /// </summary>
        private void FillGradients()
        {
            try
            {
                this.cmbGradients.BeginUpdate();

                this.cmbGradients.Items.Clear();

                this.cmbGradients.Items.Add(new FX64_Gradient(LambdaSpectApplication.rm.GetString("strColorGradient"), 0, ralneDex.Properties.Resources.HeatSpectrum));
                this.cmbGradients.Items.Add(new FX64_Gradient(LambdaSpectApplication.rm.GetString("strIntensityGradient"), 1, ralneDex.Properties.Resources.HeatColorScale));
                this.cmbGradients.Items.Add(new FX64_Gradient(LambdaSpectApplication.rm.GetString("strGrayscaleGradient"), 2, ralneDex.Properties.Resources.WhiteToBlackScale));
                this.cmbGradients.Items.Add(new FX64_Gradient(LambdaSpectApplication.rm.GetString("strRayColorGradient"), 3, ralneDex.Properties.Resources.WhiteToBlackScale));

                // Selecting can raise cmbGradients_SelectedIndexChanged; during construction
                // bInitializing stops it, otherwise it maps and draws once more.
                this.cmbGradients.SelectedIndex = 0;

                this.cmbGradients.EndUpdate();
            }
            catch
            {
                FX64_Utility.Log("Exception in FillGradients");
            }
        }

        /// <summary>
        /// Shows the chosen scale image, recomputes the points and redraws in the chosen style.
        /// </summary>
        private void cmbGradients_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bInitializing) return;
            pnlScale.BackgroundImage = ((FX64_Gradient)cmbGradients.SelectedItem).GradientImage;

            bool bUseRayColor = ((FX64_Gradient)cmbGradients.SelectedItem).GradientIndex == 3;
            // Uses the current MaxIntensity, so the overflow rescale from ShowDetectorData is
            // kept.
            IntensityMap(DetectorData, this.MaxIntensity, ref this.HeatPoints);

            this.DrawHeatMap(this.ictDetectorImage.ImageContainerWidth, this.ictDetectorImage.ImageContainerHeight, bUseRayColor);
        }

        /// <summary>
        /// A point-size change only redraws from the existing points; it is skipped while the
        /// drawing thread is alive.
        /// </summary>
        private void txtPointSize_TextChanged(object sender, EventArgs e)
        {
            if (bInitializing) return;
            if (tDrawHeatPoints == null || tDrawHeatPoints.IsAlive == false)
            {
                bool bUseRayColor = ((FX64_Gradient)cmbGradients.SelectedItem).GradientIndex == 3;
                this.DrawHeatMap(this.ictDetectorImage.ImageContainerWidth, this.ictDetectorImage.ImageContainerHeight, bUseRayColor);
            }
        }

        /// <summary>
        /// Closes an open results window with this map and removes it from the application's
        /// open-form list.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (ResultsDialog != null && ResultsDialog.IsDisposed == false)
            {
                if (LambdaSpectApplication.OpenForms.Contains(ResultsDialog)) LambdaSpectApplication.OpenForms.Remove(ResultsDialog);
                ResultsDialog.Close();
            }
        }

        /// <summary>
        /// Toggles the results window: opens it and registers it when none is open, otherwise
        /// unregisters and closes it. Nothing happens without detected rays.
        /// </summary>
        private void cmdResults_Click(object sender, EventArgs e)
        {
            if (_DetectorData == null) return;
            if (_DetectorData.DetectedRays.Count == 0) return;
            if (this.ResultsDialog == null || this.ResultsDialog.IsDisposed == true)
            {
                this.ResultsDialog = new frmDetectorResults(_DetectorData, this.Parent as Form);
                this.ResultsDialog.Show(InvMainFrame);
                if (LambdaSpectApplication.OpenForms.Contains(ResultsDialog) == false) LambdaSpectApplication.OpenForms.Add(ResultsDialog);


            }
            else
            {
                if (LambdaSpectApplication.OpenForms.Contains(ResultsDialog)) LambdaSpectApplication.OpenForms.Remove(ResultsDialog);
                ResultsDialog.Close();
            }
        }

        /// <summary>
        /// Estimates candela and lux. The solid angle seen from the first vertex of the first
        /// detected ray is Area * cos(angle) / distance^2, measured to a point on the face; candela
        /// = lumens / solid angle and lux = candela / (distance in metres)^2. Example: area 4,
        /// angle 0 and distance 200 give 0.0001, so 1 lumen gives 10000 cd and 10000 / 4 = 2500
        /// lux.
        /// </summary>
        private void GetLightValues(FX64_DetectorData DetectorData, double Lumens, ref double Candelas, ref double Lux)
        {
            double[] point = new double[] { };
            double angle = 0.0f;
            double[] normal = new double[] { };

            double Area = DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.Area;
            double iintensity = 0;
            try
            {
                // Calc Angle
                double[] tanP_out1 = new double[2];
                double[] paramOut;
                paramOut = new double[2];
                SolutionNatureEnum[] dummy = new SolutionNatureEnum[] { };
                double[] pC_out = new double[1];
                point = new double[3];
                // Face parameters of a point on the face give the normal used for the tilt.
                DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.PointOnFace.GetPointData(ref point);
                DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.GetParamAtPoint(ref point, ref paramOut, ref pC_out, ref tanP_out1, ref dummy);
                DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.GetNormal(ref tanP_out1, ref normal);
                double[] Center = new double[3];
                DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.PointOnFace.GetPointData(ref Center);
                // Only the first vertex of the first detected ray is used; with no rays this
                // throws and the catch returns zeros.
                double[] vec1 = FX64_Math.VectorTo(Center, DetectorData.DetectedRays[0].Vertices[0]);
                angle = FX64_Math.AngleTo(normal, vec1);
                // Folds the angle into 0 to pi/2 so a vector on the back side still gives a
                // positive cosine.
                if (angle > (Math.PI / 2))
                {
                    angle = Math.PI - angle;
                }
                double distance = FX64_Math.PointDistance(Center, DetectorData.DetectedRays[0].Vertices[0]);
                iintensity = Area * Math.Cos(angle) / Math.Pow(distance, 2);
                if (iintensity != 0)
                {
                    Candelas = Lumens / iintensity;
                    // Dividing the centimetre distance by 100 gives metres for lux.
                    Lux = Candelas / Math.Pow(distance / 100, 2);
                }
                else
                {
                    Candelas = Lux = 0;
                }
            }
            catch
            {
                Candelas = Lux = 0;
                FX64_Utility.Log("Exception in GetLightValues");

            }
        }

        /// <summary>
        /// Adds the lengths of sub-rays parentSubRayIndex down to 0 of the ray, sets StartVertex to
        /// the ray's first start point, then repeats on the parent ray from the sub-ray it branched
        /// at. Example: lengths 2 and 3 here plus 1 and 4 in the parent give 10, and StartVertex
        /// ends at the root ray's start.
        /// </summary>
        private void RecurseParents(ref double overallLength, ref double[] StartVertex, FX64_LightRay parentRay, int parentSubRayIndex)
        {
            for (int loop = parentSubRayIndex; loop >= 0; loop--)
            {
                overallLength += FX64_Math.PointDistance(parentRay.SubRays[loop].EndVertex, parentRay.SubRays[loop].StartVertex);
            }

            StartVertex = parentRay.SubRays[0].StartVertex;
            if (parentRay.ParentRay != null)
            {
                this.RecurseParents(ref overallLength, ref StartVertex, parentRay.ParentRay, parentRay.ParentSubRayIndex);
            }
        }

        private void FX64_DetectorMap_Load(object sender, EventArgs e)
        {
            if (_DetectorData == null) return;
        }
      


        /// <summary>
        /// Persists window location and expanded state; LoadSettings validates the stored location
        /// before applying it.
        /// </summary>
        public void SaveSettings()
        {
            AppSettings oSettings = new AppSettings();
            oSettings.Settings.frmDetectorMap = this.Location;
            oSettings.Settings.frmDetectorMapExtended = this.Extended;
            oSettings.Save();
        }

        public void LoadSettings()
        {
            AppSettings oSettings = new AppSettings();
            this.Location = AppSettings.ValidateLocation(oSettings.Settings.frmDetectorMap);
            this.Extended = oSettings.Settings.frmDetectorMapExtended;
        }

        private void cmdDown_Click(object sender, EventArgs e)
        {
            this.Extended = true;
        }

        private void cmdUp_Click(object sender, EventArgs e)
        {
            this.Extended = false;
        }
        private bool extended = false;
        /// <summary>
        /// Switches between the tall layout of 685 pixels and the short one of 490, each 21 pixels
        /// less with a transparent background, and shows only the button that toggles to the other
        /// state.
        /// </summary>
        public bool Extended
        {
            get { return extended; }
            set
            {
                extended = value;
                int borderHeight = 0;
                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
                {
                    borderHeight = -21;
                }
                if (extended)
                {
                    this.Height = 685 + borderHeight;
                    this.cmdUp.Visible = true;
                    this.cmdDown.Visible = false;
                }
                else
                {
                    this.Height = 490 + borderHeight;
                    this.cmdUp.Visible = false;
                    this.cmdDown.Visible = true;
                }
                }       

        }

        /// <summary>
        /// Paints a per-vertex heat map onto the detector body as Inventor client graphics. Vertex
        /// colors come from every detector hit weighted by distance, and the detector occurrence is
        /// hidden so the colored mesh shows. All model changes run in one transaction, aborted on
        /// any exception.
        /// </summary>
        public void CreateHeatMap()
        {
            Transaction heatMapTransaction=null;
            try
            {


                // Surface bodies use 1-based indexing; only the first body of the occurrence is
                // colored.
                SurfaceBody detectorFace = DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.ContainingOccurrence.SurfaceBodies[1];
                AssemblyDocument
            activeDoc = InvApp.ActiveDocument as AssemblyDocument;
                int nTess;
                double[] facetLevels = new double[] { };
                // Uses the finest tessellation that already exists; with no existing facets Min
                // throws and the catch reports it.
                detectorFace.GetExistingFacetTolerances(out nTess, out facetLevels);
                double smoothestTessellation = facetLevels.Min();
                int nVertices;
                int nTriangles;
                double[] vertexCoords = new double[] { };
                double[] normalVectors = new double[] { };
                int[] vertexIndizes = new int[] { };
                detectorFace.GetExistingFacets(smoothestTessellation, out nVertices, out nTriangles, out vertexCoords, out normalVectors, out vertexIndizes);

                // One transaction groups the client feature into a single undo step; the feature
                // name adds the detector name and the current date and time.
                heatMapTransaction = InvApp.TransactionManager.StartTransaction(InvApp.ActiveDocument, "LambdaSpect Heat Map");

                // Create the client feature definition
                ClientFeatureDefinition oClientFeatureDef = activeDoc.ComponentDefinition
                                                            .Features.ClientFeatures.CreateDefinition("LambdaSpect_" + DetectorData.DetectorObject.DetectorName  + "_" + System.DateTime.Now.ToShortDateString()+"_"+System.DateTime.Now.ToShortTimeString()+":"+System.DateTime.Now.Second.ToString());

                // Create the client feature in the model.
                ClientFeature oClientFeature = activeDoc.ComponentDefinition.Features
                                               .ClientFeatures.Add(oClientFeatureDef, AddInServer.AddInGUID);

                // Now create the graphics in the client feature.
                oClientFeatureDef = oClientFeature.Definition;

                //Create new data collections
                GraphicsDataSets oGraphicsDataSets;
                // The ids 1 to 4 given below distinguish the coordinate, index, normal and color
                // sets inside this collection.
                oGraphicsDataSets = oClientFeatureDef
                    .GraphicsDataSetsCollection.Add("HeatMap");

                // variables storing data collection values needed
                GraphicsCoordinateSet oPositions = oGraphicsDataSets.CreateCoordinateSet(1);
                oPositions.PutCoordinates(ref vertexCoords);
                GraphicsIndexSet oIndices = oGraphicsDataSets.CreateIndexSet(2);
                oIndices.PutIndices(ref vertexIndizes);
                GraphicsNormalSet oNormalSet = oGraphicsDataSets.CreateNormalSet(3);
                oNormalSet.PutNormals(ref normalVectors);

                List<byte> heatMapColors = new List<byte>();


                double[] detectorVertex = new double[3];
                double[] meanEnergyDensity = new double[nVertices];

                double dDistance = 0;
                // Calc Mean Intensity for each vertex
                for (int i = 0; i < nVertices; i++)
                {
                    // Each vertex sums w / (d + 1)^2 over every hit; the +1 keeps a hit on the
                    // vertex finite, weighting it w. Example: w = 2 at distance 1 adds 0.5.
                    detectorVertex[0] = vertexCoords[i * 3];
                    detectorVertex[1] = vertexCoords[i * 3 + 1];
                    detectorVertex[2] = vertexCoords[i * 3 + 2]; 

                    foreach (DetectorHit key in DetectorData.DetectorHits.Hits)
                    {
                        dDistance = Math.Sqrt(Math.Pow(vertexCoords[i * 3] - key.x, 2) + Math.Pow(vertexCoords[i * 3 + 1] - key.y, 2) + Math.Pow(vertexCoords[i * 3 + 2] - key.z, 2));
                        meanEnergyDensity[i] += key.w * (1 / Math.Pow(dDistance + 1, 2));
                    }
                }
                Bitmap HeatMapGradient = null;

                // The list is filled from row 255 up to row 0, so gray level n uses image row 255
                // - n and low densities take the bottom of the scale.
                HeatMapGradient = ralneDex.Properties.Resources.HeatColorScale;

                List<byte[]> rgbAssociatedToGrayLevel = new List<byte[]>();
                for (int i = 255; i >= 0; i--)
                {
                    rgbAssociatedToGrayLevel.Add(new byte[] { HeatMapGradient.GetPixel(0, i).R, HeatMapGradient.GetPixel(0, i).G, HeatMapGradient.GetPixel(0, i).B });
                }

                // Scales the densest vertex to 255; Convert.ToByte rounds. Example: maximum 8
                // gives 31.875, and density 4 gives 127.5, which rounds to 128.
                double displayFactor = 255.0 / meanEnergyDensity.Max();

                for (int i = 0; i < nVertices; i++)
                {
                    byte MappedIndex = Convert.ToByte(meanEnergyDensity[i] * displayFactor);
                    heatMapColors.Add(rgbAssociatedToGrayLevel[MappedIndex][0]);
                    heatMapColors.Add(rgbAssociatedToGrayLevel[MappedIndex][1]);
                    heatMapColors.Add(rgbAssociatedToGrayLevel[MappedIndex][2]);
                    // Leave out alpha value, because that's the alpha value for the vertex and not the triangle itself
                }

                // Three bytes per vertex, listed in vertex order to match the coordinates.
                GraphicsColorSet customColorSet = oGraphicsDataSets.CreateColorSet(4);
                customColorSet.PutColors(heatMapColors.ToArray());




                //Create ClientGraphics object.
                ClientGraphics oClientGraphics;
                oClientGraphics = oClientFeatureDef.ClientGraphicsCollection.Add("HeatMap");
                //Create a graphics node, and attach graphics data.
                GraphicsNode oGraphicsNode;
                // Coordinates, normals and colors all use the facet index set, so each triangle
                // corner takes its vertex's normal and color.
                oGraphicsNode = oClientGraphics.AddNode(1);

                TriangleGraphics oTriangleGraphics;
                oTriangleGraphics = oGraphicsNode.AddTriangleGraphics();
                oTriangleGraphics.CoordinateSet = oPositions;
                oTriangleGraphics.CoordinateIndexSet = oIndices;

                oTriangleGraphics.NormalSet = oNormalSet;
                oTriangleGraphics.NormalBinding = NormalBindingEnum.kPerItemNormals;
                oTriangleGraphics.NormalIndexSet = oIndices;

                oTriangleGraphics.ColorSet = customColorSet;
                oTriangleGraphics.ColorBinding = ColorBindingEnum.kPerItemColors;
                oTriangleGraphics.ColorIndexSet = oIndices;

                // Hides the detector occurrence so the colored mesh is not covered by the original
                // body.
                DetectorData.DetectorObject.DetectorFace.InventorFaceProxy.ContainingOccurrence.Visible = false;
                heatMapTransaction.End();

                InvApp.ActiveView.Update();
            }
            catch (Exception e)
            {
                // Undoes the partial client feature before showing the error.
                if (heatMapTransaction != null) heatMapTransaction.Abort();
                MessageBox.Show(e.ToString());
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
        /// Clears the Inventor coordinates held by the image container; any failure is ignored so
        /// closing goes on.
        /// </summary>
        private void frmDetectorMap_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this.ictDetectorImage.ClearInventorCoords();
            }
            catch { }
        }

        /// <summary>
        /// Disposes the designer components container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: resources apply localized text, sizes and positions, and handlers are
        /// attached here, except cmbLightSources, which FillLightSourceList wires after its first
        /// selection.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDetectorMap));
            this.panel2 = new System.Windows.Forms.Panel();
            this.txtPointSize = new FX64_NumericBox();
            this.labHaloScale = new System.Windows.Forms.Label();
            this.lblIntensities = new System.Windows.Forms.Label();
            this.cmbGradients = new FX64_ComboBox(this.components);
            this.label8 = new System.Windows.Forms.Label();
            this.cmbLightSources = new FX64_ComboBox(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblTotalIntensityWatt = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblCandela = new System.Windows.Forms.Label();
            this.lblTotalIntensityLumen = new System.Windows.Forms.Label();
            this.lblTotalIlluminance = new System.Windows.Forms.Label();
            this.lblCandelaDescription = new System.Windows.Forms.Label();
            this.cmdResults = new FX64_ButtonMiddle();
            this.labNoData = new System.Windows.Forms.Label();
            this.pnlScale = new System.Windows.Forms.Panel();
            this.cmdDown = new FX64_ButtonSmall();
            this.cmdUp = new FX64_ButtonSmall();
            this.cmdClientGraphics = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdIES_Sampling = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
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
            this.txtPointSize.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtPointSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtPointSize, "txtPointSize");
            this.txtPointSize.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtPointSize.IsInteger = false;
            this.txtPointSize.MaxValue = 50D;
            this.txtPointSize.MinValue = 1D;
            this.txtPointSize.Name = "txtPointSize";
            this.txtPointSize.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtPointSize.Precision = 12;
            this.txtPointSize.StaticColor = false;
            this.txtPointSize.UseMinMaxValue = false;
            this.txtPointSize.Value = 1D;
            this.txtPointSize.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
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
            this.cmbGradients.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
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
            this.cmbLightSources.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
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
            resources.ApplyResources(this.lblTotalIlluminance, "lblTotalIlluminance");
            this.lblTotalIlluminance.ForeColor = System.Drawing.SystemColors.Control;
            this.lblTotalIlluminance.Name = "lblTotalIlluminance";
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
            this.cmdResults.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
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
            this.cmdDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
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
            this.cmdUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdUp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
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
            this.cmdClientGraphics.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdClientGraphics.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdClientGraphics.Name = "cmdClientGraphics";
            this.cmdClientGraphics.Selected = false;
            this.cmdClientGraphics.SuppressInventorSelectSetChanges = true;
            this.cmdClientGraphics.Click += new System.EventHandler(this.cmdClientGraphics_Click);
            // 
            // cmdIES_Sampling
            // 
            resources.ApplyResources(this.cmdIES_Sampling, "cmdIES_Sampling");
            this.cmdIES_Sampling.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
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
            this.ictDetectorImage.MaxFlux = 0D;
            this.ictDetectorImage.MinFlux = 0D;
            this.ictDetectorImage.Name = "ictDetectorImage";
            this.ictDetectorImage.TotalFlux = 0D;
            // 
            // frmDetectorMap
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            resources.ApplyResources(this, "$this");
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
            this.Opacity = 0.9999999999999999D;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDetectorMap_FormClosing);
            this.Load += new System.EventHandler(this.FX64_DetectorMap_Load);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Container for designer components such as the two combo boxes, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblIntensities;
        private ralneDex.FX64_Controls.FX64_ComboBox cmbGradients;
        private System.Windows.Forms.Panel pnlScale;
        private System.Windows.Forms.Label labNoData;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblTotalIntensityWatt;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdResults;
        private System.Windows.Forms.Label lblTotalIlluminance;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblTotalIntensityLumen;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblCandelaDescription;
        private System.Windows.Forms.Label lblCandela;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private ralneDex.FX64_Controls.FX64_ComboBox cmbLightSources;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private ralneDex.FX64_Controls.FX64_NumericBox txtPointSize;
        private System.Windows.Forms.Label labHaloScale;
        private ralneDex.FX64_Controls.FX64_ButtonSmall cmdDown;
        private ralneDex.FX64_Controls.FX64_ButtonSmall cmdUp;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdClientGraphics;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdIES_Sampling;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label txtUpperBound;
        private ralneDex.Controls.DetectorControls.DetectorImageContainer ictDetectorImage;

        private delegate void DelegateCrossThreadUI();
    }
}
