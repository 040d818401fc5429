/*
 * Draws a wireframe box preview into the active Inventor assembly as non-transacting client
 * graphics, and on Insert places six occurrences of a template part on the box's faces. Every
 * change to the nine numeric boxes rebuilds the preview through UpdateClientGraphics. The four
 * graphics fields are created only there and released only in ClearClientGraphics, which must run
 * before they are created again and when the form closes. GetTransformationMatrix turns the
 * translation and rotation inputs into one matrix. The preview corners and every inserted
 * occurrence are placed with that matrix, so both follow the same inputs.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace ralneDex.Dialogs {
    public partial class frmDetectorBox : TORDARIX_Controls.TORDARIX_WindowsForm, TORDARIX_ILocalizable, TORDARIX_IFormWithSettings {
        #region Felder

        /// <summary>
        /// Owns the coordinate set and the color set of the preview. It is non-null only between
        /// UpdateClientGraphics and the next ClearClientGraphics.
        /// </summary>
        private Inventor.GraphicsDataSets oDataSets = null;
        /// <summary>
        /// Receives 72 doubles, which are 12 edges of two xyz points each, written by
        /// PutCoordinates.
        /// </summary>
        private Inventor.GraphicsCoordinateSet oGraphicsCoordSet = null;
        private Inventor.ClientGraphics oClientGraphics = null;
        private Inventor.GraphicsColorSet oGraphicsColorSet = null;

        /// <summary>
        /// These four fields are overwritten on every GetTransformationMatrix call and are only
        /// read inside that call.
        /// </summary>
        private Inventor.Vector translation = null;
        private Inventor.Matrix xRotationMatrix = null;
        private Inventor.Matrix yRotationMatrix = null;
        private Inventor.Matrix zRotationMatrix = null;

        #endregion

        #region Ereignisbehandlung

        public frmDetectorBox() {
            InitializeComponent();
        }

        /// <summary>
        /// Swaps in the dark background image before the form is shown, then draws the first
        /// preview from the designer defaults of 2 × 2 × 2 at the origin with no rotation.
        /// </summary>
        protected override void OnShown(EventArgs e) {
            if (TORDARIX_Utility.BackColorStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor) {
                picBackground.Image = ralneDex.Properties.Resources.box_dark;
            }
            base.OnShown(e);
            UpdateClientGraphics();
        }

        /// <summary>
        /// Deletes the client graphics, whose line graphics reference the sets, before the color,
        /// coordinate and data sets. Each field is nulled after deletion, so a second call does
        /// nothing but refresh the view.
        /// </summary>
        private void ClearClientGraphics() {
            if (oClientGraphics != null) {
                oClientGraphics.Delete();
                oClientGraphics = null;
            }
            if (oGraphicsColorSet != null) {
                oGraphicsColorSet.Delete();
                oGraphicsColorSet = null;
            }
            if (oGraphicsCoordSet != null) {
                oGraphicsCoordSet.Delete();
                oGraphicsCoordSet = null;
            }
			if (oDataSets != null) {
				oDataSets.Delete();
				oDataSets = null;
			}
			if (TORDARIX_Utility.InvApp.ActiveView != null)
				TORDARIX_Utility.InvApp.ActiveView.Update();
        }

        /// <summary>
        /// Non-transacting graphics stay in the view until they are deleted, so the preview is
        /// removed here when the form closes.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            base.OnClosing(e);
            ClearClientGraphics();
        }

        /// <summary>
        /// Returns without drawing when the active document is not an assembly, because the `as`
        /// cast then yields null. Both collections receive the fixed name "DetectorBox", and the
        /// preceding clear keeps only one preview alive.
        /// </summary>
        private void UpdateClientGraphics() {
            Inventor.AssemblyDocument oAssemblyDocument = TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument;
            if (oAssemblyDocument == null)
                return;

            this.ClearClientGraphics(); //Immer erst alles löschen.

            //Dataset erzeugen:   
            oDataSets = oAssemblyDocument.GraphicsDataSetsCollection.AddNonTransacting("DetectorBox");

            //Coordinate Set erzeugen
            oGraphicsCoordSet = oDataSets.CreateCoordinateSet(1);
            //Client Graphics Objekt erzeugen
            oClientGraphics = oAssemblyDocument.ComponentDefinition.ClientGraphicsCollection.AddNonTransacting("DetectorBox");
            // Node, coordinate set and color set are created with ids (1, 1 and 2). Only the two
            // sets share one data set.
            Inventor.GraphicsNode oGraphicsNode = oClientGraphics.AddNode(1);

            //Line Graphics Objekt erzeugen.
            Inventor.LineGraphics oLineGraphics = oGraphicsNode.AddLineGraphics();
            // Line graphics read the coordinate set in consecutive point pairs, and each pair
            // draws one segment.
            oLineGraphics.CoordinateSet = oGraphicsCoordSet;

            // The designer restricts these three values to positive non-zero numbers. Each half
            // value becomes one corner offset, so width 2 gives x = ±1.
            double width = txtWidth.Value;
            double height = txtHeight.Value;
            double depth = txtDepth.Value;
            List<double[]> points = new List<double[]>();
            // Corners 0–3 lie on the face at z = −depth/2 and corners 4–7 on the face at +depth/2.
            // Both faces are listed in the same order around the face, so index i and i+4 face
            // each other. With all sizes 2, corner 0 is (−1, 1, −1).
            points.Add(new double[] { -width / 2d,  height / 2d, -depth / 2d }); //0
            points.Add(new double[] { -width / 2d, -height / 2d, -depth / 2d }); //1
            points.Add(new double[] {  width / 2d, -height / 2d, -depth / 2d }); //2
            points.Add(new double[] {  width / 2d,  height / 2d, -depth / 2d }); //3
            points.Add(new double[] { -width / 2d,  height / 2d,  depth / 2d }); //4
            points.Add(new double[] { -width / 2d, -height / 2d,  depth / 2d }); //5
            points.Add(new double[] {  width / 2d, -height / 2d,  depth / 2d }); //6
            points.Add(new double[] {  width / 2d,  height / 2d,  depth / 2d }); //7
            //Transformation:
            Inventor.Matrix transformationMatrix = this.GetTransformationMatrix();
            // A single transient point is reused for all eight corners. Each corner array is
            // loaded, transformed in place and read back into the same list slot.
            Inventor.Point point = TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0);
            for (int i = 0; i < points.Count; i++) {
                double[] point_i = points[i];
                point.PutPointData(ref point_i);
                point.TransformBy(transformationMatrix);
                point.GetPointData(ref point_i);
                points[i] = point_i;
            }

            // Lists twelve edges: four around face 0–3, four around face 4–7, and the four
            // connectors 0–4, 1–5, 2–6 and 3–7. Each entry holds the six coordinates of the edge's
            // two ends.
            List<double[]> pointPairs = new List<double[]>();
            pointPairs.Add(new double[] { points[0][0], points[0][1], points[0][2], points[1][0], points[1][1], points[1][2] });
            pointPairs.Add(new double[] { points[1][0], points[1][1], points[1][2], points[2][0], points[2][1], points[2][2] });
            pointPairs.Add(new double[] { points[2][0], points[2][1], points[2][2], points[3][0], points[3][1], points[3][2] });
            pointPairs.Add(new double[] { points[3][0], points[3][1], points[3][2], points[0][0], points[0][1], points[0][2] });
            
            pointPairs.Add(new double[] { points[4][0], points[4][1], points[4][2], points[5][0], points[5][1], points[5][2] });
            pointPairs.Add(new double[] { points[5][0], points[5][1], points[5][2], points[6][0], points[6][1], points[6][2] });
            pointPairs.Add(new double[] { points[6][0], points[6][1], points[6][2], points[7][0], points[7][1], points[7][2] });
            pointPairs.Add(new double[] { points[7][0], points[7][1], points[7][2], points[4][0], points[4][1], points[4][2] });
            
            pointPairs.Add(new double[] { points[0][0], points[0][1], points[0][2], points[4][0], points[4][1], points[4][2] });
            pointPairs.Add(new double[] { points[1][0], points[1][1], points[1][2], points[5][0], points[5][1], points[5][2] });
            pointPairs.Add(new double[] { points[2][0], points[2][1], points[2][2], points[6][0], points[6][1], points[6][2] });
            pointPairs.Add(new double[] { points[3][0], points[3][1], points[3][2], points[7][0], points[7][1], points[7][2] });

            byte[] darkLime = new byte[] {206, 233, 30};
            if (darkLime != null) {
                //Colorset an Graphics Objekt binden:
                oGraphicsColorSet = oDataSets.CreateColorSet(2);
                oGraphicsColorSet.PutColors(ref darkLime);
                oLineGraphics.ColorSet = oGraphicsColorSet;
            }

            // Flattens the edges in list order into one xyz array: 12 × 6 = 72 values.
            double[] finalPointPairs = pointPairs.SelectMany(item => item).ToArray();
            oGraphicsCoordSet.PutCoordinates(ref finalPointPairs);
            //Refresh
            TORDARIX_Utility.InvApp.ActiveView.Update();
        }

        /// <summary>
        /// The template folder suffix is the Inventor major version plus 1996, so Major 25 gives
        /// "Optik_Vorlagen_2021". The method stops if MissingTemplate reports the file absent. It
        /// then creates six occurrences, each with its own parameters and a local placement matrix,
        /// premultiplied by the box transform.
        /// </summary>
        private void cmdInsertNew_Click(object sender, EventArgs e) {
            string invSubFolderVersion = (TORDARIX_Utility.InvApp.SoftwareVersion.Major + 1996).ToString();
            string path = System.IO.Path.Combine(TORDARIX_Utility.SystemFolder, "Optik_Vorlagen_" + invSubFolderVersion + "\\Detector.ipt");
            if (ralneDex.Controls.frmContentCenter.MissingTemplate(path))
                return;
            Inventor.Matrix transformationMatrix = this.GetTransformationMatrix();

            DetectorParams parameters = new DetectorParams();
            parameters.ModelHeight.Value = txtHeight.Value;
            parameters.ModelWidth.Value = txtWidth.Value;

            Inventor.Matrix rotationMatrix = transformationMatrix.Copy();
            // CreateMatrix starts as identity. The four cells make a 90° rotation about Y, which
            // sends local X to −Z and local Z to +X. Cell (3,4) moves the part to z = +depth/2,
            // the face spanned by width and height.
            Inventor.Matrix positionMatrix = TORDARIX_Utility.InvApp.TransientGeometry.CreateMatrix();
            positionMatrix.set_Cell(1, 1, 0);
            positionMatrix.set_Cell(1, 3, 1);
            positionMatrix.set_Cell(3, 1, -1);
            positionMatrix.set_Cell(3, 3, 0);
            positionMatrix.set_Cell(3, 4, txtDepth.Value / 2d);
            // The result is the box transform times the local placement. The part is first set
            // onto its face in box coordinates, then rotated and translated with the box.
            positionMatrix.PreMultiplyBy(rotationMatrix);

            Inventor.ComponentOccurrence newOccurrence = TORDARIX_Utility.CreateNewOccurrence(parameters, "Air", path, "LS_DetectorPlanar", "Detector", positionMatrix);
            // AdjustImage runs only for non-square faces. A 2 × 2 face skips it.
            if (parameters.ModelHeight.Value != parameters.ModelWidth.Value) {
                TORDARIX_DetectorPlanar.AdjustImage(newOccurrence, parameters.ModelHeight, parameters.ModelWidth);
            }

            parameters = new DetectorParams();
            parameters.ModelHeight.Value = txtHeight.Value;
            parameters.ModelWidth.Value = txtWidth.Value;

            // Same rotation as the first face, mirrored to z = −depth/2.
            rotationMatrix = transformationMatrix.Copy();
            positionMatrix = TORDARIX_Utility.InvApp.TransientGeometry.CreateMatrix();
            positionMatrix.set_Cell(1, 1, 0);
            positionMatrix.set_Cell(1, 3, 1);
            positionMatrix.set_Cell(3, 1, -1);
            positionMatrix.set_Cell(3, 3, 0);
            positionMatrix.set_Cell(3, 4, -txtDepth.Value / 2d);
            positionMatrix.PreMultiplyBy(rotationMatrix);

            newOccurrence = TORDARIX_Utility.CreateNewOccurrence(parameters, "Air", path, "LS_DetectorPlanar", "Detector", positionMatrix);
            if (parameters.ModelHeight.Value != parameters.ModelWidth.Value) {
                TORDARIX_DetectorPlanar.AdjustImage(newOccurrence, parameters.ModelHeight, parameters.ModelWidth);
            }

            // The faces at x = ±width/2 span height × depth. They keep the identity rotation and
            // are only translated along local X.
            parameters = new DetectorParams();
            parameters.ModelHeight.Value = txtHeight.Value;
            parameters.ModelWidth.Value = txtDepth.Value;

            rotationMatrix = transformationMatrix.Copy();
            positionMatrix = TORDARIX_Utility.InvApp.TransientGeometry.CreateMatrix();
            positionMatrix.set_Cell(1, 4, -txtWidth.Value / 2d);
            positionMatrix.PreMultiplyBy(rotationMatrix);

            newOccurrence = TORDARIX_Utility.CreateNewOccurrence(parameters, "Air", path, "LS_DetectorPlanar", "Detector", positionMatrix);
            if (parameters.ModelHeight.Value != parameters.ModelWidth.Value) {
                TORDARIX_DetectorPlanar.AdjustImage(newOccurrence, parameters.ModelHeight, parameters.ModelWidth);
            }

            parameters = new DetectorParams();
            parameters.ModelHeight.Value = txtHeight.Value;
            parameters.ModelWidth.Value = txtDepth.Value;

            rotationMatrix = transformationMatrix.Copy();
            positionMatrix = TORDARIX_Utility.InvApp.TransientGeometry.CreateMatrix();
            positionMatrix.set_Cell(1, 4, txtWidth.Value / 2d);
            positionMatrix.PreMultiplyBy(rotationMatrix);

            newOccurrence = TORDARIX_Utility.CreateNewOccurrence(parameters, "Air", path, "LS_DetectorPlanar", "Detector", positionMatrix);
            if (parameters.ModelHeight.Value != parameters.ModelWidth.Value) {
                TORDARIX_DetectorPlanar.AdjustImage(newOccurrence, parameters.ModelHeight, parameters.ModelWidth);
            }

            parameters = new DetectorParams();
            parameters.ModelHeight.Value = txtWidth.Value;
            parameters.ModelWidth.Value = txtDepth.Value;

            rotationMatrix = transformationMatrix.Copy();
            // These cells make a 90° rotation about Z, sending local X to +Y and local Y to −X.
            // Cell (2,4) puts the part at y = +height/2, the face spanned by width and depth.
            positionMatrix = TORDARIX_Utility.InvApp.TransientGeometry.CreateMatrix();
            positionMatrix.set_Cell(1, 1, 0);
            positionMatrix.set_Cell(1, 2, -1);
            positionMatrix.set_Cell(2, 1, 1);
            positionMatrix.set_Cell(2, 2, 0);
            positionMatrix.set_Cell(2, 4, txtHeight.Value / 2d);
            positionMatrix.PreMultiplyBy(rotationMatrix);

            newOccurrence = TORDARIX_Utility.CreateNewOccurrence(parameters, "Air", path, "LS_DetectorPlanar", "Detector", positionMatrix);
            if (parameters.ModelHeight.Value != parameters.ModelWidth.Value) {
                TORDARIX_DetectorPlanar.AdjustImage(newOccurrence, parameters.ModelHeight, parameters.ModelWidth);
            }

            parameters = new DetectorParams();
            parameters.ModelHeight.Value = txtWidth.Value;
            parameters.ModelWidth.Value = txtDepth.Value;

            rotationMatrix = transformationMatrix.Copy();
            // Same rotation as the previous face, at y = −height/2.
            positionMatrix = TORDARIX_Utility.InvApp.TransientGeometry.CreateMatrix();
            positionMatrix.set_Cell(1, 1, 0);
            positionMatrix.set_Cell(1, 2, -1);
            positionMatrix.set_Cell(2, 1, 1);
            positionMatrix.set_Cell(2, 2, 0);
            positionMatrix.set_Cell(2, 4, -txtHeight.Value / 2d);
            positionMatrix.PreMultiplyBy(rotationMatrix);

            newOccurrence = TORDARIX_Utility.CreateNewOccurrence(parameters, "Air", path, "LS_DetectorPlanar", "Detector", positionMatrix);
            if (parameters.ModelHeight.Value != parameters.ModelWidth.Value) {
                TORDARIX_DetectorPlanar.AdjustImage(newOccurrence, parameters.ModelHeight, parameters.ModelWidth);
            }

            // The preview is removed before Close. The clear in OnClosing then finds all fields
            // null.
            this.ClearClientGraphics();
            Close();
        }

        #endregion

        #region Language independence

        /// <summary>
        /// Only the "Deutsch" setting changes texts. Any other language keeps the English designer
        /// texts.
        /// </summary>
        public void InitializeLanguage() {
            if (TORDARIX_Utility.Language == "Deutsch") {
                lblDimensions.Text = "Alle Maße in cm";
                lblCoords.Text = "Translation (Mittelpunkt)";
                lblTransform.Text = "Rotation";
                cmdInsertNew.Text = "Einfügen";
                Text = "Detektor Box";
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Only the window location is stored. Sizes, translation and angles are not kept between
        /// sessions.
        /// </summary>
        public void SaveSettings() {
            AppSettings settings = new AppSettings();
            settings.Settings.frmDetectorBox = Location;
            settings.Save();
        }

        /// <summary>
        /// The stored location passes through ValidateLocation before the form is moved there.
        /// </summary>
        public void LoadSettings() {
            AppSettings settings = new AppSettings();
            Location = AppSettings.ValidateLocation(settings.Settings.frmDetectorBox);
        }

        #endregion

        /// <summary>
        /// All nine numeric boxes share this handler, so every text change rebuilds the whole
        /// preview.
        /// </summary>
        private void txtValues_TextChanged(object sender, EventArgs e) {
            UpdateClientGraphics();
        }

        /// <summary>
        /// Angles are read in degrees, limited to ±180 in the designer, and converted by
        /// getRadians. The three rotations about the origin are multiplied in X, Y, Z order, and
        /// swapping that order changes the result for combined angles. SetTranslation with false
        /// keeps the rotation part and only sets the box center. With zero angles and translation
        /// (10, 0, 0), corner (−1, 1, −1) maps to (9, 1, −1).
        /// </summary>
        internal Inventor.Matrix GetTransformationMatrix() {
            // Translation
            this.translation = TORDARIX_Utility.InvApp.TransientGeometry.CreateVector(txtTranslationX.Value, txtTranslationY.Value, txtTranslationZ.Value);

            // Transformation
            xRotationMatrix = TORDARIX_Utility.InvApp.TransientGeometry.CreateMatrix();
            xRotationMatrix.SetToRotation(TORDARIX_Utility.getRadians(txtTransformationX.Value),
                TORDARIX_Utility.InvApp.TransientGeometry.CreateVector(1, 0, 0), TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0));
            yRotationMatrix = TORDARIX_Utility.InvApp.TransientGeometry.CreateMatrix();
            yRotationMatrix.SetToRotation(TORDARIX_Utility.getRadians(txtTransformationY.Value),
                TORDARIX_Utility.InvApp.TransientGeometry.CreateVector(0, 1, 0), TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0));
            zRotationMatrix = TORDARIX_Utility.InvApp.TransientGeometry.CreateMatrix();
            zRotationMatrix.SetToRotation(TORDARIX_Utility.getRadians(txtTransformationZ.Value),
                TORDARIX_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 1), TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0));

            Inventor.Matrix transformationMatrix = TORDARIX_Utility.InvApp.TransientGeometry.CreateMatrix();
            transformationMatrix.MultiplyBy(xRotationMatrix);
            transformationMatrix.MultiplyBy(yRotationMatrix);
            transformationMatrix.MultiplyBy(zRotationMatrix);
            transformationMatrix.SetTranslation(this.translation, false);

            return transformationMatrix;
        }
    }
}
