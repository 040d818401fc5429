/*
 * Holds the PDF export choices of a job as a serializable settings object in the same shape as the
 * DWF settings, with private fields and their defaults backing public properties that
 * XmlSerializer maps to elements. Deserializing runs the parameterless constructor first, so
 * elements absent from an older file keep the defaults set here. The class only stores values and
 * checks no combinations or ranges.
 */
using System;
using System.Xml.Serialization;

namespace RalmeNo
{
    /// <summary>
    /// PDF export settings (pattern of FX64DWG).
    /// </summary>
    [Serializable]
    public class FX64PDF
    {
        /// <summary>
        /// The save-location defaults are inactive, the default save path used, an empty custom
        /// path, no subfolder and no rebuilt folder structure.
        /// </summary>
        private bool _activated = false;
        private bool _useDefaultSavePath = true;
        private string _customSavePath = "";
        private bool _saveInDrawingPath = false;
        private bool _createPDFSubFolder = false;
        private bool _rebuildDirectoryStructure = false;
        /// <summary>
        /// The three sheet-selection flags are independent fields and all false by default, so any
        /// combination of them can be stored and read back from XML.
        /// </summary>
        private bool _convertActiveSheetOnly = false;
        private bool _convertFirstSheetOnly = false;
        private bool _convertSheetsSeparately = false;
        private bool _allColorBlack = false;
        private bool _removeLineWeight = false;
        /// <summary>
        /// BestFit and UseInventorPDF default to true, as UseDefaultSavePath does, so a stored file
        /// that lacks their elements deserializes with them on.
        /// </summary>
        private bool _bestFit = true;
        private bool _fontEmbedding = false;
        private bool _useInventorPDF = true;
        /// <summary>
        /// This is the default vector resolution for the InventorPDF path, and the setter accepts
        /// any int as given, zero or negative included.
        /// </summary>
        private int _inventorPDF_VectorResolution = 400;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor, and without it settings files
        /// can no longer be loaded.
        /// </summary>
        public FX64PDF()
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
        public bool CreatePDFSubFolder
        {
            get { return _createPDFSubFolder; }
            set { _createPDFSubFolder = value; }
        }

        [XmlElementAttribute()]
        public bool RebuildDirectoryStructure
        {
            get { return _rebuildDirectoryStructure; }
            set { _rebuildDirectoryStructure = value; }
        }

        [XmlElementAttribute()]
        public bool ConvertActiveSheetOnly
        {
            get { return _convertActiveSheetOnly; }
            set { _convertActiveSheetOnly = value; }
        }

        [XmlElementAttribute()]
        public bool ConvertFirstSheetOnly
        {
            get { return _convertFirstSheetOnly; }
            set { _convertFirstSheetOnly = value; }
        }

        [XmlElementAttribute()]
        public bool ConvertSheetsSeparately
        {
            get { return _convertSheetsSeparately; }
            set { _convertSheetsSeparately = value; }
        }

        [XmlElementAttribute()]
        public bool AllColorBlack
        {
            get { return _allColorBlack; }
            set { _allColorBlack = value; }
        }

        [XmlElementAttribute()]
        public bool RemoveLineWeight
        {
            get { return _removeLineWeight; }
            set { _removeLineWeight = value; }
        }

        [XmlElementAttribute()]
        public bool BestFit
        {
            get { return _bestFit; }
            set { _bestFit = value; }
        }

        [XmlElementAttribute()]
        public bool FontEmbedding
        {
            get { return _fontEmbedding; }
            set { _fontEmbedding = value; }
        }

        [XmlElementAttribute()]
        public bool UseInventorPDF
        {
            get { return _useInventorPDF; }
            set { _useInventorPDF = value; }
        }

        [XmlElementAttribute()]
        public int InventorPDF_VectorResolution
        {
            get { return _inventorPDF_VectorResolution; }
            set { _inventorPDF_VectorResolution = value; }
        }
    }
}
