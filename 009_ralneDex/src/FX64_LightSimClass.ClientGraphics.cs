/*
 * Turns a traced light beam into line graphics inside the active assembly and switches those
 * graphics on and off per light source. DrawClientGraphics first thins the rays through
 * SelectPreviewRays, then writes their sub-ray segments either as one line set per distinct colour
 * or as a single line set in the beam's initial spectrum colour. The graphics for a light source
 * share the id "FX64_LambdaSpectLight_" plus its GUID. The show and hide methods reach those
 * graphics through that same id. The nested types hold per-face optic settings and per-source
 * animation frames, and ClearAnimationCache resets the animation state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ralneDex.Classes;
using ralneDex.Controls;
using ralneDex.Controls.Treeview;
using ralneDex.Dialogs;
using ralneDex.Properties;
using Inventor;
using OpticData;
using RayTracerData;
using RayTracerOpenCL;
using RTMath;
using ZedGraph;
using static ralneDex.FX64_LightSimClass;
using Color = System.Drawing.Color;

namespace ralneDex
{
    public partial class FX64_LightSimClass
    {
        #region cache

        internal void ClearAnimationCache()
        {
            // Each cache gets a fresh empty instance instead of being cleared in place, so any
            // code still holding an old collection keeps its contents.
            currentAnimation = new FX64_AnimationClass();
            animationBeam = new FX64_Beam();
            animationData = new Dictionary<int, List<AnimationStepElement>>();
            animationCollection = new List<LightSourceAnimation>();
            ColorsByID = new Dictionary<int, Color>();
            allColorIDs = new int[0];
            ColorToLineSetMap = new Dictionary<Color, LineGraphics>();
            allUsedColors = new Color[0];
            AllStepCoordsSortedByColor = new Dictionary<int, Dictionary<Color, List<double>>>();
            StepCoordsSortedByColor = new Dictionary<Color, List<double>>();
            ColorCoordsByStep = new List<Dictionary<Color, List<double>>>();
            currentStepColorCoords = new Dictionary<Color, List<double>>();
        }

        /// <summary>
        /// If the user asked for a thinned set of preview lines (Settings → Simulation
        /// → PreviewRayCount, the "limit displayed rays" feature, T-0019), return a
        /// uniform subset of the root rays — by source emission index, with every child
        /// ray of a chosen root kept — instead of every ray. 0 or less = no rays shown.
        /// </summary>
        private List<FX64_LightRay> SelectPreviewRays(List<FX64_LightRay> rays)
        {
            // A missing settings object falls back to 0, which hides every ray.
            long limit = FX64_Utility.LambdaSpectApplication.SimulationSettings?.PreviewRayCount ?? 0;
            if (limit <= 0)
            {
                return new List<FX64_LightRay>();
            }

            // Only rays with no parent are roots, and sampling happens at root level only.
            List<FX64_LightRay> roots = rays.Where(ray => ray.ParentRay == null).ToList();

            // Taking the larger of the recorded emission count and the actual root count keeps the
            // stride at or below the real density. When the result recorded more emissions than
            // roots survive, proportionally fewer roots are chosen.
            long emitted = Math.Max(_emittedRaysInResult, roots.Count);

            // Once the limit covers every emission, the original list itself is returned without
            // copying.
            if (limit >= emitted)
            {
                return rays;
            }

            // root order is source order, so roots.Take(ceil) would show only the first
            // emissions' rays; pick roots at a uniform stride across the whole list instead
            double stride = (double)limit / emitted;

            // A hash set keeps the per-ray root lookup below constant-time per check.
            HashSet<FX64_LightRay> chosen = new HashSet<FX64_LightRay>();

            for (int i = 0; i < roots.Count; i++)
            {
                // A root is taken whenever the running ceiling steps up. For example, with limit 3
                // and 10 roots the stride is 0.3, and the ceilings are 0, 1, 1, 1, 2, 2, 2, 3, 3,
                // 3, 3. Roots 0, 3 and 6 are chosen, three in all.
                if ((long)Math.Ceiling((i + 1) * stride) > (long)Math.Ceiling(i * stride))
                {
                    chosen.Add(roots[i]);
                }
            }

            // Each ray is kept when the root it walks up to was chosen, so a child ray appears
            // only together with its root.
            return rays.Where(ray =>
            {
                FX64_LightRay root = ray;

                while (root.ParentRay != null)
                {
                    root = root.ParentRay;
                }

                return chosen.Contains(root);
            }).ToList();
        }

        internal void DrawClientGraphics(FX64_Beam argDataSet, string LightSourceGUID)
        {
            // The timer is stopped at the end of the method, but the early returns inside the try
            // leave before reaching that point.
            FX64_LogLightSim.DrawClientGraphics.Start();

            try
            {
                if (argDataSet.Rays == null)
                {
                    return;
                }

                // An empty preview list, for example when the preview count is 0, ends the method
                // without creating any graphics objects.
                List<FX64_LightRay> previewRays = SelectPreviewRays(argDataSet.Rays);

                if (previewRays.Count == 0)
                {
                    return;
                }

                GraphicsDataSets DataSets = null;

                // The same id is used later by ShowClientGraphics and HideClientGraphics to find
                // these graphics again.
                string id = @"FX64_LambdaSpectLight_" + LightSourceGUID;

                DataSets = oAsm.GraphicsDataSetsCollection.AddNonTransacting(id);

                // Every line set for this light source is attached to this one node, so its
                // visibility controls them all.
                GraphicsNode oGraphicsNode = oAsm.ComponentDefinition.ClientGraphicsCollection.AddNonTransacting(id).AddNode(1);

                // The node starts hidden when the light display setting is off.
                oGraphicsNode.Visible = FX64_Utility.LambdaSpectApplication.GeneralSettings.LightOn;

                GraphicsCoordinateSet oSet = null;
                double[] oCoords = new double[0];
                GraphicsColorSet oColorSet= null;
                Color StartColor = Color.White;

                List<double> coords = null;

                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateColors)
                {
                    FX64_LogLightSim.LightSimNotificationEvent.Start();
                    LightSimNotificationEvent.Invoke("Calculate Color/Linesets...");
                    FX64_LogLightSim.LightSimNotificationEvent.Stop();

                    Dictionary<int, Color> colorBySubRayColorID = new Dictionary<int, Color>();
                    // Colour IDs are taken from all rays, not just the preview subset, so colours
                    // are assigned for IDs that may never be drawn.
                    int[] subRayColorIDs = argDataSet.Rays.SelectMany(ray => ray.SubRays).Select(sr => sr.SubRayColorID).Distinct().ToArray();
                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion && FX64_Utility.LambdaSpectApplication.GeneralSettings.FakeColorDispersion)
                    {
                        Bitmap colormap = Properties.Resources.HeatSpectrum;
                        // Only spectra with at least one positive-intensity wave decide the
                        // wavelength range used to scale into the colour map.
                        var pertinentWaves = argDataSet.SubRaySpectrums.Where(spec => spec.Value.Waves.Count > 0 && spec.Value.Waves.Any(w => w.Intensity > 0));
                        double minL = pertinentWaves.Min(item => item.Value.Waves.Where(w => w.Intensity > 0).Min(w => w.Length));
                        double maxL = pertinentWaves.Max(item => item.Value.Waves.Where(w => w.Intensity > 0).Max(w => w.Length));
                        Wave theWave = null;
                        foreach (int subRayColorID in subRayColorIDs)
                        {
                            if (argDataSet.SubRaySpectrums.ContainsKey(subRayColorID) && argDataSet.SubRaySpectrums[subRayColorID].SpectrumType == FX64_Spectrum.eSpectrumType.monochromatic)
                            {
                                // check supposed to be monochromatic
                                theWave = argDataSet.SubRaySpectrums[subRayColorID].Waves.FirstOrDefault(w => w.Intensity > 0);
                                if (theWave != null)
                                {
                                    // The wavelength is scaled onto rows 0–255 of the first pixel
                                    // column, with short wavelengths near row 255. For example,
                                    // with range 400–700 and a wave at 550, the scaled value is
                                    // 150·255/300 = 127.5, which Convert.ToInt32 rounds to 128,
                                    // giving row 127. A zero-width range always gives row 255.
                                    colorBySubRayColorID.Add(subRayColorID, colormap.GetPixel(0, 255 - (maxL > minL ? Convert.ToInt32((theWave.Length - minL) * 255 / (maxL - minL)) : 0)));
                                }
                            else
                                {
                                    // criteria not met resort to white
                                    colorBySubRayColorID.Add(subRayColorID, Color.White);
                                }
                            }
                            else
                            {
                                // overcomplicated to mix colors of a dispersed light beam I believe it would be better to mix waves into a single starting color
                                colorBySubRayColorID.Add(subRayColorID, Color.White);
                            }
                        }
                    }
                    else
                    {
                        // In this branch an ID with no spectrum entry gets no colour at all. Its
                        // segments are then skipped when lines are collected.
                        foreach (int subRayColorID in subRayColorIDs)
                        {
                            if (argDataSet.SubRaySpectrums.ContainsKey(subRayColorID))
                            {
                                if (argDataSet.SubRaySpectrums[subRayColorID].UseOverrideColor)
                                {
                                    colorBySubRayColorID.Add(subRayColorID, argDataSet.SubRaySpectrums[subRayColorID].OverrideColor.AsSystemDrawingColor());
                                }
                                else
                                {
                                    colorBySubRayColorID.Add(subRayColorID, FX64_SpectralColor.GetColorFromSpectrum(argDataSet.SubRaySpectrums[subRayColorID]));
                                }
                            }
                        }
                    }
                    subRayColorIDs = null;

                    int colorsetCount = 1;

                    // Mixing is used except when fake dispersion colouring is active. In that case
                    // each segment keeps its own heat-map colour.
                    bool useSubRayColor = !FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion || !FX64_Utility.LambdaSpectApplication.GeneralSettings.FakeColorDispersion;

                    var colorMixer = new FX64_RayColorMixer(argDataSet, colorBySubRayColorID);
                    // Segments are grouped by a six-long key built from their endpoints. The first
                    // segment seen supplies the drawn geometry, and the list gathers the colour ID
                    // of every segment that shares the key, repeats included.
                    var mixableSegments = new Dictionary<(long, long, long, long, long, long), (FX64_SubRay, List<int>)>();
                    Dictionary<Color, List<double>> coordsByColor = new Dictionary<Color, List<double>>();

                    // Appends one segment as six doubles, start point then end point, to the list
                    // for its colour. Each colour therefore ends up with its own flat coordinate
                    // array.
                    void AddLine(Color color, FX64_SubRay segment)
                    {
                        if (!coordsByColor.TryGetValue(color, out var cList))
                        {
                            coordsByColor.Add(color, cList = new List<double>());
                        }
                        cList.Add(segment.StartVertex[0]);
                        cList.Add(segment.StartVertex[1]);
                        cList.Add(segment.StartVertex[2]);

                        cList.Add(segment.EndVertex[0]);
                        cList.Add(segment.EndVertex[1]);
                        cList.Add(segment.EndVertex[2]);
                    }

                    foreach (var ray in previewRays)
                    {
                        foreach (var seg in ray.SubRays)
                        {
                            // Segments whose colour ID has no assigned colour are left out of the
                            // drawing altogether.
                            if (!colorBySubRayColorID.TryGetValue(seg.SubRayColorID, out _))
                            {
                                continue;
                            }

                            if (!useSubRayColor)
                            {
                                AddLine(colorBySubRayColorID[seg.SubRayColorID], seg);
                            }
                            else
                            {
                                var key = FX64_RayColorMixer.Key(seg.StartVertex, seg.EndVertex);

                                if (!mixableSegments.TryGetValue(key, out var combined))
                                {
                                    mixableSegments.Add(key, combined = (seg, new List<int>()));
                                }

                                combined.Item2.Add(seg.SubRayColorID);
                            }
                        }
                    }

                    foreach (var combined in mixableSegments.Values)
                    {
                        // Each merged segment is drawn once, in the colour mixed from every
                        // sub-ray ID that landed on it.
                        AddLine(colorMixer.Mix(combined.Item2), combined.Item1);
                    }
                    mixableSegments = null;
                    // Builds one LineGraphics per distinct colour. Its coordinate set and colour
                    // set each take the next free id within DataSets.
                    int numLinesets = coordsByColor.Count;
                    foreach (var colorWithCoords in coordsByColor.Keys)
                    {
                        FX64_LogLightSim.LightSimNotificationEvent.Start();
                        LightSimProgressEvent.Invoke("Calculate Linesets ", colorsetCount, numLinesets);
                        FX64_LogLightSim.LightSimNotificationEvent.Stop();
                        
                        oSet = DataSets.CreateCoordinateSet(DataSets.Count + 1);
                        coords = coordsByColor[colorWithCoords];
                        oCoords = coords.ToArray();
                        // The coordinate array is flat, three doubles per point and two points per
                        // segment.
                        oSet.PutCoordinates(ref oCoords);

                        LineGraphics oLineGraphics = oGraphicsNode.AddLineGraphics();

                        oLineGraphics.CoordinateSet = oSet;

                        // Count has already grown by the coordinate set created above, so the ids
                        // interleave. On an empty collection the first colour gets coordinate set
                        // 1 and colour set 2, the second colour gets 3 and 4, and so on.
                        oColorSet = DataSets.CreateColorSet(DataSets.Count + 1);
                        // A single entry at index 1 gives every line in this set the same colour.
                        oColorSet.Add(1, colorWithCoords.R, colorWithCoords.G, colorWithCoords.B);
                        oLineGraphics.ColorSet = oColorSet;

                        colorsetCount++;
                    }
                    // The large coordinate lists are dropped before the forced collection so that
                    // it can reclaim them.
                    coordsByColor = null;
                    coords = null;
                    oCoords = null;
                    GC.Collect();
                }
                else
                {
                    // Without colour calculation every segment of every preview ray goes into one
                    // coordinate set with the fixed id 1.
                    oSet = DataSets.CreateCoordinateSet(1);
                    coords = new List<double>();

                    for (int i = 0; i < previewRays.Count; i++)
                    {
                        for (int j = 0; j < previewRays[i].SubRays.Count; j++)
                        {
                            coords.Add(previewRays[i].SubRays[j].StartVertex[0]);
                            coords.Add(previewRays[i].SubRays[j].StartVertex[1]);
                            coords.Add(previewRays[i].SubRays[j].StartVertex[2]);

                            coords.Add(previewRays[i].SubRays[j].EndVertex[0]);
                            coords.Add(previewRays[i].SubRays[j].EndVertex[1]);
                            coords.Add(previewRays[i].SubRays[j].EndVertex[2]);
                        }
                    }

                    oCoords = coords.ToArray();
                    coords = null;
                    oSet.PutCoordinates(ref oCoords);
                    oCoords = null;

                    LineGraphics oLineGraphics = oGraphicsNode.AddLineGraphics();

                    oLineGraphics.CoordinateSet = oSet;

                    // The colour set takes the fixed id 2, next to coordinate set 1, and uses the
                    // colour of the beam's initial spectrum for all lines.
                    oColorSet = DataSets.CreateColorSet(2);
                    oColorSet.Add(1, (byte)argDataSet.InitialSpectrum.SpectrumColor.R, (byte)argDataSet.InitialSpectrum.SpectrumColor.G, (byte)argDataSet.InitialSpectrum.SpectrumColor.B);
                    oLineGraphics.ColorSet = oColorSet;
                    GC.Collect();
                }

                // The view is refreshed so the new graphics appear at once.
                _invApp.ActiveView.Update();
            }
            catch (System.Exception)
            {
                // Any failure while building graphics is logged and swallowed, so the caller
                // continues. Objects already created before the failure stay in the assembly.
                FX64_Utility.Log("Exception: LightSimClass > DrawClientGraphics");
                FX64_LogLightSim.DrawClientGraphics.LogException();
            }
            FX64_LogLightSim.DrawClientGraphics.Stop();
        }

        private void ShowClientGraphics(string LightSourceGUID)
        {
            FX64_LogLightSim.ShowClientGraphics.Start();

            // When the light display setting is off, nothing is made visible and the timer is not
            // stopped.
            if (!FX64_Utility.LambdaSpectApplication.GeneralSettings.LightOn)
            {
                return;
            }

            try
            {
                // Each of the two places holding the graphics is set in its own try, so a failure
                // in one still lets the other be updated.
                oAsm.ComponentDefinition.ClientGraphicsCollection[@"FX64_LambdaSpectLight_" + LightSourceGUID].Visible = GraphicsVisibilityEnum.kGraphicsVisible;
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex, nameof(ShowClientGraphics));
            }

            try
            {
                // Uses the first client feature whose name contains the GUID. If none matches, the
                // null result throws and the failure is only logged.
                oAsm.ComponentDefinition.Features.ClientFeatures.OfType<ClientFeature>().FirstOrDefault(cf => cf.Name.Contains(LightSourceGUID)).Definition.ClientGraphicsCollection[@"FX64_LambdaSpectLight_" + LightSourceGUID].Visible = GraphicsVisibilityEnum.kGraphicsVisible;
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex, nameof(ShowClientGraphics));
            }

            _invApp.ActiveView.Update();
            FX64_LogLightSim.ShowClientGraphics.Stop();
        }

        private void HideClientGraphics(string LightSourceGUID)
        {
            // Unlike the show path, hiding does not check the light display setting, so graphics
            // can always be hidden.
            FX64_LogLightSim.HideClientGraphics.Start();
            try
            {
                oAsm.ComponentDefinition.ClientGraphicsCollection[@"FX64_LambdaSpectLight_" + LightSourceGUID].Visible = GraphicsVisibilityEnum.kGraphicsInvisible;
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex, nameof(HideClientGraphics));
            }

            try
            {
                // Mirrors the show path for the client feature copy of the graphics, with the same
                // first-match lookup and logging.
                oAsm.ComponentDefinition.Features.ClientFeatures.OfType<ClientFeature>().FirstOrDefault(cf => cf.Name.Contains(LightSourceGUID)).Definition.ClientGraphicsCollection[@"FX64_LambdaSpectLight_" + LightSourceGUID].Visible = GraphicsVisibilityEnum.kGraphicsInvisible;
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex, nameof(HideClientGraphics));
            }

            _invApp.ActiveView.Update();
            FX64_LogLightSim.HideClientGraphics.Stop();
        }

        internal void ShowClientGraphics()
        {
            FX64_LogLightSim.ShowClientGraphics.Start();

            // Applies the per-source overload to each registered light source in turn. Each call
            // refreshes the view on its own.
            foreach (FX64_ILightSource ls in LightSources)
            {
                ShowClientGraphics(ls.LightSourceGUID);
            }

            FX64_LogLightSim.ShowClientGraphics.Stop();
        }

        internal void HideClientGraphics()
        {
            FX64_LogLightSim.HideClientGraphics.Start();
            // Hides each light source's graphics in turn. Failures are logged inside the
            // per-source call, so one failure does not stop the loop.
            foreach (FX64_ILightSource ls in LightSources)
            {
                HideClientGraphics(ls.LightSourceGUID);
            }
            FX64_LogLightSim.HideClientGraphics.Stop();
        }

        #endregion cache        

        /// <summary>
        /// Holds the optic settings of one face, with empty strings, zero densities and
        /// percentages, and null order lists as defaults.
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
                // The specular weight defaults to 100.
                SpecularWeight = 100;
                GratingType = frmOpticGrating.eGratingTypeEnum.None;
                GrooveDensityX = 0;
                GrooveDensityY = 0;
                TransmissionPercent = 0;
                ReflectionPercent = 0;
                // Both maximum diffraction orders start at -1 rather than 0.
                MaxDiffractionOrderX = -1;
                MaxDiffractionOrderY = -1;
                DiffractionOrdersX = null;
                DiffractionOrdersY = null;
            }
        }

        /// <summary>
        /// One animated segment, with its colour ID and its endpoints flattened into six doubles in
        /// the same start-then-end layout as the drawn coordinate lists.
        /// </summary>
        private struct AnimationStepElement
        {
            public int ColorID;
            public double[] coords;
            public AnimationStepElement(int colorId, double[] startPoint, double[] endPoint)
            {
                this.ColorID = colorId;
                // Only the first three entries of each point are copied, so longer arrays are
                // truncated and shorter ones throw.
                this.coords = new[] {
                   startPoint[0], startPoint[1], startPoint[2],
                   endPoint[0], endPoint[1], endPoint[2],
               };
            }
        }

        /// <summary>
        /// One white timeline entry that grows from <see cref="Start"/> to <see cref="End"/>.
        /// <see cref="Parts"/> are (fromT, toT, colorId) stripes in tNorm space; order — and
        /// therefore which color wins where two of them overlap — is the mixed-color result
        /// (T-0019).
        /// </summary>
        private sealed class GrowthLine
        {
            /// <summary>
            /// Stripe order is kept as added, since the order decides which colour wins where
            /// stripes overlap.
            /// </summary>
            public readonly List<(double FromT, double ToT, int ColorId)> Parts = new List<(double FromT, double ToT, int ColorId)>();
            /// <summary>
            /// First starts at double.MaxValue, while Last, Start, End and FullColor keep their
            /// default values until assigned.
            /// </summary>
            public double First = double.MaxValue;
            public double[] Start;
            public double[] End;
            public double Last;
            public Color? FullColor;
        }

        /// <summary>
        /// Pairs one light source's GUID with its sequence of beam frames.
        /// </summary>
        internal class LightSourceAnimation
        {
            public FX64_Beam[] Animation { get; set; }

            public string LightSourceGUID { get; set; }

            public LightSourceAnimation(FX64_Beam[] argAnimation, string argLightSourceGUID)
            {
                this.Animation = argAnimation;

                this.LightSourceGUID = argLightSourceGUID;
            }
        }
    }
}
