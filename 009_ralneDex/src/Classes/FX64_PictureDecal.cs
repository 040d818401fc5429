using Inventor;

namespace ralneDex.Classes
{
    /// <summary>
    /// The picture of an image light source or a planar detector: the image of the part's sketch
    /// ("ImageLightsource" / "Detector") laid as a decal on the face the sketch lies on, so that it
    /// shows while the sketch itself is switched off.
    /// </summary>
    public static class FX64_PictureDecal
    {
        private static PlanarSketch FindSketch(PartComponentDefinition def, string sketchName)
        {
            if (def == null) return null;
            foreach (PlanarSketch sketch in def.Sketches)
                if (sketch.Name == sketchName) return sketch;
            return null;
        }

        public static bool Exists(PartComponentDefinition def, string sketchName)
        {
            PlanarSketch sketch = FindSketch(def, sketchName);
            if (sketch == null) return false;
            foreach (DecalFeature decal in def.Features.DecalFeatures)
                foreach (SketchImage image in sketch.SketchImages)
                    if (decal.Image == image) return true;
            return false;
        }

        public static void Apply(PartDocument partDoc, string sketchName)
        {
            PartComponentDefinition def = partDoc.ComponentDefinition;
            PlanarSketch sketch = FindSketch(def, sketchName);
            if (sketch == null || sketch.SketchImages.Count == 0 || Exists(def, sketchName)) return;
            foreach (SketchImage image in sketch.SketchImages)
            {
                def.Features.DecalFeatures.Add(image, sketch.PlanarEntity);
                break;
            }
        }
    }
}
