/*
 * Builds Fresnel-style aspheric lens outlines in an Inventor part sketch and can turn them into
 * solid features. The sag used throughout is the even-asphere equation: a conic term plus even
 * powers a1·r² to a8·r¹⁶. A caller first samples that sag into a flat construction spline. It then
 * intersects the spline with lines or circles spaced by the step depth dsf to find the radii where
 * the sag crosses each step, and adds one midpoint between neighbouring radii. A CreateFitted…
 * helper then folds the sag back by dsf at each step and returns one point collection per zone.
 * The caller draws one smooth spline per zone and joins neighbouring zones with straight walls. It
 * can also close the outline and revolve or extrude it. Each point-building helper runs in its own
 * nested transaction, and on an exception it aborts that transaction and returns null, which makes
 * the caller abort too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace ralneDex.Prilarix
{
    /// <summary>
    /// Only static helpers. Sketch X holds axial depth, negative by default and positive with
    /// bFlip. Sketch Y holds radial height, and the revolve axis is the line through the first zone
    /// point, which lies at Y = 0.
    /// </summary>
    class Asphere
    {
        /// <summary>
        /// Draws the zones from CreateSplitSplines_complex as smooth splines inside one "create
        /// spline" transaction. No profile or feature is made. The dsf and sampleCount arguments
        /// are passed on, but that helper replaces dsf with 0.02.
        /// </summary>
        [Obsolete]
        internal static void CreateComplexAsphere(PlanarSketch sketch, double Aperture, double ConicConstant, double R0, double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, double dsf = 0, int sampleCount = 20)
        {
            Transaction aTransaction;
            aTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create spline");
            try
            {

                List<ObjectCollection> answer = CreateSplitSplines_complex(sketch, Aperture, ConicConstant, R0, a1, a2, a3, a4, a5, a6, a7, a8, dsf, sampleCount);

                ObjectCollection sketchLines = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);
                if (answer != null)
                {
                    foreach (ObjectCollection oCol in answer)
                    {
                        // A zone needs at least two points to fit a spline. Single-point zones and
                        // the empty placeholder zones the helper creates for skipped indices are
                        // passed over.
                        if (oCol.Count > 1)
                            sketchLines.Add(sketch.SketchSplines.Add(oCol, SplineFitMethodEnum.kSmoothSplineFit));
                    }
                }
                else
                {
                    // A null answer means the helper failed and has already aborted its own nested
                    // transaction.
                    aTransaction.Abort();
                    return;
                }
                aTransaction.End();
            }
            catch
            {
                aTransaction.Abort();
            }
        }

        /// <summary>
        /// Builds a flat Fresnel profile. Zone boundaries are found on a construction spline of the
        /// unfolded sag, the profile is rebuilt zone by zone, and each wall is tilted by wallAngle.
        /// Every entity drawn for the outline is appended to SketchLines, including anything the
        /// caller already put there. StartPoint and EndPoint receive the first point of the first
        /// zone and the last point of the last zone.
        /// </summary>
        internal static void CreateFresnelAsphereOnPlane(PlanarSketch sketch, double ApertureRadius, double ConicConstant, double R0, double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, double dsf, int sampleCount, bool bRevolve, double wallAngle, ref ObjectCollection SketchLines, out SketchPoint StartPoint, out SketchPoint EndPoint, bool bCloseProfile = true, bool bFlip = false, double offset = 0)
        {
            // C# requires the out parameters to be set before any return, so they stay null
            // whenever a helper fails.
            StartPoint = EndPoint = null;
            Transaction aTransaction;
            aTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create spline");
            try
            {
                ObjectCollection oFitPoints = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);

                // This replaces the empty collection made just above. sampleRadii holds the radii
                // actually sampled, which stop short of ApertureRadius if the sag turned NaN
                // first.
                oFitPoints = CreateFitPoints_BasicAsphere(sketch, ApertureRadius, ConicConstant, R0, a1, a2, a3, a4, a5, a6, a7, a8, sampleCount, out List<double> sampleRadii, bFlip, offset);

                if (oFitPoints != null)
                {
                    SketchSpline temp = sketch.SketchSplines.Add(oFitPoints, SplineFitMethodEnum.kSmoothSplineFit);
                    // The construction spline is only a reference for finding where the sag
                    // crosses each multiple of dsf. It is not part of the profile.
                    temp.Construction = true;
                    BSplineCurve2d aSpline = temp.Geometry;

                    TransientGeometry oTG = FX64_Utility.InvApp.TransientGeometry;
                    ObjectsEnumerator oIntersections;
                    bool bWhile = true;
                    Point2d oPoint;
                    // If the point helper drew nothing, for example when R0 is 0 and the first sag
                    // is already NaN, sampleRadii is empty and Last() throws into the catch below.
                    double maxRadius = sampleRadii.Last();
                    // Only the two ends of the sampled range are kept. The step-crossing radii
                    // found below are added between them.
                    sampleRadii = new List<double> {0, maxRadius };
                    // This uses the same sign rule as CreateFitPoints_BasicAsphere, so the search
                    // lines fall on the side where the spline was drawn.
                    double flipAdjust = bFlip ? 1 : -1;
                    // A negative R0 gives a negative sag. Negating dsf keeps the search lines on
                    // the spline's side and keeps floor(sag/dsf) non-negative in the helper. The
                    // closing geometry below uses |dsf|.
                    if (R0 < 0) dsf *= -1;
                    int i = 1;

                    while (bWhile)
                    {
                        // Line i is parallel to Y at depth i·dsf. With dsf 0.1, offset 0 and no
                        // flip, the lines sit at X = −0.1, −0.2, … and each one meets the spline
                        // at the radius where the sag reaches that multiple.
                        Line2d aLine = oTG.CreateLine2d(oTG.CreatePoint2d(flipAdjust * (dsf * i) - offset, 0), oTG.CreateUnitVector2d(0, 1));
                        oIntersections = aLine.IntersectWithCurve(aSpline);

                        // The search ends at the first line that misses the spline, which is the
                        // first step deeper than the sampled sag reaches.
                        if (oIntersections == null || oIntersections.Count == 0)
                            bWhile = false;
                        else
                        {
                            // The enumerator is indexed from 1. Only the first hit is kept when a
                            // line meets the spline more than once.
                            oPoint = oIntersections[1] as Point2d;
                            sampleRadii.Add(oPoint.Y);
                        }
                        i++;
                    }

                    // AddMoreSamples interpolates between neighbouring entries, so the crossing
                    // radii must be in order between 0 and maxRadius first.
                    sampleRadii.Sort();
                    // One midpoint is added per gap. For example, {0, 1.2, 1.9, 2.5} becomes {0,
                    // 0.6, 1.2, 1.55, 1.9, 2.2, 2.5}.
                    AddMoreSamples(ref sampleRadii, 1);
                    List<ObjectCollection> answer = CreateFittedSplitSplines_Planar(sketch, ConicConstant, ApertureRadius, R0, a1, a2, a3, a4, a5, a6, a7, a8, dsf, sampleRadii, wallAngle, bFlip, offset);

                    if (answer != null)
                    {
                        for (int n = 0; n < answer.Count; n++)
                        {
                            // Each zone with at least two points becomes one smooth spline.
                            if (answer[n].Count > 1)
                            {
                                SketchLines.Add(sketch.SketchSplines.Add(answer[n], SplineFitMethodEnum.kSmoothSplineFit));
                                if (n > 0)
                                {
                                    // This wall runs from the last point of the previous zone to
                                    // the first point of this one. Point collections are indexed
                                    // from 1, so [Count] is the last point.
                                    SketchLines.Add(sketch.SketchLines.AddByTwoPoints(answer[n - 1][answer[n - 1].Count], answer[n][1]));
                                }
                            }

                        }
                    }
                    else
                    {
                        aTransaction.Abort();
                        return;
                    }
                    // An empty answer list throws here and ends in the catch, which shows the
                    // message and aborts.
                    StartPoint = answer[0][1] as SketchPoint;
                    EndPoint = answer[answer.Count - 1][answer[answer.Count - 1].Count] as SketchPoint;

                    // profile close
                    if (bCloseProfile)
                    {

                        // temporary solution
                        SketchPoint aPoint3 = sketch.SketchPoints.Add(oTG.CreatePoint2d(Math.Abs(dsf) * -2, (answer[0][1] as SketchPoint).Geometry.Y), false);
                        // The first zone point is sampled at r = 0, so this line lies on Y = 0. It
                        // runs from the lens vertex to the back face at X = −2|dsf| and doubles as
                        // the revolve axis.
                        SketchLines.Add(sketch.SketchLines.AddByTwoPoints(answer[0][1], aPoint3));

                        // The collection is indexed from 1, so its last item is the line just
                        // added.
                        SketchLine axis = SketchLines[SketchLines.Count] as SketchLine;
                        // The outer corner sits at the same back-face X as aPoint3 and at the
                        // height of the last zone point. The two lines below then finish the
                        // outline with an outer edge and a back face.
                        SketchPoint aPoint4 = sketch.SketchPoints.Add(oTG.CreatePoint2d(Math.Abs(dsf) * -2, (answer[answer.Count - 1][answer[answer.Count - 1].Count] as SketchPoint).Geometry.Y), false);
                        SketchLines.Add(sketch.SketchLines.AddByTwoPoints(answer[answer.Count - 1][answer[answer.Count - 1].Count], aPoint4));
                        SketchLines.Add(sketch.SketchLines.AddByTwoPoints(aPoint4, aPoint3));
                        // The profile is built from every entity in SketchLines, including any the
                        // caller added before this call.
                        Profile profile = sketch.Profiles.AddForSolid(true, SketchLines, System.Reflection.Missing.Value);
                        // The revolve makes a full turn about the axis line. Otherwise the profile
                        // is extruded a distance of 1, split evenly to both sides. Both join the
                        // new body to the part.
                        if (bRevolve)
                        {
                            //call Revolve feature function   
                            (sketch.Parent as PartComponentDefinition).Features.RevolveFeatures.AddFull(profile, axis, PartFeatureOperationEnum.kJoinOperation);
                        }
                        else
                        {
                            ExtrudeDefinition oDef = (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.CreateExtrudeDefinition(
                                profile, PartFeatureOperationEnum.kJoinOperation);
                            oDef.SetDistanceExtent(1, PartFeatureExtentDirectionEnum.kSymmetricExtentDirection);
                            (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.Add(oDef);
                        }
                    }
                }
                else
                {
                    aTransaction.Abort();
                    return;
                }

                aTransaction.End();
            }
            catch (Exception e)
            {
                // The full exception text is shown to the user, and everything drawn since the
                // outer transaction began is aborted.
                System.Windows.Forms.MessageBox.Show(e.ToString());
                aTransaction.Abort();
            }
        }


        /// <summary>
        /// This older variant finds step radii by intersecting the sag spline with copies of a
        /// sphere shifted along −X by i·dsf. It takes no flip, offset or wall angle, does not hand
        /// back the entities it draws, and always closes the profile with a spherical back arc.
        /// </summary>
        [Obsolete]
        internal static void FresnelAsphereOnSphere_AxialProjection(PlanarSketch sketch, double Aperture, double ConicConstant, double R0, double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, double sphereRadius, double dsf, int sampleCount, bool bRevolve)
        {
            Transaction aTransaction;
            aTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create spline");
            try
            {
                ObjectCollection oFitPoints = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);

                oFitPoints = CreateFitPoints_BasicAsphere(sketch, Aperture, ConicConstant, R0, a1, a2, a3, a4, a5, a6, a7, a8, sampleCount, out List<double> sampleRadii);

                if (oFitPoints != null)
                {
                    SketchSpline temp = sketch.SketchSplines.Add(oFitPoints, SplineFitMethodEnum.kSmoothSplineFit);
                    temp.Construction = true;

                    Circle temp3;
                    TransientGeometry oTG = FX64_Utility.InvApp.TransientGeometry;
                    ObjectsEnumerator oIntersections = null;
                    bool bWhile = true;
                    Point oPoint;
                    double maxRadius = sampleRadii.Last();
                    sampleRadii = new List<double> { 0, maxRadius };
                    SketchPoint temp2;
                    int i = 1;
                    while (bWhile)
                    {
                        // Circle i has its center moved i·dsf further along −X. Each pass,
                        // including the last one that finds no hit, leaves a construction circle
                        // and its center point in the sketch.
                        temp2 = sketch.SketchPoints.Add(oTG.CreatePoint2d(-sphereRadius - dsf * i, 0), true);
                        SketchCircle sphere = sketch.SketchCircles.AddByCenterRadius(temp2, Math.Abs(sphereRadius));
                        sphere.Construction = true;
                        temp3 = oTG.CreateCircle(oTG.CreatePoint(-sphereRadius - dsf * i, 0, 0), oTG.CreateVector(0, 0, 1).AsUnitVector(), Math.Abs(sphereRadius));
                        // The intersection uses the spline's 3D geometry against a transient
                        // circle in the z = 0 plane, so hits come back as 3D points.
                        oIntersections = oTG.CurveCurveIntersection(temp.Geometry3d, temp3);
                        if (oIntersections == null || oIntersections.Count == 0)
                            bWhile = false;
                        else
                        {
                            oPoint = oIntersections[1] as Point;
                            sampleRadii.Add(oPoint.Y);
                            // A visible marker is placed on the Y axis at each crossing height.
                            sketch.SketchPoints.Add(oTG.CreatePoint2d(0, oPoint.Y), true);
                        }
                        i++;
                    }

                    sampleRadii.Sort();
                    AddMoreSamples(ref sampleRadii, 1);
                    List<ObjectCollection> answer = CreateFittedSplitSplines_Sphere_Axial(sketch, ConicConstant, R0, a1, a2, a3, a4, a5, a6, a7, a8, sphereRadius, dsf, sampleRadii);
                    ObjectCollection sketchLines = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);

                    // Close the profile
                    if (answer != null)
                    {
                        for (int n = 0; n < answer.Count; n++)
                        {
                            if (answer[n].Count > 1)
                            {
                                // If a zone spline cannot be added, no further zones are drawn.
                                // The zones drawn so far stay, and the outline is still closed
                                // from them.
                                try
                                {
                                    sketchLines.Add(sketch.SketchSplines.Add(answer[n], SplineFitMethodEnum.kSmoothSplineFit));
                                    if (n > 0)
                                    {
                                        sketchLines.Add(sketch.SketchLines.AddByTwoPoints(answer[n - 1][answer[n - 1].Count], answer[n][1]));
                                    }
                                }
                                catch
                                {
                                    break;
                                }
                            }

                        }
                        // temporary solution
                        SketchPoint aPoint3 = sketch.SketchPoints.Add(oTG.CreatePoint2d(dsf * -2, (answer[0][1] as SketchPoint).Geometry.Y), false);
                        sketchLines.Add(sketch.SketchLines.AddByTwoPoints(answer[0][1], aPoint3));

                        SketchLine axis = sketchLines[sketchLines.Count] as SketchLine;

                        // With sphereRadius R > 0, this circle has center −R − 2·dsf and radius R,
                        // so it passes through aPoint3 at (−2·dsf, 0). That lets the closing arc
                        // start exactly there.
                        Circle2d aCircle = oTG.CreateCircle2d(oTG.CreatePoint2d(-sphereRadius - dsf * 2, 0), Math.Abs(sphereRadius));

                        Line2d aLine = oTG.CreateLine2d((answer[answer.Count - 1][answer[answer.Count - 1].Count] as SketchPoint).Geometry, oTG.CreateUnitVector2d(1, 0));
                        // GetSphereOffset returns the smallest |X| where the end point's
                        // horizontal line meets the circle. Negating it gives the hit nearest the
                        // origin on the −X side.
                        SketchPoint aPoint4 = sketch.SketchPoints.Add(oTG.CreatePoint2d(-GetSphereOffset(aCircle, aLine), (answer[answer.Count - 1][answer[answer.Count - 1].Count] as SketchPoint).Geometry.Y), false);
                        sketchLines.Add(sketch.SketchLines.AddByTwoPoints(answer[answer.Count - 1][answer[answer.Count - 1].Count], aPoint4));

                        temp2 = sketch.SketchPoints.Add(oTG.CreatePoint2d(-sphereRadius - dsf * 2, 0), false);
                        // The arc runs from aPoint3 to aPoint4 about the shifted center and forms
                        // the spherical back face. The last flag picks the sweep direction.
                        sketchLines.Add(sketch.SketchArcs.AddByCenterStartEndPoint(temp2, aPoint3, aPoint4, true));

                        Profile profile = sketch.Profiles.AddForSolid(true, sketchLines, System.Reflection.Missing.Value);
                        if (bRevolve)
                        {
                            //call Revolve feature function   
                            (sketch.Parent as PartComponentDefinition).Features.RevolveFeatures.AddFull(profile, axis, PartFeatureOperationEnum.kJoinOperation);
                        }
                        else
                        {
                            ExtrudeDefinition oDef = (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.CreateExtrudeDefinition(
                                profile, PartFeatureOperationEnum.kJoinOperation);
                            oDef.SetDistanceExtent(1, PartFeatureExtentDirectionEnum.kSymmetricExtentDirection);
                            (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.Add(oDef);
                        }
                    }
                    else
                    {
                        aTransaction.Abort();
                        return;
                    }

                }
                else
                {
                    aTransaction.Abort();
                    return;
                }

                aTransaction.End();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.ToString());
                aTransaction.End();
            }
        }

        /// <summary>
        /// Works like CreateFresnelAsphereOnPlane, but every zone point is passed through
        /// WrapToCircle, so the zones lie along a sphere of radius sphereRadius. The closing back
        /// face is an arc of that sphere shifted two steps, not a straight line. A negative
        /// sphereRadius uses the opposite curvature.
        /// </summary>
        internal static void FresnelAsphereOnSphere_RadialWrap(PlanarSketch sketch, double ApertureRadius, double ConicConstant, double R0, double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, double sphereRadius, double dsf, int sampleCount, bool bRevolve, double wallAngle, ref ObjectCollection SketchLines, out SketchPoint StartPoint, out SketchPoint EndPoint, bool bCloseProfile = true, bool bFlip = false, double offset = 0)
        {
            StartPoint = EndPoint = null;
            Transaction aTransaction;
            aTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create spline");
            try
            {
                ObjectCollection oFitPoints = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);

                oFitPoints = CreateFitPoints_BasicAsphere(sketch, ApertureRadius, ConicConstant, R0, a1, a2, a3, a4, a5, a6, a7, a8, sampleCount, out List<double> sampleRadii, bFlip, offset);

                if (oFitPoints != null)
                {
                    SketchSpline temp = sketch.SketchSplines.Add(oFitPoints, SplineFitMethodEnum.kSmoothSplineFit);
                    temp.Construction = true;
                    BSplineCurve2d aSpline = temp.Geometry;

                    TransientGeometry oTG = FX64_Utility.InvApp.TransientGeometry;
                    ObjectsEnumerator oIntersections;
                    bool bWhile = true;
                    double flipAdjust = bFlip ? 1 : -1;
                    // For a negative R0, dsf is negated as in the planar method.
                    if (R0 < 0) dsf *= -1;
                    Point2d oPoint;
                    double maxRadius = sampleRadii.Last();
                    sampleRadii = new List<double> { 0, maxRadius };
                    // The reference sphere is only drawn. Nothing below reads it, and cPoint is
                    // reused later for the arc center.
                    SketchPoint cPoint = sketch.SketchPoints.Add(oTG.CreatePoint2d(flipAdjust * (sphereRadius + dsf) - offset, 0), true);
                    SketchCircle referencesSphere = sketch.SketchCircles.AddByCenterRadius(cPoint, Math.Abs(sphereRadius));
                    referencesSphere.Construction = true;
                    int i = 1;
                    while (bWhile)
                    {
                        // Step radii are found on the flat, unwrapped spline. The wrapping is
                        // applied point by point in CreateFittedSplitSplines_Sphere_Radial.
                        Line2d aLine = oTG.CreateLine2d(oTG.CreatePoint2d(flipAdjust * (dsf * i) - offset, 0), oTG.CreateUnitVector2d(0, 1));
                        oIntersections = aLine.IntersectWithCurve(aSpline);

                        if (oIntersections == null || oIntersections.Count == 0)
                            bWhile = false;
                        else
                        {
                            oPoint = oIntersections[1] as Point2d;
                            sampleRadii.Add(oPoint.Y);
                        }
                        i++;
                    }


                    sampleRadii.Sort();
                    AddMoreSamples(ref sampleRadii, 1);
                    List<ObjectCollection> answer = CreateFittedSplitSplines_Sphere_Radial(sketch, ConicConstant, ApertureRadius, R0, a1, a2, a3, a4, a5, a6, a7, a8, sphereRadius, dsf, sampleRadii, wallAngle, bFlip, offset);

                    // Close the profile
                    if (answer != null)
                    {
                        for (int n = 0; n < answer.Count; n++)
                        {
                            if (answer[n].Count > 1)
                            {
                                SketchLines.Add(sketch.SketchSplines.Add(answer[n], SplineFitMethodEnum.kSmoothSplineFit));
                                if (n > 0)
                                {
                                    SketchLines.Add(sketch.SketchLines.AddByTwoPoints(answer[n - 1][answer[n - 1].Count], answer[n][1]));
                                }
                            }

                        }
                    }
                    else
                    {
                        aTransaction.Abort();
                        return;
                    }
                    // As in the planar method, an empty answer list throws here and lands in the
                    // catch.
                    StartPoint = answer[0][1] as SketchPoint;
                    EndPoint = answer[answer.Count - 1][answer[answer.Count - 1].Count] as SketchPoint;
                    // profile close
                    if (bCloseProfile)
                    {
                        // The two branches differ only in how aPoint4 is placed and in the arc's
                        // sweep direction. In both, the circle passes through aPoint3 at (−2|dsf|,
                        // 0), because its center lies exactly |sphereRadius| away from it.
                        if (sphereRadius > 0)
                        {
                            // temporary solution
                            SketchPoint aPoint3 = sketch.SketchPoints.Add(oTG.CreatePoint2d(Math.Abs(dsf) * -2, (answer[0][1] as SketchPoint).Geometry.Y), false);
                            // This vertex-to-back-face line lies on Y = 0 and is kept as the
                            // revolve axis.
                            SketchLines.Add(sketch.SketchLines.AddByTwoPoints(answer[0][1], aPoint3));

                            SketchLine axis = SketchLines[SketchLines.Count] as SketchLine;
                            Circle2d aCircle = oTG.CreateCircle2d(oTG.CreatePoint2d(-sphereRadius - Math.Abs(dsf) * 2, 0), Math.Abs(sphereRadius));

                            Line2d aLine = oTG.CreateLine2d((answer[answer.Count - 1][answer[answer.Count - 1].Count] as SketchPoint).Geometry, oTG.CreateUnitVector2d(1, 0));
                            // The smallest |X| is negated, placing the outer corner on the −X side
                            // on the shifted sphere, level with the last zone point.
                            SketchPoint aPoint4 = sketch.SketchPoints.Add(oTG.CreatePoint2d(-GetSphereOffset(aCircle, aLine), (answer[answer.Count - 1][answer[answer.Count - 1].Count] as SketchPoint).Geometry.Y), false);
                            SketchLines.Add(sketch.SketchLines.AddByTwoPoints(answer[answer.Count - 1][answer[answer.Count - 1].Count], aPoint4));

                            cPoint = sketch.SketchPoints.Add(oTG.CreatePoint2d(-sphereRadius - Math.Abs(dsf) * 2, 0), false);
                            // The arc sweeps from the axis point to the outer corner about the
                            // shifted center.
                            SketchLines.Add(sketch.SketchArcs.AddByCenterStartEndPoint(cPoint, aPoint3, aPoint4, true));

                            Profile profile = sketch.Profiles.AddForSolid(true, SketchLines, System.Reflection.Missing.Value);
                            if (bRevolve)
                            {
                                //call Revolve feature function
                                (sketch.Parent as PartComponentDefinition).Features.RevolveFeatures.AddFull(profile, axis, PartFeatureOperationEnum.kJoinOperation);
                            }
                            else
                            {
                                ExtrudeDefinition oDef = (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.CreateExtrudeDefinition(
                                    profile, PartFeatureOperationEnum.kJoinOperation);
                                oDef.SetDistanceExtent(1, PartFeatureExtentDirectionEnum.kSymmetricExtentDirection);
                                (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.Add(oDef);
                            }
                        }
                        else
                        {
                            // temporary solution
                            SketchPoint aPoint3 = sketch.SketchPoints.Add(oTG.CreatePoint2d(Math.Abs(dsf) * -2, (answer[0][1] as SketchPoint).Geometry.Y), false);
                            // This line is the axis line, built as in the positive branch.
                            SketchLines.Add(sketch.SketchLines.AddByTwoPoints(answer[0][1], aPoint3));

                            SketchLine axis = SketchLines[SketchLines.Count] as SketchLine;
                            // With a negative radius, the center −sphereRadius − 2|dsf| lies on
                            // the +X side of aPoint3.
                            Circle2d aCircle = oTG.CreateCircle2d(oTG.CreatePoint2d(-sphereRadius - Math.Abs(dsf) * 2, 0), Math.Abs(sphereRadius));

                            Line2d aLine = oTG.CreateLine2d((answer[answer.Count - 1][answer[answer.Count - 1].Count] as SketchPoint).Geometry, oTG.CreateUnitVector2d(1, 0));
                            // With a negative radius the circle lies on the other side, so the
                            // signed X of the nearer hit is used without negation.
                            SketchPoint aPoint4 = sketch.SketchPoints.Add(oTG.CreatePoint2d(aLine.IntersectWithCurve(aCircle).Cast<Point2d>().OrderBy(pt => Math.Abs(pt.X)).First().X, (answer[answer.Count - 1][answer[answer.Count - 1].Count] as SketchPoint).Geometry.Y), false);
                            SketchLines.Add(sketch.SketchLines.AddByTwoPoints(answer[answer.Count - 1][answer[answer.Count - 1].Count], aPoint4));

                            cPoint = sketch.SketchPoints.Add(oTG.CreatePoint2d(-sphereRadius - Math.Abs(dsf) * 2, 0), false);
                            // The sweep flag is the reverse of the positive branch, because the
                            // circle now curves the other way.
                            SketchLines.Add(sketch.SketchArcs.AddByCenterStartEndPoint(cPoint, aPoint3, aPoint4, false));

                            Profile profile = sketch.Profiles.AddForSolid(true, SketchLines, System.Reflection.Missing.Value);
                            if (bRevolve)
                            {
                                //call Revolve feature function
                                (sketch.Parent as PartComponentDefinition).Features.RevolveFeatures.AddFull(profile, axis, PartFeatureOperationEnum.kJoinOperation);
                            }
                            else
                            {
                                ExtrudeDefinition oDef = (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.CreateExtrudeDefinition(
                                    profile, PartFeatureOperationEnum.kJoinOperation);
                                oDef.SetDistanceExtent(1, PartFeatureExtentDirectionEnum.kSymmetricExtentDirection);
                                (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.Add(oDef);
                            }
                        }
                    }



                }
                else
                {
                    aTransaction.Abort();
                    return;
                }

                aTransaction.End();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.ToString());
                aTransaction.End();
            }
        }

        /// <summary>
        /// Adds addtionalSamplesPerSection evenly spaced values inside each gap between
        /// neighbouring entries, then sorts. For example, {0, 2, 5} with 1 per gap adds 1 and 3.5,
        /// giving {0, 1, 2, 3.5, 5}. The input must already be sorted for the new values to fall
        /// inside the gaps. Equal neighbours produce copies of the same value.
        /// </summary>
        private static void AddMoreSamples(ref List<double> sampleRadii, int addtionalSamplesPerSection)
        {
            // The count is taken before the loop, so values appended inside it are never treated
            // as neighbours. The final Sort moves them into place.
            int count = sampleRadii.Count;
            double nextSampleSpacing;
            for (int i = 1; i < count; i++)
            {
                nextSampleSpacing = (sampleRadii[i] - sampleRadii[i - 1]) / (addtionalSamplesPerSection + 1);
                for (int j = 1; j <= addtionalSamplesPerSection; j++)
                {
                    sampleRadii.Add(sampleRadii[i - 1] + nextSampleSpacing * j);
                }
            }

            sampleRadii.Sort();
        }

        /// <summary>
        /// Samples the sag at sampleCount + 1 evenly spaced radii from 0 to Aperture. Each sample
        /// adds a sketch point at (sag·flipAdjust − offset, r), and its radius goes into
        /// sampleRadii. Sampling stops at the first NaN sag. An exception returns null and aborts
        /// this method's "create points" transaction.
        /// </summary>
        private static ObjectCollection CreateFitPoints_BasicAsphere(PlanarSketch sketch, double Aperture, double ConicConstant, double R0, double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, int sampleCount, out List<double> sampleRadii, bool bFlip = false, double offset = 0)
        {
            ObjectCollection fitPoints = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);
            Transaction aTransaction;
            aTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create points");
            sampleRadii = new List<double>();
            double flipAdjust = bFlip ? 1 : -1;
            try
            {
                // For example, Aperture 10 and sampleCount 20 give dR = 0.5 and radii 0, 0.5, …,
                // 10.
                double dR = Aperture / sampleCount;
                double dS = 0;
                Point2d cPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
                //run the iterations
                double r = 0;
                double zn = 0;
                double zr = 0;
                for (int i = 0; i <= sampleCount; i++)
                {
                    // This is the conic part of the sag. The square root turns NaN once (1 +
                    // k)·r²/R0² goes above 1. With R0 = 0, even r = 0 gives 0/0 = NaN, so nothing
                    // is sampled.
                    zn = r * r / (R0 * (1 + Math.Sqrt(1 - (1 + ConicConstant) * (r * r) / (R0 * R0))));
                    // The polynomial uses even powers only, with a1 on r² and a8 on r¹⁶.
                    zr = a1 * Math.Pow(r, 2) + a2 * Math.Pow(r, 4) + a3 * Math.Pow(r, 6) + a4 * Math.Pow(r, 8) + a5 * Math.Pow(r, 10) + a6 * Math.Pow(r, 12) + a7 * Math.Pow(r, 14) + a8 * Math.Pow(r, 16);

                    dS = zn + zr;

                    // The sag is drawn along −X by default and along +X when bFlip is set, then
                    // shifted by −offset. Y carries the radius.
                    cPoint.X = dS * flipAdjust - offset;
                    cPoint.Y = r;
                    // Sampling stops at the first NaN, so radii beyond that point are never tried,
                    // and sampleRadii ends at the last good radius.
                    if (double.IsNaN(r) || double.IsNaN(dS))
                    {
                        break;
                    }

                    sampleRadii.Add(r);
                    fitPoints.Add(sketch.SketchPoints.Add(cPoint, false));
                    r += dR;
                }
                aTransaction.End();
            }
            catch
            {
                // The caller sees null and aborts its own transaction.
                fitPoints = null;
                aTransaction.Abort();
            }
            return fitPoints;
        }

        /// <summary>
        /// Folds the sag into zones 0.02 deep in a single pass over evenly spaced radii. Each zone
        /// change adds a closing point to the zone being left. Every radius then adds a point at
        /// its folded depth to the current zone. Failure returns null.
        /// </summary>
        [Obsolete]
        private static List<ObjectCollection> CreateSplitSplines_complex(PlanarSketch sketch, double Aperture, double ConicConstant, double R0, double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, double dsf = 0, int sampleCount = 20)
        {
            List<ObjectCollection> answer = new List<ObjectCollection>();
            ObjectCollection oCol;
            Transaction aTransaction;
            aTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create points");

            int dSection = 0;
            int jSection = 0;
            try
            {
                // The dsf argument is ignored, and the step is always 0.02.
                dsf = 0.02;
                double dR = Aperture / sampleCount;
                double dS = 0;
                Point2d cPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
                //run the iterations
                double r = 0;
                double zn = 0;
                double zr = 0;
                for (int i = 0; i <= sampleCount; i++)
                {
                    zn = r * r / (R0 * (1 + Math.Sqrt(1 - (1 + ConicConstant) * (r * r) / (R0 * R0))));
                    zr = a1 * Math.Pow(r, 2) + a2 * Math.Pow(r, 4) + a3 * Math.Pow(r, 6) + a4 * Math.Pow(r, 8) + a5 * Math.Pow(r, 10) + a6 * Math.Pow(r, 12) + a7 * Math.Pow(r, 14) + a8 * Math.Pow(r, 16);

                    dS = zn + zr;

                    // Sags up to one step are used as they are. Anything deeper is folded with %,
                    // whether or not the zone has changed.
                    if (dS > dsf)
                    {
                        // For example, with dsf 0.02, a sag of 0.045 gives jSection = 2.
                        jSection = (int)Math.Floor(dS / dsf);
                        if (jSection > dSection)
                        {
                            // Decrementing i gives the loop one extra pass for this zone change,
                            // so the sample count still covers the intended number of regular
                            // samples.
                            i--;
                            // The closing point is the remainder lifted by one step. For 0.045
                            // that is 0.005 + 0.02 = 0.025, which puts the zone being left one
                            // step deeper.
                            dS = dS % dsf + dsf;
                            cPoint.X = -dS;
                            cPoint.Y = r;
                            if (double.IsNaN(r) || double.IsNaN(dS))
                            {
                                break;
                            }

                            // Jumping several zones at once leaves empty placeholder collections
                            // for the skipped indices. Callers skip those.
                            while (answer.Count <= dSection)
                            {
                                oCol = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);
                                answer.Add(oCol);
                            }
                            answer[dSection].Add(sketch.SketchPoints.Add(cPoint, false));
                            dSection = jSection;
                        }
                        // The remainder (0.005 in the example above) becomes the depth of the new
                        // zone's point.
                        dS = dS % dsf;
                    }

                    cPoint.X = -dS;
                    cPoint.Y = r;
                    if (double.IsNaN(r) || double.IsNaN(dS))
                    {
                        break;
                    }


                    while (answer.Count <= dSection)
                    {
                        oCol = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);
                        answer.Add(oCol);
                    }

                    answer[dSection].Add(sketch.SketchPoints.Add(cPoint, false));
                    r += dR;
                }
                aTransaction.End();
            }
            catch
            {
                answer = null;
                aTransaction.Abort();
            }

            return answer;
        }

        /// <summary>
        /// Splits the sag at the given radii into zones of depth dsf. Each zone change closes the
        /// zone being left with a point at the same radius, and each zone's radii are pushed
        /// outward so the walls lean by wallAngle. Points go to X = depth·flipAdjust − offset.
        /// Processing stops once a point reaches ApertureRadius. Failure returns null.
        /// </summary>
        private static List<ObjectCollection> CreateFittedSplitSplines_Planar(PlanarSketch sketch, double ConicConstant, double ApertureRadius, double R0, double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, double dsf, List<double> sampleDistances, double wallAngle, bool bFlip = false, double offset = 0)
        {
            List<ObjectCollection> answer = new List<ObjectCollection>();
            ObjectCollection oCol;
            Transaction aTransaction;
            aTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create points");

            int dSection = 0;
            int jSection = 0;
            // The tolerance is one twentieth of a step. Folded depths within it of a full step are
            // treated as lying on the boundary.
            double tol = Math.Abs(dsf) / 20.0;

            double flipAdjust = bFlip ? 1 : -1;
            try
            {
                // wallAngle is in degrees. Each later zone is pushed out radially by
                // dsf·tan(wallAngle).
                double lineSlope = Math.Tan(wallAngle / 180d * Math.PI);
                double ds = 0;
                Point2d cPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
                //run the iterations
                double r = 0;
                double zn = 0;
                double zr = 0;
                for (int i = 0; i < sampleDistances.Count; i++)
                {
                    r = sampleDistances[i];
                    zn = r * r / (R0 * (1 + Math.Sqrt(1 - (1 + ConicConstant) * (r * r) / (R0 * R0))));
                    zr = a1 * Math.Pow(r, 2) + a2 * Math.Pow(r, 4) + a3 * Math.Pow(r, 6) + a4 * Math.Pow(r, 8) + a5 * Math.Pow(r, 10) + a6 * Math.Pow(r, 12) + a7 * Math.Pow(r, 14) + a8 * Math.Pow(r, 16);

                    ds = zn + zr;
                    // With a negative dsf for a negative R0, the sag and the step share a sign, so
                    // jSection stays non-negative.
                    jSection = (int)Math.Floor(ds / dsf);
                    // A sag just short of a boundary is counted as the next zone. For example,
                    // with dsf 0.1 and tol 0.005, a sag of 0.098 is within 0.002 of 0.1, so
                    // jSection goes from 0 to 1.
                    if (Math.Abs(Math.Abs(ds % dsf) - Math.Abs(dsf)) < tol && jSection == dSection)
                    {
                        jSection++;
                    }

                    if (jSection > dSection)
                    {
                        // C# % keeps the sign of the dividend, so the remainder shares the sign of
                        // ds.
                        ds %= dsf;

                        // Away from a boundary, one step is added back, so the closing point sits
                        // at remainder + dsf. For example, 0.13 gives 0.03 + 0.1 = 0.13. Near a
                        // boundary the remainder is kept, as with 0.098.
                        if (Math.Abs(Math.Abs(ds % dsf) - Math.Abs(dsf)) > tol)
                        {
                            ds += dsf;
                        }

                        cPoint.X = ds * flipAdjust - offset;
                        // The closing point takes the radial shift of the zone being left,
                        // dSection, which is not yet updated.
                        cPoint.Y = r + dsf * dSection * lineSlope;
                        if (double.IsNaN(r) || double.IsNaN(ds))
                        {
                            break;
                        }

                        while (answer.Count <= dSection)
                        {
                            oCol = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);
                            answer.Add(oCol);
                        }

                        answer[dSection].Add(sketch.SketchPoints.Add(cPoint, false));
                        // Processing stops here if this point's shifted radius has reached the
                        // aperture.
                        if (cPoint.Y >= ApertureRadius)
                        {
                            break;
                        }

                        dSection = jSection;
                    }

                    // From here on, the point belongs to the current zone and uses its folded
                    // depth.
                    ds %= dsf;
                    // A remainder within tol of a full step is moved down to about 0. For example,
                    // 0.098 becomes −0.002, so a zone opens at the surface rather than a full step
                    // deep.
                    if (Math.Abs(Math.Abs(ds % dsf) - Math.Abs(dsf)) < tol)
                    {
                        ds -= dsf;
                    }

                    cPoint.X = ds * flipAdjust - offset;
                    // The closing point (rem + dsf, r + n·s) and the opening point (rem, r +
                    // (n+1)·s) share the same r, with s = dsf·tan(wallAngle). The wall between
                    // them therefore spans dsf axially and s radially, which is wallAngle from the
                    // axis.
                    cPoint.Y = r + dsf * dSection * lineSlope;
                    if (double.IsNaN(r) || double.IsNaN(ds))
                    {
                        break;
                    }

                    while (answer.Count <= dSection)
                    {
                        oCol = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);
                        answer.Add(oCol);
                    }

                    answer[dSection].Add(sketch.SketchPoints.Add(cPoint, false));
                    // A final zone holding only one point cannot form a spline, so it is removed
                    // before stopping.
                    if (cPoint.Y >= ApertureRadius)
                    {
                        if (answer[dSection].Count < 2)
                        {
                            answer.RemoveAt(dSection);
                        }
                        break;
                    }
                }
                aTransaction.End();
            }
            catch
            {
                answer = null;
                aTransaction.Abort();
            }

            return answer;
        }

        /// <summary>
        /// Older sphere variant. Zones are measured from a sphere shifted by one step: the sphere's
        /// distance from the Y axis at each radius is subtracted, and the sag is split into steps
        /// of dsf beyond it. Points are drawn at −(sag − zone·dsf). Processing stops at the first
        /// radius where the line misses the sphere.
        /// </summary>
        [Obsolete]
        private static List<ObjectCollection> CreateFittedSplitSplines_Sphere_Axial(PlanarSketch sketch, double ConicConstant, double R0, double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, double sphereRadius, double dsf, List<double> sampleDistances)
        {
            List<ObjectCollection> answer = new List<ObjectCollection>();
            ObjectCollection oCol;
            Transaction aTransaction;
            aTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create points");

            int dSection = 0;
            int jSection = 0;


            TransientGeometry oTG = FX64_Utility.InvApp.TransientGeometry;
            // The circle has radius |sphereRadius| and its center is moved a further dsf along −X.
            Circle2d circle2dSphere = oTG.CreateCircle2d(oTG.CreatePoint2d(-sphereRadius - dsf, 0), Math.Abs(sphereRadius));
            Line2d vertLine;
            double yOffset;
            // This is a fixed absolute tolerance, not a fraction of dsf.
            double tol = 0.00005;
            double offset = 0;
            try
            {

                double lS = 0;
                Point2d cPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
                //run the iterations
                double r = 0;
                double zn = 0;
                double zr = 0;
                for (int i = 0; i < sampleDistances.Count; i++)
                {
                    r = sampleDistances[i];
                    zn = r * r / (R0 * (1 + Math.Sqrt(1 - (1 + ConicConstant) * (r * r) / (R0 * R0))));
                    zr = a1 * Math.Pow(r, 2) + a2 * Math.Pow(r, 4) + a3 * Math.Pow(r, 6) + a4 * Math.Pow(r, 8) + a5 * Math.Pow(r, 10) + a6 * Math.Pow(r, 12) + a7 * Math.Pow(r, 14) + a8 * Math.Pow(r, 16);

                    lS = zn + zr;

                    // The line runs along X through (0, r). Its hits give the sphere's depth at
                    // height r.
                    vertLine = oTG.CreateLine2d(oTG.CreatePoint2d(0, r), oTG.CreateUnitVector2d(1, 0));
                    // A NaN result means the line missed the sphere, which ends the sampling.
                    offset = GetSphereOffset(circle2dSphere, vertLine);
                    if (double.IsNaN(offset))
                    {
                        break;
                    }

                    if (double.IsNaN(r) || double.IsNaN(lS))
                    {
                        break;
                    }

                    jSection = 0;
                    // The loop finds the first step above the offset that the sag has not reached,
                    // with values within tol counted as reached. For example, with offset 0.3, dsf
                    // 0.1 and sag 0.45: 0.45 > 0.3, then 0.45 > 0.4, then 0.45 < 0.5, so jSection
                    // = 2.
                    while (lS > offset + jSection * dsf || Math.Abs(lS - (offset + jSection * dsf)) < tol)
                    {
                        jSection++;
                    }

                    if (jSection > dSection)
                    {
                        // The closing point is measured in the zone being left: 0.45 − 0·0.1 =
                        // 0.45 when leaving zone 0.
                        yOffset = lS;
                        yOffset -= dSection * dsf;

                        cPoint.X = -yOffset;
                        cPoint.Y = r;

                        while (answer.Count <= dSection)
                        {
                            oCol = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);
                            answer.Add(oCol);
                        }
                        answer[dSection].Add(sketch.SketchPoints.Add(cPoint, false));
                    }

                    // dSection is set on every sample, so it also follows jSection downward if the
                    // offset grows.
                    dSection = jSection;
                    // In the example, the new zone's point is drawn at −(0.45 − 0.2) = −0.25.
                    lS -= dSection * dsf;

                    cPoint.X = -lS;
                    cPoint.Y = r;


                    while (answer.Count <= dSection)
                    {
                        oCol = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);
                        answer.Add(oCol);
                    }

                    answer[dSection].Add(sketch.SketchPoints.Add(cPoint, false));
                }
                aTransaction.End();
            }
            catch
            {
                answer = null;
                aTransaction.Abort();
            }

            return answer;
        }

        /// <summary>
        /// Returns the X where a line meets the circle. With one hit it is the signed X. With two
        /// or more it is the smallest |X|, which is never negative. With no hits it is NaN. The
        /// enumerator is indexed from 1.
        /// </summary>
        internal static double GetSphereOffset(Circle2d circle, Line2d verticalLine)
        {
            ObjectsEnumerator iP = verticalLine.IntersectWithCurve(circle);
            if (iP != null && iP.Count > 0)
            {
                if (iP.Count > 1)
                {
                    return iP.Cast<Point2d>().Min(pt => Math.Abs(pt.X));
                }
                else
                {
                    return (iP[1] as Point2d).X;

                }
            }
            else return double.NaN;
        }

        /// <summary>
        /// Uses the same zone, tolerance and wall-slope logic as CreateFittedSplitSplines_Planar.
        /// The difference is that each point's (depth, shifted radius) is passed through
        /// WrapToCircle before drawing, so both the aperture test and the stored point use the
        /// wrapped height. Failure returns null.
        /// </summary>
        private static List<ObjectCollection> CreateFittedSplitSplines_Sphere_Radial(PlanarSketch sketch, double ConicConstant, double ApertureRadius, double R0, double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, double sphereRadius, double dsf, List<double> sampleDistances, double wallAngle, bool bFlip = false, double offset = 0)
        {
            List<ObjectCollection> answer = new List<ObjectCollection>();
            ObjectCollection oCol;
            Transaction aTransaction;
            aTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create points");

            int dSection = 0;
            int jSection = 0;

            double tol = Math.Abs(dsf) / 20.0;
            double flipAdjust = bFlip ? 1 : -1;
            double lineSlope = Math.Tan(wallAngle / 180d * Math.PI);
            try
            {
                double zr1 = 0;
                double zr2 = 0;
                Point2d cPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
                //run the iterations
                double r = 0;
                double zn = 0;
                double zr = 0;
                for (int i = 0; i < sampleDistances.Count; i++)
                {
                    r = sampleDistances[i];
                    zn = r * r / (R0 * (1 + Math.Sqrt(1 - (1 + ConicConstant) * (r * r) / (R0 * R0))));
                    zr = a1 * Math.Pow(r, 2) + a2 * Math.Pow(r, 4) + a3 * Math.Pow(r, 6) + a4 * Math.Pow(r, 8) + a5 * Math.Pow(r, 10) + a6 * Math.Pow(r, 12) + a7 * Math.Pow(r, 14) + a8 * Math.Pow(r, 16);

                    zr1 = zn + zr;

                    jSection = (int)Math.Floor(zr1 / dsf);
                    // A sag within tol of the next boundary is counted as the next zone, as in the
                    // planar method.
                    if (Math.Abs(Math.Abs(zr1 % dsf) - Math.Abs(dsf)) < tol && jSection == dSection)
                    {
                        jSection++;
                    }

                    if (jSection > dSection)
                    {
                        zr1 %= dsf;

                        if (Math.Abs(Math.Abs(zr1 % dsf) - Math.Abs(dsf)) > tol)
                        {
                            // Away from a boundary, the closing point sits one step deeper than
                            // the remainder.
                            zr1 += dsf;
                        }

                        // This NaN test runs before wrapping, so a NaN produced by WrapToCircle
                        // itself still reaches the point.
                        if (double.IsNaN(r) || double.IsNaN(zr1))
                        {
                            break;
                        }

                        // Wrap sphere
                        double zw = zr1;
                        // The radius takes the zone being left's push outward, dsf·tan(wallAngle)
                        // per zone, before it is wrapped.
                        zr2 = r + (lineSlope * dsf * dSection);
                        WrapToCircle(ref zw, ref zr2, sphereRadius);

                        cPoint.X = zw * flipAdjust - offset;
                        cPoint.Y = zr2;

                        while (answer.Count <= dSection)
                        {
                            oCol = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);
                            answer.Add(oCol);
                        }

                        answer[dSection].Add(sketch.SketchPoints.Add(cPoint, false));
                        // The wrapped height |R|·sin(s/|R|) is smaller than s for s > 0. More
                        // samples therefore fit under ApertureRadius than in the planar method.
                        if (cPoint.Y >= ApertureRadius)
                        {
                            break;
                        }

                        dSection = jSection;
                    }

                    zr1 %= dsf;
                    // A remainder within tol of a full step is moved down to about 0 so the zone
                    // opens at the surface.
                    if (Math.Abs(Math.Abs(zr1 % dsf) - Math.Abs(dsf)) < tol)
                    {
                        zr1 -= dsf;
                    }


                    if (double.IsNaN(r) || double.IsNaN(zr1))
                    {
                        break;
                    }

                    // Wrap sphere
                    double zw2 = zr1;
                    zr2 = r + (lineSlope * dsf * dSection);
                    WrapToCircle(ref zw2, ref zr2, sphereRadius);

                    cPoint.X = zw2 * flipAdjust - offset;
                    cPoint.Y = zr2;

                    while (answer.Count <= dSection)
                    {
                        oCol = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(System.Reflection.Missing.Value);
                        answer.Add(oCol);
                    }

                    answer[dSection].Add(sketch.SketchPoints.Add(cPoint, false));
                    if (cPoint.Y >= ApertureRadius)
                    {
                        if (answer[dSection].Count < 2)
                        {
                            // A trailing single-point zone cannot be fitted as a spline and is
                            // dropped.
                            answer.RemoveAt(dSection);
                        }
                        break;
                    }
                }
                aTransaction.End();
            }
            catch
            {
                answer = null;
                aTransaction.Abort();
            }

            return answer;
        }

        /// <summary>
        /// Treats r as arc length along a circle of radius sphereRadius. The new height is
        /// R·sin(r/R), and the sphere's sag at that height is added to the depth. For example, with
        /// R = 10 and r = 10π/6 ≈ 5.236: xn = 5, ym = √75 ≈ 8.660, zr increases by 1.340, and r
        /// becomes 5.
        /// </summary>
        private static void WrapToCircle(ref double zr, ref double r, double sphereRadius)
        {
            // Because sin is odd, xn equals |R|·sin(r/|R|) for either sign of R. A zero
            // sphereRadius makes xn NaN.
            double xn = sphereRadius * Math.Sin(r / (sphereRadius));
            double ym = 0;

            ym = Math.Sqrt(sphereRadius * sphereRadius - xn * xn);
            // A positive radius adds R − ym. A negative one adds R + ym = −(|R| − ym), the same
            // sag in the opposite direction.
            if (sphereRadius > 0)
            {
                zr = zr + (sphereRadius - ym);
            }
            else
            {
                zr = zr + (sphereRadius + ym);
            }

            r = xn;
        }

        /// <summary>
        /// Adds a single constant-radius fillet feature to every edge of the first surface body
        /// whose geometry is a circle.
        /// </summary>
        internal static void AddFilletFeatures_Constant(PartComponentDefinition lens, double filletRadius)
        {
            //Get the object collection
            EdgeCollection oEdgeCollection = FX64_Utility.InvApp.TransientObjects.CreateEdgeCollection(System.Reflection.Missing.Value);
            // SurfaceBodies and Edges are indexed from 1. A part with no body throws here.
            for (int i = 1; i <= lens.SurfaceBodies[1].Edges.Count; i++)
            {
                if (lens.SurfaceBodies[1].Edges[i].GeometryType == CurveTypeEnum.kCircleCurve)
                {
                    oEdgeCollection.Add(lens.SurfaceBodies[1].Edges[i]);
                }

            }


            FilletDefinition oDef = lens.Features.FilletFeatures.CreateFilletDefinition();
            oDef.AddConstantRadiusEdgeSet(oEdgeCollection, filletRadius);
            // All collected circular edges are filleted with filletRadius in one feature.
            lens.Features.FilletFeatures.Add(oDef, true, true, false, true, false);
        }
    }
}
