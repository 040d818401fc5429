/*
 * Drives a floating dialog that either inserts a new optical component into the active Inventor
 * assembly or edits an existing occurrence of one. A type string picks one parameter panel, built
 * in CreateControlsDynamically and held in currentControl, and LoadOccurrence then fills the name,
 * glass, position, rotation and coating fields from the occurrence, or sets defaults when there is
 * none. Edits flow back live: position boxes go through _TextChanged to Transform, panel parameter
 * and glass changes go through UpdateCurrentOccurrence, and coating controls go through
 * SetCoatingToFaces onto the faces collected in allFaces. The flags _initializingDialog,
 * bSettingValues and FX64_Utility.IgnoreSelectSetEvents keep these handlers from reacting while
 * the form writes its own values. Insertion runs in cmdInsertNew_Click inside one Inventor
 * transaction, using one template file per type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OpticData;
using Inventor;
using System.IO;

using ralneDex.Dialogs;
using ralneDex.FX64_Controls;
using ralneDex.IES;
using ralneDex.Properties;
using ralneDex.Templates;

using TextBox = System.Windows.Forms.TextBox;
using Color = System.Drawing.Color;

namespace ralneDex.Controls
{
    public partial class frmContentCenter : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        /// <summary>
        /// Raised by the SelectedGlass setter with the newly chosen glass; both constructors attach
        /// FX64_ContentCenter_SelectedGlassChangedEvent to it, which pushes the change to the
        /// occurrence.
        /// </summary>
        public event SelectedGlassChangedEventHandler SelectedGlassChangedEvent;
        public delegate void SelectedGlassChangedEventHandler(OpticData.Glass newGlass);

        public bool OpenedFromAddIn
        {
            get { return openedFromAddIn; }
            set { openedFromAddIn = value; }
        }

        private bool openedFromAddIn = false;
        /// <summary>
        /// Mirrors whether the coating controls apply to the current type; LoadOccurrence sets it
        /// from its list of coatable types and, when it is false, clears chkCoating.
        /// </summary>
        private bool bShowCoating = true;
        OpticData.Glass selectedGlass;
        private OpticData.Glass _selectedGlass
        {
            get => selectedGlass;
            set => selectedGlass = value;
        }

        /// <summary>
        /// Setting a different glass stores it and raises SelectedGlassChangedEvent; assigning the
        /// reference already held raises nothing, so reselecting the same combo entry does not
        /// update the occurrence again.
        /// </summary>
        public OpticData.Glass SelectedGlass
        {
            get
            {
                return _selectedGlass;
            }

            set
            {
                if (value != _selectedGlass)
                {
                    _selectedGlass = value;
                    try
                    {
                        // With no handler attached the event is null and this call throws; the
                        // empty catch absorbs that and any exception from a handler, and the new
                        // value stays stored either way.
                        SelectedGlassChangedEvent(value);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// The occurrence being edited, or null while a new component is being set up;
        /// cmdInsertNew_Click overwrites it with the inserted occurrence, so later edits in the
        /// same dialog go to that one.
        /// </summary>
        private Inventor.ComponentOccurrence _occurrence = null;
        /// <summary>
        /// Type string that selects the panel, the template file and every type-specific branch in
        /// this class; it is compared case-sensitively against literals such as "Biconvex" or
        /// "XCube", so a type with different spelling falls into no branch.
        /// </summary>
        private string _occType = "";
        /// <summary>
        /// Full path of the template used by the last insert, built from FX64_Utility.SystemFolder,
        /// the versioned template folder and a file name chosen per type.
        /// </summary>
        private string _templateFileName = "";
        /// <summary>
        /// True while LoadOccurrence fills the controls, so _TextChanged does not move the
        /// occurrence and SetCoatingToFaces does not rewrite face coatings from values that are
        /// only half loaded.
        /// </summary>
        private bool _initializingDialog = false;
        /// <summary>
        /// True while the form writes the six position boxes itself; _TextChanged then returns
        /// early, so one batch of writes leads to at most one transform instead of one per box.
        /// </summary>
        private bool bSettingValues = false;

        private Inventor.InteractionEvents myInteractionEvents = null;
        private Inventor.SelectEvents mySelectionEvent = null;

        private bool bSelectingOccurrence = true;

        private System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmContentCenter));

        /// <summary>
        /// The material dialog opened by the most recent click of cmdGlasSelector; each click
        /// replaces it with a new dialog.
        /// </summary>
        private ralneDex.frmOpticMaterial GlassDetailsForm = null;

        /// <summary>
        /// Face proxies of the edited occurrence, filled by GetCoatingStatus; it stays null until
        /// an existing occurrence has been loaded, and SetCoatingToFaces does nothing while it is
        /// null.
        /// </summary>
        List<Inventor.FaceProxy> allFaces = null;

        /// <summary>
        /// Setting an occurrence also records its type through FX64_Utility.CheckOccurenceType;
        /// setting null clears the occurrence but leaves the recorded type unchanged.
        /// </summary>
        public Inventor.ComponentOccurrence Occurrence
        {
            get { return _occurrence; }
            set
            {
                _occurrence = value;
                if (_occurrence != null)
                {
                    // Remember data about corresponding selection so it can be reselected when this dialog is reopened
                    _occType = FX64_Utility.CheckOccurenceType(_occurrence);

                    if (_occType == "XCube")
                    {
                        // Check if XCube is selected. Then the proxyObject will be one of the XCubes prisms (prefPrism or postPrism)
                        // The corresponding Occurrence needs to be the XCube's parent occurrence.
                        if (value.Definition is PartComponentDefinition)
                            _occurrence = value.ParentOccurrence;
                    }
                }
            }
        }

        /// <summary>
        /// Changing the type clears the occurrence, since an occurrence of the old type no longer
        /// matches the panel; assigning the type already held keeps the occurrence.
        /// </summary>
        public string OccType
        {
            get { return _occType; }
            set
            {
                if (value != _occType)
                {
                    _occType = value;
                    Occurrence = null;
                }
            }
        }

        /// <summary>
        /// The type-specific parameter panel added to this form; the rest of the class casts it to
        /// its concrete type or to FX64_IControlParameters, so every panel built here has to
        /// implement that interface for loading, updating and closing to work.
        /// </summary>
        internal Control currentControl = null;

        /// <summary>
        /// Dynamically creates the control based on the opticType
        /// </summary>
        private void CreateControlsDynamically(string _occType)
        {
            // Panels sit at (15, 37), just below the name box, whose top 12 and height 21 end it
            // at 33; with the 220-pixel maximum height a capped panel ends at 257, above the
            // button row at 260.
            System.Drawing.Point pnt = new System.Drawing.Point(15, 37);

            // Each case creates one panel, names it, adds it to Controls, places it and records it
            // in currentControl. Most lens, reflector, detector and template panels are capped at
            // 396 by 220, while the asphere, biconcave, prism, pentaprism, light source and
            // grating panels keep their own size.
            switch (_occType)
            {
                case "LS_DetectorSpherical":
                    // The sphere's only parameter is its diameter: the round template's panel sets it.
                    FX64_LightSourceTemplate_Round detectorSpherical = new FX64_LightSourceTemplate_Round();
                    detectorSpherical.MaximumSize = new Size(396, 220);
                    detectorSpherical.Name = "ctlDetectorSpherical";
                    Controls.Add(detectorSpherical);
                    detectorSpherical.Location = pnt;
                    currentControl = detectorSpherical;
                    break;
                case "LS_DetectorPlanar":
                    FX64_DetectorPlanar detectorPlanar = new FX64_DetectorPlanar();
                    detectorPlanar.MaximumSize = new Size(396, 220);
                    detectorPlanar.Name = "ctlDetectorPlanar";
                    Controls.Add(detectorPlanar);
                    detectorPlanar.Location = pnt;
                    currentControl = detectorPlanar;
                    break;
                case "LS_Template_rect":
                    FX64_LightSourceTemplate_Rect rectLightSource = new FX64_LightSourceTemplate_Rect();
                    rectLightSource.MaximumSize = new Size(396, 220);
                    rectLightSource.Name = "ctlLightSourceTemplate_Rect";
                    Controls.Add(rectLightSource);
                    rectLightSource.Location = pnt;
                    currentControl = rectLightSource;
                    break;
                case "LS_Template_round":
                    FX64_LightSourceTemplate_Round roundLightSource = new FX64_LightSourceTemplate_Round();
                    roundLightSource.MaximumSize = new Size(396, 220);
                    roundLightSource.Name = "ctlLightSourceTemplate_Round";
                    Controls.Add(roundLightSource);
                    roundLightSource.Location = pnt;
                    currentControl = roundLightSource;
                    break;

                case "XCube":
                    FX64_XCube xCube = new FX64_XCube();
                    xCube.MaximumSize = new Size(396, 220);
                    xCube.Name = "ctlXCube";
                    Controls.Add(xCube);
                    xCube.Location = pnt;
                    currentControl = xCube;
                    break;
                case "Asphere_simple_convex":
                    FX64_AsphericConvex SimpleConvexAsphereLens = new FX64_AsphericConvex();
                    SimpleConvexAsphereLens.Name = "ctlSimpleConvexAsphereLens";
                    Controls.Add(SimpleConvexAsphereLens);
                    SimpleConvexAsphereLens.Location = pnt;
                    currentControl = SimpleConvexAsphereLens;
                    break;
                case "Asphere_simple_biconvex":
                    FX64_AsphericBiconvex SimpleBiconvexAsphereLens = new FX64_AsphericBiconvex();
                    SimpleBiconvexAsphereLens.Name = "ctlSimpleBiconvexAsphereLens";
                    Controls.Add(SimpleBiconvexAsphereLens);
                    SimpleBiconvexAsphereLens.Location = pnt;
                    currentControl = SimpleBiconvexAsphereLens;
                    break;
                case "Asphere_complex":
                    FX64_ComplexAspheric ComplexAsphereLens = new FX64_ComplexAspheric();
                    ComplexAsphereLens.Name = "ctlComplexAsphereLens";
                    Controls.Add(ComplexAsphereLens);
                    ComplexAsphereLens.Location = pnt;
                    currentControl = ComplexAsphereLens;
                    break;
                case "Biconcave":
                    FX64_BiconcaveLens BiconcaveLens = new FX64_BiconcaveLens();
                    BiconcaveLens.Name = "ctlBiconcaveLens";
                    Controls.Add(BiconcaveLens);
                    BiconcaveLens.Location = pnt;
                    currentControl = BiconcaveLens;
                    break;
                case "Biconvex":
                    FX64_BiconvexLens BiconvexLens = new FX64_BiconvexLens();
                    BiconvexLens.MaximumSize = new Size(396, 220);
                    BiconvexLens.Name = "ctlBiconvexLens";
                    Controls.Add(BiconvexLens);
                    BiconvexLens.Location = pnt;
                    currentControl = BiconvexLens;
                    break;
                case "Meniscus":
                    FX64_MeniscusLens MeniscusLens = new FX64_MeniscusLens();
                    MeniscusLens.MaximumSize = new Size(396, 220);
                    MeniscusLens.Name = "ctlMeniscusLens";
                    Controls.Add(MeniscusLens);
                    MeniscusLens.Location = pnt;
                    currentControl = MeniscusLens;
                    break;
                case "Concave":
                    FX64_ConcaveLens ConcaveLens = new FX64_ConcaveLens();
                    ConcaveLens.MaximumSize = new Size(396, 220);
                    ConcaveLens.Name = "ctlConcaveLens";
                    Controls.Add(ConcaveLens);
                    ConcaveLens.Location = pnt;
                    currentControl = ConcaveLens;
                    break;
                case "Convex":
                    FX64_ConvexLens ConvexLens = new FX64_ConvexLens();
                    ConvexLens.MaximumSize = new Size(396, 220);
                    ConvexLens.Name = "ctlConvexLens";
                    Controls.Add(ConvexLens);
                    ConvexLens.Location = pnt;
                    currentControl = ConvexLens;
                    break;
                case "Biconcave_Cylinder":
                    FX64_Biconcave_cyl_Lens Biconcave_cyl_Lens = new FX64_Biconcave_cyl_Lens();
                    Biconcave_cyl_Lens.MaximumSize = new Size(396, 220);
                    Biconcave_cyl_Lens.Name = "ctlBiconcave_cyl_Lens";
                    Controls.Add(Biconcave_cyl_Lens);
                    Biconcave_cyl_Lens.Location = pnt;
                    currentControl = Biconcave_cyl_Lens;
                    break;
                case "Biconvex_Cylinder":
                    FX64_Biconvex_cyl_Lens Biconvex_cyl_Lens = new FX64_Biconvex_cyl_Lens();
                    Biconvex_cyl_Lens.MaximumSize = new Size(396, 220);
                    Biconvex_cyl_Lens.Name = "ctlBiconvex_cyl_Lens";
                    Controls.Add(Biconvex_cyl_Lens);
                    Biconvex_cyl_Lens.Location = pnt;
                    currentControl = Biconvex_cyl_Lens;
                    break;
                case "Meniscus_Cylinder":
                    FX64_Meniscus_cyl_Lens Meniscus_cyl_Lens = new FX64_Meniscus_cyl_Lens();
                    Meniscus_cyl_Lens.MaximumSize = new Size(396, 220);
                    Meniscus_cyl_Lens.Name = "ctlMeniscus_cyl_Lens";
                    Controls.Add(Meniscus_cyl_Lens);
                    Meniscus_cyl_Lens.Location = pnt;
                    currentControl = Meniscus_cyl_Lens;
                    break;
                case "Concave_Cylinder":
                    FX64_Concave_cyl_Lens Concave_cyl_Lens = new FX64_Concave_cyl_Lens();
                    Concave_cyl_Lens.MaximumSize = new Size(396, 220);
                    Concave_cyl_Lens.Name = "ctlConcave_cyl_Lens";
                    Controls.Add(Concave_cyl_Lens);
                    Concave_cyl_Lens.Location = pnt;
                    currentControl = Concave_cyl_Lens;
                    break;
                case "Convex_Cylinder":
                    FX64_Convex_cyl_Lens Convex_cyl_Lens = new FX64_Convex_cyl_Lens();
                    Convex_cyl_Lens.MaximumSize = new Size(396, 220);
                    Convex_cyl_Lens.Name = "ctlConvex_cyl_Lens";
                    Controls.Add(Convex_cyl_Lens);
                    Convex_cyl_Lens.Location = pnt;
                    currentControl = Convex_cyl_Lens;
                    break;
                case "Plate":
                    FX64_PlanarLens PlanarLens = new FX64_PlanarLens();
                    PlanarLens.MaximumSize = new Size(396, 220);
                    PlanarLens.Name = "ctlPlanarLens";
                    Controls.Add(PlanarLens);
                    PlanarLens.Location = pnt;
                    currentControl = PlanarLens;
                    break;
                case "Block":
                    FX64_Square Square = new FX64_Square();
                    Square.MaximumSize = new Size(396, 220);
                    Square.Name = "ctlSquare";
                    Controls.Add(Square);
                    Square.Location = pnt;
                    currentControl = Square;
                    break;
                case "LensArray_Rect":
                    FX64_LensArray LensArrayRect = new FX64_LensArray();
                    LensArrayRect.MaximumSize = new Size(396, 220);
                    LensArrayRect.Name = "ctlLensArrayRect";
                    Controls.Add(LensArrayRect);
                    LensArrayRect.Location = pnt;
                    currentControl = LensArrayRect;
                    break;
                case "Prism":
                    FX64_Prism prism = new FX64_Prism();
                    prism.Name = "ctlPrism";
                    Controls.Add(prism);
                    prism.Location = pnt;
                    currentControl = prism;
                    break;
                case "Pentaprism":
                    FX64_Pentaprism pentaprism = new FX64_Pentaprism();
                    pentaprism.Name = "ctlPentaprism";
                    Controls.Add(pentaprism);
                    pentaprism.Location = pnt;
                    currentControl = pentaprism;
                    break;
                case "Parabola":
                    FX64_Parabola Parabola = new FX64_Parabola();
                    Parabola.MaximumSize = new Size(396, 220);
                    Parabola.Name = "ctlParabola";
                    Controls.Add(Parabola);
                    Parabola.Location = pnt;
                    currentControl = Parabola;
                    break;
                case "OffAxisParabola":
                    FX64_OffAxisReflector OffAxisReflector = new FX64_OffAxisReflector();
                    OffAxisReflector.MaximumSize = new Size(396, 220);
                    OffAxisReflector.Name = "ctlOffAxisParabola";
                    Controls.Add(OffAxisReflector);
                    OffAxisReflector.Location = pnt;
                    currentControl = OffAxisReflector;
                    break;
                case "Ellipse":
                    FX64_Ellipse Ellipse = new FX64_Ellipse();
                    Ellipse.MaximumSize = new Size(396, 220);
                    Ellipse.Name = "ctlEllipse";
                    Controls.Add(Ellipse);
                    Ellipse.Location = pnt;
                    currentControl = Ellipse;
                    break;
                case "PointLightSource":
                    FX64_PointLightSource PointLightSource = new FX64_PointLightSource();
                    PointLightSource.Name = "ctlPointLightSource";
                    Controls.Add(PointLightSource);
                    PointLightSource.Location = pnt;
                    currentControl = PointLightSource;
                    break;
                case "IESLightSource":
                    FX64_IESLightSource IESLightSource = new FX64_IESLightSource();
                    IESLightSource.Name = "ctlIESLightSource";
                    Controls.Add(IESLightSource);
                    IESLightSource.Location = pnt;
                    currentControl = IESLightSource;
                    break;
                case "ImageSource":
                    FX64_ImageLightSource ImageSource = new FX64_ImageLightSource();
                    ImageSource.Name = "ctlImageLightSource";
                    Controls.Add(ImageSource);
                    ImageSource.Location = pnt;
                    currentControl = ImageSource;
                    break;
                case "RayLightSource":
                    FX64_RayLightSource RayLightSource = new FX64_RayLightSource();
                    RayLightSource.Name = "ctlRayLightSource";
                    Controls.Add(RayLightSource);
                    RayLightSource.Location = pnt;
                    currentControl = RayLightSource;
                    break;
                case "SunLightSource":
                    FX64_SunLightSource SunLightSource = new FX64_SunLightSource();
                    SunLightSource.Name = "ctlSunLightSource";
                    Controls.Add(SunLightSource);
                    SunLightSource.Location = pnt;
                    currentControl = SunLightSource;
                    break;
                case "Grating":
                    FX64_Grating grating = new FX64_Grating();
                    grating.Name = "ctlGrating";
                    Controls.Add(grating);
                    grating.Location = pnt;
                    currentControl = grating;
                    break;
                default:
                    break;
            }
            // Every named case assigns currentControl before this line; the default case assigns
            // nothing.
            currentControl.Visible = true;
        }

        /// <summary>
        /// Backing field of Extended, whose setter also derives the form height from it.
        /// </summary>
        private bool extended = false;

        /// <summary>
        /// Used for inserting a new component: only the type is known, so Occurrence stays null and
        /// LoadOccurrence takes its new-component path with default values.
        /// </summary>
        public frmContentCenter(string _occType)
        {
            InitializeComponent();

            // Opacity is set to 0 here, overriding the designer value; nothing in this constructor
            // raises it again.
            this.Opacity = 0;

            // The panel has to exist before LoadOccurrence runs, because that method casts
            // currentControl and subscribes to its ParamsChangedEventHandler.
            CreateControlsDynamically(_occType);

            // The parameter shadows the field, so the field is set explicitly here;
            // CreateControlsDynamically only received the argument.
            this._occType = _occType;

            // Any exception while loading or registering keys is swallowed, leaving the form with
            // whatever had been filled up to that point.
            try
            {
                LoadOccurrence();
                RegisterKeyEvents();
            }
            catch
            {

            }
            // Attached only after LoadOccurrence, so the glass selected while loading does not
            // call UpdateCurrentOccurrence and write back into the model.
            SelectedGlassChangedEvent +=( FX64_ContentCenter_SelectedGlassChangedEvent);
        }

        /// <summary>
        /// Used for editing an existing occurrence: its type is detected first so the matching
        /// panel is built, then the occurrence is assigned and its values are loaded.
        /// </summary>
        public frmContentCenter(Inventor.ComponentOccurrence argOccurrence)
        {
            InitializeComponent();

            this.Opacity = 0;

            _occType = FX64_Utility.CheckOccurenceType(argOccurrence);

            CreateControlsDynamically(_occType);

            try
            {
                // Assigned through the property so the type check and the X-Cube parent redirect
                // run before LoadOccurrence reads _occurrence.
                Occurrence = argOccurrence;
                LoadOccurrence();
                RegisterKeyEvents();
            }
            catch
            {
            }

            // Same handler as in the type-only constructor, attached after loading so that loading
            // the occurrence's glass does not write it back.
            SelectedGlassChangedEvent += new SelectedGlassChangedEventHandler(FX64_ContentCenter_SelectedGlassChangedEvent);
        }


        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
        }

        /// <summary>
        /// Opens the material dialog modeless, owned by the Inventor main frame and starting from
        /// the current glass; the link back to this form is made once the dialog is shown and
        /// removed again when it closes.
        /// </summary>
        private void cmdGlasSelector_Click(object sender, EventArgs e)
        {
            GlassDetailsForm = new frmOpticMaterial(SelectedGlass);
            GlassDetailsForm.Shown += new EventHandler(GlassDetailsForm_Shown);
            GlassDetailsForm.FormClosed += new FormClosedEventHandler(GlassDetailsForm_FormClosed);
            GlassDetailsForm.Show(FX64_Utility.InvMainFrame);
        }

        /// <summary>
        /// Subscribes to the dialog's glass changes only once it is shown, then detaches itself so
        /// the subscription is added a single time.
        /// </summary>
        void GlassDetailsForm_Shown(object sender, EventArgs e)
        {
            if (GlassDetailsForm != null)
            {
                GlassDetailsForm.SelectedGlassChanged += new frmOpticMaterial.SelectedGlassChangedEventHandler(GlassDetailsForm_SelectedGlassChanged);

                this.GlassDetailsForm.Shown -= new EventHandler(this.GlassDetailsForm_Shown);

            }
        }

        /// <summary>
        /// Removes both handlers from the closing dialog, so the closed dialog no longer holds a
        /// reference to this form through its events.
        /// </summary>
        void GlassDetailsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            (sender as frmOpticMaterial).FormClosed -= new FormClosedEventHandler(GlassDetailsForm_FormClosed);
            (sender as frmOpticMaterial).SelectedGlassChanged -= new frmOpticMaterial.SelectedGlassChangedEventHandler(GlassDetailsForm_SelectedGlassChanged);
        }

        /// <summary>
        /// Picks the combo entry whose Name equals the new glass's name; setting SelectedItem fires
        /// cmbSelectedGlass_SelectedIndexChanged, which sets SelectedGlass and, through its event,
        /// updates the occurrence. With no name match FirstOrDefault gives null and the selection
        /// is cleared.
        /// </summary>
        void GlassDetailsForm_SelectedGlassChanged(OpticData.Glass newGlass)
        {
            OpticData.Glass _gl = cmbSelectedGlass.Items.OfType<OpticData.Glass>().FirstOrDefault(gl => gl.Name == newGlass.Name);
            cmbSelectedGlass.SelectedItem = _gl;
        }

        /// <summary>
        /// Turns a combo change into SelectedGlass, which raises SelectedGlassChangedEvent only
        /// when the glass actually differs.
        /// </summary>
        private void cmbSelectedGlass_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedGlass = cmbSelectedGlass.SelectedItem as OpticData.Glass;

            // The two simple asphere panels copy the glass's refractive index nd into their own
            // index field, so the panel value follows the chosen material.
            if (_occType == "Asphere_simple_convex")
            {
                (currentControl as FX64_AsphericConvex).numRefInd.Value = SelectedGlass.RefIndex_nd;
            }
            else if (_occType == "Asphere_simple_biconvex")
            {
                (currentControl as FX64_AsphericBiconvex).numRefInd.Value = SelectedGlass.RefIndex_nd;
            }
        }

        /// <summary>
        /// Toggles the form between 320 and 400 pixels and moves focus to the first translation box
        /// or the name box; any height other than 320 switches to 320.
        /// </summary>
        private void cmdPositioning_Click(object sender, EventArgs e)
        {
            if (this.Height == 320)
            {
                this.Height = 400;
                txtTranslationX.Focus();
            }
            else
            {
                this.Height = 320;
                txtName.Focus();
            }
        }

        /// <summary>
        /// Inserts a new component of the current type into the active assembly: opens the browser,
        /// starts one Inventor transaction, builds the coating from the coating controls, creates
        /// the occurrence from the type's template with the placement from GetTransformationMatrix,
        /// then refreshes the browser and selects the new item. Any exception aborts the
        /// transaction.
        /// </summary>
        private void cmdInsertNew_Click(object sender, EventArgs e)
        {
            FX64_Utility.LambdaSpectApplication.OpenBrowser();

            #region Inventor Transaction

            // All document changes from here on belong to one transaction named "LS Insert
            // Occurrence"; End or Abort further down closes it.
            Inventor.Transaction myTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction
                (FX64_Utility.InvApp.ActiveDocument, "LS Insert Occurrence");

            // Adds 1996 to Inventor's major version; for example major 25 gives 2021, so templates
            // are read from the folder "Optik_Vorlagen_2021" under the system folder.
            var v = FX64_Utility.InvApp.SoftwareVersion.Major + 1996;

            string invVerStr = v.ToString();

            #endregion

            // Tracks whether End or Abort has already run; every early return inside the try
            // leaves it false, so the finally block aborts the transaction that is still open.
            bool transactionClosed = false;

            try
            {
                Inventor.AssemblyDocument oAsmDoc = (AssemblyDocument)FX64_Utility.InvApp.ActiveDocument;

                // An unsaved assembly has an empty full file name; insertion stops with a message
                // and the finally block aborts the transaction.
                if (oAsmDoc.FullFileName == "")
                {
                    var msg = string.Format(FX64_Utility.LambdaSpectApplication.rm.GetString("msgAssemblyNotSaved"), System.Environment.NewLine + System.Environment.NewLine);
                    MessageBox.Show(msg, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }


                FX64_Coating coating = null;

                // A coating is passed only when the coating panel is shown for this type and the
                // box is checked; otherwise coating stays null. The advanced option uses the
                // selected combo item, the simple option builds a coating from the reflection and
                // absorption values.
                if (pnlCoating.Visible && chkCoating.Checked)
                {
                    if (radAdvancedCoating.Checked)
                    {
                        coating = cmbSelectedCoating.SelectedItem as FX64_Coating;
                    }
                    else if (radSimpleCoating.Checked)
                    {
                        coating = new FX64_Coating(txtReflection.Value, txtAbsorption.Value);
                    }
                }


                // Every case follows one pattern: build the template path, stop when
                // MissingTemplate reports the file absent, create the occurrence, then set the
                // name box from the new document's file name. Most types go through
                // FX64_Utility.CreateNewOccurrence with the panel's parameters and the glass name.
                switch (_occType)
                {
                    case "LS_DetectorSpherical":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\DetectorSpherical.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        // CreateNewOccurrence receives the panel parameters, the glass text, the
                        // template, the type, the requested name, the placement matrix and the
                        // coating; its result becomes the edited occurrence, so later edits in
                        // this dialog change the inserted part.
                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "LS_DetectorSpherical", txtName.Text, GetTransformationMatrix(), coating);

                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Detector Spherical";

                        break;
                    case "LS_DetectorPlanar":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Detector.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        // Planar detectors are always created with "Air", whatever the glass combo
                        // shows; LoadOccurrence also selects Air and hides the material panel for
                        // this type.
                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, "Air", _templateFileName, "LS_DetectorPlanar", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Detector";

                        // When the panel's first two parameters differ, the detector's image is
                        // adjusted to them; equal values leave the template's image as it is.
                        if ((currentControl as FX64_IControlParameters).ControlParameters[0].Value != (currentControl as FX64_IControlParameters).ControlParameters[1].Value)
                        {
                            FX64_DetectorPlanar.AdjustImage(_occurrence, (currentControl as FX64_IControlParameters).ControlParameters[0], (currentControl as FX64_IControlParameters).ControlParameters[1]);
                        }

                        break;
                    case "LS_Template_round":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\CustomLightSource_round.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "LS_Template_round", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "CustomLightSource_round";
                        break;
                    case "LS_Template_rect":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\CustomLightSource_rect.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "LS_Template_rect", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "CustomLightSource_rect";

                        // After a rectangular light source is added, the ray density from the
                        // simulation settings is applied to the light sources again.
                        FX64_Utility.ApplyRayDensityToLightSources(FX64_Utility.LambdaSpectApplication.SimulationSettings.RaysPerSquareMM);
                        break;
                    case "XCube":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\XCube\\XCube.iam");

                        if (MissingTemplate(_templateFileName))
                            return;

                        // The X-Cube template is an assembly, so it is inserted as a subassembly
                        // without a coating, and its name comes from an assembly document rather
                        // than a part.
                        _occurrence = FX64_Utility.CreateNewSubAssembly(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "XCube", txtName.Text, GetTransformationMatrix());

                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as AssemblyDocument).FullFileName);
                        else
                            txtName.Text = "XCube";
                        break;
                    case "Asphere_simple_convex":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Simple Asphere.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Asphere_simple_convex", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Asphere_simple_convex";
                        break;
                    case "Asphere_simple_biconvex":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Biconvex Asphere.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Asphere_simple_biconvex", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Asphere_simple_biconvex";
                        break;
                    case "Asphere_complex":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Complex Asphere.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Asphere_complex", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Asphere_complex";
                        break;
                    case "Biconcave":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\bikonkav.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Biconcave", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Biconcave";
                        break;
                    case "Biconvex":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\bikonvex.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Biconvex", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Biconvex";
                        break;
                    case "Meniscus":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\meniskus.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Meniscus", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Meniscus";
                        break;
                    case "Convex":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Konvex.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Convex", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Convex";
                        break;
                    case "Concave":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Konkav.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Concave", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Concave";
                        break;
                    case "Biconcave_Cylinder":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\bikonkav_zylinder.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Biconcave_Cylinder", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Biconcave_Cylinder";
                        break;
                    case "Biconvex_Cylinder":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\bikonvex_zylinder.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Biconvex_Cylinder", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Biconvex_Cylinder";
                        break;
                    case "Meniscus_Cylinder":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\meniskus_zylinder.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Meniscus_Cylinder", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Meniscus_Cylinder";
                        break;
                    case "Convex_Cylinder":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Konvex_zylinder.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Convex_Cylinder", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Convex_Cylinder";
                        break;
                    case "Concave_Cylinder":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Konkav_zylinder.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Concave_Cylinder", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Concave_Cylinder";
                        break;
                    case "Plate":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Plate.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Plate", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Plate";
                        break;
                    case "Block":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Block.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Block", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Block";
                        break;
                    case "LensArray_Rect":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\LensArray_Rect.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "LensArray_Rect", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "LensArray_Rect";
                        break;
                    case "Prism":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\prism.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Prism", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Prism";
                        break;
                    case "Pentaprism":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\pentaprism.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Pentaprism", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Pentaprism";
                        break;
                    case "Parabola":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Parabel.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Parabola", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Parabola";
                        break;
                    case "OffAxisParabola":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\OffAxisReflector.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "OffAxisParabola", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "OffAxisParabola";
                        break;
                    case "Ellipse":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\ellipsoid.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Ellipse", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Ellipse";
                        break;
                    case "PointLightSource":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\PointLightSource.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        // Point sources are built by FX64_LightSourcePoint into the active
                        // assembly's definition, and the panel is then bound to the new occurrence
                        // through SetSource; the name box is left unchanged in this case.
                        FX64_PointLightSource pointLS = currentControl as FX64_PointLightSource;
                        _occurrence = FX64_LightSourcePoint.CreatePointLightSource(txtName.Text, pointLS, (FX64_Utility.InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition, GetTransformationMatrix(), _templateFileName);
                        pointLS.SetSource(_occurrence);
                        break;
                    case "IESLightSource":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\IES_Basefile.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        FX64_IESLightSource iesLS = currentControl as FX64_IESLightSource;

                        // The IES file is read from the configured IES folder, named by the combo
                        // text plus ".ies"; the light source is built from its data with the
                        // panel's spectrum and selected planes, and the name box is left
                        // unchanged.
                        frmIES dlgIES = new frmIES();
                        dlgIES.ReadIES_File(System.IO.Path.Combine(new AppSettings().Settings.IESFolder, iesLS.cmbSelectedIESFiles.Text + ".ies"));
                        _occurrence = dlgIES.CreateLightSource(txtName.Text, iesLS.SelectedSpectrum, (FX64_Utility.InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition, GetTransformationMatrix(), iesLS.SelectedPlanes, false, _templateFileName);
                        iesLS.SetSource(_occurrence);
                        break;
                    case "ImageSource":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\ImageLightSource.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "ImageSource", txtName.Text, GetTransformationMatrix(), coating);

                        // Reads the image file referenced by the template's "SourceImage" sketch
                        // image so the panel shows it; an empty path or a missing sketch or image
                        // leaves the panel's path unchanged.
                        try
                        {
                            string path = (_occurrence.Definition as PartComponentDefinition).Sketches["ImageLightsource"].SketchImages["SourceImage"].ReferencedFileDescriptor.FileDescriptor.FullFileName;

                            if (path != "")
                            {
                                (currentControl as FX64_ImageLightSource).SelectedImagePath = path;
                            }
                        }
                        catch
                        {
                        }

                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "ImageSource";
                        break;
                    case "RayLightSource":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Ray_Basefile.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        FX64_RayLightSource raySource = currentControl as FX64_RayLightSource;

                        // Ray sources are built from the ray file named in the panel, and the
                        // panel then holds the new occurrence.
                        RayFile rayFile = new RayFile();
                        _occurrence = rayFile.CreateLghtSource(txtName.Text, raySource.txtRayFilePath.Text, _templateFileName, GetTransformationMatrix());
                        raySource.Occurrence = _occurrence;
                        break;
                    case "SunLightSource":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Sun_Basefile.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        FX64_SunLightSource SunSource = currentControl as FX64_SunLightSource;

                        double interval = Convert.ToDouble(SunSource.txtInterval.Text);
                        double latitude = Convert.ToDouble(SunSource.txtLatitude.Text);
                        double longitude = Convert.ToDouble(SunSource.txtLongitude.Text);
                        // The time of day is summed from three boxes; hour 12, minute 30 and
                        // second 15 give 12:30:15, which is added below to the date parsed from
                        // the day box.
                        TimeSpan ts = TimeSpan.FromHours(Convert.ToDouble(SunSource.txtHourOfDay.Text))
                                    + TimeSpan.FromMinutes(Convert.ToDouble(SunSource.txtMinute.Text))
                                    + TimeSpan.FromSeconds(Convert.ToDouble(SunSource.txtSecond.Text));
                        DateTime day = DateTime.Parse(SunSource.txtDayOfYear.Text);

                        DateTime time = day + ts;

                        bool rendering = false;

                        // The sun source is created with the material "-" and the fixed name "Sun
                        // Light Source" instead of the name box text.
                        _occurrence = FX64_Utility.CreateNewOccurrence(SunSource, "-", _templateFileName, "SunLightSource", "Sun Light Source", GetTransformationMatrix(), coating);

                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "SunLightSource";

                        // A separate FX64_SunLightSource instance, not the displayed panel,
                        // carries the sun settings so SaveDataToOccurrence can write them to the
                        // new occurrence. The spectrum is looked up by exact name, and First
                        // throws when no spectrum has that name, which aborts the insert.
                        FX64_SunLightSource LS_Sun = new FX64_SunLightSource()
                        {
                            Occurrence = _occurrence,
                            LightSourceSun =
                            {
                                LightSourceOccurrence = _occurrence,
                                Interval = interval,
                                Latitude = latitude,
                                Longitude = longitude,
                                Date = time,
                                TimeZone = (TimeZoneInfo)SunSource.cmbTimeZone.SelectedItem,
                                LightRendering = rendering,
                                SunSpectrum = FX64_Utility.Spectrums.First((OpticData.FX64_Spectrum spc) => spc.Name.Equals("CIE ralnedexnt D65"))
                            }
                        };
                        LS_Sun.LightSourceSun.SaveDataToOccurrence();
                        break;
                    case "Grating":
                        _templateFileName = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Optik_Vorlagen_" + invVerStr + "\\Grating.ipt");

                        if (MissingTemplate(_templateFileName))
                            return;

                        _occurrence = FX64_Utility.CreateNewOccurrence(currentControl as FX64_IControlParameters, cmbSelectedGlass.Text, _templateFileName, "Grating", txtName.Text, GetTransformationMatrix(), coating);
                        if (Occurrence != null)// Occurrence was not null and therefore overwritten with the new values...
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        else
                            txtName.Text = "Grating";
                        break;
                    default:
                        break;
                }

                // When the browser is open its data is saved and reloaded so it lists the new
                // occurrence, and the occurrence is also selected in Inventor when that is the
                // chosen selection behaviour.
                if (FX64_Utility.LambdaSpectApplication.BrowserDialog != null)
                {
                    FX64_Utility.LambdaSpectApplication.BrowserDialog.SaveDocumentData();
                    FX64_Utility.LambdaSpectApplication.BrowserDialog.LoadDocumentData();

                    if (FX64_Utility.LambdaSpectApplication.GeneralSettings.SelectionBehavior == FX64_GeneralSettings.DialogSelectionEnum.SelectedInventorOccurrence)
                    {
                        try
                        {
                            FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(Occurrence);
                        }
                        catch
                        {
                        }
                    }
                }


                // With browser-item selection, the tree item whose tag points to the new
                // occurrence is found, its parents are expanded and it is preselected; any failure
                // here is swallowed and the insert is still committed.
                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.SelectionBehavior == FX64_GeneralSettings.DialogSelectionEnum.SelectedBrowserItem)
                {
            
                    try
                    {
                        // Light source types have their own folders in the tree; every other type
                        // is listed under the ContentCenter folder.
                        ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum dataType = ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.ContentCenter;
                        
                        switch (_occType)
                        {
                            case "IESLightSource":
                                dataType = ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceIES;
                                break;
                            case "RayLightSource":
                                dataType = ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceRay;
                                break;
                            case "ImageSource":
                                dataType = ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceImage;
                                break;
                            case "SunLightSource":
                                dataType = ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceSun;
                                break;
                            default:
                                dataType = ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.ContentCenter;
                                break;
                        }

                        ralneDex.Controls.Treeview.FX64_TreeViewItem currentItem = null;

                        // ContentCenter folder items are groups whose SubItems hold the
                        // occurrences, so two levels of parents are expanded; light source folders
                        // list their occurrences directly, with one parent to expand.
                        if (dataType == ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.ContentCenter)
                        {
                            // Selection for the Content Center items...
                            IEnumerable<ralneDex.Controls.Treeview.FX64_TreeViewItem> ccItems = FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Folders[dataType].Items.SelectMany(item => item.SubItems);
                            currentItem = ccItems.FirstOrDefault(subitem => (subitem.Tag as Dialogs.FX64_OpticalBrowserItem).InventorObject == Occurrence);

                            (currentItem.Parent as ralneDex.Controls.Treeview.FX64_TreeViewItem).Expanded = true;
                            (currentItem.Parent.Parent as ralneDex.Controls.Treeview.FX64_TreeViewFolder).Expanded = true;
                        }
                        else
                        {
                            List<ralneDex.Controls.Treeview.FX64_TreeViewItem> lsItems = FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Folders[dataType].Items;
                            currentItem = lsItems.FirstOrDefault(item => (item.Tag as Dialogs.FX64_OpticalBrowserItem).InventorObject == Occurrence);

                            (currentItem.Parent as ralneDex.Controls.Treeview.FX64_TreeViewFolder).Expanded = true;
                        }

                        // The current dialog is closed before the item is marked preselected and
                        // the tree is redrawn.
                        FX64_Utility.CloseCurrentDialog();

                        currentItem.PreSelected = true;
                        FX64_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Invalidate();
                    }
                    catch (Exception)
                    {
                    }

                }

                // Commits the transaction, so the whole insert forms one undo step in Inventor.
                myTransaction.End();
                transactionClosed = true;
            }
            catch
            {
                transactionClosed = true;
                // Any exception during the insert undoes all document changes made since
                // StartTransaction.
                myTransaction.Abort();
            }
            finally
            {
                if (!transactionClosed)
                    myTransaction.Abort();
            }
        }

        /// <summary>
        /// Returns false when the template file exists; otherwise it shows a warning with the full
        /// path and returns true, and every caller then stops the insert.
        /// </summary>
        internal static bool MissingTemplate(string argFilePath)
        {
            if (System.IO.File.Exists(argFilePath))
                return false;
            else
            {
                // Die Datei: [Pfad zur Datei] konnte nicht geöffnet werden.
                MessageBox.Show("Die Datei: \n\n" + argFilePath + "\n\nkonnte nicht geöffnet werden.", "Template nicht gefunden", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }
        }

        /// <summary>
        /// Writes 0 into all six position boxes while bSettingValues is set, so _TextChanged
        /// ignores each of those writes, then applies the zero placement once.
        /// </summary>
        private void cmdResetMatrix_Click(object sender, EventArgs e)
        {
            bSettingValues = true;
            txtTransformationX.Text = "0";
            txtTransformationY.Text = "0";
            txtTransformationZ.Text = "0";
            txtTranslationX.Text = "0";
            txtTranslationY.Text = "0";
            txtTranslationZ.Text = "0";
            bSettingValues = false;
            try
            {
                // Transform(null) applies the matrix without moving focus; with no occurrence it
                // throws, and the catch switches select-set handling back on because Transform had
                // switched it off first.
                Transform(null);
            }
            catch
            {
                FX64_Utility.IgnoreSelectSetEvents = false;
            }
        }

        /// <summary>
        /// Escape is consumed here, so the form's default dialog key handling never sees it; every
        /// other key goes on to the base handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                return true;
            }
            else
                return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Copies the occurrence's current translation into the three translation boxes.
        /// </summary>
        private void OutMatrix()
        {
            // Get the Tranfrom property, set the matrix and let Inventor determine if the translation was outside of the xy plane
            Inventor.Matrix TmatrixRet = _occurrence.Transformation;
            txtTranslationX.Value = TmatrixRet.Translation.X;
            txtTranslationY.Value = TmatrixRet.Translation.Y;
            txtTranslationZ.Value = TmatrixRet.Translation.Z;
            double[] matD = new double[15];
            TmatrixRet.GetMatrixData(ref matD);
        }

        /// <summary>
        /// Rebuilds the coating list from FX64_Utility.Coatings, leaving out coatings flagged as
        /// deleted, and selects the first entry when any remain; that selection change reaches
        /// cmbSelectedCoating_SelectedIndexChanged.
        /// </summary>
        private void FillCoatingCombobox()
        {
            // BeginUpdate and EndUpdate keep the combo from redrawing for every item added.
            cmbSelectedCoating.BeginUpdate();

            cmbSelectedCoating.Items.Clear();

            foreach (var coating in FX64_Utility.Coatings)
            {
                if (!coating.IsDeleted)
                {
                    cmbSelectedCoating.Items.Add(coating);
                }
            }

            cmbSelectedCoating.EndUpdate();

            if (cmbSelectedCoating.Items.Count > 0)
            {
                cmbSelectedCoating.SelectedItem = cmbSelectedCoating.Items[0];
            }
        }

        /// <summary>
        /// Fills the form from the edited occurrence or prepares it for a new one, then decides
        /// which material and coating controls apply to the type and subscribes to the panel's
        /// parameter changes. It runs with _initializingDialog set so writes into the controls do
        /// not flow back into the model.
        /// </summary>
        public void LoadOccurrence()
        {
            _initializingDialog = true;

            // The coating list is filled first so an advanced coating found on the occurrence can
            // be selected by index further down.
            FillCoatingCombobox();

            // Get the Tranfrom property, set the matrix and let Inventor determine if the translation was outside of the xy plane
            if (_occurrence != null)
            {
                txtName.Text = _occurrence.Name;
                // The name of an existing occurrence is shown read-only; only a new component's
                // name can be typed.
                txtName.ReadOnly = true;

                // The glass list has to be loaded before the occurrence's glass can be looked up
                // among its items.
                FX64_Utility.GetGlassData(cmbSelectedGlass, null);

                // When this runs from a constructor the SelectedGlassChangedEvent handler is not
                // attached yet, so this only stores the glass without updating the occurrence.
                SelectedGlass = FX64_Utility.GetOccurrenceGlass(cmbSelectedGlass, _occurrence);

                cmbSelectedGlass.SelectedItem = SelectedGlass;

                Inventor.Matrix TmatrixRet = _occurrence.Transformation;

                // EulerAngles decomposes the rotation part of the occurrence's matrix into the
                // three angles written to the rotation boxes, which the designer limits to the
                // range -180 to 180.
                EulerAngles mat1a = new EulerAngles(TmatrixRet, true);

                txtTransformationX.Text = mat1a.X1.ToString();
                txtTransformationY.Text = mat1a.Y1.ToString();
                txtTransformationZ.Text = mat1a.Z1.ToString();

                txtTranslationX.Value = TmatrixRet.Translation.X;
                txtTranslationY.Value = TmatrixRet.Translation.Y;
                txtTranslationZ.Value = TmatrixRet.Translation.Z;

                // Coating:
                FX64_Coating occurrenceCoating;
                // GetCoatingStatus also fills allFaces, which SetCoatingToFaces needs for every
                // later coating change.
                FaceCoatingEnum fce = GetCoatingStatus(out occurrenceCoating);

                // None, MixedValues and Uniform map to unchecked, indeterminate and checked; an
                // indeterminate box makes SetCoatingToFaces skip, so mixed faces are not
                // overwritten until the box is set explicitly.
                switch (fce)
                {
                    case FaceCoatingEnum.None:
                        chkCoating.CheckState = CheckState.Unchecked;
                        break;
                    case FaceCoatingEnum.MixedValues:
                        chkCoating.CheckState = CheckState.Indeterminate;
                        break;
                    case FaceCoatingEnum.Uniform:
                        chkCoating.CheckState = CheckState.Checked;
                        break;
                    default:
                        break;
                }

                if (occurrenceCoating != null)
                {

                    // An advanced coating is selected in the combo by index; IndexOf returns -1
                    // when no listed item equals it, and that index clears the selection.
                    if (occurrenceCoating.CoatingType == CoatingTypeEnum.AdvancedCoating)
                    {
                        radAdvancedCoating.Checked = true;
                        cmbSelectedCoating.SelectedIndex = cmbSelectedCoating.Items.IndexOf(occurrenceCoating);
                    }
                    else
                    {
                        // A simple coating shows the reflection, absorption and transmission of
                        // its first coating data entry.
                        radSimpleCoating.Checked = true;
                        txtReflection.Text = occurrenceCoating.CoatingData[0].Reflection.ToString();
                        txtAbsorption.Text = occurrenceCoating.CoatingData[0].Absorption.ToString();
                        txtTransmission.Text = occurrenceCoating.CoatingData[0].Transmission.ToString();

                        // The occurrence's simple coating is stored as the last used one, encoded
                        // from reflection, transmission and absorption in that order; a failure to
                        // save is ignored.
                        try
                        {
                            // Saving the last used simple coating to app settings...
                            AppSettings settings = new AppSettings();

                            settings.Settings.lastUsedCoating = frmOpticCoating.EncodeSimpleCoating(new double[]
                            {txtReflection.Value, txtTransmission.Value, txtAbsorption.Value});

                            settings.Save();
                        }
                        catch { }
                    }
                }
                
                // Without a coating on the occurrence, the last used simple coating is decoded
                // into the three boxes: element 0 is reflection, 1 transmission and 2 absorption.
                if (occurrenceCoating == null)
                {
                    AppSettings settings = new AppSettings();

                    double[] simpleCoatingValues = frmOpticCoating.DecodeSimpleCoating(settings.Settings.lastUsedCoating);
                    
                    txtReflection.Value = simpleCoatingValues[0];
                    txtTransmission.Value = simpleCoatingValues[1];
                    txtAbsorption.Value = simpleCoatingValues[2];
                }

                // Reads the type's dimensions from the occurrence's parameters into the panel.
                GetOccurrenceParameter();

                // The ray and sun panels need the occurrence itself; the sun panel then refreshes
                // its light source, and any failure there is ignored.
                if (_occType == "RayLightSource")
                {
                    (currentControl as FX64_RayLightSource).Occurrence = _occurrence;
                }

                if (_occType == "SunLightSource")
                {
                    (currentControl as FX64_SunLightSource).Occurrence = _occurrence;
                    try
                    {
                        (currentControl as FX64_SunLightSource).UpdateLightSource();
                    }
                    catch
                    { }
                }
            }
            else
            {
                // A new component starts with the type string as its name, and the name stays
                // editable.
                txtName.Text = _occType;
                txtName.ReadOnly = false;

                FX64_Utility.GetGlassData(cmbSelectedGlass, null);
            }

            try
            {
                // Types whose material comes from the glass combo: the material panel is shown and
                // the first glass is selected.
                if (_occType == "Grating"
                    || _occType == "Absorber"
                    || _occType == "Parabola"
                    || _occType == "OffAxisParabola" 
                    || _occType == "Ellipse"
                    || _occType == "FacetedReflector"
                    || _occType == "LS_Template_round" 
                    || _occType == "LS_Template_rect" 
                    || _occType == "ImageSource" )
                {
                    pnlMaterialSelection.Visible = true;
                    // Setting SelectedIndex to 0 throws when the glass list is empty; the catch
                    // then skips the rest of this block.
                    cmbSelectedGlass.SelectedIndex = 0;
                    cmdMaterial.Selected = false;
                }

                else if (_occType == "IESLightSource"
                         || _occType == "SunLightSource"
                         || _occType == "RayLightSource")
                {
                    // Light sources built from IES, sun or ray data hide the material panel,
                    // though the first glass is still selected.
                    pnlMaterialSelection.Visible = false;
                    cmbSelectedGlass.SelectedIndex = 0;
                    cmdMaterial.Selected = false;
                }

                else if (_occType == "LS_DetectorPlanar")
                {
                    pnlMaterialSelection.Visible = false;

                    // A planar detector is set to the glass named "Air"; First throws when there
                    // is none, and the catch below then skips the rest of this block.
                    int index = cmbSelectedGlass.Items.IndexOf(cmbSelectedGlass.Items.OfType<OpticData.Glass>().First(item => item.Name.Equals("Air")));

                    cmbSelectedGlass.SelectedIndex = index;
                    cmdMaterial.Selected = false;

                }
                else
                {
                    // Every other type shows the material panel with the material button marked
                    // selected, and the glass selection stays as loaded.
                    pnlMaterialSelection.Visible = true;
                    cmdMaterial.Selected = true;
                }
            }
            catch
            {
            }

            try
            {
                // Types that get coating controls: lenses, cylinder lenses, plate, block, prism,
                // lens array, the spherical detector and the three aspheres.
                string[] exceptions = { 
                                            "Biconcave", 
                                            "Biconvex", 
                                            "Meniscus", 
                                            "Convex", 
                                            "Concave",
                                            "Biconcave_Cylinder",
                                            "Biconvex_Cylinder",
                                            "Meniscus_Cylinder",
                                            "Convex_Cylinder",
                                            "Concave_Cylinder",
                                            "Plate",
                                            "Block",
                                            "Prism",
                                            "LensArray_Rect",
                                            "LS_DetectorSpherical",
                                            "Asphere_simple_convex", 
                                            "Asphere_simple_biconvex", 
                                            "Asphere_complex"
                                       };

                bool _lensOrPlate = exceptions.Contains(_occType);

                // One chained assignment gives all four the same value, so it also overwrites the
                // cmdMaterial.Selected value set in the block above.
                pnlCoating.Visible = chkCoating.Visible = cmdMaterial.Selected = bShowCoating = _lensOrPlate;
                
                // Types without coating controls are forced to unchecked.
                if(!bShowCoating)
                    chkCoating.Checked = false;

                // Reapplies the last used simple coating; for an occurrence with a simple coating
                // that value was saved just above, so the boxes keep the occurrence's values when
                // that save succeeded.
                if (bShowCoating)
                {
                    // Apply the last used simple coating settings...
                    AppSettings settings = new AppSettings();

                    double[] simpleCoatingValues = frmOpticCoating.DecodeSimpleCoating(settings.Settings.lastUsedCoating);

                    txtReflection.Value = simpleCoatingValues[0];
                    txtTransmission.Value = simpleCoatingValues[1];
                    txtAbsorption.Value = simpleCoatingValues[2];
                }
            }
            catch
            {
            }

            (currentControl as FX64_IControlParameters).ParamsChangedEventHandler += new FX64_Template_ParamsChangedEventHandler(FX64_ContentCenter_ParamsChangedEventHandler);

            // From here on, edits in the controls reach the model.
            _initializingDialog = false;
        }

        /// <summary>
        /// Summary of an occurrence's face coatings as found by GetCoatingStatus.
        /// </summary>
        internal enum FaceCoatingEnum
        {
            None = 0,
            MixedValues = 1,
            Uniform = 2
        }

        /// <summary>
        /// Collects every face proxy of the occurrence into allFaces and reads each face's
        /// "Coating" attribute in the "FX64_Optic_Attributes" set. Returns None when no face has
        /// one, Uniform when every face has the same value, and MixedValues otherwise;
        /// displayCoating is built from the first value found, or null for None.
        /// </summary>
        private FaceCoatingEnum GetCoatingStatus(out FX64_Coating displayCoating)
        {
            allFaces = _occurrence.SurfaceBodies.OfType<SurfaceBodyProxy>().SelectMany(sbp => sbp.Faces.OfType<FaceProxy>()).ToList();

            string val = "";
            List<string> valStrList = new List<string>();
            FaceCoatingEnum fce = FaceCoatingEnum.None;

            // Faces without the attribute are skipped until the first coated face; after that, a
            // face without it or with a different value stops the scan. Example: six faces whose
            // first two are uncoated and whose other four are equal collect four values, not six,
            // so the result is MixedValues.
            foreach (FaceProxy face in allFaces)
            {
                if (face.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                {
                    if (face.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("Coating"))
                    {
                        val = face.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("Coating").Value.ToString();

                        if (valStrList.Count > 0 && !valStrList.Contains(val))
                        {
                            // Something is definitively wrong with different coatings
                            break;
                        }
                        else
                        {
                            valStrList.Add(val);
                        }
                    }
                    else if (valStrList.Count > 0)
                    {
                        // Something is definitively wrong without the attribute
                        break;
                    }
                }
                else if (valStrList.Count > 0)
                {
                    // Something is definitively wrong without the attribute
                    break;
                }
            }

            // Example: six faces that all carry the same value give six entries with one distinct
            // value, so the result is Uniform.
            if (valStrList.Count == 0)
                fce = FaceCoatingEnum.None;
            else if (valStrList.Count == allFaces.Count && valStrList.Distinct().Count() == 1)
                    fce = FaceCoatingEnum.Uniform;
            else
                fce = FaceCoatingEnum.MixedValues;

            if (fce != FaceCoatingEnum.None)
            {
                // The first value is first looked up as the internal name of a known coating; when
                // that fails it is decoded as a simple coating, with element 0 as reflection and
                // element 2 as absorption.
                displayCoating = frmOpticCoating.GetCoatingFromInternalName(valStrList[0]);

                if (displayCoating == null)
                {
                    double[] values = frmOpticCoating.DecodeSimpleCoating(valStrList[0]);

                    displayCoating = new FX64_Coating(values[0], values[2]);
                    // Decoding a simple coating also switches the form to the simple coating
                    // option.
                    radSimpleCoating.Checked = true;
                }
            }
            else
                displayCoating = null;

            return fce;
        }

        /// <summary>
        /// Builds the placement from the boxes: three rotations about the X, Y and Z axes through
        /// the origin, converted from degrees with getRadians, multiplied into an identity matrix
        /// in X, Y, Z order, then the translation from the three translation boxes. Changing the
        /// multiplication order changes the result whenever more than one angle is nonzero.
        /// </summary>
        public Inventor.Matrix GetTransformationMatrix()
        {
            // The translation boxes feed the vector directly, while the rotation boxes hold
            // degrees that are converted below.
            translation = ralneDex.FX64_Utility.InvApp.TransientGeometry.CreateVector(txtTranslationX.Value, txtTranslationY.Value, txtTranslationZ.Value);

            xRotationMatrix = ralneDex.FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
            xRotationMatrix.SetToRotation(ralneDex.FX64_Utility.getRadians(txtTransformationX.Value),
                                                       ralneDex.FX64_Utility.InvApp.TransientGeometry.CreateVector(1.0, 0.0, 0.0),
                                                       ralneDex.FX64_Utility.InvApp.TransientGeometry.CreatePoint(0.0, 0.0, 0.0));

            yRotationMatrix = ralneDex.FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
            yRotationMatrix.SetToRotation(ralneDex.FX64_Utility.getRadians(txtTransformationY.Value),
                                                       ralneDex.FX64_Utility.InvApp.TransientGeometry.CreateVector(0.0, 1.0, 0.0),
                                                       ralneDex.FX64_Utility.InvApp.TransientGeometry.CreatePoint(0.0, 0.0, 0.0));

            zRotationMatrix = ralneDex.FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
            zRotationMatrix.SetToRotation(ralneDex.FX64_Utility.getRadians(txtTransformationZ.Value),
                                                       ralneDex.FX64_Utility.InvApp.TransientGeometry.CreateVector(0.0, 0.0, 1.0),
                                                       ralneDex.FX64_Utility.InvApp.TransientGeometry.CreatePoint(0.0, 0.0, 0.0));

            Inventor.Matrix MATRIXMOVE = ralneDex.FX64_Utility.InvApp.TransientGeometry.CreateMatrix();

            MATRIXMOVE.MultiplyBy(xRotationMatrix);
            MATRIXMOVE.MultiplyBy(yRotationMatrix);
            MATRIXMOVE.MultiplyBy(zRotationMatrix);

            MATRIXMOVE.SetTranslation(translation, false);

            return MATRIXMOVE;
        }

        /// <summary>
        /// Working objects of GetTransformationMatrix, replaced on every call.
        /// </summary>
        Vector translation = null;
        Matrix xRotationMatrix = null;
        Matrix yRotationMatrix = null;
        Matrix zRotationMatrix = null;

        /// <summary>
        /// Moves the occurrence to the placement in the boxes, updates the document and selects the
        /// occurrence, with select-set event handling switched off meanwhile. A non-null sender
        /// gets the focus back with the caret at the end of its text, so typing can continue.
        /// </summary>
        public void Transform(TextBox sender)
        {
            // Switched on before the change so the add-in ignores the selection this method makes
            // itself; it is switched back at the end, and _TextChanged and cmdResetMatrix_Click
            // reset it again when an exception skips that.
            FX64_Utility.IgnoreSelectSetEvents = true;
            // Orient it
            _occurrence.Transformation = GetTransformationMatrix();

            FX64_Utility.InvApp.ActiveDocument.Update2(true);

            FX64_Utility.SelectOccurenceInInventor(_occurrence);

            // A rectangular light source also gets the scene lighting adjusted after it moves.
            if (_occType == "LS_Template_rect")
            {
                FX64_Utility.AdjustSceneLighting();
            }
            if (sender != null)
            {
                try
                {
                    sender.Focus();
                    sender.Select(sender.Text.Length, 0);
                }
                catch { }
            }
            FX64_Utility.IgnoreSelectSetEvents = false;
        }

        /// <summary>
        /// Shared TextChanged handler of the six position boxes: it applies the new placement only
        /// when an occurrence is being edited, no self-made write is running, all six boxes hold
        /// valid numbers and the dialog is not loading.
        /// </summary>
        private void _TextChanged(object sender, EventArgs e)
        {
            if (_occurrence == null || bSettingValues)
                return;

            if (txtTransformationX.ValidNumber && txtTransformationY.ValidNumber && txtTransformationZ.ValidNumber &&
                txtTranslationX.ValidNumber && txtTranslationY.ValidNumber && txtTranslationZ.ValidNumber)
            {
                if (!_initializingDialog)
                {
                    // Set during Transform so any TextChanged raised while it runs returns early;
                    // the finally block clears it and the select-set flag even when Transform
                    // throws.
                    bSettingValues = true;

                    try
                    {
                        Transform(sender as TextBox);
                    }
                    finally
                    {
                        bSettingValues = false;
                        FX64_Utility.IgnoreSelectSetEvents = false;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the occurrence's dimension parameters into the panel per type, under the panel's
        /// bSettingValues flag so the panel's own change events do not write them back. Values are
        /// read by name from ModelParameters or UserParameters as each template defines them, and
        /// the name box gets the part file name without extension.
        /// </summary>
        private void GetOccurrenceParameter()
        {
            try
            {
                (currentControl as FX64_IControlParameters).bSettingValues = true;

                switch (_occType)
                {
                    // The planar detector's width and height are model parameters of its part.
                    case "LS_DetectorPlanar":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New Detector";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_DetectorPlanar).txtWidth.Value = (double)compDef.Parameters.ModelParameters["width"].Value;
                            (currentControl as FX64_DetectorPlanar).txtHeight.Value = (double)compDef.Parameters.ModelParameters["height"].Value;
                        }
                        break;
                    case "LS_DetectorSpherical":
                        // Of the round panel's two values the sphere holds only the diameter.
                        if (Occurrence != null)
                            (currentControl as FX64_LightSourceTemplate_Round).txtDiameter.Value = (double)(Occurrence.Definition as PartComponentDefinition).Parameters.ModelParameters["diameter"].Value;
                        break;
                    // The round template keeps distance and diameter as model parameters.
                    case "LS_Template_round":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New circular LightSource";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_LightSourceTemplate_Round).txtDistance.Value = (double)compDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_LightSourceTemplate_Round).txtDiameter.Value = (double)compDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;
                    // The rectangular template keeps depth, height and width as model parameters.
                    case "LS_Template_rect":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New circular LightSource";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_LightSourceTemplate_Rect).txtDepth.Value = (double)compDef.Parameters.ModelParameters["depth"].Value;
                            (currentControl as FX64_LightSourceTemplate_Rect).txtHeight.Value = (double)compDef.Parameters.ModelParameters["height"].Value;
                            (currentControl as FX64_LightSourceTemplate_Rect).txtWidth.Value = (double)compDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;
                    case "XCube":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New X-Cube";
                            return;
                        }
                        else
                        {
                            // The X-Cube's edge length and height are user parameters of its
                            // assembly definition, and its name comes from the assembly file.
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as AssemblyDocument).FullFileName);

                            AssemblyComponentDefinition compDef = Occurrence.Definition as AssemblyComponentDefinition;
                            (currentControl as FX64_XCube).txtEdgeLength.Value = (double)compDef.Parameters.UserParameters["edgelength"].Value;
                            (currentControl as FX64_XCube).txtHeight.Value = (double)compDef.Parameters.UserParameters["height"].Value;
                        }
                        break;
                    // The simple convex asphere keeps Aperture, BFL and RefractiveIndex as user
                    // parameters; the index read here is replaced by
                    // cmbSelectedGlass_SelectedIndexChanged whenever the glass changes.
                    case "Asphere_simple_convex":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New simple convex asphere lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_AsphericConvex).numAperture.Value = (double)compDef.Parameters.UserParameters["Aperture"].Value;
                            (currentControl as FX64_AsphericConvex).numBFL.Value = (double)compDef.Parameters.UserParameters["BFL"].Value;
                            (currentControl as FX64_AsphericConvex).numRefInd.Value = (double)compDef.Parameters.UserParameters["RefractiveIndex"].Value;
                        }
                        break;
                    // The simple biconvex asphere adds FFL and Cylinder to the same set of user
                    // parameters.
                    case "Asphere_simple_biconvex":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New simple biconvex asphere lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_AsphericBiconvex).numAperture.Value = (double)compDef.Parameters.UserParameters["Aperture"].Value;
                            (currentControl as FX64_AsphericBiconvex).numBFL.Value = (double)compDef.Parameters.UserParameters["BFL"].Value;
                            (currentControl as FX64_AsphericBiconvex).numRefInd.Value = (double)compDef.Parameters.UserParameters["RefractiveIndex"].Value;
                            (currentControl as FX64_AsphericBiconvex).numFFL.Value = (double)compDef.Parameters.UserParameters["FFL"].Value;
                            (currentControl as FX64_AsphericBiconvex).numCylinder.Value = (double)compDef.Parameters.UserParameters["Cylinder"].Value;
                        }
                        break;
                    // The complex asphere reads Aperture, ConicConstant, R0 and the eight
                    // coefficients a1 to a8, all user parameters.
                    case "Asphere_complex":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New complex asphere lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_ComplexAspheric).numAperture.Value = (double)compDef.Parameters.UserParameters["Aperture"].Value;
                            (currentControl as FX64_ComplexAspheric).numKappa.Value = (double)compDef.Parameters.UserParameters["ConicConstant"].Value;
                            (currentControl as FX64_ComplexAspheric).numR0.Value = (double)compDef.Parameters.UserParameters["R0"].Value;
                            (currentControl as FX64_ComplexAspheric).numA1.Value = (double)compDef.Parameters.UserParameters["a1"].Value;
                            (currentControl as FX64_ComplexAspheric).numA2.Value = (double)compDef.Parameters.UserParameters["a2"].Value;
                            (currentControl as FX64_ComplexAspheric).numA3.Value = (double)compDef.Parameters.UserParameters["a3"].Value;
                            (currentControl as FX64_ComplexAspheric).numA4.Value = (double)compDef.Parameters.UserParameters["a4"].Value;
                            (currentControl as FX64_ComplexAspheric).numA5.Value = (double)compDef.Parameters.UserParameters["a5"].Value;
                            (currentControl as FX64_ComplexAspheric).numA6.Value = (double)compDef.Parameters.UserParameters["a6"].Value;
                            (currentControl as FX64_ComplexAspheric).numA7.Value = (double)compDef.Parameters.UserParameters["a7"].Value;
                            (currentControl as FX64_ComplexAspheric).numA8.Value = (double)compDef.Parameters.UserParameters["a8"].Value;
                        }
                        break;
                    // Spherical lenses read radius1, radius2 for two-sided shapes, distance and
                    // diameter, all model parameters.
                    case "Biconcave":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New biconcave lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_BiconcaveLens).txtRadius1.Value = (double)compDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_BiconcaveLens).txtRadius2.Value = (double)compDef.Parameters.ModelParameters["radius2"].Value;
                            (currentControl as FX64_BiconcaveLens).txtDistance.Value = (double)compDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_BiconcaveLens).txtDiameter.Value = (double)compDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;
                    case "Biconvex":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New biconvex lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_BiconvexLens).txtRadius1.Value = (double)compDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_BiconvexLens).txtRadius2.Value = (double)compDef.Parameters.ModelParameters["radius2"].Value;
                            (currentControl as FX64_BiconvexLens).txtDistance.Value = (double)compDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_BiconvexLens).txtDiameter.Value = (double)compDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;
                    case "Convex":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New Convex lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_ConvexLens).txtRadius1.Value = (double)compDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_ConvexLens).txtDistance.Value = (double)compDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_ConvexLens).txtDiameter.Value = (double)compDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;
                    case "Concave":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New Concave lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_ConcaveLens).txtRadius1.Value = (double)compDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_ConcaveLens).txtDistance.Value = (double)compDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_ConcaveLens).txtDiameter.Value = (double)compDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;
                    case "Meniscus":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New meniscus lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_MeniscusLens).txtRadius1.Value = (double)compDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_MeniscusLens).txtRadius2.Value = (double)compDef.Parameters.ModelParameters["radius2"].Value;
                            (currentControl as FX64_MeniscusLens).txtDistance.Value = (double)compDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_MeniscusLens).txtDiameter.Value = (double)compDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;
                    // Cylinder lenses read the same values as their spherical counterparts plus
                    // width.
                    case "Biconcave_Cylinder":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New biconcave cylinder lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_Biconcave_cyl_Lens).txtRadius1.Value = (double)compDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_Biconcave_cyl_Lens).txtRadius2.Value = (double)compDef.Parameters.ModelParameters["radius2"].Value;
                            (currentControl as FX64_Biconcave_cyl_Lens).txtDistance.Value = (double)compDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_Biconcave_cyl_Lens).txtDiameter.Value = (double)compDef.Parameters.ModelParameters["diameter"].Value;
                            (currentControl as FX64_Biconcave_cyl_Lens).txtWidth.Value = (double)compDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;
                    case "Biconvex_Cylinder":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New biconvex cylinder lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_Biconvex_cyl_Lens).txtRadius1.Value = (double)compDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_Biconvex_cyl_Lens).txtRadius2.Value = (double)compDef.Parameters.ModelParameters["radius2"].Value;
                            (currentControl as FX64_Biconvex_cyl_Lens).txtDistance.Value = (double)compDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_Biconvex_cyl_Lens).txtDiameter.Value = (double)compDef.Parameters.ModelParameters["diameter"].Value;
                            (currentControl as FX64_Biconvex_cyl_Lens).txtWidth.Value = (double)compDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;
                    case "Convex_Cylinder":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New Convex cylinder lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_Convex_cyl_Lens).txtRadius1.Value = (double)compDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_Convex_cyl_Lens).txtDistance.Value = (double)compDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_Convex_cyl_Lens).txtDiameter.Value = (double)compDef.Parameters.ModelParameters["diameter"].Value;
                            (currentControl as FX64_Convex_cyl_Lens).txtWidth.Value = (double)compDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;
                    case "Concave_Cylinder":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New Concave cylinder lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_Concave_cyl_Lens).txtRadius1.Value = (double)compDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_Concave_cyl_Lens).txtDistance.Value = (double)compDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_Concave_cyl_Lens).txtDiameter.Value = (double)compDef.Parameters.ModelParameters["diameter"].Value;
                            (currentControl as FX64_Concave_cyl_Lens).txtWidth.Value = (double)compDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;
                    case "Meniscus_Cylinder":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New meniscus cylinder lens";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_Meniscus_cyl_Lens).txtRadius1.Value = (double)compDef.Parameters.ModelParameters["radius1"].Value;
                            (currentControl as FX64_Meniscus_cyl_Lens).txtRadius2.Value = (double)compDef.Parameters.ModelParameters["radius2"].Value;
                            (currentControl as FX64_Meniscus_cyl_Lens).txtDistance.Value = (double)compDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_Meniscus_cyl_Lens).txtDiameter.Value = (double)compDef.Parameters.ModelParameters["diameter"].Value;
                            (currentControl as FX64_Meniscus_cyl_Lens).txtWidth.Value = (double)compDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;
                    // The plate reads distance and diameter.
                    case "Plate":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New glass plate";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_PlanarLens).txtDistance.Value = (double)compDef.Parameters.ModelParameters["distance"].Value;
                            (currentControl as FX64_PlanarLens).txtDiameter.Value = (double)compDef.Parameters.ModelParameters["diameter"].Value;
                        }
                        break;
                    case "Block":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New rectangular glass plate";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_Square).txtDepth.Value = (double)compDef.Parameters.ModelParameters["depth"].Value;
                            (currentControl as FX64_Square).txtHeight.Value = (double)compDef.Parameters.ModelParameters["height"].Value;
                            (currentControl as FX64_Square).txtWidth.Value = (double)compDef.Parameters.ModelParameters["width"].Value;
                        }
                        break;
                    // The lens array takes its outer size from model parameters and
                    // LensColumnOffset and LensRadius from user parameters.
                    case "LensArray_Rect":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New rectangular lens array";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_LensArray).txtDepth.Value = (double)compDef.Parameters.ModelParameters["depth"].Value;
                            (currentControl as FX64_LensArray).txtHeight.Value = (double)compDef.Parameters.ModelParameters["height"].Value;
                            (currentControl as FX64_LensArray).txtWidth.Value = (double)compDef.Parameters.ModelParameters["width"].Value;
                            (currentControl as FX64_LensArray).txtCell.Value = (double)compDef.Parameters.UserParameters["LensColumnOffset"].Value;
                            (currentControl as FX64_LensArray).txtRadius.Value = (double)compDef.Parameters.UserParameters["LensRadius"].Value;
                        }
                        break;
                    case "Prism":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New prism";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            // The prism's angle parameter is converted from radians to degrees for
                            // the panel; for example 0.5236 becomes about 30.
                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_Prism).txtLength.Value = (double)compDef.Parameters.ModelParameters["length"].Value;
                            (currentControl as FX64_Prism).txtWidth.Value = (double)compDef.Parameters.ModelParameters["width"].Value;
                            (currentControl as FX64_Prism).txtAngle.Text = FX64_Utility.RadiansToDegree((double)compDef.Parameters.ModelParameters["angle"].Value).ToString();
                        }
                        break;
                    case "Pentaprism":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New pentaprism";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_Pentaprism).txtDepth.Value = (double)compDef.Parameters.ModelParameters["depth"].Value;
                            (currentControl as FX64_Pentaprism).txtEdge.Value = (double)compDef.Parameters.ModelParameters["edge"].Value;
                        }
                        break;
                    // The parabola's CA is a user parameter, while Focus and VDia are model
                    // parameters.
                    case "Parabola":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New parabola";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_Parabola).txtClearAperture.Value = (double)compDef.Parameters.UserParameters["CA"].Value;
                            (currentControl as FX64_Parabola).txtFocus.Value = (double)compDef.Parameters.ModelParameters["Focus"].Value;
                            (currentControl as FX64_Parabola).txtVDia.Value = (double)compDef.Parameters.ModelParameters["VDia"].Value;
                        }
                        break;
                    case "OffAxisParabola":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New Off Axis Parabola";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            // Angle is converted from radians by dividing by pi and multiplying by
                            // 180, so pi/4 becomes 45.
                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_OffAxisReflector).numAngle.Value = (double)compDef.Parameters.ModelParameters["Angle"].Value / System.Math.PI * 180;
                            (currentControl as FX64_OffAxisReflector).numDiameter.Value = (double)compDef.Parameters.ModelParameters["Diameter"].Value;
                            (currentControl as FX64_OffAxisReflector).numParamA.Value = (double)compDef.Parameters.ModelParameters["A_"].Value;
                            (currentControl as FX64_OffAxisReflector).numParamPFL.Value = (double)compDef.Parameters.ModelParameters["PFL"].Value;
                            (currentControl as FX64_OffAxisReflector).numParamYOffset.Value = (double)compDef.Parameters.ModelParameters["Y_Offset"].Value;
                        }
                        break;
                    // All six ellipse values are user parameters.
                    case "Ellipse":
                        if (Occurrence == null)
                        {
                            // Create a 'New Occurrence'
                            txtName.Text = "New ellipse";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            PartComponentDefinition compDef = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_Ellipse).txtD1.Value = (double)compDef.Parameters.UserParameters["D1"].Value;
                            (currentControl as FX64_Ellipse).txtD2.Value = (double)compDef.Parameters.UserParameters["D2"].Value;
                            (currentControl as FX64_Ellipse).txtClearAperture.Value = (double)compDef.Parameters.UserParameters["CA"].Value;
                            (currentControl as FX64_Ellipse).txtFocus.Value = (double)compDef.Parameters.UserParameters["F1"].Value;
                            (currentControl as FX64_Ellipse).txtVDia.Value = (double)compDef.Parameters.UserParameters["VDia"].Value;
                            (currentControl as FX64_Ellipse).txtThickness.Value = (double)compDef.Parameters.UserParameters["Thickness"].Value;
                        }
                        break;
                    // Point and IES panels load their own data from the occurrence through
                    // SetSource.
                    case "PointLightSource":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New Point Light Source";
                            return;
                        }
                        else
                        {
                            (currentControl as FX64_PointLightSource).SetSource(Occurrence);
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        }
                        break;
                    case "IESLightSource":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New IES Light Source";
                            return;
                        }
                        else
                        {
                            (currentControl as FX64_IESLightSource).SetSource(Occurrence);

                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        }
                        break;
                    case "ImageSource":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New Image Lightsource";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);

                            // Besides width and height, the image file referenced by the
                            // "SourceImage" sketch image is shown; a missing sketch, image or path
                            // keeps the panel's current path.
                            PartComponentDefinition compDefImg = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_ImageLightSource).txtWidth.Value = (double)compDefImg.Parameters.ModelParameters["width"].Value;
                            (currentControl as FX64_ImageLightSource).txtHeight.Value = (double)compDefImg.Parameters.ModelParameters["height"].Value;

                            try
                            {
                                string path = compDefImg.Sketches["ImageLightsource"].SketchImages["SourceImage"].ReferencedFileDescriptor.FileDescriptor.FullFileName;

                                if (path != "")
                                {
                                    (currentControl as FX64_ImageLightSource).SelectedImagePath = path;
                                }
                            }
                            catch
                            { }
                        }
                        break;
                    // The ray panel reads its data through its Occurrence property.
                    case "RayLightSource":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New Ray Light Source";
                            return;
                        }
                        else
                        {
                            (currentControl as FX64_RayLightSource).Occurrence = Occurrence;

                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                        }
                        break;
                    case "SunLightSource":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New Sun Light Source";
                            return;
                        }
                        else
                        {
                            (currentControl as FX64_SunLightSource).Occurrence = Occurrence;

                            // After the occurrence has been assigned, FillControls fills the sun
                            // panel from it.
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            (currentControl as FX64_SunLightSource).FillControls();
                        }
                        break;
                    // The grating reads height and width.
                    case "Grating":
                        if (Occurrence == null)
                        {
                            txtName.Text = "New rectangular grating";
                            return;
                        }
                        else
                        {
                            txtName.Text = System.IO.Path.GetFileNameWithoutExtension((Occurrence.Definition.Document as PartDocument).FullFileName);
                            PartComponentDefinition compDefGrat = Occurrence.Definition as PartComponentDefinition;
                            (currentControl as FX64_Grating).txtHeight.Value = (double)compDefGrat.Parameters.ModelParameters["height"].Value;
                            (currentControl as FX64_Grating).txtWidth.Value = (double)compDefGrat.Parameters.ModelParameters["width"].Value;
                        }
                        break;
                    default:
                        break;
                }

                (currentControl as FX64_IControlParameters).bSettingValues = false;
            }
            catch (Exception ex)
            {
                // Any failed parameter read, such as a missing name or a value that is not a
                // double, is logged and the panel flag is cleared; boxes filled before the failure
                // keep their new values.
                FX64_Utility.LogException(ex);
                (currentControl as FX64_IControlParameters).bSettingValues = false;
            }
        }

        /// <summary>
        /// Marks the name as invalid when Path.Combine throws for it, and shows or hides the
        /// warning label accordingly.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            bool validName = true;

            try
            {
                // The fixed folder only serves as a base for the combine; nothing is created on
                // disk.
                System.IO.Path.Combine("C:\\Temp\\", txtName.Text);
            }
            catch
            {
                validName = false;
            }
            lblInvalid.Visible = !validName;
        }

        /// <summary>
        /// Hooks ctl_KeyPress to every TextBox directly on the form and to every TextBox directly
        /// inside a UserControl on it, and records them in allTextboxes for Tab ordering. Boxes
        /// inside plain Panels, such as pnlPosition, or nested deeper are not visited.
        /// </summary>
        private void RegisterKeyEvents()
        {
            // 
            // Register key_press event...
            // 
            allTextboxes = new List<TextBox>();
            // Each control is wrapped in its own try, so one control that fails to register does
            // not stop the rest.
            foreach (Control ctl in this.Controls)
            {
                try
                {
                    if (ctl is TextBox)
                    {
                        ctl.KeyPress += new KeyPressEventHandler(ctl_KeyPress);
                        allTextboxes.Add(ctl as TextBox);
                    }
                    else if (ctl is UserControl)
                    {
                        foreach (Control item in ctl.Controls)
                        {
                            try
                            {
                                if (item is TextBox)
                                {
                                    item.KeyPress += new KeyPressEventHandler(ctl_KeyPress);
                                    allTextboxes.Add(item as TextBox);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        List<TextBox> allTextboxes = null;

        /// <summary>
        /// Handles Tab, Enter and Escape typed in the registered boxes.
        /// </summary>
        private void ctl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar("\t")) // Pressing The TAB Button
            {
                // Control.ModifierKeys is compared with Keys.Shift exactly, so Shift held together
                // with another modifier counts as no Shift.
                Keys shift = Control.ModifierKeys;      // shift (SHIFT-Key) detect

                try
                {
                    var currentTextbox = sender as TextBox;

                    TextBox nextTextbox = null;

                    if (currentTextbox != null)
                    {
                        // Orders the boxes top to bottom, then left to right, by their position on
                        // the form, adding the parent UserControl's offset for boxes inside one.
                        // It keeps only boxes that are not read-only, whose parent UserControl is
                        // visible and whose top lies within the form height, so boxes cut off by a
                        // collapsed form are skipped.
                        orderedByLocation = allTextboxes.OrderBy(tb => (tb.Parent is UserControl) ? tb.Location.Y + tb.Parent.Location.Y : tb.Location.Y)
                                                        .ThenBy(tb => (tb.Parent is UserControl) ? tb.Location.X + tb.Parent.Location.X : tb.Location.X)
                                                        .Where(tb =>
                                                        {
                                                            if (((tb.Parent is UserControl) ? (tb.Parent as UserControl).Visible : true))
                                                                if (((tb.Parent is UserControl) ? tb.Location.Y + tb.Parent.Location.Y : tb.Location.Y) < this.Size.Height)
                                                                    return !tb.ReadOnly;

                                                            return false;
                                                        });

                        tempList = orderedByLocation.ToList();

                        // IndexOf gives -1 for a box not in the list; that case is redirected to
                        // the first box further down.
                        int index = tempList.IndexOf(currentTextbox);

                        // The index wraps around: with four boxes, Tab from index 3 goes to 0 and
                        // Shift+Tab from 0 goes to 3; anywhere else it steps by one.
                        if (index == tempList.Count - 1)
                        {
                            index = (shift != Keys.Shift) ? 0 : index - 1;
                        }
                        else if (index == 0)
                        {
                            index = (shift != Keys.Shift) ? index + 1 : tempList.Count - 1;
                        }
                        else
                        {
                            index = (shift != Keys.Shift) ? index + 1 : index - 1;
                        }

                        // A box missing from the list, such as a read-only one, sends the focus to
                        // the first box.
                        if (!tempList.Contains(currentTextbox))
                        {
                            nextTextbox = tempList[0];
                        }
                        else
                        {
                            nextTextbox = tempList[index];
                        }

                        if (nextTextbox != null)
                        {
                            nextTextbox.Focus(); 
                        }
                    }
                }
                catch
                {

                }
            }
            else if (e.KeyChar == Convert.ToChar("\r")) // Pressing The Enter Button
            {
                // Enter inserts a new component when none is being edited, as the New button does,
                // then keeps focus on the box; with an occurrence it only keeps focus.
                if (_occurrence == null)
                    cmdInsertNew_Click(null, null);

                (sender as TextBox).Focus();
            }
            else if (e.KeyChar == Convert.ToChar(27)) // Pressing ESC Button
            {
                // Escape closes the form that contains this one; when there is none the cast gives
                // null and the empty catch absorbs the exception.
                try
                {
                    (this.Parent as Form).Close();
                }
                catch
                {
                }
            }
        }
        
        /// <summary>
        /// Selects the whole text when a box is entered.
        /// </summary>
        private void TextBox_Enter(object sender, EventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        /// <summary>
        /// Replaces the designer's English captions with German ones when FX64_Utility.Language is
        /// "Deutsch"; any other value keeps the English texts.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                cmdGlasSelector.Text = "Glas";
                cmdInsertNew.Text = "Einfügen";
                cmdResetMatrix.Text = "Reset";
                lblInvalid.Text = "*Ungültig";
                cmdDefaultParams.Text = "Standard";
                chkCoating.Text = "Beschichtung";
                radSimpleCoating.Text = "einfache Beschichtung";
                radAdvancedCoating.Text = "spezifische Beschichtung";
            }
        }

        /// <summary>
        /// Results of the latest Tab ordering in ctl_KeyPress, recomputed on every Tab.
        /// </summary>
        private IEnumerable<TextBox> orderedByLocation;
        List<TextBox> tempList;

        /// <summary>
        /// Pushes a newly selected glass to the occurrence through UpdateCurrentOccurrence.
        /// </summary>
        private void FX64_ContentCenter_SelectedGlassChangedEvent(Glass newGlass)
        {
            UpdateCurrentOccurrence();
        }

        /// <summary>
        /// Reacts to a parameter change on the panel: a TextBox inside a panel that implements
        /// FX64_IGeometricValidation updates the occurrence only when validateNumbers accepts it,
        /// and any other sender always does. Focus then goes back to the sender.
        /// </summary>
        void FX64_ContentCenter_ParamsChangedEventHandler(Control sender)
        {
            // Catch when somebody enter something wrong at a TextBox of an control...
            if (sender is TextBox && sender.Parent is FX64_IGeometricValidation)
            {
                if ((sender.Parent as FX64_IGeometricValidation).validateNumbers(sender as TextBox))
                {
                    UpdateCurrentOccurrence();
                }
            }
            else
            {
                UpdateCurrentOccurrence();
            }

            // Set the focus to the current sender handle...
            try
            {
                // A TextBox keeps focus with the caret at its end; any other sender is looked up
                // among the panel's direct children and focused, and a sender not found there
                // causes an exception that the catch absorbs.
                if (sender is TextBox)
                {
                    var currentTextbox = sender as TextBox;

                    if (sender != null)
                    {
                        // It's a text box, we can set the focus and select the complete text...

                        try
                        {
                            currentTextbox.Focus();
                            currentTextbox.Select(currentTextbox.Text.Length, 0);
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    // It's not a TextBox (ex: a ControlParameter) so we couldn't just jump to the next control.
                    // We will set the focus to the sender within the control's collection...
                    currentControl.Controls.OfType<Control>().FirstOrDefault(ctl => ctl == sender).Focus();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// If the current occurrence is not null it will updated by the current parameters and value entered in the FX64-Controls.
        /// </summary>
        internal void UpdateCurrentOccurrence()
        {
            // Applies the panel's parameters and glass name to the occurrence, updates the
            // document and selects the occurrence. The select-set flag is saved and restored
            // rather than cleared, so a caller that had it on keeps it on. Nothing happens without
            // an occurrence.
            if (Occurrence != null)
            {
                bool oldSelectSetStatus = FX64_Utility.IgnoreSelectSetEvents;
                FX64_Utility.IgnoreSelectSetEvents = true;

                // The X-Cube has its own update routine; every other type goes through
                // UpdateOccurrenceParameter with the panel's parameters.
                if (_occType == "XCube")
                {
                    FX64_Utility.UpdateXCubeParameters(currentControl as FX64_XCube, Occurrence, cmbSelectedGlass.Text);
                }
                else
                {
                    FX64_Utility.UpdateOccurrenceParameter(currentControl as FX64_IControlParameters, Occurrence, cmbSelectedGlass.Text);
                }

                FX64_Utility.InvApp.ActiveDocument.Update2(true);

                // The browser is refreshed only when the left mouse button is not held, so changes
                // raised while the button is down do not refresh it each time.
                if ((MouseButtons & MouseButtons.Left) != MouseButtons.Left)
                {
                    FX64_Utility.LambdaSpectApplication.BrowserDialog.RefreshBrowser();
                }

                // Rectangular light sources get the ray density reapplied after their size
                // changes.
                if (_occType == "LS_Template_rect")
                {
                    FX64_Utility.ApplyRayDensityToLightSources(FX64_Utility.LambdaSpectApplication.SimulationSettings.RaysPerSquareMM);
                }

                FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(_occurrence);

                FX64_Utility.IgnoreSelectSetEvents = oldSelectSetStatus;

                // These steps run after the flag is restored: the planar detector's image is
                // adjusted to its first two parameters, and each asphere type is regenerated by
                // its own panel class.
                if (_occType == "LS_DetectorPlanar")
                {
                    FX64_DetectorPlanar.AdjustImage(_occurrence, (currentControl as FX64_DetectorPlanar).ControlParameters[0], (currentControl as FX64_DetectorPlanar).ControlParameters[1]);
                }

                if (_occType == "Asphere_simple_convex")
                {
                    FX64_AsphericConvex.RegenerateAsphere(_occurrence);
                }
                else if (_occType == "Asphere_simple_biconvex")
                {
                    FX64_AsphericBiconvex.RegenerateAsphere(_occurrence);
                }
                else if (_occType == "Asphere_complex")
                {
                    FX64_ComplexAspheric.RegenerateAsphere(_occurrence);
                }
            }
        }

        /// <summary>
        /// Stores the window location and whether the form is extended in the application settings.
        /// </summary>
        public void SaveSettings()
        {
            AppSettings settings = new AppSettings();
            settings.Settings.frmContentCenter = this.Location;
            settings.Settings.frmContentCenterExtended = Extended;
            settings.Save();
        }

        /// <summary>
        /// Restores the location through AppSettings.ValidateLocation and reapplies the stored
        /// Extended state, which also sets the height.
        /// </summary>
        public void LoadSettings()
        {
            AppSettings settings = new AppSettings();

            Location = AppSettings.ValidateLocation(settings.Settings.frmContentCenter);
            Extended = settings.Settings.frmContentCenterExtended;
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Detaches from the panel's parameter events, which LoadOccurrence subscribed to.
        /// </summary>
        private void frmContentCenter_FormClosing(object sender, FormClosingEventArgs e)
        {
            (currentControl as FX64_IControlParameters).ParamsChangedEventHandler -= new FX64_Template_ParamsChangedEventHandler(FX64_ContentCenter_ParamsChangedEventHandler);
        }

        /// <summary>
        /// Resets the panel to its default parameters when it implements FX64_IControlParameters.
        /// </summary>
        private void cmdDefaultParams_Click(object sender, EventArgs e)
        {
            if (currentControl != null)
                if (currentControl is FX64_IControlParameters)
                {
                    (currentControl as FX64_IControlParameters).ResetToDefault();
                }
        }
        
        #region Coating

        /// <summary>
        /// Shared by both radio buttons: enables the options panel of the selected mode and
        /// reapplies the coating when the box is checked. Switching modes raises CheckedChanged on
        /// both buttons, so this can run twice for one click.
        /// </summary>
        private void Coating_CheckedChanged(object sender, EventArgs e)
        {
            pnlSimpleCoatingOptions.Enabled = radSimpleCoating.Checked;
            pnlAdvancedCoatingOptions.Enabled = radAdvancedCoating.Checked;

            if (chkCoating.Checked)
                SetCoatingToFaces();
        }

        /// <summary>
        /// Shared TextChanged handler of the reflection, transmission and absorption boxes,
        /// deriving absorption as 100 minus reflection minus transmission. Example: reflection 1.5
        /// and transmission 98.5 give 0; reflection 60 and transmission 50 give -10, which is out
        /// of range, so all three turn red and absorption shows "?".
        /// </summary>
        private void txtReflection_TextChanged(object sender, EventArgs e)
        {
            if ((sender as FX64_NumericBox).ValidNumber)
            {
                double reflection, transmission;
                // double.TryParse uses the current culture; text either box cannot parse leaves
                // everything as it was.
                if (!double.TryParse(txtReflection.Text, out reflection) || !double.TryParse(txtTransmission.Text, out transmission))
                    return;
                double result = 100 - (reflection + transmission);

                if (result >= 0 && result <= 100)
                {
                    txtReflection.ForeColor = FX64_Utility.ForeColor;
                    txtTransmission.ForeColor = FX64_Utility.ForeColor;
                    txtAbsorption.ForeColor = FX64_Utility.ForeColor;

                    // Writing the absorption box raises this handler again with that box as
                    // sender; the recomputed value is the same.
                    txtAbsorption.Text = result.ToString();
                }
                else
                {
                    txtReflection.ForeColor = Color.Red;
                    txtTransmission.ForeColor = Color.Red;
                    txtAbsorption.ForeColor = Color.Red;
                    
                    txtAbsorption.Text = "?";
                }

                // The coating is applied live only for a valid result with the box checked and the
                // simple option chosen.
                if (txtAbsorption.Text != "?" && chkCoating.Checked && radSimpleCoating.Checked)
                {
                    SetCoatingToFaces();
                }
            }
        }

        /// <summary>
        /// Applying with the box unchecked removes the coating from all faces.
        /// </summary>
        private void chkCoating_CheckedChanged(object sender, EventArgs e)
        {
            SetCoatingToFaces();
        }

        /// <summary>
        /// Applies only when the advanced option is active, since the combo is ignored otherwise.
        /// </summary>
        private void cmbSelectedCoating_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (chkCoating.Checked && radAdvancedCoating.Checked)
                SetCoatingToFaces();
        }

        /// <summary>
        /// Writes the coating chosen on the form to every face in allFaces, or removes it when the
        /// box is unchecked, then refreshes the view and the browser. It is skipped while loading,
        /// without an occurrence, without collected faces, or while the box is indeterminate.
        /// </summary>
        private void SetCoatingToFaces()
        {
            if (_initializingDialog || _occurrence == null || chkCoating.CheckState == CheckState.Indeterminate || allFaces == null)
                return;
            
            FX64_Coating coating = null;

            if (!chkCoating.Checked)
            {
                foreach (FaceProxy face in allFaces)
                {
                    FX64_Utility.SetCoatingToFace(face, null);
                }
            }
            else
            {
                if (radAdvancedCoating.Checked)
                {
                    coating = cmbSelectedCoating.SelectedItem as FX64_Coating;
                }
                else
                {
                    // "?" marks an out-of-range simple coating, so nothing is written.
                    if (txtAbsorption.Text == "?")
                        return;
                    // double.Parse uses the current culture, like the TryParse in
                    // txtReflection_TextChanged, so text accepted there parses here as well.
                    coating = new FX64_Coating(double.Parse(txtReflection.Text), double.Parse(txtAbsorption.Text));
                }

                foreach (FaceProxy face in allFaces)
                {
                    FX64_Utility.SetCoatingToFace(face, coating);
                }
            }

            FX64_Utility.InvApp.ActiveView.Update();
            FX64_Utility.LambdaSpectApplication.BrowserDialog.RefreshBrowser();
        }

        /// <summary>
        /// Opens the browser, logs the request and starts the simulation through
        /// frmBrowserDialog.StartSimulation.
        /// </summary>
        private void cmdStart_Click(object sender, EventArgs e)
        {
            FX64_Utility.LambdaSpectApplication.OpenBrowser();

            FX64_Utility.Log("cmdStart_Click - StartSimulation");
            frmBrowserDialog.StartSimulation();
        }

        /// <summary>
        /// Edits the selected coating; EditOrNewCoating picks the dialog mode from whether it is a
        /// custom coating.
        /// </summary>
        private void cmdEditCoating_Click(object sender, EventArgs e)
        {
            EditOrNewCoating(true);
        }

        private void cmdNew_Click(object sender, EventArgs e)
        {
            EditOrNewCoating(false);
        }

        /// <summary>
        /// Looks the selected coating up in FX64_Utility.Coatings by internal name; built-in
        /// coatings are refused with a message in the current language.
        /// </summary>
        private void cmdDelete_Click(object sender, EventArgs e)
        {
            FX64_Coating selectedCoating = FX64_Utility.Coatings.FirstOrDefault(coating => coating.InternalName.Equals((cmbSelectedCoating.SelectedItem as FX64_Coating).InternalName));

            if (!selectedCoating.IsCustomCoating)
            {
                string message = "";

                if (FX64_Utility.Language == "Deutsch")
                {
                    message = "Die vorgegebenen Beschichtungen können nicht gelöscht werden!";
                }
                else
                {
                    message = "You cannot delete the pre-defined coatings!";
                }

                MessageBox.Show(message, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (selectedCoating != null)
            {
                // Custom coatings are only flagged as deleted, not removed, and the refilled combo
                // leaves them out.
                selectedCoating.IsDeleted = true;

                FillCoatingCombobox();

                // Saving...
                string pathCoating = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Data\\Coating\\CustomCoatings.xml");
                // All custom coatings, including those flagged as deleted, are written to
                // Data\Coating\CustomCoatings.xml under the system folder, so the flag is kept in
                // the file.
                FX64_Serialization.writeXML<List<FX64_Coating>>(FX64_Utility.Coatings.Where(coating => coating.IsCustomCoating).ToList(), pathCoating);
            }
        }

        /// <summary>
        /// Opens the coating editor modally over the Inventor main frame: Edit for a custom
        /// coating, EditCopy for a built-in one, New otherwise. After OK the combo is refilled and
        /// the coating the dialog reports is selected by internal name, or the first entry when it
        /// reports none.
        /// </summary>
        private void EditOrNewCoating(bool bEdit)
        {
            FX64_Coating currentCoating = cmbSelectedCoating.SelectedItem as FX64_Coating;

            frmCoatingCreator.DialogMode dlgMode;

            if (bEdit)
            {
                if (currentCoating.IsCustomCoating)
                {
                    dlgMode = frmCoatingCreator.DialogMode.Edit;
                }
                else
                {
                    dlgMode = frmCoatingCreator.DialogMode.EditCopy;
                }
            }
            else
            {
                dlgMode = frmCoatingCreator.DialogMode.New;
            }

            frmCoatingCreator dlgCoating = new frmCoatingCreator(currentCoating, dlgMode);
            if (dlgCoating.ShowDialog(FX64_Utility.InvMainFrame) == System.Windows.Forms.DialogResult.OK)
            {
                FillCoatingCombobox();

                if (cmbSelectedCoating.Items.Count > 0)
                {
                    if (dlgCoating.CurrentCoating == null)
                    {
                        cmbSelectedCoating.SelectedItem = cmbSelectedCoating.Items[0];
                    }
                    else
                    {
                        FX64_Coating coating = cmbSelectedCoating.Items.OfType<FX64_Coating>().FirstOrDefault(item => item.InternalName == dlgCoating.CurrentCoating.InternalName);

                        if (coating != null)
                        {
                            cmbSelectedCoating.SelectedItem = coating;
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Writes a placement into the six boxes with bSettingValues set, so their TextChanged
        /// handlers ignore the writes, then applies it once to the occurrence; failures while
        /// applying are swallowed.
        /// </summary>
        internal void SetTransformationControls(double TranslationX,
                                                double TranslationY,
                                                double TranslationZ,
                                                double RotationX,
                                                double RotationY,
                                                double RotationZ)
        {
            bSettingValues = true;

            txtTranslationX.Value = TranslationX;
            txtTranslationY.Value = TranslationY;
            txtTranslationZ.Value = TranslationZ;
            txtTransformationX.Value = RotationX;
            txtTransformationY.Value = RotationY;
            txtTransformationZ.Value = RotationZ;

            try
            {
                // Select-set handling is off while the occurrence moves and is selected, as in
                // Transform.
                FX64_Utility.IgnoreSelectSetEvents = true;
                
                _occurrence.Transformation = GetTransformationMatrix();

                FX64_Utility.InvApp.ActiveDocument.Update2(true);

                FX64_Utility.SelectOccurenceInInventor(_occurrence);

                FX64_Utility.IgnoreSelectSetEvents = false;
            }
            catch
            {
            }
            bSettingValues = false;
        }

        private void cmdDown_Click(object sender, EventArgs e)
        {
            Extended = true;
        }

        private void cmdUp_Click(object sender, EventArgs e)
        {
            Extended = false;
        }

        /// <summary>
        /// Setting it sets the form height and shows the button that reverses it. Heights are 519
        /// extended and 331 collapsed, shifted by -39 with a transparent background and by +5 at
        /// 120 DPI or +15 at 144 DPI. Example: transparent at 144 DPI gives an offset of -24, so
        /// 495 extended and 307 collapsed.
        /// </summary>
        public bool Extended
        {
            get
            {
                return extended;
            }

            set
            {
                extended = value;

                int upDownButton_YOffset = 0;

                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
                {
                    upDownButton_YOffset = -39;
                }

                // DpiX of a Graphics created from the form gives its horizontal DPI; any DPI other
                // than 120 or 144 adds nothing.
                float dpiScale = this.CreateGraphics().DpiX;

                if (dpiScale == 120)
                    upDownButton_YOffset += 5;
                else if (dpiScale == 144)
                    upDownButton_YOffset += 15;

                if (extended)
                {
                    this.Height = 519 + upDownButton_YOffset;
                    cmdUp.Visible = true;
                    cmdDown.Visible = false;
                }
                else
                {
                    this.Height = 331 + upDownButton_YOffset;
                    cmdUp.Visible = false;
                    cmdDown.Visible = true;
                }
            }
        }
    }
}
