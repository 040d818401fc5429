/*
 * Holds the DXF counterpart of the same kind of option set and adds one free string, SpecialCase.
 * Each setting sits in a private field behind an XML-element property, and nothing here checks how
 * the save-path flags combine.
 */
using System;
using System.Xml.Serialization;

namespace RalmeNo
{
    [Serializable]
    public class FX64DXF
    {

        private string _iniPathDXF = "";
        private bool _useCustomIni = false;
        private bool _activated = false;
        /// <summary>
        /// Only this flag starts true; the other flags start false and the strings start empty.
        /// These defaults survive for any element missing from deserialized XML.
        /// </summary>
        private bool _useDefaultSavePath = true;
        private string _customSavePath = "";
        private bool _saveInDrawingPath = false;
        private bool _createDXFSubFolder = false;
        private bool _rebuildDirectoryStructure = false;
        private string _specialCase = "";


        /// <summary>
        /// XmlSerializer uses this parameterless constructor before it assigns the properties found
        /// in the XML.
        /// </summary>
        public FX64DXF()
        {

        }
        /// <summary>
        /// SpecialCase is optional, so callers can omit it and get an empty string. No argument is
        /// validated, and null paths are stored as null.
        /// </summary>
        public FX64DXF(string argIniPathDXF, bool argUseCustomIni, bool argActivated, bool argUseDefaultSavePath, string argCustomSavePath, bool argSaveInDrawingPath, bool argCreateDXFSubFolder,
                    bool argRebuildDirectoryStructure, string argSpecialCase = "")
        {
            _iniPathDXF = argIniPathDXF;
            _useCustomIni = argUseCustomIni;
            _activated = argActivated;
            _useDefaultSavePath = argUseDefaultSavePath;
            _customSavePath = argCustomSavePath;
            _saveInDrawingPath = argSaveInDrawingPath;
            _createDXFSubFolder = argCreateDXFSubFolder;
            _rebuildDirectoryStructure = argRebuildDirectoryStructure;
            _specialCase = argSpecialCase;
        }

        /// <summary>
        /// Property names double as XML element names, so renaming one stops earlier files from
        /// loading that setting.
        /// </summary>
        [XmlElementAttribute()]
        public string IniPathDXF
        {
            get { return _iniPathDXF; }
            set { this._iniPathDXF = value; }
        }

        [XmlElementAttribute()]
        public bool UseCustomIni
        {
            get { return _useCustomIni; }
            set { this._useCustomIni = value; }
        }

        [XmlElementAttribute()]
        public bool Activated
        {
            get { return this._activated; }
            set { this._activated = value; }
        }

        [XmlElementAttribute()]
        public string CustomSavePath
        {
            get { return this._customSavePath; }
            set { this._customSavePath = value; }
        }

        [XmlElementAttribute()]
        public bool UseDefaultSavePath
        {
            get { return this._useDefaultSavePath; }
            set { this._useDefaultSavePath = value; }
        }

        [XmlElementAttribute()]
        public bool SaveInDrawingPath
        {
            get { return this._saveInDrawingPath; }
            set { this._saveInDrawingPath = value; }
        }

        [XmlElementAttribute()]
        public bool CreateDXFSubFolder
        {
            get { return this._createDXFSubFolder; }
            set { this._createDXFSubFolder = value; }
        }

        [XmlElementAttribute()]
        public bool RebuildDirectoryStructure
        {
            get { return _rebuildDirectoryStructure; }
            set { _rebuildDirectoryStructure = value; }
        }

        /// <summary>
        /// SpecialCase is stored and serialized like the rest, and nothing in this class interprets
        /// its text.
        /// </summary>
        [XmlElementAttribute()]
        public string SpecialCase
        {
            get { return _specialCase; }
            set { _specialCase = value; }
        }
    }
}
