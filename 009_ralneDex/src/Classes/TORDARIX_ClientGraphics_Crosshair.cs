/*
 * Draws a crosshair of three colored lines (red along model X, green along Y, blue along Z) in the
 * active Inventor assembly at a point picked on a detector image. All Inventor graphics objects
 * live in static fields shared by the three methods. InitInventorGraphics builds them once with
 * empty coordinates. ShowCoordsInInventor maps a 2D point on the part's "Detector" sketch into
 * assembly space and rewrites the three line coordinate sets. ClearInventorCoords deletes
 * everything and nulls the fields so a later init rebuilds from scratch. If ShowCoordsInInventor
 * runs before InitInventorGraphics, the first PutCoordinates throws inside its try block and
 * nothing is drawn.
 */
using System;
using System.Linq;
using Inventor;
using System.Windows.Forms;


namespace ralneDex.Classes
{
    class TORDARIX_ClientGraphics_Crosshair
    {
        //*************************** Inventor Graphics ********************************
        private static GraphicsDataSets oDS = null;
        private static GraphicsCoordinateSet oCS_red = null;
        private static GraphicsCoordinateSet oCS_green = null;
        private static GraphicsCoordinateSet oCS_blue = null;
        private static double[] PointCoords = null;

        private static ClientGraphics oCG = null;
        private static GraphicsNode oLN = null;
        private static LineGraphics oLG_red = null;
        private static LineGraphics oLG_green = null;
        private static LineGraphics oLG_blue = null;

        private static GraphicsColorSet oColS_red = null;
        private static GraphicsColorSet oColS_green = null;
        private static GraphicsColorSet oColS_blue = null;


        private static PlanarSketch detectorSketch;
        private static double[] modelCoords;
        private static double lineLength;
        private static Point point3d;

        //******************************************************************************

        internal static void InitInventorGraphics()
        {
            // oDS doubles as the "already built" flag: it stays non-null until ClearInventorCoords
            // resets it, so repeated calls reuse the same graphics.
            if (oDS == null)
            {
                // The graphics data set and the client graphics are added non-transacting under
                // the same name, so drawing the crosshair creates no undo entries.
                oDS = (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).GraphicsDataSetsCollection.AddNonTransacting("DetectorInteractionGraphicsSet");
                oCG = (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition.ClientGraphicsCollection.AddNonTransacting("DetectorInteractionGraphicsSet");
                // An empty coordinate array lets each line graphic be created and wired up now
                // while drawing nothing until ShowCoordsInInventor fills in real endpoints.
                PointCoords = new double[0];
                oCS_red = oDS.CreateCoordinateSet(1);
                oCS_red.PutCoordinates(ref PointCoords);
                oCS_green = oDS.CreateCoordinateSet(2);
                oCS_green.PutCoordinates(ref PointCoords);
                oCS_blue = oDS.CreateCoordinateSet(3);
                oCS_blue.PutCoordinates(ref PointCoords);
                // One node holds all three line graphics, so hiding or deleting the node affects
                // the whole crosshair.
                oLN = oCG.AddNode(1);
                oLG_red = oLN.AddLineGraphics();
                oLG_red.CoordinateSet = oCS_red;
                oLG_green = oLN.AddLineGraphics();
                oLG_green.CoordinateSet = oCS_green;
                oLG_blue = oLN.AddLineGraphics();
                oLG_blue.CoordinateSet = oCS_blue;

                // Each coordinate set and color set gets its own id in oDS: 1 to 3 for coordinates
                // and 4 to 6 for colors.
                oColS_red = oDS.CreateColorSet(4);
                // A single RGB entry at index 1 colors the whole line. BurnThrough keeps the line
                // visible even where model geometry lies in front of it.
                oColS_red.Add(1, 255, 0, 0);
                oLG_red.ColorSet = oColS_red;
                oLG_red.BurnThrough = true;

                oColS_green = oDS.CreateColorSet(5);
                oColS_green.Add(1, 0, 255, 0);
                oLG_green.ColorSet = oColS_green;
                oLG_green.BurnThrough = true;

                oColS_blue = oDS.CreateColorSet(6);
                oColS_blue.Add(1, 0, 0, 255);
                oLG_blue.ColorSet = oColS_blue;
                oLG_blue.BurnThrough = true;
            }
        }

        /// <summary>
        /// Only imageCoords[0] and imageCoords[1] are read, as X and Y in the detector sketch's own
        /// 2D space.
        /// </summary>
        internal static void ShowCoordsInInventor(Object cadObject, double[] imageCoords)
        {
            // compute position for display in a 3d model space
            detectorSketch = ((cadObject as ComponentOccurrence).Definition as PartComponentDefinition).Sketches
                .OfType<PlanarSketch>().FirstOrDefault(ps => ps.Name == "Detector");
            // Returning here leaves any previously drawn crosshair unchanged.
            if (detectorSketch == null) return; // not a detector
            modelCoords = new double[3];
            // SketchToModelSpace yields the point in the part's space. The occurrence's
            // transformation then moves it into assembly space, where the client graphics are
            // drawn.
            point3d = detectorSketch.SketchToModelSpace(TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint2d(imageCoords[0], imageCoords[1]));
            point3d.TransformBy((cadObject as ComponentOccurrence).Transformation);
            point3d.GetPointData(ref modelCoords);


            // Half-length of each line is a fifth of the first sketch image's height (Inventor
            // collections are 1-based). For example, a height of 10 gives lineLength 2, so each
            // line spans 4 units centered on the point.
            lineLength = detectorSketch.SketchImages[1].Height / 5;

            try
            {
                // Six values form two 3D endpoints: here point ± lineLength along X. The next two
                // arrays do the same along Y and Z.
                PointCoords = new double[] { modelCoords[0] + lineLength, modelCoords[1], modelCoords[2], modelCoords[0] - lineLength, modelCoords[1], modelCoords[2] };
                oCS_red.PutCoordinates(ref PointCoords);
                PointCoords = new double[] { modelCoords[0], modelCoords[1] + lineLength, modelCoords[2], modelCoords[0], modelCoords[1] - lineLength, modelCoords[2] };
                oCS_green.PutCoordinates(ref PointCoords);
                PointCoords = new double[] { modelCoords[0], modelCoords[1], modelCoords[2] + lineLength, modelCoords[0], modelCoords[1], modelCoords[2] - lineLength };
                oCS_blue.PutCoordinates(ref PointCoords);

                // The view must be updated for the new coordinates to appear. Any exception in
                // this block is ignored.
                TORDARIX_Utility.InvApp.ActiveView.Update();
            }catch(Exception) { }
        }


        /// <summary>
        /// Teardown goes from the line graphics and node, through the coordinate and color sets, to
        /// the data set and client graphics. Each field is nulled so InitInventorGraphics' null
        /// check rebuilds on its next call.
        /// </summary>
        internal static void ClearInventorCoords()
        {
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

            try
            {
                // A final view refresh removes the crosshair from the screen. Any failure here is
                // ignored.
                TORDARIX_Utility.InvApp.ActiveView.Update();
            }catch
            {  }
        }
    }
}
