/*
 * Runs the ray-tracing pass of the light simulation for each light source and prepares the results
 * for display and animation. CalculateBeams walks the light sources and attaches sub-spectra to
 * each beam, optionally splitting its rays per wavelength through the two dispersion splitters. It
 * then traces the rays against the scene, stores a clone of each traced beam in the result data,
 * turns detector hits into images and redraws the client graphics. PrepareAnimation picks a beam,
 * either merged from several sources by MergeBeams or taken from the stored step results, and
 * builds frame data from it; ShowAnimation draws the animation once both exist. The scattering
 * helpers and GetSpherePoints produce direction vectors for diffuse reflection. Much state is
 * shared through instance fields (currentBeam, DispersedRays, min, max and others), so the
 * splitters only work after currentBeam has been set.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FX64_Detector;
using ElnoNo;
using Path = System.IO.Path;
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
            // When the trial flag is set, the licence is checked again first; a successful check
            // clears the flag, so the trial limits applied below do not apply for this run.
            if (FX64_Utility.bTrialLicence)
            {
                string sCode = "";
                FX64_Utility.bTrialLicence = !FX64_Utility.CheckLicense(out sCode);
            }

            // Starts the overall timing for this method; the matching Stop is the last statement
            // of the method.
            Classes.FX64_LogLightSim.CalculateBeams.Start();

            LightSimNotificationEvent("Cleaning client graphics...");
            // Removes graphics from a previous run before any new rays are traced.
            Clean();
            LightSimNotificationEvent("Initializing simulation...");
            FX64_Utility.Log("Simulation Start");

            // Resets the per-run shared state: the beam being traced, its length, and the abort
            // flag that IterateRayCollection sets by reference.
            currentBeam = null;
            currentBeamLength = 0;
            bAbort = false;

            // Detector hits gathered during tracing go into this fresh dictionary, which is later
            // handed to the result data and turned into images.
            _detectorData = new FX64_SerializableDictionary<string, FX64_DetectorData>();
            Classes.FX64_Detectors.StartCounting();

            // j counts the sources reached so far; it drives the one-source trial limit and, after
            // the loop, which trial message is shown.
            int j = 0;
            bool bTrial_NoSun = false;
            bool bTrial_OneLightsourceOnly = false;
            // Counter of processed ray objects passed by reference to IterateRayCollection; with
            // partial reflections it is zeroed before each pass so it counts only the current
            // generation.
            int iCountRayObjects = 0;

            foreach (FX64_ILightSource lS in LightSources)
            {
                j += 1;
                // Under the trial flag only the first source is traced; the loop stops when the
                // second one is reached, so j ends at 2 in that case, which the messages after the
                // loop rely on.
                if (FX64_Utility.bTrialLicence && j > 1)
                    break;

                // If a stopper process has been set and has exited, the method returns at once,
                // without storing further beams or building detector images.
                if (myCalculationStopper != null)
                    if (myCalculationStopper.HasExited)
                    {
                        LightSimNotificationEvent("simulation aborted...");
                        return;
                    }

                // Custom and point sources keep their rays and get spectra added to
                // currentBeam.SubRaySpectrums; a beam whose ray list is null is skipped, so
                // nothing is stored for that source.
                if (lS is FX64_LightSourceCustom || lS is FX64_LightSourcePoint)
                {
                    currentBeam = lS.LightBeam;
                    if (currentBeam.Rays == null)
                    {
                        continue;
                    }

                    //beam splitting by wavelength - only done for bundled lights -> spectrum on cadmodel
                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateSpectrums)
                    {
                        //after spectrumbasedbeamspliting there is only a single subspectrum with a single ray within each subspectrum
                        if ((lS as FX64_LightSourceCustom)?.DirType == RayTracerOpenCL.oclLightDistributionType.LASER_BEAM)
                        {
                            // Laser-beam custom sources are split per wavelength only when
                            // dispersion is on, weighted by each ray's own sub-spectrum power;
                            // without dispersion no sub-spectrum is added here, so the beam keeps
                            // the ones it already has.
                            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                                SplitGaussianBeamForDispersion();
                        }
                        else
                        {
                            // Other custom and point sources are either split per wavelength or,
                            // without dispersion, get a single sub-spectrum 0 built by
                            // AdjustSpectrumIntensities from the per-ray share of beam intensity.
                            // Example: intensity 100 over 50 rays passes 2 as the share.
                            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                                SplitSpectrumForDispersion();
                            else
                                //subspectrums of beams and therefor beams will be divided by number of rays in each beam
                                currentBeam.SubRaySpectrums.Add(0, FX64_Beam.AdjustSpectrumIntensities(currentBeam.Intensity / currentBeam.Rays.Count, currentBeam.InitialSpectrum));
                        }
                    }
                    else
                    {
                        //if there is no investigation of the initial spectrum then the initial spectrum will be used for it
                        currentBeam.SubRaySpectrums.Add(0, currentBeam.InitialSpectrum);
                    }
                }
                else if (lS is FX64_LightSourceIES)
                {
                    // IES, ray and sun sources are skipped under the trial flag; bTrial_NoSun
                    // records the skip so the matching message can be shown after the loop.
                    if (FX64_Utility.bTrialLicence)
                    {
                        bTrial_NoSun = true;
                        continue;
                    }

                    // IES sources use a full-ray approach: besides sub-spectrum 0, every IES ray
                    // gets a sub-spectrum of its own, and the ray stores that ID.
                    currentBeam = lS.LightBeam;
                    //beam splitting by every ray - full ray approach
                    int k = 0;
                    // Sub-spectrum 0 is the unmodified initial spectrum; the per-ray entries take
                    // their IDs from GetNextSubRaySpectrumID.
                    currentBeam.SubRaySpectrums.Add(k, currentBeam.InitialSpectrum);

                    // Only rays of the IES ray type get their own sub-spectrum; any other ray in
                    // the beam keeps the spectrum ID it already has.
                    foreach (FX64_IES_LightRay ray in currentBeam.Rays.OfType<FX64_IES_LightRay>())
                    {
                        k = currentBeam.GetNextSubRaySpectrumID();
                        // The value passed is the ray's start lumen divided by the spectrum's
                        // luminous efficacy. Example: 500 lumen with an efficacy of 250 passes 2.
                        currentBeam.SubRaySpectrums.Add(k, FX64_Beam.AdjustSpectrumIntensities(ray.StartLumen / currentBeam.InitialSpectrum.LuminousEfficacy, currentBeam.InitialSpectrum));
                        ray.InitialSpectrumID = k;
                    }
                }
                else if (lS is FX64_LightSourceRay || lS is FX64_LightSourceSun)
                {
                    if (FX64_Utility.bTrialLicence)
                    {
                        bTrial_NoSun = true;
                        continue;
                    }

                    // Ray and sun sources add no sub-spectra here; with dispersion on,
                    // SplitSpectrumForDispersion adds sub-spectrum 0 if the beam has none and one
                    // sub-spectrum per non-zero wavelength.
                    currentBeam = lS.LightBeam;
                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                        SplitSpectrumForDispersion();

                }

                // The same beam length from the general settings is used for every source.
                currentBeamLength = FX64_Utility.LambdaSpectApplication.GeneralSettings.BeamLength;

                // Working lists are created fresh for every source; splitRays receives the rays
                // that partial reflections create during one pass.
                rayCollection = new List<FX64_LightRay>();
                splitRays = new List<FX64_LightRay>();

                // Both values are reset to their defaults before each source is traced.
                furCount = default;
                furTime = default;

                // With partial reflections, tracing runs in generations: first the original rays,
                // then only the rays split off in the previous pass, until a pass yields no new
                // rays or IterationsCount is exceeded. Example: IterationsCount 2 allows passes 0,
                // 1 and 2, so at most three generations.
                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.PartialReflections)
                {
                    rayCollection.AddRange(currentBeam.Rays);
                    for (int i = 0; (rayCollection.Count > 0) && (i <= FX64_Utility.LambdaSpectApplication.GeneralSettings.IterationsCount); i++)
                    {
                        iCountRayObjects = 0;
                        // The generation index i and the size of the current generation are passed
                        // with the rays of that generation only.
                        IterateRayCollection(currentBeam, currentBeamLength, lS, rayCollection, ref splitRays, ref bAbort, i, ref iCountRayObjects, rayCollection.Count);
                        // An abort during a pass sets the caller's result to null through the ref
                        // parameter and returns, so no detector images are built and no graphics
                        // are drawn.
                        if (bAbort)
                        {
                            _resultData = null;
                            return;
                        }
                        // The order matters: split rays are appended to the beam and copied into
                        // the next generation before splitRays is cleared, since both are filled
                        // from that one list.
                        currentBeam.Rays.AddRange(splitRays);
                        rayCollection.Clear();
                        rayCollection.AddRange(splitRays);
                        splitRays.Clear();
                    }
                }
                else
                {
                    // Without partial reflections every ray of the beam is traced in one pass; the
                    // last argument is the ray total over all sources, where a source with a null
                    // ray list counts as 0.
                    IterateRayCollection(currentBeam, currentBeamLength, lS, currentBeam.Rays, ref splitRays, ref bAbort, 0, ref iCountRayObjects, LightSources.Sum(ls => ls.LightBeam.Rays?.Count ?? 0));
                    if (bAbort)
                    {
                        _resultData = null;
                        return;
                    }
                }

                // The working lists are released and a garbage collection is forced after each
                // source so memory from large ray sets can be reclaimed before the next one.
                rayCollection = null;
                splitRays = null;

                System.GC.Collect();

                LightSimNotificationEvent("store result data...");
                // The traced beam is stored as a clone under its source's GUID, once per source
                // that reached this point.
                _resultData.RaytracingData.Add(lS.LightSourceGUID, currentBeam.Clone());
            }

            // After the loop, trial users are told why sources were skipped: the sun, IES or ray
            // message takes precedence, otherwise the one-source message appears when the loop
            // stopped at a second source (j > 1).
            if (FX64_Utility.bTrialLicence && !bTrial_OneLightsourceOnly)
            {
                // German text is written inline; every other language goes through Lang.Tr.
                if (FX64_Utility.Language == "Deutsch")
                {
                    if (bTrial_NoSun)
                        System.Windows.Forms.MessageBox.Show(FX64_Utility.InvMainFrame, "In der Demo Version von LambdaSpect sind keine Lichtquellen vom Typ Sonne, IES oder Ray verfügbar. Ausserdem kann in der Demo nur 1 Lichtquelle simuliert werden", "FX64 LambdaSpect Demo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else if (j > 1)
                        System.Windows.Forms.MessageBox.Show(FX64_Utility.InvMainFrame, "In der Demo Version von LambdaSpect kann nur 1 Lichtquelle simuliert werden", "FX64 LambdaSpect Demo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (bTrial_NoSun)
                        System.Windows.Forms.MessageBox.Show(FX64_Utility.InvMainFrame, Lang.Tr("The LambdaSpect Trial Licence doesn't allow lightsources of the types Sun, IES or Ray and only 1 lightsource can be simulated"), Lang.Tr("FX64 LambdaSpect Trial"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else if (j > 1)
                        System.Windows.Forms.MessageBox.Show(FX64_Utility.InvMainFrame, Lang.Tr("The LambdaSpect Trial can only simulate 1 lightsource."), Lang.Tr("FX64 LambdaSpect Trial"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            LightSimNotificationEvent("compile detector data...");
            // Detector hits are compiled before the dictionary is handed to the result data and
            // read below.
            ShowDetectorHits(true);
            _resultData.DetectorData = _detectorData;

            if (animationfolder != "" && _resultData.CpuDetectorData == null || _resultData.CpuDetectorData.Count == 0)
                _resultData.CpuDetectorData = new List<FX64_SimulationResultData.FX64_DetectorImage>();

            FX64_DetectorData tmp;
            DetectorData image;
            foreach (FX64_DetectorData detectorData in _detectorData.Values)
            {
                // Each detector is handled in its own try block, so a failure on one is logged and
                // the remaining detectors are still processed.
                try
                {
                    tmp = detectorData;
                    //if not all zero then...
                    if (tmp != null && tmp.DetectedRays != null && tmp.DetectedRays.Count > 0)
                    {
                        // ConvertDataObject produces the image object from the detector data; a
                        // null image skips this detector.
                        FX64_Utility.ConvertDataObject(ref tmp, out image);
                        if (image == null) continue;

                        // The parent of the detector face proxy's parent is taken as the component
                        // occurrence; both the output folder and the bitmap display use it.
                        ComponentOccurrence occ = tmp.DetectorObject.DetectorFace.InventorFaceProxy.Parent.Parent as ComponentOccurrence;
                        string detectorFolderPath = FX64_Utility.CreateDetectorPath(occ, false);

                        // Saves the image data into the detector's folder; the animation step
                        // below copies colorimetry.png from this same folder path, so this save
                        // comes first.
                        FX64_Detector.frmDetectorOCL.SaveDetectorData(image, detectorFolderPath);

                        InventorGeometry.InventorInterface.ShowBitmap(image.ColorfulImage, occ);

                        // Only serial animation runs pass both a folder and a step. The image is
                        // copied to the animation folder, a subfolder named by detector ID, and a
                        // file named by the step value. Example: step 3 of detector D1 becomes
                        // animationfolder\D1\3.png.
                        if (animationfolder != "" && !double.IsNaN(SerialSimulationStep))
                        {
                            string imageFile = animationfolder + @"\" + detectorData.DetectorObject.DetectorID + @"\" + SerialSimulationStep.ToString() + ".png";
                            if (!Directory.Exists(System.IO.Path.GetDirectoryName(imageFile)))
                                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(imageFile));
                            // File.Copy without overwrite throws when the target file already
                            // exists; the catch below then logs it, and no image entry is added
                            // for that detector.
                            System.IO.File.Copy(detectorFolderPath + @"\colorimetry.png", imageFile);
                            // The GUID recorded with the image comes from the detector GUID
                            // attribute of the face's optic attribute set, not from the detector
                            // ID used in the folder name.
                            string GUID = detectorData.DetectorObject.DetectorFace.InventorFaceProxy.AttributeSets["FX64_Optic_Attributes"]["FX64_LightDetector_GUID"].Value.ToString();
                            _resultData.CpuDetectorData.Add(new FX64_SimulationResultData.FX64_DetectorImage(GUID, imageFile));
                        }
                    }
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }

            LightSimNotificationEvent("Preparing client graphics...");
            // Old client graphics and GPU debug graphics are removed before the new rays are
            // drawn.
            DeleteClientGraphics();
            FX64_Utility.ClearGpuDebugGraphics();


            LightSimNotificationEvent("Draw light rays...");
            DrawClientGraphics();

            Classes.FX64_LogLightSim.LightSimNotificationEvent.Start();

            // start is a tick count set outside this method; the elapsed time is converted to
            // seconds and rounded to three decimals.
            LightSimNotificationEvent("Time elapsed (seconds): " + Math.Round(new TimeSpan(DateTime.Now.Ticks - start).TotalSeconds, 3));
            FX64_Utility.Log("Simulation End");
            // A GPU fallback reason left by the ray tracer is read, cleared, and then shown, so
            // the same reason is reported only once.
            if (RayTracerOpenCL.BaseRayTracer.LastGpuFallbackReason != null)
            {
                string reason = RayTracerOpenCL.BaseRayTracer.LastGpuFallbackReason;
                RayTracerOpenCL.BaseRayTracer.LastGpuFallbackReason = null;
                FX64_Utility.ShowGpuNotAvailableMessage(reason);
            }
            Classes.FX64_LogLightSim.LightSimNotificationEvent.Stop();
            Classes.FX64_LogLightSim.CalculateBeams.Stop();
        }

        /// <summary>
        /// Splits a spectrum into its basic colors to prepare it for the dispersion.
        /// </summary>
        private void SplitSpectrumForDispersion()
        {
            Classes.FX64_LogLightSim.LightSimNotificationEvent.Start();
            LightSimNotificationEvent("Splitting initial rays for dispersion...");
            Classes.FX64_LogLightSim.LightSimNotificationEvent.Stop();

            // DispersedRays collects the per-wavelength copies and replaces currentBeam.Rays at
            // the end, so the original rays are no longer part of the beam.
            DispersedRays = new List<FX64_LightRay>();

            // min and max are the shortest and longest wavelengths of the initial spectrum, kept
            // in shared fields; they become zero-intensity end points of every single-wavelength
            // spectrum.
            min = currentBeam.InitialSpectrum.Waves.Min(w => w.Length);
            max = currentBeam.InitialSpectrum.Waves.Max(w => w.Length);

            // Sub-spectrum 0 is added only if the beam has none yet, built from the per-ray share
            // of the beam intensity.
            if (currentBeam.SubRaySpectrums.Count == 0)
                currentBeam.SubRaySpectrums.Add(0, FX64_Beam.AdjustSpectrumIntensities((double)(currentBeam.Intensity / currentBeam.Rays.Count), currentBeam.InitialSpectrum));

            // The total intensity over all waves is the denominator that turns each wavelength's
            // intensity into a fraction.
            double intensitySum = currentBeam.InitialSpectrum.Waves.Sum(w => w.Intensity);
            // WaveArray is read in pairs: an even index holds a wavelength and the next index its
            // intensity. Each pair with non-zero intensity becomes one sub-spectrum and one copy
            // of every ray; pairs with zero intensity produce nothing.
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
                    // From the third pair onward, the spectrum gets zero-intensity points at the
                    // previous wavelength and, unless the current or previous wavelength already
                    // equals it, at the overall minimum, so only the current wavelength carries
                    // intensity.
                    if (i - 2 > 0)
                    {
                        if (currentBeam.InitialSpectrum.WaveArray[i] != min && currentBeam.InitialSpectrum.WaveArray[i - 2] != min)
                            waveSpectrum.Waves.Add(new Wave(min, 0));

                        waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[i - 2], 0));
                    }

                    // The peak is the per-ray share of beam intensity times this wavelength's
                    // fraction of the total. Example: intensity 100, 10 rays, a pair of intensity
                    // 3 out of a total of 12 gives 10 × 0.25 = 2.5.
                    waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[i], (currentBeam.Intensity / currentBeam.Rays.Count) * (currentBeam.InitialSpectrum.WaveArray[i + 1] / intensitySum)));

                    // When a next pair exists, a zero point at the next wavelength follows, plus
                    // one at the overall maximum unless the current or next wavelength already
                    // equals it.
                    if (i + 2 < currentBeam.InitialSpectrum.WaveArray.Length)
                    {
                        waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[i + 2], 0));
                        if (currentBeam.InitialSpectrum.WaveArray[i] != max && currentBeam.InitialSpectrum.WaveArray[i + 2] != max)
                        {
                            waveSpectrum.Waves.Add(new Wave(max, 0));
                        }
                    }

                    // The ID is i / 2 + 1, so the first pair gets ID 1 and ID 0 stays with the
                    // undivided spectrum; pair index 2 (i = 4) gets ID 3.
                    currentBeam.SubRaySpectrums.Add((i / 2) + 1, waveSpectrum);

                    // Every original ray is copied with the same direction and only its first
                    // vertex, so each copy restarts at the source point. Example: 10 rays and 3
                    // non-zero wavelengths give 30 rays.
                    foreach (FX64_LightRay ray in currentBeam.Rays)
                    {
                        newRay = new FX64_LightRay(currentBeam);
                        newRay.Direction = ray.Direction;
                        newRay.Vertices = new List<double[]>() { ray.Vertices[0] };

                        newRay.InitialSpectrumID = (i / 2) + 1;
                        newRay.WaveColorID = 0;

                        DispersedRays.Add(newRay);
                    }
                }
            }

            currentBeam.Rays = DispersedRays;            
        }

        /// <summary>
        /// Splits every laser-beam ray into one ray per non-zero wavelength with the same
        /// zero-point framing as SplitSpectrumForDispersion, but scales each wavelength by the
        /// power of the ray's current sub-spectrum and registers each spectrum with
        /// AddSubRaySpectrum, so every new ray gets a spectrum ID of its own.
        /// </summary>
        private void SplitGaussianBeamForDispersion()
        {
            Classes.FX64_LogLightSim.LightSimNotificationEvent.Start();
            LightSimNotificationEvent("Splitting initial rays for dispersion...");
            Classes.FX64_LogLightSim.LightSimNotificationEvent.Stop();
            DispersedRays = new List<FX64_LightRay>();
            min = currentBeam.InitialSpectrum.Waves.Min(w => w.Length);
            max = currentBeam.InitialSpectrum.Waves.Max(w => w.Length);

            double sum = currentBeam.InitialSpectrum.Waves.Sum(w => w.Intensity);

            // A spectrum whose total intensity is zero or negative leaves the beam's rays
            // unchanged, which also keeps the division below from using a zero denominator.
            if (sum <= 0) return;

            for (int i = 0; i < currentBeam.Rays.Count; i++)
            {
                // The power comes from the sub-spectrum the ray already references, so the beam
                // must hold a sub-spectrum for every ray's InitialSpectrumID before this runs.
                double power = currentBeam.SubRaySpectrums[currentBeam.Rays[i].InitialSpectrumID].RelativePower;
                for (int j = 0; j < currentBeam.InitialSpectrum.WaveArray.Length; j += 2)
                {
                    if (currentBeam.InitialSpectrum.WaveArray[j + 1] != 0)
                    {
                        FX64_Spectrum waveSpectrum = new FX64_Spectrum(currentBeam.InitialSpectrum.WaveArray[j].ToString());
                        waveSpectrum.OverrideColor = currentBeam.InitialSpectrum.OverrideColor;
                        waveSpectrum.UseOverrideColor = currentBeam.InitialSpectrum.UseOverrideColor;

                        if (j - 2 > 0)
                        {
                            if (currentBeam.InitialSpectrum.WaveArray[j] != min && currentBeam.InitialSpectrum.WaveArray[j - 2] != min)
                            {
                                waveSpectrum.Waves.Add(new Wave(min, 0));
                            }

                            waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[j - 2], 0));
                        }

                        // The peak is the ray's power times this wavelength's fraction of the
                        // total. Example: power 0.8 and a pair of intensity 3 out of 12 gives 0.2.
                        waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[j], power * (currentBeam.InitialSpectrum.WaveArray[j + 1] / sum)));

                        if (j + 2 < currentBeam.InitialSpectrum.WaveArray.Length)
                        {
                            waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[j + 2], 0));

                            if (currentBeam.InitialSpectrum.WaveArray[j] != max && currentBeam.InitialSpectrum.WaveArray[j + 2] != max)
                            {
                                waveSpectrum.Waves.Add(new Wave(max, 0));
                            }
                        }

                        FX64_LightRay newRay = new FX64_LightRay(currentBeam);

                        newRay.Direction = currentBeam.Rays[i].Direction;
                        // Like the plain splitter, each copy keeps the direction and only the
                        // first vertex of its source ray.
                        newRay.Vertices = new List<double[]> { currentBeam.Rays[i].Vertices[0] };
                        newRay.InitialSpectrumID = currentBeam.AddSubRaySpectrum(waveSpectrum);
                        newRay.WaveColorID = 0;
                        DispersedRays.Add(newRay);
                    }
                }
            }
            currentBeam.Rays = DispersedRays;
        }
        /// <summary>
        /// Checks and prepares the animation data of the <see cref="FX64_LightSimClass"/> for preview animation.
        /// </summary>
        /// <returns>Returns true if the animation data is suitable for display, false otherwise.</returns>
        internal bool PrepareAnimation(AssemblyDocument argAsm = null)
        {
            FX64_Utility.Log("FX64_LightSimClass.PrepareAnimation() start");
            Classes.FX64_LogLightSim.Animate.Start();

            // An assembly passed in takes precedence; otherwise the class's own assembly is used
            // for the step-data lookups.
            var asm = argAsm ?? oAsm;
            FX64_ILightSource source = LightSources.FirstOrDefault();
            // The current simulation and animation settings are read fresh on each call; the
            // animation settings decide below whether cached frames can be reused.
            LightSimSettings = FX64_Utility.LambdaSpectApplication.SimulationSettings;
            AnimationSettings = FX64_Utility.LambdaSpectApplication.AnimationSettings;

            if (source != null)
            {
                long starttime = DateTime.Now.Ticks;

                // Frame data is rebuilt only if the beam or the data is missing, or if the frame
                // count or impulse length differs from the stored values; otherwise the existing
                // data is kept and the method returns true. The non-short-circuit | evaluates
                // every operand.
                if (animationBeam == null | animationData == null | (lastFrameCount != AnimationSettings.FrameCount || lastImulsLength != AnimationSettings.ImpulsLength))
                {
                    try
                    {
                        // Several sources outside trial mode are merged into a new beam built from
                        // the selected step; otherwise the stored beam of the first source for the
                        // selected step is used.
                        if (LightSources.Count > 1 && !FX64_Utility.bTrialLicence)
                        {
                            animationBeam = new FX64_Beam();
                            MergeBeams(LightSources, ref animationBeam, asm);
                        }
                        else
                        {
                            // Replikuj chování OnViewModeRenderingTemporal:
                            // najdi aktuální step data a použij RaytracingData pro konkrétní zdroj
                            var stepList = FX64_Utility.LambdaSpectApplication.SimulationStepData[asm];
                            // An out-of-range selected step falls back to step 0; an empty step
                            // list makes the index throw, which the catch below logs, and
                            // animationBeam keeps its previous value.
                            int selectedStep = FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(asm);
                            FX64_Utility.Log($"PrepareAnimation: stepList.Count={stepList.Count} selectedStep={selectedStep}");
                            if (selectedStep < 0 || selectedStep >= stepList.Count)
                                selectedStep = 0;

                            var stepData = stepList[selectedStep];
                            FX64_Utility.Log($"PrepareAnimation: stepData={(stepData == null ? "NULL" : "ok")}");
                            if (stepData != null)
                            {
                                FX64_Utility.Log($"PrepareAnimation: RaytracingData.Count={stepData.RaytracingData.Count} ls.GUID={source.LightSourceGUID}");
                                bool containsKey = stepData.RaytracingData.ContainsKey(source.LightSourceGUID);
                                FX64_Utility.Log($"PrepareAnimation: ContainsKey={containsKey}");
                                if (containsKey)
                                {
                                    animationBeam = stepData.RaytracingData[source.LightSourceGUID];
                                    FX64_Utility.Log($"PrepareAnimation: animationBeam={(animationBeam != null ? "ok Rays=" + animationBeam.Rays?.Count : "NULL")}");
                                    // If the stored entry for the source is null, the source's
                                    // current LightBeam is used instead.
                                    if (animationBeam == null)
                                    {
                                        FX64_Utility.Log("PrepareAnimation: stored beam null, falling back to ls.LightBeam");
                                        animationBeam = source.LightBeam;
                                        FX64_Utility.Log($"PrepareAnimation: ls.LightBeam={(animationBeam != null ? "ok Rays=" + animationBeam.Rays?.Count : "NULL")}");
                                    }
                                }
                                else
                                {
                                    FX64_Utility.Log($"PrepareAnimation: GUID not found, keys: {string.Join("|", stepData.RaytracingData.Keys)}");
                                }
                            }
                            else
                            {
                                FX64_Utility.Log("PrepareAnimation: stepData is NULL");
                            }
                        }
                    }
                    catch (Exception E)
                    {
                        // Exceptions are only logged; the null check that follows decides whether
                        // preparation can continue.
                        FX64_Utility.Log("Exception in FX64_LightSimClass > Animate: " + E.ToString());
                    }

                    // Without a beam there is nothing to animate, so preparation reports false and
                    // the frame data is left as it was.
                    if (animationBeam == null)
                    {
                        FX64_Utility.Log("PrepareAnimation: animationBeam is null, cannot create animation data");
                        return false;
                    }

                    animationData = new Dictionary<int, List<AnimationStepElement>>();
                    // CreateAnimationData fills the new dictionary; on failure the data is set to
                    // null so ShowAnimation draws nothing.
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
                    // Without light sources the cached results for the assembly are used: the
                    // first stored beam of the selected step, or none if the assembly has no step
                    // data or an empty step list. In this branch the frame data is always rebuilt.
                    if (FX64_Utility.LambdaSpectApplication.SimulationStepData.ContainsKey(asm))
                    {
                        var stepList = FX64_Utility.LambdaSpectApplication.SimulationStepData[asm];
                        int selectedStep = FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(asm);
                        FX64_Utility.Log($"PrepareAnimation (no LightSources): stepList.Count={stepList.Count} selectedStep={selectedStep}");
                        if (selectedStep < 0 || selectedStep >= stepList.Count)
                            selectedStep = 0;
                        if (stepList.Count > 0)
                        {
                            var stepData = stepList[selectedStep];
                            if (stepData != null)
                            {
                                animationBeam = stepData.RaytracingData.Values.FirstOrDefault();
                                FX64_Utility.Log($"PrepareAnimation: cache beam={(animationBeam != null ? "ok Rays=" + animationBeam.Rays?.Count : "NULL")}");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    FX64_Utility.Log($"Exception in PrepareAnimation (no LightSources): {ex}");
                }

                if (animationBeam == null)
                {
                    FX64_Utility.Log("PrepareAnimation: no beam available (no LightSources, no cache)");
                    return false;
                }

                animationData = new Dictionary<int, List<AnimationStepElement>>();
                if (!CreateAnimationData(animationBeam, ref animationData))
                {
                    animationData = null;
                    return false;
                }
            }

            // Let the animation beam be available to the Animation Settings UI
            FX64_Utility.LambdaSpectApplication.Simulation = this;
            // Reaching this point means a beam and frame data exist, either rebuilt now or reused
            // from an earlier call.
            return true;
        }

        /// <summary>
        /// Draws only after PrepareAnimation has produced both the beam and its frame data; an
        /// exception while drawing is logged without its details and not rethrown.
        /// </summary>
        public void ShowAnimation()
        {
            FX64_Utility.Log($"ShowAnimation()");
            try
            {
                if (animationBeam != null && animationData != null)
                {
                    FX64_Utility.Log("(animationBeam != null && animationData != null)");
                    DrawAnimation(animationBeam, animationData);
                }
            }
            catch (Exception)
            {
                FX64_Utility.Log($"Exception in FX64_LightSimClass > Animate > DrawAnimation");
            }
        }

        /// <summary>
        /// Appends the rays and sub-spectra of every source's stored beam for the selected step
        /// into temporary, which the caller must have created. Sources whose live beam has no ray
        /// list are skipped, and the rest are processed from most to fewest live rays.
        /// </summary>
        public static void MergeBeams(List<FX64_ILightSource> LightSources, ref FX64_Beam temporary, AssemblyDocument argAsm = null)
        {
            Classes.FX64_LogLightSim.MergeBeams.Start();
            // Without an assembly argument, the active document is used as the assembly for the
            // step lookup.
            var asm = argAsm ?? FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;
            var stepList = FX64_Utility.LambdaSpectApplication.SimulationStepData[asm];
            int selectedStep = FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(asm);
            // An out-of-range selected step falls back to step 0.
            if (selectedStep < 0 || selectedStep >= stepList.Count) selectedStep = 0;

            foreach (var ls in LightSources.Where(source => source.LightBeam?.Rays != null).OrderByDescending(source => source.LightBeam.Rays.Count))
            {
                // The ordering uses the live ray counts, but the rays merged come from the stored
                // beam; a source with no stored beam, or one without rays, adds nothing.
                if (stepList[selectedStep].RaytracingData.TryGetValue(ls.LightSourceGUID, out var beam) && beam?.Rays != null)
                {
                    //	Create a copy of the rays from the source
                    var myrays = new FX64_LightRay[0];
                    // The array is sized to the stored ray count and filled from the cloned beam's
                    // rays; the renumbering below edits the subrays reached through this array.
                    Array.Resize<FX64_LightRay>(ref myrays, beam.Rays.Count);
                    beam.Clone().Rays.CopyTo(myrays);

                    //  check for subray Spectrum Added duplicates
                    foreach (var myDic in beam.SubRaySpectrums)
                    {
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
                                if (myRay.SubRaySpectrumID == myDic.Key)
                                {
                                    myRay.SubRaySpectrumID = mycount;
                                }
                                if (myRay.SubRayColorID == myDic.Key)
                                {
                                    myRay.SubRayColorID = mycount;
                                }
                            }
                            temporary.SubRaySpectrums.Add(mycount, myDic.Value);
                        }
                        else
                        {
                            // An ID not yet present in the merged beam is kept unchanged, so the
                            // rays that use it need no edit.
                            temporary.SubRaySpectrums.Add(myDic.Key, myDic.Value);
                        }
                    }

                    // Merge the resulting rays
                    temporary.Rays.AddRange(myrays);
                }
            }

            Classes.FX64_LogLightSim.MergeBeams.Stop();
        }

        /// <summary>
        /// Produces argCount random directions aimed at a scatter target and the share of the
        /// hemisphere the target covers. The box centre is the max corner moved half way toward the
        /// min corner; the half-angle lies between the directions to the centre and to the max
        /// corner. The share starts at 1 − cos(half-angle) and is then multiplied by the mean
        /// Lambert factor of the samples; an argCount of 0 makes that mean throw.
        /// </summary>
        private void SimulateLambertianScatteringWithTarget(int argCount, double[] argFaceNormalVector, double[] argPointOfIncidence, ComponentOccurrence argScatterTargetOccurrence, ref double refSolidAngleProportionInHemisphere, string argScatterMode, ref Boolean bAbort, out List<double[]> LambertianScatteringVectors)
        {
            Classes.FX64_LogLightSim.SimulateLambertianScatteringWithTarget.Start();
            LambertianScatteringVectors = new List<double[]>();
            NewDirection = new double[3];
            // Only the first surface body (Inventor collections start at 1) defines the target
            // box.
            scatterTargetRangebox = argScatterTargetOccurrence.SurfaceBodies[1].RangeBox;
            centerVector = scatterTargetRangebox.MaxPoint.VectorTo(scatterTargetRangebox.MinPoint);
            centerVector.ScaleBy(0.5);
            center = FX64_Utility.InvApp.TransientGeometry.CreatePoint(scatterTargetRangebox.MaxPoint.X, scatterTargetRangebox.MaxPoint.Y, scatterTargetRangebox.MaxPoint.Z);
            center.TranslateBy(centerVector);
            Inventor.Point pointOfIncidence = FX64_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0);
            pointOfIncidence.PutPointData(ref argPointOfIncidence);
            mainDirection = pointOfIncidence.VectorTo(center);
            maxpointVector = pointOfIncidence.VectorTo(scatterTargetRangebox.MaxPoint);
            angle = mainDirection.AngleTo(maxpointVector);
            // 1 − cos θ is the cap's solid angle divided by the hemisphere's 2π. Example: a
            // half-angle of 60° gives 0.5.
            refSolidAngleProportionInHemisphere = 1 - Math.Cos(angle);
            // The angle becomes degrees (180/π) for RandomizeDirection; this must come after the
            // cosine above, which needs radians.
            angle = angle * 57.29577951308232;
            LambertianFactors = new double[argCount];
            LambertianFactor = 1.0;
            for (int i = 0; i < argCount; i++)
            {
                // Check for process end
                if (myCalculationStopper != null && myCalculationStopper.HasExited == true)
                {
                    Classes.FX64_LogLightSim.LightSimNotificationEvent.Start();
                    LightSimNotificationEvent("Aborted");
                    Classes.FX64_LogLightSim.LightSimNotificationEvent.Stop();
                    bAbort = true;
                    Classes.FX64_LogLightSim.SimulateLambertianScatteringWithTarget.Stop();
                    LambertianScatteringVectors = null;
                    myCalculationStopper = null;
                    return;
                }

                // Get main direction
                mainDirection.GetVectorData(ref NewDirection);
                // randomize direction, constrained to the angle subtended by the target
                RandomVector = FX64_LightRay.RandomizeDirection(NewDirection, angle, argScatterTargetOccurrence, argPointOfIncidence);
                // A null direction stops the whole run: the stopper process is killed and the
                // caller receives bAbort and a null list.
                if (RandomVector == null)
                {
                    try
                    {
                        myCalculationStopper.Kill();
                    }
                    catch (Exception ex)
                    {
                        FX64_Utility.LogException(ex);
                    }
                    myCalculationStopper = null;
                    Classes.FX64_LogLightSim.LightSimNotificationEvent.Start();
                    LightSimNotificationEvent("Execution interrupted - problematic Scatter Target");
                    Classes.FX64_LogLightSim.LightSimNotificationEvent.Stop();
                    bAbort = true;
                    Classes.FX64_LogLightSim.SimulateLambertianScatteringWithTarget.Stop();
                    LambertianScatteringVectors = null;
                    return;
                }
                // add new direction to LambertianScatteringVectors List
                LambertianScatteringVectors.Add(RandomVector);
                // Calculate Lambertian factor based on Lambert's law
                LambertianFactor = Math.Cos(FX64_Math.AngleTo(argFaceNormalVector, RandomVector));
                // Lambert's cosine law: the factor is the cosine of the angle between face normal
                // and sample, clamped to 0 for directions behind the face. Example: 60° gives 0.5,
                // 120° gives 0.
                if (LambertianFactor < 0) LambertianFactor = 0;
                LambertianFactors[i] = LambertianFactor;
            }

            // Adjust reflection projection to local normals:
            // 1. Calculate average Lambertian factor from LambertianFactors array
            LambertianFactor = LambertianFactors.Average();
            // 2. Modulate refSolidAngleProportionInHemisphere with the average LambertianFactor.
            refSolidAngleProportionInHemisphere *= LambertianFactor;
            Classes.FX64_LogLightSim.SimulateLambertianScatteringWithTarget.Stop();
        }

        /// <summary>
        /// Returns argCount diffuse directions, each drawn by RandomizeDirection within 90° of the
        /// surface normal. When bTraceInvertedRay is set, the first entry is instead the incident
        /// vector passed to SetVectorLength with length −1. An exited stopper process ends the loop
        /// with bAbort set and a null list.
        /// </summary>
        private void SimulateLambertianScattering(int argCount, double[] argPointOfIncidence, double[] argNormalVector, double[] incidentRayVector, string argScatterMode, ref Boolean bAbort, Boolean bTraceInvertedRay, out List<double[]> LambertianScatteringVectors)
        {
            Classes.FX64_LogLightSim.SimulateLambertianScattering.Start();
            LambertianScatteringVectors = new List<double[]>();
            NewDirection = new double[] { argNormalVector[0], argNormalVector[1], argNormalVector[2] };
            for (int i = 0; i < argCount; i++)
            {
                // Check for process end
                if (myCalculationStopper != null && myCalculationStopper.HasExited == true)
                {
                    Classes.FX64_LogLightSim.LightSimNotificationEvent.Start();
                    LightSimNotificationEvent("Aborted");
                    Classes.FX64_LogLightSim.LightSimNotificationEvent.Stop();
                    bAbort = true;
                    Classes.FX64_LogLightSim.SimulateLambertianScattering.Stop();
                    LambertianScatteringVectors = null;
                    myCalculationStopper = null;
                    return;
                }

                // Sample Lambertian distribution with default normal vector
                if (bTraceInvertedRay == true && i == 0)
                {
                    // add inverted reflection direction to LambertianScatteringVectors List
                    LambertianScatteringVectors.Add(FX64_Math.SetVectorLength(incidentRayVector, -1.0d));
                }
                else
                {
                    // Get main direction
                    NewDirection = argNormalVector;
                    LambertianScatteringVectors.Add(FX64_LightRay.RandomizeDirection(NewDirection, argPointOfIncidence, 90));
                }
            }
            Classes.FX64_LogLightSim.SimulateLambertianScattering.Stop();
        }
        /// <summary>
        /// Builds vectors from argOrigin to points placed along a spiral over the hemisphere around
        /// argNormalVector. Points are made on the +Z half of a unit sphere with equal z steps,
        /// rotated so +Z maps onto the normal, moved by argOrigin and turned into vectors from
        /// argOrigin.
        /// </summary>
        private void GetSpherePoints(int argCount, double[] argOrigin, double[] argNormalVector, out List<double[]> SpherePoints)
        {
            Classes.FX64_LogLightSim.GetSpherePoints.Start();
            // The count is doubled because dz divides the z range of a whole sphere while the loop
            // covers only its upper half. Example: argCount 4 becomes 8, dz = 0.25, and z takes
            // 0.875, 0.625, 0.375 and 0.125.
            argCount = argCount * 2;
            // The longitude step shrinks with the square root of the point count; dividing it by r
            // in the loop makes the angle step larger near the pole, where the circles are small.
            dLong = 3.6d / Math.Sqrt((double)argCount);
            dz = 2d / Convert.ToDouble(argCount);
            myDouble = 0d;
            // z starts half a step below the pole, so every point lies at the middle of its z
            // band.
            z = 1 - dz / 2;
            r = 0d;
            SpherePoints = new List<double[]>();
            myTranslation = argOrigin;
            tempPoint = null;
            originVector = FX64_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 1);
            myMatrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
            myNormal = FX64_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 0);
            myNormal.PutVectorData(ref argNormalVector);
            // The rotation maps +Z onto the normal, about the axis given by their cross product.
            myMatrix.SetToRotateTo(originVector, myNormal, originVector.CrossProduct(myNormal));
            double[] temporary = new double[3];
            for (int i = 0; i < argCount / 2; i++)
            {
                r = Math.Sqrt(1 - z * z);
                tempPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint(r * Math.Cos(myDouble), r * Math.Sin(myDouble), z);
                // The first point is not stored, so the list holds argCount − 1 entries; an
                // argCount of 4 yields 3 vectors.
                if (i > 0)
                {
                    tempPoint.TransformBy(myMatrix);
                    tempPoint.GetPointData(ref temporary);
                    // The rotated point is moved by the origin and then expressed as a vector from
                    // that same origin.
                    FX64_Math.TranslatePoint(temporary, myTranslation);
                    SpherePoints.Add(FX64_Math.VectorTo(argOrigin, temporary));
                }
                z = z - dz;
                myDouble = myDouble + dLong / r;
            }
            Classes.FX64_LogLightSim.GetSpherePoints.Stop();
        }
    }
}
