// Stands in for the CAD system (namespace Inventor): members that 003 InventorToOpenGL calls.
namespace Inventor
{
    public partial class SurfaceBody
    {
        /// <summary>
        /// The tolerances strokes (facets) exist for: one, the default, when the body has faces
        /// (the stand-in computes facets on request), else none.
        /// </summary>
        public void GetExistingStrokeTolerances(ref int ToleranceCount, ref double[] ExistingTolerances)
        {
            bool hasFaces = Faces.Count > 0;
            ToleranceCount = hasFaces ? 1 : 0;
            ExistingTolerances = hasFaces ? new[] { 0.01 } : new double[0];
        }
    }
}
