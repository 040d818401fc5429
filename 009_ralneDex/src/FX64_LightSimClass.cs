/*
 * Traces one light-ray hit on a CAD face. CalculateNextDirection reads the face's optic attributes
 * and part material, then orients the facet normal. It then chooses total internal reflection,
 * refraction with a partial reflection, mirror reflection, absorption, or grating diffraction. The
 * outgoing direction goes back through the ref entryVector, the hit is recorded as an FX64_SubRay
 * on the ray, and secondary rays for the weaker branch or each diffraction order are added to
 * splitRays. GratingHandling shares power among diffraction orders along two groove directions,
 * and RandomizeVector scatters directions when a face's specular weight is below 100. State passes
 * between these methods through instance fields such as exitVector, normalVector, currentSubray
 * and splitRay, so overlapping calls on one instance would share them; the random generators are
 * static.
 */
using Inventor;
using ralneDex.Classes;
using ralneDex.Controls;
using ralneDex.FX64_InventorTypeWrapper;
using ralneDex.Properties;
using OpticData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex
{
    public partial class FX64_LightSimClass
    {
        /// <summary>
        /// Processes the hit at the ray's last vertex, which ends the segment between its last two
        /// vertices, so Vertices needs at least two entries. On return entryVector holds the
        /// outgoing direction, or null after an abort. endRay says the ray stops here,
        /// bMainDirectionIsTransmission tells whether the main direction passed through the face,
        /// and splitRays has gained any secondary rays. argSurroundingMediumRefractiveIndex is the
        /// index of the medium the ray travelled in before this hit.
        /// </summary>
        private void CalculateNextDirection(Inventor.Face oFace, ref Double[] entryVector, FX64_LightRay myRay, FX64_Beam currentBeam, ref List<FX64_LightRay> splitRays, double argSurroundingMediumRefractiveIndex, ref bool endRay, ref bool bAbort, ref bool bMainDirectionIsTransmission, FX64_ILightSource currentLightSource)
        {
            FX64_LogLightSim.CalculateNextDirection.Start();

            // Once the stopper's HasExited turns true, the trace is cancelled: the ray length is
            // zeroed, listeners get "Aborted", and entryVector is nulled so the caller sees no
            // next direction. The stopper reference is then cleared, so only the first call after
            // it exits reports the abort.
            if (myCalculationStopper != null)
            {
                if (myCalculationStopper.HasExited)
                {
                    myRay.OverallLength = 0;
                    LightSimNotificationEvent("Aborted");
                    bAbort = true;
                    
                    FX64_LogLightSim.CalculateNextDirection.Stop();

                    entryVector = null;
                    myCalculationStopper = null;
                    return;
                }
            }

            // Defaults: unless a branch below changes exitVector, the ray keeps its direction, and
            // both indices start at 1.
            this.exitVector = entryVector;
            this.enteredMediumRefractiveIndex = 1;
            this.leavingMediumRefractiveIndex = 1;

            bool bIsTIR = false;

            // No face was hit. The last segment is still recorded as a subray that carries on the
            // previous spectrum, but no direction change is computed, so entryVector returns
            // unchanged.
            if (oFace == null)
            {
                newSubray = new FX64_SubRay(myRay.Vertices[myRay.Vertices.Count - 2], myRay.Vertices[myRay.Vertices.Count - 1], myRay);
                newSubray.SubRayColorID = myRay.WaveColorID;
                // The spectrum carries over from the previous subray. On a ray's first segment it
                // comes from InitialSpectrumID, where -1 is first replaced by 0 so the lookup has
                // a valid key; the same pattern recurs below.
                if (myRay.SubRays.Count > 0) newSubray.SubRaySpectrumID = myRay.SubRays[myRay.SubRays.Count - 1].SubRaySpectrumID; else
                {
                    if (myRay.InitialSpectrumID == -1) myRay.InitialSpectrumID = 0;
                    newSubray.SubRaySpectrumID = myRay.InitialSpectrumID;
                }
                newSubray.SurroundingMediumRefractiveIndex = argSurroundingMediumRefractiveIndex;
                myRay.SubRays.Add(newSubray);
                FX64_LogLightSim.CalculateNextDirection.Stop();
                oVector = entryVector;
                return;
            }

            #region determination of optical material

            // The attributes hold coating, grating and SpecularWeight settings, and the material
            // comes from the occurrence that owns the face. A null material selects the coating or
            // absorption branches below.
            this.faceAttributes = GetAttributes(oFace as Inventor.FaceProxy);

            if (oFace is FaceProxy)
                occMaterial = GetPartMaterial(((FaceProxy)oFace).ContainingOccurrence);
            else if (oFace is EdgeProxy)
                occMaterial = GetPartMaterial(((EdgeProxy)oFace).ContainingOccurrence);
            else if (oFace is VertexProxy)
                occMaterial = GetPartMaterial(((VertexProxy)oFace).ContainingOccurrence);
            #endregion

            #region calculation part

            // The normal is taken at the hit point, which is the ray's last vertex.
            this.GetFacetNormal(oFace, myRay.Vertices[myRay.Vertices.Count - 1], out normalVector);

            #region orientation of normal to point against the direction of incidence
            bool bRayOutside = true;
            // After this block angleOfIncidence lies between 0 and π/2 and normalVector points
            // into the same half-space as entryVector. Example: an angle of 2.5 rad marks the ray
            // as not outside, the normal is negated, and the angle becomes π − 2.5 ≈ 0.64 rad.
            // bRayOutside decides below which side's index counts as entered and which as leaving.
            angleOfIncidence = FX64_Math.AngleTo(entryVector, normalVector);
            if (angleOfIncidence > Math.PI / 2)
            {
                bRayOutside = false;
                normalVector = FX64_Math.SetVectorLength(normalVector, FX64_Math.GetVectorLength(normalVector) * -1);
                angleOfIncidence = FX64_Math.AngleTo(entryVector, normalVector);
            }
            #endregion

            CriticalAngle = 0;
            currentSubray = null;

            // currentSubray records the incoming segment. It is appended now so that Count - 1 is
            // this segment and Count - 2, where present, is the previous one. Later steps rely on
            // that when they restore the previous spectrum, and the slot is overwritten at the end
            // with whichever subray wins.
            currentSubray = new FX64_SubRay(myRay.Vertices[myRay.Vertices.Count - 2], myRay.Vertices[myRay.Vertices.Count - 1], myRay);
            if (myRay.SubRays.Count > 0) currentSubray.SubRaySpectrumID = myRay.SubRays[myRay.SubRays.Count - 1].SubRaySpectrumID; else
            {
                if (myRay.InitialSpectrumID == -1) myRay.InitialSpectrumID = 0;
                currentSubray.SubRaySpectrumID = myRay.InitialSpectrumID;
            }
            currentSubray.SubRayColorID = currentSubray.SubRaySpectrumID;
            myRay.SubRays.Add(currentSubray);

            // Gratings go to the else branch only when the face is a reflection or transmission
            // grating and either the spectrum is monochromatic or dispersion is on. A
            // polychromatic spectrum with dispersion off is traced here as ordinary refraction or
            // reflection, even on a grating face.
            if ((faceAttributes.GratingType != frmOpticGrating.eGratingTypeEnum.Reflection && faceAttributes.GratingType != frmOpticGrating.eGratingTypeEnum.Transmission) || (currentBeam.SubRaySpectrums[currentSubray.SubRaySpectrumID].SpectrumType != FX64_Spectrum.eSpectrumType.monochromatic && (!FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)))
            {
                #region ray calculation
                if (occMaterial != null) //handling of surface collision of a ray with optical material attribute
                {
                    double colMatRefInd = 1;
                    // With dispersion, the material index is evaluated at the first wavelength
                    // with positive intensity in the ray's initial spectrum. Otherwise, or when
                    // that spectrum is not in the beam, the tabulated RefIndex_nd is used.
                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                    {
                        if (currentBeam.SubRaySpectrums.ContainsKey(myRay.InitialSpectrumID))
                        {
                            double myLambda = currentBeam.SubRaySpectrums[myRay.InitialSpectrumID].Waves.Where(w => w.Intensity > 0).FirstOrDefault().Length;
                            colMatRefInd = occMaterial.GetRefractiveIndex(myLambda, 0.0001);
                        }
                        else colMatRefInd = occMaterial.RefIndex_nd;
                    }
                    else colMatRefInd = occMaterial.RefIndex_nd;

                    if (bRayOutside)
                    {
                        enteredMediumRefractiveIndex = argSurroundingMediumRefractiveIndex; //Entry refractive index has been determined before
                        leavingMediumRefractiveIndex = colMatRefInd; //Exit refractive index results from intersected face
                    }
                    else
                    {
                        enteredMediumRefractiveIndex = colMatRefInd; //Entry refractive index results from intersected face
                        leavingMediumRefractiveIndex = argSurroundingMediumRefractiveIndex; //Exit refractive index has been determined before
                    }

                    // The leaving index becomes the surrounding medium recorded for the next
                    // segment.
                    currentSubray.SurroundingMediumRefractiveIndex = leavingMediumRefractiveIndex;
                    // Total internal reflection is tested only when enteredMediumRefractiveIndex
                    // is below leavingMediumRefractiveIndex. Example: 1.0 and 1.5 give a critical
                    // angle of asin(0.667) ≈ 0.73 rad, so an incidence of 0.8 rad is TIR and 0.5
                    // rad is not. In the other case, equal indices included, there is no TIR and
                    // the ray's PhaseShifted flag is toggled.
                    if (enteredMediumRefractiveIndex < leavingMediumRefractiveIndex)
                    {
                        CriticalAngle = System.Math.Asin(enteredMediumRefractiveIndex / leavingMediumRefractiveIndex);
                        bIsTIR = angleOfIncidence > CriticalAngle;
                    }
                    else
                    {
                        bIsTIR = false;
                        myRay.PhaseShifted = !(myRay.PhaseShifted);
                    }

                    #region checking valid bounces in perfect cube type design models

                    // A MaxTotalInternalReflections of 0 disables this count. A hit on a different
                    // component occurrence (the face's Parent.Parent) remembers it and resets the
                    // count to 0; later TIR hits in that same occurrence increment it. Example:
                    // with a limit of 3, the fourth such TIR hit sets endRay.
                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.MaxTotalInternalReflections != 0)
                    {
                        if (myRay.LastCollision != null && myRay.LastCollision.InventorComponentOccurrence == oFace.Parent.Parent as Inventor.ComponentOccurrence)
                        {
                            if (bIsTIR) myRay.InternalReflectionCount++;
                        }
                        else
                        {
                            myRay.LastCollision = new FX64_ComponentOccurrence(oFace.Parent.Parent as Inventor.ComponentOccurrence);
                            myRay.InternalReflectionCount = 0;
                        }
                        if (myRay.InternalReflectionCount > FX64_Utility.LambdaSpectApplication.GeneralSettings.MaxTotalInternalReflections)
                        {
                            // The method does not return here. The direction is still computed
                            // below, and the caller sees endRay.
                            endRay = true;

                            FX64_LogLightSim.CalculateNextDirection.Stop();

                            entryVector = exitVector;
                        }
                    }

                    #endregion
                    if (bIsTIR)
                    { //total reflection
                        // The normal was turned to point along the incoming ray, so a proper
                        // reflection forms π minus the incidence angle with it. If the result
                        // shows the same angle instead, compared to 5 decimals, it is negated.
                        // Example: incidence 0.3 rad and a result at 0.3 rad; negation puts it at
                        // about 2.84 rad.
                        exitVector = entryVector;
                        CalculateReflectionVector(myRay, normalVector, ref exitVector);
                        if (Math.Round(FX64_Math.AngleTo(exitVector, normalVector), 5) ==
                            Math.Round(FX64_Math.AngleTo(entryVector, normalVector), 5))
                        {
                            exitVector = FX64_Math.SetVectorLength(exitVector, FX64_Math.GetVectorLength(exitVector) * -1);
                        }

                        bMainDirectionIsTransmission = false;

                        // No SpectrumHandling runs on this branch, so the reflected segment keeps
                        // the spectrum of the segment before the hit, at index Count - 2.
                        if (myRay.SubRays.Count > 1) currentSubray.SubRaySpectrumID = myRay.SubRays[myRay.SubRays.Count - 2].SubRaySpectrumID; else
                        {
                            if (myRay.InitialSpectrumID == -1) myRay.InitialSpectrumID = 0;
                            currentSubray.SubRaySpectrumID = myRay.InitialSpectrumID;
                        }
                    }
                    else
                    {

                        // Both the refracted and the reflected direction are computed.
                        // CalculateTransmissionVector also returns the refraction angle that the
                        // reflection coefficient needs. The transmission coefficient is the
                        // complement, e.g. reflection 0.04 gives transmission 0.96.
                        transmissionVector = entryVector;
                        transmissionAngle = 0;
                        CalculateTransmissionVector(entryVector, myRay, enteredMediumRefractiveIndex, leavingMediumRefractiveIndex, normalVector, angleOfIncidence, ref transmissionAngle, ref transmissionVector);
                        reflectionVector = entryVector;
                        CalculateReflectionVector(myRay, normalVector, ref reflectionVector);

                        reflectionCoefficient = FX64_Utility.GetReflectionCoefficient(leavingMediumRefractiveIndex, enteredMediumRefractiveIndex, angleOfIncidence, transmissionAngle);
                        transmissionCoefficient = 1 - reflectionCoefficient;

                        // Both candidate subrays span the same segment as currentSubray.
                        // SpectrumHandling then gives each one its own spectrum scaled by its
                        // coefficient, with the transmission flag false for the reflected subray
                        // and true for the transmitted one.
                        reflectionSubRay = new FX64_SubRay(currentSubray.StartVertex, currentSubray.EndVertex, myRay);

                        if (myRay.SubRays.Count > 0) reflectionSubRay.SurroundingMediumRefractiveIndex = myRay.SubRays[myRay.SubRays.Count - 1].SurroundingMediumRefractiveIndex;
                        else reflectionSubRay.SurroundingMediumRefractiveIndex = argSurroundingMediumRefractiveIndex;
                        transmissionSubRay = new FX64_SubRay(currentSubray.StartVertex, currentSubray.EndVertex, myRay);


                        transmissionSubRay.SurroundingMediumRefractiveIndex = leavingMediumRefractiveIndex;

                        SpectrumHandling(myRay, reflectionSubRay, currentBeam, occMaterial, faceAttributes, false, false, reflectionCoefficient, currentLightSource);
                        SpectrumHandling(myRay, transmissionSubRay, currentBeam, occMaterial, faceAttributes, true, false, transmissionCoefficient, currentLightSource);

                        // The coefficients passed by ref here can be replaced: either from the
                        // spectra just built, compared with the spectrum before the hit, or from
                        // the face's coating. The values from the index step are only a starting
                        // point.
                        if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateSpectrums)
                        {
                            int CollisionFaceSpectrumID = 0;
                            if (myRay.SubRays.Count > 1) CollisionFaceSpectrumID = myRay.SubRays[myRay.SubRays.Count - 2].SubRaySpectrumID; else
                            {
                                if (myRay.InitialSpectrumID == -1) myRay.InitialSpectrumID = 0;
                                CollisionFaceSpectrumID = myRay.InitialSpectrumID;
                            }
                            CalculateCoefficientsBySpectrum(transmissionSubRay, reflectionSubRay, CollisionFaceSpectrumID, currentBeam, ref reflectionCoefficient, ref transmissionCoefficient, false);
                        }
                        else
                        {
                            CalculateCoefficientsByCoating(faceAttributes, ref reflectionCoefficient, ref transmissionCoefficient);
                        }

                        // Coefficients both 0 or both 1 end the ray here, and with spectrum
                        // calculation on, the segment keeps the spectrum from before the hit.
                        if ((transmissionCoefficient == 0 && reflectionCoefficient == 0) || (transmissionCoefficient == 1 && reflectionCoefficient == 1))
                        {
                            endRay = true;
                            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateSpectrums)
                            {
                                if (myRay.SubRays.Count > 1) currentSubray.SubRaySpectrumID = myRay.SubRays[myRay.SubRays.Count - 2].SubRaySpectrumID; else
                                {
                                    if (myRay.InitialSpectrumID == -1) myRay.InitialSpectrumID = 0;
                                    currentSubray.SubRaySpectrumID = myRay.InitialSpectrumID;
                                }
                            }
                        }
                        else
                        {
                            // The stronger branch continues as the main ray, and ties go to
                            // transmission, e.g. 0.5 and 0.5. The weaker branch becomes a separate
                            // FX64_LightRay only when PartialReflections is on and its coefficient
                            // reaches IntensityThreshold; otherwise it is dropped.
                            if (transmissionCoefficient >= reflectionCoefficient)
                            {
                                currentSubray = transmissionSubRay;
                                exitVector = transmissionVector;
                                bMainDirectionIsTransmission = true;

                                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.PartialReflections && reflectionCoefficient >= FX64_Utility.LambdaSpectApplication.GeneralSettings.IntensityThreshold)
                                {
                                    splitRay = new FX64_LightRay(myRay);
                                    splitRay.PhaseShifted = myRay.PhaseShifted;
                                    // The split ray is scattered here on its own, because the
                                    // scattering at the end of the method applies only to the main
                                    // exitVector.
                                    if (faceAttributes.SpecularWeight < 100) RandomizeVector(ref reflectionVector, normalVector, faceAttributes.SpecularWeight);
                                    splitRay.Direction = reflectionVector;
                                    // With dispersion, a WaveColorID of 0 on the copied ray is
                                    // kept; otherwise the color follows the reflected spectrum.
                                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                                    {
                                        if (splitRay.WaveColorID != 0) splitRay.WaveColorID = reflectionSubRay.SubRaySpectrumID;
                                    }
                                    else splitRay.WaveColorID = reflectionSubRay.SubRaySpectrumID;
                                    splitRay.InitialSpectrumID = reflectionSubRay.SubRaySpectrumID;
                                    splitRay.SubRays.Add(reflectionSubRay);
                                    splitRays.Add(splitRay);
                                }
                            }
                            else
                            {
                                currentSubray = reflectionSubRay;
                                exitVector = reflectionVector;
                                bMainDirectionIsTransmission = false;
                                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.PartialReflections && transmissionCoefficient >= FX64_Utility.LambdaSpectApplication.GeneralSettings.IntensityThreshold)
                                {
                                    splitRay = new FX64_LightRay(myRay);
                                    splitRay.PhaseShifted = myRay.PhaseShifted;
                                    // The false argument makes the scattered sample land on the
                                    // transmission side of the normal.
                                    if (faceAttributes.SpecularWeight < 100) RandomizeVector(ref transmissionVector, normalVector, faceAttributes.SpecularWeight, false);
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
                else if (FaceHasReflectiveCoating(faceAttributes))
                {
                    reflectionVector = entryVector;
                    CalculateReflectionVector(myRay, normalVector, ref reflectionVector);
                    exitVector = reflectionVector;
                    bMainDirectionIsTransmission = false;
                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateSpectrums)
                    {
                        SpectrumHandling(myRay, currentSubray, currentBeam, occMaterial, faceAttributes, false, false, 1, currentLightSource);
                        if (currentBeam.SubRaySpectrums[currentSubray.SubRaySpectrumID].RelativePower == 0)
                        {
                            endRay = true;
                        }
                    }
                }
                else
                {
                    // No material and no reflective coating: the ray ends at this face and keeps
                    // the spectrum from before the hit.
                    endRay = true;
                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateSpectrums)
                    {
                        if (myRay.SubRays.Count > 1) currentSubray.SubRaySpectrumID = myRay.SubRays[myRay.SubRays.Count - 2].SubRaySpectrumID; else
                        {
                            if (myRay.InitialSpectrumID == -1) myRay.InitialSpectrumID = 0;
                            currentSubray.SubRaySpectrumID = myRay.InitialSpectrumID;
                        }
                    }
                }
                #endregion
            }
            else
            {
                // Any exception from GratingHandling is logged and swallowed, which leaves
                // exitVector at the entry direction unless the grating had already changed it.
                try
                {
                    GratingHandling(oFace, faceAttributes, angleOfIncidence, entryVector, myRay, currentBeam, currentSubray, ref splitRays, normalVector);
                }
                catch
                {
                    FX64_LogLightSim.CalculateNextDirection.LogException();
                }
                // The main direction counts as transmission when the exit vector stays within π/2
                // of the normal, which points along the incoming ray.
                bMainDirectionIsTransmission = FX64_Math.AngleTo(exitVector, normalVector) < Math.PI / 2;
            }

            #region end of calculation

            // With colors on, the subray first takes the ray's current color, and the ray then
            // takes the subray's spectrum ID as its color for the next segment. Swapping these two
            // lines would change both values.
            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateColors)
            {
                currentSubray.SubRayColorID = myRay.WaveColorID;
                myRay.WaveColorID = currentSubray.SubRaySpectrumID;
            }
            else
            {
                currentSubray.SubRayColorID = 0;
            }

            // Overwrites the slot appended earlier with the winning subray, which may be
            // transmissionSubRay or reflectionSubRay in place of the original.
            myRay.SubRays[myRay.SubRays.Count - 1] = currentSubray;

            #region Specular Weighting of Scattering

            // Below a weight of 100 the main outgoing direction is scattered. bIsReflection is
            // true when the main direction is not transmission, so the sample lands on the
            // reflected side.
            if (faceAttributes.SpecularWeight < 100) RandomizeVector(ref exitVector, normalVector, faceAttributes.SpecularWeight, !bMainDirectionIsTransmission);


            #endregion

            #endregion

            #endregion

            FX64_LogLightSim.CalculateNextDirection.Stop();

            // Hands the result back to the caller through the ref parameter.
            entryVector = exitVector;
        }

        /// <summary>
        /// Replaces specularVector with a random direction for a surface whose specular weight is
        /// given in percent. With probability (100 − weight)/100 it samples a fully diffuse
        /// direction around the normal; otherwise it samples within a cone around the given
        /// direction. Callers pass a normal that points along the incident ray, so reflection
        /// samples fall on its far side and transmission samples on its near side.
        /// </summary>
        private static void RandomizeVector(ref double[] specularVector, double[] normal, double scatteringWeight, bool bIsReflection = true)
        {
            if (rng == null) rng = new Random();

            // Example: weight 70 takes the diffuse branch whenever NextDouble() * 100 exceeds 70,
            // so on about 30% of calls.
            if (rng.NextDouble() * 100.0 > scatteringWeight)
            {
                // Diffuse case: the pole is the normal, reversed for reflection and kept as is for
                // transmission. The matrix rotates by the pole's spherical angles, p2 about Z and
                // then p1 about Y, and the sample is drawn around the local z-axis before it is
                // transformed.
                double[] polarNormal = FX64_Math.SetVectorLength(normal, bIsReflection ? -1 : 1);
                double[] matrix = new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
                FX64_Math.CartesianToSpherical(polarNormal, out double p1, out double p2, out double p3);
                matrix = FX64_Math.MultiplyMatrix(matrix, FX64_Math.RotateMatrixZ(p2));
                matrix = FX64_Math.MultiplyMatrix(matrix, FX64_Math.RotateMatrixY(p1));

                // Setting cos θ = sqrt(r1) with a uniform azimuth r2 gives cosine-weighted
                // hemisphere sampling, and r4 is sin θ. Example: r1 = 0.25 gives cos θ = 0.5, so θ
                // = 60° and sin θ ≈ 0.866.
                double r1 = rng.NextDouble();
                double r2 = rng.NextDouble() * 2.0 * Math.PI;
                double r3 = Math.Sqrt(r1);
                double r4 = Math.Sqrt((1 - r3) * (1 + r3));
                double r5 = Math.Cos(r2);
                double r6 = Math.Sin(r2);
                double[] randomVector = new double[] { r5 * r4, r6 * r4, r3 };
                specularVector = FX64_Math.TransformVector(randomVector, matrix);
            }
            else
            {
                // Near-specular case: the same kind of rotation is built around the unit specular
                // direction.
                double[] vector = FX64_Math.SetVectorLength(specularVector, 1);
                double[] matrix = new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
                FX64_Math.CartesianToSpherical(vector, out double p1, out double p2, out double p3);
                matrix = FX64_Math.MultiplyMatrix(matrix, FX64_Math.RotateMatrixZ(p2));
                matrix = FX64_Math.MultiplyMatrix(matrix, FX64_Math.RotateMatrixY(p1));

                // The Gaussian generator is created once from the shared rng and then reused.
                if (gaussRng == null) gaussRng = new Gaussian(rng);

                // The cone half-angle grows linearly with the non-specular share: weight 80 gives
                // 0.2 · π/2 ≈ 0.314 rad, about 18°.
                double thetaMax = ((100.0 - scatteringWeight) / 100.0) * Math.PI / 2.0;
                bool vectorConditionMet = false;
                double[] randomVector = new double[3];
                while(!vectorConditionMet)
                {
                    // The polar angle uses cos θ = sqrt(1 − r1 · sin²θmax), where r1 is the
                    // absolute value of a standard normal draw. r1 = 1 lands exactly on θmax,
                    // smaller values lie closer to the specular axis, and larger ones fall outside
                    // the cone. Example with θmax 0.314 rad: r1 = 0.5 gives cos θ = sqrt(1 − 0.5 ·
                    // 0.0955) ≈ 0.976, so θ ≈ 0.22 rad.
                    double r1 = Math.Abs(gaussRng.RandomGauss(0, 1));
                    double r2 = rng.NextDouble() * 2.0 * Math.PI;
                    double cosThetaMax = Math.Cos(thetaMax);
                    double r3 = Math.Sqrt(r1 * (cosThetaMax + 1) * (cosThetaMax - 1) + 1);
                    double r4 = Math.Sqrt((1 - r3) * (1 + r3));
                    double r5 = Math.Cos(r2);
                    double r6 = Math.Sin(r2);
                    randomVector = FX64_Math.TransformVector(new double[] { r5 * r4, r6 * r4, r3 }, matrix);
                    // Draws are repeated until the direction lies on the required side of the
                    // normal: beyond π/2 for reflection, within π/2 for transmission.
                    if (bIsReflection) vectorConditionMet = FX64_Math.AngleTo(randomVector, normal) > Math.PI / 2;
                    else vectorConditionMet = FX64_Math.AngleTo(randomVector, normal) < Math.PI / 2;
                }
                specularVector = randomVector;
            }
        }

        /// <summary>
        /// Diffracts the ray at a grating face with separate groove densities along the face's x
        /// and y directions. The main ray keeps the zero order with a power share of Factor. It is
        /// mirrored for a reflection grating and keeps the caller's direction for a transmission
        /// grating. Every other valid pair of orders is added to splitRays with its own scaled
        /// spectrum. The method returns without touching the ray when no wavelength is found or no
        /// order is valid.
        /// </summary>
        private void GratingHandling(Face oFace, FaceOpticAttributes faceAttributes, double angleOfIncidence, double[] entryVector, FX64_LightRay myRay, FX64_Beam currentBeam, FX64_SubRay currentSubray, ref List<FX64_LightRay> splitRays, double[] normalVector)
        {
            FX64_LogLightSim.GratingHandling.Start();
            var normal = normalVector;

            #region determination of xy directions

            // Each in-plane axis is turned so that it makes an angle of at least π/2 with the
            // incoming direction. The incidence angle for each axis is then the angle between this
            // axis and entryVector crossed with the other axis.
            positiveXDirection = new double[3];
            positiveYDirection = new double[3];
            GetXYDirections(ref positiveXDirection, ref positiveYDirection, oFace);

            if (FX64_Math.AngleTo(entryVector, positiveXDirection) < (Math.PI / 2))
                positiveXDirection = FX64_Math.SetVectorLength(positiveXDirection, -1);
            if (FX64_Math.AngleTo(entryVector, positiveYDirection) < (Math.PI / 2))
                positiveYDirection = FX64_Math.SetVectorLength(positiveYDirection, -1);

            double angleBetweenPlaneAndDirection = FX64_Math.AngleTo(FX64_Math.CrossProduct(entryVector, positiveYDirection), positiveXDirection);
            double angleBetweenPlaneAndDirectionYaxis = FX64_Math.AngleTo(FX64_Math.CrossProduct(entryVector, positiveXDirection), positiveYDirection);
            // PointOfIncidence is the hit point, the origin of the split directions below.
            PointOfIncidence = myRay.Vertices[myRay.Vertices.Count - 1];

            #endregion

            #region extraction of wavelength

            double wavelength = 0;

            #region extraction of first available wavelength

            // With dispersion, the wavelength comes from the root ray's original spectrum.
            // Otherwise it is the first wave with positive intensity in the current subray's
            // spectrum. Any exception is logged and leaves the wavelength at 0.
            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
            {
                try
                {
                    wavelength = GetOriginalMonochromaticWavelength(myRay);
                }
                catch
                {
                    FX64_Utility.Log("Exception in FX64_LightSimClass > GratingHandling > GetOriginalMonochromaticWavelength");
                    FX64_LogLightSim.GratingHandling.LogException();
                }
            }
            else
            {
                try
                {
                    wavelength = currentBeam.SubRaySpectrums[currentSubray.SubRaySpectrumID].Waves.Where(w => w.Intensity > 0).First().Length;
                }
                catch
                {
                    FX64_Utility.Log("Exception in FX64_LightSimClass > GratingHandling > SubRaySpectrums");
                    FX64_LogLightSim.GratingHandling.LogException();
                }
            }

            #endregion  

            // A wavelength of 0 means none was found, and the grating is skipped.
            if (wavelength == 0)
            {
                FX64_LogLightSim.GratingHandling.Stop();
                return;
            }
            // Divides by 10^6 so the wavelength can be compared with the unit cell
            // 1/GrooveDensity; e.g. 550 becomes 0.00055.
            wavelength = wavelength / Math.Pow(10, 6);
            #endregion

            #region calculation of available angles

            double xUnitCell = 0;
            double yUnitCell = 0;

            // A groove density of 0 gives an infinite unit cell in double arithmetic. That axis
            // then offers only order 0, for which mλ/d is 0.
            xUnitCell = 1d / faceAttributes.GrooveDensityX;
            yUnitCell = 1d / faceAttributes.GrooveDensityY;

            List<int> possibleOrdersX = new List<int>();
            double angle = 0;
            Dictionary<int, double> validOrdersX = new Dictionary<int, double>();

            if (faceAttributes.GrooveDensityX == 0)
            {
                possibleOrdersX.Add(0);
            }
            else
            {
                // Candidate orders run in steps of 1 from −2d/λ up to just below 2d/λ and are
                // rounded with Convert.ToInt32. Example: density 600 and λ 0.00055 give d/λ ≈
                // 3.03, so i runs −6.06, −5.06, … 5.94 and the orders are −6 to 6.
                for (double i = (-2) * (1d / faceAttributes.GrooveDensityX) / wavelength; i < 2 * (1d / faceAttributes.GrooveDensityX) / wavelength; i++)
                {
                    possibleOrdersX.Add(Convert.ToInt32(i));
                }
            }
            // An order is kept when the grating equation sin θm = mλ/d − sin θi has a solution;
            // Math.Asin returns NaN outside [−1, 1]. Example at normal incidence with d/λ ≈ 3.03:
            // order 1 gives asin(0.33) ≈ 0.34 rad, while order 4 gives asin(1.32), which is NaN,
            // so it is dropped.
            foreach (int possibleOrder in possibleOrdersX)
            {
                angle = Math.Asin(possibleOrder * wavelength / xUnitCell - Math.Sin(angleBetweenPlaneAndDirection));
                if (!Double.IsNaN(angle))
                {
                    // A MaxDiffractionOrderX of −1 means no limit; otherwise only orders within
                    // ±MaxDiffractionOrderX are kept.
                    if (faceAttributes.MaxDiffractionOrderX != -1)
                    {
                        if (-1 * faceAttributes.MaxDiffractionOrderX <= possibleOrder && possibleOrder <= faceAttributes.MaxDiffractionOrderX)
                        {
                            // Convert.ToInt32 rounds halves to even, so consecutive candidates
                            // such as −2.5 and −1.5 both give −2. The duplicate Add then throws,
                            // and the catch logs it and keeps the first angle.
                            try { validOrdersX.Add(possibleOrder, angle); }
                            catch(Exception ex)
                            {
                                FX64_Utility.LogException(ex);
                                FX64_Utility.Log("Exception in FX64_LightSimClass > GratingHandling > validOrdersX [faceAttributes.MaxDiffractionOrderX != -1]");
                            }
                        }
                    }
                    else
                    {
                        try { validOrdersX.Add(possibleOrder, angle); }
                        catch (Exception ex)
                        {
                            FX64_Utility.LogException(ex);
                            FX64_Utility.Log("Exception in FX64_LightSimClass > GratingHandling > validOrdersX");
                        }
                    }
                }
            }

            // The y axis is selected the same way, with its own unit cell and incidence angle.
            List<int> possibleOrdersY = new List<int>();
            Dictionary<int, double> validOrdersY = new Dictionary<int, double>();
            double angleY = 0;
            if (faceAttributes.GrooveDensityY == 0)
            {
                possibleOrdersY.Add(0);
            }
            else
            {
                for (double i = (-2) * (1d / faceAttributes.GrooveDensityY) / wavelength; i < 2 * (1d / faceAttributes.GrooveDensityY) / wavelength; i++)
                {
                    possibleOrdersY.Add(Convert.ToInt32(i));
                }
            }
            foreach (int possibleOrder in possibleOrdersY)
            {
                angleY = Math.Asin(possibleOrder * wavelength / yUnitCell - Math.Sin(angleBetweenPlaneAndDirectionYaxis));
                if (!Double.IsNaN(angleY))
                {
                    if (faceAttributes.MaxDiffractionOrderY != -1)
                    {
                        if (-1 * faceAttributes.MaxDiffractionOrderY <= possibleOrder && possibleOrder <= faceAttributes.MaxDiffractionOrderY)
                        {
                            try { validOrdersY.Add(possibleOrder, angleY); }
                            catch
                            {
                                FX64_Utility.Log("Exception in LightSimClass > GratingHandling > validOrdersY.Add [faceAttributes.MaxDiffractionOrderY != -1]");
                                FX64_LogLightSim.GratingHandling.LogException();
                            }
                        }
                    }
                    else
                    {
                        try { validOrdersY.Add(possibleOrder, angleY); }
                        catch
                        {
                            FX64_Utility.Log("Exception in LightSimClass > GratingHandling > validOrdersY.Add");
                            FX64_LogLightSim.GratingHandling.LogException();
                        }
                    }
                }
            }
            // If both tables are empty the method returns. If only one axis has orders, the power
            // is still rescaled below, but no split rays are made, because the split loop needs
            // both tables to be non-empty.
            if (validOrdersX.Count == 0 && validOrdersY.Count == 0)
            {
                FX64_LogLightSim.GratingHandling.Stop();
                return;
            }

            #endregion

            #region calculation of the intensity via splitting

            double currentIntensity = 0;
            // Incoming power is taken from the root ray's initial spectrum under dispersion.
            // Otherwise it comes from the spectrum of the segment before the hit, or from the
            // current segment on a ray's first subray.
            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion && myRay.ParentRay == null) currentIntensity = currentBeam.SubRaySpectrums[myRay.InitialSpectrumID].RelativePower;
            else if (myRay.SubRays.Count > 1) currentIntensity = currentBeam.SubRaySpectrums[myRay.SubRays[myRay.SubRays.Count - 2].SubRaySpectrumID].RelativePower; else currentIntensity = currentBeam.SubRaySpectrums[myRay.SubRays[myRay.SubRays.Count - 1].SubRaySpectrumID].RelativePower;

            // The grating's percent value scales the power. A reflection grating also turns the
            // normal back toward the incoming side, so the diffracted directions leave on that
            // side.
            if (faceAttributes.GratingType == frmOpticGrating.eGratingTypeEnum.Reflection)
            {
                currentIntensity *= faceAttributes.ReflectionPercent / 100;
                normal = FX64_Math.SetVectorLength(normalVector, -1);
            }
            else if (faceAttributes.GratingType == frmOpticGrating.eGratingTypeEnum.Transmission) currentIntensity *= faceAttributes.TransmissionPercent / 100;

            // The sum starts at 1 for the zero order. It then adds the relative intensity of each
            // nonzero x and y order and of each pair where both orders are nonzero, so Factor is
            // the zero-order share. Example: incoming power 1, two x orders of 0.2 each and only
            // order 0 in y give a sum of 1.4 and a Factor of about 0.714.
            double intensitySumComplete = 1;

            foreach (var validOrder in validOrdersX)
            {
                if (validOrder.Key != 0)
                {
                    intensitySumComplete += CalculateGratingIntensity(wavelength, xUnitCell, validOrder.Value, true, validOrder.Key, faceAttributes);
                }
            }
            foreach (var validOrder in validOrdersY)
            {
                if (validOrder.Key != 0)
                {
                    intensitySumComplete += CalculateGratingIntensity(wavelength, yUnitCell, validOrder.Value, false, validOrder.Key, faceAttributes);
                }
            }

            foreach (var xOrder in validOrdersX)
            {
                foreach (var yOrder in validOrdersY)
                {
                    if (xOrder.Key != 0 && yOrder.Key != 0)
                    {
                        intensitySumComplete += CalculateGratingIntensity(wavelength, xUnitCell, xOrder.Value, true, xOrder.Key, faceAttributes) * CalculateGratingIntensity(wavelength, yUnitCell, yOrder.Value, false, yOrder.Key, faceAttributes);
                    }
                }
            }

            double Factor = currentIntensity / intensitySumComplete;
            // The current subray's spectrum is replaced by a new beam spectrum scaled by Factor,
            // taken from the root ray's original spectrum under dispersion. The same new ID serves
            // as both spectrum and color.
            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
            {
                myRay.SubRays[myRay.SubRays.Count - 1].SubRaySpectrumID = myRay.SubRays[myRay.SubRays.Count - 1].SubRayColorID = currentBeam.AddSubRaySpectrum(FX64_Beam.AdjustSpectrumIntensities(Factor, GetOriginalSpectrum(myRay)));
                currentBeam.SubRaySpectrums[myRay.SubRays[myRay.SubRays.Count - 1].SubRaySpectrumID].UseOverrideColor = false;
            }
            else
            {
                myRay.SubRays[myRay.SubRays.Count - 1].SubRaySpectrumID = myRay.SubRays[myRay.SubRays.Count - 1].SubRayColorID = currentBeam.AddSubRaySpectrum(FX64_Beam.AdjustSpectrumIntensities(Factor, currentBeam.SubRaySpectrums[currentSubray.SubRaySpectrumID]));
            }
            #endregion

            #region calculation of resulting reflection vector
            // A reflection grating mirrors the main ray's direction; a transmission grating leaves
            // exitVector as the caller set it.
            if (faceAttributes.GratingType == frmOpticGrating.eGratingTypeEnum.Reflection)
            {
                var oldDirection = myRay.Direction;
                CalculateReflectionVector(myRay, normalVector, ref oldDirection);
                myRay.Direction = oldDirection;
                exitVector = oldDirection;
            }
            // Every pair except (0, 0) becomes a split ray. Its direction runs from the hit point
            // to the point reached by one unit along the normal plus tan θx along x and tan θy
            // along y. Example: θx ≈ 0.34 rad and θy = 0 give the normal plus about 0.35 times the
            // x axis.
            if (validOrdersX.Count > 0 && validOrdersY.Count > 0)
            {
                foreach (var orderX in validOrdersX)
                {
                    foreach (var orderY in validOrdersY)
                    {
                        if (orderY.Key != 0 || orderX.Key != 0)
                        {
                            MainDirectionAsUnitVector = FX64_Math.SetVectorLength(normal, 1);
                            CombinedTargetPoint = FX64_Math.TranslatePoint(PointOfIncidence, MainDirectionAsUnitVector);
                            CombinedTargetPoint = FX64_Math.TranslatePoint(CombinedTargetPoint, FX64_Math.SetVectorLength(positiveXDirection, Math.Tan(orderX.Value)));
                            CombinedTargetPoint = FX64_Math.TranslatePoint(CombinedTargetPoint, FX64_Math.SetVectorLength(positiveYDirection, Math.Tan(orderY.Value)));
                            double[] exitNormalVector1 = FX64_Math.VectorTo(PointOfIncidence, CombinedTargetPoint);

                            splitRay = new FX64_LightRay(myRay);
                            splitRay.PhaseShifted = myRay.PhaseShifted;
                            splitRay.Direction = exitNormalVector1;
                            // The split ray's spectrum is the source spectrum scaled by the x
                            // order intensity times the y order intensity times Factor. Its color
                            // and initial spectrum both take that new ID.
                            initialSubRay = new FX64_SubRay(currentSubray.StartVertex, currentSubray.EndVertex, myRay);

                            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                            {
                                initialSubRay.SubRaySpectrumID = initialSubRay.SubRayColorID = currentBeam.AddSubRaySpectrum(FX64_Beam.AdjustSpectrumIntensities(CalculateGratingIntensity(wavelength, xUnitCell, orderX.Value, true, orderX.Key, faceAttributes) * CalculateGratingIntensity(wavelength, yUnitCell, orderY.Value, false, orderY.Key, faceAttributes) * Factor, GetOriginalSpectrum(myRay)));
                                currentBeam.SubRaySpectrums[initialSubRay.SubRaySpectrumID].UseOverrideColor = false;
                            }
                            else
                            {
                                initialSubRay.SubRaySpectrumID = initialSubRay.SubRayColorID = currentBeam.AddSubRaySpectrum(FX64_Beam.AdjustSpectrumIntensities(CalculateGratingIntensity(wavelength, xUnitCell, orderX.Value, true, orderX.Key, faceAttributes) * CalculateGratingIntensity(wavelength, yUnitCell, orderY.Value, false, orderY.Key, faceAttributes) * Factor, currentBeam.SubRaySpectrums[currentSubray.SubRaySpectrumID]));
                            }
                            splitRay.SubRays.Add(initialSubRay);
                            splitRay.WaveColorID = splitRay.InitialSpectrumID = initialSubRay.SubRaySpectrumID;
                            splitRays.Add(splitRay);
                        }
                    }
                }
            }
            #endregion
            // Drops the order tables and forces a full garbage collection on every grating hit.
            validOrdersX = null;
            validOrdersY = null;
            GC.Collect();

            FX64_LogLightSim.GratingHandling.Stop();
        }

        /// <summary>
        /// Follows ParentRay links to the root ray and returns its initial spectrum from the beam
        /// held in Parent. Split rays therefore scale the source spectrum, not one that was already
        /// scaled.
        /// </summary>
        private FX64_Spectrum GetOriginalSpectrum(FX64_LightRay myRay)
        {
            if (myRay.ParentRay == null) return myRay.Parent.SubRaySpectrums[myRay.InitialSpectrumID];
            else return GetOriginalSpectrum(myRay.ParentRay);
        }
        /// <summary>
        /// Follows the same chain and returns the Length of the first wave with positive intensity
        /// in the root ray's initial spectrum.
        /// </summary>
        private double GetOriginalMonochromaticWavelength(FX64_LightRay myRay)
        {
            if (myRay.ParentRay == null) return myRay.Parent.SubRaySpectrums[myRay.InitialSpectrumID].Waves.Where(w => w.Intensity > 0).FirstOrDefault().Length;
            else return GetOriginalMonochromaticWavelength(myRay.ParentRay);
        }
    }
}
