/*
 * Holds the options for one light simulation run as a serializable set of properties, each backed
 * by a field with a default value: engine switches, ray density, detector size and resolution,
 * pattern copying, and the timed-run and preview values. The copy constructor takes sixteen values
 * from a template one at a time. Equals compares eleven of them, so two objects that differ only
 * in run duration, live view, preview counts or OclDebug count as equal.
 */
using System;

namespace ralneDex
{
    [Serializable]
    public class FX64_LightSimSettings
    {
        private bool _bOclHeatmap = false;
        public bool bOclHeatmap
        {
            get { return _bOclHeatmap; }
            set { _bOclHeatmap = value; }
        }

        private bool _lambdaSpectSim = true;
        public bool LambdaSpectSim
        {
            get { return _lambdaSpectSim; }
            set { _lambdaSpectSim = value; }
        }

        private bool _oclSim = false;
        public bool OclSim
        {
            get { return _oclSim; }
            set { _oclSim = value; }
        }

        private bool _oclDebug = false;
        public bool OclDebug
        {
            get { return _oclDebug; }
            set { _oclDebug = value; }
        }

        /// <summary>
        /// The default density is 1,000,000 (1e6). It is stored as a double, so a fractional
        /// density such as 0.5 can also be set.
        /// </summary>
        private double _raysPerSquareMM = 1000000;
        public double RaysPerSquareMM
        {
            get { return _raysPerSquareMM; }
            set { _raysPerSquareMM = value; }
        }

        private bool _bAutoStart = false;
        public bool bAutoStart
        {
            get { return _bAutoStart; }
            set { _bAutoStart = value; }
        }

        private bool _bDetectorFixedSize = true;
        public bool bDetectorFixedSize
        {
            get { return _bDetectorFixedSize; }
            set { _bDetectorFixedSize = value; }
        }

        /// <summary>
        /// Width and height both default to 512. Like every setter in this class, these store any
        /// int they get, including zero or negative values.
        /// </summary>
        private int _detectorHeight = 512;
        public int DetectorHeight
        {
            get { return _detectorHeight; }
            set { _detectorHeight = value; }
        }

        private int _detectorWidth = 512;
        public int DetectorWidth
        {
            get { return _detectorWidth; }
            set { _detectorWidth = value; }
        }

        /// <summary>
        /// The default is 10, stored unchecked like the other values.
        /// </summary>
        private double _detectorResolution = 10;
        public double DetectorResolution
        {
            get { return _detectorResolution; }
            set { _detectorResolution = value; }
        }

        private bool _copyToPatternLS = false;
        public bool CopyToPatternLS
        {
            get { return _copyToPatternLS; }
            set { _copyToPatternLS = value; }
        }

        private bool _copyToAllPatternOccurrences = false;
        public bool CopyToAllPatternOccurrences
        {
            get { return _copyToAllPatternOccurrences; }
            set { _copyToAllPatternOccurrences = value; }
        }

        /// <summary>Run time of a timed (background) run in seconds; 0 runs until all rays are traced.</summary>
        public double SimulationDurationSeconds { get; set; } = 0;
        /// <summary>Show the detectors while a timed run goes on, every LiveViewSeconds.</summary>
        public bool LiveView { get; set; } = false;
        /// <summary>
        /// Defaults to 5 seconds. With SimulationDurationSeconds at 60, that allows up to 60 / 5 =
        /// 12 live refreshes in one timed run.
        /// </summary>
        public double LiveViewSeconds { get; set; } = 5;
        /// <summary>Rays drawn as a preview of the sources; 0 is no preview. PreviewRayEntry keeps the number typed while the preview is off.</summary>
        public long PreviewRayCount { get; set; } = 0;
        /// <summary>
        /// PreviewRayCount starts at 0, so a new object has the preview off. PreviewRayEntry
        /// already holds 100, ready for when the preview is turned on.
        /// </summary>
        public long PreviewRayEntry { get; set; } = 100;

        /// <summary>
        /// Leaves every value at its field initializer, for example OclSim false, LambdaSpectSim
        /// true and DetectorResolution 10.
        /// </summary>
        public FX64_LightSimSettings()
        {

        }

        /// <summary>
        /// Copies values one at a time through the properties. All of them are bool, int, long or
        /// double, so the new object shares no state with template, and later changes to either one
        /// stay separate. A null template throws NullReferenceException at the first read.
        /// </summary>
        public FX64_LightSimSettings(FX64_LightSimSettings template)
        {
            this.OclSim = template.OclSim;
            this.LambdaSpectSim = template.LambdaSpectSim;
            this.bOclHeatmap = template.bOclHeatmap;
            this.RaysPerSquareMM = template.RaysPerSquareMM;
            this.bAutoStart = template.bAutoStart;
            this.DetectorHeight = template.DetectorHeight;
            this.DetectorWidth = template.DetectorWidth;
            this.DetectorResolution = template.DetectorResolution;
            this.bDetectorFixedSize = template.bDetectorFixedSize;

            this.CopyToAllPatternOccurrences = template.CopyToAllPatternOccurrences;
            this.CopyToPatternLS = template.CopyToPatternLS;
            this.SimulationDurationSeconds = template.SimulationDurationSeconds;
            this.LiveView = template.LiveView;
            this.LiveViewSeconds = template.LiveViewSeconds;
            this.PreviewRayCount = template.PreviewRayCount;
            this.PreviewRayEntry = template.PreviewRayEntry;
        }

        /// <summary>
        /// Value equality over the engine, detector and pattern-copy options. RaysPerSquareMM and
        /// DetectorResolution are doubles compared with ==, so 0.1 + 0.2 and 0.3 count as
        /// different.
        /// </summary>
        public override bool Equals(object obj)
        {
            // as yields null both for a null argument and for an object of another type. Either
            // case returns false instead of throwing.
            FX64_LightSimSettings other = obj as FX64_LightSimSettings;
            if (other == null)
                return false;
            
            return this.OclSim == other.OclSim
                && this.LambdaSpectSim == other.LambdaSpectSim
                && this.bOclHeatmap == other.bOclHeatmap
                && this.RaysPerSquareMM == other.RaysPerSquareMM
                && this.bAutoStart == other.bAutoStart
                && this.DetectorHeight == other.DetectorHeight
                && this.DetectorWidth == other.DetectorWidth
                && this.DetectorResolution == other.DetectorResolution
                && this.bDetectorFixedSize == other.bDetectorFixedSize
                && this.CopyToAllPatternOccurrences == other.CopyToAllPatternOccurrences
                && this.CopyToPatternLS == other.CopyToPatternLS;
        }
    }
}
