/*
 * Keeps the program's settings in static fields fed from two stores. The first is the
 * application's Properties.Settings, which holds window layout, search options, last selections
 * and save paths. The second is a TmmInventorSettings object read from an XML file whose path is
 * the Path key of the Settings section in Config\TORDARIX.ini beside the executing assembly. Field
 * initializers copy both stores into private fields when the type first initializes; the static
 * properties read and write those copies, Save writes them back to both stores, and ReloadSettings
 * re-reads everything. The class also walks Inventor references and assembly occurrences to
 * collect part and assembly documents.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using TalvaVio;
using System.Drawing;

namespace CalteNix
{
    /// <summary>
    /// All state here is process-wide, so a change made through any property is seen everywhere at
    /// once and reaches disk only when Save runs.
    /// </summary>
    public static class TORDARIX_TMM_Inventor
    {
        /// <summary>
        /// Reads a key of an ini file section like the Windows function of this name (which Mono does
        /// not have): copies the value, else the default, and returns the number of characters copied.
        /// </summary>
        private static int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName)
        {
            // Starting from the default means a missing file, section or key yields it. Section
            // starts empty, so keys above the first header only match an empty section name.
            string value = lpDefault;
            string section = "";
            // A missing file is read as no lines rather than throwing, so the default comes back.
            foreach (string raw in File.Exists(lpFileName) ? File.ReadAllLines(lpFileName) : new string[0])
            {
                // Lines are trimmed first, so indented headers and keys still match.
                string line = raw.Trim();
                // Only the first '=' splits key from value, so in 'a=b=c' the key is 'a' and the
                // value 'b=c'. A line with no '=' or one starting with '=' (eq not above 0) is
                // skipped.
                int eq = line.IndexOf('=');
                // Section and key names compare case-insensitively. The loop does not stop at a
                // match, so if a key appears twice in its section, or the section appears twice,
                // the last value wins.
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2).Trim();
                else if (eq > 0 && section.Equals(lpAppName, StringComparison.OrdinalIgnoreCase) &&
                         line.Substring(0, eq).Trim().Equals(lpKeyName, StringComparison.OrdinalIgnoreCase))
                    value = line.Substring(eq + 1).Trim();
            }
            // Keeps at most nSize - 1 characters, like the Windows buffer rule that leaves room
            // for a terminator: with nSize 256, a 300-character value becomes 255 characters.
            // nSize has to be at least 1 for Substring to get a valid length.
            value = value.Length < nSize ? value : value.Substring(0, nSize - 1);
            // Clear matters because the builder may already hold text; the result replaces it
            // instead of being appended.
            lpReturnedString.Clear().Append(value);
            // The count is taken after truncation, so 0 means the value or the default was empty.
            return value.Length;
        }
        /// <summary>
        /// Writes a key of an ini file section like the Windows function of this name: replaces the
        /// key, else adds it (and the section) ; a null value removes the key.
        /// </summary>
        private static bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName)
        {
            // Any exception from reading or writing the file is caught and reported as false.
            try
            {
                // The whole file is read into a list, edited in memory and rewritten in full. A
                // missing file starts as an empty list and is created on write.
                List<string> lines = File.Exists(lpFileName) ? File.ReadAllLines(lpFileName).ToList() : new List<string>();
                string section = "";
                // Ends at the index of the last non-blank line of the target section, the header
                // included. A new key therefore lands right after the section's content and before
                // blank lines that separate it from the next section. Example: for '[A]', 'x=1',
                // '', '[B]', sectionEnd is 1 and a new key in A is inserted at index 2.
                int sectionEnd = -1;
                for (int i = 0; i < lines.Count; i++)
                {
                    string line = lines[i].Trim();
                    int eq = line.IndexOf('=');
                    // Parses headers and keys the same way GetPrivateProfileString does, so both
                    // agree on which line a key is.
                    if (line.StartsWith("[") && line.EndsWith("]"))
                        section = line.Substring(1, line.Length - 2).Trim();
                    else if (eq > 0 && section.Equals(lpAppName, StringComparison.OrdinalIgnoreCase) &&
                             line.Substring(0, eq).Trim().Equals(lpKeyName, StringComparison.OrdinalIgnoreCase))
                    {
                        // Only the first matching key is changed, and the method returns at once,
                        // so later duplicates stay. The rewritten line uses the caller's spelling,
                        // so 'Path' replaces a line written as 'PATH'. Returning here also keeps
                        // the loop from going on with indices shifted by RemoveAt.
                        if (lpString == null) lines.RemoveAt(i);
                        else lines[i] = lpKeyName + "=" + lpString;
                        File.WriteAllLines(lpFileName, lines);
                        return true;
                    }
                    // Also runs for the header line itself, since section was just set to it,
                    // which gives an empty section a valid insert position.
                    if (section.Equals(lpAppName, StringComparison.OrdinalIgnoreCase) && line != "") sectionEnd = i;
                }
                // Removing a key that is not present writes nothing and still counts as success.
                if (lpString == null) return true;
                // With no such section, its header is appended at the end of the file and the key
                // goes right after it.
                if (sectionEnd == -1)
                {
                    lines.Add("[" + lpAppName + "]");
                    sectionEnd = lines.Count - 1;
                }
                // Insert after sectionEnd, not Add, keeps the key inside its section even when
                // other sections follow.
                lines.Insert(sectionEnd + 1, lpKeyName + "=" + lpString);
                File.WriteAllLines(lpFileName, lines);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Discards all unsaved in-memory changes. A new Properties.Settings instance re-reads the
        /// persisted user values, the XML path is re-read from the ini file and resolved, and the
        /// XML is loaded again before every cached field is recopied. CurrentDrawing and InvApp are
        /// left as they are.
        /// </summary>
        public static void ReloadSettings()
        {
            appSettings = new Properties.Settings();
            _sGlobalSettingsPath = getConfigKey("Settings", "Path", sConfigFilePath);
            // Here the resolved path is stored, whereas the field initializer keeps the raw ini
            // value in _sGlobalSettingsPath.
            _sGlobalSettingsPath = GetFullPath(_sGlobalSettingsPath);
            globalSettings = TmmInventorSettings.LoadSettings(_sGlobalSettingsPath);
            // The two lists are set to null rather than rebuilt, so their getters split the newly
            // loaded colon strings on next access.
            _relevantColumns = null;
            _storeRelevantColumnsInIProperties = globalSettings.StoreRelevantColumnsInIProperties;
            _relevantProperties = null;
            _translateNotes = globalSettings.TranslateNotes;
            _translatePartsLists = globalSettings.TranslatePartsLists;
            _translateTitleBlocks = globalSettings.TranslateTitleBlocks;
            _translateCustomTables = globalSettings.TranslateCustomTables;
            _translateSketchedSymbols = globalSettings.TranslateSketchedSymbols;
            _translateSurfaceTextures = globalSettings.TranslateSurfaceTextures;
            _translateDrawingIProperties = globalSettings.TranslateDrawingIProperties;
            _translateDimensionTexts = globalSettings.TranslateDimensionTexts;
            _filterSingleCharacters = globalSettings.FilterSingleCharacters;
            _filterIsolatedNumbers = globalSettings.FilterIsolatedNumbers;
            _searchIDW = appSettings.SearchIDW;
            _searchDWG = appSettings.SearchDWG;
            _ignoreDrawingsWithoutViews = appSettings.IgnoreDrawingsWithoutViews;
            _translateLeaderNotes = globalSettings.TranslateLeaderNotes;
            _translateViewIdentifiers = globalSettings.TranslateViewIdentifiers;
            _lastSelectedFolder = appSettings.LastSelectedFolder;
            _lastSelectedFile = appSettings.LastSelectedFile;
            _PeldaRixExe = appSettings.PeldaRixExe;
            _frmMainLocation = appSettings.frmMainLocation;
            _frmMainSize = appSettings.frmMainSize;
            _splitterDistance = appSettings.SplitterDistance;
            _bSaveInCustomPath = appSettings.bSaveInCustomPath;
            _sCustomSavePath = appSettings.sCustomSavePath;
            _bSaveInDrawingPath = appSettings.bSaveInDrawingPath;
            _frmSettingsLocation = appSettings.frmSettingsLocation;
            _translateModeliProperties = globalSettings.TranslateModeliProperties;
            _modeliPropertyDefinition = globalSettings.ModeliPropertyDefinition;
            _filterLayers = globalSettings.FilterLayers;
            _ignoreLayers = globalSettings.IgnoreLayers;
            _trimWhiteSpace = globalSettings.TrimWhiteSpace;
        }

        public static iPropertySettings.iPropertySettings ModeliPropertyDefinition
        {
            get { return _modeliPropertyDefinition; }
            set { _modeliPropertyDefinition = value; }
        }
        public static bool TranslateModeliProperties
        {
            get { return _translateModeliProperties; }
            set { _translateModeliProperties = value; }
        }
        public static bool TranslateViewIdentifiers
        {
            get { return _translateViewIdentifiers; }
            set { _translateViewIdentifiers = value; }
        }
        public static bool TranslateLeaderNotes
        {
            get { return _translateLeaderNotes; }
            set { _translateLeaderNotes = value; }
        }
        public static bool TranslateDrawingIProperties
        {
            get { return _translateDrawingIProperties; }
            set { _translateDrawingIProperties = value; }
        }
        public static bool IgnoreDrawingsWithoutViews
        {
            get { return _ignoreDrawingsWithoutViews; }
            set { _ignoreDrawingsWithoutViews = value; }
        }
        public static bool SearchIDW
        {
            get { return _searchIDW; }
            set { _searchIDW = value; }
        }
        public static bool SearchDWG
        {
            get { return _searchDWG; }
            set { _searchDWG = value; }
        }
        public static bool TranslateNotes
        {
            get { return _translateNotes; }
            set { _translateNotes = value; }
        }
        public static bool TranslateDimensionTexts
        {
            get { return _translateDimensionTexts; }
            set { _translateDimensionTexts = value; }
        }
        public static bool TranslatePartsLists
        {
            get { return _translatePartsLists; }
            set { _translatePartsLists = value; }
        }
        public static bool TranslateTitleBlocks
        {
            get { return _translateTitleBlocks; }
            set { _translateTitleBlocks = value; }
        }
        public static bool TranslateCustomTables
        {
            get { return _translateCustomTables; }
            set { _translateCustomTables = value; }
        }
        public static bool TranslateSketchedSymbols
        {
            get { return _translateSketchedSymbols; }
            set { _translateSketchedSymbols = value; }
        }
        public static bool TranslateSurfaceTextures
        {
            get { return _translateSurfaceTextures; }
            set { _translateSurfaceTextures = value; }
        }
        /// <summary>
        /// Built lazily by splitting globalSettings.RelevantColumns on ':' and dropping empty
        /// items, e.g. 'A::B:' gives 'A' and 'B'. The same list instance is returned each time, so
        /// callers editing it change what Save joins back, and setting null makes the next get
        /// rebuild from globalSettings.
        /// </summary>
        public static List<string> RelevantColumns
        {
            get
            {
                if (_relevantColumns == null)
                {
                    _relevantColumns = new List<string>();
                    _relevantColumns.AddRange(globalSettings.RelevantColumns.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries));
                }
                return _relevantColumns;
            }
            set { _relevantColumns = value; }
        }
        public static bool StoreRelevantColumnsInIProperties
        {
            get { return _storeRelevantColumnsInIProperties; }
            set { _storeRelevantColumnsInIProperties = value; }
        }
        /// <summary>
        /// Same lazy split as RelevantColumns over globalSettings.RelevantProperties; the default
        /// 'Description:Material' yields two items.
        /// </summary>
        public static List<string> RelevantProperties
        {
            get
            {
                if (_relevantProperties == null)
                {
                    _relevantProperties = new List<string>();
                    _relevantProperties.AddRange(globalSettings.RelevantProperties.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries));
                }
                return _relevantProperties;
            }
            set { _relevantProperties = value; }
        }
        /// <summary>
        /// Neither CurrentDrawing nor InvApp is loaded or saved with the settings; they start null
        /// and hold whatever a caller assigns.
        /// </summary>
        public static DrawingDocument CurrentDrawing
        {
            get { return _currentDrawing; }
            set { _currentDrawing = value; }
        }
        public static Inventor.Application InvApp
        {
            get { return _invApp; }
            set { _invApp = value; }
        }
        public static string LastSelectedFolder
        {
            get { return _lastSelectedFolder; }
            set { _lastSelectedFolder = value; }
        }
        public static string LastSelectedFile
        {
            get { return _lastSelectedFile; }
            set { _lastSelectedFile = value; }
        }
        public static string PeldaRixExe
        {
            get { return _PeldaRixExe; }
            set { _PeldaRixExe = value; }
        }
        public static System.Drawing.Point frmMainLocation
        {
            get { return _frmMainLocation; }
            set { _frmMainLocation = value; }
        }
        public static System.Drawing.Size frmMainSize
        {
            get { return _frmMainSize; }
            set { _frmMainSize = value; }
        }
        public static int SplitterDistance
        {
            get { return _splitterDistance; }
            set { _splitterDistance = value; }
        }
        public static bool bSaveInCustomPath
        {
            get { return _bSaveInCustomPath; }
            set { _bSaveInCustomPath = value; }
        }
        public static string sCustomSavePath
        {
            get { return _sCustomSavePath; }
            set { _sCustomSavePath = value; }
        }
        public static bool bSaveInDrawingPath
        {
            get { return _bSaveInDrawingPath; }
            set { _bSaveInDrawingPath = value; }
        }
        public static System.Drawing.Point frmSettingsLocation
        {
            get { return _frmSettingsLocation; }
            set { _frmSettingsLocation = value; }
        }
        /// <summary>
        /// Save does not read this value; it takes the path from the ini file again, so setting it
        /// does not change where the XML is written.
        /// </summary>
        public static string sGlobalSettingsPath
        {
            get { return _sGlobalSettingsPath; }
            set { _sGlobalSettingsPath = value; }
        }

        public static bool FilterSingleCharacters
        {
            get { return _filterSingleCharacters; }
            set { _filterSingleCharacters = value; }
        }

        public static bool FilterIsolatedNumbers
        {
            get { return _filterIsolatedNumbers; }
            set { _filterIsolatedNumbers = value; }
        }

        public static bool FilterLayers
        {
            get { return _filterLayers; }
            set { _filterLayers = value; }
        }

        /// <summary>
        /// After load this is the same list object as globalSettings.IgnoreLayers, so in-place
        /// edits reach globalSettings even before Save. It can be null, which is the
        /// TmmInventorSettings default.
        /// </summary>
        public static List<string> IgnoreLayers
        {
            get { return _ignoreLayers; }
            set { _ignoreLayers = value; }
        }
        public static bool TrimWhiteSpace
        {
            get { return _trimWhiteSpace; }
            set { _trimWhiteSpace = value; }
        }

        /// <summary>
        /// Adds the part and assembly documents SourceDocument references directly. Assemblies are
        /// also expanded through their occurrences and presentations are followed through their own
        /// references; other document types are ignored. Each step has its own try, so a failing
        /// reference is logged with its type and file name and the loop goes on. Items are appended
        /// without any duplicate check.
        /// </summary>
        public static void GetAllReferencedModels(Document SourceDocument, ref List<Document> AllReferencedModels)
        {
            // OfType keeps only items that are Document, skipping anything else the collection
            // yields.
            foreach (Document rDoc in SourceDocument.ReferencedDocuments.OfType<Document>())
            {
                switch (rDoc.DocumentType)
                {
                    // A directly referenced assembly is added itself, unlike nested subassemblies
                    // reached through GetAllModelOccurrences, which are only descended into.
                    case DocumentTypeEnum.kAssemblyDocumentObject:
                        try
                        {
                            AllReferencedModels.Add(rDoc);
                        }
                        catch (Exception ex)
                        {
                            TORDARIX_Utility.Log(ex.Message + System.Environment.NewLine + rDoc.DocumentType + " " + rDoc.FullFileName);
                        }
                        try
                        {
                            GetAllModelOccurrences(rDoc as AssemblyDocument, ref AllReferencedModels);
                        }
                        catch (Exception ex)
                        {
                            TORDARIX_Utility.Log(ex.Message + System.Environment.NewLine + rDoc.DocumentType + " " + rDoc.FullFileName);
                        }
                        break;
                    case DocumentTypeEnum.kPartDocumentObject:
                        try
                        {
                            AllReferencedModels.Add(rDoc);
                        }
                        catch (Exception ex)
                        {
                            TORDARIX_Utility.Log(ex.Message + System.Environment.NewLine + rDoc.DocumentType + " " + rDoc.FullFileName);
                        }
                        break;
                    // A presentation is not added; recursing collects the models it references.
                    case DocumentTypeEnum.kPresentationDocumentObject:
                        try
                        {
                            GetAllReferencedModels(rDoc, ref AllReferencedModels);
                        }
                        catch (Exception ex)
                        {
                            TORDARIX_Utility.Log(ex.Message + System.Environment.NewLine + rDoc.DocumentType + " " + rDoc.FullFileName);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Collects the part document of each occurrence and recurses into subassembly definitions
        /// so nested levels are covered. Suppressed occurrences, content members and weldment
        /// definitions are skipped. A part placed three times is added three times, since nothing
        /// removes duplicates.
        /// </summary>
        public static void GetAllModelOccurrences(AssemblyDocument assemblyDocument, ref List<Document> AllReferencedModels)
        {
            foreach (ComponentOccurrence occurrence in assemblyDocument.ComponentDefinition.Occurrences)
            {
                // Checked before the switch, so a weldment is skipped as a whole, its members
                // included.
                if (occurrence.Definition.Type == ObjectTypeEnum.kWeldmentComponentDefinitionObject)
                {
                    continue;
                }
                switch (occurrence.DefinitionDocumentType)
                {
                    case DocumentTypeEnum.kPartDocumentObject:
                        try
                        {
                            // continue inside the try goes on with the next occurrence of the
                            // foreach, not just out of the switch.
                            if (occurrence.Suppressed == true)
                            {
                                continue;
                            }
                            // Parts whose definition has IsContentMember set are left out of the
                            // result.
                            if (occurrence.Definition is PartComponentDefinition && (occurrence.Definition as PartComponentDefinition).IsContentMember)
                            {
                                continue;
                            }
                            AllReferencedModels.Add(occurrence.Definition.Document as Document);

                        }
                        catch (Exception ex)
                        {
                            TORDARIX_Utility.Log(ex.Message + System.Environment.NewLine + occurrence.DefinitionDocumentType + " " + occurrence.Name);
                        }
                        break;
                    case DocumentTypeEnum.kAssemblyDocumentObject:
                        try
                        {
                            if (occurrence.Suppressed == true)
                            {
                                continue;
                            }
                            // Keeps the walk from recursing into the document that holds this
                            // occurrence, which would revisit the same occurrences without end.
                            if (occurrence.Parent != null && occurrence.Parent.Document.Equals(occurrence.Definition.Document))
                            {
                                continue;
                            }
                            GetAllModelOccurrences(occurrence.Definition.Document as AssemblyDocument, ref AllReferencedModels);
                        }
                        catch (Exception ex)
                        {
                            TORDARIX_Utility.Log(ex.Message + System.Environment.NewLine + occurrence.DefinitionDocumentType + " " + occurrence.Name);
                        }
                        break;
                    case DocumentTypeEnum.kDrawingDocumentObject:
                    // Drawings and presentations are handed to GetAllReferencedModels, which adds
                    // the part and assembly documents they reference.
                    case DocumentTypeEnum.kPresentationDocumentObject:
                        try
                        {
                            if (occurrence.Suppressed == true)
                            {
                                continue;
                            }
                            GetAllReferencedModels(occurrence.Definition.Document as Document, ref AllReferencedModels);

                        }
                        catch (Exception ex)
                        {
                            TORDARIX_Utility.Log(ex.Message + System.Environment.NewLine + occurrence.DefinitionDocumentType + " " + occurrence.Name);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Static initializers run in textual order, so appSettings and globalSettings must stay
        /// above the fields that copy from them; a field placed above its source would dereference
        /// null during type initialization.
        /// </summary>
        private static Properties.Settings appSettings = new Properties.Settings();
        /// <summary>
        /// Holds the raw ini value; only the XML load on the next line resolves it with
        /// GetFullPath. It reads sConfigFilePath before the _sConfigFilePath initializer has run,
        /// while that field is still null.
        /// </summary>
        static string _sGlobalSettingsPath = getConfigKey("Settings", "Path", sConfigFilePath);
        /// <summary>
        /// Public and mutable: Save writes this same instance back, so values set on it directly,
        /// such as DatabasePath, which has no cached copy here, are kept too.
        /// </summary>
        public static TmmInventorSettings globalSettings = TmmInventorSettings.LoadSettings(GetFullPath(_sGlobalSettingsPath));
        static Inventor.Application _invApp = null;
        static DrawingDocument _currentDrawing = null;
        /// <summary>
        /// Null until first read through RelevantColumns, which fills it lazily.
        /// </summary>
        static List<string> _relevantColumns = null;
        static bool _storeRelevantColumnsInIProperties = globalSettings.StoreRelevantColumnsInIProperties;
        static List<string> _relevantProperties = null;
        static bool _translateNotes = globalSettings.TranslateNotes;
        static bool _translatePartsLists = globalSettings.TranslatePartsLists;
        static bool _translateTitleBlocks = globalSettings.TranslateTitleBlocks;
        static bool _translateCustomTables = globalSettings.TranslateCustomTables;
        static bool _translateSketchedSymbols = globalSettings.TranslateSketchedSymbols;
        static bool _translateSurfaceTextures = globalSettings.TranslateSurfaceTextures;
        static bool _translateDrawingIProperties = globalSettings.TranslateDrawingIProperties;
        static bool _translateDimensionTexts = globalSettings.TranslateDimensionTexts;
        static bool _filterSingleCharacters = globalSettings.FilterSingleCharacters;
        static bool _filterIsolatedNumbers = globalSettings.FilterIsolatedNumbers;
        static bool _searchIDW = appSettings.SearchIDW;
        static bool _searchDWG = appSettings.SearchDWG;
        static bool _ignoreDrawingsWithoutViews = appSettings.IgnoreDrawingsWithoutViews;
        static bool _translateLeaderNotes = globalSettings.TranslateLeaderNotes;
        static bool _translateViewIdentifiers = globalSettings.TranslateViewIdentifiers;
        static string _lastSelectedFolder = appSettings.LastSelectedFolder;
        static string _lastSelectedFile = appSettings.LastSelectedFile;
        static string _PeldaRixExe = appSettings.PeldaRixExe;
        static System.Drawing.Point _frmMainLocation = appSettings.frmMainLocation;
        static System.Drawing.Size _frmMainSize = appSettings.frmMainSize;
        static int _splitterDistance = appSettings.SplitterDistance;
        static bool _bSaveInCustomPath = appSettings.bSaveInCustomPath;
        static string _sCustomSavePath = appSettings.sCustomSavePath;
        static bool _bSaveInDrawingPath = appSettings.bSaveInDrawingPath;
        static System.Drawing.Point _frmSettingsLocation = appSettings.frmSettingsLocation;
        static bool _translateModeliProperties = globalSettings.TranslateModeliProperties;
        static iPropertySettings.iPropertySettings _modeliPropertyDefinition = globalSettings.ModeliPropertyDefinition;
        static bool _filterLayers = globalSettings.FilterLayers;
        static List<string> _ignoreLayers = globalSettings.IgnoreLayers;
        static bool _trimWhiteSpace = globalSettings.TrimWhiteSpace;

        /// <summary>
        /// Its initializer runs after the earlier fields have already used sConfigFilePath and
        /// resets the cached path to empty. The getter's empty-or-null test makes it compute the
        /// path again on next use.
        /// </summary>
        private static string _sConfigFilePath = "";

        /// <summary>
        /// A null argValue removes the key; false means the file could not be read or written.
        /// </summary>
        internal static bool writeConfigKey(string argSection, string argKey, string argValue, string argFilePath)
        {
            return WritePrivateProfileString(argSection, argKey, argValue, argFilePath);
        }
        /// <summary>
        /// Uses an empty default and a 256-character buffer, so values longer than 255 characters
        /// are cut. A missing file, section or key gives the same empty result as an empty value.
        /// </summary>
        internal static string getConfigKey(string argSection, string argKey, string argFilePath)
        {
            int chars = 256;
            StringBuilder sb = new StringBuilder(chars);
            string defaultReturn = "";
            if (GetPrivateProfileString(argSection, argKey, defaultReturn, sb, chars, argFilePath) != 0)
            {
                return sb.ToString();
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Computed on first use from the directory of the executing assembly, so it does not
        /// depend on the working directory.
        /// </summary>
        internal static string sConfigFilePath
        {
            get
            {
                if (_sConfigFilePath == "" || _sConfigFilePath == null)
                {
                    _sConfigFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Config\\TORDARIX.ini");
                }
                return _sConfigFilePath;
            }
        }

        /// <summary>
        /// Rooted paths come back unchanged and unnormalized; only relative ones are combined and
        /// resolved.
        /// </summary>
        internal static string GetFullPath(string sPathFromConfig)
        {
            if (System.IO.Path.IsPathRooted(sPathFromConfig) == false) // Wenn Pfad nicht absolut, muss er relativ zum aktuellen Assemblyverzeichnis liegen
            {
                sPathFromConfig = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), sPathFromConfig);
                sPathFromConfig = System.IO.Path.GetFullPath(sPathFromConfig); // Löst alle Pfadangaben auf. (Z.B. wenn intern ein "..\" oder "." vorkommt)
            }
            return sPathFromConfig;
        }

        /// <summary>
        /// Writes the user-level values first and persists them with appSettings.Save, then copies
        /// the shared values into globalSettings and writes the XML.
        /// </summary>
        internal static void Save()
        {
            appSettings.SearchIDW = _searchIDW;
            appSettings.SearchDWG = _searchDWG;
            appSettings.IgnoreDrawingsWithoutViews = _ignoreDrawingsWithoutViews;
            appSettings.LastSelectedFolder = _lastSelectedFolder;
            appSettings.LastSelectedFile = _lastSelectedFile;
            appSettings.PeldaRixExe = _PeldaRixExe;
            appSettings.frmMainLocation = _frmMainLocation;
            appSettings.frmMainSize = _frmMainSize;
            appSettings.SplitterDistance = _splitterDistance;
            appSettings.bSaveInCustomPath = _bSaveInCustomPath;
            appSettings.sCustomSavePath = _sCustomSavePath;
            appSettings.bSaveInDrawingPath = _bSaveInDrawingPath;
            appSettings.frmSettingsLocation = _frmSettingsLocation;
            appSettings.Save();
            // A list that was never read stays null and leaves the stored string untouched;
            // otherwise items are joined with ':', e.g. 'A' and 'B' become 'A:B'.
            if (_relevantColumns != null) globalSettings.RelevantColumns = string.Join(":", _relevantColumns);
            if (_relevantProperties != null) globalSettings.RelevantProperties = string.Join(":", _relevantProperties);
            globalSettings.StoreRelevantColumnsInIProperties = _storeRelevantColumnsInIProperties;
            globalSettings.TranslateNotes = _translateNotes;
            globalSettings.TranslatePartsLists = _translatePartsLists;
            globalSettings.TranslateTitleBlocks = _translateTitleBlocks;
            globalSettings.TranslateCustomTables = _translateCustomTables;
            globalSettings.TranslateSketchedSymbols = _translateSketchedSymbols;
            globalSettings.TranslateSurfaceTextures = _translateSurfaceTextures;
            globalSettings.TranslateDrawingIProperties = _translateDrawingIProperties;
            globalSettings.TranslateDimensionTexts = _translateDimensionTexts;
            globalSettings.FilterSingleCharacters = _filterSingleCharacters;
            globalSettings.FilterIsolatedNumbers = _filterIsolatedNumbers;
            globalSettings.TranslateLeaderNotes = _translateLeaderNotes;
            globalSettings.TranslateViewIdentifiers = _translateViewIdentifiers;
            globalSettings.TranslateModeliProperties = _translateModeliProperties;
            globalSettings.ModeliPropertyDefinition = _modeliPropertyDefinition;
            globalSettings.FilterLayers = _filterLayers;
            globalSettings.IgnoreLayers = _ignoreLayers;
            globalSettings.TrimWhiteSpace = _trimWhiteSpace;
            // The target path is read from the ini file again, so if that key changed since
            // loading, the XML goes to the new location.
            TmmInventorSettings.SaveSettings(globalSettings, GetFullPath(getConfigKey("Settings", "Path", sConfigFilePath)));
        }

    }
    /// <summary>
    /// The public parameterless constructor and public read/write properties are what the XML round
    /// trip through TORDARIX_Serialization works with. Field initializers are the defaults a new
    /// instance starts with.
    /// </summary>
    [Serializable()]
    public class TmmInventorSettings
    {
        /// <summary>
        /// Colon-separated list that RelevantColumns in TORDARIX_TMM_Inventor splits into items.
        /// </summary>
        private string relevantColumns = "DESCRIPTION:BEZEICHNUNG:MATERIAL";
        public string RelevantColumns
        {
            get { return relevantColumns; }
            set { relevantColumns = value; }
        }
        /// <summary>
        /// The default splits into two items, 'Description' and 'Material'.
        /// </summary>
        private string relevantProperties = "Description:Material";
        public string RelevantProperties
        {
            get { return relevantProperties; }
            set { relevantProperties = value; }
        }
        private bool translateNotes = true;
        public bool TranslateNotes
        {
            get { return translateNotes; }
            set { translateNotes = value; }
        }
        private bool translatePartsLists = true;
        public bool TranslatePartsLists
        {
            get { return translatePartsLists; }
            set { translatePartsLists = value; }
        }
        private bool translateTitleBlocks = true;
        public bool TranslateTitleBlocks
        {
            get { return translateTitleBlocks; }
            set { translateTitleBlocks = value; }
        }
        private bool translateCustomTables = true;
        public bool TranslateCustomTables
        {
            get { return translateCustomTables; }
            set { translateCustomTables = value; }
        }
        private bool translateSketchedSymbols = true;
        public bool TranslateSketchedSymbols
        {
            get { return translateSketchedSymbols; }
            set { translateSketchedSymbols = value; }
        }
        private bool translateLeaderNotes = true;
        public bool TranslateLeaderNotes
        {
            get { return translateLeaderNotes; }
            set { translateLeaderNotes = value; }
        }
        private bool translateViewIdentifiers = true;
        public bool TranslateViewIdentifiers
        {
            get { return translateViewIdentifiers; }
            set { translateViewIdentifiers = value; }
        }
        private bool translateDrawingIProperties = true;
        public bool TranslateDrawingIProperties
        {
            get { return translateDrawingIProperties; }
            set { translateDrawingIProperties = value; }
        }
        private bool translateDimensionTexts = true;
        public bool TranslateDimensionTexts
        {
            get { return translateDimensionTexts; }
            set { translateDimensionTexts = value; }
        }
        /// <summary>
        /// Not mirrored in TORDARIX_TMM_Inventor; it survives a Save only because the same
        /// globalSettings instance is written back.
        /// </summary>
        private string databasePath = "";
        public string DatabasePath
        {
            get { return databasePath; }
            set { databasePath = value; }
        }
        /// <summary>
        /// Storing relevant columns in iProperties is off by default, while the translation flags
        /// above all default to true.
        /// </summary>
        private bool storeRelevantColumnsInIProperties = false;
        public bool StoreRelevantColumnsInIProperties
        {
            get { return storeRelevantColumnsInIProperties; }
            set { storeRelevantColumnsInIProperties = value; }
        }
        /// <summary>
        /// Whitespace trimming and both text filters default to on.
        /// </summary>
        private bool trimWhiteSpace = true;
        private bool filterSingleCharacters = true;
        private bool filterIsolatedNumbers = true;
        public bool TranslateModeliProperties
        {
            get { return translateModeliProperties; }
            set { translateModeliProperties = value; }
        }
        /// <summary>
        /// Model iProperty translation defaults to off, unlike the drawing translation flags.
        /// </summary>
        private bool translateModeliProperties = false;
        public iPropertySettings.iPropertySettings ModeliPropertyDefinition
        {
            get { return modeliPropertyDefinition; }
            set { modeliPropertyDefinition = value; }
        }
        private iPropertySettings.iPropertySettings modeliPropertyDefinition = new iPropertySettings.iPropertySettings();
        private bool translateSurfaceTextures = true;
        /// <summary>
        /// Layer filtering is off and ignoreLayers starts null, so IgnoreLayers can be null unless
        /// set.
        /// </summary>
        private bool filterLayers = false;
        private List<string> ignoreLayers = null;

        public bool TranslateSurfaceTextures { get => translateSurfaceTextures; set => translateSurfaceTextures = value; }
        public bool FilterLayers { get => filterLayers; set => filterLayers = value; }
        public List<string> IgnoreLayers { get => ignoreLayers; set => ignoreLayers = value; }
        public bool TrimWhiteSpace { get => trimWhiteSpace; set => trimWhiteSpace = value; }
        public bool FilterSingleCharacters { get => filterSingleCharacters; set => filterSingleCharacters = value; }
        public bool FilterIsolatedNumbers { get => filterIsolatedNumbers; set => filterIsolatedNumbers = value; }

        public TmmInventorSettings() { }
        /// <summary>
        /// Delegates to TORDARIX_Serialization.readXML; the static initializer and ReloadSettings
        /// both pass a path already resolved with GetFullPath.
        /// </summary>
        public static TmmInventorSettings LoadSettings(string sSettingsFilePath)
        {
            return TORDARIX_Serialization.readXML<TmmInventorSettings>(sSettingsFilePath);
        }
        /// <summary>
        /// Save passes a path freshly read from the ini key and resolved with GetFullPath.
        /// </summary>
        public static void SaveSettings(TmmInventorSettings settings, string sSettingsFilePath)
        {
            TORDARIX_Serialization.writeXML<TmmInventorSettings>(settings, sSettingsFilePath);
        }
    }
}
