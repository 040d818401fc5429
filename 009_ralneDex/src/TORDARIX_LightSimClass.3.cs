/*
 * Removes and redraws the Inventor client graphics that show the light simulation in the active
 * assembly, and builds frame-by-frame animation data from traced beams. Deletion selects graphics
 * data sets and client graphics by client-id substrings, while the per-source overload addresses
 * them by "TORDARIX_LambdaSpectLight_" plus a GUID. Drawing a simulation step deletes each
 * dataset's old graphics before drawing it again. CreateAnimationData picks an incremental or an
 * impulse mode, and both use RecurseParentRays so that a child ray starts when its ancestors'
 * light reaches the branch point. Both modes start an external stopper process, poll it once per
 * ray and return false on abort, while InitializeAnimationClientGraphics clears old animation
 * graphics and stores new ones in the fields oDataSets, oClientGraphics and oLineNode.
 */
using GeometryDefinitions;
#region Usings
using Inventor;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using static ElnoNo;
using static GeometryDefinitions.GeneralConstants;
using static GeometryDefinitions.Classifiers;
#endregion


namespace ralneDex
{
    public partial class TORDARIX_LightSimClass
    {
        #region Methods to Handle ClientGraphics

        /// <summary>
        /// A static cleanup that needs no instance. It works only on the active document and only
        /// when that document is an assembly; otherwise it stops the log timer and returns without
        /// touching anything.
        /// </summary>
        public static void DeleteClientGraphics()
        {
            Classes.TORDARIX_LogLightSim.DeleteClientGraphics.Start();
            Inventor.AssemblyDocument oAssemblyDocument = null;
            if (TORDARIX_Utility.InvApp.ActiveDocument is Inventor.AssemblyDocument)
                oAssemblyDocument = (Inventor.AssemblyDocument)TORDARIX_Utility.InvApp.ActiveDocument;
            if (oAssemblyDocument == null)
            {
                // The timer is also stopped on this early exit, so each Start is paired with a
                // Stop.
                Classes.TORDARIX_LogLightSim.DeleteClientGraphics.Stop();
                return;
            }
            Inventor.GraphicsDataSets oGfxSet;
            Inventor.ClientGraphics oClientGraphics;
            // Removes each graphics data set whose client id contains either prefix. Ids such as
            // "TORDARIX_LambdaSpectAnimation" contain neither substring, so the animation graphics
            // are kept.
            if (oAssemblyDocument.GraphicsDataSetsCollection.Count > 0)
            {
                foreach (Inventor.GraphicsDataSets gfx in oAssemblyDocument.GraphicsDataSetsCollection.OfType<Inventor.GraphicsDataSets>().Where(a => a.ClientId.Contains("TORDARIX_LambdaSpectLight_") || a.ClientId.Contains("IntersectionPoints_")))
                {
                    oGfxSet = gfx;
                    oGfxSet.Delete();
                }
            }

            // The same filter is applied to the client graphics of the component definition. Data
            // sets and client graphics live in separate collections, so both must be cleared for
            // the drawn rays to disappear.
            if (oAssemblyDocument.ComponentDefinition.ClientGraphicsCollection.Count > 0)
            {
                foreach (Inventor.ClientGraphics cg in oAssemblyDocument.ComponentDefinition.ClientGraphicsCollection.OfType<Inventor.ClientGraphics>().Where(a => a.ClientId.Contains("TORDARIX_LambdaSpectLight_") || a.ClientId.Contains("IntersectionPoints_")))
                {
                    oClientGraphics = cg;
                    oClientGraphics.Delete();
                }
            }

            // The same two passes run a second time, over the collections as they stand after the
            // first pass.
            if (oAssemblyDocument.GraphicsDataSetsCollection.Count > 0)
            {
                foreach (Inventor.GraphicsDataSets gfx in oAssemblyDocument.GraphicsDataSetsCollection.OfType<Inventor.GraphicsDataSets>().Where(a => a.ClientId.Contains("TORDARIX_LambdaSpectLight_") || a.ClientId.Contains("IntersectionPoints_")))
                {
                    oGfxSet = gfx;
                    oGfxSet.Delete();
                }
            }

            if (oAssemblyDocument.ComponentDefinition.ClientGraphicsCollection.Count > 0)
            {
                foreach (Inventor.ClientGraphics cg in oAssemblyDocument.ComponentDefinition.ClientGraphicsCollection.OfType<Inventor.ClientGraphics>().Where(a => a.ClientId.Contains("TORDARIX_LambdaSpectLight_") || a.ClientId.Contains("IntersectionPoints_")))
                {
                    oClientGraphics = cg;
                    oClientGraphics.Delete();
                }
            }
            
            // Client features whose name contains "LS Light" are removed as well. Any failure here
            // is only logged, so the view update and the timer stop below still run.
            try
            {
                if (oAssemblyDocument.ComponentDefinition.Features.ClientFeatures.Count > 0)
                {
                    foreach (ClientFeature clientFeature in oAssemblyDocument.ComponentDefinition.Features.ClientFeatures.OfType<ClientFeature>().Where(cf => cf.Name.Contains("LS Light")))
                    {
                        clientFeature.Delete();
                    }
                }
            }
            catch 
            {
                TORDARIX_Utility.Log("Exception in LightSimClass > DeleteClientGraphics");
            }

            // Refreshes the view so the deleted graphics vanish from the screen at once.
            TORDARIX_Utility.InvApp.ActiveView.Update();
            Classes.TORDARIX_LogLightSim.DeleteClientGraphics.Stop();
        }

        /// <summary>
        /// Builds the exact client id from the GUID, so only that light source's ray graphics are
        /// removed. Intersection-point graphics and client features are left alone. Each lookup
        /// sits in its own empty catch, so a source that was never drawn is ignored and the second
        /// deletion still runs.
        /// </summary>
        private void DeleteClientGraphics(string LightSourceGUID)
        {
            Classes.TORDARIX_LogLightSim.DeleteClientGraphics.Start();
        
            try
            {
                oAsm.GraphicsDataSetsCollection["TORDARIX_LambdaSpectLight_" + LightSourceGUID].Delete();
            }
            catch 
            {

            }
            try
            {
                oAsm.ComponentDefinition.ClientGraphicsCollection["TORDARIX_LambdaSpectLight_" + LightSourceGUID].Delete();
            }
            catch
            {

            }

            // Uses the instance field _invApp for the refresh, unlike the static overload.
            _invApp.ActiveView.Update();
            Classes.TORDARIX_LogLightSim.DeleteClientGraphics.Stop();
        }

        /// <summary>
        /// Draws every entry of LightSources in list order by passing its GUID to the GUID
        /// overload. The index only labels sources without an occurrence in the message; for
        /// example, the third such source is shown as "LightSource 2".
        /// </summary>
        internal void DrawClientGraphics()
        {
            Classes.TORDARIX_LogLightSim.DrawClientGraphics.Start();
            int index = 0;
            foreach (TORDARIX_ILightSource lightSource in LightSources)
            {
                wy(("Draw Client Graphics: " + (lightSource.LightSourceOccurrence != null ? lightSource.LightSourceOccurrence.Name : "LightSource " + index)));
                DrawClientGraphics(lightSource.LightSourceGUID);
                index++;
            }

            Classes.TORDARIX_LogLightSim.DrawClientGraphics.Stop();
        }

        internal void DrawClientGraphics(int stepIndex)
        {
            Classes.TORDARIX_LogLightSim.DrawClientGraphics.Start();
            try
            {
                // Looks up the stored result of the given step for the active assembly. A missing
                // document, a missing key or an out-of-range step throws into the catch, which
                // logs the failure and leaves the graphics as they were.
                TORDARIX_SimulationResultData stepData = TORDARIX_Utility.LambdaSpectApplication.SimulationStepData[(TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument)][stepIndex];

                foreach (System.Collections.Generic.KeyValuePair<String, TORDARIX_Beam> dataset in TORDARIX_Utility.LambdaSpectApplication.SimulationStepData[(TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument)][stepIndex].RaytracingData)
                {
                    // Each key is a light-source GUID, and the old graphics under that id are
                    // deleted first. This replaces the graphics of the previously shown step
                    // instead of leaving them beside the new ones.
                    DeleteClientGraphics(dataset.Key);
                    DrawClientGraphics(dataset.Value, dataset.Key);
                }
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.Log("Exception in LightSimClass > DrawClientGraphics");
                Classes.TORDARIX_LogLightSim.DrawClientGraphics.LogException();
            }
            Classes.TORDARIX_LogLightSim.DrawClientGraphics.Stop();
        }

        #endregion
        private bool CreateAnimationData(TORDARIX_Beam argOriginalDataset, ref Dictionary<int, List<AnimationStepElement>> animationData)
        {
            // An impulse length of exactly zero selects the incremental mode; any other value
            // selects the impulse mode. Both fill animationData keyed by frame index.
            if (AnimationSettings.ImpulsLength == 0)
                return CreateIncrementalAnimationData(argOriginalDataset, ref animationData);
            else return CreateImpulsAnimationData(argOriginalDataset, ref animationData);
        }
        private bool CreateIncrementalAnimationData(TORDARIX_Beam argOriginalDataset, ref Dictionary<int, List<AnimationStepElement>> animationData)
        {
            // The total time is the longest ray's sum of sub-ray length times the surrounding
            // refractive index. Sub-rays with an index of zero add nothing.
            // Example: sub-rays of length 6 at n=1 and 4 at n=2 give 6 + 8 = 14.
            double TimeLength = argOriginalDataset.Rays.Max(r => r.SubRays.Sum(sr => sr.SurroundingMediumRefractiveIndex != 0.0 ? (sr.Length * sr.SurroundingMediumRefractiveIndex) : 0.0));
            // Gives the duration of one frame. Example: a TimeLength of 14 with a FrameCount of 7
            // gives a DeltaT of 2, so the loop below builds frames for t = 0, 2, 4, 6, 8, 10 and
            // 12.
            double DeltaT = TimeLength / AnimationSettings.FrameCount;

            int currentKey = 0;
            double partLength;
            double[] vertex;
            double localTimeStep = 0.0;
            double parentTime = 0.0;
            double currentLength = 0.0;
            double vectorLength = 0.0;

            List<AnimationStepElement> animationList = null;


            Process calculationStop;

            // Starts the stopper executable, passing the UI language code and the back-color
            // style. If it cannot start, calculationStop stays null and the animation runs without
            // any abort check.
            try { calculationStop = Process.Start(new ProcessStartInfo(System.IO.Path.Combine(TORDARIX_Utility.SystemFolder, "CalculationStopper.exe"), System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + " " + TORDARIX_Utility.BackColorStyleString) { UseShellExecute = false, RedirectStandardInput = true }); }
            catch { calculationStop = null; }

            int i = 0;
            for (double t = 0.0; t < TimeLength; t += DeltaT)
            {
                // Each frame gets a new list, so a frame holds the whole visible part of every ray
                // up to time t, not only what changed since the previous frame.
                animationList = new List<AnimationStepElement>();

                // Progress is reported every 20 frames, with the times scaled by 1000 and passed
                // as integers.
                if (i % 20 == 0)
                    wz("Creating Animation - ", (int)(t * 1000.0), (int)(TimeLength * 1000.0));
                i++;

                foreach (GeometryDefinitions.TORDARIX_LightRay ray in argOriginalDataset.Rays)
                {
                    // stop the simulation, if the light simulation stopper is pressed

                    if (!(calculationStop == null))
                    {
                        // An exited stopper is the abort signal, and it is checked once per ray.
                        // Returning false leaves in animationData the frames that were already
                        // added.
                        if (calculationStop.HasExited)
                        {
                            Classes.TORDARIX_LogLightSim.LightSimNotificationEvent.Start();
                            wy("Aborted");
                            Classes.TORDARIX_LogLightSim.LightSimNotificationEvent.Stop();
                            return false;
                        }
                    }

                    // determine data of the parent ray
                    int disableParentLedArrayIndex = -1;
                    localTimeStep = 0.0;
                    parentTime = 0.0;
                    if (ray.ParentRay != null)
                    {
                        // Causes parentTime to be increased by the "pathtime" from the visible part of the parent ray
                        RecurseParentRays(ref parentTime, ray);
                        // Gives the frame in which the child ray starts. Example: a parentTime of
                        // 5 with a DeltaT of 2 gives frame 2.
                        disableParentLedArrayIndex = (int)Math.Floor(parentTime / DeltaT);
                        localTimeStep = DeltaT - parentTime % DeltaT;
                    }

                    // Root rays keep -1 and are drawn from frame 0 on. A child ray that starts in
                    // frame 2 is first drawn in frame 3, once currentKey exceeds 2.
                    if (disableParentLedArrayIndex < currentKey) // current ray has already started before the current step
                    {
                        // determine at which point of the ray the support time of the step is reached
                        currentLength = t - parentTime;

                        vectorLength = 0.0;

                        foreach (GeometryDefinitions.TORDARIX_SubRay subRay in ray.SubRays)
                        {
                            // The cost of a segment is its length times the refractive index, the
                            // same measure as TimeLength.
                            partLength = (GeometryDefinitions.TORDARIX_Math.PointDistance(subRay.StartVertex, subRay.EndVertex) * subRay.SurroundingMediumRefractiveIndex);
                            // Segments that end before currentLength are added whole. The first
                            // segment that does not is cut at the remaining path, divided back
                            // into geometric length by the index, and the ray stops there.
                            // Example: with 6 already covered, a currentLength of 10 and the next
                            // sub-ray at n=2, the remaining 4 gives 2 units of geometry.
                            if ((partLength + vectorLength) < currentLength) // The whole segment is within the actual time delta t
                            {
                                animationList.Add(new AnimationStepElement(subRay.SubRayColorID, subRay.StartVertex, subRay.EndVertex));
                                vectorLength += partLength;
                            }
                            else // The ray propagates in the actual time delta t, but aborts somewhere in the segment
                            {
                                vertex = GeometryDefinitions.TORDARIX_Math.TranslatePoint(subRay.StartVertex, GeometryDefinitions.TORDARIX_Math.SetVectorLength(subRay.Direction, ((currentLength - vectorLength) / subRay.SurroundingMediumRefractiveIndex)));
                                animationList.Add(new AnimationStepElement(subRay.SubRayColorID, subRay.StartVertex, vertex));
                                break;
                            }
                        }
                    }
                }

                // Keys run 0, 1, 2 and so on without gaps. Dictionary.Add throws on an existing
                // key, so animationData must not already hold these keys.
                animationData.Add(currentKey, animationList);
                currentKey++;
            }

            // After a finished build, the stopper is killed if it is still running; on the abort
            // path it has already exited.
            if (!(calculationStop == null))
            {
                if (!calculationStop.HasExited)
                {
                    try { calculationStop.Kill(); } catch { }
                    calculationStop = null;
                }
            }

            return true;
        }


        /// <summary>
        /// Cuts each ray into pieces worth one impulsTime of path and puts each piece into the
        /// frame in which it is travelled, so a frame holds short pulses moving along the rays.
        /// Rays form the outer loop, and frame lists are created on demand.
        /// </summary>
        private bool CreateImpulsAnimationData(TORDARIX_Beam argOriginalDataset, ref Dictionary<int, List<AnimationStepElement>> animationData)
        {
            Classes.TORDARIX_LogLightSim.CreateAnimationData.Start();
            wy("Creating Animation...");
            Process calculationStop;
            try { calculationStop = Process.Start(new ProcessStartInfo(System.IO.Path.Combine(TORDARIX_Utility.SystemFolder, "CalculationStopper.exe"), System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + " " + TORDARIX_Utility.BackColorStyleString) { UseShellExecute = false, RedirectStandardInput = true }); }
            catch { calculationStop = null; }
            // For each ray, sums the sub-ray length divided by the index (sub-rays with an index
            // of zero add nothing) and takes the maximum. impulsTime splits that total into
            // FrameCount frames.
            double TimeLength = argOriginalDataset.Rays.Max(r => r.SubRays.Sum(sr => sr.SurroundingMediumRefractiveIndex != 0 ? (sr.Length / sr.SurroundingMediumRefractiveIndex) : 0));
            double impulsTime = TimeLength / AnimationSettings.FrameCount;
            double vectorLength = 0.0;
            double partLength = 0.0;
            double localTime = 0.0;
            double[] vertex, highVertex;
            double[] dir;

            int i = 0;
            foreach(GeometryDefinitions.TORDARIX_LightRay ray in argOriginalDataset.Rays)
            {
                // Progress here is reported every 50 rays, counting rays rather than time.
                if (i % 50 == 0)
                    wz("Creating Animation - ", i, argOriginalDataset.Rays.Count);

                i++;

                if (!(calculationStop == null))
                {
                    if (calculationStop.HasExited)
                    {
                        Classes.TORDARIX_LogLightSim.LightSimNotificationEvent.Start();
                        wy("Aborted");
                        Classes.TORDARIX_LogLightSim.LightSimNotificationEvent.Stop();
                        return false;
                    }
                }
                // A key of -1 makes the first increment below put a root ray's first pulse in
                // frame 0. Example for a child: a parentTime of 5 and an impulsTime of 2 give key
                // 2 and a localTime of 2 - 1 = 1, so the child fills the remaining 1 of frame 2
                // before its own pulses begin in frame 3.
                int key = -1;
                localTime = 0.0;
                double parentTime = 0.0;
                if (ray.ParentRay != null)
                {
                    RecurseParentRays(ref parentTime, ray);
                    key = (int)Math.Floor(parentTime / impulsTime);
                    localTime = impulsTime - parentTime % impulsTime;
                }

                foreach (GeometryDefinitions.TORDARIX_SubRay subRay in ray.SubRays)
                {

                    partLength = (GeometryDefinitions.TORDARIX_Math.PointDistance(subRay.StartVertex, subRay.EndVertex) * subRay.SurroundingMediumRefractiveIndex);
                    dir = GeometryDefinitions.TORDARIX_Math.SetVectorLength(subRay.Direction, impulsTime / subRay.SurroundingMediumRefractiveIndex);

                    vectorLength = 0.0;

                    // localTime is what is left of a frame opened by the parent or by the previous
                    // sub-ray. A longer segment is drawn only up to that point, and full pulses
                    // continue from there. Otherwise the whole segment goes into the open frame
                    // and localTime shrinks by its cost.
                    if (localTime > 0.0)
                    {
                        if (partLength > localTime) // Fällt der Endpunkt des ersten Impulses noch innerhalb des Segmentes
                        {
                            vertex = subRay.StartVertex;
                            highVertex = GeometryDefinitions.TORDARIX_Math.TranslatePoint(vertex, GeometryDefinitions.TORDARIX_Math.SetVectorLength(subRay.Direction, localTime / subRay.SurroundingMediumRefractiveIndex));
                            // In the open frame, pieces of child rays with color id 0 are left
                            // out, while root rays are always drawn. The full-pulse loop below
                            // does not apply this filter.
                            if (ray.ParentRay == null || subRay.SubRayColorID != 0)
                            {
                                if (!animationData.ContainsKey(key))
                                    animationData.Add(key, new List<AnimationStepElement>());
                                animationData[key].Add(new AnimationStepElement(subRay.SubRayColorID, vertex, highVertex));
                            }
                            vectorLength += localTime;
                            localTime = 0.0;
                        }
                        else // Fällt der Endpunkt des ersten Impulses nicht mehr in das Segment
                        {
                            vertex = subRay.StartVertex;
                            highVertex = subRay.EndVertex;
                            if (ray.ParentRay == null || subRay.SubRayColorID != 0)
                            {
                                if (!animationData.ContainsKey(key))
                                    animationData.Add(key, new List<AnimationStepElement>());
                                animationData[key].Add(new AnimationStepElement(subRay.SubRayColorID, vertex, highVertex));
                            }
                            localTime -= GeometryDefinitions.TORDARIX_Math.PointDistance(vertex, highVertex) * subRay.SurroundingMediumRefractiveIndex;
                            continue;// next subRay                                        
                        }
                    }
                    else
                        highVertex = subRay.StartVertex;
                    
                    // Each pass advances one frame and one impulsTime of path. Example: a
                    // partLength of 7, an impulsTime of 2 and no open frame give pieces for three
                    // keys covering 6, and the loop stops because 6 + 2 is not below 7.
                    while(vectorLength + impulsTime < partLength)
                    {
                        key++;
                        vertex = highVertex;
                        highVertex = GeometryDefinitions.TORDARIX_Math.TranslatePoint(vertex, GeometryDefinitions.TORDARIX_Math.SetVectorLength(subRay.Direction, impulsTime / subRay.SurroundingMediumRefractiveIndex));
                        if (!animationData.ContainsKey(key))
                            animationData.Add(key, new List<AnimationStepElement>());
                        animationData[key].Add(new AnimationStepElement(subRay.SubRayColorID, vertex, highVertex));
                        vectorLength += impulsTime;
                    }

                    // An exact fit ends the frame on the segment end, so the next sub-ray starts a
                    // new frame. Only an exact equality of the doubles takes this path.
                    if (partLength - vectorLength == 0)
                    {
                        localTime = 0.0;
                        continue;
                    }
                    key++;
                    vertex = highVertex;
                    highVertex = subRay.EndVertex;
                    if (!animationData.ContainsKey(key))
                        animationData.Add(key, new List<AnimationStepElement>());
                    animationData[key].Add(new AnimationStepElement(subRay.SubRayColorID, vertex, highVertex));
                    // The remainder piece opens one more frame, and its unused time carries into
                    // the next sub-ray. In the example above, the piece of 1 leaves a localTime of
                    // 1.
                    localTime = impulsTime - GeometryDefinitions.TORDARIX_Math.PointDistance(vertex, highVertex) * subRay.SurroundingMediumRefractiveIndex;
                    continue;
                }
            }
            Classes.TORDARIX_LogLightSim.CreateAnimationData.Stop();
            if (!(calculationStop == null))
            {
                if (!calculationStop.HasExited)
                {
                    try { calculationStop.Kill(); } catch { }
                    calculationStop = null;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds the path cost of the parent's sub-rays before the branching one, indices 0 to
        /// ParentSubRayIndex - 1, then climbs to the grandparent. The sum in parentTime is thus the
        /// total path from the root's start to where this ray begins. ray.ParentRay must not be
        /// null. Example: parent sub-rays of 3 at n=1 and 2 at n=1.5 with index 2 add 3 + 3 = 6.
        /// </summary>
        private void RecurseParentRays(ref double parentTime, GeometryDefinitions.TORDARIX_LightRay ray)
        {
            Classes.TORDARIX_LogLightSim.RecurseParentRays.Start();
            for (int i = 0; i < ray.ParentSubRayIndex; i++)
            {
                parentTime += GeometryDefinitions.TORDARIX_Math.PointDistance(ray.ParentRay.SubRays[i].StartVertex, ray.ParentRay.SubRays[i].EndVertex) * ray.ParentRay.SubRays[i].SurroundingMediumRefractiveIndex;
            }
            if (ray.ParentRay.ParentRay != null)
            {
                RecurseParentRays(ref parentTime, ray.ParentRay);
            }
            Classes.TORDARIX_LogLightSim.RecurseParentRays.Stop();
        }

        /// <summary>
        /// Deletes all earlier animation data sets and client graphics found by client-id
        /// substring. Each pass sits in an empty catch, so a failure there does not block the
        /// setup.
        /// </summary>
        internal void InitializeAnimationClientGraphics()
        {
            try
            {
                foreach (Inventor.GraphicsDataSets gfxSet in oAsm.GraphicsDataSetsCollection.OfType<Inventor.GraphicsDataSets>().Where(set => set.ClientId.Contains("TORDARIX_LambdaSpectAnimation")))
                {
                    gfxSet.Delete();
                }
            }
            catch
            { }

            try
            {
                foreach (Inventor.ClientGraphics clientGfx in oAsm.ComponentDefinition.ClientGraphicsCollection.OfType<Inventor.ClientGraphics>().Where(gfx => gfx.ClientId.Contains("TORDARIX_LambdaSpectAnimation")))
                {
                    clientGfx.Delete();
                }
            }
            catch
            { }

            try
            {
                // Creates a new data set, client graphics and a node with id 1 under the animation
                // id, and stores them in the class fields. An error is only logged, and any field
                // after the failing call keeps its old value.
                oDataSets = oAsm.GraphicsDataSetsCollection.Add("TORDARIX_LambdaSpectAnimation");
                oClientGraphics = oAsm.ComponentDefinition.ClientGraphicsCollection.Add("TORDARIX_LambdaSpectAnimation");
                oLineNode = oClientGraphics.AddNode(1);

                TORDARIX_Utility.InvApp.ActiveView.Update();
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.Log("Exception in InitializeAnimationClientGraphics");
            }
        }
    }
}
