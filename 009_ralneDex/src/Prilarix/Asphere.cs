/*
 * Builds Fresnel-style aspheric lens bodies in an Inventor part sketch. The asphere sag z(r) is a
 * conic term plus even powers r^2 to r^16, and it is sampled into sketch points. A construction
 * spline through those points is intersected with evenly spaced lines, or shifted circles, to find
 * the radii where the sag crosses each multiple of the zone depth dsf. Those radii, with midpoints
 * added by AddMoreSamples, feed a splitter that folds the sag back into one zone at a time and
 * returns one point collection per zone, optionally tilted by a wall angle or bent onto a sphere
 * by WrapToCircle. The builders turn each collection into a spline, join neighbouring zones with
 * wall lines, optionally close the outline and revolve or extrude it, all inside a transaction
 * that is aborted when a helper returns null. Inventor collections are indexed from 1, so [1] is a
 * zone's first point and [Count] its last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Inventor;


namespace ralneDex.Prilarix
{
    /// <summary>
    /// Holds no state between calls; the methods that touch the document reach the Inventor
    /// application through FX64_Utility.InvApp.
    /// </summary>
    class Asphere
    {
        // Outdated method. This method is limited in that it cannot be given more than 8 powers.
        [Obsolete]
        internal static void CreateComplexAsphere(PlanarSketch sketch, double Aperture, double ConicConstant,
            double R0, double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8,
            double dsf = 0.0, int sampleCount = 20)
        {
            // Draws each zone from CreateSplitSplines_complex as a separate smooth spline, with no
            // wall lines between zones and no closing edges, so no solid is produced.
            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create spline");

            try
            {
                List<ObjectCollection> splines = CreateSplitSplines_complex(sketch, Aperture, ConicConstant, R0, a1, a2, a3, a4, a5, a6, a7, a8, dsf, sampleCount);
                ObjectCollection resultingSplines = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                if (splines != null)
                {
                    foreach (ObjectCollection points in splines)
                    {
                        // Collections with fewer than two points, including the empty ones the
                        // helper pads in when the sag skips a zone, are passed over because a fit
                        // spline needs at least two points.
                        if (points.Count > 1)
                            resultingSplines.Add(sketch.SketchSplines.Add(points, SplineFitMethodEnum.kSmoothSplineFit));
                    }
                }
                else
                {
                    // A null list means the helper threw and already logged it, so this call only
                    // abandons the transaction.
                    trans.Abort();
                    return;
                }
                trans.End();
            }
            catch (Exception e)
            {
                // This catch only logs; unlike the profile builders, it does not show the error to
                // the user.
                FX64_Utility.LogException(e, "CreateComplexAsphere");
                trans.Abort();
            }
        }

        /// <summary>
        /// Builds a flat Fresnel profile in four steps: sample the asphere, find the radii where
        /// the sag reaches each multiple of dsf, re-split the surface into zones with
        /// CreateFittedSplitSplines_Planar, and add the zone splines and wall lines to SketchLines.
        /// StartPoint and EndPoint receive the first point of the first zone and the last point of
        /// the last zone, so a caller that passes bCloseProfile false can attach its own closing
        /// geometry.
        /// </summary>
        internal static void CreateFresnelAsphereOnPlane(PlanarSketch sketch, double ApertureRadius, double ConicConstant, double R0,
            double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, double dsf, int sampleCount,
            bool bRevolve, double wallAngle, ref ObjectCollection SketchLines,
            out SketchPoint StartPoint, out SketchPoint EndPoint, bool bCloseProfile = true, bool bFlip = false, double offset = 0)
        {
            // Assigned first so both out parameters have a value on every return path, including
            // the early aborts below.
            StartPoint = EndPoint = null;
            // One transaction spans the whole build, and each helper starts its own transaction
            // while this one is still open.
            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create spline");
            try
            {
                ObjectCollection fitPoints = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                List<double> sampleRadii;
                // Samples r from 0 to ApertureRadius. sampleRadii comes back holding every radius
                // whose sag was not NaN, so its last entry is the largest usable radius.
                fitPoints = CreateFitPoints_BasicAsphere(sketch, ApertureRadius, ConicConstant, R0,
                    a1, a2, a3, a4, a5, a6, a7, a8, sampleCount, out sampleRadii, bFlip, offset);

                // fitPoints is null only when the sampler threw.
                if (fitPoints != null)
                {
                    SketchSpline spline = sketch.SketchSplines.Add(fitPoints, SplineFitMethodEnum.kSmoothSplineFit);
                    // The spline is construction geometry: it is only a reference curve for the
                    // intersections below and is not part of the profile.
                    spline.Construction = true;
                    BSplineCurve2d curve = spline.Geometry;
                    TransientGeometry transGeo = FX64_Utility.InvApp.TransientGeometry;
                    ObjectsEnumerator intPts;
                    bool shootLines = true;
                    Point2d intPt;

                    // The evenly spaced radii are thrown away. Only 0 and the outer radius are
                    // kept, as the two ends of the new sample set.
                    double aperR = sampleRadii.Last();
                    sampleRadii = new List<double>();
                    sampleRadii.Add(0.0);
                    sampleRadii.Add(aperR);

                    // The default flip of -1 draws the sag toward negative X, and bFlip draws it
                    // toward positive X. The same sign is used in every helper, so the search
                    // lines below land on the surface either way.
                    double flip = bFlip ? 1 : -1;

                    // Corrections so that concave lenses with very negative R0 keep the structure of dsf shifted
                    if (R0 < 0)
                        dsf *= -1;

                    // shoot lines to make new initial radii fit the zone structure
                    int i = 1;
                    while (shootLines)
                    {
                        intPts = transGeo.CreateLine2d(transGeo.CreatePoint2d(flip * (dsf * i) - offset, 0), transGeo.CreateUnitVector2d(0, 1)).IntersectWithCurve(curve);
                        // A null enumerator and an empty one both count as no hit, and either ends
                        // the search.
                        if (intPts == null || intPts.Count == 0)
                            shootLines = false;
                        else
                        {
                            // Only the first hit is taken. Its Y is the radius of that zone
                            // boundary.
                            intPt = intPts[1] as Point2d;
                            sampleRadii.Add(intPt.Y);
                        }
                        i++;
                    }

                    // Sorting puts 0, the boundary radii and aperR in order before midpoints are
                    // inserted, so AddMoreSamples pairs true neighbours. Because samples land
                    // exactly on each boundary, the splitter can end one zone and start the next
                    // at the same radius.
                    sampleRadii.Sort();
                    AddMoreSamples(ref sampleRadii, 1);

                    // The dsf passed here already carries the sign change made for R0 < 0.
                    List<ObjectCollection> splines = CreateFittedSplitSplines_Planar(sketch, ConicConstant, ApertureRadius, R0,
                        a1, a2, a3, a4, a5, a6, a7, a8, dsf, sampleRadii, wallAngle, bFlip, offset);
                    if (splines != null)
                    {
                        // Each zone with at least two points becomes a spline. From the second
                        // collection on, a straight wall line joins the last point ([Count]) of
                        // the previous collection to the first point ([1]) of this one.
                        for (int pointCol = 0; pointCol < splines.Count; ++pointCol)
                        {
                            if (splines[pointCol].Count > 1)
                            {
                                SketchLines.Add(sketch.SketchSplines.Add(splines[pointCol], SplineFitMethodEnum.kSmoothSplineFit));
                                if (pointCol > 0)
                                {
                                    SketchLines.Add(sketch.SketchLines.AddByTwoPoints(splines[pointCol - 1][splines[pointCol - 1].Count] as SketchPoint,
                                        splines[pointCol][1] as SketchPoint));
                                }
                            }
                        }
                    }
                    else
                    {
                        trans.Abort();
                        return;
                    }

                    // This step needs at least one zone; an empty list throws here, and the catch
                    // below logs it and aborts.
                    StartPoint = splines[0][1] as SketchPoint;
                    EndPoint = splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint;

                    if (bCloseProfile)
                    {
                        // The bottom of the outline is drawn at X = -2|dsf|, whatever the flip or
                        // offset. The first edge runs from the profile start to that point at the
                        // start's Y. It then becomes revolveAxis, because [Count] is the line just
                        // added.
                        SketchPoint bottomPoint1 = sketch.SketchPoints.Add(transGeo.CreatePoint2d(Math.Abs(dsf) * -2, (splines[0][1] as SketchPoint).Geometry.Y));
                        SketchLines.Add(sketch.SketchLines.AddByTwoPoints(splines[0][1] as SketchPoint, bottomPoint1));
                        SketchLine revolveAxis = SketchLines[SketchLines.Count] as SketchLine;
                        SketchPoint bottomPoint2 = sketch.SketchPoints.Add(transGeo.CreatePoint2d(Math.Abs(dsf) * -2,
                            (splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint).Geometry.Y));
                        // The outer edge drops from the last zone point to X = -2|dsf|, and the
                        // base line closes the loop back to bottomPoint1.
                        SketchLines.Add(sketch.SketchLines.AddByTwoPoints(splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint, bottomPoint2));
                        SketchLines.Add(sketch.SketchLines.AddByTwoPoints(bottomPoint2, bottomPoint1));

                        // The profile is made from every entity in SketchLines, including any the
                        // caller had already put there.
                        Profile profile = sketch.Profiles.AddForSolid(true, SketchLines);
                        // With bRevolve the profile sweeps a full turn about the first bottom
                        // edge. Otherwise the same profile is extruded symmetrically by a distance
                        // of 1.
                        if (bRevolve)
                            (sketch.Parent as PartComponentDefinition).Features.RevolveFeatures.AddFull(profile, revolveAxis, PartFeatureOperationEnum.kJoinOperation);
                        else
                        {
                            ExtrudeDefinition newExtrudeDefinition = (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.CreateExtrudeDefinition(profile, PartFeatureOperationEnum.kJoinOperation);
                            newExtrudeDefinition.SetDistanceExtent(1, PartFeatureExtentDirectionEnum.kSymmetricExtentDirection);
                            (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.Add(newExtrudeDefinition);
                        }
                    }
                }
                else
                {
                    trans.Abort();
                    return;
                }

                trans.End();
            }
            catch (Exception e)
            {
                // Unlike the helpers, this catch also shows the full exception text to the user
                // before aborting.
                FX64_Utility.LogException(e, "CreateFresnelAsphereOnPlane");
                MessageBox.Show(e.ToString());
                trans.Abort();
            }
        }

        /// <summary>
        /// Sphere variant in which the zone boundaries come from circles instead of lines. The
        /// spline is intersected with copies of a circle of radius |sphereRadius| whose centre
        /// moves by dsf per step, so each zone boundary follows the sphere rather than a flat
        /// plane. It takes no flip, offset or wall angle, and it always closes the profile with an
        /// arc on that sphere shifted by 2*dsf.
        /// </summary>
        [Obsolete]
        internal static void FresnelAsphereOnSphere_AxialProjection(PlanarSketch sketch, double Aperture, double ConicConstant, double R0,
            double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, double sphereRadius, double dsf, int sampleCount, bool bRevolve)
        {
            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create spline");
            try
            {
                ObjectCollection fitPoints = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                List<double> sampleRadii;
                // Called without bFlip or offset, so the fit points sit at X = -sag.
                fitPoints = CreateFitPoints_BasicAsphere(sketch, Aperture, ConicConstant, R0,
                    a1, a2, a3, a4, a5, a6, a7, a8, sampleCount, out sampleRadii);
                if (fitPoints != null)
                {
                    SketchSpline spline = sketch.SketchSplines.Add(fitPoints, SplineFitMethodEnum.kSmoothSplineFit);
                    spline.Construction = true;
                    Circle sphereCurve;
                    TransientGeometry transGeo = FX64_Utility.InvApp.TransientGeometry;
                    ObjectsEnumerator intPts = null;
                    bool shootLines = true;
                    Point intPt;

                    double aperR = sampleRadii.Last();
                    sampleRadii = new List<double>();
                    sampleRadii.Add(0.0);
                    sampleRadii.Add(aperR);

                    // shoot lines to make new initial radii fit the zone structure
                    int i = 1;
                    SketchPoint origin;
                    while (shootLines)
                    {
                        // Each pass adds a construction point and a construction circle to the
                        // sketch. It also builds the transient circle in the XY plane, which is
                        // the one actually intersected with the spline's 3D geometry.
                        origin = sketch.SketchPoints.Add(transGeo.CreatePoint2d(-sphereRadius - dsf * i, 0), true);
                        sketch.SketchCircles.AddByCenterRadius(origin, Math.Abs(sphereRadius)).Construction = true;
                        sphereCurve = transGeo.CreateCircle(transGeo.CreatePoint(-sphereRadius - dsf * i, 0, 0), transGeo.CreateVector(0, 0, 1).AsUnitVector(), Math.Abs(sphereRadius));
                        intPts = transGeo.CurveCurveIntersection(spline.Geometry3d, sphereCurve);
                        if (intPts == null || intPts.Count == 0)
                            shootLines = false;
                        else
                        {
                            intPt = intPts[1] as Point;
                            sampleRadii.Add(intPt.Y);
                            // A marker point on the Y axis records each boundary radius in the
                            // sketch.
                            sketch.SketchPoints.Add(transGeo.CreatePoint2d(0, intPt.Y), true);
                        }
                        i++;
                    }

                    sampleRadii.Sort();
                    AddMoreSamples(ref sampleRadii, 1);

                    // shift and limit intialR
                    List<ObjectCollection> splines = CreateFittedSplitSplines_Sphere_Axial(sketch, ConicConstant, R0,
                        a1, a2, a3, a4, a5, a6, a7, a8, sphereRadius, dsf, sampleRadii);
                    ObjectCollection resultingSplines = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                    if (splines != null)
                    {
                        for (int pointCol = 0; pointCol < splines.Count; ++pointCol)
                        {
                            if (splines[pointCol].Count > 1)
                            {
                                // A zone that fails to draw is logged and ends the loop. Later
                                // zones are not drawn, but the closing edges below still use the
                                // last collection.
                                try
                                {
                                    resultingSplines.Add(sketch.SketchSplines.Add(splines[pointCol], SplineFitMethodEnum.kSmoothSplineFit));
                                    if (pointCol > 0)
                                    {
                                        resultingSplines.Add(sketch.SketchLines.AddByTwoPoints(splines[pointCol - 1][splines[pointCol - 1].Count] as SketchPoint,
                                            splines[pointCol][1] as SketchPoint));
                                    }
                                }
                                catch (Exception e)
                                {
                                    FX64_Utility.LogException(e, "FresnelAsphereOnSphere_AxialProjection");
                                    break;
                                }
                            }
                        }

                        // Here the bottom sits at X = -2*dsf without taking the absolute value.
                        // The edge to it is picked up as revolveAxis, being the last item added.
                        SketchPoint bottomPoint1 = sketch.SketchPoints.Add(transGeo.CreatePoint2d(dsf * -2, (splines[0][1] as SketchPoint).Geometry.Y));
                        resultingSplines.Add(sketch.SketchLines.AddByTwoPoints(splines[0][1] as SketchPoint, bottomPoint1));
                        SketchLine revolveAxis = resultingSplines[resultingSplines.Count] as SketchLine;

                        // The outer edge ends where the line through the last zone point,
                        // direction (1, 0), meets the sphere circle centred at X = -sphereRadius -
                        // 2*dsf. GetSphereOffset returns the size of the nearer hit's X, hence the
                        // minus sign.
                        Circle2d circle = transGeo.CreateCircle2d(transGeo.CreatePoint2d(-sphereRadius - dsf * 2, 0), Math.Abs(sphereRadius));
                        Line2d verticalLine = transGeo.CreateLine2d((splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint).Geometry,
                            transGeo.CreateUnitVector2d(1, 0));
                        SketchPoint bottomPoint2 = sketch.SketchPoints.Add(transGeo.CreatePoint2d(-GetSphereOffset(circle, verticalLine),
                            (splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint).Geometry.Y));
                        resultingSplines.Add(sketch.SketchLines.AddByTwoPoints(splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint, bottomPoint2));

                        origin = sketch.SketchPoints.Add(transGeo.CreatePoint2d(-sphereRadius - dsf * 2, 0));

                        // The base is an arc about that same centre, from bottomPoint1 to
                        // bottomPoint2, drawn counter-clockwise because the last argument is true.
                        resultingSplines.Add(sketch.SketchArcs.AddByCenterStartEndPoint(origin, bottomPoint1, bottomPoint2, true));

                        Profile profile = sketch.Profiles.AddForSolid(true, resultingSplines);
                        if (bRevolve)
                            (sketch.Parent as PartComponentDefinition).Features.RevolveFeatures.AddFull(profile, revolveAxis, PartFeatureOperationEnum.kJoinOperation);
                        else
                        {
                            ExtrudeDefinition newExtrudeDefinition = (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.CreateExtrudeDefinition(profile, PartFeatureOperationEnum.kJoinOperation);
                            newExtrudeDefinition.SetDistanceExtent(1, PartFeatureExtentDirectionEnum.kSymmetricExtentDirection);
                            (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.Add(newExtrudeDefinition);
                        }
                    }
                    else
                    {
                        trans.Abort();
                        return;
                    }
                }
                else
                {
                    trans.Abort();
                    return;
                }

                trans.End();
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, "FresnelAsphereOnSphere_AxialProjection");
                MessageBox.Show(e.ToString());
                // This catch ends the transaction rather than aborting it, so the entities made
                // before the failure stay in the document.
                trans.End();
            }
        }

        /// <summary>
        /// Follows the same flow as CreateFresnelAsphereOnPlane, with two differences. The splitter
        /// bends every zone point onto a sphere of radius sphereRadius with WrapToCircle, and the
        /// closing base is an arc on that sphere. Zone boundaries are still found with flat lines
        /// at multiples of dsf, because the wrap is applied to each point after the split, not
        /// during the search.
        /// </summary>
        internal static void FresnelAsphereOnSphere_RadialWrap(PlanarSketch sketch, double ApertureRadius, double ConicConstant, double R0,
            double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, double sphereRadius, double dsf, int sampleCount, bool bRevolve, double wallAngle,
            ref ObjectCollection SketchLines, out SketchPoint StartPoint, out SketchPoint EndPoint,
            bool bCloseProfile = true, bool bFlip = false, double offset = 0)
        {
            StartPoint = EndPoint = null;
            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create spline");
            try
            {
                ObjectCollection fitPoints = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                List<double> sampleRadii;
                fitPoints = CreateFitPoints_BasicAsphere(sketch, ApertureRadius, ConicConstant, R0,
                            a1, a2, a3, a4, a5, a6, a7, a8, sampleCount, out sampleRadii, bFlip, offset);
                if (fitPoints != null)
                {
                    SketchSpline spline = sketch.SketchSplines.Add(fitPoints, SplineFitMethodEnum.kSmoothSplineFit);
                    spline.Construction = true;
                    BSplineCurve2d curve = spline.Geometry;
                    TransientGeometry transGeo = FX64_Utility.InvApp.TransientGeometry;
                    ObjectsEnumerator intPts;
                    bool shootLines = true;
                    Point2d intPt;

                    // The flip and the sign change on dsf for R0 < 0 match the planar builder, so
                    // the search lines meet the sag at i*dsf for either sign of R0.
                    double flip = bFlip ? 1 : -1;

                    // Corrections so that concave lenses with very negative R0 keep the structure of dsf shifted
                    if (R0 < 0)
                        dsf *= -1;

                    double aperR = sampleRadii.Last();
                    sampleRadii = new List<double>();
                    sampleRadii.Add(0.0);
                    sampleRadii.Add(aperR);

                    // The construction circle centred at X = flip*(sphereRadius + dsf) - offset is
                    // only added to the sketch. Nothing below reads it, and origin is reassigned
                    // before its next use.
                    SketchPoint origin = sketch.SketchPoints.Add(transGeo.CreatePoint2d(flip * (sphereRadius + dsf) - offset, 0), true);
                    sketch.SketchCircles.AddByCenterRadius(origin, Math.Abs(sphereRadius)).Construction = true;

                    // shoot lines to make new initial radii fit the zone structure
                    int i = 1;
                    // Line i meets the unwrapped spline where the sag equals i*dsf, exactly as in
                    // the planar builder.
                    while (shootLines)
                    {
                        intPts = transGeo.CreateLine2d(transGeo.CreatePoint2d(flip * (dsf * i) - offset, 0), transGeo.CreateUnitVector2d(0, 1)).IntersectWithCurve(curve);
                        if (intPts == null || intPts.Count == 0)
                            shootLines = false;
                        else
                        {
                            intPt = intPts[1] as Point2d;
                            sampleRadii.Add(intPt.Y);
                        }
                        i++;
                    }

                    sampleRadii.Sort();
                    AddMoreSamples(ref sampleRadii, 1);

                    // The wrap happens inside this helper, so sampleRadii are still unwrapped
                    // radii along the surface.
                    List<ObjectCollection> splines = CreateFittedSplitSplines_Sphere_Radial(sketch, ConicConstant, ApertureRadius, R0,
                        a1, a2, a3, a4, a5, a6, a7, a8, sphereRadius, dsf, sampleRadii, wallAngle, bFlip, offset);
                    if (splines != null)
                    {
                        for (int pointCol = 0; pointCol < splines.Count; ++pointCol)
                        {
                            if (splines[pointCol].Count > 1)
                            {
                                SketchLines.Add(sketch.SketchSplines.Add(splines[pointCol], SplineFitMethodEnum.kSmoothSplineFit));
                                if (pointCol > 0)
                                {
                                    SketchLines.Add(sketch.SketchLines.AddByTwoPoints(splines[pointCol - 1][splines[pointCol - 1].Count] as SketchPoint,
                                        splines[pointCol][1] as SketchPoint));
                                }
                            }
                        }
                    }
                    else
                    {
                        trans.Abort();
                        return;
                    }

                    StartPoint = splines[0][1] as SketchPoint;
                    EndPoint = splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint;

                    if (bCloseProfile)
                    {
                        // For a positive sphereRadius the centre sits at X = -sphereRadius -
                        // 2|dsf|, so the circle passes through X = -2|dsf| at Y = 0. Example:
                        // sphereRadius 50 and dsf 0.1 put the centre at -50.2; at Y = 0 the hits
                        // are -0.2 and -100.2, and the nearer one matches bottomPoint1.
                        if (sphereRadius > 0)
                        {
                            SketchPoint bottomPoint1 = sketch.SketchPoints.Add(transGeo.CreatePoint2d(Math.Abs(dsf) * -2, (splines[0][1] as SketchPoint).Geometry.Y));
                            SketchLines.Add(sketch.SketchLines.AddByTwoPoints(splines[0][1] as SketchPoint, bottomPoint1));
                            SketchLine revolveAxis = SketchLines[SketchLines.Count] as SketchLine;
                            Circle2d circle = transGeo.CreateCircle2d(transGeo.CreatePoint2d(-sphereRadius - Math.Abs(dsf) * 2, 0), Math.Abs(sphereRadius));
                            Line2d verticalLine = transGeo.CreateLine2d((splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint).Geometry,
                                transGeo.CreateUnitVector2d(1, 0));
                            SketchPoint bottomPoint2 = sketch.SketchPoints.Add(transGeo.CreatePoint2d(-GetSphereOffset(circle, verticalLine),
                                (splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint).Geometry.Y));
                            SketchLines.Add(sketch.SketchLines.AddByTwoPoints(splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint, bottomPoint2));

                            origin = sketch.SketchPoints.Add(transGeo.CreatePoint2d(-sphereRadius - Math.Abs(dsf) * 2, 0));

                            SketchLines.Add(sketch.SketchArcs.AddByCenterStartEndPoint(origin, bottomPoint1, bottomPoint2, true));

                            Profile profile = sketch.Profiles.AddForSolid(true, SketchLines);
                            if (bRevolve)
                                (sketch.Parent as PartComponentDefinition).Features.RevolveFeatures.AddFull(profile, revolveAxis, PartFeatureOperationEnum.kJoinOperation);
                            else
                            {
                                ExtrudeDefinition newExtrudeDefinition = (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.CreateExtrudeDefinition(profile, PartFeatureOperationEnum.kJoinOperation);
                                newExtrudeDefinition.SetDistanceExtent(1, PartFeatureExtentDirectionEnum.kSymmetricExtentDirection);
                                (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.Add(newExtrudeDefinition);
                            }
                        }
                        else
                        {
                            // For a negative sphereRadius the centre X = -sphereRadius - 2|dsf| is
                            // positive, and bottomPoint2 takes the left root, centre.X - sqrt(R^2
                            // - y^2), at the end point's Y. Example: sphereRadius -20, dsf 0.1 and
                            // end Y 5 give a centre of 19.8 and sqrt(375) ≈ 19.365, so X ≈ 0.435.
                            // At Y = 0 the same formula gives -0.2, which is bottomPoint1.
                            SketchPoint bottomPoint1 = sketch.SketchPoints.Add(transGeo.CreatePoint2d(Math.Abs(dsf) * -2, (splines[0][1] as SketchPoint).Geometry.Y));
                            SketchLines.Add(sketch.SketchLines.AddByTwoPoints(splines[0][1] as SketchPoint, bottomPoint1));
                            SketchLine revolveAxis = SketchLines[SketchLines.Count] as SketchLine;
                            Circle2d circle = transGeo.CreateCircle2d(transGeo.CreatePoint2d(-sphereRadius - Math.Abs(dsf) * 2, 0), Math.Abs(sphereRadius));
                            Line2d verticalLine = transGeo.CreateLine2d((splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint).Geometry,
                                transGeo.CreateUnitVector2d(1, 0));
                            SketchPoint bottomPoint2 = sketch.SketchPoints.Add(transGeo.CreatePoint2d(circle.Center.X - Math.Sqrt(circle.Radius * circle.Radius
                                - Math.Pow((splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint).Geometry.Y, 2)),
                                (splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint).Geometry.Y));
                            SketchLines.Add(sketch.SketchLines.AddByTwoPoints(splines[splines.Count - 1][splines[splines.Count - 1].Count] as SketchPoint, bottomPoint2));

                            origin = sketch.SketchPoints.Add(transGeo.CreatePoint2d(-sphereRadius - Math.Abs(dsf) * 2, 0));

                            // This arc runs clockwise (false), the opposite sense to the
                            // positive-radius branch.
                            SketchLines.Add(sketch.SketchArcs.AddByCenterStartEndPoint(origin, bottomPoint1, bottomPoint2, false));

                            Profile profile = sketch.Profiles.AddForSolid(true, SketchLines);
                            if (bRevolve)
                                (sketch.Parent as PartComponentDefinition).Features.RevolveFeatures.AddFull(profile, revolveAxis, PartFeatureOperationEnum.kJoinOperation);
                            else
                            {
                                ExtrudeDefinition newExtrudeDefinition = (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.CreateExtrudeDefinition(profile, PartFeatureOperationEnum.kJoinOperation);
                                newExtrudeDefinition.SetDistanceExtent(1, PartFeatureExtentDirectionEnum.kSymmetricExtentDirection);
                                (sketch.Parent as PartComponentDefinition).Features.ExtrudeFeatures.Add(newExtrudeDefinition);
                            }
                        }
                    }
                }
                else
                {
                    trans.Abort();
                    return;
                }

                trans.End();

            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, "FresnelAsphereOnSphere_RadialWrap");
                MessageBox.Show(e.ToString());
                // As in the axial variant, the catch ends the transaction instead of aborting it.
                trans.End();
            }
        }

        /// <summary>
        /// Inserts addtionalSamplesPerSection evenly spaced values into each gap between
        /// neighbouring entries, which callers sort first. numSamples is read before anything is
        /// appended, so the loop walks only the original entries while new values go to the end,
        /// and the final sort puts them in place. Example: [0, 1, 3] with 1 becomes [0, 0.5, 1, 2,
        /// 3]. A list of fewer than two entries is only sorted, and equal neighbours add copies of
        /// themselves.
        /// </summary>
        private static void AddMoreSamples(ref List<double> sampleRadii, int addtionalSamplesPerSection)
        {
            int numSamples = sampleRadii.Count;
            double radiusStep;
            for (int s = 1; s < numSamples; ++s)
            {
                radiusStep = (sampleRadii[s] - sampleRadii[s - 1]) / (addtionalSamplesPerSection + 1);
                for (int i = 1; i <= addtionalSamplesPerSection; ++i)
                {
                    sampleRadii.Add(sampleRadii[s - 1] + radiusStep * i);
                }
            }
            sampleRadii.Sort();
        }

        /// <summary>
        /// Samples sampleCount + 1 radii from 0, in steps of Aperture/sampleCount, and adds a
        /// sketch point for each at X = sag*flip - offset, Y = r; sampleRadii receives the same
        /// radii. Sampling stops at the first NaN, for example once (1 + k)r^2/R0^2 exceeds 1 and
        /// the square root has no real value, so the points may end short of Aperture. Returns null
        /// if anything throws.
        /// </summary>
        private static ObjectCollection CreateFitPoints_BasicAsphere(PlanarSketch sketch, double Aperture, double ConicConstant, double R0,
            double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, int sampleCount, out List<double> sampleRadii,
            bool bFlip = false, double offset = 0)
        {
            ObjectCollection points = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create points");
            sampleRadii = new List<double>();
            double flip = bFlip ? 1 : -1;
            try
            {
                // Example: Aperture 10 and sampleCount 20 give a step of 0.5 and radii 0, 0.5, ...
                // up to 10, built by repeated addition.
                double Diam = Aperture / sampleCount;

                double z0 = 0;
                Point2d point = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
                double r = 0;
                double ZR = 0;
                for (int i = 0; i <= sampleCount; i++)
                {
                    // Basic aspheres
                    // Zr = Conics + ax^2 + bx^4 ...
                    // Conics = cr^2/(1 + sqrt(1- (1+k)c^2r^2))
                    // where
                    // a = asphe-1 = A
                    // b = asphe-2 = B
                    // c = 1/R0
                    // k = b1 = ConicConstant

                    double conics = r * r / (R0 * (1 + Math.Sqrt(1 - (1 + ConicConstant) * (r * r) / (R0 * R0))));
                    // Example: R0 10, k 0 and r 2 give conics = 4 / (10 * (1 + sqrt(0.96))) ≈ 4 /
                    // 19.80 ≈ 0.202. At r = 0 the sag is 0 for any nonzero R0.
                    ZR = a1 * Math.Pow(r, 2) + a2 * Math.Pow(r, 4) + a3 * Math.Pow(r, 6) + a4 * Math.Pow(r, 8) + a5 * Math.Pow(r, 10) + a6 * Math.Pow(r, 12) + a7 * Math.Pow(r, 14) + a8 * Math.Pow(r, 16);
                    z0 = conics + ZR;


                    // With bFlip false the flip is -1, so a sag of 0.202 lands at X = -0.202 -
                    // offset.
                    point.X = z0 * flip - offset;
                    point.Y = r;
                    // The NaN check comes after the point is built but before it is stored, so a
                    // failed sample is never added.
                    if (double.IsNaN(r) || double.IsNaN(z0))
                        break;
                    sampleRadii.Add(r);
                    points.Add(sketch.SketchPoints.Add(point));
                    r += Diam;
                }

                trans.End();
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, "CreateFitPoints_BasicAsphere");
                points = null;
                trans.Abort();
            }

            return points;
        }

        /// <summary>
        /// Splits the sag into zones on evenly spaced radii, without the boundary-aligned radii the
        /// fitted splitters use. The zone depth is fixed at 0.02, because the dsf argument is
        /// overwritten below. X is always minus the folded depth, with no flip or offset.
        /// </summary>
        [Obsolete]
        private static List<ObjectCollection> CreateSplitSplines_complex(PlanarSketch sketch, double Aperture, double ConicConstant, double R0,
            double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8,
            double dsf = 0.0, int sampleCount = 20)
        {
            List<ObjectCollection> splines = new List<ObjectCollection>();
            ObjectCollection points;
            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create points");
            int splineCounter = 0;
            int actSpline = 0;

            try
            {
                // dsf
                dsf = 0.02;

                double Diam = Aperture / sampleCount;

                double z0 = 0;
                Point2d point = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
                double r = 0;
                double ZR = 0;
                for (int i = 0; i <= sampleCount; i++)
                {
                    // Basic aspheres
                    // Zr = Conics + ax^2 + bx^4 ...
                    // Conics = cr^2/(1 + sqrt(1- (1+k)c^2r^2))
                    // where
                    // a = asphe-1 = A
                    // b = asphe-2 = B
                    // c = 1/R0
                    // k = b1 = ConicConstant

                    double conics = r * r / (R0 * (1 + Math.Sqrt(1 - (1 + ConicConstant) * (r * r) / (R0 * R0))));
                    ZR = a1 * Math.Pow(r, 2) + a2 * Math.Pow(r, 4) + a3 * Math.Pow(r, 6) + a4 * Math.Pow(r, 8) + a5 * Math.Pow(r, 10) + a6 * Math.Pow(r, 12) + a7 * Math.Pow(r, 14) + a8 * Math.Pow(r, 16);
                    z0 = conics + ZR;

                    // A sag at or below dsf, including any negative sag, is added to the current
                    // zone without folding.
                    if (z0 > dsf)
                    {
                        // split        
                        actSpline = (int)Math.Floor(z0 / dsf);
                        // On entering a new zone, the zone being left gets one more point at depth
                        // z%dsf + dsf, past its own bottom. Example with dsf 0.02: a sag of 0.025
                        // in zone 0 gives actSpline 1 and a closing point at X = -0.025 in zone 0,
                        // and the same radius then starts zone 1 at X = -0.005. The --i gives the
                        // loop one extra pass for each zone change, while r still advances by Diam
                        // at the end of this pass.
                        if (actSpline > splineCounter)
                        {
                            // fit last point to be on the border
                            --i;
                            z0 = z0 % dsf + dsf;

                            point.X = -z0;
                            point.Y = r;
                            if (double.IsNaN(r))
                                break;

                            if (double.IsNaN(z0))
                                break;
                            // Appends empty collections until splineCounter is a valid index, so a
                            // jump over several zones leaves empty ones in between.
                            for (; splines.Count <= splineCounter; )
                            {
                                points = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                                splines.Add(points);
                            }
                            splines[splineCounter].Add(sketch.SketchPoints.Add(point));

                            // splineCounter moves to the new zone. The fold that follows turns
                            // z%dsf + dsf back into z%dsf for the first point of that zone.
                            splineCounter = actSpline;
                        }
                        z0 %= dsf;
                    }

                    point.X = -z0;
                    point.Y = r;
                    if (double.IsNaN(r))
                        break;

                    if (double.IsNaN(z0))
                        break;
                    for (; splines.Count <= splineCounter;)
                    {
                        points = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                        splines.Add(points);
                    }
                    splines[splineCounter].Add(sketch.SketchPoints.Add(point));

                    r += Diam;
                }

                trans.End();
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, "CreateSplitSplines_complex");
                splines = null;
                trans.Abort();
            }

            return splines;
        }

        /// <summary>
        /// Walks sampleDistances in order, folds each sag into its zone, and returns one point
        /// collection per zone. The zone index is floor(sag/dsf). When it rises, the zone being
        /// left gets a closing point and the new zone opens at the same radius; with samples on the
        /// boundaries these sit at depth about dsf and about 0, so each wall spans one dsf in X.
        /// Every point of zone n is moved outward in Y by n*dsf*tan(wallAngle), which tilts each
        /// wall by wallAngle from the axis. Stops at the first point whose shifted Y reaches
        /// ApertureRadius.
        /// </summary>
        private static List<ObjectCollection> CreateFittedSplitSplines_Planar(PlanarSketch sketch, double ConicConstant, double ApertureRadius, double R0,
            double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8,
            double dsf, List<double> sampleDistances, double wallAngle, bool bFlip = false, double offset = 0)
        {
            List<ObjectCollection> splines = new List<ObjectCollection>();
            ObjectCollection points;
            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create points");
            int splineCounter = 0;
            int actSpline = 0;

            // margin for numeric error
            double errMarg = Math.Abs(dsf) / 20;
            double flip = bFlip ? 1 : -1;

            try
            {
                // Example: wallAngle 5 gives tan ≈ 0.0875, so zone 3 with dsf 0.1 moves out by 0.1
                // * 3 * 0.0875 ≈ 0.026.
                double WallShift = Math.Tan(wallAngle / 180 * Math.PI);
                double z0 = 0;
                Point2d point = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
                double r = 0;
                double ZR = 0;
                for (int dist = 0; dist < sampleDistances.Count; dist++)
                {
                    // Basic aspheres
                    // Zr = Conics + ax^2 + bx^4 ...
                    // Conics = cr^2/(1 + sqrt(1- (1+k)c^2r^2))
                    // where
                    // a = asphe-1 = A
                    // b = asphe-2 = B
                    // c = 1/R0
                    // k = b1 = ConicConstant
                    r = sampleDistances[dist];

                    double conics = r * r / (R0 * (1 + Math.Sqrt(1 - (1 + ConicConstant) * (r * r) / (R0 * R0))));
                    ZR = a1 * Math.Pow(r, 2) + a2 * Math.Pow(r, 4) + a3 * Math.Pow(r, 6) + a4 * Math.Pow(r, 8) + a5 * Math.Pow(r, 10) + a6 * Math.Pow(r, 12) + a7 * Math.Pow(r, 14) + a8 * Math.Pow(r, 16);
                    z0 = conics + ZR;

                    // Calculate the zone from current z0 value
                    actSpline = (int)Math.Floor(z0 / dsf);
                    // A remainder within errMarg (|dsf|/20, so 0.005 for dsf 0.1) of a full dsf
                    // means the sag lies on a boundary but rounded just below it. For example,
                    // 0.2999 with dsf 0.1 gives floor 2 and a remainder of about 0.1, and the zone
                    // is bumped so the split happens at this radius. Floor and C#'s sign-keeping %
                    // let a negative sag with a negative dsf still give a non-negative zone, and
                    // the Abs calls make the test work for both signs.
                    if (Math.Abs(Math.Abs(z0 % dsf) - Math.Abs(dsf)) < errMarg) // catch sharp teeth at z = dsf
                    {
                        if (actSpline == splineCounter)
                            ++actSpline;
                    }

                    if (actSpline > splineCounter)
                    {
                        z0 %= dsf;
                        // If the sag rounded just above the boundary, the remainder is near 0 and
                        // dsf is added. If it rounded just below, the remainder is already about
                        // dsf and is kept. Either way the closing point sits at depth ≈ dsf.
                        if (Math.Abs(Math.Abs(z0 % dsf) - Math.Abs(dsf)) > errMarg) // catch sharp threshold for z0 = 0
                            z0 += dsf;

                        point.X = z0 * flip - offset; // this determines where the ssplines are to be split
                        // The closing point belongs to the zone being left, so its Y uses that
                        // zone's wall shift, from splineCounter before the update.
                        point.Y = r + dsf * splineCounter * WallShift;
                        if (double.IsNaN(r))
                            break;

                        if (double.IsNaN(z0))
                            break;
                        for (; splines.Count <= splineCounter;)
                        {
                            points = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                            splines.Add(points);
                        }
                        splines[splineCounter].Add(sketch.SketchPoints.Add(point));

                        // Once a closing point reaches the aperture, no further zone is opened.
                        if (point.Y >= ApertureRadius)
                            break;
                        splineCounter = actSpline;
                    }
                    // For a sample that stays in its zone, this folds the full sag into one zone
                    // depth. After a zone change it turns remainder + dsf back into the remainder.
                    z0 %= dsf;

                    // catch sharp threshold for z0 = 0
                    if (Math.Abs(Math.Abs(z0 % dsf) - Math.Abs(dsf)) < errMarg)
                        z0 -= dsf;
                    // A remainder just below dsf has been brought down to about 0 above, so a new
                    // zone opens at its flat face. Y uses the updated splineCounter, which puts
                    // the new zone's first point dsf*tan(wallAngle) further out than the previous
                    // closing point at the same r, while X differs by about dsf.
                    point.X = z0 * flip - offset; // this determines where the ssplines are to be split
                    point.Y = r + dsf * splineCounter * WallShift;
                    if (double.IsNaN(r))
                        break;

                    if (double.IsNaN(z0))
                        break;
                    for (; splines.Count <= splineCounter;)
                    {
                        points = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                        splines.Add(points);
                    }
                    splines[splineCounter].Add(sketch.SketchPoints.Add(point));

                    // stop if you reached the aperture radius
                    if (point.Y >= ApertureRadius)
                    {
                        // remove the zone unless it has at least 2 points
                        if (splines[splineCounter].Count >= 2)
                            break;
                        // At the aperture, a last zone holding only this single point cannot form
                        // a spline, so it is removed before stopping.
                        splines.RemoveAt(splineCounter);
                        break;
                    }
                }

                trans.End();
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, "CreateFittedSplitSplines_Planar");
                splines = null;
                trans.Abort();
            }

            return splines;
        }

        /// <summary>
        /// Splits the sag against a sphere instead of flat planes. The boundary for zone n at
        /// radius r is intsecY + n*dsf, where intsecY is the axial distance from GetSphereOffset to
        /// a circle of radius |sphereRadius| centred at X = -sphereRadius - dsf. Each point's X is
        /// minus (sag - n*dsf), with no % folding, no wall tilt and no aperture stop.
        /// </summary>
        [Obsolete]
        private static List<ObjectCollection> CreateFittedSplitSplines_Sphere_Axial(PlanarSketch sketch, double ConicConstant, double R0,
            double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, double sphereRadius,
            double dsf, List<double> sampleDistances)
        {
            List<ObjectCollection> splines = new List<ObjectCollection>();
            ObjectCollection points;
            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create points");
            int splineCounter = 0;
            int actSpline = 0;
            TransientGeometry transGeo = FX64_Utility.InvApp.TransientGeometry;
            // Example: sphereRadius 50 and dsf 0.1 centre the circle at -50.1. At r = 0 the hits
            // are -0.1 and -100.1, so intsecY is 0.1.
            Circle2d circle = transGeo.CreateCircle2d(transGeo.CreatePoint2d(-sphereRadius - dsf, 0), Math.Abs(sphereRadius));
            Line2d verticalLine;
            double intsecY = 0;

            // A sag within epsilon of a boundary counts as past it, so a sample lying on a
            // boundary goes into the next zone.
            double epsilon = 0.00005;
            try
            {
                double z0 = 0;
                Point2d point = transGeo.CreatePoint2d(0, 0);
                double r = 0;
                double ZR = 0;
                for (int dist = 0; dist < sampleDistances.Count; dist++)
                {
                    // Basic aspheres
                    // Zr = Conics + ax^2 + bx^4 ...
                    // Conics = cr^2/(1 + sqrt(1- (1+k)c^2r^2))
                    // where
                    // a = asphe-1 = A
                    // b = asphe-2 = B
                    // c = 1/R0
                    // k = b1 = ConicConstant
                    r = sampleDistances[dist];
                    double conics = r * r / (R0 * (1 + Math.Sqrt(1 - (1 + ConicConstant) * (r * r) / (R0 * R0))));
                    ZR = a1 * Math.Pow(r, 2) + a2 * Math.Pow(r, 4) + a3 * Math.Pow(r, 6) + a4 * Math.Pow(r, 8) + a5 * Math.Pow(r, 10) + a6 * Math.Pow(r, 12) + a7 * Math.Pow(r, 14) + a8 * Math.Pow(r, 16);
                    z0 = conics + ZR;

                    // Named verticalLine, but its direction is (1, 0), so it runs parallel to X at
                    // height r.
                    verticalLine = transGeo.CreateLine2d(transGeo.CreatePoint2d(0, r), transGeo.CreateUnitVector2d(1, 0));
                    intsecY = GetSphereOffset(circle, verticalLine);

                    // A NaN distance means the line missed the circle, which happens once r
                    // exceeds |sphereRadius|, and sampling stops there.
                    if (double.IsNaN(intsecY) || double.IsNaN(r) || double.IsNaN(z0))
                        break;


                    // actSpline ends as the first n for which the sag is below intsecY + n*dsf by
                    // more than epsilon. Example: intsecY 0.1, dsf 0.1 and sag 0.25 pass n = 0
                    // (0.1) and n = 1 (0.2), and n = 2 (0.3) stops, so actSpline is 2.
                    for (actSpline = 0; (z0 > (intsecY + actSpline * dsf)) || Math.Abs(z0 - (intsecY + actSpline * dsf)) < epsilon; ++actSpline)
                    {
                    }

                    // On a zone rise, the zone being left gets a closing point at sag minus its
                    // own n*dsf, reaching past its boundary to this radius.
                    if (actSpline > splineCounter)
                    {
                        double zr = z0;
                        zr -= splineCounter * dsf;

                        point.X = -zr;
                        point.Y = r;
                        for (; splines.Count <= splineCounter;)
                        {
                            points = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                            splines.Add(points);
                        }
                        splines[splineCounter].Add(sketch.SketchPoints.Add(point));
                    }
                    // Unlike the other splitters, splineCounter is set on every sample, so it can
                    // also drop to a lower zone if the sag falls.
                    splineCounter = actSpline;
                    z0 -= splineCounter * dsf;

                    point.X = -z0;
                    point.Y = r;
                    for (; splines.Count <= splineCounter;)
                    {
                        points = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                        splines.Add(points);
                    }
                    splines[splineCounter].Add(sketch.SketchPoints.Add(point));
                }

                trans.End();
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, "CreateFittedSplitSplines_Sphere_Axial");
                splines = null;
                trans.Abort();
            }

            return splines;
        }

        /// <summary>
        /// Intersects the line with the circle. With two or more hits it returns the smallest |X|,
        /// with one hit (a tangent) it returns that hit's signed X, and with none it returns NaN.
        /// The profile builders negate the result to place a point on the near side. Example:
        /// centre (-12, 0), radius 10 and a line at Y = 6 give hits at -4 and -20, so the result is
        /// 4.
        /// </summary>
        internal static double GetSphereOffset(Circle2d circle, Line2d verticalLine)
        {
            ObjectsEnumerator intPts = verticalLine.IntersectWithCurve(circle);
            if (intPts != null && intPts.Count > 0)
            {
                if (intPts.Count > 1)
                    return intPts.Cast<Point2d>().Min(pt => Math.Abs(pt.X));
                else
                    return (intPts[1] as Point2d).X;
            }
            return double.NaN;
        }

        /// <summary>
        /// Uses the same zone logic as CreateFittedSplitSplines_Planar, including the boundary
        /// tolerance, the aperture stop and the removal of a lone last point. The difference is
        /// that every point goes through WrapToCircle before it is stored. The unwrapped radius is
        /// first shifted by wall*dsf*n for zone n and then bent onto the sphere, so the aperture
        /// tests compare the wrapped Y with ApertureRadius.
        /// </summary>
        private static List<ObjectCollection> CreateFittedSplitSplines_Sphere_Radial(PlanarSketch sketch, double ConicConstant, double ApertureRadius, double R0,
            double a1, double a2, double a3, double a4, double a5, double a6, double a7, double a8, double sphereRadius,
            double dsf, List<double> sampleDistances, double wallAngle, bool bFlip = false, double offset = 0)
        {
            List<ObjectCollection> splines = new List<ObjectCollection>();
            ObjectCollection points;
            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create points");
            int splineCounter = 0;
            int actSpline = 0;

            // margin for numeric error
            double errMarg = Math.Abs(dsf) / 20;
            double flip = bFlip ? 1 : -1;

            double wall = Math.Tan(wallAngle / 180 * Math.PI);
            try
            {
                double z0 = 0;
                double r0 = 0;
                Point2d point = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
                double r = 0;
                double ZR = 0;
                for (int dist = 0; dist < sampleDistances.Count; dist++)
                {
                    // Basic aspheres
                    // Zr = Conics + ax^2 + bx^4 ...
                    // Conics = cr^2/(1 + sqrt(1- (1+k)c^2r^2))
                    // where
                    // a = asphe-1 = A
                    // b = asphe-2 = B
                    // c = 1/R0
                    // k = b1 = ConicConstant
                    r = sampleDistances[dist];
                    double conics = r * r / (R0 * (1 + Math.Sqrt(1 - (1 + ConicConstant) * (r * r) / (R0 * R0))));
                    ZR = a1 * Math.Pow(r, 2) + a2 * Math.Pow(r, 4) + a3 * Math.Pow(r, 6) + a4 * Math.Pow(r, 8) + a5 * Math.Pow(r, 10) + a6 * Math.Pow(r, 12) + a7 * Math.Pow(r, 14) + a8 * Math.Pow(r, 16);
                    z0 = conics + ZR;
                    // Floor and the signed % behave as in the planar splitter, so a negative dsf
                    // from R0 < 0 still gives zone indices counting up from 0.
                    actSpline = (int)Math.Floor(z0 / dsf);
                    // deal with very flat surface
                    if (Math.Abs(Math.Abs(z0 % dsf) - Math.Abs(dsf)) < errMarg)
                    {
                        if (actSpline == splineCounter)
                            ++actSpline;
                    }

                    if (actSpline > splineCounter)
                    {
                        z0 %= dsf;
                        if (Math.Abs(Math.Abs(z0 % dsf) - Math.Abs(dsf)) > errMarg)
                        {
                            z0 += dsf;
                        }
                        if (double.IsNaN(r))
                            break;

                        if (double.IsNaN(z0))
                            break;

                        // The closing point wraps a copy, zr, so z0 still holds the remainder that
                        // the fold below relies on.
                        double zr = z0;
                        // The wall shift uses the zone being left. The wrap then replaces r0 with
                        // sphereRadius*sin(r0/sphereRadius).
                        r0 = r + wall * dsf * splineCounter;
                        WrapToCircle(ref zr, ref r0, sphereRadius);
                        point.X = zr * flip - offset;
                        point.Y = r0;
                        for (; splines.Count <= splineCounter;)
                        {
                            points = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                            splines.Add(points);
                        }
                        splines[splineCounter].Add(sketch.SketchPoints.Add(point));

                        // This compares the wrapped, shifted Y, not the raw sample radius.
                        if (point.Y >= ApertureRadius)
                            break;
                        splineCounter = actSpline;
                    }
                    z0 %= dsf;

                    // deal with very flat surface
                    if (Math.Abs(Math.Abs(z0 % dsf) - Math.Abs(dsf)) < errMarg)
                    {
                        z0 -= dsf;
                    }
                    if (double.IsNaN(r))
                        break;

                    if (double.IsNaN(z0))
                        break;

                    r0 = r + wall * dsf * splineCounter;
                    // Here z0 itself is wrapped in place; it is recomputed from the next sample's
                    // radius.
                    WrapToCircle(ref z0, ref r0, sphereRadius);
                    point.X = z0 * flip - offset;
                    point.Y = r0;
                    for (; splines.Count <= splineCounter;)
                    {
                        points = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                        splines.Add(points);
                    }
                    splines[splineCounter].Add(sketch.SketchPoints.Add(point));

                    // stop if you reached the aperture radius
                    if (point.Y >= ApertureRadius)
                    {
                        // remove the zone unless it has at least 2 points
                        if (splines[splineCounter].Count >= 2)
                            break;
                        splines.RemoveAt(splineCounter);
                        break;
                    }
                }
                trans.End();
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, "CreateFittedSplitSplines_Sphere_Radial");
                splines = null;
                trans.Abort();
            }

            return splines;
        }

        /// <summary>
        /// Treats r as an arc length along a circle of radius sphereRadius. The new r is
        /// sphereRadius*sin(r/sphereRadius), the height of that arc's end point, and zr gains the
        /// sphere's own sag there: R - sqrt(R^2 - rSph^2) for positive R, or R + sqrt(...) (a
        /// negative value) for negative R. Example: R 50, r 10 gives sin(0.2) ≈ 0.19867 and rSph ≈
        /// 9.933, and sqrt(2500 - 98.67) ≈ 49.003, so zr grows by about 0.997 and r becomes about
        /// 9.933.
        /// </summary>
        private static void WrapToCircle(ref double zr, ref double r, double sphereRadius)
        {
            double rSph = sphereRadius * Math.Sin(r / sphereRadius);
            double zrSph = 0;
            zrSph = Math.Sqrt(sphereRadius * sphereRadius - rSph * rSph);

            if (sphereRadius > 0)
                zr = zr + (sphereRadius - zrSph);
            else
                zr = zr + (sphereRadius + zrSph);

            r = rSph;
        }

        /// <summary>
        /// Collects every edge of the part's first surface body whose geometry is a circle, and
        /// adds one constant-radius fillet of filletRadius over all of them. Bodies and edges are
        /// indexed from 1, and SurfaceBodies[1] must already exist, so this has to run after a
        /// revolve or extrude has created the body.
        /// </summary>
        internal static void AddFilletFeatures_Constant(PartComponentDefinition lens, double filletRadius)
        {
            EdgeCollection filletColl = FX64_Utility.InvApp.TransientObjects.CreateEdgeCollection();

            for (int j = 1; j <= lens.SurfaceBodies[1].Edges.Count; ++j)
            {
                if (lens.SurfaceBodies[1].Edges[j].GeometryType == CurveTypeEnum.kCircleCurve)
                    filletColl.Add(lens.SurfaceBodies[1].Edges[j]);
            }

            FilletDefinition filletDef = lens.Features.FilletFeatures.CreateFilletDefinition();
            filletDef.AddConstantRadiusEdgeSet(filletColl, filletRadius);
            lens.Features.FilletFeatures.Add(filletDef, true, true, false, true, false);
        }
    }
}
