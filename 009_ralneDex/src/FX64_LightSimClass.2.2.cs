using Inventor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FX64_Detector;
using ElnoNo;
using OpticData;
using RayTracerOpenCL;
using InventorGeometry;
using ralneDex.Classes;
using ralneDex.Classes.Serialization;
using Point = Inventor.Point;
using ralneDex;
using ZedGraph;
using System.IO;

namespace ralneDex
{
    /// <summary>
    /// Contains alle mechanisms for the lightsimulation.
    /// </summary>
    public partial class FX64_LightSimClass
    {
        /// <summary>
        /// CalculateBeams manages the calculation of all <see cref="FX64_LightSource"/> <see cref="FX64_Beam"/>s, including their interactions with all the specified components.
        /// </summary>
        /// <param name="_resultData">An instance of <see cref="FX64_SimulationResultData"/> that holds the simulation data.</param>
        /// <param name="animationfolder">A <see cref="string"/> describing the application path where the bitmaps are supposed to be stored in order to organize hirarchically and dipslay them on demand.</param>
        /// <param name="SerialSimulationStep">A <see cref="double"/> that describes the serial step within the animation to which the path refers.</param>
        private void CalculateBeams(ref FX64_SimulationResultData _resultData, string animationfolder = "", double SerialSimulationStep = double.NaN)
        {
            string response;
            // Only a trial state is rechecked; a successful check clears the trial flag for this
            // and later runs.
            if (FX64_Utility.bTrialLicence)
            {
                FX64_Utility.bTrialLicence = !FX64_Utility.CheckLicense(out response);
            }
            Classes.FX64_LogLightSim.CalculateBeams.Start();
            wy("Cleaning client graphics...");
            Clean();
            wy("Initializing simulation...");
            FX64_Utility.Log("Simulation Start");
            currentBeam = null;
            currentBeamLength = 0d;
            bAbort = false;
            _detectorData = new FX64_SerializableDictionary<string, FX64_DetectorData>();

            int LightSourcesCounter = 0;
            bool premiumFeaturesRequested = false;
            bool bMultipleLightSources = false;
            int splitCount = 0;
            foreach (FX64_ILightSource LightSource in LightSources)
            {
                LightSourcesCounter++;
                // Trial licences simulate only the first light source; the counter still reaches 2
                // so the notice below can report the limit.
                if (FX64_Utility.bTrialLicence && LightSourcesCounter > 1)
                {
                    break;
                }
                if (myCalculationStopper != null && myCalculationStopper.HasExited)
                {
                    wy("simulation aborted...");
                    
                    return;
                }

                if (LightSource is FX64_LightSourceCustom)
                {
                    currentBeam = LightSource.LightBeam;
                    
                    // A custom source without rays is skipped and nothing is stored for it.
                    if (currentBeam.Rays == null)
                        continue;

                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateSpectrums)
                    {
                        if ((LightSource as FX64_LightSourceCustom).DirType==RayTracerOpenCL.oclLightDistributionType.Spectrophotometer)
                        {

                        }
                        else if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                        {
                            SplitSpectrumForDispersion();
                        }
                        else
                        {
                            // Without dispersion all rays share spectrum 0, scaled to one ray's
                            // share of the beam intensity.
                            currentBeam.SubRaySpectrums.Add(0, FX64_Beam.AdjustSpectrumIntensities((double)(currentBeam.Intensity / currentBeam.Rays.Count), currentBeam.InitialSpectrum));
                        }                            
                    }
                    else
                    {
                        // With spectrum calculation off, spectrum 0 keeps the unscaled initial
                        // spectrum.
                        currentBeam.SubRaySpectrums.Add(0, currentBeam.InitialSpectrum);
                    }
                }
                else if (LightSource is FX64_LightSourceIES)
                {
                    // IES, Ray and Sun sources are skipped under a trial licence and only flag
                    // that a notice should be shown after the loop.
                    if (FX64_Utility.bTrialLicence)
                    {
                        premiumFeaturesRequested = true;
                        continue;
                    }
                    currentBeam = LightSource.LightBeam;
                    int nextSubspectrumId = 0;
                    currentBeam.SubRaySpectrums.Add(nextSubspectrumId, currentBeam.InitialSpectrum);
                    // Each IES ray gets its own sub-spectrum scaled from its start lumen, with IDs
                    // drawn after ID 0 which holds the unscaled initial spectrum.
                    foreach (FX64_IES_LightRay ray in currentBeam.Rays.OfType<FX64_IES_LightRay>())
                    {
                        nextSubspectrumId = currentBeam.GetNextSubRaySpectrumID();
                        currentBeam.SubRaySpectrums.Add(nextSubspectrumId, FX64_Beam.AdjustSpectrumIntensities(ray.StartLumen / currentBeam.InitialSpectrum.LuminousEfficacy, currentBeam.InitialSpectrum));
                        ray.InitialSpectrumID = nextSubspectrumId;
                    }
                }
                else if (LightSource is FX64_LightSourceRay || LightSource is FX64_LightSourceSun)
                {
                    if (FX64_Utility.bTrialLicence)
                    {
                        premiumFeaturesRequested = true;
                        continue;
                    }
                    currentBeam = LightSource.LightBeam;
                    
                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                    {
                        SplitSpectrumForDispersion();
                    }
                }

                currentBeamLength = FX64_Utility.LambdaSpectApplication.GeneralSettings.BeamLength;
                rayCollection = new List<FX64_LightRay>();
                splitRays = new List<FX64_LightRay>();

                furCount = 0;
                furTime = 0;
                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.PartialReflections)
                {
                    rayCollection.AddRange(currentBeam.Rays);
                    int iterationCounter = 0;

                    //For every counter iteration, take the current split of rays and iterate the process again with the great amount of split rays remaining in the list
                    while (rayCollection.Count > 0 && iterationCounter <= FX64_Utility.LambdaSpectApplication.GeneralSettings.IterationsCount)
                    {
                        splitCount = 0;
                        IterateRayCollection(currentBeam, currentBeamLength, LightSource, rayCollection, ref splitRays, ref bAbort, iterationCounter, ref splitCount, rayCollection.Count);
                        if (bAbort)
                        {
                            // Nulling the result on abort tells the caller that no partial data
                            // should be used; the detector and drawing steps below are skipped.
                            _resultData = null;

                            return;
                        }

                        //Add the result of the IterateRayCollection to the current Beam
                        currentBeam.Rays.AddRange(splitRays);

                        //Setup Clean rayCollection for next iteration
                        rayCollection.Clear();
                        rayCollection.AddRange(splitRays);

                        //Setup Clean tempRayCollection for next iteration
                        splitRays.Clear();

                        //Increase externalIterationsCounter for the next iteration
                        iterationCounter++;
                    }
                }
                else
                {
                    // Without partial reflections a single pass traces the beam's own rays, and
                    // the total passed is the ray count summed over all light sources, not just
                    // this one.
                    IterateRayCollection(currentBeam, currentBeamLength, LightSource, currentBeam.Rays, ref splitRays, ref bAbort, 0, ref splitCount, LightSources.Sum(ls => ls.LightBeam.Rays.Count));
                    if (bAbort)
                    {
                        _resultData = null;

                        return;
                    }
                }

                rayCollection = null;
                splitRays = null;
                GC.Collect();

                //Store the RaytracingData
                wy("store result data...");
                // A clone is stored because currentBeam is reused and its rays are replaced for
                // the next light source.
                _resultData.RaytracingData.Add(LightSource.LightSourceGUID, currentBeam.Clone());
            }

            // bMultipleLightSources is never set here, so this depends only on the trial flag.
            if (FX64_Utility.bTrialLicence && !bMultipleLightSources)
            {
                if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "de")
                {
                    if (premiumFeaturesRequested)
                    {
                        MessageBox.Show(FX64_Utility.InvMainFrame, "In der Demo Version von LambdaSpect sind keine Lichtquellen vom Typ Sonne, IES oder Ray verfügbar. Ausserdem kann in der Demo nur 1 Lichtquelle simuliert werden", "FX64 LambdaSpect Demo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (LightSourcesCounter > 1)
                    {
                        MessageBox.Show(FX64_Utility.InvMainFrame, "In der Demo Version von LambdaSpect kann nur 1 Lichtquelle simuliert werden", "FX64 LambdaSpect Demo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    if (premiumFeaturesRequested)
                    {
                        MessageBox.Show(FX64_Utility.InvMainFrame, "The LambdaSpect Trial Licence doesn't allow lightsources of the types Sun, IES or Ray and only 1 lightsource can be simulated", "FX64 LambdaSpect Trial", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (LightSourcesCounter > 1)
                    {
                        MessageBox.Show(FX64_Utility.InvMainFrame, "The LambdaSpect Trial can only simulate 1 lightsource.", "FX64 LambdaSpect Trial", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }

            //Store the DetectorData
            wy("compile detector data...");
            _resultData.DetectorData = _detectorData;            

            // The && binds tighter than ||, so this reads (animationfolder non-empty and list
            // null) or list empty; when animationfolder is empty and CpuDetectorData is null, the
            // Count access throws.
            if (animationfolder != "" && _resultData.CpuDetectorData == null || _resultData.CpuDetectorData.Count == 0)
            {
                _resultData.CpuDetectorData = new List<FX64_SimulationResultData.FX64_DetectorImage>();
            }

            foreach (FX64_DetectorData dataObj in _detectorData.Values)
            {
                // A failure on one detector is swallowed so the others are still saved.
                try
                {
                    FX64_DetectorData currentDataObj = dataObj;
                    if (currentDataObj != null && currentDataObj.DetectedRays != null && currentDataObj.DetectedRays.Count > 0)
                    {
                        FX64_Utility.ConvertDataObject(ref currentDataObj, out DetectorData detectorData);
                        if (detectorData == null)
                            continue;


                        // The face proxy's parent of parent is taken as the detector occurrence;
                        // the cast yields null when it is not a ComponentOccurrence.
                        ComponentOccurrence detectorOccurrence = (currentDataObj.DetectorObject.DetectorFace.InventorFaceProxy.Parent.Parent as ComponentOccurrence);
                        string path = FX64_Utility.CreateDetectorPath(detectorOccurrence, false, "");

                        //save true interpolated Image
                        FX64_Detector.frmDetectorOCL.SaveDetectorData(detectorData, path);
                        
                        //push inventor proxy image settings
                        InventorInterface.ShowBitmap(detectorData.ColorfulImage, detectorOccurrence);

                        //save animation cpu image
                        if (animationfolder != "" && !double.IsNaN(SerialSimulationStep))
                        {
                            var pngPath = animationfolder + "\\" + dataObj.DetectorObject.DetectorID + "\\" + SerialSimulationStep.ToString() + ".png";
                            if (!Directory.Exists(Path.GetDirectoryName(pngPath))) Directory.CreateDirectory(Path.GetDirectoryName(pngPath));
                            // File.Copy does not overwrite, so a PNG already present for this
                            // detector and step throws and is swallowed above, skipping the entry
                            // below.
                            File.Copy(path + "\\colorimetry.png", pngPath);

                            //add detector image path to the animation container
                            var detectorProxyGuid = dataObj.DetectorObject.DetectorFace.InventorFaceProxy.AttributeSets["FX64_Optic_Attributes"]["FX64_LightDetector_GUID"].Value.ToString();
                            _resultData.CpuDetectorData.Add(new FX64_SimulationResultData.FX64_DetectorImage(detectorProxyGuid, pngPath));
                        }
                    }
                }
                catch
                {

                }
            }            

            //Apply the RaytracingData Results as Lines into the current Graphic Representation
            wy("Preparing client graphics...");
            // Old graphics are removed before drawing so the rays of this run replace the previous
            // ones.
            DeleteClientGraphics();
            wy("Draw light rays...");
            DrawClientGraphics();

            Classes.FX64_LogLightSim.LightSimNotificationEvent.Start();
            // start is read as ticks, so the difference converts straight to seconds.
            wy("Time elapsed (seconds): " + Math.Round(TimeSpan.FromTicks(DateTime.Now.Ticks - start).TotalSeconds, 3));            
            FX64_Utility.Log("Simulation End");
            Classes.FX64_LogLightSim.LightSimNotificationEvent.Stop();

            Classes.FX64_LogLightSim.CalculateBeams.Stop();
        }

        /// <summary>
        /// Splits a spectrum into its basic colors to prepare it for the dispersion.
        /// </summary>
        private void SplitSpectrumForDispersion()
        {
            Classes.FX64_LogLightSim.LightSimNotificationEvent.Start();
            wy("Splitting initial rays for dispersion...");
            Classes.FX64_LogLightSim.LightSimNotificationEvent.Stop();

            DispersedRays = new List<FX64_LightRay>();

            min = currentBeam.InitialSpectrum.Waves.Min(w => w.Length);
            max = currentBeam.InitialSpectrum.Waves.Max(w => w.Length);

            // Spectrum 0 is added only when a custom source has not set it already, so the Add
            // cannot collide.
            if (currentBeam.SubRaySpectrums.Count == 0)
                currentBeam.SubRaySpectrums.Add(0, FX64_Beam.AdjustSpectrumIntensities((double)(currentBeam.Intensity / currentBeam.Rays.Count), currentBeam.InitialSpectrum));

            double intensitySum = currentBeam.InitialSpectrum.Waves.Sum(w => w.Intensity);
            // WaveArray is read as interleaved pairs, wavelength at i and intensity at i + 1, so
            // it needs an even length.
            for (int i = 0; i < currentBeam.InitialSpectrum.WaveArray.Length; i += 2)
            {
                if (currentBeam.InitialSpectrum.WaveArray[i + 1] == 0)
                {

                }
                else
                {
                    waveSpectrum = new FX64_Spectrum(currentBeam.InitialSpectrum.WaveArray[i].ToString());
                    waveSpectrum.OverrideColor = currentBeam.InitialSpectrum.OverrideColor;
                    waveSpectrum.UseOverrideColor = currentBeam.InitialSpectrum.UseOverrideColor;
                    // i - 2 > 0 is false for i = 2, so the second wavelength gets no lower zero
                    // point; only i >= 4 adds one.
                    if (i - 2 > 0)
                    {
                        // A zero at the global minimum wavelength anchors the spectrum range,
                        // added only when neither this nor the previous wavelength is already the
                        // minimum.
                        if (currentBeam.InitialSpectrum.WaveArray[i] != min && currentBeam.InitialSpectrum.WaveArray[i - 2] != min)
                            waveSpectrum.Waves.Add(new Wave(min, 0));

                        waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[i - 2], 0));
                    }

                    // The single peak carries this wavelength's share of one ray's intensity; for
                    // intensity 100, 50 rays and a relative weight of 0.25 the peak is 2 × 0.25 =
                    // 0.5.
                    waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[i], (currentBeam.Intensity / currentBeam.Rays.Count) * (currentBeam.InitialSpectrum.WaveArray[i + 1] / intensitySum)));

                    if (i + 2 < currentBeam.InitialSpectrum.WaveArray.Length)
                    {
                        waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[i + 2], 0));
                        if (currentBeam.InitialSpectrum.WaveArray[i] != max && currentBeam.InitialSpectrum.WaveArray[i + 2] != max)
                        {
                            waveSpectrum.Waves.Add(new Wave(max, 0));
                        }
                    }

                    // The key (i / 2) + 1 maps pair index 0 to ID 1, keeping ID 0 free for the
                    // undispersed spectrum.
                    currentBeam.SubRaySpectrums.Add((i / 2) + 1, waveSpectrum);

                    // Every original ray is cloned once per non-zero wavelength, so the ray count
                    // grows by that factor; for 100 rays and 30 wavelengths the beam holds 3000
                    // rays.
                    foreach (FX64_LightRay ray in currentBeam.Rays)
                    {
                        newRay = new FX64_LightRay(currentBeam);
                        newRay.Direction = ray.Direction;
                        // Only the start vertex is kept, so the copies are traced anew from the
                        // source.
                        newRay.Vertices = new List<double[]>() { ray.Vertices[0] };

                        newRay.InitialSpectrumID = (i / 2) + 1;
                        newRay.WaveColorID = 0;

                        DispersedRays.Add(newRay);
                    }
                }
            }

            // Replacing the rays here makes the dispersed copies the only ones traced; the
            // original rays are dropped.
            currentBeam.Rays = DispersedRays;            
        }

        /// <summary>
        /// Checks and prepares the animation data of the <see cref="FX64_LightSimClass"/> for preview animation.
        /// </summary>
        /// <returns>Returns true if the animation data is suitable for display, false otherwise.</returns>
        internal bool PrepareAnimation()
        {
            FX64_Utility.Log("FX64_LightSimClass.PrepareAnimation() start");
            Classes.FX64_LogLightSim.Animate.Start();

            FX64_ILightSource LightSource = this.LightSources.FirstOrDefault();            

            LightSimSettings = FX64_Utility.LambdaSpectApplication.SimulationSettings;
            AnimationSettings = FX64_Utility.LambdaSpectApplication.AnimationSettings;
            
            if (LightSource != null)
            {
                long currentTimeStamp = DateTime.Now.Ticks;
                //Check whether the last animation is still valid
                if (animationBeam == null || animationData == null || lastFrameCount != AnimationSettings.FrameCount || lastImulsLength != AnimationSettings.ImpulsLength)
                {
                    try
                    {
                        // Several sources are merged into one beam, except under a trial licence
                        // where only the first source's stored result is animated.
                        if (LightSources.Count > 1 && !FX64_Utility.bTrialLicence)
                        {
                            animationBeam = new FX64_Beam();
                            MergeBeams(LightSources, ref animationBeam);
                        }
                        else
                        {
                            // When there are steps but none selected, the first is selected so the
                            // index below is not -1.
                            if (FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(oAsm) == -1 && FX64_Utility.LambdaSpectApplication.SimulationStepData[oAsm].Count > 0)
                            {
                                FX64_Utility.LambdaSpectApplication.SetSelectedSimulationStepIndex(oAsm, 0); //selection of first index but showing of animation
                            }

                            animationBeam = FX64_Utility.LambdaSpectApplication.SimulationStepData[oAsm][FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(oAsm)].RaytracingData[LightSource.LightSourceGUID];
                        }
                    }
                    catch (Exception)
                    {
                        FX64_Utility.Log("Exception in FX64_LightSimClass > Animate");
                    }
                    // This also runs after a caught exception, so animationBeam may still be null
                    // or stale when passed on.
                    animationData = new Dictionary<int, List<AnimationStepElement>>();

                    if (!CreateAnimationData(animationBeam, ref animationData))
                    {
                        animationData = null;
                        return false;
                    }
                }
            }
            // The simulation is registered even when no light source exists, in which case true is
            // returned without animation data.
            FX64_Utility.LambdaSpectApplication.Simulation = this;
            return true;
        }

        /// <summary>
        /// Starts an independent thread that draws all light rays from the animation data at a specified interval.
        /// </summary>
        public void ShowAnimation()
        {
            FX64_Utility.Log("ShowAnimation()");
            try {


                if (animationBeam != null && animationData != null)
                {
                    FX64_Utility.Log("(animationBeam != null && animationData != null)");

                    DrawAnimation(animationBeam, animationData);
                }
            }
            catch (System.Exception) { FX64_Utility.Log("Exception in FX64_LightSimClass > Animate > DrawAnimation"); }
        }

        /// <summary>
        /// Merges the <see cref="FX64_Beam"/>s of the LightSources parameter into a single instance of it.
        /// </summary>
        /// <param name="LightSources">The list of <see cref="FX64_ILightSource"/> which contain the <see cref="FX64_Beam"/>s to be merged.</param>
        /// <param name="temporary">Is the <see cref="FX64_Beam"/> instance that is supposed to hold the merging results.</param>
        public static void MergeBeams(List<FX64_ILightSource> LightSources, ref FX64_Beam temporary)
        {
            Classes.FX64_LogLightSim.MergeBeams.Start();

            AssemblyDocument oAsm = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;
            // Sources are merged largest first, so the biggest beam keeps its original spectrum
            // IDs and smaller ones are renumbered.
            foreach (FX64_ILightSource LightSource in LightSources.OrderByDescending(ls => ls.LightBeam.Rays.Count))
            {
                //if steps have no selected index, set step index to 0
                if (FX64_Utility.LambdaSpectApplication.SimulationStepData[oAsm].Count >= 1 && FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(oAsm) == -1)                
                    FX64_Utility.LambdaSpectApplication.SetSelectedSimulationStepIndex(oAsm, 0);

                FX64_Beam currentBeam = FX64_Utility.LambdaSpectApplication.SimulationStepData[oAsm][FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(oAsm)].RaytracingData[LightSource.LightSourceGUID];


                // Rays are copied into an array, but the ray objects themselves are shared, so the
                // ID changes below also alter the stored step data.
                FX64_LightRay[] rays = new FX64_LightRay[0];
                Array.Resize(ref rays, currentBeam.Rays.Count);
                currentBeam.Rays.CopyTo(rays);

                //Adjust the subray ids
                foreach (KeyValuePair<int, FX64_Spectrum> spectrum in currentBeam.SubRaySpectrums)
                {
                    if (temporary.SubRaySpectrums.Keys.Contains(spectrum.Key))
                    {
                        // The new ID is the current count; it can still clash with an existing key
                        // when the keys are not contiguous, making Add throw.
                        int newId = temporary.SubRaySpectrums.Count;
                        foreach (FX64_SubRay subray in rays.SelectMany(nr => nr.SubRays))
                        {
                            if (subray.SubRaySpectrumID == spectrum.Key)
                            {
                                subray.SubRaySpectrumID = newId;
                            }
                            // Colour IDs that equal the clashing key are remapped together with
                            // the spectrum IDs.
                            if (subray.SubRayColorID == spectrum.Key)
                            {
                                subray.SubRayColorID = newId;
                            }
                        }
                        temporary.SubRaySpectrums.Add(newId, spectrum.Value);
                    }
                    else
                    {
                        temporary.SubRaySpectrums.Add(spectrum.Key, spectrum.Value);
                    }
                }
                temporary.Rays.AddRange(rays);
            }

            Classes.FX64_LogLightSim.MergeBeams.Stop();
        }
        
        /// <summary>
        /// Creates a set of rays reflected in a semi-random manner. This approximates a Lambertian scattering effect.
        /// </summary>
        /// <param name="argCount">A <see cref="int"/> defining the number of rays to be returned.</param>
        /// <param name="argFaceNormalVector">A <see cref="double[]"/> defining the face normal vector.</param>
        /// <param name="argPointOfIncidence">A <see cref="double[]"/> defining the ray point of incidence.</param>
        /// <param name="argScatterTargetOccurrence">A <see cref="ComponentOccurrence"/> defining the scatter target.</param>
        /// <param name="bAbort">A <see cref="bool"/> defining whether the simulation should be aborted.</param>
        /// <param name="LambertianScatteringVectors">A reference to a <see cref="List{T}"/>of <see cref="double[]"/> that receives the lambertian scattering vectors.</param>
        private void SimulateLambertianScatteringWithTarget(int argCount, double[] argFaceNormalVector, double[] argPointOfIncidence, ComponentOccurrence argScatterTargetOccurrence, ref double refSolidAngleProportionInHemisphere, string argScatterMode, ref bool bAbort, out List<double[]> LambertianScatteringVectors)
        {
            Classes.FX64_LogLightSim.SimulateLambertianScatteringWithTarget.Start();
            LambertianScatteringVectors = new List<double[]>();

            //define the lambert vector origin point
            NewDirection = new double[3];
            
            scatterTargetRangebox = argScatterTargetOccurrence.SurfaceBodies[1].RangeBox;
            // Half the vector from max to min corner, added to the max corner, gives the range box
            // centre.
            centerVector = scatterTargetRangebox.MaxPoint.VectorTo(scatterTargetRangebox.MinPoint);
            centerVector.ScaleBy(0.5);
            center = FX64_Utility.InvApp.TransientGeometry.CreatePoint(scatterTargetRangebox.MaxPoint.X, scatterTargetRangebox.MaxPoint.Y, scatterTargetRangebox.MaxPoint.Z);
            center.TranslateBy(centerVector);

            Point startPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0);
            startPoint.PutPointData(ref argPointOfIncidence);

            mainDirection = startPoint.VectorTo(center);
            maxpointVector = startPoint.VectorTo(scatterTargetRangebox.MaxPoint);
            // The angle between the centre direction and the max corner bounds the cone of random
            // directions aimed at the target.
            angle = mainDirection.AngleTo(maxpointVector);

            // 1 - cos(angle) is the cone's solid angle as a fraction of the hemisphere's 2π; for a
            // 60° half angle this is 0.5.
            refSolidAngleProportionInHemisphere = 1 - Math.Cos(angle);

            // The cone angle is passed on in degrees.
            angle *= 180 / Math.PI;            

            LambertianFactors = new double[argCount];
            LambertianFactor = 1d;
            for (int i = 0; i < argCount; i++)
            {
                //Check for current task satus (user aborted calculation)
                if (myCalculationStopper != null && myCalculationStopper.HasExited)
                {
                    Classes.FX64_LogLightSim.LightSimNotificationEvent.Start();
                    wy("Aborted");
                    Classes.FX64_LogLightSim.LightSimNotificationEvent.Stop();

                    bAbort = true;

                    Classes.FX64_LogLightSim.SimulateLambertianScatteringWithTarget.Stop();
                    LambertianScatteringVectors = null;
                    myCalculationStopper = null;
                    return;
                }

                mainDirection.GetVectorData(ref NewDirection);
                // A null result means no direction could be found toward the target; the run is
                // aborted instead of producing fewer vectors.
                RandomVector = FX64_LightRay.RandomizeDirection(NewDirection, angle, argScatterTargetOccurrence, argPointOfIncidence);

                if (RandomVector == null)
                {
                    try
                    {
                        // The stopper may already have exited, so a failing Kill is ignored.
                        myCalculationStopper.Kill();
                    }
                    catch
                    {

                    }
                    myCalculationStopper = null;
                    Classes.FX64_LogLightSim.LightSimNotificationEvent.Start();
                    wy("Execution interrupted - problematic Scatter Target");
                    Classes.FX64_LogLightSim.LightSimNotificationEvent.Stop();
                    
                    bAbort = true;                   

                    Classes.FX64_LogLightSim.SimulateLambertianScatteringWithTarget.Stop();
                    LambertianScatteringVectors = null;
                    return;
                }

                LambertianScatteringVectors.Add(RandomVector);                
                LambertianFactor = Math.Cos(FX64_Math.AngleTo(argFaceNormalVector, RandomVector));
                // Directions behind the face count zero, so the Lambertian factor stays within 0
                // to 1.
                if (LambertianFactor < 0) LambertianFactor = 0d;
                LambertianFactors[i] = LambertianFactor;
            }
            // With argCount 0 the array is empty and Average throws.
            LambertianFactor = LambertianFactors.Average();
            // The target's share of the hemisphere is weighted by the mean cosine of the sampled
            // directions.
            refSolidAngleProportionInHemisphere = refSolidAngleProportionInHemisphere * LambertianFactor;

            Classes.FX64_LogLightSim.SimulateLambertianScatteringWithTarget.Stop();
        }

        /// <summary>
        /// Creates a set of rays reflected in a semi-random manner. This approximates a Lambertian scattering effect.
        /// </summary>
        /// <param name="argCount">A <see cref="int"/> defining the number of rays to be returned.</param>
        /// <param name="argPointOfIncidence">A <see cref="double[]"/> defining the ray point of incidence.</param>
        /// <param name="incidentRayVector">Defines the incident ray direction</param>
        /// <param name="argScatterMode">a <see cref="string"/> defining the filter material type.</param>
        /// <param name="bAbort">A <see cref="bool"/> defining whether the simulation should be aborted.</param>
        /// <param name="LambertianScatteringVectors">A reference to a <see cref="List{T}"/>of <see cref="double[]"/> that receives the lambertian scattering vectors.</param>
        private void SimulateLambertianScattering(int argCount, double[] argPointOfIncidence, double[] argNormalVector, double[] incidentRayVector, string argScatterMode, ref bool bAbort, bool bTraceInvertedRay, out List<double[]> LambertianScatteringVectors)
        {
            Classes.FX64_LogLightSim.SimulateLambertianScattering.Start();
            LambertianScatteringVectors = new List<double[]>();

            NewDirection = new double[3] { argNormalVector[0], argNormalVector[1], argNormalVector[2] };

            for (int i = 0; i < argCount; i++)
            {
                //Check for current task satus (user aborted calculation)
                if (myCalculationStopper != null && myCalculationStopper.HasExited)
                {
                    Classes.FX64_LogLightSim.LightSimNotificationEvent.Start();
                    wy("Aborted");
                    Classes.FX64_LogLightSim.LightSimNotificationEvent.Stop();

                    bAbort = true;

                    Classes.FX64_LogLightSim.SimulateLambertianScattering.Stop();

                    LambertianScatteringVectors = null;

                    myCalculationStopper = null;

                    return;
                }

                // With bTraceInvertedRay the first vector is the reversed incident ray instead of
                // a random one, so the list still has argCount entries.
                if (bTraceInvertedRay == true && i == 0)
                {
                    //this will result in an inverted ray overlapping the regular normal reflection.
                    //outscattering effects can be tested by providing bTraceInvertedRay to the calling method and adjusting the values a bit.
                    LambertianScatteringVectors.Add(FX64_Math.SetVectorLength(incidentRayVector, -1));
                }
                else
                {
                    NewDirection = argNormalVector;
                    // Random directions within 90° of the normal cover the whole hemisphere above
                    // the face.
                    LambertianScatteringVectors.Add(FX64_LightRay.RandomizeDirection(NewDirection, argPointOfIncidence, 90d));
                }
            }

            Classes.FX64_LogLightSim.SimulateLambertianScattering.Stop();
        }

        /// <summary>
        /// This generative method distributes points on a spherical surface equally, using elements of the golden ration.
        /// </summary>
        /// <param name="argCount">An <see cref="int"/> defining the number of points to be returned.</param>
        /// <param name="argOrigin">An <see cref="double[]"/> defining the center of the sphere.</param>
        /// <param name="argNormalVector">A <see cref="double[]"/> defining the sphere's surface normal vector.</param>
        private void GetSpherePoints(int argCount, double[] argOrigin, double[] argNormalVector, out List<double[]> SpherePoints)
        {
            Classes.FX64_LogLightSim.GetSpherePoints.Start();
            // The count is doubled and then only the first half of the points is generated, which
            // covers the hemisphere around +z before rotation.
            argCount *= 2;

            // dLong is the azimuth step; dividing it by r later widens the step near the pole so
            // point spacing stays even.
            dLong = (3.6 / Math.Sqrt(argCount));
            dz = 2.0 / Convert.ToDouble(argCount);
            myDouble = 0;
            // z starts half a step below 1, so for 10 requested points (20 doubled) dz is 0.1 and
            // z runs 0.95, 0.85 and so on.
            z = 1.0 - dz / 2.0;
            r = 0.0;
            SpherePoints = new List<double[]>();

            myTranslation = argOrigin;
            tempPoint = null;
            originVector = FX64_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 1);
            myMatrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
            myNormal = FX64_Utility.InvApp.TransientGeometry.CreateVector();
            myNormal.PutVectorData(ref argNormalVector);
            // The rotation maps +z onto the normal, so the generated half sphere faces along
            // argNormalVector.
            myMatrix.SetToRotateTo(originVector, myNormal, originVector.CrossProduct(myNormal)); //Used to virtually rotate the point distribution

            double[] tempArray = new double[3];

            for (int i = 0; i < argCount / 2; i++) //Divide by 2 because the beam is supposed to have a halfspheric distribution
            {
                r = Math.Sqrt(1.0 - z * z);

                //Prepare point for transformation
                tempPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint(Math.Cos(myDouble) * r, Math.Sin(myDouble) * r, z);

                // The first point is computed but never added, so at most argCount - 1 vectors are
                // returned.
                if (i > 0)
                {
                    //Apply transformation
                    tempPoint.TransformBy(myMatrix);


                    //Convert Point to double[]
                    tempPoint.GetPointData(ref tempArray);
                    //Translate Point
                    FX64_Math.TranslatePoint(tempArray, myTranslation);
                    //Return the modified ray
                    SpherePoints.Add(FX64_Math.VectorTo(argOrigin, tempArray));
                }
                z = z - dz;
                myDouble = myDouble + dLong / r;
            }
            Classes.FX64_LogLightSim.GetSpherePoints.Stop();
        }
    }
}
