using Inventor;

namespace ralneDex.Controls.Treeview
{
    public partial class FX64_TreeViewFolder
    {
        partial void InitializeLightSource(FaceProxy face)
        {
            ComponentOccurrence occurrence = face.ContainingOccurrence;
            // The first light face of a part also makes the part a light source; later faces
            // find its GUID and only add themselves.
            bool isSource = occurrence.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes")
                && occurrence.AttributeSets["FX64_Optic_Attributes"].get_NameIsUsed("FX64_LightSource_GUID");
            if (!isSource)
                FX64_Utility.InitializeNewItem(occurrence, OpticDataTypesEnum.LightSource);
            FX64_Utility.InitializeNewItem(face, OpticDataTypesEnum.LightSourceFace);
            if (FX64_Utility.LambdaSpectApplication != null)
                FX64_Utility.LambdaSpectApplication.LightSourcesChanged = true;
        }
    }
}
