using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FX64_Detector;
using Inventor;
using ralneDex.Classes;
using ralneDex.Controls;
using ralneDex.Controls.Treeview;

namespace ralneDex.Dialogs
{
    public partial class FX64_OpticalBrowserItem
    {
        static partial void CreateEditor(FX64_TreeViewFolder.OpticDataTypesEnum type, FX64_OpticalBrowserItem data, ref Form form)
        {
            object target = data.InventorObject;
            ComponentOccurrence occurrence = target as ComponentOccurrence ?? (target as FaceProxy)?.ContainingOccurrence;
            switch (type)
            {
                case FX64_TreeViewFolder.OpticDataTypesEnum.LightSource:
                    if (occurrence != null) form = new frmCustomLightSource(occurrence);
                    break;
                case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceImage:
                    if (occurrence != null) form = new frmImageLightSource(occurrence);
                    break;
                case FX64_TreeViewFolder.OpticDataTypesEnum.ContentCenter:
                case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceIES:
                case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourcePoint:
                case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceSun:
                case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceRay:
                    // Components are edited in the content center they were inserted from; a
                    // group row (a component type) has no editor.
                    if (target is ComponentOccurrence component) form = new frmContentCenter(component);
                    break;
                case FX64_TreeViewFolder.OpticDataTypesEnum.Material:
                    if (occurrence != null) form = new frmOpticMaterial(occurrence);
                    break;
                case FX64_TreeViewFolder.OpticDataTypesEnum.Coating:
                    if (target != null) form = new frmOpticCoating(target);
                    break;
                case FX64_TreeViewFolder.OpticDataTypesEnum.Scattering:
                    if (target is FaceProxy scatteringFace) form = new frmOpticScattering(scatteringFace);
                    break;
                case FX64_TreeViewFolder.OpticDataTypesEnum.Grating:
                    if (target is FaceProxy gratingFace) form = new frmOpticGrating(gratingFace);
                    break;
                case FX64_TreeViewFolder.OpticDataTypesEnum.Detector:
                    form = DetectorWindow(target);
                    break;
                case FX64_TreeViewFolder.OpticDataTypesEnum.Detector_OCL:
                    if (occurrence != null) form = DetectorWindowOCL(occurrence);
                    break;
            }
        }

        /// <summary>
        /// The detector window with the detector's result of the simulation step shown; null while
        /// the detector has no result.
        /// </summary>
        private static Form DetectorWindow(object target)
        {
            FX64_LambdaSpectApplication application = FX64_Utility.LambdaSpectApplication;
            AssemblyDocument asm = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;
            string guid = DetectorGuid(target);
            if (application == null || asm == null || guid == null) return null;

            List<FX64_SimulationResultData> steps;
            if (!application.SimulationStepData.TryGetValue(asm, out steps) || steps.Count == 0) return null;
            int index = application.GetSelectedSimulationStepIndex(asm);
            FX64_SimulationResultData step = steps[index >= 0 && index < steps.Count ? index : 0];
            FX64_DetectorData detectorData;
            if (step?.DetectorData == null || !step.DetectorData.TryGetValue(guid, out detectorData)) return null;

            frmDetectorMap window = new frmDetectorMap(detectorData);
            application.DetectorDlg = window;
            return window;
        }

        /// <summary>
        /// The detector window with the detector's newest result, the run its entry counts, in the
        /// heat-map gradient of the settings; null while the detector has no result.
        /// </summary>
        private static Form DetectorWindowOCL(ComponentOccurrence occurrence)
        {
            string folder = FX64_Detectors.FindLatestResult(occurrence, out _);
            RayTracerOpenCL.DetectorData data = folder == null ? null : frmDetectorOCL.LoadDetectorData(folder, true, true);
            if (data == null) return null;
            var location = AppSettings.ValidateLocation(new AppSettings().Settings.frmDetectorOCL);
            frmDetectorOCL window = new frmDetectorOCL(data, occurrence, occurrence.Name, FX64_Utility.LambdaSpectApplication.GeneralSettings.DetectorOverlay, location.X, location.Y,
                FX64_Utility.Language, FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.LightBackColor);
            window.SetAutoView(FX64_DetectorOrientation.TryLoad(folder, out int degrees, out bool mirrored), degrees, mirrored);
            return window;
        }

        /// <summary>The GUID of the detector on a face, or on the first detector face of an occurrence.</summary>
        private static string DetectorGuid(object target)
        {
            IEnumerable<FaceProxy> faces = target is FaceProxy face
                ? new[] { face }
                : (target as ComponentOccurrence)?.SurfaceBodies.OfType<SurfaceBody>().SelectMany(body => body.Faces.OfType<FaceProxy>()) ?? Enumerable.Empty<FaceProxy>();
            foreach (FaceProxy candidate in faces)
            {
                if (!candidate.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes")) continue;
                AttributeSet set = candidate.AttributeSets["FX64_Optic_Attributes"];
                if (set.get_NameIsUsed("FX64_LightDetector_GUID")) return set["FX64_LightDetector_GUID"].Value.ToString();
            }
            return null;
        }
    }
}
