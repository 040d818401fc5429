// Stands in for the CAD system's enumerations (namespace Inventor): the members the suite names.
// Values are plain numbers; where the code casts a number to a member (SelectionFilterEnum), that member has that number.
namespace Inventor
{
    public enum AlternateRepStatusEnum
    {
        kFinestAlternateRep = 1,
    }

    public enum AngleConstraintSolutionTypeEnum
    {
        kDirectedSolution = 1,
    }

    public enum AssetTypeEnum
    {
        kAssetTypeAppearance = 1,
        kAssetTypeMaterial = 2,
    }

    public enum BaseFeatureOutputTypeEnum
    {
        kSolidNonParametricBaseFeatureOutputType = 1,
        kSolidOutputType = 2,
    }

    public enum BooleanTypeEnum
    {
        kBooleanTypeUnion = 1,
    }

    public enum ButtonDisplayEnum
    {
        kDisplayTextInLearningMode = 1,
    }

    public enum ColorBindingEnum
    {
        kOverallColor = 1,
        kPerItemColors = 2,
        kPerVertexColors = 3,
    }

    public enum CommandTypesEnum
    {
        kNonShapeEditCmdType = 1,
        kQueryOnlyCmdType = 2,
        kShapeEditCmdType = 3,
    }

    public enum ContainmentEnum
    {
        kContainmentContained = 1,
        kContainmentOnBoundary = 2,
        kInsideContainment = 3,
        kOnContainment = 4,
        kContainmentOutside = 5,
    }

    public enum Curve2dTypeEnum
    {
        kCircularArcCurve2d = 1,
        kLineSegmentCurve2d = 2,
        kCircleCurve2d = 3,
        kBSplineCurve2d = 4,
        kUnknownCurve2d = 5,
    }

    public enum CurveTypeEnum
    {
        kBSplineCurve = 1,
        kBSplineCurveType = 2,
        kCircleCurve = 3,
        kCircleCurveType = 4,
        kCircularArcCurve = 5,
        kEllipseFullCurve = 6,
        kEllipticalArcCurve = 7,
        kLineCurve = 8,
        kLineSegmentCurve = 9,
        kPolylineCurve = 10,
        kUnknownCurve = 11,
    }

    public enum CurveTypesEnum
    {
        kLineSegmentCurve = 1,
    }

    public enum DWFPublishModeEnum
    {
        kCustomDWFPublish = 1,
    }

    public enum DisplayModeEnum
    {
        kShadedDisplayMode = 1,
        kShadedRendering = 2,
        kShadedWithEdgesDisplay = 3,
        kShadedWithEdgesRendering = 4,
        kWireframeDisplayMode = 5,
    }

    public enum DockingStateEnum
    {
        kDockBottom = 1,
    }

    public enum DocumentTypeEnum
    {
        /// <summary>
        /// Inventor numbers these members in the twelve-thousands (kPartDocumentObject is 12290
        /// there), while this stub numbers them 1 to 9, so only the members compare alike and a
        /// stored or logged number does not.
        /// </summary>
        kAssemblyDocumentObject = 1,
        kDrawingDocumentObject = 2,
        kPartDocumentObject = 3,
        kPresentationDocumentObject = 4,
        kUnknownDocumentObject = 5,
        kDesignElementDocumentObject = 6,
        kForeignModelDocumentObject = 7,
        kSATFileDocumentObject = 8,
        kNoDocument = 9,
    }

    public enum DraftingStandardEnum
    {
        kDefault_DraftingStandard = 1,
    }

    public enum DrawingSheetSizeEnum
    {
        kA3DrawingSheetSize = 1,
        kA4DrawingSheetSize = 2,
        kA2DrawingSheetSize = 3,
        kA1DrawingSheetSize = 4,
        kA0DrawingSheetSize = 5,
        kCustomDrawingSheetSize = 6,
    }

    public enum DrawingViewStyleEnum
    {
        kShadedDrawingViewStyle = 1,
    }

    public enum EventTimingEnum
    {
        kAbort = 1,
        kAfter = 2,
        kBefore = 3,
    }

    public enum ExitTypeEnum
    {
        kExitToParent = 1,
        kExitToPrevious = 2,
    }

    public enum GraphicsVisibilityEnum
    {
        kAllGraphicsVisible = 1,
        kGraphicsBodyHiddenEdgesVisible = 2,
        kGraphicsBodyOccludedEdgesVisible = 3,
        kGraphicsInvisible = 4,
        kGraphicsPropertiesVisible = 5,
        kGraphicsSceneVisible = 6,
        kGraphicsVisible = 7,
        kNoGraphics = 8,
    }

    public enum HandlingCodeEnum
    {
        kEventCanceled = 1,
        kEventHandled = 2,
        kEventNotHandled = 3,
    }

    public enum HorizontalTextAlignmentEnum
    {
        kAlignTextCenter = 1,
        kAlignTextLeft = 2,
        kAlignTextRight = 3,
    }

    public enum IOMechanismEnum
    {
        kFileBrowseIOMechanism = 1,
    }

    public enum InferredTypeEnum
    {
        kNoInference = 1,
    }

    public enum LightDefinitionTypeEnum
    {
        kSimpleLight = 1,
    }

    public enum LightTypeEnum
    {
        kDirectionalLight = 1,
        kPointLightType = 2,
    }

    public enum NormalBindingEnum
    {
        kPerItemNormals = 1,
        kPerVertexNormals = 2,
    }

    public enum ObjectTypeEnum
    {
        kGeneralNoteObject = 1,
        kWeldmentComponentDefinitionObject = 2,
        kPartDocumentObject = 3,
        kAssemblyDocumentObject = 4,
        kDrawingDocumentObject = 5,
        kPresentationDocumentObject = 6,
        kComponentOccurrenceObject = 7,
        kComponentOccurrenceProxyObject = 8,
        kFaceObject = 9,
        kFaceProxyObject = 10,
        kEdgeObject = 11,
        kEdgeProxyObject = 12,
        kVertexObject = 13,
        kVertexProxyObject = 14,
        kWorkPointObject = 15,
        kWorkAxisObject = 16,
        kWorkPlaneObject = 17,
        kSurfaceBodyObject = 18,
        kDrawingViewObject = 19,
        kSheetObject = 20,
        kLeaderNoteObject = 21,
    }

    public enum PageOrientationTypeEnum
    {
        kLandscapePageOrientation = 1,
        kPortraitPageOrientation = 2,
    }

    public enum PaperSizeEnum
    {
        kPaperSize11x17 = 1,
        kPaperSizeA0 = 2,
        kPaperSizeA1 = 3,
        kPaperSizeA2 = 4,
        kPaperSizeA3 = 5,
        kPaperSizeA4 = 6,
        kPaperSizeCSheet = 7,
        kPaperSizeCustom = 8,
        kPaperSizeDSheet = 9,
        kPaperSizeESheet = 10,
        kPaperSizeLetter = 11,
    }

    public enum PartFeatureExtentDirectionEnum
    {
        kNegativeExtentDirection = 1,
        kPositiveExtentDirection = 2,
        kSymmetricExtentDirection = 3,
    }

    public enum PartFeatureOperationEnum
    {
        kJoinOperation = 1,
        kNewBodyOperation = 2,
    }

    public enum PrintColorModeEnum
    {
        kPrintColorPalette = 1,
        kPrintGrayScalePalette = 2,
    }

    public enum PrintOrientationEnum
    {
        kLandscapeOrientation = 1,
        kPortraitOrientation = 2,
    }

    public enum PrintRangeEnum
    {
        kPrintAllSheets = 1,
        kPrintCurrentSheet = 2,
        kPrintSheetRange = 3,
    }

    public enum PrintScaleModeEnum
    {
        kPrintBestFitScale = 1,
        kPrintCurrentWindowScale = 2,
        kPrintCustomScale = 3,
        kPrintFullScale = 4,
    }

    public enum PropertyTypeEnum
    {
        kCustomProperty = 1,
    }

    public enum SelectionFilterEnum
    {
        kAllEntitiesFilter = 1,
        kAllFaceFilter = 2,
        kAllPlanarEntities = 3,
        kAssemblyLeafOccurrenceFilter = 4,
        kAssemblyOccurrenceFilter = 16643,
        kPartFaceFilter = 15877,
        kPartFacePlanarFilter = 5,
        kPartOrAssemblyObjectFilter = 6,
        kSketch3DCurveFilter = 7,
        kSolidFaceFilter = 8,
    }

    public enum ShadowDirectionEnum
    {
        kShadowDirectionTowardLight = 1,
    }

    public enum SplineFitMethodEnum
    {
        kSmoothSplineFit = 1,
        kSweetSplineFit = 2,
    }

    public enum StyleLocationEnum
    {
        kLibraryStyleLocation = 1,
        kLocalStyleLocation = 2,
    }

    public enum StyleSourceTypeEnum
    {
        kBodyRenderStyle = 1,
        kOccurrenceOverrideStyleSource = 2,
        kOverriddenStyle = 3,
        kOverrideRenderStyle = 4,
        kPartRenderStyle = 5,
    }


    public enum SweepProfileOrientationEnum
    {
        kNormalToPath = 1,
    }

    public enum SystemOfMeasureEnum
    {
        kDefaultSystemOfMeasure = 1,
    }

    public enum UnitsTypeEnum
    {
        kCentimeterLengthUnits = 1,
        kDegreeAngleUnits = 2,
        kMillimeterLengthUnits = 3,
        kUnitlessUnits = 4,
    }

    public enum ValueTypeEnum
    {
        kBooleanType = 1,
        kByteArrayType = 2,
        kDoubleType = 3,
        kIntegerType = 4,
        kStringType = 5,
    }

    public enum VerticalTextAlignmentEnum
    {
        kAlignTextLower = 1,
        kAlignTextMiddle = 2,
        kAlignTextUpper = 3,
    }

    public enum ViewOrientationTypeEnum
    {
        kFrontViewOrientation = 1,
    }

    public enum MediumTypeEnum
    {
        kFileNameMedium = 1,
        kDataObjectMedium = 2,
    }

    public enum ColorSourceTypeEnum
    {
        kAppearanceColorSource = 1,
        kOverrideColorSource = 2,
    }

    public enum EnvironmentStateEnum
    {
        kActivateEnvironmentState = 1,
        kTerminateEnvironmentState = 2,
        kResumeEnvironmentState = 3,
        kSuspendEnvironmentState = 4,
    }

    public enum SolutionNatureEnum
    {
        kUnknownSolution = 1,
        kTangentSolution = 2,
        kCrossingSolution = 3,
    }

    public enum SelectionDeviceEnum
    {
        kGraphicsWindowSelection = 1,
        kBrowserSelection = 2,
    }

    public enum RayTracingQualityEnum
    {
        kDraftRayTracingQuality = 1,
        kFinalRayTracingQuality = 2,
    }
    public enum SurfaceTypeEnum
    {
        kPlaneSurface = 1,
        kCylinderSurface = 2,
        kConeSurface = 3,
        kSphereSurface = 4,
        kTorusSurface = 5,
        kBSplineSurface = 6,
        kEllipticalCylinderSurface = 7,
        kEllipticalConeSurface = 8,
        kUnknownSurface = 9,
    }

    public enum SurfaceGeometryFormEnum
    {
        SurfaceGeometryForm_Analytic = 1,
        SurfaceGeometryForm_NURBS = 2,
    }
    public enum ReferencedFileTypeEnum
    {
        kInventorReferencedFileType = 1,
        kOLEReferencedFileType = 2,
        kForeignReferencedFileType = 3,
    }

}
