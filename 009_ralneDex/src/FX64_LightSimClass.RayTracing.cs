/*
 * Traces light rays for a CPU optical simulation through an Inventor assembly and records which
 * detector faces they reach. Init builds or refreshes the beam and rays of each light source.
 * IterateRayCollection then moves each ray forward from its last vertex: it casts the ray against
 * the assembly with FindUsingRay, cleans and orders the hits with removeInvalidPoints and
 * ReOrderPoints, passes the hit face to CalculateNextDirection, and logs detector hits through
 * AddRayToDetector and ShowDetectorHits. The vector helpers work out refracted and reflected
 * directions from a face normal. Working values such as oVector, the found lists, target, tp and
 * foundDetector live in shared class fields, so calls must not overlap.
 */
using Inventor;
using ralneDex.Classes;
using ralneDex.Controls;
using ralneDex.FX64_InventorTypeWrapper;
using Microsoft.VisualBasic;
using System.Diagnostics;
using Application = Inventor.Application;
using Color = System.Drawing.Color;
using Matrix = Inventor.Matrix;
using Point = Inventor.Point;
using Vector = Inventor.Vector;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace ralneDex
{
    public partial class FX64_LightSimClass
    {
        #region Algorithmic Procedures

        /// <summary>
        /// Returns an intensity weight between 0 and 1 for a diffraction order, either from the
        /// face's stored order table or from an analytic grating expression.
        /// </summary>
        private static double CalculateGratingIntensity(double Lambda,
                   double g,
                   double alpha,
                   bool XDirection,
                   int order,
                   FaceOpticAttributes faceAttributes)
        {
            // XDirection picks which of the face's two order tables is used, one for each grating
            // axis.
            if (XDirection)
            {
                // Table entries hold percentages, so 40 becomes 0.4; an entry matches the
                // requested order by magnitude, so order 2 also finds an entry stored as -2. First
                // throws if no entry matches.
                if (faceAttributes.DiffractionOrdersX != null)
                    return faceAttributes.DiffractionOrdersX.First(
                        o => o.Order == order || o.Order == -order).Intensity / 100;
            }
            else
            {
                if (faceAttributes.DiffractionOrdersY != null)
                    return faceAttributes.DiffractionOrdersY.First(
                        o => o.Order == order || o.Order == -order).Intensity / 100;
            }
            // An infinite grating period or a zero angle gives full intensity, which also keeps
            // the division below away from a zero denominator at alpha = 0.
            if (double.IsInfinity(g) || alpha == 0) { return 1; }
            double pw1 = 1;
            var numerator = g * Math.Sin(alpha);
            // numerator already holds g·sin(alpha), so the first factor has the form sin²(x)/x²
            // with x = π·g·sin²(alpha)/Lambda; the second factor is a ratio of squared sines
            // scaled by pw1.
            return (Math.Pow(Math.Sin(Math.PI * numerator * Math.Sin(alpha) * Math.Pow(Lambda, -1)), 2) / Math.Pow(Math.PI * numerator * Math.Sin(alpha) * Math.Pow(Lambda, -1), 2)) *
                (Math.Pow(Math.Sin(pw1 * Math.PI * g * Math.Sin(alpha) * Math.Pow(Lambda, -1)), 2) / Math.Pow(Math.Sin(Math.PI * g * Math.Sin(alpha) * Math.Pow(Lambda, -1)), 2));
        }

        /// <summary>
        /// Builds two in-plane direction vectors for a face from three corners of its parameter
        /// range, evaluated in model space. On a curved face these are chords between corner
        /// points, not tangents.
        /// </summary>
        private void GetXYDirections(ref double[] positiveX, ref double[] positiveY, Face argFace)
        {
            // The corner named TopLeft takes the maximum of the first parameter and the minimum of
            // the second; the other two corners follow from the same range rectangle.
            TopLeftParam = new double[] { argFace.Evaluator.ParamRangeRect.MaxPoint.X, argFace.Evaluator.ParamRangeRect.MinPoint.Y };
            BottomLeftParam = new double[] { argFace.Evaluator.ParamRangeRect.MinPoint.X, argFace.Evaluator.ParamRangeRect.MinPoint.Y };
            TopRightParam = new double[] { argFace.Evaluator.ParamRangeRect.MaxPoint.X, argFace.Evaluator.ParamRangeRect.MaxPoint.Y };

            TopLeftPoint = new double[3];
            BottomLeftPoint = new double[3];
            TopRightPoint = new double[3];

            // Each call maps a parameter pair to a 3D point and writes it into the matching shared
            // corner field, so these fields hold the last face evaluated.
            argFace.Evaluator.GetPointAtParam(ref TopLeftParam, ref TopLeftPoint);
            argFace.Evaluator.GetPointAtParam(ref BottomLeftParam, ref BottomLeftPoint);
            argFace.Evaluator.GetPointAtParam(ref TopRightParam, ref TopRightPoint);

            // positiveY goes from the (min,min) corner to the (max,min) corner, so it follows the
            // first parameter direction; positiveX goes from (max,min) to (max,max), following the
            // second.
            positiveY = FX64_Math.VectorTo(BottomLeftPoint, TopLeftPoint);
            positiveX = FX64_Math.VectorTo(TopLeftPoint, TopRightPoint);
        }

        /// <summary>
        /// Moves every ray in the collection forward hit by hit until it leaves the model, stops at
        /// an edge, or CalculateNextDirection marks it done. New rays from splitting are collected
        /// in splitRays for a later pass. iProgressCounter is passed by reference so the count
        /// keeps growing across calls and passes.
        /// </summary>
        private void IterateRayCollection(
                   FX64_Beam currentBeam,
                   double currentBeamLength,
                   FX64_ILightSource currentLightSource,
                   List<FX64_LightRay> RayCollection,
                   ref List<FX64_LightRay> splitRays,
                   ref bool bAbort,
                   int iteration,
                   ref int iProgressCounter,
                   int iProgressBarMaxvalue = -1)
        {
            FX64_LogLightSim.IterateRayCollection.Start();
            foreach (FX64_LightRay RayItem in RayCollection) // all Rays, originally created by the beam
            {
                // A ray with a zero-length direction cannot be cast, so it is skipped without
                // gaining vertices or counting toward progress.
                if (FX64_Math.GetVectorLength(RayItem.Direction) == 0)
                    continue;
                #region Vector und Startpunkt ermitteln
                // An external stopper process that has exited signals a user cancel; bAbort lets
                // the caller stop further passes too.
                if (myCalculationStopper != null && myCalculationStopper.HasExited == true)
                {
                    bAbort = true;
                    return;
                }
                // oVector is a shared field that holds the ray's current direction while it is
                // traced and is written back to the ray at the end of each step.
                oVector = RayItem.Direction;
                var rayCalculationDone = false;
                while (rayCalculationDone == false)
                {
                    // Caps a ray at 1000 vertices so that a ray trapped between mirrors cannot
                    // loop forever; the ray simply ends at its last hit.
                    if (RayItem.Vertices.Count == 1000)  //set maximum allowable 1000 Vertices
                        break;
                    FX64_LogLightSim.FindUsingRay.Start();
                    // The search starts 0.0001 beyond the last vertex along the direction so the
                    // cast does not report the surface the ray is already on.
                    SearchStart = FX64_Math.TranslatePoint(RayItem.Vertices[RayItem.Vertices.Count - 1], FX64_Math.SetVectorLength(oVector, 0.0001));
                    SearchStartPoint = _invApp.TransientGeometry.CreatePoint(SearchStart[0], SearchStart[1], SearchStart[2]);
                    furVector = FX64_Utility.InvApp.TransientGeometry.CreateVector(oVector[0], oVector[1], oVector[2]);
                    // Returns every object the ray meets and its hit point, in two parallel
                    // collections ordered from nearest to farthest.
                    oAsm.ComponentDefinition.FindUsingRay(SearchStartPoint, furVector.AsUnitVector(), 000.0, out oObjs, out oPoints, false);
                    FX64_LogLightSim.FindUsingRay.Stop();
                    FX64_LogLightSim.foundObjects.Start();
                    foundObjects = oObjs.Cast<object>().ToList();
                    foundPoints = oPoints.Cast<object>().ToList();
                    FX64_LogLightSim.foundObjects.Stop();
                    if (foundPoints.Count > 0)
                    {
                        // Removes hits at the start point and hits on hidden or suppressed
                        // occurrences, keeping objects and points paired by index.
                        removeInvalidPoints(ref foundObjects, ref foundPoints, SearchStartPoint);
                    }
                    //checks if the first point is in reality just one point which is identified as two points. This can occur if a ray is travelling along an edge shared by two faces
                    if (foundPoints.Count > 1)
                    {
                        // Two equal leading points mean a single physical hit reported twice, for
                        // example on a shared edge or where two bodies touch, so their order must
                        // be decided by geometry.
                        if (((Point)foundPoints[0]).IsEqualTo((Point)foundPoints[1]))
                        {
                            //sets order of points according to their containing faces, determined by if the found point is within the faces body at a slight offset
                            ReOrderPoints(oVector, ref foundObjects, ref foundPoints, RayItem);
                        }
                    }
                    // endPoint becomes the ray's next vertex in both the miss branch and the hit
                    // branch below.
                    double[] endPoint;
                    //If there are no hits, or SkipFullSimulation was set (only one detector case), the ray ends here
                    if (foundPoints.Count == 0 || RayItem.SkipFullSimulation == true)
                    {
                        // When void rays are hidden, a primary ray that never hit anything is
                        // dropped with no extra vertex. Rays with earlier segments or a parent
                        // still get a closing segment.
                        if (FX64_Utility.LambdaSpectApplication.GeneralSettings.ShowVoidRays == false && RayItem.SubRays.Count == 0 && RayItem.ParentRay == null)
                            break;
                        //no hit, void ray
                        endPoint = RayItem.Vertices[RayItem.Vertices.Count - 1];
                        // Scatter rays end in a segment of length 1; other rays are drawn out to
                        // the configured BeamLength. With BeamLength 100, a ray ending at (0,0,0)
                        // heading +X gets a last vertex at (100,0,0).
                        oVector = FX64_Math.SetVectorLength(oVector, 1);
                        if (RayItem.IsScatterRay == false)
                            oVector = FX64_Math.SetVectorLength(oVector, FX64_Utility.LambdaSpectApplication.GeneralSettings.BeamLength);
                        endPoint = FX64_Math.TranslatePoint(endPoint, oVector);
                        RayItem.Vertices.Add(endPoint);
                        lastSubRay = new FX64_SubRay(RayItem.Vertices[RayItem.Vertices.Count - 2], RayItem.Vertices[RayItem.Vertices.Count - 1], RayItem);
                        // The closing segment gets its spectrum assigned before it is stored on
                        // the ray.
                        SpectrumHandling(RayItem, lastSubRay, currentBeam, null, null, true, true, 1, currentLightSource);
                        RayItem.SubRays.Add(lastSubRay);
                        RayItem.OverallLength = RayItem.OverallLength + FX64_Math.PointDistance(RayItem.Vertices[RayItem.Vertices.Count - 2], RayItem.Vertices[RayItem.Vertices.Count - 1]);

                        break;
                    }
                    // Only the nearest remaining hit is used; its point becomes the new vertex
                    // before the face is worked out.
                    oNextPoint = (Point)foundPoints[0];
                    endPoint = new double[3];
                    oNextPoint.GetPointData(ref endPoint);
                    RayItem.Vertices.Add(endPoint);
                    // FindUsingRay can return an edge or vertex instead of a face, in which case
                    // nextFace is null here.
                    nextFace = foundObjects[0] as Face;
                    if (nextFace == null)
                    {
                        // if EdgeFaces refracts also the Edges. The subray gets one of the edge's faces at random.
                        if (FX64_Utility.LambdaSpectApplication.GeneralSettings.RayEdgeCollision == "radPickFace")
                        {
                            // Inventor collections are indexed from 1, so
                            // rnd.NextDouble()*numFaces+1 truncates to an index from 1 to
                            // numFaces. The loop keeps drawing until a face is found that the ray
                            // does not meet at exactly 90°.
                            if (foundObjects[0] is Edge)
                            {
                                var finished = false;
                                var rnd = new Random();
                                var numFaces = (foundObjects[0] as Edge).Faces.Count;
                                while (finished == false)
                                {
                                    var testFace = (foundObjects[0] as Edge).Faces[(int)(rnd.NextDouble() * numFaces + 1)];
                                    if (!CheckForPerpendicularAngleOfIncidence(testFace, RayItem.Vertices[RayItem.Vertices.Count - 1], oVector))
                                    {
                                        nextFace = testFace;
                                        finished = true;
                                    }
                                }
                            }
                            else if (foundObjects[0] is Vertex)
                            {
                                // Same random face choice as for edges, using the faces that meet
                                // at the vertex.
                                var rnd = new Random();
                                var finished = false;
                                var numFaces = (foundObjects[0] as Vertex).Faces.Count;
                                while (finished == false)
                                {
                                    var testFace = (foundObjects[0] as Vertex).Faces[(int)(rnd.NextDouble() * numFaces + 1)];
                                    if (!CheckForPerpendicularAngleOfIncidence(testFace, RayItem.Vertices[RayItem.Vertices.Count - 1], oVector))
                                    {
                                        nextFace = testFace;
                                        finished = true;
                                    }
                                }
                            }
                        }
                    }
                    if (nextFace != null)
                    {
                        // A two-sided hit means the ray leaves one body and enters a touching body
                        // at the same point, so both interfaces are handled in this step.
                        var twoSidedHit = false;
                        nextOcc = null;
                        nextOccFace = null;
                        if (foundPoints.Count >= 2)
                        {
                            // A tolerance of 1e-7 decides whether the first two hits are the same
                            // point.
                            if (((Point)foundPoints[0]).IsEqualTo((Point)foundPoints[1], 0.0000001))
                            {
                                twoSidedHit = true;
                                nextOccFace = foundObjects[1] as Face;
                                if (nextOccFace == null)
                                {
                                    if (foundObjects[1] is Edge)
                                    {
                                        // For an edge or vertex as the second hit, the first
                                        // adjacent face the ray does not meet at exactly 90° is
                                        // used, in collection order, not at random.
                                        foreach (Face testFace in (foundObjects[1] as Edge).Faces)
                                        {
                                            if (!CheckForPerpendicularAngleOfIncidence(testFace, RayItem.Vertices[RayItem.Vertices.Count - 1], oVector))
                                            {
                                                nextOccFace = testFace;
                                                break;
                                            }
                                        }
                                    }
                                    else if (foundObjects[1] is Vertex)
                                    {
                                        foreach (Face testFace in (foundObjects[1] as Vertex).Faces)
                                        {
                                            if (!CheckForPerpendicularAngleOfIncidence(testFace, RayItem.Vertices[RayItem.Vertices.Count - 1], oVector))
                                            {
                                                nextOccFace = testFace;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // A face's Parent.Parent is treated as the component occurrence
                                // that owns the face.
                                nextOcc = (Inventor.ComponentOccurrence)nextOccFace.Parent.Parent;
                            }
                        }
                        if (twoSidedHit)
                        {
                            // The refractive index defaults to 1 when the second occurrence has no
                            // material.
                            secondGlassRefIndex = 1;
                            currentMaterial = GetPartMaterial(nextOccFace.Parent.Parent as Inventor.ComponentOccurrence);
                            if (currentMaterial != null)
                            {
                                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                                {
                                    // With dispersion on, the index is taken at the wavelength of
                                    // the first wave in the ray's initial spectrum with positive
                                    // intensity; otherwise the nd value is used.
                                    secondGlassRefIndex = currentMaterial.GetRefractiveIndex(currentBeam.SubRaySpectrums[RayItem.InitialSpectrumID].Waves.FirstOrDefault(w => w.Intensity > 0).Length);
                                }
                                else
                                {
                                    secondGlassRefIndex = currentMaterial.RefIndex_nd;
                                }
                            }
                            // The first face is computed against the index of the body on the far
                            // side instead of air.
                            CalculateNextDirection(nextFace, ref oVector, RayItem, currentBeam, ref splitRays, secondGlassRefIndex, ref rayCalculationDone, ref bAbort, ref bMainDirectionIsTransmission, currentLightSource);
                            if (bAbort)
                            {
                                return;
                            }
                            // If transmission is the main direction and the ray continues, the
                            // segment just added for the first face is removed and the step is
                            // redone at the second face, so one segment stands for the crossing.
                            // The second face is checked for a detector before the first.
                            if (bMainDirectionIsTransmission == true && rayCalculationDone == false)
                            {
                                RayItem.SubRays.Remove(RayItem.SubRays[RayItem.SubRays.Count - 1]);
                                CalculateNextDirection(nextOccFace, ref oVector, RayItem, currentBeam, ref splitRays, secondGlassRefIndex, ref rayCalculationDone, ref bAbort, ref bMainDirectionIsTransmission, currentLightSource);
                                if (bAbort)
                                {
                                    return;
                                }
                                AddRayToDetector(nextOccFace, (Inventor.ComponentOccurrence)nextOccFace.Parent.Parent, RayItem);
                            }
                        }
                        else
                        {
                            // A single-sided hit is computed against a neighbouring index of 1.
                            CalculateNextDirection(nextFace, ref oVector, RayItem, currentBeam, ref splitRays, 1, ref rayCalculationDone, ref bAbort, ref bMainDirectionIsTransmission, currentLightSource);
                            if (bAbort)
                            {
                                return;
                            }
                        }
                        // Each face-hit step, one- or two-sided, checks whether the hit face
                        // belongs to a detector.
                        AddRayToDetector(nextFace, (Inventor.ComponentOccurrence)nextFace.Parent.Parent, RayItem);
                        if (twoSidedHit)
                        {
                            // lastOcc keeps the occurrence the ray is now in: the second body for
                            // a two-sided hit, otherwise the owner of the hit face.
                            lastOcc = nextOcc;
                        }
                        else
                        {
                            lastOcc = (Inventor.ComponentOccurrence)nextFace.Parent.Parent;
                        }
                    }
                    else
                    {
                        //edge hit faces still null? oNextPoint might be vertex
                        if (foundObjects[0] is Edge || foundObjects[0] is Vertex)
                        {
                            // In "radThrough" mode the edge or vertex is passed on with a null
                            // face and the ray keeps going.
                            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.RayEdgeCollision == "radThrough")
                            {
                                CalculateNextDirection(nextFace, ref oVector, RayItem, currentBeam, ref splitRays, 1, ref rayCalculationDone, ref bAbort, ref bMainDirectionIsTransmission, currentLightSource);
                                if (bAbort)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                // In any other mode the ray ends at the edge. Its last segment
                                // takes the ray's color, and its spectrum comes from the previous
                                // segment or, for a first segment, from the initial spectrum,
                                // where -1 is replaced by 0.
                                newSubray = new FX64_SubRay(RayItem.Vertices[RayItem.Vertices.Count - 2], RayItem.Vertices[RayItem.Vertices.Count - 1], RayItem);
                                newSubray.SubRayColorID = RayItem.WaveColorID;
                                if (RayItem.SubRays.Count > 0)
                                {
                                    newSubray.SubRaySpectrumID = RayItem.SubRays[RayItem.SubRays.Count - 1].SubRaySpectrumID;
                                }
                                else
                                {
                                    if (RayItem.InitialSpectrumID == -1)
                                        RayItem.InitialSpectrumID = 0;
                                    newSubray.SubRaySpectrumID = RayItem.InitialSpectrumID;
                                }
                                RayItem.SubRays.Add(newSubray);
                                break;
                            }
                        }
                    }
                    // Adds the length of the segment just made and stores the new direction so the
                    // next step casts from the new vertex.
                    RayItem.OverallLength = RayItem.OverallLength + FX64_Math.PointDistance(RayItem.Vertices[RayItem.Vertices.Count - 2], RayItem.Vertices[RayItem.Vertices.Count - 1]);
                    RayItem.Direction = oVector;

                }
                #endregion

                // Progress events go out every 100 rays and a log line every 500. iteration > 0
                // marks a split-ray pass, and an iProgressBarMaxvalue of -1 means the collection
                // size is the total.
                iProgressCounter += 1;
                if (iProgressCounter % 100 == 0)
                {
                    if (iteration > 0)
                    {
                        this.LightSimProgressEvent("Calculating Split Rays (Iteration " + iteration.ToString() + ") - ", iProgressCounter, RayCollection.Count);
                    }
                    else
                    {
                        this.LightSimProgressEvent("Calculating Beams - ", iProgressCounter, iProgressBarMaxvalue != -1 ? iProgressBarMaxvalue : RayCollection.Count);
                    }
                }
                if (iProgressCounter % 500 == 0)
                    FX64_Utility.Log("Ray " + iProgressCounter.ToString());
            }
            FX64_LogLightSim.IterateRayCollection.Stop();
        }

        /// <summary>
        /// Raises the notification event and logs any exception it throws instead of passing it to
        /// the caller.
        /// </summary>
        internal void ChangeStatusText(string statusText)
        {
            try
            {
                LightSimNotificationEvent(statusText);
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); }
        }
        /// <summary>
        /// Decides which of two hits at the same point comes first by testing whether the ray has
        /// just been travelling inside the first hit's body. If it has not, the first two entries
        /// of both lists are swapped.
        /// </summary>
        private void ReOrderPoints(Double[] oVector, ref List<object> oObjs, ref List<object> oPoints, FX64_LightRay currentRay)
        {
            FX64_LogLightSim.ReOrderPoints.Start();
            // An edge or vertex stands in for the face through the first adjacent face, index 1 in
            // Inventor's 1-based collections.
            testFace = oObjs[0] as Face;
            if (testFace == null)
            {
                if (oObjs[0] is Edge)
                {
                    testFace = (oObjs[0] as Edge).Faces[1];
                }
                else if (oObjs[0] is Vertex)
                {
                    testFace = (oObjs[0] as Vertex).Faces[1];
                }
            }
            // The test point is halfway back along the segment from the last vertex to the hit:
            // the vector to the hit is reversed and given half its length. With last vertex
            // (0,0,0) and hit (2,0,0) the test point is (1,0,0).
            double[] testPoint = new double[0];
            (oPoints[0] as Point).GetPointData(ref testPoint);
            var vector = FX64_Math.VectorTo(currentRay.Vertices[currentRay.Vertices.Count - 1], testPoint);
            vector = FX64_Math.SetVectorLength(vector, FX64_Math.GetVectorLength(vector) * -0.5);
            testPoint = FX64_Math.TranslatePoint(testPoint, vector);
            var isinside = false;
            FX64_LogLightSim.get_IsPointInside.Start();
            // Inside or on any shell of the face's body counts as inside, so the ray is leaving
            // that body and its face keeps first place.
            foreach (FaceShell fs in testFace.SurfaceBody.FaceShells)
            {
                var ic = fs.get_IsPointInside(ref testPoint, false);

                if (ic == ContainmentEnum.kInsideContainment
                     || ic == ContainmentEnum.kOnContainment)
                {
                    isinside = true;
                    break;
                }
            }
            FX64_LogLightSim.get_IsPointInside.Stop();
            if (isinside == false)
            {
                //switch
                o1 = oObjs[1];
                o2 = oObjs[0];
                // The lists are rebuilt from the swapped pair, so after a swap each list holds
                // exactly those two entries.
                oObjs.Clear();
                oObjs.Add(o1);
                oObjs.Add(o2);

                o1 = oPoints[1];
                o2 = oPoints[0];
                oPoints.Clear();
                oPoints.Add(o1);
                oPoints.Add(o2);
            }
            FX64_LogLightSim.ReOrderPoints.Stop();

        }
        /// <summary>
        /// Prepares every light source before tracing and returns false when the run should stop.
        /// The whole run is refused if there are no sources or if every source is an image source,
        /// which the CPU path skips.
        /// </summary>
        private bool Init(Process CalculationStopper)
        {
            FX64_LogLightSim.Init.Start();
            var result = true;

            if (LightSources == null || LightSources.Count == 0)
            {
                var initMsgEng = "No Lightsources defined in the active Inventor Assembly. The simulation requires at least one Lightsource! Simulation was aborted.";
                // Message text follows the UI language, German when the language is "Deutsch".
                if (FX64_Utility.Language == "Deutsch")
                {
                    initMsgEng = "In der aktiven Inventor Baugruppe ist keine Lichtquelle definiert. Für die Simulation wird mindestens eine Lichtquelle benötigt! Simulation wurde abgebrochen";
                }
                MessageBox.Show(initMsgEng, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (LightSources.All(ls => ls is FX64_LightSourceImage))
            {
                var initMsgEng = "Image Lightsource is not implemented for CPU simulation! The simulation was aborted.";
                if (FX64_Utility.Language == "Deutsch")
                {
                    initMsgEng = "Bild Lichtquellen sind für CPU Simulation nicht implementiert. Die Simulation wurde abgebrochen";
                }
                MessageBox.Show(initMsgEng, Lang.Tr("FX64 LambdaSpect Image Lightsource"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            var isCustomBitmapByPixel = false;

            foreach (var ls in LightSources)
            {
                if (ls is FX64_LightSourceImage)
                    continue;
                // The flag is reset for each source, so only a custom source whose distribution
                // type chooses start points in precalculation counts as by-pixel.
                isCustomBitmapByPixel = false;
                if (ls is FX64_LightSourceCustom)
                {
                    var cls = ls as FX64_LightSourceCustom;
                    isCustomBitmapByPixel = cls.DirType == RayTracerOpenCL.oclLightDistributionType.customBitmapAndChooseStartPointsInPrecalc;
                }
                // A sun source's beam is cleared so it is rebuilt on every run.
                if (ls is FX64_LightSourceSun) ls.LightBeam = null;
                // A by-pixel source with no beam gets its beam initialized first, so that the ray
                // generation below has a beam to fill.
                if (ls.LightBeam == null && isCustomBitmapByPixel && !ls.InitializeBeam(this))
                {
                    LightSimNotificationEvent("Aborted during Initialization");
                    return false;
                }
                // An existing beam, or a by-pixel source, gets fresh rays; a null result means
                // generation was cancelled or failed, and the run stops.
                if (ls.LightBeam != null | isCustomBitmapByPixel)
                {
                    LightSimNotificationEvent("Initializing rays of source " + ls.LightSourceOccurrence.Name);
                    ls.LightBeam.Rays = ls.GetRays(ls, LightSimSettings, CalculationStopper);
                    if (ls.LightBeam.Rays == null)
                    {
                        LightSimNotificationEvent("Aborted during Initialization");
                        return false;
                    }
                }
                else
                    if (!ls.InitializeBeam(this))
                {
                    LightSimNotificationEvent("Aborted during Initialization");
                    return false;
                }
                // Stored segment spectrums are reset for every source except ray, sun and by-pixel
                // sources.
                if (!(ls is FX64_LightSourceRay || ls is FX64_LightSourceSun | isCustomBitmapByPixel) && (!(ls is FX64_LightSourceImage)))
                    ls.LightBeam.ResetSubRaySpectrums();
                // A missing beam, or a non-ray source without a usable initial spectrum, triggers
                // a question to the user. Answering Yes makes the method return false, but the
                // remaining sources are still processed first.
                if (ls.LightBeam == null || ((ls.LightBeam.InitialSpectrum == null || ls.LightBeam.InitialSpectrum.IsDeleted) && ((ls is FX64_LightSourceRay) == false)))
                {
                    if (FX64_Utility.Language == "Deutsch")
                    {
                        if (MessageBox.Show("Die Lichtquelle '" + ls.LightSourceOccurrence.Name + "'konnte nicht initialisiert werden. Bitte Prüfen Sie die Einstellungen der Lichtquelle und versuchen Sie es erneut. " + Environment.NewLine + " Wollen Sie die Simulation abbrechen?", "FX64 LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        if (MessageBox.Show(Lang.Tr("The Lightsource '") + ls.LightSourceOccurrence.Name + Lang.Tr("' failed to initialize. Please review the settings of this Light Source and try again. ") + Environment.NewLine + Lang.Tr(" Do you want to cancel the simulation?"), Lang.Tr("FX64 LambdaSpect"), MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                        {
                            result = false;
                        }
                    }
                }
            }

            FX64_LogLightSim.Init.Stop();
            return result;
        }

        /// <summary>
        /// True only when the angle between the direction and the facet normal at the point equals
        /// π/2 exactly in floating point; near-perpendicular angles return false.
        /// </summary>
        private bool CheckForPerpendicularAngleOfIncidence(Face face, double[] point, double[] oVector)
        {
            var normal = new double[3];
            GetFacetNormal(face, point, out normal);
            return FX64_Math.AngleTo(oVector, normal) == Math.PI / 2;
        }

        /// <summary>
        /// Filters the raw FindUsingRay results in place, keeping objects and points paired by
        /// index. Each removal steps i back by one so that the entry shifted into slot i is checked
        /// next.
        /// </summary>
        public static void removeInvalidPoints(ref List<object> oObjs, ref List<object> oPoints, Point SearchStartPoint)
        {
            FX64_LogLightSim.removeInvalidPoints.Start();
            for (var i = 0; i < oPoints.Count; i++)
            {

                // A hit equal to the cast origin is the surface the ray is already on.
                if (((Point)oPoints[i]).IsEqualTo(SearchStartPoint))
                {
                    oPoints.Remove(oPoints[i]);
                    oObjs.Remove(oObjs[i]);
                    i--;
                }
            }
            // Hidden or suppressed occurrences are removed only when the matching setting is on.
            // Only face, edge and vertex proxies are checked; other hit objects are always kept.
            invis = FX64_Utility.LambdaSpectApplication.GeneralSettings.IgnoreInvisibleParts;
            disabled = FX64_Utility.LambdaSpectApplication.GeneralSettings.IgnoreDisabledParts;
            if (invis || disabled)
            {
                for (var i = 0; i < oObjs.Count; i++)
                {
                    if (oObjs[i] is FaceProxy)
                    {
                        if (((invis && ((FaceProxy)oObjs[i]).ContainingOccurrence.Visible == false)) || (disabled && (((FaceProxy)oObjs[i]).ContainingOccurrence.Enabled == false)))
                        {
                            oObjs.Remove(oObjs[i]);
                            oPoints.Remove(oPoints[i]);
                            i--;
                        }
                    }
                    else
                    if (oObjs[i] is EdgeProxy)
                    {
                        if (((invis && ((EdgeProxy)oObjs[i]).ContainingOccurrence.Visible == false)) || (disabled && (((EdgeProxy)oObjs[i]).ContainingOccurrence.Enabled == false)))
                        {
                            oObjs.Remove(oObjs[i]);
                            oPoints.Remove(oPoints[i]);
                            i--;
                        }
                    }
                    else
                    if (oObjs[i] is VertexProxy)
                    {
                        if (((invis && ((VertexProxy)oObjs[i]).ContainingOccurrence.Visible == false)) || (disabled && (((VertexProxy)oObjs[i]).ContainingOccurrence.Enabled == false)))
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
        /// Records the ray against the detector the face belongs to, if any, and returns true only
        /// when the ray was added to _detectorData.
        /// </summary>
        private bool AddRayToDetector(Face argFace, Inventor.ComponentOccurrence argOcc, FX64_LightRay currentRay)
        {
            FX64_LogLightSim.AddRayToDetector.Start();
            var result = false;
            var DetectorGUID = "";
            // foundDetectorFaces caches each face's detector GUID, with an empty string for faces
            // that are not detectors, so each face's attributes are read only once.
            if (foundDetectorFaces.ContainsKey(argFace))
            {
                DetectorGUID = foundDetectorFaces[argFace];
                if (DetectorGUID != "")
                {

                    foundDetector = FX64_Utility.LambdaSpectApplication.Detectors[DetectorGUID];
                }
                else
                    foundDetector = null;
            }

            else
            {


                // On the first lookup a face is a detector only if the optic attribute set holds a
                // non-empty detector GUID; that detector also gets this face stored as its
                // DetectorFace.
                if (argFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                {
                    if (argFace.AttributeSets["FX64_Optic_Attributes"].get_NameIsUsed("FX64_LightDetector_GUID"))
                    {
                        DetectorGUID = argFace.AttributeSets["FX64_Optic_Attributes"]["FX64_LightDetector_GUID"].Value.ToString();
                        if (DetectorGUID != "")
                        {
                            foundDetector = FX64_Utility.LambdaSpectApplication.Detectors[DetectorGUID];
                            foundDetector.DetectorFace = new FX64_FaceProxy(argFace as FaceProxy);
                        }
                        else
                            foundDetector = null;
                    }
                    else
                        foundDetector = null;
                }
                else
                    foundDetector = null;
                foundDetectorFaces.Add(argFace, DetectorGUID);
            }
            if (foundDetector != null)
            {
                // The ray's latest segment is tagged with the detector GUID, which the final hit
                // count in ShowDetectorHits compares against.
                currentRay.SubRays[currentRay.SubRays.Count - 1].DetectorFaceGUID = DetectorGUID;
                if (this._detectorData != null)
                {
                    if (this._detectorData.ContainsKey(foundDetector.DetectorID))
                    {
                        this._detectorData[foundDetector.DetectorID].DetectedRays.Add(currentRay);
                        result = true;
                        // Live hit counts are redrawn at most once per second, and only when a ray
                        // is added to a detector already in the table.
                        if (Milliseconds - this._lastHitUpdate >= 1000)
                        {
                            ShowDetectorHits(false);
                        }

                    }
                    else
                    {
                        // A detector's first hit creates its entry with this ray as its only
                        // detected ray.
                        this._detectorData.Add(foundDetector.DetectorID, new FX64_DetectorData(foundDetector, new List<FX64_LightRay> { currentRay }));
                        result = true;
                    }
                }
            }
            FX64_LogLightSim.AddRayToDetector.Stop();
            return result;
        }

        /// <summary>
        /// Converts stopwatch ticks to milliseconds; with a Frequency of 10,000,000 and a timestamp
        /// of 25,000,000 the result is 2500.
        /// </summary>
        private static long Milliseconds => (Stopwatch.GetTimestamp() * 1000) / Stopwatch.Frequency;

        /// <summary>
        /// Shows hit counts on the detector occurrences. During the run each count is the number of
        /// rays added; when final is true it is the number of distinct segments tagged with that
        /// detector's ID.
        /// </summary>
        private void ShowDetectorHits(bool final)
        {
            // The update time is set before the null check, so the one-second throttle restarts
            // even when there is nothing to show.
            this._lastHitUpdate = Milliseconds;
            if (_detectorData == null)
                return;
            try
            {
                var detectorHits = new List<KeyValuePair<ComponentOccurrence, long>>();
                foreach (var data in this._detectorData.Values)
                {
                    var detectorID = data.DetectorObject.DetectorID;
                    var num = final ? data.DetectedRays.SelectMany(ray => ray.SubRays).Where(sr => sr.DetectorFaceGUID == detectorID).Distinct().LongCount() : (long)data.DetectedRays.Count;
                    detectorHits.Add(new KeyValuePair<ComponentOccurrence, long>(data.DetectorObject.DetectorFace.InventorFaceProxy.ContainingOccurrence, num));
                }

                FX64_Detectors.ShowHits(detectorHits);
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        /// <summary>
        /// A coating of "-" or empty means none. A named library coating is reflective if any of
        /// its data points has reflection above 0; any other value is decoded as a simple coating,
        /// whose first element is its reflection.
        /// </summary>
        private bool FaceHasReflectiveCoating(FaceOpticAttributes faceAttributes)
        {
            if (faceAttributes.Coating == "-" || faceAttributes.Coating == "")
                return false;
            foundCoating = FX64_Utility.Coatings.FirstOrDefault((coating => coating.InternalName == faceAttributes.Coating));
            if (foundCoating != null)
                return foundCoating.CoatingData.FirstOrDefault((cd => cd.Reflection > 0)) != null;
            return FX64_Beam.DecodeSimpleCoating(faceAttributes.Coating)[0] > 0;
        }

        #region Lichtberechnung

        /// <summary>
        /// Applies Snell's law with the index ratio leaving/entered, then builds the refracted
        /// direction as the unit normal plus a tangent of length tan(transmissionAngle). With 30°
        /// incidence and a ratio of 1/1.5, sin θt = 0.333, θt ≈ 19.47° and the tangent length is ≈
        /// 0.354.
        /// </summary>
        private void CalculateTransmissionVector(double[] entryVector, FX64_LightRay myRay, double enteredMediumRefractiveIndex, double leavingMediumRefractiveIndex, double[] normalVector, double angleOfIncidence, ref double transmissionAngle, ref double[] transmissionVector)
        {
            FX64_LogLightSim.CalculateTransmissionVector.Start();
            normal = normalVector;
            incident = entryVector;
            pointOfIncidence = new double[3];
            pointOfIncidence = myRay.Vertices[myRay.Vertices.Count - 1];
            // pointOfIncidence is the ray's latest vertex, the hit point added by the caller.
            transmissionAngle = Math.Asin(Math.Sin(angleOfIncidence) * leavingMediumRefractiveIndex / enteredMediumRefractiveIndex); //new transmission angle


            // A zero transmission angle means normal incidence, so the ray keeps its direction.
            if (transmissionAngle != 0) //calculates the new transmission/refraction angle and vector
            {
                normal = FX64_Math.SetVectorLength(normal, 1);
                // normal × (normal × incident) lies in the plane of incidence, at right angles to
                // the normal and opposite the incident's tangential part; mod flips it when the
                // angle to incident exceeds 90°, so it points along the incident's tangential
                // part.
                target = FX64_Math.CrossProduct(normal, incident);
                target = FX64_Math.CrossProduct(normal, target);

                mod = 1;
                if (FX64_Math.AngleTo(incident, target) > Math.PI / 2)
                    mod = -1;

                target = FX64_Math.SetVectorLength(target, mod * Math.Tan(transmissionAngle));

                // Moving from the hit point by the normal and then by the tangent gives normal +
                // tan(θt)·tangent, a vector at θt from the normal. It is not unit length.
                tp = FX64_Math.TranslatePoint(pointOfIncidence, normal);
                tp = FX64_Math.TranslatePoint(tp, target);
                trans = FX64_Math.VectorTo(pointOfIncidence, tp);

                transmissionVector = trans;
            }
            else //no change in direction
            {
                transmissionVector = entryVector;
            }
            FX64_LogLightSim.CalculateTransmissionVector.Stop();
        }

        /// <summary>
        /// Replaces refVector with its mirror direction using the same tangent construction. The
        /// shared fields angle, target, pointOfIncidence and tp are overwritten.
        /// </summary>
        private void CalculateReflectionVector(FX64_LightRay myRay, double[] normalVector, ref double[] refVector)
        {
            FX64_LogLightSim.CalculateReflectionVector.Start();
            double[] normal;
            normal = normalVector;

            this.angle = FX64_Math.AngleTo(normal, refVector); //angle of incidenz

            normal = FX64_Math.SetVectorLength(normal, 1);
            this.target = FX64_Math.CrossProduct(normal, refVector);
            this.target = FX64_Math.CrossProduct(normal, this.target);

            // With the angle to the normal at 45°, tan is 1, so the point reached is the hit point
            // plus normal plus one unit of the in-plane tangent.
            this.target = FX64_Math.SetVectorLength(this.target, Math.Tan(this.angle));

            this.pointOfIncidence = myRay.Vertices[myRay.Vertices.Count - 1];
            tp = FX64_Math.TranslatePoint(this.pointOfIncidence, normal);
            tp = FX64_Math.TranslatePoint(tp, this.target);
            this.target = FX64_Math.VectorTo(pointOfIncidence, tp);
            // Reversing normal + tan(angle)·tangent gives -normal + tan(angle)·(incident
            // tangential direction). When the normal is within 90° of refVector this is refVector
            // mirrored in the face plane, scaled by 1/cos(angle).
            this.target = FX64_Math.SetVectorLength(this.target, -1 * FX64_Math.GetVectorLength(this.target));
            refVector = this.target;
            FX64_LogLightSim.CalculateReflectionVector.Stop();
        }

        #endregion

        #endregion
    }
}
