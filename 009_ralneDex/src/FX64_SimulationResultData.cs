using System;
using System.Collections.Generic;

using ralneDex.Classes.Serialization;
using ralneDex.Dialogs;

using static InventorGeometry.InventorInterface;

namespace ralneDex
{
    /// <summary>
    /// This class stores the raytracing results for each simulation step and detector.
    /// Every step stores its Beam of rays and detector hits.
    /// The identification for ray tracing data, detector hits and crossections is performed via the
    /// occurrence attribute GUID so the checks for updating the GUI when a simulation is cancelled are simple.
    /// Which ray begins at which simulationstep is stored within the lightsource
    /// </summary>
    [Serializable]
    public class FX64_SimulationResultData
    {
        private FX64_SerializableDictionary<string, FX64_Beam> _raytracingData = new FX64_SerializableDictionary<string, FX64_Beam>();
        private FX64_SerializableDictionary<string, FX64_DetectorData> _detectorData = new FX64_SerializableDictionary<string, FX64_DetectorData>();
        /// <summary>
        /// Keeps only the detector id and an image file path; the bitmap itself is not stored.
        /// </summary>
        [Serializable]
        public struct FX64_DetectorImage
        {
            public string ID;
            public string path;

            public FX64_DetectorImage(string ID, string path)
            {
                this.ID = ID;
                this.path = path;
            }

            /// <summary>
            /// Takes the id from the BitmapAndId; its bitmap is not retained.
            /// </summary>
            internal FX64_DetectorImage(BitmapAndId src, string path)
            {
                this.ID = src.Id;
                this.path = path;
            }
        }
        /// <summary>
        /// GPU and CPU detector images are kept in separate lists.
        /// </summary>
        private List<FX64_DetectorImage> _gpuDetectorData = new List<FX64_DetectorImage>();
        private List<FX64_DetectorImage> _cpuDetectorData = new List<FX64_DetectorImage>();
        public string DisplayText { get => _displayText; set => _displayText = value; }
        public FX64_SimulationStep_Param[] Params { get => _params; set => _params = value; }
        public FX64_SerializableDictionary<string, FX64_Beam> RaytracingData { get => _raytracingData; set => _raytracingData = value; }
        public FX64_SerializableDictionary<string, FX64_DetectorData> DetectorData { get => _detectorData; set => _detectorData = value; }
        public List<FX64_DetectorImage> GpuDetectorData { get => _gpuDetectorData; set => _gpuDetectorData = value; }
        public List<FX64_DetectorImage> CpuDetectorData { get => _cpuDetectorData; set => _cpuDetectorData = value; }

        private string _displayText = "";
        /// <summary>
        /// Stays null until assigned, unlike the collections, which start empty.
        /// </summary>
        private FX64_SimulationStep_Param[] _params;

        /// <summary>
        /// Parameterless constructor for deserialisation. A new instance has empty dictionaries and
        /// lists, empty DisplayText and null Params.
        /// </summary>
        public FX64_SimulationResultData()
        {

        }
    }
}
