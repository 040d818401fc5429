// Stand-in for the detector's 3-D view (CustomControls.DetectorOpenGL, an OpenGL renderer that is
// not in the tree). It keeps the view settings the detector window sets and renders nothing: it is
// a GLControl stand-in showing its background colour.
using OpenTK;

namespace CustomControls
{
    public class DetectorOpenGL : GLControl
    {
        public enum DataDisplay { Lines }

        public DataDisplay DisplayMode { get; set; }

        /// <summary>Detector cells combined into one drawn cell per side.</summary>
        public int AggregationFactor { get; set; }

        public bool BAxisIndicator { get; set; }

        public bool BBoundingBox { get; set; }

        public bool BDetectorOutline { get; set; }

        public float CameraRotX { get; set; }

        public float CameraRotY { get; set; }

        public float CameraZoom { get; set; }
    }
}
