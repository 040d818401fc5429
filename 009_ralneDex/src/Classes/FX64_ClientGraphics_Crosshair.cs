/*
 * Keeps one set of Inventor client graphics in static fields and reuses it for every marker.
 * InitInventorGraphics builds it in the active assembly: a non-transacting data set and client
 * graphics collection, three coordinate sets that start empty, one node with three line graphics,
 * and one single-colour set per line. ShowCoordsInInventor maps a 2D point of the occurrence's
 * "Detector" sketch into assembly space, writes a two-point line along each global axis into the
 * coordinate sets and redraws the view. InitInventorGraphics must run before ShowCoordsInInventor.
 * ClearInventorCoords deletes everything and nulls the fields, so a later InitInventorGraphics
 * builds the set again.
 */
using Inventor;
using System;
using System.Linq;

namespace ralneDex.Classes
{
    /// <summary>
    /// Draws a 3D cross in the assembly at a position picked on a detector sketch.
    /// It uses Inventor client graphics: a graphics data set with three line sets,
    /// one per axis, in red, green and blue.
    /// </summary>
    internal class FX64_ClientGraphics_Crosshair
    {
        private static GraphicsDataSets oDS;
        private static GraphicsCoordinateSet oCS_red, oCS_green, oCS_blue;
        private static double[] PointCoords;
        private static ClientGraphics oCG;
        private static GraphicsNode oLN;
        private static LineGraphics oLG_red, oLG_green, oLG_blue;
        private static GraphicsColorSet oColS_red, oColS_green, oColS_blue;
        private static PlanarSketch detectorSketch;
        private static double[] modelCoords;
        private static double lineLength;
        private static Point point3d;

        internal static void InitInventorGraphics()
        {
            // A second call does nothing while the set exists, so no second data set with the same
            // name is added; ClearInventorCoords sets oDS back to null so the next call rebuilds.
            if (oDS != null)
                return;
            // Whichever document is active at call time receives the graphics.
            AssemblyDocument asmDoc = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;

            // Non-transacting: the cross is a marker, not part of the design.
            oDS = asmDoc.GraphicsDataSetsCollection.AddNonTransacting(
                "DetectorInteractionGraphicsSet");
            oCG = asmDoc.ComponentDefinition.ClientGraphicsCollection.AddNonTransacting(
                "DetectorInteractionGraphicsSet");
            PointCoords = new double[0]; // empty lines until a position is shown

            // Coordinate sets use ids 1 to 3 and colour sets 4 to 6, so every id in the data set
            // differs.
            oCS_red = oDS.CreateCoordinateSet(1);
            oCS_red.PutCoordinates(ref PointCoords);
            oCS_green = oDS.CreateCoordinateSet(2);
            oCS_green.PutCoordinates(ref PointCoords);
            oCS_blue = oDS.CreateCoordinateSet(3);
            oCS_blue.PutCoordinates(ref PointCoords);

            // All three lines hang on one node, so hiding or deleting the node affects the whole
            // cross.
            oLN = oCG.AddNode(1);

            oLG_red = oLN.AddLineGraphics();
            oLG_red.CoordinateSet = oCS_red;
            oLG_green = oLN.AddLineGraphics();
            oLG_green.CoordinateSet = oCS_green;
            oLG_blue = oLN.AddLineGraphics();
            oLG_blue.CoordinateSet = oCS_blue;

            oColS_red = oDS.CreateColorSet(4);
            // Each colour set holds a single colour at index 1, which colours its whole line.
            oColS_red.Add(1, 255, 0, 0);
            oLG_red.ColorSet = oColS_red;
            oLG_red.BurnThrough = true; // visible through other geometry

            oColS_green = oDS.CreateColorSet(5);
            oColS_green.Add(1, 0, 255, 0);
            oLG_green.ColorSet = oColS_green;
            oLG_green.BurnThrough = true;

            oColS_blue = oDS.CreateColorSet(6);
            oColS_blue.Add(1, 0, 0, 255);
            oLG_blue.ColorSet = oColS_blue;
            oLG_blue.BurnThrough = true;
        }

        /// <summary>
        /// Draws the cross at the position <paramref name="imageCoords"/> of the "Detector" sketch
        /// on the part occurrence <paramref name="cadObject"/>.
        /// </summary>
        internal static void ShowCoordsInInventor(object cadObject, double[] imageCoords)
        {
            // Takes the first planar sketch whose name is exactly "Detector"; without one the
            // method returns and the cross stays where it was.
            detectorSketch = ((cadObject as ComponentOccurrence).Definition as PartComponentDefinition)
                .Sketches.OfType<PlanarSketch>().FirstOrDefault(ps => ps.Name == "Detector");
            if (detectorSketch == null)
                return;

            ComponentOccurrence cO = cadObject as ComponentOccurrence;
            modelCoords = new double[3];
            // The sketch point comes out in part space; the occurrence transformation then moves
            // it into assembly space, so with the occurrence shifted by (10,0,0) a point at the
            // part origin ends at (10,0,0).
            point3d = detectorSketch.SketchToModelSpace(
                FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(imageCoords[0], imageCoords[1]));
            point3d.TransformBy(cO.Transformation);
            point3d.GetPointData(ref modelCoords);

            // a fifth of the sketch image height
            lineLength = detectorSketch.SketchImages[1].Height / 5;

            // Each arm reaches lineLength to both sides of the centre, so every line is twice that
            // long; with an image height of 5 and centre (2,3,4), lineLength is 1 and the red line
            // runs from (3,3,4) to (1,3,4).
            try
            {
                PointCoords = new double[]{
                            modelCoords[0] + lineLength, modelCoords[1],   modelCoords[2],// x+
                            modelCoords[0] - lineLength, modelCoords[1],   modelCoords[2]};// x-
                oCS_red.PutCoordinates(ref PointCoords);

                PointCoords = new double[]{
                            modelCoords[0], modelCoords[1] + lineLength,   modelCoords[2],// y+
                            modelCoords[0], modelCoords[1] - lineLength,   modelCoords[2]};// y-
                oCS_green.PutCoordinates(ref PointCoords);

                PointCoords = new double[]{
                            modelCoords[0], modelCoords[1],   modelCoords[2] + lineLength,// z+
                            modelCoords[0], modelCoords[1],   modelCoords[2] - lineLength};// z-
                oCS_blue.PutCoordinates(ref PointCoords);

                // Without this redraw the changed coordinates would not show until the view
                // refreshes for another reason.
                FX64_Utility.InvApp.ActiveView.Update();
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, nameof(ShowCoordsInInventor));
            }
        }

        /// <summary>Removes the marker and releases the Inventor objects.</summary>
        internal static void ClearInventorCoords()
        {
            // Line graphics and the node go before the coordinate and colour sets they use, and
            // the data set and client graphics go last; the null checks let this run when nothing
            // was created or a second time.
            if (oLG_red != null) { oLG_red.Delete(); oLG_red = null; }
            if (oLG_green != null) { oLG_green.Delete(); oLG_green = null; }
            if (oLG_blue != null) { oLG_blue.Delete(); oLG_blue = null; }
            if (oLN != null) { oLN.Visible = false; oLN.Delete(); oLN = null; }
            if (oCS_red != null) { oCS_red.Delete(); oCS_red = null; }
            if (oCS_green != null) { oCS_green.Delete(); oCS_green = null; }
            if (oCS_blue != null) { oCS_blue.Delete(); oCS_blue = null; }
            PointCoords = null;
            if (oColS_red != null) { oColS_red.Delete(); oColS_red = null; }
            if (oColS_green != null) { oColS_green.Delete(); oColS_green = null; }
            if (oColS_blue != null) { oColS_blue.Delete(); oColS_blue = null; }
            if (oDS != null) { oDS.Delete(); oDS = null; }
            if (oCG != null) { oCG.Delete(); oCG = null; }

            // A failing redraw is only logged, since the objects are already gone.
            try { FX64_Utility.InvApp.ActiveView.Update(); }
            catch (Exception e) { FX64_Utility.LogException(e, nameof(ClearInventorCoords)); }
        }
    }
}
