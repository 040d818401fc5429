// Stands in for the CAD system's face evaluator as the main add-in's CPU simulation
// (009 ralneDex, FX64_LightSourceCustom) reads it through a face of an occurrence: the evaluator
// of a face proxy answers from the proxy's own triangles (the part's mesh moved into assembly
// space), so its range box and the test whether parameters lie on the face work as on the part.
namespace Inventor
{
    public partial class FaceProxy
    {
        public override SurfaceEvaluator Evaluator
        {
            get
            {
                CalculateFacets(0, out int vertexCount, out int facetCount, out meshCoordinates, out meshNormals, out meshIndices);
                return base.Evaluator;
            }
        }
    }
}

// Stands in for the appearance a new base feature shows in the CAD system (the main add-in's rays
// as part, 009 ralneDex frmSaveRaysAsPart, compares it with its colour before assigning that):
// the default appearance until another is assigned.
namespace Inventor
{
    public partial class NonParametricBaseFeature
    {
        public NonParametricBaseFeature() { Appearance = new Asset(AssetTypeEnum.kAssetTypeAppearance, "Default", "Default", "Default"); }
    }
}
