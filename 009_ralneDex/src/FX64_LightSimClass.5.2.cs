/*
 * Holds the per-hit optical lookups of the light simulation and its entry point, Run. Run starts
 * or adopts a calculation-stopper process, calls Init, then CalculateBeams, and raises before and
 * after events around the calculation. While rays are traced, GetPartMaterial and GetAttributes
 * resolve a part's glass and a face's coating, scattering and grating settings from browser-tree
 * folders and Inventor attributes, and cache them per occurrence or per face. GetFacetNormal
 * caches the normals of planar faces, and the coefficient and spectrum methods derive each new
 * subray's reflection, transmission and spectrum from the one before it. Intermediate values live
 * in class fields rather than locals, so all calls share that state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.EnterpriseServices;
using ZedGraph;
using System.Diagnostics;
using ralneDex.Classes;
using ralneDex.Controls.Treeview;
using ralneDex.Controls;
using ralneDex.Dialogs;
using Inventor;



namespace ralneDex
{
    public partial class FX64_LightSimClass
    {

        /// <summary>
        /// Writes reflection and transmission fractions for a face from its coating name, leaving
        /// both ref values untouched when the face has no coating. Absorption is never returned; it
        /// only enlarges the divisor. Each method here brackets its work with the Start and Stop
        /// calls of its own log timer.
        /// </summary>
        private void CalculateCoefficientsByCoating(FaceOpticAttributes faceAttributes, ref double reflectionCoefficient, ref double transmissionCoefficient)
        {
            
            Classes.FX64_LogLightSim.CalculateCoefficientsByCoating.Start();

            // A coating of "-" or an empty string means uncoated, so the caller's current
            // coefficients are kept.
            if ((faceAttributes.Coating == "-") || (faceAttributes.Coating == ""))
            {
            }
            else
            {
                // Named coatings from the shared coating list take priority; a name not found
                // there is treated as a coating string that can be decoded directly.
                foundCoating = FX64_Utility.Coatings.FirstOrDefault(c => c.CoatingName == faceAttributes.Coating);
                if (foundCoating != null)
                {
                    reflectionSum = foundCoating.CoatingData.Sum(cd => cd.Reflection);
                    transmissionSum = foundCoating.CoatingData.Sum(cd => cd.Transmission);
                    absorptionSum = foundCoating.CoatingData.Sum(cd => cd.Absorption);
                    // The coefficients are each component's share of the summed data. For example,
                    // reflection 60, transmission 30 and absorption 10 give a total of 100, so
                    // reflection is 0.6 and transmission 0.3.
                    totalNumber = reflectionSum + transmissionSum + absorptionSum;
                    reflectionCoefficient = reflectionSum / totalNumber;
                    transmissionCoefficient = transmissionSum / totalNumber;
                }
                else
                {
                    // The decoded results hold reflection first and transmission second, and each
                    // is divided by 100, so a decoded 30 becomes 0.3.
                    results = FX64_Beam.DecodeSimpleCoating(faceAttributes.Coating);
                    reflectionCoefficient = results[0] / 100;
                    transmissionCoefficient = results[1] / 100;
                }

                Classes.FX64_LogLightSim.CalculateCoefficientsByCoating.Stop();
            }
        }

        /// <summary>
        /// Derives coefficients as power ratios between spectra already stored on the beam: each
        /// child subray's spectrum power is divided by the power of the spectrum it came from. For
        /// example, a previous power of 2.0 and a reflected power of 0.5 give a reflection
        /// coefficient of 0.25. The IDs must be keys of the beam's spectrum dictionary, or the
        /// lookup throws.
        /// </summary>
        private void CalculateCoefficientsBySpectrum(FX64_SubRay transmissionSubray, FX64_SubRay reflectionSubray, int previousSubraySpectrumID, FX64_Beam currentBeam, ref double reflectionCoefficient, ref double transmissionCoefficient, bool ignoreTransmission)
        {

            previousSpectrum = currentBeam.SubRaySpectrums[previousSubraySpectrumID];
            originalIntensity = previousSpectrum.RelativePower;
            // When transmission is ignored, the caller's transmission value passes through
            // unchanged and only reflection is recomputed.
            if (!ignoreTransmission)
            {
                transmissionCoefficient = currentBeam.SubRaySpectrums[transmissionSubray.SubRaySpectrumID].RelativePower / originalIntensity;
            }
            reflectionCoefficient = currentBeam.SubRaySpectrums[reflectionSubray.SubRaySpectrumID].RelativePower / originalIntensity;
        }

        /// <summary>
        /// Sets the spectrum ID, and on a final ray also the colour ID, of a newly made subray.
        /// When spectra are calculated, a non-final subray gets a new spectrum built from its
        /// predecessor's spectrum, the segment length, the part's glass, the face attributes and
        /// the coefficient, and that spectrum is added to the beam. A final subray only inherits an
        /// existing ID, so no new spectrum is calculated for it.
        /// </summary>
        private void SpectrumHandling(FX64_LightRay currentRay, FX64_SubRay nextSubray, FX64_Beam currentBeam, OpticData.Glass occMaterial, FaceOpticAttributes faceAttributes, bool bUseTransmissionSpectrum, bool bFinalRay, double dCoefficient, FX64_ILightSource currentLightSource)
        {
            Classes.FX64_LogLightSim.SpectrumHandling.Start();

            // With spectrum calculation turned off, every subray simply reuses its parent ray's
            // initial spectrum ID.
            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateSpectrums)
            {
                //If this is the last ray, then no spectrum calculation is needed. Just set the spectrum of the previous subray.
                if (bFinalRay)
                {
                    // With fewer than two subrays there is no earlier subray to inherit from, so
                    // the ray's initial spectrum is used. An initial ID of -1 is first set to 0
                    // and written back to the ray.
                    if (currentRay.SubRays.Count < 2)
                    {
                        if (currentRay.InitialSpectrumID == - 1) currentRay.InitialSpectrumID = 0;
                        nextSubray.SubRaySpectrumID = currentRay.InitialSpectrumID;
                    }
                    else
                    {
                        // The entry before the last one in the ray's subray list supplies the
                        // inherited spectrum.
                        nextSubray.SubRaySpectrumID = currentRay.SubRays[currentRay.SubRays.Count - 2].SubRaySpectrumID;
                    }
                    // When colours are calculated, the ray's wave colour is used; otherwise the
                    // spectrum ID doubles as the colour ID, again turning -1 into 0.
                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateColors)
                    {
                        nextSubray.SubRayColorID = currentRay.WaveColorID;
                    }
                    else
                    {
                        if (currentRay.InitialSpectrumID == - 1) currentRay.InitialSpectrumID = 0;
                        nextSubray.SubRayColorID = currentRay.InitialSpectrumID;
                    }
                }
                else
                {
                    //This ray is not at the end. Now we need to get the last spectrum, and calculate new spectrums.
                    if (currentRay.SubRays.Count < 2)
                    {
                        // First segment of a ray: the new spectrum starts from the ray's initial
                        // spectrum if the beam holds it. The final true argument marks this
                        // first-segment case, and the segment length passed is the point distance
                        // divided by 100.
                        if (currentBeam.SubRaySpectrums.ContainsKey(currentRay.InitialSpectrumID))
                        {
                            nextSubray.SubRaySpectrumID = currentBeam.AddSubRaySpectrum(FX64_Beam.CalculateNewSpectrum(currentBeam.SubRaySpectrums[currentRay.InitialSpectrumID], FX64_Math.PointDistance(nextSubray.StartVertex, nextSubray.EndVertex) / 100, occMaterial, faceAttributes, bUseTransmissionSpectrum, dCoefficient, true));
                        }
                        else
                        {
                            // If the initial ID is not on the beam, spectrum 0 is used instead. A
                            // failure here is only logged, so the subray keeps whatever spectrum
                            // ID it already had.
                            try
                            {
                                nextSubray.SubRaySpectrumID = currentBeam.AddSubRaySpectrum(FX64_Beam.CalculateNewSpectrum(currentBeam.SubRaySpectrums[0], FX64_Math.PointDistance(nextSubray.StartVertex, nextSubray.EndVertex) / 100, occMaterial, faceAttributes, bUseTransmissionSpectrum, dCoefficient, true));
                            }
                            catch
                            {
                                FX64_Utility.Log("Exception in LightSimClass > SpectrumHandling > currentBeam.AddSubRaySpectrum");
                                Classes.FX64_LogLightSim.SpectrumHandling.LogException();
                            }
                        }
                    }
                    else
                    {
                        // Later segments build on the spectrum of the previous subray and pass
                        // false for the first-segment flag. There is no fallback here, so a
                        // missing ID throws to the caller.
                        nextSubray.SubRaySpectrumID = currentBeam.AddSubRaySpectrum(FX64_Beam.CalculateNewSpectrum(currentBeam.SubRaySpectrums[currentRay.SubRays[currentRay.SubRays.Count - 2].SubRaySpectrumID], FX64_Math.PointDistance(nextSubray.StartVertex, nextSubray.EndVertex) / 100, occMaterial, faceAttributes, bUseTransmissionSpectrum, dCoefficient, false));
                    }
                }
            }
            else
            {
                // This reads the initial ID through the subray's ParentRay, not through
                // currentRay.
                nextSubray.SubRaySpectrumID = nextSubray.ParentRay.InitialSpectrumID;
            }
            
            Classes.FX64_LogLightSim.SpectrumHandling.Stop();

        }

        /// <summary>
        /// Resolves the glass of a part occurrence, caching the answer per occurrence. Null is a
        /// valid cached answer, meaning the part is not treated as glass, so later hits skip the
        /// tree search.
        /// </summary>
        private OpticData.Glass GetPartMaterial(Inventor.ComponentOccurrence occ)
        {
            
            Classes.FX64_LogLightSim.GetPartMaterial.Start();

            returnValue = null;
            // The cache check comes first, so the dictionary Add at the end never sees a duplicate
            // key.
            if (OccurrenceGlassTable.ContainsKey(occ))
            {
                Classes.FX64_LogLightSim.GetPartMaterial.Stop();
                return OccurrenceGlassTable[occ];
            }
            else
            {
                //This is the first step. Try to find the string in attributes.
                if (materialFolder == null)
                {
                    // The Material folder is looked up by name once and then kept in a field. If
                    // no such folder exists, null is returned without caching, so the search runs
                    // again on the next call.
                    materialFolder = FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Controls.OfType<FX64_TreeViewFolder>().FirstOrDefault(folder => folder.FolderName == "Material");
                }

                if (materialFolder == null) return null;
                // Items in the Material folder are matched to the occurrence by its name.
                materialItem = materialFolder.Controls.OfType<FX64_TreeViewItem>().FirstOrDefault(item => item.Text == occ.Name);
                if (materialItem != null)
                {
                    // A listed but unchecked part gets null. A checked part gets the glass named
                    // by its FX64_Material attribute, or the default glass name when that
                    // attribute is absent.
                    if (materialItem.Checked == true)
                    {
                        returnValue = FX64_Utility.GetGlassByName(occ.GetAttribute("FX64_Material", FX64_Utility.LambdaSpectApplication.GeneralSettings.DefaultGlassName));
                    }
                }
                else
                {
                    // An unlisted part is only adopted when the setting allows it and its Inventor
                    // material's internal name equals "1:Glass". Any other material leaves
                    // returnValue null.
                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.TreatInventorGlassAsLSGlass)
                    {
                        // The cast assumes a part definition; a definition of another kind gives
                        // null here, and reading Material from it then throws.
                        if ((occ.Definition as Inventor.PartComponentDefinition).Material.InternalName == "1:Glass")
                        {
                            // The default glass name is stored on the occurrence, so its material
                            // attribute already exists the next time the part is looked up.
                            occ.SetAttribute("FX64_Material", FX64_Utility.LambdaSpectApplication.GeneralSettings.DefaultGlassName, ValueTypeEnum.kStringType);
                            // The default glass is found by exact name across all manufacturers'
                            // glass lists, and the first match wins.
                            returnValue = FX64_Utility.GlassData.SelectMany(mfg => mfg.Glasses).FirstOrDefault(gl => gl.Name.Equals(FX64_Utility.LambdaSpectApplication.GeneralSettings.DefaultGlassName));
                            // A checked tree item is added for the part, so later lookups reach it
                            // through the Material folder branch.
                            materialFolder.Controls.Add(new FX64_TreeViewItem(occ.Name, new FX64_OpticalBrowserItem(occ, null, true), true));
                        }
                    }
                }

                OccurrenceGlassTable.Add(occ, returnValue);

                Classes.FX64_LogLightSim.GetPartMaterial.Stop();

                return returnValue;
            }
        }

        /// <summary>
        /// Builds the optical attributes of a face proxy from the Coating, Scattering and Grating
        /// browser folders and the attributes stored on the face or its occurrence. The result is
        /// cached per face. A fresh object is always created on a miss, so every face reached
        /// through the tree is cached even when it carries no settings.
        /// </summary>
        private FaceOpticAttributes GetAttributes(Inventor.FaceProxy argFace)
        {

            // A null face returns null before the timer starts.
            if (argFace == null) return null;

            Classes.FX64_LogLightSim.GetAttributes.Start();

            if (argFace != null && foundFaceAttributes.ContainsKey(argFace))
            {
                foundFaceAttributes.TryGetValue(argFace, out returnAttributes);
            }
            else
            {
                returnAttributes = null;
            }

            if (returnAttributes != null)
            {
                Classes.FX64_LogLightSim.GetAttributes.Stop();
                return returnAttributes;
            }
            else
            {
                // New attributes start with their default values. Each folder that is missing or
                // has no checked matching item leaves its fields at those defaults, apart from
                // SpecularWeight, which the scattering rules below set explicitly.
                returnAttributes = new FaceOpticAttributes();

                //Look for coating attributes. 
                //If there was a coating folder, and its item that corresponds to this IPart checked, then get its coatings.
                //Otherwise, the coating is determined by the attributes.

                if (coatingFolder == null)
                {
                    // The Coating folder is looked up once and kept; the Scattering and Grating
                    // folders below are cached the same way.
                    coatingFolder = FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Controls.OfType<FX64_TreeViewFolder>().FirstOrDefault(folder => folder.FolderName == "Coating");
                }

                if(coatingFolder != null)
                {
                    // Face-level coating items are children of the folder's top-level items, and
                    // each is matched by reference equality between its Tag and the face proxy.
                    coatingItem = coatingFolder.Controls.OfType<FX64_TreeViewItem>().SelectMany(item => item.Controls.OfType<FX64_TreeViewItem>()).FirstOrDefault(treeItem => treeItem.Tag == argFace);
                    if (coatingItem != null)
                    {
                        if (coatingItem.Checked == true)
                        {
                            // Missing Coating or RefractiveIndex attributes read as empty strings,
                            // which CalculateCoefficientsByCoating treats as uncoated.
                            returnAttributes.Coating = argFace.GetAttribute("Coating", "");
                            returnAttributes.RefractiveIndex = argFace.GetAttribute("RefractiveIndex", "");
                        }
                    }
                    else
                    {
                        if(argFace != null)
                        {
                            // When no face-level item exists, the top-level item tagged with the
                            // face's occurrence decides, and the attributes are then read from the
                            // occurrence instead of the face.
                            coatingItem = coatingFolder.Controls.OfType<FX64_TreeViewItem>().FirstOrDefault(treeItem => treeItem.Tag == argFace.ContainingOccurrence);
                            if (coatingItem != null)
                            {
                                if (coatingItem.Checked == true)
                                {
                                    returnAttributes.Coating = argFace.ContainingOccurrence.GetAttribute("Coating", "");
                                    returnAttributes.RefractiveIndex = argFace.ContainingOccurrence.GetAttribute("RefractiveIndex", "");
                                }
                            }
                        }
                    }
                }
                if (scatteringFolder == null)
                {
                    scatteringFolder = FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Controls.OfType<FX64_TreeViewFolder>().FirstOrDefault(folder => folder.FolderName == "Scattering");
                }

                if (scatteringFolder != null)
                {
                    // Scattering items are matched per face only; occurrence-level items are not
                    // consulted.
                    scatteringItem = scatteringFolder.Controls.OfType<FX64_TreeViewItem>().SelectMany(item => item.Controls.OfType<FX64_TreeViewItem>()).FirstOrDefault(treeItem => treeItem.Tag == argFace);
                    if (scatteringItem != null)
                    {
                        if (scatteringItem.Checked == true)
                        {
                            // A checked item takes its weight from the face's ScatteringWeight
                            // attribute, read as an int.
                            returnAttributes.SpecularWeight = argFace.GetAttribute<int>("ScatteringWeight");
                        }
                        else
                        {
                            // Unchecked or unlisted faces get a weight of 100. When the Scattering
                            // folder itself is missing, SpecularWeight keeps its default instead.
                            returnAttributes.SpecularWeight = 100;
                        }
                    }
                    else
                    {
                        returnAttributes.SpecularWeight = 100;
                    }
                }

                if (gratingFolder == null)
                {
                    gratingFolder = FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Controls.OfType<FX64_TreeViewFolder>().FirstOrDefault(folder => folder.FolderName == "Grating");
                }

                if (gratingFolder != null)
                {
                    // Grating settings are read only for a checked face-level item, and only from
                    // the FX64_Optic_Attributes set on that face.
                    gratingItem = gratingFolder.Controls.OfType<FX64_TreeViewItem>().SelectMany(item => item.Controls.OfType<FX64_TreeViewItem>()).FirstOrDefault(treeItem => treeItem.Tag == argFace);
                    if (gratingItem != null)
                    {
                        if (gratingItem.Checked == true)
                        {

                            if (argFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                            {
                                attSet = argFace.AttributeSets["FX64_Optic_Attributes"];
                                if (attSet.get_NameIsUsed("GratingType"))
                                {
                                    // A stored grating type is parsed from its text; a set without
                                    // this entry is marked None. A face lacking the attribute set
                                    // keeps the default type.
                                    returnAttributes.GratingType = frmOpticGrating.ParseGratingType(attSet["GratingType"].Value.ToString());
                                }
                                else
                                {
                                    returnAttributes.GratingType = ralneDex.Controls.frmOpticGrating.eGratingTypeEnum.None;
                                }
                            }

                            if (argFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                            {
                                attSet = argFace.AttributeSets["FX64_Optic_Attributes"];
                                if (attSet.get_NameIsUsed("GrooveDensityX"))
                                {
                                    // Each numeric grating value is assigned only when its entry
                                    // exists, so absent entries keep their defaults. The
                                    // conversions throw if a stored value is not numeric.
                                    returnAttributes.GrooveDensityX = Convert.ToDouble(attSet["GrooveDensityX"].Value);
                                }
                            }

                            if (argFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                            {
                                attSet = argFace.AttributeSets["FX64_Optic_Attributes"];
                                if (attSet.get_NameIsUsed("GrooveDensityY"))
                                {
                                    returnAttributes.GrooveDensityY = Convert.ToDouble(attSet["GrooveDensityY"].Value);
                                }
                            }

                            if (argFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                            {
                                attSet = argFace.AttributeSets["FX64_Optic_Attributes"];
                                if (attSet.get_NameIsUsed("TransmissionPercent"))
                                {
                                    returnAttributes.TransmissionPercent = Convert.ToDouble(attSet["TransmissionPercent"].Value);
                                }
                            }

                            if (argFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                            {
                                attSet = argFace.AttributeSets["FX64_Optic_Attributes"];
                                if (attSet.get_NameIsUsed("ReflectionPercent"))
                                {
                                    returnAttributes.ReflectionPercent = Convert.ToDouble(attSet["ReflectionPercent"].Value);
                                }
                            }

                            if (argFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                            {
                                attSet = argFace.AttributeSets["FX64_Optic_Attributes"];
                                if (attSet.get_NameIsUsed("LimitDiffractionOrdersX"))
                                {
                                    returnAttributes.MaxDiffractionOrderX = Convert.ToInt32(attSet["LimitDiffractionOrdersX"].Value);
                                }
                            }

                            if (argFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                            {
                                attSet = argFace.AttributeSets["FX64_Optic_Attributes"];
                                if (attSet.get_NameIsUsed("LimitDiffractionOrdersY"))
                                {
                                    returnAttributes.MaxDiffractionOrderY = Convert.ToInt32(attSet["LimitDiffractionOrdersY"].Value);
                                }
                            }

                            if (argFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                            {
                                attSet = argFace.AttributeSets["FX64_Optic_Attributes"];
                                if (attSet.get_NameIsUsed("DiffractionOrdersX"))
                                {
                                    // Diffraction order lists are stored as byte arrays and
                                    // deserialized into lists. A missing entry sets the list to
                                    // null.
                                    returnAttributes.DiffractionOrdersX = FX64_Serialization.readByteArray<List<DiffractionOrder>>((Byte[])attSet["DiffractionOrdersX"].Value);
                                }
                                else
                                {
                                    returnAttributes.DiffractionOrdersX = null;
                                }
                            }

                            if (argFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                            {
                                attSet = argFace.AttributeSets["FX64_Optic_Attributes"];
                                if (attSet.get_NameIsUsed("DiffractionOrdersY"))
                                {
                                    returnAttributes.DiffractionOrdersY = FX64_Serialization.readByteArray<List<DiffractionOrder>>((Byte[])attSet["DiffractionOrdersY"].Value);
                                }
                                else
                                {
                                    returnAttributes.DiffractionOrdersY = null;
                                }
                            }

                        }
                    }
                }

                if (argFace != null)
                {
                    // Caching happens only after all three folders have been processed, so a
                    // cached object is complete.
                    foundFaceAttributes.Add(argFace, returnAttributes);
                    Classes.FX64_LogLightSim.GetAttributes.Stop();
                }
                return returnAttributes;
            }

        }

        /// <summary>
        /// Returns the surface normal of a face at a point in assembly coordinates. Normals of
        /// planar faces are cached per face, because they do not vary with the point; other surface
        /// types are evaluated on every call and never cached.
        /// </summary>
        public void GetFacetNormal(Inventor.Face argFace, double[] argPoint, out double[] returnValue)
        {
            Classes.FX64_LogLightSim.GetFacetNormal.Start();

            if (argFace.SurfaceType == SurfaceTypeEnum.kPlaneSurface)
            {
                if (foundFaceNormals.ContainsKey(argFace))
                {
                    normal = foundFaceNormals[argFace];
                    returnValue = normal;
                    Classes.FX64_LogLightSim.GetFacetNormal.Stop();
                    return;
                }
            }


            // These reset the evaluator's in/out arrays and clear any transform left by a previous
            // call. dPoint then refers to the caller's point array.
            dPoint = new double[] { };
            dPoint = argPoint;
            solutionNature = new SolutionNatureEnum[0];
            dMaxDeviation = new double[] { };
            dNormals = new double[] { };
            dParams = new double[] { };
            translation = null;
            surfEval = null;
            translatedPoint = null;

            // A face proxy lives in an occurrence, so the point is moved into part space by
            // inverting the occurrence transformation, and the native face's evaluator is used.
            // The transformed coordinates are written back into the array dPoint refers to.
            if (argFace is Inventor.FaceProxy)
            {
                translation = (((Inventor.FaceProxy)argFace).Parent.Parent as Inventor.ComponentOccurrence).Transformation;
                surfEval = (argFace as Inventor.FaceProxy).NativeObject.Evaluator;
                translatedPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0);
                translatedPoint.PutPointData(ref argPoint);
                translation.Invert();
                translatedPoint.TransformBy(translation);
                translatedPoint.GetPointData(ref dPoint);
            }
            else 
            {
                surfEval = argFace.Evaluator;
            }

            double[] dSheetMetalNormal = new double[0];

            // The point is first mapped to surface parameters, and the normal is then taken at
            // those parameters. The empty guess array means no parameter guess is supplied.
            surfEval.GetParamAtPoint(ref dPoint, ref dSheetMetalNormal, ref dMaxDeviation, ref dParams, ref solutionNature);
            surfEval.GetNormal(ref dParams, ref dNormals);
            returnVector = FX64_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 0);
            returnVector.PutVectorData(ref dNormals);
            if(translation != null)
            {
                // A second inversion turns the transformation back into the occurrence-to-assembly
                // mapping, so the part-space normal comes out in assembly space.
                translation.Invert();
                returnVector.TransformBy(translation);
            }
            returnValue = new double[3];
            returnVector.GetVectorData(ref returnValue);

            // The cached array is the same one handed to the caller, so the caller must not modify
            // it.
            if (argFace.SurfaceType == SurfaceTypeEnum.kPlaneSurface)
            {
                foundFaceNormals.Add(argFace, returnValue);
            }

            Classes.FX64_LogLightSim.GetFacetNormal.Stop();
        }

        //--------------------Preparation - Beginning

        public void Clean()
        {
            // Clears a previous result: it raises the Before event, removes client graphics,
            // refreshes the active view so the removal shows, and closes the detector windows.
            Classes.FX64_LogLightSim.Clean.Start();
            
            FX64_Utility.LambdaSpectApplication.RaiseLightSimCalculationEvent(FX64_LambdaSpectApplication.BeforeOrAfterEnum.Before);

            DeleteClientGraphics();
            _invApp.ActiveView.Update();

            TryCloseDetectorWindows();

            Classes.FX64_LogLightSim.Clean.Stop();
        }

        /// <summary>
        /// Kills the Detector Windows. Necessary for a real clean.
        /// </summary>
        private void TryCloseDetectorWindows()
        {
            // Closes the detector map dialog and its results dialog, if the detector dialog exists
            // and is not disposed. Any error is logged and swallowed.
            Classes.FX64_LogLightSim.TryCloseDetectorWindows.Start();

            try
            {
                frmDetectorMap detectorDialog = FX64_Utility.LambdaSpectApplication.DetectorDlg;
                if (detectorDialog != null && !detectorDialog.IsDisposed)
                {
                    // Each Close has its own empty catch, so a failing results dialog does not
                    // keep the detector dialog open.
                    try
                    {
                        detectorDialog.ResultsDialog.Close();
                    }
                    catch
                    {
                    }
                    try
                    {
                        detectorDialog.Close();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                FX64_Utility.Log("Exception in TryCloseDetectorWindows");
                Classes.FX64_LogLightSim.TryCloseDetectorWindows.LogException();
            }

            Classes.FX64_LogLightSim.TryCloseDetectorWindows.Stop();
        }



        //--------------------Preparation - End

        /// <summary>
        /// This is the main Function. This is what happens when you hit the Simulate Button.
        /// </summary>
        public FX64_SimulationResultData Run(bool SaveClientGraphics, Process calculationStopper = null, string animationfolder = "", double SerialSimulationStep = double.NaN)
        {
            // Runs one simulation and returns its result data, or null when Init fails. Exceptions
            // from CalculateBeams are logged, not rethrown, so whatever data was collected before
            // the failure is still returned.
            bool stopperKillable = true;

            Classes.FX64_LogLightSim.Run.Start();

            // The Ticks start time and a fresh result object are stored in fields for the rest of
            // the run.
            bSaveClientGraphics = SaveClientGraphics;
            start = DateTime.Now.Ticks;
            _resultData = new FX64_SimulationResultData();

            //Start an external CalculationStopper application.
            try
            {
                if (calculationStopper == null)
                {
                    // The stopper is started from the system folder with two arguments: the
                    // current culture's two-letter language code and the back colour style string.
                    // Its standard input is redirected, which requires UseShellExecute to be
                    // false.
                    var startInfo = new ProcessStartInfo(System.IO.Path.Combine(FX64_Utility.SystemFolder, "CalculationStopper.exe"), Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + " " + FX64_Utility.BackColorStyleString);
                    startInfo.UseShellExecute = false;
                    startInfo.RedirectStandardInput = true;
                    myCalculationStopper = Process.Start(startInfo);
                    stopperKillable = true;
                }
                else
                {
                    // A stopper supplied by the caller is owned by the caller, so it is not killed
                    // after a successful run.
                    myCalculationStopper = calculationStopper;
                    stopperKillable = false;
                }
            }
            catch
            {
            }

            //Start the Calculation

            if (!this.Init(myCalculationStopper))
            {
                // When Init fails, the stopper is killed whether it was started here or passed in.
                if (myCalculationStopper != null)
                {
                    try
                    {
                        myCalculationStopper.Kill();
                    }
                    catch
                    {
                    }
                }
                Classes.FX64_LogLightSim.Run.Stop();
                return null;
            }


            // The Before event is raised only after a successful Init.
            FX64_Utility.LambdaSpectApplication.RaiseLightSimCalculationEvent(FX64_LambdaSpectApplication.BeforeOrAfterEnum.Before);

            try
            {
                CalculateBeams(ref _resultData, animationfolder, SerialSimulationStep);
            }
            catch (Exception)
            {
                FX64_Utility.Log("Exception in LightSimClass > CalculateBeams");
                Classes.FX64_LogLightSim.Run.LogException();
            }


            // The After event is raised even when CalculateBeams threw.
            FX64_Utility.LambdaSpectApplication.RaiseLightSimCalculationEvent(FX64_LambdaSpectApplication.BeforeOrAfterEnum.After);

            // Kill errors are swallowed, including the case where no stopper could be started, and
            // the field is then cleared.
            if (stopperKillable)
            {
                try
                {
                    myCalculationStopper.Kill();
                }
                catch { }

                myCalculationStopper = null;
            }

            Classes.FX64_LogLightSim.Run.Stop();

            // The assembly is marked clean after every completed run, whether or not
            // CalculateBeams threw.
            FX64_Utility.LambdaSpectApplication.AssemblyDirty = false;
            return _resultData;
        }


    }
}
