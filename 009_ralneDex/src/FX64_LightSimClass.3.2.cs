/*
 * Works out what happens to one light ray when it meets a face in an Inventor assembly: whether it
 * passes on, refracts, reflects, is absorbed, scatters or diffracts. CalculateNextDirection is the
 * entry point. It records a new subray for the segment just travelled, then picks refraction, a
 * plain mirror or GratingHandling. The new direction goes back through the ref entryVector, and
 * extra rays for partial reflections or diffraction orders are appended to splitRays. Intermediate
 * results such as exitVector, normalVector and the coefficients live in instance fields shared by
 * these methods, and GratingHandling relies on exitVector having been preset by its caller.
 * RandomizeVector bends the chosen direction for faces whose specular weight is below 100.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ralneDex.FX64_InventorTypeWrapper;
using System.Windows.Forms;
using Autodesk.Iam.RayTracerFX64;
using Autodesk.Iam.RayAnalyserFX64;
using OpticData;
using ralneDex.Controls;

namespace ralneDex
{
    public partial class FX64_LightSimClass
    {
        /// <summary>
        /// Handles one hit of myRay on oFace, or free flight when oFace is null. The ray's last two
        /// vertices are taken as the segment that just ended. On return, entryVector holds the
        /// outgoing direction, or null after an abort. endRay asks the caller to stop tracing this
        /// ray, and bMainDirectionIsTransmission tells whether the kept direction went through the
        /// face. Any side rays are added to splitRays.
        /// </summary>
        private void CalculateNextDirection(Inventor.Face oFace, ref double[] entryVector, FX64_LightRay myRay, FX64_Beam currentBeam, ref List<FX64_LightRay> splitRays, double argSurroundingMediumRefractiveIndex, ref bool endRay, ref bool bAbort, ref bool bMainDirectionIsTransmission, FX64_ILightSource currentLightSource)
        {
            Classes.FX64_LogLightSim.CalculateNextDirection.Start();
            // Abort path: the ray's length is zeroed, bAbort is raised and the stopper reference
            // is cleared, so the check fires only once per stopper. No subray is recorded on this
            // path.
            if (myCalculationStopper != null && myCalculationStopper.HasExited == true)
            {
                myRay.OverallLength = 0;
                wy("Aborted"); // Call event
                bAbort = true;
                Classes.FX64_LogLightSim.CalculateNextDirection.Stop();
                entryVector = null;
                myCalculationStopper = null;
            }
            else
            {
                // Pre-set the exit to the entry vector, as if this surface is not rely l optic, we just let the ray pass.
                exitVector = entryVector;
                // preset refractive indices
                enteredMediumRefractiveIndex = 1.0;
                leavingMediumRefractiveIndex = 1.0;
                // Only the critical-angle test in the material branch sets this; the mirror and
                // grating branches never read it.
                bool bTotalInternalReflection = false;
                // if the oFace is null, it means we're free in space
                if (oFace == null)
                {
                    // With no face hit, the segment between the last two vertices becomes a
                    // subray. It keeps the spectrum of the previous subray, or the ray's initial
                    // spectrum if this is the first one.
                    newSubray = new FX64_SubRay(myRay.Vertices[myRay.Vertices.Count - 2], myRay.Vertices[myRay.Vertices.Count - 1], myRay);
                    newSubray.SubRayColorID = myRay.WaveColorID;
                    if (myRay.SubRays.Count > 0)
                    {
                        newSubray.SubRaySpectrumID = myRay.SubRays[myRay.SubRays.Count - 1].SubRaySpectrumID;
                    }
                    else
                    {
                        // An InitialSpectrumID of -1 is replaced by 0 and written back to the ray,
                        // so later reads of the ray see 0 as well. The same default is repeated in
                        // every branch below that falls back to the initial spectrum.
                        if (myRay.InitialSpectrumID == -1) myRay.InitialSpectrumID = 0;
                        newSubray.SubRaySpectrumID = myRay.InitialSpectrumID;
                    }
                    newSubray.SurroundingMediumRefractiveIndex = argSurroundingMediumRefractiveIndex;
                    myRay.SubRays.Add(newSubray);
                    Classes.FX64_LogLightSim.CalculateNextDirection.Stop();
                    // entryVector is left unchanged here, so the caller continues the ray in its
                    // current direction.
                    oVector = entryVector;
                }
                else
                {
                    // load attributes from face
                    faceAttributes = GetAttributes(oFace as Inventor.FaceProxy);
                    // load attributes for occurrence
                    if (oFace is Inventor.FaceProxy)
                    {
                        // occMaterial is an instance field that is not reset here. If none of
                        // these three branches matches, it keeps the value from an earlier call.
                        occMaterial = GetPartMaterial((oFace as Inventor.FaceProxy).ContainingOccurrence);
                    }
                    else if (oFace is Inventor.EdgeProxy)
                    {
                        occMaterial = GetPartMaterial((oFace as Inventor.EdgeProxy).ContainingOccurrence);
                    }
                    else if (oFace is Inventor.VertexProxy)
                    {
                        occMaterial = GetPartMaterial((oFace as Inventor.VertexProxy).ContainingOccurrence);
                    }
                    // get normal at intersection point
                    GetFacetNormal(oFace, myRay.Vertices[myRay.Vertices.Count - 1], out normalVector);
                    // is ray coming from inside?
                    bool bIsEntering = true;
                    //dot ray is pointing in the same direction as normal, invert normal
                    angleOfIncidence = FX64_Math.AngleTo(entryVector, normalVector);
                    // After this check the normal never makes more than a right angle with the
                    // entry vector, so it always points into the half-space the ray is heading
                    // for. Code further down relies on this: an exit within 90° of the normal
                    // counts as transmission, and beyond 90° as reflection.
                    if (angleOfIncidence > (Math.PI / 2))
                    {
                        bIsEntering = false;
                        normalVector = FX64_Math.SetVectorLength(normalVector, FX64_Math.GetVectorLength(normalVector) * -1);
                        angleOfIncidence = FX64_Math.AngleTo(entryVector, normalVector);
                    }
                    // CriticalAngle is only given a real value when the entered index is lower
                    // than the leaving index; otherwise it stays 0.
                    CriticalAngle = 0;
                    // create current subray
                    currentSubray = null;
                    // The subray for the incoming segment is appended at once. That makes
                    // SubRays[Count - 1] this subray and SubRays[Count - 2] the previous one,
                    // which several lookups below depend on. The last slot is overwritten with the
                    // final choice near the end of the method.
                    currentSubray = new FX64_SubRay(myRay.Vertices[myRay.Vertices.Count - 2], myRay.Vertices[myRay.Vertices.Count - 1], myRay);
                    if (myRay.SubRays.Count > 0)
                    {
                        currentSubray.SubRaySpectrumID = myRay.SubRays[myRay.SubRays.Count - 1].SubRaySpectrumID;
                    }
                    else
                    {
                        if (myRay.InitialSpectrumID == -1) myRay.InitialSpectrumID = 0;
                        currentSubray.SubRaySpectrumID = myRay.InitialSpectrumID;
                    }
                    // The colour ID starts out equal to the spectrum ID. The CalculateColors block
                    // near the end of the method may change it.
                    currentSubray.SubRayColorID = currentSubray.SubRaySpectrumID;
                    // The next test routes to GratingHandling only if the face's grating type is
                    // reflection or transmission. When dispersion is off, the spectrum must also
                    // be monochromatic. A polychromatic ray on a grating without dispersion falls
                    // into the ordinary refraction and mirror handling.
                    myRay.SubRays.Add(currentSubray);
                    // check if this face has grating attributes
                    if ((faceAttributes.GratingType != frmOpticGrating.eGratingTypeEnum.Reflection && faceAttributes.GratingType != frmOpticGrating.eGratingTypeEnum.Transmission) || (currentBeam.SubRaySpectrums[currentSubray.SubRaySpectrumID].SpectrumType != FX64_Spectrum.eSpectrumType.monochromatic && !FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion))
                    {
                        // no grating attribute
                        if (occMaterial != null)
                        {
                            // apply refraction
                            double tempNd = 1;
                            // With dispersion on, the material index is evaluated at the
                            // wavelength of the first wave with positive intensity in the ray's
                            // initial spectrum. Otherwise the material's nd value is used.
                            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                            {
                                if (currentBeam.SubRaySpectrums.ContainsKey(myRay.InitialSpectrumID))
                                {
                                    var wave_nm = currentBeam.SubRaySpectrums[myRay.InitialSpectrumID].Waves.FirstOrDefault(w => w.Intensity > 0).Length;
                                    tempNd = occMaterial.GetRefractiveIndex(wave_nm, 0.0001);
                                }
                                else
                                {
                                    tempNd = occMaterial.RefIndex_nd;
                                }
                            }
                            else
                            {
                                tempNd = occMaterial.RefIndex_nd;
                            }
                            // Entering means going from the surrounding medium into the material;
                            // leaving swaps the two. The names describe the values as assigned
                            // here, and they are passed to the helpers in that order.
                            if (bIsEntering == true)
                            {
                                enteredMediumRefractiveIndex = argSurroundingMediumRefractiveIndex;
                                leavingMediumRefractiveIndex = tempNd;
                            }
                            else
                            {
                                enteredMediumRefractiveIndex = tempNd;
                                leavingMediumRefractiveIndex = argSurroundingMediumRefractiveIndex;
                            }
                            // The subray records the index of the medium on the far side of the
                            // face.
                            currentSubray.SurroundingMediumRefractiveIndex = leavingMediumRefractiveIndex;
                            //Calculate critical angle
                            if (enteredMediumRefractiveIndex < leavingMediumRefractiveIndex)
                            {
                                // Example: entered 1.0 and leaving 1.5 give asin(0.667) ≈ 0.73
                                // rad, about 41.8°. Any angle of incidence above that sets the
                                // total-internal-reflection flag.
                                CriticalAngle = Math.Asin(enteredMediumRefractiveIndex / leavingMediumRefractiveIndex);
                                bTotalInternalReflection = angleOfIncidence > CriticalAngle;
                            }
                            else
                            {
                                bTotalInternalReflection = false;
                                // When the entered index is not below the leaving index, the ray's
                                // phase flag is flipped. Each such hit toggles it again.
                                myRay.PhaseShifted = !myRay.PhaseShifted;
                            }
                            //Check number of reflections
                            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.MaxTotalInternalReflections != 0)
                            {

                                // Consecutive hits on the same component occurrence increase the
                                // counter. A hit on a different occurrence, or the first hit,
                                // stores that occurrence and resets the count to 0. A
                                // MaxTotalInternalReflections setting of 0 turns this tracking
                                // off.
                                if (myRay.LastCollision != null && myRay.LastCollision.InventorComponentOccurrence == (oFace.Parent.Parent as Inventor.ComponentOccurrence))
                                {
                                    myRay.InternalReflectionCount += 1;
                                }
                                else
                                {
                                    myRay.LastCollision = new FX64_InventorTypeWrapper.FX64_ComponentOccurrence(oFace.Parent.Parent as Inventor.ComponentOccurrence);
                                    myRay.InternalReflectionCount = 0;
                                }
                                // Going over the limit only raises endRay. The rest of the method
                                // still runs and computes an exit vector, and entryVector is
                                // overwritten again at the end.
                                if (myRay.InternalReflectionCount > FX64_Utility.LambdaSpectApplication.GeneralSettings.MaxTotalInternalReflections)
                                {
                                    endRay = true;
                                    Classes.FX64_LogLightSim.CalculateNextDirection.Stop();
                                    entryVector = exitVector;
                                }


                            }
                            if (bTotalInternalReflection)
                            {
                                // The exit vector is computed from the entry vector in place. No
                                // transmission vector or coefficients are computed on this path.
                                exitVector = entryVector;
                                // total internal reflection, calculate reflection vector only
                                CalculateReflectionVector(myRay, normalVector, ref exitVector);
                                // If the computed reflection makes the same angle with the normal
                                // as the incoming ray, compared to 5 decimals, the exit vector is
                                // reversed.
                                if (Math.Round(FX64_Math.AngleTo(exitVector, normalVector), 5) == Math.Round(FX64_Math.AngleTo(entryVector, normalVector), 5))
                                {
                                    exitVector = FX64_Math.SetVectorLength(exitVector, FX64_Math.GetVectorLength(exitVector) * -1);
                                }
                                bMainDirectionIsTransmission = false;
                                // The current subray takes the spectrum of the subray before it,
                                // so total internal reflection leaves the spectrum unchanged.
                                if (myRay.SubRays.Count > 1)
                                {
                                    currentSubray.SubRaySpectrumID = myRay.SubRays[myRay.SubRays.Count - 2].SubRaySpectrumID;
                                }
                                else
                                {
                                    if (myRay.InitialSpectrumID == -1) myRay.InitialSpectrumID = 0;
                                    currentSubray.SubRaySpectrumID = myRay.InitialSpectrumID;
                                }

                            }
                            else
                            {
                                // No total internal reflection, calculate transmission vector and reflection vector
                                transmissionVector = entryVector;
                                transmissionAngle = 0;
                                // Fills transmissionAngle as well as transmissionVector. The angle
                                // is then fed into the reflection coefficient on the next lines.
                                CalculateTransmissionVector(entryVector, myRay, enteredMediumRefractiveIndex, leavingMediumRefractiveIndex, normalVector, angleOfIncidence, ref transmissionAngle, ref transmissionVector);
                                reflectionVector = entryVector;
                                CalculateReflectionVector(myRay, normalVector, ref reflectionVector);
                                //Calculate coefficients of reflection and transmission
                                reflectionCoefficient = FX64_Utility.GetReflectionCoefficient(leavingMediumRefractiveIndex, enteredMediumRefractiveIndex, angleOfIncidence, transmissionAngle);
                                // Example: a reflection coefficient of 0.04 gives 0.96 for
                                // transmission. Both values are replaced later by the spectrum or
                                // coating calculation.
                                transmissionCoefficient = 1.0 - reflectionCoefficient;
                                //Copy sub rays from current subray
                                reflectionSubRay = new FX64_SubRay(currentSubray.StartVertex, currentSubray.EndVertex, myRay);
                                // Both candidate subrays copy the vertices of the current subray.
                                // They differ only in medium index and in the spectrum that
                                // SpectrumHandling gives them.
                                if (myRay.SubRays.Count > 0)
                                {
                                    reflectionSubRay.SurroundingMediumRefractiveIndex = myRay.SubRays[myRay.SubRays.Count - 1].SurroundingMediumRefractiveIndex;
                                }
                                else
                                {
                                    reflectionSubRay.SurroundingMediumRefractiveIndex = argSurroundingMediumRefractiveIndex;
                                }
                                transmissionSubRay = new FX64_SubRay(currentSubray.StartVertex, currentSubray.EndVertex, myRay);
                                transmissionSubRay.SurroundingMediumRefractiveIndex = leavingMediumRefractiveIndex;
                                // SpectrumHandling is called once for each candidate with its
                                // coefficient. The only differing bool is true for the
                                // transmission call.
                                SpectrumHandling(myRay, reflectionSubRay, currentBeam, occMaterial, faceAttributes, false, false, reflectionCoefficient, currentLightSource);
                                SpectrumHandling(myRay, transmissionSubRay, currentBeam, occMaterial, faceAttributes, true, false, transmissionCoefficient, currentLightSource);
                                // With spectrums enabled, the coefficients come from the incoming
                                // spectrum and the two candidate subrays. Otherwise they come from
                                // the face's coating attributes. Either way the Fresnel values
                                // above are passed in by ref and may be replaced.
                                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateSpectrums == true)
                                {
                                    //Spectrum based coefficient calculation
                                    int tempSpectrumID = 0;
                                    // The incoming spectrum is the one on the subray before the
                                    // current one, because the current subray is already in the
                                    // list.
                                    if (myRay.SubRays.Count > 1)
                                    {
                                        tempSpectrumID = myRay.SubRays[myRay.SubRays.Count - 2].SubRaySpectrumID;
                                    }
                                    else
                                    {
                                        if (myRay.InitialSpectrumID == -1) myRay.InitialSpectrumID = 0;
                                        tempSpectrumID = myRay.InitialSpectrumID;
                                    }
                                    //Spectrum based coeff calculation
                                    CalculateCoefficientsBySpectrum(transmissionSubRay, reflectionSubRay, tempSpectrumID, currentBeam, ref reflectionCoefficient, ref transmissionCoefficient, false);
                                }
                                else
                                {
                                    //Not spectrum based coeff calculation
                                    CalculateCoefficientsByCoating(faceAttributes, ref reflectionCoefficient, ref transmissionCoefficient);
                                }
                                //Quickly check if this value will be ignored or not and just end the ray if it will
                                //(so we don't have to construct a ton of useless objects)
                                if ((transmissionCoefficient == 0 && reflectionCoefficient == 0) || (transmissionCoefficient == 1 && reflectionCoefficient == 1))
                                {
                                    // When both coefficients are 0, or both are 1, the ray ends
                                    // here without choosing a direction or creating any split ray.
                                    endRay = true;
                                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateSpectrums == true)
                                    {
                                        if (myRay.SubRays.Count > 1)
                                        {
                                            currentSubray.SubRaySpectrumID = myRay.SubRays[myRay.SubRays.Count - 2].SubRaySpectrumID;
                                        }
                                        else
                                        {
                                            if (myRay.InitialSpectrumID == -1) myRay.InitialSpectrumID = 0;
                                            currentSubray.SubRaySpectrumID = myRay.InitialSpectrumID;
                                        }
                                    }
                                }
                                else
                                {
                                    //Subray contributions to main ray, and new outgoing subrays for main ray
                                    if (transmissionCoefficient >= reflectionCoefficient)
                                    {
                                        // The larger coefficient becomes the main ray, and a tie
                                        // goes to transmission. Example: T = 0.96 and R = 0.04
                                        // keep the ray transmitting. The reflection can still
                                        // spawn a side ray below.
                                        currentSubray = transmissionSubRay;
                                        exitVector = transmissionVector;
                                        bMainDirectionIsTransmission = true;
                                        if (FX64_Utility.LambdaSpectApplication.GeneralSettings.PartialReflections)
                                        {
                                            // Example: with IntensityThreshold 0.01, a reflection
                                            // coefficient of 0.04 spawns a side ray, while 0.005
                                            // does not.
                                            if (reflectionCoefficient >= FX64_Utility.LambdaSpectApplication.GeneralSettings.IntensityThreshold)
                                            {
                                                // The side ray is built from myRay and keeps its
                                                // phase flag. It starts with only the reflection
                                                // subray, and its direction is the reflection
                                                // vector.
                                                splitRay = new FX64_LightRay(myRay);
                                                splitRay.PhaseShifted = myRay.PhaseShifted;
                                                // The side ray's direction is scattered here with
                                                // the default reflection flag. The main direction is
                                                // scattered separately near the end of the method.
                                                if (faceAttributes.SpecularWeight < 100)
                                                {
                                                    RandomizeVector(ref reflectionVector, normalVector, faceAttributes.SpecularWeight);
                                                }
                                                splitRay.Direction = reflectionVector;
                                                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                                                {
                                                    // With dispersion on, the side ray's colour is taken
                                                    // from the reflection spectrum only when it was
                                                    // already non-zero. Without dispersion it is always
                                                    // taken from there.
                                                    if (splitRay.WaveColorID != 0)
                                                    {
                                                        splitRay.WaveColorID = reflectionSubRay.SubRaySpectrumID;
                                                    }
                                                }
                                                else
                                                {
                                                    splitRay.WaveColorID = reflectionSubRay.SubRaySpectrumID;
                                                }
                                                splitRay.InitialSpectrumID = reflectionSubRay.SubRaySpectrumID;
                                                splitRay.SubRays.Add(reflectionSubRay);
                                                splitRays.Add(splitRay);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Reflection dominates, so the roles swap. The main ray
                                        // reflects, and the transmitted part may become the side
                                        // ray.
                                        currentSubray = reflectionSubRay;
                                        exitVector = reflectionVector;
                                        bMainDirectionIsTransmission = false;
                                        if (FX64_Utility.LambdaSpectApplication.GeneralSettings.PartialReflections)
                                        {
                                            if (transmissionCoefficient >= FX64_Utility.LambdaSpectApplication.GeneralSettings.IntensityThreshold)
                                            {
                                                splitRay = new FX64_LightRay(myRay);
                                                splitRay.PhaseShifted = myRay.PhaseShifted;
                                                if (faceAttributes.SpecularWeight < 100)
                                                {
                                                    // Passing false makes RandomizeVector keep the
                                                    // scattered direction on the transmission side of
                                                    // the face.
                                                    RandomizeVector(ref transmissionVector, normalVector, faceAttributes.SpecularWeight, false);
                                                }
                                                splitRay.Direction = transmissionVector;
                                                splitRay.WaveColorID = transmissionSubRay.SubRaySpectrumID;
                                                splitRay.InitialSpectrumID = transmissionSubRay.SubRaySpectrumID;
                                                splitRay.SubRays.Add(transmissionSubRay);
                                                splitRays.Add(splitRay);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // it has no material information, thus has to be a mirror, or generally a reflective surface
                            if (FaceHasReflectiveCoating(faceAttributes))
                            {
                                // Without material data, only a face with a reflective coating
                                // sends the ray on, as a mirror reflection. No coefficients are
                                // computed for it.
                                reflectionVector = entryVector;
                                CalculateReflectionVector(myRay, normalVector, ref reflectionVector);
                                exitVector = reflectionVector;
                            }
                            else
                            {
                                // A face with no material and no reflective coating absorbs the
                                // ray. With spectrums on, the subray keeps the incoming spectrum.
                                endRay = true;
                                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateSpectrums == true)
                                {
                                    //get current spectrum
                                    if (myRay.SubRays.Count > 1)
                                    {
                                        currentSubray.SubRaySpectrumID = myRay.SubRays[myRay.SubRays.Count - 2].SubRaySpectrumID;
                                    }
                                    else
                                    {
                                        if (myRay.InitialSpectrumID == -1) myRay.InitialSpectrumID = 0;
                                        currentSubray.SubRaySpectrumID = myRay.InitialSpectrumID;
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        // it's a grating
                        try
                        {
                            // GratingHandling either leaves exitVector as preset, meaning straight
                            // through, or sets it to a reflection. It can also add diffraction
                            // side rays. Any exception is logged and swallowed, so the ray
                            // continues with whatever exitVector holds.
                            GratingHandling(oFace, faceAttributes, angleOfIncidence, entryVector, myRay, currentBeam, currentSubray, ref splitRays, normalVector);
                        }
                        catch
                        {
                            Classes.FX64_LogLightSim.CalculateNextDirection.LogException();
                        }
                        // Since the normal points along the direction of travel, an exit within
                        // 90° of it counts as transmission.
                        bMainDirectionIsTransmission = FX64_Math.AngleTo(exitVector, normalVector) < Math.PI / 2;
                    }
                    //if colors are calculated
                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateColors == true)
                    {
                        // When colours are calculated, the subray takes the ray's previous colour,
                        // and the ray's colour moves on to the subray's spectrum ID.
                        currentSubray.SubRayColorID = myRay.WaveColorID;
                        myRay.WaveColorID = currentSubray.SubRaySpectrumID;
                    }
                    else
                    {
                        currentSubray.SubRayColorID = 0;
                    }
                    // The subray added at the start is replaced by the chosen one, which may be
                    // the transmission or reflection candidate.
                    myRay.SubRays[myRay.SubRays.Count - 1] = currentSubray;
                    // check, if this face has scattering weight <100%, if so, we have to shift the exit vector appropriately
                    if (faceAttributes.SpecularWeight < 100)
                    {
                        // A face with a specular weight below 100 scatters the main direction. The
                        // side on which it must stay follows bMainDirectionIsTransmission.
                        RandomizeVector(ref exitVector, normalVector, faceAttributes.SpecularWeight, !bMainDirectionIsTransmission);
                    }
                    Classes.FX64_LogLightSim.CalculateNextDirection.Stop();
                    // The caller reads the new direction from entryVector.
                    entryVector = exitVector;
                }
            }
        }
        /// <summary>
        /// Replaces specularVector with a scattered direction. scatteringWeight, from 0 to 100, is
        /// both the chance of staying in a lobe around the specular direction and a measure of how
        /// narrow that lobe is. Otherwise the result is a diffuse direction around the face normal.
        /// bIsReflection selects which side of the face the result must lie on.
        /// </summary>
        private static void RandomizeVector(ref double[] specularVector, double[] normal, double scatteringWeight, bool bIsReflection = true)
        {
            // The generator is created on first use and then shared by every later call.
            if (rng == null)
            {
                rng = new Random();
            }
            // Example: a weight of 80 makes about 20% of calls diffuse, because a uniform value
            // times 100 exceeds 80 with probability 0.2.
            bool bDiffuse = (rng.NextDouble() * 100) > scatteringWeight;
            double[] zNormal;
            // 4×4 identity matrix, the starting point for the rotation built below.
            double[] temporaryMatrix = new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
            double azimuthAngle, elevationAngle, gaussRandom, rng_ab, sqrt_ab, cosb, sinb;
            double[] outVector;
            double maxElevationAngle;
            bool bValidReflection;
            double[] tempVector;
            double cos_b;
            // Diffuse case: the hemisphere is centred on the normal. For reflection the normal is
            // reversed so it points back against the direction of travel; for transmission it
            // keeps pointing forward.
            if (bDiffuse)
            {
                //Invert normal if angle of pointing direction and normal vector are identical (ray exiting),
                //but keep the same otherwise, since this will be translated to match the outing ray pointing direction
                zNormal = FX64_Math.SetVectorLength(normal, bIsReflection ? -1 : 1);
                // matrix for transformation
                temporaryMatrix = new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
                // The spherical angles of the chosen axis are turned into rotations about Z and Y.
                // These rotations carry a vector from local +Z onto that axis.
                FX64_Math.CartesianToSpherical(zNormal, out azimuthAngle, out elevationAngle, out double radius);
                // rotate it towards the incoming ray
                temporaryMatrix = FX64_Math.MultiplyMatrix(temporaryMatrix, FX64_Math.RotateMatrixZ(elevationAngle));
                temporaryMatrix = FX64_Math.MultiplyMatrix(temporaryMatrix, FX64_Math.RotateMatrixY(azimuthAngle));
                // now calculate the rotation and transform the incoming ray
                // 1. Azimuthal angle phi
                gaussRandom = rng.NextDouble();
                // The cosine of the polar angle is sqrt(u) for uniform u, which gives a
                // cosine-weighted hemisphere. The azimuth is uniform in [0, 2π).
                rng_ab = rng.NextDouble() * 2 * Math.PI;
                sqrt_ab = Math.Sqrt(gaussRandom); // =cos_a
                cosb = Math.Sqrt((1 - sqrt_ab) * (1 + sqrt_ab));
                // now calculate coordinates of new vector on the hemisphere
                cos_b = Math.Cos(rng_ab); // cos_b
                sinb = Math.Sin(rng_ab); // sin_b
                // The local unit vector has the sampled polar and azimuth angles around +Z. It is
                // rotated onto the hemisphere axis on the next line.
                outVector = new double[] { cos_b * cosb, sinb * cosb, sqrt_ab };
                // transform vector
                specularVector = FX64_Math.TransformVector(outVector, temporaryMatrix);
            }
            else
            {
                // normalize incoming vector
                zNormal = FX64_Math.SetVectorLength(specularVector, 1);
                // matrix for transformation
                temporaryMatrix = new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
                // Specular case: the lobe axis is the unit specular direction itself.
                FX64_Math.CartesianToSpherical(zNormal, out azimuthAngle, out elevationAngle, out double radius);
                // rotate it towards the incoming ray
                temporaryMatrix = FX64_Math.MultiplyMatrix(temporaryMatrix, FX64_Math.RotateMatrixZ(elevationAngle));
                temporaryMatrix = FX64_Math.MultiplyMatrix(temporaryMatrix, FX64_Math.RotateMatrixY(azimuthAngle));
                // now calculate the rotation and transform the incoming ray
                // 1. Azimuthal angle phi
                if (gaussRng == null)
                {
                    // The Gaussian source is created on first use and reuses the shared uniform
                    // generator.
                    gaussRng = new Classes.Gaussian(rng);
                }
                //Maximum angle which is possible at the above scatteringWeight setting (0<weight<100 only)
                maxElevationAngle = ((100 - scatteringWeight) / 100) * (Math.PI / 2);
                // The lobe's half-angle limit shrinks as the weight rises. Example: a weight of 90
                // gives 0.1 × π/2 ≈ 0.157 rad, about 9°.
                bValidReflection = false;
                tempVector = new double[3];
                while (!bValidReflection)
                {
                    // The absolute value of a standard normal sample scales how far from the axis
                    // the vector tilts.
                    gaussRandom = (Math.Abs(gaussRng.RandomGauss(0, 1)));
                    rng_ab = rng.NextDouble() * 2 * Math.PI;
                    cos_b = Math.Cos(maxElevationAngle); //cos_B
                    // This works out to sqrt(1 − g·sin²B). Example: B = 0.157 and g = 0.5 give cos
                    // ≈ 0.9939, a tilt of about 0.111 rad. g = 1 tilts exactly to B, and larger g
                    // tilts further.
                    sqrt_ab = Math.Sqrt((gaussRandom) * (cos_b + 1) * (cos_b - 1) + 1); // =cos_a
                    cosb = Math.Sqrt((1 - sqrt_ab) * (1 + sqrt_ab));
                    // now calculate coordinates of new vector on the hemisphere
                    cos_b = Math.Cos(rng_ab);
                    sinb = Math.Sin(rng_ab);
                    outVector = new double[] { cos_b * cosb, sinb * cosb, sqrt_ab };
                    // A sample is accepted only if it lies on the required side of the face:
                    // beyond 90° from the forward-pointing normal for reflection, within 90° for
                    // transmission. Otherwise it is drawn again, with no limit on the number of
                    // attempts.
                    tempVector = FX64_Math.TransformVector(outVector, temporaryMatrix);
                    //Only vectors on the right side of the face will be accepted for transmission and reflection, others will be recalculated
                    bValidReflection = bIsReflection ? FX64_Math.AngleTo(tempVector, normal) > (Math.PI / 2) : FX64_Math.AngleTo(tempVector, normal) < (Math.PI / 2);
                }

                // The scattered vector replaces the caller's vector only after a valid sample has
                // been found.
                specularVector = tempVector;
            }
        }
        /// <summary>
        /// Splits a ray at a grating into diffraction orders along the face's X and Y groove
        /// directions. The main ray keeps the zero order with a reduced spectrum. Each other order
        /// pair becomes a side ray in splitRays. The outgoing main direction is written to
        /// exitVector only for reflection gratings; otherwise the caller's preset straight-through
        /// value stays.
        /// </summary>
        private void GratingHandling(Inventor.Face oFace, FaceOpticAttributes faceAttributes, double angleOfIncidence, double[] entryVector, FX64_LightRay myRay, FX64_Beam currentBeam, FX64_SubRay currentSubray, ref List<FX64_LightRay> splitRays, double[] normalVector)
        {
            Classes.FX64_LogLightSim.GratingHandling.Start();
            // By default the orders spread around the forward-pointing normal, which is the
            // transmission case. A reflection grating reverses this axis below.
            double[] mainDirectionVector = normalVector;
            positiveXDirection = new double[3];
            positiveYDirection = new double[3];
            GetXYDirections(ref positiveXDirection, ref positiveYDirection, oFace);
            // Each groove axis is reversed if it makes less than 90° with the incoming ray, so
            // both axes end up pointing against its direction of travel.
            if (FX64_Math.AngleTo(entryVector, positiveXDirection) < (Math.PI / 2))
            {
                positiveXDirection = FX64_Math.SetVectorLength(positiveXDirection, -1);
            }
            if (FX64_Math.AngleTo(entryVector, positiveYDirection) < (Math.PI / 2))
            {
                positiveYDirection = FX64_Math.SetVectorLength(positiveYDirection, -1);
            }
            // Each beta is the angle between one groove axis and the cross product of the entry
            // vector with the other axis. It is the incidence term in that axis's grating
            // equation.
            double betaX = FX64_Math.AngleTo(FX64_Math.CrossProduct(entryVector, positiveYDirection), positiveXDirection);
            double betaY = FX64_Math.AngleTo(FX64_Math.CrossProduct(entryVector, positiveXDirection), positiveYDirection);
            PointOfIncidence = myRay.Vertices[myRay.Vertices.Count - 1];
            double wavelength = 0;
            // With dispersion on, the wavelength comes from the root ray's original spectrum.
            // Without it, the current subray's spectrum is used. In both cases it is the first
            // wave with positive intensity.
            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
            {
                try
                {
                    wavelength = GetOriginalMonochromaticWavelength(myRay);
                }
                catch
                {
                    FX64_Utility.Log("Exception in FX64_LightSimClass > GratingHandling > GetOriginalMonochromaticWavelength");
                    Classes.FX64_LogLightSim.GratingHandling.LogException();
                }

            }
            else
            {
                try
                {
                    wavelength = currentBeam.SubRaySpectrums[currentSubray.SubRaySpectrumID].Waves.First(w => w.Intensity > 0).Length;
                }
                catch
                {
                    FX64_Utility.Log("Exception in FX64_LightSimClass > GratingHandling > SubRaySpectrums");
                    Classes.FX64_LogLightSim.GratingHandling.LogException();
                }
            }
            // If no wavelength was found, which includes a swallowed exception above, the grating
            // has no effect and exitVector keeps its preset value.
            if (wavelength == 0)
            {
                Classes.FX64_LogLightSim.GratingHandling.Stop();
                return;
            }
            // Example: 550 nm becomes 0.00055 mm, so groove densities are taken per millimetre.
            wavelength = wavelength / Math.Pow(10, 6); //nm in mm
            int m = 0;
            int n = 0;
            double gX = 0;
            double gY = 0;
            // The periods are the inverse groove densities. Example: 600 per mm gives 0.0016667
            // mm. A density of 0 gives an infinite period in double arithmetic.
            gX = 1 / faceAttributes.GrooveDensityX;
            gY = 1 / faceAttributes.GrooveDensityY;
            List<int> validDiffOrdersX = new List<int>();
            double tempX = 0;
            Dictionary<int, double> validOrdersX = new Dictionary<int, double>();
            // With no grooves along an axis, only order 0 is tried. Its angle is asin(−sin beta).
            if (faceAttributes.GrooveDensityX == 0)
            {
                validDiffOrdersX.Add(0);
            }
            else
            {
                // Candidate orders run from −2g/λ upwards in steps of 1, rounded to int. Example:
                // 0.0016667 / 0.00055 × 2 ≈ 6.06, so the candidates run from −6 to 6.
                for (double d = -2 * (1 / faceAttributes.GrooveDensityX) / wavelength; d < 2 * (1 / faceAttributes.GrooveDensityX) / wavelength; d++)
                {
                    validDiffOrdersX.Add(Convert.ToInt32(d));
                }
            }
            foreach (int x in validDiffOrdersX)
            {
                m = x;
                // Grating equation sin θ = mλ/g − sin β. Example with β = 0: m = 1 gives 0.33, so
                // θ ≈ 0.336 rad, while m = 4 gives 1.32, an asin of NaN, and that order is
                // dropped. Here orders −3 to 3 survive.
                tempX = Math.Asin((m * wavelength) / gX - Math.Sin(betaX));
                if (double.IsNaN(tempX) == false)
                {
                    // A MaxDiffractionOrderX of −1 means no limit. Otherwise only orders with |m|
                    // ≤ MaxDiffractionOrderX are kept.
                    if (faceAttributes.MaxDiffractionOrderX != -1)
                    {
                        if (-1 * faceAttributes.MaxDiffractionOrderX <= m && m <= faceAttributes.MaxDiffractionOrderX)
                        {
                            try
                            {
                                // Dictionary.Add throws on a repeated order. This can happen when
                                // candidates −0.5 and 0.5 both round to 0. The catch logs the
                                // error and keeps the first entry.
                                validOrdersX.Add(m, tempX);
                            }
                            catch
                            {
                                FX64_Utility.Log("Exception in FX64_LightSimClass > GratingHandling > validOrdersX [faceAttributes.MaxDiffractionOrderX != -1]");
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            validOrdersX.Add(m, tempX);
                        }
                        catch
                        {
                            FX64_Utility.Log("Exception in FX64_LightSimClass > GratingHandling > validOrdersX");
                        }

                    }

                }
            }
            // The Y axis repeats the X procedure with its own period, beta and order limit.
            List<int> validDiffOrdersY = new List<int>();
            double tempY = 0;
            Dictionary<int, double> validOrdersY = new Dictionary<int, double>();
            if (faceAttributes.GrooveDensityY == 0)
            {
                validDiffOrdersY.Add(0);
            }
            else
            {
                for (double d = -2 * (1 / faceAttributes.GrooveDensityY) / wavelength; d < 2 * (1 / faceAttributes.GrooveDensityY) / wavelength; d++)
                {
                    validDiffOrdersY.Add(Convert.ToInt32(d));
                }
            }
            foreach (int y in validDiffOrdersY)
            {
                n = y;
                tempY = Math.Asin((n * wavelength) / gY - Math.Sin(betaY));
                if (double.IsNaN(tempY) == false)
                {
                    if (faceAttributes.MaxDiffractionOrderY != -1)
                    {
                        if (-1 * faceAttributes.MaxDiffractionOrderY <= n && n <= faceAttributes.MaxDiffractionOrderY)
                        {
                            try
                            {
                                validOrdersY.Add(n, tempY);
                            }
                            catch
                            {
                                FX64_Utility.Log("Exception in LightSimClass > GratingHandling > validOrdersY.Add [faceAttributes.MaxDiffractionOrderY != -1]");
                                Classes.FX64_LogLightSim.GratingHandling.LogException();
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            validOrdersY.Add(n, tempY);
                        }
                        catch
                        {
                            FX64_Utility.Log("Exception in LightSimClass > GratingHandling > validOrdersY.Add");
                            Classes.FX64_LogLightSim.GratingHandling.LogException();
                        }

                    }

                }
            }
            // With no surviving order on either axis, nothing is split and exitVector stays as
            // preset.
            if (validOrdersX.Count == 0 && validOrdersY.Count == 0)
            {
                Classes.FX64_LogLightSim.GratingHandling.Stop();
                return;
            }
            double relativePower = 0;
            // Power comes from the beam's spectrum for the ray's initial ID when dispersion is on
            // and the ray is a root ray. Otherwise it comes from the incoming subray's spectrum.
            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion == true && myRay.ParentRay == null)
            {
                relativePower = currentBeam.SubRaySpectrums[myRay.InitialSpectrumID].RelativePower;
            }
            else
            {
                if (myRay.SubRays.Count > 1)
                {
                    relativePower = currentBeam.SubRaySpectrums[myRay.SubRays[myRay.SubRays.Count - 2].SubRaySpectrumID].RelativePower;
                }
                else
                {
                    relativePower = currentBeam.SubRaySpectrums[myRay.SubRays[myRay.SubRays.Count - 1].SubRaySpectrumID].RelativePower;
                }
            }
            // A reflection grating scales power by its reflection percentage and flips the axis
            // around which the orders spread. A transmission grating scales by its transmission
            // percentage.
            if (faceAttributes.GratingType == frmOpticGrating.eGratingTypeEnum.Reflection)
            {
                relativePower *= faceAttributes.ReflectionPercent / 100;
                mainDirectionVector=FX64_Math.SetVectorLength(normalVector, -1);
            }
            else if (faceAttributes.GratingType == frmOpticGrating.eGratingTypeEnum.Transmission)
            {
                relativePower *= faceAttributes.TransmissionPercent / 100;
            }
            // The divisor starts at 1 for the zero order. It adds one weight for each non-zero X
            // order and each non-zero Y order, plus the product of the two weights for each pair
            // where both are non-zero.
            double intensityCoefficient = 1;
            foreach (KeyValuePair<int, double> keyValuePair in validOrdersX)
            {
                if (keyValuePair.Key != 0)
                {
                    intensityCoefficient += CalculateGratingIntensity(wavelength, gX, keyValuePair.Value, true, keyValuePair.Key, faceAttributes);
                }
            }
            foreach (KeyValuePair<int, double> keyValuePair in validOrdersY)
            {
                if (keyValuePair.Key != 0)
                {
                    intensityCoefficient += CalculateGratingIntensity(wavelength, gY, keyValuePair.Value, false, keyValuePair.Key, faceAttributes);
                }
            }
            foreach (KeyValuePair<int, double> keyValuePairx in validOrdersX)
            {
                foreach (KeyValuePair<int, double> keyValuePairy in validOrdersY)
                {
                    if (keyValuePairx.Key != 0 && keyValuePairy.Key != 0)
                    {
                        intensityCoefficient += CalculateGratingIntensity(wavelength, gX, keyValuePairx.Value, true, keyValuePairx.Key, faceAttributes) * CalculateGratingIntensity(wavelength, gY, keyValuePairy.Value, false, keyValuePairy.Key, faceAttributes);
                    }
                }
            }
            // A is the power per unit of weight. Example: a relativePower of 0.9 with weights
            // summing to 1.5 gives A = 0.6 for the zero order.
            double A = relativePower / intensityCoefficient;
            int spectrumID;
            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
            {
                // The main ray's last subray gets a new spectrum scaled by A, added to the beam.
                // Its colour ID is set to the same ID. Under dispersion the scaled spectrum is the
                // root ray's original one.
                myRay.SubRays[myRay.SubRays.Count - 1].SubRayColorID = myRay.SubRays[myRay.SubRays.Count - 1].SubRaySpectrumID = spectrumID = currentBeam.AddSubRaySpectrum(FX64_Beam.AdjustSpectrumIntensities(A, GetOriginalSpectrum(myRay)));
                currentBeam.SubRaySpectrums[myRay.SubRays[myRay.SubRays.Count - 1].SubRaySpectrumID].UseOverrideColor = false;
            }
            else
            {
                myRay.SubRays[myRay.SubRays.Count - 1].SubRayColorID = myRay.SubRays[myRay.SubRays.Count - 1].SubRaySpectrumID = spectrumID = currentBeam.AddSubRaySpectrum(FX64_Beam.AdjustSpectrumIntensities(A, currentBeam.SubRaySpectrums[currentSubray.SubRaySpectrumID]));
            }
            
            // A reflection grating mirrors the main ray's direction and sets both the ray's
            // Direction and exitVector. A transmission grating leaves the main ray going straight.
            if(faceAttributes.GratingType == frmOpticGrating.eGratingTypeEnum.Reflection)
            {
                double[] outgoingvector=myRay.Direction;
                CalculateReflectionVector(myRay,normalVector,ref outgoingvector);
                myRay.Direction = outgoingvector;
                exitVector = outgoingvector;
            }
            // Side rays are made only when both axes have at least one order. Each X-Y pair other
            // than (0, 0) becomes one ray.
            if (validOrdersX.Count > 0 && validOrdersY.Count > 0)
            {
                double[] CombinedExitVector;
                foreach (KeyValuePair<int, double> keyValuePairx in validOrdersX)
                {
                    foreach (KeyValuePair<int, double> keyValuePairy in validOrdersY)
                    {
                        if (keyValuePairy.Key != 0 || keyValuePairx.Key != 0)
                        {
                            MainDirectionAsUnitVector = FX64_Math.SetVectorLength(mainDirectionVector, 1);
                            // The exit direction points from the point of incidence to a point one
                            // unit along the main axis, then shifted by tan θx along the X axis
                            // and tan θy along the Y axis. Example: θx = 0.336 shifts by about
                            // 0.349.
                            CombinedTargetPoint = FX64_Math.TranslatePoint(PointOfIncidence, MainDirectionAsUnitVector);
                            CombinedTargetPoint = FX64_Math.TranslatePoint(CombinedTargetPoint, FX64_Math.SetVectorLength(positiveXDirection, Math.Tan(keyValuePairx.Value)));
                            CombinedTargetPoint = FX64_Math.TranslatePoint(CombinedTargetPoint, FX64_Math.SetVectorLength(positiveYDirection, Math.Tan(keyValuePairy.Value)));
                            CombinedExitVector = FX64_Math.VectorTo(PointOfIncidence, CombinedTargetPoint);
                            splitRay = new FX64_LightRay(myRay);
                            splitRay.PhaseShifted = myRay.PhaseShifted;
                            splitRay.Direction = CombinedExitVector; 
                            initialSubRay = new FX64_SubRay(currentSubray.StartVertex, currentSubray.EndVertex, myRay);
                            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                            {
                                // The side ray's spectrum is scaled by the product of its X and Y
                                // order weights times A. It is added to the beam as a new
                                // spectrum.
                                initialSubRay.SubRayColorID = initialSubRay.SubRaySpectrumID = spectrumID = currentBeam.AddSubRaySpectrum(FX64_Beam.AdjustSpectrumIntensities(CalculateGratingIntensity(wavelength, gX, keyValuePairx.Value, true, keyValuePairx.Key, faceAttributes) * CalculateGratingIntensity(wavelength, gY, keyValuePairy.Value, false, keyValuePairy.Key, faceAttributes) * A, GetOriginalSpectrum(myRay)));
                                currentBeam.SubRaySpectrums[initialSubRay.SubRaySpectrumID].UseOverrideColor = false;
                            }
                            else
                            {
                                initialSubRay.SubRayColorID = initialSubRay.SubRaySpectrumID = spectrumID = currentBeam.AddSubRaySpectrum(FX64_Beam.AdjustSpectrumIntensities(CalculateGratingIntensity(wavelength, gX, keyValuePairx.Value, true, keyValuePairx.Key, faceAttributes) * CalculateGratingIntensity(wavelength, gY, keyValuePairy.Value, false, keyValuePairy.Key, faceAttributes) * A, currentBeam.SubRaySpectrums[currentSubray.SubRaySpectrumID]));
                            }
                            splitRay.SubRays.Add(initialSubRay);
                            // The side ray's colour and initial spectrum both point to its scaled
                            // spectrum. It starts with this single subray.
                            splitRay.WaveColorID = splitRay.InitialSpectrumID = initialSubRay.SubRaySpectrumID;
                            splitRays.Add(splitRay);
                        }
                    }
                }
            }
            validOrdersX = null;
            validOrdersY = null;
            GC.Collect();
            Classes.FX64_LogLightSim.GratingHandling.Stop();
        }
        /// <summary>
        /// Walks up the ParentRay chain to the root ray. It returns the spectrum stored in that
        /// root ray's Parent under the root's InitialSpectrumID.
        /// </summary>
        private OpticData.FX64_Spectrum GetOriginalSpectrum(FX64_LightRay myRay)
        {
            if (myRay.ParentRay == null)
            {
                return myRay.Parent.SubRaySpectrums[myRay.InitialSpectrumID];
            }
            else
            {
                return GetOriginalSpectrum(myRay.ParentRay);
            }
        }
        /// <summary>
        /// Walks up the same chain as GetOriginalSpectrum and returns the length of the root
        /// spectrum's first wave with positive intensity.
        /// </summary>
        private double GetOriginalMonochromaticWavelength(FX64_LightRay myRay)
        {
            if (myRay.ParentRay == null)
            {
                return myRay.Parent.SubRaySpectrums[myRay.InitialSpectrumID].Waves.FirstOrDefault(w => w.Intensity > 0).Length;
            }
            else
            {
                return GetOriginalMonochromaticWavelength(myRay.ParentRay);
            }
        }
    }
}
