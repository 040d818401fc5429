/*
 * Turns stored ray-tracing results into an animation and produces direction samples for diffuse
 * scattering. PrepareAnimation picks a beam and builds per-frame data from it with
 * CreateAnimationData, which ShowAnimation later draws. That beam is either merged from every
 * light source by MergeBeams or read from the stored data of the selected simulation step.
 * ShowAnimation does nothing until PrepareAnimation has succeeded. The two Lambertian methods and
 * GetSpherePoints each fill a list of direction vectors around a surface normal or toward a
 * scatter target, keeping their geometry in instance fields that each call overwrites. The
 * scattering loops poll a shared stopper object and report an abort through bAbort and a
 * notification event.
 */
using OpticData;
using Optika;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using static ralneDex.Controls.TORDARIX_ImageViewer;
using static ralneDex.TORDARIX_LightSourceOccurrence;
using System.Security.Claims;
using Inventor;
using RTMath;
using System.Drawing;
using static System.Formats.Asn1.AsnWriter;
using static System.Collections.Specialized.BitVector32;
using System.Security.AccessControl;
using Document = Inventor.Document;
using static ralneDex.TORDARIX_ImpulsResult;
using ralneDex.Controls;

namespace ralneDex
{
    public partial class TORDARIX_LightSimClass
    {
        /// <summary>
        /// Returns true once animationBeam and animationData are ready for ShowAnimation, and false
        /// when no beam is found or CreateAnimationData fails. When a light source exists, the data
        /// is reused unless one object is missing or the frame count or impulse length differ from
        /// the last recorded values. Without light sources, the data is rebuilt from the cached
        /// step data on every call.
        /// </summary>
        internal bool PrepareAnimation(AssemblyDocument argAsm = null)
        {
            TORDARIX_Utility.Log("TORDARIX_LightSimClass.PrepareAnimation() start");
            Classes.TORDARIX_LogLightSim.Animate.Start();

            var asm = argAsm ?? oAsm;
            TORDARIX_ILightSource source = LightSources.FirstOrDefault();
            // The settings are read again on every call, so the comparison below sees the current
            // frame count and impulse length.
            LightSimSettings = TORDARIX_Utility.LambdaSpectApplication.SimulationSettings;
            AnimationSettings = TORDARIX_Utility.LambdaSpectApplication.AnimationSettings;

            if (source != null)
            {
                long starttime = DateTime.Now.Ticks;

                // Example: both objects are set, FrameCount equals lastFrameCount and ImpulsLength
                // equals lastImulsLength, so this block is skipped and the method returns true
                // with the old data. The non-short-circuit | evaluates every operand, but none has
                // side effects, so the result matches ||.
                if (animationBeam == null | animationData == null | (lastFrameCount != AnimationSettings.FrameCount || lastImulsLength != AnimationSettings.ImpulsLength))
                {
                    try
                    {
                        // Several sources are merged into one fresh beam only outside the trial
                        // licence. A trial licence or a single source animates just the first
                        // source's stored beam for the selected step.
                        if (LightSources.Count > 1 && !TORDARIX_Utility.bTrialLicence)
                        {
                            animationBeam = new TORDARIX_Beam();
                            MergeBeams(LightSources, ref animationBeam, asm);
                        }
                        else
                        {
                            // Replikuj chování OnViewModeRenderingTemporal:
                            // najdi aktuální step data a použij RaytracingData pro konkrétní zdroj
                            var stepList = TORDARIX_Utility.LambdaSpectApplication.SimulationStepData[asm];
                            // An out-of-range index, such as -1, falls back to the first step. If
                            // the list is empty, stepList[0] throws, and the catch below logs it.
                            int selectedStep = TORDARIX_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(asm);
                            TORDARIX_Utility.Log($"PrepareAnimation: stepList.Count={stepList.Count} selectedStep={selectedStep}");
                            if (selectedStep < 0 || selectedStep >= stepList.Count)
                                selectedStep = 0;

                            var stepData = stepList[selectedStep];
                            TORDARIX_Utility.Log($"PrepareAnimation: stepData={(stepData == null ? "NULL" : "ok")}");
                            if (stepData != null)
                            {
                                TORDARIX_Utility.Log($"PrepareAnimation: RaytracingData.Count={stepData.RaytracingData.Count} ls.GUID={source.LightSourceGUID}");
                                bool containsKey = stepData.RaytracingData.ContainsKey(source.LightSourceGUID);
                                TORDARIX_Utility.Log($"PrepareAnimation: ContainsKey={containsKey}");
                                if (containsKey)
                                {
                                    animationBeam = stepData.RaytracingData[source.LightSourceGUID];
                                    TORDARIX_Utility.Log($"PrepareAnimation: animationBeam={(animationBeam != null ? "ok Rays=" + animationBeam.Rays?.Count : "NULL")}");
                                    // The dictionary may hold the GUID with a null value, so the
                                    // source's live LightBeam is used in its place.
                                    if (animationBeam == null)
                                    {
                                        TORDARIX_Utility.Log("PrepareAnimation: stored beam null, falling back to ls.LightBeam");
                                        animationBeam = source.LightBeam;
                                        TORDARIX_Utility.Log($"PrepareAnimation: ls.LightBeam={(animationBeam != null ? "ok Rays=" + animationBeam.Rays?.Count : "NULL")}");
                                    }
                                }
                                else
                                {
                                    // animationBeam is not assigned on this path, so it keeps any
                                    // beam left by an earlier call. The null check below then
                                    // fails only if there was none.
                                    TORDARIX_Utility.Log($"PrepareAnimation: GUID not found, keys: {string.Join("|", stepData.RaytracingData.Keys)}");
                                }
                            }
                            else
                            {
                                TORDARIX_Utility.Log("PrepareAnimation: stepData is NULL");
                            }
                        }
                    }
                    catch (Exception E)
                    {
                        TORDARIX_Utility.Log("Exception in TORDARIX_LightSimClass > Animate: " + E.ToString());
                    }

                    if (animationBeam == null)
                    {
                        TORDARIX_Utility.Log("PrepareAnimation: animationBeam is null, cannot create animation data");
                        return false;
                    }

                    // A fresh dictionary is filled by CreateAnimationData through ref. On failure
                    // it is reset to null, so the next call finds it missing and rebuilds instead
                    // of reusing it.
                    animationData = new Dictionary<int, List<AnimationStepElement>>();
                    if (!CreateAnimationData(animationBeam, ref animationData))
                    {
                        animationData = null;
                        return false;
                    }
                }
            }
            else
            {
                // No LightSources available (e.g. simulations restored from release) -
                // use the cached simulation data instead of LightSources
                try
                {
                    // A missing assembly key or an empty step list skips the lookup here instead
                    // of throwing.
                    if (TORDARIX_Utility.LambdaSpectApplication.SimulationStepData.ContainsKey(asm))
                    {
                        var stepList = TORDARIX_Utility.LambdaSpectApplication.SimulationStepData[asm];
                        int selectedStep = TORDARIX_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(asm);
                        TORDARIX_Utility.Log($"PrepareAnimation (no LightSources): stepList.Count={stepList.Count} selectedStep={selectedStep}");
                        if (selectedStep < 0 || selectedStep >= stepList.Count)
                            selectedStep = 0;
                        if (stepList.Count > 0)
                        {
                            var stepData = stepList[selectedStep];
                            if (stepData != null)
                            {
                                // With no source GUID to match, the first stored beam of the step
                                // is used. Which one that is depends on the dictionary's
                                // enumeration order.
                                animationBeam = stepData.RaytracingData.Values.FirstOrDefault();
                                TORDARIX_Utility.Log($"PrepareAnimation: cache beam={(animationBeam != null ? "ok Rays=" + animationBeam.Rays?.Count : "NULL")}");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    TORDARIX_Utility.Log($"Exception in PrepareAnimation (no LightSources): {ex}");
                }

                if (animationBeam == null)
                {
                    TORDARIX_Utility.Log("PrepareAnimation: no beam available (no LightSources, no cache)");
                    return false;
                }

                // Unlike the light-source branch, this path rebuilds animationData on every call
                // without comparing frame count or impulse length.
                animationData = new Dictionary<int, List<AnimationStepElement>>();
                if (!CreateAnimationData(animationBeam, ref animationData))
                {
                    animationData = null;
                    return false;
                }
            }

            // Let the animation beam be available to the Animation Settings UI
            TORDARIX_Utility.LambdaSpectApplication.Simulation = this;
            // Only a successful preparation publishes this instance as the application's
            // Simulation.
            return true;
        }

        /// <summary>
        /// Draws only when both prepared objects exist, so a call before a successful
        /// PrepareAnimation does nothing. Any exception from DrawAnimation is logged without its
        /// details.
        /// </summary>
        public void ShowAnimation()
        {
            TORDARIX_Utility.Log($"ShowAnimation()");
            try
            {
                if (animationBeam != null && animationData != null)
                {
                    TORDARIX_Utility.Log("(animationBeam != null && animationData != null)");
                    DrawAnimation(animationBeam, animationData);
                }
            }
            catch (Exception)
            {
                TORDARIX_Utility.Log($"Exception in TORDARIX_LightSimClass > Animate > DrawAnimation");
            }
        }

        /// <summary>
        /// Appends the stored rays of each light source for the selected step to temporary, which
        /// must already hold Rays and SubRaySpectrums collections. Only sources whose own LightBeam
        /// has rays take part, visited in descending order of that ray count, even though the
        /// copied rays come from the step's RaytracingData. Earlier sources keep their subray
        /// spectrum keys, and later colliding keys are renumbered.
        /// </summary>
        public static void MergeBeams(List<TORDARIX_ILightSource> LightSources, ref TORDARIX_Beam temporary, AssemblyDocument argAsm = null)
        {
            Classes.TORDARIX_LogLightSim.MergeBeams.Start();
            // When argAsm is null and the active document is not an assembly, asm is null.
            var asm = argAsm ?? TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument;
            var stepList = TORDARIX_Utility.LambdaSpectApplication.SimulationStepData[asm];
            int selectedStep = TORDARIX_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(asm);
            // Same fallback as in PrepareAnimation: an out-of-range selection uses step 0.
            if (selectedStep < 0 || selectedStep >= stepList.Count) selectedStep = 0;

            foreach (var ls in LightSources.Where(source => source.LightBeam?.Rays != null).OrderByDescending(source => source.LightBeam.Rays.Count))
            {
                // A source with no stored beam, or a stored beam without rays, adds nothing.
                if (stepList[selectedStep].RaytracingData.TryGetValue(ls.LightSourceGUID, out var beam) && beam?.Rays != null)
                {
                    //	Create a copy of the rays from the source
                    var myrays = new TORDARIX_LightRay[0];
                    // The array is sized to the stored beam's ray count and filled from
                    // beam.Clone() rather than from beam.Rays. The ID rewriting below works on
                    // these array entries.
                    Array.Resize<TORDARIX_LightRay>(ref myrays, beam.Rays.Count);
                    beam.Clone().Rays.CopyTo(myrays);

                    //  check for subray Spectrum Added duplicates
                    foreach (var myDic in beam.SubRaySpectrums)
                    {
                        // Keys.Max() below runs only in this branch, where the merged dictionary
                        // already holds this key and so is not empty.
                        if (temporary.SubRaySpectrums.Keys.Contains(myDic.Key))
                        {
                            // The replacement ID is one more than the largest key merged so far or
                            // of this beam, so it meets neither a merged key nor one of this beam
                            // still to come. Example: with keys 0, 1 and 2 present, an incoming key
                            // 1 becomes 3, and every copied subray with spectrum or colour ID 1 is
                            // changed to 3 before the copies are added.
                            int mycount = Math.Max(temporary.SubRaySpectrums.Keys.Max(), beam.SubRaySpectrums.Keys.Max()) + 1;
                            //  replace the duplicate ID
                            foreach (var myRay in myrays.SelectMany(nr => nr.SubRays))
                            {
                                // Spectrum and colour IDs are checked separately, so a subray
                                // whose two IDs both equal the duplicate key has both changed.
                                if (myRay.SubRaySpectrumID == myDic.Key)
                                {
                                    myRay.SubRaySpectrumID = mycount;
                                }
                                if (myRay.SubRayColorID == myDic.Key)
                                {
                                    myRay.SubRayColorID = mycount;
                                }
                            }
                            // The old key in temporary keeps the earlier source's spectrum, and
                            // this beam's spectrum goes under the new key.
                            temporary.SubRaySpectrums.Add(mycount, myDic.Value);
                        }
                        else
                        {
                            temporary.SubRaySpectrums.Add(myDic.Key, myDic.Value);
                        }
                    }

                    // Merge the resulting rays
                    temporary.Rays.AddRange(myrays);
                }
            }

            Classes.TORDARIX_LogLightSim.MergeBeams.Stop();
        }

        /// <summary>
        /// Samples argCount directions in a cone from the point of incidence toward the centre of
        /// the scatter target's bounding box. Through refSolidAngleProportionInHemisphere it
        /// returns the share of the hemisphere that the cone covers, weighted by the mean cosine of
        /// the samples against argFaceNormalVector. On abort, or when a sample cannot be made, the
        /// list is null and bAbort is true.
        /// </summary>
        private void SimulateLambertianScatteringWithTarget(int argCount, double[] argFaceNormalVector, double[] argPointOfIncidence, ComponentOccurrence argScatterTargetOccurrence, ref double refSolidAngleProportionInHemisphere, string argScatterMode, ref Boolean bAbort, out List<double[]> LambertianScatteringVectors)
        {
            Classes.TORDARIX_LogLightSim.SimulateLambertianScatteringWithTarget.Start();
            LambertianScatteringVectors = new List<double[]>();
            NewDirection = new double[3];
            // Inventor collections start at 1, so this is the target's first surface body, and
            // only its range box is used.
            scatterTargetRangebox = argScatterTargetOccurrence.SurfaceBodies[1].RangeBox;
            // Half the vector from the max corner to the min corner, added to the max corner,
            // gives the box centre. Example: max (2,2,2) and min (0,0,0) give the half vector
            // (-1,-1,-1) and the centre (1,1,1).
            centerVector = scatterTargetRangebox.MaxPoint.VectorTo(scatterTargetRangebox.MinPoint);
            centerVector.ScaleBy(0.5);
            center = TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint(scatterTargetRangebox.MaxPoint.X, scatterTargetRangebox.MaxPoint.Y, scatterTargetRangebox.MaxPoint.Z);
            center.TranslateBy(centerVector);
            Inventor.Point pointOfIncidence = TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0);
            pointOfIncidence.PutPointData(ref argPointOfIncidence);
            mainDirection = pointOfIncidence.VectorTo(center);
            maxpointVector = pointOfIncidence.VectorTo(scatterTargetRangebox.MaxPoint);
            // The cone half-angle is the angle between the direction to the centre and the
            // direction to the max corner.
            angle = mainDirection.AngleTo(maxpointVector);
            // A cone of half-angle θ covers 2π(1 − cos θ) of the hemisphere's 2π steradians, so
            // the share is 1 − cos θ. Example: θ = 60° gives 1 − 0.5 = 0.5.
            refSolidAngleProportionInHemisphere = 1 - Math.Cos(angle);
            // Converts radians to degrees (180/π) for RandomizeDirection. The share above has to
            // be taken first, while angle is still in radians.
            angle = angle * 57.29577951308232;
            LambertianFactors = new double[argCount];
            LambertianFactor = 1.0;
            for (int i = 0; i < argCount; i++)
            {
                // Check for process end
                if (myCalculationStopper != null && myCalculationStopper.HasExited == true)
                {
                    // Each sample first polls the stopper. Once it has exited, the list and the
                    // stopper field are cleared and bAbort tells the caller to stop.
                    Classes.TORDARIX_LogLightSim.LightSimNotificationEvent.Start();
                    LightSimNotificationEvent("Aborted");
                    Classes.TORDARIX_LogLightSim.LightSimNotificationEvent.Stop();
                    bAbort = true;
                    Classes.TORDARIX_LogLightSim.SimulateLambertianScatteringWithTarget.Stop();
                    LambertianScatteringVectors = null;
                    myCalculationStopper = null;
                    return;
                }

                // Get main direction
                mainDirection.GetVectorData(ref NewDirection);
                // randomize direction, constrained to the angle subtended by the target
                RandomVector = TORDARIX_LightRay.RandomizeDirection(NewDirection, angle, argScatterTargetOccurrence, argPointOfIncidence);
                // A null direction means RandomizeDirection could not sample toward this target.
                // The stopper is then killed and cleared, and the notification names the scatter
                // target as the cause.
                if (RandomVector == null)
                {
                    try
                    {
                        // Any exception from Kill, including one from a null field, is only
                        // logged, and the abort continues.
                        myCalculationStopper.Kill();
                    }
                    catch (Exception ex)
                    {
                        TORDARIX_Utility.LogException(ex);
                    }
                    myCalculationStopper = null;
                    Classes.TORDARIX_LogLightSim.LightSimNotificationEvent.Start();
                    LightSimNotificationEvent("Execution interrupted - problematic Scatter Target");
                    Classes.TORDARIX_LogLightSim.LightSimNotificationEvent.Stop();
                    bAbort = true;
                    Classes.TORDARIX_LogLightSim.SimulateLambertianScatteringWithTarget.Stop();
                    LambertianScatteringVectors = null;
                    return;
                }
                // add new direction to LambertianScatteringVectors List
                LambertianScatteringVectors.Add(RandomVector);
                // Calculate Lambertian factor based on Lambert's law
                LambertianFactor = Math.Cos(TORDARIX_Math.AngleTo(argFaceNormalVector, RandomVector));
                // Directions more than 90° from the face normal have a negative cosine and count
                // as 0. Example: 60° gives 0.5, and 120° gives 0.
                if (LambertianFactor < 0) LambertianFactor = 0;
                // Every factor is stored so the mean can be taken after the loop. With argCount 0
                // the array is empty and Average throws. Example: a share of 0.5 and a mean factor
                // of 0.8 leave 0.4.
                LambertianFactors[i] = LambertianFactor;
            }

            // Adjust reflection projection to local normals:
            // 1. Calculate average Lambertian factor from LambertianFactors array
            LambertianFactor = LambertianFactors.Average();
            // 2. Modulate refSolidAngleProportionInHemisphere with the average LambertianFactor.
            refSolidAngleProportionInHemisphere *= LambertianFactor;
            Classes.TORDARIX_LogLightSim.SimulateLambertianScatteringWithTarget.Stop();
        }

        /// <summary>
        /// Fills the list with argCount directions from RandomizeDirection around argNormalVector.
        /// When bTraceInvertedRay is true, the first entry is the incident direction reversed at
        /// length 1, so only argCount − 1 entries are random. Unlike the target variant, it sets no
        /// solid-angle share and keeps no Lambertian factors, but it aborts the same way: the list
        /// is null and bAbort is true.
        /// </summary>
        private void SimulateLambertianScattering(int argCount, double[] argPointOfIncidence, double[] argNormalVector, double[] incidentRayVector, string argScatterMode, ref Boolean bAbort, Boolean bTraceInvertedRay, out List<double[]> LambertianScatteringVectors)
        {
            Classes.TORDARIX_LogLightSim.SimulateLambertianScattering.Start();
            LambertianScatteringVectors = new List<double[]>();
            // NewDirection starts as a copy of the normal, but the loop assigns argNormalVector
            // itself, so afterwards the field refers to the caller's array.
            NewDirection = new double[] { argNormalVector[0], argNormalVector[1], argNormalVector[2] };
            for (int i = 0; i < argCount; i++)
            {
                // Check for process end
                if (myCalculationStopper != null && myCalculationStopper.HasExited == true)
                {
                    Classes.TORDARIX_LogLightSim.LightSimNotificationEvent.Start();
                    LightSimNotificationEvent("Aborted");
                    Classes.TORDARIX_LogLightSim.LightSimNotificationEvent.Stop();
                    bAbort = true;
                    Classes.TORDARIX_LogLightSim.SimulateLambertianScattering.Stop();
                    LambertianScatteringVectors = null;
                    myCalculationStopper = null;
                    return;
                }

                // Sample Lambertian distribution with default normal vector
                if (bTraceInvertedRay == true && i == 0)
                {
                    // add inverted reflection direction to LambertianScatteringVectors List
                    LambertianScatteringVectors.Add(TORDARIX_Math.SetVectorLength(incidentRayVector, -1.0d));
                }
                else
                {
                    // Get main direction
                    NewDirection = argNormalVector;
                    // A fixed 90 is passed here, where the target variant passes the cone
                    // half-angle in degrees.
                    LambertianScatteringVectors.Add(TORDARIX_LightRay.RandomizeDirection(NewDirection, argPointOfIncidence, 90));
                }
            }
            Classes.TORDARIX_LogLightSim.SimulateLambertianScattering.Stop();
        }
        /// <summary>
        /// Walks a spiral down a unit sphere from near +Z, keeps only the upper half, rotates each
        /// point from +Z onto argNormalVector and moves it by argOrigin. argCount is doubled so
        /// that walking half the sphere still gives about argCount points. The first point is
        /// skipped, so argCount − 1 vectors come back. Example: argCount 50 gives 100 sphere
        /// points, 50 iterations and 49 vectors.
        /// </summary>
        private void GetSpherePoints(int argCount, double[] argOrigin, double[] argNormalVector, out List<double[]> SpherePoints)
        {
            Classes.TORDARIX_LogLightSim.GetSpherePoints.Start();
            argCount = argCount * 2;
            dLong = 3.6d / Math.Sqrt((double)argCount);
            // dz splits z from 1 to −1 into equal bands, and z starts in the middle of the first.
            // Example: 100 points give dz = 0.02 and z from 0.99 down to 0.01 over the 50
            // iterations, so every kept point has z > 0, and dLong = 3.6 / 10 = 0.36.
            dz = 2d / Convert.ToDouble(argCount);
            myDouble = 0d;
            z = 1 - dz / 2;
            r = 0d;
            SpherePoints = new List<double[]>();
            myTranslation = argOrigin;
            tempPoint = null;
            originVector = TORDARIX_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 1);
            myMatrix = TORDARIX_Utility.InvApp.TransientGeometry.CreateMatrix();
            myNormal = TORDARIX_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 0);
            myNormal.PutVectorData(ref argNormalVector);
            // Rotates the +Z hemisphere onto argNormalVector, using the cross product of the two
            // vectors as the rotation axis, or the X axis when that product is zero.
            var rotationAxis = originVector.CrossProduct(myNormal);
            if (rotationAxis.Length == 0)
                rotationAxis = TORDARIX_Utility.InvApp.TransientGeometry.CreateVector(1, 0, 0);
            myMatrix.SetToRotateTo(originVector, myNormal, rotationAxis);
            double[] temporary = new double[3];
            for (int i = 0; i < argCount / 2; i++)
            {
                r = Math.Sqrt(1 - z * z);
                tempPoint = TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint(r * Math.Cos(myDouble), r * Math.Sin(myDouble), z);
                // The first point, nearest the pole, is not added, but z and the longitude still
                // advance from it.
                if (i > 0)
                {
                    tempPoint.TransformBy(myMatrix);
                    tempPoint.GetPointData(ref temporary);
                    TORDARIX_Math.TranslatePoint(temporary, myTranslation);
                    SpherePoints.Add(TORDARIX_Math.VectorTo(argOrigin, temporary));
                }
                z = z - dz;
                // Dividing the step by the circle radius r makes longitude jumps larger near the
                // pole, where circles are small. Example: z = 0.99 gives r ≈ 0.141, so the step is
                // about 0.36 / 0.141 ≈ 2.55 radians.
                myDouble = myDouble + dLong / r;
            }
            Classes.TORDARIX_LogLightSim.GetSpherePoints.Stop();
        }
    }
}
