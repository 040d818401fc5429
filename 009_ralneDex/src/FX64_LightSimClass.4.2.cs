/*
 * Traces light rays on the CPU through an Inventor assembly and records which detector faces they
 * reach. Init builds the rays of each non-image light source, and IterateRayCollection then walks
 * every ray hit by hit. Each step casts a ray with FindUsingRay, drops hits at the start point or
 * on hidden or disabled parts with removeInvalidPoints, and swaps coincident hits with
 * ReOrderPoints. It then picks the face that was hit, asks CalculateNextDirection for the new
 * direction and logs any detector hit with AddRayToDetector. Many values are kept in class fields
 * rather than locals, among them oVector, target, tp, foundDetector and the corner parameters, so
 * these methods share state between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using System.Linq;
using OpticData;
using ralneDex.FX64_InventorTypeWrapper;
using RayTracerOpenCL;
using FX64_OpenCLRayTracer;
using GeometryDefinitions;
using GeometryDefinitions.Interfaces;
using iLLumina.Lightsimulation_Definition.GPU;
using ralneDex.Controls;
using ralneDex.Classes.Raytracinginformation;
using ralneDex.Classes;
using ralneDex.Classes.Messages;
using ralneDex.Classes.Serialization;

using System.Diagnostics;
using System.Windows.Forms;
using Inventor;

namespace ralneDex
{
    public partial class FX64_LightSimClass
    {
        #region Methods

        /// <summary>
        /// Gives the relative intensity of one diffraction order. When the face has a table of
        /// orders for the chosen axis, the stored percentage of the entry whose Order matches is
        /// returned as a fraction, so 25 becomes 0.25. LINQ First throws if no entry has that
        /// order. Without a table, the grating formula is used instead, with g as the period, alpha
        /// as the angle and Lambda as the wavelength.
        /// </summary>
        private static double CalculateGratingIntensity(double Lambda, double g, double alpha, bool XDirection, int order, FX64_LightSimClass.FaceOpticAttributes faceAttributes)
        {
            if (XDirection)
            {
                if (faceAttributes.DiffractionOrdersX != null)
                {
                    return faceAttributes.DiffractionOrdersX.First<DiffractionOrder>(o => o.Order == order).Intensity / 100.0;
                }
            }
            else
            {
                if (faceAttributes.DiffractionOrdersY != null)
                {
                    return faceAttributes.DiffractionOrdersY.First<DiffractionOrder>(o => o.Order == order).Intensity / 100.0;
                }
            }

            // An infinite period or a zero angle means there is no grating effect, so the full
            // intensity of 1 is returned.
            if (Double.IsInfinity(g) || alpha == 0)
            {
                return 1;
            }
            else
            {
                // With c1 at 1, the numerator of the second factor equals its denominator, so only
                // the first, sinc-squared factor changes the result.
                double c1 = 1;
                double c2 = g * System.Math.Sin(alpha);

                return (System.Math.Pow(System.Math.Sin(System.Math.PI * c2 * System.Math.Sin(alpha) * System.Math.Pow(Lambda, -1)), 2) / System.Math.Pow(System.Math.PI * c2 * System.Math.Sin(alpha) * System.Math.Pow(Lambda, -1), 2)) * (System.Math.Pow(System.Math.Sin(c1 * System.Math.PI * g * System.Math.Sin(alpha) * System.Math.Pow(Lambda, -1)), 2) / System.Math.Pow(System.Math.Sin(System.Math.PI * g * System.Math.Sin(alpha) * System.Math.Pow(Lambda, -1)), 2));
            }
        }

        /// <summary>
        /// Finds two 3D edge vectors of a face from three corners of its parameter rectangle.
        /// positiveY runs from the point at (minU, minV) to the point at (maxU, minV), and
        /// positiveX runs from (maxU, minV) to (maxU, maxV). The values passed in through the ref
        /// arguments are replaced without being read.
        /// </summary>
        private void GetXYDirections(ref double[] positiveX, ref double[] positiveY, Inventor.Face argFace)
        {

            TopLeftParam = new double[2] { argFace.Evaluator.ParamRangeRect.MaxPoint.X, argFace.Evaluator.ParamRangeRect.MinPoint.Y };
            BottomLeftParam = new double[2] { argFace.Evaluator.ParamRangeRect.MinPoint.X, argFace.Evaluator.ParamRangeRect.MinPoint.Y };
            TopRightParam = new double[2] { argFace.Evaluator.ParamRangeRect.MaxPoint.X, argFace.Evaluator.ParamRangeRect.MaxPoint.Y };

            TopLeftPoint = new double[3];
            BottomLeftPoint = new double[3];
            TopRightPoint = new double[3];

            argFace.Evaluator.GetPointAtParam(ref TopLeftParam, ref TopLeftPoint);
            argFace.Evaluator.GetPointAtParam(ref BottomLeftParam, ref BottomLeftPoint);
            argFace.Evaluator.GetPointAtParam(ref TopRightParam, ref TopRightPoint);

            positiveY = FX64_Math.VectorTo(BottomLeftPoint, TopLeftPoint);
            positiveX = FX64_Math.VectorTo(TopLeftPoint, TopRightPoint);
        }

        /// <summary>
        /// Traces each ray of RayCollection until it leaves the model, stops on an edge, or reaches
        /// 1000 vertices. Each hit adds a vertex and usually a sub-ray, and may add new rays to
        /// splitRays through CalculateNextDirection. bAbort is set and the method returns early
        /// when the calculation-stopper process has exited or a direction step reports an abort.
        /// iProgressCounter is passed by ref, so the count carries on across calls.
        /// </summary>
        private void IterateRayCollection(
            FX64_Beam currentBeam, double currentBeamLength,
            FX64_ILightSource currentLightSource, List<FX64_LightRay> RayCollection,
            ref List<FX64_LightRay> splitRays, ref bool bAbort, int iteration, ref int iProgressCounter,
            int iProgressBarMaxvalue = -1)
        {
            FX64_LogLightSim.IterateRayCollection.Start();
            #region Calculate Split Rays

            Boolean nonNullSpectrumFound;


            foreach (FX64_LightRay myRay in RayCollection)
            {
                #region PreTest
                // A zero-length direction cannot be cast. Such a ray is skipped before the
                // progress counter goes up, so it does not count as progress.
                if (FX64_Math.GetVectorLength(myRay.Direction) == 0)
                {

                    continue;
                }
                #endregion

                if (myCalculationStopper != null && myCalculationStopper.HasExited)
                {
                    bAbort = true;
                    return;
                }

                // oVector holds the current travel direction. It is updated by ref in every
                // CalculateNextDirection call and written back to myRay.Direction after each step.
                oVector = myRay.Direction;

                bool bBreakOut = false;

                while (!bBreakOut)
                {
                    #region PreTest

                    // Hard cap on path length, so a ray trapped between surfaces still ends after
                    // 1000 vertices.
                    if (myRay.Vertices.Count == 1000)
                    {
                        break;
                    }

                    #endregion

                    FX64_LogLightSim.FindUsingRay.Start();
                    // The search starts 0.0001 along the direction past the last vertex, so the
                    // surface that was just hit is not found again at distance zero.
                    SearchStart = FX64_Math.TranslatePoint(myRay.Vertices[myRay.Vertices.Count - 1], FX64_Math.SetVectorLength(oVector, 0.0001));
                    SearchStartPoint = _invApp.TransientGeometry.CreatePoint(SearchStart[0], SearchStart[1], SearchStart[2]);

                    furVector = FX64_Utility.InvApp.TransientGeometry.CreateVector(oVector[0], oVector[1], oVector[2]);

                    oAsm.ComponentDefinition.FindUsingRay(SearchStartPoint, furVector.AsUnitVector(), 0.0, out oObjs, out oPoints, false);

                    FX64_LogLightSim.FindUsingRay.Stop();


                    FX64_LogLightSim.foundObjects.Start();
                    foundObjects = oObjs.Cast<object>().ToList();
                    foundPoints = oPoints.Cast<object>().ToList();

                    FX64_LogLightSim.foundObjects.Stop();
                    if (foundPoints.Count > 0)
                    {
                        // Removes hits lying exactly on the search start and hits on invisible or
                        // disabled occurrences, as set in the general settings.
                        removeInvalidPoints(ref foundObjects, ref foundPoints, SearchStartPoint);
                    }


                    #region DuplicatePoint
                    // Check if there two points are in one... that happens when the ray hits a split part it makes sense to reorder the points since inventor chooses the wrong
                    // face otherwise.
                    if (foundPoints.Count > 1)
                    {
                        if (((Inventor.Point)foundPoints[0]).IsEqualTo((Inventor.Point)foundPoints[1], 0))
                        {
                            ReOrderPoints(oVector, ref foundObjects, ref foundPoints, myRay);
                        }
                    }

                    #endregion

                    // No further hit, or a ray marked to skip full simulation: the ray gets one
                    // final open segment and the walk ends.
                    if (foundPoints.Count == 0 || myRay.SkipFullSimulation)
                    {
                        // With void rays hidden, a primary ray that never hit anything, having no
                        // sub-rays and no parent, is dropped without a final segment.
                        if (!FX64_Utility.LambdaSpectApplication.GeneralSettings.ShowVoidRays && myRay.SubRays.Count == 0
                            && myRay.ParentRay == null)
                        {
                            break;
                        }

                        double[] oLastVert = myRay.Vertices[myRay.Vertices.Count - 1];
                        // Scatter rays end with a segment of length 1. Every other ray ends with a
                        // segment of the configured BeamLength.
                        oVector = FX64_Math.SetVectorLength(oVector, 1);
                        if (!myRay.IsScatterRay)
                        {
                            oVector = FX64_Math.SetVectorLength(oVector, FX64_Utility.LambdaSpectApplication.GeneralSettings.BeamLength);
                        }

                        oLastVert = FX64_Math.TranslatePoint(oLastVert, oVector);
                        myRay.Vertices.Add(oLastVert);

                        lastSubRay = new FX64_SubRay(myRay.Vertices[myRay.Vertices.Count - 2], myRay.Vertices[myRay.Vertices.Count - 1], myRay);

                        SpectrumHandling(myRay, lastSubRay, currentBeam, null, null, true, true, 1, currentLightSource);

                        myRay.SubRays.Add(lastSubRay);

                        myRay.OverallLength += FX64_Math.PointDistance(myRay.Vertices[myRay.Vertices.Count - 2], myRay.Vertices[myRay.Vertices.Count - 1]);
                        break;
                    }


                    oNextPoint = (Inventor.Point)foundPoints[0];
                    double[] hitPoint = new double[3];
                    oNextPoint.GetPointData(ref hitPoint);
                    myRay.Vertices.Add(hitPoint);


                    // The hit may be an edge or a vertex rather than a face, which leaves nextFace
                    // null.
                    nextFace = foundObjects[0] as Face;

                    #region forErrorCatch
                    if (nextFace == null)
                    {
                        if (FX64_Utility.LambdaSpectApplication.GeneralSettings.RayEdgeCollision == "radPickFace")
                        {
                            if (foundObjects[0] is Inventor.Edge)
                            {
                                nonNullSpectrumFound = false;
                                System.Random RandomNumber = new Random();
                                int iCount = (foundObjects[0] as Inventor.Edge).Faces.Count;

                                while (!nonNullSpectrumFound)
                                {
                                    // Inventor collections are 1-based. NextDouble() * iCount + 1
                                    // truncates to a value from 1 to iCount. For example, with two
                                    // faces, [0,1)*2+1 lies in [1,3), giving index 1 or 2.
                                    Inventor.Face randomFace = (foundObjects[0] as Inventor.Edge).Faces[(int)(RandomNumber.NextDouble() * iCount + 1)];
                                    // Faces met at exactly 90 degrees are rejected, and the random
                                    // choice is repeated until another face is picked.
                                    if (CheckForPerpendicularAngleOfIncidence(randomFace, myRay.Vertices[myRay.Vertices.Count - 1], oVector) == false)
                                    {
                                        nextFace = randomFace;
                                        nonNullSpectrumFound = true;
                                    }
                                }
                            }
                            else if (foundObjects[0] is Inventor.Vertex)
                            {
                                System.Random RandomNumber = new Random();
                                nonNullSpectrumFound = false;
                                int iCount = (foundObjects[0] as Inventor.Vertex).Faces.Count;

                                while (!nonNullSpectrumFound)
                                {
                                    Inventor.Face randomFace = (foundObjects[0] as Inventor.Vertex).Faces[(int)(RandomNumber.NextDouble() * iCount + 1)];
                                    if (CheckForPerpendicularAngleOfIncidence(randomFace, myRay.Vertices[myRay.Vertices.Count - 1], oVector) == false)
                                    {
                                        nextFace = randomFace;
                                        nonNullSpectrumFound = true;
                                    }
                                }
                            }
                        }

                    }
                    #endregion

                    if (nextFace != null)
                    {
                        bool DetectorOcc = false;
                        #region Check for Object Behind (SpectralFilters, Cars, ...)

                        nextOcc = null;
                        nextOccFace = null;
                        if (!(foundPoints.Count < 2))
                        {
                            // A second hit within 1e-07 of the first means two parts touch at this
                            // point, such as a filter placed on a surface. The second hit is then
                            // treated as the occurrence behind the first face.
                            if (((Inventor.Point)foundPoints[0]).IsEqualTo((Inventor.Point)foundPoints[1], 1e-07))
                            {
                                DetectorOcc = true;
                                nextOccFace = foundObjects[1] as Face;
                                // If the hit behind is an edge or a vertex, the first of its faces
                                // that is not met at exactly 90 degrees is used.
                                if (nextOccFace == null)
                                {
                                    if (foundObjects[1] is Inventor.Edge)
                                    {
                                        foreach (Inventor.Face face in (foundObjects[1] as Inventor.Edge).Faces)
                                        {
                                            if (CheckForPerpendicularAngleOfIncidence(face, myRay.Vertices[myRay.Vertices.Count - 1], oVector) == false)
                                            {
                                                nextOccFace = face;
                                                break;
                                            }
                                        }

                                    }
                                    else if (foundObjects[1] is Inventor.Vertex)
                                    {
                                        foreach (Inventor.Face face in (foundObjects[1] as Inventor.Vertex).Faces)
                                        {
                                            if (CheckForPerpendicularAngleOfIncidence(face, myRay.Vertices[myRay.Vertices.Count - 1], oVector) == false)
                                            {
                                                nextOccFace = face;
                                                break;
                                            }
                                        }
                                    }

                                }




                                nextOcc = (Inventor.ComponentOccurrence)nextOccFace.Parent.Parent;
                            }
                        }
                        #endregion
                        if (DetectorOcc)
                        {
                            // The behind part's refractive index is used at the first face. It
                            // stays 1.0 when that part has no material.
                            secondGlassRefIndex = 1.0;
                            currentMaterial = GetPartMaterial(nextOccFace.Parent.Parent as Inventor.ComponentOccurrence);
                            if (currentMaterial != null)
                            {
                                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                                {
                                    // With dispersion on, the index is taken at the wavelength of
                                    // the first wave of the ray's initial spectrum with positive
                                    // intensity. Otherwise the material's nd value is used.
                                    secondGlassRefIndex = currentMaterial.GetRefractiveIndex(
                                        currentBeam.SubRaySpectrums[myRay.InitialSpectrumID].Waves.FirstOrDefault(w => w.Intensity > 0.0).Length,
                                        0.0001);
                                }
                                else
                                {
                                    secondGlassRefIndex = currentMaterial.RefIndex_nd;
                                }
                            }
                            CalculateNextDirection(nextFace, ref oVector, myRay, currentBeam, ref splitRays, secondGlassRefIndex, ref bBreakOut, ref bAbort, ref bMainDirectionIsTransmission, currentLightSource);
                            if (bAbort) return;

                            // When the main path is transmitted into the part behind, the last
                            // sub-ray is removed and the direction is worked out again at the
                            // behind face. That face is then checked for a detector as well.
                            if (bMainDirectionIsTransmission && !bBreakOut)
                            {
                                #region Two-sided raytracing
                                myRay.SubRays.Remove(myRay.SubRays[myRay.SubRays.Count - 1]);
                                CalculateNextDirection(nextOccFace, ref oVector, myRay, currentBeam, ref splitRays, secondGlassRefIndex, ref bBreakOut, ref bAbort, ref bMainDirectionIsTransmission, currentLightSource);
                                if (bAbort) return;

                                AddRayToDetector(nextOccFace, (Inventor.ComponentOccurrence)nextOccFace.Parent.Parent, myRay);
                                #endregion
                            }
                        }
                        else
                        {
                            CalculateNextDirection(nextFace, ref oVector, myRay, currentBeam, ref splitRays, 1, ref bBreakOut, ref bAbort, ref bMainDirectionIsTransmission, currentLightSource);
                            if (bAbort) return;
                        }

                        // The front face is always checked for a detector, whether or not a part
                        // lies behind it.
                        AddRayToDetector(nextFace, (Inventor.ComponentOccurrence)nextFace.Parent.Parent, myRay);


                        if (DetectorOcc)
                        {
                            // lastOcc records the occurrence the ray is now in: the part behind
                            // when there is one, otherwise the owner of the face that was hit.
                            lastOcc = nextOcc;
                        }
                        else
                        {
                            lastOcc = (Inventor.ComponentOccurrence)nextFace.Parent.Parent;
                        }
                    }
                    else
                    {
                        // This branch handles edge or vertex hits that were not resolved to a
                        // face, either because the setting is not radPickFace or because no face
                        // was chosen.
                        if (foundObjects[0] is Inventor.Edge || foundObjects[0] is Inventor.Vertex)
                        {
                            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.RayEdgeCollision == "radThrough")
                            {
                                #region Beam goes through the line
                                // With radThrough, the direction step is called with no face.
                                CalculateNextDirection(null, ref oVector, myRay, currentBeam, ref splitRays, 1, ref bBreakOut, ref bAbort, ref bMainDirectionIsTransmission, currentLightSource);
                                if (bAbort) return;
                                #endregion
                            }
                            else
                            {
                                #region stops ray on the line
                                // Otherwise the ray ends on the edge. The closing sub-ray takes
                                // the spectrum of the previous sub-ray, or the initial spectrum
                                // when none exists yet, and an unset initial ID of -1 becomes 0.
                                newSubray = new FX64_SubRay(myRay.Vertices[myRay.Vertices.Count - 2], myRay.Vertices[myRay.Vertices.Count - 1], myRay);
                                newSubray.SubRayColorID = myRay.WaveColorID;
                                if (myRay.SubRays.Count > 0)
                                {
                                    newSubray.SubRaySpectrumID = myRay.SubRays[myRay.SubRays.Count - 1].SubRaySpectrumID;
                                }
                                else
                                {
                                    if (myRay.InitialSpectrumID == -1) myRay.InitialSpectrumID = 0;
                                    newSubray.SubRaySpectrumID = myRay.InitialSpectrumID;
                                }
                                myRay.SubRays.Add(newSubray);
                                break;


                                #endregion
                            }
                        }

                    }

                    // Adds the segment from the previous vertex to the new hit to the path length.
                    // This runs after every step that does not break out of the loop.
                    myRay.OverallLength += FX64_Math.PointDistance(myRay.Vertices[myRay.Vertices.Count - 2], myRay.Vertices[myRay.Vertices.Count - 1]);
                    myRay.Direction = oVector;
                }

                // Progressbar update
                iProgressCounter++;
                // The progress display is updated every 100 rays and a log line is written every
                // 500 rays. Split-ray passes (iteration > 0) measure progress against this
                // collection's size. The first pass can use iProgressBarMaxvalue instead.
                if ((iProgressCounter % 100) == 0)
                {
                    if (iteration > 0)
                    {
                        wz.Invoke("Calculating Split Rays (Iteration " + iteration + ") - ", iProgressCounter, RayCollection.Count);
                    }
                    else
                    {
                        wz.Invoke("Calculating Beams - ", iProgressCounter, (iProgressBarMaxvalue != -1) ? iProgressBarMaxvalue : RayCollection.Count);
                    }
                }
                if ((iProgressCounter % 500) == 0)
                {
                    FX64_Utility.Log("Ray " + iProgressCounter);
                }
            }
            #endregion
            FX64_LogLightSim.IterateRayCollection.Stop();
        }

        /// <summary>
        /// Shows a status message through wy. Any exception thrown by the delegate is swallowed, so
        /// a failed status update never stops the simulation.
        /// </summary>
        internal void ChangeStatusText(string statusText)
        {
            try
            {
                wy.Invoke(statusText);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Called when the first two hits are at the same point. It decides which of the two
        /// objects the ray actually meets first. Both lists are rebuilt with only these two
        /// entries, so any further hits are dropped.
        /// </summary>
        private void ReOrderPoints(double[] oVector, ref List<object> foundObjects, ref List<object> foundPoints, FX64_LightRay currentRay)
        {
            FX64_LogLightSim.ReOrderPoints.Start();
            testFace = foundObjects[0] as Face;

            if (testFace == null)
            {
                if (foundObjects[0] is Inventor.Edge)
                {
                    // For an edge or vertex hit, the first of its faces (Inventor index 1) stands
                    // in for the body test.
                    testFace = (foundObjects[0] as Inventor.Edge).Faces[1];
                }
                else if (foundObjects[0] is Inventor.Vertex)
                {
                    testFace = (foundObjects[0] as Inventor.Vertex).Faces[1];
                }
            }





            double[] tp = new double[0];
            ((Inventor.Point)foundPoints[0]).GetPointData(ref tp);
            double[] toInside = FX64_Math.VectorTo(currentRay.Vertices[currentRay.Vertices.Count - 1], tp);
            // Scales the vector from the last vertex to the hit by -0.5, which moves the test
            // point back to the midpoint of the last segment. For example, a last vertex at
            // (0,0,0) and a hit at (0,0,10) give the test point (0,0,5).
            toInside = FX64_Math.SetVectorLength(toInside, FX64_Math.GetVectorLength(toInside) * -0.5);

            tp = FX64_Math.TranslatePoint(tp, toInside);

            bool bIsInside = false;
            FX64_LogLightSim.get_IsPointInside.Start();
            // If that midpoint lies inside, or on the boundary of, any shell of the first object's
            // body, the ray came from inside that body and the order is kept.
            foreach (Inventor.FaceShell faceshell in testFace.SurfaceBody.FaceShells)
            {
                Inventor.ContainmentEnum eResult = faceshell.get_IsPointInside(ref tp, false);
                if (eResult == Inventor.ContainmentEnum.kContainmentContained || eResult == Inventor.ContainmentEnum.kContainmentOnBoundary)
                {
                    bIsInside = true;
                    break;
                }
            }
            FX64_LogLightSim.get_IsPointInside.Stop();
            // Otherwise the two entries are swapped in both lists, so the object and its point
            // stay paired.
            if (!bIsInside)
            {
                o1 = foundObjects[1];
                o2 = foundObjects[0];
                foundObjects.Clear();
                foundObjects.Add(o1);
                foundObjects.Add(o2);
                o1 = foundPoints[1];
                o2 = foundPoints[0];
                foundPoints.Clear();
                foundPoints.Add(o1);
                foundPoints.Add(o2);
            }
            FX64_LogLightSim.ReOrderPoints.Stop();
        }

        /// <summary>
        /// Prepares rays for every non-image source. It returns false on cancellation or failure
        /// and true otherwise. proceed is only set false when the user chooses to
        /// cancel after a failed source.
        /// </summary>
        private bool Init(Process CalculationStopper)
        {
            FX64_LogLightSim.Init.Start();
            bool proceed = true;
            bool foundSourceEndlessRay = false;

            // If every source is an image source, nothing can run on the CPU and false is
            // returned. LINQ All is also true for an empty source list.
            if (LightSources.All(ls => ls is FX64_LightSourceImage))
            {
                string msg = "Image Lightsource is not implemented for CPU simulation! The simulation was aborted.";
                if (FX64_Utility.Language == "Deutsch") msg = "Bild Lichtquellen sind für CPU Simulation nicht implementiert. " +
                    "Die Simulation wurde abgebrochen";
                MessageBox.Show(msg, "FX64 LambdaSpect Image Lightsource", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            foreach (FX64_ILightSource lightsrc in LightSources)
            {

                if (lightsrc is FX64_LightSourceImage)
                {
                    //do nothing!
                }
                else
                {
                    // Corner-cube custom sources skip the sub-ray spectrum reset below.
                    foundSourceEndlessRay = lightsrc is FX64_LightSourceCustom && ((FX64_LightSourceCustom)lightsrc).DirType == oclLightDistributionType.CornerCube;

                    // Sun sources always have their beam cleared here, so they go through
                    // InitializeBeam rather than GetRays.
                    if (lightsrc is FX64_LightSourceSun)
                        lightsrc.LightBeam = null;
                    if (lightsrc.LightBeam != null)
                    {
                        wy.Invoke("Initializing rays of source " + lightsrc.LightSourceOccurrence.Name);
                        // A source that already has a beam gets fresh rays. A null result from
                        // GetRays means initialization was stopped.
                        lightsrc.LightBeam.Rays = lightsrc.GetRays(lightsrc, LightSimSettings, CalculationStopper);

                        if (lightsrc.LightBeam.Rays == null)
                        {
                            wy.Invoke("Aborted during Initialization");
                            return false;
                        }
                    }
                    else
                    {
                        if (!lightsrc.InitializeBeam(this))
                        {
                            wy.Invoke("Aborted during Initialization");
                            return false;
                        }
                    }

                    // Ray sources, sun sources and corner-cube custom sources keep their sub-ray
                    // spectrums. All other sources have them reset.
                    if (!(lightsrc is FX64_LightSourceRay) && !(lightsrc is FX64_LightSourceSun) && !foundSourceEndlessRay && !(lightsrc is FX64_LightSourceImage))
                    {
                        lightsrc.LightBeam.ResetSubRaySpectrums();
                    }
                    // A missing beam, or a missing or deleted initial spectrum on a source other
                    // than a ray source, counts as a failed source. The user is asked whether to
                    // cancel, and the remaining sources are still processed.
                    if (lightsrc.LightBeam == null || ((lightsrc.LightBeam.InitialSpectrum == null || lightsrc.LightBeam.InitialSpectrum.IsDeleted) &&
                        !(lightsrc is FX64_LightSourceRay)))
                    {
                        // This prompt picks its language from the thread culture, while the
                        // image-source message above uses FX64_Utility.Language.
                        if (System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "de")
                        {
                            if (System.Windows.Forms.MessageBox.Show("Die Lichtquelle '" + lightsrc.LightSourceOccurrence.Name + "'konnte nicht initialisiert werden. Bitte Prüfen Sie die Einstellungen der Lichtquelle und versuchen Sie es erneut. "
                                + Environment.NewLine + " Wollen Sie die Simulation abbrechen?", "FX64 LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Stop) == System.Windows.Forms.DialogResult.Yes)
                            {
                                proceed = false;
                            }
                        }
                        else
                        {
                            if (System.Windows.Forms.MessageBox.Show("The Lightsource '" + lightsrc.LightSourceOccurrence.Name + "' failed to initialize. Please review the settings of this Light Source and try again. "
                         + Environment.NewLine + " Do you want to cancel the simulation?", "FX64 LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Stop) == System.Windows.Forms.DialogResult.Yes)
                            {
                                proceed = false;
                            }
                        }
                    }
                }
            }
            FX64_LogLightSim.Init.Stop();
            return proceed;
        }

        /// <summary>
        /// Check for an angle of incidence of exactly 90 degree.
        /// </summary>
        private bool CheckForPerpendicularAngleOfIncidence(Inventor.Face face, double[] point, double[] oVector)
        {
            double[] vec = new double[3];

            GetFacetNormal(face, point, out vec);
            double angle = FX64_Math.AngleTo(oVector, vec);
            // The angle is compared exactly with pi/2, so only an exact right angle counts. An
            // angle slightly off 90 degrees returns false.
            if (angle == (0.5 * Math.PI))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Filters the ray-cast results in place and keeps oObjs and oPoints index-aligned. Each
        /// removal takes the entry at i out of both lists, and i-- makes the loop look at the
        /// element that moved into slot i.
        /// </summary>
        public static void removeInvalidPoints(ref List<object> oObjs, ref List<object> oPoints, Point SearchStartPoint)
        {
            FX64_LogLightSim.removeInvalidPoints.Start();
            for (int i = 0; i < oPoints.Count; i++)
            {
                // A tolerance of 0 removes only points that match the search start exactly.
                if (((Inventor.Point)oPoints[i]).IsEqualTo(SearchStartPoint, 0))
                {
                    oPoints.Remove(oPoints[i]);
                    oObjs.Remove(oObjs[i]);
                    i--;
                }
            }


            invis = FX64_Utility.LambdaSpectApplication.GeneralSettings.IgnoreInvisibleParts;
            disabled = FX64_Utility.LambdaSpectApplication.GeneralSettings.IgnoreDisabledParts;
            // Only face, edge and vertex proxies are checked against their occurrence's visibility
            // or enabled state. Objects of any other type are always kept.
            if (invis || disabled)
            {
                for (int i = 0; i < oObjs.Count; i++)
                {
                    if (oObjs[i] is Inventor.FaceProxy)
                    {
                        if (invis && !((Inventor.FaceProxy)oObjs[i]).ContainingOccurrence.Visible
                            || disabled && !((Inventor.FaceProxy)oObjs[i]).ContainingOccurrence.Enabled)
                        {
                            oObjs.Remove(oObjs[i]);
                            oPoints.Remove(oPoints[i]);
                            i--;
                        }
                    }
                    else if (oObjs[i] is Inventor.EdgeProxy)
                    {
                        if (invis && !((Inventor.EdgeProxy)oObjs[i]).ContainingOccurrence.Visible
                            || disabled && !((Inventor.EdgeProxy)oObjs[i]).ContainingOccurrence.Enabled)
                        {
                            oObjs.Remove(oObjs[i]);
                            oPoints.Remove(oPoints[i]);
                            i--;
                        }
                    }
                    else if (oObjs[i] is Inventor.VertexProxy)
                    {
                        if (invis && !((Inventor.VertexProxy)oObjs[i]).ContainingOccurrence.Visible
                            || disabled && !((Inventor.VertexProxy)oObjs[i]).ContainingOccurrence.Enabled)
                        {
                            oObjs.Remove(oObjs[i]);
                            oPoints.Remove(oPoints[i]);
                            i--;
                        }
                    }
                }
            }

            FX64_LogLightSim.removeInvalidPoints.Stop();
        }



        /// <summary>
        /// Records currentRay on the detector attached to argFace, if there is one. It returns true
        /// only when the ray was added to _detectorData, so it returns false when no detector is
        /// found or _detectorData is null.
        /// </summary>
        private bool AddRayToDetector(Face argFace, Inventor.ComponentOccurrence argOcc, FX64_LightRay currentRay)
        {
            FX64_LogLightSim.AddRayToDetector.Start();
            bool result = false;
            string foundDetectorID = "";

            // foundDetectorFaces caches the result per face. An empty ID means the face was
            // checked and has no detector, so the attribute lookup runs once per face.
            if (foundDetectorFaces.ContainsKey(argFace))
            {
                foundDetectorID = foundDetectorFaces[argFace];
                if (foundDetectorID != "")
                {
                    foundDetector = FX64_Utility.LambdaSpectApplication.Detectors[foundDetectorID];
                }
                else
                {
                    foundDetector = null;
                }
            }
            else
            {
                if (argFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                {
                    if (argFace.AttributeSets["FX64_Optic_Attributes"].get_NameIsUsed("FX64_LightDetector_GUID"))
                    {

                        foundDetectorID = argFace.AttributeSets["FX64_Optic_Attributes"]["FX64_LightDetector_GUID"].Value.ToString();
                        if (foundDetectorID != "")
                        {
                            foundDetector = FX64_Utility.LambdaSpectApplication.Detectors[foundDetectorID];
                            // On the first lookup of a detector face, the face proxy is stored on
                            // the detector. This relies on argFace being a FaceProxy.
                            foundDetector.DetectorFace = new FX64_FaceProxy(argFace as Inventor.FaceProxy);
                        }
                        else foundDetector = null;
                    }
                    else foundDetector = null;
                }
                else foundDetector = null;
                foundDetectorFaces.Add(argFace, foundDetectorID);
            }

            if (foundDetector != null)
            {
                // Tags the newest sub-ray with the detector ID, so the ray must already have at
                // least one sub-ray.
                currentRay.SubRays[currentRay.SubRays.Count - 1].DetectorFaceGUID = foundDetectorID;
                if (_detectorData != null)
                {
                    if (_detectorData.ContainsKey(foundDetector.DetectorID))
                    {
                        _detectorData[foundDetector.DetectorID].DetectedRays.Add(currentRay);
                        result = true;
                    }
                    else
                    {
                        // The first ray for a detector creates its data entry. Later rays are
                        // added to the existing list.
                        _detectorData.Add(foundDetector.DetectorID, new FX64_DetectorData(foundDetector, new List<FX64_LightRay>() { currentRay }));
                        result = true;
                    }
                }
            }
            FX64_LogLightSim.AddRayToDetector.Stop();
            return result;
        }

        /// <summary>
        /// A coating of "-" or "" means no coating. A named coating from the library is reflective
        /// if any of its data points has reflection above 0. Any other string is decoded as a
        /// simple coating, and its first value must be positive.
        /// </summary>
        private bool FaceHasReflectiveCoating(FX64_LightSimClass.FaceOpticAttributes faceAttributes)
        {
            if (faceAttributes.Coating == "-" || faceAttributes.Coating == "")
            {
                return false;
            }
            else
            {
                foundCoating = FX64_Utility.Coatings.FirstOrDefault(cd => cd.Name == faceAttributes.Coating);

                if (foundCoating != null)
                {
                    return (foundCoating.CoatingData.FirstOrDefault(cd => cd.Reflection > 0.0) != null);
                }
                else
                {
                    return FX64_Beam.DecodeSimpleCoating(faceAttributes.Coating)[0] > 0.0;
                }
            }
        }

        /// <summary>
        /// Builds the refracted direction from Snell's law. Note the argument order: the sine of
        /// the incidence angle is multiplied by leavingMediumRefractiveIndex and divided by
        /// enteredMediumRefractiveIndex. For example, 30 degrees going from 1.0 into 1.5 gives
        /// asin(0.5/1.5), about 19.47 degrees.
        /// </summary>
        private void CalculateTransmissionVector(double[] entryVector, FX64_LightRay myRay, double enteredMediumRefractiveIndex, double leavingMediumRefractiveIndex, double[] normalVector,
            double angleOfIncidence, ref double transmissionAngle, ref double[] transmissionVector)
        {
            FX64_LogLightSim.CalculateTransmissionVector.Start();
            normal = normalVector;
            incident = entryVector;
            pointOfIncidence = new double[3];
            pointOfIncidence = myRay.Vertices[myRay.Vertices.Count - 1];


            //nach Snellius
            transmissionAngle = Math.Asin((Math.Sin(angleOfIncidence) * leavingMediumRefractiveIndex) / enteredMediumRefractiveIndex);

            // A zero transmission angle means normal incidence, so the entry vector is kept
            // unchanged.
            if (transmissionAngle != 0)
            {
                normal = FX64_Math.SetVectorLength(normal, 1);

                // With a unit normal n, n x (n x d) equals minus the part of d lying along the
                // surface. The angle check below flips it back, so target points the same way
                // along the surface as the incoming ray.
                target = FX64_Math.CrossProduct(normal, incident);
                target = FX64_Math.CrossProduct(normal, target);

                mod = 1;
                if (FX64_Math.AngleTo(incident, target) > (0.5 * Math.PI))
                {
                    mod = -1;
                }

                // The result is normal + tan(t) along the surface, which makes angle t with the
                // normal but is not unit length. It follows the sign of normalVector, so the
                // normal must point into the medium being entered.
                target = FX64_Math.SetVectorLength(target, mod * Math.Tan(transmissionAngle));

                tp = FX64_Math.TranslatePoint(pointOfIncidence, normal);
                tp = FX64_Math.TranslatePoint(tp, target);
                trans = FX64_Math.VectorTo(pointOfIncidence, tp);
                transmissionVector = trans;

            }
            else
            {
                transmissionVector = entryVector;
            }
            FX64_LogLightSim.CalculateTransmissionVector.Stop();
        }

        /// <summary>
        /// Mirrors the incoming direction in refVector about the surface normal and writes the
        /// result back into refVector. For n=(0,0,1) and d=(0.5,0,0.866), a 30-degree incidence,
        /// target becomes (-0.577,0,0), and the returned vector is (0.577,0,-1). That is
        /// proportional to the mirror image (0.5,0,-0.866), but not unit length.
        /// </summary>
        private void CalculateReflectionVector(FX64_LightRay myRay, double[] normalVector, ref double[] refVector)
        {
            FX64_LogLightSim.CalculateReflectionVector.Start();
            double[] normal = normalVector;
            angle = FX64_Math.AngleTo(normal, refVector);
            normal = FX64_Math.SetVectorLength(normal, 1);

            target = FX64_Math.CrossProduct(normal, refVector);
            target = FX64_Math.CrossProduct(normal, target);

            target = FX64_Math.SetVectorLength(target, Math.Tan(angle));

            pointOfIncidence = myRay.Vertices[myRay.Vertices.Count - 1];
            tp = FX64_Math.TranslatePoint(pointOfIncidence, normal);
            tp = FX64_Math.TranslatePoint(tp, target);
            target = FX64_Math.VectorTo(pointOfIncidence, tp);
            // Negating normal - tan(angle) along the surface turns it into the outgoing direction,
            // away from the surface on the side the ray came from.
            target = FX64_Math.SetVectorLength(target, -1 * FX64_Math.GetVectorLength(target));

            refVector = target;
            FX64_LogLightSim.CalculateReflectionVector.Stop();
        }

        #endregion
    }


}
