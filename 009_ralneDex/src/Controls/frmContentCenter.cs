using System;

namespace ralneDex.Controls
{
    using ralneDex;
    using ralneDex.FX64_Controls;
    using Inventor;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public partial class frmContentCenter : ralneDex.FX64_Controls.FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {

        #region Instance variables

        private bool openedFromAddIn = false;

        /// <summary>
        /// Global access to Module Occurrence
        /// </summary>
        private ComponentOccurrence _occurrence;
        private bool bShowCoating = true;
        private bool _initializingDialog = false;
        private string _occType = "";
        private string _templateFileName = "";
        private bool bSelectingOccurrence = true;
        private bool bSettingValues = false;
        private InteractionEvents myInteractionEvents;
        private SelectEvents mySelectionEvent;
        /// <summary>
        /// Raised only from the SelectedGlass setter.
        /// </summary>
        public event SelectedGlassChangedEventHandler SelectedGlassChangedEvent;
        private frmOpticMaterial GlassDetailsForm;

        private OpticData.Glass _selectedGlass { get; set; } = null;
        private List<FaceProxy> allFaces = new List<FaceProxy>();
        internal Control currentControl;

        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmContentCenter));

        private Vector translation = null;
        private Matrix xRotationMatrix = null;
        private Matrix yRotationMatrix = null;
        private Matrix zRotationMatrix = null;

        private List<System.Windows.Forms.TextBox> allTextboxes;
        private IEnumerable<System.Windows.Forms.TextBox> orderedByLocation;
        private List<System.Windows.Forms.TextBox> tempList;
        private bool extended;

        /// <summary>
        /// Component Designer of the Dialog
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label lblInvalid;

        public FX64_TextBox txtName;

        private FX64_ButtonMiddle cmdInsertNew;
        public FX64_ComboBox cmbSelectedGlass;
        public FX64_ButtonMiddle cmdGlasSelector;
        private FX64_ButtonMiddle cmdResetMatrix;
        private FX64_NumericBox txtTransformationZ;
        private FX64_NumericBox txtTransformationY;
        private FX64_NumericBox txtTransformationX;
        private FX64_StaticColorLabel labTransformationZ;
        private FX64_StaticColorLabel labTransformationY;
        private FX64_StaticColorLabel labTransformationX;
        private FX64_NumericBox txtTranslationZ;
        private FX64_NumericBox txtTranslationY;
        private FX64_StaticColorLabel labTranslationZ;
        private FX64_StaticColorLabel labTranslationY;
        private FX64_StaticColorLabel labTranslationX;
        private Panel pnlMaterialSelection;
        private FX64_ButtonMiddle cmdDefaultParams;
        internal FX64_CheckBox chkCoating;
        private Panel pnlCoating;
        private Panel pnlAdvancedCoatingOptions;
        private FX64_ComboBox cmbSelectedCoating;
        private FX64_RadioButton radAdvancedCoating;
        private Panel pnlSimpleCoatingOptions;
        private System.Windows.Forms.Label label17;
        private FX64_NumericBox txtTransmission;
        private FX64_NumericBox txtReflection;
        private System.Windows.Forms.Label label15;
        private FX64_NumericBox txtAbsorption;
        private System.Windows.Forms.Label label16;
        private FX64_RadioButton radSimpleCoating;
        private FX64_ButtonMiddle cmdPosition;
        private FX64_ButtonMiddle cmdMaterial;
        private Panel pnlPosition;
        private Panel pnlMaterialAndCoating;
        private FX64_ButtonMiddle cmdStart;
        private FX64_ButtonSmall cmdDelete;
        private FX64_ButtonSmall cmdEdit;
        private FX64_ButtonSmall cmdNew;
        private FX64_ButtonSmall cmdDown;
        private FX64_ButtonSmall cmdUp;
        private ralneDex.FX64_Controls.FX64_NumericBox txtTranslationX;

        #endregion Instance variables


        // ==============================================================
        //        Access to global variables Occurrence
        // ==============================================================
        #region Access to global variables
        //----------------------------
        //       Constructor
        //----------------------------

        public frmContentCenter(string _occType)
        {
            InitializeComponent();
            // The form is created fully transparent, and nothing in this constructor makes it
            // visible.
            this.Opacity = 0;
            // Uses the parameter, not the field: _occType is assigned only on the next line.
            CreateControlsDynamically(_occType);
            this._occType = _occType;
            // Loading errors are logged and swallowed, so the dialog is still built with empty
            // values.
            try
            {
                LoadOccurrence();
                RegisterKeyEvents();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            // Subscribed last, so any glass change made during LoadOccurrence does not reach this
            // handler. It is subscribed even when loading failed.
            this.SelectedGlassChangedEvent += FX64_ContentCenter_SelectedGlassChangedEvent;
        }

        //----------------------------
        //       Constructor
        //----------------------------
        public frmContentCenter(ComponentOccurrence argOccurrence)
        {
            InitializeComponent();
            this.Opacity = 0;
            // The type is read outside the try block, so a failure here is not logged and escapes
            // the constructor.
            this._occType = argOccurrence.CheckOccurenceType();
            CreateControlsDynamically(_occType);
            try
            {
                // The setter recomputes _occType from the same occurrence, so it agrees with the
                // controls just created. For an XCube part it stores the parent instead.
                this.Occurrence = argOccurrence;
                LoadOccurrence();
                RegisterKeyEvents();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            this.SelectedGlassChangedEvent += FX64_ContentCenter_SelectedGlassChangedEvent;
        }
        #endregion Access to global variables

        private void CreateControlsDynamically(string _occType)
        {
            // Every part control is placed at this same point in the dialog.
            System.Drawing.Point loc = new System.Drawing.Point(15, 37);
            // _occType must match one of these cases. Otherwise currentControl stays unset, and it
            // is used without a check right after the switch.
            switch (_occType)
            {
                case "LS_DetectorPlanar":
                    FX64_DetectorPlanar FX64_DetectorPlanar = new FX64_DetectorPlanar();
                    // Controls given a MaximumSize are capped at 396 x 220. The cases without it
                    // keep their designer size.
                    FX64_DetectorPlanar.MaximumSize = new Size(396, 220);
                    FX64_DetectorPlanar.Name = "ctlDetectorPlanar";
                    this.Controls.Add(FX64_DetectorPlanar);
                    FX64_DetectorPlanar.Location = loc;
                    currentControl = FX64_DetectorPlanar;
                    break;

                case "LS_Template_rect":
                    FX64_LightSourceTemplate_Rect FX64_LightSourceTemplate_Rect = new FX64_LightSourceTemplate_Rect();
                    FX64_LightSourceTemplate_Rect.MaximumSize = new Size(396, 220);
                    FX64_LightSourceTemplate_Rect.Name = "ctlLightSourceTemplate_Rect";
                    this.Controls.Add(FX64_LightSourceTemplate_Rect);
                    FX64_LightSourceTemplate_Rect.Location = loc;
                    currentControl = FX64_LightSourceTemplate_Rect;
                    break;

                case "LS_Template_round":
                    FX64_LightSourceTemplate_Round FX64_LightSourceTemplate_Round = new FX64_LightSourceTemplate_Round();
                    FX64_LightSourceTemplate_Round.MaximumSize = new Size(396, 220);
                    FX64_LightSourceTemplate_Round.Name = "ctlLightSourceTemplate_Round";
                    this.Controls.Add(FX64_LightSourceTemplate_Round);
                    FX64_LightSourceTemplate_Round.Location = loc;
                    currentControl = FX64_LightSourceTemplate_Round;
                    break;

                case "XCube":
                    FX64_XCube FX64_XCube = new FX64_XCube();
                    FX64_XCube.MaximumSize = new Size(396, 220);
                    FX64_XCube.Name = "ctlXCube";
                    this.Controls.Add(FX64_XCube);
                    FX64_XCube.Location = loc;
                    currentControl = FX64_XCube;
                    break;

                case "Asphere_simple_convex":
                    FX64_AsphericConvex FX64_SimpleConvexAsphereLens = new FX64_AsphericConvex();
                    FX64_SimpleConvexAsphereLens.Name = "ctlSimpleConvexAsphereLens";
                    this.Controls.Add(FX64_SimpleConvexAsphereLens);
                    FX64_SimpleConvexAsphereLens.Location = loc;
                    currentControl = FX64_SimpleConvexAsphereLens;
                    break;

                case "Asphere_simple_biconvex":
                    FX64_AsphericBiconvex FX64_SimpleBiconvexAsphereLens = new FX64_AsphericBiconvex();
                    FX64_SimpleBiconvexAsphereLens.Name = "ctlSimpleBiconvexAsphereLens";
                    this.Controls.Add(FX64_SimpleBiconvexAsphereLens);
                    FX64_SimpleBiconvexAsphereLens.Location = loc;
                    currentControl = FX64_SimpleBiconvexAsphereLens;
                    break;

                case "Asphere_complex":
                    FX64_ComplexAspheric FX64_ComplexAsphereLens = new FX64_ComplexAspheric();
                    FX64_ComplexAsphereLens.Name = "ctlComplexAsphereLens";
                    this.Controls.Add(FX64_ComplexAsphereLens);
                    FX64_ComplexAsphereLens.Location = loc;
                    currentControl = FX64_ComplexAsphereLens;
                    break;

                case "Biconcave":
                    FX64_BiconcaveLens FX64_BiconcaveLens = new FX64_BiconcaveLens();
                    FX64_BiconcaveLens.Name = "ctlBiconcaveLens";
                    this.Controls.Add(FX64_BiconcaveLens);
                    FX64_BiconcaveLens.Location = loc;
                    currentControl = FX64_BiconcaveLens;
                    break;

                case "Biconvex":
                    FX64_BiconvexLens FX64_BiconvexLens = new FX64_BiconvexLens();
                    FX64_BiconvexLens.MaximumSize = new Size(396, 220);
                    FX64_BiconvexLens.Name = "ctlBiconvexLens";
                    this.Controls.Add(FX64_BiconvexLens);
                    FX64_BiconvexLens.Location = loc;
                    currentControl = FX64_BiconvexLens;
                    break;

                case "Meniscus":
                    FX64_MeniscusLens FX64_MeniscusLens = new FX64_MeniscusLens();
                    FX64_MeniscusLens.MaximumSize = new Size(396, 220);
                    FX64_MeniscusLens.Name = "ctlMeniscusLens";
                    this.Controls.Add(FX64_MeniscusLens);
                    FX64_MeniscusLens.Location = loc;
                    currentControl = FX64_MeniscusLens;
                    break;

                case "Concave":
                    FX64_ConcaveLens FX64_ConcaveLens = new FX64_ConcaveLens();
                    FX64_ConcaveLens.MaximumSize = new Size(396, 220);
                    FX64_ConcaveLens.Name = "ctlConcaveLens";
                    this.Controls.Add(FX64_ConcaveLens);
                    FX64_ConcaveLens.Location = loc;
                    currentControl = FX64_ConcaveLens;
                    break;

                case "Convex":
                    FX64_ConvexLens FX64_ConvexLens = new FX64_ConvexLens();
                    FX64_ConvexLens.MaximumSize = new Size(396, 220);
                    FX64_ConvexLens.Name = "ctlConvexLens";
                    this.Controls.Add(FX64_ConvexLens);
                    FX64_ConvexLens.Location = loc;
                    currentControl = FX64_ConvexLens;
                    break;

                case "Biconcave_Cylinder":
                    FX64_Biconcave_cyl_Lens FX64_Biconcave_cyl_Lens = new FX64_Biconcave_cyl_Lens();
                    FX64_Biconcave_cyl_Lens.MaximumSize = new Size(396, 220);
                    FX64_Biconcave_cyl_Lens.Name = "ctlBiconcave_cyl_Lens";
                    this.Controls.Add(FX64_Biconcave_cyl_Lens);
                    FX64_Biconcave_cyl_Lens.Location = loc;
                    currentControl = FX64_Biconcave_cyl_Lens;
                    break;

                case "Biconvex_Cylinder":
                    FX64_Biconvex_cyl_Lens FX64_Biconvex_cyl_Lens = new FX64_Biconvex_cyl_Lens();
                    FX64_Biconvex_cyl_Lens.MaximumSize = new Size(396, 220);
                    FX64_Biconvex_cyl_Lens.Name = "ctlBiconvex_cyl_Lens";
                    this.Controls.Add(FX64_Biconvex_cyl_Lens);
                    FX64_Biconvex_cyl_Lens.Location = loc;
                    currentControl = FX64_Biconvex_cyl_Lens;
                    break;

                case "Meniscus_Cylinder":
                    FX64_Meniscus_cyl_Lens FX64_Meniscus_cyl_Lens = new FX64_Meniscus_cyl_Lens();
                    FX64_Meniscus_cyl_Lens.MaximumSize = new Size(396, 220);
                    FX64_Meniscus_cyl_Lens.Name = "ctlMeniscus_cyl_Lens";
                    this.Controls.Add(FX64_Meniscus_cyl_Lens);
                    FX64_Meniscus_cyl_Lens.Location = loc;
                    currentControl = FX64_Meniscus_cyl_Lens;
                    break;

                case "Concave_Cylinder":
                    FX64_Concave_cyl_Lens FX64_Concave_cyl_Lens = new FX64_Concave_cyl_Lens();
                    FX64_Concave_cyl_Lens.MaximumSize = new Size(396, 220);
                    FX64_Concave_cyl_Lens.Name = "ctlConcave_cyl_Lens";
                    this.Controls.Add(FX64_Concave_cyl_Lens);
                    FX64_Concave_cyl_Lens.Location = loc;
                    currentControl = FX64_Concave_cyl_Lens;
                    break;

                case "Convex_Cylinder":
                    FX64_Convex_cyl_Lens FX64_Convex_cyl_Lens = new FX64_Convex_cyl_Lens();
                    FX64_Convex_cyl_Lens.MaximumSize = new Size(396, 220);
                    FX64_Convex_cyl_Lens.Name = "ctlConvex_cyl_Lens";
                    this.Controls.Add(FX64_Convex_cyl_Lens);
                    FX64_Convex_cyl_Lens.Location = loc;
                    currentControl = FX64_Convex_cyl_Lens;
                    break;

                case "Plate":
                    FX64_PlanarLens FX64_PlanarLens = new FX64_PlanarLens();
                    FX64_PlanarLens.MaximumSize = new Size(396, 220);
                    FX64_PlanarLens.Name = "ctlPlanarLens";
                    this.Controls.Add(FX64_PlanarLens);
                    FX64_PlanarLens.Location = loc;
                    currentControl = FX64_PlanarLens;
                    break;

                case "Block":
                    FX64_Square FX64_Square = new FX64_Square();
                    FX64_Square.MaximumSize = new Size(396, 220);
                    FX64_Square.Name = "ctlSquare";
                    this.Controls.Add(FX64_Square);
                    FX64_Square.Location = loc;
                    currentControl = FX64_Square;
                    break;

                case "LensArray_Rect":
                    FX64_LensArray FX64_LensArray = new FX64_LensArray();
                    FX64_LensArray.MaximumSize = new Size(396, 220);
                    FX64_LensArray.Name = "ctlLensArrayRect";
                    this.Controls.Add(FX64_LensArray);
                    FX64_LensArray.Location = loc;
                    currentControl = FX64_LensArray;
                    break;

                case "Prism":
                    FX64_Prism FX64_Prism = new FX64_Prism();
                    FX64_Prism.Name = "ctlPrism";
                    this.Controls.Add(FX64_Prism);
                    FX64_Prism.Location = loc;
                    currentControl = FX64_Prism;
                    break;

                case "Pentaprism":
                    FX64_Pentaprism FX64_Pentaprism = new FX64_Pentaprism();
                    FX64_Pentaprism.Name = "ctlPentaprism";
                    this.Controls.Add(FX64_Pentaprism);
                    FX64_Pentaprism.Location = loc;
                    currentControl = FX64_Pentaprism;
                    break;

                case "Parabola":
                    FX64_Parabola FX64_Parabola = new FX64_Parabola();
                    FX64_Parabola.MaximumSize = new Size(396, 220);
                    FX64_Parabola.Name = "ctlParabola";
                    this.Controls.Add(FX64_Parabola);
                    FX64_Parabola.Location = loc;
                    currentControl = FX64_Parabola;
                    break;

                case "OffAxisParabola":
                    FX64_OffAxisReflector FX64_OffAxisParabola = new FX64_OffAxisReflector();
                    FX64_OffAxisParabola.MaximumSize = new Size(396, 220);
                    FX64_OffAxisParabola.Name = "ctlOffAxisParabola";
                    this.Controls.Add(FX64_OffAxisParabola);
                    FX64_OffAxisParabola.Location = loc;
                    currentControl = FX64_OffAxisParabola;
                    break;

                case "Ellipse":
                    FX64_Ellipse FX64_Ellipse = new FX64_Ellipse();
                    FX64_Ellipse.MaximumSize = new Size(396, 220);
                    FX64_Ellipse.Name = "ctlEllipse";
                    this.Controls.Add(FX64_Ellipse);
                    FX64_Ellipse.Location = loc;
                    currentControl = FX64_Ellipse;
                    break;

                case "IESLightSource":
                    FX64_IESLightSource FX64_IESLightSource = new FX64_IESLightSource();
                    FX64_IESLightSource.Name = "ctlIESLightSource";
                    this.Controls.Add(FX64_IESLightSource);
                    FX64_IESLightSource.Location = loc;
                    currentControl = FX64_IESLightSource;
                    break;

                case "ImageSource":
                    FX64_ImageLightSource FX64_ImageLightSource = new FX64_ImageLightSource();
                    FX64_ImageLightSource.Name = "ctlImageLightSource";
                    this.Controls.Add(FX64_ImageLightSource);
                    FX64_ImageLightSource.Location = loc;
                    currentControl = FX64_ImageLightSource;
                    break;

                case "RayLightSource":
                    FX64_RayLightSource FX64_RayLightSource = new FX64_RayLightSource();
                    FX64_RayLightSource.Name = "ctlRayLightSource";
                    this.Controls.Add(FX64_RayLightSource);
                    FX64_RayLightSource.Location = loc;
                    currentControl = FX64_RayLightSource;
                    break;

                case "SunLightSource":
                    FX64_SunLightSource FX64_SunLightSource = new FX64_SunLightSource();
                    FX64_SunLightSource.Name = "ctlSunLightSource";
                    this.Controls.Add(FX64_SunLightSource);
                    FX64_SunLightSource.Location = loc;
                    currentControl = FX64_SunLightSource;
                    break;

                case "Grating":
                    FX64_Grating FX64_Grating = new FX64_Grating();
                    FX64_Grating.Name = "ctlGrating";
                    this.Controls.Add(FX64_Grating);
                    FX64_Grating.Location = loc;
                    currentControl = FX64_Grating;
                    break;
            }
            currentControl.Visible = true;

            // Any type containing "Detector" (case-sensitive) hides glass selection. Among the
            // cases above, that is only LS_DetectorPlanar.
            pnlMaterialSelection.Visible = (!_occType.Contains("Detector")) ? true : false;
        }
        public string OccType
        {
            get { return (_occType); }
            set
            {
                // Changing the type drops the current occurrence, since it belongs to the old
                // type. The part control built in the constructor is not replaced here.
                if (value != _occType)
                {
                    _occType = value;
                    this.Occurrence = null;
                }
            }
        }

        //----------------------------
        //     Module Occurrence
        //----------------------------
        public bool OpenedFromAddIn
        {
            get { return openedFromAddIn; }
            set { openedFromAddIn = value; }
        }
        public OpticData.Glass SelectedGlass
        {
            get => _selectedGlass;
            set
            {
                // The event fires only when the value differs from the current one, so reselecting
                // the same glass raises nothing.
                if (value != _selectedGlass)
                {
                    _selectedGlass = value;
                    // Handler exceptions are logged and not rethrown, so the assignment always
                    // completes.
                    try
                    {
                        SelectedGlassChangedEvent?.Invoke(value);
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                }
            }
        }

        public ComponentOccurrence Occurrence
        {
            get
            {
                return _occurrence;
            }

            set
            {
                _occurrence = value;
                if (_occurrence != null)
                {
                    //get the occurrence type
                    _occType = _occurrence.CheckOccurenceType();
                    // A part occurrence of an XCube is swapped for its parent occurrence. _occType
                    // is still taken from the part, so it stays "XCube".
                    if (_occType == "XCube" && value.Definition is PartComponentDefinition)
                    {
                        _occurrence = value.ParentOccurrence;
                    }
                }
            }
        }


        // ==============================================================
        //                  Datatransfer 
        // ==============================================================
        #region Data transfer from Occurrence to Dialog

        private void cmdGlasSelector_Click(object sender, EventArgs e)
        {
            // A new details form is created on every click, and the field keeps only the latest
            // one.
            GlassDetailsForm = new frmOpticMaterial(SelectedGlass);
            GlassDetailsForm.Show(FX64_Utility.InvMainFrame);
            // Shown is raised only after the form's first display has been processed, so
            // subscribing right after Show() still catches it for this new form.
            GlassDetailsForm.Shown += GlassDetailsForm_Shown;
            GlassDetailsForm.FormClosed += GlassDetailsForm_FormClosed;
        }

        private void GlassDetailsForm_Shown(object sender, EventArgs e)
        {
            if (GlassDetailsForm != null)
            {
                // SelectedGlassChanged is hooked only once the details form is shown. The Shown
                // handler then removes itself so it runs once per form.
                GlassDetailsForm.SelectedGlassChanged += GlassDetailsForm_SelectedGlassChanged;
                GlassDetailsForm.Shown -= GlassDetailsForm_Shown;
            }
        }

        private void GlassDetailsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            (sender as frmOpticMaterial).FormClosed -= GlassDetailsForm_FormClosed;
            (sender as frmOpticMaterial).SelectedGlassChanged -= GlassDetailsForm_SelectedGlassChanged;
        }

        private void GlassDetailsForm_SelectedGlassChanged(OpticData.Glass newGlass)
        {
            // Matches by Name rather than by reference, because the details form may hand back a
            // different Glass instance. The first item with that name wins. If no item matches,
            // the selection is cleared, which in turn sets SelectedGlass to null.
            var ext = cmbSelectedGlass.Items.OfType<OpticData.Glass>().FirstOrDefault(gl => gl.Name == newGlass.Name);
            cmbSelectedGlass.SelectedItem = ext;
        }



        private void cmbSelectedGlass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection sets SelectedGlass to null and leaves the refractive index box
            // unchanged.
            SelectedGlass = cmbSelectedGlass.SelectedItem as OpticData.Glass;
            if (SelectedGlass != null)
            {
                // Only the two simple asphere controls get the glass's nd index. This relies on
                // the switch in CreateControlsDynamically mapping these type strings to these
                // control classes, so the casts never return null.
                if (_occType == "Asphere_simple_convex")
                {
                    (currentControl as FX64_AsphericConvex).numRefInd.Value = SelectedGlass.RefIndex_nd;
                }
                else if (_occType == "Asphere_simple_biconvex")
                {
                    (currentControl as FX64_AsphericBiconvex).numRefInd.Value = SelectedGlass.RefIndex_nd;
                }
            }
        }

        #endregion Data transfer from Occurrence to Dialog
        private void cmdPositioning_Click(object sender, EventArgs e)
        {
            // Toggles between the collapsed height (320) and the expanded height with position
            // fields (400), both scaled for the current font. Any height other than the exact
            // collapsed value, such as one the user dragged, collapses the form.
            if (this.Height == FX64_Fonts.Fit(this, 320))
            {
                this.Height = FX64_Fonts.Fit(this, 400);
                // Focus moves to the first field of the section that was just revealed or kept.
                txtTranslationX.Focus();
            }
            else
            {
                this.Height = FX64_Fonts.Fit(this, 320);
                txtName.Focus();
            }

        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Alignment runs only after the form is shown, because it reads screen positions of
            // controls that must already be laid out.
            AlignCoatingButtons();
        }

        private void AlignCoatingButtons()
        {
            // Maps the glass selector's screen rectangle into pnlAdvancedCoatingOptions
            // coordinates, so the coating buttons line up with its left and right edges. The three
            // buttons must sit directly in that panel for these coordinates to match.
            var loc = pnlAdvancedCoatingOptions.RectangleToClient(cmdGlasSelector.RectangleToScreen(cmdGlasSelector.ClientRectangle));
            // Centers the small buttons vertically on the coating combo box. Example: combo Top
            // 10, Height 24, button Height 20 gives y = 10 + (24 - 20) / 2 = 12. Integer division
            // drops an odd pixel.
            var y = cmbSelectedCoating.Top + (cmbSelectedCoating.Height - cmdNew.Height) / 2;
            cmdNew.Location = new System.Drawing.Point(loc.Left, y);
            cmdDelete.Location = new System.Drawing.Point(loc.Right - cmdDelete.Width, y);
            // Places Edit's left edge halfway between the left edges of New and Delete. Example:
            // New.Left 100 and Delete.Left 200 give Edit.Left 150.
            cmdEdit.Location = new System.Drawing.Point((cmdNew.Left + cmdDelete.Left) / 2, y);
        }
    }
}
