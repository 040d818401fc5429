/*
 * Holds the DWF export choices of a job as a serializable settings object, with private fields and
 * their defaults backing public properties that XmlSerializer writes and reads as elements.
 * Deserializing runs the parameterless constructor first, so any element missing from a stored
 * file keeps its field default.
 */
using System;
using System.Xml.Serialization;

namespace RalmeNo
{
    /// <summary>
    /// DWF export settings (pattern of FX64DWG).
    /// </summary>
    [Serializable]
    public class FX64DWF
    {
        /// <summary>What a DWF export publishes.</summary>
        public enum DXFExportType
        {
            /// <summary>
            /// XmlSerializer stores these members by name, not by their explicit numbers, so
            /// renaming one makes existing settings files fail to load, while the numbers matter
            /// only for casts from int.
            /// </summary>
            onlyDrawings = 0,
            onlyParts = 1,
            partsAndDrawings = 2,
            blankDrawing = 3,
            useSelectedAssembly = 4
        }

        /// <summary>
        /// A new instance has export off, the default save path on, an empty custom path and
        /// drawings only.
        /// </summary>
        private bool _activated = false;
        private bool _useDefaultSavePath = true;
        private string _customSavePath = "";
        private bool _saveInDrawingPath = false;
        private bool _createDWFSubFolder = false;
        private bool _rebuildDirectoryStructure = false;
        private DXFExportType _exportType = DXFExportType.onlyDrawings;

        public FX64DWF()
        {
        }

        [XmlElementAttribute()]
        public bool Activated
        {
            get { return _activated; }
            set { _activated = value; }
        }

        [XmlElementAttribute()]
        public bool UseDefaultSavePath
        {
            get { return _useDefaultSavePath; }
            set { _useDefaultSavePath = value; }
        }

        [XmlElementAttribute()]
        public string CustomSavePath
        {
            get { return _customSavePath; }
            set { _customSavePath = value; }
        }

        [XmlElementAttribute()]
        public bool SaveInDrawingPath
        {
            get { return _saveInDrawingPath; }
            set { _saveInDrawingPath = value; }
        }

        [XmlElementAttribute()]
        public bool CreateDWFSubFolder
        {
            get { return _createDWFSubFolder; }
            set { _createDWFSubFolder = value; }
        }

        [XmlElementAttribute()]
        public bool RebuildDirectoryStructure
        {
            get { return _rebuildDirectoryStructure; }
            set { _rebuildDirectoryStructure = value; }
        }

        [XmlElementAttribute()]
        public DXFExportType ExportType
        {
            get { return _exportType; }
            set { _exportType = value; }
        }
    }
}
