/*
 * Turns a part occurrence that holds a sketch named "Detector" into a solid detector plate, then
 * makes a drawing of the active assembly. While the occurrence is in in-place edit, a rectangle
 * spanning two corners taken from that sketch's lines is extruded, and the sketch's first image is
 * decaled onto the largest face. A new drawing from the default template then gets an A3 sheet
 * with one shaded front view, placed at the sheet center and scaled from the assembly's extents.
 * Any exception is logged and shown in a message box.
 */
using Inventor;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.Classes
{
	class FX64_DetectorToIdw
	{
		public static void DetectorToIdw(object cadObject)
		{
			try
			{
				ComponentOccurrence occ = cadObject as ComponentOccurrence;
				if (occ == null) return;

				PartComponentDefinition detectorDesignObj = occ.Definition as PartComponentDefinition;
				if (detectorDesignObj == null) return;

				PlanarSketch ps = ((PartComponentDefinition)(cadObject as ComponentOccurrence).Definition)
					.Sketches.OfType<PlanarSketch>().FirstOrDefault(ps1 => ps1.Name == "Detector");

				if (ps == null)
				{
					return;
				}

				// In-place editing starts here, before the sketch and features are added, and
				// ExitEdit below returns to the parent once they all exist.
				occ.Edit();
				PlanarSketch newps = detectorDesignObj.Sketches.Add(ps.PlanarEntity, false);
				Point2d Startp = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
				Point2d Endpoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
				double tol = 1e-3;
				var distinctPoints = ps.SketchLines
					.OfType<SketchLine>()
					.SelectMany(sl => new[] { sl.StartSketchPoint.Geometry, sl.EndSketchPoint.Geometry })
					.ToList();

				Startp = distinctPoints[0];
				// The second corner is the first endpoint that differs from the first point by
				// more than tol in both X and Y, so points on a shared edge are passed over. With
				// lines (0,0)-(2,0) and (2,0)-(2,1), the points (2,0) fail the Y test and (2,1) is
				// chosen.
				Endpoint = distinctPoints.FirstOrDefault(pt =>
					Math.Abs(pt.X - Startp.X) > tol && Math.Abs(pt.Y - Startp.Y) > tol
				);


				newps.SketchLines.AddAsTwoPointRectangle(Startp, Endpoint);
				//CreateProfile definitions and collections for later extrude features
				Profile profile = newps.Profiles.AddForSolid(true);

				ExtrudeDefinition extDef = detectorDesignObj.Features.ExtrudeFeatures.CreateExtrudeDefinition(profile,
					PartFeatureOperationEnum.kJoinOperation);
				extDef.SetDistanceExtent(0.1, PartFeatureExtentDirectionEnum.kPositiveExtentDirection);

				detectorDesignObj.Features.ExtrudeFeatures.Add(extDef);
				SketchImage sketchImage = ps.SketchImages[1];

				// The decal goes on the face with the largest area; ties go to the face whose
				// range box reaches highest in Z.
				Face detectorMaterialFace = detectorDesignObj.SurfaceBodies[1].Faces.OfType<Inventor.Face>()
					.OrderByDescending(fc => fc.Evaluator.Area).ThenByDescending(fc => fc.Evaluator.RangeBox.MaxPoint.Z)
					.First();
				detectorDesignObj.Features.DecalFeatures.Add(sketchImage, detectorMaterialFace, false, true);
				occ.ExitEdit(ExitTypeEnum.kExitToParent);
				Document activeDoc = FX64_Utility.InvApp.ActiveDocument;
				string templateFile =
					FX64_Utility.InvApp.FileManager.GetTemplateFile(DocumentTypeEnum.kDrawingDocumentObject,
						SystemOfMeasureEnum.kDefaultSystemOfMeasure,
						DraftingStandardEnum.kDefault_DraftingStandard);
				var drdoc = (DrawingDocument)(FX64_Utility.InvApp.Documents.Add(DocumentTypeEnum.kDrawingDocumentObject,
					templateFile,
					true));
				drdoc.DisplayName = System.IO.Path.GetFileNameWithoutExtension(activeDoc.FullFileName) + ".idw";

				Sheet fsheet = drdoc.Sheets[1];
				fsheet.Size = DrawingSheetSizeEnum.kA3DrawingSheetSize;
				var ad = (activeDoc as AssemblyDocument);
				AssemblyComponentDefinition asdef = ad.ComponentDefinition;
				var x_size = asdef.RangeBox.MaxPoint.X - asdef.RangeBox.MinPoint.X;
				var y_size = asdef.RangeBox.MaxPoint.Y - asdef.RangeBox.MinPoint.Y;

				var maxSize = (y_size > x_size) ? y_size : x_size;
				// The larger of the assembly's X and Y extents is drawn at 15 sheet units: an
				// extent of 30 gives a scale of 0.5, and an extent of 7.5 gives 2.
				double scale = (15d / maxSize);
				var basePoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(fsheet.Width / 2, fsheet.Height / 2);
				var baseView = fsheet.DrawingViews.AddBaseView(activeDoc, basePoint, scale, ViewOrientationTypeEnum.kFrontViewOrientation, DrawingViewStyleEnum.kShadedDrawingViewStyle);
			}
			catch (Exception err)
			{
				FX64_Utility.LogException(err);
				MessageBox.Show(err.ToString());
			}
		}
	}
}
