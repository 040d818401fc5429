/*
 * Defines the settings object graph that XmlSerializer writes and reads, rooted at
 * FX64AutoConverterSettings. That root holds one section object per output format, plus job,
 * search, restart and viewer options, a file naming rule and a dialog font. FX64NamingRule
 * resolves name clashes on disk before a converted file is written. SerializableFont and
 * FontXmlConverter store a Font as a single string element. ProgressDialog is a small WinForms
 * window with a label and a bar, and the file ends with shared enums and byte-packed native
 * structs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

using System.Runtime.InteropServices;

using System.Diagnostics;

using System.Windows.Forms;

using System.Drawing;

using System.Xml.Serialization;

namespace RalmeNo
{
    /// <summary>
    /// CAD export section: an activation flag, save-location choices and the list of target
    /// formats. The public parameterless constructor lets XmlSerializer create an instance before
    /// it assigns the properties one by one.
    /// </summary>
    [Serializable()]
    public class FX64CAD
    {
        private bool _activated = false;
        private bool _useDefaultSavePath = true;
        private string _customSavePath = "";
        private bool _saveInDrawingPath = false;
        private bool _createSubFolderCAD = false;
        private bool _rebuildDirectoryStructure = false;
        private bool _onlyFirstReference = true;
        /// <summary>
        /// Starts as an empty, non-null list, so callers can add formats to a default-constructed
        /// instance without a null check.
        /// </summary>
        private List<TORDARIX_CadFormat> _ExportFormats = new List<TORDARIX_CadFormat>();

        public FX64CAD()
        {
        }
        /// <summary>
        /// This overload leaves ExportFormats as the empty list created by the field initializer.
        /// The argCreateSTEPSubFolder argument feeds CreateSubFolderCAD.
        /// </summary>
        public FX64CAD(bool argActivated, bool argUseDefaultSavePath, string argCustomSavePath, 
            bool argSaveInDrawingPath, bool argCreateSTEPSubFolder,bool argRebuildDirectoryStructure,
            bool argOnlyFirstReference)
        {
            _activated = argActivated;
            _useDefaultSavePath = argUseDefaultSavePath;
            _customSavePath = argCustomSavePath;
            _saveInDrawingPath = argSaveInDrawingPath;
            _createSubFolderCAD = argCreateSTEPSubFolder;
            _rebuildDirectoryStructure = argRebuildDirectoryStructure;
            _onlyFirstReference = argOnlyFirstReference;
        }
        public FX64CAD(bool argActivated, bool argUseDefaultSavePath, string argCustomSavePath,
            bool argSaveInDrawingPath, bool argCreateSTEPSubFolder, bool argRebuildDirectoryStructure,
            bool argOnlyFirstReference, List<TORDARIX_CadFormat> argExportFormats)
        {
            _activated = argActivated;
            _useDefaultSavePath = argUseDefaultSavePath;
            _customSavePath = argCustomSavePath;
            _saveInDrawingPath = argSaveInDrawingPath;
            _createSubFolderCAD = argCreateSTEPSubFolder;
            _rebuildDirectoryStructure = argRebuildDirectoryStructure;
            _onlyFirstReference = argOnlyFirstReference;
            // Stores the caller's list reference itself, so later changes made through either
            // reference show up in both places.
            _ExportFormats = argExportFormats;
        }

        //Properties
        [XmlElement()]
        public bool Activated
        {
            get { return _activated; }
            set { _activated = value; }
        }
        [XmlElement()]
        public string CustomSavePath
        {
            get { return _customSavePath; }
            set { _customSavePath = value; }
        }
        [XmlElement()]
        public bool UseDefaultSavePath
        {
            get { return _useDefaultSavePath; }
            set { _useDefaultSavePath = value; }
        }
        [XmlElement()]
        public bool SaveInDrawingPath
        {
            get { return _saveInDrawingPath; }
            set { _saveInDrawingPath = value; }
        }
        [XmlElement()]
        public bool CreateSubFolderCAD
        {
            get { return _createSubFolderCAD; }
            set { _createSubFolderCAD = value; }
        }
        [XmlElement()]
        public bool RebuildDirectoryStructure
        {
            get { return _rebuildDirectoryStructure; }
            set { _rebuildDirectoryStructure = value; }
        }
        [XmlElement()]
        public bool OnlyFirstReference
        {
            get { return _onlyFirstReference; }
            set { _onlyFirstReference = value; }
        }
        /// <summary>
        /// With [XmlElement] on a list, each format is written as a repeated ExportFormats element
        /// directly under the CAD section, with no wrapping collection element.
        /// </summary>
        [XmlElement()]
        public List<TORDARIX_CadFormat> ExportFormats
        {
            get { return _ExportFormats; }
            set { _ExportFormats = value; }
        }
    }

    /// <summary>
    /// One CAD target format, pairing the text shown to the user with a file extension. Both values
    /// start as empty strings rather than null.
    /// </summary>
    [Serializable()]
    public class TORDARIX_CadFormat
    {
        string displayName = "";

        [XmlElement()]
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        string _extension = "";

        [XmlElement()]
        public string Extension
        {
            get { return _extension; }
            set { _extension = value; }
        }

        /// <summary>
        /// Required by XmlSerializer, which builds each list item with this constructor and then
        /// sets DisplayName and Extension.
        /// </summary>
        public TORDARIX_CadFormat()
		{
		}

        public TORDARIX_CadFormat(string DisplayName, string Extension)
		{
            displayName = DisplayName;
            _extension = Extension;
		}

        /// <summary>The display name, which the settings editor stores as the format's name.</summary>
        public override string ToString()
        {
            return displayName;
        }
    }


    /// <summary>
    /// TIFF export section. It has the same save-location flags as the other format sections, plus
    /// resolution, compression, dpi and IsPSCJob.
    /// </summary>
    [Serializable()]
    public class FX64TIFF
    {
        private int _resolution = 0;
		/// <summary>
		/// Default compression code; the parameterized constructor always overwrites it.
		/// </summary>
		private int _compression = 26;
        private bool _activated = false;
        private bool _isPSCJob = false;
        
        private bool _useDefaultSavePath = true;
        private bool _saveInDrawingPath = false;
        private bool _createTIFFSubFolder = false;
        private string _customSavePath = "";
		private bool _rebuildDirectoryStructure = false;
        /// <summary>
        /// A default-constructed or deserialized instance starts at 72 dpi unless the XML supplies
        /// Tiff_Dpi.
        /// </summary>
        private double _tiff_Dpi = 72;
	
		public FX64TIFF()
		{
		}
        public FX64TIFF(int argTIFFResolution,int argTIFFCompression, bool argActivated, 
						bool argUseDefaultSavePath, string argCustomSavePath, 
						bool argSaveInDrawingPath, bool argCreateTIFFSubFolder,bool argRebuildDirectoryStructure,
                        double argTiff_Dpi=150)
		{
			_resolution = argTIFFResolution;
			_compression = argTIFFCompression;
			_activated = argActivated;
			_useDefaultSavePath = argUseDefaultSavePath;
			_customSavePath = argCustomSavePath;
			_saveInDrawingPath = argSaveInDrawingPath;
			_createTIFFSubFolder = argCreateTIFFSubFolder;
			_rebuildDirectoryStructure = argRebuildDirectoryStructure;
            _tiff_Dpi = argTiff_Dpi;
		}
		//Properties
		public int TIFFResolution
		{
			get { return _resolution; }
			set { _resolution = value; }
		}
		public int TIFFCompression
		{
			get { return _compression; }
			set { _compression = value; }
		}
		/// <summary>
		/// Public read/write properties without [XmlElement] are still serialized by XmlSerializer,
		/// under their property names, so renaming any of them changes the stored XML.
		/// </summary>
		public bool Activated
		{
			get { return _activated; }
			set { _activated = value; }
		}
        public bool IsPSCJob
        {
            get { return _isPSCJob; }
            set { _isPSCJob = value; }
        }
		[XmlElement()]
		public string CustomSavePath
		{
			get { return _customSavePath; }
			set { _customSavePath = value; }
		}
		[XmlElement()]
		public bool UseDefaultSavePath
		{
			get { return _useDefaultSavePath; }
			set { _useDefaultSavePath = value; }
		}
		[XmlElement()]
		public bool SaveInDrawingPath
		{
			get { return _saveInDrawingPath; }
			set { _saveInDrawingPath = value; }
		}
		[XmlElement()]
		public bool CreateTIFFSubFolder
		{
			get { return _createTIFFSubFolder; }
			set { _createTIFFSubFolder = value; }
		}
		[XmlElement()]
		public bool RebuildDirectoryStructure
		{
			get { return _rebuildDirectoryStructure; }
			set { _rebuildDirectoryStructure = value; }
		}
        public double Tiff_Dpi
        {
            get { return _tiff_Dpi; }
            set { _tiff_Dpi = value; }
        }
      }


    /// <summary>
    /// Root of the saved settings. [XmlRoot] makes the document element AutoConverterSettings
    /// rather than the class name, so files written under that name keep loading.
    /// </summary>
    [Serializable()]
    [XmlRoot("AutoConverterSettings", Namespace = "", IsNullable = false)]
    public class FX64AutoConverterSettings
    {
        /// <summary>
        /// Every format section is created up front, so a fresh instance has no null sections.
        /// Deserialization replaces a section only when its element is present.
        /// </summary>
        FX64PDF _pdfSettings = new FX64PDF();
        FX64TIFF _tiffSettings = new FX64TIFF();
        FX64DWG _dwgSettings = new FX64DWG();
        FX64DXF _dxfSettings = new FX64DXF();
        FX64DWF _dwfSettings = new FX64DWF();
        FX64CAD _cadSettings = new FX64CAD();
        FX64JPEG _jpegSettings = new FX64JPEG();
        FX64Printer _plotterSettings = new FX64Printer();
        int _numberOfCopies = 1;
        bool _createOnClose = false;
        bool _requestCreateOnCloseConfirmation = true;
        bool _printTimeStamp = false;
        string _printToFileExtension = ".ps";
        /// <summary>
        /// A new settings object starts with the Overwrite rule, which hands file names back
        /// unchanged.
        /// </summary>
        FX64NamingRule _namingRule = new FX64NamingRule(FX64NamingRulesEnum.Overwrite);
        FX64ConvertedFileName _fileNameSchema = new FX64ConvertedFileName();
        bool _checkInConvertedFilesInVault = false;
        bool _deleteTemporaryVaultDownloads = true;
        bool _downloadVaultfilesToWorkspace = false;
        /// <summary>
        /// Stays null until it is set or read from XML, so readers of SearchIgnoreList must handle
        /// null.
        /// </summary>
        List<string> _searchIgnoreList = null;
        bool _fastSearch = true;
        bool _allComponentPaths = true;
        bool _topLevel = false;
        bool _equalName = false;
        bool _readExtraInfo = false;
        bool _readDWG = true;
        bool _watermarkActivated = false;
        /// <summary>
        /// Null until assigned; WatermarkActivated is a separate flag and is not tied to this
        /// field.
        /// </summary>
        TORDARIX_WatermarkDefinition _watermark = null;
        string _defaultConverterTarget = "";
        bool _createJobSubFolder = true;
        bool _runUpdateCommand = true;
        bool _autoStartLocalServer = true;
        bool _autoShutdownServerAfterJob = false;
        bool _restartInventorAfterCountReached = false;
        /// <summary>
        /// Used together with RestartInventorAfterCountReached; it has no effect on its own while
        /// that flag is false.
        /// </summary>
        int _restartCount = 50;
        /// <summary>
        /// The Font on the right is wrapped through SerializableFont's implicit conversion from
        /// Font.
        /// </summary>
        SerializableFont _plotDialogFont = new Font("Calibri", 9.75f, FontStyle.Regular);

        /// <summary>
        /// Default limit of 260 characters, exposed and stored as iMaxPathCharCount.
        /// </summary>
        int iMaxPathCharCount_ = 260;

        bool _autoStartJobViewerOnSuccess = false;
        bool _autoStartJobViewerOnWarning = true;
        bool _autoStartJobViewerOnError = true;
        bool _orderDrawingsBySheetsize = false;
        bool _orderDrawingsAlphabetically = false;

        public FX64AutoConverterSettings()
        {
        }

        [XmlElement()]
        public int iMaxPathCharCount
        {
            get { return this.iMaxPathCharCount_; }
            set { this.iMaxPathCharCount_ = value; }
        }

        /// <summary>
        /// Saved as the single string that SerializableFont produces; a string that cannot be
        /// parsed back leaves the wrapped Font null.
        /// </summary>
        [XmlElement()]
        public SerializableFont PlotDialogFont
        {
            get { return _plotDialogFont; }
            set { _plotDialogFont = value; }
        }

        [XmlElement()]
        public string PrintToFileExtension
        {
            get { return _printToFileExtension; }
            set { _printToFileExtension = value; }
        }
        [XmlElement()]
        public int NumberOfCopies
        {
            get { return _numberOfCopies; }
            set { _numberOfCopies = value; }
        }
        [XmlElement()]
        public bool PrintTimeStamp
        {
            get { return _printTimeStamp; }
            set { _printTimeStamp = value; }
        }

        [XmlElement()]
        public FX64PDF PdfSettings
        {
            get { return _pdfSettings; }
            set { _pdfSettings = value; }
        }
        [XmlElement()]
        public FX64TIFF TiffSettings
        {
            get { return _tiffSettings; }
            set { _tiffSettings = value; }
        }
        [XmlElement()]
        public FX64JPEG JpegSettings
        {
            get { return _jpegSettings; }
            set { _jpegSettings = value; }
        }
        [XmlElement()]
        public FX64DWG DwgSettings
        {
            get { return _dwgSettings; }
            set { _dwgSettings = value; }
        }
        [XmlElement()]
        public FX64DXF DxfSettings
        {
            get { return _dxfSettings; }
            set { _dxfSettings = value; }
        }
        [XmlElement()]
        public FX64DWF DwfSettings
        {
            get { return _dwfSettings; }
            set { _dwfSettings = value; }
        }
        [XmlElement()]
        public FX64CAD CadSettings
        {
            get { return _cadSettings; }
            set { _cadSettings = value; }
        }
        [XmlElement()]
        public FX64Printer PlotterSettings
        {
            get { return _plotterSettings; }
            set { _plotterSettings = value; }
        }
        [XmlElement()]
        public bool CreateOnClose
        {
            get { return _createOnClose; }
            set { _createOnClose = value; }
        }
        [XmlElement()]
        public bool RequestCreateOnCloseConfirmation
        {
            get { return _requestCreateOnCloseConfirmation; }
            set { _requestCreateOnCloseConfirmation = value; }
        }
        [XmlElement()]
        public FX64ConvertedFileName FileNameSchema
        {
            get { return _fileNameSchema; }
            set { _fileNameSchema = value; }
        }
        [XmlElement()]
        public FX64NamingRule NamingRule
        {
            get { return _namingRule; }
            set { _namingRule = value; }
        }
        [XmlElement()]
        public bool CheckInConvertedFilesInVault
        {
            get { return _checkInConvertedFilesInVault; }
            set { _checkInConvertedFilesInVault = value; }
        }
        /// <summary>
        /// From here on the properties lack [XmlElement] but are still serialized, because they are
        /// public read/write.
        /// </summary>
        public bool DeleteTemporaryVaultDownloads
        {
            get { return _deleteTemporaryVaultDownloads; }
            set { _deleteTemporaryVaultDownloads = value; }
        }
        public bool DownloadVaultfilesToWorkspace
        {
            get { return _downloadVaultfilesToWorkspace; }
            set { _downloadVaultfilesToWorkspace = value; }
        }
        public bool ReadDWG    {
            get { return _readDWG; }
            set { _readDWG = value; }
        }
        public bool ReadExtraInfo
        {
            get { return _readExtraInfo; }
            set { _readExtraInfo = value; }
        }
        public List<string> SearchIgnoreList
        {
            get { return _searchIgnoreList; }
            set { _searchIgnoreList = value; }
        }
        public bool FastSearch
        {
            get { return _fastSearch; }
            set { _fastSearch = value; }
        }
        public bool AllComponentPaths
        {
            get { return _allComponentPaths; }
            set { _allComponentPaths = value; }
        }
        public bool TopLevel
        {
            get { return _topLevel; }
            set { _topLevel = value; }
        }
        public bool EqualName
        {
            get { return _equalName; }
            set { _equalName = value; }
        }
        public bool WatermarkActivated
        {
            get { return _watermarkActivated; }
            set { _watermarkActivated = value; }
        }
        /// <summary>
        /// May be null even when WatermarkActivated is true, unless some other code keeps the two
        /// in step.
        /// </summary>
        public TORDARIX_WatermarkDefinition Watermark
        {
            get { return _watermark; }
            set { _watermark = value; }
        }
        public string DefaultConverterTarget
        {
            get { return _defaultConverterTarget; }
            set { _defaultConverterTarget = value; }
        }
        public bool CreateJobSubFolder
        {
            get { return _createJobSubFolder; }
            set { _createJobSubFolder = value; }
        }
        public bool RunUpdateCommand
        {
            get { return _runUpdateCommand; }
            set { _runUpdateCommand = value; }
        }
        public bool AutoStartLocalServer
        {
            get { return _autoStartLocalServer; }
            set { _autoStartLocalServer = value; }
        }
        public bool AutoShutdownServerAfterJob
        {
            get { return _autoShutdownServerAfterJob; }
            set { _autoShutdownServerAfterJob = value; }
        }
        public bool RestartInventorAfterCountReached
        {
            get { return _restartInventorAfterCountReached; }
            set { _restartInventorAfterCountReached = value; }
        }
        public int RestartCount
        {
            get { return _restartCount; }
            set { _restartCount = value; }
        }
        public bool AutoStartJobViewerOnSuccess
        {
            get { return _autoStartJobViewerOnSuccess; }
            set { _autoStartJobViewerOnSuccess = value; }
        }
        public bool AutoStartJobViewerOnWarning
        {
            get { return _autoStartJobViewerOnWarning; }
            set { _autoStartJobViewerOnWarning = value; }
        }
        public bool AutoStartJobViewerOnError
        {
            get { return _autoStartJobViewerOnError; }
            set { _autoStartJobViewerOnError = value; }
        }
        public bool OrderDrawingsBySheetsize
        {
            get { return _orderDrawingsBySheetsize; }
            set { _orderDrawingsBySheetsize = value; }
        }
        public bool OrderDrawingsAlphabetically
        {
            get { return _orderDrawingsAlphabetically; }
            set { _orderDrawingsAlphabetically = value; }
        }
    }


    /// <summary>
    /// Decides how a target path is handled when a file with that name already exists. Pre and Post
    /// wrap a counter appended to new names, and PreOld and PostOld wrap a counter appended to
    /// moved old files.
    /// </summary>
    [Serializable()]
    public class FX64NamingRule
    {
        FX64NamingRulesEnum _namingRule;
        /// <summary>
        /// With the default affixes, a clash on "A.pdf" yields "A(0).pdf", and an old file moved
        /// aside becomes "A_old(0).pdf".
        /// </summary>
        string _pre = "(";
        string _post = ")";
        string _preOld = "_old(";
        string _postOld = ")";

        /// <summary>
        /// Leaves _namingRule at its zero value, Overwrite, unless the XML or a property setter
        /// supplies another rule.
        /// </summary>
        public FX64NamingRule()
        {
        }
        public FX64NamingRule(FX64NamingRulesEnum namingRule)
        {
            _namingRule = namingRule;
        }
        public FX64NamingRule(FX64NamingRulesEnum namingRule, string pre, string post, string preOld, string postOld)
        {
            _namingRule = namingRule;
            _pre = pre;
            _post = post;
            _preOld = preOld;
            _postOld = postOld;
        }

        /// <summary>
        /// Returns the path the caller should write to. Under Overwrite, or when no file exists
        /// yet, it returns FileName unchanged. Suffix returns a fresh, unused name.
        /// RenameOldVersion moves the existing file aside and returns the original name. The
        /// counter i is shared by both loops and starts at 0.
        /// </summary>
        public string applySuffixToFileName(string FileName)
        {
            StringBuilder sb;
            int i = 0;
            string temp;
            string temp2;
            string newFileName = FileName;
            if (_namingRule == FX64NamingRulesEnum.Suffix)
			{
				// The existence check comes first, so a missing file skips the counter loop and
				// keeps the plain name.
				if (File.Exists(FileName))
				{
					while (File.Exists(newFileName))
					{
						sb = new StringBuilder();
                        // The stem and extension are taken from the original FileName on every
                        // pass, so candidates replace each other rather than stacking: "A(0).pdf",
                        // then "A(1).pdf", never "A(0)(1).pdf".
                        temp = System.IO.Path.GetExtension(FileName);
                        // Replace strips the extension text to get the stem, for example
                        // "C:\out\A.pdf" minus ".pdf" gives "C:\out\A".
                        temp2 = FileName.Replace(temp, "");
                        sb.Append(temp2);
						sb.Append(_pre);
						sb.Append(i.ToString());
						sb.Append(_post);
						sb.Append(temp);
						newFileName = sb.ToString();
                        i++;
					}
					// The first candidate that does not exist is returned. Nothing is created
					// here, so the name only becomes taken once the caller writes the file.
					return newFileName;
				}
				else
					return FileName;
			}
			else if (_namingRule == FX64NamingRulesEnum.RenameOldVersion)
			{
				// Moves the existing file aside so the caller can write a new file under the same
				// name.
				if (File.Exists(FileName))
				{
					string oldVersionDirectory = Path.GetDirectoryName(FileName);
					// The OldVersions subfolder sits next to the file and is created on first use.
					// Its trailing separator lets paramFileName be built by plain concatenation.
					string destinationDirectory = Path.Combine(oldVersionDirectory, "OldVersions\\");
					if(!Directory.Exists(destinationDirectory))
						Directory.CreateDirectory(destinationDirectory);
					string paramFileName = destinationDirectory + Path.GetFileName(FileName);
					// After this move, paramFileName exists, so the loop below always runs at
					// least once.
					File.Move(FileName, paramFileName);
					string renameOldFile = paramFileName;
					while (File.Exists(renameOldFile))
					{
						sb = new StringBuilder();
                        temp = System.IO.Path.GetExtension(paramFileName);
                        // Example: "C:\out\OldVersions\A.pdf" gives the candidates
                        // "C:\out\OldVersions\A_old(0).pdf", then "A_old(1).pdf", and so on until
                        // one is free.
                        temp2 = paramFileName.Replace(temp, "");
                        sb.Append(temp2);
						sb.Append(_preOld);
						sb.Append(i.ToString());
						sb.Append(_postOld);
						sb.Append(temp);
						renameOldFile = sb.ToString();
						i++;
					}
					// The second move frees the plain name inside OldVersions again, so the first
					// move on the next call finds it empty.
					File.Move(paramFileName, renameOldFile);
					// The original path is returned, and after the move no file exists there.
					return FileName;
				}
				else
					return FileName;
			}
			else
				return FileName;
        }

        //Properties
        [XmlElement()]
        public string PreOld
        {
            get { return _preOld; }
            set { _preOld = value; }
        }
        [XmlElement()]
        public string PostOld
        {
            get { return _postOld; }
            set { _postOld = value; }
        }
        [XmlElement()]
        public string Post
        {
            get { return _post; }
            set { _post = value; }
        }
        [XmlElement()]
        public string Pre
        {
            get { return _pre; }
            set { _pre = value; }
        }
        /// <summary>
        /// Selects the branch taken in applySuffixToFileName; values other than Suffix and
        /// RenameOldVersion behave like Overwrite.
        /// </summary>
        [XmlElement()]
        public FX64NamingRulesEnum NamingRule
        {
            get { return _namingRule; }
            set { _namingRule = value; }
        }
    }

    /// <summary>
    /// Wraps a System.Drawing.Font so XmlSerializer can store it as one string. The Font itself is
    /// hidden from the serializer, and the string property converts on every get and set.
    /// </summary>
    public class SerializableFont
    {        Font fontValue;

        public SerializableFont()
        {
            // A default-constructed wrapper holds no font and serializes no FontValue element,
            // because a null string is left out.
            this.FontValue = null;
        }

        public SerializableFont(Font font)
        {
            this.FontValue = font;
        }

        /// <summary>
        /// Font has no parameterless constructor, so XmlSerializer is kept away from it with
        /// [XmlIgnore].
        /// </summary>
        [XmlIgnore]
        public Font FontValue
        {
            get { return this.fontValue; }
            set { this.fontValue = value; }
        }

        /// <summary>
        /// Reuses the element name FontValue for the string form, so the XML reads as if the font
        /// itself were stored.
        /// </summary>
        [XmlElement("FontValue")]
        public string SerializeFontAttribute
        {
            get { return FontXmlConverter.ConvertToString(this.FontValue); }
            set { this.FontValue = FontXmlConverter.ConvertToFont(value); }
        }

        /// <summary>
        /// A null wrapper converts to a null Font instead of throwing, so a missing PlotDialogFont
        /// section simply yields null.
        /// </summary>
        public static implicit operator Font(SerializableFont serializeableFont)
        {
            if (serializeableFont == null)
                return null;
            else
                return serializeableFont.FontValue;
        }

        /// <summary>
        /// Always allocates a new wrapper, even for a null Font, which is how the settings field
        /// initializer gets its default.
        /// </summary>
        public static implicit operator SerializableFont(Font font)
        {
            return new SerializableFont(font);
        }
    }

    /// <summary>
    /// Converts between Font and string with the standard Font type converter. Any conversion
    /// failure is reported as null rather than as an exception.
    /// </summary>
    public static class FontXmlConverter
    {
        public static string ConvertToString(Font font)
        {
            try
            {
                // A null font maps to a null string, which XmlSerializer omits from the output.
                return (font == null)
                    ? null
                    : TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(font);
            }
            catch
            {
                // Any exception is swallowed with only a debug trace, and the method falls through
                // to return null.
                System.Diagnostics.Debug.WriteLine("Unable to convert");
            }
            return null;
        }

        public static Font ConvertToFont(string fontString)
        {
            try
            {
                // Parses the converter's own string form back into a Font; a malformed or unknown
                // string ends in null via the catch.
                return (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(fontString);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("Unable to convert");
            }
            return null;
        }
    }

    /// <summary>
    /// JPEG export section; it mirrors the TIFF section and adds ConvertActiveSheetOnly.
    /// </summary>
    [Serializable()]
    public class FX64JPEG
    {
        private int _compression = 1;
		private int _resolution = 1;
        private bool _activated = false;
        private bool _useDefaultSavePath = true;
        private bool _saveInDrawingPath = false;
        
        private bool _createJPEGSubFolder = false;
        private string _customSavePath = "";
        private bool _convertActiveSheetOnly = false;
		private bool _rebuildDirectoryStructure = false;
        /// <summary>
        /// As with TIFF, dpi defaults to 72 here but to 150 in the parameterized constructor when
        /// the last argument is omitted.
        /// </summary>
        private double _jpg_Dpi = 72;

		public FX64JPEG()
		{
		}
        /// <summary>
        /// Argument order differs from FX64TIFF: compression comes before resolution here, and
        /// ConvertActiveSheetOnly sits between CustomSavePath and SaveInDrawingPath. Positional
        /// calls copied between the two classes will swap these values.
        /// </summary>
        public FX64JPEG(int argJPEGCompression,int argJPEGResolution, bool argActivated, 
						bool argUseDefaultSavePath, string argCustomSavePath, bool argConvertActiveSheetOnly, 
						bool argSaveInDrawingPath, bool argCreateJPEGSubFolder,bool argRebuildDirectoryStructure,
                        double argJpg_Dpi=150)
		{
			_compression = argJPEGCompression;
			_resolution = argJPEGResolution;
			_activated = argActivated;
			_useDefaultSavePath = argUseDefaultSavePath;
			_customSavePath = argCustomSavePath;
			_saveInDrawingPath = argSaveInDrawingPath;
			_createJPEGSubFolder = argCreateJPEGSubFolder;
			_convertActiveSheetOnly = argConvertActiveSheetOnly;
			_rebuildDirectoryStructure = argRebuildDirectoryStructure;
            _jpg_Dpi = argJpg_Dpi;
		}
		//Properties
		public int JPEGCompression
		{
			get { return _compression; }
			set { _compression = value; }
		}
		public int JPEGResolution
		{
			get { return _resolution; }
			set { _resolution = value; }
		}
		public bool Activated
		{
			get { return _activated; }
			set { _activated = value; }
		}
		[XmlElement()]
		public string CustomSavePath
		{
			get { return _customSavePath; }
			set { _customSavePath = value; }
		}
		[XmlElement()]
		public bool UseDefaultSavePath
		{
			get { return _useDefaultSavePath; }
			set { _useDefaultSavePath = value; }
		}
		[XmlElement()]
		public bool ConvertActiveSheetOnly
		{
			get { return _convertActiveSheetOnly; }
			set { _convertActiveSheetOnly = value; }
		}
		[XmlElement()]
		public bool SaveInDrawingPath
		{
			get { return _saveInDrawingPath; }
			set { _saveInDrawingPath = value; }
		}
		[XmlElement()]
		public bool CreateJPEGSubFolder
		{
			get { return _createJPEGSubFolder; }
			set { _createJPEGSubFolder = value; }
		}
		[XmlElement()]
		public bool RebuildDirectoryStructure
		{
			get { return _rebuildDirectoryStructure; }
			set { _rebuildDirectoryStructure = value; }
		}
        public double Jpg_Dpi
        {
            get { return _jpg_Dpi; }
            set { _jpg_Dpi = value; }
        }
     }

    /// <summary>
    /// Fixed-size tool window with a description label above a progress bar. Callers set Title,
    /// Description and the bar range, then push values through SetProgressValue, which clamps each
    /// value to the range and can append a percentage to the caption.
    /// </summary>
    public class ProgressDialog : System.Windows.Forms.Form
    {
        public Label lblDescription;

        public ProgressBar prgProgress;

        /// <summary>
        /// Gate flag. The controls are built and SetProgressValue does anything only when this is
        /// true.
        /// </summary>
        private bool _signedIn = false;
        private string _password = "";
        private string _title = "Progress";
        private string _description = "Please wait until the process has finished...";
        private int _progressMinValue = 0;
        private int _progressMaxValue = 100;
        private ProgressBarStyle _progressBarStyle = ProgressBarStyle.Blocks;
        private int _marqueeAnimationSpeed = 100;
        private bool _showPercentage = false;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The controls are created only when sPassword equals a fixed string. sPassword must not
        /// be null, because Equals is called on it.
        /// </summary>
        public ProgressDialog(string sPassword)
        {
            _signedIn = sPassword.Equals("FX64RulleZ");
            if (_signedIn)
            {
                // If this step is skipped, lblDescription and prgProgress stay null and the
                // Description and range setters below would fail on them.
                InitializeComponent();
                _password = sPassword;
            }
        }


        //Properties

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                // Updates the caption at once; SetProgressValue also resets the caption to this
                // title each time it runs.
                Text = _title;
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                // Writes straight to the label, so this setter needs the controls built by the
                // constructor.
                lblDescription.Text = _description;
            }
        }

        public int ProgressMinValue
        {
            get { return _progressMinValue; }
            set
            {
                _progressMinValue = value;
                // Keeps the bar's range in step with the stored bounds that SetProgressValue uses
                // for clamping.
                prgProgress.Minimum = _progressMinValue;
            }
        }

        public int ProgressMaxValue
        {
            get { return _progressMaxValue; }
            set
            {
                _progressMaxValue = value;
                prgProgress.Maximum = _progressMaxValue;
            }
        }

        public ProgressBarStyle ProgressBarStyle
        {
            get { return _progressBarStyle; }
            set
            {
                _progressBarStyle = value;
                prgProgress.Style = _progressBarStyle;
            }
        }

        public int MarqueeAnimationSpeed
        {
            get { return _marqueeAnimationSpeed; }
            set
            {
                _marqueeAnimationSpeed = value;
                prgProgress.MarqueeAnimationSpeed = _marqueeAnimationSpeed;
            }
        }

        public bool ShowPercentage
        {
            get { return _showPercentage; }
            set
            {
                // Only stored here; the caption changes on the next SetProgressValue call.
                _showPercentage = value;
            }
        }

        //Methods
        public void SetProgressValue(int NewProgressValue)
        {
            // Does nothing at all unless the constructor's check passed.
            if (_signedIn)
            {
                // Resetting the caption to the bare title first stops percentages from piling up
                // across calls.
                Text = _title;
                if (!(NewProgressValue < _progressMinValue))
                {
                    // In-range example: a value of 37 with a maximum of 200 gives 3700 / 200 = 18,
                    // so the caption becomes "Progress (18%)". The long multiply avoids int
                    // overflow, and the percentage is taken against the maximum only; the minimum
                    // is not subtracted.
                    if (!(NewProgressValue > _progressMaxValue))
                    {
                        prgProgress.Value = NewProgressValue;
                        if (_showPercentage)
                            Text = Text + " (" + (_progressMaxValue == 0 ? 0 : (int)((long)NewProgressValue * 100 / _progressMaxValue)).ToString() + "%)";
                    }
                    else
                    {
                        // Values above the maximum are clamped to it, and the caption shows
                        // "(100%)".
                        prgProgress.Value = _progressMaxValue;
                        if (_showPercentage)
                            Text = Text + " (100%)";
                    }
                }
                else
                {
                    // Values below the minimum are clamped to it, and the caption shows the
                    // minimum's own number as the percentage.
                    prgProgress.Value = _progressMinValue;
                    if (_showPercentage)
                        Text = Text + " (" + _progressMinValue.ToString() + "%)";
                }
                // Forces a repaint so the bar updates even when the caller blocks the message loop
                // between calls.
                prgProgress.Refresh();
            }
        }

        /// <summary>
        /// Follows the designer disposal pattern: it releases the component container if one
        /// exists, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Places the label at the top and the 273-pixel bar under it in a 299 by 79 client area,
        /// centered on screen and hidden from the taskbar. With AutoScaleMode None these pixel
        /// sizes are not scaled, and the placeholder texts are meant to be replaced through Title
        /// and Description.
        /// </summary>
        private void InitializeComponent()
        {

            this.prgProgress = new ProgressBar();
            this.lblDescription = new Label();
            this.SuspendLayout();
            // 
            // prgProgress
            // 
            this.prgProgress.Location = new System.Drawing.Point(12, 43);
            this.prgProgress.Name = "prgProgress";
            this.prgProgress.Size = new System.Drawing.Size(273, 24);
            this.prgProgress.TabIndex = 0;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(12, 18);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(217, 13);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.Text = "Please enter description of the progress here";
            // 
            // ProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(299, 79);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.prgProgress);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "ProgressDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Please enter dialog title here";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

    #region Enums
    /// <summary>
    /// Each member has an explicit number so casts to and from int stay stable. XmlSerializer
    /// stores enum members by name, so renaming a member breaks reading settings saved earlier.
    /// </summary>
    [Serializable()]
    public enum AnalysisResultEnum
    {
        Undefined = 0,
        Success = 1,
        Warning = 2,
        Failure = 3,
        None = 4,
        Successful = 5,
        PartiallySuccessful = 6,
        ERROR = 7,
        PlotJobSucceeded = 8,
        PlotJobFinishedWithMessages = 9
    };

    /// <summary>
    /// Read by FX64NamingRule.applySuffixToFileName; Overwrite is 0 and is therefore the default
    /// for an unset rule.
    /// </summary>
    [Serializable()]
    public enum FX64NamingRulesEnum
    {
        Overwrite = 0,
        Suffix = 1,
		RenameOldVersion = 2
    };

    [Serializable()]
    public enum NameElementType
    {
        String = 0,
        Filename = 1,
        Timestamp = 2,
        iProperty = 3
    };

    [Serializable()]
    public enum SuccessEnum
    {
        NotProcessed = 0,
        Incomplete = 1,
        Misplaced = 2,
        Successful = 3,
        Passed = 4,
        Warning = 5,
        Failed = 6
    };

    [Serializable()]
    public enum TimeStampContent
    {
        DateTime = 0,
        TimeDate = 1,
        Time = 2,
        Date = 3
    }
    [Serializable()]
    public enum TimeStampSeparator
    {
        Minus = 0,
        Underscore = 1,
        Space = 2,
        None = 3
    }

    /// <summary>
    /// Sequential layout with Pack = 1 keeps the fields in declaration order with no padding, so
    /// the managed layout matches the byte layout passed to native calls.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct TOKEN_PRIVILEGES
    {
        public int PrivilegeCount;
        /// <summary>
        /// Declared as a single inline entry rather than an array, so this struct has room for
        /// exactly one privilege.
        /// </summary>
        public LUID_AND_ATTRIBUTES Privileges;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct LUID
    {
        public int LowPart;
        public int HighPart;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct LUID_AND_ATTRIBUTES
    {
        /// <summary>
        /// Nested by value, so its two ints sit inline ahead of Attributes.
        /// </summary>
        public LUID pLuid;
        public int Attributes;
    }

    #endregion

}
