/*
 * A WinForms panel edits three lens inputs: refractive index, back focal length and aperture. It
 * also rebuilds the revolved aspheric body of an Inventor part from the part's parameters of the
 * same names. Typed values flow from the numeric boxes into the three FX64_Parameter fields
 * through the TextChanged handlers, and each edit raises ParamsChangedEventHandler. The
 * bSettingValues flag silences those handlers while the code itself fills the boxes. Regeneration
 * opens a transaction and caches the optic attribute set of the plane face and the spline face. It
 * then deletes the revolve features, rebuilds the profile from computed fit points, revolves it,
 * and copies the cached attributes onto the new faces.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using ralneDex.FX64_Controls;
using ralneDex.Templates;
using Inventor;
using ralneDex.Symbols;


namespace ralneDex
{
    [Serializable]
    public class FX64_AsphericConvex : ralneDex.FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable, FX64_IGeometricValidation
    {
        #region Member Variables

        /// <summary>
        /// While true, the three TextChanged handlers return at once, so values written by code do
        /// not update the model or raise ParamsChangedEventHandler.
        /// </summary>
        private bool _bSettingValues = false;
        public bool bSettingValues
        {
            set
            {
                _bSettingValues = value;
            }
            get
            {
                return _bSettingValues;
            }
        }

        private System.ComponentModel.IContainer components = null;
        public ralneDex.FX64_Controls.FX64_NumericBox numAperture;
        public ralneDex.FX64_Controls.FX64_NumericBox numBFL;
        public System.Windows.Forms.Label lblDimensions;
        public ralneDex.FX64_Controls.FX64_NumericBox numRefInd;
        private System.Windows.Forms.Label lblRefInd;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdRegen;

        #endregion Member Variables
         
        #region Model Paramaters

        /// <summary>
        /// Model values with the defaults that ResetToDefault writes back; their names match the
        /// part parameters that RegenerateAsphere reads.
        /// </summary>
        private FX64_Parameter _modelRefInd = new FX64_Parameter("RefractiveIndex", 1.5);
        private FX64_Parameter _modelBFL = new FX64_Parameter("BFL", 2.0);
        private FX64_Parameter _modelAperture = new FX64_Parameter("Aperture", 1.0);

        /// <summary>
        /// Filled in the constructor in the order refractive index, BFL, aperture, and returned by
        /// ControlParameters.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        #endregion Model Paramaters

        /// <summary>
        /// The flag is raised before InitializeComponent, which writes 100 into every box. It stays
        /// up until the boxes hold the model defaults, so neither the designer values nor this
        /// copying counts as a user edit.
        /// </summary>
        public FX64_AsphericConvex()
            : base()
        {
            bSettingValues = true;
            InitializeComponent();
            InitializeLanguage();
            this.SetStyleToControl();

            try
            {
                _controlParameters.Add(_modelRefInd);
                _controlParameters.Add(_modelBFL);
                _controlParameters.Add(_modelAperture);

                numRefInd.Value = this._modelRefInd.Value;
                numBFL.Value = this._modelBFL.Value;
                numAperture.Value = this._modelAperture.Value;

            }
            catch (Exception ex)
            {
                // Failures while filling the boxes are logged and the control is still built.
                FX64_Utility.LogException(ex);
                FX64_Utility.Log("Exception in FX64_SimpleAspheric > value initialization");
            }

            bSettingValues = false;
        }

        #region Presentations Styles

        /// <summary>
        /// Applies the application's fore colour and the background for the dark or light style to
        /// this control and its direct child controls. Controls nested deeper keep their own
        /// colours. It then picks the matching background picture and repaints.
        /// </summary>
        public void SetStyleToControl()
        {
            System.Drawing.Color foreColor = FX64_Utility.ForeColor;

            FX64_LambdaSpectApplication.eBackColorStyle sBackStyle = FX64_Utility.BackColorStyle;
            this.ForeColor = foreColor;
            this.BackColor = sBackStyle == FX64_LambdaSpectApplication.eBackColorStyle.dark ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground;
            foreach (Control cc in this.Controls)
            {
                cc.ForeColor = foreColor;
                cc.BackColor = sBackStyle == FX64_LambdaSpectApplication.eBackColorStyle.dark ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground;
            }

            this.BackgroundImage = sBackStyle == FX64_LambdaSpectApplication.eBackColorStyle.dark ? LensPictures.Get("asphere_simple_dark") : LensPictures.Get("asphere_simple_light");

            this.Invalidate();
        }

        #endregion Presentations Styles       
        
        #region Language

        /// <summary>
        /// Returns without touching the label when no application object exists, because the length
        /// unit is read from its general settings. German gets a fixed format string, and every
        /// other language goes through Lang.Tr.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.LambdaSpectApplication == null)
            {
                return;
            }

            if (FX64_Utility.Language == "Deutsch")
            {
                lblDimensions.Text = String.Format("*Maße in {0} / Grad", UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
            else
            {
                lblDimensions.Text = String.Format(Lang.Tr("*Dimensions in {0} / degree"), UnitsOfMeasure.ToShortString(FX64_Utility.LambdaSpectApplication.GeneralSettings.LengthUnit));
            }
        }

        #endregion Language        

        #region Value Changed Handlers

        public bool validateNumbers(System.Windows.Forms.TextBox lastInput)
        {
            return true;
        }

        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

        /// <summary>
        /// Copies the box value into the model and notifies subscribers with the box as the changed
        /// control.
        /// </summary>
        private void numRefInd_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (validateNumbers(sender as System.Windows.Forms.TextBox) == false)
                    return;

                _modelRefInd.Value = numRefInd.Value;
              
                // An exception from the invocation or from any subscriber is logged, so a
                // keystroke never throws out of this handler.
                try
                {
                    ParamsChangedEventHandler.Invoke(numRefInd);
                }
                catch (Exception ee)
                {
                    FX64_Utility.LogException(ee);
                }
            }
        }

        /// <summary>
        /// Same pattern as numRefInd_TextChanged, for the aperture box and parameter.
        /// </summary>
        private void numAperture_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (validateNumbers(sender as System.Windows.Forms.TextBox) == false)
                    return;

                _modelAperture.Value = numAperture.Value;
                
                try
                {
                    ParamsChangedEventHandler.Invoke(numAperture);
                }  
                catch (Exception ee)
                {
                    FX64_Utility.LogException(ee);
                }
            }
        }

        /// <summary>
        /// Same pattern as numRefInd_TextChanged, for the back focal length box and parameter.
        /// </summary>
        private void numBFL_TextChanged(object sender, EventArgs e)
        {
            if (!bSettingValues)
            {
                if (validateNumbers(sender as System.Windows.Forms.TextBox) == false)
                    return;

                _modelBFL.Value = numBFL.Value;
              
                try
                {
                    ParamsChangedEventHandler.Invoke(numBFL);
                }
                catch (Exception ee)
                {
                    FX64_Utility.LogException(ee);
                }
            }
        }

        #endregion Event Handlers
        
        #region IControlParameters

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            // Reads the three boxes into the model parameters on every get, so callers see the
            // current box values even when a TextChanged event was suppressed.
            get
            {
                _modelBFL.Value = this.numBFL.Value;
                _modelRefInd.Value = this.numRefInd.Value;
                _modelAperture.Value = this.numAperture.Value;
                return this._controlParameters;
            }
            set
            {
                _controlParameters = value;
            }
        }

        #endregion IControlParameters
          
        #region Initialization
        
        /// <summary>
        /// The mouse handlers are attached on load rather than in the constructor; the base class
        /// raises them with the numeric box as sender.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UserControlMouseUp += new FX64_UserControlMouseEvents.FX64_UserControlMouseUpEventHandler(FX64_UserControlMouseUp);
            UserControlMouseDown += new FX64_UserControlMouseEvents.FX64_UserControlMouseDownEventHandler(FX64_UserControlMouseDown);
        }

        /// <summary>
        /// Box value captured at mouse down; mouse up compares against it to decide whether
        /// anything changed.
        /// </summary>
        double currentVal = 0.0;
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            currentVal = (sender as FX64_NumericBox).Value;
        }

        /// <summary>
        /// Raises the change event only when the value differs from the one seen at mouse down and
        /// the box accepts its own input. A click that leaves the value unchanged notifies no one.
        /// </summary>
        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            if (currentVal != (sender as FX64_NumericBox).Value)
            {
                if ((sender as FX64_NumericBox).validateNumericInput())
                {
                    ParamsChangedEventHandler?.Invoke(sender as Control);                  
                } 
            }

        }

        /// <summary>
        /// Each chained assignment sets both the model parameter and its box to the same default.
        /// </summary>
        public void ResetToDefault()
        {
            numRefInd.Value = _modelRefInd.Value = 1.5;
            numAperture.Value = _modelAperture.Value = 1.0;
            numBFL.Value = _modelBFL.Value = 2.0;
        }        

        #endregion Initialization
        
        #region regenerate 3d model

        [Obsolete]
        private void cmdRegen_Click(object sender, EventArgs e)
        {
            ComponentOccurrence asphereOccurrence = null;  

            // Only a frmContentCenter parent carries the part occurrence; any other parent, or one
            // with no occurrence, makes the click do nothing.
            if (this.Parent is ralneDex.Controls.frmContentCenter && ((ralneDex.Controls.frmContentCenter)this.Parent).Occurrence != null)
            {
                asphereOccurrence = ((ralneDex.Controls.frmContentCenter)this.Parent).Occurrence;
            }

            if (asphereOccurrence != null)
            {
                RegenerateAsphere(asphereOccurrence);               
            }
        }

        /// <summary>
        /// All edits run inside one Inventor transaction. On any exception the error is logged,
        /// shown to the user, and the transaction is aborted. The part's BFL, RefractiveIndex and
        /// Aperture parameters drive the new geometry, not this control's boxes.
        /// </summary>
        internal static void RegenerateAsphere(ComponentOccurrence occ)
        {
            Transaction oTrans = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "Regenerate Asphere");
            try
            {
                ObjectCollection revolvesToDelete = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                PartComponentDefinition compDef = occ.Definition as PartComponentDefinition;

                // First save any optic attributes that may have been assigned to model faces
                FaceProxy planeFace = null;
                List<Tuple<string, Inventor.ValueTypeEnum, object>> attributesCachePlaneFace = null;
                FaceProxy asphereFace = null;
                List<Tuple<string, Inventor.ValueTypeEnum, object>> attributesCacheAsphereFace = null;

                // Inventor collections are 1-based, so index 1 is the first surface body. If
                // several faces match, the loop keeps the last plane and the last spline face
                // created by a revolve.
                if (occ.SurfaceBodies != null && occ.SurfaceBodies.Count > 0 && occ.SurfaceBodies[1].Faces != null)
                {
                    foreach (FaceProxy fp in occ.SurfaceBodies[1].Faces)
                    {
                        if (fp.Geometry is Plane)
                        {
                            planeFace = fp;
                        }
                        else if (fp.Geometry is BSplineSurface && fp.CreatedByFeature is RevolveFeature)
                        {
                            asphereFace = fp;
                        }                        
                    }
                }

                // A face without the optic attribute set yields a null cache, which later skips
                // the restore for that face.
                if (planeFace != null)
                {
                    StoreAttributes(out attributesCachePlaneFace, planeFace);
                }

                if (asphereFace != null)
                {
                    StoreAttributes(out attributesCacheAsphereFace, asphereFace);
                }

                // Then delete the current profile revolve feature
                foreach (RevolveFeature revolve in compDef.Features.RevolveFeatures)
                {
                    revolvesToDelete.Add(revolve);
                }

                compDef.DeleteObjects(revolvesToDelete);
                                
                // Now recalculate and create new base plane and aspheric surface from the ComponentDefintion parameters
                CreateSimpleAsphere(
                    compDef.Sketches.Add(compDef.WorkPlanes["XY Plane"]),
                    Convert.ToDouble(compDef.Parameters["BFL"].Value, CultureInfo.InvariantCulture),
                    Convert.ToDouble(compDef.Parameters["RefractiveIndex"].Value, CultureInfo.InvariantCulture),
                    Convert.ToDouble(compDef.Parameters["Aperture"].Value, CultureInfo.InvariantCulture));

                // And restore any cached attributes on the new faces
               
                bool attributesWereAdded = false;
                // The old face proxies refer to deleted geometry, so the new body is searched
                // again with the same plane and spline rules.
                asphereFace = null;
                planeFace = null;

                foreach (FaceProxy fp in occ.SurfaceBodies[1].Faces)
                {
                    if (fp.Geometry is Plane)
                    {
                        planeFace = fp;
                    }
                    else if (fp.Geometry is BSplineSurface && fp.CreatedByFeature is RevolveFeature)
                    {
                        asphereFace = fp;
                    }
                }

                if (planeFace != null && attributesCachePlaneFace != null)
                {
                    RestoreAttributes(attributesCachePlaneFace, planeFace);
                    attributesWereAdded = true;
                }

                if (asphereFace != null && attributesCacheAsphereFace != null)
                {
                    RestoreAttributes(attributesCacheAsphereFace, asphereFace);
                    attributesWereAdded = true;
                }

                // The browser is refreshed only when at least one attribute set was written back.
                if (attributesWereAdded)
                {
                    // Refresh the browser
                    FX64_Utility.LambdaSpectApplication.BrowserDialog?.RefreshBrowser();
                }

                oTrans.End();
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e);
                MessageBox.Show(Lang.Tr("An Error occurred during regeneration of the aspheric model!"), "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                oTrans.Abort();
            }
        }

        /// <summary>
        /// Copies name, value type and value of each attribute in the optic set into a list. The
        /// out list is set to null when the face has no such set, so the caller can tell no set
        /// from an empty set.
        /// </summary>
        private static void StoreAttributes(out List<Tuple<string, Inventor.ValueTypeEnum, object>> fpAttributes, FaceProxy fp)
        {
            fpAttributes = new List<Tuple<string, Inventor.ValueTypeEnum, object>>();          

            //Transfer any attributes
            if (fp.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
            {
                foreach (Inventor.Attribute attribute in fp.AttributeSets["FX64_Optic_Attributes"])
                {
                    fpAttributes.Add(new Tuple<string, Inventor.ValueTypeEnum, object>(attribute.Name, attribute.ValueType, attribute.Value));
                }
            }
            else
            {
                fpAttributes = null;
            }           
        }

        /// <summary>
        /// Creates the optic attribute set on the face if it is missing, then adds every cached
        /// attribute to it in the cached order.
        /// </summary>
        private static void RestoreAttributes(List<Tuple<string, Inventor.ValueTypeEnum, object>> fpAttributes, FaceProxy fp)
        {            
            //Transfer any attributes
            if (!fp.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
            {
                fp.AttributeSets.Add("FX64_Optic_Attributes");
            }
            foreach (Tuple<string, Inventor.ValueTypeEnum, object> attribute in fpAttributes)
            {
                fp.AttributeSets["FX64_Optic_Attributes"].Add(attribute.Item1, attribute.Item2, attribute.Item3);
            }           
        }

        /// <summary>
        /// Runs in its own transaction, nested inside the one opened by RegenerateAsphere. A null
        /// point collection means the fit-point step failed, and that becomes an exception. The
        /// exception is rethrown after the abort, so the outer transaction is aborted as well.
        /// </summary>
        private static void CreateSimpleAsphere(PlanarSketch sketch, double BFL, double refIndex, double Aperture) 
        {
            Transaction creation = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create spline");
            try
            {
                ObjectCollection fitPoints = CreateFitPoints_simple(sketch, BFL, refIndex, Aperture);
                ObjectCollection profileFeatures = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();

                if (fitPoints != null)
                {
                    profileFeatures.Add(sketch.SketchSplines.Add(fitPoints, SplineFitMethodEnum.kSweetSplineFit));
                }
                else
                {
                    throw new InvalidOperationException("Lens profile could not be created.");
                }

                // Create a point for the other end of the line.
                SketchPoint lower = sketch.SketchPoints.Add(FX64_Utility.InvApp.TransientGeometry.CreatePoint2d((fitPoints[fitPoints.Count] as SketchPoint).Geometry.X, 0), false);

                // Draw a line to close the profile.
                profileFeatures.Add(sketch.SketchLines.AddByTwoPoints(fitPoints[fitPoints.Count], lower));

                // and line from bottom to axis starting point
                profileFeatures.Add(sketch.SketchLines.AddByTwoPoints(lower, fitPoints[1]));

                // Create the profile
                Profile profile = sketch.Profiles.AddForSolid(true, profileFeatures);

                // The last profile item is the line from the closing point back to the origin,
                // which lies on Y = 0. The profile is revolved a full turn about that line and
                // joined to the existing body.
                var revolve = (sketch.Parent as PartComponentDefinition).Features.RevolveFeatures.AddFull(profile, profileFeatures[profileFeatures.Count], PartFeatureOperationEnum.kJoinOperation);
                                
                creation.End();
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e);
                creation.Abort();
                throw;
            }
        }

        /// <summary>
        /// Traces the lens surface in 20 equal height steps from the axis to the aperture and
        /// returns the sketch points, or null if an exception occurs. R starts as BFL times
        /// (refractive index minus one). Each step computes the sag delta_x from the circle of
        /// radius R, the ray angle theta to the focus, and new R and y values for the next step.
        /// With the defaults 1.5, 2.0 and 1.0: R = 1.0 and the step is 0.05. The first sag is 1 −
        /// √(1 − 0.0025) ≈ 0.00125, giving the point (−0.00125, 0.05).
        /// </summary>
        private static ObjectCollection CreateFitPoints_simple(PlanarSketch sketch, double BFL, double refIndex, double Aperture)
        {
            ObjectCollection fitPoints = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
            Transaction creation = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "create points");
            try
            {
                int iterations = 20;

                fitPoints = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                double y = 0; double x = 0; double delta_x = 0; double theta = 0; double R = 0;
                R = BFL * refIndex - BFL;

                double d_x = Aperture / iterations;
                Point2d pnt = FX64_Utility.InvApp.TransientGeometry.CreatePoint2d(0, 0);
                pnt.X = 0; pnt.Y = 0;
                // The first fit point is the origin, the lens vertex on the axis;
                // CreateSimpleAsphere closes the profile back to it.
                fitPoints.Add(sketch.SketchPoints.Add(pnt));

                for (int i = 0; i < iterations; i++)
                {
                    x += d_x;
                    delta_x = y + R - System.Math.Sqrt(R * R - x * x);
                    theta = System.Math.Atan(x / (BFL + delta_x));

                    R = Math.Sqrt(Math.Pow(refIndex * x / Math.Sin(theta) - BFL - delta_x, 2) + x * x);
                    y = refIndex * x / Math.Sin(theta) - R - BFL;

                    // When x grows past R the square root gives NaN. The loop then stops and
                    // returns the points found so far, which gives fewer than 21 points.
                    if (double.IsNaN(x) || double.IsNaN(delta_x)) break;

                    // Sketch X holds the negative sag and sketch Y the height from the axis, so
                    // the surface bends toward negative X as the height grows.
                    pnt.X = -delta_x; pnt.Y = x;
                    fitPoints.Add(sketch.SketchPoints.Add(pnt));
                }

                creation.End();
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e);
                fitPoints = null;
                creation.Abort();
            }
            return fitPoints;
        }

        #endregion regenerate 3d model

        #region dispose
        
        /// <summary>
        /// Disposes the designer component container when disposing from code, then lets the base
        /// class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion dispose



        #region Component Designer generated code

        /// <summary>
        /// Designer layout. The value 100 written into each box here is replaced by the model
        /// defaults in the constructor, and the Regenerate button starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FX64_AsphericConvex));
            this.numAperture = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblDimensions = new System.Windows.Forms.Label();
            this.numBFL = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.numRefInd = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblRefInd = new System.Windows.Forms.Label();
            this.cmdRegen = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.SuspendLayout();
            // 
            // numAperture
            // 
            this.numAperture.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.numAperture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numAperture.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numAperture.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.numAperture.IsInteger = false;
            this.numAperture.Location = new System.Drawing.Point(29, 80);
            this.numAperture.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.numAperture.MaxValue = 0D;
            this.numAperture.MinValue = 0D;
            this.numAperture.Name = "numAperture";
            this.numAperture.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.numAperture.Precision = ((uint)(12u));
            this.numAperture.Size = new System.Drawing.Size(40, 28);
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
            this.lblDimensions.Location = new System.Drawing.Point(179, 7);
            this.lblDimensions.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(210, 21);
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
            this.numBFL.Location = new System.Drawing.Point(224, 131);
            this.numBFL.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.numBFL.MaxValue = 0D;
            this.numBFL.MinValue = 0D;
            this.numBFL.Name = "numBFL";
            this.numBFL.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.numBFL.Precision = ((uint)(12u));
            this.numBFL.Size = new System.Drawing.Size(40, 28);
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
            this.numRefInd.Location = new System.Drawing.Point(310, 41);
            this.numRefInd.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.numRefInd.MaxValue = 0D;
            this.numRefInd.MinValue = 0D;
            this.numRefInd.Name = "numRefInd";
            this.numRefInd.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.numRefInd.Precision = ((uint)(12u));
            this.numRefInd.Size = new System.Drawing.Size(40, 28);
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
            this.lblRefInd.Location = new System.Drawing.Point(185, 44);
            this.lblRefInd.Name = "lblRefInd";
            this.lblRefInd.Size = new System.Drawing.Size(124, 21);
            this.lblRefInd.TabIndex = 27;
            this.lblRefInd.Text = "Refractive Index:";
            // 
            // cmdRegen
            // 
            this.cmdRegen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdRegen.AutoSize = true;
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
            // FX64_AsphericConvex
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ralneDex.Properties.Resources.asphere_simple_dark;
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
            this.Name = "FX64_AsphericConvex";
            this.Size = new System.Drawing.Size(396, 220);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Component Designer generated code
    }
}
