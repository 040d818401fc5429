/*
 * Turns a traced beam into Inventor client graphics and controls their visibility for each light
 * source. DrawClientGraphics flattens the sub rays of a beam into line segments. When color
 * calculation is off they go into one line set in the beam's initial color; when it is on, there
 * is one line set per distinct display color. The data sets and graphics are named from a fixed
 * prefix plus the light source GUID. Show and Hide find the graphics by that name, both on the
 * assembly and on a client feature whose name contains the GUID. ClearAnimationCache resets the
 * animation and color caches held in shared fields of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Inventor;
using OpticData;
using System.Windows.Forms;
using ralneDex.Classes;
using Weldaza.Math;
using ralneDex.Controls.Treeview;
using ralneDex.Controls;
using ralneDex.Dialogs;

namespace ralneDex
{
    public partial class FX64_LightSimClass
    {
        /// <summary>
        /// Static, so shared by every instance; both start null and must be created before use.
        /// </summary>
        private static Random rng = null;
        private static Classes.Gaussian gaussRng = null;

        private static bool invis = false;
        private static bool disabled = false;

        /// <summary>
        /// Per-face optic settings with defaults of empty coating and index, specular weight 100,
        /// no grating, zero densities and percentages, -1 as the maximum diffraction order on each
        /// axis, and null order lists, so readers of the lists must allow for null.
        /// </summary>
        internal class FaceOpticAttributes
        {
            public string Coating { get; set; }
            public string RefractiveIndex { get; set; }
            public int SpecularWeight { get; set; }
            public frmOpticGrating.eGratingTypeEnum GratingType { get; set; }
            public double GrooveDensityX { get; set; }
            public double GrooveDensityY { get; set; }
            public double TransmissionPercent { get; set; }
            public double ReflectionPercent { get; set; }
            public int MaxDiffractionOrderX { get; set; }
            public int MaxDiffractionOrderY { get; set; }
            public List<DiffractionOrder> DiffractionOrdersX { get; set; }
            public List<DiffractionOrder> DiffractionOrdersY { get; set; }

            public FaceOpticAttributes()
            {
                Coating = "";
                RefractiveIndex = "";
                SpecularWeight = 100;
                GratingType = frmOpticGrating.eGratingTypeEnum.None;
                GrooveDensityX = 0;
                GrooveDensityY = 0;
                TransmissionPercent = 0;
                ReflectionPercent = 0;
                MaxDiffractionOrderX = -1;
                MaxDiffractionOrderY = -1;
                DiffractionOrdersX = null;
                DiffractionOrdersY = null;
            }
        }

        /// <summary>
        /// Signatures for simulation events: the end of an animation loop with a reset value, a
        /// plain status text, and a status text with a progress count out of a maximum.
        /// </summary>
        public delegate void LightSimAnimationEndOfLoopEventHandler(int resetValue);
        public delegate void LightSimNotificationEventHandler(string StatusMessageText);
        public delegate void LightSimProgressEventHandler(string StatusMessageText, int progress, int max);

        /// <summary>
        /// One segment of an animation step: a color ID and its start and end point in one flat
        /// array.
        /// </summary>
        private struct AnimationStepElement
        {
            public Int32 ColorID;
            public Double[] coords;

            /// <summary>
            /// Stores start xyz then end xyz in six slots; both points need at least three elements
            /// or indexing throws.
            /// </summary>
            public AnimationStepElement(Int32 colorId, Double[] startPoint, Double[] endPoint)
            {
                this.ColorID = colorId;
                this.coords = new Double[6] { startPoint[0], startPoint[1], startPoint[2], endPoint[0], endPoint[1], endPoint[2] };
            }
        }

        /// <summary>
        /// Ties an array of animation beams to the GUID of the light source they belong to.
        /// </summary>
        internal class LightSourceAnimation
        {
            public FX64_Beam[] Animation { get; set; }
            public string LightSourceGUID { get; set; }

            public LightSourceAnimation(FX64_Beam[] argAnimation, string argLightSourceGUID)
            {
                Animation = argAnimation;
                LightSourceGUID = argLightSourceGUID;
            }
        }

        /// <summary>
        /// Draw Client Graphics on Rays
        /// </summary>
        /// <param name="argDataSet"> The rays that should be drawn as client graphics</param>
        internal void DrawClientGraphics(FX64_Beam argDataSet, string LightSourceGUID)
        {
            // Timing starts outside the try, and the stop at the end runs after both normal
            // completion and a caught exception.
            FX64_LogLightSim.DrawClientGraphics.Start();
            try
            {
                // A beam with no ray list draws nothing.
                if (argDataSet.Rays == null) return;

                Inventor.GraphicsDataSets argGraphicSets = null;
                Inventor.ClientGraphics argClientGraphics = null;
                // The prefix plus GUID names both the data sets and the client graphics;
                // ShowClientGraphics and HideClientGraphics look the graphics up by exactly this
                // string, so both places must build it the same way.
                argGraphicSets = oAsm.GraphicsDataSetsCollection.Add("FX64_LambdaSpectLight_" + LightSourceGUID);
                argClientGraphics = (oAsm.ComponentDefinition.ClientGraphicsCollection.Add("FX64_LambdaSpectLight_" + LightSourceGUID));
                Inventor.GraphicsNode argGraphicNode =
                    argClientGraphics.AddNode(1);
                // The node starts visible only when the light setting is on.
                argGraphicNode.Visible = FX64_Utility.LambdaSpectApplication.GeneralSettings.LightOn;

                Inventor.LineGraphics argLineSet = null;
                Inventor.GraphicsCoordinateSet argCoordSet = null;
                double[] coordsToSet = new double[] { };
                Inventor.GraphicsColorSet argColorSet = null;
                System.Drawing.Color currentColor = System.Drawing.Color.White;
                List<double> coordList = null;

                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateColors)
                {
                    FX64_LogLightSim.LightSimNotificationEvent.Start();
                    wy("Calculate Color/Linesets...");
                    FX64_LogLightSim.LightSimNotificationEvent.Stop();
                    // presort Colors to coords
                    
                    Dictionary<int, Color> usedColorByID = new Dictionary<int, Color>();
                    // Each color ID appears once here, so each gets at most one entry in
                    // usedColorByID and the Add calls below never meet a duplicate key.
                    int[] allColorIDs = argDataSet.Rays.SelectMany(ray => ray.SubRays).Select(sr => sr.SubRayColorID).Distinct().ToArray();
                    // Fake color dispersion replaces the real spectral color of a monochromatic
                    // sub ray with a position in a heat spectrum bitmap chosen by its wavelength.
                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion 
                        && FX64_Utility.LambdaSpectApplication.GeneralSettings.FakeColorDispersion)
                    {

                        Bitmap heatSpectrumBitmap = Properties.Resources.HeatSpectrum;

                        IEnumerable<KeyValuePair<Int32, FX64_Spectrum>> argVisibleSpectrum =
                            from spec in argDataSet.SubRaySpectrums
                            where spec.Value.Waves.Count > 0 && spec.Value.Waves.Any(w => w.Intensity > 0)
                            select spec;
                        // The bounds come only from spectra with at least one wave of positive
                        // intensity; if none qualifies, Min throws and the catch below logs it,
                        // leaving the graphics created so far without lines.
                        double minWavelength = argVisibleSpectrum.Min(item => item.Value.Waves.Where(w => w.Intensity > 0).Min(w => w.Length));
                        double maxWavelength = argVisibleSpectrum.Max(item => item.Value.Waves.Where(w => w.Intensity > 0).Max(w => w.Length));
                        double wavelengthRange = maxWavelength - minWavelength;

                        Wave argRefWave = null;

                        foreach (int colorKey in allColorIDs)
                        {
                            // A color ID used by a sub ray without a spectrum entry is drawn
                            // white.
                            if (argDataSet.SubRaySpectrums.ContainsKey(colorKey) && argDataSet.SubRaySpectrums[colorKey].SpectrumType == FX64_Spectrum.eSpectrumType.monochromatic)
                            {
                                argRefWave = argDataSet.SubRaySpectrums[colorKey].Waves.FirstOrDefault(w => w.Intensity > 0);
                                if (argRefWave != null)
                                {
                                    // The wavelength is scaled to 0..255 and the row is read from
                                    // the bottom up. With bounds 400 and 700, a 550 wave gives
                                    // 150*255/300 = 127.5, which Convert.ToInt32 rounds to the
                                    // even 128, so row 127 is read; 400 reads row 255 and 700 row
                                    // 0. A zero range, as with one wavelength, uses offset 0. The
                                    // bitmap needs at least 256 rows.
                                    int colorOffset = wavelengthRange > 0 ? Convert.ToInt32((argRefWave.Length - minWavelength) * 255 / wavelengthRange) : 0;
                                    usedColorByID.Add(colorKey, heatSpectrumBitmap.GetPixel(0, 255 - colorOffset));
                                }
                                else
                                {
                                    // A monochromatic spectrum with no wave of positive intensity
                                    // is drawn white.
                                    usedColorByID.Add(colorKey, System.Drawing.Color.White);
                                }
                                
                            }
                            else
                            {
                                usedColorByID.Add(colorKey, System.Drawing.Color.White);
                            }
                        }
                    }
                    else
                    {
                        // Here a color ID with no spectrum entry gets no color, so it is missing
                        // from the lookup below and its sub rays get no line set.
                        foreach (int colorKey in allColorIDs)
                        {
                            if (argDataSet.SubRaySpectrums.ContainsKey(colorKey))
                            {
                                // An override color takes precedence over the color computed from
                                // the spectrum.
                                if (argDataSet.SubRaySpectrums[colorKey].UseOverrideColor)
                                {
                                    usedColorByID.Add(colorKey, argDataSet.SubRaySpectrums[colorKey].OverrideColor.AsSystemDrawingColor());
                                }
                                else
                                {
                                    usedColorByID.Add(colorKey, FX64_SpectralColor.GetColorFromSpectrum(argDataSet.SubRaySpectrums[colorKey]));
                                }
                            }
                        }
                    }
                    allColorIDs = null;
                    int index = 1;
                    // Groups color IDs by their resulting color, so IDs that resolve to the same
                    // color share one line set. For example, if IDs 3 and 7 both resolve to white,
                    // one coordinate set and one line graphics hold the segments of both.
                    var colorRayLut = usedColorByID.ToLookup(c => c.Value, c => c.Key) as ILookup<Color, int>;
                    usedColorByID = null;
                    // The number of distinct colors is the maximum reported with each progress
                    // step.
                    int maxIterations = colorRayLut.Select(i => i.Key).Distinct().Count();
                    foreach (Color c in colorRayLut.Select(i => i.Key).Distinct())
                    {
                        FX64_LogLightSim.LightSimNotificationEvent.Start();
                        wz("Calculate Linesets ", index, maxIterations);
                        FX64_LogLightSim.LightSimNotificationEvent.Stop();
                        // index numbers both the coordinate set and the color set, starting at 1
                        // and rising by one per color, so each number is used once in the data
                        // sets.
                        argCoordSet = argGraphicSets.CreateCoordinateSet(index);
                        coordList = new List<double>();
                        // Each color pass scans every sub ray of every ray, so the work grows with
                        // the number of colors times the number of sub rays.
                        for (int r = 0; r < argDataSet.Rays.Count; r++ )
                        {
                            for (int sr = 0; sr < argDataSet.Rays[r].SubRays.Count; sr++)
                            {
                                foreach (int usedRayColorKey in colorRayLut[c])
                                {
                                    // A sub ray is added once it matches any ID of the group, and
                                    // the break ends the search so it adds one segment.
                                    if (argDataSet.Rays[r].SubRays[sr].SubRayColorID == usedRayColorKey)
                                    {
                                        // Six values per sub ray, start xyz then end xyz; line
                                        // graphics read consecutive point pairs as separate
                                        // segments.
                                        coordList.Add(argDataSet.Rays[r].SubRays[sr].StartVertex[0]);
                                        coordList.Add(argDataSet.Rays[r].SubRays[sr].StartVertex[1]);
                                        coordList.Add(argDataSet.Rays[r].SubRays[sr].StartVertex[2]);
                                        coordList.Add(argDataSet.Rays[r].SubRays[sr].EndVertex[0]);
                                        coordList.Add(argDataSet.Rays[r].SubRays[sr].EndVertex[1]);
                                        coordList.Add(argDataSet.Rays[r].SubRays[sr].EndVertex[2]);
                                        break;
                                    }
                                }
                            }
                        }
                        coordsToSet = coordList.ToArray();
                        argCoordSet.PutCoordinates(ref coordsToSet);
                        argLineSet = argGraphicNode.AddLineGraphics();
                        argLineSet.CoordinateSet = argCoordSet;
                        argColorSet = argGraphicSets.CreateColorSet(index);
                        // A color set with a single entry colors every segment of this line set.
                        argColorSet.Add(1,
                            c.R, c.G, c.B);
                        argLineSet.ColorSet = argColorSet;
                        index++;
                    }
                    // Dropping the lookup and the coordinate buffers before GC.Collect lets the
                    // large coordinate arrays be reclaimed right away.
                    colorRayLut = null;
                    coordList = null;
                    coordsToSet = null;
                    GC.Collect();
                }
                else
                {
                    // Without color calculation every sub ray goes into coordinate set 1 and is
                    // drawn in the color of the beam's initial spectrum.
                    argCoordSet = argGraphicSets.CreateCoordinateSet(1);
                    coordList = new List<double>();
                    for (int r = 0; r < argDataSet.Rays.Count; r++)
                    {
                        for (int sr = 0; sr < argDataSet.Rays[r].SubRays.Count; sr++)
                        {
                            coordList.Add(argDataSet.Rays[r].SubRays[sr].StartVertex[0]);
                            coordList.Add(argDataSet.Rays[r].SubRays[sr].StartVertex[1]);
                            coordList.Add(argDataSet.Rays[r].SubRays[sr].StartVertex[2]);
                            coordList.Add(argDataSet.Rays[r].SubRays[sr].EndVertex[0]);
                            coordList.Add(argDataSet.Rays[r].SubRays[sr].EndVertex[1]);
                            coordList.Add(argDataSet.Rays[r].SubRays[sr].EndVertex[2]);
                        }
                    }
                    coordsToSet = coordList.ToArray();
                    coordList = null;
                    argCoordSet.PutCoordinates(ref coordsToSet);
                    coordsToSet = null;
                    argLineSet = argGraphicNode.AddLineGraphics();
                    argLineSet.CoordinateSet = argCoordSet;
                    argColorSet = argGraphicSets.CreateColorSet(1);
                    // The spectrum color components are cast to byte for the color set.
                    argColorSet.Add(1,
                        (byte)argDataSet.InitialSpectrum.SpectrumColor.R, (byte)argDataSet.InitialSpectrum.SpectrumColor.G, (byte)argDataSet.InitialSpectrum.SpectrumColor.B);
                    argLineSet.ColorSet = argColorSet;
                    GC.Collect();
                }

                // Redraws the view so the new line sets appear.
                _invApp.ActiveView.Update();
            }
            catch (Exception)
            {
                // Any exception from the Inventor calls or from the wavelength bounds ends drawing
                // here; it is logged and not rethrown.
                FX64_Utility.Log("Exception: LightSimClass > DrawClientGraphics");
                FX64_LogLightSim.DrawClientGraphics.LogException();
            }

            FX64_LogLightSim.DrawClientGraphics.Stop();
        }

        /// <summary>
        /// Show Client Graphics in the active document
        /// </summary>
        private void ShowClientGraphics(string LightSourceGUID)
        {
            FX64_LogLightSim.ShowClientGraphics.Start();
            // With the light setting off, nothing is made visible.
            if (!FX64_Utility.LambdaSpectApplication.GeneralSettings.LightOn) return;
            // show initial light ray graphics
            try
            {
                // Graphics stored directly on the assembly; a missing name throws and is swallowed
                // so the feature lookup below still runs.
                oAsm.ComponentDefinition.ClientGraphicsCollection["FX64_LambdaSpectLight_" + LightSourceGUID].Visible = GraphicsVisibilityEnum.kAllGraphicsVisible;
            }
            catch { }

            try
            {
                // Graphics held by the first client feature whose name contains the GUID; when no
                // feature matches, FirstOrDefault gives null, the dereference throws, and the
                // empty catch skips it.
                oAsm.ComponentDefinition.Features.ClientFeatures.OfType<ClientFeature>().FirstOrDefault(cf => cf.Name.Contains(LightSourceGUID)).Definition.ClientGraphicsCollection["FX64_LambdaSpectLight_" + LightSourceGUID].Visible = GraphicsVisibilityEnum.kAllGraphicsVisible;
            }
            catch { }

            _invApp.ActiveView.Update();
            FX64_LogLightSim.ShowClientGraphics.Stop();
        }

        /// <summary>
        /// Hide Client Graphics in the active document
        /// </summary>
        private void HideClientGraphics(string LightSourceGUID)
        {
            // Unlike showing, hiding does not check the light setting, so it runs whatever that
            // setting is.
            FX64_LogLightSim.HideClientGraphics.Start();
            try
            {
                // The same two lookups as in showing, each in its own try so that a failure in one
                // still lets the other run.
                oAsm.ComponentDefinition.ClientGraphicsCollection["FX64_LambdaSpectLight_" + LightSourceGUID].Visible = GraphicsVisibilityEnum.kNoGraphics;
            }
            catch { }

            try
            {
                oAsm.ComponentDefinition.Features.ClientFeatures.OfType<ClientFeature>().FirstOrDefault(cf => cf.Name.Contains(LightSourceGUID)).Definition.ClientGraphicsCollection["FX64_LambdaSpectLight_" + LightSourceGUID].Visible = GraphicsVisibilityEnum.kNoGraphics;
            }
            catch { }

            _invApp.ActiveView.Update();
            FX64_LogLightSim.HideClientGraphics.Stop();
        }

        internal void ShowClientGraphics()
        {
            FX64_LogLightSim.ShowClientGraphics.Start();
            // Calls the single-source method for each light source in turn, so the light setting
            // is checked once per source.
            foreach (FX64_ILightSource fls in LightSources)
            {
                ShowClientGraphics(fls.LightSourceGUID);
            }
            FX64_LogLightSim.ShowClientGraphics.Stop();
        }

        internal void HideClientGraphics()
        {
            FX64_LogLightSim.HideClientGraphics.Start();
            // Hides the graphics of each light source in turn through the single-source method.
            foreach (FX64_ILightSource fls in LightSources)
            {
                HideClientGraphics(fls.LightSourceGUID);
            }
            FX64_LogLightSim.HideClientGraphics.Stop();
        }

        internal void ClearAnimationCache()
        {
            // Each cache gets a new empty instance instead of null, which drops its old contents
            // while leaving the field ready to fill.
            currentAnimation = new FX64_AnimationClass();
            animationBeam = new FX64_Beam();
            animationData = new Dictionary<int, List<AnimationStepElement>>();
            animationCollection = new List<LightSourceAnimation>();

            // Remove Colorsets
            ColorsByID = new Dictionary<int, Color>();
            allColorIDs = new Int32[] { };

            // Linegraphics          
            ColorToLineSetMap = new Dictionary<Color, LineGraphics>();
            allUsedColors = new Color[] { };

            // The per-step coordinate caches grouped by color are reset along with the color maps,
            // so nothing from the earlier animation stays in them.
            AllStepCoordsSortedByColor = new Dictionary<int, Dictionary<Color, List<double>>>();
            StepCoordsSortedByColor = new Dictionary<Color, List<double>>();
            ColorCoordsByStep = new List<Dictionary<Color, List<double>>>();

            currentStepColorCoords = new Dictionary<Color, List<double>>();
        }
    }
}
