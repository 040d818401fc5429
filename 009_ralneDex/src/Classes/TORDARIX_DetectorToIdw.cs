/*
 * Turns a detector part occurrence into a thin physical plate carrying its detector image, then
 * opens a new drawing of the whole assembly. It finds the part's "Detector" sketch and edits the
 * occurrence in place. On the same plane it draws a rectangle spanning the detector's corner
 * points, extrudes it, and applies the sketch image as a decal on the plate's largest face. After
 * leaving edit mode it creates a drawing document with an A3 sheet and a shaded front base view,
 * scaled so the assembly's larger X/Y extent measures 15 on the sheet. Any exception is reported
 * in a message box with its full text.
 */
using System;
using System.Linq;
using Inventor;
using System.Windows.Forms;
using System.IO;

namespace ralneDex.Classes
{
    class TORDARIX_DetectorToIdw
    {
       public static void DetectorToIdw(Object cadObject)
        {
            try
            {
                ComponentOccurrence occurrence = cadObject as ComponentOccurrence;
                // Non-occurrences, non-part occurrences and parts without a "Detector" sketch
                // return silently without changing anything.
                if (occurrence == null) return;
                PartComponentDefinition partCompDef = occurrence.Definition as PartComponentDefinition;
                if (partCompDef == null) return;
                // extrude detectorsketch to get faces for decals
                var detectorSketch = ((cadObject as ComponentOccurrence).Definition as PartComponentDefinition).Sketches.OfType<PlanarSketch>().FirstOrDefault(ps => ps.Name == "Detector");
                if (detectorSketch == null) return; // not a detector
                // Edit opens in-place editing of the occurrence, so the sketch and features below
                // go into the part. ExitEdit further down closes it.
                occurrence.Edit();

                // The new sketch lies on the same plane as the detector sketch. The false argument
                // tells Inventor not to project the face's edges into it.
                var origSketch    = partCompDef.Sketches.Add(detectorSketch.PlanarEntity, false);
                var detectorStart = TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
                var detectorEnd   = TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
                // Tolerance used to decide whether two sketch points differ in both X and Y.
                double tol = 1e-3;

                // determine range of detector sketch dimensions
                var pointCols = detectorSketch.SketchLines.OfType<SketchLine>().SelectMany(sl => new Point2d[] { sl.StartSketchPoint.Geometry, sl.EndSketchPoint.Geometry }).ToList();
                // The first line's start point serves as one rectangle corner. An empty sketch
                // makes this index throw, and the catch reports it.
                detectorStart  = pointCols[0];
                // The opposite corner is the first point differing from the start by more than tol
                // in both X and Y. Example: start (0,0), points (5,0) and (5,3); (5,0) fails on Y,
                // so (5,3) is picked. If no point qualifies, the result is null and the rectangle
                // call throws.
                detectorEnd   = pointCols.FirstOrDefault(pt => Math.Abs(pt.X - detectorStart.X) > tol && Math.Abs(pt.Y - detectorStart.Y) > tol);
                // add to 'extrude-sketch'
                origSketch.SketchLines.AddAsTwoPointRectangle(detectorStart, detectorEnd);
                // sketch feature for extrusion
                Profile profile = origSketch.Profiles.AddForSolid();
                // A join extrusion merges the plate into the part's existing body.
                ExtrudeDefinition extrim = partCompDef.Features.ExtrudeFeatures.CreateExtrudeDefinition(profile, PartFeatureOperationEnum.kJoinOperation);
                // Extrudes 0.1 in the positive direction only.
                extrim.SetDistanceExtent(0.1, PartFeatureExtentDirectionEnum.kPositiveExtentDirection);
                partCompDef.Features.ExtrudeFeatures.Add(extrim);

                // add decal to extruded detector - remember the old detector image - extrude the old detector image
                SketchImage sourceImage = detectorSketch.SketchImages[1];
                // Picks the face with the largest area, breaking ties by the highest range-box Z,
                // which selects one of the plate's broad faces for the decal.
                Face decalFace = partCompDef.SurfaceBodies[1].Faces.OfType<Face>().OrderByDescending(fc => fc.Evaluator.Area).ThenByDescending(fc => fc.Evaluator.RangeBox.MaxPoint.Z).First();
                partCompDef.Features.DecalFeatures.Add(sourceImage, decalFace, false, true);


                // finish editing occurence
                occurrence.ExitEdit(ExitTypeEnum.kExitToPrevious);

                // Create .idw Detector drawing for printing
                var assemblyDoc = TORDARIX_Utility.InvApp.ActiveDocument;
                // The drawing comes from Inventor's default drawing template, and the true
                // argument creates it visible.
                string idwTemplate = TORDARIX_Utility.InvApp.FileManager.GetTemplateFile(DocumentTypeEnum.kDrawingDocumentObject);
                var idwDocument = (DrawingDocument)TORDARIX_Utility.InvApp.Documents.Add(DocumentTypeEnum.kDrawingDocumentObject, idwTemplate, true);
                // The drawing is named after the assembly file with an .idw extension. It is not
                // saved here.
                idwDocument.DisplayName = System.IO.Path.GetFileNameWithoutExtension(assemblyDoc.FullFileName) + ".idw";
                // config the drawing
                var idwSheet = idwDocument.Sheets[1];
                // Sheet 1 is set to A3 before the view is placed so that the sheet's width and
                // height, used for centering, match A3.
                idwSheet.Size = DrawingSheetSizeEnum.kA3DrawingSheetSize;
                // This is to help determine the bounding box of the drawing parts.
                AssemblyComponentDefinition assemblyCompDef = (assemblyDoc as AssemblyDocument).ComponentDefinition;
                // Get the overall range box of the assembly in all three dimensions.
                Double boundaryWidth = assemblyCompDef.RangeBox.MaxPoint.X - assemblyCompDef.RangeBox.MinPoint.X;
                // Only X and Y extents are compared, since the front view shows the assembly's X/Y
                // plane.
                Double boundaryHeight = assemblyCompDef.RangeBox.MaxPoint.Y - assemblyCompDef.RangeBox.MinPoint.Y;
                Double greaterDimension = Math.Max(boundaryHeight, boundaryWidth);
                // Example: a 30 × 20 assembly gives greaterDimension 30 and scale 0.5, so the
                // larger side measures 15 on the sheet. A zero extent would divide by zero.
                Double drawingScale = 15 / greaterDimension;
                // Create the base drawing view.
                Point2d drawingPosition = TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint2d(idwSheet.Width / 2, idwSheet.Height / 2);
                // The base view is centered on the sheet and drawn shaded in front orientation.
                DrawingView frontDrawingView1 = idwSheet.DrawingViews.AddBaseView(assemblyDoc, drawingPosition, drawingScale, ViewOrientationTypeEnum.kFrontViewOrientation, DrawingViewStyleEnum.kShadedDrawingViewStyle);              
            }
            catch(Exception e)
            {
                // Every failure ends here, including those after Edit, so the occurrence may still
                // be in edit mode.
                MessageBox.Show(e.ToString());
            }

        }
    }
}
