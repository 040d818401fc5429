#define NEW_SERIAL

using Inventor;
using ralneDex.Classes;
using ralneDex.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Color = System.Drawing.Color;

namespace ralneDex
{
    /// <summary>
    /// Class to add work axes and work points
    /// at the different light ray joints
    /// and to draw light rays as client graphics.
    /// </summary>
    public partial class FX64_LightSimClass
    {
        #region ============================== METHODS ===============================

        #region -------------------------- DrawAnimation ---------------------------
        /// <summary>
        /// Draw the animated light rays of growth mode simulation as client graphics.
        /// </summary>
        void DrawAnimation(FX64_Beam animationBeam, Dictionary<int, List<AnimationStepElement>> AnimationData)
        {
            FX64_Utility.Log("DrawAnimation init");
            FX64_LogLightSim.DrawAnimation.Start();
            FX64_Utility.Log("DrawAnimation Start");
            FX64_LogLightSim.LightSimNotificationEvent.Start();
            LightSimNotificationEvent.Invoke("Prepare Animation Graphics...");
            FX64_LogLightSim.LightSimNotificationEvent.Stop();


            FX64_Utility.Log("HideClientGraphics");
            HideClientGraphics();
            //----------------------------------
            double[] dLineCoordinates = new double[0];

            ColorsByID = new Dictionary<int, Color>();
            allColorIDs =
            AnimationSettings.ImpulsLength == 0
                ? (from line in _growthLines
                   from part in line.Parts
                   select part.ColorId).Distinct().ToArray()
                : (from list in AnimationData.Values
                   from an in list
                   select an.ColorID).Distinct().ToArray();
            FX64_Utility.Log("allColorIDs.Length " + allColorIDs.Length);
            foreach (int item in allColorIDs)
            {
                if (animationBeam.SubRaySpectrums[item].UseOverrideColor)
                {
                    ColorsByID.Add(item, animationBeam.SubRaySpectrums[item].OverrideColor.AsSystemDrawingColor());
                }
                else
                {
                    ColorsByID.Add(item, FX64_SpectralColor.GetColorFromSpectrum(animationBeam.SubRaySpectrums[item]));
                }
            }
            allColorIDs = null;
            var R2MMgr = new FX64_RayColorMixer(animationBeam, new Dictionary<int, Color>(ColorsByID));
            AllStepCoordsSortedByColor = new Dictionary<int, Dictionary<Color, List<double>>>();
            StepCoordsSortedByColor = null;

            int TimeStepsCounter = 0;
            Dictionary<(long x, long y, long z, long x2, long y2, long z2), (double[] coords, List<int> colorIDs)> byPointPair;
            (long x, long y, long z, long x2, long y2, long z2) key;
            (double[] coords, List<int> colorIDs) subItem;
            Color mixedColor;

            foreach (var item2 in AnimationData.Values)
            {
                if (AnimationSettings.ImpulsLength == 0)
                {
                    break;
                }
                byPointPair = new Dictionary<(long x, long y, long z, long x2, long y2, long z2), (double[] coords, List<int> colorIDs)>();
                foreach (var subItem2 in item2)
                {
                    key = FX64_RayColorMixer.Key(subItem2.coords, new double[] { subItem2.coords[3], subItem2.coords[4], subItem2.coords[5] });
                    if (!byPointPair.TryGetValue(key, out subItem))
                    {
                        byPointPair.Add(key, subItem = (subItem2.coords, new List<int>()));
                    }
                    subItem.colorIDs.Add(subItem2.ColorID);
                }
                StepCoordsSortedByColor = new Dictionary<Color, List<double>>();
                foreach (var subItem2 in byPointPair.Values)
                {
                    mixedColor = R2MMgr.Mix(subItem2.colorIDs);
                    if (!StepCoordsSortedByColor.ContainsKey(mixedColor))
                    {
                        StepCoordsSortedByColor.Add(mixedColor, new List<double>());
                    }
                    StepCoordsSortedByColor[mixedColor].AddRange(subItem2.coords);
                }
                AllStepCoordsSortedByColor.Add(TimeStepsCounter, StepCoordsSortedByColor);
                TimeStepsCounter++;
            }
            FX64_Utility.Log("AllStepCoordsSortedByColor sum " + AllStepCoordsSortedByColor.Sum(item => item.Value.Sum(subitem => subitem.Value.Count)));
            StepCoordsSortedByColor = null;
            ColorsByID.Clear();

            ColorToLineSetMap = new Dictionary<Color, LineGraphics>();
            if (AnimationSettings.ImpulsLength == 0)
            {
                FX64_Utility.Log("AnimationSettings.ImpulsLength == 0");
                double[] emptyCoordinates = new double[0];
                overallStepsCount = animationData.Count;
                Counter = Increment < 0 ? animationData.Count - 1 : 0;
                while (Counter < animationData.Count)
                {
                        if (bStopAnimation)
                        {
                            break;
                        }
                        while (bPauseAnimation && !bStopAnimation)
                        {
                            Thread.Sleep(50);
                        }
                        if (bStopAnimation)
                        {
                            break;
                        }
                        FX64_Utility.Log("Counter: " + Counter + " Increment: " + Increment);
                        if (Counter >= 0)
                        {
                            LightSimNotificationEvent.Invoke("Drawing Animation (" + Counter + "/" + animationData.Count + ")");


                            // Sort coordinates by their color
                            Dictionary<Color, List<double>> TT = GrowthStep(Counter, R2MMgr);
                            // Clear graphics, that were not found in sorted coordinates
                            foreach (KeyValuePair<Color, LineGraphics> subRay2 in ColorToLineSetMap)
                            {
                                if (!TT.ContainsKey(subRay2.Key))
                                {
                                    subRay2.Value.CoordinateSet.PutCoordinates(ref emptyCoordinates);
                                }
                            }
                            // Draw known and new graphics
                            foreach (KeyValuePair<Color, List<double>> subRay2 in TT)
                            {
                                dLineCoordinates = subRay2.Value.ToArray();
                                lock (FX64_Utility.InvApp)
                                {
                                    AnimationLineSet(subRay2.Key).CoordinateSet.PutCoordinates(ref dLineCoordinates);
                                    oClientGraphics.Visible = GraphicsVisibilityEnum.kAllGraphicsVisible;
                                }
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
                        // Autoreset counter for endless growth loop
                        if (Increment > 0 && Counter >= animationData.Count - Increment)
                        {
                            try
                            {
                                LightSimAnimationEndOfLoopEvent.Invoke(0);
                            }
                            catch (Exception ex)
                            {
                                FX64_Utility.LogException(ex, "DrawAnimation");
                            }
                        }
                        else if (Increment < 0 && Counter < Increment)
                        {
                            try
                            {
                                LightSimAnimationEndOfLoopEvent.Invoke(animationData.Count);
                            }
                            catch (Exception ex)
                            {
                                FX64_Utility.LogException(ex, "DrawAnimation");
                            }
                        }
                        Counter += Increment;
                }
                FX64_Utility.Log("Clean Up - IncrementStepList.Clear()...");
                ColorToLineSetMap.Clear();
                AllStepCoordsSortedByColor.Clear();
            }
            else
            {
                var colors = AllStepCoordsSortedByColor.Values.SelectMany(item => item.Keys).Distinct();
                foreach (Color subRay2 in colors)
                {
                    AnimationLineSet(subRay2);
                }
                List<List<int>> ImpulseStepList = new List<List<int>>();
                List<int> tempIncrementList = null;
                Stopwatch st = new Stopwatch();
                st.Start();
                int count = AllStepCoordsSortedByColor.Keys.Count;
                int impLength = AnimationSettings.ImpulsLength;
                int c = count + impLength - 1;
                for (int i = 0; i < c; i++)
                {
                    if (i < impLength)
                    {
                        tempIncrementList = new List<int>();
                        for (int j = 0; j <= i && j < count; j++)
                        {
                            tempIncrementList.Add(j);
                        }
                    }
                    else if (c < i + impLength)
                    {
                        tempIncrementList = new List<int>();
                        for (int j = i - impLength + 1; j < count; j++)
                        {
                            tempIncrementList.Add(j);
                        }
                    }
                    else
                    {
                        tempIncrementList = new List<int>();
                        for (int j = i - impLength + 1; j <= i; j++)
                        {
                            tempIncrementList.Add(j);
                        }
                    }
                    ImpulseStepList.Add(tempIncrementList);
                }
                st.Stop();
                FX64_Utility.Log("ImpulseStepList " + st.Elapsed.ToString());
                List<double> templist = null;
                double[] emptyCoordinates = new double[0];
                overallStepsCount = ImpulseStepList.Count;
                Counter = Increment < 0 ? ImpulseStepList.Count - 1 : 0;
                while (Counter < ImpulseStepList.Count)
                {
                    if (bStopAnimation)
                    {
                        break;
                    }
                    while (bPauseAnimation && !bStopAnimation)
                    {
                        Thread.Sleep(50);
                    }
                    if (bStopAnimation)
                    {
                        break;
                    }
                    if (Counter >= 0)
                    {
                        LightSimNotificationEvent.Invoke("Drawing Animation (" + Counter + "/" + ImpulseStepList.Count + ")");

                        // Clear line
                        foreach (var value in ColorToLineSetMap.Values)
                        {
                            value.CoordinateSet.PutCoordinates(ref emptyCoordinates);
                        }
                        foreach (Color dLastLayerColor in ColorToLineSetMap.Keys)
                        {
                            templist = new List<double>();
                            for (int i = 0; i < ImpulseStepList[Counter].Count; i++)
                            {
                                if (AllStepCoordsSortedByColor[ImpulseStepList[Counter][i]].ContainsKey(dLastLayerColor))
                                {
                                    templist.AddRange(AllStepCoordsSortedByColor[ImpulseStepList[Counter][i]][dLastLayerColor]);
                                }
                            }
                            dLineCoordinates = templist.ToArray();
                            lock (FX64_Utility.InvApp)
                            {
                                ColorToLineSetMap[dLastLayerColor].CoordinateSet.PutCoordinates(ref dLineCoordinates);
                                oClientGraphics.Visible = GraphicsVisibilityEnum.kAllGraphicsVisible;
                            }
                            templist.Clear();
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
                    // Autoreset counter for endless growth loop
                    if (Increment > 0 && Counter >= ImpulseStepList.Count - Increment)
                    {
                        try
                        {
                            LightSimAnimationEndOfLoopEvent.Invoke(0);
                        }
                        catch (Exception ex)
                        {
                            FX64_Utility.LogException(ex, "DrawAnimation");
                        }
                    }
                    else if (Increment < 0 && Counter < Increment)
                    {
                        try
                        {
                            LightSimAnimationEndOfLoopEvent.Invoke(ImpulseStepList.Count);
                        }
                        catch (Exception ex)
                        {
                            FX64_Utility.LogException(ex, "DrawAnimation");
                        }
                    }
                    Counter += Increment;
                }
                FX64_Utility.Log("Clean Up - ImpulseStepList.Clear() ... ");
                ImpulseStepList.Clear();
                ColorToLineSetMap.Clear();
                AllStepCoordsSortedByColor.Clear();
            }

            FX64_Utility.Log("Clean Up - dLineCoordinates = null ...");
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
        #endregion -----------------------------------------------------------------

        #region -------------------------- RemoveDuplicateCoords -------------------

        /// <summary>
        /// Remove duplicate coordinates of a list that are already drawn overlapping.
        /// in a wider list.
        /// </summary>
        /// <param name="dictionary">Dictionary containing all color related coordinates</param>
        /// <param name="initialColor">Color of the initial coordinates, that remain unchanged</param>
        [Obsolete]
        List<double> RemoveDuplicateCoords(Dictionary<Color, List<double>> dictionary, Color initialColor)
        {
            List<double> initialColorSetCoords = dictionary[initialColor];
            List<int> duplicateIndices = new List<int>();
            foreach (var compareCoords in from key in dictionary
                                          where key.Key != initialColor
                                          select key.Value)
            {
                SyncCoords(ref duplicateIndices, initialColorSetCoords, compareCoords);
            }

            // Convert to list and sort values in descending

            duplicateIndices = duplicateIndices.OrderByDescending(ind => ind).ToList();
            foreach (var val in duplicateIndices)
            {
                initialColorSetCoords.RemoveAt(val);
            }
            return initialColorSetCoords;
        }
        #endregion -----------------------------------------------------------------

        #region -------------------------- SyncCoords ------------------------------

        [Obsolete]
        void SyncCoords(ref List<int> duplicateIndices, List<double> initialColorSetCoords, List<double> compareCoords)
        {
            for (int i = 0; i < compareCoords.Count; i += 6)
            {
                for (int j = 0; j < initialColorSetCoords.Count; j += 6)
                {
                    if (!duplicateIndices.Contains(j))
                    {
                        if (!Math.Round(initialColorSetCoords[j], 6).Equals(Math.Round(compareCoords[i], 6))) continue;
                        if (!Math.Round(initialColorSetCoords[j + 1], 6).Equals(Math.Round(compareCoords[i + 1], 6))) continue;
                        if (!Math.Round(initialColorSetCoords[j + 2], 6).Equals(Math.Round(compareCoords[i + 2], 6))) continue;
                        if (!Math.Round(initialColorSetCoords[j + 3], 6).Equals(Math.Round(compareCoords[i + 3], 6))) continue;
                        if (!Math.Round(initialColorSetCoords[j + 4], 6).Equals(Math.Round(compareCoords[i + 4], 6))) continue;
                        if (!Math.Round(initialColorSetCoords[j + 5], 6).Equals(Math.Round(compareCoords[i + 5], 6))) continue;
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
        #endregion -----------------------------------------------------------------

        #region -------------------------- CoordsEqual -----------------------------
        /// <summary>
        /// Compares two coordinate lists rounded to the given decimal precision.
        // It returns false if the values are to different.
        // It returns true if the values are the same.
        /// </summary>
        bool CoordsEqual(List<double> compareCoords, List<double> initialColorSetCoords, int iDecimalPrecision)
        {
            if (compareCoords.Count != initialColorSetCoords.Count)
            {
                return false;
            }
            for (int i = 0; i < compareCoords.Count; i++)
            {
                if (!Math.Round(compareCoords[i], iDecimalPrecision).Equals(Math.Round(initialColorSetCoords[i], iDecimalPrecision)))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion -----------------------------------------------------------------

        #region -------------------------- DrawClientGraphics ----------------------
        /// <summary>
        /// Draw the light rays of the simulation result as client graphics.
        /// </summary>
        void DrawClientGraphics(string LightSourceGUID)
        {
            try
            {
                FX64_ILightSource lightSource = null;
                lightSource = LightSources.FirstOrDefault(ls => ls.LightSourceGUID == LightSourceGUID);
                if (lightSource != null)
                {
                    DrawClientGraphics(lightSource.LightBeam, LightSourceGUID);
                }
            }
            catch (Exception ex)
            {
                FX64_LogLightSim.DrawClientGraphics.LogException();
                FX64_Utility.LogException(ex, "DrawClientGraphics");
            }
        }
        #endregion -----------------------------------------------------------------

        #region -------------------------- CreateWorkFeatures ----------------------
        /// <summary>
        /// Creates work points and work axes at every ray joint of the simulation results light rays.
        /// </summary>
        internal void CreateWorkFeatures(FX64_Beam Beam, string LightSourceGUID, ref Transaction workFeatureTrans)
        {
            FX64_LogLightSim.CreateWorkFeatures.Start();
            int iWp = 1;
            int iWa = 1;
            string timestamp = DateTime.Now.ToLongTimeString();
            workfeatures = new List<object>();
            foreach (FX64_LightRay ray in Beam.Rays)
            {
                if (ray != null && oAsm != null)
                {
                    RecurseVertices(ray, ray.Vertices[^1], oAsm, ref iWp, timestamp);
                    RecurseSubRays(ray, ray.SubRays[^1].EndVertex, oAsm, ref iWa, timestamp);
#if NEW_SERIAL
                    if (myCalculationStopper != null && myCalculationStopper.HasExited)
                    {
                        string msgText = "";
                        if (FX64_Utility.Language == "Deutsch")
                        {
                            msgText = "Das Einfügen der Strahlen als Arbeitsgeometrie wurde abgebrochen. Möchten Sie die bereits eingefügten Arbeitspunkte und -achsen rückgängig machen?";
                        }
                        else
                        {
                            msgText = Lang.Tr("The \"Rays to Workfeatures\" command was aborted. Undo the already created work features?");
                        }
                        workFeatureTrans.End();
                        if (MessageBox.Show(msgText, "FX64 LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            FX64_Utility.InvApp.TransactionManager.UndoTransaction();
                            FX64_Utility.InvApp.ActiveView.Update();
                        }
                        break;
                    }
#endif
                }
            }
            try
            {
                BrowserPane bpn = ((Document)FX64_Utility.InvApp.ActiveDocument).BrowserPanes.ActivePane;
                ObjectCollection docObjColl = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                foreach (object workfeature in workfeatures)
                {
                    docObjColl.Add(((BrowserPaneObject)bpn).GetBrowserNodeFromObject(workfeature));
                }
                string description = LightSourceGUID;
                try
                {
                    ObjectCollection objs = ((Document)FX64_Utility.InvApp.ActiveDocument).AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_GUID", LightSourceGUID);
                    if (objs.Count > 0)
                    {

                        description = (objs[1] as ComponentOccurrence).Name;
                    }
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex, "CreateWorkFeatures");
                }
                ((BrowserPaneObject)((Document)FX64_Utility.InvApp.ActiveDocument).BrowserPanes.ActivePane).AddBrowserFolder("Ray Workfeatures " + description, docObjColl);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex, "CreateWorkFeatures");
            }
            FX64_LogLightSim.CreateWorkFeatures.Stop();
        }
        #endregion -----------------------------------------------------------------

        #region -------------------------- RecurseSubRays --------------------------
/// <summary>
/// Recursively adds work axes for the sub rays of a light ray and its parent rays.
/// </summary>
/// <param name="ray">The current FX64_LightRay object</param>
/// <param name="startPoint">The targeted starting point coordinates</param>
/// <param name="oAsm">The AssemblyDocument object.</param>
/// <param name="i">The counter variable - increments once for each added work axis</param>
/// <param name="timestamp">Timestamp for identification of the work axes of this command execution</param>
        void RecurseSubRays(FX64_LightRay ray, double[] startPoint, AssemblyDocument oAsm, ref int i, string timestamp)
        {
            FX64_LogLightSim.RecurseSubRays.Start();
            StartPosReached = false;
            data = new double[3];
            for (int k = ray.SubRays.Count - 1; k >= 0; k--)
            {
                try
                {
                    if (!StartPosReached && FX64_Math.PointEqual(ray.SubRays[k].EndVertex, startPoint, 3)) StartPosReached = true;
                    if (StartPosReached)
                    {
                        data = ray.SubRays[k].StartVertex;
                        p1.PutPointData(ref data);
                        data = ray.SubRays[k].EndVertex;
                        p2.PutPointData(ref data);
                        data = FX64_Math.VectorTo(ray.SubRays[k].StartVertex, ray.SubRays[k].EndVertex);
                        v.PutVectorData(ref data);
                        ivAxis = oAsm.ComponentDefinition.WorkAxes.AddFixed(p1, v.AsUnitVector(), false);
                        ivAxis.SetSize(p1, p2);
                        workfeatures.Add(ivAxis);
                        ivAxis.Name = "FX64_LambdaSpect_WA:" + timestamp + ":" + $"{i:0000}";
                        i++;

                    }
                }
                catch
                {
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
        #endregion -----------------------------------------------------------------

        #region -------------------------- RecurseVertices -------------------------
        void RecurseVertices(FX64_LightRay ray, double[] startPoint, AssemblyDocument oAsm, ref int i, string timestamp)
        {
            FX64_LogLightSim.RecurseVertices.Start();
            StartPosReached = false;
            dPoint = new double[3];
            for (int k = ray.Vertices.Count - 1; k >= 0; k--)
            {
                try
                {
                    if (!StartPosReached && ray.Vertices[k] == startPoint)
                        StartPosReached = true;
                    if (StartPosReached)
                    {
                        dPoint = ray.Vertices[k];
                        p.PutPointData(ref dPoint);
                        ivPoint = oAsm.ComponentDefinition.WorkPoints.AddFixed(p, false);
                        workfeatures.Add(ivPoint);
                        ivPoint.Name = "FX64_LambdaSpect_WP:" + timestamp + ":" + $"{i:0000}";
                        i++;

                    }
                }
                catch
                {
                    FX64_Utility.Log("Exception: LightSimClass > RecurseVertices");
                    FX64_LogLightSim.RecurseVertices.LogException();
                }
            }
            if (ray.ParentRay != null)
            {
                RecurseVertices(ray.ParentRay, ray.Vertices[0], oAsm, ref i, timestamp);
            }
            FX64_LogLightSim.RecurseVertices.Stop();
        }
        #endregion -----------------------------------------------------------------

        #region -------------------------- CountEmittedRays ------------------------
        /// <summary>
        /// Counts the amount of a light beam by only the primary rays.
        /// </summary>
        /// <param name="beam">The light beam whose primary rays are counted</param>
        private static long CountEmittedRays(FX64_Beam beam) => beam?.Rays?.LongCount(ray => ray.ParentRay == null) ?? 0;
        #endregion -----------------------------------------------------------------
        #endregion ==============================================================
    }
}
