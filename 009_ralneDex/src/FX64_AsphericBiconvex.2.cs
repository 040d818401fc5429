/*
 * Provides a WinForms panel for the parameters of a biconvex asphere (refractive index, BFL, FFL,
 * cylinder length, aperture) and rebuilds the matching Inventor solid from a part's parameters.
 * Edits in the numeric boxes are copied into FX64_Parameter objects and passed to subscribers
 * through one multicast delegate. This happens on each text change, or after a mouse action when
 * the value differs from the one captured on mouse down. RegenerateAsphere records the optic
 * attributes of the lens faces, deletes every revolve feature, and draws a new profile through
 * CreateBiconvexAsphere and CreateFitPoints_biconvex. It then revolves that profile and reapplies
 * the attributes to the matching new faces. Each geometry step runs in its own Inventor
 * transaction nested in the outer one; a failing step aborts its transaction, and the outer one is
 * aborted when the exception reaches it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ralneDex;
using ralneDex.Controls;
using ralneDex.FX64_Controls;
using ralneDex.Templates;
using Inventor;

namespace ralneDex
{
	/// <summary>
	/// Panel for one lens type that implements the parameter list, color style and localization
	/// contracts; mouse up and down notifications come from the FX64_UserControlMouseEvents base.
	/// </summary>
	[Serializable]
	public class FX64_AsphericBiconvex : FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
	{
	    #region Member:

	    /// <summary>
	    /// Event declaration
	    /// </summary>
	    private FX64_Template_ParamsChangedEventHandler om;

	    /// <summary>
	    /// Defines, whether the defaults of the parameter can keep their values or the object itself has to be filled out with values
	    /// of the parameter if already save on the object (Important for loading data)
	    /// </summary>
	    public bool bSettingValues
	    {
	        // While true, every numXxx_TextChanged handler does nothing, so values set by code
	        // neither update the model nor raise the change event.
	        get { return _bSettingValues; }
	        set { _bSettingValues = value; }
	    } //bSettingValues

	    /// <summary>
	    /// If user finished input in a numericbox this variable keeps the old value for future
	    /// comparisons
	    /// </summary>
	    private double currentVal;

	    //Parameters
	    private FX64_Parameter _modelRefInd = new FX64_Parameter("RefractiveIndex", 1.5);
	    /// <summary>
	    /// These string names are the same keys RegenerateAsphere looks up in the part's
	    /// Parameters, and the default values match those written by ResetToDefault.
	    /// </summary>
	    private FX64_Parameter _modelBFL = new FX64_Parameter("BFL", 2);
	    private FX64_Parameter _modelFFL = new FX64_Parameter("FFL", 2);
	    private FX64_Parameter _modelCylinder = new FX64_Parameter("Cylinder", 0.5);
        private FX64_Parameter _modelAperture = new FX64_Parameter("Aperture", 1.0);

	    /// <summary>
	    /// List with public parameters
	    /// </summary>
	    private System.Collections.Generic.List<FX64_Parameter> _controlParameters =
	        new System.Collections.Generic.List<FX64_Parameter>();

	    /// <summary>
	    /// Defines, whether the defaults of the parameter can keep their values or the object itself has to be filled out with values of the 
	    /// parameter if already save on the object (Important for loading data)
	    /// </summary>
	    private bool _bSettingValues = false;

	    #endregion

		#region Functions:
		/// <summary>
		/// Constructor
		/// </summary>
		public FX64_AsphericBiconvex()
		{
			//Call before any action on the controls:
		    bSettingValues = true;
		    // InitializeComponent must run first, because InitializeLanguage writes to
		    // lblDimensions and SetStyleToControl walks the child controls it creates.
		    InitializeComponent();
		    InitializeLanguage();
		    SetStyleToControl();

		    // The designer seeds each box with 100; the assignments below replace that with the
		    // model defaults, e.g. numRefInd becomes 1.5 and numCylinder 0.5.
		    try
		    {
		        //Inititalize the model
		        _controlParameters.Add(_modelRefInd);
                // The list holds the same five parameter objects as the fields, so later writes to
                // a _modelXxx.Value are visible through ControlParameters.
                _controlParameters.Add(_modelBFL);
                _controlParameters.Add(_modelFFL);
                _controlParameters.Add(_modelCylinder);
                _controlParameters.Add(_modelAperture);

		        numRefInd.Value = _modelRefInd.Value;
                numBFL.Value = _modelBFL.Value;
                numFFL.Value = _modelFFL.Value;
                numCylinder.Value = _modelCylinder.Value;
                numAperture.Value = _modelAperture.Value;
		    }
		    catch
		    {
		        // A failure while seeding is only logged; the constructor still finishes and
		        // clears the suppression flag below.
		        FX64_Utility.Log("Exception in FX64_SimpleAspheric > value initialization");
		    }
            // Cleared only after seeding, so from here on user edits reach the TextChanged
            // handlers.
            bSettingValues = false;
		} //constructor

	    /// <summary>
	    /// Function exam validation criterias in the textboxes with help of the subclassed numeric box
	    /// If validation was not sucessful the last input value is repelaced by the last valid value
	    /// </summary>
	    /// <param name="lastInput">Control which contains the last validated input</param>
	    /// <returns></returns>
	    public bool validateNumbers(System.Windows.Forms.TextBox lastInput)
	    {
	        // Returns true for any input, so the early return in each TextChanged handler is never
	        // taken.
	        return true;
	    } //validateNumbers

	    #region Events:

	    /// <summary>
	    /// Copies the box value into its parameter, then passes the box to all subscribers of
	    /// ParamsChangedEventHandler; any exception raised by that call is discarded. The four
	    /// handlers below follow the same pattern for their own box.
	    /// </summary>
	    private void numRefInd_TextChanged(object sender, EventArgs e)
	    {
	        if (!bSettingValues)
	        {
	            if (!validateNumbers(sender as System.Windows.Forms.TextBox))
	                return;
	            _modelRefInd.Value = numRefInd.Value;
	            try
	            {
	                om(numRefInd);
	            }
	            catch
	            {
	            }
	        }
	    } //numRefInd_TextChanged

	    private void numAperture_TextChanged(object sender, EventArgs e)
	    {
	        if (!bSettingValues)
	        {
	            if (!validateNumbers(sender as System.Windows.Forms.TextBox))
                    return;
                // The model is written before subscribers are called, so a subscriber reading the
                // field or ControlParameters sees the new aperture.
                _modelAperture.Value = numAperture.Value;
	            try
	            {
	                om(numAperture);
	            }
	            catch
	            {
	            }
	        }
	    } //numAperture_TextChanged

        private void numBFL_TextChanged(object sender, EventArgs e)
        {
	        if (!bSettingValues)
	        {
	            if (!validateNumbers(sender as System.Windows.Forms.TextBox))
	                return;
	            _modelBFL.Value = numBFL.Value;
	            try
	            {
	                om(numBFL);
	            }
	            catch
	            {
	            }
	        }
        } //numBFL_TextChanged

        private void numFFL_TextChanged(object sender, EventArgs e)
        {
	        if (!bSettingValues)
	        {
	            if (!validateNumbers(sender as System.Windows.Forms.TextBox))
	                return;
	            _modelFFL.Value = numFFL.Value;
	            try
	            {
	                om(numFFL);
	            }
	            catch
	            {
	            }
	        }
        } //numFFL_TextChanged

        private void numCylinder_TextChanged(object sender, EventArgs e)
        {
	        if (!bSettingValues)
	        {
	            if (!validateNumbers(sender as System.Windows.Forms.TextBox))
	                return;
	            // numCylinder is the only box whose designer restriction is PositiveOrZero, so a
	            // zero cylinder length can reach the model; the other boxes use PositiveNonZero.
	            _modelCylinder.Value = numCylinder.Value;
	            try
	            {
	                om(numCylinder);
	            }
	            catch
	            {
	            }
	        }
        } //numCylinder_TextChanged
        #endregion

	    #region Interface FX64_IControlParameters:
	    /// <summary>
	    /// Returns a list of the indiviudal parameters of the control (only setable with help of the array to avoid unvalidated values)
	    /// </summary>
	    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	    public System.Collections.Generic.List<FX64_Parameter> ControlParameters
	    {
	        // Pulls the current value of each box into its parameter before returning, so callers
	        // get the values on screen even for edits made while bSettingValues suppressed the
	        // handlers.
	        get
	        {
                _modelBFL.Value = numBFL.Value;
	            _modelRefInd.Value = numRefInd.Value;
	            _modelAperture.Value = numAperture.Value;
	            _modelFFL.Value = numFFL.Value;
	            _modelCylinder.Value = numCylinder.Value;
	            return _controlParameters;
	        }
	        // Replaces only the list reference; the five _modelXxx fields keep their own objects.
	        set { _controlParameters = value; }
	    } //ControlParameters
	    #endregion

        #region Interface FX64_IPresentationStyle:
        /// <summary>
        /// Colors this control and its direct children (nested children are not visited), chooses
        /// the dark or light lens drawing as background, and repaints.
        /// </summary>
        public void SetStyleToControl()
	    {
	        var foreColor = FX64_Utility.ForeColor;
	        var backColorStyle = FX64_Utility.BackColorStyle;

	        this.ForeColor = foreColor;
	        if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
	        {
	            this.BackColor = FX64_Utility.DarkBackground;
            }
	        else
	        {
	            this.BackColor = FX64_Utility.LightBackground;
            }
	        // Labels that the designer made transparent also receive the style's solid background
	        // here.
	        foreach (Control ctrl in Controls)
	        {
	            ctrl.ForeColor = foreColor;
	            if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
	            {
	                ctrl.BackColor = FX64_Utility.DarkBackground;
                }
	            else
	            {
	                ctrl.BackColor = FX64_Utility.LightBackground;
                }
            }

	        if (backColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
	        {
	            this.BackgroundImage = Properties.Resources.asphere_simple_biconvex_dark;
            }
	        else
	        {
	            this.BackgroundImage = Properties.Resources.asphere_simple_biconvex_light;
            }

	        this.Invalidate();
	    } //SetStyleToControl
        #endregion

        #region Interface FX64_ILocalizable:
        public void InitializeLanguage()
        {
            // Only the exact string "Deutsch" selects German; any other language value yields the
            // English text. The unit shown comes from the application's length setting, so it
            // replaces the fixed unit text from the designer.
            if (FX64_Utility.Language == "Deutsch")
            {
                lblDimensions.Text = string.Format("*Maße in {0} / Grad",UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                lblDimensions.Text = string.Format("*Dimensions in {0} / degree", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        } //InitializeLanguage
        #endregion

        #region Template functions:
        /// <summary>
        /// Lock-free subscription: the current delegate is read, combined with the new handler, and
        /// written back with CompareExchange only if om still holds the value read. If another
        /// thread changed om in between, the loop retries with the fresh value; remove works the
        /// same way with Delegate.Remove.
        /// </summary>
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            add
            {
                FX64_Template_ParamsChangedEventHandler template_ParamsChangedEventHandler;
                var paramsChangedEventHandler = om;
                do
                {
                    template_ParamsChangedEventHandler = paramsChangedEventHandler;
                    FX64_Template_ParamsChangedEventHandler value2 = (FX64_Template_ParamsChangedEventHandler)Delegate.Combine(template_ParamsChangedEventHandler, value);
                    // CompareExchange returns the value om held before the call; equality with the
                    // snapshot means the swap took place.
                    paramsChangedEventHandler = Interlocked.CompareExchange(ref om, value2, template_ParamsChangedEventHandler);
                }
                while (paramsChangedEventHandler != template_ParamsChangedEventHandler);
            }
            remove
            {
                FX64_Template_ParamsChangedEventHandler template_ParamsChangedEventHandler;
                var paramsChangedEventHandler = om;
                do
                {
                    template_ParamsChangedEventHandler = paramsChangedEventHandler;
                    var value2 = (FX64_Template_ParamsChangedEventHandler)Delegate.Remove(template_ParamsChangedEventHandler, value);
                    paramsChangedEventHandler = Interlocked.CompareExchange(ref om, value2, template_ParamsChangedEventHandler);
                }
                while (paramsChangedEventHandler != template_ParamsChangedEventHandler);
            }
        }
        #endregion
	    #region FX64_UserControlMouseEvents:
	    /// <summary>
	    /// The mouse handlers are attached on load rather than in the constructor, after the base
	    /// class has run its own load logic.
	    /// </summary>
	    protected override void OnLoad(EventArgs e)
	    {
	        base.OnLoad(e);
            UserControlMouseUp += FX64_UserControlMouseUp;
            UserControlMouseDown += FX64_UserControlMouseDown;
	    } //OnLoad

        /// <summary>
        /// Remembers the value at mouse down so mouse up can tell whether the action changed it;
        /// sender is expected to be an FX64_NumericBox.
        /// </summary>
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            currentVal = (sender as FX64_NumericBox).Value;
        } //FX64_UserControlMouseDown

        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // Notifies subscribers only when the value changed and the box's own validation
            // passes. This path does not write the _modelXxx fields; ControlParameters reads the
            // boxes when it is queried.
            if (currentVal != (sender as FX64_NumericBox).Value)
            {
                if ((sender as FX64_NumericBox).validateNumericInput())
                {
                    om?.Invoke(sender as Control);
                }
            }
        } //FX64_UserControlMouseUp
        #endregion

        /// <summary>
        /// Each chained assignment sets the model first and then the box to the same value; the
        /// values equal the field initializers.
        /// </summary>
        public void ResetToDefault()
        {
            numRefInd.Value = _modelRefInd.Value = 1.5;
            numAperture.Value = _modelAperture.Value = 1;
            numBFL.Value = _modelBFL.Value = 2;
            numFFL.Value = _modelFFL.Value = 2;
            numCylinder.Value = _modelCylinder.Value = 0.5;
        } //ResetToDefault

        #region Regeneration of Asphere
        /// <summary>
        /// Regenerates only when this control's direct parent is a frmContentCenter with a non-null
        /// Occurrence; otherwise the click does nothing.
        /// </summary>
        [Obsolete]
        private void cmdRegen_Click(object sender, EventArgs e)
        {
            ComponentOccurrence occ = null;
            if (this.Parent is frmContentCenter)
            {
                if ((this.Parent as frmContentCenter).Occurrence != null)
                {
                    occ = (this.Parent as frmContentCenter).Occurrence;
                }
            }

            if (occ != null)
                RegenerateAsphere(occ);
        } //cmdRegen_Click

        /// <summary>
        /// Rebuilds the lens solid of occ from the part's own parameters, keeping the
        /// FX64_Optic_Attributes set of the cylinder face and of both aspheric faces.
        /// </summary>
        internal static void RegenerateAsphere(ComponentOccurrence occ)
        {
            //Create an undo point
            Transaction undoPoint = FX64_Utility.InvApp.TransactionManager.StartTransaction((_Document) FX64_Utility.InvApp.ActiveDocument, "Regenerate Asphere");

            #region initialization
            // Everything below runs under the undo point; any exception shows a message and aborts
            // it.
            try
            {
                var deleteCollection = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(Type.Missing);
                var partDoc = (occ.Definition as PartComponentDefinition);

                FaceProxy fpc = null;    //select cylinder face
                System.Collections.Generic.List<Tuple<string, ValueTypeEnum, object>> fpcAttributes = null;
                FaceProxy fp1 = null;    //select bspline face of the upper surface
                System.Collections.Generic.List<Tuple<string, ValueTypeEnum, object>> fp1Attributes = null;
                FaceProxy fp2 = null;    //select bspline face of the lower surface (cylinder side)
                System.Collections.Generic.List<Tuple<string, ValueTypeEnum, object>> fp2Attributes = null;

                // Empty arrays are passed by ref to GetBSplineData, which supplies the curve data
                // through them.
                double[] tmpPoint = new double[0];
                double[] knotVector = new double[0];
                double[] weights = new double[0];

                var origin = new double[3];
                // The occurrence's translation is the reference point used below to tell the two
                // aspheric faces apart.
                occ.Transformation.Translation.GetVectorData(ref origin);
                #endregion

                #region load face information from given occurrence to restore properties onto new created faces

                if (occ.SurfaceBodies != null)
                {
                    if (occ.SurfaceBodies.Count > 0)
                    {
                        // Inventor collections are indexed from 1, so [1] is the first body, which
                        // the Count check above guarantees exists.
                        if (occ.SurfaceBodies[1].Faces != null)
                        {
                            foreach (FaceProxy fp in occ.SurfaceBodies[1].Faces)
                            {
                                //cylinder face
                                if (fp.Geometry is Cylinder)
                                {
                                    fpc = fp;
                                }
                                else if (fp.Geometry is BSplineSurface)
                                {
                                    // Only B-spline faces made by a revolve feature are treated as
                                    // aspheric. A face becomes fp1 if the first three values of
                                    // its B-spline edge data lie within 1e-08 of the occurrence
                                    // origin, otherwise fp2. With several B-spline edges the last
                                    // one examined decides.
                                    if (fp.CreatedByFeature is RevolveFeature)
                                    {
                                        foreach (Edge tmpEdge in fp.Edges)
                                        {
                                            if (tmpEdge.Geometry is BSplineCurve)
                                            {
                                                (tmpEdge.Geometry as BSplineCurve)
                                                    .GetBSplineData(ref tmpPoint, ref knotVector, ref weights);

                                                if ((tmpPoint[0].WithinTolerance(origin[0], 1e-08)) &&
                                                    (tmpPoint[1].WithinTolerance(origin[1], 1e-08)) &&
                                                    (tmpPoint[2].WithinTolerance(origin[2], 1e-08)))
                                                {
                                                    fp1 = fp;
                                                }
                                                else
                                                {
                                                    fp2 = fp;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // A face that was not found, or that carries no FX64_Optic_Attributes set, leaves
                // its list null and is skipped on restore.
                if (fpc != null)
                    StoreAttributes(out fpcAttributes, fpc);

                if (fp1 != null)
                    StoreAttributes(out fp1Attributes, fp1);

                if (fp2 != null)
                    StoreAttributes(out fp2Attributes, fp2);
                #endregion

                #region delete features and regenerate with new collection

                // Bodies and features
                foreach (RevolveFeature feature in partDoc.Features.RevolveFeatures)
                {
                    // Every revolve feature of the part is collected and deleted together, which
                    // removes the old lens body before the new profile is revolved.
                    deleteCollection.Add(feature);
                }
                partDoc.DeleteObjects(deleteCollection, false, false, false);

                // Recreate asphere
                PlanarSketch sketch = partDoc.Sketches.Add(partDoc.WorkPlanes["XY Plane"], false);
                // Dimensions come from the part's parameters, not from this control's boxes;
                // InvariantCulture makes the conversion independent of the system's decimal
                // separator.
                CreateBiconvexAsphere(sketch,
                    Convert.ToDouble(partDoc.Parameters["BFL"].Value, System.Globalization.CultureInfo.InvariantCulture),
                    Convert.ToDouble(partDoc.Parameters["FFL"].Value, System.Globalization.CultureInfo.InvariantCulture),
                    Convert.ToDouble(partDoc.Parameters["RefractiveIndex"].Value,
                        System.Globalization.CultureInfo.InvariantCulture),
                    Convert.ToDouble(partDoc.Parameters["Aperture"].Value, System.Globalization.CultureInfo.InvariantCulture),
                    Convert.ToDouble(partDoc.Parameters["Cylinder"].Value, System.Globalization.CultureInfo.InvariantCulture));
                #endregion

                #region Restore attributes from saved faces

                // The new revolve produced new faces, so they are searched again with the same
                // rules before attributes are reapplied.
                if ((fpcAttributes != null) || (fp1Attributes != null) || (fp2Attributes != null))
                {
                    fp2 = null;
                    fp1 = null;
                    fpc = null;

                    //get new faces
                    if (occ.SurfaceBodies != null)
                    {
                        if (occ.SurfaceBodies.Count > 0)
                        {
                            if (occ.SurfaceBodies[1].Faces != null)
                            {
                                foreach (FaceProxy fp in occ.SurfaceBodies[1].Faces)
                                {
                                    //cylinder face
                                    if (fp.Geometry is Cylinder)
                                    {
                                        fpc = fp;
                                    }
                                    else if (fp.Geometry is BSplineSurface)
                                    {
                                        if (fp.CreatedByFeature is RevolveFeature)
                                        {
                                            foreach (Edge tmpEdge in fp.Edges)
                                            {
                                                if (tmpEdge.Geometry is BSplineCurve)
                                                {
                                                    (tmpEdge.Geometry as BSplineCurve)
                                                        .GetBSplineData(ref tmpPoint, ref knotVector, ref weights);

                                                    if ((tmpPoint[0].WithinTolerance(origin[0], 1e-08)) &&
                                                        (tmpPoint[1].WithinTolerance(origin[1], 1e-08)) &&
                                                        (tmpPoint[2].WithinTolerance(origin[2], 1e-08)))
                                                    {
                                                        fp1 = fp;
                                                    }
                                                    else
                                                    {
                                                        fp2 = fp;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The browser is refreshed only if at least one attribute set was reapplied.
                    bool bRestoredAttribute = false;
                    if ((fpc != null) && (fpcAttributes != null))
                    {
                        RestoreAttributes(fpcAttributes, fpc);
                        bRestoredAttribute = true;
                    }

                    if ((fp1 != null) && (fp1Attributes != null))
                    {
                        RestoreAttributes(fp1Attributes, fp1);
                        bRestoredAttribute = true;
                    }

                    if ((fp2 != null) && (fp2Attributes != null))
                    {
                        RestoreAttributes(fp2Attributes, fp2);
                        bRestoredAttribute = true;
                    }

                    if (bRestoredAttribute)
                    {
                        FX64_Utility.LambdaSpectApplication.BrowserDialog.RefreshBrowser();
                    }
                }
                #endregion
                // Commits the undo point only when every step above succeeded.
                undoPoint.End();
            }
            catch
            {
                // Failures inside the nested transactions also end up here, because
                // CreateBiconvexAsphere rethrows after aborting its own transaction.
                MessageBox.Show("An Error occurred during regeneration of the aspheric model!","FX64 LambdaSpect",MessageBoxButtons.OK,MessageBoxIcon.Hand);
                undoPoint.Abort();
            }
        } //RegenerateAsphere

        /// <summary>
        /// Returns a snapshot of name, value type and value for each attribute in the face's
        /// FX64_Optic_Attributes set, or null when the face has no such set; the caller treats null
        /// as nothing to restore.
        /// </summary>
        private static void StoreAttributes(out System.Collections.Generic.List<Tuple<string, ValueTypeEnum, object>> fpAttributes, FaceProxy fp)
        {
            fpAttributes = new System.Collections.Generic.List<Tuple<string, ValueTypeEnum, object>>();
            if (fp.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
            {
                //Attributes are existing. Save values
                foreach (var att in fp.AttributeSets.get_Item("FX64_Optic_Attributes"))
                {
                    fpAttributes.Add(new Tuple<string, ValueTypeEnum, object>(((Inventor.Attribute)att).Name, ((Inventor.Attribute)att).ValueType, ((Inventor.Attribute)att).Value));
                }
            }
            else
                fpAttributes = null;
        } //StoreAttributes

        /// <summary>
        /// Creates the attribute set if the new face lacks it, then adds each stored attribute
        /// back; fpAttributes must not be null, which the caller checks.
        /// </summary>
        private static void RestoreAttributes(System.Collections.Generic.List<Tuple<string, ValueTypeEnum, object>> fpAttributes, FaceProxy fp)
        {
            if (!fp.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
            {
                fp.AttributeSets.Add("FX64_Optic_Attributes", false);
            }

            foreach (var Att in fpAttributes)
            {
                fp.AttributeSets.get_Item("FX64_Optic_Attributes").Add(
                    Att.Item1, Att.Item2, Att.Item3);
            }
        } //RestoreAttributes

        /// <summary>
        /// Builds a closed profile from four curves: the upper aspheric spline, a line joining the
        /// outer ends of both splines, the lower spline, and a line on the axis between the two
        /// vertex points. That last line serves as the axis of the full revolve, which is joined
        /// into the part.
        /// </summary>
        private static void CreateBiconvexAsphere(PlanarSketch sketch, double BFL, double FFL, double refIndex, double Aperture, double Cylinder)
        {
            //Create an undo point
            Transaction undoPoint = FX64_Utility.InvApp.TransactionManager.StartTransaction((_Document)FX64_Utility.InvApp.ActiveDocument, "create spline");
            try
            {
                ObjectCollection upperPath;
                ObjectCollection lowerPath;

                // Both paths come back null when point creation failed, and the checks below turn
                // that into exceptions.
                CreateFitPoints_biconvex(sketch, BFL, FFL, refIndex, Aperture, Cylinder, out upperPath, out lowerPath);

                var objects = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(Type.Missing);
                if (upperPath != null)
                    objects.Add(sketch.SketchSplines.Add(upperPath, SplineFitMethodEnum.kSmoothSplineFit));
                else
                {
                    throw new InvalidOperationException("Upper lens profile could not be created.");
                }

                if (lowerPath != null)
                {
                    // ObjectCollection is indexed from 1, so [Count] is the outermost point of
                    // each path (largest radius) and [1] is its point on the axis.
                    objects.Add(sketch.SketchLines.AddByTwoPoints(upperPath[upperPath.Count], lowerPath[lowerPath.Count]));
                    objects.Add(sketch.SketchSplines.Add(lowerPath, SplineFitMethodEnum.kSmoothSplineFit));
                }
                else
                {
                    throw new InvalidOperationException("Lower lens profile could not be created.");
                }

                // Added last so that objects[objects.Count] refers to this axis line when the
                // revolve is created.
                objects.Add(sketch.SketchLines.AddByTwoPoints(lowerPath[1], upperPath[1]));

                var profile = sketch.Profiles.AddForSolid(true, objects);
                (sketch.Parent as PartComponentDefinition).Features.RevolveFeatures.AddFull(profile,
                    objects[objects.Count], PartFeatureOperationEnum.kJoinOperation);
                undoPoint.End();
            }
            catch
            {
                undoPoint.Abort();
                // Rethrows after aborting so that RegenerateAsphere also aborts and reports the
                // error.
                throw;
            }
        } //CreateBiconvexAsphere

        /// <summary>
        /// Computes sketch points for both lens surfaces at pathRes equal radial steps up to
        /// Aperture. At each radius x, each surface's sag and working radius are updated from the
        /// previous step. Sketch X is the optical axis and Y the radius, and the upper surface
        /// starts at the origin and grows toward negative X.
        /// </summary>
        private static void CreateFitPoints_biconvex(PlanarSketch sketch, double BFL, double FFL, double refIndex,
            double Aperture, double Cylinder, out ObjectCollection upperAspherePath, out ObjectCollection lowerAspherePath)
        {
            upperAspherePath = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(Type.Missing);
            lowerAspherePath = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(Type.Missing);

            //Create an undo point
            Transaction undoPoint = FX64_Utility.InvApp.TransactionManager.StartTransaction((_Document)FX64_Utility.InvApp.ActiveDocument, "create points");
            try
            {
                int pathRes = 20;

                var t1 = new System.Collections.Generic.List<double>();
                var t2 = new System.Collections.Generic.List<double>();
                double R1 = 0, otR1 = 0, phi1 = 0;
                double R2 = 0, otR2 = 0, phi2 = 0;
                double x = 0;
                double otR = 0, ourR = 0;
                double ourR1 = 0;
                double ourR2 = 0;

                // The starting radii are focal length times (n - 1); with the defaults BFL = 2 and
                // n = 1.5 this gives otR = 1, and FFL = 2 likewise gives ourR = 1.
                double tmp = (BFL) * refIndex - (BFL);
                otR = tmp;

                tmp = (FFL) * refIndex - (FFL);
                ourR = tmp;

                // Radial step size; e.g. Aperture 1 over 20 steps gives 0.05.
                var rUnit = Aperture / (double) pathRes;

                var mSketch = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
                mSketch.X = 0;
                mSketch.Y = 0;
                // The first upper point is the vertex on the axis, at the sketch origin.
                upperAspherePath.Add(sketch.SketchPoints.Add(mSketch, false));

                for (int i = 0; i < pathRes; i++)
                {
                    x = x + rUnit;
                    // With the defaults, the first step gives x = 0.05 and R1 = 0 + 1 - sqrt(1 -
                    // 0.0025) ≈ 0.00125, so the first upper point lies at (-0.00125, 0.05).
                    R1 = (otR1 + (otR) - Math.Sqrt(otR * otR - x * x));
                    phi1 = Math.Atan(x / (BFL + R1));
                    otR = Math.Sqrt(Math.Pow((refIndex * x / Math.Sin(phi1) ) - BFL - R1, 2) + x * x);
                    R2 = (refIndex * x / Math.Sin(phi1)) - (otR);
                    otR1 = R2 - (BFL);
                    ourR1 = (ourR2 + (ourR) - Math.Sqrt(ourR * ourR - x * x));
                    phi2 = Math.Atan(x / (FFL + ourR1));
                    ourR = Math.Sqrt(Math.Pow((refIndex * x / Math.Sin(phi2)) - FFL - ourR1, 2) + x * x);
                    otR2 = (refIndex * x / Math.Sin(phi2)) - (ourR);
                    ourR2 = otR2 - (FFL);

                    //check for valid values
                    if (Double.IsNaN(x) || Double.IsNaN(R1) || Double.IsNaN(ourR1))
                        break;
                    else
                    {
                        // Reached only while x, R1 and ourR1 are numbers. A square root of a
                        // negative argument yields NaN and ends the loop, so the profile can stop
                        // short of Aperture with fewer than pathRes points.
                        t1.Add(R1);
                        t2.Add(ourR1);

                        mSketch.X = -R1;
                        mSketch.Y = x;
                        upperAspherePath.Add(sketch.SketchPoints.Add(mSketch, false));
                    }
                }

                // The lens thickness on the axis is the last sag of each surface plus the cylinder
                // length, e.g. sags 0.1 and 0.1 with Cylinder 0.5 give 0.7. If the first step
                // already gave NaN, both lists are empty, the indexing throws, and the catch below
                // returns null paths.
                double ls_ext = t1[t1.Count - 1] + t2[t2.Count - 1] + Cylinder;

                mSketch.X = -ls_ext;
                mSketch.Y = 0;
                // The lower surface's vertex sits at (-ls_ext, 0), the far end of the lens on the
                // axis.
                lowerAspherePath.Add(sketch.SketchPoints.Add(mSketch, false));

                x = 0;
                for (int i = 0; i < t2.Count; i++)
                {
                    x = x + rUnit;

                    //check for valid values
                    if (Double.IsNaN(x) || Double.IsNaN(t2[i]))
                        break;
                    else
                    {
                        // Each lower point lies t2[i] back toward the upper surface from the far
                        // vertex, at the same radius as the matching upper point, so both paths
                        // get the same number of points.
                        mSketch.X = -(ls_ext - t2[i]);
                        mSketch.Y = x;
                        lowerAspherePath.Add(sketch.SketchPoints.Add(mSketch, false));
                    }
                }

                undoPoint.End();
            }
            catch
            {
                // On any failure, both outputs become null rather than partial collections.
                upperAspherePath = null;
                lowerAspherePath = null;
                undoPoint.Abort();
            }
        } //CreateFitPoints
        #endregion
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// The designer components are disposed only on an explicit Dispose call, not when
			// called from a finalizer.
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        #endregion

        #region Designercode:
        /// <summary>
        /// The designer starts every numeric box at 100 with UseMinMaxValue false; the constructor
        /// then replaces those values with the model defaults.
        /// </summary>
        public Label lblDimensions;
        public FX64_NumericBox numAperture;
        public FX64_NumericBox numBFL;
        public FX64_NumericBox numRefInd;
        private Label lblRefInd;
        /// <summary>
        /// Set to Visible = false in the designer; its Click event runs cmdRegen_Click.
        /// </summary>
        FX64_ButtonMiddle cmdRegen;
        public FX64_NumericBox numFFL;
        public FX64_NumericBox numCylinder;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FX64_AsphericBiconvex));
            this.numAperture = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.numBFL = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.numRefInd = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblRefInd = new System.Windows.Forms.Label();
            this.cmdRegen = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.numFFL = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.numCylinder = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.SuspendLayout();
            // 
            // numAperture
            // 
            this.numAperture.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.numAperture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numAperture.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numAperture.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.numAperture.IsInteger = false;
            this.numAperture.Location = new System.Drawing.Point(57, 67);
            this.numAperture.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.numAperture.MaxValue = 0D;
            this.numAperture.MinValue = 0D;
            this.numAperture.Name = "numAperture";
            this.numAperture.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.numAperture.Precision = 12;
            this.numAperture.Size = new System.Drawing.Size(40, 21);
            this.numAperture.StaticColor = false;
            this.numAperture.TabIndex = 25;
            this.numAperture.Text = "100";
            this.numAperture.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numAperture.UseMinMaxValue = false;
            this.numAperture.Value = 100D;
            this.numAperture.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.numAperture.TextChanged += new System.EventHandler(this.numAperture_TextChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.BackColor = System.Drawing.Color.Transparent;
            this.lblDimensions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDimensions.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDimensions.Location = new System.Drawing.Point(5, 195);
            this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(141, 13);
            this.lblDimensions.TabIndex = 21;
            this.lblDimensions.Text = "*Dimensions in cm / degrees";
            // 
            // numBFL
            // 
            this.numBFL.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.numBFL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numBFL.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numBFL.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.numBFL.IsInteger = false;
            this.numBFL.Location = new System.Drawing.Point(202, 132);
            this.numBFL.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.numBFL.MaxValue = 0D;
            this.numBFL.MinValue = 0D;
            this.numBFL.Name = "numBFL";
            this.numBFL.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.numBFL.Precision = 12;
            this.numBFL.Size = new System.Drawing.Size(40, 21);
            this.numBFL.StaticColor = false;
            this.numBFL.TabIndex = 23;
            this.numBFL.Text = "100";
            this.numBFL.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numBFL.UseMinMaxValue = false;
            this.numBFL.Value = 100D;
            this.numBFL.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.numBFL.TextChanged += new System.EventHandler(this.numBFL_TextChanged);
            // 
            // numRefInd
            // 
            this.numRefInd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.numRefInd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numRefInd.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numRefInd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.numRefInd.IsInteger = false;
            this.numRefInd.Location = new System.Drawing.Point(340, 56);
            this.numRefInd.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.numRefInd.MaxValue = 0D;
            this.numRefInd.MinValue = 0D;
            this.numRefInd.Name = "numRefInd";
            this.numRefInd.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.numRefInd.Precision = 12;
            this.numRefInd.Size = new System.Drawing.Size(40, 21);
            this.numRefInd.StaticColor = false;
            this.numRefInd.TabIndex = 26;
            this.numRefInd.Text = "100";
            this.numRefInd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numRefInd.UseMinMaxValue = false;
            this.numRefInd.Value = 100D;
            this.numRefInd.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.numRefInd.TextChanged += new System.EventHandler(this.numRefInd_TextChanged);
            // 
            // lblRefInd
            // 
            this.lblRefInd.AutoSize = true;
            this.lblRefInd.BackColor = System.Drawing.Color.Transparent;
            this.lblRefInd.ForeColor = System.Drawing.Color.LightGray;
            this.lblRefInd.Location = new System.Drawing.Point(214, 58);
            this.lblRefInd.Name = "lblRefInd";
            this.lblRefInd.Size = new System.Drawing.Size(85, 13);
            this.lblRefInd.TabIndex = 27;
            this.lblRefInd.Text = "Refractive Index:";
            // 
            // cmdRegen
            // 
            this.cmdRegen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdRegen.BackColor = System.Drawing.Color.Transparent;
            this.cmdRegen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdRegen.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdRegen.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdRegen.Image = ((System.Drawing.Image)(resources.GetObject("cmdRegen.Image")));
            this.cmdRegen.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdRegen.Location = new System.Drawing.Point(303, 185);
            this.cmdRegen.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdRegen.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdRegen.Name = "cmdRegen";
            this.cmdRegen.Selected = false;
            this.cmdRegen.Size = new System.Drawing.Size(80, 24);
            this.cmdRegen.SuppressInventorSelectSetChanges = true;
            this.cmdRegen.TabIndex = 142;
            this.cmdRegen.Text = "Regenerate";
            this.cmdRegen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdRegen.Visible = false;
            this.cmdRegen.Click += new System.EventHandler(this.cmdRegen_Click);
            // 
            // numFFL
            // 
            this.numFFL.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.numFFL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numFFL.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numFFL.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.numFFL.IsInteger = false;
            this.numFFL.Location = new System.Drawing.Point(27, 132);
            this.numFFL.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.numFFL.MaxValue = 0D;
            this.numFFL.MinValue = 0D;
            this.numFFL.Name = "numFFL";
            this.numFFL.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.numFFL.Precision = 12;
            this.numFFL.Size = new System.Drawing.Size(40, 21);
            this.numFFL.StaticColor = false;
            this.numFFL.TabIndex = 143;
            this.numFFL.Text = "100";
            this.numFFL.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numFFL.UseMinMaxValue = false;
            this.numFFL.Value = 100D;
            this.numFFL.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.numFFL.TextChanged += new System.EventHandler(this.numFFL_TextChanged);
            // 
            // numCylinder
            // 
            this.numCylinder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.numCylinder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numCylinder.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numCylinder.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.numCylinder.IsInteger = false;
            this.numCylinder.Location = new System.Drawing.Point(164, 21);
            this.numCylinder.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.numCylinder.MaxValue = 0D;
            this.numCylinder.MinValue = 0D;
            this.numCylinder.Name = "numCylinder";
            this.numCylinder.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.numCylinder.Precision = 12;
            this.numCylinder.Size = new System.Drawing.Size(40, 21);
            this.numCylinder.StaticColor = false;
            this.numCylinder.TabIndex = 144;
            this.numCylinder.Text = "100";
            this.numCylinder.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numCylinder.UseMinMaxValue = false;
            this.numCylinder.Value = 100D;
            this.numCylinder.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            this.numCylinder.TextChanged += new System.EventHandler(this.numCylinder_TextChanged);
            // 
            // FX64_AsphericBiconvex
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.asphere_simple_biconvex_dark;
            this.Controls.Add(this.numCylinder);
            this.Controls.Add(this.numFFL);
            this.Controls.Add(this.cmdRegen);
            this.Controls.Add(this.lblRefInd);
            this.Controls.Add(this.numRefInd);
            this.Controls.Add(this.numAperture);
            this.Controls.Add(this.lblDimensions);
            this.Controls.Add(this.numBFL);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximumSize = new System.Drawing.Size(396, 220);
            this.Name = "FX64_AsphericBiconvex";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
	}
}
