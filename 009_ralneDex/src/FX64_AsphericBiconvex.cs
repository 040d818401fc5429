/*
 * A WinForms user control edits five lens parameters (RefractiveIndex, BFL, FFL, Cylinder,
 * Aperture). Through static methods, it also rebuilds a biconvex aspheric lens solid in an
 * Inventor part from those parameters. Each numeric box writes into an FX64_Parameter model and
 * raises ParamsChangedEventHandler, either on text change or when a mouse drag ends on a new
 * value, unless bSettingValues suppresses it during programmatic assignment. RegenerateAsphere
 * reads the parameters back from the part, saves optic attributes from the rim and both aspheric
 * faces, and deletes every revolve feature. It then sketches and revolves a new profile and
 * reattaches the attributes to the matching new faces. The profile points come from an iterative
 * refraction formula evaluated at up to twenty radii per surface, inside nested Inventor
 * transactions that abort on failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ralneDex.Controls;
using ralneDex.FX64_Controls;
using ralneDex.Symbols;
using ralneDex.Templates;

namespace ralneDex
{
    /// <summary>
    /// Serves as the parameter page for one lens template: a host reads ControlParameters and
    /// listens to ParamsChangedEventHandler, while the static region further down does the CAD
    /// rebuild without using any instance state.
    /// </summary>
    [Serializable]
    public class FX64_AsphericBiconvex : FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
    {
        /// <summary>
        /// Backing flag for bSettingValues; while it is true, every TextChanged handler returns
        /// before touching the models or raising events.
        /// </summary>
        private bool _bSettingValues = false;
        /// <summary>
        /// Value of the numeric box captured on mouse down and compared on mouse up, so a drag that
        /// ends on its starting value raises no change event.
        /// </summary>
        private double currentVal;

        /// <summary>
        /// Designer container released in Dispose; it stays null unless the designer adds
        /// components to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Input boxes bound to the five parameter models; each TextChanged handler copies its
        /// box's Value into the matching model.
        /// </summary>
        public FX64_NumericBox numAperture;
        public FX64_NumericBox numBFL;
        /// <summary>
        /// Caption rewritten by InitializeLanguage with the application's current length unit.
        /// </summary>
        public Label lblDimensions;
        public FX64_NumericBox numRefInd;
        private Label lblRefInd;
        /// <summary>
        /// Created hidden in InitializeComponent; its click handler is the only instance path in
        /// this class into RegenerateAsphere.
        /// </summary>
        private FX64_ButtonMiddle cmdRegen;
        public FX64_NumericBox numFFL;
        public FX64_NumericBox numCylinder;

        #region Properties
        /// <summary>
		/// This interupts the textchanged event
		/// Set the flag to true before assigning something to the control's value
		/// set the flag to false after you are done.
		/// </summary>
        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }

        /// <summary>
        /// Model parameters with their default values; their names are the same strings
        /// RegenerateAsphere reads from the part's parameters, and ResetToDefault repeats these
        /// defaults.
        /// </summary>
        private FX64_Parameter _modelRefInd = new FX64_Parameter("RefractiveIndex", 1.5);
        private FX64_Parameter _modelBFL = new FX64_Parameter("BFL", 2);
        private FX64_Parameter _modelFFL = new FX64_Parameter("FFL", 2);
        private FX64_Parameter _modelCylinder = new FX64_Parameter("Cylinder", 0.5);
        private FX64_Parameter _modelAperture = new FX64_Parameter("Aperture", 1.0);

        /// <summary>
        /// List handed out through ControlParameters; the constructor fills it once, in the order
        /// RefractiveIndex, BFL, FFL, Cylinder, Aperture.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        /// <summary>
        /// This is an Event which informs the Controller (Model Type creator)
        /// about changes in Parameters
        /// Inherited from FX64_IControlParameters
        /// </summary>
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;
        #endregion // Properties

        /// <summary>
        /// Keeps bSettingValues true across designer setup, styling and the model-to-box copy, so
        /// the initial assignments (designer values of 100, then the model defaults) raise no
        /// ParamsChanged events; the flag is cleared only at the very end.
        /// </summary>
        public FX64_AsphericBiconvex()
        {
            bSettingValues = true;
            InitializeComponent();
            InitializeLanguage();
            SetStyleToControl();

            // A failure while filling the list or copying values is only logged, and
            // bSettingValues is still cleared afterwards.
            try
            {
                _controlParameters.Add(this._modelRefInd);
                _controlParameters.Add(this._modelBFL);
                _controlParameters.Add(this._modelFFL);
                _controlParameters.Add(this._modelCylinder);
                _controlParameters.Add(this._modelAperture);
                numRefInd.Value = _modelRefInd.Value;
                numBFL.Value = _modelBFL.Value;
                numFFL.Value = _modelFFL.Value;
                numCylinder.Value = _modelCylinder.Value;
                numAperture.Value = _modelAperture.Value;
            }
            catch (Exception ex)
            #region Error Message
            {
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in FX64_SimpleAspheric > value initialization");
            }
            #endregion Error Message

            bSettingValues = false;
        }

        public bool validateNumbers(TextBox lastInput)
        {
            return true;
        }

        #region FX64_TextBox events
        /// <summary>
        /// Every box handler follows this pattern: ignore programmatic changes, copy the box's
        /// Value into its model, then notify the host with the box as sender. Any exception from
        /// Invoke, including the one thrown when no handler is attached, is logged and swallowed so
        /// typing never breaks the form.
        /// </summary>
        private void numRefInd_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;
                _modelRefInd.Value = numRefInd.Value;
                try { ParamsChangedEventHandler.Invoke(numRefInd); }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }
        }
        /// <summary>
        /// Same pattern as numRefInd_TextChanged, for the Aperture model.
        /// </summary>
        private void numAperture_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;
                _modelAperture.Value = numAperture.Value;
                try { ParamsChangedEventHandler.Invoke(numAperture); }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }
        }
        /// <summary>
        /// Same pattern, for the BFL model.
        /// </summary>
        private void numBFL_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;
                _modelBFL.Value = numBFL.Value;
                try { ParamsChangedEventHandler.Invoke(numBFL); }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }
        }
        /// <summary>
        /// Same pattern, for the FFL model.
        /// </summary>
        private void numFFL_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;
                _modelFFL.Value = numFFL.Value;
                try { ParamsChangedEventHandler.Invoke(numFFL); }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }
        }
        /// <summary>
        /// Same pattern, for the Cylinder model. Cylinder is the only box that allows zero
        /// (PositiveOrZero), and a zero places the last upper and lower profile points at the same
        /// x.
        /// </summary>
        private void numCylinder_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (!validateNumbers(sender as TextBox))
                    return;
                _modelCylinder.Value = numCylinder.Value;
                try { ParamsChangedEventHandler.Invoke(numCylinder); }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }
        }
        #endregion // FX64_TextBox events

        #region FX64_IControlParameters Member
        /// <summary>
        /// Hidden from designer serialization so the parameter list is not written into form code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            // Copies every box's current Value into its model before returning, so callers get the
            // on-screen values even when TextChanged events were suppressed by bSettingValues.
            get
            {
                _modelBFL.Value = numBFL.Value;
                _modelRefInd.Value = numRefInd.Value;
                _modelAperture.Value = numAperture.Value;
                _modelFFL.Value = numFFL.Value;
                _modelCylinder.Value = numCylinder.Value;
                return _controlParameters;
            }
            set { _controlParameters = value; }
        }
        #endregion // FX64_IControlParameters

        #region FX64_IPresentationStyle
        /// <summary>
        /// Applies the application-wide foreground colour and a dark or light background to the
        /// control and to its direct children only (nested controls are not visited). It then swaps
        /// the lens picture to match the style and repaints.
        /// </summary>
        public void SetStyleToControl()
        {
            Color foreColor = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle backColorStyle = FX64_Utility.BackColorStyle;

            this.ForeColor = foreColor;

            if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                this.BackColor = FX64_Utility.DarkBackground;
            else
                this.BackColor = FX64_Utility.LightBackground;

            foreach (Control c in this.Controls)
            {
                c.ForeColor = foreColor;
                if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                    c.BackColor = FX64_Utility.DarkBackground;
                else
                    c.BackColor = FX64_Utility.LightBackground;
            }

            #region Images
            // The designer sets the dark picture as the default; this call replaces it with the
            // variant matching the current style.
            if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                this.BackgroundImage = LensPictures.Get("asphere_simple_biconvex_dark");
            else
                this.BackgroundImage = LensPictures.Get("asphere_simple_biconvex_light");
            #endregion Images

            this.Invalidate();
        }
        #endregion // FX64_IPresentationStyle

        #region FX64_ILocalizable
        /// <summary>
        /// Sets the units caption from the application's length unit; when no application object
        /// exists, the designer text is kept. German uses a fixed literal, while other languages go
        /// through Lang.Tr with the English format string; both fill {0} with the short unit name.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.LambdaSpectApplication == null)
                return;

            if (FX64_Utility.Language == "Deutsch")
                lblDimensions.Text = string.Format("*Maße in {0} / Grad",
                        UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            else
                lblDimensions.Text = string.Format(Lang.Tr("*Dimensions in {0} / degree"), UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
        }
        #endregion // FX64_ILocalizable

        #region FX64_UserControlMouseEvents
        /// <summary>
        /// Subscribes to the base class's mouse events once the control loads; both handlers treat
        /// the sender as an FX64_NumericBox.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.UserControlMouseUp += new FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            this.UserControlMouseDown += new FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
        }

        /// <summary>
        /// Records the box's value on press, so MouseUp can tell whether a drag changed it.
        /// </summary>
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            currentVal = (sender as FX64_NumericBox).Value;
        }

        /// <summary>
        /// Raises ParamsChanged only when the value differs from the one captured on mouse down and
        /// the box accepts its own input.
        /// </summary>
        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            if (currentVal != (sender as FX64_NumericBox).Value && (sender as FX64_NumericBox).validateNumericInput())
            {
                ParamsChangedEventHandler.Invoke(sender as Control);
            }
        }
        #endregion // FX64_UserControlMouseEvents

        /// <summary>
        /// Restores the same defaults the field initialisers use; each chained assignment sets the
        /// model first, then gives that value to the box.
        /// </summary>
        public void ResetToDefault()
        {
            numRefInd.Value = _modelRefInd.Value = 1.5;
            numAperture.Value = _modelAperture.Value = 1.0;
            numBFL.Value = _modelBFL.Value = 2;
            numFFL.Value = _modelFFL.Value = 2;
            numCylinder.Value = _modelCylinder.Value = 0.5;
        }

        /// <summary>
        /// Regenerates only when the control sits directly in a frmContentCenter that has an
        /// occurrence; any other parent, or no occurrence, makes the click do nothing.
        /// </summary>
        [Obsolete]
        private void cmdRegen_Click(object sender, EventArgs e)
        {
            Inventor.ComponentOccurrence occ = null;

            if (this.Parent is frmContentCenter && (this.Parent as frmContentCenter).Occurrence != null)
                occ = (this.Parent as frmContentCenter).Occurrence;

            if (occ != null)
                RegenerateAsphere(occ);
        }

        #region Export for this tool in frmContentCenter

        /// <summary>
        /// Regenerate the aspheric lens
        /// </summary>
        internal static void RegenerateAsphere(Inventor.ComponentOccurrence occ)
        {
            // All edits share one transaction named Regenerate Asphere. It ends on success; after
            // any exception the error box is shown and Abort discards the partial edits made
            // inside it.
            Inventor.Transaction transaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "Regenerate Asphere");
            try
            {
                // Collects the revolve features that are deleted further down.
                Inventor.ObjectCollection coll = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(Type.Missing);

                Inventor.PartComponentDefinition occDef = occ.Definition as Inventor.PartComponentDefinition;

                #region Face Preparation
                Inventor.FaceProxy cylFace = null, sphFaceUpper = null, sphFaceLower = null;
                List<Tuple<string, Inventor.ValueTypeEnum, object>> cylAttributes = null, upperAttributes = null, lowerAttributes = null;

                // Empty arrays passed by ref to GetBSplineData, which fills them; indexes 0 to 2
                // of controlPoints are compared against the occurrence translation.
                double[] controlPoints = new double[0];
                double[] knots = new double[0];
                double[] weights = new double[0];

                // Occurrence translation in assembly space. The upper profile starts at the sketch
                // origin, which lands at this point, so it identifies the upper face.
                double[] vector = new double[3];
                occ.Transformation.Translation.GetVectorData(ref vector);

                // SurfaceBodies is 1-based, so [1] is the first body. The cylinder face is the rim
                // produced by revolving the edge line; B-spline faces created by a revolve are the
                // two aspheric surfaces.
                if (occ.SurfaceBodies != null && occ.SurfaceBodies.Count > 0 && occ.SurfaceBodies[1].Faces != null)
                {
                    foreach (Inventor.FaceProxy fp in occ.SurfaceBodies[1].Faces)
                    {
                        if (fp.Geometry is Inventor.Cylinder)
                        {
                            cylFace = fp;
                        }
                        else if (fp.Geometry is Inventor.BSplineSurface && (fp.CreatedByFeature as Inventor.RevolveFeature) != null)
                        {
                            foreach (Inventor.Edge edge in fp.Edges)
                            {
                                if (edge.Geometry is Inventor.BSplineCurve)
                                {
                                    (edge.Geometry as Inventor.BSplineCurve).GetBSplineData(ref controlPoints, ref knots, ref weights);

                                    // A B-spline edge whose first control point matches the
                                    // translation within 1e-8 marks its face as upper; any other
                                    // marks it as lower. If a face has several B-spline edges, the
                                    // last one checked decides.
                                    if (controlPoints[0].WithinTolerance(vector[0], 1e-08) &&
                                        controlPoints[1].WithinTolerance(vector[1], 1e-08) &&
                                        controlPoints[2].WithinTolerance(vector[2], 1e-08))
                                        sphFaceUpper = fp;
                                    else
                                        sphFaceLower = fp;
                                }
                            }
                        }
                    }
                }

                // Attributes are captured now because the faces disappear with the revolve
                // features below; a null list means the face carried no FX64_Optic_Attributes set.
                if (cylFace != null)
                    StoreAttributes(out cylAttributes, cylFace);
                if (sphFaceUpper != null)
                    StoreAttributes(out upperAttributes, sphFaceUpper);
                if (sphFaceLower != null)
                    StoreAttributes(out lowerAttributes, sphFaceLower);
                #endregion // Face Preparation

                #region Feature Delete and Creation
                // Collect RevolveFeature objects in the collection
                foreach (Inventor.RevolveFeature feature in occDef.Features.RevolveFeatures)
                    coll.Add(feature);

                // Delete all features in collection
                occDef.DeleteObjects(coll, false, false, false);

                // New sketch on the work plane named XY Plane; the profile is drawn in sketch x/y,
                // with the revolve axis along y = 0.
                Inventor.PlanarSketch sketch = occDef.Sketches.Add(occDef.WorkPlanes["XY Plane"], false);

                // The dimensions come from the part's own parameters, not from this control's
                // boxes, and are converted with the invariant culture.
                CreateBiconvexAsphere(sketch,
                    Convert.ToDouble(occDef.Parameters["BFL"].Value, CultureInfo.InvariantCulture),
                    Convert.ToDouble(occDef.Parameters["FFL"].Value, CultureInfo.InvariantCulture),
                    Convert.ToDouble(occDef.Parameters["RefractiveIndex"].Value, CultureInfo.InvariantCulture),
                    Convert.ToDouble(occDef.Parameters["Aperture"].Value, CultureInfo.InvariantCulture),
                    Convert.ToDouble(occDef.Parameters["Cylinder"].Value, CultureInfo.InvariantCulture));
                #endregion // Feature Delete and Creation

                #region Attribute Restore
                // Repeats the face search on the rebuilt body with the same rules, because the old
                // FaceProxy objects referred to deleted geometry.
                bool modifiedAnyFace = false;
                sphFaceUpper = sphFaceLower = cylFace = null;

                // Retrieve faces to write-in attributes
                if (occ.SurfaceBodies != null && occ.SurfaceBodies.Count > 0 && occ.SurfaceBodies[1].Faces != null)
                {
                    foreach (Inventor.FaceProxy fp in occ.SurfaceBodies[1].Faces)
                    {
                        if (fp.Geometry is Inventor.Cylinder)
                        {
                            cylFace = fp;
                        }
                        else if (fp.Geometry is Inventor.BSplineSurface && (fp.CreatedByFeature as Inventor.RevolveFeature) != null)
                        {
                            foreach (Inventor.Edge edge in fp.Edges)
                            {
                                if (edge.Geometry is Inventor.BSplineCurve)
                                {
                                    (edge.Geometry as Inventor.BSplineCurve).GetBSplineData(ref controlPoints, ref knots, ref weights);

                                    if (controlPoints[0].WithinTolerance(vector[0], 1e-08) &&
                                        controlPoints[1].WithinTolerance(vector[1], 1e-08) &&
                                        controlPoints[2].WithinTolerance(vector[2], 1e-08))
                                        sphFaceUpper = fp;
                                    else
                                        sphFaceLower = fp;
                                }
                            }
                        }
                    }
                }

                // Attributes are written back only where both a saved list and a matching new face
                // exist; the browser is refreshed once if any face received them.
                if (cylFace != null && cylAttributes != null)
                {
                    RestoreAttributes(cylAttributes, cylFace);
                    modifiedAnyFace = true;
                }

                if (sphFaceUpper != null && upperAttributes != null)
                {
                    RestoreAttributes(upperAttributes, sphFaceUpper);
                    modifiedAnyFace = true;
                }

                if (sphFaceLower != null && lowerAttributes != null)
                {
                    RestoreAttributes(lowerAttributes, sphFaceLower);
                    modifiedAnyFace = true;
                }

                if (modifiedAnyFace)
                    FX64_Utility.LambdaSpectApplication.BrowserDialog?.RefreshBrowser();
                #endregion // Attribute Restore

                transaction.End();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                MessageBox.Show(Lang.Tr("An Error occurred during regeneration of the aspheric model!"), "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                transaction.Abort();
            }
        }

        /// <summary>
        /// Copies each attribute of the FX64_Optic_Attributes set as a name, value-type and value
        /// triple. The list becomes null when the face has no such set, which tells the caller
        /// there is nothing to restore.
        /// </summary>
        private static void StoreAttributes(out List<Tuple<string, Inventor.ValueTypeEnum, object>> fpAttributes, Inventor.FaceProxy fp)
        {
            fpAttributes = new List<Tuple<string, Inventor.ValueTypeEnum, object>>();

            if (fp.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
            {
                foreach (Inventor.Attribute opticAttrib in fp.AttributeSets.get_Item("FX64_Optic_Attributes"))
                    fpAttributes.Add(new Tuple<string, Inventor.ValueTypeEnum, object>(opticAttrib.Name, opticAttrib.ValueType, opticAttrib.Value));
            }
            else
                fpAttributes = null;
        }

        /// <summary>
        /// Creates the attribute set if the new face lacks it, then adds every saved attribute in
        /// stored order.
        /// </summary>
        private static void RestoreAttributes(List<Tuple<string, Inventor.ValueTypeEnum, object>> fpAttributes, Inventor.FaceProxy fp)
        {
            if (!fp.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                fp.AttributeSets.Add("FX64_Optic_Attributes", false);

            foreach (var fpAttribData in fpAttributes)
                fp.AttributeSets.get_Item("FX64_Optic_Attributes").Add(fpAttribData.Item1, fpAttribData.Item2, fpAttribData.Item3);
        }
        #endregion // Export for this tool in frmContentCenter

        #region Asphere Utility Functions
        /// <summary>
        /// Builds a closed half-profile and revolves it a full turn. The upper spline, rim line,
        /// lower spline and axis line are collected in that order, and the last one, the axis line
        /// at y = 0, becomes the revolve axis.
        /// </summary>
        private static void CreateBiconvexAsphere(Inventor.PlanarSketch sketch, double BFL, double FFL, double refIndex, double Aperture, double Cylinder)
        {
            // Runs in its own transaction nested inside the caller's; on failure it logs, aborts
            // and rethrows, so RegenerateAsphere shows its error and aborts its own transaction
            // too.
            Inventor.Transaction transaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create spline");

            try
            {
                Inventor.ObjectCollection upperPath, lowerPath;
                CreateFitPoints_biconvex(sketch, BFL, FFL, refIndex, Aperture, Cylinder, out upperPath, out lowerPath);
                Inventor.ObjectCollection coll = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(Type.Missing);

                // CreateFitPoints_biconvex returns null paths after any failure, and that is
                // turned into an exception here.
                if (upperPath != null)
                    coll.Add(sketch.SketchSplines.Add(upperPath, Inventor.SplineFitMethodEnum.kSmoothSplineFit));
                else
                {
                    throw new InvalidOperationException("Upper lens profile could not be created.");
                }

                if (lowerPath != null)
                {
                    // Inventor collections are 1-based, so [Count] is the last fit point. This
                    // line joins the outer ends of the two splines at the largest sampled radius
                    // and becomes the cylindrical rim when revolved.
                    coll.Add(sketch.SketchLines.AddByTwoPoints(upperPath[upperPath.Count], lowerPath[lowerPath.Count]));
                    coll.Add(sketch.SketchSplines.Add(lowerPath, Inventor.SplineFitMethodEnum.kSmoothSplineFit));
                }
                else
                {
                    throw new InvalidOperationException("Lower lens profile could not be created.");
                }

                // Closing line along the axis, from the lower vertex at (−xRad2, 0) to the upper
                // vertex at the origin.
                coll.Add(sketch.SketchLines.AddByTwoPoints(lowerPath[1], upperPath[1]));

                Inventor.Profile p = sketch.Profiles.AddForSolid(true, coll);

                (sketch.Parent as Inventor.PartComponentDefinition).Features.RevolveFeatures.AddFull(p,
                        coll[coll.Count],
                        Inventor.PartFeatureOperationEnum.kJoinOperation);

                transaction.End();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                transaction.Abort();
                throw;
            }
        }

        /// <summary>
        /// Samples both lens surfaces at equally spaced radii out to Aperture and returns them as
        /// sketch points. The upper path starts at the origin; the lower path starts at the far
        /// vertex, −xRad2 on the axis. Both paths are set to null if anything throws.
        /// </summary>
        private static void CreateFitPoints_biconvex(Inventor.PlanarSketch sketch, double BFL, double FFL, double refIndex, double Aperture, double Cylinder, out Inventor.ObjectCollection upperAspherePath, out Inventor.ObjectCollection lowerAspherePath)
        {
            upperAspherePath = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(Type.Missing);
            lowerAspherePath = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(Type.Missing);

            Inventor.Transaction transaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(
                    FX64_Utility.InvApp.ActiveDocument, "create points");

            try
            {
                // Twenty steps, so yRadStep is Aperture / 20 and each path gets at most 21 points,
                // counting its vertex.
                const int sampleRadiusCount = 20;
                List<double> zHgtUpper = new List<double>();
                List<double> zHgtLower = new List<double>();

                double yRad = 0.0, zHgt1 = 0.0, phi1 = 0.0, phi2 = 0.0, l_BFL = 0.0, z2prim = 0.0;
                double xRad2 = 0.0, zHgt2 = 0.0, l_FFL = 0.0, z1prim = 0.0;

                // Starting length l = focal length · (n − 1). With the defaults BFL = 2 and n =
                // 1.5, l_BFL = 3 − 2 = 1.
                l_BFL = BFL * refIndex - BFL;
                l_FFL = FFL * refIndex - FFL;

                double yRadStep = Aperture / sampleRadiusCount;

                // One Point2d object is reused and moved before each SketchPoints.Add call.
                Inventor.Point2d pt = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0.0, 0.0);
                pt.X = 0.0; pt.Y = 0.0;
                upperAspherePath.Add(sketch.SketchPoints.Add(pt, false));

                // Each pass advances the radius and updates the BFL and FFL surfaces side by side,
                // while l and the z-prime offset carry over to the next pass. First pass with
                // defaults: yRad = 0.05, zHgt1 = 1 − √(1 − 0.0025) ≈ 0.00125, phi1 = atan(0.05 /
                // 2.00125) ≈ 0.02498. yRad / sin(phi1) is the distance √((BFL + zHgt1)² + yRad²) ≈
                // 2.0019 to the axis point at BFL. The new l_BFL is about 1.0028, and z1prim ends
                // close to 0.
                for (int i = 0; i < sampleRadiusCount; i++)
                {
                    //New y-coordinate with iterative increasing
                    yRad += yRadStep;

                    //Difference between the total length l and the real part → RF = l - Term under the square root
                    zHgt1 = z1prim + l_BFL - Math.Sqrt(l_BFL * l_BFL - yRad * yRad);
                    //Calculation of the angle φ1
                    phi1 = Math.Atan(yRad / (BFL + zHgt1));
                    //Recalc. of l depending at height z1
                    l_BFL = Math.Sqrt(Math.Pow((refIndex * yRad / Math.Sin(phi1) - BFL - zHgt1), 2) + yRad * yRad);
                    //Recalc. of z1prim
                    z1prim = refIndex * yRad / Math.Sin(phi1) - l_BFL - BFL;

                    // The same four steps for the FFL surface using l_FFL and z2prim; with the
                    // default FFL = 2, the first pass gives the same numbers as the BFL side, so
                    // the default lens is symmetric.
                    zHgt2 = z2prim + l_FFL - Math.Sqrt(l_FFL * l_FFL - yRad * yRad);
                    phi2 = Math.Atan(yRad / (FFL + zHgt2));
                    l_FFL = Math.Sqrt(Math.Pow((refIndex * yRad / Math.Sin(phi2) - FFL - zHgt2), 2) + yRad * yRad);
                    z2prim = refIndex * yRad / Math.Sin(phi2) - l_FFL - FFL;

                    // When l² drops below yRad², Math.Sqrt returns NaN and sampling stops, so both
                    // surfaces keep equal point counts. If this happens on the first pass, the
                    // lists stay empty, reading their last elements below throws, and the catch
                    // yields null paths.
                    if (Double.IsNaN(yRad) || Double.IsNaN(zHgt1) || Double.IsNaN(zHgt2))
                        break;

                    zHgtUpper.Add(zHgt1);
                    zHgtLower.Add(zHgt2);

                    // Upper surface points lie at x = −sag, y = radius.
                    pt.X = -zHgt1; pt.Y = yRad;
                    upperAspherePath.Add(sketch.SketchPoints.Add(pt, false));
                }

                // Axial position of the lower vertex: last upper sag + last lower sag + Cylinder.
                // The rim line then runs from x = −zU to x = −(xRad2 − zL) = −(zU + Cylinder), so
                // its length is exactly Cylinder.
                xRad2 = zHgtUpper[zHgtUpper.Count - 1] + zHgtLower[zHgtLower.Count - 1] + Cylinder;

                pt.X = -xRad2; pt.Y = 0.0;
                lowerAspherePath.Add(sketch.SketchPoints.Add(pt, false));

                yRad = 0.0;

                // yRad restarts at 0 so both paths use the same radii; each lower point sits at
                // −(xRad2 − sag), curving from its vertex back toward the upper surface as the
                // radius grows.
                for (int i = 0; i < zHgtLower.Count; i++)
                {
                    yRad += yRadStep;

                    if (Double.IsNaN(yRad) || Double.IsNaN(zHgtLower[i]))
                        break;

                    pt.X = -(xRad2 - zHgtLower[i]);
                    pt.Y = yRad;
                    lowerAspherePath.Add(sketch.SketchPoints.Add(pt, false));
                }

                transaction.End();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                upperAspherePath = null;
                lowerAspherePath = null;
                transaction.Abort();
            }
        }
        #endregion // Asphere Utility Functions

        #region Component Designer generated code
        /// <summary>
        /// Releases the designer components before the base control's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: all five boxes start at Value 100 and are overwritten by the
        /// constructor. Aperture, BFL, FFL and Cylinder are length-type boxes and RefractiveIndex
        /// is not; all but Cylinder require a positive non-zero value.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FX64_AsphericBiconvex));
            this.numAperture = new FX64_NumericBox();
            this.lblDimensions = new Label();
            this.numBFL = new FX64_NumericBox();
            this.numRefInd = new FX64_NumericBox();
            this.lblRefInd = new Label();
            this.cmdRegen = new FX64_ButtonMiddle();
            this.numFFL = new FX64_NumericBox();
            this.numCylinder = new FX64_NumericBox();
            this.SuspendLayout();
            // 
            // numAperture
            // 
            this.numAperture.BackColor = Color.FromArgb(68, 68, 68);
            this.numAperture.BorderStyle = BorderStyle.FixedSingle;
            this.numAperture.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.numAperture.ForeColor = Color.FromArgb(160, 160, 160);
            this.numAperture.IsInteger = false;
            this.numAperture.Location = new Point(57, 67);
            this.numAperture.Margin = new Padding(2, 3, 2, 3);
            this.numAperture.MaxValue = 0D;
            this.numAperture.MinValue = 0D;
            this.numAperture.Name = "numAperture";
            this.numAperture.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.numAperture.Precision = 12;
            this.numAperture.Size = new Size(40, 21);
            this.numAperture.StaticColor = false;
            this.numAperture.TabIndex = 25;
            this.numAperture.Text = "100";
            this.numAperture.TextAlign = HorizontalAlignment.Center;
            this.numAperture.UseMinMaxValue = false;
            this.numAperture.Value = 100D;
            this.numAperture.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.numAperture.TextChanged += new EventHandler(this.numAperture_TextChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = Color.Transparent;
            this.lblDimensions.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = SystemColors.Control;
            this.lblDimensions.Location = new Point(5, 195);
            this.lblDimensions.Margin = new Padding(2, 0, 2, 0);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new Size(141, 13);
            this.lblDimensions.TabIndex = 21;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // numBFL
            // 
            this.numBFL.BackColor = Color.FromArgb(68, 68, 68);
            this.numBFL.BorderStyle = BorderStyle.FixedSingle;
            this.numBFL.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.numBFL.ForeColor = Color.FromArgb(160, 160, 160);
            this.numBFL.IsInteger = false;
            this.numBFL.Location = new Point(202, 132);
            this.numBFL.Margin = new Padding(2, 3, 2, 3);
            this.numBFL.MaxValue = 0D;
            this.numBFL.MinValue = 0D;
            this.numBFL.Name = "numBFL";
            this.numBFL.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.numBFL.Precision = 12;
            this.numBFL.Size = new Size(40, 21);
            this.numBFL.StaticColor = false;
            this.numBFL.TabIndex = 23;
            this.numBFL.Text = "100";
            this.numBFL.TextAlign = HorizontalAlignment.Center;
            this.numBFL.UseMinMaxValue = false;
            this.numBFL.Value = 100D;
            this.numBFL.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.numBFL.TextChanged += new EventHandler(this.numBFL_TextChanged);
            // 
            // numRefInd
            // 
            this.numRefInd.BackColor = Color.FromArgb(68, 68, 68);
            this.numRefInd.BorderStyle = BorderStyle.FixedSingle;
            this.numRefInd.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.numRefInd.ForeColor = Color.FromArgb(160, 160, 160);
            this.numRefInd.IsInteger = false;
            this.numRefInd.Location = new Point(340, 56);
            this.numRefInd.Margin = new Padding(2, 3, 2, 3);
            this.numRefInd.MaxValue = 0D;
            this.numRefInd.MinValue = 0D;
            this.numRefInd.Name = "numRefInd";
            this.numRefInd.ParameterType = FX64_NumericBox.ParameterTypeEnum.Other;
            this.numRefInd.Precision = 12;
            this.numRefInd.Size = new Size(40, 21);
            this.numRefInd.StaticColor = false;
            this.numRefInd.TabIndex = 26;
            this.numRefInd.Text = "100";
            this.numRefInd.TextAlign = HorizontalAlignment.Center;
            this.numRefInd.UseMinMaxValue = false;
            this.numRefInd.Value = 100D;
            this.numRefInd.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.numRefInd.TextChanged += new EventHandler(this.numRefInd_TextChanged);
            // 
            // lblRefInd
            // 
            this.lblRefInd.AutoSize = true;
            this.lblRefInd.BackColor = Color.Transparent;
            this.lblRefInd.ForeColor = Color.LightGray;
            this.lblRefInd.Location = new Point(214, 58);
            this.lblRefInd.Name = "lblRefInd";
            this.lblRefInd.Size = new Size(85, 13);
            this.lblRefInd.TabIndex = 27;
            this.lblRefInd.Text = "Refractive Index:";
            // 
            // cmdRegen
            // 
            this.cmdRegen.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cmdRegen.BackColor = Color.Transparent;
            this.cmdRegen.FlatStyle = FlatStyle.Flat;
            this.cmdRegen.Font = new Font("Calibri", 8.25F);
            this.cmdRegen.ForeColor = SystemColors.Control;
            this.cmdRegen.Image = ((Image)(resources.GetObject("cmdRegen.Image")));
            this.cmdRegen.ImeMode = ImeMode.NoControl;
            this.cmdRegen.Location = new Point(303, 185);
            this.cmdRegen.MaximumSize = new Size(80, 24);
            this.cmdRegen.MinimumSize = new Size(80, 24);
            this.cmdRegen.Name = "cmdRegen";
            this.cmdRegen.Selected = false;
            this.cmdRegen.Size = new Size(80, 24);
            this.cmdRegen.SuppressInventorSelectSetChanges = true;
            this.cmdRegen.TabIndex = 142;
            this.cmdRegen.Text = "Regenerate";
            this.cmdRegen.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdRegen.Visible = false;
            this.cmdRegen.Click += new EventHandler(this.cmdRegen_Click);
            // 
            // numFFL
            // 
            this.numFFL.BackColor = Color.FromArgb(68, 68, 68);
            this.numFFL.BorderStyle = BorderStyle.FixedSingle;
            this.numFFL.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.numFFL.ForeColor = Color.FromArgb(160, 160, 160);
            this.numFFL.IsInteger = false;
            this.numFFL.Location = new Point(27, 132);
            this.numFFL.Margin = new Padding(2, 3, 2, 3);
            this.numFFL.MaxValue = 0D;
            this.numFFL.MinValue = 0D;
            this.numFFL.Name = "numFFL";
            this.numFFL.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.numFFL.Precision = 12;
            this.numFFL.Size = new Size(40, 21);
            this.numFFL.StaticColor = false;
            this.numFFL.TabIndex = 143;
            this.numFFL.Text = "100";
            this.numFFL.TextAlign = HorizontalAlignment.Center;
            this.numFFL.UseMinMaxValue = false;
            this.numFFL.Value = 100D;
            this.numFFL.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.numFFL.TextChanged += new EventHandler(this.numFFL_TextChanged);
            // 
            // numCylinder
            // 
            this.numCylinder.BackColor = Color.FromArgb(68, 68, 68);
            this.numCylinder.BorderStyle = BorderStyle.FixedSingle;
            this.numCylinder.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.numCylinder.ForeColor = Color.FromArgb(160, 160, 160);
            this.numCylinder.IsInteger = false;
            this.numCylinder.Location = new Point(164, 21);
            this.numCylinder.Margin = new Padding(2, 3, 2, 3);
            this.numCylinder.MaxValue = 0D;
            this.numCylinder.MinValue = 0D;
            this.numCylinder.Name = "numCylinder";
            this.numCylinder.ParameterType = FX64_NumericBox.ParameterTypeEnum.Length;
            this.numCylinder.Precision = 12;
            this.numCylinder.Size = new Size(40, 21);
            this.numCylinder.StaticColor = false;
            this.numCylinder.TabIndex = 144;
            this.numCylinder.Text = "100";
            this.numCylinder.TextAlign = HorizontalAlignment.Center;
            this.numCylinder.UseMinMaxValue = false;
            this.numCylinder.Value = 100D;
            this.numCylinder.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            this.numCylinder.TextChanged += new EventHandler(this.numCylinder_TextChanged);
            // 
            // FX64_AsphericBiconvex
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = ralneDex.Properties.Resources.asphere_simple_biconvex_dark;
            this.Controls.Add(this.numCylinder);
            this.Controls.Add(this.numFFL);
            this.Controls.Add(this.cmdRegen);
            this.Controls.Add(this.lblRefInd);
            this.Controls.Add(this.numRefInd);
            this.Controls.Add(this.numAperture);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.numBFL);
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 8.25F);
            this.Margin = new Padding(2, 3, 2, 3);
            this.MaximumSize = new Size(396, 220);
            this.Name = "FX64_AsphericBiconvex";
            this.Size = new Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion // Component Designer generated code
    }
}
