namespace ralneDex.Resources {
  /// <summary>
  ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
  /// </summary>
  // Diese Klasse wurde von StronglyTypedResourceBuilder automatisch generiert
  // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
  // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
  // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal class commonStrings {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal commonStrings() {
    }
    
    /// <summary>
    ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager {
      get {
        if ((resourceMan == null)) {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("iLLumina.Resources.commonStrings", typeof(commonStrings).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }
    
    /// <summary>
    ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
    ///   Ressourcennachschlagevorgänge, die diese stark typisierte Ressourcenklasse verwenden.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture {
      get {
        return resourceCulture;
      }
      set {
        resourceCulture = value;
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die The assembly has not yet been saved. Save it anyway? ähnelt.
    /// </summary>
    internal static string msgAssemblyNotSaved {
      get {
        return ResourceManager.GetString("msgAssemblyNotSaved", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Close without saving file? ähnelt.
    /// </summary>
    internal static string msgCloseWithoutSaving {
      get {
        return ResourceManager.GetString("msgCloseWithoutSaving", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Do you want to continue? ähnelt.
    /// </summary>
    internal static string msgContinue {
      get {
        return ResourceManager.GetString("msgContinue", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Insert a value between 0...100 ähnelt.
    /// </summary>
    internal static string msgDefaultAbsorbNumeric {
      get {
        return ResourceManager.GetString("msgDefaultAbsorbNumeric", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Insert a value between 0...100 ähnelt.
    /// </summary>
    internal static string msgDefaultReflectionNumeric {
      get {
        return ResourceManager.GetString("msgDefaultReflectionNumeric", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die The calculation of the detector geometry could not be performed completely. Make sure the geometry of the selected faces ähnelt.
    /// </summary>
    internal static string msgDetectorFailed {
      get {
        return ResourceManager.GetString("msgDetectorFailed", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Insert a minimum value between 0.1...1000 ähnelt.
    /// </summary>
    internal static string msgIncrementNumeric {
      get {
        return ResourceManager.GetString("msgIncrementNumeric", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die The calculation requires a considerable amount of time.\r\nContinue anyway? ähnelt.
    /// </summary>
    internal static string msgLongCalculation {
      get {
        return ResourceManager.GetString("msgLongCalculation", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die The sum of reflection and absorption must not exceed 100 percent. ähnelt.
    /// </summary>
    internal static string msgMax100Percent {
      get {
        return ResourceManager.GetString("msgMax100Percent", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die  Insert a value between 322.2...5200 ähnelt.
    /// </summary>
    internal static string msgMaxWLnumeric {
      get {
        return ResourceManager.GetString("msgMaxWLnumeric", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Insert a value between 322.2...5200 ähnelt.
    /// </summary>
    internal static string msgMinWLnumeric {
      get {
        return ResourceManager.GetString("msgMinWLnumeric", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Please select a structure in the HOOPS window first. ähnelt.
    /// </summary>
    internal static string msgNoSelection {
      get {
        return ResourceManager.GetString("msgNoSelection", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die No tolerances found. Create a new tolerance in the tolerance dialog. ähnelt.
    /// </summary>
    internal static string msgNoTolerancesInList {
      get {
        return ResourceManager.GetString("msgNoTolerancesInList", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Please select faces first. ähnelt.
    /// </summary>
    internal static string msgSelectFaces {
      get {
        return ResourceManager.GetString("msgSelectFaces", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Absorber ähnelt.
    /// </summary>
    internal static string strAbsorber {
      get {
        return ResourceManager.GetString("strAbsorber", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Sets as absorber ähnelt.
    /// </summary>
    internal static string strAbsorberTT {
      get {
        return ResourceManager.GetString("strAbsorberTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Biconcave lens ähnelt.
    /// </summary>
    internal static string strBiconcaveLensBtn {
      get {
        return ResourceManager.GetString("strBiconcaveLensBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a biconcave lens ähnelt.
    /// </summary>
    internal static string strBiconcaveLensBtnTT {
      get {
        return ResourceManager.GetString("strBiconcaveLensBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Biconcave Cylinder Lens ähnelt.
    /// </summary>
    internal static string strBiconcaveLensCylBtn {
      get {
        return ResourceManager.GetString("strBiconcaveLensCylBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a biconcave cylinder lens ähnelt.
    /// </summary>
    internal static string strBiconcaveLensCylBtnTT {
      get {
        return ResourceManager.GetString("strBiconcaveLensCylBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Biconvex lens ähnelt.
    /// </summary>
    internal static string strBiconvexLensBtn {
      get {
        return ResourceManager.GetString("strBiconvexLensBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a biconvex lens ähnelt.
    /// </summary>
    internal static string strBiconvexLensBtnTT {
      get {
        return ResourceManager.GetString("strBiconvexLensBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Biconvex Cylinder Lens ähnelt.
    /// </summary>
    internal static string strBiconvexLensCylBtn {
      get {
        return ResourceManager.GetString("strBiconvexLensCylBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a biconvex cylinder lens ähnelt.
    /// </summary>
    internal static string strBiconvexLensCylBtnTT {
      get {
        return ResourceManager.GetString("strBiconvexLensCylBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die per Spektrum ähnelt.
    /// </summary>
    internal static string strColorGradient {
      get {
        return ResourceManager.GetString("strColorGradient", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Concave lens ähnelt.
    /// </summary>
    internal static string strConcaveLensBtn {
      get {
        return ResourceManager.GetString("strConcaveLensBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a concave lens ähnelt.
    /// </summary>
    internal static string strConcaveLensBtnTT {
      get {
        return ResourceManager.GetString("strConcaveLensBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Concave Cylinder Lens ähnelt.
    /// </summary>
    internal static string strConcaveLensCylBtn {
      get {
        return ResourceManager.GetString("strConcaveLensCylBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a concave cylinder lens ähnelt.
    /// </summary>
    internal static string strConcaveLensCylBtnTT {
      get {
        return ResourceManager.GetString("strConcaveLensCylBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Contact ähnelt.
    /// </summary>
    internal static string strContactRibbon {
      get {
        return ResourceManager.GetString("strContactRibbon", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Convex lens ähnelt.
    /// </summary>
    internal static string strConvexLensBtn {
      get {
        return ResourceManager.GetString("strConvexLensBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a convex lens ähnelt.
    /// </summary>
    internal static string strConvexLensBtnTT {
      get {
        return ResourceManager.GetString("strConvexLensBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Convex Cylinder Lens ähnelt.
    /// </summary>
    internal static string strConvexLensCylBtn {
      get {
        return ResourceManager.GetString("strConvexLensCylBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a convex cylinder lens ähnelt.
    /// </summary>
    internal static string strConvexLensCylBtnTT {
      get {
        return ResourceManager.GetString("strConvexLensCylBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Custom light source ähnelt.
    /// </summary>
    internal static string strCustomLSBtn {
      get {
        return ResourceManager.GetString("strCustomLSBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Defines the light source wavelength. ähnelt.
    /// </summary>
    internal static string strCustomLSBtnTT {
      get {
        return ResourceManager.GetString("strCustomLSBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Detector ähnelt.
    /// </summary>
    internal static string strDetector {
      get {
        return ResourceManager.GetString("strDetector", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Detector Map ähnelt.
    /// </summary>
    internal static string strDetectorMapTitle {
      get {
        return ResourceManager.GetString("strDetectorMapTitle", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Set detector ähnelt.
    /// </summary>
    internal static string strDetectorsBtn {
      get {
        return ResourceManager.GetString("strDetectorsBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Set a detector for simulation. ähnelt.
    /// </summary>
    internal static string strDetectorsBtnTT {
      get {
        return ResourceManager.GetString("strDetectorsBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Dichroic Mirror - Blue ähnelt.
    /// </summary>
    internal static string strDichroicMirrorBlue {
      get {
        return ResourceManager.GetString("strDichroicMirrorBlue", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a dichroic mirror  ähnelt.
    /// </summary>
    internal static string strDichroicMirrorBlueTT {
      get {
        return ResourceManager.GetString("strDichroicMirrorBlueTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Dichroic Mirror - Green ähnelt.
    /// </summary>
    internal static string strDichroicMirrorGreen {
      get {
        return ResourceManager.GetString("strDichroicMirrorGreen", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a dichroic mirror  ähnelt.
    /// </summary>
    internal static string strDichroicMirrorGreenTT {
      get {
        return ResourceManager.GetString("strDichroicMirrorGreenTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Dichroic Mirror - Red ähnelt.
    /// </summary>
    internal static string strDichroicMirrorRed {
      get {
        return ResourceManager.GetString("strDichroicMirrorRed", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a dichroic mirror  ähnelt.
    /// </summary>
    internal static string strDichroicMirrorRedTT {
      get {
        return ResourceManager.GetString("strDichroicMirrorRedTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Dimensions ähnelt.
    /// </summary>
    internal static string strDimensions {
      get {
        return ResourceManager.GetString("strDimensions", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Ellipse ähnelt.
    /// </summary>
    internal static string strEllipse {
      get {
        return ResourceManager.GetString("strEllipse", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Creates a curved reflective reflection ähnelt.
    /// </summary>
    internal static string strEllipseTT {
      get {
        return ResourceManager.GetString("strEllipseTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Face selected in  ähnelt.
    /// </summary>
    internal static string strFaceSelectedIn {
      get {
        return ResourceManager.GetString("strFaceSelectedIn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Faceted reflector ähnelt.
    /// </summary>
    internal static string strFacetedReflector {
      get {
        return ResourceManager.GetString("strFacetedReflector", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a curved reflection ähnelt.
    /// </summary>
    internal static string strFacetedReflectorTT {
      get {
        return ResourceManager.GetString("strFacetedReflectorTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Feedback ähnelt.
    /// </summary>
    internal static string strFeedbackBtn {
      get {
        return ResourceManager.GetString("strFeedbackBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Feedback ähnelt.
    /// </summary>
    internal static string strFeedbackBtnTT {
      get {
        return ResourceManager.GetString("strFeedbackBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die LambdaSpect ähnelt.
    /// </summary>
    internal static string strGeneralRibbon {
      get {
        return ResourceManager.GetString("strGeneralRibbon", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Help ähnelt.
    /// </summary>
    internal static string strGenHelpBtn {
      get {
        return ResourceManager.GetString("strGenHelpBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Display help about sub-module ähnelt.
    /// </summary>
    internal static string strGenHelpBtnTT {
      get {
        return ResourceManager.GetString("strGenHelpBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Info ähnelt.
    /// </summary>
    internal static string strGenInfoBtn {
      get {
        return ResourceManager.GetString("strGenInfoBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Display information about live-light ähnelt.
    /// </summary>
    internal static string strGenInfoBtnTT {
      get {
        return ResourceManager.GetString("strGenInfoBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Settings ähnelt.
    /// </summary>
    internal static string strGenSettingsBtn {
      get {
        return ResourceManager.GetString("strGenSettingsBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Configure lambdaSpect. ähnelt.
    /// </summary>
    internal static string strGenSettingsBtnTT {
      get {
        return ResourceManager.GetString("strGenSettingsBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Glass block ähnelt.
    /// </summary>
    internal static string strGlassBlockBtn {
      get {
        return ResourceManager.GetString("strGlassBlockBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a glass block ähnelt.
    /// </summary>
    internal static string strGlassBlockBtnTT {
      get {
        return ResourceManager.GetString("strGlassBlockBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Glass plate ähnelt.
    /// </summary>
    internal static string strGlassPlateBtn {
      get {
        return ResourceManager.GetString("strGlassPlateBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a glass plate ähnelt.
    /// </summary>
    internal static string strGlassPlateBtnTT {
      get {
        return ResourceManager.GetString("strGlassPlateBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Define grating ähnelt.
    /// </summary>
    internal static string strGrating {
      get {
        return ResourceManager.GetString("strGrating", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Define a grating ähnelt.
    /// </summary>
    internal static string strGratingTT {
      get {
        return ResourceManager.GetString("strGratingTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Grayscale reproduction ähnelt.
    /// </summary>
    internal static string strGrayscaleGradient {
      get {
        return ResourceManager.GetString("strGrayscaleGradient", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die IES light source ähnelt.
    /// </summary>
    internal static string strIESLightSource {
      get {
        return ResourceManager.GetString("strIESLightSource", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Defines a IES-file as light source with directional characteristics ähnelt.
    /// </summary>
    internal static string strIESLightSourceTT {
      get {
        return ResourceManager.GetString("strIESLightSourceTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Absolute ähnelt.
    /// </summary>
    internal static string strIntensity {
      get {
        return ResourceManager.GetString("strIntensity", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Intensity ähnelt.
    /// </summary>
    internal static string strIntensityGradient {
      get {
        return ResourceManager.GetString("strIntensityGradient", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Percent ähnelt.
    /// </summary>
    internal static string strIntensityPercent {
      get {
        return ResourceManager.GetString("strIntensityPercent", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Light Simulation ähnelt.
    /// </summary>
    internal static string strLightSimulationBtn {
      get {
        return ResourceManager.GetString("strLightSimulationBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Starts the light simulation in HOOPS environment. ähnelt.
    /// </summary>
    internal static string strLightSimulationBtnTT {
      get {
        return ResourceManager.GetString("strLightSimulationBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Meniscus lens ähnelt.
    /// </summary>
    internal static string strMeniscusLensBtn {
      get {
        return ResourceManager.GetString("strMeniscusLensBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a meniscus lens ähnelt.
    /// </summary>
    internal static string strMeniscusLensBtnTT {
      get {
        return ResourceManager.GetString("strMeniscusLensBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Meniscus Cylinder Lens ähnelt.
    /// </summary>
    internal static string strMeniscusLensCylBtn {
      get {
        return ResourceManager.GetString("strMeniscusLensCylBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a meniscus cylinder lens ähnelt.
    /// </summary>
    internal static string strMeniscusLensCylBtnTT {
      get {
        return ResourceManager.GetString("strMeniscusLensCylBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Mirror round ähnelt.
    /// </summary>
    internal static string strMirrorRound {
      get {
        return ResourceManager.GetString("strMirrorRound", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a round, spherical mirror ähnelt.
    /// </summary>
    internal static string strMirrorRoundTT {
      get {
        return ResourceManager.GetString("strMirrorRoundTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Mirror white ähnelt.
    /// </summary>
    internal static string strMirrorWhite {
      get {
        return ResourceManager.GetString("strMirrorWhite", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a white ideal diffuse scatterer (Lambertian) ähnelt.
    /// </summary>
    internal static string strMirrorWhiteTT {
      get {
        return ResourceManager.GetString("strMirrorWhiteTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Newsletter ähnelt.
    /// </summary>
    internal static string strNewsBtn {
      get {
        return ResourceManager.GetString("strNewsBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Newsletter ähnelt.
    /// </summary>
    internal static string strNewsBtnTT {
      get {
        return ResourceManager.GetString("strNewsBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die &lt;br&gt;Registrieren Sie sich beim lambdaSpect-Newsletter und bleiben Sie automatisch auf dem Laufenden, wenn es&lt;b&gt; wichtige News &lt;/b&gt;zu lambdaSpect gibt.&lt;br&gt; ähnelt.
    /// </summary>
    internal static string strNewsletterText {
      get {
        return ResourceManager.GetString("strNewsletterText", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die No faces. ähnelt.
    /// </summary>
    internal static string strNoFaces {
      get {
        return ResourceManager.GetString("strNoFaces", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Faces selected: ähnelt.
    /// </summary>
    internal static string strNoFaceSelected {
      get {
        return ResourceManager.GetString("strNoFaceSelected", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Occurrence: ähnelt.
    /// </summary>
    internal static string strNoOccurrenceSelected {
      get {
        return ResourceManager.GetString("strNoOccurrenceSelected", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die No tolerances found. ähnelt.
    /// </summary>
    internal static string strNoTolerances {
      get {
        return ResourceManager.GetString("strNoTolerances", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Faces selected: {0} ähnelt.
    /// </summary>
    internal static string strNumberOfFaces {
      get {
        return ResourceManager.GetString("strNumberOfFaces", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Help ähnelt.
    /// </summary>
    internal static string strOptHelpBtn {
      get {
        return ResourceManager.GetString("strOptHelpBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Display help about optic design ähnelt.
    /// </summary>
    internal static string strOptHelpBtnTT {
      get {
        return ResourceManager.GetString("strOptHelpBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Optical Attributes ähnelt.
    /// </summary>
    internal static string strOpticalAttributesBtn {
      get {
        return ResourceManager.GetString("strOpticalAttributesBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Starts the dialog to edit face-attributes. ähnelt.
    /// </summary>
    internal static string strOpticalAttributesBtnTT {
      get {
        return ResourceManager.GetString("strOpticalAttributesBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Optic Design ähnelt.
    /// </summary>
    internal static string strOpticDesignRibbon {
      get {
        return ResourceManager.GetString("strOpticDesignRibbon", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Info ähnelt.
    /// </summary>
    internal static string strOptInfoBtn {
      get {
        return ResourceManager.GetString("strOptInfoBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Display information about optic design ähnelt.
    /// </summary>
    internal static string strOptInfoBtnTT {
      get {
        return ResourceManager.GetString("strOptInfoBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Settings ähnelt.
    /// </summary>
    internal static string strOptSettingsBtn {
      get {
        return ResourceManager.GetString("strOptSettingsBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Configure lambdaSpect. ähnelt.
    /// </summary>
    internal static string strOptSettingsBtnTT {
      get {
        return ResourceManager.GetString("strOptSettingsBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Parabola ähnelt.
    /// </summary>
    internal static string strParabola {
      get {
        return ResourceManager.GetString("strParabola", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Creates a curved reflective reflection ähnelt.
    /// </summary>
    internal static string strParabolaTT {
      get {
        return ResourceManager.GetString("strParabolaTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Penta prism ähnelt.
    /// </summary>
    internal static string strPentaPrismBtn {
      get {
        return ResourceManager.GetString("strPentaPrismBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a penta prism ähnelt.
    /// </summary>
    internal static string strPentaPrismBtnTT {
      get {
        return ResourceManager.GetString("strPentaPrismBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Photopical daylight (400 ... 700 nm) ähnelt.
    /// </summary>
    internal static string strPhotopicSpec {
      get {
        return ResourceManager.GetString("strPhotopicSpec", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Prisma ähnelt.
    /// </summary>
    internal static string strPrismBtn {
      get {
        return ResourceManager.GetString("strPrismBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Creates a prism ähnelt.
    /// </summary>
    internal static string strPrismBtnTT {
      get {
        return ResourceManager.GetString("strPrismBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Purchase a licence. ähnelt.
    /// </summary>
    internal static string strPruchaseBtn {
      get {
        return ResourceManager.GetString("strPruchaseBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Creates a licence for lambdaSpect ähnelt.
    /// </summary>
    internal static string strPruchaseBtnTT {
      get {
        return ResourceManager.GetString("strPruchaseBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Radio frequency (10 Hz ... 100 GHz) ähnelt.
    /// </summary>
    internal static string strRadioSpec {
      get {
        return ResourceManager.GetString("strRadioSpec", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die according to ray color ähnelt.
    /// </summary>
    internal static string strRayColorGradient {
      get {
        return ResourceManager.GetString("strRayColorGradient", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Ray ähnelt.
    /// </summary>
    internal static string strRayLS {
      get {
        return ResourceManager.GetString("strRayLS", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a beam of rays (source). ähnelt.
    /// </summary>
    internal static string strRayLSTT {
      get {
        return ResourceManager.GetString("strRayLSTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die No glass selected ähnelt.
    /// </summary>
    internal static string strSelectedGlassNone {
      get {
        return ResourceManager.GetString("strSelectedGlassNone", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Faces as a light source ähnelt.
    /// </summary>
    internal static string strSelectFacesAsLS {
      get {
        return ResourceManager.GetString("strSelectFacesAsLS", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Standard lens ähnelt.
    /// </summary>
    internal static string strStandardLensBtn {
      get {
        return ResourceManager.GetString("strStandardLensBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a standard lens ähnelt.
    /// </summary>
    internal static string strStandardLensBtnTT {
      get {
        return ResourceManager.GetString("strStandardLensBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Sun (700 ... 1200 nm) ähnelt.
    /// </summary>
    internal static string strSunLS {
      get {
        return ResourceManager.GetString("strSunLS", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a sun simulation. ähnelt.
    /// </summary>
    internal static string strSunLSTT {
      get {
        return ResourceManager.GetString("strSunLSTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Support ähnelt.
    /// </summary>
    internal static string strSupportBtn {
      get {
        return ResourceManager.GetString("strSupportBtn", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Support ähnelt.
    /// </summary>
    internal static string strSupportBtnTT {
      get {
        return ResourceManager.GetString("strSupportBtnTT", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge mit der E-Mail-Adresse des Supports.
    /// </summary>
    internal static string strSupportEmail {
      get {
        return ResourceManager.GetString("strSupportEmail", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Wavelength: ähnelt.
    /// </summary>
    internal static string strWavelengthnm {
      get {
        return ResourceManager.GetString("strWavelengthnm", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die X-cube ähnelt.
    /// </summary>
    internal static string strXCube {
      get {
        return ResourceManager.GetString("strXCube", resourceCulture);
      }
    }
    
    /// <summary>
    ///   Sucht eine lokalisierte Zeichenfolge, die Create a beam combiner X-Cube. ähnelt.
    /// </summary>
    internal static string strXCubeTT {
      get {
        return ResourceManager.GetString("strXCubeTT", resourceCulture);
      }
    }
  }
}
