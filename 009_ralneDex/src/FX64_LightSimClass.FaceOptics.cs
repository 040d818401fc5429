using Inventor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ralneDex.Classes;
using ralneDex.Controls;
using ralneDex.Controls.Treeview;
using ralneDex.Dialogs;
using OpticData;

namespace ralneDex
{
	public partial class FX64_LightSimClass
	{
		/// <summary>
		/// Calculate the reflection and transmission coefficients according to the selected coating
		/// </summary>
		/// <param name="faceAttributes"></param>
		/// <param name="reflectionCoefficient"></param>
		/// <param name="transmissionCoefficient"></param>
		private void CalculateCoefficientsByCoating(FaceOpticAttributes faceAttributes, ref double reflectionCoefficient, ref double transmissionCoefficient)
		{
			FX64_LogLightSim.CalculateCoefficientsByCoating.Start();

			// A coating of "-" or an empty string means no coating, so both coefficients keep the
			// values the caller passed in.
			if (faceAttributes.Coating == "-" || faceAttributes.Coating == "")
			{
				//When there is no coating, the coefficients remain unchanged
				return;
			}

			// Coatings are matched by internal name, and the first match wins.
			foundCoating = FX64_Utility.Coatings.FirstOrDefault(coating => coating.InternalName == faceAttributes.Coating);

			if (foundCoating != null)
			{
				//Get the complete coating by its name
				reflectionSum = foundCoating.CoatingData.Sum(cd => cd.Reflection);
				transmissionSum = foundCoating.CoatingData.Sum(cd => cd.Transmission);
				absorptionSum = foundCoating.CoatingData.Sum(cd => cd.Absorption);
				// The coefficients are shares of the combined sum, so absorption is whatever is
				// left over. For example, sums of 40, 50 and 10 give 0.4 reflection and 0.5
				// transmission. If CoatingData is empty or all zero, the total is 0 and both
				// coefficients become NaN.
				totalNumber = reflectionSum + transmissionSum + absorptionSum;
				reflectionCoefficient = reflectionSum / totalNumber;
				transmissionCoefficient = transmissionSum / totalNumber;
			}
			else
			{
				//When an unknown coating is chosen, check if the string can be interpreted as a simple coating and calculate the coefficients accordingly
				results = FX64_Beam.DecodeSimpleCoating(faceAttributes.Coating);
				// The decoded values are divided by 100 as percentages, so 30 and 70 become 0.3
				// and 0.7.
				reflectionCoefficient = results[0] / 100.0;
				transmissionCoefficient = results[1] / 100.0;
			}

			FX64_LogLightSim.CalculateCoefficientsByCoating.Stop();
		}


		/// <summary>
		/// Calculate the reflection and transmission coefficients according to the spectrum of the current interaction
		/// </summary>
		/// <param name="transmissionSubray"></param>
		/// <param name="reflectionSubray"></param>
		/// <param name="previousSubraySpectrumID"></param>
		/// <param name="currentBeam"></param>
		/// <param name="reflectionCoefficient"></param>
		/// <param name="transmissionCoefficient"></param>
		/// <param name="ignoreTransmission"></param>
		private void CalculateCoefficientsBySpectrum(FX64_SubRay transmissionSubray, FX64_SubRay reflectionSubray, int previousSubraySpectrumID, FX64_Beam currentBeam, ref double reflectionCoefficient, ref double transmissionCoefficient, bool ignoreTransmission)
		{
			// Coefficients are power ratios of each new subray spectrum to the previous one. For
			// example, 0.2 reflected out of 0.8 gives 0.25. Both subray spectrum IDs must already
			// be registered in the beam before this runs.
			previousSpectrum = currentBeam.SubRaySpectrums[previousSubraySpectrumID];
			originalIntensity = previousSpectrum.RelativePower;

			// When transmission is ignored, transmissionCoefficient keeps its incoming value.
			if (!ignoreTransmission)
			{
				transmissionCoefficient = currentBeam.SubRaySpectrums[transmissionSubray.SubRaySpectrumID].RelativePower / originalIntensity;
			}
			reflectionCoefficient = currentBeam.SubRaySpectrums[reflectionSubray.SubRaySpectrumID].RelativePower / originalIntensity;
		}

		/// <summary>
		/// Spectrum calculation handling
		/// Every Raypath has its own id in the Dictionary of the current beam (StartHandling). 
		/// The SubRaySpectrumID indec numbers need to be unique within a certain raypath, spatially limited
		/// and over time, but different raypaths can have the same Ids.
		/// </summary>
		/// <param name="currentRay"></param>
		/// <param name="nextSubray"></param>
		/// <param name="currentBeam"></param>
		/// <param name="bUseTransmissionSpectrum"></param>
		/// <param name="bFinalRay"></param>
		/// <param name="dCoefficient"></param>
		private void SpectrumHandling(FX64_LightRay currentRay, FX64_SubRay nextSubray, FX64_Beam currentBeam, Glass occMaterial, FaceOpticAttributes faceAttributes, bool bUseTransmissionSpectrum, bool bFinalRay, double dCoefficient, FX64_ILightSource currentLightSource)
		{
			FX64_LogLightSim.SpectrumHandling.Start();

			//We will try it by optical interaction
			if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateSpectrums)
			{
				// A final ray gets no new spectrum and only reuses the ID of the previous
				// interaction.
				if (bFinalRay == true)
				{
					//Just "copy" the spectrum of the last interaction to the final ray
					if (currentRay.SubRays.Count < 2)
					{
						//transitional source
						if (currentRay.InitialSpectrumID == -1)
						{
							//This should not really be neccessary because the InitalSpectrumId is set in DistributeRays when the beam is created.
							currentRay.InitialSpectrumID = 0;
						}
						nextSubray.SubRaySpectrumID = currentRay.InitialSpectrumID;
					}
					else
					{
						// Count - 2 is the subray before the last entry. With fewer than two
						// entries there is none, so the ray's initial spectrum is used instead.
						nextSubray.SubRaySpectrumID = currentRay.SubRays[currentRay.SubRays.Count - 2].SubRaySpectrumID;
					}

					if (FX64_Utility.LambdaSpectApplication.GeneralSettings.CalculateColors == true)
					{
						//Just "copy" the color of the last interaction to the final ray
						nextSubray.SubRayColorID = currentRay.WaveColorID; //set color to wavelength given by graph
					}
					else
					{
						//No color needed
						if (currentRay.InitialSpectrumID == -1)
						{
							// Without colors, the spectrum ID also serves as the color ID, so it
							// must not stay -1.
							currentRay.InitialSpectrumID = 0;
						}
						nextSubray.SubRayColorID = currentRay.InitialSpectrumID; //no color given
					}
				}
				else
				{
					//Calculate the spectrum to any unfinal ray

					if (currentRay.SubRays.Count < 2)
					{
						//First subray, calculate the spectrum (reflected or transmitted) from the initial spectrum considering the path length
						if (currentBeam.SubRaySpectrums.ContainsKey(currentRay.InitialSpectrumID) == true)
						{
							// The trailing flag is true only when the spectrum is derived for a
							// ray's first subray.
							nextSubray.SubRaySpectrumID = currentBeam.AddSubRaySpectrum(FX64_Beam.CalculateNewSpectrum(currentBeam.SubRaySpectrums[currentRay.InitialSpectrumID], FX64_Math.PointDistance(nextSubray.StartVertex, nextSubray.EndVertex) / (100) /* convert distance from centimeter to meter*/, occMaterial, faceAttributes, bUseTransmissionSpectrum, dCoefficient, true));
						}
						else
						{
							//This else clause part is neccessary because by serial simulation, different beams
							//are not compatible.
							try
							{
								// Falls back to spectrum 0 when the initial ID is not in this
								// beam. If that fails too, the exception is logged and
								// SubRaySpectrumID keeps its previous value.
								nextSubray.SubRaySpectrumID = currentBeam.AddSubRaySpectrum(FX64_Beam.CalculateNewSpectrum(currentBeam.SubRaySpectrums[0], FX64_Math.PointDistance(nextSubray.StartVertex, nextSubray.EndVertex) / (100) /* convert distance from centimeter to meter*/, occMaterial, faceAttributes, bUseTransmissionSpectrum, dCoefficient, true));
							}
							catch
							{
								FX64_Utility.Log("Exception in LightSimClass > SpectrumHandling > currentBeam.AddSubRaySpectrum");
								FX64_LogLightSim.SpectrumHandling.LogException();
							}
						}
					}
					else
					{
						//We are not in the first subray, calculate the spectrum (reflected or transmitted) from the last interaction  considering the path length
						nextSubray.SubRaySpectrumID = currentBeam.AddSubRaySpectrum(FX64_Beam.CalculateNewSpectrum(currentBeam.SubRaySpectrums[currentRay.SubRays[currentRay.SubRays.Count - 2].SubRaySpectrumID], FX64_Math.PointDistance(nextSubray.StartVertex, nextSubray.EndVertex) / (100) /* convert distance from centimeter to meter*/, occMaterial, faceAttributes, bUseTransmissionSpectrum, dCoefficient, false));
					}
				}
			}
			else
			{
				//No spectrum calculation so we leave the spectrum unchanged
				nextSubray.SubRaySpectrumID = nextSubray.ParentRay.InitialSpectrumID;
			}

			FX64_LogLightSim.SpectrumHandling.Stop();
		}

		/// <summary>
		/// Get the material from the part via the component occurence
		/// </summary>
		/// <param name="occ"></param>
		/// <returns></returns>
		private Glass GetPartMaterial(ComponentOccurrence occ)
		{
			FX64_LogLightSim.GetPartMaterial.Start();

			returnValue = null;

			// Results are cached per occurrence, including null. A part without a usable material
			// is therefore not searched for again.
			if (OccurrenceGlassTable.ContainsKey(occ))
			{
				//The material was already determined in this calculation
				FX64_LogLightSim.GetPartMaterial.Stop();
				return OccurrenceGlassTable[occ];
			}

			// The folder is looked up again on every call for as long as it has not been found.
			if (materialFolder == null)
			{
				//Find the Material folder
				materialFolder = FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Controls.OfType<FX64_TreeViewFolder>().FirstOrDefault(folder => folder.FolderName == "Material");
			}

			// Without a Material folder the result is null and is not cached.
			if (materialFolder == null)
			{
				return null;
			}

			/// First try to find the current occurrence in the optical browser.
			materialItem = materialFolder.Controls.OfType<FX64_TreeViewItem>().FirstOrDefault(item => (item.Tag as FX64_OpticalBrowserItem).InventorObject as ComponentOccurrence == occ);

			// An occurrence that is listed but unchecked gets a null material, and that null is
			// cached below.
			if (materialItem != null)
			{
				//The occurrence was found in the optical browser; check if it is checked

				if (materialItem.Checked)
				{
					//Material is in the lsa-file -> use this material

					returnValue = FX64_Utility.GetGlassByName(occ.GetAttribute("FX64_Material", FX64_Utility.LambdaSpectApplication.GeneralSettings.DefaultGlassName));
				}
			}
			else
			{
				//The current occurrence was not found in the optical browser
				if (FX64_Utility.LambdaSpectApplication.GeneralSettings.TreatInventorGlassAsLSGlass == true && (occ.Definition as PartComponentDefinition).Material.InternalName == "1:Glass")
				{
					//Material is set to LambdaSpect glass due to its selection in Material Editor -> use this material

					//Set the material to the default LambdaSpect glass
					occ.SetAttribute("FX64_Material", FX64_Utility.LambdaSpectApplication.GeneralSettings.DefaultGlassName, ValueTypeEnum.kStringType);

					// The default glass is matched by exact name across all manufacturers. The
					// result is null if no glass has that name.
					returnValue = FX64_Utility.GlassData.SelectMany(mfg => mfg.Glasses).FirstOrDefault(gl => gl.Name.Equals(FX64_Utility.LambdaSpectApplication.GeneralSettings.DefaultGlassName));

					//Also add to the browser dialog but do not write it into file!
					//Use the old glass interface
					materialFolder.Controls.Add(new FX64_TreeViewItem(occ.Name, new FX64_OpticalBrowserItem(occ, null, true), true));
				}
			}

			// This cannot be a duplicate key, because the ContainsKey check above returned early.
			OccurrenceGlassTable.Add(occ, returnValue);

			FX64_LogLightSim.GetPartMaterial.Stop();

			return returnValue;
		}

		/// <summary>
		/// Gets the optical attributes of a surface. When the Inventor face is unchanged 
		/// in comparison to another face, take the properties of this other face.
		/// </summary>
		/// <param name="argFace"></param>
		/// <returns></returns>
		private FaceOpticAttributes GetAttributes(FaceProxy argFace)
		{
			// A null face returns before the timer is started.
			if (argFace == null)
			{
				//When argFace is not given, return null
				return null;
			}

			FX64_LogLightSim.GetAttributes.Start();

			//Dictionary lookup speeds up calculation significantly (~ 27% instead of ~30% of processing time)
			if (argFace != null && foundFaceAttributes.ContainsKey(argFace))
			{
				foundFaceAttributes.TryGetValue(argFace, out returnAttributes);
			}
			else
			{
				returnAttributes = null;
			}

			// Stored entries are never null, since a new object is always created below. Any hit
			// therefore returns here.
			if (returnAttributes != null)
			{
				FX64_LogLightSim.GetAttributes.Stop();
				return returnAttributes;
			}

			// Fields that are not set below keep the defaults of FaceOpticAttributes.
			returnAttributes = new FaceOpticAttributes();


			//--Coating
			if (coatingFolder == null)
			{
				//try to find the coating folder only once, otherwise register null
				coatingFolder = FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Controls.OfType<FX64_TreeViewFolder>().FirstOrDefault(folder => folder.FolderName == "Coating");
			}
			// The object cast compares the reference directly, without any overloaded == operator.
			if ((object)coatingFolder != null)
			{
				//try to find the face or its occurrence in the coating folder

				coatingItem = coatingFolder.Controls.OfType<FX64_TreeViewItem>().SelectMany(item => item.Controls.OfType<FX64_TreeViewItem>()).FirstOrDefault(item => (item.Tag as FX64_OpticalBrowserItem).InventorObject as FaceProxy == argFace);

				// Face entries sit one level below the folder's top items, while the occurrence
				// lookup below searches the top level. A listed face always takes precedence over
				// its occurrence, even when the face entry is unchecked.
				if (coatingItem != null)
				{
					//coating was found in the lsa file
					//check, wheter the item is checked, i.e if the item has been picked in the flyout
					if (coatingItem.Checked)
					{
						//the coating is selected

						returnAttributes.Coating = argFace.GetAttribute("Coating", "");
						returnAttributes.RefractiveIndex = argFace.GetAttribute("RefractiveIndex", "");
					}
				}
				else
				{
					if (argFace != null)
					{
						//coating was not found in the lsa-file: check, if the parent occurrence is checked

						coatingItem = coatingFolder.Controls.OfType<FX64_TreeViewItem>().FirstOrDefault(item => item.Tag != null && item.Tag is FX64_OpticalBrowserItem && (item.Tag as FX64_OpticalBrowserItem).InventorObject != null && (item.Tag as FX64_OpticalBrowserItem).InventorObject is ComponentOccurrence && (item.Tag as FX64_OpticalBrowserItem).InventorObject as ComponentOccurrence == (argFace as FaceProxy).ContainingOccurrence);
						// The occurrence's coating applies only when the face itself is not
						// listed.
						if (coatingItem != null && coatingItem.Checked == true)
						{
							returnAttributes.Coating = (argFace as FaceProxy).ContainingOccurrence.GetAttribute("Coating", "");
							returnAttributes.RefractiveIndex = (argFace as FaceProxy).ContainingOccurrence.GetAttribute("RefractiveIndex", "");
						}
					}
				}
			}

			//--Scattering weight
			if (scatteringFolder == null)
			{
				//try to find the scattering folder only once, otherwise register null
				scatteringFolder = FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Controls.OfType<FX64_TreeViewFolder>().FirstOrDefault(folder => folder.FolderName == "Scattering");
			}
			// When the Scattering folder exists, an unlisted or unchecked face gets a specular
			// weight of 100. Without the folder, the default weight stays.
			if ((object)scatteringFolder != null)
			{
				//try to find the face or its occurrence in the scattering folder
				scatteringItem = scatteringFolder.Controls.OfType<FX64_TreeViewItem>().SelectMany(item => item.Controls.OfType<FX64_TreeViewItem>()).FirstOrDefault(item => (item.Tag as FX64_OpticalBrowserItem).InventorObject as FaceProxy == argFace);
				if ((object)scatteringItem != null)
				{
					//Check, wheter the item is checked, i.e if the item has been picked in the flyout

					if (scatteringItem.Checked)
					{
						returnAttributes.SpecularWeight = argFace.GetAttribute<int>("ScatteringWeight");
					}
					else
					{
						//the weight is not selected in the browser folders: Set it to 100 for maximum specular weight
						returnAttributes.SpecularWeight = 100;
					}

				}
				else
				{
					//the weight is not selected in the browser folders: Set it to 100 for maximum specular weight
					returnAttributes.SpecularWeight = 100;
				}
			}


			//--Grating
			if (gratingFolder == null)
			{
				//try to find the grating folder only once, otherwise register null
				gratingFolder = FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Controls.OfType<FX64_TreeViewFolder>().FirstOrDefault(folder => folder.FolderName == "Grating");
			}
			if ((object)gratingFolder != null)
			{
				//try to find the face or its occurrence in the grating folder
				gratingItem = gratingFolder.Controls.OfType<FX64_TreeViewItem>().SelectMany(item => item.Controls.OfType<FX64_TreeViewItem>()).FirstOrDefault(item => (item.Tag as FX64_OpticalBrowserItem).InventorObject as FaceProxy == argFace);
				// Grating values are read only for a listed and checked face. Missing keys keep
				// their defaults, except the grating type and the diffraction order lists, which
				// are reset below.
				if ((object)gratingItem != null && gratingItem.Checked == true)
				{
					//The grating was found in the browser and it is checked. Read the attributes and set the values accordingly

					if (argFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
					{
						attSet = argFace.AttributeSets["FX64_Optic_Attributes"];
						if (attSet.NameIsUsed["GratingType"])
						{
							// A missing GratingType means no grating.
							returnAttributes.GratingType = frmOpticGrating.ParseGratingType(attSet["GratingType"].Value.ToString());
						}
						else
						{
							returnAttributes.GratingType = frmOpticGrating.eGratingTypeEnum.None;
						}
					}

					if (argFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
					{
						attSet = argFace.AttributeSets["FX64_Optic_Attributes"];

						if (attSet.NameIsUsed["GrooveDensityX"])
						{
							returnAttributes.GrooveDensityX = Convert.ToDouble(attSet["GrooveDensityX"].Value);
						}
					}

					if (argFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
					{
						attSet = argFace.AttributeSets["FX64_Optic_Attributes"];

						if (attSet.NameIsUsed["GrooveDensityY"])
						{
							returnAttributes.GrooveDensityY = Convert.ToDouble(attSet["GrooveDensityY"].Value);
						}
					}

					if (argFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
					{
						attSet = argFace.AttributeSets["FX64_Optic_Attributes"];

						if (attSet.NameIsUsed["TransmissionPercent"])
						{
							returnAttributes.TransmissionPercent = Convert.ToDouble(attSet["TransmissionPercent"].Value);
						}
					}

					if (argFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
					{
						attSet = argFace.AttributeSets["FX64_Optic_Attributes"];

						if (attSet.NameIsUsed["ReflectionPercent"])
						{
							returnAttributes.ReflectionPercent = Convert.ToDouble(attSet["ReflectionPercent"].Value);
						}
					}

					if (argFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
					{
						attSet = argFace.AttributeSets["FX64_Optic_Attributes"];

						if (attSet.NameIsUsed["LimitDiffractionOrdersX"])
						{
							returnAttributes.MaxDiffractionOrderX = Convert.ToInt32(attSet["LimitDiffractionOrdersX"].Value);
						}
					}

					if (argFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
					{
						attSet = argFace.AttributeSets["FX64_Optic_Attributes"];

						if (attSet.NameIsUsed["LimitDiffractionOrdersY"])
						{
							returnAttributes.MaxDiffractionOrderY = Convert.ToInt32(attSet["LimitDiffractionOrdersY"].Value);
						}
					}

					if (argFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
					{
						attSet = argFace.AttributeSets["FX64_Optic_Attributes"];
						if (attSet.NameIsUsed["DiffractionOrdersX"])
						{
							// The diffraction orders are stored as a serialized byte array, not as
							// separate attributes.
							returnAttributes.DiffractionOrdersX = FX64_Serialization.readByteArray<List<DiffractionOrder>>((byte[])attSet["DiffractionOrdersX"].Value);
						}
						else
						{
							returnAttributes.DiffractionOrdersX = null;
						}
					}

					if (argFace.AttributeSets.NameIsUsed["FX64_Optic_Attributes"])
					{
						attSet = argFace.AttributeSets["FX64_Optic_Attributes"];

						if (attSet.NameIsUsed["DiffractionOrdersY"])
						{
							returnAttributes.DiffractionOrdersY = FX64_Serialization.readByteArray<List<DiffractionOrder>>((byte[])attSet["DiffractionOrdersY"].Value);
						}
						else
						{
							returnAttributes.DiffractionOrdersY = null;
						}
					}
				}
			}

			// While this entry stays in foundFaceAttributes, later changes to the browser or to
			// face attributes are not seen for this face.
			if (argFace != null)
			{
				//Dictionary insert speeds up calculation significantly (~ 2% instead of <1% of processing time)
				foundFaceAttributes.Add(argFace, returnAttributes);

				FX64_LogLightSim.GetAttributes.Stop();
			}

			return returnAttributes;
		}

		/// <summary>
		/// Gets the normal of a face transformed in assembly space
		/// </summary>
		/// <param name="argFace"></param>
		/// <param name="argPoint"></param>
		/// <param name="returnValue"></param>
		public void GetFacetNormal(Inventor.Face argFace, double[] argPoint, out double[] returnValue)
		{
			FX64_LogLightSim.GetFacetNormal.Start();

			// Only planar faces are cached, because their normal is the same at every point. On a
			// curved face the normal depends on argPoint.
			if ((argFace.SurfaceType == SurfaceTypeEnum.kPlaneSurface) && foundFaceNormals.ContainsKey(argFace))
			{
				//Dictionary lookup speeds up calculation significantly
				normal = foundFaceNormals[argFace];

				returnValue = normal;

				FX64_LogLightSim.GetFacetNormal.Stop();

				return;
			}

			//Transform global point coordinates into the underlying part file coordinates
			dPoint = new double[0];
			// For a face that is not a proxy, the point is used in the coordinates given.
			dPoint = argPoint;

			solutionNature = new SolutionNatureEnum[0];
			dMaxDeviation = new double[0];
			dNormals = new double[0];
			dParams = new double[0];
			translation = null;
			surfEval = null;
			translatedPoint = null;
			if (argFace is FaceProxy)
			{
				//try to get the calculation transformation 
				translation = (((FaceProxy)argFace).Parent.Parent as ComponentOccurrence).Transformation;
				//get the surface evaluator of the face
				surfEval = (argFace as FaceProxy).NativeObject.Evaluator;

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

			//Determine the normal without flipping (second parameter!)
			double[] hilf = new double[0];
			// The point must be in the face's own part coordinates here, otherwise the parameters
			// found belong to the wrong location.
			surfEval.GetParamAtPoint(ref dPoint, ref hilf, ref dMaxDeviation, ref dParams, ref solutionNature);

			surfEval.GetNormal(ref dParams, ref dNormals);

			//To expand to global coordinates, multiply the normal with the inverted untranslated transformation.
			//Since the normals don't require any translation, invert and apply the rotation matrix on them:
			returnVector = FX64_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 0);
			returnVector.PutVectorData(ref dNormals);
			if (translation != null)
			{
				//belongs to the inverted transformation above
				translation.Invert();
				returnVector.TransformBy(translation);
			}

			// For planar faces this same array is cached and returned on later hits, so callers
			// must not modify it.
			returnValue = new double[3];
			returnVector.GetVectorData(ref returnValue);

			//Dictionary insert speeds up calculation significantly
			if (argFace.SurfaceType == SurfaceTypeEnum.kPlaneSurface)
			{
				// This cannot be a duplicate, since a cached planar face returned earlier.
				foundFaceNormals.Add(argFace, returnValue);
			}

			FX64_LogLightSim.GetFacetNormal.Stop();
		}


		/// <summary>
		/// Clean function for old data
		/// </summary>
		public void Clean()
		{
			FX64_LogLightSim.Clean.Start();

			// The Before event is raised before the old graphics are deleted.
			FX64_Utility.LambdaSpectApplication.RaiseLightSimCalculationEvent(FX64_LambdaSpectApplication.BeforeOrAfterEnum.Before);

			DeleteClientGraphics();

			// The view is updated so that the deleted client graphics disappear from the screen.
			_invApp.ActiveView.Update();

			TryCloseDetectorWindows();

			FX64_LogLightSim.Clean.Stop();
		}

		private void TryCloseDetectorWindows()
		{
			FX64_LogLightSim.TryCloseDetectorWindows.Start();

			//Close multiple detector windows after a gui calculation
			try
			{
				// The dialog is read once into _x, so the checks and the closes act on the same
				// instance.
				if (FX64_Utility.LambdaSpectApplication.DetectorDlg is var _x && _x is not null && !_x.IsDisposed)
				{
					// Separate try blocks let a failure on the results dialog still allow the
					// detector window to close.
					try
					{
						_x.ResultsDialog.Close();
					}
					catch (Exception ex)
					{
						FX64_Utility.LogException(ex, nameof(TryCloseDetectorWindows));
					}
					try
					{
						_x.Close();
					}
					catch (Exception ex)
					{
						FX64_Utility.LogException(ex, nameof(TryCloseDetectorWindows));
					}
				}
			}
			catch
			{
				FX64_Utility.Log("Exception in TryCloseDetectorWindows");
				FX64_LogLightSim.TryCloseDetectorWindows.LogException();
			}

			FX64_LogLightSim.TryCloseDetectorWindows.Stop();
		}


		/// <summary>
		/// Runs the light simulation and returns the calculation result
		/// </summary>
		public FX64_SimulationResultData Run(bool SaveClientGraphics, Process calculationStopper = null, string animationfolder = "", double SerialSimulationStep = double.NaN)
		{
			// This flag decides ownership of the stopper. Only a process started here is killed at
			// the end, and a caller-supplied one is left to the caller.
			bool createNewCalculationStopper = true;

			FX64_LogLightSim.Run.Start();

			//Publish the given client graphics argument
			bSaveClientGraphics = SaveClientGraphics;

			//Mark start of calculation (CalculationStopper relevant)
			start = DateTime.Now.Ticks;

			//Prepare result data, will be filled by the calculation
			_resultData = new FX64_SimulationResultData();

			///Start external process for calculation stopping
			try
			{
				if (calculationStopper == null)
				{
					// The helper gets a language code and the back color style. "de" is passed
					// only for Deutsch, and every other language gets "en".
					ProcessStartInfo stopper = new ProcessStartInfo(System.IO.Path.Combine(FX64_Utility.SystemFolder, "CalculationStopper.exe"), (FX64_Utility.Language == "Deutsch" ? "de" : "en") + " " + FX64_Utility.BackColorStyleString);
					stopper.UseShellExecute = false;
					// Standard input is redirected, so the helper reads from a pipe owned by this
					// process.
					stopper.RedirectStandardInput = true;
					myCalculationStopper = Process.Start(stopper);
					createNewCalculationStopper = true;
				}
				else
				{
					myCalculationStopper = calculationStopper;
					createNewCalculationStopper = false;
				}
			}
			catch (Exception ex) { FX64_Utility.LogException(ex, nameof(Run)); }

			//Init with the given parameters
			if (!Init(myCalculationStopper))
			{
				// On a failed Init, the helper is killed even when the caller supplied it, and no
				// result is returned.
				if (myCalculationStopper != null) try { myCalculationStopper.Kill(); } catch (Exception ex) { FX64_Utility.LogException(ex, nameof(Run)); }
				FX64_LogLightSim.Run.Stop();
				return null;
			}

			// Before is raised only after a successful Init. After is always raised, because
			// exceptions from CalculateBeams are caught and logged.
			FX64_Utility.LambdaSpectApplication.RaiseLightSimCalculationEvent(FX64_LambdaSpectApplication.BeforeOrAfterEnum.Before);

			/// Calculate
			try
			{ CalculateBeams(ref _resultData, animationfolder, SerialSimulationStep); }
			catch (Exception ex)
			{
				// After an exception the result data is still returned, filled only as far as the
				// calculation got.
				FX64_Utility.Log("Exception in LightSimClass > CalculateBeams: " + ex.ToString());
				FX64_LogLightSim.Run.LogException();
			}

			FX64_Utility.LambdaSpectApplication.RaiseLightSimCalculationEvent(FX64_LambdaSpectApplication.BeforeOrAfterEnum.After);

			if (createNewCalculationStopper)
			{
				try
				{
					myCalculationStopper.Kill();
					// Waited for, so its window is gone before the caller's next cursor change asks for the pointer.
					myCalculationStopper.WaitForExit();
				}
				catch (Exception ex) { FX64_Utility.LogException(ex, nameof(Run)); }
				// The reference is cleared so that a later run does not reuse the killed process.
				myCalculationStopper = null;
			}

			FX64_LogLightSim.Run.Stop();

			// The dirty flag is reset even when the calculation threw.
			FX64_Utility.LambdaSpectApplication.AssemblyDirty = false;

			return _resultData;
		}
	}
}
