/*
 * Shows a dialog over an Inventor assembly for a box given by three edge lengths, a center
 * translation and three rotation angles. It previews the box as a wireframe of client graphics,
 * and on Insert it places six planar detector occurrences as the box faces. Each of the nine
 * numeric boxes triggers UpdateClientGraphics, which deletes the previous preview before drawing a
 * new one. Closing the form, or inserting, removes the preview. GetTransformationMatrix is used by
 * both the preview and the insertion, so the placed faces line up with the previewed edges.
 */
using ralneDex.FX64_Controls;
using ralneDex.Properties;
using Inventor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.Dialogs
{
    /// <summary>
    /// Suppresses the platform-compatibility analyzer warning for the whole class, which uses
    /// Windows Forms and Inventor COM types throughout.
    /// </summary>
    [SuppressMessage("Security", "CA1416:Plattformkompatibilität überprüfen", Justification = "<Ausstehend>")]
    public class frmDetectorBox : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        #region "Windows Form-Designer-generierter Code"

        /// <summary>
        /// Handles to the current preview. They are non-null only while a preview exists, and
        /// ClearClientGraphics deletes and nulls all four together.
        /// </summary>
        private GraphicsDataSets oDataSets;
        private GraphicsCoordinateSet oGraphicsCoordSet;
        private ClientGraphics oClientGraphics;
        private GraphicsColorSet oGraphicsColorSet;

        public frmDetectorBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Switches to the dark background image when the dark style is active. It then draws the
        /// first preview using the designer defaults, edges 2, 2, 2 with no rotation or offset.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.dark)
            {
                picBackground.Image = Properties.Resources.box_dark;
            }

            base.OnShown(e);

            UpdateClientGraphics();
        }

        /// <summary>
        /// Deletes the line graphics first and only then the color set, coordinate set and
        /// data-sets container they draw from. Nulling each field makes a second call do nothing
        /// except refresh the view. The view refresh makes the removal visible and is skipped when
        /// no view is active.
        /// </summary>
        private void ClearClientGraphics()
        {
            if (oClientGraphics != null)
            {
                oClientGraphics.Delete();
                oClientGraphics = null;
            }

            if (oGraphicsColorSet != null)
            {
                oGraphicsColorSet.Delete();
                oGraphicsColorSet = null;
            }

            if (oGraphicsCoordSet != null)
            {
                oGraphicsCoordSet.Delete();
                oGraphicsCoordSet = null;
            }

            if (oDataSets != null)
            {
                oDataSets.Delete();
                oDataSets = null;
            }

            if (FX64_Utility.InvApp.ActiveView != null)
            {
                FX64_Utility.InvApp.ActiveView.Update();
            }
        }

        /// <summary>
        /// The preview is removed even if a Closing handler cancels the close.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            ClearClientGraphics();
        }

        /// <summary>
        /// Rebuilds the whole preview from the current box values. If the active document is not an
        /// assembly, it returns before clearing, so any earlier preview stays on screen. Both
        /// containers are non-transacting and share the name "DetectorBox". Clearing first keeps
        /// only one such pair alive.
        /// </summary>
        private void UpdateClientGraphics()
        {
            if (!(FX64_Utility.InvApp.ActiveDocument is AssemblyDocument oDoc))
            {
                return;
            }

            ClearClientGraphics();

            oDataSets = oDoc.GraphicsDataSetsCollection.AddNonTransacting("DetectorBox");
            oGraphicsCoordSet = oDataSets.CreateCoordinateSet(1);
            oClientGraphics = oDoc.ComponentDefinition.ClientGraphicsCollection.AddNonTransacting("DetectorBox");
            // One node holding one LineGraphics. With no index set, consecutive coordinate pairs
            // form separate segments, so the 24 points written below give 12 edges.
            LineGraphics oLines = oClientGraphics.AddNode(1).AddLineGraphics();
            oLines.CoordinateSet = oGraphicsCoordSet;

            // Kantenlängen X, Y, Z am Mittelpunkt
            double fWidthX = txtWidth.Value;
            // Height feeds the Y extent and depth feeds the Z extent. Values go to Inventor
            // unchanged, so they are read in its internal length unit, which is centimeters,
            // matching the label.
            double fWidthY = txtHeight.Value;
            double fWidthZ = txtDepth.Value;

            // Punktkoordinaten
            List<double[]> kanten = new List<double[]>();

            // Corners 0 to 3 lie at z = -depth/2 and corners 4 to 7 at z = +depth/2. Each group
            // runs (-x,+y), (-x,-y), (+x,-y), (+x,+y). For edges 2, 2, 2, corner 0 is (-1, 1, -1).
            kanten.Add(new[] { -fWidthX / 2, fWidthY / 2, -fWidthZ / 2 });
            kanten.Add(new[] { -fWidthX / 2, -fWidthY / 2, -fWidthZ / 2 });
            kanten.Add(new[] { fWidthX / 2, -fWidthY / 2, -fWidthZ / 2 });
            kanten.Add(new[] { fWidthX / 2, fWidthY / 2, -fWidthZ / 2 });
            kanten.Add(new[] { -fWidthX / 2, fWidthY / 2, fWidthZ / 2 });
            kanten.Add(new[] { -fWidthX / 2, -fWidthY / 2, fWidthZ / 2 });
            kanten.Add(new[] { fWidthX / 2, -fWidthY / 2, fWidthZ / 2 });
            kanten.Add(new[] { fWidthX / 2, fWidthY / 2, fWidthZ / 2 });

            // Transformationsmatrix
            Matrix oTransformation = GetTransformationMatrix();

            // Punkt bereitstellen
            Inventor.Point oPoint = FX64_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0);

            // Punktkoordinaten transformieren
            for (int i = 0; i < kanten.Count; i++)
            {
                // One transient point is reused for every corner. Its data is loaded from the
                // array, transformed by rotation and translation, and written back into the same
                // array. With 90° about Z and translation (10,0,0), corner 0 (-1,1,-1) becomes
                // (-1,-1,-1) and then (9,-1,-1).
                double[] aPoint = kanten[i];

                oPoint.PutPointData(ref aPoint);
                oPoint.TransformBy(oTransformation);
                oPoint.GetPointData(ref aPoint);

                kanten[i] = aPoint;
            }

            // Kanten bestimmen
            List<double[]> lines = new List<double[]>();

            // The first four segments close the z- ring 0-1-2-3-0, the next four close the z+ ring
            // 4-5-6-7-4, and the last four join the matching corners 0-4, 1-5, 2-6 and 3-7.
            lines.Add(new[] { kanten[0][0], kanten[0][1], kanten[0][2], kanten[1][0], kanten[1][1], kanten[1][2] });
            lines.Add(new[] { kanten[1][0], kanten[1][1], kanten[1][2], kanten[2][0], kanten[2][1], kanten[2][2] });
            lines.Add(new[] { kanten[2][0], kanten[2][1], kanten[2][2], kanten[3][0], kanten[3][1], kanten[3][2] });
            lines.Add(new[] { kanten[3][0], kanten[3][1], kanten[3][2], kanten[0][0], kanten[0][1], kanten[0][2] });
            lines.Add(new[] { kanten[4][0], kanten[4][1], kanten[4][2], kanten[5][0], kanten[5][1], kanten[5][2] });
            lines.Add(new[] { kanten[5][0], kanten[5][1], kanten[5][2], kanten[6][0], kanten[6][1], kanten[6][2] });
            lines.Add(new[] { kanten[6][0], kanten[6][1], kanten[6][2], kanten[7][0], kanten[7][1], kanten[7][2] });
            lines.Add(new[] { kanten[7][0], kanten[7][1], kanten[7][2], kanten[4][0], kanten[4][1], kanten[4][2] });
            lines.Add(new[] { kanten[0][0], kanten[0][1], kanten[0][2], kanten[4][0], kanten[4][1], kanten[4][2] });
            lines.Add(new[] { kanten[1][0], kanten[1][1], kanten[1][2], kanten[5][0], kanten[5][1], kanten[5][2] });
            lines.Add(new[] { kanten[2][0], kanten[2][1], kanten[2][2], kanten[6][0], kanten[6][1], kanten[6][2] });
            lines.Add(new[] { kanten[3][0], kanten[3][1], kanten[3][2], kanten[7][0], kanten[7][1], kanten[7][2] });

            // The three bytes make a single RGB entry for the preview line color.
            byte[] aRGBs = new byte[] { 206, 233, 30 };

            if (aRGBs != null)
            {
                oGraphicsColorSet = oDataSets.CreateColorSet(2);
                oGraphicsColorSet.PutColors(ref aRGBs);
                oLines.ColorSet = oGraphicsColorSet;
            }

            // Flattens 12 segments of 6 doubles into 72 doubles, which is 24 consecutive x, y, z
            // triples.
            double[] aCoords = lines.SelectMany(item => item).ToArray();

            oGraphicsCoordSet.PutCoordinates(ref aCoords);

            FX64_Utility.InvApp.ActiveView.Update();
        }

        /// <summary>
        /// Places six detectors from one template, and returns with nothing inserted if
        /// MissingTemplate reports the template missing. Each face gets its own DetectorParams
        /// sized from two box edges and a correction matrix in the box's own frame. PreMultiplyBy
        /// puts the box transformation after that correction, so each face is offset and turned
        /// locally before the box rotation and center translation apply.
        /// </summary>
        private void cmdInsertNew_Click(object sender, EventArgs e)
        {
            string sFileNameTemplate = System.IO.Path.Combine(FX64_Utility.TemplateFolder, "Detector.ipt");

            if (ralneDex.Controls.frmContentCenter.MissingTemplate(sFileNameTemplate))
            {
                return;
            }

            Matrix oTransformation = GetTransformationMatrix();
            DetectorParams oDetectorParams1 = new DetectorParams();
            oDetectorParams1.ModelHeight.Value = txtHeight.Value;
            oDetectorParams1.ModelWidth.Value = txtWidth.Value;

            Matrix oMatrix1 = oTransformation.Copy();
            Matrix oCorrection1 = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();

            // Quarter turn about Y with offset z = +depth/2, face sized width by height. For depth
            // 2 with no rotation or translation, this face sits at z = 1, on preview corners 4 to
            // 7.
            oCorrection1.set_Cell(1, 1, 0.0);
            oCorrection1.set_Cell(1, 3, 1.0);
            oCorrection1.set_Cell(3, 1, -1.0);
            oCorrection1.set_Cell(3, 3, 0.0);

            oCorrection1.set_Cell(3, 4, txtDepth.Value / 2.0);

            oCorrection1.PreMultiplyBy(oMatrix1);

            ComponentOccurrence oDetector1 = FX64_Utility.CreateNewOccurrence(oDetectorParams1, "Air", sFileNameTemplate, "LS_DetectorPlanar", "Detector", oCorrection1);

            // Square faces skip the AdjustImage call. The same check follows each of the six
            // placements.
            if (oDetectorParams1.ModelHeight.Value != oDetectorParams1.ModelWidth.Value)
            {
                FX64_DetectorPlanar.AdjustImage(oDetector1, oDetectorParams1.ModelWidth, oDetectorParams1.ModelHeight);
            }

            DetectorParams oDetectorParams2 = new DetectorParams();
            oDetectorParams2.ModelHeight.Value = txtHeight.Value;
            oDetectorParams2.ModelWidth.Value = txtWidth.Value;

            Matrix oMatrix2 = oTransformation.Copy();
            Matrix oCorrection2 = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();

            oCorrection2.set_Cell(1, 1, 0.0);
            oCorrection2.set_Cell(1, 3, 1.0);
            oCorrection2.set_Cell(3, 1, -1.0);
            oCorrection2.set_Cell(3, 3, 0.0);

            // Mirror of the first face at z = -depth/2.
            oCorrection2.set_Cell(3, 4, -txtDepth.Value / 2.0);

            oCorrection2.PreMultiplyBy(oMatrix2);

            ComponentOccurrence oDetector2 = FX64_Utility.CreateNewOccurrence(oDetectorParams2, "Air", sFileNameTemplate, "LS_DetectorPlanar", "Detector", oCorrection2);

            if (oDetectorParams2.ModelHeight.Value != oDetectorParams2.ModelWidth.Value)
            {
                FX64_DetectorPlanar.AdjustImage(oDetector2, oDetectorParams2.ModelWidth, oDetectorParams2.ModelHeight);
            }

            DetectorParams oDetectorParams3 = new DetectorParams();
            oDetectorParams3.ModelHeight.Value = txtHeight.Value;
            oDetectorParams3.ModelWidth.Value = txtDepth.Value;

            Matrix oMatrix3 = oTransformation.Copy();
            Matrix oCorrection3 = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();

            // No rotation, only an offset to x = -width/2. This side face is sized depth wide by
            // height high, and the fourth face mirrors it at +width/2.
            oCorrection3.set_Cell(1, 4, -txtWidth.Value / 2.0);

            oCorrection3.PreMultiplyBy(oMatrix3);

            ComponentOccurrence oDetector3 = FX64_Utility.CreateNewOccurrence(oDetectorParams3, "Air", sFileNameTemplate, "LS_DetectorPlanar", "Detector", oCorrection3);

            if (oDetectorParams3.ModelHeight.Value != oDetectorParams3.ModelWidth.Value)
            {
                FX64_DetectorPlanar.AdjustImage(oDetector3, oDetectorParams3.ModelWidth, oDetectorParams3.ModelHeight);
            }

            DetectorParams oDetectorParams4 = new DetectorParams();
            oDetectorParams4.ModelHeight.Value = txtHeight.Value;
            oDetectorParams4.ModelWidth.Value = txtDepth.Value;

            Matrix oMatrix4 = oTransformation.Copy();
            Matrix oCorrection4 = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();

            oCorrection4.set_Cell(1, 4, txtWidth.Value / 2.0);

            oCorrection4.PreMultiplyBy(oMatrix4);

            ComponentOccurrence oDetector4 = FX64_Utility.CreateNewOccurrence(oDetectorParams4, "Air", sFileNameTemplate, "LS_DetectorPlanar", "Detector", oCorrection4);

            if (oDetectorParams4.ModelHeight.Value != oDetectorParams4.ModelWidth.Value)
            {
                FX64_DetectorPlanar.AdjustImage(oDetector4, oDetectorParams4.ModelWidth, oDetectorParams4.ModelHeight);
            }

            DetectorParams oDetectorParams5 = new DetectorParams();
            oDetectorParams5.ModelHeight.Value = txtWidth.Value;
            oDetectorParams5.ModelWidth.Value = txtDepth.Value;

            Matrix oMatrix5 = oTransformation.Copy();
            Matrix oCorrection5 = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();

            // Quarter turn about Z with offset y = +height/2, face sized depth wide by width high.
            // The sixth face mirrors it at -height/2.
            oCorrection5.set_Cell(1, 1, 0.0);
            oCorrection5.set_Cell(1, 2, -1.0);
            oCorrection5.set_Cell(2, 1, 1.0);
            oCorrection5.set_Cell(2, 2, 0.0);

            oCorrection5.set_Cell(2, 4, txtHeight.Value / 2.0);

            oCorrection5.PreMultiplyBy(oMatrix5);

            ComponentOccurrence oDetector5 = FX64_Utility.CreateNewOccurrence(oDetectorParams5, "Air", sFileNameTemplate, "LS_DetectorPlanar", "Detector", oCorrection5);

            if (oDetectorParams5.ModelHeight.Value != oDetectorParams5.ModelWidth.Value)
            {
                FX64_DetectorPlanar.AdjustImage(oDetector5, oDetectorParams5.ModelWidth, oDetectorParams5.ModelHeight);
            }

            DetectorParams oDetectorParams6 = new DetectorParams();
            oDetectorParams6.ModelHeight.Value = txtWidth.Value;
            oDetectorParams6.ModelWidth.Value = txtDepth.Value;

            Matrix oMatrix6 = oTransformation.Copy();
            Matrix oCorrection6 = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();

            oCorrection6.set_Cell(1, 1, 0.0);
            oCorrection6.set_Cell(1, 2, -1.0);
            oCorrection6.set_Cell(2, 1, 1.0);
            oCorrection6.set_Cell(2, 2, 0.0);

            oCorrection6.set_Cell(2, 4, -txtHeight.Value / 2.0);

            oCorrection6.PreMultiplyBy(oMatrix6);

            ComponentOccurrence oDetector6 = FX64_Utility.CreateNewOccurrence(oDetectorParams6, "Air", sFileNameTemplate, "LS_DetectorPlanar", "Detector", oCorrection6);

            if (oDetectorParams6.ModelHeight.Value != oDetectorParams6.ModelWidth.Value)
            {
                FX64_DetectorPlanar.AdjustImage(oDetector6, oDetectorParams6.ModelWidth, oDetectorParams6.ModelHeight);
            }

            // Removes the preview and refreshes the browser dialog if one is open. Close then runs
            // OnClosing, whose second ClearClientGraphics only refreshes the view because the
            // fields are already null.
            ClearClientGraphics();
            FX64_Utility.LambdaSpectApplication.BrowserDialog?.RefreshBrowser();

            Close();
        }

        /// <summary>
        /// Only German replaces the designer texts. Any other language keeps the English strings
        /// set in InitializeComponent.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                lblDimensions.Text = "Alle Maße in cm";
                lblCoords.Text = "Translation (Mittelpunkt)";
                lblTransform.Text = "Rotation";
                cmdInsertNew.Text = "Einfügen";

                Text = "Detektor Box";
            }
        }

        /// <summary>
        /// Only the window location is stored. Box dimensions, translation and rotation start from
        /// the designer defaults each time.
        /// </summary>
        public void SaveSettings()
        {
            new AppSettings
            {
                Settings =
                {
                    frmDetectorBox = Location
                }
            }.Save();
        }

        /// <summary>
        /// The stored location goes through AppSettings.ValidateLocation before it is applied.
        /// </summary>
        public void LoadSettings()
        {
            AppSettings oSettings = new AppSettings();

            Location = AppSettings.ValidateLocation(oSettings.Settings.frmDetectorBox);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Edge boxes default to 2 and accept only positive non-zero values. Rotation boxes enforce
        /// -180 to 180. Translation boxes carry ±1000 limits, but UseMinMaxValue is false. Every
        /// TextChanged handler is attached after Text and Value are set, so building the form draws
        /// no preview.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDetectorBox));
            picBackground = new System.Windows.Forms.PictureBox();
            txtWidth = new FX64_NumericBox();
            txtHeight = new FX64_NumericBox();
            txtDepth = new FX64_NumericBox();
            lblDimensions = new System.Windows.Forms.Label();
            pnlPosition = new System.Windows.Forms.Panel();
            cmdInsertNew = new FX64_ButtonMiddle();
            labTranslationX = new FX64_StaticColorLabel();
            txtTransformationZ = new FX64_NumericBox();
            txtTransformationY = new FX64_NumericBox();
            txtTransformationX = new FX64_NumericBox();
            labTransformationZ = new FX64_StaticColorLabel();
            labTransformationY = new FX64_StaticColorLabel();
            labTransformationX = new FX64_StaticColorLabel();
            txtTranslationZ = new FX64_NumericBox();
            txtTranslationY = new FX64_NumericBox();
            txtTranslationX = new FX64_NumericBox();
            labTranslationZ = new FX64_StaticColorLabel();
            labTranslationY = new FX64_StaticColorLabel();
            lblCoords = new System.Windows.Forms.Label();
            lblTransform = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)picBackground).BeginInit();
            pnlPosition.SuspendLayout();
            SuspendLayout();
            // 
            // picBackground
            // 
            picBackground.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            picBackground.Image = Properties.Resources.box_light;
            picBackground.Location = new System.Drawing.Point(12, 12);
            picBackground.Name = "picBackground";
            picBackground.Size = new System.Drawing.Size(391, 252);
            picBackground.TabIndex = 0;
            picBackground.TabStop = false;
            // 
            // txtWidth
            // 
            txtWidth.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtWidth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtWidth.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtWidth.IsInteger = false;
            txtWidth.Location = new System.Drawing.Point(161, 228);
            txtWidth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            txtWidth.MaxValue = 0D;
            txtWidth.MinValue = 0D;
            txtWidth.Name = "txtWidth";
            txtWidth.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            txtWidth.Precision = 12;
            txtWidth.Size = new System.Drawing.Size(40, 21);
            txtWidth.StaticColor = false;
            txtWidth.TabIndex = 3;
            txtWidth.Text = "2";
            txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtWidth.UseMinMaxValue = false;
            txtWidth.Value = 2D;
            txtWidth.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            txtWidth.TextChanged += new System.EventHandler(txtValues_TextChanged);
            // 
            // txtHeight
            // 
            txtHeight.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            txtHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtHeight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtHeight.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtHeight.IsInteger = false;
            txtHeight.Location = new System.Drawing.Point(74, 121);
            txtHeight.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            txtHeight.MaxValue = 0D;
            txtHeight.MinValue = 0D;
            txtHeight.Name = "txtHeight";
            txtHeight.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            txtHeight.Precision = 12;
            txtHeight.Size = new System.Drawing.Size(40, 21);
            txtHeight.StaticColor = false;
            txtHeight.TabIndex = 4;
            txtHeight.Text = "2";
            txtHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtHeight.UseMinMaxValue = false;
            txtHeight.Value = 2D;
            txtHeight.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            txtHeight.TextChanged += new System.EventHandler(txtValues_TextChanged);
            // 
            // txtDepth
            // 
            txtDepth.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
            txtDepth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtDepth.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtDepth.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtDepth.IsInteger = false;
            txtDepth.Location = new System.Drawing.Point(126, 30);
            txtDepth.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            txtDepth.MaxValue = 0D;
            txtDepth.MinValue = 0D;
            txtDepth.Name = "txtDepth";
            txtDepth.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            txtDepth.Precision = 12;
            txtDepth.Size = new System.Drawing.Size(40, 21);
            txtDepth.StaticColor = false;
            txtDepth.TabIndex = 5;
            txtDepth.Text = "2";
            txtDepth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtDepth.UseMinMaxValue = false;
            txtDepth.Value = 2D;
            txtDepth.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            txtDepth.TextChanged += new System.EventHandler(txtValues_TextChanged);
            // 
            // lblDimensions
            // 
            lblDimensions.AutoSize = true;
            lblDimensions.BackColor = System.Drawing.Color.Transparent;
            lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblDimensions.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            lblDimensions.Location = new System.Drawing.Point(249, 30);
            lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblDimensions.Name = "lblDimensions";
            lblDimensions.Size = new System.Drawing.Size(90, 13);
            lblDimensions.TabIndex = 22;
            lblDimensions.Text = "Dimensions in cm";
            // 
            // pnlPosition
            // 
            pnlPosition.Controls.Add(cmdInsertNew);
            pnlPosition.Controls.Add(labTranslationX);
            pnlPosition.Controls.Add(txtTransformationZ);
            pnlPosition.Controls.Add(txtTransformationY);
            pnlPosition.Controls.Add(txtTransformationX);
            pnlPosition.Controls.Add(labTransformationZ);
            pnlPosition.Controls.Add(labTransformationY);
            pnlPosition.Controls.Add(labTransformationX);
            pnlPosition.Controls.Add(txtTranslationZ);
            pnlPosition.Controls.Add(txtTranslationY);
            pnlPosition.Controls.Add(txtTranslationX);
            pnlPosition.Controls.Add(labTranslationZ);
            pnlPosition.Controls.Add(labTranslationY);
            pnlPosition.Location = new System.Drawing.Point(12, 298);
            pnlPosition.Name = "pnlPosition";
            pnlPosition.Size = new System.Drawing.Size(413, 60);
            pnlPosition.TabIndex = 209;
            // 
            // cmdInsertNew
            // 
            cmdInsertNew.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            cmdInsertNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmdInsertNew.Font = new System.Drawing.Font("Calibri", 8.25F);
            cmdInsertNew.ForeColor = System.Drawing.SystemColors.Control;
            cmdInsertNew.Image = (System.Drawing.Image)resources.GetObject("cmdInsertNew.Image");
            cmdInsertNew.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            cmdInsertNew.Location = new System.Drawing.Point(311, 26);
            cmdInsertNew.MaximumSize = new System.Drawing.Size(80, 24);
            cmdInsertNew.MinimumSize = new System.Drawing.Size(80, 24);
            cmdInsertNew.Name = "cmdInsertNew";
            cmdInsertNew.Selected = false;
            cmdInsertNew.Size = new System.Drawing.Size(80, 24);
            cmdInsertNew.SuppressInventorSelectSetChanges = false;
            cmdInsertNew.TabIndex = 210;
            cmdInsertNew.Text = "Insert";
            cmdInsertNew.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cmdInsertNew.Click += new System.EventHandler(cmdInsertNew_Click);
            // 
            // labTranslationX
            // 
            labTranslationX.AutoSize = true;
            labTranslationX.BackColor = System.Drawing.Color.Transparent;
            labTranslationX.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labTranslationX.ForeColor = System.Drawing.Color.Red;
            labTranslationX.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labTranslationX.Location = new System.Drawing.Point(21, 3);
            labTranslationX.Name = "labTranslationX";
            labTranslationX.Size = new System.Drawing.Size(13, 13);
            labTranslationX.StaticColor = false;
            labTranslationX.TabIndex = 198;
            labTranslationX.Text = "X";
            // 
            // txtTransformationZ
            // 
            txtTransformationZ.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            txtTransformationZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtTransformationZ.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtTransformationZ.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtTransformationZ.IsInteger = false;
            txtTransformationZ.Location = new System.Drawing.Point(246, 26);
            txtTransformationZ.MaxValue = 180D;
            txtTransformationZ.MinValue = -180D;
            txtTransformationZ.Name = "txtTransformationZ";
            txtTransformationZ.ParameterType = FX64_NumericBox.ParameterTypeEnum.Other;
            txtTransformationZ.Precision = 8;
            txtTransformationZ.Size = new System.Drawing.Size(40, 21);
            txtTransformationZ.StaticColor = false;
            txtTransformationZ.TabIndex = 161;
            txtTransformationZ.Text = "0";
            txtTransformationZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtTransformationZ.UseMinMaxValue = true;
            txtTransformationZ.Value = 0D;
            txtTransformationZ.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
            txtTransformationZ.TextChanged += new System.EventHandler(txtValues_TextChanged);
            // 
            // txtTransformationY
            // 
            txtTransformationY.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            txtTransformationY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtTransformationY.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtTransformationY.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtTransformationY.IsInteger = false;
            txtTransformationY.Location = new System.Drawing.Point(200, 26);
            txtTransformationY.MaxValue = 180D;
            txtTransformationY.MinValue = -180D;
            txtTransformationY.Name = "txtTransformationY";
            txtTransformationY.ParameterType = FX64_NumericBox.ParameterTypeEnum.Other;
            txtTransformationY.Precision = 8;
            txtTransformationY.Size = new System.Drawing.Size(40, 21);
            txtTransformationY.StaticColor = false;
            txtTransformationY.TabIndex = 160;
            txtTransformationY.Text = "0";
            txtTransformationY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtTransformationY.UseMinMaxValue = true;
            txtTransformationY.Value = 0D;
            txtTransformationY.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
            txtTransformationY.TextChanged += new System.EventHandler(txtValues_TextChanged);
            // 
            // txtTransformationX
            // 
            txtTransformationX.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            txtTransformationX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtTransformationX.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtTransformationX.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtTransformationX.IsInteger = false;
            txtTransformationX.Location = new System.Drawing.Point(154, 26);
            txtTransformationX.MaxValue = 180D;
            txtTransformationX.MinValue = -180D;
            txtTransformationX.Name = "txtTransformationX";
            txtTransformationX.ParameterType = FX64_NumericBox.ParameterTypeEnum.Other;
            txtTransformationX.Precision = 8;
            txtTransformationX.Size = new System.Drawing.Size(40, 21);
            txtTransformationX.StaticColor = false;
            txtTransformationX.TabIndex = 159;
            txtTransformationX.Text = "0";
            txtTransformationX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtTransformationX.UseMinMaxValue = true;
            txtTransformationX.Value = 0D;
            txtTransformationX.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
            txtTransformationX.TextChanged += new System.EventHandler(txtValues_TextChanged);
            // 
            // labTransformationZ
            // 
            labTransformationZ.AutoSize = true;
            labTransformationZ.BackColor = System.Drawing.Color.Transparent;
            labTransformationZ.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labTransformationZ.ForeColor = System.Drawing.Color.Aqua;
            labTransformationZ.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labTransformationZ.Location = new System.Drawing.Point(259, 3);
            labTransformationZ.Name = "labTransformationZ";
            labTransformationZ.Size = new System.Drawing.Size(12, 13);
            labTransformationZ.StaticColor = false;
            labTransformationZ.TabIndex = 169;
            labTransformationZ.Text = "Z";
            // 
            // labTransformationY
            // 
            labTransformationY.AutoSize = true;
            labTransformationY.BackColor = System.Drawing.Color.Transparent;
            labTransformationY.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labTransformationY.ForeColor = System.Drawing.Color.GreenYellow;
            labTransformationY.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labTransformationY.Location = new System.Drawing.Point(213, 3);
            labTransformationY.Name = "labTransformationY";
            labTransformationY.Size = new System.Drawing.Size(12, 13);
            labTransformationY.StaticColor = false;
            labTransformationY.TabIndex = 168;
            labTransformationY.Text = "Y";
            // 
            // labTransformationX
            // 
            labTransformationX.AutoSize = true;
            labTransformationX.BackColor = System.Drawing.Color.Transparent;
            labTransformationX.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labTransformationX.ForeColor = System.Drawing.Color.Red;
            labTransformationX.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labTransformationX.Location = new System.Drawing.Point(166, 3);
            labTransformationX.Name = "labTransformationX";
            labTransformationX.Size = new System.Drawing.Size(13, 13);
            labTransformationX.StaticColor = false;
            labTransformationX.TabIndex = 167;
            labTransformationX.Text = "X";
            // 
            // txtTranslationZ
            // 
            txtTranslationZ.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            txtTranslationZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtTranslationZ.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtTranslationZ.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtTranslationZ.IsInteger = false;
            txtTranslationZ.Location = new System.Drawing.Point(102, 26);
            txtTranslationZ.MaxValue = 1000D;
            txtTranslationZ.MinValue = -1000D;
            txtTranslationZ.Name = "txtTranslationZ";
            txtTranslationZ.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            txtTranslationZ.Precision = 8;
            txtTranslationZ.Size = new System.Drawing.Size(40, 21);
            txtTranslationZ.StaticColor = false;
            txtTranslationZ.TabIndex = 158;
            txtTranslationZ.Text = "0";
            txtTranslationZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtTranslationZ.UseMinMaxValue = false;
            txtTranslationZ.Value = 0D;
            txtTranslationZ.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
            txtTranslationZ.TextChanged += new System.EventHandler(txtValues_TextChanged);
            // 
            // txtTranslationY
            // 
            txtTranslationY.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            txtTranslationY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtTranslationY.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtTranslationY.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtTranslationY.IsInteger = false;
            txtTranslationY.Location = new System.Drawing.Point(56, 26);
            txtTranslationY.MaxValue = 1000D;
            txtTranslationY.MinValue = -1000D;
            txtTranslationY.Name = "txtTranslationY";
            txtTranslationY.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            txtTranslationY.Precision = 8;
            txtTranslationY.Size = new System.Drawing.Size(40, 21);
            txtTranslationY.StaticColor = false;
            txtTranslationY.TabIndex = 157;
            txtTranslationY.Text = "0";
            txtTranslationY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtTranslationY.UseMinMaxValue = false;
            txtTranslationY.Value = 0D;
            txtTranslationY.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
            txtTranslationY.TextChanged += new System.EventHandler(txtValues_TextChanged);
            // 
            // txtTranslationX
            // 
            txtTranslationX.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            txtTranslationX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtTranslationX.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtTranslationX.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtTranslationX.IsInteger = false;
            txtTranslationX.Location = new System.Drawing.Point(10, 26);
            txtTranslationX.MaxValue = 1000D;
            txtTranslationX.MinValue = -1000D;
            txtTranslationX.Name = "txtTranslationX";
            txtTranslationX.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            txtTranslationX.Precision = 8;
            txtTranslationX.Size = new System.Drawing.Size(40, 21);
            txtTranslationX.StaticColor = false;
            txtTranslationX.TabIndex = 156;
            txtTranslationX.Text = "0";
            txtTranslationX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtTranslationX.UseMinMaxValue = false;
            txtTranslationX.Value = 0D;
            txtTranslationX.ValueRestriction = FX64_NumericBox.NumberValidationEnum.AnyNumber;
            txtTranslationX.TextChanged += new System.EventHandler(txtValues_TextChanged);
            // 
            // labTranslationZ
            // 
            labTranslationZ.AutoSize = true;
            labTranslationZ.BackColor = System.Drawing.Color.Transparent;
            labTranslationZ.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labTranslationZ.ForeColor = System.Drawing.Color.Aqua;
            labTranslationZ.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labTranslationZ.Location = new System.Drawing.Point(113, 3);
            labTranslationZ.Name = "labTranslationZ";
            labTranslationZ.Size = new System.Drawing.Size(12, 13);
            labTranslationZ.StaticColor = false;
            labTranslationZ.TabIndex = 166;
            labTranslationZ.Text = "Z";
            // 
            // labTranslationY
            // 
            labTranslationY.AutoSize = true;
            labTranslationY.BackColor = System.Drawing.Color.Transparent;
            labTranslationY.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labTranslationY.ForeColor = System.Drawing.Color.GreenYellow;
            labTranslationY.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labTranslationY.Location = new System.Drawing.Point(66, 3);
            labTranslationY.Name = "labTranslationY";
            labTranslationY.Size = new System.Drawing.Size(12, 13);
            labTranslationY.StaticColor = false;
            labTranslationY.TabIndex = 165;
            labTranslationY.Text = "Y";
            // 
            // lblCoords
            // 
            lblCoords.AutoSize = true;
            lblCoords.ForeColor = System.Drawing.Color.Black;
            lblCoords.Location = new System.Drawing.Point(12, 282);
            lblCoords.Name = "lblCoords";
            lblCoords.Size = new System.Drawing.Size(129, 13);
            lblCoords.TabIndex = 210;
            lblCoords.Text = "Translation (Center of Box)";
            // 
            // lblTransform
            // 
            lblTransform.AutoSize = true;
            lblTransform.ForeColor = System.Drawing.Color.Black;
            lblTransform.Location = new System.Drawing.Point(163, 282);
            lblTransform.Name = "lblTransform";
            lblTransform.Size = new System.Drawing.Size(47, 13);
            lblTransform.TabIndex = 211;
            lblTransform.Text = "Rotation";
            // 
            // frmDetectorBox
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            ClientSize = new System.Drawing.Size(436, 367);
            Controls.Add(lblTransform);
            Controls.Add(lblCoords);
            Controls.Add(pnlPosition);
            Controls.Add(lblDimensions);
            Controls.Add(txtDepth);
            Controls.Add(txtHeight);
            Controls.Add(txtWidth);
            Controls.Add(picBackground);
            ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            Name = "frmDetectorBox";
            Opacity = 0.9999999999999999D;
            Text = "Detector Box";
            ((System.ComponentModel.ISupportInitialize)picBackground).EndInit();
            pnlPosition.ResumeLayout(false);
            pnlPosition.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
        private IContainer components;
        private PictureBox picBackground;
        public FX64_NumericBox txtWidth;
        public FX64_NumericBox txtHeight;
        public FX64_NumericBox txtDepth;
        public System.Windows.Forms.Label lblDimensions;
        private System.Windows.Forms.Panel pnlPosition;
        private FX64_StaticColorLabel labTranslationX;
        private FX64_NumericBox txtTransformationZ;
        private FX64_NumericBox txtTransformationY;
        private FX64_NumericBox txtTransformationX;
        private FX64_StaticColorLabel labTransformationZ;
        private FX64_StaticColorLabel labTransformationY;
        private FX64_StaticColorLabel labTransformationX;
        private FX64_NumericBox txtTranslationZ;
        private FX64_NumericBox txtTranslationY;
        private FX64_NumericBox txtTranslationX;
        private FX64_StaticColorLabel labTranslationZ;
        private FX64_StaticColorLabel labTranslationY;
        private FX64_ButtonMiddle cmdInsertNew;
        private System.Windows.Forms.Label lblCoords;
        private System.Windows.Forms.Label lblTransform;
        /// <summary>
        /// Every edit to any of the nine numeric boxes rebuilds the full preview.
        /// </summary>
        private void txtValues_TextChanged(object sender, EventArgs e)
        {
            UpdateClientGraphics();
        }
        private Vector translation;
        private Matrix xRotationMatrix;
        private Matrix yRotationMatrix;
        private Matrix zRotationMatrix;
        /// <summary>
        /// Builds rotations in degrees about the world X, Y and Z axes through the origin and
        /// multiplies them into an identity in X, Y, Z order. Because rotations do not commute,
        /// reordering these calls changes the result when more than one angle is set. The
        /// translation is set afterward as the matrix's translation part rather than rotated, so
        /// the box center lands exactly on the entered coordinates.
        /// </summary>
        internal Matrix GetTransformationMatrix()
        {
            translation = FX64_Utility.InvApp.TransientGeometry.CreateVector(txtTranslationX.Value, txtTranslationY.Value, txtTranslationZ.Value);

            xRotationMatrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
            xRotationMatrix.SetToRotation(FX64_Utility.getRadians(txtTransformationX.Value), FX64_Utility.InvApp.TransientGeometry.CreateVector(1, 0, 0), FX64_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0));

            yRotationMatrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
            yRotationMatrix.SetToRotation(FX64_Utility.getRadians(txtTransformationY.Value), FX64_Utility.InvApp.TransientGeometry.CreateVector(0, 1, 0), FX64_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0));

            zRotationMatrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
            zRotationMatrix.SetToRotation(FX64_Utility.getRadians(txtTransformationZ.Value), FX64_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 1), FX64_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0));

            Matrix oTransformation = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
            oTransformation.MultiplyBy(xRotationMatrix);
            oTransformation.MultiplyBy(yRotationMatrix);
            oTransformation.MultiplyBy(zRotationMatrix);
            oTransformation.SetTranslation(translation, false);

            return oTransformation;
        }
    }
}
