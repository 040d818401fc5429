namespace ralneDex
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ralneDex.Controls.DetectorControls;

    /// <summary>
    ///  This class holds the data needed by the application to be able to store and restore 
    ///  the application properties like form positions and sizes.
    /// </summary>
    /// 
    public class AppSettings
    {
        /// <summary>
        ///  Loads and saves the application settings. Due to the fact that this is only used
        ///  inside of this class we do not need to inform the view that the settings have
        ///  been changed.
        /// </summary>
        private LambdaSpectApplicationSettings settings = null;
        public LambdaSpectApplicationSettings Settings
        {
            get => settings;
            // Setting null is not guarded. A later Save would hand null to writeXML, and property
            // reads through Settings would throw.
            set => settings = value;
        }

        /// <summary>
        ///  Constructor of AppSettings class.
        /// </summary>
        public AppSettings()
        {
            // Loading in the constructor means every new AppSettings reads the file again. Two
            // instances each hold their own copy, and the last one to call Save overwrites the
            // other's changes.
            this.Load();
        }

        /// <summary>
        ///  Loads the application settings from file and puts them into the internal property
        ///  Settings.
        /// </summary>
        public void Load()
        {
            // readXML's result is taken as null when the file is missing or cannot be read, and
            // the next line covers that case. The path is built by plain concatenation, so
            // SystemFolder must not end with a backslash or the path gets a doubled separator.
            this.settings = FX64_Serialization.readXML<LambdaSpectApplicationSettings>(FX64_Utility.SystemFolder + @"\Settings\AppSettings.xml");
            // Falls back to the defaults set in the field initializers of
            // LambdaSpectApplicationSettings. This keeps Settings non-null after Load, so callers
            // can read properties without a null check.
            if (this.settings == null) this.settings = new LambdaSpectApplicationSettings();
        }

        /// <summary>
        ///  Saves the application settings to the file.
        /// </summary>
        public void Save()
        {
            // Writes the object currently held in Settings, including one swapped in through the
            // setter. It uses the same path Load reads, so the two paths must be changed together.
            FX64_Serialization.writeXML<LambdaSpectApplicationSettings>(this.Settings, FX64_Utility.SystemFolder + @"\Settings\AppSettings.xml");
        }

        /// <summary>
        /// Returns the point unchanged when its X lies inside the horizontal range of some screen
        /// and its Y lies inside the vertical range of some screen. X and Y are tested separately,
        /// so they may match different screens. A point can therefore pass even when it lies on no
        /// single monitor, for example X on the left screen and Y only within the height of a
        /// taller right screen.
        /// </summary>
        internal static Point ValidateLocation(Point point)
        {
            int iX = point.X;
            int iY = point.Y;
            bool bX = false;
            bool bY = false;
            // Screen.AllScreens is read again on every pass and every comparison. If the display
            // setup changes during the loop, the checks may see different screen sets.
            for (int i = 0; i < Screen.AllScreens.Length; i++)
            {
                // Both bounds are strict, so a point exactly on a screen's left edge fails. With a
                // primary screen at Bounds (0,0,1920,1080), a saved X of 0 is reset to 100 even
                // though it is visible.
                if (iX > Screen.AllScreens[i].Bounds.X && 
                    iX < Screen.AllScreens[i].Bounds.X + Screen.AllScreens[i].Bounds.Width)
                {
                    bX = true;
                }
                if (iY > Screen.AllScreens[i].Bounds.Y &&
                    iY < Screen.AllScreens[i].Bounds.Y + Screen.AllScreens[i].Bounds.Height)
                {
                    bY = true;
                }
            }
            // Each axis that matched no screen is reset to 100 on its own. With a single 1920x1080
            // screen, (2500, 300) becomes (100, 300) and (2500, -50) becomes (100, 100). The other
            // coordinate is kept so the window stays near where it was.
            if (!bX) iX = 100;
            if (!bY) iY = 100;
            return new Point(iX, iY);
        }
    }

	/// <summary>
	///  This class holds all the persistence data needed by the application to be able to
	///  store and restore the application properties like form positions and sizes.
	/// </summary>
	public class LambdaSpectApplicationSettings
	{
        #region Private members
		/// <summary>
		/// These initial values become the defaults written for a fresh settings file. An XML
		/// serializer also keeps them for any element missing from an older file, so a new field
		/// added here gets its default on upgrade. Positions default to (100, 100), the same point
		/// ValidateLocation falls back to.
		/// </summary>
		private Point _frmDefineCustomLightSource = new Point(100, 100);
		private Point _frmLightSim = new Point(100, 100);
		private Point _frmOpticalAttributes = new Point(100, 100);
		private Point _frmOpticDesignLocation = new Point(100, 100);
		/// <summary>
		/// This is the default client size of the optic design form until a saved size replaces it.
		/// </summary>
		private Size _frmOpticDesignSize = new Size(407, 425);
		private Point _frmDetectors = new Point(100, 100);
		private Point _frmLenses = new Point(100, 100);
		private bool _Detectors_DisplayDetectedPoints = true;
		private bool _DisplayHelpFileOnFirstStart = true;
		private Point _frmAbbe = new Point(100, 100);
		private Point _frmSpectrumCreator = new Point(100, 100);
		private Point _frmMap = new Point(100, 100);
		private Point _frmDetectorResults = new Point(100, 100);
		private Point _frmCoatingCreator = new Point(100, 100);
        private Point _frmMainLocation = new Point(100, 100);
        /// <summary>
        /// This is the default main form size, used when no settings file is loaded.
        /// </summary>
        private Size _frmMainSize = new Size(200, 400);
        /// <summary>
        /// Opacity follows the Windows Forms range of 0.0 to 1.0. The value 1.0 means fully opaque.
        /// </summary>
        private double _frmMainOpacity = 1.0;
        private double _frmBrowserDialogOpacity = 1.0;
        private Point _frmDetectorMap = new Point(100, 100);
        /// <summary>
        /// Path fields default to an empty string rather than null. Callers can check for length,
        /// and the serializer writes an empty element.
        /// </summary>
        private string _IESFolder = ""; 
        private Point _frmAnimationDlg_Position = new Point(100, 100);
        /// <summary>
        /// This default text is shown as the last searched place until the user searches for one.
        /// </summary>
        private string _LastSearchedGeoLocation = "Arzberg, Germany";
        private Point _frmSunAnimationDlg_Position = new Point(100, 100);
		/// <summary>
		/// Both dates come from DateTime.Now when the object is built. A settings object made in a
		/// new year, with no saved dates, therefore covers that year from January 1 to December 31.
		/// Dates read from a file keep the year they were saved in.
		/// </summary>
		private DateTime _frmSunAnimation_StartDate = new DateTime(DateTime.Now.Year, 1, 1);
		private DateTime _frmSunAnimation_EndDate = new DateTime(DateTime.Now.Year, 12, 31);
		/// <summary>
		/// The default is 13.0, stored as a double. A fractional part such as 13.5 keeps values
		/// below the hour.
		/// </summary>
		private double _frmSunAnimation_Year_Time = 13.0;
        /// <summary>
        /// These reference-type members start as new instances, so they are never null on a fresh
        /// object. A file that holds them as null can still set them to null through the setters.
        /// </summary>
        private DetectorResultsDialogSettings _frmDetectorResultsSettings = new DetectorResultsDialogSettings();
		/// <summary>
		/// The default here is (0, 0), unlike the other size fields. A reader can use a zero size
		/// to tell that no size was ever saved.
		/// </summary>
		private Size _frmDetectorResultsSize = new Size(0, 0);

        private PlotValueGradient _PlotValueGradient = new PlotValueGradient();

        private PlotValuesDialogSettings _PlotValuesDialogSettings = new PlotValuesDialogSettings();
        /// <summary>
        /// The default coating string uses the same text form the coating fields are saved in. Code
        /// that reads it back may depend on that exact layout, so changing it can break a match.
        /// </summary>
        private string _lastUsedCoating = "R: 0 T: 100 A: 0";
        /// <summary>
        /// The default refractive index is 1.5. It is stored beside lastUsedCoating so the two are
        /// restored together.
        /// </summary>
        private double _lastUsedCoatingRefIndex = 1.5;

        private bool _UseProxy = false;
        private string _ProxyUsr = "";
        /// <summary>
        /// The password is kept as a plain string field. Save writes it into the XML file along
        /// with every other public property.
        /// </summary>
        private string _ProxyPw = "";
        private string _ProxyURI = "";
        private bool _frmAnimationFlipped = false;
        private Point _frmContentCenter = new Point(100, 100);
        private Point _frmLightSource = new Point(100, 100);
        private Point _frmOpticCoating = new Point(100, 100);
        private Point _frmOpticGrating = new Point(100, 100);
        private Point _frmOpticMaterial = new Point(100, 100);
        private Point _frmOpticScattering = new Point(100, 100);
        private Point _frmAddCoating = new Point(100, 100);
        private Point _frmAnimation = new Point(100, 100);
        private Point _frmCopyCoating = new Point(100, 100);
        private Point _frmDate = new Point(100, 100);
        private Point _frmGeneralSettings = new Point(100, 100);
        private Point _frmImportValues = new Point(100, 100);
        private Point _frmSaveRayAsPart = new Point(100, 100);
        private Point _frmSearchResults = new Point(100, 100);
        private Point _frmSerialSimulation = new Point(100, 100);
        private Point _frmDetectorBox = new Point(100, 100);
        private bool _frmCoatingCreatorExtended = true;
        private bool _frmDetectorMapExtended = true;
        private bool _frmSerialSimulationExtended = true;
        private bool _frmContentCenterExtended = true;
        private Point _frmPlotSpectrumLocation = new Point(100, 100);
        private string _ExportPath = "";
        private Point _frmDetectorOCL = new Point(100, 100);
        private Point _frmGlassDefinition = new Point(100, 100);
        private bool _frmMain_ShowAllCategories = true;
        private bool _bShowCompileMessage = true;
        private Point _frmImportDispersionFromCSV = new Point(100, 100);

        #endregion

        /// <summary>
		///  The default constructor having no arguments.
		/// </summary>
		public LambdaSpectApplicationSettings()
		{
		}

        /// <summary>
        /// Gets or sets the location of the frmDefineCustomLightSource.
        /// </summary>
        /// <value>The location of the frmDefineCustomLightSource.</value>
        public Point frmDefineCustomLightSource
        {
            get { return _frmDefineCustomLightSource; }
            set { _frmDefineCustomLightSource = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmLightSim.
        /// </summary>
        /// <value>The location of the frmLightSim.</value>
        public Point frmLightSim
        {
            get { return _frmLightSim; }
            set { _frmLightSim = value; }
        }

		/// <summary>
        /// Gets or sets the location of the frmOpticalAttributes.
		/// </summary>
        /// <value>The location of the frmOpticalAttributes.</value>
        public Point frmOpticalAttributes
        {
            get { return _frmOpticalAttributes; }
            set { _frmOpticalAttributes = value; }
        }

		/// <summary>
		/// Gets or sets the location of the form frmOpticDesignLocation.
		/// </summary>
		/// <value>The location of the form frmOpticDesignLocation.</value>
		public Point frmOpticDesignLocation
		{
			get { return _frmOpticDesignLocation; }
			set { _frmOpticDesignLocation = value; }
		}

		/// <summary>
		/// Gets or sets the size of the form frmOpticDesignSize.
		/// </summary>
		/// <value>The size of the form frmOpticDesignSize.</value>
		public Size frmOpticDesignSize
		{
			get { return _frmOpticDesignSize; }
			set { _frmOpticDesignSize = value; }
		}

		/// <summary>
		/// Gets or sets the location of the form frmDetectors.
		/// </summary>
		/// <value>The location of the form frmDetectors.</value>
		public Point frmDetectors
		{
			get { return _frmDetectors; }
			set { _frmDetectors = value; }
		}

		/// <summary>
        /// Gets or sets the location of the form frmLenses.
		/// </summary>
        /// <value>The location of the form frmLenses.</value>
        public Point frmLenses
        {
            get { return _frmLenses; }
            set { _frmLenses = value; }
        }

        /// <summary>
        /// Gets or sets the flag signaling how the detection points should be displayed.
        /// </summary>
        /// <value>If true detection points are coloured.</value>
        public bool Detectors_DisplayDetectedPoints
        {
            get { return _Detectors_DisplayDetectedPoints; }
            set { _Detectors_DisplayDetectedPoints = value; }
        }

        /// <summary>
        /// Gets or sets the flag signaling if the help file should be displayed when the application is loaded first time.
        /// </summary>
        /// <value>If true then the html help file is dispayed upon load.</value>
        public bool DisplayHelpFileOnFirstStart
        {
            get { return _DisplayHelpFileOnFirstStart; }
            set { _DisplayHelpFileOnFirstStart = value; }
        }

        /// <summary>
        /// Gets or sets the location of the form frmAbbe.
        /// </summary>
        /// <value>The location of the form frmAbbe.</value>
        public Point frmAbbe
        {
            get { return _frmAbbe; }
            set { _frmAbbe = value; }
        }

        /// <summary>
        /// Gets or sets the location of the form frmSpectrumCreator.
        /// </summary>
        /// <value>The location of the form frmSpectrumCreator.</value>
        public Point frmSpectrumCreator
        {
            get { return _frmSpectrumCreator; }
            set { _frmSpectrumCreator = value; }
        }

        /// <summary>
        /// Gets or sets the location of the form frmMap.
        /// </summary>
        /// <value>The location of the form frmMap.</value>
        public Point frmMap
        {
            get { return _frmMap; }
            set { _frmMap = value; }
        }

        /// <summary>
        /// Gets or sets the location of the form frmDetectorResults.
        /// </summary>
        /// <value>The location of the form frmDetectorResults.</value>
        public Point frmDetectorResults
        {
            get { return _frmDetectorResults; }
            set { _frmDetectorResults = value; }
        }

        /// <summary>
        /// Gets or sets the location of the form frmCoatingCreator.
        /// </summary>
        /// <value>The location of the form frmCoatingCreator.</value>
        public Point frmCoatingCreator
        {
            get { return _frmCoatingCreator; }
            set { _frmCoatingCreator = value; }
        }

        /// <summary>
        /// Gets or sets the location of the form frmMain.
        /// </summary>
        /// <value>The location of the form frmMain.</value>
        public Point frmMainLocation
        {
            get { return _frmMainLocation; }
            set { _frmMainLocation = value; }
        }

        /// <summary>
        /// Gets or sets the size of the form frmMain.
        /// </summary>
        /// <value>The size of the form frmMain.</value>
        public Size frmMainSize
        {
            get { return _frmMainSize; }
            set { _frmMainSize = value; }
        }

        /// <summary>
        /// Gets or sets the opacity of the form frmMain.
        /// </summary>
        /// <value>The opacity of the form frmMain.</value>
        public double frmMainOpacity
        {
            get { return _frmMainOpacity; }
            set { _frmMainOpacity = value; }
        }

        /// <summary>
        /// Gets or sets the opacity of the browser dialog.
        /// </summary>
        /// <value>The opacity of the browser dialog.</value>
        public double frmBrowserDialogOpacity
        {
            get { return _frmBrowserDialogOpacity; }
            set { _frmBrowserDialogOpacity = value; }
        }

        /// <summary>
        /// Gets or sets the location of the form frmDetectorMap.
        /// </summary>
        /// <value>The location of the form frmDetectorMap.</value>
        public Point frmDetectorMap
        {
            get { return _frmDetectorMap; }
            set { _frmDetectorMap = value; }
        }

        /// <summary>
        /// Gets or sets the location of the IESFolder.
        /// </summary>
        /// <value>The location of the IESFolder.</value>
        public string IESFolder
        {
            get { return _IESFolder; }
            set { _IESFolder = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmAnimationDlg_Position.
        /// </summary>
        /// <value>The location of the frmAnimationDlg_Position.</value>
        public Point frmAnimationDlg_Position
        {
            get { return _frmAnimationDlg_Position; }
            set { _frmAnimationDlg_Position = value; }
        }


        /// <summary>
        /// Gets or sets the location of the LastSearchedGeoLocation.
        /// </summary>
        /// <value>The location of the LastSearchedGeoLocation.</value>
        public string LastSearchedGeoLocation
        {
            get { return _LastSearchedGeoLocation; }
            set { _LastSearchedGeoLocation = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmSunAnimationDlg_Position.
        /// </summary>
        /// <value>The location of the frmSunAnimationDlg_Position.</value>
        public Point frmSunAnimationDlg_Position
        {
            get { return _frmSunAnimationDlg_Position; }
            set { _frmSunAnimationDlg_Position = value; }
        }

        /// <summary>
        /// Gets or sets the start date of the sun animation.
        /// </summary>
        /// <value>The start date of the sun animation.</value>
        public DateTime frmSunAnimation_StartDate
        {
            get { return _frmSunAnimation_StartDate; }
            set { _frmSunAnimation_StartDate = value; }
        }

        /// <summary>
        /// Gets or sets the end date of the sun animation.
        /// </summary>
        /// <value>The end date of the sun animation.</value>
        public DateTime frmSunAnimation_EndDate
        {
            get { return _frmSunAnimation_EndDate; }
            set { _frmSunAnimation_EndDate = value; }
        }

        /// <summary>
        /// Gets or sets the time of day of the yearly sun animation.
        /// </summary>
        /// <value>The time of day of the yearly sun animation.</value>
        public double frmSunAnimation_Year_Time
        {
            get { return _frmSunAnimation_Year_Time; }
            set { _frmSunAnimation_Year_Time = value; }
        }

        /// <summary>
        /// Gets or sets the settings of the frmDetectorResults.
        /// </summary>
        /// <value>The settings of the frmDetectorResults.</value>
        public DetectorResultsDialogSettings frmDetectorResultsSettings
        {
            get { return _frmDetectorResultsSettings; }
            set { _frmDetectorResultsSettings = value; }
        }

        /// <summary>
        /// Gets or sets the size of the form frmDetectorResults.
        /// </summary>
        /// <value>The size of the form frmDetectorResults.</value>
        public Size frmDetectorResultsSize
        {
            get { return _frmDetectorResultsSize; }
            set { _frmDetectorResultsSize = value; }
        }

        /// <summary>
        /// Gets or sets the PlotValueGradients to be choosen while plotting detected data.
        /// </summary>
        /// <value>PlotValue_Gradients available as PlotValueGradients.</value>
        public PlotValueGradient PlotValueGradient
        {
            get { return _PlotValueGradient; }
            set { _PlotValueGradient = value; }
        }

        /// <summary>
        /// Gets or sets the plot_values settings.
        /// </summary>
        /// <value>pv settings.</value>
        public PlotValuesDialogSettings PlotValuesDialogSettings
        {
            get { return _PlotValuesDialogSettings; }
            set { _PlotValuesDialogSettings = value; }
        }

        /// <summary>
        /// Gets or sets the lastUsedCoating.
        /// </summary>
        /// <value>The lastUsedCoating.</value>
        public string lastUsedCoating
        {
            get { return _lastUsedCoating; }
            set { _lastUsedCoating = value; }
        }

        /// <summary>
        /// Gets or sets the refractive index of the lastUsedCoating.
        /// </summary>
        /// <value>The refractive index of the lastUsedCoating.</value>
        public double lastUsedCoatingRefIndex
        {
            get { return _lastUsedCoatingRefIndex; }
            set { _lastUsedCoatingRefIndex = value; }
        }

        /// <summary>
        /// Every public read/write property here is written to and read from the settings file by
        /// name. Renaming one makes an existing file's value be ignored, so the field default is
        /// used instead.
        /// </summary>
        public bool UseProxy
        {
            get { return _UseProxy; }
            set { _UseProxy = value; }
        }

        public string ProxyUsr
        {
            get { return _ProxyUsr; }
            set { _ProxyUsr = value; }
        }

        public string ProxyPw
        {
            get { return _ProxyPw; }
            set { _ProxyPw = value; }
        }

        public string ProxyURI
        {
            get { return _ProxyURI; }
            set { _ProxyURI = value; }
        }

        /// <summary>
        /// Gets or sets the flag signaling if the animation dialog is flipped.
        /// </summary>
        /// <value>If true the animation dialog is flipped.</value>
        public bool frmAnimationFlipped
        {
            get { return _frmAnimationFlipped; }
            set { _frmAnimationFlipped = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmContentCenter.
        /// </summary>
        /// <value>The location of the frmContentCenter.</value>
        public Point frmContentCenter
        {
            get { return _frmContentCenter; }
            set { _frmContentCenter = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmLightSource.
        /// </summary>
        /// <value>The location of the frmLightSource.</value>
        public Point frmLightSource
        {
            get { return _frmLightSource; }
            set { _frmLightSource = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmOpticCoating.
        /// </summary>
        /// <value>The location of the frmOpticCoating.</value>
        public Point frmOpticCoating
        {
            get { return _frmOpticCoating; }
            set { _frmOpticCoating = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmOpticGrating.
        /// </summary>
        /// <value>The location of the frmOpticGrating.</value>
        public Point frmOpticGrating
        {
            get { return _frmOpticGrating; }
            set { _frmOpticGrating = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmOpticMaterial.
        /// </summary>
        /// <value>The location of the frmOpticMaterial.</value>
        public Point frmOpticMaterial
        {
            get { return _frmOpticMaterial; }
            set { _frmOpticMaterial = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmOpticScattering.
        /// </summary>
        /// <value>The location of the frmOpticScattering.</value>
        public Point frmOpticScattering
        {
            get { return _frmOpticScattering; }
            set { _frmOpticScattering = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmAddCoating.
        /// </summary>
        /// <value>The location of the frmAddCoating.</value>
        public Point frmAddCoating
        {
            get { return _frmAddCoating; }
            set { _frmAddCoating = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmAnimation.
        /// </summary>
        /// <value>The location of the frmAnimation.</value>
        public Point frmAnimation
        {
            get { return _frmAnimation; }
            set { _frmAnimation = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmCopyCoating.
        /// </summary>
        /// <value>The location of the frmCopyCoating.</value>
        public Point frmCopyCoating
        {
            get { return _frmCopyCoating; }
            set { _frmCopyCoating = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmDate.
        /// </summary>
        /// <value>The location of the frmDate.</value>
        public Point frmDate
        {
            get { return _frmDate; }
            set { _frmDate = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmGeneralSettings.
        /// </summary>
        /// <value>The location of the frmGeneralSettings.</value>
        public Point frmGeneralSettings
        {
            get { return _frmGeneralSettings; }
            set { _frmGeneralSettings = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmImportValues.
        /// </summary>
        /// <value>The location of the frmImportValues.</value>
        public Point frmImportValues
        {
            get { return _frmImportValues; }
            set { _frmImportValues = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmSaveRayAsPart.
        /// </summary>
        /// <value>The location of the frmSaveRayAsPart.</value>
        public Point frmSaveRayAsPart
        {
            get { return _frmSaveRayAsPart; }
            set { _frmSaveRayAsPart = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmSearchResults.
        /// </summary>
        /// <value>The location of the frmSearchResults.</value>
        public Point frmSearchResults
        {
            get { return _frmSearchResults; }
            set { _frmSearchResults = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmSerialSimulation.
        /// </summary>
        /// <value>The location of the frmSerialSimulation.</value>
        public Point frmSerialSimulation
        {
            get { return _frmSerialSimulation; }
            set { _frmSerialSimulation = value; }
        }

        /// <summary>
        /// Gets or sets the location of the frmDetectorBox.
        /// </summary>
        /// <value>The location of the frmDetectorBox.</value>
        public Point frmDetectorBox
        {
            get { return _frmDetectorBox; }
            set { _frmDetectorBox = value; }
        }

        /// <summary>
        /// Gets or sets the flag signaling if the frmCoatingCreator is extended.
        /// </summary>
        /// <value>If true the frmCoatingCreator is extended.</value>
        public bool frmCoatingCreatorExtended
        {
            get { return _frmCoatingCreatorExtended; }
            set { _frmCoatingCreatorExtended = value; }
        }

        public bool frmDetectorMapExtended
        {
            get { return _frmDetectorMapExtended; }
            set { _frmDetectorMapExtended = value; }
        }

        public bool frmSerialSimulationExtended
        {
            get { return _frmSerialSimulationExtended; }
            set { _frmSerialSimulationExtended = value; }
        }

        public bool frmContentCenterExtended
        {
            get { return _frmContentCenterExtended; }
            set { _frmContentCenterExtended = value; }
        }

        public Point frmPlotSpectrumLocation
        {
            get { return _frmPlotSpectrumLocation; }
            set { _frmPlotSpectrumLocation = value; }
        }

        public string ExportPath
        {
            get { return _ExportPath; }
            set { _ExportPath = value; }
        }

        public Point frmDetectorOCL
        {
            get { return _frmDetectorOCL; }
            set { _frmDetectorOCL = value; }
        }

        public Point frmGlassDefinition
        {
            get { return _frmGlassDefinition; }
            set { _frmGlassDefinition = value; }
        }

        public bool frmMain_ShowAllCategories
        {
            get { return _frmMain_ShowAllCategories; }
            set { _frmMain_ShowAllCategories = value; }
        }
        
        /// <summary>
        /// As with the other properties, the property name is the element name in the saved file,
        /// so it has to stay unchanged for old files to load it.
        /// </summary>
        public bool bShowCompileMessage
        {
            get { return _bShowCompileMessage; }
            set { _bShowCompileMessage = value; }
        }

        public Point frmImportDispersionFromCSV
        {
            get { return _frmImportDispersionFromCSV; }
            set { _frmImportDispersionFromCSV = value; }
        }
    }

    /// <summary>
    /// Class implementation for using the IWin32Window interface
    /// Use this for a dialog that has Inventor as it's owner
    /// </summary>
    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        private IntPtr _hwnd;

        /// <summary>
        /// Initializes a new instance of the WindowWrapper class.
        /// </summary>
        /// <param name="WindowHandle">The window handle.</param>
        public WindowWrapper(IntPtr WindowHandle)
        {
            // The handle is stored as given, and IntPtr.Zero is accepted.
            _hwnd = WindowHandle;
        }

        /// <summary>
        /// Initializes a new instance of the WindowWrapper class.
        /// The IWin32Window needs to know the window handle if the parent window to prevent the
        ///     "RUNTIME ERROR (R6025) - Pure Virtual Function Call"
        /// that otherwise occurs.
        /// </summary>
        /// <param name="WindowHandle">The window handle.</param>
        public WindowWrapper(Int32 WindowHandle)
        {
            // Handles passed as a 32-bit integer are widened into IntPtr, so a 64-bit handle value
            // cannot come through this constructor.
            _hwnd = new IntPtr(WindowHandle);
        }

        #region IWin32Window Members
        /// <summary>
        /// Gets the handle.
        /// </summary>
        /// <value>The handle.</value>
        public IntPtr Handle
        {
            // Returns the stored handle unchanged. The wrapper does not own the window and never
            // destroys it.
            get { return _hwnd; }
        }
        #endregion

    }
}
