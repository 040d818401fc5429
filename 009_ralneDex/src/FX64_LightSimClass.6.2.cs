/*
 * Builds and plays a colour-coded line animation of traced light beams in the Inventor view, and
 * turns traced rays into fixed work points and work axes. DrawAnimation first maps each colour ID
 * to a display colour. It then regroups each step's segment coordinates by colour and drops a
 * colour whose segments match another colour in the same step. Next it creates one LineGraphics
 * per colour and rewrites those line sets frame by frame, either one step at a time or as a
 * sliding window of ImpulsLength steps. CreateWorkFeatures walks each ray and its parent chain
 * through RecurseVertices and RecurseSubRays, which share counters and a timestamp for naming, and
 * gathers the created features into a browser folder.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ralneDex.Controls;
using ralneDex.Classes;

namespace ralneDex
{
    public partial class FX64_LightSimClass
    {
        /// <summary>
        /// Each value of AnimationData holds one step's elements. Steps are numbered 0..n-1 in the
        /// order the dictionary's values are enumerated, not by their keys. The method fills and
        /// then nulls several class fields (ColorsByID, AllStepCoordsSortedByColor,
        /// ColorToLineSetMap and others). It reads the Counter and Increment fields to drive
        /// playback direction and stepping.
        /// </summary>
        private void DrawAnimation(FX64_Beam animationBeam, Dictionary<int, List<AnimationStepElement>> AnimationData)
        {
            FX64_Utility.Log("DrawAnimation init");
            FX64_LogLightSim.DrawAnimation.Start();
            FX64_Utility.Log("DrawAnimation Start");

            FX64_LogLightSim.LightSimNotificationEvent.Start();
            wy("Prepare Animation Graphics...");
            FX64_LogLightSim.LightSimNotificationEvent.Stop();

            FX64_Utility.Log("HideClientGraphics");
            HideClientGraphics();

            LineGraphics oLine = null;
            GraphicsCoordinateSet oCoordSet = null;
            double[] dLineCoordinates = new double[0];
            GraphicsColorSet oColorSet = null;
            Color oColor = Color.White;
            ColorsByID = new Dictionary<int, Color>();
            // Distinct runs per step and again over all steps, so each colour ID appears once and
            // ColorsByID.Add below never meets a duplicate key. Two IDs may still map to the same
            // Color; their segments then merge into one list within each step.
            allColorIDs = AnimationData.Values.SelectMany(list => list.Select(an => an.ColorID).Distinct()).Distinct().ToArray();
            FX64_Utility.Log("allColorIDs.Length " + allColorIDs.Length);
            foreach (int colorid in allColorIDs)
            {
                // An override colour on the sub-ray spectrum takes precedence; otherwise the
                // colour is computed from the spectrum. SubRaySpectrums is indexed directly by the
                // colour ID.
                if (animationBeam.SubRaySpectrums[colorid].UseOverrideColor)
                {
                    ColorsByID.Add(colorid, animationBeam.SubRaySpectrums[colorid].OverrideColor.AsSystemDrawingColor());
                }
                else
                {
                    ColorsByID.Add(colorid, FX64_SpectralColor.GetColorFromSpectrum(animationBeam.SubRaySpectrums[colorid]));
                }
            }
            allColorIDs = null;
            // Maps step index (0..n-1) to that step's own colour-to-coordinates lists.
            AllStepCoordsSortedByColor = new Dictionary<int, Dictionary<Color, List<double>>>();
            StepCoordsSortedByColor = null;

            int s = 0;
            foreach (List<AnimationStepElement> list in AnimationData.Values)
            {
                // A fresh dictionary per step, stored as-is in AllStepCoordsSortedByColor, so each
                // step owns its own map.
                StepCoordsSortedByColor = new Dictionary<Color, List<double>>();
                foreach (AnimationStepElement AnimEle in list)
                {
                    if (!StepCoordsSortedByColor.ContainsKey(ColorsByID[AnimEle.ColorID]))
                    {
                        StepCoordsSortedByColor.Add(ColorsByID[AnimEle.ColorID], new List<double>());
                    }
                    // Coordinates are appended as a flat list of doubles. All elements of the same
                    // colour in a step end up in one list, in element order.
                    StepCoordsSortedByColor[ColorsByID[AnimEle.ColorID]].AddRange(AnimEle.coords);
                }
                AllStepCoordsSortedByColor.Add(s, StepCoordsSortedByColor);
                s++;
            }

            // Remove Duplicate Coords
            if (AllStepCoordsSortedByColor.Count > 0 && AllStepCoordsSortedByColor[0].Count > 0)
            {
                // The reference colour is the first key enumerated in step 0. In every step that
                // contains it, if its coordinate list equals another colour's list in that step,
                // the reference colour's entry is removed so only the other colour draws that
                // geometry. Other colours are not checked against each other.
                Color initialColor = AllStepCoordsSortedByColor[0].Keys.First();
                for (int a = 0; a < AllStepCoordsSortedByColor.Count; a++)
                {
                    if (AllStepCoordsSortedByColor[a].ContainsKey(initialColor))
                    {
                        if (CheckForDuplicateCoordSet(AllStepCoordsSortedByColor[a], initialColor))
                        {
                            AllStepCoordsSortedByColor[a].Remove(initialColor);
                            FX64_Utility.Log("CheckForDuplicateCoordSet - " + a);
                        }
                    }
                }
            }
            FX64_Utility.Log("AllStepCoordsSortedByColor sum " + AllStepCoordsSortedByColor.Sum(item => item.Value.Sum(subitem => subitem.Value.Count)));

            // StepCoordsSortedByColor still references the last step's dictionary, which is also
            // stored in AllStepCoordsSortedByColor. Only the reference is dropped, so the last
            // step keeps its segments.
            StepCoordsSortedByColor = null;
            ColorsByID.Clear();
            ColorToLineSetMap = new Dictionary<Color, LineGraphics>();
            // The distinct colours left across all steps after duplicate removal decide how many
            // line sets exist; a colour removed from every step gets none.
            allUsedColors = AllStepCoordsSortedByColor.Values.SelectMany(item => item.Keys).Distinct().ToArray();
            for (int i = 0; i < allUsedColors.Length; i++)
            {
                // The coordinate set and colour set share the id i + 1, so ids start at 1 and each
                // colour gets its own pair. The colour set holds a single entry, the RGB of that
                // colour, and the LineGraphics is mapped from its Color for the frame loops.
                oCoordSet = oDataSets.CreateCoordinateSet(i + 1);
                oLine = oLineNode.AddLineGraphics();
                oLine.CoordinateSet = oCoordSet;
                oColorSet = oDataSets.CreateColorSet(i + 1);
                oColorSet.Add(1, allUsedColors[i].R, allUsedColors[i].G, allUsedColors[i].B);
                oLine.ColorSet = oColorSet;
                ColorToLineSetMap.Add(allUsedColors[i], oLine);
            }
            allUsedColors = null;

            // An empty array passed by ref to PutCoordinates blanks a line set before it is
            // refilled.
            double[] dLineCoordinatesEmpty = new double[0];

            // Impulslänge 0 in Ausbreitungsrichtung (unbewegt)

            if (AnimationSettings.ImpulsLength == 0)
            {
                FX64_Utility.Log("AnimationSettings.ImpulsLength == 0");
                dLineCoordinatesEmpty = new double[0];

                // Every line set is blanked before the first frame, so nothing from earlier
                // coordinates shows.
                foreach (LineGraphics line in ColorToLineSetMap.Values)
                {
                    oLine = line;
                    oLine.CoordinateSet.PutCoordinates(ref dLineCoordinatesEmpty);
                }

                List<int> IncrementStepList = null;
                int numberOfSteps = AllStepCoordsSortedByColor.Keys.Count;
                dLineCoordinates = new double[0];
                Color oCurrentColor;
                ColorCoordsByStep = new List<Dictionary<Color, List<double>>>();

                // Step mode shows one frame per step, drawing only that step's segments. Counter
                // starts at 0 for a positive Increment and at the last index for a negative one.
                // Bounds come from the animationData field's Count, while frames index
                // AllStepCoordsSortedByColor, which is built from the AnimationData parameter.
                overallStepsCount = animationData.Count;
                int t = 0;
                if (Increment < 0)
                    t = animationData.Count - 1;
                // Counter and Increment are fields, so each pass uses their current values. With a
                // negative Increment, Counter falls and Counter < Count stays true; the Counter >=
                // 0 guard skips drawing once it goes negative.
                for (this.Counter = t; this.Counter < animationData.Count; this.Counter += this.Increment)
                {
                    FX64_Utility.Log("Counter: " + Counter + " Increment: " + Increment);
                    if (this.Counter >= 0)
                    {
                        wy("Drawing Animation (" + Counter + "/" + animationData.Count + ")");
                        // Each frame first blanks every line set, so colours absent from this step
                        // vanish, then fills only the colours the step contains.
                        foreach (LineGraphics line in ColorToLineSetMap.Values)
                        {
                            oLine = line;
                            oLine.CoordinateSet.PutCoordinates(ref dLineCoordinatesEmpty);
                        }
                        foreach (Color color in ColorToLineSetMap.Keys)
                        {
                            oCurrentColor = color;
                            if (AllStepCoordsSortedByColor[Counter].ContainsKey(oCurrentColor))
                            {
                                dLineCoordinates = AllStepCoordsSortedByColor[Counter][oCurrentColor].ToArray();

                                // PutCoordinates, the visibility flags and the later view update
                                // run under a lock on the application object. This excludes any
                                // other code that locks the same object while these Inventor
                                // objects change.
                                lock (FX64_Utility.InvApp)
                                {
                                    ColorToLineSetMap[oCurrentColor].CoordinateSet.PutCoordinates(ref dLineCoordinates);
                                    oClientGraphics.Visible = GraphicsVisibilityEnum.kGraphicsPropertiesVisible | GraphicsVisibilityEnum.kGraphicsSceneVisible | GraphicsVisibilityEnum.kGraphicsBodyHiddenEdgesVisible | GraphicsVisibilityEnum.kGraphicsBodyOccludedEdgesVisible;
                                }
                            }
                        }
                        lock (FX64_Utility.InvApp)
                        {
                            FX64_Utility.InvApp.ActiveView.Update();
                        }
                        // When SaveFrames is on and an animation object exists, each drawn frame
                        // is captured after the view update.
                        if (SaveFrames && currentAnimation != null)
                        {
                            currentAnimation.CreateAnimationFrames(oAsm);
                        }
                    }
                    // xa is called near either end. With Increment 1 and 10 steps, Counter 9
                    // satisfies 9 >= 10 - 1 and calls xa(0); with Increment 2, Counter 8 already
                    // does. Going backwards, xa receives the step count once Counter drops below
                    // Increment. Any exception from xa is swallowed.
                    if ((Increment > 0 && Counter >= animationData.Count - Increment))
                    {
                        try
                        {
                            xa(0);
                        }
                        catch { }
                    }
                    else if ((Increment < 0 && Counter < Increment))
                    {
                        try
                        {
                            xa(animationData.Count);
                        }
                        catch { }
                    }
                }
                FX64_Utility.Log("Clean Up - IncrementStepList.Clear()...");
                // The maps are emptied here, and both branches then share the nulling below.
                ColorToLineSetMap.Clear();
                AllStepCoordsSortedByColor.Clear();
            }
            else
            {
                // Impulse mode builds, for each frame, the list of step indices shown together: a
                // window of up to ImpulsLength consecutive steps that slides in, across and out.
                // For 5 steps and length 3, totalLoopCount is 7 and the frames are [0], [0,1],
                // [0,1,2], [1,2,3], [2,3,4], [3,4], [4].
                List<List<int>> ImpulseStepList = new List<List<int>>();
                List<int> IndicesToInclude = null;
                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                int numberOfSteps = AllStepCoordsSortedByColor.Keys.Count;
                int stepsPerCycle = AnimationSettings.ImpulsLength;
                int totalLoopCount = numberOfSteps + stepsPerCycle - 1;
                for (int j = 0; j < totalLoopCount; j++)
                {
                    // This is the leading edge: steps 0..j, capped at the last step. A length
                    // longer than the step count, e.g. 2 steps and length 4, gives [0], [0,1],
                    // [0,1], [0,1] and then the tail [1].
                    if (j < stepsPerCycle)
                    {
                        IndicesToInclude = new List<int>();
                        for (int k = 0; k <= j && k < numberOfSteps; k++)
                            IndicesToInclude.Add(k);
                    }
                    else if (totalLoopCount < j + stepsPerCycle)
                    {
                        // This branch is reached once j passes the last step index, since
                        // totalLoopCount < j + L reduces to j > n - 1. The window's tail then runs
                        // from j - L + 1 to the last step.
                        IndicesToInclude = new List<int>();
                        for (int k = j - stepsPerCycle + 1; k < numberOfSteps; k++)
                            IndicesToInclude.Add(k);
                    }
                    else
                    {
                        // Full window: the L steps ending at j.
                        IndicesToInclude = new List<int>();
                        for (int k = j - stepsPerCycle + 1; k <= j; k++)
                            IndicesToInclude.Add(k);
                    }
                    ImpulseStepList.Add(IndicesToInclude);
                }
                sw.Stop();
                FX64_Utility.Log("ImpulseStepList " + sw.Elapsed.ToString());

                List<double> tmpCoordinates = null;
                dLineCoordinates = new double[0];

                // Frames now index ImpulseStepList, so Counter, the loop bounds and the xa
                // arguments all use its count.
                overallStepsCount = ImpulseStepList.Count;
                int t = 0;
                if (Increment < 0)
                    t = ImpulseStepList.Count - 1;
                for (this.Counter = t; this.Counter < ImpulseStepList.Count; this.Counter += this.Increment)
                {
                    if (this.Counter >= 0)
                    {
                        wy("Drawing Animation (" + Counter + "/" + ImpulseStepList.Count + ")");
                        foreach (LineGraphics line in ColorToLineSetMap.Values)
                        {
                            oLine = line;
                            oLine.CoordinateSet.PutCoordinates(ref dLineCoordinatesEmpty);
                        }
                        foreach (Color color in ColorToLineSetMap.Keys)
                        {
                            Color oCurrentColor = color;
                            // For each colour, the coordinates of every window step that has that
                            // colour are concatenated in window order and written to that colour's
                            // single line set. Colours absent from all window steps stay blank.
                            tmpCoordinates = new List<double>();
                            for (int i = 0; i < ImpulseStepList[Counter].Count; i++)
                            {
                                if (AllStepCoordsSortedByColor[ImpulseStepList[Counter][i]].ContainsKey(oCurrentColor))
                                {
                                    tmpCoordinates.AddRange(AllStepCoordsSortedByColor[ImpulseStepList[Counter][i]][oCurrentColor]);
                                }
                            }
                            dLineCoordinates = tmpCoordinates.ToArray();
                            lock (FX64_Utility.InvApp)
                            {
                                ColorToLineSetMap[oCurrentColor].CoordinateSet.PutCoordinates(ref dLineCoordinates);
                                oClientGraphics.Visible = GraphicsVisibilityEnum.kGraphicsPropertiesVisible | GraphicsVisibilityEnum.kGraphicsSceneVisible | GraphicsVisibilityEnum.kGraphicsBodyHiddenEdgesVisible | GraphicsVisibilityEnum.kGraphicsBodyOccludedEdgesVisible;
                            }
                            // ToArray has already copied the values, so clearing the list leaves
                            // the array given to PutCoordinates unchanged.
                            tmpCoordinates.Clear();
                        }

                        lock (FX64_Utility.InvApp)
                        {
                            FX64_Utility.InvApp.ActiveView.Update();
                        }
                        if (SaveFrames && currentAnimation != null)
                        {
                            currentAnimation.CreateAnimationFrames(oAsm);
                        }
                    }
                    if ((Increment > 0 && Counter >= ImpulseStepList.Count - Increment))
                    {
                        try
                        {
                            xa(0);
                        }
                        catch { }
                    }
                    else if ((Increment < 0 && Counter < Increment))
                    {
                        try
                        {
                            xa(ImpulseStepList.Count);
                        }
                        catch { }
                    }
                }
                FX64_Utility.Log("Clean Up - ImpulseStepList.Clear() ... ");
                ImpulseStepList.Clear();
                ColorToLineSetMap.Clear();
                AllStepCoordsSortedByColor.Clear();
            }
            FX64_Utility.Log("Clean Up - dLineCoordinates = null ...");
            // Fields are nulled and a full collection is forced, so the per-step coordinate lists
            // can be reclaimed after playback.
            dLineCoordinates = null;
            AllStepCoordsSortedByColor = null;
            StepCoordsSortedByColor = null;
            ColorToLineSetMap = null;
            allUsedColors = null;
            ColorsByID = null;
            GC.Collect();
            FX64_LogLightSim.DrawAnimation.Stop();
            FX64_Utility.Log("DrawAnimation Finished");
        }

        /// <summary>
        /// Returns true when the initial colour's list matches any other colour's list in the same
        /// step under CoordsEqual at 6 decimals, and false when it is the only colour. Indexing by
        /// initialColor throws if it is not a key, so the caller checks ContainsKey first.
        /// </summary>
        private bool CheckForDuplicateCoordSet(Dictionary<Color, List<double>> dictionary, Color initialColor)
        {
            List<double> initialColorSetCoords = dictionary[initialColor];
            foreach (List<double> compareCoords in dictionary.Where(item => !item.Key.Equals(initialColor)).Select(item => item.Value))
            {
                if (CoordsEqual(compareCoords, initialColorSetCoords, 6))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Collects the indices of every six-value segment in the initial colour's list that also
        /// occurs under some other colour, then removes them from that list in place. The list
        /// returned is the dictionary's own list. Indices are removed in descending order so each
        /// removal leaves the lower indices valid.
        /// </summary>
        [Obsolete]
        private List<double> RemoveDuplicateCoords(Dictionary<Color, List<double>> dictionary, Color initialColor)
        {
            List<double> initialColorSetCoords = dictionary[initialColor];
            List<int> duplicateIndices = new List<int>();

            foreach (List<double> compareCoords in dictionary.Where(item => !item.Key.Equals(initialColor)).Select(item => item.Value))
            {
                SyncCoords(ref duplicateIndices, initialColorSetCoords, compareCoords);
            }
            duplicateIndices = duplicateIndices.OrderByDescending(ind => ind).ToList();
            foreach (int i in duplicateIndices)
            {
                initialColorSetCoords.RemoveAt(i);
            }
            return initialColorSetCoords;
        }

        /// <summary>
        /// Compares the lists six doubles at a time, i.e. two xyz points per segment, with each
        /// value rounded to 6 decimals. A matching segment adds all six of its indices to
        /// duplicateIndices. A segment whose start index is already listed is skipped, so no index
        /// is added twice.
        /// </summary>
        [Obsolete]
        private void SyncCoords(ref List<int> duplicateIndices, List<double> initialColorSetCoords, List<double> compareCoords)
        {
            for (int i = 0; i < compareCoords.Count; i += 6)
            {
                for (int j = 0; j < initialColorSetCoords.Count; j += 6)
                {
                    if (duplicateIndices.Contains(j))
                        continue;
                    if (Math.Round(initialColorSetCoords[j], 6).Equals(Math.Round(compareCoords[i], 6)) &&
                        Math.Round(initialColorSetCoords[j + 1], 6).Equals(Math.Round(compareCoords[i + 1], 6)) &&
                        Math.Round(initialColorSetCoords[j + 2], 6).Equals(Math.Round(compareCoords[i + 2], 6)) &&
                        Math.Round(initialColorSetCoords[j + 3], 6).Equals(Math.Round(compareCoords[i + 3], 6)) &&
                        Math.Round(initialColorSetCoords[j + 4], 6).Equals(Math.Round(compareCoords[i + 4], 6)) &&
                        Math.Round(initialColorSetCoords[j + 5], 6).Equals(Math.Round(compareCoords[i + 5], 6)))
                    {
                        duplicateIndices.Add(j);
                        duplicateIndices.Add(j + 1);
                        duplicateIndices.Add(j + 2);
                        duplicateIndices.Add(j + 3);
                        duplicateIndices.Add(j + 4);
                        duplicateIndices.Add(j + 5);
                    }
                }
            }
        }

        /// <summary>
        /// Lists of different length are never equal; otherwise each pair is compared after
        /// rounding to iDecimalPrecision places. With 6, 1.0000004 and 1.0000001 both become 1.0
        /// and match. By contrast, 0.0000004 and 0.0000006 round to 0 and 0.000001 and do not
        /// match.
        /// </summary>
        private bool CoordsEqual(List<double> compareCoords, List<double> initialColorSetCoords, int iDecimalPrecision)
        {
            if (compareCoords.Count != initialColorSetCoords.Count)
                return false;

            for (int i = 0; i < compareCoords.Count; i++)
            {
                if (!(Math.Round(compareCoords[i], iDecimalPrecision)).Equals(Math.Round(initialColorSetCoords[i], iDecimalPrecision)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Finds the first light source whose GUID string equals the given one and draws its beam
        /// through the beam overload. An unknown GUID draws nothing, and any exception is logged
        /// rather than thrown.
        /// </summary>
        private void DrawClientGraphics(string LightSourceGUID)
        {
            try
            {
                FX64_ILightSource LightSource = LightSources.FirstOrDefault(item => item.LightsourceGUID.Equals(LightSourceGUID));
                if (LightSource != null)
                {
                    DrawClientGraphics(LightSource.LightBeam, LightSourceGUID);
                }
            }
            catch (Exception)
            {
                FX64_LogLightSim.DrawClientGraphics.LogException();
            }
        }

        /// <summary>
        /// For each non-null ray, creates work points from its vertices and work axes from its
        /// sub-rays, going from the ray's end back through each parent ray. ipt numbers the points
        /// and ia the axes, and both share one timestamp in the names. workfeatures collects every
        /// created feature for the browser folder. No features are created while oAsm is null.
        /// </summary>
        internal void CreateWorkFeatures(FX64_Beam Beam, string LightSourceGUID, ref Transaction workFeatureTrans)
        {
            FX64_LogLightSim.CreateWorkFeatures.Start();

            int ipt = 1;
            int ia = 1;

            string sTimeStamp = DateTime.Now.ToLongTimeString();
            workfeatures = new List<object>();

            foreach (FX64_LightRay ray in Beam.Rays)
            {
                if (ray != null && oAsm != null)
                {
                    RecurseVertices(ray, ray.Vertices[ray.Vertices.Count - 1], oAsm, ref ipt, sTimeStamp);
                    RecurseSubRays(ray, ray.SubRays[ray.SubRays.Count - 1].EndVertex, oAsm, ref ia, sTimeStamp);
                    // This is checked after each whole ray. If the stopper has exited, the
                    // transaction is ended and the user is asked whether to undo it; either way,
                    // no further rays are processed.
                    if (myCalculationStopper != null && myCalculationStopper.HasExited)
                    {
                        string msg = "";
                        if (FX64_Utility.Language == "Deutsch")
                        {
                            msg = "Das Einfügen der Strahlen als Arbeitsgeometrie wurde abgebrochen. Möchten Sie die bereits eingefügten Arbeitspunkte und -achsen rückgängig machen?";
                        }
                        else
                        {
                            msg = "The \"Rays to Workfeatures\" command was aborted. Undo the already created work features?";
                        }
                        workFeatureTrans.End();
                        if (System.Windows.Forms.MessageBox.Show(msg, "FX64 LambdaSpect", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes)
                        {
                            // UndoTransaction undoes the most recent transaction, which is the one
                            // just ended, and the view is then refreshed.
                            FX64_Utility.InvApp.TransactionManager.UndoTransaction();
                            FX64_Utility.InvApp.ActiveView.Update();
                        }
                        break;
                    }
                }
            }

            // Create Browser Folder "Ray Workfeatures x"

            try
            {
                // The browser nodes of all created features are gathered into one folder named
                // after the light source. Any failure here is swallowed, leaving the features in
                // place without a folder.
                var panes = FX64_Utility.InvApp.ActiveDocument.BrowserPanes.ActivePane;
                ObjectCollection items = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                foreach (var item in workfeatures)
                {
                    items.Add(panes.GetBrowserNodeFromObject(item));
                }
                string str_SourceName = LightSourceGUID;
                try
                {
                    // The source's component occurrence is found by its GUID attribute; index 1 is
                    // the first item, since Inventor collections start at 1. If the lookup fails
                    // or finds nothing, the GUID itself names the folder.
                    var lightsources = FX64_Utility.InvApp.ActiveDocument.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_GUID", LightSourceGUID);
                    if (lightsources.Count > 0)
                    {
                        str_SourceName = (lightsources[1] as ComponentOccurrence).Name;
                    }
                }
                catch { }
                FX64_Utility.InvApp.ActiveDocument.BrowserPanes.ActivePane.AddBrowserFolder("Ray Workfeatures " + str_SourceName, items);
            }
            catch { }

            FX64_LogLightSim.CreateWorkFeatures.Stop();
        }

        /// <summary>
        /// Walks the sub-rays from last to first and starts creating axes at the one whose end
        /// vertex matches startPoint under FX64_Math.PointEqual with argument 3; that sub-ray and
        /// every earlier one get an axis. Each axis is fixed at the start vertex along the
        /// start-to-end vector, sized to span both points, and named with i zero-padded to four
        /// digits, so 7 gives 0007. It then recurses into the parent ray with this ray's first
        /// start vertex, so the parent contributes only its part up to that point.
        /// </summary>
        private void RecurseSubRays(FX64_LightRay ray, double[] startPoint, AssemblyDocument oAsm, ref int i, string timestamp)
        {
            FX64_LogLightSim.RecurseSubRays.Start();
            // StartPosReached, data, p1, p2, v and ivAxis are class fields. The recursive call
            // comes only after the loop, so resetting StartPosReached there does not disturb this
            // loop.
            StartPosReached = false;
            data = new double[3];
            for (int j = ray.SubRays.Count - 1; j >= 0; j--)
            {
                try
                {
                    if (!StartPosReached && FX64_Math.PointEqual(ray.SubRays[j].EndVertex, startPoint, 3))
                    {
                        StartPosReached = true;
                    }
                    if (StartPosReached)
                    {
                        data = ray.SubRays[j].StartVertex;
                        p1.PutPointData(ref data);

                        data = ray.SubRays[j].EndVertex;
                        p2.PutPointData(ref data);

                        data = FX64_Math.VectorTo(ray.SubRays[j].StartVertex, ray.SubRays[j].EndVertex);
                        v.PutVectorData(ref data);

                        ivAxis = oAsm.ComponentDefinition.WorkAxes.AddFixed(p1, v.AsUnitVector(), false) as WorkAxis;
                        ivAxis.SetSize(p1, p2);

                        workfeatures.Add(ivAxis);
                        ivAxis.Name = "FX64_LambdaSpect_WA:" + timestamp + ":" + string.Format("{0:0000}", i);
                        i++;
                    }
                }
                catch
                {
                    // A failure on one sub-ray is logged, and the walk continues with the next.
                    FX64_Utility.Log("Exception: LightSimClass > RecurseSubRays");
                    FX64_LogLightSim.RecurseSubRays.LogException();
                }
            }
            if (ray.ParentRay != null)
            {
                RecurseSubRays(ray.ParentRay, ray.SubRays[0].StartVertex, oAsm, ref i, timestamp);
            }
            FX64_LogLightSim.RecurseSubRays.Stop();
        }

        /// <summary>
        /// Performs the same backward walk as RecurseSubRays over vertices, creating one fixed work
        /// point per vertex from the matching one back to the first. The match uses ==, which on
        /// double[] compares references. The start vertex is therefore found only if startPoint is
        /// the same array instance held in this ray's list. The first call passes the ray's own
        /// last vertex, which always matches.
        /// </summary>
        private void RecurseVertices(FX64_LightRay ray, double[] startPoint, AssemblyDocument oAsm, ref int i, string timestamp)
        {
            FX64_LogLightSim.RecurseVertices.Start();
            StartPosReached = false;
            dPoint = new double[3];
            for (int j = ray.Vertices.Count - 1; j >= 0; j--)
            {
                try
                {
                    if (!StartPosReached && ray.Vertices[j] == startPoint)
                    {
                        StartPosReached = true;
                    }

                    if (StartPosReached)
                    {
                        dPoint = ray.Vertices[j];
                        p.PutPointData(ref dPoint);
                        ivPoint = oAsm.ComponentDefinition.WorkPoints.AddFixed(p, false) as WorkPoint;
                        workfeatures.Add(ivPoint);
                        ivPoint.Name = "FX64_LambdaSpect_WP:" + timestamp + ":" + string.Format("{0:0000}", i);

                        i++;
                    }
                }
                catch
                {
                    // A failure on one vertex is logged, and the walk continues with the next.
                    FX64_Utility.Log("Exception: LightSimClass > RecurseVertices");
                    FX64_LogLightSim.RecurseVertices.LogException();
                }
            }
            if (ray.ParentRay != null)
            {
                // The parent's walk starts at the array this ray holds as its first vertex.
                RecurseVertices(ray.ParentRay, ray.Vertices[0], oAsm, ref i, timestamp);
            }
            FX64_LogLightSim.RecurseVertices.Stop();
        }
    }
}
