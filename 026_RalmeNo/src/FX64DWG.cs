/*
 * Holds one set of export options as plain fields behind read/write properties. The object is
 * filled either by XmlSerializer, through the parameterless constructor, or all at once by the
 * full constructor. Nothing here checks how the flags combine: UseDefaultSavePath,
 * SaveInDrawingPath and CustomSavePath can all be set together, and any precedence among them is
 * left to the code that reads them.
 */
using System;
using System.Xml.Serialization;

namespace RalmeNo
{
    [Serializable]
    public class FX64DWG
    {
        private string _iniPathDWG = "";
        private bool _useCustomIni = false;
        private bool _activated = false;
        /// <summary>
        /// This is the only flag that starts true, so a default object, or one loaded from XML that
        /// lacks this element, has it on.
        /// </summary>
        private bool _useDefaultSavePath = true;
        private string _customSavePath = "";
        private bool _saveInDrawingPath = false;
        private bool _createDWGSubFolder = false;
        private bool _rebuildDirectoryStructure = false;


        /// <summary>
        /// XmlSerializer calls this constructor, so every field initializer above becomes the value
        /// of any element missing from the XML.
        /// </summary>
        public FX64DWG()
        {

        }

        /// <summary>
        /// Arguments are copied without checks, and a null path replaces the empty-string default.
        /// </summary>
        public FX64DWG(string argIniPathDWG, bool argUseCustomIni, bool argActivated, bool argUseDefaultSavePath, string argCustomSavePath, bool argSaveInDrawingPath, bool argCreateDWGSubFolder,
                    bool argRebuildDirectoryStructure)

        {
            _iniPathDWG = argIniPathDWG;
            _useCustomIni = argUseCustomIni;
            _activated = argActivated;
            _useDefaultSavePath = argUseDefaultSavePath;
            _customSavePath = argCustomSavePath;
            _saveInDrawingPath = argSaveInDrawingPath;
            _createDWGSubFolder = argCreateDWGSubFolder;
            _rebuildDirectoryStructure = argRebuildDirectoryStructure;
        }

        /// <summary>
        /// XmlElement without a name uses the property name as the element name, so renaming a
        /// property changes the XML it reads and writes.
        /// </summary>
        [XmlElementAttribute()]
        public string IniPathDWG
        {
            get { return _iniPathDWG; }
            set { this._iniPathDWG = value; }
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
        public bool CreateDWGSubFolder
        {
            get { return this._createDWGSubFolder; }
            set { this._createDWGSubFolder = value; }
        }

        [XmlElementAttribute()]
        public bool RebuildDirectoryStructure
        {
            get { return _rebuildDirectoryStructure; }
            set { _rebuildDirectoryStructure = value; }
        }
    }
}
